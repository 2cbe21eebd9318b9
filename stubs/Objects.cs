// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, coroutines and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }
        public int GetInstanceID() { return id; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        /// <summary>Takes effect at the end of the frame, or of the first frame past delay.</summary>
        public static void Destroy(Object obj, float delay = 0) { if (obj) Host.destroyQueue.Add((obj, Time.time + delay)); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Host.Clone(original, position, rotation); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        /// <summary>An asset (a prefab, or a clone being built) is outside the scene; its scripts don't run.</summary>
        [NonSerialized] internal bool asset = true, active = true;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject") : this(name, typeof(Transform))
        {
            asset = Host.building;
            Host.Register(this);
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Attach(transformType);
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        internal IEnumerable<GameObject> Subtree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Subtree()));
        }

        /// <summary>Runs Awake, OnEnable and OnDisable for the scripts whose state this changes.</summary>
        internal void Refresh()
        {
            foreach (var b in Subtree().SelectMany(g => g.components.OfType<Behaviour>()).ToList()) b.Refresh();
        }

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in r.types.Where(t => t != null && GetComponent(t) == null)) AddComponent(t);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (transform is RectTransform || type != typeof(RectTransform)) return transform;
                // UI objects carry a RectTransform in place of their Transform.
                var old = transform;
                var rt = new RectTransform { go = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale, children = old.children };
                rt.children.ForEach(c => c.parentT = rt);
                if (old.parentT) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
                rt.parentT = old.parentT;
                components[0] = rt;
                return rt;
            }
            var c = Attach(type);
            if (c is Behaviour b) b.Refresh();
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInParent<T>()
        {
            // There is no activeInHierarchy check, so this stub returns components on inactive
            // parents, which Unity's GetComponentInParent skips by default.
            for (var t = transform; t; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            return Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Only an exact name matches here, whereas Unity also accepts a slash-separated path that
        /// names a child under its parent.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, started, on;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; Refresh(); } }

        internal void Refresh()
        {
            if (destroyed || go.asset) return;
            var active = go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
            if (on == (active && m_Enabled) || destroyed) return;
            on = !on;
            Host.Send(this, on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A coroutine can start on an inactive object here, whereas Unity refuses and logs an
            // error.
            var c = new Coroutine { owner = this, routine = routine };
            if (Host.Advance(c)) Host.coroutines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) { StartCoroutine(Call(methodName, time, 0)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { StartCoroutine(Call(methodName, time, repeatRate)); }

        IEnumerator Call(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            do
            {
                Host.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            } while (repeatRate > 0);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable is sent, though Unity sends both to a new ScriptableObject.
            var so = (T)Activator.CreateInstance(typeof(T), true);
            Host.scriptableObjects.Add(so);
            return so;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;
        public RequireComponent(Type type, Type type2 = null) { types = new[] { type, type2 }; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
