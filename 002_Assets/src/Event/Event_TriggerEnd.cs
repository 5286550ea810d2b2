/*
 * Event type for the end of a trigger; its value class is empty, Verify accepts any arguments and
 * no OnActive override is given.
 */
using System;

public class EventValue_TriggerEnd : EventTriggerSystem.EventValue
{
    public EventValue_TriggerEnd() : base() { }

    public override void SetValue(params object[] values) { }
}

public class Event_TriggerEnd : EventTriggerSystem.Event
{
    public Event_TriggerEnd() : base() { }

    public override bool Verify(EventArgs e)
    {
        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Trigger 가 종료되었을 때"); }
}
