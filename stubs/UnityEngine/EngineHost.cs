// Stand-in for the engine's player loop (UnityEngine): lifecycle messages by name, frames, Invoke,
// coroutines, Destroy, scene loads and Instantiate's copy. The public members are the small API the host
// (example/) uses to register scenes and prefabs, feed input and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameStep = 1f / 60f;

        internal static readonly List<Component> Live = new List<Component>();
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<Component> toAwake = new List<Component>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int? pendingScene;

        internal static bool BuildingAssets;
        internal static float Time;
        internal static int FrameCount;
        public static int ActiveScene { get; private set; }

        /// <summary>Every exception a script threw inside a message; the engine logs it and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
            public bool cancelled;
        }

        // ---- the host's API ----

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Builds prefabs: objects made inside are assets, with no lifecycle, found by no search.</summary>
        public static void BuildAssets(Action build)
        {
            BuildingAssets = true;
            try { build(); }
            finally { BuildingAssets = false; }
        }

        /// <summary>An asset that level files and resources name (a prefab, a sprite collection).</summary>
        public static void RegisterAsset(Object asset) => assets[asset.name] = asset;

        internal static Object FindAsset(string name, Type type)
        {
            if (!assets.TryGetValue(name, out var asset)) return Resources.Load(name, type);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset;
        }

        /// <summary>Loads a scene at once, as the player does on start.</summary>
        public static void OpenScene(int index)
        {
            pendingScene = index;
            LoadPendingScene();
        }

        public static IEnumerable<GameObject> SceneObjects => sceneObjects.Where(go => !go.destroyed).ToArray();

        public static void Pointer(Vector3 screenPosition, bool pressed)
        {
            Input.position = screenPosition;
            Input.held = pressed;
        }

        public static void Pause(bool pause)
        {
            foreach (var c in Live.ToArray())
                if (c.awoken && !c.destroyed) Call(c, "OnApplicationPause", pause);
        }

        /// <summary>Runs a callback of a service on a later frame.</summary>
        public static void Later(Action action) => later.Add(action);

        public static void Quit() => PlayerPrefs.Save();

        /// <summary>Drops every object and all engine state, as a fresh start of the player would.</summary>
        public static void Reset()
        {
            foreach (var go in sceneObjects.ToArray()) go.destroyed = true;
            foreach (var c in Live) c.destroyed = true;
            Live.Clear(); sceneObjects.Clear(); toAwake.Clear(); timers.Clear(); routines.Clear();
            destroyQueue.Clear(); later.Clear(); scenes.Clear(); assets.Clear(); Exceptions.Clear();
            pendingScene = null; building = false; Time = 0; FrameCount = 0;
            Input.held = Input.wasHeld = false;
            Application.isPlaying = true; Application.isEditor = false; Application.platform = RuntimePlatform.LinuxPlayer;
            PlayerPrefs.Reset();
            Resources.Reset();
        }

        public static void Frame()
        {
            FrameCount++;
            Time += FrameStep;
            foreach (var c in Live.ToArray())
            {
                if (c.awoken && !c.started && Runs(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            // Only Update is sent each frame; FixedUpdate and LateUpdate, which the engine also
            // sends, never reach scripts here.
            foreach (var c in Live.ToArray())
                if (c.started && Runs(c)) Call(c, "Update");

            RunTimers();
            foreach (var r in routines.ToArray())
                if (!r.done && Time >= r.resumeAt - 1e-4f) Step(r);
            routines.RemoveAll(r => r.done);
            var answers = later.ToArray();
            later.Clear();
            foreach (var a in answers) Guard(a);

            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Live.RemoveAll(c => c.destroyed);
            sceneObjects.RemoveAll(go => go.destroyed);
            LoadPendingScene();
            Input.wasHeld = Input.held;
        }

        // ---- lifecycle ----

        static bool Allowed(Component c) => Application.isPlaying || c.GetType().IsDefined(typeof(ExecuteInEditMode), true);

        static bool Runs(Component c) =>
            !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy && Allowed(c);

        internal static void Created(GameObject go)
        {
            if (go.asset) return;
            sceneObjects.Add(go);
        }

        internal static void Register(Component c, bool awake)
        {
            if (c.gameObject.asset) return;
            Live.Add(c);
            c.registered = true;
            if (building) toAwake.Add(c);
            else if (awake) TryAwake(c);
        }

        static void TryAwake(Component c)
        {
            if (!c.registered || c.awoken || c.destroyed || !c.gameObject.activeInHierarchy || !Allowed(c)) return;
            c.awoken = true;
            // Awake is the only activation message; the engine follows it with OnEnable and sends
            // OnDisable on deactivation or destroy, and neither is sent here.
            Call(c, "Awake");
        }

        internal static void Activated(GameObject go)
        {
            if (building || go.asset || !go.activeInHierarchy) return;
            foreach (var c in go.GetComponentsInChildren<Component>()) TryAwake(c);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : args));
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Exceptions.Add(inner);
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace?.Split('\n').FirstOrDefault());
            }
        }

        // ---- Invoke and coroutines ----

        internal static void AddTimer(MonoBehaviour target, string method, float delay, float rate) =>
            timers.Add(new Timer { target = target, method = method, due = Time + delay, rate = rate });

        internal static void CancelTimers(MonoBehaviour target, string method)
        {
            foreach (var t in timers.Where(t => t.target == target && t.method == method)) t.cancelled = true;
        }

        static void RunTimers()
        {
            while (true)
            {
                timers.RemoveAll(t => t.cancelled || t.target.destroyed);
                var next = timers.Where(t => t.due <= Time + 1e-4f).OrderBy(t => t.due).FirstOrDefault();
                if (next == null) return;
                if (next.rate < 0) next.cancelled = true;
                else next.due += Math.Max(next.rate, FrameStep);
                Call(next.target, next.method);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            // Only destroying the owner ends a coroutine here; the engine also stops every
            // coroutine of a MonoBehaviour whose GameObject is deactivated.
            if (r.owner.destroyed) { r.done = true; return; }
            bool more = false;
            Guard(() => more = r.routine.MoveNext());
            // A yielded IEnumerator or Coroutine is neither run nor waited for here, and a
            // WaitUntil condition is never checked; the engine waits for the nested routine to
            // finish or the condition to hold.
            if (!more) { r.done = true; return; }
            // Anything but WaitForSeconds resumes on the next frame, one frame step later.
            r.resumeAt = Time + (r.routine.Current is WaitForSeconds w ? w.seconds : FrameStep);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (immediate) DestroyNow(obj);
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // A Transform falls through to destroying its whole GameObject below; the engine
            // refuses to destroy a Transform and logs an error instead.
            if (obj is Component c && !(c is Transform))
            {
                if (c.awoken && Allowed(c)) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var root = obj as GameObject ?? ((Component)obj).gameObject;
            var tree = root.Tree(true).ToList();
            foreach (var comp in tree.SelectMany(go => go.components).ToArray())
                if (comp.awoken && !comp.destroyed && Allowed(comp)) Call(comp, "OnDestroy");
            foreach (var go in tree)
            {
                go.destroyed = true;
                foreach (var comp in go.components) comp.destroyed = true;
            }
            root.transform.Detach();
        }

        // ---- scenes ----

        internal static void LoadScene(int index) => pendingScene = index;

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (var go in sceneObjects.Where(go => go.transform.parent == null && !go.keep && !go.destroyed).ToArray())
                DestroyNow(go);
            Live.RemoveAll(c => c.destroyed);
            sceneObjects.RemoveAll(go => go.destroyed);
            ActiveScene = index;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            var woken = toAwake.ToArray();
            toAwake.Clear();
            foreach (var c in woken) TryAwake(c);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? placement)
        {
            var srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) CopyFields(src, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldStays);
            if (placement != null)
            {
                root.transform.position = placement.Value.Item1;
                root.transform.rotation = placement.Value.Item2;
            }
            var created = root.Tree(true).ToList();
            var components = created.SelectMany(go => go.components).Where(c => !(c is Transform)).ToArray();
            foreach (var go in created) Created(go);
            foreach (var c in components) Register(c, false);
            if (!building)
                foreach (var c in components) TryAwake(c);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform) { active = src.active, asset = false };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.AttachRaw(go.transform);
            return go;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                   || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Namespace != "System");
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null array, List or serializable class field stays null in the copy; the
                // engine's serializer cannot hold null for these fields, so its copy gets an empty
                // array or list or a default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsValueType || type == typeof(string)) return value;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
