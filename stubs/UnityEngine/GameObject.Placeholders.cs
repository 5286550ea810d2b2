// Stand-in for Unity's GameObject: an object holding loaded art that isn't there (a blank placeholder under it)
// finds the art's scripts in that placeholder; a message handed to a placeholder with the data of a script (a type
// declared in that script, or holding a field of it, as a list row's data is declared in its row script or keeps its
// row) reaches that script, made blank; a placeholder scene answers a lookup of its art with blank objects (see
// SceneManager).
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        // This object when it is a placeholder, else its first placeholder below (breadth first).
        internal GameObject FindPlaceholder(bool includeInactive)
        {
            if (m_Placeholder) return this;
            System.Collections.Generic.Queue<Transform> queue = new System.Collections.Generic.Queue<Transform>(m_Transform.m_Children);
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue().gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go.m_Placeholder) return go;
                foreach (Transform t in go.m_Transform.m_Children) queue.Enqueue(t);
            }
            return null;
        }

        static readonly System.Collections.Generic.List<GameObject> s_ArtRoots = new System.Collections.Generic.List<GameObject>();

        // What a placeholder scene holds under a path that nothing live answers: a blank root of that scene, made once
        // (what was made and is now hidden is not found, as Unity finds only active objects). Not a name the code gives
        // its own objects: the name a script gives the object it is made on, its NAME constant or else its class name,
        // alone or after '@' or '_' (UILobby, GroupCenter, @EventManager, _Battle; the map's "Battle" is art).
        static GameObject FindArt(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            string name = parts[parts.Length - 1];
            System.Type script = PlayerLoop.FindType(name.TrimStart('@', '_'));
            System.Reflection.FieldInfo nameField = script == null ? null : script.GetField("NAME", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            bool namedByCode = script != null && typeof(MonoBehaviour).IsAssignableFrom(script) && (nameField == null || name.Equals(nameField.GetValue(null)));
            if (UnityEngine.SceneManagement.SceneManager.s_Placeholders.Count == 0 || namedByCode) return null;
            s_ArtRoots.RemoveAll(r => r.m_Destroyed);
            if (s_ArtRoots.Exists(r => r.m_Name == parts[0])) return null;
            // Where Unity's Find gives null, this makes a blank root and searches again, so Find
            // can return an object no script created.
            s_ArtRoots.Add(CreatePlaceholder(parts[0]));
            return Find(path);
        }

        // The message's value, or the items of an object[] value, names the script the art holds here: the script that
        // declares the item's type or that a field of the item is (a list row's data keeps its row), with the method.
        internal bool SendToArtScript(string methodName, object value)
        {
            object[] items = value as object[] ?? new object[] { value };
            foreach (object item in items)
            {
                if (item == null) continue;
                System.Collections.Generic.List<System.Type> named = new System.Collections.Generic.List<System.Type>();
                for (System.Type t = item.GetType().DeclaringType; t != null; t = t.DeclaringType) named.Add(t);
                foreach (System.Reflection.FieldInfo f in item.GetType().GetFields()) named.Add(f.FieldType);
                foreach (System.Type t in named)
                {
                    if (!typeof(MonoBehaviour).IsAssignableFrom(t) || t.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) == null) continue;
                    MonoBehaviour script = CreateBlankComponent(t) as MonoBehaviour;
                    return script != null && PlayerLoop.CallMessage(script, methodName, value, true);
                }
            }
            return false;
        }
    }
}
