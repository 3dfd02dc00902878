using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game anew for each test as the example does, on a seed whose level has four dead ends.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Example.Start(7);
    }

    protected static Player Player => GameObject.Find("Player").GetComponent<Player>();

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static T[] All<T>()
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    /// <summary>
    /// Types commands as a user of the example would.
    /// </summary>
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Example.Run(command), command);
        }
    }

    protected static void MoveTo(Vector2Int cell)
    {
        Player.transform.position = new Vector3(64 * cell.x, 36 * cell.y, 0);
        Engine.Frame();
    }

    /// <summary>
    /// The resource panel's texts: madeira, carne, pedra.
    /// </summary>
    protected static Text[] ResourceTexts()
    {
        Transform panel = GameObject.Find("Resources").transform;
        return Enumerable.Range(0, 3).Select(i => panel.GetChild(i).GetChild(0).GetComponent<Text>()).ToArray();
    }

    protected static BoxCollider2D Door(RoomObject room, int index)
    {
        return room.transform.GetChild(index).GetComponent<BoxCollider2D>();
    }
}
