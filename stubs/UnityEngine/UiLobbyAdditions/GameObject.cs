// Stand-in for Unity's GameObject: a game script on a blank placeholder gets the objects that its prefab's
// fields would point at (a blank child named after the field), before its Awake, as the prefab would give them.
using System;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject
    {
        static int s_FillDepth;

        void FillPrefabReferences(Component c)
        {
            if (s_FillDepth > 2 || c.GetType().Assembly.GetName().Name != "Assembly-CSharp") return;
            s_FillDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && t.Assembly == c.GetType().Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
                        if (f.FieldType != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract)) continue;
                        GameObject child = CreatePlaceholder(f.Name);
                        child.m_Transform.SetParent(m_Transform, false);
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.GetComponent(f.FieldType));
                    }
                }
            }
            finally { s_FillDepth--; }
        }
    }
}
