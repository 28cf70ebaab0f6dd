// Stand-in for the Unity engine's player loop, and the small host API that a start program and
// tests use in the engine's place: build objects, run frames of simulated time, press keys, read
// what the program logged. Messages are sent by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public static class EngineHost
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<Object> PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo[]> MethodCache = new Dictionary<string, MethodInfo[]>();
        private static HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        private static bool _inFrame;
        private static bool _inEndOfFrame;

        /// <summary>Seconds each frame lasts (Time.deltaTime).</summary>
        public static float FrameStep = 1f / 60;
        public static double Now { get; private set; }
        public static int FrameCount { get; private set; }

        /// <summary>What the program logged: Debug lines, "Sound: x", "OpenURL: x", "Quit", exceptions.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> ResourceFolders = new List<string>();
        /// <summary>Assets made in code (prefabs), found by Resources.Load before any file.</summary>
        public static readonly Dictionary<string, Object> RegisteredResources = new Dictionary<string, Object>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "math-engine-data");
        public static string StreamingAssetsPath = Path.Combine(Path.GetTempPath(), "math-engine-streaming");
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static bool QuitRequested;
        /// <summary>Input.GetMouseButton(0): held while the host drags.</summary>
        public static bool MouseHeld;
        internal static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        /// <summary>Destroys every object without messages and starts time, logs and state afresh.</summary>
        public static void Reset()
        {
            foreach (var go in Objects)
            {
                go.IsDestroyed = true;
                foreach (var c in go.Components) c.IsDestroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            PendingStart.Clear();
            PendingDestroy.Clear();
            _pendingKeys.Clear();
            KeysDown.Clear();
            Log.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            RegisteredResources.Clear();
            ResourceFolders.Clear();
            Now = 0;
            FrameCount = 0;
            QuitRequested = false;
            MouseHeld = false;
        }

        /// <summary>A prefab: an object outside the scene whose scripts get no messages until it is instantiated.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { IsPrefab = true };
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        public static void Run(float seconds)
        {
            var end = Now + seconds - 1e-6;
            while (Now < end) Frame();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            _inFrame = true;
            FrameCount++;
            // Time advances by the fixed FrameStep each frame, while Unity's frame time varies
            // with the real frame rate.
            Now += FrameStep;
            KeysDown = _pendingKeys;
            _pendingKeys = new HashSet<KeyCode>();
            RunStarts();
            // FixedUpdate is sent exactly once per frame here; Unity runs it on its own fixed
            // timestep, so zero, one or several times in a frame.
            SendToAll("FixedUpdate");
            SendToAll("Update");
            ResumeCoroutines(false);
            SendToAll("LateUpdate");
            _inEndOfFrame = true;
            ResumeCoroutines(true);
            _inEndOfFrame = false;
            ProcessDestroys();
            KeysDown.Clear();
            _inFrame = false;
        }

        public static List<GameObject> SceneRoots()
        {
            return Objects.Where(o => !o.IsDestroyed && !o.IsPrefab && o.transform.parent == null).ToList();
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
        }

        internal static void Fail(Exception e)
        {
            Errors.Add(e);
            Write("Exception: " + e);
        }

        /// <summary>
        /// Visits level by level: the object, then all its children in order, then their children.
        /// Activation, updates and destroys follow this fixed order, which Unity does not promise
        /// across objects.
        /// </summary>
        private static IEnumerable<GameObject> DepthFirst(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform) list.Add(child.gameObject);
            }
            return list;
        }

        // ---- lifecycle ----

        internal static void Activated(GameObject go)
        {
            foreach (var g in DepthFirst(go))
            {
                foreach (var c in g.Components.ToArray())
                {
                    if (!g.IsLive) break;
                    ActivateComponent(c);
                }
            }
        }

        internal static void ActivateComponent(Component c)
        {
            var mono = c as MonoBehaviour;
            if (mono == null || mono.IsDestroyed) return;
            if (!mono.Awoken)
            {
                mono.Awoken = true;
                SendMessageTo(mono, "Awake", null);
            }
            if (mono.EnabledValue && !mono.IsDestroyed && mono.gameObject.IsLive) Enable(mono);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var g in DepthFirst(go))
            {
                foreach (var mono in g.Components.OfType<MonoBehaviour>().ToArray())
                {
                    Disable(mono);
                    StopCoroutines(mono);
                }
            }
        }

        internal static void Enable(MonoBehaviour mono)
        {
            if (mono.EnableNotified) return;
            mono.EnableNotified = true;
            if (!mono.Started && !PendingStart.Contains(mono)) PendingStart.Add(mono);
            SendMessageTo(mono, "OnEnable", null);
        }

        internal static void Disable(MonoBehaviour mono)
        {
            if (!mono.EnableNotified) return;
            mono.EnableNotified = false;
            SendMessageTo(mono, "OnDisable", null);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10 && PendingStart.Count > 0; pass++)
            {
                var batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (var mono in batch)
                {
                    if (mono.IsDestroyed || mono.Started) continue;
                    if (!mono.EnableNotified)
                    {
                        PendingStart.Add(mono);
                        continue;
                    }
                    mono.Started = true;
                    SendMessageTo(mono, "Start", null);
                }
                if (batch.Length == PendingStart.Count) break;
            }
        }

        private static void SendToAll(string message)
        {
            var targets = new List<MonoBehaviour>();
            foreach (var root in SceneRoots())
            {
                foreach (var g in DepthFirst(root))
                {
                    if (g.IsLive) targets.AddRange(g.Components.OfType<MonoBehaviour>().Where(m => m.Started));
                }
            }
            foreach (var mono in targets)
            {
                if (!mono.IsDestroyed && mono.EnableNotified) SendMessageTo(mono, message, null);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (!PendingDestroy.Contains(obj)) PendingDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                var batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null)
            {
                var all = DepthFirst(go).ToList();
                foreach (var g in all)
                {
                    foreach (var mono in g.Components.OfType<MonoBehaviour>()) Disable(mono);
                }
                foreach (var g in all)
                {
                    foreach (var c in g.Components.ToArray()) DestroyComponent(c);
                    g.IsDestroyed = true;
                    Objects.Remove(g);
                }
                go.transform.SetParentRaw(null);
            }
            else if (component != null)
            {
                // Destroying a Transform is skipped without a message; Unity also refuses it, but
                // it logs an error.
                if (component is Transform) return;
                DestroyComponent(component);
                component.gameObject.Components.Remove(component);
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            var mono = c as MonoBehaviour;
            if (mono != null)
            {
                Disable(mono);
                StopCoroutines(mono);
                if (mono.Awoken) SendMessageTo(mono, "OnDestroy", null);
            }
            c.IsDestroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.Done = true;
                return coroutine;
            }
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == (object)owner).ToArray())
            {
                c.Stopped = true;
                c.Done = true;
                Coroutines.Remove(c);
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Fail(e);
                more = false;
            }
            if (!more || c.Stopped)
            {
                c.Done = true;
                Coroutines.Remove(c);
                return;
            }
            var yielded = c.Routine.Current;
            c.ResumeAt = 0;
            c.AtEndOfFrame = yielded is WaitForEndOfFrame;
            // Only WaitForEndOfFrame and WaitForSeconds are waited on. Any other yield, including
            // another Coroutine, resumes on the next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            c.ResumeFrame = c.AtEndOfFrame && _inFrame && !_inEndOfFrame ? FrameCount : FrameCount + 1;
            var wait = yielded as WaitForSeconds;
            // Seconds are simulated. At the 1/60 step, WaitForSeconds(0.1f) yielded before the
            // first frame resumes on the sixth frame, when Now reaches about 0.1, however long
            // frames take in real time. In Unity the wait depends on how fast frames really run.
            if (wait != null) c.ResumeAt = Now + wait.Seconds;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Done) continue;
                if (c.Stopped || c.Owner.IsDestroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    c.Done = true;
                    Coroutines.Remove(c);
                    continue;
                }
                if (c.AtEndOfFrame != endOfFrame || FrameCount < c.ResumeFrame || Now + 1e-6 < c.ResumeAt) continue;
                Step(c);
            }
        }

        // ---- messages ----

        /// <summary>
        /// Calls the method of that name with 0 or 1 parameter, private or inherited: the nearest
        /// class in the chain that declares one wins. Exceptions are logged, as the engine does.
        /// </summary>
        public static void SendMessageTo(object target, string methodName, object value)
        {
            var method = FindMethod(target.GetType(), methodName, value);
            if (method == null) return;
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(target, parameters.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, object value)
        {
            var key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo[] found;
            if (!MethodCache.TryGetValue(key, out found))
            {
                found = new MethodInfo[0];
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    var methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                    if (methods.Length > 0)
                    {
                        found = methods;
                        break;
                    }
                }
                MethodCache[key] = found;
            }
            if (value != null)
            {
                var withValue = found.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (withValue != null) return withValue;
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? found.FirstOrDefault(m => value == null && !m.GetParameters()[0].ParameterType.IsValueType);
        }
    }
}
