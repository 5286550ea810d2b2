/*
 * Event type with an empty value class, raised during initialization for event progress according
 * to GetComment; Verify accepts any arguments and OnActive does nothing.
 */
using System;

public class EventValue_Initialize : EventTriggerSystem.EventValue
{
    public EventValue_Initialize() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_Initialize : EventTriggerSystem.Event
{
    public Event_Initialize() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }
    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Event 진행을 위한 초기화시 발생"); }
}
