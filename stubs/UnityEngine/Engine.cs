// Stand-in for the Unity engine: not Unity's code, only what the game's scripts call, written from their calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only, the host's side of the engine: the objects, prefab assets and the frame loop that
    /// Unity's player runs; the example and the tests drive the game through it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(gameObject => gameObject.inScene && gameObject.activeInHierarchy).ToList();
        }

        /// <summary>
        /// A prefab: an asset whose scripts never run and that Find does not see; only its copies live
        /// in the scene.
        /// </summary>
        public static GameObject Asset(string name, params Type[] components)
        {
            return new GameObject(name, true, components);
        }

        /// <summary>
        /// Starts the engine anew: no objects, no input held.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            Input.axes.Clear();
        }

        /// <summary>
        /// Runs one frame: Start of each new active script (also those that Starts create), then
        /// FixedUpdate, the physics step and Update of every active script.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> running;
            while ((running = Behaviours().ToList()).Any(behaviour => !behaviour.started))
            {
                foreach (MonoBehaviour behaviour in running.Where(behaviour => !behaviour.started))
                {
                    behaviour.started = true;
                    Run(behaviour, "Start");
                }
            }
            running.ForEach(behaviour => Run(behaviour, "FixedUpdate"));
            foreach (Rigidbody2D body in Scene().Select(gameObject => gameObject.GetComponent<Rigidbody2D>()).Where(body => body != null))
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            running.ForEach(behaviour => Run(behaviour, "Update"));
            Input.pressed.Clear();
            Time.time += Time.deltaTime;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Scene().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).Where(behaviour => behaviour.enabled);
        }

        static void Run(MonoBehaviour behaviour, string method)
        {
            if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Call(method);
            }
        }
    }

    /// <summary>
    /// Frame time: every frame and physics step lasts 0.02 s; real time runs from the first call.
    /// </summary>
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float deltaTime => 0.02f;

        public static float time { get; internal set; }

        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Axes and buttons, as the host sets them.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        /// <summary>
        /// True only in the frame the button was pressed.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        /// <summary>
        /// Stand-in only: the host holds an axis at a value until it sets another.
        /// </summary>
        public static void SetAxisRaw(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>
        /// Stand-in only: the host presses a button for the coming frame.
        /// </summary>
        public static void PressButton(string buttonName)
        {
            pressed.Add(buttonName);
        }
    }

    /// <summary>
    /// The engine's random numbers, repeatable from a seed.
    /// </summary>
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static float value => (float)generator.NextDouble();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to max, max excluded; min when the range is empty.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }

    /// <summary>
    /// Which layers' bodies pass through each other.
    /// </summary>
    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore)
            {
                ignored.Add(Pair(layer1, layer2));
            }
            else
            {
                ignored.Remove(Pair(layer1, layer2));
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignored.Contains(Pair(layer1, layer2));
        }

        static (int, int) Pair(int layer1, int layer2)
        {
            return (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
        }
    }

    /// <summary>
    /// The project's layers.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] layers = { "Default", "Player", "Enemy" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// The active scene; loading one destroys every object that DontDestroyOnLoad did not keep.
    /// </summary>
    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject gameObject in Engine.objects.Where(o => o.inScene && o.transform.parent == null && !o.kept).ToList())
            {
                Object.Destroy(gameObject);
            }
            active = new Scene { name = sceneName };
        }
    }
}
