/*
 * Base for trigger conditions raised through the trigger manager. RegisterEvent subscribes OnEvent
 * for one episode, and each raised event calls the single registered callback only when the
 * subclass's Verify accepts its arguments. CleanEvent removes the same handler for the same
 * episode.
 */
using System;

namespace EventTriggerSystem
{
    public abstract class Event : EventTriggerItem
    {
        public abstract bool Verify(EventArgs e);
        protected Event()
        {
        }
        System.Action _EventFunc { get; set; }

        public void RegEventFunc(System.Action func)
        {
            _EventFunc = func;
        }

        public void OnEvent(object sender, EventArgs e)
        {
            if (Verify(e) == true)
            {
                if (_EventFunc != null)
                {
                    _EventFunc();
                }
            }
        }

        public void RegisterEvent(int episode)
        {
            foundation.NrTSingleton<EventTriggerManager>.Instance.RegEvent(this.GetType(), this.OnEvent, episode);
        }

        public void CleanEvent(int episode)
        {
            foundation.NrTSingleton<EventTriggerManager>.Instance.ClearEvnet(this.GetType(), this.OnEvent, episode);
        }
    }
}
