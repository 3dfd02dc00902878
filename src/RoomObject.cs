/*
 * Runs one spawned room in the scene. Awake gathers spawn points from child 4 and finds the
 * Player. ProceduralGeneration then sets the public fields. Start shows or hides the doors and
 * spawns the boss and enemies. Update locks a boss room while the player fights there. Children 0
 * to 3 are the door objects, in the same index order as doorActive. An open door has its collider
 * and sprites turned off; a closed one blocks the way.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomObject : MonoBehaviour
{
    GameObject[] Door;
    public bool[] doorActive;
    bool[] doorActivePrev;

    public Vector2Int coordinateMap;

    public TYPE type;
    public MAP_ENEMY_TYPE enemy_type;

    public Dictionary<int, TYPE_ENEMY> listEnemies;
    public List<GameObject> listEnemiesAlive;
    Transform[] positionsEnemies;
    public GameObject[] enemies;

    [HideInInspector]
    public int index;


    public GameObject[] boss;

    public GameObject bossAlive;

    public Player player;

    bool chegou;

    private void Awake()
    {
        listEnemiesAlive = new List<GameObject>();

        Door = new GameObject[4];
        doorActive = new bool[4] { false, false, false, false };

        // Spawn points are the children of child 4; keys in listEnemies index into this array, so
        // it needs as many children as the largest key plus one.
        positionsEnemies = new Transform[transform.GetChild(4).childCount];
        for(int i = 0; i < transform.GetChild(4).childCount; i++)
        {
            positionsEnemies[i] = transform.GetChild(4).GetChild(i);
        }

        player = GameObject.Find("Player").GetComponent<Player>();
    }
    void Start()
    {
        // A copy of the doors as generated, restored when the boss is destroyed.
        doorActivePrev = (bool[])doorActive.Clone();
        for(int i = 0; i < Door.Length; i++)
        {           
                
            Door[i] = transform.GetChild(i).gameObject;
            // A collider is enabled only on a closed door, so open doorways stay passable.
            Door[i].GetComponent<BoxCollider2D>().enabled = (doorActive[i] == true) ? false : true;

            for(int j = 0; j < Door[i].transform.childCount; j++)
            {
                Door[i].transform.GetChild(j).GetComponent<SpriteRenderer>().enabled = (doorActive[i] == true) ? false : true;
            }
             
        }
        //instanciar os inimigos

        if(enemy_type == MAP_ENEMY_TYPE.BOSS)
        {
            // The boss prefab follows the boss order set during generation and appears at a random
            // spawn point.
            bossAlive = Instantiate(boss[index], positionsEnemies[Random.Range(0,positionsEnemies.Length)].position, Quaternion.identity);
        }

        foreach (KeyValuePair<int,TYPE_ENEMY> e in listEnemies)
        {
            // The enemy kind, cast to int, indexes the enemies prefabs, and the key picks the
            // spawn point.
            GameObject obj = Instantiate(enemies[(int)e.Value], positionsEnemies[e.Key].position, Quaternion.identity);

            listEnemiesAlive.Add(obj);
        }

    }
    void Update()
    {
        if (enemy_type == MAP_ENEMY_TYPE.BOSS)
        {

            // While the boss lives and the player is in this room in a boss fight, every door
            // locks; once it is destroyed, the doors it had open again.
            if ((player.mapCoord == coordinateMap && player.boss))
            {

                // Through Unity's object equality, a destroyed boss compares equal to null, which
                // leads to the unlock branch.
                if (bossAlive != null)
                {
                    for (int i = 0; i < doorActive.Length; i++)
                    {
                        doorActive[i] = false;
                    }

                    for (int i = 0; i < Door.Length; i++)
                    {

                        // Door objects are looked up again from children 0 to 3 each time this
                        // runs.
                        Door[i] = transform.GetChild(i).gameObject;
                        Door[i].GetComponent<BoxCollider2D>().enabled = (doorActive[i] == true) ? false : true;

                        for (int j = 0; j < Door[i].transform.childCount; j++)
                        {
                            Door[i].transform.GetChild(j).GetComponent<SpriteRenderer>().enabled = (doorActive[i] == true) ? false : true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < doorActive.Length; i++)
                    {
                        doorActive[i] = doorActivePrev[i];
                    }

                    for (int i = 0; i < Door.Length; i++)
                    {

                        Door[i] = transform.GetChild(i).gameObject;
                        Door[i].GetComponent<BoxCollider2D>().enabled = (doorActive[i] == true) ? false : true;

                        for (int j = 0; j < Door[i].transform.childCount; j++)
                        {
                            Door[i].transform.GetChild(j).GetComponent<SpriteRenderer>().enabled = (doorActive[i] == true) ? false : true;
                        }
                    }
                }
            }
        }
    }
}
