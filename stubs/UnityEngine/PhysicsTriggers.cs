// Stand-in for Unity's trigger events: once a frame, after FixedUpdate, a trigger collider that meets another collider
// (one of the two on a Rigidbody) sends OnTriggerEnter to the behaviours of both objects, and OnTriggerExit when they part.
// Colliders meet when their bounding spheres overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class PlayerLoop
    {
        static readonly Dictionary<long, KeyValuePair<Collider, Collider>> s_TriggerPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// Unity also sends OnTriggerStay on every physics step while a pair stays in contact. This
        /// stub sends only OnTriggerEnter and OnTriggerExit.
        /// </summary>
        static void StepTriggers()
        {
            List<Collider> colliders = new List<Collider>();
            bool anyBody = false;
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    Collider col = c as Collider;
                    if (col != null && !col.m_Destroyed && col.enabled) colliders.Add(col);
                    else if (c is Rigidbody && !c.m_Destroyed) anyBody = true;
                }
            }
            if (!anyBody && s_TriggerPairs.Count == 0) return;

            Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    float ra, rb;
                    Vector3 ca = SphereOf(a, out ra), cb = SphereOf(b, out rb);
                    if ((ca - cb).sqrMagnitude > (ra + rb) * (ra + rb)) continue;
                    long key = PairKey(a, b);
                    touching[key] = new KeyValuePair<Collider, Collider>(a, b);
                    if (!s_TriggerPairs.ContainsKey(key)) entered.Add(touching[key]);
                }
            }
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in s_TriggerPairs)
                if (!touching.ContainsKey(p.Key)) exited.Add(p.Value);
            s_TriggerPairs.Clear();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> p in touching) s_TriggerPairs.Add(p.Key, p.Value);
            foreach (KeyValuePair<Collider, Collider> p in exited)
            {
                SendTrigger(p.Key, p.Value, "OnTriggerExit");
                SendTrigger(p.Value, p.Key, "OnTriggerExit");
            }
            foreach (KeyValuePair<Collider, Collider> p in entered)
            {
                SendTrigger(p.Key, p.Value, "OnTriggerEnter");
                SendTrigger(p.Value, p.Key, "OnTriggerEnter");
            }
        }

        static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static Vector3 SphereOf(Collider c, out float radius)
        {
            Vector3 s = c.transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            CapsuleCollider capsule = c as CapsuleCollider;
            if (capsule != null) { radius = Mathf.Max(capsule.radius, capsule.height * 0.5f) * scale; return c.transform.TransformPoint(capsule.center); }
            SphereCollider sphere = c as SphereCollider;
            if (sphere != null) { radius = sphere.radius * scale; return c.transform.TransformPoint(sphere.center); }
            Bounds b = c.bounds;
            radius = b.extents.magnitude;
            return b.center;
        }

        static void SendTrigger(Collider self, Collider other, string message)
        {
            if (self.m_Destroyed || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && IsRunning(mb)) CallMessage(mb, message, other, true);
            }
        }
    }
}
