/*
 * Event type with an empty value class; Verify accepts any arguments, and no OnActive override is
 * given, unlike most sibling events.
 */
using System;

public class EventValue_Loop : EventTriggerSystem.EventValue
{
    public EventValue_Loop() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_Loop : EventTriggerSystem.Event
{
    public Event_Loop() : base() { }

    public override bool Verify(EventArgs e) 
    {
        return true;
    }
    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"이벤트가 발생 했을때"); }
}
