// Stand-in for the engine's player loop (a stand-in-only API): runs frames, sends Unity's messages found by
// reflection, keeps invokes, coroutines and pending destroys; makes Instantiate copies and placeholder prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Invocation { public MonoBehaviour mb; public string name; public float due; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;
        const float Eps = 1e-4f;

        #region Frames

        /// <summary>Runs one frame: pending Starts, due Invokes, coroutine steps, Update and destroys;
        /// then Time advances by deltaTime.</summary>
        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            try
            {
                RunStarts();
                foreach (Invocation inv in invokes.Where(i => i.due <= Time.time + Eps).OrderBy(i => i.due).ToList())
                {
                    if (invokes.Remove(inv) && inv.mb) Call(inv.mb, FindMethod(inv.mb.GetType(), inv.name, true), null);
                }
                // Coroutines resume here, before any Update of the frame. In Unity, a coroutine
                // that yields null resumes only after every Update call of that frame. So work
                // split between Update and a coroutine runs in a different order here than in the
                // engine.
                StepCoroutines();
                // This loop sends only Update each frame. Unlike Unity's player loop, it never
                // sends FixedUpdate or LateUpdate.
                foreach (MonoBehaviour mb in Behaviours()) if (mb.isOn && mb.started) Call(mb, "Update");
                var due = destroys.ToList();
                destroys.Clear();
                foreach (Object d in due) if (d) DestroyNow(d);
            }
            finally
            {
                Input.down.Clear();
                Time.time += deltaTime;
                Time.frameCount++;
                inFrame = false;
            }
        }

        /// <summary>Destroys every object at once (OnDisable/OnDestroy run) and clears time, assets,
        /// input, invokes, coroutines, opened URLs and shader globals.</summary>
        public static void Reset()
        {
            // OnDestroy handlers may make new objects (singletons): repeat, then drop what is left.
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                foreach (GameObject go in objects.ToArray())
                    if (go && go.transform.parent == null) DestroyNow(go);
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.mousePosition = Vector3.zero;
            Application.Reset();
            Shader.globals.Clear();
            Time.time = 0f;
            Time.deltaTime = 1f / 60f;
            Time.frameCount = 0;
        }

        /// <summary>Registers what Resources.Load(path) returns; a GameObject becomes an asset
        /// (no messages, not found by Find/FindObjectsOfType).</summary>
        public static void AddAsset(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.asset = true;
                Refresh(go);
            }
            Resources.assets[path] = asset;
        }

        /// <summary>Presses (down) or releases a key; GetKeyDown holds until the next frame ends.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) Input.held.Remove(key);
            else if (Input.held.Add(key)) Input.down.Add(key);
        }

        static void RunStarts()
        {
            while (true)
            {
                var pending = Behaviours().Where(mb => mb.isOn && !mb.started).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (!mb.isOn || mb.started) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
            => objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Register(GameObject go) => objects.Add(go);
        internal static List<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.IsAsset).ToList();

        #endregion

        #region Messages

        /// <summary>A method of that name (private ones and base classes' included) with at most one
        /// parameter, or none when noArgs.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool noArgs = false)
        {
            var key = (type, noArgs ? name + "()" : name);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (noArgs ? 0 : 1));
            return methods[key] = found;
        }

        static void Call(MonoBehaviour mb, string name) => Call(mb, FindMethod(mb.GetType(), name), null);
        static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            if (m == null) return;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { arg == null && p.IsValueType ? Activator.CreateInstance(p) : arg };
            }
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go || !go.activeInHierarchy) return;
            // If no component defines the name, the message is dropped without a word. Unity's
            // GameObject.SendMessage, with its default RequireReceiver option, logs an error when
            // nothing receives the message.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb) Call(mb, FindMethod(mb.GetType(), name), value);
        }

        /// <summary>Brings each MonoBehaviour under go to its state: Awake once when first in an active
        /// live hierarchy, OnEnable/OnDisable as active-and-enabled changes.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go) return;
            bool live = !go.IsAsset;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb || mb.go != go) continue;
                if (live && go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                bool on = live && mb.awoken && mb && mb.enabled && go.activeInHierarchy;
                if (on && !mb.isOn)
                {
                    mb.isOn = true;
                    Call(mb, "OnEnable");
                }
                else if (!on && mb.isOn)
                {
                    mb.isOn = false;
                    if (!go.activeInHierarchy) StopCoroutines(mb);
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.go);
        }

        #endregion

        #region Invoke and coroutines

        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            if (FindMethod(mb.GetType(), name, true) == null)
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
            else
                invokes.Add(new Invocation { mb = mb, name = name, due = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == mb).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        /// <summary>Runs a coroutine until its next wait; nested IEnumerators run inside it.</summary>
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); break; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.frame = inFrame ? Time.frameCount : -1;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        /// <summary>Whatever a coroutine yields (null, a finished AsyncOperation) it resumes in the next frame.</summary>
        static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner) { coroutines.Remove(co); continue; }
                if (co.frame != Time.frameCount) Step(co);
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj) => destroys.Add(obj);

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.go).ToList();
                var mbs = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in mbs) if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                foreach (MonoBehaviour mb in mbs) if (mb.awoken) Call(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                CancelInvoke(mb, null);
                StopCoroutines(mb);
            }
        }

        #endregion

        #region Copies and placeholders

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) if (!(c is Transform)) Remap(c, map);
            if (parent == null && src.transform.parent != null)
            {
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
                root.transform.localScale = src.transform.lossyScale;
            }
            if (parent != null) root.transform.SetParent(parent, false);
            Refresh(root);
            return map[original];
        }

        static readonly Type[] Copied = { typeof(List<>), typeof(Dictionary<,>), typeof(HashSet<>) };

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag };
            dst.SetActiveSilently(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // ShallowCopy copies every field, private and non-serialized ones included, so
                // those values carry over to the clone. Unity's Instantiate copies only serialized
                // fields and leaves the others at their initial values.
                var copy = (Component)c.ShallowCopy();
                copy.go = dst;
                if (copy is MonoBehaviour mb) mb.awoken = mb.isOn = mb.started = false;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = CopyTree(child.go, map).transform;
                t.SetParentQuietly(dst.transform);
            }
            return dst;
        }

        /// <summary>Points a copy's references into the original hierarchy at the copies; arrays and
        /// generic collections get their own (shallow) copies.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out Object m)) f.SetValue(c, m); }
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (v != null && v.GetType().IsGenericType && Copied.Contains(v.GetType().GetGenericTypeDefinition()))
                    {
                        object copy = v.GetType().GetConstructors().First(k => k.GetParameters().Length == 1
                            && k.GetParameters()[0].ParameterType.IsAssignableFrom(v.GetType())).Invoke(new[] { v });
                        if (copy is IList list)
                            for (int i = 0; i < list.Count; i++)
                                if (list[i] is Object e && map.TryGetValue(e, out Object m)) list[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>Builds a blank prefab asset for a component type: the component plus, for each
        /// serialized Component/GameObject field (one element for arrays and lists), a child named after
        /// the field carrying that type; filled the same way for types of the same assembly.</summary>
        public static GameObject MakePlaceholder(Type componentType)
        {
            var root = new GameObject(componentType.Name) { asset = true };
            Fill(root, componentType, new HashSet<Type>());
            return root;
        }

        static Component Fill(GameObject go, Type type, HashSet<Type> path)
        {
            Component c = go.GetComponent(type) ?? go.AddComponent(type);
            path.Add(type);
            for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    Type ft = f.FieldType;
                    Type elem = ft.IsArray ? ft.GetElementType()
                        : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    if (elem == null && Usable(ft)) f.SetValue(c, MakeChild(go, f.Name, ft, type.Assembly, path));
                    else if (elem != null && Usable(elem))
                    {
                        object item = MakeChild(go, f.Name, elem, type.Assembly, path);
                        if (ft.IsArray)
                        {
                            Array a = Array.CreateInstance(elem, 1);
                            a.SetValue(item, 0);
                            f.SetValue(c, a);
                        }
                        else
                        {
                            var list = (IList)(f.GetValue(c) ?? Activator.CreateInstance(ft));
                            list.Add(item);
                            f.SetValue(c, list);
                        }
                    }
                }
            path.Remove(type);
            return c;
        }

        static bool Usable(Type t) => t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);

        static Object MakeChild(GameObject parent, string name, Type type, Assembly own, HashSet<Type> path)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            return type.Assembly == own && !path.Contains(type) ? Fill(child, type, path) : child.AddComponent(type);
        }

        #endregion
    }
}
