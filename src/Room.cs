/*
 * Plain data for one generated room: its grid cells, type, enemy kind, per-cell door flags, spawn
 * table and boss index, filled in stages by ProceduralGeneration.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room
{
    public Vector2Int[] gridPos;
    public TYPE type;
    public MAP_ENEMY_TYPE type_enemy;


    public Dictionary<Vector2Int, bool[]> doorsGridMap;

    public int size;

    public Dictionary<int, TYPE_ENEMY> listEnemies;

    public int index;
    
    public Room(TYPE type, int size, params Vector2Int[] gridPos)
    {
        this.gridPos = gridPos;

        this.type = type;
        this.size = size;

        doorsGridMap = new Dictionary<Vector2Int, bool[]>();

        listEnemies = new Dictionary<int, TYPE_ENEMY>();

        foreach (Vector2Int position in gridPos)
        {
            // Each cell starts with four closed doors indexed by ROOMDIRECTION; the depth-first
            // walk opens them.
            doorsGridMap[position] = new bool[] { false, false, false, false };
        }
    }
}
