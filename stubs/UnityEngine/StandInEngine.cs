// Stand-in for the Unity engine (UnityEngine): a plain stand-in, not the engine. The host's entry: it
// registers scene builders, loads scenes, runs frames of 1/30 s and presses keys, and in between it runs
// the scripts' lifecycle (Awake, OnEnable, Start, Update, coroutines, OnDisable, OnDestroy) as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class StandInEngine
    {
        public const double FrameSeconds = 1.0 / 30.0;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<string> pendingKeys = new HashSet<string>();
        static string pendingScene;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static HashSet<string> keysNow = new HashSet<string>();
        internal static bool building;
        internal static long frame;

        internal static double time { get { return frame * FrameSeconds; } }

        // The scene loaded last; a name with no builder leaves the scene empty.
        public static string SceneName { get; private set; } = "";

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // An object outside the scene, for Instantiate to copy: Find, Awake, Start and Update never see it.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            roots.Remove(go);
            go.prefab = true;
            return go;
        }

        public static void UsePrefsFile(string path)
        {
            PlayerPrefs.UseFile(path);
        }

        // Pressed during the next frame only.
        public static void PressKey(string key)
        {
            pendingKeys.Add(key);
        }

        // Frames of 1/30 s for that much game time; the host may act after each.
        public static void Run(double seconds, Action afterFrame = null)
        {
            for (long n = (long)Math.Round(seconds / FrameSeconds); n > 0; n--)
            {
                Step();
                if (afterFrame != null) afterFrame();
            }
        }

        static void Step()
        {
            frame++;
            keysNow = pendingKeys;
            pendingKeys = new HashSet<string>();
            RunStarts();
            foreach (MonoBehaviour b in Live().OfType<MonoBehaviour>().ToList())
            {
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Coroutine co in routines.ToList())
            {
                if (!co.done && frame >= co.minFrame && time >= co.resumeAt - 1e-6) Advance(co);
            }
            routines.RemoveAll(co => co.done);
            tickers.RemoveAll(t => !t());
            keysNow.Clear();
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string n = pendingScene;
                pendingScene = null;
                LoadScene(n);
            }
        }

        // Destroys the current scene's objects and builds the one registered under that name.
        public static void LoadScene(string name)
        {
            foreach (GameObject r in roots.ToList()) DestroyNow(r);
            roots.Clear();
            all.Clear();
            routines.Clear();
            tickers.Clear();
            destroyQueue.Clear();
            SceneName = name;
            Action build;
            if (!scenes.TryGetValue(name, out build)) return;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            WakeAll(roots.Where(r => r.active).SelectMany(Subtree).ToList());
            RunStarts();
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = name;
        }

        internal static IEnumerable<Component> Live()
        {
            return all.Where(c => !c.destroyed && c.gameObject.InScene);
        }

        internal static void Wake(GameObject go)
        {
            WakeAll(Subtree(go));
        }

        internal static void Wake(Component c)
        {
            WakeAll(new List<Component> { c });
        }

        static void WakeAll(List<Component> comps)
        {
            foreach (Component c in comps.Where(c => !c.awoken))
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Behaviour b in comps.OfType<Behaviour>())
            {
                if (b.enabled) Call(b, "OnEnable");
            }
        }

        internal static void Sleep(GameObject go)
        {
            List<Component> comps = Subtree(go);
            foreach (Behaviour b in comps.OfType<Behaviour>())
            {
                if (b.awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (Coroutine co in routines)
            {
                if (comps.Contains(co.owner)) co.done = true;
            }
        }

        // The components of the object and of its active children.
        static List<Component> Subtree(GameObject go)
        {
            var list = new List<Component>(go.components);
            foreach (Transform c in go.transform.children)
            {
                if (c.gameObject.active) list.AddRange(Subtree(c.gameObject));
            }
            return list;
        }

        static void DestroyNow(Object o)
        {
            // Destroy here handles whole GameObjects only. A component passed to Destroy fails
            // this cast at the end of the frame, whereas Unity removes just that component.
            var go = (GameObject)o;
            if (go.destroyed) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) Destroyed(c);
            foreach (Transform t in go.transform.children) DestroyTree(t.gameObject);
        }

        static void Destroyed(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c.awoken) Call(c, "OnDestroy");
            foreach (Coroutine co in routines)
            {
                if (co.owner == c) co.done = true;
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < all.Count; i++)
            {
                MonoBehaviour b = all[i] as MonoBehaviour;
                if (b != null && !b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            // Only WaitForSeconds delays a coroutine here, and any other yielded value, a nested
            // coroutine included, resumes it on the next frame. Unity waits for a yielded
            // coroutine to finish.
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            co.minFrame = frame + 1;
            co.resumeAt = w == null ? 0 : time + w.seconds;
        }

        internal static GameObject Clone(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(parent == null ? src.objName + "(Clone)" : src.objName);
            go.tag = src.tag;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.SetParent(parent);
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList()) Clone(child.gameObject, map, go.transform);
            if (parent == null)
            {
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform))) CopyFields(pair.Key, pair.Value, map);
            }
            return go;
        }

        // Field values are copied; references inside the copied hierarchy point at the copies.
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(src);
                    Object mapped;
                    if (v is Object o && map.TryGetValue(o, out mapped)) v = mapped;
                    f.SetValue(dst, v);
                }
            }
        }

        internal static MethodInfo Method(Type type, string name, int argc)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, argc), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            }
            methods[(type, name, argc)] = found;
            return found;
        }

        internal static void Call(Component c, string name)
        {
            var m = Method(c.GetType(), name, 0);
            if (m != null) Invoke(m, c, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script method reaches the host with its own stack trace and
                // stops the frame. Unity logs such an exception and goes on with the other
                // scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
