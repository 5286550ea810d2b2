using UnityEngine;

namespace EventTriggerSystem
{
    /// <summary>
    /// Base of every trigger and trigger item (events, states, actions). An object is switched on and off
    /// with SetActive, which calls OnActive / OnDeActive.
    /// </summary>
    public class EventTriggerObject : ScriptableObject
    {
        [System.NonSerialized]
        public bool Active = false;

        public EventTriggerObject()
        {
        }

        public void SetActive(bool active)
        {
            Active = active;
            if (active)
                OnActive();
            else
                OnDeActive();
        }

        public virtual void OnActive()
        {
        }

        public virtual void OnDeActive()
        {
        }
    }
}
