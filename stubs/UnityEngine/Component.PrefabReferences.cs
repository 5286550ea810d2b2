// Stand-in for Unity's prefab references: a script on a prefab has its serialized fields pointing at the prefab's
// own children (widgets, other scripts, arrays of them); on a blank placeholder they are blank children named
// after the field.
using System;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component
    {
        const int FillLevels = 3;
        static int s_FillDepth;

        // Fills the null serialized references (a component, a GameObject, or the elements of an array of them)
        // of a script or widget made blank on a placeholder, a few levels deep.
        internal void FillBlankControls()
        {
            if (GetType().Assembly == typeof(Component).Assembly || s_FillDepth >= FillLevels) return;
            s_FillDepth++;
            try
            {
                for (Type t = GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!IsSerialized(f)) continue;
                        Array array = f.GetValue(this) as Array;
                        if (f.FieldType.IsArray && array != null && IsBlankable(f.FieldType.GetElementType()))
                        {
                            for (int i = 0; i < array.Length; i++)
                                if (array.GetValue(i) == null) array.SetValue(BlankChild(f.Name + i, f.FieldType.GetElementType()), i);
                        }
                        else if (IsBlankable(f.FieldType) && f.GetValue(this) == null)
                            f.SetValue(this, BlankChild(f.Name, f.FieldType));
                    }
                }
            }
            finally
            {
                s_FillDepth--;
            }
        }

        static bool IsBlankable(Type type)
        {
            return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
        }

        object BlankChild(string name, Type type)
        {
            GameObject child = transform.CreatePlaceholderChild(name).gameObject;
            return type == typeof(GameObject) ? child : child.GetComponent(type);
        }
    }
}
