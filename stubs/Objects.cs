// Stand-in for the Unity engine's object model (UnityEngine namespace): Object, GameObject,
// Component, Transform, Behaviour and MonoBehaviour, run by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        internal int id = ++next_id;
        internal bool destroyed;
        string object_name = "";

        public virtual string name { get { return object_name; } set { object_name = value; } }

        /// <summary>True only while the object exists, as Unity's.</summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return !b;
            if (ReferenceEquals(b, null)) return !a;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        internal Object Copy() { Object o = (Object)MemberwiseClone(); o.id = ++next_id; return o; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
        public static void Destroy(Object o) { if (o) Engine.destroy_list.Add(o); }
        public static Object FindObjectOfType(Type type)
        {
            return Engine.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c);
        }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? ((Component)o).gameObject;
            g.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, keep;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && !prefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c && Engine.Bases(c.GetType()).Any(t => t.Name == type));
        }
        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            return GetComponent(type) ?? transform.children.Select(t => t.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c);
        }

        public void SendMessage(string method) { Engine.Send(this, method, null, false); }
        public void SendMessage(string method, object value) { Engine.Send(this, method, value, true); }
        /// <summary>
        /// Only this object and its direct children get the message, whereas Unity sends it down to
        /// every descendant.
        /// </summary>
        public void BroadcastMessage(string method)
        {
            bool received = Engine.Send(this, method, null, false, false);
            foreach (Transform child in transform.children.ToList())
            {
                received |= Engine.Send(child.gameObject, method, null, false, false);
            }
            if (!received) Engine.Log("BroadcastMessage " + method + " has no receiver!");
        }

        public GameObject gameObject { get { return this; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }

        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public ConstantForce constantForce { get { return gameObject.constantForce; } }
        public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
        public GUIText guiText { get { return gameObject.guiText; } }

        /// <summary>The copy that Instantiate puts on a cloned object.</summary>
        internal virtual Component Clone()
        {
            Component c = (Component)Copy();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it sends no OnEnable or OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float delay) { InvokeRepeating(method, delay, -1); }
        public void InvokeRepeating(string method, float delay, float rate)
        {
            Engine.invokes.Add(new Engine.Invocation { behaviour = this, method = method, due = Time.time + delay, rate = rate });
        }
        public bool IsInvoking(string method) { return Engine.invokes.Exists(i => i.behaviour == this && i.method == method); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method); }
        /// <summary>
        /// Returns nothing, unlike Unity, which hands back a Coroutine; only the IEnumerator form
        /// exists.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { behaviour = this, routine = routine }); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Position, rotation about z and scale, kept local to the parent: a child sits at its parent's
    /// position plus its local position scaled by the parent's scale and turned by its z angle.
    /// </summary>
    public sealed class Transform : Component
    {
        Vector3 local_position, local_euler, local_scale = new Vector3(1, 1, 1);
        Transform parent_transform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
        public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// Looks only at direct children for an exact name, so a path such as a/b, which Unity's
        /// Find follows, finds nothing here.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        internal Vector3 lossyScale { get { return parent == null ? local_scale : Scale(parent.lossyScale, local_scale); } }
        /// <summary>
        /// The parent's angles are added axis by axis, which matches Unity's combined rotation only
        /// while turns are about z alone.
        /// </summary>
        Vector3 euler { get { return parent == null ? local_euler : parent.euler + local_euler; } }
        internal float angle { get { return euler.z; } }

        public Vector3 position
        {
            get { return parent == null ? local_position : parent.position + Turn(Scale(parent.lossyScale, local_position), parent.angle); }
            set
            {
                if (parent == null) { local_position = value; return; }
                Vector3 d = Turn(value - parent.position, -parent.angle), s = parent.lossyScale;
                local_position = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(euler); }
            set { local_euler = value.eulerAngles - (parent == null ? Vector3.zero : parent.euler); }
        }

        internal void Turn(float degrees) { local_euler.z += degrees; }

        public Vector3 right { get { return Turn(new Vector3(1, 0, 0), angle); } }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parent_transform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (parent_transform != null) parent_transform.children.Remove(this);
                parent_transform = value;
                if (value != null)
                {
                    value.children.Add(this);
                    Vector3 ps = value.lossyScale;
                    s = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                }
                local_scale = s;
                position = p;
                rotation = r;
            }
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees / Mathf.Rad2Deg, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        internal override Component Clone()
        {
            Transform t = (Transform)base.Clone();
            t.children = new List<Transform>();
            t.parent_transform = null;
            return t;
        }

        internal void Attach(Transform parent)
        {
            parent_transform = parent;
            parent.children.Add(this);
        }
    }
}
