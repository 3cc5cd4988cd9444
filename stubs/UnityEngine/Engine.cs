// Stand-in for Unity's player loop: the host's entry class (Engine), scenes, Instantiate, Destroy, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GuiDrawing
    {
        public Rect Rect;
        public Texture Texture;
        public string Text;
        public override string ToString() => $"{(Texture != null ? Texture.name : Text)} {Rect}";
    }

    public static class Engine
    {
        public const float Step = 0.02f;
        public static Action<string> Output;
        public static Func<string, bool> SceneBuilder;
        public static Func<string, GameObject> PrefabBuilder;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Objects => Live.ToList();
        public static readonly List<GuiDrawing> GuiDrawn = new List<GuiDrawing>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> pending = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static Touch[] nextTouches = new Touch[0];
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static int defer;
        static string levelToLoad;
        internal static bool assetMode;
        internal static IEnumerable<GameObject> Live => objects.Where(g => !g.destroyed);

        public static void Print(string line) { if (Output != null) Output(line); else Console.WriteLine(line); }

        public static void Reset(int seed)
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var a in assets.Values) a.destroyed = true;
            objects.Clear(); behaviours.Clear(); pending.Clear(); coroutines.Clear(); doomed.Clear(); assets.Clear();
            nextTouches = new Touch[0]; nextKeys.Clear();
            defer = 0; levelToLoad = null; assetMode = false; QuitRequested = false;
            GuiDrawn.Clear();
            Time.Reset(); Input.Reset(); Screen.Reset(); Physics.Reset();
            Application.loadedLevelName = "";
            iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
            Random.rng = new System.Random(seed);
        }

        public static void LoadScene(string name)
        {
            var before = Live.Where(g => !g.transform.root.gameObject.keep).ToList();
            bool found;
            defer++;
            try { found = SceneBuilder != null && SceneBuilder(name); }
            finally { defer--; }
            if (!found)
            {
                Debug.LogError($"Level '{name}' (-1) couldn't be loaded because it has not been added to the build settings.");
                Print("To add a level to the build settings use the menu File->Build Settings...");
                return;
            }
            Print($"Loaded scene {name}");
            foreach (var g in before) if (g.transform.parent == null) DestroyNow(g);
            doomed.RemoveAll(d => d.Key.destroyed);
            Application.loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            if (defer == 0) WakePending();
        }

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame(nextTouches, nextKeys);
            nextTouches = new Touch[0]; nextKeys.Clear();
            StartPass();
            Phase("FixedUpdate");
            StartPass();
            Phase("Update");
            RunCoroutines();
            foreach (var a in Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList())
                if (a.enabled && !a.destroyed) a.Tick(Time.deltaTime);
            Phase("LateUpdate");
            GuiDrawn.Clear();
            Phase("OnGUI");
            foreach (var d in doomed.Where(d => d.Value <= Time.time + 1e-4f).ToList()) { doomed.Remove(d); DestroyNow(d.Key); }
            if (levelToLoad != null) { var n = levelToLoad; levelToLoad = null; LoadScene(n); }
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / Step);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static void SetTouches(params Touch[] t) => nextTouches = t ?? new Touch[0];
        public static void PressKey(KeyCode k) => nextKeys.Add(k);
        public static void SetAcceleration(Vector3 a) => Input.accel = a;

        internal static void RequestLevel(string name) => levelToLoad = name;

        // --- objects and their life cycle ---
        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            if (c.go.isAsset) return;
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (defer > 0) { if (!pending.Contains(c)) pending.Add(c); }
            else Activate(c);
        }

        static void WakePending()
        {
            while (pending.Count > 0)
            {
                var list = pending.ToList(); pending.Clear();
                foreach (var c in list) Activate(c);
            }
        }

        static void Activate(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c is MonoBehaviour m)
            {
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                if (m.enabled && !m.destroyed && m.go.activeInHierarchy) Call(m, "OnEnable");
            }
            else c.Wake();
        }

        internal static void ChangeActive(GameObject g, Action change)
        {
            if (g.isAsset || g.destroyed) { change(); return; }
            var sub = g.transform.Subtree().Select(t => t.gameObject).ToList();
            var before = sub.Select(x => x.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < sub.Count; i++)
            {
                var x = sub[i];
                if (x.activeInHierarchy == before[i]) continue;
                foreach (var c in x.components.ToList())
                {
                    if (x.activeInHierarchy) { if (defer > 0) { if (!pending.Contains(c)) pending.Add(c); } else Activate(c); }
                    else if (c is MonoBehaviour m && m.awoken)
                    {
                        if (m.enabled) Call(m, "OnDisable");
                        StopCoroutines(m);
                    }
                }
            }
        }

        internal static void Destroy(Object o, float t)
        {
            if (o is null || o.destroyed) return;
            doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    var sub = g.transform.Subtree().Select(t => t.gameObject).ToList();
                    foreach (var x in sub)
                    {
                        bool act = x.activeInHierarchy;
                        foreach (var c in x.components.ToList()) Teardown(c, act);
                    }
                    g.transform.parentT?.children.Remove(g.transform);
                    g.transform.parentT = null;
                    foreach (var x in sub) { x.destroyed = true; foreach (var c in x.components) c.destroyed = true; }
                    objects.RemoveAll(x => x.destroyed);
                    break;
                case Transform _:
                    Debug.LogError("Can't destroy Transform component. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    Teardown(c, c.go.activeInHierarchy);
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void Teardown(Component c, bool active)
        {
            if (!(c is MonoBehaviour m)) return;
            if (m.awoken)
            {
                if (active && m.enabled) Call(m, "OnDisable");
                Call(m, "OnDestroy");
            }
            behaviours.Remove(m);
            StopCoroutines(m);
        }

        // --- messages ---
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue(type, out var table)) methods[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out var mi)) return mi;
            for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return table[name] = mi;
        }

        internal static bool Call(MonoBehaviour m, string message, object arg = null, bool hasArg = false)
        {
            var mi = Method(m.GetType(), message);
            if (mi == null) return false;
            Invoke(m, mi, arg, hasArg);
            return true;
        }

        static void Invoke(MonoBehaviour m, MethodInfo mi, object arg, bool hasArg)
        {
            var ps = mi.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                if (mi.Invoke(m, args) is IEnumerator e) StartCoroutine(m, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (ArgumentException ex) { Debug.LogError($"Failed to call function {mi.Name} of class {m.GetType().Name}: {ex.Message}"); }
        }

        internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed) any |= Call(m, name, value, value != null);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        static void StartPass()
        {
            foreach (var m in behaviours.ToList())
                if (!m.destroyed && m.awoken && !m.started && m.enabled && m.go.activeInHierarchy)
                {
                    m.started = true;
                    Call(m, "Start");
                }
        }

        static void Phase(string message)
        {
            foreach (var m in behaviours.ToList())
            {
                if (m.destroyed || !m.started || !m.enabled || !m.go.activeInHierarchy) continue;
                var mi = Method(m.GetType(), message);
                if (mi != null) Invoke(m, mi, null, false);
            }
        }

        // --- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{m.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; return; }
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                switch (e.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
                    case Coroutine other: c.waitingFor = other; c.resumeAt = 0; return;
                    default: c.resumeAt = 0; return;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (c.lastFrame == Time.frameCount) continue;
                if (c.waitingFor != null) { if (!c.waitingFor.done) continue; c.waitingFor = null; }
                else if (Time.time + 1e-4f < c.resumeAt) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines) if (c.owner == (object)m) c.done = true;
        }

        // --- Instantiate ---
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { var a = original.CopyAsset(); a.destroyed = false; a.name = original.name + "(Clone)"; return a; }
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            defer++;
            try
            {
                if (src.isAsset && src.assetPath != null && PrefabBuilder != null)
                {
                    bool was = assetMode; assetMode = false;
                    try { copy = PrefabBuilder(src.assetPath); } finally { assetMode = was; }
                }
                if (copy == null)
                {
                    copy = CopyTree(src, map, null);
                    foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyComponent(c, (Component)kv.Value, map);
                    foreach (var v in map.Values) (v as Component)?.Copied();
                }
                copy.name = src.name + "(Clone)";
                copy.transform.localPosition = position ?? src.transform.position;
                copy.transform.localRotation = rotation ?? src.transform.rotation;
            }
            finally { defer--; }
            if (defer == 0) WakePending();
            if (original is GameObject) return copy;
            var oc = (Component)original;
            if (map.TryGetValue(oc, out var mapped)) return mapped;
            var path = new List<string>();
            for (var t = oc.transform; t != src.transform; t = t.parent) path.Insert(0, t.name);
            var target = path.Count == 0 ? copy.transform : copy.transform.Find(string.Join("/", path));
            int index = Array.IndexOf(oc.gameObject.GetComponents(oc.GetType()), oc);
            var found = target?.gameObject.GetComponents(oc.GetType());
            return found != null && index < found.Length ? found[index] : null;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var d = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            d.selfActive = src.selfActive;
            map[src] = d; map[src.transform] = d.transform;
            var t = d.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (var c in src.components.ToList())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d; d.components.Add(n); map[c] = n;
                Added(n);
            }
            foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, map, t);
            return d;
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(Fields))
                {
                    if (engine) f.SetValue(dst, Remap(f.GetValue(src), map));
                    else if (Serialized(f)) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i);
                return r;
            }
            return v;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType, 0);

        static bool SerializableType(Type t, int depth)
        {
            if (depth > 7) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engineAssembly && t.IsValueType) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], depth + 1);
            return !t.IsGenericType && !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                    return r;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CloneValue(x, map, depth + 1));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Assembly == engineAssembly || depth > 7) return v;
            var copy = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                    f.SetValue(copy, Serialized(f) ? CloneValue(f.GetValue(v), map, depth + 1) : f.GetValue(v));
            return copy;
        }

        // --- Resources ---
        internal static Object Load(string path, Type type)
        {
            string key = path + "|" + type?.FullName;
            if (assets.TryGetValue(key, out var cached)) return cached;
            Object r = null;
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) r = LoadPrefab(path);
            if (r == null && (type == null || type == typeof(Object) || type == typeof(TextAsset))) r = LoadText(path);
            if (r == null && type != null) r = Placeholder(path, type);
            if (r != null && type != null && !type.IsInstanceOfType(r)) r = null;
            if (r != null) assets[key] = r;
            return r;
        }

        static GameObject LoadPrefab(string path)
        {
            if (PrefabBuilder == null) return null;
            bool was = assetMode; GameObject g;
            assetMode = true; defer++;
            try { g = PrefabBuilder(path); }
            finally { assetMode = was; defer--; }
            pending.RemoveAll(c => c.go.isAsset);
            if (g != null) g.assetPath = path;
            return g;
        }

        static TextAsset LoadText(string path)
        {
            var full = Path.Combine(ResourcesPath, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Concat(Directory.GetFiles(dir, Path.GetFileName(full)))
                .FirstOrDefault(f => !f.EndsWith(".meta"));
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
        }

        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Material)) return new Material(new Shader { name = path }) { name = path, mainTexture = new Texture2D(1024, 1024) { name = path } };
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1024, 1024) { name = path };
            if (type == typeof(AudioClip)) return new AudioClip { name = path, length = 1f };
            if (type == typeof(Shader)) return new Shader { name = path };
            if (type == typeof(Font)) return new Font { name = path };
            return null;
        }
    }
}
