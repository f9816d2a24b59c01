// Stand-in for Unity's GameObject: components, activity, tags/layers, messages, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool _active = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { go = this };
            this.components.Add(transform);
            Host.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && (transform.parent == null || transform.parent.go.activeInHierarchy);
        /// <summary>Asset (prefab) objects belong to no scene: no messages, not found.</summary>
        internal bool IsAsset => transform.root.go.asset;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Host.Refresh(this);
        }
        internal void SetActiveSilently(bool value) => _active = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in rc.Types)
                    if (GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool inactive)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.go, list, inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Host.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Finds an active live object by name, or by path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            string first = rooted ? parts[1] : parts[0];
            string rest = string.Join("/", parts.Skip(rooted ? 2 : 1));
            foreach (GameObject go in Host.LiveObjects())
            {
                if (go.name != first || !go.activeInHierarchy || (rooted && go.transform.parent != null)) continue;
                if (rest.Length == 0) return go;
                Transform t = go.transform.Find(rest);
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
    }
}
