// Stand-in for the Unity player loop: the object registry, Awake/OnEnable/Start, the frame step
// (FixedUpdate and triggers, Update, coroutines and invokes, OnGUI, end-of-frame destroys and scene
// loads), the scene registry, and a reset for tests. The host (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by this fixed 0.02 s (scaled by Time.timeScale), whereas
        /// Unity's frame time follows the real time each frame takes.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; }
        public static int SceneIndex { get; private set; } = -1;
        /// <summary>Where the Debug lines and the scene lines go; the host prints, tests collect.</summary>
        public static Action<string> Output = Console.WriteLine;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static List<Component> heldBack;
        static int requestedScene = -1;
        static double fixedAccumulator;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
            public bool cancelled;
        }

        // ---- registry ----
        internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); }
        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed) yield return objects[i];
        }

        /// <summary>Marks a host-built object and its children as a prefab asset: never awake, updated or found.</summary>
        public static T MakePrefab<T>(T obj) where T : Object
        {
            GameObject root = obj as GameObject ?? (obj as Component).gameObject;
            foreach (GameObject go in root.Descendants(true).ToList())
            {
                go.isPrefab = true;
                objects.Remove(go);
                foreach (Component c in go.components)
                {
                    behaviours.Remove(c as MonoBehaviour);
                    colliders.Remove(c as Collider2D);
                    cameras.Remove(c as Camera);
                    if (heldBack != null) heldBack.Remove(c);
                }
            }
            return obj;
        }

        static void Track(Component c)
        {
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            else if (c is Collider2D) colliders.Add((Collider2D)c);
            else if (c is Camera) cameras.Add((Camera)c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.owner.isPrefab) return;
            Track(c);
            if (heldBack != null) heldBack.Add(c);
            else Activate(c);
        }

        static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.owner.isPrefab || !mb.owner.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable", null);
                if (!mb.started) pendingStart.Add(mb);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.owner.isPrefab || heldBack != null && heldBack.Contains(mb)) return;
            if (mb.enabled) Activate(mb);
            else Deactivate(mb);
        }

        internal static void ActiveChanged(GameObject root)
        {
            if (root.isPrefab) return;
            foreach (GameObject go in root.Descendants(true).ToList())
            {
                bool active = go.activeInHierarchy;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (heldBack != null && heldBack.Contains(mb)) continue;
                    if (active) Activate(mb);
                    else
                    {
                        Deactivate(mb);
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!methods.TryGetValue(type, out table)) methods[type] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (table.TryGetValue(name, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return table[name] = m;
        }


        internal static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            return Invoke(mb, m, arg);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            string where = Environment.GetEnvironmentVariable("ENGINE_TRACE") != null ? "\n" + e.StackTrace : "";
            Output(e.GetType().Name + ": " + e.Message + where);
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Find(mb.GetType(), name);
                if (m == null || mb.destroyed) continue;
                received = true;
                Invoke(mb, m, arg);
            }
            return received;
        }

        // ---- instantiate and destroy ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Cloner.CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            Cloner.CopyAll(map);
            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            List<Component> created = copy.Descendants(true).SelectMany(g => g.components).ToList();
            foreach (Component c in created) Track(c);
            foreach (Component c in created)
                if (heldBack != null) heldBack.Add(c);
                else Activate(c);
            return original is GameObject ? copy : map[original];
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (delay > 0) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour) { Deactivate((MonoBehaviour)c); if (((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy", null); }
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            List<GameObject> all = go.Descendants(true).ToList();
            foreach (GameObject g in all)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Deactivate(mb);
            foreach (GameObject g in all)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken) Call(mb, "OnDestroy", null);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static void ProcessDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (timedDestroy[i].Key <= Time.time)
                {
                    Destroy(timedDestroy[i].Value, 0);
                    timedDestroy.RemoveAt(i);
                }
            while (pendingDestroy.Count > 0)
            {
                List<Object> now = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = mb };
            if (routine == null) { c.done = true; return c; }
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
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
            object y = c.routine.Current;
            if (y is WaitForSeconds) c.waitFor = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) c.waitFor = StartCoroutine(c.owner, (IEnumerator)y);
            else if (y is Coroutine || y is WWW) c.waitFor = y;
            else c.waitFor = FrameCount;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is int) return FrameCount > (int)w;
            if (w is float) return Time.time >= (float)w;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == mb && (routine == null || c.routine == routine)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            foreach (Invocation i in invokes)
                if (i.target == (object)mb && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => !i.cancelled && i.target == (object)mb && (method == null || i.method == method));
        }

        static void RunCoroutinesAndInvokes()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToList())
            {
                if (i.cancelled) continue;
                if (i.target.destroyed) { i.cancelled = true; continue; }
                if (Time.time < i.due) continue;
                if (i.repeat < 0) i.cancelled = true;
                else i.due += Math.Max(i.repeat, FrameTime * Time.timeScale);
                Call(i.target, i.method, null);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- the frame ----
        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> now = pendingStart.ToList();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in now)
                {
                    if (mb.started || mb.destroyed) continue;
                    if (!mb.enableSent) continue;
                    mb.started = true;
                    object r = Call(mb, "Start", null);
                    if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
                }
            }
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.destroyed || !mb.started || !mb.enabled || !mb.owner.activeInHierarchy) continue;
                MethodInfo m = Find(mb.GetType(), name);
                if (m != null) Invoke(mb, m, null);
            }
        }

        /// <summary>Runs one frame of 0.02 s unscaled time.</summary>
        public static void Step()
        {
            FrameCount++;
            Input.BeginFrame();
            InControl.InputManager.BeginFrame();
            Time.unscaledTime += FrameTime;
            Time.time += FrameTime * Time.timeScale;
            RunStarts();
            fixedAccumulator += FrameTime * Time.timeScale;
            // Fixed steps here are always FrameTime long, while Unity takes their length from
            // Time.fixedDeltaTime; the 1e-6 slack keeps float drift from dropping a step, so at
            // timeScale 1 each frame runs exactly one FixedUpdate.
            while (fixedAccumulator >= FrameTime - 1e-6)
            {
                fixedAccumulator -= FrameTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Time.inFixedStep = false;
                RunStarts();
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            // Coroutines resume after LateUpdate here, whereas Unity resumes them after Update and
            // before LateUpdate.
            RunCoroutinesAndInvokes();
            // OnGUI runs once per frame here, while Unity may call it several times a frame, once
            // per GUI event.
            Broadcast("OnGUI");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            ProcessDestroys();
            if (requestedScene >= 0)
            {
                int index = requestedScene;
                requestedScene = -1;
                Load(index);
            }
        }

        // ---- scenes ----
        /// <summary>Registers a scene builder; scenes get their index in registration order.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            requestedScene = index;
        }
        internal static void RequestLoad(int index) { requestedScene = index; }

        /// <summary>Loads a scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            RequestLoad(name);
            if (requestedScene >= 0) EndOfFrame();
        }

        static void Load(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Destroy(go, 0);
            ProcessDestroys();
            SceneName = scenes[index].Key;
            SceneIndex = index;
            Output("scene: " + SceneName);
            heldBack = new List<Component>();
            List<Component> created;
            try { scenes[index].Value(); }
            finally { created = heldBack; heldBack = null; }
            foreach (Component c in created) Activate(c);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.owner.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Forgets every object, scene, timer and input: a fresh engine for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear(); pendingStart.Clear();
            pendingDestroy.Clear(); timedDestroy.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            heldBack = null; requestedScene = -1; fixedAccumulator = 0; FrameCount = 0;
            SceneName = null; SceneIndex = -1; QuitRequested = false;
            Time.Reset(); Input.Reset(); InControl.InputManager.Reset(); Physics2D.Reset(); PlayerPrefs.DeleteAll();
            QualitySettings.Reset(); AudioListener.volume = 1;
        }
    }
}
