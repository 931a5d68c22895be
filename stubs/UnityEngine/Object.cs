// Stand-in for the Unity engine's object model (Unity can't be had here): objects, game objects,
// components and transforms, with only the members the project's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>The active objects of the scene that are or hold a T.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.Cast<Object>().Prepend(o)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static void Destroy(Object obj, float t = 0) { if (obj != null) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj) { (obj as GameObject ?? (obj as Component)?.gameObject).kept = true; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation is ignored, unlike Unity, which applies it to the copy; transforms here
            // have no rotation at all.
            return Instantiate(original, (Vector3?)position);
        }

        static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Component, Component>();
            GameObject copy = source.Clone(null, map);
            if (position.HasValue) copy.transform.position = position.Value;
            copy.name = source.name + "(Clone)";
            Engine.AwakeAll(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)map[(Component)(Object)original];
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, where setting a tag that is not defined
        /// throws.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal bool activeSelf = true, kept, asset;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object", params Type[] componentTypes)
        {
            this.name = name;
            transform = Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
            foreach (Type type in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool inScene { get { return !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.inScene); } }

        /// <summary>
        /// Activating wakes scripts that are not yet awoken, but no OnEnable or OnDisable is ever
        /// sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            Engine.Awake(c);
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Only the exact name is matched, unlike Unity, which also takes a path such as a/b
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
        }

        // A copy of this object and its children, with copies of their components; map takes each
        // original component to its copy.
        internal GameObject Clone(Transform parent, Dictionary<Component, Component> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = tag;
            copy.activeSelf = activeSelf;
            copy.transform.CopyFrom(transform, parent);
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => !(c is Transform)))
                map[c] = copy.Attach(c.Copy());
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        // An engine component's copy takes its state.
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // A script's copy takes the public and [SerializeField] fields of the original; its
        // private fields start as a new instance's.
        internal override Component Copy()
        {
            var copy = (MonoBehaviour)Activator.CreateInstance(GetType());
            // Fields are copied as they are, so lists, arrays and references to objects in the
            // copied hierarchy are shared with the original, unlike Unity, which gives the copy
            // its own serialized lists and points such references at the copies.
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(copy, f.GetValue(this));
            copy.enabled = enabled;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position, scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                localScale = newParent == null ? scale : Vector3.Divide(scale, newParent.lossyScale);
            }
        }

        /// <summary>
        /// Only a direct child with the exact name is found, unlike Unity, which also takes a path.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        internal void CopyFrom(Transform original, Transform newParent)
        {
            localPosition = original.localPosition;
            localScale = original.localScale;
            SetParent(newParent, false);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax = Vector2.one, offsetMin, offsetMax;
    }
}
