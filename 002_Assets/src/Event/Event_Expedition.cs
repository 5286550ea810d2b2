/*
 * Event type for expedition use with an empty value class; Verify accepts any arguments, so the
 * event passes whenever it is raised.
 */
using System;

public class EventValue_Expedition : EventTriggerSystem.EventValue
{
    public EventValue_Expedition() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_Expedition : EventTriggerSystem.Event
{
    public Event_Expedition() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }
    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"원정대 이벤트용"); }
}
