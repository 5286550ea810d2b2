/*
 * Event type for the trigger system with an empty value class; Verify accepts any arguments, and
 * GetComment says it fires when the next step after a battle (town, retry, next battle) proceeds.
 */
using System;

public class EventValue_BattleEnd : EventTriggerSystem.EventValue
{
    public EventValue_BattleEnd() : base() { }

    public override void SetValue(params object[] values) {}
}

public class Event_BattleEnd : EventTriggerSystem.Event
{
    public Event_BattleEnd() : base() { }

    public override void OnActive() {}
    public override bool Verify(EventArgs e) 
    {
        return true;
    }
    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"전투가 종료되어 다음동작(마을이동, 다시하기, 다음전투) 진행시 발생"); }
}
