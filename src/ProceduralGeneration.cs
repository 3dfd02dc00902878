/*
 * Builds a random dungeon once at startup. It grows one-cell rooms outward from the origin on a
 * grid, then opens doors along a depth-first tree walked from a random cell. Each room's type
 * comes from its door count, and each room gets an enemy spawn table. The rooms are then spawned
 * as world prefabs and as minimap tiles. The steps in Start share listRooms, takenPositions,
 * dictRooms and praias, and each step reads what the one before it wrote. Every room made here
 * covers exactly one cell, so cells and rooms map one to one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProceduralGeneration : MonoBehaviour
{
    /*
     * Public
     */
    public int numberOfRooms;
    /// <summary>
    /// Used only for the cell at grid position (0,0); every other cell draws from the arrays below.
    /// </summary>
    public GameObject prefabInicialMap;
    public GameObject[] prefabsMaps;
    /// <summary>
    /// Indexed by the single open door of a dead-end room: element k is spawned when door k is the
    /// open one.
    /// </summary>
    public GameObject[] prefabsMapsPraia;
    public GameObject icon;
    public GameObject roomMiniMap;
    /// <summary>
    /// Rebuilt in Start; the starting room is always its first entry.
    /// </summary>
    public List<Room> listRooms;
    public Sprite[] spritesIcons;
    public GameObject miniMapObject;


    /*
     * Private
     */
    Vector2Int[] neighboursCells = { Vector2Int.right, Vector2Int.left, Vector2Int.up, Vector2Int.down };
    /// <summary>
    /// Every occupied grid cell; new cells are inserted at the front, so the origin ends up last.
    /// </summary>
    public List<Vector2Int> takenPositions = new List<Vector2Int>();
    /// <summary>
    /// Cell-to-room lookup refreshed by RoomsToGraph and read by DFSUtil when it sets door flags.
    /// </summary>
    Dictionary<Vector2Int, Room> dictRooms;
    /// <summary>
    /// Rooms with exactly one door, in the order SetRoomTypes found them; boss indices point into
    /// this list.
    /// </summary>
    List<Room> praias;
    
    /// <summary>
    /// How many dead-end rooms become boss rooms; each gets a distinct index 0 to 3, used by
    /// RoomObject to pick a boss prefab.
    /// </summary>
    int numberBosses = 4;
    /// <summary>
    /// World size of one grid cell: the cell (x,y) is placed at (64x, 36y).
    /// </summary>
    Vector2Int sizeMap = new Vector2Int(64, 36);
    /// <summary>
    /// Grid cells of every dead-end room, boss or not.
    /// </summary>
    public List<Vector2Int> coordBosses;


    // Start is called before the first frame update
    void Start()
    {   
        listRooms = new List<Room>();
        praias = new List<Room>();
        coordBosses = new List<Vector2Int>();

        var time = Time.realtimeSinceStartup;

        // The order matters: doors need the placed cells, types count the doors, enemies depend on
        // the types, and both drawing passes read all of it.
        CreateRooms();
        SetRoomDoors();
        SetRoomTypes();
        SetRoomEnemies();
        DrawMap();
        DrawMiniMap();

        print(Time.realtimeSinceStartup - time);

    }
    /// <summary>
    /// Fills each room's spawn table, keyed by spawn-point index in RoomObject and valued by enemy
    /// kind. Random.Range with ints excludes its max, so a room rolls 3 to 7 slots. Every index
    /// 0..n-1 is visited, so forest, stone and meat rooms fill all n slots. A normal beach room
    /// fills only indices 0 to 2. Boss beaches and other types such as INICIAL get an empty table.
    /// Example: n = 5 in a PEDRA room gives slots 0 to 4, all BAT_PEDRA.
    /// </summary>
    private void SetRoomEnemies()
    {
        foreach(Room room in listRooms)
        {
            Dictionary<int, TYPE_ENEMY> dictEnemies = new Dictionary<int,TYPE_ENEMY>();

            int randomNumberEnemies = UnityEngine.Random.Range(3, 8); // 3 a 7

            List<int> positions = Enumerable.Range(0,randomNumberEnemies).ToList();
            positions.Shuffle();

            for (int i = 0; i < randomNumberEnemies; i++)
            {
                switch (room.type)
                {
                    case TYPE.FLORESTA:
                        dictEnemies[positions[i]] = TYPE_ENEMY.BAT_GALHO;
                        break;
                    case TYPE.PRAIA:
                        if(room.type_enemy == MAP_ENEMY_TYPE.NORMAL)
                        {
                            if (positions[i] < 3)
                            {
                                dictEnemies[positions[i]] = TYPE_ENEMY.BAT_GALHO;
                            }
                        }
                        break;
                    case TYPE.PEDRA:
                        dictEnemies[positions[i]] = TYPE_ENEMY.BAT_PEDRA;
                        break;
                    case TYPE.CARNE:
                        dictEnemies[positions[i]] = TYPE_ENEMY.BAT_BANANA;
                        break;
                    default:
                        continue;
                }

                
            }
            room.listEnemies = dictEnemies;
        }
    }

    /// <summary>
    /// Makes one UI tile per room cell under miniMapObject by anchoring. The base box spans 0.3 to
    /// 0.7 of the parent, so it is 0.4 wide, and each cell shifts it by its grid position times
    /// 0.4, so neighbouring tiles meet edge to edge. Example: cell (1,0) gets anchors (0.7,0.3) to
    /// (1.1,0.7).
    /// </summary>
    private void DrawMiniMap()
    {
        foreach (Room room in listRooms)
        {
            for (int i = 0; i < room.gridPos.Length; i++)
            {
                Vector2 pos = room.gridPos[i];

                pos.x *= 0.4f;
                pos.y *= 0.4f;


                RectTransform roomobj = GameObject.Instantiate(roomMiniMap, miniMapObject.transform)
                .GetComponent<RectTransform>();

                roomobj.anchorMin = new Vector2(0.30f, 0.30f) + pos;
                roomobj.anchorMax = new Vector2(0.70f, 0.70f) + pos;

                // Zero offsets make the tile fill its anchor box exactly.
                roomobj.offsetMin = Vector2.zero;
                roomobj.offsetMax = Vector2.zero;

                Vector3 localPos = roomobj.localPosition;
                localPos.z = 0;

                // This is the same array object the room holds, so the tile reflects the door
                // flags as they stand in the room.
                roomobj.GetComponent<MiniMapaRoomObject>().doorActive = room.doorsGridMap[room.gridPos[i]];
                roomobj.GetComponent<MiniMapaRoomObject>().coordinateMap = room.gridPos[0];
                // Only the tile of the origin room is flagged active.
                roomobj.GetComponent<MiniMapaRoomObject>().MPactive = (room.gridPos[0] == Vector2Int.zero) ? true : false;
                roomobj.GetComponent<MiniMapaRoomObject>().type = room.type;
                roomobj.GetComponent<MiniMapaRoomObject>().enemy_type = room.type_enemy;


            }
        }
        // Init runs only after every tile has been created.
        miniMapObject.GetComponent<MiniMapTest>().Init();
    }

    /// <summary>
    /// Classifies rooms by door count. A room with exactly one door, a leaf of the door tree,
    /// becomes a beach (PRAIA) and a boss candidate. The rest are shuffled and dealt CARNE, PEDRA
    /// and FLORESTA in turn. This must run after SetRoomDoors. The starting room is skipped and
    /// keeps INICIAL.
    /// </summary>
    void SetRoomTypes()
    {
        List<Room> listRoomsAux = new List<Room>();

        foreach (Room room in listRooms)
        {
            if (room.type == TYPE.INICIAL) continue;
            int numberOfDoors = 0;
            //Room praia -> so pode ter uma porta
            for (int doors = 0; doors < 4; doors++)
            {
                // Doors are counted on the room's first cell, which is its only cell.
                if (room.doorsGridMap[room.gridPos[0]][doors] == true)  
                {
                    numberOfDoors++;
                }
            }
            // Runs once per cell, so a one-cell room is added to a list once.
            foreach (Vector2Int coord in room.gridPos)
            {
                if (numberOfDoors == 1)
                {
                    room.type = TYPE.PRAIA;
                    praias.Add(room);
                    coordBosses.Add(room.gridPos[0]);
                }
                else
                {
                    listRoomsAux.Add(room);
                }
            }
        }
        // The shuffle randomises which room gets which type while the counts stay balanced: with 7
        // rooms the types run CARNE, PEDRA, FLORESTA, CARNE, PEDRA, FLORESTA, CARNE, giving 3, 2
        // and 2.
        listRoomsAux.Shuffle();

        int indexRoom= 0;

        foreach (Room room in listRoomsAux)
        {
            switch (indexRoom)
            {
                case 0:
                    room.type = TYPE.CARNE;
                    break;
                case 1:
                    room.type = TYPE.PEDRA;
                    break;
                case 2:
                    room.type = TYPE.FLORESTA;
                    break;
            }

            indexRoom++;

            // Wraps the counter back to 0 after FLORESTA.
            if (indexRoom >= 3)
            {
                indexRoom %= 3;
            }

        }

        // Picks numberBosses distinct beach indices by drawing from a pool and removing each pick.
        List<int> numberPraias = Enumerable.Range(0, praias.Count).ToList();
        List<int> indexBosses = new List<int>();

        for (int i = 0; i < numberBosses; i++)
        {
            int index = numberPraias[UnityEngine.Random.Range(0, numberPraias.Count)];

            indexBosses.Add(index);

            numberPraias.Remove(index);
        }
        
        // Boss rooms get index 0, 1, 2 and 3 in the order they were drawn.
        int cont = 0;
        foreach(int index in indexBosses)
        {
            praias[index].type_enemy = MAP_ENEMY_TYPE.BOSS;
            praias[index].index = cont;
            cont++;
        }


    }

    /// <summary>
    /// Builds an adjacency list mapping every occupied cell to its occupied orthogonal neighbours,
    /// and refreshes dictRooms as a side effect for the depth-first walk.
    /// </summary>
    private Dictionary<Vector2Int, List<Vector2Int>> RoomsToGraph()
    {
        Dictionary<Vector2Int,List<Vector2Int>>listOfGraphs = new();

        dictRooms = ListToDict();
        
        foreach (Vector2Int positionRooms in takenPositions)
        {
            //insere na key do dicionario a room e os seus vizinhos 
            listOfGraphs[positionRooms] = GetNeighbours(positionRooms);
        }
        
        return listOfGraphs;
    }

    /// <summary>
    /// Spawns one prefab per cell under a new root object named Mapa, at the cell's grid position
    /// scaled by sizeMap; for example, (2,-1) lands at (128,-36). Fields are set right after
    /// Instantiate, which runs RoomObject.Awake, and before its Start. Start therefore sees these
    /// values and not Awake's defaults.
    /// </summary>
    private void DrawMap()
    {
        GameObject mapa = new GameObject();
        mapa.name = "Mapa";

        foreach (Room room in listRooms)
        {
            for (int i = 0; i < room.gridPos.Length; i++)
            {
                Vector2Int gridPos = room.gridPos[i];
                gridPos.x *= sizeMap.x;
                gridPos.y *= sizeMap.y;

                RoomObject roomObject = null;

                if (room.gridPos[i] == Vector2Int.zero)
                {
                    roomObject = Instantiate(prefabInicialMap,(Vector2)gridPos,Quaternion.identity).GetComponent<RoomObject>();
                }
                else
                {
                    
                    if (room.type != TYPE.PRAIA) roomObject = Instantiate(prefabsMaps[UnityEngine.Random.Range(0, prefabsMaps.Length)], (Vector2)gridPos, Quaternion.identity).GetComponent<RoomObject>();
                    else
                    {
                        // A beach has exactly one open door, so the first door found open picks
                        // the matching beach prefab.
                        if (room.doorsGridMap[room.gridPos[i]][0]) roomObject = Instantiate(prefabsMapsPraia[0], (Vector2)gridPos, Quaternion.identity).GetComponent<RoomObject>();
                        else if (room.doorsGridMap[room.gridPos[i]][1]) roomObject = Instantiate(prefabsMapsPraia[1], (Vector2)gridPos, Quaternion.identity).GetComponent<RoomObject>();
                        else if (room.doorsGridMap[room.gridPos[i]][2]) roomObject = Instantiate(prefabsMapsPraia[2], (Vector2)gridPos, Quaternion.identity).GetComponent<RoomObject>();
                        else if (room.doorsGridMap[room.gridPos[i]][3]) roomObject = Instantiate(prefabsMapsPraia[3], (Vector2)gridPos, Quaternion.identity).GetComponent<RoomObject>();
                    }
                    
                }
                
                roomObject.type = room.type;
                // The room's own door array is handed over, also shared with the minimap tile, so
                // RoomObject's door locking changes the room's data too.
                roomObject.doorActive = room.doorsGridMap[room.gridPos[i]];
                roomObject.coordinateMap = room.gridPos[0];
                roomObject.transform.parent = mapa.transform;
                roomObject.listEnemies = room.listEnemies;
                roomObject.index = room.index;
                roomObject.enemy_type = room.type_enemy;
            }

        }
    }

    /// <summary>
    /// Returns the occupied cells one step right, left, up and down, in that order, so the list
    /// holds up to four cells.
    /// </summary>
    public List<Vector2Int> GetNeighbours(Vector2Int v)
    {
        //tamanho minimo 1 (posso criar uma room "whatever" e nao ter vizinhos), tamanho maximo 4
        List<Vector2Int> listOfNeighbours = new List<Vector2Int>();
        
        foreach (Vector2Int i in neighboursCells)
        {
            if (takenPositions.Contains(v + i))
            {
                listOfNeighbours.Add(v + i);
            }
        }
        return listOfNeighbours;
    }
    /// <summary>
    /// Entry point for the door walk; it delegates to the recursive DFSUtil.
    /// </summary>
    private void DFS(Vector2Int v, Dictionary<Vector2Int, bool> visited, Dictionary<Vector2Int,List<Vector2Int>> dict)
    {
        DFSUtil(v, visited, dict);
    }

    /// <summary>
    /// Each unvisited neighbour is reached through exactly one edge, and only that edge gets a
    /// matching pair of doors, such as RIGHT on v and LEFT on n when n lies to the right. Edges to
    /// already visited cells get no door. The doors therefore form a spanning tree, with one path
    /// between any two rooms. Recursion depth can reach the number of cells.
    /// </summary>
    private void DFSUtil(Vector2Int v, Dictionary<Vector2Int, bool> visited, Dictionary<Vector2Int, List<Vector2Int>> dict)
    {

        // Mark the current room as visited
        visited[v] = true;

        // Recur for all the vertices adjacent
        // to this vertex
        for (int i = 0; i < dict[v].Count; i++)
        {
            Vector2Int n = dict[v][i];

            //primeiro vertice nao tem vizinhos visitados (tem um vizinho só, a raiz da DFS)
            if (!visited[n])
            {
                //primeiro vertice nao vai cair nesses ifs por isso nao é inicializada a porta da raiz
                if (v.x < n.x)
                {
                    // The flag is true when the two cells belong to different rooms, which holds
                    // for every pair here since each room is one cell.
                    dictRooms[n].doorsGridMap[n][(int)ROOMDIRECTION.LEFT] = (dictRooms[v] != dictRooms[n]);
                    dictRooms[v].doorsGridMap[v][(int)ROOMDIRECTION.RIGHT] = (dictRooms[v] != dictRooms[n]);
                }else if (v.x > n.x)
                {
                    dictRooms[n].doorsGridMap[n][(int)ROOMDIRECTION.RIGHT] = (dictRooms[v] != dictRooms[n]);
                    dictRooms[v].doorsGridMap[v][(int)ROOMDIRECTION.LEFT] = (dictRooms[v] != dictRooms[n]);

                }else if(v.y > n.y)
                {
                    dictRooms[v].doorsGridMap[v][(int)ROOMDIRECTION.DOWN] = (dictRooms[v] != dictRooms[n]);
                    dictRooms[n].doorsGridMap[n][(int)ROOMDIRECTION.UP] = (dictRooms[v] != dictRooms[n]);
                }
                else if(v.y < n.y)
                {
                    dictRooms[v].doorsGridMap[v][(int)ROOMDIRECTION.UP] = (dictRooms[v] != dictRooms[n]);
                    dictRooms[n].doorsGridMap[n][(int)ROOMDIRECTION.DOWN] = (dictRooms[v] != dictRooms[n]);
                }

                DFSUtil(n, visited, dict);
            }
        }
    }

    /// <summary>
    /// Opens doors along a depth-first spanning tree rooted at a random occupied cell. Every cell
    /// is first marked unvisited because DFSUtil reads visited by indexer, which throws on a
    /// missing key.
    /// </summary>
    private void SetRoomDoors()
    {
        
        Dictionary<Vector2Int, List<Vector2Int>> listOfGraphs = RoomsToGraph();

        Dictionary<Vector2Int, bool> visited = new();

        foreach (KeyValuePair<Vector2Int, List<Vector2Int>> item in listOfGraphs)
        {
            visited[item.Key] = false;
        }

        Vector2Int root = takenPositions[UnityEngine.Random.Range(0,takenPositions.Count)];

        DFS(root, visited, listOfGraphs);
        
    }

    /// <summary>
    /// Maps every cell of every room to its room; a cell listed twice keeps the later room.
    /// </summary>
    private Dictionary<Vector2Int,Room> ListToDict()
    {
        Dictionary<Vector2Int, Room> dictRooms = new Dictionary<Vector2Int, Room>();
        
        foreach (Room room in listRooms)
        {
            foreach (Vector2Int gridPosition in room.gridPos)
            {
                dictRooms[gridPosition] = room;
            }
        }
        return dictRooms;
    }
    /// <summary>
    /// Grows the map from a starting room at (0,0) by adding numberOfRooms-1 one-cell rooms, each
    /// next to an existing cell.
    /// </summary>
    private void CreateRooms()
    {
        int sizeRoomDefault = 1;

        listRooms.Add(new Room(TYPE.INICIAL,sizeRoomDefault, Vector2Int.zero)); //qualquer quantidade de portas
        takenPositions.Add(Vector2Int.zero);

        for (int numRooms = 0; numRooms < numberOfRooms-1; numRooms++)
        {
            var newPos1x1 = newPosition1x1();

            // When the candidate touches more than one cell, with 80% chance it is redrawn with
            // SelectiveNewPosition1x1. This repeats until it has at most one neighbour or 100
            // tries pass, which favours chains over clumps.
            if (NumberOfNeighbors(newPos1x1[0], takenPositions) > 1 && UnityEngine.Random.value > 0.2f) // more than one neighbour and chance to gen corridor
            {
                int iterations = 0;
                do
                {
                    newPos1x1 = SelectiveNewPosition1x1();
                    iterations++;
                } while (NumberOfNeighbors(newPos1x1[0], takenPositions) > 1 && iterations < 100);
                // Logs the remaining neighbour count once retries pass 50.
                if (iterations >= 50)
                    print("vizinhanca menor que" + NumberOfNeighbors(newPos1x1[0], takenPositions));
                 
            }

            //inserts the position where it is possible to go 
            for (int i = 0; i < newPos1x1.Length; i++)
            {
                takenPositions.Insert(0, newPos1x1[i]);
            }
            
            listRooms.Add(new Room(TYPE.FLORESTA, sizeRoomDefault, newPos1x1));
        }

    }

    #region methods

    /// <summary>
    /// Like newPosition1x1, but first tries up to 100 times to pick a source cell with at most one
    /// neighbour, so growth tends to come from chain ends; after 100 tries it keeps the last pick.
    /// It then steps one cell in a random cardinal direction and repeats the whole draw until the
    /// target cell is free.
    /// </summary>
    Vector2Int[] SelectiveNewPosition1x1()
    {
        int x = 0, y = 0;

        int ind;

        Vector2Int[] ret = new Vector2Int[1];

        do
        {
            int iterations = 0;
            do
            {
                //ultima criada nao faz sentido perder tempo esperando que ela tenha um vizinho example: 0,0 e 0,1

                ind = UnityEngine.Random.Range(0, takenPositions.Count);
                iterations++;
            } while (NumberOfNeighbors(takenPositions[ind], takenPositions) > 1 && iterations < 100);

            x = takenPositions[ind].x;
            y = takenPositions[ind].y;

            bool UP = UnityEngine.Random.value < .5f;
            bool positive = UnityEngine.Random.value < .5f;

            //choose the direction all the 4 carinal points
            if (UP)
            {
                // Either branch leaves y exactly one higher or lower.
                y = positive ? y += 1 : y -= 1;
            }
            else
            {
                x = positive ? x += 1 : x -= 1;
            }

            ret[0] = new Vector2Int(x, y);

        } while (takenPositions.Contains(ret[0]));

        return ret;
    }
    /// <summary>
    /// Counts occupied orthogonal neighbours, 0 to 4; each check scans the whole list, so the cost
    /// grows with the map.
    /// </summary>
    private int NumberOfNeighbors(Vector2Int checkPos, List<Vector2Int> takenPositions)
    {
        int ret = 0;
        foreach (Vector2Int direction in neighboursCells)
        {
            if (takenPositions.Contains(checkPos + direction))
            {
                ret++;
            }

        }
        return ret;
    }

    /// <summary>
    /// Picks a random occupied cell, steps one cell up, down, left or right with equal chance, and
    /// retries until the target is free. The result comes back as a one-element array for Room's
    /// params constructor.
    /// </summary>
    Vector2Int[] newPosition1x1()
    {
        int x = 0, y = 0;

        Vector2Int[] ret = new Vector2Int[1];

        do
        {
            
            //ultima criada nao faz sentido perder tempo esperando que ela tenha um vizinho example: 0,0 e 0,1
            int ind = UnityEngine.Random.Range(0, takenPositions.Count);

            x = takenPositions[ind].x;
            y = takenPositions[ind].y;

            bool UP = UnityEngine.Random.value < .5f;
            bool positive = UnityEngine.Random.value < .5f;

            //choose the direction all the 4 carinal points
            if (UP)
            {
                y = positive ? y += 1 : y -= 1;
            }
            else
            {
                x = positive ? x += 1 : x -= 1;
            }

            ret[0] = new Vector2Int(x, y);

        } while (takenPositions.Contains(ret[0]));

        return ret;
    }
    #endregion
}
