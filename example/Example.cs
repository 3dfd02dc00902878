/*
 * Assembles the game's scene from code, seeds the random generator, then turns each line typed on
 * standard input into input axes, button presses, simulated contacts or field writes, followed by
 * engine frames. Start must run in order: the engine is reset, the seed set, the objects built,
 * and one frame run so that every script's Start sees the finished scene. After each known command
 * Screen prints a text snapshot. Screen finds objects by the names and child orders that BuildGame
 * and RoomPrefab give them, so renaming or reordering children there changes what it reads.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Does Unity's part for the game: builds the "Game" scene and its prefabs in code, as the scene and
/// prefab files would hold them (art and music are blank placeholders), and runs frames from typed
/// commands.
/// </summary>
public static class Example
{
    public static void Main(string[] args)
    {
        // Keeps parsed and printed numbers independent of the host machine's locale, so decimals
        // always use a point.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The seed comes from the first argument, else the tick count; a non-numeric argument
        // throws here, outside the loop's catch, and ends the program.
        Start(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        // Read once, after Start's frame, so only rooms already in listRooms at that point are
        // listed.
        foreach (Room room in GameObject.Find("Generator").GetComponent<ProceduralGeneration>().listRooms)
        {
            Console.WriteLine($"cell {room.gridPos[0]} {room.type} {room.type_enemy} doors {Doors(room.doorsGridMap[room.gridPos[0]])} enemies {room.listEnemies.Count}");
        }
        Console.WriteLine(Screen());
        string line;
        // The loop ends when input ends and ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            bool known;
            // A FormatException, for example from "set Player speed abc" when the value cannot be
            // converted, counts as an unknown command; other exceptions end the program.
            try
            {
                known = Run(line);
            }
            catch (FormatException)
            {
                known = false;
            }
            Console.WriteLine(known ? Screen() : "unknown command: " + line);
        }
    }

    /// <summary>
    /// Starts the game anew: a fresh engine, the seed, the Game scene and its first frame, in which
    /// the level is generated.
    /// </summary>
    public static void Start(int seed)
    {
        // Clears every object and held axis from an earlier run before the new seed and scene.
        Engine.Reset();
        // Seeded before building and the first frame, so the same seed gives the same level.
        Random.InitState(seed);
        BuildGame();
        Engine.Frame();
    }

    /// <summary>
    /// Builds the "Game" scene: every object, component, child and field that the scripts read.
    /// </summary>
    public static void BuildGame()
    {
        // Destroys any root object not kept by DontDestroyOnLoad and names the active scene
        // "Game", which Screen prints.
        SceneManager.LoadScene("Game");

        GameObject casa = new GameObject("Casa", typeof(Casa)) { tag = "Casa" };
        casa.transform.position = new Vector3(0, 10, 0);
        // Child keeps the world position, so the local position is set afterwards: Chamine ends at
        // world (2, 14, 0).
        Child(casa, "Chamine").transform.localPosition = new Vector3(2, 4, 0);
        // Costs are indexed by nivel - 1: at level 1 the upgrade costs 5, 3 and 4; at level 2 it
        // costs 10, 6 and 8.
        Casa house = casa.GetComponent<Casa>();
        house.maxNivel = 3;
        house.madeira = new[] { 5, 10 };
        house.banana = new[] { 3, 6 };
        house.pedra = new[] { 4, 8 };

        // A scene object, so each script's Awake runs inside this constructor, RecursosPlayer's
        // before Player's, before the tag, position, children and fields below exist; only their
        // Start, in the first frame, sees them.
        GameObject playerObject = new GameObject("Player", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(RecursosPlayer), typeof(Player)) { tag = "Player" };
        playerObject.transform.position = new Vector3(0, 1, 0);
        for (int i = 0; i < 5; i++)
        {
            // Children 0 to 3 are Part0 to Part3, active; child 4 is CasaPrompt, inactive.
            Child(playerObject, i < 4 ? "Part" + i : "CasaPrompt").SetActive(i < 4);
        }
        Player player = playerObject.GetComponent<Player>();
        player.speed = 10;
        player.slash = new AudioClip { name = "Slash" };
        player.casa = house;
        // Both screens start hidden; Screen reports them through activeSelf.
        player.win = new GameObject("Win");
        player.lose = new GameObject("Lose");
        player.win.SetActive(false);
        player.lose.SetActive(false);
        // Assets stay out of the scene: Find misses them and their scripts never run; only their
        // Instantiate copies live.
        player.prefabCachorro = Engine.Asset("Cachorro");
        player.fumaca = Engine.Asset("Fumaca");

        GameObject hearts = new GameObject("Hearts", typeof(RectTransform));
        for (int i = 0; i < 6; i++)
        {
            // Child order matters: Screen reads hearts by GetChild(0) to GetChild(5).
            Child(hearts, "Heart" + i, typeof(Image));
        }
        // Added after the six children exist, so its Awake, which runs now, can already see them.
        PanelHeart panelHeart = hearts.AddComponent<PanelHeart>();
        panelHeart.CoracaoOn = new[] { Art("HeartOnLeft"), Art("HeartOnRight") };
        panelHeart.CoracaoOff = new[] { Art("HeartOffLeft"), Art("HeartOffRight") };

        GameObject items = new GameObject("Items", typeof(RectTransform));
        // This order becomes the child indices that Screen prints.
        foreach (string item in new[] { "radio", "ps", "panela", "cachorro" })
        {
            Child(items, item, typeof(Image));
        }
        items.AddComponent<PanelItens>();

        GameObject resources = new GameObject("Resources", typeof(RectTransform));
        foreach (string resource in new[] { "madeira", "carne", "pedra" })
        {
            // Screen reads each resource's Text as GetChild(i).GetChild(0) and prints the parent's
            // name with it.
            Child(Child(resources, resource), "Text", typeof(Text));
        }
        player.pr = resources.AddComponent<PanelRecursos>();
        player.pr.casa = house;

        GameObject miniMapa = new GameObject("MiniMapa", typeof(RectTransform), typeof(MiniMapTest));
        GameObject cell = Engine.Asset("MiniMapaRoom", typeof(RectTransform), typeof(Image), typeof(MiniMapaRoomObject));
        Child(cell, "Icon", typeof(Image));
        MiniMapaRoomObject cellScript = cell.GetComponent<MiniMapaRoomObject>();
        // Every public Sprite field of MiniMapaRoomObject gets a placeholder named after the
        // field; the icons array is not of type Sprite, so it is set separately below.
        foreach (FieldInfo field in typeof(MiniMapaRoomObject).GetFields().Where(field => field.FieldType == typeof(Sprite)))
        {
            field.SetValue(cellScript, Art(field.Name));
        }
        cellScript.icons = new[] { Art("IconInicial"), Art("IconMiniBoss"), Art("IconBoss") };

        // The order BatGalho, BatPedra, BatBanana matches TYPE_ENEMY's values, which index
        // RoomObject.enemies.
        GameObject[] enemies = { Engine.Asset("BatGalho"), Engine.Asset("BatPedra"), Engine.Asset("BatBanana") };
        GameObject[] bosses = Enumerable.Range(0, 4).Select(i => Engine.Asset("Boss" + i)).ToArray();
        foreach (GameObject enemy in enemies.Concat(bosses))
        {
            enemy.tag = "Enemy";
        }
        // Its Awake runs now, before the fields below are set; only its Start, in Start's frame,
        // sees them.
        ProceduralGeneration generation = new GameObject("Generator", typeof(ProceduralGeneration)).GetComponent<ProceduralGeneration>();
        generation.numberOfRooms = 30;
        generation.prefabInicialMap = RoomPrefab("RoomInicial", enemies, bosses);
        generation.prefabsMaps = new[] { RoomPrefab("RoomA", enemies, bosses), RoomPrefab("RoomB", enemies, bosses) };
        // One dead-end prefab for each door, in U, D, R, L order: PraiaU, PraiaD, PraiaR, PraiaL.
        generation.prefabsMapsPraia = "UDRL".Select(door => RoomPrefab("Praia" + door, enemies, bosses)).ToArray();
        generation.roomMiniMap = cell;
        generation.miniMapObject = miniMapa;

        SoundManager sound = new GameObject("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>();
        sound.scenesNames = new[] { "Menu", "Game" };
        sound.music = new[] { new AudioClip { name = "MenuTheme" }, new AudioClip { name = "GameTheme" } };
    }

    /// <summary>
    /// A room prefab: children 0 to 3 the doors up, down, right, left, each with a collider and a
    /// wall sprite; child 4 the seven spawn points.
    /// </summary>
    static GameObject RoomPrefab(string name, GameObject[] enemies, GameObject[] bosses)
    {
        GameObject room = Engine.Asset(name, typeof(RoomObject));
        Vector3[] doors = { new Vector3(0, 18, 0), new Vector3(0, -18, 0), new Vector3(32, 0, 0), new Vector3(-32, 0, 0) };
        for (int i = 0; i < 4; i++)
        {
            GameObject door = Child(room, "Door" + "UDRL"[i], typeof(BoxCollider2D));
            door.transform.localPosition = doors[i];
            Child(door, "Wall", typeof(SpriteRenderer));
        }
        GameObject spawns = Child(room, "Spawns");
        for (int i = 0; i < 7; i++)
        {
            // Seven points spaced 8 apart, alternating above and below: Spawn0 at (-24, 8), Spawn3
            // at (0, -8), Spawn6 at (24, 8).
            Child(spawns, "Spawn" + i).transform.localPosition = new Vector3(8 * i - 24, i % 2 == 0 ? 8 : -8, 0);
        }
        // Every room prefab shares the same two arrays.
        room.GetComponent<RoomObject>().enemies = enemies;
        room.GetComponent<RoomObject>().boss = bosses;
        return room;
    }

    /// <summary>
    /// Creating the child as an asset keeps script Awake calls from running before it is attached.
    /// Scene membership follows the root, so under a scene parent it joins the scene, while under a
    /// prefab it stays an asset.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = Engine.Asset(name, components);
        // The parent setter keeps the world position: a child made at the origin under the player
        // at (0, 1, 0) gets local (0, -1, 0) unless the caller resets it.
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Carries only a name; Screen matches sprites by reference, not by name.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Runs one command and its frames; false when the command is unknown.
    /// </summary>
    public static bool Run(string command)
    {
        // Runs of spaces are ignored; an empty line gives no first word, so it falls to default
        // and returns false.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or non-numeric second word gives 1 frame; a count of 0 or less runs no frames.
        int count = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
        // Null once the player is destroyed, which makes collide, enter and exit unknown.
        GameObject player = GameObject.Find("Player");
        switch (words.FirstOrDefault())
        {
            case "w":
            case "s":
                Hold(AXIS.VERTICAL, words[0] == "w" ? 1 : -1, count);
                return true;
            case "d":
            case "a":
                Hold(AXIS.HORIZONTAL, words[0] == "d" ? 1 : -1, count);
                return true;
            case "wait":
                Frames(count);
                return true;
            case "atk":
            case "especial":
            case "trigger":
                // Maps "atk", "especial" and "trigger" to their AXIS values, ignoring case; the
                // press lasts only this one frame, since Frame clears pressed buttons.
                Input.PressButton(Inputs.AxisToInput(Enum.Parse<AXIS>(words[0], true)));
                Frames(1);
                return true;
            // When a guard fails, the word falls to default and counts as unknown.
            case "collide" when words.Length == 2 && player != null:
            case "enter" when words.Length == 2 && player != null:
            case "exit" when words.Length == 2 && player != null:
                Touch(player, words[0], words[1]);
                Frames(1);
                return true;
            // Form "set TypeName field value": the type is looked up by full name in the game's
            // assembly, and only a public instance field is found.
            case "set" when words.Length == 4:
                Type type = typeof(Player).Assembly.GetType(words[1]);
                FieldInfo field = type?.GetField(words[2]);
                // Only components on active scene objects are found; when there are several, the
                // first is written.
                Object component = field == null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
                if (component == null)
                {
                    return false;
                }
                field.SetValue(component, Convert.ChangeType(words[3], field.FieldType, CultureInfo.InvariantCulture));
                Frames(1);
                return true;
            // Only an active scene object can be found; it is destroyed along with its children.
            case "destroy" when words.Length == 2 && GameObject.Find(words[1]) != null:
                Object.Destroy(GameObject.Find(words[1]));
                Frames(1);
                return true;
            default:
                return false;
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// The axis goes back to 0 afterwards, so movement does not carry into later commands.
    /// </summary>
    static void Hold(AXIS axis, float value, int frames)
    {
        Input.SetAxisRaw(Inputs.AxisToInput(axis), value);
        Frames(frames);
        Input.SetAxisRaw(Inputs.AxisToInput(axis), 0);
    }

    /// <summary>
    /// An object tagged as asked, beside the player, touches it as the physics engine would report.
    /// </summary>
    static void Touch(GameObject player, string contact, string tag)
    {
        // A scene object named after its tag, one unit to the player's right.
        GameObject other = new GameObject(tag, typeof(BoxCollider2D)) { tag = tag };
        other.transform.position = player.transform.position + new Vector3(1, 0, 0);
        Collider2D collider = other.GetComponent<BoxCollider2D>();
        if (contact == "collide")
        {
            // The contact goes straight to every script on the player through SendMessage; no
            // physics step is involved.
            player.SendMessage("OnCollisionEnter2D", new Collision2D(collider));
        }
        else
        {
            player.SendMessage(contact == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", collider);
        }
        // Destroyed before the next frame, so a script that kept a reference finds it equal to
        // null afterwards.
        Object.Destroy(other);
    }

    /// <summary>
    /// What the screen shows, in words.
    /// </summary>
    public static string Screen()
    {
        // Without a SoundManager instance, the music name prints blank.
        AudioSource music = SoundManager.Instance ? SoundManager.Instance.AudioSource : null;
        string sound = $"scene {SceneManager.GetActiveScene().name}, music {music?.clip?.name}{(music?.mute == true ? " (muted)" : "")}";
        GameObject playerObject = GameObject.Find("Player");
        // Once the player is gone, only the scene and music line is shown.
        if (playerObject == null)
        {
            return sound;
        }
        Player player = playerObject.GetComponent<Player>();
        PanelHeart hearts = GameObject.Find("Hearts").GetComponent<PanelHeart>();
        // Counts the six hearts whose sprite is one of the CoracaoOn sprites, compared by
        // reference.
        int lit = Enumerable.Range(0, 6).Count(i => hearts.CoracaoOn.Contains(hearts.transform.GetChild(i).GetComponent<Image>().sprite));
        Transform resources = GameObject.Find("Resources").transform;
        string texts = string.Join(", ", Enumerable.Range(0, 3).Select(i => resources.GetChild(i).GetChild(0).GetComponent<Text>()).Select(text => $"{text.transform.parent.gameObject.name} {text.text} {Name(text.color)}"));
        Transform items = GameObject.Find("Items").transform;
        string held = string.Join(", ", Enumerable.Range(0, 4).Select(i => items.GetChild(i)).Select(item => $"{item.gameObject.name} {Name(item.GetComponent<Image>().color)}"));
        // The current room is the first active RoomObject whose coordinateMap equals the player's
        // mapCoord; "no room" when none matches.
        RoomObject room = Object.FindObjectsOfType(typeof(RoomObject)).Cast<RoomObject>().FirstOrDefault(r => r.coordinateMap == player.mapCoord);
        // A door counts as open when its collider is disabled: with the up and left colliders off,
        // this prints "UL".
        string doors = room == null ? "no room" : "doors open " + Doors(Enumerable.Range(0, 4).Select(i => !room.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled).ToArray());
        // Only cells with alpha above 0, which are the visible ones, are listed.
        string cells = string.Join(", ", Object.FindObjectsOfType(typeof(MiniMapaRoomObject)).Cast<MiniMapaRoomObject>()
            .Where(cell => cell.GetComponent<Image>().color.a > 0).Select(cell => $"{cell.coordinateMap} alpha {cell.GetComponent<Image>().color.a}"));
        return $"player {(Vector2)player.transform.position} room {player.mapCoord} hp {player.hp} hearts lit {lit} house level {player.casa.nivel}\n"
            + $"{texts}\n{held}\nwin screen {(player.win.activeSelf ? "shown" : "hidden")}, lose screen {(player.lose.activeSelf ? "shown" : "hidden")}, {sound}\n"
            + $"room {player.mapCoord} {doors}\nminimap shows {cells}";
    }

    static string Doors(bool[] open)
    {
        // Keeps the letters of U, D, R, L whose flag is true, in that order; needs at least four
        // flags.
        return string.Concat("UDRL".Where((door, i) => open[i]));
    }

    static string Name(Color color)
    {
        // Compares exactly, so any other color, for example half-transparent white, reads as "dark
        // grey".
        return color == Color.white ? "white" : color == Color.green ? "green" : color == Color.red ? "red" : color == Color.black ? "black" : "dark grey";
    }
}
