// Stand-in for Unity's GameObject: the registry of live objects, components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_Placeholder;
        internal bool m_WokeAtRoot;     // a copy of a placeholder prefab made active at the root
        internal bool m_IsAsset;       // a loaded prefab: not in the scene, never active
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            s_All.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name);
            go.m_Placeholder = true;
            return go;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as the tag, and the tag lookups below just find nothing for an
        /// undefined one, unlike Unity, which rejects tags not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_IsAsset) return false;
                Transform p = m_Transform.m_Parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Always the active scene, unlike Unity, which gives the scene this object belongs to.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene(); } }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshActivation();
        }
        public void SetActiveRecursively(bool state)
        {
            m_ActiveSelf = state;
            foreach (Transform c in m_Transform.m_Children.ToArray()) c.gameObject.SetActiveRecursively(state);
            RefreshActivation();
        }

        // Calls Awake/OnEnable/OnDisable on the behaviours of this hierarchy whose state changed.
        internal void RefreshActivation()
        {
            if (m_Destroyed) return;
            bool on = activeInHierarchy;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.RefreshState(on);
                else { Behaviour b = c as Behaviour; if (b != null) b.RefreshState(on); }
            }
            foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.RefreshActivation();
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return AddComponent(componentType, false); }
        // blank: a script that a placeholder prefab holds, whose serialized references are set before it wakes.
        internal Component AddComponent(Type componentType, bool blank)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (blank) c.FillBlankControls();
            Behaviour b = c as Behaviour;
            if (b != null) b.OnAdded();
            if (c is MonoBehaviour) PlayerLoop.Register((MonoBehaviour)c);
            if (b != null) b.RefreshState(activeInHierarchy);
            return c;
        }
        public Component AddComponent(string className)
        {
            Type t = PlayerLoop.FindType(className);
            return t == null ? null : AddComponent(t);
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // A placeholder adds a missing component blank and returns it, where Unity returns
            // null; the string overload and the in-children and in-parent lookups below fall back
            // the same way for placeholders.
            if (c == null && m_Placeholder) c = CreateBlankComponent(type);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            if (m_Placeholder) { Type t = PlayerLoop.FindType(type); if (t != null) return CreateBlankComponent(t); }
            return null;
        }

        internal Component CreateBlankComponent(Type type)
        {
            // a destroyed object compares equal to null and holds nothing
            if (m_Destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            Component c = AddComponent(type, true);
            // A blank script on a copy of a placeholder prefab made at the root stands for one the prefab held, which
            // woke when the copy was made, even where the copy was put under a hidden parent since.
            Behaviour b = c as Behaviour;
            if (b != null && !b.m_Awoken && m_WokeAtRoot && m_ActiveSelf && c is MonoBehaviour)
            {
                b.m_Awoken = true;
                PlayerLoop.CallMessage((MonoBehaviour)c, "Awake", null, false);
            }
            return c;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = FindInChildren(type, includeInactive);
            GameObject art = c == null ? FindPlaceholder(includeInactive) : null;
            if (art == this) art = m_Transform.Find(type.Name).gameObject;    // a part of the art below it, not its root
            if (art != null) c = art.CreateBlankComponent(type);
            return c;
        }
        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = FindComponent(type);
            if (c != null) return c;
            foreach (Transform t in m_Transform.m_Children)
            {
                c = t.gameObject.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInParent(Type type)
        {
            // Inactive objects are searched too, unlike Unity, which returns only components on
            // active objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            if (m_Placeholder) return CreateBlankComponent(type);
            return null;
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r);
            return r.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> r)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform t in m_Transform.m_Children) t.gameObject.CollectInChildren(type, includeInactive, r);
        }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren<T>(false, results); }

        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }
        public T[] GetComponentsInParent<T>() { return Cast<T>(GetComponentsInParent(typeof(T), false)); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }

        internal static T[] Cast<T>(Component[] a)
        {
            T[] r = new T[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
            return r;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in s_All)
                {
                    if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.m_Name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                // Where no active object matches, FindArt may answer from a newly made placeholder
                // root, where Unity returns null.
                return FindArt(path);
            }
            foreach (GameObject go in s_All)
                if (!go.m_Destroyed && go.m_Name == name && go.activeInHierarchy) return go;
            return FindArt(name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in s_All)
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in s_All)
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) r.Add(go);
            return r.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // A bare object with only a Transform, unlike Unity, which also adds a mesh, a
            // renderer and a collider for the shape.
            return new GameObject(type.ToString());
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (PlayerLoop.CallMessage(mb, methodName, value, true)) received = true;
            }
            if (!received && m_Placeholder) received = SendToArtScript(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored and every object is sent DontRequireReceiver, so
            // nothing is logged when no script receives it, unlike Unity with RequireReceiver.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            // Each object gets DontRequireReceiver, so a message nobody receives logs no error
            // even with RequireReceiver, unlike Unity.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // ---- copying and destruction ----
        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(m_Name);
            go.m_Placeholder = m_Placeholder;
            go.m_IsAsset = false;
            go.m_Tag = m_Tag; go.m_Layer = m_Layer;
            go.m_ActiveSelf = false; // no messages until the copy is complete
            map[this] = go;
            map[m_Transform] = go.m_Transform;
            go.m_Transform.CopyLocalFrom(m_Transform);
            foreach (Component c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                map[c] = c.CloneComponent(go);
            }
            foreach (Transform ch in m_Transform.m_Children)
            {
                GameObject child = ch.gameObject.CloneHierarchy(map);
                child.m_Transform.SetParent(go.m_Transform, false);
            }
            go.m_ActiveSelf = m_ActiveSelf;
            return go;
        }

        internal void DestroyHierarchy()
        {
            if (m_Destroyed) return;
            foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.gameObject.DestroyHierarchy();
            foreach (Component c in m_Components.ToArray())
                if (!(c is Transform)) c.DestroyComponent();
            if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            m_Transform.m_Destroyed = true;
            m_Destroyed = true;
            s_All.Remove(this);
        }
    }
}
