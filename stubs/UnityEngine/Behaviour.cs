// Stand-in for Unity's Behaviour: a component that can be enabled; drives Awake/OnEnable/OnDisable.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null) RefreshState(m_GameObject.activeInHierarchy);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_OnEnableCalled; } }

        internal virtual void OnAdded() { }

        internal void RefreshState(bool objectActive)
        {
            if (m_Destroyed) return;
            MonoBehaviour mb = this as MonoBehaviour;
            if (objectActive && !m_Awoken)
            {
                m_Awoken = true;
                if (mb != null) PlayerLoop.CallMessage(mb, "Awake", null, false);
                if (m_Destroyed) return;
            }
            bool on = objectActive && m_Enabled;
            if (on && !m_OnEnableCalled)
            {
                m_OnEnableCalled = true;
                if (mb != null) PlayerLoop.CallMessage(mb, "OnEnable", null, false);
            }
            else if (!on && m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                if (mb != null)
                {
                    PlayerLoop.CallMessage(mb, "OnDisable", null, false);
                    if (!objectActive) mb.StopAllCoroutines();
                }
            }
        }

        internal override void DestroyComponent()
        {
            if (m_Destroyed) return;
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null)
            {
                if (m_OnEnableCalled) { m_OnEnableCalled = false; PlayerLoop.CallMessage(mb, "OnDisable", null, false); }
                if (m_Awoken) PlayerLoop.CallMessage(mb, "OnDestroy", null, false);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            base.DestroyComponent();
        }
    }
}
