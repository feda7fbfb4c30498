// Stand-in for the Unity engine: its object model. A live registry of GameObjects and their
// components, assets that hold plain data, and the components this project reads and writes.
// There is no renderer, sound or animation: those components only keep what is set on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object and every serialized field below it, so the copy can change without
        /// changing the original. Other assets it refers to (sprites, text) stay shared.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T) Copy(original, true);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.Active.SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// Loading a scene here unloads nothing, so every object already outlives the load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        private static object Copy(object value, bool root)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Object && !root)
            {
                return value;
            }

            if (value is Array array)
            {
                var arrayCopy = (Array) array.Clone();
                for (var i = 0; i < arrayCopy.Length; i++)
                {
                    arrayCopy.SetValue(Copy(arrayCopy.GetValue(i), false), i);
                }
                return arrayCopy;
            }

            var copy = memberwiseClone.Invoke(value, null);
            foreach (var field in JsonUtility.SerializedFields(value.GetType()))
            {
                field.SetValue(copy, Copy(field.GetValue(copy), false));
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        private static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;

        internal static List<GameObject> Active => all.Where(g => g.activeSelf).ToList();

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        /// <summary>
        /// Awake runs as the component is added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.Stop(c => c == routine);

        public void StopAllCoroutines() => EngineLoop.Stop(c => c.owner == this);
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
