/*
 * Event type for sudden situations during scenario battles; its value class is empty, Verify
 * accepts any arguments and no OnActive override is given.
 */
using System;

public class EventValue_Suddenly : EventTriggerSystem.EventValue
{
    public EventValue_Suddenly() : base() { }

    public override void SetValue(params object[] values) { }
}

public class Event_Suddenly : EventTriggerSystem.Event
{
    public Event_Suddenly() : base() { }

    public override bool Verify(EventArgs e)
    {
        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"시나리오 전투중 발생하는 돌발상황 이벤트."); }
}
