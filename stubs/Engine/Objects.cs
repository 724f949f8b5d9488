// Stand-in for the engine's (UnityEngine) object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Nothing is drawn or simulated; the scripts' life cycle is run by
// EngineHost (Host.cs). Objects of a prefab and of its instances are placeholders for missing art:
// a missing child or component is made on demand (see DESIGN.md, "The engine stand-in").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool m_Destroyed;
        internal string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && IsNull(this));
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t);
        }

        public static Object Instantiate(Object original) => Prefabs.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        // Placeholder: a prefab, its instances and their descendants (missing parts are made).
        internal bool placeholder;
        // Closed node of a prefab description: only the listed children exist.
        internal bool closed;
        // A prefab asset: not part of the scene, never updated.
        internal bool asset;
        readonly Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            m_Name = name;
            this.asset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!asset) EngineHost.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        public bool active
        {
            get { return activeSelf; }
            set { SetActive(value); }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parentInternal)
                    if (!t.m_GameObject.activeSelf) return false;
                return !asset && !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            EngineHost.ChangeActivation(this, () => activeSelf = value);
        }

        public void SetActiveRecursively(bool value)
        {
            EngineHost.ChangeActivation(this, () => { foreach (Transform t in m_Transform.SelfAndDescendants()) t.m_GameObject.activeSelf = value; });
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            // Built-in parts other than sounds exist at most once on an object.
            if (!typeof(MonoBehaviour).IsAssignableFrom(type) && type != typeof(AudioSource))
            {
                Component existing = Find(type);
                if (existing != null) return existing;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            c.m_Name = m_Name;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Awaken(mb);
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            // On a placeholder, a missing concrete component is made and returned here. Unity
            // returns null for a component the object lacks.
            if (c == null && placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
                c = AddComponent(type);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component =>
            components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    string first = path.Split('/')[0];
                    if (go.transform.parent == null && go.name == first)
                    {
                        Transform t = path.Contains("/") ? go.transform.FindExisting(path.Substring(first.Length + 1)) : go.transform;
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    received |= EngineHost.CallByName(mb, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public Animation animation => GetComponent<Animation>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() where T : Component => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => m_GameObject.GetComponents<T>();
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

        public Animation animation => m_GameObject.animation;
        public Rigidbody rigidbody => m_GameObject.rigidbody;
        public Renderer renderer => m_GameObject.renderer;
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    EngineHost.CallByName(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitFor;
        internal double resumeAt;
        internal bool finished;
        internal int startedFrame;   // the frame it last yielded in: it resumes on a later one
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }

    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.SelfAndDescendants())
                    yield return d;
        }

        public Transform parent
        {
            get { return parentInternal; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                EngineHost.ChangeActivation(gameObject, () =>
                {
                    if (parentInternal != null) parentInternal.children.Remove(this);
                    parentInternal = value;
                    if (value != null) value.children.Add(this);
                });
                // Only world position and rotation are restored after reparenting, and the local
                // scale is left unchanged. Unity also adjusts the local scale to keep the world
                // scale.
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale => parentInternal == null ? m_LocalScale : Vector3.Scale(parentInternal.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return parentInternal == null ? m_LocalPosition : parentInternal.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentInternal == null ? m_LocalRotation : parentInternal.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        // Finds a child by path; on a placeholder the missing children are made (blank, active, at
        // the parent's origin) unless the node is closed.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.FirstOrDefault(c => c.name == part && !c.m_Destroyed);
                if (next == null)
                {
                    GameObject owner = t.gameObject;
                    if (!owner.placeholder || owner.closed) return null;
                    // Unity's Transform.Find returns null for a missing child. Here a placeholder
                    // that is not closed grows one instead.
                    var child = new GameObject(part, owner.asset) { placeholder = true, layer = owner.layer };
                    child.transform.parentInternal = t;
                    t.children.Add(child.transform);
                    next = child.transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.m_Destroyed);
                if (t == null) return null;
            }
            return t;
        }
    }
}
