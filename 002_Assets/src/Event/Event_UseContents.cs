/*
 * Event type raised when town contents such as hero hiring, hero fusion or equipment upgrading are
 * used; its value class is empty and Verify accepts any arguments.
 */
using System;

public class EventValue_UseContents : EventTriggerSystem.EventValue
{
    public EventValue_UseContents() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_UseContents : EventTriggerSystem.Event
{
    public Event_UseContents() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"마을에서 컨텐츠(영웅고용, 영웅합성, 장비 강화 등) 사용시 발생"); }
}
