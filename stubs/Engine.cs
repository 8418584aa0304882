// Stand-in of the Unity engine's player loop (not Unity itself): the scene's objects, copies of
// prefabs, the frame step that the host calls, invokes, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public long due;
            public int every;
            public Invocation(MonoBehaviour target, string method, float time, float repeatRate)
            {
                this.target = target;
                this.method = method;
                due = frame + Frames(time);
                every = repeatRate > 0 ? Math.Max(1, Frames(repeatRate)) : 0;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static long frame;
        static int lastId;

        // The levels in build order: each builds its scene's objects.
        public static readonly List<Action> scenes = new List<Action>();
        internal static int activeScene, pendingScene = -1;
        // What the scripts threw: as in Unity, the frame goes on.
        public static readonly List<string> errors = new List<string>();

        internal static int NextId() { return ++lastId; }
        static int Frames(float seconds) { return (int)Math.Round(seconds / Time.deltaTime); }

        // A prefab: it stays out of the scene, runs nothing and collides with nothing.
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform) Asset(child.gameObject);
            return prefab;
        }

        public static IEnumerable<T> FindAll<T>() where T : class
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.GetComponents<T>());
        }

        // Destroys every scene object and builds the level anew; static fields live on.
        public static void LoadScene(int index)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent is null).ToList()) Kill(o);
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Physics.pairs.Clear();
            Physics.ignored.Clear();
            activeScene = index;
            pendingScene = -1;
            scenes[index]();
        }

        public static void Run(float seconds)
        {
            for (int n = Frames(seconds); n > 0; n--) Step();
        }

        public static void Step()
        {
            frame++;
            List<MonoBehaviour> live = Scripts().ToList();
            // Each script gets OnEnable once, on its first frame, and Awake is never called; Unity
            // calls Awake first and calls OnEnable again each time the script is enabled.
            foreach (MonoBehaviour mb in live.Where(m => !m.awakened)) { mb.awakened = true; Call(mb, "OnEnable"); }
            foreach (MonoBehaviour mb in live.Where(m => !m.started)) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame, where Unity runs it zero or more times per
            // frame by its fixed timestep.
            foreach (MonoBehaviour mb in Scripts().Where(m => m.started)) Call(mb, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour mb in Scripts().Where(m => m.started)) Call(mb, "Update");
            foreach (NavMeshAgent agent in FindAll<NavMeshAgent>().Where(a => a.enabled && a.gameObject.activeInHierarchy).ToList()) agent.Step();
            // A coroutine advances one step each frame whatever it yields, so a yielded wait such
            // as WaitForSeconds lasts one frame here, unlike in Unity.
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToList())
                if (c.Key.destroyed || !c.Key.gameObject.activeInHierarchy || !Run(c.Key, c.Value)) coroutines.Remove(c);
            foreach (Invocation i in invokes.Where(i => i.due <= frame).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.every > 0) i.due += i.every; else invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
            foreach (Object o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(m => m.enabled).ToList();
        }

        static bool Run(MonoBehaviour owner, IEnumerator e)
        {
            try { return e.MoveNext(); }
            catch (Exception ex) { Log(owner, "coroutine", ex); return false; }
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if (c is object) c.gameObject.components.Remove(c);
            if (g is null) return;
            foreach (Transform child in g.transform) Kill(child.gameObject);
            foreach (Component part in g.components) part.destroyed = true;
            if (!(g.transform.parent is null)) g.transform.parent.children.Remove(g.transform);
            objects.Remove(g);
        }

        internal static void Send(GameObject target, string method, object arg)
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) Call(mb, method, arg);
        }

        // Calls a script's method by name, private ones too; a missing method is skipped.
        internal static object Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Log(target, method, ex.InnerException); return null; }
        }

        static void Log(MonoBehaviour target, string method, Exception ex)
        {
            string line = target.GetType().Name + "." + method + ": " + ex.GetType().Name + ": " + ex.Message;
            errors.Add(line);
            Console.Error.WriteLine(line);
        }

        // Copies a GameObject with its children and components into the scene: field values are
        // copied, and references that point inside the original point inside the copy.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag };
            g.SetActive(source.activeSelf);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        // Engine components copy their whole state; scripts copy their public fields, as Unity serializes them.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : o;
            Array a = v as Array;
            if (a != null)
            {
                Array r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(r.GetValue(i), map), i);
                return r;
            }
            IList l = v as IList;
            if (l == null) return v;
            IList n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l) n.Add(CopyValue(e, map));
            return n;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings { get { return Engine.scenes.Count; } }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
        // The level is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
