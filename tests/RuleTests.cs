/*
 * Checks the rules behind the jobs on the same seeded scene: which rooms generation makes and what
 * they hold, when an upgrade is refused, the immunity window after a hit, the minimap sprite for
 * each door mix, how a boss room locks and reopens, and the music singleton. Each test works
 * through SceneTest's Run, Find and All helpers and reads the results back from components.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules and branches the jobs rest on, related cases grouped.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void Generation_makes_dead_ends_praias_and_bosses_and_cycles_the_other_kinds()
    {
        List<Room> rooms = Find<ProceduralGeneration>("Generator").listRooms;
        foreach (Room room in rooms)
        {
            bool boss = room.type_enemy == MAP_ENEMY_TYPE.BOSS;
            if (room.type != TYPE.INICIAL)
            {
                // Outside the start room, a room with one open door is a praia, and every praia
                // has exactly one.
                Assert.Equal(room.doorsGridMap[room.gridPos[0]].Count(open => open) == 1, room.type == TYPE.PRAIA);
            }
            // Bosses sit only in praias.
            Assert.True(room.type == TYPE.PRAIA || !boss);
            // The start room and boss rooms hold no enemies, other praias 0 to 3, and every other
            // room 3 to 7.
            Assert.InRange(room.listEnemies.Count, room.type == TYPE.INICIAL || boss ? 0 : room.type == TYPE.PRAIA ? 0 : 3, room.type == TYPE.INICIAL || boss ? 0 : room.type == TYPE.PRAIA ? 3 : 7);
            // Pedra rooms hold BAT_PEDRA, carne rooms BAT_BANANA, and all others BAT_GALHO.
            TYPE_ENEMY kind = room.type == TYPE.PEDRA ? TYPE_ENEMY.BAT_PEDRA : room.type == TYPE.CARNE ? TYPE_ENEMY.BAT_BANANA : TYPE_ENEMY.BAT_GALHO;
            Assert.All(room.listEnemies.Values, enemy => Assert.Equal(kind, enemy));
        }
        int[] kinds = new[] { TYPE.CARNE, TYPE.PEDRA, TYPE.FLORESTA }.Select(type => rooms.Count(r => r.type == type)).ToArray();
        // Carne, pedra and floresta are dealt in turn, so their counts differ by at most one and
        // the earlier kinds take the remainder: 25 rooms give 9, 8 and 8.
        Assert.Equal(new[] { (kinds.Sum() + 2) / 3, (kinds.Sum() + 1) / 3, kinds.Sum() / 3 }, kinds);
        foreach (RoomObject room in All<RoomObject>())
        {
            // A praia's prefab name ends in the letter of its single open door, taken in the up,
            // down, right, left order of doorActive.
            string prefab = room.coordinateMap == Vector2Int.zero ? "RoomInicial" : room.type == TYPE.PRAIA ? "Praia" + "UDRL"[System.Array.IndexOf(room.doorActive, true)] : "Room";
            Assert.StartsWith(prefab, room.gameObject.name);
        }
    }

    [Fact]
    public void Upgrade_needs_every_cost_the_start_room_and_a_level_below_max()
    {
        RecursosPlayer recursos = Player.GetComponent<RecursosPlayer>();
        Casa casa = Find<Casa>("Casa");
        string[] names = { "madeira", "carne", "pedra" };
        int[] costs = { 5, 3, 4 };
        for (int missing = 0; missing < 3; missing++)
        {
            // Waiting 110 frames lets the previous failure's flash end, so onHit reflects this
            // attempt.
            Run("wait 110");
            for (int i = 0; i < 3; i++)
            {
                // One resource is set one short of its cost.
                Run($"set RecursosPlayer {names[i]} {costs[i] - (i == missing ? 1 : 0)}");
            }
            Run("especial");
            Assert.Equal(1, casa.nivel);
            // Nothing is paid when the upgrade is refused.
            Assert.Equal(costs.Select((cost, i) => cost - (i == missing ? 1 : 0)), new[] { recursos.madeira, recursos.carne, recursos.pedra });
            Assert.True(Find<PanelRecursos>("Resources").onHit);
        }
        // After the loop, pedra is the short resource, so topping it up meets every cost and only
        // the maximum level of 3 blocks the upgrade.
        Run("wait 110", "set RecursosPlayer pedra 4", "set Casa nivel 3", "especial");
        Assert.Equal((3, 5, 3, 4), (casa.nivel, recursos.madeira, recursos.carne, recursos.pedra));
        // At max level the panel shows MAX.
        Assert.All(ResourceTexts(), text => Assert.Equal("MAX", text.text));
        // Walking right for 200 frames leaves the start room, where the upgrade is refused even
        // with every cost met.
        Run("set Casa nivel 1", "d 200", "especial");
        Assert.Equal((1, 5, 3, 4), (casa.nivel, recursos.madeira, recursos.carne, recursos.pedra));
    }

    [Fact]
    public void A_hit_within_the_second_of_immunity_takes_nothing()
    {
        // Within the immunity second, a further contact and a bullet take nothing.
        Run("collide Enemy", "collide Enemy", "enter Bullet");
        Assert.Equal(5, Player.hp);
        Run("wait 55", "collide Enemy");
        Assert.Equal(4, Player.hp);
    }

    [Fact]
    public void Minimap_cell_sprite_follows_each_door_combination_and_icons_mark_minibosses()
    {
        string[] sprites = { "spNone", "spR", "spL", "spRL", "spD", "spDR", "spDL", "spLDR", "spU", "spUR", "spUL", "spRUL", "spUD", "spDRU", "spULD", "spUDRL" };
        GameObject prefab = Find<ProceduralGeneration>("Generator").roomMiniMap;
        MiniMapaRoomObject[] cells = Enumerable.Range(0, 16).Select(doors =>
        {
            MiniMapaRoomObject cell = Object.Instantiate(prefab, new Vector3(), Quaternion.identity).GetComponent<MiniMapaRoomObject>();
            // Bits 8, 4, 2 and 1 of the mask set up, down, right and left, so mask 12 opens up and
            // down and expects spUD.
            cell.doorActive = new[] { (doors & 8) != 0, (doors & 4) != 0, (doors & 2) != 0, (doors & 1) != 0 };
            return cell;
        }).ToArray();
        // Cell 0, a floresta miniboss room, checks the miniboss icon.
        cells[0].enemy_type = MAP_ENEMY_TYPE.MINIBOSS;
        cells[0].type = TYPE.FLORESTA;
        // One frame lets each cell pick its sprite.
        Engine.Frame();
        Assert.Equal(sprites, cells.Select(cell => cell.GetComponent<Image>().sprite.name));
        Assert.Equal("IconMiniBoss", cells[0].transform.GetChild(0).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Boss_room_locks_its_doors_during_the_fight_and_opens_its_own_after()
    {
        RoomObject room = All<RoomObject>().First(r => r.enemy_type == MAP_ENEMY_TYPE.BOSS);
        bool[] doors = (bool[])room.doorActive.Clone();
        MoveTo(room.coordinateMap);
        // Leaving the Boss zone starts the fight and closes all four doors.
        Run("exit Boss");
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(Door(room, i).enabled));
        Run("destroy " + room.bossAlive.name);
        // Killing the boss reopens just the doors that were open before, collider and sprite
        // alike.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(doors[i], !Door(room, i).enabled && !room.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled));
    }

    [Fact]
    public void A_second_music_player_destroys_itself_and_a_clip_of_the_same_name_keeps_playing()
    {
        SoundManager first = SoundManager.Instance;
        // Unity's == reports a destroyed object as null, so the second manager must already have
        // destroyed itself.
        Assert.True(new GameObject("SoundManager", typeof(SoundManager)) == null);
        Assert.Same(first, SoundManager.Instance);
        // Slot 0 becomes a new clip named GameTheme; after the menu loads, music[1] must be the
        // only clip recorded as played.
        first.music[0] = new AudioClip { name = "GameTheme" };
        SceneManager.LoadScene("Menu");
        Run("wait 1");
        Assert.Equal(new[] { first.music[1] }, first.AudioSource.played);
    }
}
