// Engine stand-in (not Unity): the object model the game's scripts call, in Unity 4's form.
// Objects live in one in-memory scene; Host (Host.cs) plays the engine's part around them.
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
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Missing(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Missing(o);
        public static bool operator ==(Object a, Object b) => Missing(a) ? Missing(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && Missing(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at once in this stub, children first, while Unity destroys objects at the
        /// end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            if (obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component) obj).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        /// <summary>The components of the asked type on active scene objects, as an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = GameObject.LiveComponents().Where(type.IsInstanceOfType).ToArray();
            System.Array typed = System.Array.CreateInstance(type, found.Length);
            found.CopyTo(typed, 0);
            return (Object[]) typed;
        }

        /// <summary>Copies a GameObject, or a component's GameObject, with its children and components.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component) original).gameObject;
            var copies = new List<Component>();
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Load(copies);
            return original is GameObject ? copy : (Object) copy.GetComponent(original.GetType());
        }

        static GameObject Copy(GameObject source, List<Component> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // A shallow copy plus copied arrays, so fields that point at the source's own
                // children or components still point at the originals, whereas Unity's Instantiate
                // redirects such references to the new copies.
                var clone = (Component) c.MemberwiseClone();
                clone.attached = copy;
                if (clone is MonoBehaviour mb) mb.started = false;
                foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType.IsArray && !f.IsStatic))
                    f.SetValue(clone, ((System.Array) f.GetValue(c))?.Clone());
                copy.components.Add(clone);
                copies.Add(clone);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copies).transform.SetParentLocal(copy.transform);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;

        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { attached = this };
            components.Add(transform);
            all.Add(this);
        }

        /// <summary>In the running scene: not destroyed, not part of a host's prefab.</summary>
        internal bool live => !destroyed && !transform.root.gameObject.prefab;

        internal static IEnumerable<GameObject> Live() => all.Where(go => go.live && go.activeInHierarchy).ToArray();
        internal static IEnumerable<Component> LiveComponents() => Live().SelectMany(go => go.components);

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's scripts,
        /// which this stub does not.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!GetComponent(need.type)) AddComponent(need.type);
            var c = (Component) Activator.CreateInstance(type);
            c.attached = this;
            // Unity's serializer gives empty arrays, never null ones.
            foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType.IsArray && !f.IsStatic && f.GetValue(c) == null))
                f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
            components.Add(c);
            Host.Load(new List<Component> { c });
            return c;
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T GetComponent<T>() where T : Component => (T) GetComponent(typeof(T));

        /// <summary>This object's components first, then its active children's, in hierarchy order.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = components.Where(type.IsInstanceOfType).ToList();
            foreach (Transform child in transform.children.Where(t => t.gameObject.active))
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }

        /// <summary>
        /// A message no component has is skipped silently here, while Unity's SendMessage by
        /// default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(go => go.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject attached;

        public override string name { get => attached.name; set => attached.name = value; }
        public GameObject gameObject => attached;
        public Transform transform => attached.transform;
        public string tag { get => attached.tag; set => attached.tag = value; }
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        public Component GetComponent(Type type) => attached.GetComponent(type);
        public Component GetComponent(string type) => attached.GetComponent(type);
        public T GetComponent<T>() where T : Component => attached.GetComponent<T>();
        public Component[] GetComponentsInChildren(Type type) => attached.GetComponentsInChildren(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Transforms in this stub carry no scale, unlike Unity's.
        /// </summary>
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child by its exact name; Unity's FindChild also accepts a path of
        /// names separated by slashes.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }
}
