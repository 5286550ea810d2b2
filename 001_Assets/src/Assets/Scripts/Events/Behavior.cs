/*
 * Base for trigger actions that run as a chain on an active-state queue. Enable queues two steps
 * in order: one runs the subclass's Execute, and the other checks IsNext and, once it holds,
 * enables the linked NextItem on the same queue. Init runs after both steps are queued. While the
 * manager's SkipEvent flag is set, Enable queues nothing and passes straight to the next action,
 * except that an Action_EventStageExit clears the flag first and so still runs.
 */
using System;
using InHouse.Framework.ActiveState;

namespace EventTriggerSystem
{
    public abstract class Action : EventTriggerItem
    {
        /// <summary>
        /// Set by EventTrigger.StartAction before the chain begins; null ends the chain.
        /// </summary>
        [NonSerialized]
        public Action NextItem = null;

        public abstract void Init();
        public abstract bool Execute();
        public abstract bool IsNext();

        protected Action()
        {
        }

        public bool Enable(IActiveStateContainer iasc)
        {
            string name = this.GetType().Name;
            if (name.CompareTo("Action_EventStageExit") == 0) foundation.NrTSingleton<EventTriggerManager>.Instance.SkipEvent = false;

            if (foundation.NrTSingleton<EventTriggerManager>.Instance.SkipEvent == true)
            {
                this.ExecuteNextBehavior(iasc);
                return false;
            }

            // 0 : 순서대로 들어간다.
            iasc.Enqueue(new ActiveStateDelegate(Execute));
            iasc.Enqueue(new ActiveStateDelegate(PopNext));

            this.Init();

            return false;
        }

        private void ExecuteNextBehavior(IActiveStateContainer iasc)
        {
            if (NextItem != null)
            {
                NextItem.Enable(iasc);
            }
        }

        private bool Execute(IActiveStateContainer iasc)
        {
            // A false result from the subclass deactivates this item as well as being returned to
            // the queue.
            bool IsNext = this.Execute();
            if (IsNext == false)
            {
                SetActive(false);
            }

            return IsNext;
        }

        private bool PopNext(IActiveStateContainer iasc)
        {
            if (this.IsNext())
            {
                ExecuteNextBehavior(iasc);
                return false;
            }

            return true;
        }
    }
}
