/*
 * A ScriptableObject holding the triggers of one event together with its event kind, which
 * supplies the episode and event numbers used in file names. SetActive switches the whole group:
 * when on, each trigger follows its own Enable flag, but only if it has at least one event or
 * state condition; when off, every trigger is switched off. SetTriggerActive changes one trigger
 * by name and does nothing while the group is off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EventTriggerSystem
{
    public class EventTriggerGroup : ScriptableObject
    {
        public bool Active = false;
        private EventKind _EventKind = new EventKind();

        public List<EventTrigger> TriggerList = new List<EventTrigger>();

        public EventTriggerGroup()
        {
        }

        public int EpisodeNumber
        {
            get { return _EventKind.Episode; }
        }

        public long EventNumber
        {
            get { return _EventKind.EventNumber; }
        }

        public string EventKind
        {
            // Exposed as the kind's string form; the setter hands the string to SetEventKind, and
            // Save refuses an empty value.
            get { return _EventKind.GetEventKind(); }
            set { _EventKind.SetEventKind(value); }
        }

        public void SetActive(bool active)
        {
            this.Active = active;
            for (int i = 0; i < TriggerList.Count; ++i)
            {
                EventTrigger trigger = TriggerList[i];

                if (Active == true)
                {
                    // A trigger with only actions could never be fired by an event, so it is kept
                    // inactive even when enabled.
                    if (trigger.ConditionCount > 0)
                    {
                        trigger.SetActive(trigger.Enable);
                    }
                    else
                    {
                        trigger.SetActive(false);
                    }
                }
                else
                {
                    trigger.SetActive(false);
                }
            }
        }

        public void SetTriggerActive(string eventtriggername, bool active)
        {
            if (this.Active == false)
                return;

            EventTrigger trigger = Find(eventtriggername);
            if (trigger != null)
            {
                trigger.SetActive(active);
            }
        }

        public EventTrigger Find(string eventtriggername)
        {
            // Returns the first trigger with a matching name, or null when none matches.
            return TriggerList.Find(delegate(EventTrigger trigger)
            {
                if (trigger.Name == eventtriggername) 
                    return true; 
                    
                return false; 
            });
        }

        public void SetEventKind(EventKind eventkind)
        {
            _EventKind.SetEventKind(eventkind);
        }
    }
}
