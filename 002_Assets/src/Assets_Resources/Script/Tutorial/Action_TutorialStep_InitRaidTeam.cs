/*
 * Fills the raid battle team from the heroes held in inventory index order and sends that team to
 * the server. It then requests a spawn for each slot that has a hero. IsNext later polls the
 * allied actors until all have loaded, taking HP from any still loading down to a floor of 1. When
 * all have loaded it closes the loading page and focuses the user's leader actor. Init must run
 * first so that the spawn requests exist for the actors IsNext waits on.
 */
using System;
using System.Collections.Generic;
using Teldetec.COMMON;

public class Action_TutorialStep_InitRaidTeam : ITutorialStep
{
    private bool _bError = false;

    /// <summary>
    /// Char unique of the local user's actor in slot SET1_HERO_1, captured while IsNext polls and
    /// handed to FocusUnique once loading ends; it stays 0 if no such actor is seen.
    /// </summary>
    private long _LeaderUnique = 0;

    public Action_TutorialStep_InitRaidTeam()
    {
    }

    public eTutorialStep GetStepID()
    {
        return eTutorialStep.보유한영웅으로Raid팀편성;
    }

    public void Init(string value1, string value2)
    {
        // One pooled hero info object is reused for every slot read and lookup below, and it is
        // released on each exit path.
        clHeroInfo refHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
        NrTableCharInfo charInfo = null;

        cl_BATTLESTATE_HERO heroBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);

        User.clBattleState_Info saveHero = new User.clBattleState_Info();
        saveHero.i32BattleStateType = (int)eBattleStateType.eBattleStateType_RaidBattle;

        // The hero at inventory index i becomes raid slot i, and its id is written both into the
        // cached raid battle state and into the request sent below.
        for (int i = 0; i < (int)eBattleSoltIndexType.eBattleSoltIndexType_MaxSolt; ++i)
        {
            User.Instance.HerosInvetory.GetHerobyIdx((short)i, ref refHeroInfo);

            heroBattleState.i64HeroID[i] = refHeroInfo.i64HeroID;
            saveHero.arrI64HeroID[i] = heroBattleState.i64HeroID[i];
        }

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(saveHero);

        // Battle slots are 1-based here while the id array is 0-based, hence n-1; a slot whose id
        // is 0 gets no spawn request.
        for (byte n = 1; n <= (int)eBattleSoltIndexType.eBattleSoltIndexType_MaxSolt; ++n)
        {
            if (heroBattleState.i64HeroID[n-1] == 0) continue;

            // Reset the pooled object before each slot lookup so that nothing from the previous
            // slot carries over.
            refHeroInfo.Init();

            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_RaidBattle, n, ref refHeroInfo);

            if (refHeroInfo == null)
            {
                Core.Memory.ObjectPools.Release(refHeroInfo);
                return;
            }

            charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(refHeroInfo.Kind);
            if (charInfo == null)
            {
                Core.Memory.ObjectPools.Release(refHeroInfo);
                return;
            }

            EPUEventPlayerCreate createevt = Core.Memory.ObjectPools.Acquire<EPUEventPlayerCreate>();
            // The spawn request carries slot n, the table's char unique and the current battle map
            // id.
            createevt.Set(n, charInfo.siUnique, (short)SpawnManager.Instance.CurrentBattleMapID, true);
            createevt.SendPacket();
        }

        Core.Memory.ObjectPools.Release(refHeroInfo);
    }

    public bool Execute()
    {
        return false;
    }

    public bool IsNext()
    {
        if (_bError)
        {
            UnityEngine.Debug.LogError("Character is Nothing!!!");
            return true;
        }

        int nFinish = 0;

        List<Actor> actors = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        if (actors != null)
        {
            for (int i = 0, count = actors.Count ; i < count ; ++i)
            {
				if(actors[i].PlayData.BattleSlot == (byte)eBattleSoltIndexType.eBattleSoltIndexType_SET1_HERO_1)
					if(actors[i].UserID == User.Instance.UserID)
						_LeaderUnique = actors[i].CharUnique;

                // Loaded actors have every skill cool time stopped. An actor still loading loses
                // one HP per poll but never drops below 1, so HP 3 becomes 2, then 1, and then
                // stays at 1.
                if (actors[i].FinishLoad)
                {
                    ++nFinish;
                    actors[i].SkillMgr.AllCoolTimeStop(false);
                }
                else
                {
                    if (actors[i].PlayData.HP > 1)
                        --actors[i].PlayData.HP;
                }
            }

            // The step finishes only when the list is non-empty and every actor has loaded; the
            // camera event uses the first actor's unique.
            if (actors.Count > 0 && nFinish == actors.Count)
            {
                CameraBattle.Instance.SetWaveClearEvent(false, actors[0].CharUnique);

                UIFormManager.Instance.CloseUIForm<UILoadingPage>("Loading_Renewal");

				User.Instance.FocusUnique = _LeaderUnique;
				GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);

                return true;
            }
		}

        return false;
    }

    public string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("보유한 영웅으로 RAID 팀편성을 합니다.");
    }
}
