// Stand-in for the Unity engine (UnityEngine): the player loop, life cycle, coroutines, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator e;
        internal object wait;
        internal float wake;
        internal int frame;
        internal bool done;
        internal Coroutine waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> comps = new List<Component>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<KeyValuePair<float, Object>> timed = new List<KeyValuePair<float, Object>>();
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int scene = -1, pending = -1;
        internal static bool building, inStep;

        // The frame that code running now belongs to: between steps, the one just run.
        internal static int Frame => Time.frameCount - (inStep ? 0 : 1);

        internal static void Clear()
        {
            foreach (var g in objects)
            {
                g.dead = true;
                g.comps.ForEach(c => c.dead = true);
            }
            objects.Clear();
            comps.Clear();
            routines.Clear();
            timed.Clear();
            scenes.Clear();
            scene = pending = -1;
            building = inStep = false;
        }

        // ---- reflection ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> stops = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject), typeof(object) };
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Method(Type t, string name, bool arg)
        {
            if (methods.TryGetValue((t, name, arg), out var m))
                return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(All).Where(i => i.Name == name && i.GetParameters().Length <= (arg ? 1 : 0))
                    .OrderByDescending(i => i.GetParameters().Length).FirstOrDefault();
            return methods[(t, name, arg)] = m;
        }

        internal static object Invoke(object o, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(o, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception x)
            {
                Debug.LogException(x is TargetInvocationException t ? t.InnerException : x);
                return null;
            }
        }

        internal static object Call(object o, string name)
        {
            var m = Method(o.GetType(), name, false);
            return m == null ? null : Invoke(o, m, null);
        }

        internal static bool Send(GameObject g, string name, object arg)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                var m = Method(c.GetType(), name, arg != null);
                if (m != null && !c.dead)
                {
                    any = true;
                    Invoke(c, m, arg);
                }
            }
            return any;
        }

        // Instance fields declared below the engine's base classes.
        internal static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var f))
                return f;
            var l = new List<FieldInfo>();
            for (var x = t; x != null && !stops.Contains(x); x = x.BaseType)
                l.AddRange(x.GetFields(All).Where(i => !i.IsDefined(typeof(NonSerializedAttribute))));
            return fieldCache[t] = l.ToArray();
        }

        // A [Serializable] class of the game (not the runtime's), which Unity's serializer treats as a value.
        static bool Plain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Object).IsAssignableFrom(t);

        // Unity's serializer never leaves strings, arrays, lists, events and [Serializable] classes null.
        internal static void InitSerialized(object o, int depth)
        {
            if (depth > 6)
                return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (f.IsInitOnly || f.GetValue(o) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(Object).IsAssignableFrom(t))
                    continue;
                object v = null;
                if (t == typeof(string))
                    v = "";
                else if (t.IsArray)
                    v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    v = Activator.CreateInstance(t);
                else if (t.IsClass && !t.IsAbstract && Plain(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    v = Activator.CreateInstance(t);
                    InitSerialized(v, depth + 1);
                }
                if (v != null)
                    f.SetValue(o, v);
            }
        }

        // ---- components and life cycle ----
        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            if (!(c is Transform))
                comps.Add(c);
        }

        internal static Component Add(GameObject g, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (!t.IsInstanceOfType(g.tr))
                    Swap(g, (Transform)Activator.CreateInstance(t, true));
                return g.tr;
            }
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (rt != null && g.GetComponent(rt) == null)
                        Add(g, rt);
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(g, c);
            InitSerialized(c, 0);
            // The editor sends Reset when a component is added; a public Reset is a button handler, not that message.
            var reset = Method(t, "Reset", false);
            // Unity never sends Reset in a built player. This stub calls a non-public Reset on
            // every AddComponent at run time, and never calls a public one.
            if (reset != null && !reset.IsPublic)
                Invoke(c, reset, null);
            if (g.live && !building)
                Wake(c);
            return c;
        }

        static void Swap(GameObject g, Transform n)
        {
            var o = g.tr;
            n.lp = o.lp;
            n.lr = o.lr;
            n.ls = o.ls;
            n.par = o.par;
            n.kids = o.kids;
            foreach (var k in n.kids)
                k.par = n;
            if (o.par != null)
                o.par.kids[o.par.kids.IndexOf(o)] = n;
            n.go = g;
            g.comps[g.comps.IndexOf(o)] = n;
            g.tr = n;
            o.dead = true;
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.en;

        internal static void SetOn(Component c, bool on)
        {
            if (c.on == on)
                return;
            c.on = on;
            Call(c, on ? "OnEnable" : "OnDisable");
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.dead && c.go.live && Enabled(c))
                SetOn(c, true);
        }

        // Brings the life cycle of g and its children in line with activeInHierarchy.
        internal static void Refresh(GameObject g)
        {
            bool now = !g.dead && g.activeInHierarchy;
            if (now && building && !g.live)
                now = false;
            if (now == g.live)
                return;
            if (now)
            {
                g.live = true;
                foreach (var c in g.comps.ToArray())
                {
                    if (!g.live)
                        break;
                    Wake(c);
                }
            }
            else
                Sleep(g);
            foreach (var k in g.tr.kids.ToArray())
                Refresh(k.go);
        }

        // Switches g's own components off and stops its coroutines.
        static void Sleep(GameObject g)
        {
            g.live = false;
            foreach (var c in g.comps.ToArray())
                SetOn(c, false);
            StopRoutines(r => r.owner.go == g);
        }

        static void EndBuild()
        {
            building = false;
            foreach (var g in objects.ToArray())
                if (!g.dead && g.activeInHierarchy)
                    g.live = true;
            foreach (var c in comps.ToArray())
                if (!c.dead && c.go.live)
                    Wake(c);
        }

        static bool Ready(Component c) => !c.dead && c.on && c.go.live;

        static void Each(string name)
        {
            foreach (var c in comps.ToArray())
                if (c.started && Ready(c))
                    Call(c, name);
        }

        // ---- destroy ----
        internal static void DestroyLater(Object o, float t) => timed.Add(new KeyValuePair<float, Object>(Time.time + Math.Max(t, 0), o));

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
                return;
            if (o is GameObject g)
            {
                var all = g.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToArray();
                foreach (var x in all)
                    if (x.live)
                        Sleep(x);
                foreach (var x in all)
                    foreach (var c in x.comps.ToArray())
                        if (c.awoken && !c.dead)
                            Call(c, "OnDestroy");
                g.tr.par?.kids.Remove(g.tr);
                foreach (var x in all)
                {
                    x.dead = true;
                    x.comps.ForEach(c => c.dead = true);
                }
            }
            else if (o is Component c && !(o is Transform))
            {
                SetOn(c, false);
                if (c is MonoBehaviour)
                    StopRoutines(r => r.owner == c);
                if (c.awoken)
                    Call(c, "OnDestroy");
                c.go.comps.Remove(c);
                c.dead = true;
            }
            else if (!(o is Transform))
                o.dead = true;
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.dead);
            comps.RemoveAll(c => c.dead);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Coroutine { owner = owner, e = e };
            routines.Add(r);
            Resume(r);
            return r;
        }

        internal static void StopRoutines(Predicate<Coroutine> p)
        {
            foreach (var r in routines.Where(r => p(r)).ToArray())
            {
                r.done = true;
                routines.Remove(r);
            }
        }

        static void Resume(Coroutine r)
        {
            while (!r.done)
            {
                bool more;
                try
                {
                    more = r.e.MoveNext();
                }
                catch (Exception x)
                {
                    Debug.LogException(x);
                    more = false;
                }
                if (r.done)
                    return;
                if (!more)
                {
                    r.done = true;
                    routines.Remove(r);
                    var w = r.waiter;
                    if (w != null && w.wait == r)
                        Resume(w);
                    return;
                }
                var y = r.e.Current;
                r.wait = y;
                r.frame = Frame;
                if (y is WaitForSeconds s)
                    r.wake = Time.time + s.seconds;
                else if (y is IEnumerator sub)
                    y = r.wait = StartRoutine(r.owner, sub);
                if (!(y is Coroutine c))
                    return;
                if (!c.done)
                {
                    c.waiter = r;
                    return;
                }
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done || (r.wait is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (endOfFrame || (r.frame < Time.frameCount && (r.wait is WaitForSeconds ? Time.time >= r.wake : !(r.wait is Coroutine c) || c.done)))
                    Resume(r);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object o, Transform parent, Vector3? pos, Quaternion? rot)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(o is GameObject) && !(o is Component))
            {
                var n = (Object)Activator.CreateInstance(o.GetType(), true);
                CopyFields(o, n, map);
                n.name = o.name + "(Clone)";
                return n;
            }
            var src = o as GameObject ?? ((Component)o).go;
            var root = CloneGO(src, map);
            foreach (var p in map.ToArray())
            {
                if (p.Key is Transform a)
                {
                    var b = (Transform)p.Value;
                    b.lp = a.lp;
                    b.lr = a.lr;
                    b.ls = a.ls;
                }
                if (p.Key is Behaviour be)
                    ((Behaviour)p.Value).en = be.en;
                if (p.Key is Component)
                    CopyFields(p.Key, p.Value, map);
            }
            root.name = src.name + "(Clone)";
            if (parent != null)
                root.tr.Reparent(parent, false);
            if (pos.HasValue)
            {
                root.tr.position = pos.Value;
                root.tr.rotation = rot.Value;
            }
            Refresh(root);
            return (Object)map[o];
        }

        static GameObject CloneGO(GameObject s, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, true) { self = s.self, tag = s.tag, layer = s.layer };
            if (s.tr.GetType() != typeof(Transform))
                Swap(g, (Transform)Activator.CreateInstance(s.tr.GetType(), true));
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (var c in s.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(g, n);
                    map[c] = n;
                }
            foreach (var k in s.tr.kids)
            {
                var kg = CloneGO(k.go, map);
                kg.tr.par = g.tr;
                g.tr.kids.Add(kg.tr);
            }
            return g;
        }

        static void CopyFields(object a, object b, Dictionary<object, object> map)
        {
            foreach (var f in Fields(a.GetType()))
                f.SetValue(b, Remap(f.GetValue(a), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
                return v;
            if (map.TryGetValue(v, out var m))
                return m;
            if (v is Object)
                return v;
            if (v is Delegate d)
                return d.Target is Object t && map.TryGetValue(t, out var nt) && !d.Method.IsStatic ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
            var type = v.GetType();
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                if (a.Rank == 1 && !type.GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++)
                        na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (var x in (IList)v)
                    nl.Add(Remap(x, map));
                return nl;
            }
            if (!type.IsValueType && (v is UnityEventBase || Plain(type)))
            {
                var n = Activator.CreateInstance(type, true);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        /// <summary>
        /// Transforms never enter comps, and GameObjects are not components, so a search for either
        /// type finds nothing in this stub. Unity's FindObjectsOfType also returns active game
        /// objects and transforms.
        /// </summary>
        internal static IEnumerable<Object> FindAll(Type t) => comps.Where(c => !c.dead && t.IsInstanceOfType(c) && c.go.activeInHierarchy);

        // ---- scenes and the frame ----
        static void LoadNow()
        {
            int i = pending;
            foreach (var g in objects.ToArray())
                if (!g.dead && g.tr.par == null && !g.ddol && !g.asset)
                    DestroyNow(g);
            pending = -1;
            Compact();
            scene = i;
            building = true;
            try
            {
                scenes[i].Value();
            }
            catch (Exception x)
            {
                Debug.LogException(x);
            }
            EndBuild();
            DestroyDue();
            SceneManager.RaiseLoaded();
        }

        static void DestroyDue()
        {
            var due = timed.Where(p => p.Key <= Time.time + 1e-4f).ToArray();
            timed.RemoveAll(p => p.Key <= Time.time + 1e-4f);
            foreach (var p in due)
                DestroyNow(p.Value);
            Compact();
        }

        internal static void Step()
        {
            inStep = true;
            Input.BeginFrame();
            Compact();
            if (pending >= 0)
                LoadNow();
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var c in comps.ToArray())
                    if (!c.started && Ready(c))
                    {
                        c.started = any = true;
                        if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb)
                            StartRoutine(mb, e);
                    }
                if (!any)
                    break;
            }
            // FixedUpdate and the physics step run exactly once per frame here. Unity runs them
            // zero or more times per frame to keep pace with its fixed timestep.
            Each("FixedUpdate");
            Physics.Simulate();
            Each("Update");
            Host.RaiseUpdating();
            RunRoutines(false);
            Each("LateUpdate");
            Renderer.UpdateVisibility();
            // OnGUI is called once per frame here. Unity calls it several times per frame, once
            // for each GUI event such as layout and repaint.
            Each("OnGUI");
            Host.EndGui();
            RunRoutines(true);
            DestroyDue();
            Input.EndFrame();
            Time.Advance();
            inStep = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => buildIndex >= 0 && buildIndex < Engine.scenes.Count ? Engine.scenes[buildIndex].Key : null;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count)
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            else
                Engine.pending = index;
        }
        public static void LoadScene(string name)
        {
            int i = Engine.scenes.FindIndex(s => s.Key == name);
            if (i < 0)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else
                Engine.pending = i;
        }
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        internal static void ClearEvents() => sceneLoaded = null;
    }
}
