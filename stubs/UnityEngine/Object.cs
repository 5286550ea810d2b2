// Stand-in for Unity's UnityEngine.Object: names, destroyed-object null semantics, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public partial class Object
    {
        static int s_NextId = 1;
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal int m_InstanceId;

        public Object() { m_InstanceId = s_NextId++; }

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.m_GameObject, null)) return c.m_GameObject.m_Name;
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public int GetInstanceID() { return m_InstanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
        public override int GetHashCode() { return m_InstanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            DestroyNow(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { go.DestroyHierarchy(); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform && c.m_GameObject != null) { c.m_GameObject.DestroyHierarchy(); return; }
                c.DestroyComponent();
                return;
            }
            obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original) { return CloneObject(original, null, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return CloneObject(original, parent, false, Vector3.zero, Quaternion.identity); }
        /// <summary>
        /// instantiateInWorldSpace is ignored, and the copy is always parented keeping its local
        /// position, rotation and scale. Unity does that only when the flag is false; with true it
        /// keeps the world pose instead.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneObject(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneObject(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return CloneObject(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent, false, Vector3.zero, Quaternion.identity); }
        /// <summary>
        /// worldPositionStays is ignored in the same way, so true gives the same result as false
        /// here, unlike Unity.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)CloneObject(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneObject(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)CloneObject(original, parent, true, position, rotation); }

        static Object CloneObject(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if (srcGo == null)
            {
                // MemberwiseClone makes a shallow copy, so arrays, lists and other reference
                // fields stay shared with the original. Unity copies serialized fields, so
                // serialized arrays and lists in its copy are new objects.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceId = s_NextId++;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = srcGo.CloneHierarchy(map);
            clone.m_Name = srcGo.m_Name + "(Clone)";
            // fields of the copied components that point into the original hierarchy point into the copy
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Value is Component && !(kv.Value is Transform)) RemapFields(kv.Value, map);
            }
            // placed before its behaviours wake, as Unity does
            bool active = clone.m_ActiveSelf;
            clone.m_ActiveSelf = false;
            if (parent != null) clone.transform.SetParent(parent, false);
            if (placed) { clone.transform.position = position; clone.transform.rotation = rotation; }
            clone.m_ActiveSelf = active;
            clone.m_WokeAtRoot = clone.m_Placeholder && parent == null && active;
            clone.RefreshActivation();
            if (srcComp != null) return map[srcComp];
            return clone;
        }

        static void RemapFields(object obj, Dictionary<Object, Object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        Object v = f.GetValue(obj) as Object;
                        Object n;
                        if (!ReferenceEquals(v, null) && map.TryGetValue(v, out n)) f.SetValue(obj, n);
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array a = f.GetValue(obj) as Array;
                        if (a == null) continue;
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                        {
                            Object v = b.GetValue(i) as Object; Object n;
                            if (!ReferenceEquals(v, null) && map.TryGetValue(v, out n)) b.SetValue(n, i);
                        }
                        f.SetValue(obj, b);
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList a = f.GetValue(obj) as IList;
                        if (a == null) continue;
                        IList b = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object o in a)
                        {
                            Object v = o as Object; Object n;
                            b.Add(!ReferenceEquals(v, null) && map.TryGetValue(v, out n) ? n : o);
                        }
                        f.SetValue(obj, b);
                    }
                }
            }
        }

        // ---- finding ----
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
        /// <summary>
        /// This runs the same search as FindObjectsOfType, so inactive objects are left out.
        /// Unity's FindObjectsOfTypeAll also returns inactive objects and loaded assets.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return FindObjectsOfType(type); }
    }
}
