/*
 * Trigger condition that checks hero placement in one of the user's battle teams: normal, raid or
 * PvP. Verify turns CheckCharacter, a hero unique, into the owned hero's server ID and fails if
 * the hero is not owned. It then passes that ID and TeamSlot to a team-specific helper, which
 * reads the hero-ID array for its battle state and hands it to _checkTeam. An ID of 0 means no
 * hero was asked for, and _checkTeam then looks for an empty slot instead.
 */
using Teldetec.COMMON;

public class State_CheckTeam : EventTriggerSystem.State
{
    public enum eTeamType
    {
        Normal,
        Raid,
        PVP,
    }

    public enum eBattleSlot
    {
        None    = 0,
        Slot1   = 1,
        Slot2   = 2,
        Slot3   = 3,
        Slot4   = 4,
    }

    public State_CheckTeam.eTeamType TeamType = State_CheckTeam.eTeamType.Normal;
    /// <summary>
    /// None checks every slot of the team; Slot1 to Slot4 map to array indexes 0 to 3.
    /// </summary>
    public State_CheckTeam.eBattleSlot TeamSlot = eBattleSlot.None;
    /// <summary>
    /// Hero unique to look for; 0 turns the check into a search for an empty slot.
    /// </summary>
    public int CheckCharacter = 0;

    public State_CheckTeam() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        long serverCharNum = 0;
        if(this.CheckCharacter != 0)
        {
            // 해당 영웅이 있는 지 체크.
            serverCharNum = User.Instance.HerosInvetory.GetHeroIDByUnique((short)this.CheckCharacter);
            // The hero must be owned; without a server ID the condition fails before any team is
            // read.
            if (serverCharNum == 0)
                return false;
        }

        bool bRet = false;
        // With neither a hero nor a slot given there is nothing to test, so the result stays
        // false.
        if(serverCharNum > 0 ||
            this.TeamSlot != eBattleSlot.None)
        {
            // 해당 영웅이 팀에 있는 지 체크.
            if (this.TeamType == State_CheckTeam.eTeamType.Normal)
            {
                bRet = _checkNormalTeam(serverCharNum);
            }
            else if (this.TeamType == State_CheckTeam.eTeamType.Raid)
            {
                bRet = _checkRaidTeam(serverCharNum);
            }
            else if (this.TeamType == State_CheckTeam.eTeamType.PVP)
            {
                bRet = _checkPVPTeam(serverCharNum);
            }
        }

        return bRet;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"{0} 영웅이 팀에 편성되어 있는지 확인", this.CheckCharacter); }

    private bool _checkNormalTeam(long serialnumber)
    {
        // Reads the single-battle team; the raid and PvP helpers differ only in the battle state
        // type they request.
        cl_BATTLESTATE_HERO battleTeamInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_SingleBattle);
        bool bCheck = _checkTeam(ref battleTeamInfo.i64HeroID, serialnumber, this.TeamSlot);

        return bCheck;
    }

    private bool _checkRaidTeam(long serialnumber)
    {
        cl_BATTLESTATE_HERO battleTeamInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);
        bool bCheck = _checkTeam(ref battleTeamInfo.i64HeroID, serialnumber, this.TeamSlot);

        return bCheck;
    }

    private bool _checkPVPTeam(long serialnumber)
    {
        cl_BATTLESTATE_HERO battleTeamInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_PvPBattle);
        bool bCheck = _checkTeam(ref battleTeamInfo.i64HeroID, serialnumber, this.TeamSlot);

        return bCheck;
    }

    /// <summary>
    /// With slot None the whole array is scanned, and the first entry equal to checkhero succeeds,
    /// or, when checkhero is 0, the first entry at or below 0. A specific slot tests only index
    /// slot minus 1, so Slot2 reads teaminfo[1].
    /// </summary>
    private bool _checkTeam(ref long[] teaminfo, long checkhero, eBattleSlot slot)
    {
        if (slot == eBattleSlot.None)
        {
            // Team 전체
            for (int j = 0; j < teaminfo.Length; ++j)
            {
                long heroID = teaminfo[j];
                if (checkhero == 0)
                {
                    // 체크 할 캐릭터가 없는데 팀에 비어 있다.
                    if(heroID <= 0)
                        return true;
                }

                // 해당 영웅이 팀에 있다.
                if (heroID == checkhero)
                    return true;
            }
        }
        else
        {
            // 해당 슬롯
            if((int)TeamSlot > teaminfo.Length)
                return false;

            // A slot number beyond the array length has already returned false; here, when
            // checkhero is 0, an ID at or below 0 in the slot counts as empty and matches.
            if (checkhero == 0)
            {
                // 체크 할 캐릭터가 없는데 팀에 비어 있다.
                if(teaminfo[(int)slot-1] <= 0)
                    return true;
            }

            // 해당 영웅이 팀에 있다.
            if (teaminfo[(int)slot-1] == checkhero)
                return true;
        }

        return false;
    }
}
