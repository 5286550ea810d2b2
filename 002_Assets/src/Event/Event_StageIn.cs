/*
 * Event type raised on entering a stage according to GetComment; its value class is empty and
 * Verify accepts any arguments.
 */
using System;

public class EventValue_StageIn : EventTriggerSystem.EventValue
{
    public EventValue_StageIn() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_StageIn : EventTriggerSystem.Event
{
    public Event_StageIn() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }
    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Stage 에 들어갈때 발생"); }
}
