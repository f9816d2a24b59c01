// Stand-in for Unity's Object, Component and Behaviour: names, Unity's "destroyed == null" rule,
// Instantiate (hierarchy copy with references remapped), Destroy, Find helpers.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        string _name = "";

        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        internal Object ShallowCopy()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++nextId;
            o.OnCopied();
            return o;
        }
        /// <summary>Lets a copy take its own collections (a material's values, a texture's pixels).</summary>
        internal virtual void OnCopied() { }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.ScheduleDestroy(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Host.DestroyNow(obj);
        }

        public static Object Instantiate(Object original) => Instantiate(original, null);
        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Host.Clone(original, parent);
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        /// <summary>
        /// Only components of live, active objects are searched, so
        /// FindObjectOfType&lt;GameObject&gt;() and FindObjectsOfType&lt;GameObject&gt;() find
        /// nothing here. Unity also returns active GameObjects for these calls.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>Components of type T on active live objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
            => Host.LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour) Host.Refresh(go); }
        }
    }
}
