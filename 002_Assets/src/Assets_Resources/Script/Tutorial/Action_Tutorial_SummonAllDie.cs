/*
 * A one-shot action: Init calls SetDie on every actor flagged as a summon, and IsNext returns true
 * on the first check without waiting for the deaths to play out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Action_Tutorial_SummonAllDie : EventTriggerSystem.Action
{
    private bool _bError = false;

    public Action_Tutorial_SummonAllDie()
    {
    }

    public override void Init()
    {
        // The list covers every actor, not only allies, so summons on any side are affected.
        List<Actor> allAc = ActorManager.Instance.GetAllActorList();
        for (int i = 0, count = allAc.Count; i < count; ++i)
        {
            if (allAc[i].IsSummon)
            {
                allAc[i].MonoSPU.SetDie();
            }
        }
    }

    public override bool Execute()
    {
        return false;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            return true;
        }

        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("Summon을 모두 죽음 처리합니다.");
    }
}
