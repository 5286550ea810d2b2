/*
 * Event type with an empty value class; Verify accepts any arguments, so it passes whenever
 * raised, and GetComment says it fires when the post-battle reward window closes.
 */
using System;

public class EventValue_BattleFinish : EventTriggerSystem.EventValue
{
    public EventValue_BattleFinish() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_BattleFinish : EventTriggerSystem.Event
{
    public Event_BattleFinish() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"전투 종료 후 보상창을 닫으면 발생"); }
}
