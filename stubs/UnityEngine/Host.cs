// Stand-in for the Unity engine (not the real engine): the host-facing side. It keeps the scene's
// objects, calls the script messages by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), runs coroutines and Invoke on a simulated clock, clones
// object trees for Instantiate, loads scenes from builders registered in code, and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal bool done;
    }

    public static class Host
    {
        /// <summary>Seconds of scaled time in one frame.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static List<Component> pendingAwake;
        static string pendingScene;
        static bool inFrame;
        static bool quitSent;

        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; }
        public static int FrameCount { get; private set; }

        // ---- host-facing calls ----

        /// <summary>Registers the code that builds a scene, as a scene file would.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Loads a registered scene: every object not kept by DontDestroyOnLoad goes.</summary>
        public static void LoadScene(string name)
        {
            if (inFrame) {
                pendingScene = name;
                return;
            }
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.root().keptOnLoad).ToList()) {
                DestroyNow(go);
            }
            ActiveScene = name;
            Action builder;
            if (builders.TryGetValue(name, out builder)) {
                Build(builder);
            }
            else {
                // An unregistered name leaves an empty scene, as the old objects are already gone
                // and ActiveScene is set; Unity logs an error for a scene not in the build and
                // keeps the current one.
                Debug.Log("Scene '" + name + "' is not registered");
            }
        }

        /// <summary>Runs code that creates objects as a scene load does: Awake and OnEnable come after it.</summary>
        public static void Build(Action builder)
        {
            var outer = pendingAwake;
            pendingAwake = new List<Component>();
            try {
                builder();
            }
            finally {
                var list = pendingAwake;
                pendingAwake = outer;
                foreach (var c in list) {
                    if (c is MonoBehaviour mb && !mb.destroyed && !mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy) Wake(mb);
                }
            }
        }

        /// <summary>Keeps an object (and its children) out of the scene as a source for Instantiate.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj is Component c ? c.gameObject : obj as GameObject;
            foreach (var g in Tree(go)) {
                g.isPrefab = true;
                objects.Remove(g);
            }
            return obj;
        }

        /// <summary>Runs whole frames until the given number is done or the application quits.</summary>
        public static void RunFrames(int count)
        {
            for (var i = 0; i < count && !QuitRequested; i++) Frame();
            if (QuitRequested && !quitSent) {
                quitSent = true;
                foreach (var mb in Behaviours()) {
                    if (Live(mb)) Call(mb, "OnApplicationQuit", null);
                }
            }
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        /// <summary>Clears everything: objects, time, listeners, saved state in memory.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingAwake = null;
            pendingScene = null;
            inFrame = false;
            QuitRequested = false;
            quitSent = false;
            ActiveScene = null;
            FrameCount = 0;
            Time.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reload();
            EventSystems.EventSystem.current = null;
            MoreMountains.Tools.MMEventManager.Clear();
        }

        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        // ---- frame ----

        static void Frame()
        {
            inFrame = true;
            FrameCount++;
            // Each frame advances a fixed FrameTime, so runs repeat exactly; in Unity deltaTime is
            // the measured length of the last frame.
            Time.Advance(FrameTime);

            foreach (var mb in Behaviours()) {
                if (!mb.started && Live(mb)) RunStart(mb);
            }
            // FixedUpdate runs once per frame and not at all at time scale 0; Unity runs it once
            // per fixed step that fits into the elapsed time, which may be zero or several times a
            // frame.
            if (Time.timeScale > 0f) {
                foreach (var mb in Behaviours()) {
                    if (Live(mb) && mb.started) Call(mb, "FixedUpdate", null);
                }
                Physics2D.Step(Time.deltaTime);
            }
            foreach (var mb in Behaviours()) {
                if (Live(mb) && mb.started) Call(mb, "Update", null);
            }
            RunCoroutines();
            RunInvokes();
            foreach (var mb in Behaviours()) {
                if (Live(mb) && mb.started) Call(mb, "LateUpdate", null);
            }
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList()) {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            inFrame = false;
            if (pendingScene != null) {
                var s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && !mb.gameObject.isPrefab && mb.gameObject.activeInHierarchy;
        }

        static void RunStart(MonoBehaviour mb)
        {
            var result = Invoke(mb, "Start", null);
            mb.started = true;
            if (result is IEnumerator e) StartCoroutine(mb, e);
        }

        // ---- objects ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static GameObject root(this GameObject go) { return go.transform.root.gameObject; }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList()) {
                foreach (var g in Tree(child.gameObject)) yield return g;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isPrefab) return;
            if (pendingAwake != null) {
                pendingAwake.Add(c);
                return;
            }
            if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (pendingAwake != null) return;
            foreach (var g in Tree(go).Where(g => g.activeInHierarchy).ToList()) {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) {
                    if (!mb.destroyed) Wake(mb);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Tree(go).ToList()) {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) {
                    if (!mb.destroyed && mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                    StopCoroutines(mb);
                }
                foreach (var col in g.components.OfType<Collider2D>()) Physics2D.Forget(col);
            }
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (go.isPrefab || pendingAwake != null) return;
            var isActive = go.activeInHierarchy;
            if (wasActive && !isActive) Deactivate(go);
            else if (!wasActive && isActive) Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (mb.gameObject.isPrefab || !mb.gameObject.activeInHierarchy || pendingAwake != null) return;
            if (value) Wake(mb);
            else if (mb.awoken) Call(mb, "OnDisable", null);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                var all = Tree(go).ToList();
                foreach (var g in all) {
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) {
                        if (g.activeInHierarchy && mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable", null);
                    }
                }
                foreach (var g in all) {
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) {
                        if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
                    }
                }
                if (go.transform.parentRaw != null) go.transform.parentRaw.children.Remove(go.transform);
                foreach (var g in all) {
                    g.destroyed = true;
                    foreach (var c in g.components) {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                        if (c is Collider2D col) Physics2D.Forget(col);
                    }
                    objects.Remove(g);
                }
            }
            else if (obj is Component c) {
                if (c is MonoBehaviour mb && mb.awoken) {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                    StopCoroutines(mb);
                }
                if (c is Collider2D col) Physics2D.Forget(col);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else {
                obj.destroyed = true;
            }
        }

        // ---- Instantiate ----

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            // A ScriptableObject or other asset is copied field by field with no deep copy, so its
            // lists and nested objects are shared; Unity's Instantiate copies its serialized data.
            if (original is ScriptableObject || !(original is GameObject || original is Component)) {
                var so = (Object)memberwiseClone.Invoke(original, null);
                so.destroyed = false;
                so.name = original.name + "(Clone)";
                return so;
            }
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            var rootClone = CloneTree(srcGo, map, created);
            foreach (var g in created) {
                foreach (var c in g.components) Remap(c, map);
            }
            rootClone.name = srcGo.name + "(Clone)";
            rootClone.transform.parentRaw = null;
            if (parent != null) {
                rootClone.transform.parentRaw = parent;
                parent.children.Add(rootClone.transform);
            }
            if (position.HasValue) rootClone.transform.position = position.Value;
            if (rotation.HasValue) rootClone.transform.rotation = rotation.Value;
            foreach (var g in created) objects.Add(g);
            if (pendingAwake != null) {
                foreach (var g in created) pendingAwake.AddRange(g.components);
            }
            else if (rootClone.activeInHierarchy) {
                foreach (var g in created.Where(g => g.activeInHierarchy).ToList()) {
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) {
                        if (!mb.destroyed) Wake(mb);
                    }
                }
            }
            return original is Component ? (Object)map[original] : rootClone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
        {
            var go = (GameObject)memberwiseClone.Invoke(src, null);
            typeof(GameObject).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, new List<Component>());
            go.isPrefab = false;
            go.keptOnLoad = false;
            go.destroyed = false;
            map[src] = go;
            created.Add(go);
            foreach (var c in src.components.Where(c => !c.destroyed)) {
                // Every instance field is copied, private and unserialized ones too; Unity's
                // Instantiate copies only serialized fields and leaves the others at their
                // initializer values.
                var copy = (Component)memberwiseClone.Invoke(c, null);
                copy.destroyed = false;
                if (copy is MonoBehaviour mb) {
                    mb.awoken = false;
                    mb.started = false;
                }
                if (copy is Transform t) {
                    typeof(Transform).GetField("children", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, new List<Transform>());
                }
                map[c] = copy;
                go.Attach(copy);
            }
            foreach (var child in src.transform.children.Where(t => !t.destroyed)) {
                var cc = CloneTree(child.gameObject, map, created);
                cc.transform.parentRaw = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void Remap(object target, Dictionary<object, object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType) {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.FieldType.IsValueType || f.IsInitOnly) continue;
                    if (type == typeof(Transform) && (f.Name == "children" || f.Name == "parentRaw")) continue;
                    var value = f.GetValue(target);
                    if (value == null) continue;
                    f.SetValue(target, Copy(value, map, 0));
                }
            }
        }

        /// <summary>References into the cloned tree point to the clones; serializable data is copied.</summary>
        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object || value is string || value is Delegate || depth > 8) return value;
            var type = value.GetType();
            if (type.IsArray) {
                var arr = (Array)value;
                var copy = (Array)arr.Clone();
                if (!type.GetElementType().IsPrimitive) {
                    for (var i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System"))) {
                var copy = memberwiseClone.Invoke(value, null);
                map[value] = copy;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.FieldType.IsValueType) continue;
                        f.SetValue(copy, Copy(f.GetValue(copy), map, depth + 1));
                    }
                }
                return copy;
            }
            // Any other reference, a Dictionary for one, ends up shared by original and clone;
            // Unity does not serialize such fields, so its clone gets a fresh value from the
            // initializer.
            return value;
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (methodCache.TryGetValue((type, name), out found)) return found;
            found = new MethodInfo[0];
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
                if (ms.Length > 0) {
                    found = ms;
                    break;
                }
            }
            methodCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on a behaviour; true when it has a receiver for the argument.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            // Only Start hands a returned IEnumerator to the coroutine runner; a collision or
            // trigger message written as a coroutine never runs its body here, while Unity starts
            // it as a coroutine.
            return Invoke(mb, name, arg) != NoReceiver;
        }

        static readonly object NoReceiver = new object();

        static object Invoke(MonoBehaviour mb, string name, object arg)
        {
            var methods = Methods(mb.GetType(), name);
            MethodInfo target = null;
            foreach (var m in methods) {
                var ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) {
                    target = m;
                    break;
                }
            }
            if (target == null) target = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (target == null) return NoReceiver;
            try {
                return target.Invoke(mb, target.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e) {
                // A script exception leaves the frame and RunFrames at once; Unity logs an
                // exception thrown by a message and goes on with the rest of the frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)mb)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList()) {
                if (co.done || co.owner.destroyed) continue;
                if (!co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor is Coroutine other) return other.done;
            if (co.waitFor is WaitForSeconds) return Time.time >= co.resumeTime - 1e-5f;
            return true;
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0) {
                var e = co.stack.Peek();
                bool more;
                if (co.owner.destroyed) {
                    co.done = true;
                    return;
                }
                more = e.MoveNext();
                if (!more) {
                    co.stack.Pop();
                    continue;
                }
                var y = e.Current;
                if (y is WaitForSeconds w) {
                    co.waitFor = w;
                    co.resumeTime = Time.time + w.seconds;
                    return;
                }
                if (y is Coroutine c) {
                    if (c.done) continue;
                    co.waitFor = c;
                    return;
                }
                if (y is IEnumerator nested) {
                    co.stack.Push(nested);
                    continue;
                }
                // Null and any other yielded value resume at the next frame's coroutine pass,
                // after Update; Unity resumes WaitForFixedUpdate after FixedUpdate and
                // WaitForEndOfFrame at the frame's end.
                return;
            }
            co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            invokes.Add((mb, name, Time.time + delay));
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList()) {
                invokes.Remove(inv);
                if (!inv.mb.destroyed && inv.mb.gameObject.activeInHierarchy) Invoke(inv.mb, inv.name, null);
            }
        }
    }
}
