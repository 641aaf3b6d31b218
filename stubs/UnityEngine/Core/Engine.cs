// The stand-in engine's host side: the object registry, message dispatch, frame loop, scenes and main-thread scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string[] buildScenes = new string[0];
        internal static string activeScene = "";
        internal static string sceneToLoad;
        static readonly MainThreadScheduler scheduler = new MainThreadScheduler();
        internal static TaskScheduler MainThread => scheduler;
        static int context;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset(string persistentDataPath = null)
        {
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
                    if (go.isAsset) DestroyAsset(go); else InContext(() => DestroyNow(go));
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pending.Clear(); scenes.Clear();
            buildScenes = new string[0];
            activeScene = "";
            sceneToLoad = null;
            scheduler.Clear();
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                MethodInfo reset = t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (reset != null && !t.ContainsGenericParameters) reset.Invoke(null, null);
            }
            Application.SetPersistentDataPath(persistentDataPath ?? Path.Combine(Path.GetTempPath(), "minigolf-" + Guid.NewGuid().ToString("N")));
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void SetBuildScenes(params string[] names) { buildScenes = names; }
        internal static string SceneName(int index) { return buildScenes[index]; }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            Step();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            MarkAsset(go);
            return go;
        }
        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform c in go.transform.children) MarkAsset(c.gameObject);
        }

        public static void Run(Action action) { Run<object>(() => { action(); return null; }); }
        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            InContext(() => { FlushPending(); result = func(); DestroyDue(); });
            return result;
        }

        static void InContext(Action action)
        {
            context++;
            try
            {
                var task = new Task(action);
                task.RunSynchronously(scheduler);
                if (task.IsFaulted) throw task.Exception.InnerException;
            }
            finally { context--; }
        }

        public static void Step(float dt = 1f / 60f)
        {
            InContext(() =>
            {
                FlushPending();
                Time.Advance(dt);
                scheduler.Drain();
                foreach (Behaviour b in LiveBehaviours().Where(b => !b.started && b.enabled).ToArray())
                {
                    b.started = true;
                    if (b is MonoBehaviour mb && b.isActiveAndEnabled) Send(mb, "Start", null);
                }
                // Physics runs once per frame with the frame's delta and no FixedUpdate message is
                // sent, where Unity steps physics on a fixed timestep and calls FixedUpdate before
                // each step.
                Physics.Simulate(Time.deltaTime);
                foreach (MonoBehaviour mb in LiveBehaviours().OfType<MonoBehaviour>().Where(b => b.started).ToArray())
                    if (mb.isActiveAndEnabled) Send(mb, "Update", null);
                foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToArray())
                {
                    invokes.Remove(i);
                    if (i.target != null) Send(i.target, i.method, null);
                }
                RunCoroutines(false);
                foreach (MonoBehaviour mb in LiveBehaviours().OfType<MonoBehaviour>().Where(b => b.started).ToArray())
                    if (mb.isActiveAndEnabled) Send(mb, "LateUpdate", null);
                RunCoroutines(true);
                Input.EndFrame();
                DestroyDue();
                if (sceneToLoad != null) ApplySceneLoad();
            });
        }

        // A frame (or a host's input call) ends by removing the objects whose Destroy is due.
        static void DestroyDue()
        {
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
        }

        public static void RunFor(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float dt = 1f / 60f)
        {
            for (float t = 0; t < maxSeconds; t += dt)
            {
                if (Run(condition)) return true;
                Step(dt);
            }
            return Run(condition);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
                if (c.done) coroutines.Remove(c);
            }
        }

        static void ApplySceneLoad()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.Where(g => !g.isAsset && g.transform.parent == null && !g.dontDestroyOnLoad).ToArray())
                DestroyNow(go);
            activeScene = name;
            Time.timeSinceLevelLoad = 0;
            Action build;
            if (scenes.TryGetValue(name, out build)) { context--; try { build(); } finally { context++; } }
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            FlushPending();
            SceneManager.RaiseSceneLoaded(new Scene { name = name });
        }

        internal static IEnumerable<GameObject> SceneGameObjects(bool includeInactive)
        {
            return objects.Where(g => !g.destroyed && !g.isAsset && (includeInactive || g.activeInHierarchy)).ToArray();
        }
        internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneGameObjects(includeInactive))
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
            }
        }
        static IEnumerable<Behaviour> LiveBehaviours()
        {
            return objects.Where(g => !g.isAsset && !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray();
        }

        internal static void Refresh(GameObject go)
        {
            if (go.destroyed || go.isAsset || !objects.Contains(go)) return;
            if (context == 0) { if (!pending.Contains(go)) pending.Add(go); return; }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b) Apply(b, active);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Activate(GameObject go, Component c)
        {
            if (go.isAsset) return;
            if (context == 0) { if (!pending.Contains(go)) pending.Add(go); return; }
            if (c is Behaviour b) Apply(b, go.activeInHierarchy);
        }

        static void Apply(Behaviour b, bool active)
        {
            if (b.destroyed) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (active && !b.awoken)
            {
                b.awoken = true;
                if (mb != null) Send(mb, "Awake", null);
            }
            bool on = active && b.enabled;
            if (on != b.enableSent)
            {
                b.enableSent = on;
                if (mb != null) Send(mb, on ? "OnEnable" : "OnDisable", null);
            }
        }

        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                GameObject go = pending[0];
                pending.RemoveAt(0);
                Refresh(go);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.SetParentQuiet(null);
                objects.Remove(go);
                pending.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyAsset(GameObject go)
        {
            foreach (Transform child in go.transform.children) DestroyAsset(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b is MonoBehaviour mb && !c.gameObject.isAsset)
            {
                if (b.enableSent) { b.enableSent = false; Send(mb, "OnDisable", null); }
                if (b.awoken) Send(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static bool Send(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message whose method returns IEnumerator starts as a coroutine, including
                // Awake and Update, which Unity does not run as coroutines.
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return context > 0 && !taskWasPreviouslyQueued && TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
            internal void Clear() { lock (queue) queue.Clear(); }
            internal void Drain()
            {
                int n;
                lock (queue) n = queue.Count;
                for (int i = 0; i < n; i++)
                {
                    Task t;
                    lock (queue) t = queue.Dequeue();
                    TryExecuteTask(t);
                    if (t.IsFaulted) Debug.LogException(t.Exception.InnerException);
                }
            }
        }
    }
}
