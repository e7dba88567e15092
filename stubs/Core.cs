// Stand-in for the Unity engine, not Unity's code: a plain replacement that does the engine's part
// (objects, frame loop, coroutines, scene loading, input) so that the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool alive => !destroyed;
        public static implicit operator bool(Object o) => o is not null && o.alive;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Engine.Found(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Found(typeof(T)).Cast<T>().ToArray();

        // A copy of the original's object (name, tag and layer) at the given pose.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only name, tag, layer and pose are copied, with no components or children, unlike
            // Unity, which clones the whole hierarchy.
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.transform;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Activating an object calls no OnEnable until the next step, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Awake and OnEnable run only at the next Engine.Step, unlike Unity, which calls them at
        /// once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void Send(string message, object argument)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(message, argument);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        internal bool live => this && enabled && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }

        internal void Send(string message, params object[] arguments) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 forward => rotation * Vector3.forward;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform { }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float until;
        internal bool done;

        // null waits a frame, WaitForSecondsRealtime its seconds.
        internal void Next()
        {
            done = !routine.MoveNext();
            frame = Engine.frame;
            // Any other yielded value waits one frame, so a yielded IEnumerator is not run as a
            // nested routine, as it would be in Unity.
            until = Time.time + (routine.Current is WaitForSecondsRealtime wait ? wait.seconds : 0);
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    /// <summary>The host's side: the builders of the scenes by name, and the frame step.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingScene;
        internal static int frame;

        internal static List<Object> Found(Type type) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).Cast<Object>().ToList();

        public static void Step(float deltaTime)
        {
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var o in objects.ToList())
                {
                    Transform root = o.transform;
                    while (root.parent is not null) root = root.parent;
                    if (!root.gameObject.keep) { o.destroyed = true; objects.Remove(o); }
                }
                Scenes[scene]();
            }
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            var all = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in all.Where(b => !b.awoken && b.gameObject.activeInHierarchy)) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in all) { bool on = b.live; if (on && !b.on) b.Send("OnEnable"); b.on = on; }
            foreach (var b in all.Where(b => !b.started && b.live)) { b.started = true; b.Send("Start"); }
            foreach (var b in all) if (b.started && b.live) b.Send("Update");

            coroutines.RemoveAll(c => c.done || !c.owner);
            // An inactive or disabled owner pauses its coroutines here, whereas Unity stops them
            // on deactivation and keeps them running when only the component is disabled.
            foreach (var c in coroutines.ToList()) if (c.owner.live && c.frame < frame && Time.time >= c.until) c.Next();

            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Move(deltaTime);
            Physics.Step(deltaTime);
            Input.pressed.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Backspace, E }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Application
    {
        public static event Action quitting;
        public static void LoadLevel(string name) => Engine.pendingScene = name;
        /// <summary>
        /// Only the quitting event fires and the process keeps running, unlike Unity, where a build
        /// quits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct LayerMask
    {
        static string[] layers;

        // Layer names as ProjectSettings/TagManager.asset lists them, by index.
        public static int NameToLayer(string layerName)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
                .Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
            return layerName == "" ? -1 : Array.IndexOf(layers, layerName);
        }
    }

    public static class Resources
    {
        // Loads from the Resources folder beside the build; a missing file gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").Any()) return null;
            // This gives a new empty instance that carries only the name, unlike Unity, which
            // loads the asset's data.
            var loaded = (Object)Activator.CreateInstance(systemTypeInstance);
            loaded.name = Path.GetFileName(path);
            return loaded;
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class ColorUsageAttribute : Attribute { public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
