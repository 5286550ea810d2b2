/*
 * Tutorial action that rewrites the user's team for a normal, raid or PvP battle from the
 * configured unique fields. It sends the team to the server and requests a spawn for each placed
 * hero that is not already among the allied actors. IsNext then polls the allied actors until all
 * have loaded, taking HP from those still loading down to a floor of 1, and fires the camera wave
 * clear event with the first actor. Normal battles use all four unique fields, while raid and PvP
 * use only the first one, in slot 1.
 */
using System;
using System.Collections.Generic;
using Teldetec.COMMON;

public class Action_Tutorial_BattleTeamCount : EventTriggerSystem.Action
{
    public enum eBattleType
    {
        Normal, 
        Raid,
        PVP,
    }

    /// <summary>
    /// Chooses which team setter Init runs.
    /// </summary>
    public eBattleType BattleType = eBattleType.Normal;

    /// <summary>
    /// Unique values of the heroes for slots 1 to 4; each is cast to short for the id lookup and
    /// compared with actor kind when checking for an existing actor.
    /// </summary>
    public int BattleTeamUnique_1 = 0;
    public int BattleTeamUnique_2 = 0;
    public int BattleTeamUnique_3 = 0;
    public int BattleTeamUnique_4 = 0;
    
    /// <summary>
    /// Allied actor list, fetched on the first _VerifyActor call and reused on later calls.
    /// </summary>
    private List<Actor> _actorLists;

    public Action_Tutorial_BattleTeamCount()
    {
    }

    public override void Init()
    {
        switch (BattleType)
        {
            case eBattleType.Normal:
                SetNormalBattleTeam();
                break;
            case eBattleType.Raid:
                SetRaidBattleTeam();
                break;
            case eBattleType.PVP:
                SetPvpBattleTeam();
                break;
        }
    }

    public override bool Execute()
    {
        return false;
    }

    public override bool IsNext()
    {
        int nFinish = 0;

        List<Actor> actors = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        if (actors != null)
        {
            for (int i = 0, count = actors.Count ; i < count ; ++i)
            {
                if (actors[i].FinishLoad)
                {
                    ++nFinish;
                }
                else
                {
                    // An actor still loading loses one HP per poll but never drops below 1, so HP
                    // 2 becomes 1 and then stays at 1.
                    if (actors[i].PlayData.HP > 1)
                        --actors[i].PlayData.HP;
                }
            }

            // The action ends only with at least one actor and every actor loaded; an empty or
            // missing list keeps it waiting.
            if (actors.Count > 0 && nFinish == actors.Count)
            {
                CameraBattle.Instance.SetWaveClearEvent(false, actors[0].CharUnique);
                return true;
            }
        }

        return false;
    }
    
    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("Battle Team 인원 변경");
    }

    /// <summary>
    /// Returns true when a cached allied actor has a kind equal to the given value, and false when
    /// none does or the list cannot be fetched; a null list is fetched again on the next call.
    /// </summary>
    private bool _VerifyActor(int chrunique)
    {
        if (_actorLists == null)
        {
            _actorLists = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            if (_actorLists == null)
            {
                return false;
            }
        }

        for (int i = 0, count = _actorLists.Count ; i < count ; ++i)
        {
            if (_actorLists[i].PlayData.Kind == chrunique)
            {
                return true;
            }
        }
        return false;
    }

    private void SetNormalBattleTeam()
    {
        cl_BATTLESTATE_HERO heroBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_SingleBattle);
        // Slot ids come from the four unique fields in order, and the battle state is then passed
        // to the request through AddHeroID.
        heroBattleState.i64HeroID[0] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_1);
        heroBattleState.i64HeroID[1] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_2);
        heroBattleState.i64HeroID[2] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_3);
        heroBattleState.i64HeroID[3] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_4);

        User.clBattleState_Info saveHero = new User.clBattleState_Info();
        saveHero.i32BattleStateType = (int)eBattleStateType.eBattleStateType_SingleBattle;
        saveHero.AddHeroID(heroBattleState);
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(saveHero);

        // Slot n pairs with units[n-1], so the actor check uses the same unique as the id lookup
        // for that slot.
        int[] units = new int[] { BattleTeamUnique_1, BattleTeamUnique_2, BattleTeamUnique_3, BattleTeamUnique_4 };

        for (byte n = 1; n <= (int)eBattleSoltIndexType.eBattleSoltIndexType_MaxSolt; ++n)
        {
            // Slots with id 0 and heroes already present as actors get no spawn request.
            if (heroBattleState.i64HeroID[n - 1] == 0) continue;

            if (_VerifyActor(units[n-1])) continue;

            clHeroInfo refHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_SingleBattle, n, ref refHeroInfo);

            // A slot with no kind is skipped; the pooled info is released on every path before the
            // next slot.
            if (refHeroInfo.Kind == 0)
            {
                Core.Memory.ObjectPools.Release(refHeroInfo);
                continue;
            }

            NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(refHeroInfo.Kind);

            Core.Memory.ObjectPools.Release(refHeroInfo);

            // A missing table entry stops the loop, so later slots get no spawn request.
            if (charInfo == null)
            {
                break;
            }

            EPUEventPlayerCreate createevt = Core.Memory.ObjectPools.Acquire<EPUEventPlayerCreate>();
            // Spawn requests use the user's random map index as the map id.
            createevt.Set(n, charInfo.siUnique, (short)User.Instance.RandomMapIndex, true);
            createevt.SendPacket();
        }
    }

    private void SetRaidBattleTeam()
    {
        // The raid team uses only slot 1, and the request carries just the first id; the spawn
        // path follows the normal case but returns where that case continues or breaks.
        cl_BATTLESTATE_HERO heroBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);
        heroBattleState.i64HeroID[0] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_1);

        User.clBattleState_Info saveHero = new User.clBattleState_Info();
        saveHero.i32BattleStateType = (int)eBattleStateType.eBattleStateType_RaidBattle;
        saveHero.arrI64HeroID[0] = heroBattleState.i64HeroID[0];
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(saveHero);

        // The request is sent even when the id is 0; only the spawn is skipped then.
        if (heroBattleState.i64HeroID[0] == 0) return;

        if (_VerifyActor(BattleTeamUnique_1)) return;

        clHeroInfo refHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

        User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_RaidBattle, 1, ref refHeroInfo);

        if (refHeroInfo.Kind == 0)
        {
            Core.Memory.ObjectPools.Release(refHeroInfo);
            return;
        }

        NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(refHeroInfo.Kind);

        Core.Memory.ObjectPools.Release(refHeroInfo);

        if (charInfo == null)
        {
            return;
        }

        EPUEventPlayerCreate createevt = Core.Memory.ObjectPools.Acquire<EPUEventPlayerCreate>();
        createevt.Set((byte)1, charInfo.siUnique, (short)User.Instance.RandomMapIndex, true);
        createevt.SendPacket();
    }

    private void SetPvpBattleTeam()
    {
        // Same steps as the raid setter, applied to the PvP battle state.
        cl_BATTLESTATE_HERO heroBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_PvPBattle);
        heroBattleState.i64HeroID[0] = User.Instance.HerosInvetory.GetHeroIDByUnique((short)BattleTeamUnique_1);

        User.clBattleState_Info saveHero = new User.clBattleState_Info();
        saveHero.i32BattleStateType = (int)eBattleStateType.eBattleStateType_PvPBattle;
        saveHero.arrI64HeroID[0] = heroBattleState.i64HeroID[0];
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(saveHero);

        if (heroBattleState.i64HeroID[0] == 0) return;

        if (_VerifyActor(BattleTeamUnique_1)) return;

        clHeroInfo refHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

        User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, 1, ref refHeroInfo);

        if (refHeroInfo.Kind == 0)
        {
            Core.Memory.ObjectPools.Release(refHeroInfo);
            return;
        }

        NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(refHeroInfo.Kind);

        Core.Memory.ObjectPools.Release(refHeroInfo);

        if (charInfo == null)
        {
            return;
        }

        EPUEventPlayerCreate createevt = Core.Memory.ObjectPools.Acquire<EPUEventPlayerCreate>();
        createevt.Set((byte)1, charInfo.siUnique, (short)User.Instance.RandomMapIndex, true);
        createevt.SendPacket();
    }
}
