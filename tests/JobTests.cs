/*
 * Drives the Game scene through SceneTest, which restarts the example on seed 7 before each test,
 * and checks whole jobs of play: level generation, room contents, movement, upgrades, damage,
 * winning, the HUD panels, the minimap and the music. Most tests type commands through Run, which
 * fails on any command the example rejects, then read fields, components and child objects back
 * from the scene. Child order matters throughout: a room's children 0 to 3 are its doors, child 4
 * holds its enemy spawn points, and panels are read by child index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the Game scene that the example builds.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void Generation_joins_every_room_by_doors_that_agree_on_both_sides()
    {
        // Ordered up, down, right, left to match the door flags, so i ^ 1 turns a direction into
        // its opposite: 0 and 1 swap, as do 2 and 3.
        Vector2Int[] steps = { Vector2Int.up, Vector2Int.down, Vector2Int.right, Vector2Int.left };
        ProceduralGeneration generation = Find<ProceduralGeneration>("Generator");
        // Keys each room by its first grid position; the walk below starts at the origin, so a
        // room must sit there or the first lookup throws.
        Dictionary<Vector2Int, bool[]> doors = generation.listRooms.ToDictionary(room => room.gridPos[0], room => room.doorsGridMap[room.gridPos[0]]);
        HashSet<Vector2Int> reached = new HashSet<Vector2Int> { Vector2Int.zero };
        Queue<Vector2Int> queue = new Queue<Vector2Int>(reached);
        while (queue.Count > 0)
        {
            Vector2Int cell = queue.Dequeue();
            for (int i = 0; i < 4; i++)
            {
                Vector2Int next = cell + steps[i];
                // A door is open exactly when a room lies that way and that room's opposite door
                // is open too, so a one-sided door or a door into an empty cell fails here.
                Assert.Equal(doors[cell][i], doors.ContainsKey(next) && doors[next][i ^ 1]);
                // reached.Add returns false for a cell already seen, which keeps cycles from
                // enqueuing a room twice.
                if (doors[cell][i] && reached.Add(next))
                {
                    queue.Enqueue(next);
                }
            }
        }
        // All 30 rooms hang together from the start room.
        Assert.Equal(30, reached.Count);
        Transform mapa = GameObject.Find("Mapa").transform;
        RoomObject[] rooms = Enumerable.Range(0, mapa.childCount).Select(i => mapa.GetChild(i).GetComponent<RoomObject>()).ToArray();
        // Each built room under Mapa matches one reached cell, compared as sorted sequences.
        Assert.Equal(reached.OrderBy(c => c.x).ThenBy(c => c.y), rooms.Select(r => r.coordinateMap).OrderBy(c => c.x).ThenBy(c => c.y));
        // Rooms sit 64 units apart in x and 36 in y, so cell (2, -1) is placed at (128, -36, 0).
        Assert.All(rooms, r => Assert.Equal(new Vector3(64 * r.coordinateMap.x, 36 * r.coordinateMap.y, 0), r.transform.position));
        // There are exactly four boss rooms, and their indexes are 0 to 3.
        Assert.Equal(new[] { 0, 1, 2, 3 }, generation.listRooms.Where(r => r.type_enemy == MAP_ENEMY_TYPE.BOSS).Select(r => r.index).OrderBy(i => i));
        Assert.Equal(30, GameObject.Find("MiniMapa").transform.childCount);
    }

    [Fact]
    public void Rooms_show_their_doors_and_place_enemies_and_bosses()
    {
        foreach (RoomObject room in All<RoomObject>())
        {
            for (int i = 0; i < 4; i++)
            {
                // An open door disables both its collider and its child 0 sprite; a closed side
                // keeps both on as a wall.
                Assert.Equal(!room.doorActive[i], Door(room, i).enabled);
                Assert.Equal(!room.doorActive[i], room.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled);
            }
            // listEnemies maps a spawn-point index under child 4 to an index into the enemies
            // prefabs; each live enemy must be that prefab's clone at that spawn point, in the
            // same order.
            Assert.Equal(room.listEnemies.Select(e => (room.enemies[(int)e.Value].name + "(Clone)", room.transform.GetChild(4).GetChild(e.Key).position)),
                room.listEnemiesAlive.Select(enemy => (enemy.name, enemy.transform.position)));
            // Only boss rooms hold a boss, cloned from boss[index]; other rooms expect null.
            Assert.Equal(room.enemy_type == MAP_ENEMY_TYPE.BOSS ? room.boss[room.index].name + "(Clone)" : null, room.bossAlive?.name);
        }
    }

    [Fact]
    public void Axes_move_the_player_facing_vertically_first_and_an_attack_lasts_0_6_s()
    {
        // Right and down are pressed together.
        Input.SetAxisRaw(Inputs.AxisToInput(AXIS.HORIZONTAL), 1);
        Input.SetAxisRaw(Inputs.AxisToInput(AXIS.VERTICAL), -1);
        Run("wait 2");
        Animator animator = Player.GetComponent<Animator>();
        // Each axis moves at 10 units per second, and the diagonal is not normalised.
        Assert.Equal(new Vector2(10, -10), Player.GetComponent<Rigidbody2D>().velocity);
        // Vertical facing wins: down is set and right is not.
        Assert.True(animator.GetBool("run") && animator.GetBool("down") && !animator.GetBool("right"));
        // Atk still holds 25 frames after the attack and is cleared by 30, and the slash sound
        // plays once.
        Run("atk", "wait 25");
        Assert.True(animator.GetBool("Atk"));
        Run("wait 5");
        Assert.False(animator.GetBool("Atk"));
        Assert.Equal(new[] { Player.slash }, Player.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void Room_coordinate_counts_rooms_of_64_by_36_around_the_origin()
    {
        // Each tuple is a position and its expected cell; the border lies half a room out, at 32
        // by 18, so (31, 17) stays in (0, 0) and (33, 19) crosses into (1, 1), the negative side
        // is symmetric, and (97, 55) lands in (2, 2).
        foreach ((float x, float y, int i, int j) in new[] { (31f, 17f, 0, 0), (33f, 19f, 1, 1), (-31f, -17f, 0, 0), (-33f, -19f, -1, -1), (97f, 55f, 2, 2) })
        {
            Player.transform.position = new Vector3(x, y, 0);
            // One frame lets the player recompute mapCoord from the new position.
            Engine.Frame();
            Assert.Equal(new Vector2Int(i, j), Player.mapCoord);
        }
    }

    [Fact]
    public void Upgrade_in_the_start_room_pays_the_costs_and_smokes_at_the_house()
    {
        // With costs of 5 madeira, 3 carne and 4 pedra, holding 6, 3 and 4 leaves 1, 0 and 0 and
        // raises the house from level 1 to 2.
        Run("set RecursosPlayer madeira 6", "set RecursosPlayer carne 3", "set RecursosPlayer pedra 4", "especial");
        RecursosPlayer recursos = Player.GetComponent<RecursosPlayer>();
        Casa casa = Find<Casa>("Casa");
        Assert.Equal((2, 1, 0, 0), (casa.nivel, recursos.madeira, recursos.carne, recursos.pedra));
        // The smoke appears at the house's first child.
        Assert.Equal(casa.transform.GetChild(0).position, GameObject.Find("Fumaca(Clone)").transform.position);
    }

    [Fact]
    public void Hits_take_hp_and_flash_and_death_shows_the_lose_screen()
    {
        int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");
        Material material = Player.GetComponent<SpriteRenderer>().material;
        // One enemy contact costs one hp, turns off collisions between the player and enemy
        // layers, and whitens the sprite through the material's _White value.
        Run("collide Enemy");
        Assert.Equal(5, Player.hp);
        Assert.True(Physics2D.GetIgnoreLayerCollision(player, enemy));
        Assert.Equal(1, material.GetFloat("_White"));
        // Both effects end within 55 frames.
        Run("wait 55");
        Assert.False(Physics2D.GetIgnoreLayerCollision(player, enemy));
        Assert.Equal(0, material.GetFloat("_White"));
        // At 1 hp a bullet kills; the walk right that follows must not move the dead player from
        // its start at (0, 1, 0).
        Run("set Player hp 1", "enter Bullet", "d 10");
        Assert.Equal(0, Player.hp);
        Assert.True(Player.lose.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        // Triggering from the lose screen loads the Menu scene.
        Run("trigger");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Four_items_and_the_house_at_max_level_win_after_5_s()
    {
        // The win screen waits: it is still hidden after 240 frames and shown by 260.
        Run("set Player items 4", "set Casa nivel 3", "wait 240");
        GameObject win = Player.win;
        Assert.False(win.activeSelf);
        Run("wait 20");
        Assert.True(win.activeSelf);
        Run("trigger");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Setting_cachorro_puts_one_dog_at_the_player()
    {
        // The flag is consumed after one frame and yields a single dog at the player's position.
        Run("set Player cachorro true", "wait 1");
        Assert.False(Player.cachorro);
        Transform dog = Assert.Single(All<Transform>(), t => t.gameObject.name == "Cachorro(Clone)");
        Assert.Equal(Player.transform.position, dog.position);
    }

    [Fact]
    public void Boss_and_house_zones_set_the_fight_and_the_house_prompt()
    {
        // The boss flag turns on when the player leaves the Boss zone and off when the player
        // enters it.
        Run("exit Boss");
        Assert.True(Player.boss);
        Run("enter Boss");
        Assert.False(Player.boss);
        // Player child 4 is the prompt shown while the player is inside the Casa zone.
        Run("enter Casa");
        Assert.True(Player.transform.GetChild(4).gameObject.activeSelf);
        Run("exit Casa");
        Assert.False(Player.transform.GetChild(4).gameObject.activeSelf);
    }

    [Fact]
    public void Hearts_light_one_per_hp_alternating_sprites()
    {
        Run("set Player hp 3");
        PanelHeart hearts = Find<PanelHeart>("Hearts");
        for (int i = 0; i < 6; i++)
        {
            // Of the six hearts, the first hp use CoracaoOn and the rest CoracaoOff, and each
            // takes sprite i % 2; with hp 3, hearts 0 and 2 take On[0], heart 1 On[1], hearts 3
            // and 5 Off[1] and heart 4 Off[0].
            Assert.Same((i < 3 ? hearts.CoracaoOn : hearts.CoracaoOff)[i % 2], hearts.transform.GetChild(i).GetComponent<Image>().sprite);
        }
    }

    [Fact]
    public void Items_panel_whitens_each_item_held()
    {
        Transform items = GameObject.Find("Items").transform;
        string[] fields = { "radioItem", "psItem", "panelaItem", "cachorroItem" };
        for (int held = 0; held < 4; held++)
        {
            Run($"set Player {fields[held]} true");
            // Items are set cumulatively, so after the held-th flag, slots 0 to held are white and
            // the rest stay dark grey at 0.25.
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i <= held ? Color.white : new Color(.25f, .25f, .25f, 1)),
                Enumerable.Range(0, 4).Select(i => items.GetChild(i).GetComponent<Image>().color));
        }
    }

    [Fact]
    public void Resources_panel_shows_have_and_cost_and_flashes_the_short_ones()
    {
        Text[] texts = ResourceTexts();
        // Each count shows as two digits clamped to 0..99 beside its cost: 150 madeira shows 99/05
        // and -5 carne shows 00/03.
        Run("set RecursosPlayer madeira 150", "set RecursosPlayer carne -5");
        Assert.Equal(new[] { "99/05", "00/03", "00/04" }, texts.Select(t => t.text));
        // Green marks a resource that covers its cost, black one that does not.
        Assert.Equal(new[] { Color.green, Color.black, Color.black }, texts.Select(t => t.color));
        // A failed upgrade flashes the short resources red; the red is gone by 10 frames and onHit
        // clears by 110.
        Run("especial");
        Assert.Equal(new[] { Color.green, Color.red, Color.red }, texts.Select(t => t.color));
        Run("wait 10");
        Assert.Equal(new[] { Color.green, Color.black, Color.black }, texts.Select(t => t.color));
        Run("wait 100");
        Assert.False(Find<PanelRecursos>("Resources").onHit);
    }

    [Fact]
    public void Minimap_cells_show_visited_rooms_and_their_icons()
    {
        MiniMapaRoomObject[] cells = All<MiniMapaRoomObject>();
        MiniMapaRoomObject start = cells.Single(c => c.coordinateMap == Vector2Int.zero);
        MiniMapaRoomObject boss = cells.First(c => c.enemy_type == MAP_ENEMY_TYPE.BOSS);
        Image Icon(MiniMapaRoomObject cell) => cell.transform.GetChild(0).GetComponent<Image>();
        float Alpha(MiniMapaRoomObject cell) => cell.GetComponent<Image>().color.a;
        // The cell of the current room is opaque and an unvisited cell is invisible; after the
        // move, the visited start cell dims to 0.5.
        Assert.Equal((1f, 0f), (Alpha(start), Alpha(boss)));
        Assert.Equal(("IconInicial", "IconBoss"), (Icon(start).sprite.name, Icon(boss).sprite.name));
        // A plain enemy room shows no icon.
        Assert.False(Icon(cells.First(c => c.type != TYPE.INICIAL && c.enemy_type == MAP_ENEMY_TYPE.NORMAL)).enabled);
        MoveTo(boss.coordinateMap);
        Assert.Equal((.5f, 1f), (Alpha(start), Alpha(boss)));
    }

    [Fact]
    public void Minimap_scrolls_with_the_player()
    {
        Run("d 50", "w 20");
        MiniMapTest miniMap = Find<MiniMapTest>("MiniMapa");
        Vector3 position = Player.transform.position;
        // A room of 64 by 36 units spans 0.4 of the anchors, hence the divisors 160 and 90, and y
        // is measured from the player's start at 1; walking 16 units right shifts every cell left
        // by 0.1.
        Vector2 shift = new Vector2(position.x * (1f / 160), (position.y - 1) * (1f / 90));
        for (int i = 0; i < miniMap.rts.Length; i++)
        {
            Vector2Int cell = miniMap.rts[i].GetComponent<MiniMapaRoomObject>().coordinateMap;
            // Cell (0, 0) spans 0.30 to 0.70 before the shift, and each further cell lies 0.4
            // along.
            Assert.Equal(new Vector2(0.30f + cell.x * 0.4f, 0.30f + cell.y * 0.4f) - shift, miniMap.rts[i].anchorMin);
            Assert.Equal(new Vector2(0.70f + cell.x * 0.4f, 0.70f + cell.y * 0.4f) - shift, miniMap.rts[i].anchorMax);
        }
    }

    [Fact]
    public void Music_follows_the_scene_across_loads_and_mutes()
    {
        // Taken before the load, so the check shows that the same source survives it.
        AudioSource music = SoundManager.Instance.AudioSource;
        SceneManager.LoadScene("Menu");
        Run("wait 1", "set SoundManager muted true");
        Assert.True(SoundManager.Instance);
        // Each scene's theme is recorded in load order.
        Assert.Equal(new[] { "GameTheme", "MenuTheme" }, music.played.Select(clip => clip.name));
        Assert.True(music.mute);
    }

    [Fact]
    public void Shuffle_gives_back_a_permutation()
    {
        List<int> list = Enumerable.Range(0, 20).ToList();
        // Shuffle reorders in place; sorting must give back 0 to 19 with none lost or repeated.
        list.Shuffle();
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
    }
}
