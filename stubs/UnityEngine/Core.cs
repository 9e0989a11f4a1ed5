// Stand-in for the Unity engine: objects, components, hierarchy, lifecycle and the frame loop,
// with only the members that the client calls. Not the engine: the host drives it with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = string.Empty;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // The engine's null rule: a destroyed object equals null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return o is Object && this == (Object)o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// Does nothing in this stub; Unity marks the object to survive scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            Engine.ChangeActive(copy, () => { copy.inScene = true; copy.transform.SetParent(parent, false); });
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool m_active = true;

        public GameObject(string name = "GameObject", params Type[] types)
            : this(name, true, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform))
        {
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        /// <summary>An object out of the scene (a loaded asset or a copy in the making) runs no lifecycle.</summary>
        internal GameObject(string name, bool inScene, Type transformType)
        {
            this.name = name;
            this.inScene = inScene;
            transform = (Transform)Attach(transformType);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value != m_active) Engine.ChangeActive(this, () => m_active = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in req.types)
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t);
                }
            }
            Component c = Attach(type);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false, transform.GetType()) { m_active = m_active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => c != transform)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
        public int childCount { get { return children.Count; } }

        public Transform parent
        {
            get { return m_parent; }
        }

        Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // World position here uses only the parents' scales and offsets and ignores every
            // rotation; Unity also applies the parents' rotations.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Engine.ChangeActive(gameObject, () =>
            {
                if (m_parent != null) m_parent.children.Remove(this);
                m_parent = newParent;
                if (newParent != null) newParent.children.Add(this);
            });
            // Only the world position is restored here; Unity's SetParent with worldPositionStays
            // also keeps world rotation and scale.
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            // Here anchoredPosition is simply localPosition's x and y; in Unity it is measured
            // from the anchors and pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// There is no enabled flag in this stub, so this only reflects whether the object is
        /// active; Unity also requires the component to be enabled.
        /// </summary>
        public bool isActiveAndEnabled { get { return gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, frame = -1 };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        /// <summary>As in the engine, invokes go on while the object is inactive, until cancelled or destroyed.</summary>
        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;

        public RequireComponent(Type type, Type type2 = null)
        {
            types = new[] { type, type2 };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Always done in this stub; in Unity it turns true only once the operation finishes.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// The stand-in's own frame loop, which the host calls: Start, Update, coroutines, invokes,
    /// tweens and delayed destroys, in that order.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();

        /// <summary>Called at the end of each frame, after the invokes (the tween engine hooks in here).</summary>
        public static event Action<float> lateFrame;

        static int frameCount;

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.time += deltaTime;
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
            {
                if (b.isActiveAndEnabled && started.Add(b)) Call(b, "Start");
            }
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
            {
                if (b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray()) Step(co);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.next <= Time.time)
                {
                    inv.next += inv.rate;
                    Call(inv.owner, inv.method);
                }
            }
            if (lateFrame != null) lateFrame(deltaTime);
            foreach (var item in destroyQueue.ToArray())
            {
                if (item.Value > Time.time) continue;
                destroyQueue.Remove(item);
                if (item.Key is GameObject) DestroyObject((GameObject)item.Key);
                else if (item.Key is Component && item.Key) DestroyComponent((Component)item.Key);
            }
        }

        internal static void Step(Coroutine co)
        {
            if (!co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            if (co.frame == frameCount) return;
            co.frame = frameCount;
            if (co.waiting is float && Time.time < (float)co.waiting) return;
            if (co.waiting is AsyncOperation && !((AsyncOperation)co.waiting).isDone) return;
            if (co.waiting is Coroutine && coroutines.Contains((Coroutine)co.waiting)) return;
            co.waiting = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); more = false; co.stack.Clear(); }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                co.waiting = y is WaitForSeconds ? (object)(Time.time + ((WaitForSeconds)y).seconds) : y;
                return;
            }
            coroutines.Remove(co);
        }

        internal static void Call(Component c, string method)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour)) return;
            if (!components.Contains(c)) components.Add(c);
            if (awoken.Add(c)) Call(c, "Awake");
            if (c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        /// <summary>Runs a change to the hierarchy and sends Awake/OnEnable/OnDisable to what it turned on or off.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            var before = Subtree(root).ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            foreach (var pair in before)
            {
                if (pair.Value == pair.Key.activeInHierarchy) continue;
                foreach (Component c in pair.Key.components.ToArray())
                {
                    if (pair.Value)
                    {
                        if (awoken.Contains(c)) Call(c, "OnDisable");
                        coroutines.RemoveAll(co => co.owner == c);
                    }
                    else
                    {
                        Activate(c);
                    }
                }
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
            {
                foreach (GameObject sub in Subtree(child.gameObject)) yield return sub;
            }
        }

        static void DestroyObject(GameObject g)
        {
            if (!g) return;
            g.SetActive(false);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            foreach (GameObject sub in Subtree(g).ToArray())
            {
                foreach (Component c in sub.components.ToArray()) DestroyComponent(c);
                sub.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Call(c, "OnDisable");
            if (awoken.Remove(c)) Call(c, "OnDestroy");
            started.Remove(c);
            c.gameObject.components.Remove(c);
            components.Remove(c);
            invokes.RemoveAll(i => i.owner == c);
            c.destroyed = true;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform)
            {
                var a = (Transform)from;
                var b = (Transform)to;
                b.localPosition = a.localPosition;
                b.localScale = a.localScale;
                b.localEulerAngles = a.localEulerAngles;
                if (a is RectTransform) ((RectTransform)b).sizeDelta = ((RectTransform)a).sizeDelta;
                return;
            }
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
                    if (v is Array && f.FieldType.GetElementType().IsSubclassOf(typeof(Object)))
                    {
                        var arr = (Array)((Array)v).Clone();
                        for (int i = 0; i < arr.Length; i++)
                        {
                            var o = arr.GetValue(i) as Object;
                            if (o != null && map.ContainsKey(o)) arr.SetValue(map[o], i);
                        }
                        v = arr;
                    }
                    // Lists and other plain class instances are not copied here and keep the
                    // copy's own values, whereas Unity's Instantiate copies serializable lists and
                    // classes too.
                    if (v == null || v is string || v is Object || v is Array || f.FieldType.IsValueType) f.SetValue(to, v);
                }
            }
        }
    }
}
