// Stand-in for the Unity engine (not Unity API): the Host plays Unity's player loop for start/ and
// the tests. Levels are registered by name and built in C#; frames of 1/60 s run Start, FixedUpdate,
// triggers, Update and coroutines, then pending destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Scene { public string name; public Action build; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public double resumeAt;
            public int yieldedFrame;
        }

        static readonly List<Scene> levels = new List<Scene>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> pendingLoads = new List<Action>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<string> loaded = new List<string>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool building;
        static string buildingLevel;
        internal static string mainLevel = "";
        internal static int mainIndex;
        static int frame;
        internal static double scaledTime;

        /// <summary>Set by Application.Quit: the start ends.</summary>
        public static bool Quit { get; internal set; }

        /// <summary>The names of the loaded levels, the main one first.</summary>
        public static IList<string> Levels { get { return loaded.AsReadOnly(); } }

        /// <summary>Registers a level at the next build index; build creates its objects.</summary>
        public static void Level(string name, Action build)
        {
            levels.Add(new Scene { name = name, build = build });
        }

        /// <summary>Forgets levels, objects, coroutines, time and input, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) Kill(g);
            levels.Clear(); objects.Clear(); routines.Clear(); pendingLoads.Clear(); destroyQueue.Clear(); loaded.Clear();
            Quit = false; frame = 0; scaledTime = 0; Time.timeScale = 1; mainLevel = ""; mainIndex = 0;
            Input.Reset();
        }

        /// <summary>Keeps a prefab out of the level: not found, not updated, until instantiated.</summary>
        public static void Prefab(GameObject prefab)
        {
            prefab.isPrefab = true;
            prefab.level = null;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
        }

        /// <summary>The objects of the loaded levels, in the order they were made.</summary>
        public static IEnumerable<GameObject> Live()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.active) yield return g;
        }

        public static void MouseDown(float x, float y) { Input.Press(x, y); }
        public static void MouseMove(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void MouseUp() { Input.Release(); }
        public static void Key(KeyCode key) { Input.pendingKey = key; }

        /// <summary>Loads a level at once, by build index, destroying the loaded ones.</summary>
        public static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            objects.Clear();
            loaded.Clear();
            mainLevel = levels[index].name;
            mainIndex = index;
            Build(levels[index]);
        }

        static int IndexOf(string name)
        {
            int i = levels.FindIndex(l => l.name == name);
            if (i < 0) throw new ArgumentException("Level '" + name + "' is not in the build");
            return i;
        }

        internal static void LoadLater(string name) { int i = IndexOf(name); pendingLoads.Add(() => Load(i)); }
        internal static void LoadLater(int index) { pendingLoads.Add(() => Load(index)); }
        internal static void LoadAdditiveLater(string name) { Scene l = levels[IndexOf(name)]; pendingLoads.Add(() => Build(l)); }

        internal static void Unload(string name)
        {
            foreach (GameObject g in objects) if (g.level == name && g.transform.parent == null) Object.Destroy(g);
            loaded.Remove(name);
        }

        static void Build(Scene level)
        {
            building = true;
            buildingLevel = level.name;
            loaded.Add(level.name);
            try { level.build(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray()) if (g.level == level.name && g.transform.parent == null) AwakeTree(g);
        }

        internal static void Register(GameObject g)
        {
            if (g.level != null || g.isPrefab) return;
            g.level = building ? buildingLevel : mainLevel;
            objects.Add(g);
            foreach (Transform child in g.transform.children) Register(child.gameObject);
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = Copy(source, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            return clone;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, true) { tag = source.tag };
            clone.activeSelf = source.activeSelf;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
                if (c is Transform)
                {
                    Transform t = (Transform)c, u = (Transform)copy;
                    u.localPosition = t.localPosition; u.localScale = t.localScale; u.localEulerAngles = t.localEulerAngles;
                    if (t is RectTransform) ((RectTransform)u).pivot = ((RectTransform)t).pivot;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = Copy(child.gameObject, map);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            // Unlike Unity's Instantiate, which copies serialized fields, every instance field is
            // copied by reflection, private and non-serialized ones included. References into the
            // copied tree are remapped to the copies, and the rest are kept as they are.
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Map(f.GetValue(source), map));
            copy.Cloned();
        }

        /// <summary>
        /// Objects are only flagged as destroyed; unlike Unity, neither here nor at the end of the
        /// frame is OnDisable or OnDestroy sent.
        /// </summary>
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Kill(child.gameObject);
        }

        static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == name && candidate.GetParameters().Length == parameters) { m = candidate; break; }
                methods[key] = m;
            }
            return m;
        }

        static void Log(Exception e, string where)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.Log(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        /// <summary>Calls a message on a behaviour; an IEnumerator result runs as a coroutine.</summary>
        static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            }
            catch (Exception e) { Log(e, b.GetType().Name + "." + m.Name); }
        }

        static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name, 0);
            if (m != null) Call(b, m, null);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Message(b, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (g.isPrefab || g.level == null || building || !g.active) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Awake((MonoBehaviour)c);
            foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static bool Converts(object value, Type type, out object converted)
        {
            converted = value;
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            if (type.IsPrimitive && value is IConvertible && !(value is bool) && type != typeof(bool))
            {
                converted = Convert.ChangeType(value, type);
                return true;
            }
            return false;
        }

        internal static void Send(GameObject g, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null) continue;
                MethodInfo chosen = null; object[] args = null;
                for (Type t = b.GetType(); chosen == null && t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (hasValue && ps.Length == 1 && Converts(value, ps[0].ParameterType, out object arg)) { chosen = m; args = new[] { arg }; break; }
                        if (ps.Length == 0 && chosen == null) chosen = m;
                    }
                if (chosen == null) continue;
                received = true;
                Call(b, chosen, args);
            }
            if (!received) Debug.Log("SendMessage " + name + " has no receiver!");
        }

        static bool Alive(Routine r)
        {
            return r.owner && r.owner.gameObject && r.owner.gameObject.active;
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e) { Log(e, r.owner.GetType().Name + " coroutine"); return false; }
            r.wait = r.body.Current;
            r.yieldedFrame = frame;
            if (r.wait is WaitForSeconds) r.resumeAt = scaledTime + ((WaitForSeconds)r.wait).seconds - 1e-6;
            return true;
        }

        static bool Enabled(Component c) { return !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled); }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in Live())
                foreach (Component c in g.components) if (c is MonoBehaviour && Enabled(c)) list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>One frame of 1/60 s of scaled time.</summary>
        public static void Frame()
        {
            frame++;
            scaledTime += Time.deltaTime;
            Input.NextFrame();
            // Start is tried in up to ten passes, so behaviours that appear during another's Start
            // also start in this frame; a chain longer than ten waits for the next frame.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (!b.started && !b.destroyed && b.gameObject.active) { b.started = true; any = true; Message(b, "Start"); }
                if (!any) break;
            }
            // Unlike Unity, which runs FixedUpdate zero or more times a frame on its own fixed
            // timestep, each frame here runs exactly one FixedUpdate pass before Update.
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.gameObject.active && Enabled(b)) Message(b, "FixedUpdate");
            Triggers();
            foreach (MonoBehaviour b in Behaviours()) if (b.started && b.gameObject.active && Enabled(b)) Message(b, "Update");
            // Unlike Unity, animations change nothing in the scene: only the clock behind
            // isPlaying advances, after Update.
            foreach (GameObject g in Live())
                foreach (Component c in g.components) if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
            foreach (Routine r in routines.ToArray())
            {
                if (!Alive(r)) { routines.Remove(r); continue; }
                if (r.yieldedFrame >= frame) continue;
                if (r.wait is WaitForSeconds && scaledTime < r.resumeAt) continue;
                if (!Step(r)) routines.Remove(r);
            }
            EndOfFrame();
        }

        /// <summary>
        /// Unlike Unity, a trigger needs no Rigidbody here, only SphereColliders are checked, and
        /// radii ignore scale (centres closer than the sum of the radii). Only OnTriggerStay is
        /// sent, on every frame of overlap, with no OnTriggerEnter or OnTriggerExit. When both
        /// colliders are triggers, the pair is visited twice, so each side gets two calls.
        /// </summary>
        static void Triggers()
        {
            var colliders = new List<SphereCollider>();
            foreach (GameObject g in Live())
                foreach (Component c in g.components) if (c is SphereCollider && !c.destroyed) colliders.Add((SphereCollider)c);
            foreach (SphereCollider trigger in colliders)
            {
                if (!trigger.isTrigger) continue;
                foreach (SphereCollider other in colliders)
                {
                    if (other.gameObject == trigger.gameObject) continue;
                    Vector3 d = trigger.transform.position - other.transform.position;
                    if (Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) >= trigger.radius + other.radius) continue;
                    Touch(trigger.gameObject, other);
                    Touch(other.gameObject, trigger);
                }
            }
        }

        static void Touch(GameObject g, Collider with)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour) || !Enabled(c) || !g.active) continue;
                MethodInfo m = Method(c.GetType(), "OnTriggerStay", 1);
                if (m != null) Call((MonoBehaviour)c, m, new object[] { with });
            }
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject)
                {
                    GameObject g = (GameObject)o;
                    Kill(g);
                    if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                }
                else if (o is Component)
                {
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            destroyQueue.Clear();
            objects.RemoveAll(g => g.destroyed);
            Action[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (Action load in loads) load();
        }
    }
}
