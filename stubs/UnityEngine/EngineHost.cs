// Plain stand-in for the Unity engine: the player loop. Scenes are built by the host's builders;
// EngineHost loads them, runs frames of 0.02 s (Start, FixedUpdate with physics, Update,
// coroutines, LateUpdate, OnGUI, then destroys and a pending level load) and reports what the
// game logs, plays and loads. Also Time, Application, Debug, Gizmos and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        public static Action<string> OnLog;
        public static Action<string> OnSound;
        public static Action<string> OnSceneLoaded;
        public static string PrefsPath = "playerprefs.txt";
        public static string ResourcesPath = "Resources";
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool buildingScene;
        internal static bool buildingAsset;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Stopwatch frameClock = new Stopwatch();
        private static string pendingLoad;
        private static AsyncOperation pendingAsync;
        private static float fixedTime;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Prefabs: objects made inside build are assets, not part of any scene.
        public static GameObject Asset(Func<GameObject> build)
        {
            buildingAsset = true;
            try { return build(); }
            finally { buildingAsset = false; }
        }

        // Clears every object and the clock, as a fresh start of the program.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLoad = null;
            pendingAsync = null;
            fixedTime = 0;
            QuitRequested = false;
            Scene = null;
            Time.Reset();
            GUIHost.Reset();
        }

        public static void Boot(string scene) { Load(scene); }

        public static void RunFor(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !QuitRequested; i--) Frame();
        }

        public static void Frame()
        {
            frameClock.Restart();
            Time.frameCount++;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            GUIHost.BeginFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && !b.started && b.enabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            GUIHost.MouseEvents();
            float deltaTime = Time.deltaTime;
            for (fixedTime += deltaTime; fixedTime >= FrameTime - 0.0001f; fixedTime -= FrameTime)
            {
                Time.deltaTime = FrameTime;
                Each("FixedUpdate");
                Physics.Step(FrameTime);
            }
            Time.deltaTime = deltaTime;
            Each("Update");
            RunCoroutines();
            Each("LateUpdate");
            foreach (Event e in GUIHost.Passes())
            {
                GUIHost.BeginPass(e);
                // As in the engine, input goes to the scripts front to back (the one painted last
                // takes a click first), and the repaint walks them back to front.
                MonoBehaviour[] order = behaviours.ToArray();
                if (e.type != EventType.Repaint) Array.Reverse(order);
                foreach (MonoBehaviour b in order)
                    if (Live(b) && b.started && b.enabled && Method(b.GetType(), "OnGUI") != null)
                    {
                        GUIHost.BeforeOnGUI();
                        Call(b, "OnGUI", null);
                    }
            }
            GUIHost.EndFrame();
            EndOfFrame();
        }

        internal static float FrameRealTime { get { return (float)frameClock.Elapsed.TotalSeconds; } }

        internal static IEnumerable<GameObject> SceneObjects() { return objects; }

        // The components of type T on active scene objects, in scene order. Not a copy: no script
        // may run while it is walked.
        internal static IEnumerable<T> SceneComponents<T>() where T : Component
        {
            foreach (GameObject go in objects)
                if (go.active)
                    foreach (Component c in go.components)
                        if (c is T) yield return (T)c;
        }

        internal static void LoadLevel(string name) { pendingLoad = name; }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            pendingAsync = new AsyncOperation { scene = name, frame = Time.frameCount };
            return pendingAsync;
        }

        private static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingAsync != null && pendingAsync.frame < Time.frameCount && pendingLoad == null)
            {
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                Load(op.scene);
            }
            else if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name);
            }
        }

        private static void Load(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            behaviours.RemoveAll(b => b.destroyed);
            Scene = name;
            OnSceneLoaded?.Invoke(name);
            int first = objects.Count;
            buildingScene = true;
            try { scenes[name](); }
            finally { buildingScene = false; }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first)) AwakeObject(go);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                foreach (Transform t in go.transform.SelfAndDescendants())
                {
                    t.gameObject.destroyed = true;
                    foreach (Component part in t.gameObject.components) Gone(part);
                    objects.Remove(t.gameObject);
                }
                StopCoroutines(null);
            }
            else if (c != null && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                Gone(c);
                StopCoroutines(null);
            }
            else if (c == null) o.destroyed = true;
        }

        // A script that woke gets OnDestroy as it goes.
        private static void Gone(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken) Call(b, "OnDestroy", null);
            c.destroyed = true;
        }

        internal static void AwakeObject(GameObject go)
        {
            if (!go.active || go.isAsset) return;
            foreach (Component c in go.components.ToArray()) AwakeComponent(c);
        }

        internal static void AwakeTree(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants()) AwakeObject(t.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        private static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.gameObject.active; }

        private static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Live(b) && b.started && b.enabled) Call(b, message, null);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        // Calls a message on one script; an IEnumerator result runs as a coroutine.
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, arg)) found = true;
            return found;
        }

        internal static void LogException(Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n');
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                LogException(e);
                c.done = true;
                return;
            }
            object current = c.routine.Current;
            c.resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.frame == Time.frameCount || Time.time + 0.0001f < c.resumeAt) continue;
                if (c.owner.destroyed || !c.owner.gameObject.active) c.done = true;
                else Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Stops the coroutines of a deactivated object; null: of destroyed scripts.
        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine c in coroutines)
                if (go == null ? c.owner.destroyed : c.owner.gameObject == go) c.done = true;
        }
    }

    // src yields only WaitForSeconds and null.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no isDone, progress or allowSceneActivation. Its
    /// scene loads at the end of a frame later than the one that asked, and a plain LoadLevel
    /// pending at that point goes first.
    /// </summary>
    public sealed class AsyncOperation
    {
        internal string scene;
        internal int frame;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Here deltaTime is FrameTime times timeScale in Update, and exactly FrameTime during
        /// FixedUpdate, however much real time passes. In Unity, the frame's delta follows the real
        /// time the frame took.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
        internal static float unscaledTime;
        /// <summary>
        /// This stub counts the unscaled clock, which gains 0.02 s each frame, plus the wall time
        /// spent so far in the current frame. Unity reports the real time since the player started.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime + EngineHost.FrameRealTime; } }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            timeScale = 1;
            frameCount = 0;
            unscaledTime = 0;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadLevelAsync(name); }
        /// <summary>
        /// Here Quit only raises QuitRequested, which ends RunFor's loop; objects remain, and
        /// further calls to Frame still run. Unity shuts the player down.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.OnLog?.Invoke(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Warnings and errors reach the single OnLog callback as plain text with a "Warning: " or
        /// "Error: " prefix. Unity keeps a separate log type for each message.
        /// </summary>
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        // Scene-view lines are editor drawing: nothing is drawn here.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        // Editor drawing only.
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
