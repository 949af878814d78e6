// Stand-in for the Unity engine: the members this project calls, with no rendering or audio output,
// and EngineLoop, the frame loop that a host drives (Awake, Start, Update, Invoke, scene loads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool alive => !destroyed;

        // A destroyed object equals null, as in the engine.
        static bool live(Object o) => !(o is null) && o.alive;
        public static bool operator ==(Object a, Object b) => live(a) || live(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => live(o);

        /// <summary>
        /// Only a GameObject can be copied here, with shallow copies of its components and none of
        /// its children; Unity copies the whole hierarchy and also accepts a component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = c.clone();
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                copy.attach(clone);
            }
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in EngineLoop.objects)
            {
                Component c = g.activeInHierarchy ? g.GetComponent(type) : null;
                if (!(c is null)) return c;
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Activating runs no OnEnable and defers Awake to the next step, whereas Unity runs both
        /// as soon as the object becomes active.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component, new() => AddComponent(typeof(T)) as T;

        /// <summary>
        /// Awake waits for the next step here, while Unity runs it inside AddComponent on an active
        /// object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            attach(c);
            return c;
        }

        internal void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool alive => gameObject.alive;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((Time.time + time, this, methodName));
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Exists(i => ReferenceEquals(i.target, this) && i.method == methodName);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        /// <summary>
        /// worldPositionStays is ignored and the local position is kept, whereas Unity, with true,
        /// changes the local position to keep the world one.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true) => this.parent = parent;
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Application
    {
        static string savePath = Path.GetFullPath("save");

        /// <summary>
        /// Settable here, and reading it creates the folder; Unity's property is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(savePath); return savePath; }
            set { savePath = value; }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing, whereas Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Plays nothing; it remembers what plays and the last one-shot.
    public class AudioSource : Component
    {
        public AudioClip clip, lastOneShot;
        public bool loop, mute, isPlaying;
        public float volume = 1, pitch = 1;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class MeshRenderer : Component
    {
        public int sortingOrder;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class EngineLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Destroys every object not kept by DontDestroyOnLoad (children go with their root), builds the
        // scene through the builder that the host registered, then runs the new Awakes.
        internal static void load(string name)
        {
            objects.RemoveAll(g =>
            {
                Transform root = g.transform;
                while (!(root.parent is null)) root = root.parent;
                return g.destroyed = !root.gameObject.kept;
            });
            scene = name;
            scenes[name]();
            awake();
        }

        internal static void awake()
        {
            foreach (MonoBehaviour m in behaviours())
            {
                if (!m.awoken && m.gameObject.activeInHierarchy)
                {
                    m.awoken = true;
                    call(m, "Awake");
                }
            }
        }

        public static void step(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            awake();
            foreach (MonoBehaviour m in behaviours())
            {
                if (m.awoken && !m.started && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    call(m, "Start");
                }
            }
            foreach (MonoBehaviour m in behaviours())
                if (m.started && m.gameObject.activeInHierarchy) call(m, "Update");
            var due = invokes.FindAll(i => i.time <= Time.time);
            invokes.RemoveAll(i => i.time <= Time.time);
            foreach (var i in due) call(i.target, i.method);
        }

        public static void reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            invokes.Clear();
            Time.time = 0;
        }

        static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components) if (c is MonoBehaviour m) list.Add(m);
            return list;
        }

        static void call(MonoBehaviour m, string name)
        {
            if (!m.alive) return;
            (Type, string) id = (m.GetType(), name);
            if (!methods.TryGetValue(id, out MethodInfo method))
                methods[id] = method = id.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once, inside the caller, whereas Unity completes the load in a later frame.
        /// </summary>
        public static void LoadScene(string sceneName) => EngineLoop.load(sceneName);
    }
}
