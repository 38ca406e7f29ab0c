// Stand-in for the Unity engine's player loop: the scene's objects, messages by reflection, coroutines,
// plain 2D physics (trigger enter, gravity), Instantiate/Destroy, level loading, and the printout that is
// the player's screen. The host program registers scenes and prefabs here and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static bool quit;
        internal static string pendingLevel;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Component> _components = new List<Component>();
        static List<Routine> _routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static bool _loading;
        static int _frame;
        static double _time;

        class Routine : Coroutine
        {
            public Behaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        public static IEnumerable<Component> Components => _components;

        public static void Print(GameObject source, string line)
        {
            if (!_loading && (source == null || !source.prefab)) Out.WriteLine(line);
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")"));
        }

        /// <summary>Calls a message (private ones too) if the object's type has it; an exception is printed.</summary>
        public static bool Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!_methods.TryGetValue((type, message), out MethodInfo method))
                _methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            try { method.Invoke(target, args); }
            catch (Exception e) { Report(e); }
            return true;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            component.name = go.name;
            go.components.Add(component);
            _components.Add(component);
            if (!_loading && component is MonoBehaviour && go.activeInHierarchy) Wake(new List<Component> { component });
            return component;
        }

        static void Wake(List<Component> list)
        {
            List<MonoBehaviour> behaviours = list.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
            }
        }

        static bool Under(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject == root) return true;
            return false;
        }

        static List<Component> Tree(GameObject root) => _components.Where(c => Under(c.gameObject, root)).ToList();

        /// <summary>Marks a tree as a prefab: it leaves the scene and never runs; Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Component c in Tree(root)) { c.gameObject.prefab = true; _components.Remove(c); }
            objects.RemoveAll(o => o.prefab);
            return root;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (go.prefab || _loading) return;
            // Every change of the active flag outside loading is printed, which Unity does not do.
            Print(go, (value ? "[on] " : "[off] ") + go.name);
            if (was == go.activeInHierarchy) return;
            if (value) Wake(Tree(go));
            else StopRoutines();
        }

        static void StopRoutines()
        {
            foreach (Routine r in _routines)
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) r.stopped = true;
        }

        /// <summary>Copies a whole tree with its components' fields; references inside the tree point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool loading = _loading;
            _loading = true;
            GameObject copy = CopyTree(original, null, map);
            _loading = loading;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (!_loading && copy.activeInHierarchy) Wake(Tree(copy));
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) { copy.transform.parent = parent; }
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = AddComponent(copy, c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // Unity copies serialized fields: a script's public fields, and all of the engine's own state.
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private script fields are never copied here, not even those marked
                    // SerializeField, which Unity's Instantiate does copy.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && t.Assembly != typeof(Engine).Assembly)) continue;
                    object value = f.GetValue(source);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        value = copy;
                    }
                    f.SetValue(target, value);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is GameObject go)) { obj.destroyed = true; return; }
            // Destruction takes effect at once here, unlike Unity, which destroys objects only
            // after the current Update loop.
            foreach (Component c in Tree(go)) { c.destroyed = true; c.gameObject.destroyed = true; _components.Remove(c); }
            objects.RemoveAll(o => o.destroyed);
            go.transform.parent?.children.Remove(go.transform);
            StopRoutines();
        }

        internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Out.WriteLine("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var routine = new Routine { owner = owner, body = body };
            _routines.Add(routine);
            Resume(routine);
            return routine;
        }

        static void Resume(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { r.stopped = true; return; }
            r.frame = _frame + 1;
            r.until = r.body.Current is WaitForSeconds wait ? _time + wait.seconds - 1e-6 : 0;
        }

        /// <summary>Replaces the scene with the one registered under that name; statics stay.</summary>
        public static void Load(string name)
        {
            pendingLevel = null;
            foreach (Component c in _components) { c.destroyed = true; c.gameObject.destroyed = true; }
            objects = new List<GameObject>();
            _components = new List<Component>();
            _routines = new List<Routine>();
            _touching = new HashSet<(Collider2D, Collider2D)>();
            _loading = true;
            try { scenes[name](); }
            finally { _loading = false; }
            Wake(_components);
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>One frame: Start for the new, Update, coroutines, physics, then a pending level load.</summary>
        public static void Step(float seconds)
        {
            _frame++;
            Time.deltaTime = seconds * Time.timeScale;
            _time += Time.deltaTime;
            Time.time = (float)_time;

            StartNew();
            foreach (MonoBehaviour b in _components.OfType<MonoBehaviour>().ToList())
                if (b.started && Live(b)) Send(b, "Update");

            foreach (Routine r in _routines.ToList())
                if (!r.stopped && r.frame <= _frame && r.until <= _time) Resume(r);
            _routines.RemoveAll(r => r.stopped);

            // Here physics and triggers run after Update and coroutines, whereas Unity steps its
            // 2D physics and sends trigger messages before Update.
            foreach (Rigidbody2D rb in _components.OfType<Rigidbody2D>().Where(Live).ToList())
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
                rb.transform.position = rb.transform.position + (Vector3)rb.velocity * Time.deltaTime;
            }
            StartNew();
            Triggers();

            Input.EndFrame();
            if (pendingLevel != null) Load(pendingLevel);
        }

        // Start runs before a behaviour's first Update or physics message.
        static void StartNew()
        {
            foreach (MonoBehaviour b in _components.OfType<MonoBehaviour>().ToList())
                if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            // Boxes are compared at their given size, ignoring the transform's scale and rotation,
            // unlike Unity, where both apply to a BoxCollider2D.
            return Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2f && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2f;
        }

        // Two enabled colliders on active objects that begin to overlap each get OnTriggerEnter2D(other).
        static void Triggers()
        {
            // Any two live colliders that start to overlap get OnTriggerEnter2D, with no trigger
            // flag or Rigidbody2D needed and nothing ever blocked. In Unity a 2D trigger message
            // needs a trigger collider and a Rigidbody2D on one side, and other colliders collide
            // instead.
            List<Collider2D> colliders = _components.OfType<Collider2D>().Where(Live).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // A child's collider is part of its parent's body and never touches it.
                    if (!Overlap(colliders[i], colliders[j]) || Under(colliders[i].gameObject, colliders[j].gameObject) || Under(colliders[j].gameObject, colliders[i].gameObject)) continue;
                    touching.Add(pair);
                    if (!_touching.Contains(pair)) entered.Add(pair);
                }
            _touching = touching;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        static void SendTrigger(Collider2D to, Collider2D other)
        {
            if (!to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(b, "OnTriggerEnter2D", other);
        }
    }
}
