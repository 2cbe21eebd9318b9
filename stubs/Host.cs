// The stand-in engine's own host side, not a Unity API: what the Unity player does around the
// scripts. It keeps the scene, runs frames, clones objects for Instantiate, and lets a host
// program build prefabs, register Resources, give input, press buttons and reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        static int frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        /// <summary>Input: the mouse button or a touch held, and the device's tilt.</summary>
        public static bool mouseButton;
        public static Vector3 acceleration;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Builds a prefab: what build creates is an asset outside the scene, whose scripts don't run.</summary>
        public static T Asset<T>(Func<T> build)
        {
            var was = building;
            building = true;
            try { return build(); }
            finally { building = was; }
        }

        internal static void Register(GameObject g)
        {
            if (!g.asset) objects.Add(g);
        }

        /// <summary>One frame: pending Starts, FixedUpdate and a physics step, Update, coroutines and Invokes, then the destructions.</summary>
        public static void Frame(float dt = 0.02f)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Scripts().Where(b => !b.started))
            {
                if (!b.on) continue;
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame with the frame's scaled dt, unlike Unity,
            // which runs it zero or more times per frame at a fixed timestep. LateUpdate is never
            // sent, though Unity sends it after Update.
            foreach (var b in Scripts()) if (b.on && b.started) Send(b, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (var b in Scripts()) if (b.on && b.started) Send(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || (frame > c.frame && Time.time >= c.wakeAt && !Advance(c))) coroutines.Remove(c);
            }
            Input.wasHeld = mouseButton;
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = dt / 2; t < seconds; t += dt) Frame(dt);
        }

        static List<MonoBehaviour> Scripts() { return objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

        /// <summary>Sets a serialized field, private ones too, as a scene file does.</summary>
        public static T Set<T>(T target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                f.SetValue(target, value);
                return target;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Presses a button as a player would: only an active, enabled one answers.</summary>
        public static void Click(Button button)
        {
            // Unity's Button also needs interactable set before a press answers, but this stub
            // checks only enabled and active.
            if (button && button.enabled && button.gameObject.activeInHierarchy) button.onClick.Invoke();
        }

        public static void ContextMenu(MonoBehaviour target, string item)
        {
            target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttribute<ContextMenu>() != null && m.GetCustomAttribute<ContextMenu>().menuItem == item).Invoke(target, null);
        }

        /// <summary>Empties the scene and the engine's state; PlayerPrefs stay when keepPrefs is set.</summary>
        public static void Reset(bool keepPrefs = false)
        {
            foreach (var g in objects.Where(g => !g.transform.parent).ToList()) DestroyNow(g);
            // Cached assets are let go, so the next run loads its own.
            foreach (var o in resources.Values.Concat(scriptableObjects)) DestroyNow(o);
            scriptableObjects.Clear();
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            resources.Clear();
            Physics.touching.Clear();
            if (!keepPrefs) PlayerPrefs.prefs.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            mouseButton = quit = false;
            acceleration = Vector3.zero;
        }

        /// <summary>Calls a message by name, private or public; an exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
                }
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // Any yield other than WaitForSeconds is a one-frame wait here. So yielding a
            // Coroutine or an IEnumerator does not wait for it to end, as it does in Unity.
            var wait = c.routine.Current as WaitForSeconds;
            c.wakeAt = Time.time + (wait != null ? wait.seconds : 0);
            c.frame = frame;
            return true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c && !(obj is Transform))
            {
                Kill(c);
                c.go.components.Remove(c);
                return;
            }
            var g = obj as GameObject ?? (obj as Transform)?.gameObject;
            if (g == null)
            {
                obj.destroyed = true;
                return;
            }
            var all = g.Subtree().ToList();
            foreach (var x in all.SelectMany(x => x.components).ToList()) Kill(x);
            foreach (var x in all)
            {
                x.destroyed = true;
                objects.Remove(x);
            }
            g.transform.SetParentRaw(null);
        }

        static void Kill(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.on)
                {
                    b.on = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies the hierarchy with every component's fields, private ones too, and points the
        /// references inside it at the copies. The copy is a live object.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var g in root.Subtree().ToList())
            {
                g.asset = building;
                Register(g);
            }
            root.Refresh();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Skip(1)) map[c] = g.Attach(c.GetType());
            foreach (var child in src.transform.children) CopyTree(child.gameObject, map).transform.SetParentRaw(g.transform);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Every field not marked NonSerialized is copied, whatever its access and
                    // whether or not it has SerializeField. Unity's Instantiate copies only
                    // serialized fields, so there a private field without SerializeField comes
                    // back as the constructor left it.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            var type = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var x in list) copy.Add(CopyValue(x, map));
                return copy;
            }
            if (v is Object || !type.IsDefined(typeof(SerializableAttribute), false) || type.FullName.StartsWith("System.")) return v;
            var obj = Activator.CreateInstance(type, true);
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
