/*
 * Trigger condition reporting whether the actor whose PlayData.Kind equals HeroUnique is dead.
 * Verify scans all actors and answers with isDie of the first match. A null actor list counts as
 * true, while a list with no match gives false.
 */
using System.Collections.Generic;

/// <summary>
/// State_KillCharacter - 캐릭터 사망 조건.
/// 해당 캐릭터가 죽었으면 true, 아니면 false
/// </summary>
public class State_KillCharacter : EventTriggerSystem.State
{
    public int HeroUnique;

    public State_KillCharacter() : base() { }

    public override void OnActive() { }
    public override bool Verify()
    {
        List<Actor> actorList = ActorManager.Instance.GetAllActorList();
        if (actorList == null)
            return true;

        int actorListCount = actorList.Count;
        for (int i = 0; i < actorListCount; ++i)
        {
            if(actorList[i].PlayData.Kind == HeroUnique)
            {
                return actorList[i].PlayData.isDie();
            }
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"{0} 가 죽었는지 체크", HeroUnique); }
}
