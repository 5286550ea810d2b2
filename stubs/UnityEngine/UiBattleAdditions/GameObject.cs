// Stand-in for Unity's GameObject: an object holding loaded art that isn't there (a blank placeholder under it)
// finds the art's scripts in that placeholder.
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
    }
}
