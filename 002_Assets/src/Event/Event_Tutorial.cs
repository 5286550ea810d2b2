/*
 * Event type fired on entering the tutorial; its value class is empty, Verify accepts any
 * arguments and no OnActive override is given.
 */
using System;

public class EventValue_Tutorial : EventTriggerSystem.EventValue
{
    public EventValue_Tutorial() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_Tutorial : EventTriggerSystem.Event
{
    public Event_Tutorial() : base() { }

    public override bool Verify(EventArgs e) 
    {
        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"튜토리얼에 입장했을때 발동"); }
}
