// Stand-in for the Unity engine, not the engine: objects, scripts' messages, frames, coroutines
// and scenes, with only the members the scripts in src/ call, behaving as shared/STANDIN.md says.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal virtual bool Dead => destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.Dead;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Marks the object destroyed at once and sends neither OnDisable nor OnDestroy. Unity
        /// delays the destruction until after the current frame's update loop and sends both
        /// messages.
        /// </summary>
        public static void Destroy(Object o) => o.destroyed = true;
        /// <summary>
        /// Casts to GameObject, so passing a component throws InvalidCastException here. Unity
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !Dead && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Dead => destroyed || transform.parent is not null && transform.parent.gameObject.Dead;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new RectTransform { gameObject = this });
            EngineHost.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) m.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Changed(activeInHierarchy);
        }

        void Changed(bool on)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                if (on) m.Enable(); else m.Disable();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Changed(on);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToArray()) m.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => destroyed || gameObject is null || gameObject.Dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 world;
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public Quaternion rotation { get; set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => world;
            set
            {
                var moved = value - world;
                world = value;
                foreach (var child in children) child.position += moved;
            }
        }

        public Vector3 up
        {
            get
            {
                float a = rotation.zAngle * MathF.PI / 180;
                return new Vector3(-MathF.Sin(a), MathF.Cos(a), 0);
            }
        }

        /// <summary>
        /// Keeps only the turn about z, ignores xAngle and yAngle, and leaves children unturned. In
        /// Unity, children turn with their parent.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = new Quaternion(rotation.zAngle + zAngle);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent is null ? 0 : parent.children.IndexOf(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => position;
            set => position = new Vector3(value.x, value.y, position.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => new Routine { owner = this, body = routine }.Step();

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Disable()
        {
            Call("OnDisable");
            EngineHost.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
        }

        internal void Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal float until;
        internal int frame;
        internal bool endOfFrame;

        internal void Step()
        {
            EngineHost.routines.Remove(this);
            if (!body.MoveNext()) return;
            until = body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            endOfFrame = body.Current is WaitForEndOfFrame;
            frame = EngineHost.frame;
            EngineHost.routines.Add(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = [];
        public static int touchCount => touches.Length;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; internal set; } = Path.GetTempPath();

        /// <summary>
        /// Only sends OnApplicationQuit to live scripts and then carries on. Unity closes the
        /// player.
        /// </summary>
        public static void Quit()
        {
            foreach (var m in EngineHost.objects.Where(g => !g.Dead).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
                m.Call("OnApplicationQuit");
        }
    }

    /// <summary>
    /// The host's part, which is not the engine's: the scenes' names in build order and what builds
    /// a scene's objects, running a frame, the frame's touches, a [SerializeField] field, and a fresh
    /// start. Used by the example and the tests alike.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Routine> routines = new();
        internal static int frame;
        public static string[] Scenes = [];
        public static Action<Scene> Build;

        public static void Reset(string dataPath)
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            routines.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches = [];
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            SceneManager.active = default;
        }

        public static void Touch(params Touch[] touches) => Input.touches = touches;

        public static T Set<T>(this T target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            objects.RemoveAll(g => g.Dead);
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (var m in Scripts())
                if (!m.started && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    m.Call("Start");
                }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime, and bodies move
            // with no gravity, drag or collisions. Unity runs FixedUpdate on a fixed time step,
            // zero or more times per frame.
            Each("FixedUpdate");
            foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
                body.Move();
            Each("Update");
            Resume(r => !r.endOfFrame && r.frame < frame && Time.time >= r.until);
            Resume(r => r.endOfFrame);
        }

        static MonoBehaviour[] Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static void Each(string message)
        {
            foreach (var m in Scripts())
                if (m.started && m.gameObject.activeInHierarchy) m.Call(message);
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.owner.gameObject.activeInHierarchy && ready(r)) r.Step();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(EngineHost.Scenes, sceneName));

        /// <summary>
        /// Destroys the old scene and builds the new one within the call, with no OnDisable or
        /// OnDestroy. Unity completes a LoadScene during the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var g in EngineHost.objects)
                if (g.transform.parent is null && !g.kept) g.destroyed = true;
            active = new Scene { name = EngineHost.Scenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
            EngineHost.Build?.Invoke(active);
        }
    }
}
