/*
 * A trigger is one rule built from event conditions, state conditions and an ordered list of
 * actions. OnActive builds an expression tree from the state list, subscribes each event for the
 * trigger's episode and points it at OnEvent. When an event passes and the tree verifies, the
 * trigger reports itself through onTriggerEvent. OnTrigger then drops the conditions, activates
 * the actions, links them into a chain and starts the first one on the trigger's own queue. Update
 * advances that queue and turns the trigger off once it is empty; OnDeActive unwinds all of this.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using InHouse.Framework.ActiveState;
using UnityEngine;

namespace EventTriggerSystem
{
    public class EventTrigger : EventTriggerObject
    {
        public bool TriggerAlways = false;

        public string Name = string.Empty;
        public bool Enable = true;

        private EventKind _EventKind = new EventKind();

        public List<EventTriggerItem> EventList = new List<EventTriggerItem>();
        public List<EventTriggerItem> StateList = new List<EventTriggerItem>();
        public List<EventTriggerItem> ActionList = new List<EventTriggerItem>();

        /// <summary>
        /// Root of the condition tree; SetStateOperation builds it once and keeps it, so later
        /// changes to StateList are not reflected.
        /// </summary>
        private State _State = null;
        /// <summary>
        /// Holds the queued steps of the running actions; its count is ExcuteItemCount, and an
        /// empty queue ends the run in Update.
        /// </summary>
        private ActiveStateQueue m_ASS = new ActiveStateQueue();
        /// <summary>
        /// True from OnTrigger until OnDeActive; while it is set, OnEvent ignores incoming events.
        /// </summary>
        private bool TriggerOn = false;

        /// <summary>
        /// Must be assigned before any event arrives, because OnEvent invokes it directly.
        /// </summary>
        public EventTriggerManager.OnTriggerEvent onTriggerEvent = null;

        public EventTrigger()
        {
        }

        public EventKind EventKind
        {
            get { return _EventKind; }
            // Hands the value to SetEventKind on the existing instance, so the field keeps its own
            // object.
            set { _EventKind.SetEventKind(value); }
        }

        public void SetEventKind(EventKind eventkind)
        {
            _EventKind.SetEventKind(eventkind);
        }

        public int ExcuteItemCount
        {
            get { return m_ASS.Count; }
        }

        /// <summary>
        /// Actions are not counted; EventTriggerGroup keeps triggers with a zero count inactive.
        /// </summary>
        public int ConditionCount
        {
            get { return (EventList.Count + StateList.Count); }
        }

        //---------------------------------------------------------------
        // 현재 트리거를 실행 가능 상태로 만든다..
        public override void OnActive()
        {
            // The tree has to exist before any event can reach IsVerifyState.
            SetStateOperation();

            if (EventList != null)
            {
                for (int i = 0; i < EventList.Count; i++)
                {
                    Event _eventitem = EventList[i] as Event;
                    if (_eventitem != null)
                    {
                        // For each event: activate, subscribe for this episode, set Parent, then
                        // hook OnEvent; until the callback is hooked a raised event calls nothing.
                        _eventitem.OnActive();
                        _eventitem.RegisterEvent(_EventKind.Episode);
                        _eventitem.Parent = this;
                        _eventitem.RegEventFunc(this.OnEvent);
                    }
                }
            }

            if (StateList != null)
            {
                for (int i = 0; i < StateList.Count; i++)
                {
                    State _stateitem = StateList[i] as State;
                    if (_stateitem != null)
                    {
                        _stateitem.OnActive();
                        _stateitem.Parent = this;
                    }
                }
            }
        }

        //---------------------------------------------------------------
        // 현재 트리거를 해제한다..
        public override void OnDeActive()
        {
            if (EventList != null)
            {
                for (int i = 0; i < EventList.Count; i++)
                {
                    Event _eventitem = EventList[i] as Event;
                    if (_eventitem != null)
                    {
                        _eventitem.CleanEvent(_EventKind.Episode);
                        _eventitem.OnDeActive();
                    }
                }
            }

            if (StateList != null)
            {
                for (int i = 0; i < StateList.Count; i++)
                {
                    State _stateitem = StateList[i] as State;
                    if (_stateitem != null)
                    {
                        _stateitem.OnDeActive();
                    }
                }
            }

            if (ActionList != null)
            {
                for (int i = 0; i < ActionList.Count; i++)
                {
                    Action _actionitem = ActionList[i] as Action;
                    if (_actionitem != null)
                    {
                        _actionitem.OnDeActive();
                    }
                }
            }

            // Clearing TriggerOn and discarding any queued action steps lets events be heeded
            // again after the next OnActive.
            TriggerOn = false;

            m_ASS.Clear();
        }

        // 이벤트 오퍼레이션 세팅..
        public void SetStateOperation()
        {
            if (_State == null)
            {
                _State = GetStateOperation();
            }
        }

        // 이벤트 오퍼레이션 계산..
        private State GetStateOperation()
        {
            // Reads StateList left to right as infix with no precedence. Each operator takes the
            // item built so far as its left side and the next state as its right, so A AND B OR C
            // becomes OR(AND(A,B),C). A bracket open pushes the pending operator and starts fresh;
            // the matching close pops it and attaches the bracket's result as its right side, so A
            // AND (B OR C) becomes AND(A,OR(B,C)).
            Stack<Operation> _stack = new Stack<Operation>();

            Operation _prev_op = null;
            State _prev_item = null;

            for (int i = 0; i < StateList.Count; i++)
            {
                State _curr_item = StateList[i] as State;

                // 오퍼레이션이면..
                if (_curr_item is Operation)
                {
                    Operation _curr_op = _curr_item as Operation;
                    Operation_BracketOpen _op_open = _curr_op as Operation_BracketOpen;
                    Operation_BracketClose _op_close = _curr_op as Operation_BracketClose;

                    if (_op_open != null)
                    {
                        if (_prev_op != null)
                        {
                            _stack.Push(_prev_op);

                            _prev_op = null;
                            _prev_item = null;
                        }
                        else
                        {
                            // Null marks a bracket opened with no pending operator; popping it at
                            // the close leaves the bracket's result as the current item.
                            _stack.Push(null);
                        }
                    }
                    else if (_op_close != null)
                    {
                        // A close with nothing on the stack is ignored.
                        if (_stack.Count > 0)
                        {
                            _prev_op = _stack.Pop();
                            if (_prev_op != null)
                            {
                                _prev_op.rItem = _prev_item;

                                _prev_item = _prev_op;
                            }
                        }
                    }
                    else
                    {
                        if (_prev_item != null)
                        {
                            _curr_op.lItem = _prev_item;
                        }

                        _prev_op = _curr_op;
                    }
                }
                // 그렇지 않다면..
                else
                {
                    State _item = _curr_item;

                    if (_prev_op != null)
                    {
                        if (_prev_op.lItem == null)
                        {
                            // Covers an operator that had nothing before it, such as a list that
                            // starts with an operator.
                            _prev_op.lItem = _prev_item = _item;
                        }
                        else
                        {
                            if (_prev_op.rItem == null)
                            {
                                _prev_op.rItem = _item;
                                _prev_item = _prev_op;
                            }
                        }
                    }
                    // 이전 오퍼레이션이 없다면..
                    else
                    {
                        // With no pending operator, the newest state becomes the current item.
                        _prev_item = _item;
                    }
                }
            }

            // 리턴 될 수 있는 아이템은 두가지로 결정된다..
            if (_prev_item != null && _prev_op == null)
            {
                return _prev_item;
            }

            return _prev_op;
        }

        //---------------------------------------------------------------
        // EventTriggerManager로부터 이벤트 받음..
        private void OnEvent()
        {
            // Events are ignored while the trigger is inactive or once its actions have started.
            if (!Active)
                return;

            if (TriggerOn == false)
            {
                if (IsVerifyState())
                {
                    onTriggerEvent(this);
                }
            }
        }

        //---------------------------------------------------------------
        // 현재 트리거가 실행될 수 있도록 한다...
        // 트리거가 실행되지 못하는 상황이면 false..
        public bool OnTrigger()
        {
            if (!Active)
                return false;

            // If the manager reports that an action is already running, the trigger stays armed
            // and the caller gets false.
            if (foundation.NrTSingleton<EventTriggerManager>.Instance.IsTriggerAction() == true)
            {
                return false;
            }

            // 이벤트나 상태들을 모두 제거한다..
            if (EventList != null)
            {
                // Conditions are unsubscribed first so the trigger cannot report itself again
                // while its actions run.
                for (int i = 0; i < EventList.Count; i++)
                {
                    Event _eventitem = EventList[i] as Event;
                    if (_eventitem != null)
                    {
                        _eventitem.CleanEvent(_EventKind.Episode);
                        _eventitem.OnDeActive();
                    }
                }
            }

            if (StateList != null)
            {
                for (int i = 0; i < StateList.Count; i++)
                {
                    State _stateitem = StateList[i] as State;
                    if (_stateitem != null)
                    {
                        _stateitem.OnDeActive();
                    }
                }
            }

            // 액션만 활성화 시킨다...
            if (ActionList != null)
            {
                for (int i = 0; i < ActionList.Count; i++)
                {
                    Action _actionitem = ActionList[i] as Action;
                    if (_actionitem != null)
                    {
                        _actionitem.OnActive();
                        _actionitem.Parent = this;
                    }
                }
            }

            // Set before the first action starts, so events that reach OnEvent from here on are
            // ignored.
            TriggerOn = true;

            // 첫 행동을 실행 시킨다..
            if (ActionList.Count > 0)
            {
                // With an empty ActionList nothing is queued, so the first Update finds the queue
                // empty and turns the trigger off.
                StartAction(ActionList[0] as Action);
            }

            foundation.NrTSingleton<EventTriggerManager>.Instance.EnUpdateQueue(this);

            return true;
        }

        private void OffTrigger()
        {
            this.SetActive(false);
        }

        //---------------------------------------------------------------
        public void Update()
        {
            // Runs one queue step; when the queue is empty afterwards, the trigger turns itself
            // off.
            if (ExecuteAction() == false)
            {
                OffTrigger();
            }
        }

        //---------------------------------------------------------------
        // 상태를 체크...
        private bool IsVerifyState()
        {
            // With no state conditions the tree is null, and a passing event is enough.
            if (_State != null)
            {
                if (_State.Verify() == false)
                {
                    return false;
                }
            }

            return true;
        }

        //---------------------------------------------------------------
        // 액션을 실행..
        private bool StartAction(Action action)
        {
            if (ActionList.Count <= 0)
            {
                return false;
            }

            // Enable과 Update에서 재실행 방지를 위해 뒤에 액션부터 차례로 실행..
            Action curr_item = null;
            Action prev_item = null;

            // Walking backwards links each action to the one after it, e.g. [A,B,C] gives A→B, B→C
            // and C→null; the links are rebuilt on every start.
            for (int i = ActionList.Count - 1; i >= 0; i--)
            {
                curr_item = ActionList[i] as Action;
                curr_item.NextItem = prev_item;

                prev_item = curr_item;
            }

            // Only the given action is enabled; each later one follows through NextItem once the
            // one before it reports IsNext.
            action.Enable(m_ASS);

            return true;
        }

        private bool ExecuteAction()
        {
            m_ASS.Update();

            if (m_ASS.Count <= 0)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------------------------------
        public void AddEvent(Event eventcondition)
        {
            EventList.Add(eventcondition);
        }

        public void AddState(State statecondition)
        {
            StateList.Add(statecondition);
        }

        public void AddAction(Action behavior)
        {
            ActionList.Add(behavior);
        }
        //---------------------------------------------------------------
    }
}
