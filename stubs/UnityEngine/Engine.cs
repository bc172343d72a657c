// Stand-in for the game engine's player loop: object registry, life-cycle calls found by name, frames,
// coroutines, Invoke, end-of-frame destruction and scene loading. Driven by the Host class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static long serial;

        /// <summary>
        /// Every frame here lasts exactly 1/60 s before scaling, so deltaTime is always
        /// FrameSeconds × timeScale (a timeScale of 0.5 gives about 0.00833 s), whereas Unity
        /// measures the real time each frame took.
        /// </summary>
        internal const float FrameSeconds = 1f / 60f;
        internal static double time;
        internal static float deltaTime;
        internal static float timeScale = 1;
        internal static int frame;
        internal static bool atEndOfFrame;

        internal static bool building;
        static readonly List<GameObject> built = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int loadedLevel = -1;
        static int pendingLoad = -1;

        struct PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        class InvokeItem { public MonoBehaviour target; public string method; public double due; public float repeat; }
        static readonly List<InvokeItem> invokes = new List<InvokeItem>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static int exceptions;
        internal static readonly List<string> log = new List<string>();

        // ---- registry -------------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            go.serial = ++serial;
            objects.Add(go);
            if (building) { go.inBuild = true; built.Add(go); }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb) yield return mb;
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.activeInHierarchy;

        // ---- life cycle ------------------------------------------------------------------------------

        /// <summary>Brings the components of an object (and its children) in line with its activity.</summary>
        internal static void Refresh(GameObject go, bool recursive)
        {
            if (go == null || go.destroyed) return;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb) Sync(mb);
            if (recursive)
                foreach (var child in go.tr.children.ToArray()) Refresh(child.go, true);
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null || mb.go.destroyed) return;
            bool live = mb.go.activeInHierarchy;
            if (live && !mb.awoken)
            {
                if (building && mb.go.inBuild) return;
                mb.awoken = true;
                Call(mb, "Awake", null);
                if (mb.destroyed || mb.go.destroyed) return;
                live = mb.go.activeInHierarchy;
            }
            bool want = live && mb.awoken && mb.enabled;
            if (want && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable", null); }
            else if (!want && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
            if (!mb.go.activeInHierarchy) StopCoroutines(mb);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A method of this name with 0 or 1 parameter on the type or its bases (any visibility).</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) { found = m; break; }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a method by name if the component has it; returns whether it had it.</summary>
        internal static bool Call(Component target, string name, object arg, bool passArg = true)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = passArg ? arg : null;
                Type pt = ps[0].ParameterType;
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                else if (a != null && !pt.IsInstanceOfType(a))
                {
                    try { a = Convert.ChangeType(a, pt); } catch { a = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
                }
                args = new[] { a };
            }
            try
            {
                object result = m.Invoke(target, args);
                // A life-cycle method written as a coroutine (IEnumerator Start) runs as one.
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { LogException(ex); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool requireReceiver)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, name, value)) any = true;
            if (!any && requireReceiver) Write("SendMessage " + name + " has no receiver!");
        }

        // ---- logging ---------------------------------------------------------------------------------

        internal static void Write(string line)
        {
            log.Add(line);
            Console.Error.WriteLine(line);
        }

        internal static void LogException(Exception e)
        {
            exceptions++;
            Write(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---- destruction -----------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            destroys.Add(new PendingDestroy { obj = obj, due = time + Math.Max(0, t) });
            MarkQueued(obj, t);
        }

        static void MarkQueued(Object obj, float t)
        {
            if (t > 0) return;
            if (obj is MonoBehaviour mb) mb.destroyQueued = true;
            else if (obj is GameObject go)
            {
                foreach (var c in go.comps) if (c is MonoBehaviour m) m.destroyQueued = true;
                foreach (var child in go.tr.children) MarkQueued(child.go, t);
            }
        }

        static void FlushDestroys()
        {
            var due = destroys.Where(d => d.due <= time + 1e-6).ToList();
            destroys.RemoveAll(d => d.due <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Write("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Retire(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            CancelInvoke(mb, null);
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable", null); }
            if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
        }

        static void DestroyTree(GameObject root)
        {
            var tree = new List<GameObject>();
            Collect(root, tree);
            foreach (var go in tree)
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Retire(mb);
            root.tr.parentT?.children.Remove(root.tr);
            root.tr.parentT = null;
            foreach (var go in tree)
            {
                foreach (var c in go.comps) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.tr.children.ToArray()) Collect(child.go, into);
        }

        // ---- coroutines ------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Live(owner))
            {
                Write("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return new Coroutine { done = true, owner = owner };
            }
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { LogException(e); End(c, false); return; }
                if (c.done) return;
                if (!more) { End(c, true); return; }
                object y = c.routine.Current;
                c.yieldFrame = frame;
                c.yieldedAtEnd = atEndOfFrame;
                if (y is IEnumerator nested && !(y is Coroutine)) y = StartCoroutine(c.owner, nested);
                switch (y)
                {
                    case WaitForSeconds w: c.wait = WaitKind.Seconds; c.until = time + w.seconds; return;
                    case WaitForEndOfFrame _: c.wait = WaitKind.EndOfFrame; return;
                    case Coroutine child:
                        if (child.done) continue;
                        c.wait = WaitKind.Child; c.child = child; return;
                    default: c.wait = WaitKind.NextFrame; return;
                }
            }
        }

        static void End(Coroutine c, bool finished)
        {
            c.done = true;
            coroutines.Remove(c);
            if (!finished) return;
            foreach (var parent in coroutines.Where(p => p.wait == WaitKind.Child && p.child == c).ToList())
            {
                parent.child = null;
                parent.wait = WaitKind.Running;
                Step(parent);
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null || c.done) return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (coroutines.Count == 0) return;
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) StopCoroutine(c);
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !ready(c)) continue;
                if (!Live(c.owner)) { StopCoroutine(c); continue; }
                c.wait = WaitKind.Running;
                Step(c);
            }
        }

        // ---- Invoke ----------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) =>
            invokes.Add(new InvokeItem { target = target, method = method, due = time + Math.Max(0, delay), repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var item in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                if (!invokes.Contains(item)) continue;
                if (item.repeat > 0) item.due += item.repeat; else invokes.Remove(item);
                if (!Object.Alive(item.target)) { invokes.Remove(item); continue; }
                var m = item.target.GetType().GetMethod(item.method,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null)
                {
                    Write("Trying to Invoke method: " + item.target.GetType().Name + "." + item.method + " couldn't be called.");
                    continue;
                }
                try { m.Invoke(item.target, null); }
                catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
                catch (Exception ex) { LogException(ex); }
            }
        }

        // ---- scenes ----------------------------------------------------------------------------------

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Write("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
        }

        internal static void RequestLoad(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Write("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
        }

        /// <summary>Builds a scene with its builder; what the build creates wakes when it ends.</summary>
        internal static void Build(int index)
        {
            loadedLevel = index;
            building = true;
            built.Clear();
            try { scenes[index].build?.Invoke(); }
            catch (Exception e) { LogException(e); }
            finally { building = false; }
            var woken = built.ToList();
            built.Clear();
            foreach (var go in woken) go.inBuild = false;
            foreach (var go in woken) Refresh(go, false);
            FlushDestroys();
        }

        static void Load(int index)
        {
            foreach (var go in objects.Where(g => g.tr.parentT == null && !g.keep).ToList()) DestroyNow(go);
            Build(index);
            foreach (var mb in Behaviours())
                if (Live(mb) && mb.awoken) Call(mb, "OnLevelWasLoaded", index);
        }

        // ---- the frame -------------------------------------------------------------------------------

        internal static void Frame()
        {
            frame++;
            deltaTime = FrameSeconds * timeScale;
            time += deltaTime;
            Input.NextFrame();

            foreach (var mb in Behaviours())
                if (!mb.started && mb.onEnabled && !mb.destroyQueued && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }

            // Each Rigidbody2D steps once per frame with that frame's deltaTime, after the Start
            // calls and before Update, and no FixedUpdate is ever called. Unity instead runs
            // physics on its fixed timestep, zero or more times per frame, and calls FixedUpdate
            // before each step.
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.comps.ToArray())
                        if (c is Rigidbody2D rb && !rb.destroyed) rb.Step(deltaTime);

            // Update is the only per-frame message this loop sends: unlike Unity, no LateUpdate
            // pass follows it.
            foreach (var mb in Behaviours())
                if (mb.started && mb.onEnabled && Live(mb)) Call(mb, "Update", null);

            RunInvokes();
            RunCoroutines(c => (c.wait == WaitKind.NextFrame && frame > c.yieldFrame)
                            || (c.wait == WaitKind.Seconds && frame > c.yieldFrame && time >= c.until - 1e-6));

            atEndOfFrame = true;
            try { RunCoroutines(c => c.wait == WaitKind.EndOfFrame && (frame > c.yieldFrame || !c.yieldedAtEnd)); }
            finally { atEndOfFrame = false; }
            // Queued destructions happen only here, after the end-of-frame coroutines, so those
            // coroutines still find the objects alive. Unity destroys them after the Update loop
            // and before rendering, which is ahead of WaitForEndOfFrame.
            FlushDestroys();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                Load(index);
            }
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                foreach (var c in go.comps) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            built.Clear();
            building = false;
            loadedLevel = -1;
            pendingLoad = -1;
            destroys.Clear();
            invokes.Clear();
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
            time = 0;
            deltaTime = 0;
            timeScale = 1;
            frame = 0;
            atEndOfFrame = false;
            exceptions = 0;
            log.Clear();
            Input.Reset();
            PlayerPrefs.ResetAll();
        }
    }

    /// <summary>
    /// Not an engine member: the handle the console host and the tests use to drive the engine
    /// (scenes, frames, pointer, contacts, logs, saved preferences).
    /// </summary>
    public static class Host
    {
        /// <summary>Registers a scene builder; scenes are indexed in the order they are added.</summary>
        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));

        /// <summary>A clean engine: every object gone (no callbacks), no scenes, time 0, empty prefs, no file, empty log.</summary>
        public static void Reset() => Engine.Reset();

        /// <summary>Builds scene 0 at once and wakes it, as the engine does at launch.</summary>
        public static void LoadFirstScene()
        {
            if (Engine.scenes.Count == 0) throw new InvalidOperationException("No scene was added.");
            Engine.Build(0);
        }

        public static void Frame() => Engine.Frame();

        public static void Wait(float seconds)
        {
            int n = (int)Math.Round(seconds * 60);
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        /// <summary>Sets the pointer; it takes effect from the next frame.</summary>
        public static void SetPointer(bool down, Vector3 position) => Input.Set(down, position);

        /// <summary>A enters (or leaves) B's trigger: both sides hear of it with the other's Collider2D.</summary>
        public static void Touch(GameObject a, GameObject b, bool enter)
        {
            string name = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            // Touch checks neither colliders nor a Rigidbody2D, and a side without a Collider2D
            // hands null to the other. In Unity, a trigger contact needs a Collider2D on both
            // sides, one of them a trigger, and a Rigidbody2D on at least one.
            var colA = a.GetComponent<Collider2D>();
            var colB = b.GetComponent<Collider2D>();
            foreach (var c in a.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Engine.Call(mb, name, colB);
            foreach (var c in b.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Engine.Call(mb, name, colA);
        }

        /// <summary>Presses a UI button as a click on it does: only an active, enabled Button runs its
        /// handlers, and an exception in one is logged. Returns whether it was such a button.</summary>
        public static bool Click(GameObject go)
        {
            var button = go.GetComponent<UI.Button>();
            if (button == null || !button.enabled || !go.activeInHierarchy) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
            return true;
        }

        public static int ExceptionsLogged => Engine.exceptions;
        public static List<string> Log => Engine.log;

        /// <summary>The file PlayerPrefs are read from and saved to; setting it loads the file if it exists.</summary>
        public static string PrefsFile
        {
            get => PlayerPrefs.file;
            set { PlayerPrefs.file = value; PlayerPrefs.LoadFile(); }
        }

        /// <summary>Saves PlayerPrefs to PrefsFile when one is set.</summary>
        public static void Quit() => PlayerPrefs.Save();

        /// <summary>Every live object, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(o => !o.destroyed).ToList();
    }
}
