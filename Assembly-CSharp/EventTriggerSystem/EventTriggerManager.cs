/*
 * Keeps the loaded trigger groups, a lazily made event handler per episode, and a queue of running
 * triggers. Load and AddTriggerGroup wire every trigger's onTriggerEvent to _OnTriggerEvent.
 * OnEvent hands game events to the episode's handler unless paused. Triggers queued with
 * EnUpdateQueue are stepped by Update each frame until they turn inactive, and are then dropped
 * with onTriggerEnd. InitEventData and EventPause(true) empty the queue without those end calls.
 */
using System;
using System.Collections.Generic;
using foundation;
using UnityEngine;

namespace EventTriggerSystem
{
    /// <summary>
    /// Holds the loaded trigger groups (one per event kind "episode.event"), sends the game's events
    /// (Event_X types) to the triggers of an episode that listen for them, and runs the actions of the
    /// triggers that went off, one frame at a time, until they end.
    /// </summary>
    public class EventTriggerManager : NrTSingleton<EventTriggerManager>
    {
        public delegate void OnTriggerEvent(EventTrigger trigger);
        public delegate void OnTriggerEnd(EventTrigger trigger);
        public delegate void OnTriggerStart(EventKind eventkind);

        /// <summary>How many events an episode holds and to which act it belongs (eventinfo.ndt).</summary>
        public class clEventEpisodeInfo
        {
            public int EpisodeCount;
            public int ActNumber;
        }

        public List<EventTriggerGroup> TriggerInfoList = new List<EventTriggerGroup>();

        private Dictionary<int, EventHandler> _EpisodeHandlers = new Dictionary<int, EventHandler>();
        private List<EventTrigger> _UpdateQueue = new List<EventTrigger>();
        /// <summary>
        /// While true, OnEvent drops incoming events; they are not kept for later.
        /// </summary>
        private bool _Pause = false;

        /// <summary>
        /// A set onTriggerEvent replaces the default firing of a trigger; onTriggerStart hears a
        /// newly queued trigger and onTriggerEnd one that left the queue.
        /// </summary>
        public OnTriggerEnd onTriggerEnd = null;
        public OnTriggerStart onTriggerStart = null;
        public OnTriggerEvent onTriggerEvent = null;

        /// <summary>Set while the player skips a scene: the actions that follow are passed over.</summary>
        public bool SkipEvent { get; set; }

        private EventTriggerManager()
        {
        }

        /// <summary>
        /// Groups are switched off before being dropped, but queued triggers are cleared without
        /// SetActive(false) or onTriggerEnd, and the three hooks are kept.
        /// </summary>
        public void InitEventData()
        {
            for (int i = 0; i < TriggerInfoList.Count; ++i)
            {
                TriggerInfoList[i].SetActive(false);
            }
            TriggerInfoList.Clear();
            _EpisodeHandlers.Clear();
            _UpdateQueue.Clear();
            _Pause = false;
            SkipEvent = false;
        }

        //---------------------------------------------------------------
        // events
        private EventHandler GetHandler(int episode)
        {
            EventHandler handler;
            // The first call for an episode makes its handler, so registering, clearing or sending
            // an event for a new episode each create one.
            if (!_EpisodeHandlers.TryGetValue(episode, out handler))
            {
                handler = new EventHandler();
                _EpisodeHandlers.Add(episode, handler);
            }
            return handler;
        }

        public void RegEvent(Type type, System.EventHandler handlefunc, int episode)
        {
            GetHandler(episode).RegEvent(type, handlefunc);
        }

        public void ClearEvnet(Type type, System.EventHandler handlefunc, int episode)
        {
            GetHandler(episode).CleanEvent(type, handlefunc);
        }

        public void OnEvent(int episode, Type type, params object[] values)
        {
            if (_Pause)
                return;

            GetHandler(episode).OnEvent(type, values);
        }

        //---------------------------------------------------------------
        // trigger groups
        public EventTriggerGroup FindInfo(EventKind eventkind)
        {
            for (int i = 0; i < TriggerInfoList.Count; ++i)
            {
                EventTriggerGroup group = TriggerInfoList[i];
                // Returns the first match; AddTriggerGroup(eventkind, triggers) does not check for
                // an existing group, so a later group of the same kind is never found here.
                if (group.EpisodeNumber == eventkind.Episode && group.EventNumber == eventkind.EventNumber)
                    return group;
            }
            return null;
        }

        public bool Load(EventKind eventkind)
        {
            // An already loaded kind counts as success without its file being read again.
            if (FindInfo(eventkind) != null)
                return true;

            EventTrigger[] triggers = EventTriggerEditUtil.LoadFile(eventkind);
            if (triggers == null)
            {
                Debug.LogWarning(string.Format("EventTriggerManager::Load() - no trigger file : {0}", eventkind.GetEventKind()));
                return false;
            }

            return AddTriggerGroup(eventkind, triggers);
        }

        public bool AddTriggerGroup(EventKind eventkind)
        {
            // Unlike Load, an existing group gives false here.
            if (FindInfo(eventkind) != null)
                return false;

            return AddTriggerGroup(eventkind, new EventTrigger[0]);
        }

        public bool AddTriggerGroup(EventKind eventkind, EventTrigger[] triggers)
        {
            // Nothing here activates the group or its triggers; SetActive(eventkind, true) does
            // that.
            EventTriggerGroup group = ScriptableObject.CreateInstance<EventTriggerGroup>();
            group.SetEventKind(eventkind);
            for (int i = 0; i < triggers.Length; ++i)
            {
                EventTrigger trigger = triggers[i];
                trigger.SetEventKind(eventkind);
                trigger.onTriggerEvent = _OnTriggerEvent;
                group.TriggerList.Add(trigger);
            }
            TriggerInfoList.Add(group);
            return true;
        }

        public bool DeleteTriggerGroup(EventKind eventkind)
        {
            EventTriggerGroup group = FindInfo(eventkind);
            if (group == null)
                return false;

            group.SetActive(false);
            TriggerInfoList.Remove(group);
            return true;
        }

        public void SetActive(EventKind eventkind, bool active)
        {
            EventTriggerGroup group = FindInfo(eventkind);
            if (group != null)
            {
                group.SetActive(active);
            }
        }

        private void _OnTriggerEvent(EventTrigger trigger)
        {
            // A set hook takes over: the trigger's own OnTrigger is then not called from here.
            if (onTriggerEvent != null)
                onTriggerEvent(trigger);
            else
                trigger.OnTrigger();
        }

        //---------------------------------------------------------------
        // running triggers
        public bool IsTriggerAction()
        {
            return _UpdateQueue.Count > 0;
        }

        public void EnUpdateQueue(EventTrigger trigger)
        {
            // A running trigger is not added twice, and onTriggerStart fires only for a newly
            // queued one.
            if (_UpdateQueue.Contains(trigger))
                return;

            _UpdateQueue.Add(trigger);

            if (onTriggerStart != null)
                onTriggerStart(trigger.EventKind);
        }

        /// <summary>
        /// A trigger that is inactive, already or after its Update, is removed. RemoveAt(i--) keeps
        /// the scan in place: with [A, B, C] and B ending at i = 1, i goes back to 0 and the loop's
        /// ++ reaches C.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < _UpdateQueue.Count; ++i)
            {
                EventTrigger trigger = _UpdateQueue[i];
                if (trigger.Active)
                    trigger.Update();

                if (!trigger.Active)
                {
                    _UpdateQueue.RemoveAt(i--);
                    // Called after removal, so IsTriggerAction inside the hook already leaves this
                    // trigger out.
                    if (onTriggerEnd != null)
                        onTriggerEnd(trigger);
                }
            }
        }

        public void EventPause(bool immediately)
        {
            _Pause = true;
            // Without immediately, queued triggers keep running in Update; only new events are
            // dropped.
            if (immediately)
            {
                // Running triggers are switched off and forgotten without onTriggerEnd;
                // EventUnPause does not bring them back.
                for (int i = 0; i < _UpdateQueue.Count; ++i)
                {
                    _UpdateQueue[i].SetActive(false);
                }
                _UpdateQueue.Clear();
            }
        }

        public void EventUnPause()
        {
            _Pause = false;
        }
    }
}
