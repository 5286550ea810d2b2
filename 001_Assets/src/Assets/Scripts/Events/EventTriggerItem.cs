/*
 * Common base for events, states and actions; the owning trigger sets Parent when it activates
 * each item.
 */
using System;

namespace EventTriggerSystem
{
    public class EventTriggerItem : EventTriggerObject
    {
        [NonSerialized]
        public EventTrigger Parent = null;

        public EventTriggerItem()
            : base()
        {
        }

        public virtual string GetComment()
        {
            return string.Empty;
        }
    }
}
