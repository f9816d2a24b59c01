// Stand-in for Unity's GameObject: components, activity, tags, messages, Find.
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

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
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
            // Inactive GameObjects are searched too, while Unity's GetComponentInParent without
            // includeInactive skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Calls the method of that name on each script here; none need have it.</summary>
        public void SendMessage(string methodName, object value) => Host.SendMessage(this, methodName, value);

        /// <summary>The first active live object of that name.</summary>
        public static GameObject Find(string name) => Host.LiveObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }
}
