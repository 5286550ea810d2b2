/*
 * Routes named events to listeners. At construction, each type in the main game assembly whose
 * direct base is EventValue gets one handle, holding a new instance of that type and keyed by
 * "Event_" plus the type name with "EventValue_" removed. Listeners are added or removed by type
 * name, and OnEvent loads the raised arguments into the handle's single shared value object before
 * invoking every listener with it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EventTriggerSystem
{
    /// <summary>
    /// 이벤트 데이테와 연결해주는 핸들러
    /// </summary>
    public class EventHandle
    {
        public EventValue Value;
        public event System.EventHandler Event;

        public void OnEvent(params object[] values)
        {
            if (Event != null)
            {
                if (values != null)
                {
                    // A null argument array leaves the earlier values in the shared EventValue,
                    // and those are passed again.
                    Value.SetValue(values);
                }
                Event(this, Value);
            }
        }
    }

    /// <summary>
    /// 이벤트 데이타 인자를 형성하는 클래스
    /// </summary>
    public abstract class EventValue : EventArgs
    {
        public abstract void SetValue(params object[] values);
    }

    /// <summary>
    /// 이벤트 핸들과 리스너간의 관계를 연결해주는 관리자
    /// </summary>
    public class EventHandler
    {
        private Dictionary<string, EventHandle> _HandlerList = new Dictionary<string, EventHandle>();

        public EventHandler()
        {
            RegisterHandler();
        }

        public void RegisterHandler()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in assemblies)
            {
                if (asm.ManifestModule.Name == "Assembly-CSharp.dll")
                {
                    foreach (System.Type _type in asm.GetTypes())
                    {
                        // Only direct subclasses count; a type deriving from another EventValue
                        // subclass is skipped.
                        if (_type.BaseType == typeof(EventValue))
                        {
                            EventHandle handle = new EventHandle();
                            handle.Value = Activator.CreateInstance(_type) as EventValue;

                            string key = string.Format("Event_{0}", _type.Name.Replace("EventValue_", string.Empty));

                            // Add throws when two types give the same key, e.g. EventValue_Hit and
                            // a type named Hit both become Event_Hit.
                            _HandlerList.Add(key, handle);
                        }
                    }
                }
            }
        }

        public void RegEvent(System.Type type, System.EventHandler handlefunc)
        {
            // A type whose name is not a key is ignored without error, here and in CleanEvent and
            // OnEvent.
            if (_HandlerList.ContainsKey(type.Name))
            {
                EventHandle _handle = _HandlerList[type.Name];
                _handle.Event += handlefunc;
            }
        }

        public void CleanEvent(System.Type type, System.EventHandler handlefunc)
        {
            if (_HandlerList.ContainsKey(type.Name))
            {
                EventHandle _handle = _HandlerList[type.Name];
                _handle.Event -= handlefunc;
            }
        }

        public void OnEvent(System.Type type, params object[] value)
        {
            if (_HandlerList.ContainsKey(type.Name))
            {
                EventHandle _handle = _HandlerList[type.Name];
                _handle.OnEvent(value);
            }
        }
    }
}
