// Stand-in for the Unity engine: not Unity's code, only what the game's scripts call, written from their calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A body moved by the physics step: each step adds velocity times the step to its position.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public class Renderer : Component
    {
        Material instance;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material => instance ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// Shader values by name; one never set reads 0.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0;
        }
    }

    /// <summary>
    /// Animation parameters, readable back.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    /// <summary>
    /// A sound source; with no speakers, it records what it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        /// <summary>
        /// Stand-in only: every clip started, in order.
        /// </summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    /// <summary>
    /// A named sound asset; the placeholder holds no samples.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// A named image asset; the placeholder holds no pixels.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// A contact with another body, as the physics engine reports it.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public GameObject gameObject => collider.gameObject;

        public Transform transform => collider.transform;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// AddComponent adds the required component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
            this.type = type;
        }

        public Type type { get; }
    }

    /// <summary>
    /// Lists a ScriptableObject type in the editor's Create menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }
}
