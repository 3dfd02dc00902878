// Stand-in for the Unity engine: not Unity's code, only what the game's scripts call, written from their calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a destroyed one compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Copies an object with its children and components into the scene at a position; the
        /// copies' Awake runs before it returns.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.transform.position = position;
            return copy.Awaken();
        }

        /// <summary>
        /// Copies an object under a parent, keeping its local position.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Clone(parent).Awaken();
        }

        /// <summary>
        /// Removes an object and its children from the scene.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.Attach(null);
            foreach (GameObject gameObject in obj.Hierarchy())
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(component => component.destroyed = true);
            }
            Engine.objects.RemoveAll(gameObject => gameObject.destroyed);
        }

        /// <summary>
        /// Keeps a root object when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        /// <summary>
        /// The components of a type on the active objects of the scene.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Scene().SelectMany(gameObject => gameObject.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>
    /// A component that can be turned off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script: the engine calls its Awake, Start, FixedUpdate, Update and messages by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;

        /// <summary>
        /// Writes to the log, which is standard error here.
        /// </summary>
        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }

        internal void Call(string method, params object[] arguments)
        {
            if (!messages.TryGetValue((GetType(), method), out MethodInfo info))
            {
                info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(GetType(), method)] = info;
            }
            info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    /// <summary>
    /// An object of the scene, or of a prefab asset, with its components and children.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        internal bool inScene => !destroyed && !transform.root.gameObject.asset;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// A scene object; a Transform subclass among the types becomes its transform.
        /// </summary>
        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        internal GameObject(string name, bool asset, Type[] components)
        {
            this.name = name;
            this.asset = asset;
            Engine.objects.Add(this);
            Type transformType = Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            AddComponent(transformType);
            foreach (Type type in components.Where(type => type != transformType))
            {
                AddComponent(type);
            }
        }

        /// <summary>
        /// Finds an active scene object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Scene().FirstOrDefault(gameObject => gameObject.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a component, and first those it requires; a script's Awake runs when it is added to an
        /// active scene object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (inScene && activeInHierarchy)
            {
                (component as MonoBehaviour)?.Call("Awake");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the method of that name on every script of the object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return transform.children.SelectMany(child => child.gameObject.Hierarchy()).Prepend(this).ToList();
        }

        GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            copy.components.AddRange(components.Select(component => component.Copy(copy)));
            copy.transform.Attach(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// A copy named as Unity names it, not awake yet.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = Copy(parent);
            copy.name += "(Clone)";
            return copy;
        }

        internal GameObject Awaken()
        {
            foreach (GameObject gameObject in Hierarchy().Where(gameObject => gameObject.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Call("Awake");
                }
            }
            return this;
        }
    }

    /// <summary>
    /// Position and place in the hierarchy; the world position is the parent's plus the local one.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Setting it moves the object in the hierarchy and keeps its world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal override Component Copy(GameObject owner)
        {
            Transform copy = (Transform)base.Copy(owner);
            copy.parentTransform = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    /// <summary>
    /// The transform of a UI element, placed by anchors and offsets.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
