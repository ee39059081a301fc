// Stand-in for the Unity player loop: messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy),
// coroutines, deferred destroys, frames and time; plus Time, Input, Application, Debug and Random.
// Written from the scripts' calls; it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool inEndOfFrame;

        public static int frameCount { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame of dt seconds: Start, Update, coroutines, end of frame, destroys.</summary>
        public static void Step(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            SceneManagement.SceneManager.Tick();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; SendMessage(b, "Start"); }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                // This loop sends only Start and Update. Unity also sends FixedUpdate and
                // LateUpdate each frame, so scripts that define those never have them called here.
                if (b.started && b.isActiveAndEnabled) SendMessage(b, "Update");
            }
            ResumeCoroutines(false);
            inEndOfFrame = true;
            ResumeCoroutines(true);
            inEndOfFrame = false;
            Input.EndFrame();
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        /// <summary>Destroys every object and forgets all state: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Resources.cache.Clear();
            AssetBundle.loadedBundles.Clear();
            SceneManagement.SceneManager.current = null;
            Time.time = 0;
            frameCount = 0;
            QuitRequested = false;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        public static IEnumerable<GameObject> RootObjects() { return SceneObjects().Where(g => g.transform.parent == null); }

        private static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        internal static void SendMessage(Component c, string message)
        {
            MethodInfo method = FindMessage(c.GetType(), message);
            if (method == null) return;
            // The return value is dropped. A Start written as an IEnumerator therefore creates its
            // iterator but never runs its body, whereas Unity runs such a Start as a coroutine.
            try { method.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            return messages[(type, message)] = found;
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            SendMessage(c, "Awake");
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) SendMessage(c, "OnEnable");
        }

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        /// <summary>Applies a change and sends Awake/OnEnable/OnDisable where activeInHierarchy changed.</summary>
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<(GameObject, bool)> before = Tree(go).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach ((GameObject g, bool was) in before)
            {
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (now && !c.awoken) Awaken(c);
                    else if (c is Behaviour b && b.enabled && c.awoken) SendMessage(c, now ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject root = (GameObject)obj;
            List<GameObject> tree = Tree(root).ToList();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            Transform parent = root.transform.parentTransform;
            if (parent != null) parent.children.Remove(root.transform);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) SendMessage(c, "OnDisable");
            if (c.awoken) SendMessage(c, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, as a scene load does.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in RootObjects().Where(g => !g.keepOnLoad).ToList()) DestroyNow(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitingForEndOfFrame == endOfFrame && Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.current)
            {
                case null: return frameCount > co.waitFrame;
                case WaitForSeconds w: return Time.time >= co.waitTime + w.seconds;
                case WaitForEndOfFrame _: return frameCount >= co.waitFrame;
                case Coroutine other: return other.done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return frameCount > co.waitFrame;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.current = top.Current;
                co.waitTime = Time.time;
                co.waitingForEndOfFrame = co.current is WaitForEndOfFrame;
                co.waitFrame = co.waitingForEndOfFrame && inEndOfFrame ? frameCount + 1 : frameCount;
                return;
            }
            co.done = true;
        }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object current;
        internal float waitTime;
        internal int waitFrame;
        internal bool waitingForEndOfFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>Host side: the key counts as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        internal static void EndFrame() { pressed.Clear(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host or a test; the device's network state.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The setting PERSISTENT_DATA_PATH, or a per-user folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "WelteVikAR");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity points dataPath at the game's data folder, which is the Assets folder in the
        /// editor. This stub returns the program's base directory with any trailing slash removed.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static event Action<string, string, LogType> logMessageReceived;

        /// <summary>
        /// Unity closes the player here. This stub only sets QuitRequested and keeps running, so
        /// the host must read the flag and stop stepping frames.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }

        internal static void Log(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            // Unity passes a stack trace as the second argument. This stub always passes an empty
            // string.
            logMessageReceived?.Invoke(message, string.Empty, type);
        }
    }

    /// <summary>
    /// Unity's LogType also has Assert, which this enum lacks.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(Convert.ToString(message), LogType.Log); }

        public static void LogWarning(object message) { Application.Log(Convert.ToString(message), LogType.Warning); }

        public static void LogError(object message) { Application.Log(Convert.ToString(message), LogType.Error); }

        public static void LogException(Exception exception) { Application.Log(exception.ToString(), LogType.Exception); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>
        /// NextDouble stays below 1, so this never returns max when max exceeds min. Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }
}
