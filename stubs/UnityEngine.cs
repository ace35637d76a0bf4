// A plain stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events): no rendering,
// no real audio, simple physics. It covers what the project's scripts call: the object model (Object with Unity's null
// rule, GameObject, Component, Transform/RectTransform, Behaviour, MonoBehaviour) with messages found by name, coroutines
// and Invoke; Instantiate as a deep copy of the object tree; Destroy at the end of the frame; DontDestroyOnLoad; the frame
// loop driven by the host (EngineHost); Time, Input (set by the host), PlayerPrefs (a JSON file), Resources (JSON prefab
// and asset files under Resources/, blank placeholders for missing art), scenes built by the host on sceneLoaded; axis-
// aligned 2D physics (Rigidbody2D, box/circle colliders, contacts with trigger/collision messages, raycasts); an
// orthographic Camera; components that keep what they are told (Animator, AudioSource, renderers, TextMesh, CanvasGroup);
// math types, attributes, UnityEvents, WWW/AssetBundle placeholders, Debug logging into EngineHost.Log and a log file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // ------------------------------------------------------------------ host API
    /// <summary>The host's side of the stand-in: it runs frames, feeds input and resets the engine.</summary>
    public static class EngineHost
    {
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PlayerPrefsPath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
        public static string LogPath = Path.Combine(Directory.GetCurrentDirectory(), "Player.log");
        public static string[] SceneNames = { "main", "game" };
        public static float FrameTime = 1f / 60f;
        public static readonly List<string> Log = new List<string>();

        public static void Reset() => Engine.Reset();
        public static void Step() => Engine.Step();
        public static void Run(float seconds)
        {
            double end = Time.ut + seconds - 1e-6;
            while (Time.ut < end) Step();
        }
        public static void SetMouseButton(int button, bool down) => Input.SetHost(-1 - button, down);
        public static void SetKey(KeyCode key, bool down) => Input.SetHost((int)key, down);
        public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];
        public static IEnumerable<GameObject> Roots() => Engine.roots.Where(g => !g.destroyed).ToList();
    }

    enum Msg
    {
        Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnDestroy, OnBecameVisible, OnBecameInvisible,
        OnTriggerEnter2D, OnTriggerStay2D, OnTriggerExit2D, OnCollisionEnter2D, OnCollisionStay2D, OnCollisionExit2D
    }

    /// <summary>The engine's state and frame loop.</summary>
    static class Engine
    {
        internal static readonly Assembly StubsAssembly = typeof(Object).Assembly;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Renderer> renderers = new List<Renderer>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<(AsyncOperation op, int scene)> sceneOps = new List<(AsyncOperation, int)>();
        internal static List<MonoBehaviour> pending;   // Awake/OnEnable deferred (Instantiate, scene build scope)
        internal static bool buildingAsset, inFrame, dirty;
        internal static int pendingLoad = -1;
        static double fixedAcc;

        // ---- messages
        static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static MethodInfo FindMethod(Type t, string name, Type param)
        {
            var types = param == null ? Type.EmptyTypes : new[] { param };
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, Declared, null, types, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static IEnumerable<MethodInfo> MethodsNamed(Type t, string name)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                    if (m.Name == name) yield return m;
        }

        static MethodInfo[] Messages(Type t)
        {
            if (messageCache.TryGetValue(t, out var a)) return a;
            a = new MethodInfo[16];
            for (int i = 0; i < a.Length; i++)
            {
                Type p = i >= (int)Msg.OnCollisionEnter2D ? typeof(Collision2D) : i >= (int)Msg.OnTriggerEnter2D ? typeof(Collider2D) : null;
                a[i] = FindMethod(t, ((Msg)i).ToString(), p) ?? (p != null ? FindMethod(t, ((Msg)i).ToString(), null) : null);
            }
            return messageCache[t] = a;
        }

        internal static void Send(MonoBehaviour mb, Msg msg, object arg = null)
        {
            var m = (mb.messages ??= Messages(mb.GetType()))[(int)msg];
            if (m != null) Call(m, mb, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>Calls a method the way the engine calls scripts: an exception is logged and the frame goes on.</summary>
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // ---- object registry and activation
        internal static void Register(Component c)
        {
            if (!c.go.Live) return;
            switch (c)
            {
                case Collider2D col: colliders.Add(col); break;
                case Rigidbody2D rb: bodies.Add(rb); break;
                case Renderer r: renderers.Add(r); break;
                case Camera cam: cameras.Add(cam); break;
                case MonoBehaviour mb:
                    behaviours.Add(mb);
                    if (pending != null) { mb.deferred = true; pending.Add(mb); }
                    else Activate(mb);
                    break;
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.deferred || mb.destroyed || !mb.go.LiveActive) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, Msg.Awake);
                if (mb.destroyed || !mb.go.LiveActive) return;
            }
            if (mb.enabledField && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Send(mb, Msg.OnEnable);
            }
            if (!mb.started && !mb.startQueued && mb.enabledField) { mb.startQueued = true; startQueue.Add(mb); }
        }

        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Send(mb, Msg.OnDisable); }
            if (stopCoroutines) StopCoroutines(mb, c => true);
        }

        internal static void Propagate(GameObject root, bool active)
        {
            var list = new List<GameObject>();
            CollectActive(root, list);
            foreach (var g in list)
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (active) Activate(mb);
                        else if (!mb.go.LiveActive) Deactivate(mb, true);
                    }
        }

        static void CollectActive(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var c in g.transformField.children) if (c.go.activeSelfField) CollectActive(c.go, list);
        }

        static void CollectAll(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var c in g.transformField.children) CollectAll(c.go, list);
        }

        /// <summary>Runs deferred Awake/OnEnable calls in creation order, or hands them to the enclosing scope.</summary>
        internal static void Flush(List<MonoBehaviour> local, List<MonoBehaviour> outer)
        {
            if (outer != null) { outer.AddRange(local); return; }
            foreach (var mb in local) mb.deferred = false;
            foreach (var mb in local) Activate(mb);
        }

        /// <summary>Depth-first over the active objects of the scene and of DontDestroyOnLoad; the first that matches.</summary>
        internal static GameObject FirstActive(Func<GameObject, bool> match)
        {
            var stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--) if (!roots[i].destroyed && roots[i].activeSelfField) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (match(g)) return g;
                var ch = g.transformField.children;
                for (int i = ch.Count - 1; i >= 0; i--) if (ch[i].go.activeSelfField) stack.Push(ch[i].go);
            }
            return null;
        }

        // ---- destruction
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            dirty = true;
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    CollectAll(g, all);
                    if (g.Live)
                    {
                        foreach (var x in all)
                            foreach (var c in x.comps.ToArray())
                                if (c is MonoBehaviour mb) Deactivate(mb, true);
                        foreach (var x in all)
                            foreach (var c in x.comps.ToArray())
                                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, Msg.OnDestroy);
                    }
                    var t = g.transformField;
                    if (!(t.parentT is null)) t.parentT.children.Remove(t); else roots.Remove(g);
                    foreach (var x in all)
                    {
                        x.destroyed = true;
                        foreach (var c in x.comps) c.destroyed = true;
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    if (comp is MonoBehaviour m && comp.go.Live)
                    {
                        Deactivate(m, true);
                        if (m.awoken) Send(m, Msg.OnDestroy);
                    }
                    comp.go.comps.Remove(comp);
                    comp.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        // ---- coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
            if (owner.go == null || !owner.go.LiveActive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frames;
            co.kind = Coroutine.Wait.NextFrame;
            co.waitFor = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.kind = Coroutine.Wait.Seconds; co.until = Time.t + w.seconds; return;
                    case WaitForEndOfFrame _: co.kind = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine other: co.kind = Coroutine.Wait.Other; co.waitFor = other; return;
                    case CustomYieldInstruction ci: co.kind = Coroutine.Wait.Custom; co.waitFor = ci; return;
                    case AsyncOperation op: co.kind = Coroutine.Wait.Async; co.waitFor = op; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool ready;
                if (co.kind == Coroutine.Wait.EndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.lastFrame == Time.frames) ready = false;
                else switch (co.kind)
                    {
                        case Coroutine.Wait.Seconds: ready = Time.t >= co.until - 1e-6; break;
                        case Coroutine.Wait.Other: ready = ((Coroutine)co.waitFor).done; break;
                        case Coroutine.Wait.Custom: ready = !((CustomYieldInstruction)co.waitFor).keepWaiting; break;
                        case Coroutine.Wait.Async: ready = ((AsyncOperation)co.waitFor).isDone; break;
                        default: ready = true; break;
                    }
                if (ready) Advance(co);
            }
        }

        static void RunInvokes()
        {
            var due = invokes.Where(i => i.due <= Time.t + 1e-6).OrderBy(i => i.due).ToList();
            if (due.Count == 0) return;
            invokes.RemoveAll(i => i.due <= Time.t + 1e-6);
            foreach (var (owner, method, _) in due) if (!owner.destroyed) Call(method, owner, null);
        }

        // ---- frame
        static void RunStarts()
        {
            for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
            {
                var batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || mb.deferred || !mb.enabledField || !mb.go.LiveActive || Doomed(mb.go)) continue;
                    mb.started = true;
                    Send(mb, Msg.Start);
                }
            }
        }

        // An object whose Destroy (without delay) is pending gets no Start: it is gone before its first frame.
        static bool Doomed(GameObject g)
        {
            for (var t = g.transformField; !(t is null); t = t.parentT)
                if (destroyQueue.Exists(d => ReferenceEquals(d.obj, t.go) && double.IsNegativeInfinity(d.due))) return true;
            return false;
        }

        static void CallAll(Msg msg)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                var mb = behaviours[i];
                if (mb.destroyed || !mb.started || !mb.enabledField) continue;
                var m = (mb.messages ??= Messages(mb.GetType()))[(int)msg];
                if (m != null && mb.go.LiveActive) Call(m, mb, null);
            }
        }

        internal static void Step()
        {
            if (inFrame) throw new InvalidOperationException("EngineHost.Step called inside a frame");
            inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                fixedAcc += Time.dt;
                while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedAcc -= Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        RunStarts();
                        CallAll(Msg.FixedUpdate);
                        Physics2D.Step(Time.fixedDeltaTime);
                    }
                    finally { Time.inFixed = false; }
                }
                RunStarts();
                CallAll(Msg.Update);
                RunInvokes();
                RunCoroutines(false);
                RunStarts();
                CallAll(Msg.LateUpdate);
                RunCoroutines(true);
                CheckVisibility();
                ProcessDestroys();
                ProcessSceneLoads();
                Compact();
            }
            finally { inFrame = false; }
        }

        /// <summary>
        /// OnBecameVisible/OnBecameInvisible are judged against Camera.main alone, with each
        /// renderer as a scaled 1×1 box. In Unity, any camera that renders the object, including
        /// the scene view in the editor, counts.
        /// </summary>
        static void CheckVisibility()
        {
            var cam = Camera.main;
            Vector2 lo = default, hi = default;
            if (cam != null)
            {
                var p = cam.transform.position;
                float h = cam.orthographicSize, w = h * cam.aspect;
                lo = new Vector2(p.x - w, p.y - h);
                hi = new Vector2(p.x + w, p.y + h);
            }
            foreach (var r in renderers.ToArray())
            {
                if (r.destroyed) continue;
                bool active = r.go.LiveActive, vis = false;
                if (cam != null && active && r.enabled)
                {
                    var b = r.bounds;
                    vis = b.max.x >= lo.x && b.min.x <= hi.x && b.max.y >= lo.y && b.min.y <= hi.y;
                }
                if (vis == r.visible) continue;
                r.visible = vis;
                if (active)
                    foreach (var c in r.go.comps.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, vis ? Msg.OnBecameVisible : Msg.OnBecameInvisible);
            }
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.Where(d => d.due <= Time.t + 1e-6).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= Time.t + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        static void ProcessSceneLoads()
        {
            if (sceneOps.Count > 0)
            {
                var (op, scene) = sceneOps[0];
                // Progress is simulated: it rises by 0.3 per frame up to 0.9 (0.3, 0.6, 0.9). It
                // stays there while allowSceneActivation is false, as Unity holds it at 0.9. The
                // load then happens at the end of the next frame.
                if (op.progressField < 0.9f) op.progressField = Math.Min(0.9f, op.progressField + 0.3f);
                else if (op.allowSceneActivation)
                {
                    sceneOps.RemoveAt(0);
                    LoadNow(scene);
                    op.progressField = 1f;
                    op.done = true;
                }
            }
            if (pendingLoad >= 0)
            {
                int s = pendingLoad;
                pendingLoad = -1;
                LoadNow(s);
            }
        }

        static void Compact()
        {
            coroutines.RemoveAll(c => c.done);
            if (!dirty) return;
            dirty = false;
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            renderers.RemoveAll(r => r.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        // ---- scenes
        internal static bool ValidScene(int index)
        {
            if (index >= 0 && index < EngineHost.SceneNames.Length) return true;
            Debug.LogError($"Scene with build index {index} couldn't be loaded because it is not in the build list.");
            return false;
        }

        internal static void LoadScene(int index)
        {
            if (!ValidScene(index)) return;
            pendingLoad = index;
            if (inFrame || loading) return;
            while (pendingLoad >= 0)
            {
                int s = pendingLoad;
                pendingLoad = -1;
                LoadNow(s);
            }
        }

        static bool loading;
        static void LoadNow(int index)
        {
            loading = true;
            try { SwitchScene(index); }
            finally { loading = false; }
        }

        static void SwitchScene(int index)
        {
            // As in Unity, the new scene is already the active one while the old scene's objects are destroyed.
            var scene = new Scene(index, EngineHost.SceneNames[index]);
            SceneManager.active = scene;
            foreach (var g in roots.ToArray()) if (!g.ddol) DestroyNow(g);
            var outer = pending;
            var local = new List<MonoBehaviour>();
            pending = local;
            try { SceneManager.RaiseLoaded(scene); }
            finally { pending = outer; }
            Flush(local, outer);
        }

        // ---- reset
        internal static void Reset()
        {
            foreach (var g in roots.ToArray()) MarkDestroyed(g);
            foreach (var o in Resources.cache.Values) if (o is GameObject g) MarkDestroyed(g); else if (o != null) o.destroyed = true;
            Resources.cache.Clear();
            roots.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); renderers.Clear(); cameras.Clear();
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); startQueue.Clear(); sceneOps.Clear();
            pending = null; pendingLoad = -1; loading = false; fixedAcc = 0; buildingAsset = false; dirty = false;
            Physics2D.ResetState();
            Input.ResetState();
            Time.ResetState();
            PlayerPrefs.store = null;
            SceneManager.ResetState();
            Application.ClearHandlers();
            lock (EngineHost.Log) EngineHost.Log.Clear();
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var ch in g.transformField.children) MarkDestroyed(ch.go);
        }
    }

    // ------------------------------------------------------------------ object model
    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string nameField = "";

        public string name
        {
            get => this is Component c && c.go != null ? c.go.nameField : nameField;
            set { if (this is Component c && c.go != null) c.go.nameField = value; else nameField = value; }
        }

        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            var g = obj as GameObject ?? (obj as Component)?.go;
            if (g != null && g.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Engine.destroyQueue.Add((obj, t > 0 ? Time.t + t : double.NegativeInfinity));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            if (!(g.transformField.parentT is null)) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.ddol = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            Object found = null;
            Engine.FirstActive(g =>
            {
                if (type.IsInstanceOfType(g)) { found = g; return true; }
                foreach (var c in g.comps) if (type.IsInstanceOfType(c)) { found = c; return true; }
                return false;
            });
            return found;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, false, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, false, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal Transform transformField;
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true, isAsset, ddol;
        string tagField = "Untagged";
        int layerField;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            transformField = new Transform { go = this };
            comps.Add(transformField);
            if (!isAsset) Engine.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        internal bool Live => !isAsset && !destroyed;
        internal bool LiveActive => !isAsset && !destroyed && activeInHierarchy;

        public Transform transform => transformField;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a script sets a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => tagField; set => tagField = value; }
        /// <summary>
        /// Any integer is stored as the layer here. Unity logs an error and keeps the old layer for
        /// values outside 0..31. Physics masks the layer with 31.
        /// </summary>
        public int layer { get => layerField; set => layerField = value; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transformField.parentT is null || transformField.parentT.go.activeInHierarchy);
        public bool CompareTag(string tag) => tagField == tag;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = LiveActive;
            activeSelfField = value;
            bool now = LiveActive;
            if (was != now) Engine.Propagate(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{componentType}' is not a component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformField is RectTransform)) ReplaceTransform();
                return transformField;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            Engine.Register(c);
            return c;
        }

        /// <summary>A RectTransform added to a GameObject takes the place of its Transform.</summary>
        void ReplaceTransform()
        {
            var old = transformField;
            var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT };
            if (!(old.parentT is null)) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            old.children.Clear();
            old.destroyed = true;
            comps[comps.IndexOf(old)] = rt;
            transformField = rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Children(this, includeInactive, list);
            return list.ToArray();
        }
        static void Children<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is T t) list.Add(t);
            foreach (var ch in g.transformField.children.ToArray()) Children(ch.go, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            var all = GetComponentsInParent<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transformField; t != null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (c is T x) list.Add(x);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split('/');
            string last = parts[parts.Length - 1];
            return Engine.FirstActive(g =>
            {
                if (g.name != last) return false;
                var t = g.transformField;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT)
                    if (t == null || t.go.name != parts[i]) return false;
                return !rooted || t == null;
            });
        }
        public static GameObject FindWithTag(string tag) => Engine.FirstActive(g => g.tagField == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transformField;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && !mb.deferred && go != null && go.LiveActive)
                {
                    if (value) Engine.Activate(mb);
                    else Engine.Deactivate(mb, false);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, startQueued, onEnableCalled, deferred;
        [NonSerialized] internal MethodInfo[] messages;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.MethodsNamed(GetType(), methodName)
                .FirstOrDefault(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) && x.GetParameters().Length <= 1);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            if (go == null || !go.LiveActive) return Engine.StartCoroutine(this, Enumerable.Empty<object>().GetEnumerator(), methodName);
            var routine = (IEnumerator)Engine.Call(m, this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => ReferenceEquals(c.routine, routine));
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => ReferenceEquals(c, routine));
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time)
        {
            var m = Engine.FindMethod(GetType(), methodName, null);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            Engine.invokes.Add((this, m, Time.t + Math.Max(0f, time)));
        }
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method.Name == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentT is null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Matrix4x4 localToWorldMatrix => (parentT is null ? Matrix4x4.identity : parentT.localToWorldMatrix) * Matrix4x4.TRS(lp, lr, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = lp + lr * Vector3.Scale(ls, p);
            return parentT is null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(parentT is null)) p = parentT.InverseTransformPoint(p);
            var q = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (!(t.parentT is null)) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT)) return;
            for (var t = parent; t != null; t = t.parentT)
                if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform can't be parented to itself or its children."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.LiveActive, ddol = root.go.ddol;
            SetParentRaw(parent);
            if (parent == null) go.ddol = ddol;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = go.LiveActive;
            if (was != now) Engine.Propagate(go, now);
        }

        internal void SetParentRaw(Transform parent)
        {
            if (!(parentT is null)) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = parent;
            if (parent != null) parent.children.Add(this); else if (!go.isAsset && !go.destroyed) Engine.roots.Add(go);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetSiblingIndex(int index)
        {
            if (!(parentT is null)) Move(parentT.children, this, index);
            else if (Engine.roots.Contains(go)) Move(Engine.roots, go, index);
        }
        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), item);
        }

        /// <summary>Finds a descendant by a relative path "A/B/C" (inactive ones too).</summary>
        public Transform Find(string n) => Find(this, n.Split('/'), 0);
        public Transform FindChild(string n) => Find(n);
        static Transform Find(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            foreach (var c in t.children)
                if (c.go.name == parts[i])
                {
                    var r = Find(c, parts, i + 1);
                    if (r != null) return r;
                }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100, 100), m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The stand-in places anchors at the parent's pivot: anchoredPosition is the local x/y.</summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        /// <summary>
        /// The rect comes from sizeDelta and pivot alone. Example: sizeDelta (200, 100) with pivot
        /// (0.5, 0.5) gives x −100, y −50. Unity also adds the parent's size times the anchor
        /// spread, so the two agree only while anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }

    // ------------------------------------------------------------------ Instantiate
    /// <summary>Deep copy of an object tree with Unity's serialization rules for the project's components.</summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool placed, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var outer = Engine.pending;
            var local = new List<MonoBehaviour>();
            bool wasAsset = Engine.buildingAsset;
            Engine.pending = local;
            Engine.buildingAsset = false;
            GameObject root;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var kv in map)
                    if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
                Transform st = src.transformField, rt = root.transformField;
                if (placed)
                {
                    if (parent != null) rt.SetParent(parent, false);
                    rt.position = pos;
                    rt.rotation = rot;
                }
                else if (parent != null)
                {
                    rt.SetParent(parent, false);
                    if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
                }
                else if (!(st.parentT is null))
                {
                    rt.lp = st.position;
                    rt.lr = st.rotation;
                }
            }
            finally
            {
                Engine.pending = outer;
                Engine.buildingAsset = wasAsset;
            }
            Engine.Flush(local, outer);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { activeSelfField = src.activeSelfField, tag = src.tag, layer = src.layer };
            map[src] = g;
            if (src.transformField is RectTransform) g.AddComponent(typeof(RectTransform));
            map[src.transformField] = g.transformField;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.comps.Add(nc);
                map[c] = nc;
                Engine.Register(nc);
            }
            foreach (var ch in src.transformField.children)
                CloneTree(ch.go, map).transformField.SetParentRaw(g.transformField);
            return g;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Create(original.GetType());
            CopyMembers(original, copy, typeof(Object), new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
            Type stop = src is MonoBehaviour ? typeof(MonoBehaviour) : src is Behaviour ? typeof(Behaviour) : typeof(Component);
            CopyMembers(src, dst, stop, map, 0);
        }

        /// <summary>Copies the fields declared below <paramref name="stop"/>: all of them for the stand-ins' own types,
        /// Unity's serialized fields for the project's types.</summary>
        static void CopyMembers(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == Engine.StubsAssembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!all && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, all, depth + 1));
                }
            }
        }

        internal static object Create(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        static object Copy(object v, Dictionary<Object, Object> map, bool all, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (v is UnityEventBase ev) return ev.CloneWith(map);
            if (v is AnimationCurve curve) return new AnimationCurve((Keyframe[])curve.keys.Clone());
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, all, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(Copy(x, map, all, depth + 1));
                return nl;
            }
            if (all && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) nd[e.Key] = Copy(e.Value, map, all, depth + 1);
                return nd;
            }
            if (t.Assembly == Engine.StubsAssembly && t.IsValueType) return v;
            if (t.Assembly != Engine.StubsAssembly ? Serializable(t) : !t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false))
            {
                var n = Create(t);
                CopyMembers(v, n, typeof(object), map, depth + 1);
                return n;
            }
            return v;
        }

        /// <summary>Unity's rule for what it serializes (and so what Instantiate copies) in a script's field.</summary>
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            if (t.Assembly == Engine.StubsAssembly) return t.IsValueType || t == typeof(AnimationCurve);
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool Element(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
    }

    // ------------------------------------------------------------------ coroutines and yield instructions
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other, Custom, Async }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait kind;
        internal object waitFor;
        internal double until;
        internal int lastFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.ut + time; }
        public override bool keepWaiting => Time.ut < until - 1e-6;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float progressField;
        internal bool done;
        public bool isDone => done;
        public float progress => progressField;
        public bool allowSceneActivation { get; set; } = true;
    }

    // ------------------------------------------------------------------ time, input, prefs, app, log
    public static class Time
    {
        internal static double t, ut;
        internal static float dt, udt;
        internal static int frames;
        internal static bool inFixed;
        static float scale = 1f;

        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time rather than the fixed step's time.
        /// Unity returns Time.fixedTime there.
        /// </summary>
        public static float time => (float)t;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float unscaledDeltaTime => udt;
        public static int frameCount => frames;

        internal static void Advance()
        {
            frames++;
            udt = EngineHost.FrameTime;
            dt = udt * scale;
            t += dt;
            ut += udt;
        }

        internal static void ResetState()
        {
            t = ut = 0; dt = udt = 0; frames = 0; scale = 1f; inFixed = false; fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>Input as set by the host (EngineHost.Set*); Down/Up are edges seen during the first frame after a change.</summary>
    public static class Input
    {
        static readonly HashSet<int> host = new HashSet<int>(), held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        internal static Touch[] touchList = new Touch[0];

        internal static void SetHost(int code, bool on) { if (on) host.Add(code); else host.Remove(code); }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in host) if (!held.Contains(k)) down.Add(k);
            foreach (var k in held) if (!host.Contains(k)) up.Add(k);
            held.Clear();
            held.UnionWith(host);
        }

        internal static void ResetState()
        {
            host.Clear(); held.Clear(); down.Clear(); up.Clear(); touchList = new Touch[0];
        }

        public static bool GetMouseButton(int button) => held.Contains(-1 - button);
        public static bool GetMouseButtonDown(int button) => down.Contains(-1 - button);
        public static bool GetMouseButtonUp(int button) => up.Contains(-1 - button);
        public static bool GetKey(KeyCode key) => held.Contains((int)key);
        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);
        // No axis is set here: the player moves with the on-screen (EasyTouch) buttons.
        public static float GetAxis(string axisName) => 0f;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
    }

    /// <summary>Kept in a JSON file (EngineHost.PlayerPrefsPath), read on first use and written on every change.</summary>
    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        internal static Store store;

        static Store S
        {
            get
            {
                if (store != null) return store;
                store = new Store();
                var path = EngineHost.PlayerPrefsPath;
                try
                {
                    if (path != null && File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
                }
                catch (Exception e) { Debug.LogError($"PlayerPrefs: can't read {path}: {e.Message}"); }
                store.ints ??= new Dictionary<string, int>();
                store.strings ??= new Dictionary<string, string>();
                return store;
            }
        }

        static void Set(string key, Action<Store> put)
        {
            var s = S;
            s.ints.Remove(key); s.strings.Remove(key);
            put(s);
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, s => s.ints[key] = value);
        public static void SetString(string key, string value) => Set(key, s => s.strings[key] = value);
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void Save()
        {
            var path = EngineHost.PlayerPrefsPath;
            if (path != null && store != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        [ThreadStatic] static bool raising;

        public static bool isPlaying => true;
        /// <summary>
        /// The platform is always Android here. Unity reports the device or editor it actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// This is the host program's folder, not the application package path that Unity gives on
        /// Android.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static NetworkReachability internetReachability => reachability;
        /// <summary>Stand-in only: lets the host take the device off line.</summary>
        public static void SetInternetReachability(NetworkReachability r) => reachability = r;
        /// <summary>
        /// This does nothing, so the host keeps running. In a Unity player, Quit closes the
        /// application.
        /// </summary>
        public static void Quit() { }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (raising) return;
            raising = true;
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e) { Console.Error.WriteLine("Exception in a log handler: " + e); }
            finally { raising = false; }
        }

        internal static void ClearHandlers() { logMessageReceived = null; logMessageReceivedThreaded = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280×720. Camera.aspect and the screen-point conversions
        /// depend on it, whereas Unity reports the real screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        static StreamWriter file;
        static string filePath;

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace);
        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException tie && tie.InnerException != null) exception = tie.InnerException;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }

        static void Write(LogType type, string condition, string stackTrace)
        {
            string prefix = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : type == LogType.Exception ? "Exception" : "Error";
            string line = prefix + ": " + condition;
            lock (EngineHost.Log)
            {
                EngineHost.Log.Add(line);
                try
                {
                    if (EngineHost.LogPath != filePath)
                    {
                        file?.Dispose();
                        file = null;
                        filePath = EngineHost.LogPath;
                        if (filePath != null) file = new StreamWriter(filePath, false) { AutoFlush = true };
                    }
                    file?.WriteLine(type == LogType.Exception ? line + Environment.NewLine + stackTrace : line);
                }
                catch (IOException) { }
            }
            if (type == LogType.Exception)
                Console.Error.WriteLine(line + Environment.NewLine + stackTrace);
            Application.Raise(condition, stackTrace, type);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Random
    {
        /// <summary>
        /// This is a System.Random, so a given seed yields a different sequence from Unity's own
        /// generator with the same seed.
        /// </summary>
        static System.Random rng = new System.Random();
        static int seedValue;
        public static int seed { get => seedValue; set { seedValue = value; rng = new System.Random(value); } }
        /// <summary>Integer range: max excluded.</summary>
        public static int Range(int min, int max) => min == max ? min : min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        /// <summary>Float range: both ends included.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    // ------------------------------------------------------------------ resources, scenes' assets, WWW
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var asset = Loader.LoadFile(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            }
            // A missing sprite, texture, audio clip or animator controller gives a blank, cached
            // placeholder named after the path's last segment. Unity returns null for any asset it
            // can't find.
            return Loader.IsArt(type) ? Placeholder(path, type) : null;
        }

        /// <summary>
        /// Nothing is unloaded, and the operation is already complete when returned. In Unity the
        /// call frees unused assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progressField = 1f, done = true };

        internal static Object Placeholder(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (!cache.TryGetValue(key, out var o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path.Substring(path.LastIndexOf('/') + 1);
                cache[key] = o;
            }
            return o;
        }
    }

    /// <summary>Reads Resources/&lt;path&gt;.prefab (a GameObject tree in JSON) and .asset (a ScriptableObject) files.</summary>
    static class Loader
    {
        const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static bool IsArt(Type t) => typeof(Sprite).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t)
            || typeof(AudioClip).IsAssignableFrom(t) || typeof(RuntimeAnimatorController).IsAssignableFrom(t);

        internal static Object LoadFile(string path)
        {
            if (Resources.cache.TryGetValue(path, out var o)) return o;
            var basePath = Path.Combine(EngineHost.ResourcesPath, path);
            Resources.cache[path] = null;
            try
            {
                if (File.Exists(basePath + ".prefab")) return LoadPrefab(path, basePath + ".prefab");
                if (File.Exists(basePath + ".asset")) return LoadAsset(path, basePath + ".asset");
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is FormatException || e is InvalidOperationException)
            {
                Debug.LogError($"Resources: can't read '{path}': {e.Message}");
            }
            return Resources.cache[path];
        }

        sealed class Ctx
        {
            public GameObject root;
            public string path;
            public GameObject Find(string p)
            {
                if (root == null) return null;
                if (p == "") return root;
                var t = root.transformField.Find(p);
                int slash = p.IndexOf('/');
                if (t == null && (slash < 0 ? p : p.Substring(0, slash)) == root.name)
                    t = slash < 0 ? root.transformField : root.transformField.Find(p.Substring(slash + 1));
                return t?.go;
            }
        }

        static GameObject LoadPrefab(string path, string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), Options);
            var ctx = new Ctx { path = path };
            var fills = new List<(object target, JsonElement fields)>();
            bool was = Engine.buildingAsset;
            Engine.buildingAsset = true;
            try
            {
                ctx.root = Build(doc.RootElement, null, fills, ctx);
                Resources.cache[path] = ctx.root;
                foreach (var (target, fields) in fills) Fill(target, fields, ctx);
            }
            finally { Engine.buildingAsset = was; }
            return ctx.root;
        }

        static Object LoadAsset(string path, string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), Options);
            string typeName = doc.RootElement.TryGetProperty("type", out var tn) ? tn.GetString() : null;
            var type = typeName == null ? null : FindType(typeName, typeof(ScriptableObject));
            if (type == null) { Debug.LogError($"Resources: '{path}': unknown ScriptableObject type '{typeName}'"); return null; }
            var so = (ScriptableObject)Cloner.Create(type);
            so.name = path.Substring(path.LastIndexOf('/') + 1);
            Resources.cache[path] = so;
            var ctx = new Ctx { path = path };
            foreach (var p in doc.RootElement.EnumerateObject()) if (p.Name != "type") SetMember(so, p.Name, p.Value, ctx);
            return so;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(object, JsonElement)> fills, Ctx ctx)
        {
            string name = e.TryGetProperty("name", out var n) ? n.GetString() : parent == null ? ctx.path.Substring(ctx.path.LastIndexOf('/') + 1) : "GameObject";
            var g = new GameObject(name);
            if (parent != null) g.transformField.SetParentRaw(parent);
            foreach (var p in e.EnumerateObject())
            {
                var v = p.Value;
                switch (p.Name)
                {
                    case "name": break;
                    case "tag": g.tag = v.GetString(); break;
                    case "layer":
                        g.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
                        if (g.layer < 0) { Debug.LogError($"Resources: '{ctx.path}': unknown layer {v}"); g.layer = 0; }
                        break;
                    case "active": g.activeSelfField = v.GetBoolean(); break;
                    case "position": g.transformField.lp = (Vector3)Convert(v, typeof(Vector3), ctx, null); break;
                    case "rotation": g.transformField.lr = (Quaternion)Convert(v, typeof(Quaternion), ctx, null); break;
                    case "scale": g.transformField.ls = (Vector3)Convert(v, typeof(Vector3), ctx, null); break;
                    case "components":
                        foreach (var c in v.EnumerateObject())
                        {
                            int hash = c.Name.IndexOf('#');
                            string typeName = hash < 0 ? c.Name : c.Name.Substring(0, hash);
                            var type = FindType(typeName, typeof(Component));
                            if (type == null) { Debug.LogError($"Resources: '{ctx.path}': unknown component type '{typeName}'"); continue; }
                            var comp = hash < 0 && g.GetComponent(type) is Component existing && existing.GetType() == type
                                ? existing : g.AddComponent(type);
                            if (comp != null) fills.Add((comp, c.Value));
                        }
                        break;
                    case "children":
                        foreach (var ch in v.EnumerateArray()) Build(ch, g.transformField, fills, ctx);
                        break;
                    default: Debug.LogError($"Resources: '{ctx.path}': unknown key '{p.Name}' on object '{name}'"); break;
                }
            }
            return g;
        }

        static void Fill(object target, JsonElement fields, Ctx ctx)
        {
            foreach (var p in fields.EnumerateObject()) SetMember(target, p.Name, p.Value, ctx);
        }

        static void SetMember(object target, string key, JsonElement v, Ctx ctx)
        {
            var type = target.GetType();
            try
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    var f = t.GetField(key, Members);
                    if (f != null) { f.SetValue(target, Convert(v, f.FieldType, ctx, f.GetValue(target))); return; }
                }
                for (var t = type; t != null; t = t.BaseType)
                {
                    var p = t.GetProperty(key, Members);
                    if (p == null) continue;
                    if (p.SetMethod != null) { p.SetValue(target, Convert(v, p.PropertyType, ctx, p.GetMethod != null ? p.GetValue(target) : null)); return; }
                    if (typeof(UnityEventBase).IsAssignableFrom(p.PropertyType)) { Convert(v, p.PropertyType, ctx, p.GetValue(target)); return; }
                }
                Debug.LogError($"Resources: '{ctx.path}': unknown field '{key}' on {type.Name}");
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError($"Resources: '{ctx.path}': can't set {type.Name}.{key} from {v}: {e.Message}");
            }
        }

        static float[] Floats(JsonElement v) => v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
        static float At(float[] a, int i, float def) => i < a.Length ? a[i] : def;

        static object Convert(JsonElement v, Type t, Ctx ctx, object existing)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var ev = (UnityEventBase)(existing ?? Cloner.Create(t));
                foreach (var s in v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => x.GetString()) : new[] { v.GetString() })
                    AddCall(ev, s, ctx);
                return ev;
            }
            if (v.ValueKind == JsonValueKind.String) return FromString(v.GetString(), t, ctx);
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask))
                return v.ValueKind == JsonValueKind.Number ? (LayerMask)v.GetInt32() : (LayerMask)LayerMask.GetMask(v.EnumerateArray().Select(x => x.GetString()).ToArray());
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(v.EnumerateArray().Select(k => { var f = Floats(k); return new Keyframe(f[0], f[1]); }).ToArray());
            if (v.ValueKind == JsonValueKind.Array && t.Assembly == Engine.StubsAssembly && t.IsValueType)
            {
                var f = Floats(v);
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], At(f, 2, 0));
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], At(f, 2, 0), At(f, 3, 0));
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], At(f, 3, 1));
                if (t == typeof(Color32)) return new Color32((byte)f[0], (byte)f[1], (byte)f[2], (byte)At(f, 3, 255));
                if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], At(f, 2, 0));
                if (t == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
                if (t == typeof(Bounds)) return new Bounds(new Vector3(f[0], f[1], f[2]), new Vector3(f[3], f[4], f[5]));
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = (v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToList() : new List<JsonElement> { v })
                    .Select(x => Convert(x, et, ctx, null)).ToList();
                var list = t.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) { if (t.IsArray) list[i] = items[i]; else list.Add(items[i]); }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
            {
                var o = existing ?? Cloner.Create(t);
                Fill(o, v, ctx);
                return o;
            }
            throw new FormatException($"can't read {v.ValueKind} as {t.Name}");
        }

        static object FromString(string s, Type t, Ctx ctx)
        {
            if (t == typeof(string) || t == typeof(object)) return s;
            if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), t.IsArray ? t.GetElementType() : t);
            if (s.StartsWith("@")) return Reference(ctx.Find(s.Substring(1)), t, s, ctx);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask)) return (LayerMask)LayerMask.GetMask(s);
            throw new FormatException($"can't read \"{s}\" as {t.Name}");
        }

        static object Reference(GameObject g, Type t, string s, Ctx ctx)
        {
            if (g == null) throw new FormatException($"no object at {s} in the prefab");
            if (t.IsAssignableFrom(typeof(GameObject))) return g;
            var c = g.GetComponent(t);
            if (c == null) throw new FormatException($"no {t.Name} on {s}");
            return c;
        }

        /// <summary>"path#Type.Method[:argument]": a persistent call of a UnityEvent.</summary>
        static void AddCall(UnityEventBase ev, string s, Ctx ctx)
        {
            int hash = s.IndexOf('#');
            string path = hash < 0 ? "" : s.Substring(0, hash), rest = s.Substring(hash + 1), arg = null;
            int colon = rest.IndexOf(':');
            if (colon >= 0) { arg = rest.Substring(colon + 1); rest = rest.Substring(0, colon); }
            int dot = rest.LastIndexOf('.');
            string typeName = dot < 0 ? "" : rest.Substring(0, dot), methodName = rest.Substring(dot + 1);
            var g = ctx.Find(path) ?? throw new FormatException($"no object at '{path}' in the prefab");
            Object target = typeName == "GameObject" ? (Object)g : g.GetComponent(FindType(typeName, typeof(Component)) ?? throw new FormatException($"unknown type '{typeName}'"));
            if (target == null) throw new FormatException($"no {typeName} on '{path}'");
            var candidates = Engine.MethodsNamed(target.GetType(), methodName).Where(m => m.GetParameters().Length <= 1).ToList();
            var method = candidates.FirstOrDefault(m => m.GetParameters().Length == (arg != null ? 1 : 0)) ?? candidates.FirstOrDefault()
                ?? throw new FormatException($"no method {typeName}.{methodName}");
            object[] args = arg != null && method.GetParameters().Length == 1 ? new[] { FromString(arg, method.GetParameters()[0].ParameterType, ctx) } : null;
            ev.AddPersistent(target, method, args);
        }

        /// <summary>A type by name across the loaded assemblies: exact full name first, else a unique simple name,
        /// preferring the global namespace.</summary>
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.Name + ":" + name;
            if (typeCache.TryGetValue(key, out var found)) return found;
            found = Search(name, baseType);
            if (found == null)
            {
                foreach (var r in Assembly.GetEntryAssembly()?.GetReferencedAssemblies() ?? new AssemblyName[0])
                    try { Assembly.Load(r); } catch (Exception) { }
                found = Search(name, baseType);
            }
            if (found != null) typeCache[key] = found;
            return found;
        }

        static Type Search(string name, Type baseType)
        {
            string stubs = Engine.StubsAssembly.GetName().Name;
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && (a == Engine.StubsAssembly || a.GetReferencedAssemblies().Any(r => r.Name == stubs)))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(baseType.IsAssignableFrom).ToList();
            var exact = types.FirstOrDefault(x => x.FullName == name);
            if (exact != null) return exact;
            var simple = types.Where(x => x.Name == name).ToList();
            if (simple.Count == 1) return simple[0];
            var global = simple.Where(x => x.Namespace == null).ToList();
            if (global.Count == 1) return global[0];
            if (simple.Count > 1) Debug.LogError($"Resources: type name '{name}' is ambiguous: {string.Join(", ", simple.Select(x => x.FullName))}");
            return null;
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object
    {
        [NonSerialized] Rect rectField;
        /// <summary>A placeholder sprite has no pixels: an empty rect.</summary>
        public Rect rect => rectField;
    }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RuntimeAnimatorController : Object { }
    public sealed class AudioClip : Object
    {
        [NonSerialized] float lengthField;
        /// <summary>
        /// A placeholder clip has length 0, whereas a Unity clip has its sound's duration. So a
        /// non-looping source reports isPlaying false at once, and PlayClipAtPoint schedules its
        /// object's Destroy with a zero delay.
        /// </summary>
        public float length => lengthField;
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>No APK here: art asked for by name is a blank placeholder with that name.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            // Any type other than sprite, texture, audio clip or animator controller gives null,
            // even where the bundle in Unity would hold such an asset.
            if (!Loader.IsArt(typeof(T))) return null;
            string key = name + "|" + typeof(T).FullName;
            if (!assets.TryGetValue(key, out var o))
            {
                assets[key] = o = (Object)Activator.CreateInstance(typeof(T), true);
                o.name = name;
            }
            return (T)o;
        }
    }

    /// <summary>A download that completes at once: the only one the code makes reads the bundle packed in the APK.</summary>
    public class WWW : CustomYieldInstruction
    {
        AssetBundle bundle;
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public bool isDone => true;
        public override bool keepWaiting => !isDone;
        public AssetBundle assetBundle => bundle ??= new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1) };
    }

    // ------------------------------------------------------------------ rendering, audio, animation components
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        int m_SortingOrder;
        string m_SortingLayerName = "Default";
        [NonSerialized] internal bool visible;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material
        {
            // This returns the shared material itself, not a copy. Unity's renderer.material makes
            // a per-renderer instance on first use, so here a colour change also reaches every
            // renderer that shares the material.
            get { if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } }; return m_Materials[0]; }
            set => sharedMaterial = value;
        }
        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new[] { value }; else m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
        /// <summary>No art: a 1×1 box at the transform, scaled.</summary>
        public Bounds bounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0)); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        /// <summary>
        /// Both properties return the same mesh object. Unity's MeshFilter.mesh hands out an
        /// instantiated copy, so an edit through it here also changes the shared mesh.
        /// </summary>
        public Mesh mesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    public sealed class Mesh : Object
    {
        /// <summary>The stand-in has no geometry, so a combined mesh stays empty.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// An unknown shader name still gives a shader (one cached instance per name). Unity's
        /// Shader.Find returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.white; set => colors["_Color"] = value; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    /// <summary>No animation clips: keeps its parameters (triggers stay set).</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        /// <summary>
        /// A name that was never set gives false silently. Unity logs a warning that the parameter
        /// does not exist.
        /// </summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
    }

    /// <summary>No sound: a playing source is "playing" while it loops, else for its clip's length (real time).</summary>
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying => playing && enabled && go != null && go.LiveActive && (loop || Time.ut - startedAt < (clip != null ? clip.length : 0f));
        public void Play() { playing = true; startedAt = Time.ut; }
        public void Stop() => playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip;
            s.volume = volume;
            s.Play();
            Object.Destroy(g, clip.length * Math.Max(Time.timeScale, 0.01f));
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// This is fixed at 1280/720 ≈ 1.778 by Screen. Unity derives the aspect from the camera's
        /// viewport on the real screen.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.cameras) if (!c.destroyed && c.enabledField && c.go.LiveActive && c.go.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Only an orthographic, unrotated camera is modelled: the point is offset by the camera's
        /// position and scaled by the view's half extents, and camera rotation is ignored. Example:
        /// size 5, aspect 1.778, camera at origin, point (8.89, 0) gives viewport x 1.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((p.x - c.x) / (2 * w) + 0.5f, (p.y - c.y) / (2 * h) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * w, c.y + (v.y - 0.5f) * 2 * h, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    // ------------------------------------------------------------------ 2D physics
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 force;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        internal bool Dynamic => simulated && !isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / Mass;
            else this.force += force;
        }
        internal float Mass => mass > 0 ? mass : 0.0001f;
    }

    public sealed class ConstantForce2D : Behaviour
    {
        public Vector2 force { get; set; }
    }

    /// <summary>An axis-aligned box at the transform (offset and size scaled by lossyScale; rotation ignored).</summary>
    public class Collider2D : Behaviour
    {
        bool m_IsTrigger;
        Vector2 m_Offset;
        [NonSerialized] internal Rigidbody2D body;
        [NonSerialized] internal Vector2 min, max;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = go.transformField; !(t is null); t = t.parentT)
                    foreach (var c in t.go.comps)
                        if (c is Rigidbody2D rb) return rb;
                return null;
            }
        }
        public Bounds bounds
        {
            get
            {
                Box(out var lo, out var hi);
                return new Bounds(new Vector3((lo.x + hi.x) / 2, (lo.y + hi.y) / 2, transform.position.z), new Vector3(hi.x - lo.x, hi.y - lo.y, 0));
            }
        }
        internal virtual Vector2 HalfSize(Vector3 scale) => Vector2.zero;
        internal void Box(out Vector2 lo, out Vector2 hi)
        {
            var t = transform;
            Vector3 s = t.lossyScale, p = t.position;
            var c = new Vector2(p.x + m_Offset.x * s.x, p.y + m_Offset.y * s.y);
            var h = HalfSize(s);
            lo = c - h;
            hi = c + h;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(1, 1);
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override Vector2 HalfSize(Vector3 s) => new Vector2(Math.Abs(m_Size.x * s.x) / 2, Math.Abs(m_Size.y * s.y) / 2);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        /// <summary>
        /// The circle is treated as the square that encloses it: half size is radius times the
        /// larger absolute scale. Objects touching only at the square's corners therefore collide
        /// or trigger here, where Unity's round shape would not.
        /// </summary>
        internal override Vector2 HalfSize(Vector3 s)
        {
            float r = Math.Abs(m_Radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Vector2(r, r);
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject => rigidbody is null ? collider.go : rigidbody.go;
        public Transform transform => gameObject.transformField;
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>Simple axis-aligned physics, run on each fixed step: integrate dynamic bodies, push them out of solid
    /// colliders along one axis, then raise trigger/collision Enter/Stay/Exit messages.</summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float Skin = 0.02f, Eps = 1e-5f;
        static readonly Vector2 DefaultGravity = new Vector2(0, -9.81f);
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
        static Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();

        sealed class Contact
        {
            public Collider2D a, b;
            public Rigidbody2D ra, rb;
            public bool trigger;
            public Vector2 point, normal;   // normal points from b to a
        }

        public static Vector2 gravity { get; set; } = DefaultGravity;
        /// <summary>Whether a ray that starts inside a collider hits it (a project setting; Unity's default is true).</summary>
        public static bool queriesStartInColliders { get; set; } = true;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            var k = Key(collider1, collider2);
            if (ignore) ignoredPairs.Add(k); else ignoredPairs.Remove(k);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, distance, layerMask).ToArray();

        static (int, int) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);
        static bool Ignored(Collider2D a, Collider2D b) => ignoredLayers[a.go.layer & 31, b.go.layer & 31] || ignoredPairs.Contains(Key(a, b));

        static List<Collider2D> Usable()
        {
            var list = new List<Collider2D>();
            foreach (var c in Engine.colliders)
            {
                if (c.destroyed || !c.enabledField || !c.go.LiveActive) continue;
                c.body = c.attachedRigidbody;
                if (c.body is null || c.body.simulated) list.Add(c);
            }
            return list;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int mask)
        {
            var hits = new List<RaycastHit2D>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            var d = direction.normalized;
            foreach (var c in Usable())
            {
                if ((mask & (1 << (c.go.layer & 31))) == 0) continue;
                c.Box(out var lo, out var hi);
                if (!queriesStartInColliders && origin.x > lo.x + Eps && origin.x < hi.x - Eps && origin.y > lo.y + Eps && origin.y < hi.y - Eps) continue;
                if (!RayBox(origin, d, lo, hi, distance, out float t, out var n)) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = c, point = origin + d * t, normal = n, distance = t,
                    fraction = float.IsInfinity(distance) || distance <= 0 ? 0 : t / distance
                });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static bool RayBox(Vector2 o, Vector2 d, Vector2 lo, Vector2 hi, float maxDist, out float t, out Vector2 normal)
        {
            t = 0;
            normal = -d;
            if (o.x >= lo.x && o.x <= hi.x && o.y >= lo.y && o.y <= hi.y) return true;
            float tmin = 0, tmax = maxDist;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, la = axis == 0 ? lo.x : lo.y, ha = axis == 0 ? hi.x : hi.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < la || oa > ha) return false;
                    continue;
                }
                float t1 = (la - oa) / da, t2 = (ha - oa) / da;
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tmin)
                {
                    tmin = near;
                    normal = axis == 0 ? new Vector2(da > 0 ? -1 : 1, 0) : new Vector2(0, da > 0 ? -1 : 1);
                }
                tmax = Math.Min(tmax, far);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        internal static void Step(float dt)
        {
            var all = Usable();
            var live = Engine.bodies.Where(rb => !rb.destroyed && rb.simulated && rb.go.LiveActive).ToList();
            foreach (var rb in live) if (rb.isKinematic) Move(rb, dt, all, null);
            foreach (var c in all) c.Box(out c.min, out c.max);
            var solids = all.Where(c => !c.isTrigger && c.body is Rigidbody2D b && b.Dynamic).ToLookup(c => c.body);
            foreach (var rb in live) if (!rb.isKinematic) Move(rb, dt, all, solids[rb].ToList());
            foreach (var c in all) if (c.body is Rigidbody2D b && b.Dynamic) c.Box(out c.min, out c.max);
            UpdateContacts(all);
        }

        static void Move(Rigidbody2D rb, float dt, List<Collider2D> all, List<Collider2D> mine)
        {
            var t = rb.transform;
            if (rb.isKinematic)
            {
                var v0 = rb.velocity;
                if (v0.x != 0 || v0.y != 0) t.position += new Vector3(v0.x * dt, v0.y * dt, 0);
                return;
            }
            var cf = rb.go.GetComponent<ConstantForce2D>();
            var f = rb.force + (cf != null && cf.enabledField ? cf.force : Vector2.zero);
            rb.force = Vector2.zero;
            var v = rb.velocity + (gravity * rb.gravityScale + f / rb.Mass) * dt;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
            if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
            rb.velocity = v;
            float limit = 0.25f;
            foreach (var c in mine)
            {
                c.Box(out var lo, out var hi);
                limit = Math.Min(limit, Math.Max(0.01f, Math.Min(hi.x - lo.x, hi.y - lo.y) / 2));
            }
            int n = Math.Max(1, Math.Min(20, (int)Math.Ceiling((v * dt).magnitude / limit)));
            for (int i = 0; i < n; i++)
            {
                var step = rb.velocity * (dt / n);
                t.position += new Vector3(step.x, step.y, 0);
                if (mine.Count > 0) Resolve(rb, mine, all, step);
            }
        }

        static void Resolve(Rigidbody2D rb, List<Collider2D> mine, List<Collider2D> all, Vector2 step)
        {
            foreach (var a in mine)
            {
                a.Box(out var alo, out var ahi);
                foreach (var o in all)
                {
                    if (ReferenceEquals(o.body, rb) || o.isTrigger) continue;
                    Vector2 olo = o.min, ohi = o.max;   // boxes of static and kinematic colliders don't move in this pass
                    bool otherDynamic = o.body is Rigidbody2D ob && ob.Dynamic;
                    if (otherDynamic) o.Box(out olo, out ohi);
                    float px = Math.Min(ahi.x - olo.x, ohi.x - alo.x), py = Math.Min(ahi.y - olo.y, ohi.y - alo.y);
                    if (px <= Eps || py <= Eps || Ignored(a, o)) continue;
                    // the axis that was apart before this move is the one to push back along
                    bool wasX = Math.Min(ahi.x - step.x - olo.x, ohi.x - alo.x + step.x) > Eps;
                    bool wasY = Math.Min(ahi.y - step.y - olo.y, ohi.y - alo.y + step.y) > Eps;
                    bool alongY = wasX != wasY ? wasX : py <= px;
                    float sign;
                    if (alongY) sign = !wasY && step.y != 0 ? -Math.Sign(step.y) : (alo.y + ahi.y >= olo.y + ohi.y ? 1 : -1);
                    else sign = !wasX && step.x != 0 ? -Math.Sign(step.x) : (alo.x + ahi.x >= olo.x + ohi.x ? 1 : -1);
                    var push = alongY ? new Vector2(0, sign * py) : new Vector2(sign * px, 0);
                    if (otherDynamic)
                    {
                        Shift(rb, push * 0.5f);
                        Shift(o.body, push * -0.5f);
                        Stop(o.body, -push);
                    }
                    else Shift(rb, push);
                    Stop(rb, push);
                    a.Box(out alo, out ahi);
                }
            }
        }

        static void Shift(Rigidbody2D rb, Vector2 d) => rb.transform.position += new Vector3(d.x, d.y, 0);
        /// <summary>
        /// Only the velocity component pointing into the push is zeroed. There is no bounce or
        /// friction, unlike Unity, where physics materials can make bodies rebound or slide.
        /// </summary>
        static void Stop(Rigidbody2D rb, Vector2 n)
        {
            var v = rb.velocity;
            if (n.x * v.x < 0) v.x = 0;
            if (n.y * v.y < 0) v.y = 0;
            rb.velocity = v;
        }

        static bool Overlap(Collider2D a, Collider2D b, float skin) =>
            a.max.x + skin > b.min.x && b.max.x + skin > a.min.x && a.max.y + skin > b.min.y && b.max.y + skin > a.min.y;

        static void UpdateContacts(List<Collider2D> all)
        {
            var now = new Dictionary<(int, int), Contact>();
            foreach (var a in all)
            {
                if (a.body is null) continue;
                foreach (var b in all)
                {
                    if (!Overlap(a, b, Skin) || ReferenceEquals(a, b) || ReferenceEquals(a.body, b.body)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !Overlap(a, b, 0) : !a.body.Dynamic && !(b.body is Rigidbody2D bb && bb.Dynamic)) continue;
                    var key = Key(a, b);
                    if (now.ContainsKey(key) || Ignored(a, b)) continue;
                    var (x, y) = a.id < b.id ? (a, b) : (b, a);
                    float px = Math.Min(x.max.x - y.min.x, y.max.x - x.min.x), py = Math.Min(x.max.y - y.min.y, y.max.y - x.min.y);
                    now[key] = new Contact
                    {
                        a = x, b = y, ra = x.body, rb = y.body, trigger = trigger,
                        point = new Vector2((Math.Max(x.min.x, y.min.x) + Math.Min(x.max.x, y.max.x)) / 2, (Math.Max(x.min.y, y.min.y) + Math.Min(x.max.y, y.max.y)) / 2),
                        normal = px < py ? new Vector2(x.min.x + x.max.x >= y.min.x + y.max.x ? 1 : -1, 0) : new Vector2(0, x.min.y + x.max.y >= y.min.y + y.max.y ? 1 : -1)
                    };
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var kv in now)
                Dispatch(kv.Value, old.TryGetValue(kv.Key, out var was) && was.trigger == kv.Value.trigger ? 1 : 0);
            foreach (var kv in old)
                if (!now.TryGetValue(kv.Key, out var c) || c.trigger != kv.Value.trigger) Dispatch(kv.Value, 2);
        }

        /// <summary>phase 0 = Enter, 1 = Stay, 2 = Exit.</summary>
        static void Dispatch(Contact c, int phase)
        {
            if (c.trigger)
            {
                var msg = Msg.OnTriggerEnter2D + phase;
                SendSide(c.a, c.ra, msg, c.b);
                SendSide(c.b, c.rb, msg, c.a);
            }
            else
            {
                var msg = Msg.OnCollisionEnter2D + phase;
                SendSide(c.a, c.ra, msg, MakeCollision(c.a, c.b, c.rb, c.point, c.normal));
                SendSide(c.b, c.rb, msg, MakeCollision(c.b, c.a, c.ra, c.point, -c.normal));
            }
        }

        /// <summary>
        /// Each collision carries one contact point: the centre of the two boxes' overlap, with the
        /// box normal along the axis of least overlap. Unity may report several points along the
        /// touching edge.
        /// </summary>
        static Collision2D MakeCollision(Collider2D self, Collider2D other, Rigidbody2D otherBody, Vector2 point, Vector2 normal) =>
            new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = otherBody,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } }
            };

        static void SendSide(Collider2D self, Rigidbody2D body, Msg msg, object arg)
        {
            SendTo(self.go, msg, arg);
            if (!(body is null) && !ReferenceEquals(body.go, self.go)) SendTo(body.go, msg, arg);
        }

        static void SendTo(GameObject g, Msg msg, object arg)
        {
            if (g is null || !g.LiveActive) return;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, msg, arg);
        }

        internal static void ResetState()
        {
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            ignoredPairs.Clear();
            contacts = new Dictionary<(int, int), Contact>();
            gravity = DefaultGravity;
            queriesStartInColliders = true;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table rather than from project settings as in Unity. A
        /// name not listed gives −1 from NameToLayer, and GetMask leaves it out.
        /// </summary>
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "GroundAndWall"; names[9] = "Player"; names[10] = "Platform"; names[11] = "Through"; names[12] = "Dead"; names[13] = "Monster";
        }
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    // ------------------------------------------------------------------ math
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float sqrMagnitude => x * x + y * y;
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override bool Equals(object other) => other is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
        }
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * dt, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            var change = current - target;
            var temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * exp;
            var output = target + (change + temp) * exp;
            if (Dot(target - current, output - target) > 0) { output = target; currentVelocity = dt > 0 ? (output - target) / dt : zero; }
            return output;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Unity's order: Z, then X, then Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * Mathf.Deg2Rad / 2, hy = y * Mathf.Deg2Rad / 2, hz = z * Mathf.Deg2Rad / 2;
            var qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
            var qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
            var qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var n = axis.normalized;
            float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }
        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return n == 0 ? q : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                if (n == 0) return Vector3.zero;
                float qx = x / n, qy = y / n, qz = z / n, qw = w / n;
                float m12 = 2 * (qy * qz - qw * qx), m02 = 2 * (qx * qz + qw * qy), m22 = 1 - 2 * (qx * qx + qy * qy);
                float m10 = 2 * (qx * qy + qw * qz), m11 = 1 - 2 * (qx * qx + qz * qz), m20 = 2 * (qx * qz - qw * qy), m00 = 1 - 2 * (qy * qy + qz * qz);
                double ex = Math.Asin(Math.Max(-1, Math.Min(1, -m12))), ey, ez;
                if (Math.Cos(ex) > 1e-6) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
                else { ey = Math.Atan2(-m20, m00); ez = 0; }
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
            set => this = Euler(value);
        }
        static float Deg(double rad)
        {
            double d = rad * 180 / Math.PI % 360;
            if (d < 0) d += 360;
            return d >= 360 - 1e-4 ? 0 : (float)d;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2, y2 = q.y * 2, z2 = q.z * 2, xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z);
        }
        public static bool operator ==(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object other) => other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        public override int GetHashCode() => HashCode.Combine(x, y, z, w);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        public float this[int row, int column]
        {
            get
            {
                switch (row * 4 + column)
                {
                    case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
                    case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
                    case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
                    case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
                }
            }
            set
            {
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
                    case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
                    case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
                    case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
                }
            }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var m = identity;
            Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
            m.m00 = cx.x; m.m10 = cx.y; m.m20 = cx.z;
            m.m01 = cy.x; m.m11 = cy.y; m.m21 = cy.z;
            m.m02 = cz.x; m.m12 = cz.y; m.m22 = cz.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
            return r;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public static Color cyan => new Color(0, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public float xMin => x;
        public float yMin => y;
        public float xMax => x + width;
        public float yMax => y + height;
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    /// <summary>Evaluated linearly between keys, clamped outside them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            var k = keys.OrderBy(x => x.time).ToArray();
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    return span <= 0 ? k[i].value : k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / span;
                }
            return k[k.Length - 1].value;
        }
    }

    // ------------------------------------------------------------------ attributes
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute() : this(8f) { }
        public SpaceAttribute(float height) { this.height = height; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>Scenes are built by the host's sceneLoaded handlers; only Single loads.</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene(-1, "");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(Index(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored: an Additive load still destroys every object not marked
        /// DontDestroyOnLoad, and sceneLoaded handlers receive Single. In Unity, an additive load
        /// keeps the current scene.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            if (Engine.ValidScene(sceneBuildIndex)) Engine.sceneOps.Add((op, sceneBuildIndex));
            return op;
        }

        static int Index(string name)
        {
            int i = Array.IndexOf(EngineHost.SceneNames, name);
            if (i < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it is not in the build list.");
            return i;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            foreach (var d in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                try { ((UnityAction<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetState()
        {
            active = new Scene(-1, "");
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Persistent calls (from prefab files; copied by Instantiate with their targets remapped) run first,
    /// then the listeners added at run time.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public Object target;
            public MethodInfo method;
            public object[] args;
        }
        [NonSerialized] readonly List<PersistentCall> calls = new List<PersistentCall>();

        internal void AddPersistent(Object target, MethodInfo method, object[] args) =>
            calls.Add(new PersistentCall { target = target, method = method, args = args });

        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var c in calls)
                copy.calls.Add(new PersistentCall { target = map.TryGetValue(c.target, out var t) ? t : c.target, method = c.method, args = c.args });
            return copy;
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var c in calls.ToArray())
            {
                if (c.target == null) continue;
                var ps = c.method.GetParameters();
                var args = c.args ?? (ps.Length == 0 ? null
                    : new[] { eventArgs.Length > 0 ? eventArgs[0] : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null });
                c.method.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}

// Namespaces the scripts import without using a type from them.
namespace UnityEngine.SocialPlatforms { public static class NamespacePlaceholder { } }
namespace UnityEngine.Serialization { public static class NamespacePlaceholder { } }
