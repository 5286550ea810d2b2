/*
 * Sends the battle server a request to turn a raid boss's AI pattern on or off, then ends at once.
 * The boss is found by scanning all actors for one whose kind equals RaidBossUnique. The request
 * carries the battle room unique, that actor's char unique and ActivePattern.
 */
using System;
using System.Collections.Generic;
using PROTOCOL.BATTLE;

public class Action_Tutorial_RaidBossActive : EventTriggerSystem.Action
{
    public int RaidBossUnique;
    public bool ActivePattern;

    private bool _bError = false;

    public Action_Tutorial_RaidBossActive()
    {
    }

    public override void Init()
    {
        // A zero value sends nothing and ends the action at once.
        if (RaidBossUnique == 0)
        {
            _bError = true;
            return;
        }

        List<Actor> allAc = ActorManager.Instance.GetAllActorList();
        // A lookup that uses the value as a char unique gives the starting candidate; a kind match
        // found in the loop replaces it, so the kind match wins when both exist.
        Actor boss = ActorManager.Instance.GetActor(RaidBossUnique);

        for (int i = 0, count = allAc.Count; i < count; ++i)
        {
            if (allAc[i].PlayData.Kind == RaidBossUnique)
            {
                boss = allAc[i];
                break;
            }
        }

        // With neither a lookup result nor a kind match, no request is sent.
        if (boss == null)
        {
            _bError = true;
            return;
        }

        BS_RAIDBOSS_ACTIVE_REQ req = Core.Memory.ObjectPools.Acquire<BS_RAIDBOSS_ACTIVE_REQ>();
        req.Battleunique = User.Instance.BattleRoomUnique;
        req.BossUnique = boss.CharUnique;
        req.ActivePattern = ActivePattern;

        PROTOCOL.SendBattlePacket.GetInstance().SendObject(PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_RAIDBOSS_ACTIVE_REQ, req);

        Core.Memory.ObjectPools.Release(req);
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
        return MelreLix.StringBuilder.StringFormat("레이드 보스의 AIPattern 사용여부를 선택합니다.");
    }
}
