// Stand-in for the Unity engine (not Unity itself): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, doing the plain thing that src/ calls for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's object model with deliberate gaps. Destroy takes effect through a
    /// queue in Host, and a clone comes out active with its rotation ignored. World position and
    /// angles simply add the parent's local values, with no parent rotation or scale applied.
    /// Translate always moves in world space.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object && this == (Object)o; }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>A GameObject leaves with its children at the end of the frame; a component is removed.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Host.destroyQueue.Add(obj);
        }

        /// <summary>Clones the GameObject (or the GameObject of a component) with its children and components.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component ? ((Component)(Object)original).gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Host.CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            // Instantiate ignores its rotation argument in this stub, unlike Unity, which applies
            // it to the clone.
            clone.transform.position = position;
            // The clone is always active here, whereas Unity copies the original's active state.
            clone.activeSelf = true;
            Host.Register(clone);
            Host.AwakeTree(clone);
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string level;
        internal bool isPrefab;

        public string tag = "Untagged";
        public bool activeSelf { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            Host.Register(this);
        }

        internal GameObject(string name, bool clone) { this.name = name; activeSelf = true; }

        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>Active in the hierarchy: this object and all its parents are active.</summary>
        public bool active { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Host.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            if (c is Transform && components.Count > 0)
            {
                // A RectTransform replaces the plain Transform, as in Unity.
                Transform old = (Transform)components[0];
                Transform t = (Transform)(Component)c;
                t.localPosition = old.localPosition;
                components[0] = t;
            }
            else components.Add(c);
            if (c is MonoBehaviour && !Host.building && !isPrefab && level != null && active) Host.Awake((MonoBehaviour)(Component)c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public void SendMessage(string methodName) { Host.Send(this, methodName, null, false); }

        public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true); }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.Live()) if (g.name == name) return g;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Host.Live()) if (g.tag == tag) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        /// <summary>Called on a clone after its fields were copied, to copy what it holds by reference.</summary>
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 angles;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // World position is the parent's position plus localPosition, so parent rotation and
            // scale are ignored, unlike Unity's transform.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }

        static Vector3 Wrap(Vector3 v) { return new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z)); }

        public Vector3 localEulerAngles { get { return angles; } set { angles = Wrap(value); } }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? angles : Wrap(parentTransform.eulerAngles + angles); }
            set { angles = Wrap(parentTransform == null ? value : value - parentTransform.eulerAngles); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void Translate(Vector3 translation) { position = position + translation; }

        /// <summary>
        /// relativeTo is ignored: the move is always in world space, while Unity's Translate moves
        /// along local axes unless told Space.World.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }

        public void Rotate(Vector3 eulers) { localEulerAngles = angles + eulers; }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }
}
