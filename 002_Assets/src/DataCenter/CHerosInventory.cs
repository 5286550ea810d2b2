/*
 * Holds the player's heroes in a fixed array of 100 clHeroInfo slots, a separate 100-entry array
 * of constellation data, and eight battle lineups of up to seven hero IDs each. Hero slots and
 * constellation entries are not paired by index: every constellation call finds its entry by
 * matching i64HeroID. Nearly every lookup is a linear scan over all slots by serial ID, kind or
 * index, and slot 0 is read as the leader. The stat methods combine TableHero_Detail rows, rarity
 * corrections from TableHero_Detail_Correction, the hero's level and item bonuses. SortListHero
 * rebuilds m_ListHeros, which FindAutoEquipHero reads, so it has to run again after the hero slots
 * change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;
using Core.Memory;

public class CHerosInventory
{
    /// <summary>
    /// Fixed capacity of the hero inventory and of the constellation array. Every scan below walks
    /// all 100 entries, including empty ones.
    /// </summary>
    private const int MAX_CHARACTERINVEN = 100;
    /// <summary>
    /// Number of battle lineups. m_BattleStateHero is indexed by (int)eBattleStateType, so enum
    /// values must stay in 0..7.
    /// </summary>
    private const int BATTLESTATE_COUNT = 8;
    /// <summary>
    /// Seven hero IDs per lineup. Public slot numbers are 1-based (1..7) and map to array index
    /// slot - 1, while GetBattleStateHeroByIndex and GetHeroInvSlot use 0-based indexes.
    /// </summary>
    private const int BATTLE_SLOT_MAX = 7;
    /// <summary>
    /// Length of each constellation entry's byTierCount array. Every tier loop and the tierIndex
    /// range checks use this bound.
    /// </summary>
    private const int TIER_INDEX_COUNT = 19;

    private clHeroInfo[] m_Heros = new clHeroInfo[MAX_CHARACTERINVEN];
    /// <summary>
    /// Constellation data is looked up by its own i64HeroID. Entry n does not belong to m_Heros[n].
    /// </summary>
    private clHeroConstellation[] m_HeroConstellation = new clHeroConstellation[MAX_CHARACTERINVEN];
    /// <summary>
    /// One lineup object per battle state type. SET_BATTLESTATE_HERO fills it, and the slot-based
    /// getters below read its i64HeroID array.
    /// </summary>
    private cl_BATTLESTATE_HERO[] m_BattleStateHero = new cl_BATTLESTATE_HERO[BATTLESTATE_COUNT];

    /// <summary>
    /// Set to true by SetHero once any hero has been stored. Cleared by the constructor and by
    /// InitHeroInfo.
    /// </summary>
    private bool _ReceiveHeroInfo = false;
    public bool ReceiveHeroInfo { get { return _ReceiveHeroInfo; } }

        
    //.. 리스트 영웅 목록. 내 가치가 높은 순서대로
    private List<clHeroInfo> m_ListHeros = new List<clHeroInfo>();

    /// <summary>
    /// Creates every slot object once. After this point the arrays are only changed in place
    /// through Init, Set and field writes, so a reference handed out by a getter stays bound to its
    /// slot even after that slot is reused for another hero.
    /// </summary>
    public CHerosInventory()
    {
        for (int i = 0; i < MAX_CHARACTERINVEN; i++)
        {
            m_Heros[i] = new clHeroInfo();
            m_HeroConstellation[i] = new clHeroConstellation();
        }

        for (int i = 0; i < BATTLESTATE_COUNT; i++)
        {
            m_BattleStateHero[i] = new cl_BATTLESTATE_HERO();
        }
        _ReceiveHeroInfo = false;

    }

    /// <summary>
    /// 영웅 정보를 초기화
    /// </summary>
    /// <param name="bBattleStateHero"></param>
    public void InitHeroInfo(bool bBattleStateHero = true)
    {
        // Resets all hero slots and constellation entries. The lineups are reset only when
        // bBattleStateHero is true.
        for (int i = 0; i < MAX_CHARACTERINVEN; i++)
        {
            m_Heros[i].Init();
            m_HeroConstellation[i].OnAcquire();
        }

        if (bBattleStateHero == true)
        {
            //전투에서는 캐릭 지우면 안된다.
            for (int i = 0; i < BATTLESTATE_COUNT; i++)
            {
                m_BattleStateHero[i].Init();
            }
        }

        // Clears the received flag so that a following SetHero marks fresh data.
        _ReceiveHeroInfo = false;
    }

    //.. 히어로 경험치를 변경
    public bool SetHeroExpByID(long SerialNumber, long exp, short i16Level, byte byGrade)
    {
        // Updates the first slot whose ID matches with exp, level and grade. It returns false when
        // no slot matches, and nothing is changed in that case.
        for (int i = 0; i < MAX_CHARACTERINVEN; i++)
        {
            if (m_Heros[i].i64HeroID == SerialNumber)
            {
                m_Heros[i].Exp = exp;
                m_Heros[i].SetLevel((short)i16Level);
                m_Heros[i].SetGrade((byte)byGrade);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 빈슬롯 찾아서 가져오기.
    /// </summary>
    /// <returns></returns>
    public short GetHerosEmptySlot()
    {
        // Treats a slot as free when Kind is eTYPE_Unknown and returns its 0-based index, or -1
        // when all 100 are used. SetHero detects a free slot by i64HeroID <= 0 instead.
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; ++iSlot)
        {
            if (m_Heros[iSlot].Kind == (int)eTYPE.eTYPE_Unknown)
            {
                return iSlot;//.. 빈슬롯
            }
        }
        return -1;
    }

    /// <summary>
    /// 캐릭터 인벤에서 없앤다.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="HeroSerialNumber"></param>
    public void InitHeroByInvIndex(short index, long HeroSerialNumber)
    {
        // Out-of-range indexes are ignored.
        if (index >= MAX_CHARACTERINVEN || index < 0)
        {
            return;
        }

        // The serial number has to match the slot's hero as well. A stale index that now points at
        // another hero leaves that hero untouched.
        if (m_Heros[index].i64HeroID != HeroSerialNumber)
        {
            return;
        }

        m_Heros[index].Init();
    }

    /// <summary>
    /// 캐릭터 인벤에서 없앤다.
    /// </summary>
    /// <param name="i64HeroID"></param>
    public void InitHeroByHeroSN(long i64HeroID)
    {
        // Unlike the index-based version, this resets every slot that carries the ID, not just the
        // first.
        for (short i = 0; i < MAX_CHARACTERINVEN; i++)
        {
            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                m_Heros[i].Init();
            }
        }
    }


    public void SetHeroConstellationLvbyHeroID(long heroID, byte constellationLv, long totalUsePotential)
    {
        // Non-positive IDs are rejected before the scan. Only the first matching entry is updated.
        if (heroID <= 0)
            return;

        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                m_HeroConstellation[iCount].byConstellationLv = constellationLv;
                m_HeroConstellation[iCount].i64TotalUsePotential = totalUsePotential;
                break;
            }
        }
    }

    /// <summary>
    /// Zeroes the total potential, the level and all 19 tier counts of every constellation entry
    /// with this ID. i32LeaderCharKind and the ID itself are kept.
    /// </summary>
    public void InitHeroConstellation(long heroID)
    {
        if (heroID <= 0)
            return;

        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                m_HeroConstellation[iCount].i64TotalUsePotential = 0;
                m_HeroConstellation[iCount].byConstellationLv = 0;
                for (int tierCount = 0; tierCount < TIER_INDEX_COUNT; ++tierCount)
                {
                    m_HeroConstellation[iCount].byTierCount[tierCount] = 0;
                }
            }
        }
    }

    /// <summary>
    /// Hands the incoming data to the matching entry's Add. Nothing happens if no entry has the ID
    /// yet, because this overload never claims a free entry.
    /// </summary>
    public void SetHeroConstellation(long heroID, clHeroConstellation heroConstellation)
    {
        if (heroID <= 0)
            return;

        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                m_HeroConstellation[iCount].Add(heroConstellation);
                break;
            }
        }
    }

    public void SetHeroConstellation(long heroID, short tierIndex, byte tierCount)
    {
        if (heroID <= 0)
            return;

        // Guards the byTierCount index. For example, tierIndex 19 is rejected because valid
        // indexes are 0..18.
        if (tierIndex < 0 || tierIndex >= TIER_INDEX_COUNT)
            return;

        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                m_HeroConstellation[iCount].byTierCount[tierIndex] = tierCount;
                break;
            }
        }
    }

    /// <summary>
    /// Overwrites leader kind, level, total potential and all tier counts of the first entry with
    /// the same ID. There is no check for a positive ID here.
    /// </summary>
    public void ChangeHeroConstellation(clHeroConstellation heroConstellation)
    {
        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroConstellation.i64HeroID)
            {
                m_HeroConstellation[iCount].i32LeaderCharKind = heroConstellation.i32LeaderCharKind;
                m_HeroConstellation[iCount].byConstellationLv = heroConstellation.byConstellationLv;
                m_HeroConstellation[iCount].i64TotalUsePotential = heroConstellation.i64TotalUsePotential;
                for (int tierCount = 0; tierCount < TIER_INDEX_COUNT; ++tierCount)
                {
                    m_HeroConstellation[iCount].byTierCount[tierCount] = heroConstellation.byTierCount[tierCount];
                }
                break;
            }
        }
    }

    /// <summary>
    /// Stores a new constellation in the first entry whose i64HeroID is &lt;= 0. If all 100 are
    /// taken the data is dropped without notice, and an entry that already exists for the hero is
    /// not looked for.
    /// </summary>
    public void SetHeroConstellation(clHeroConstellation heroConstellation)
    {
        if (heroConstellation.i64HeroID <= 0)
            return;

        for (short iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID <= 0)
            {
                m_HeroConstellation[iCount].Add(heroConstellation);
                break;
            }
        }
    }

    /// <summary>
    /// 비어있는 자리에 넣어준다
    /// </summary>
    /// <param name="_Heroinfo"></param>
    public void SetHero(clHeroInfo _Heroinfo)
    {
        // Copies the hero into the first slot whose i64HeroID is <= 0. There is no check for an
        // existing copy, so storing the same hero twice fills two slots. Use ChangeHeroInfo to
        // update a hero in place. If all slots are taken, nothing is stored and the flag is not
        // set.
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID <= 0)
            {
                _ReceiveHeroInfo = true;
                m_Heros[iSlot].Set(_Heroinfo);
                // After the copy, the slot is checked for an unknown kind, zero ID, zero grade or
                // zero level, and any of these is logged as an error. The slot keeps the data
                // regardless.
                if (m_Heros[iSlot].Kind == (int)eTYPE.eTYPE_Unknown || m_Heros[iSlot].i64HeroID == 0 || m_Heros[iSlot].GetGrade() == 0 || m_Heros[iSlot].GetLevel() == 0)
                {
                    Debug.LogError("Error SetHero HeroInfo null Kind : " + m_Heros[iSlot].Kind + " SerialNumber : " + m_Heros[iSlot].i64HeroID + " m_Heros[ItemSolt].GetGrade() : " + m_Heros[iSlot].GetLevel());
                }
                break;
            }
        }
    }

    /// <summary>
    /// Replaces the whole record of the first slot with this ID. Returns false and changes nothing
    /// when the ID is absent.
    /// </summary>
    public bool ChangeHeroInfo(long i64HeroID, clHeroInfo _Heroinfo)
    {
        for (int iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID == i64HeroID)
            {
                m_Heros[iSlot].Set(_Heroinfo);
                return true;
            }

        }
        return false;
    }
    /// <summary>
    /// 영웅 경험치를 변경 
    /// </summary>
    /// <param name="SerialNumber"></param>
    /// <param name="exp"></param>
    /// <param name="i16Level"></param>
    public void SetExp(long SerialNumber, long exp, short i16Level)
    {
        // Same as SetHeroExpByID but leaves the grade alone and returns nothing, so a missing hero
        // goes unnoticed.
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {

            if (m_Heros[iSlot].i64HeroID == SerialNumber)
            {
                {
                    m_Heros[iSlot].Exp = exp;
                    m_Heros[iSlot].SetLevel((short)i16Level);
                    return;
                }

            }

        }
    }

    //인벤토리에서 내가 슬롯에 몇번째인가?
    public byte GetHeroInvSlot(eBattleStateType _statetype, short Idx)
    {
        // Returns the 0-based lineup position of the hero in inventory slot Idx. A result of 0
        // means position 0, an invalid Idx, or a hero not in the lineup, and callers cannot tell
        // these apart.
        if (Idx >= MAX_CHARACTERINVEN || Idx < 0)
        {
            return 0;
        }


        // Empty lineup positions (ID <= 0) are skipped. Without this, an empty inventory slot
        // whose ID is 0 would match the first empty lineup position.
        for (Byte iSlot = 0; iSlot < BATTLE_SLOT_MAX; iSlot++)
        {
            if (m_BattleStateHero[(int)_statetype].i64HeroID[iSlot] > 0)
            {
                if (m_BattleStateHero[(int)_statetype].i64HeroID[iSlot] == m_Heros[Idx].i64HeroID)
                {
                    return iSlot;
                }
            }

        }


        return 0;
    }

    /// <summary>
    /// 히어로 정보를 가져온다.
    /// </summary>
    /// <param name="Idx"></param>
    /// <param name="_hero"></param>
    public void GetHerobyIdx(short Idx, ref clHeroInfo _hero)
    {
        // Copies the slot into the caller's object through Set. An out-of-range Idx leaves _hero
        // unchanged, so the caller should pass an object it has already reset.
        if (Idx >= MAX_CHARACTERINVEN || Idx < 0)
        {
            return;
        }
        
        _hero.Set( m_Heros[Idx] );
    }

    /// <summary>
    /// Copies only the 19 tier counts into the caller's object. The level and total potential are
    /// not copied, and _hero stays unchanged when the ID is not found.
    /// </summary>
    public void GetHeroConstellationbyHeroID(long heroID, ref clHeroConstellation heroConstellation)
    {
        if (heroID <= 0)
            return;

        for (int iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                for (int tierCount = 0; tierCount < TIER_INDEX_COUNT; ++tierCount)
                {
                    heroConstellation.byTierCount[tierCount] = m_HeroConstellation[iCount].byTierCount[tierCount];
                }
                break;
            }
        }

    }

    /// <summary>
    /// Returns 0 both for an unknown hero and for a hero at constellation level 0.
    /// </summary>
    public byte GetHeroConstellationLvbyHeroID(long heroID)
    {
        if (heroID <= 0)
            return 0;

        for (int iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                return m_HeroConstellation[iCount].byConstellationLv;
            }
        }

        return 0;
    }
    /// <summary>
    /// Same lookup as above, returning the stored total used potential, or 0 when the ID is absent
    /// or non-positive.
    /// </summary>
    public long GetHeroTotalUsePotentialbyHeroID(long heroID)
    {
        if (heroID <= 0)
            return 0;

        for (int iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                return m_HeroConstellation[iCount].i64TotalUsePotential;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the tier count at tierIndex for the hero. curPoterntial receives the constellation
    /// level, and it is written only when the hero is found, so on a miss it keeps whatever the
    /// caller passed in.
    /// </summary>
    public byte GetHeroStarCountbyHeroID(long heroID, short tierIndex, ref byte curPoterntial)
    {
        if (heroID <= 0)
            return 0;

        if (tierIndex < 0 || tierIndex >= TIER_INDEX_COUNT)
            return 0;

        for (int iCount = 0; iCount < MAX_CHARACTERINVEN; ++iCount)
        {
            if (m_HeroConstellation[iCount].i64HeroID == heroID)
            {
                curPoterntial = m_HeroConstellation[iCount].byConstellationLv;
				
                return m_HeroConstellation[iCount].byTierCount[tierIndex];
            }
        }

        return 0;
    }


    /// <summary>
    /// Returns the live slot object rather than a copy. Changes made through it change the
    /// inventory. Null is returned outside 0..99.
    /// </summary>
    public clHeroInfo GetHerobyIndex(int i32Index)
    {
        if (i32Index < 0 || i32Index >= MAX_CHARACTERINVEN)
            return null;

        return m_Heros[i32Index];
    }

    //.. 가장 좋은 파워를 가진 히어로 SID 찾기.
    //.. 단 동료, 보조는 제외한다.
    public long GetHeroByFightPowerWithoutCamp(long exclusionHero)
    {
        // The running best starts at 0 and the comparison is strict, so heroes with power <= 0 are
        // never chosen and the first of several equal heroes wins. For example, with powers 300
        // (NORMAL), 500 (other position) and 400 (NORMAL), the 400 hero is returned. The result is
        // 0 when nothing qualifies.
        int nFightPow = 0;
        long FightPowHeroSID = 0;

        int nSize = m_Heros.Length;
        for (int i = 0; i < nSize; ++i)
        {
            if (m_Heros[i].i64HeroID == exclusionHero)
                continue;

            // Only heroes whose position type is NORMAL are eligible, and exclusionHero is skipped
            // by ID just above.
            if (nFightPow < m_Heros[i].GetFightPower() && m_Heros[i].GetHeroPosType() == eHEROPOSTYPE.NORMAL)
            {
                nFightPow = m_Heros[i].GetFightPower();
                FightPowHeroSID = m_Heros[i].i64HeroID;
            }
        }
        return FightPowHeroSID;
    }

    //.. 히어로 파워 순서로 영웅 ID를 뽑아낸다.
    public void GetHerosByFightPower(long[] heroID)
    {
        int nSize = heroID.Length;
        int[] heroFightPow = new int[nSize];
        int nFightPow = 0;
        int nIndex = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 1; i < maxHeroCount; ++i)
        {
            nFightPow = heroFightPow[1];
            nIndex = 0;

            for (int j = 1; j < nSize; ++j)
            {
                if (nFightPow >= heroFightPow[j])
                {
                    nFightPow = heroFightPow[j];
                    nIndex = j;
                }
            }

            if (nIndex != 0 && m_Heros[i].GetFightPower() > heroFightPow[nIndex])
            {
                heroFightPow[nIndex] = m_Heros[i].GetFightPower();
                heroID[nIndex] = m_Heros[i].i64HeroID;
            }

        }//.. heroFightPow


    }

    /// <summary>
    /// Returns the first slot index holding the serial number. A result of 0 means either the
    /// leader slot or not found, including when the argument is &lt;= 0.
    /// </summary>
    public int GetHeroIndexBySerialNumber(long SerialNumber)
    {
        if (SerialNumber <= 0)
            return 0;

        int nHeroCount = m_Heros.Length;
        for (int i = 0; i < nHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == SerialNumber)
            {
                return i;
            }
        }

        return 0;
    }

    public short GetHeroInfoByID(long SerialNumber, ref clHeroInfo _hero)
    {
        // Returns the slot index of the hero copied into _hero. The same 0 is returned for slot 0,
        // for a null _hero and for a missing ID, and in the last case _hero is left as it was.
        if (_hero == null)
        {
            return 0;
        }

        short temp = 0;
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID == SerialNumber)
            {
                {
                    _hero.Set(m_Heros[iSlot]);
                    temp = iSlot;
                    break;
                }

            }
        }
        return temp;
    }
    /// <summary>
    ///  히어로 정보를 찾아 반환한다.
    /// </summary>
    /// <param name="i64HeroID"></param>
    /// <returns></returns>
    public clHeroInfo GetHeroInfoByID(long i64HeroID)
    {
        // Returns the live slot object, not a copy, or null when no slot has the ID.
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID == i64HeroID)
            {
                {
                    return m_Heros[iSlot];
                }

            }

        }

        return null;
    }

    /// <summary>
    /// Same as GetHerobyIndex: a live reference for 0..99, null otherwise.
    /// </summary>
    public clHeroInfo GetHeroInfoByIndex(int i32Index)
    {
        if (i32Index < 0 || i32Index >= MAX_CHARACTERINVEN)
        {
            return null;
        }

        return m_Heros[i32Index];
    }

    /// <summary>
    /// Kinds &lt;= 0 are rejected. When several heroes share a kind, the lowest slot is returned.
    /// </summary>
    public clHeroInfo GetHeroInfoByCharKind(int i32CharKind)
    {
        if (i32CharKind <= 0)
            return null;

        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].Kind == i32CharKind)
            {
                return m_Heros[iSlot];
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the first occupied slot whose kind belongs to the requested hero group. Slots whose
    /// kind has no unlock-info row are skipped, and null is returned if nothing matches.
    /// </summary>
    public clHeroInfo GetHeroInfoByHeroGroup(short i16HeroGroup)
    {
        NrTableHero_Unlock_Info tableInfo = null;
        for (int iSlot = 0; iSlot < MAX_CHARACTERINVEN; ++iSlot)
        {
            if (m_Heros[iSlot].i64HeroID <= 0)
                continue;

            tableInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(m_Heros[iSlot].Kind);
            if (tableInfo == null)
                continue;

            if (tableInfo.i16HeroGroup != i16HeroGroup)
                continue;

            return m_Heros[iSlot];
        }
        return null;
    }

    /// <summary>
    /// 시리얼 넘버를 얻어낸다
    /// </summary>
    /// <param name="inven"></param>
    /// <returns></returns>
    public long GetSerialNum(short inven)
    {
        // Returns the serial number at an inventory index, or 0 outside 0..99.
        if (inven >= MAX_CHARACTERINVEN || inven < 0)
        {
            return 0;
        }
        return m_Heros[inven].i64HeroID;
    }

    //특정 마리가 있는지 검사한다.
    public long GetHeroIDByUnique(short unique)
    {
        // The argument is compared against Kind, and the first matching hero's ID is returned. The
        // unknown kind is rejected up front, because it would otherwise match the first empty
        // slot.
        if (unique == (int)eTYPE.eTYPE_Unknown)
            return 0;

        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].Kind == unique)
            {
                return m_Heros[iSlot].i64HeroID;
            }
        }
        return 0;
    }

    //특정 마리가 있는지 검사한다.
    public List<long> GetHerosIDByCharKind(int charKind)
    {
        // Returns null for charKind <= 0 and an empty list when no hero has the kind. The Contains
        // check keeps an ID from appearing twice when it sits in more than one slot.
        if (charKind <= 0)
            return null;

        List<long> listHeroID = new List<long>();
        for (int iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].Kind == charKind)
            {
                if (!listHeroID.Contains(m_Heros[iSlot].i64HeroID))
                    listHeroID.Add(m_Heros[iSlot].i64HeroID);
            }
        }
        return listHeroID;
    }

    /// <summary>
    /// Counts slots whose Kind equals the argument, with no guard on the kind value.
    /// </summary>
    public int GetHeroCountByUnique(short kind)
    {
        int nAmount = 0;
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].Kind == kind)
            {
                nAmount++;
            }
        }
        return nAmount;
    }
    //갯수구하기
    public int GetHeroCount()
    {
        // Counts occupied slots, where occupied means Kind > 0. The count is not kept in a field;
        // each call scans all 100 slots.
        int nAmount = 0;
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].Kind > 0)
            {
                nAmount++;
            }
        }
        return nAmount;
    }

    public void SET_BATTLESTATE_HERO(cl_BATTLESTATE_HERO _BattleStateHero)
    {
        // The lineup's own BattlestateType picks the target array entry. Values outside 0..7 are
        // ignored, and the data is passed to that entry's Add.
        if (_BattleStateHero.BattlestateType < 0 || _BattleStateHero.BattlestateType >= BATTLESTATE_COUNT)
            return;

        m_BattleStateHero[_BattleStateHero.BattlestateType].Add(_BattleStateHero);
    }

    /// <summary>
    /// Returns the live lineup object, or null for a type outside 0..7.
    /// </summary>
    public cl_BATTLESTATE_HERO GET_BATTLESTATE_HERO(eBattleStateType statetype)
    {
        if ((int)statetype < 0 || (int)statetype >= BATTLESTATE_COUNT)
            return null;

        return m_BattleStateHero[(int)statetype];
    }

    /// <summary>
    /// Checks the range and then asks the lineup itself whether the ID is in it.
    /// </summary>
    public bool IsBattleStateHero(eBattleStateType statetype, long i64HeroID)
    {
        if ((int)statetype < 0 || (int)statetype >= BATTLESTATE_COUNT)
            return false;

        return m_BattleStateHero[(int)statetype].IsBattleStateHero(i64HeroID);
    }

    /// <summary>
    /// Falls back to 1 rather than 0 when no slot has the serial number, so a missing hero reads as
    /// level 1.
    /// </summary>
    public int GetHeroLevel(long SerialNumber)
    {
        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID == SerialNumber)
            {
                return m_Heros[iSlot].GetLevel();
            }
        }


        return 1;
    }
    /// <summary>
    /// Also returns 1 for an out-of-range index.
    /// </summary>
    public int GetHeroLevel(short invenIdx)
    {
        if (invenIdx >= MAX_CHARACTERINVEN || invenIdx < 0)
        {
            return 1;
        }
        return m_Heros[invenIdx].GetLevel();
    }

    /// <summary>
    /// Works out the level the hero had before gaining addExp by looking up the level for its
    /// current Exp minus addExp. For example, with Exp 1200 and addExp 200, the level table is
    /// asked for the level at 1000 exp for the hero's kind.
    /// </summary>
    public int GetBeforeHeroLevel(short invenIdx, long addExp)
    {
        if (invenIdx >= MAX_CHARACTERINVEN || invenIdx < 0)
        {
            return 1;
        }
        return NrTSingleton<TableLevel_Exp>.Instance.GetLevelByKindExp(m_Heros[invenIdx].Kind, m_Heros[invenIdx].Exp - addExp);
    }

    /// <summary>
    /// _battleslot is 1-based (1..7). The result is the inventory index of the hero there, and 0 is
    /// returned for a bad slot, an empty position or a missing hero, which is the same value as the
    /// leader's slot.
    /// </summary>
    public int GetBattleInvenIdx(eBattleStateType statetype, byte _battleslot)
    {
        if (_battleslot < 1 || _battleslot > BATTLE_SLOT_MAX)
        {
            return 0;
        }

        long temp = m_BattleStateHero[(int)statetype].i64HeroID[_battleslot - 1];
        if (temp <= 0)
            return 0;


        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; iSlot++)
        {
            if (m_Heros[iSlot].i64HeroID == temp)
            {
                return iSlot;
            }
        }

        return 0;
    }

    public void GetHero_Ability(ref ITEM_ABILITY _ItemAbility, ref clCHAR_ABILITY Ability, int i32Level, byte iGrade, int i32Kind, byte byRarity)
    {


        // Fetches the general character row for the kind, which supplies the attack range and the
        // table row passed to the stat helpers below.
        NrTableCharInfo tableinfo = NrTSingleton<TableCharInfo>.Instance.Get(i32Kind);//테이블에서 내 케릭터코드타입을 가져온다

        //영웅 상세 테이블
        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(i32Kind, iGrade);
        // Without a detail row for this kind and grade, the method logs an error and returns, and
        // Ability keeps its previous values.
        if (_HeroDetail == null)
        {
            Debug.LogError("NrTableHero_Detail null == " + i32Kind + " Grade:" + iGrade);
            return;
        }

        // The float attack range is truncated toward zero by the int cast. For example, 2.9
        // becomes 2.
        Ability.ATTACKRANGE = (int)tableinfo.fAttackrange;
     
        
        {
            float MAXHP = 0;

            // MaxHP is filled from the rarity-corrected HP formula and then truncated to int.
            GetPlayMAXHPValue(tableinfo, _ItemAbility, iGrade, byRarity, i32Level, ref MAXHP);//최대체력

            Ability.MaxHP = (int)MAXHP;

            Ability.MOVE_SPEED = _HeroDetail.fmove_speed;//이동 속도
            Ability.ATTACK_SPEED = _HeroDetail.fattack_speed;//공격 속도

            float MaxAttack = 0f;
            float MinAttack = 0f;
            // Item attack bonuses are added inside GetPlayAttackValue. The min and max results are
            // truncated separately.
            GetPlayAttackValue(tableinfo, _ItemAbility, iGrade, byRarity, i32Level, ref MaxAttack, ref MinAttack);//공격력
            Ability.MAX_ATTACK = (int)MaxAttack;
            Ability.MIN_ATTACK = (int)MinAttack;

            float Defense = 0f;
            float MagDefense = 0f;
            // Physical and magic defense come from one call that includes item defense. Both are
            // truncated to int.
            GetPlayDefeseValue(tableinfo, _ItemAbility, iGrade, byRarity, i32Level, ref Defense, ref MagDefense);//방어력
            Ability.DEFENSE = (int)Defense;
            Ability.MAG_DEFENSE = (int)MagDefense;

            Ability.P_Critical = _HeroDetail.P_Critical;
            Ability.M_Critical = _HeroDetail.M_Critical;
            Ability.P_EvadeRate = _HeroDetail.P_EvadeRate;
            Ability.P_HitRate = _HeroDetail.P_HitRate;
        }
    }

    /// <summary>
    /// 영웅 능력치를 구한다.
    /// </summary>
    /// <param name="SerialNumber"></param>
    /// <param name="_ItemAbility"></param>
    /// <param name="Ability"></param>
    public void GetHero_Ability(long SerialNumber, ref ITEM_ABILITY _ItemAbility, ref clCHAR_ABILITY Ability)
    {
        //아이템도 계산해야지
        clHeroInfo _hero = ObjectPools.Acquire<clHeroInfo>();
        GetHeroInfoByID(SerialNumber, ref _hero);
        // A non-positive ID in the pooled copy is treated as not found. Ability is then reset
        // through Initialize, and the pooled object is released on both paths so it returns to the
        // pool.
        if (_hero.i64HeroID <= 0)
        {
            ObjectPools.Release(_hero);
            Ability.Initialize();
            return;
        }

        // Uses the hero's stored level, grade, kind and rarity.
        GetHero_Ability(ref _ItemAbility, ref Ability, (int)_hero.GetLevel(), (byte)_hero.GetGrade(), (int)_hero.Kind, _hero.byRarity);

        ObjectPools.Release(_hero);
    }

    public void GetHero_Ability(long SerialNumber, ref ITEM_ABILITY _ItemAbility, ref clCHAR_ABILITY Ability, byte Rarity)
    {
        //아이템도 계산해야지
        clHeroInfo _hero = ObjectPools.Acquire<clHeroInfo>();
        GetHeroInfoByID(SerialNumber, ref _hero);
        if (_hero.i64HeroID <= 0)
        {
            ObjectPools.Release(_hero);
            Ability.Initialize();
            return;
        }

        // Same as the previous overload, but the caller's Rarity replaces the hero's own rarity,
        // so stats can be previewed at another rarity.
        GetHero_Ability(ref _ItemAbility, ref Ability, (int)_hero.GetLevel(), (byte)_hero.GetGrade(), (int)_hero.Kind, Rarity);

        ObjectPools.Release(_hero);
    }

    /// <summary>
    /// 지정한 레벨로 영웅 능력치를 구한다.
    /// </summary>
    /// <param name="SerialNumber"></param>
    /// <param name="_ItemAbility"></param>
    /// <param name="Ability"></param>
    /// <param name="_i16level"></param>
    public void GetHero_Ability(long SerialNumber, ref ITEM_ABILITY _ItemAbility, ref clCHAR_ABILITY Ability, short _i16level)
    {
        //아이템도 계산해야지
        clHeroInfo _hero = ObjectPools.Acquire<clHeroInfo>();
        GetHeroInfoByID(SerialNumber, ref _hero);
        if (_hero.i64HeroID <= 0)
        {
            ObjectPools.Release(_hero);
            Ability.Initialize();
            return;
        }

        // Here the caller's level replaces the hero's own, so stats can be previewed at another
        // level while grade, kind and rarity stay the hero's.
        GetHero_Ability(ref _ItemAbility, ref Ability, (int)_i16level, (byte)_hero.GetGrade(), (int)_hero.Kind, _hero.byRarity);

        ObjectPools.Release(_hero);
    }

    /// <summary>
    /// HP 최대치를 구한다.
    /// </summary>
    /// <param name="charInfo"></param>
    /// <param name="Grade"></param>
    /// <param name="Level"></param>
    /// <param name="MaxHP"></param>
    public void GetPlayMAXHPValue( NrTableCharInfo charInfo, byte Grade, int Level, ref float MaxHP)
    {
        // The output is zeroed first, so a missing detail row gives 0 HP.
        MaxHP = 0f;

        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail != null)
        {
            // HP grows linearly from level 1. For example, HP 500, INC_HP 20 and level 10 give 500
            // + 20 × 9 = 680.
            int diffValue = _HeroDetail.INC_HP * (Level - 1);
            MaxHP = _HeroDetail.HP + diffValue;
        }
    }

    /// <summary>
    /// 공격력을 계산한다.
    /// </summary>
    /// <param name="charInfo"></param>
    /// <param name="Grade"></param>
    /// <param name="Level"></param>
    /// <param name="MaxAttack"></param>
    /// <param name="MinAttack"></param>
    public void GetPlayAttackValue(
                            NrTableCharInfo charInfo,
                            byte Grade, int Level,
                            ref float MaxAttack, ref float MinAttack)
    {
        // Without a detail row, the method logs an error and leaves both ref outputs as they were.
        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail == null)
        {
            Debug.LogError(string.Format("GetPlayAttackValue _HeroDetail == null  eHeroCodetype {0} GRADE {1}", charInfo.siUnique, Grade));
            return;
        }

        // Min and max attack are the same here. For example, ATTACK 100, INC_ATTACK 5 and level 4
        // give 100 + 15 = 115 for both.
        MinAttack = _HeroDetail.ATTACK + (Level - 1) * _HeroDetail.INC_ATTACK;
        MaxAttack = _HeroDetail.ATTACK + (Level - 1) * _HeroDetail.INC_ATTACK;
    }

    /// <summary>
    /// Computes physical defense only, with no rarity correction and no item bonus. A missing row
    /// logs an error and leaves Defense unchanged.
    /// </summary>
    public void GetPlayDefeseValue(NrTableCharInfo charInfo, byte Grade, int Level, ref float Defense)
    {
        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail == null)
        {
            Debug.LogError(string.Format("GetPlayDefeseValue _HeroDetail == null  eHeroCodetype {0} GRADE {1}", charInfo.siUnique, Grade));
            return;
        }

        Defense = (Level - 1) * _HeroDetail.INC_PHY_DEFENSE + _HeroDetail.PHY_DEFENSE;
    }

    /// <summary>
    /// HP 최대치를 구한다.
    /// </summary>
    /// <param name="charInfo"></param>
    /// <param name="_ItemAbility"></param>
    /// <param name="Grade"></param>
    /// <param name="rarity"></param>
    /// <param name="Level"></param>
    /// <param name="MaxHP"></param>
    public void GetPlayMAXHPValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref float MaxHP)
    {
        // Zeroes MaxHP first, so a missing detail row yields 0. No item HP is added in this
        // overload.
        MaxHP = 0f;

        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail != null)
        {
            // The rarity correction is applied separately to the base HP and to the per-level
            // increment.
            float baseHP = NrTSingleton<TableHero_Detail_Correction>.Instance.GetHP((int)charInfo.siUnique, _HeroDetail.HP, rarity);
            float incHP = NrTSingleton<TableHero_Detail_Correction>.Instance.GetHP((int)charInfo.siUnique, _HeroDetail.INC_HP, rarity);
            // For example, corrected base 550, corrected increment 22 and level 5 give 550 + 22 ×
            // 4 = 638.
            float diffValue = (incHP * (Level - 1));
            MaxHP = baseHP + diffValue;
        }
    }




    /// <summary>
    /// 공격력을 계산한다.
    /// </summary>
    /// <param name="charInfo"></param>
    /// <param name="_ItemAbility"></param>
    /// <param name="Grade"></param>
    /// <param name="rarity"></param>
    /// <param name="Level"></param>
    /// <param name="MaxAttack"></param>
    /// <param name="MinAttack"></param>
    public void GetPlayAttackValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref float MaxAttack, ref float MinAttack)
    {
        // A missing detail row logs an error and leaves both ref outputs unchanged.
        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail == null)
        {
            Debug.LogError(string.Format("GetPlayAttackValue _HeroDetail == null  eHeroCodetype {0} GRADE {1}", charInfo.siUnique, Grade));
            return;
        }

        // Both the base attack and the per-level increment pass through the rarity correction for
        // this kind.
        float baseATTACK = NrTSingleton<TableHero_Detail_Correction>.Instance.GetAttack((int)charInfo.siUnique, _HeroDetail.ATTACK, rarity);
        float incATTACK = NrTSingleton<TableHero_Detail_Correction>.Instance.GetAttack((int)charInfo.siUnique, _HeroDetail.INC_ATTACK, rarity);
        // The item's own min and max attack are added to the same corrected base. For example,
        // item MAX_ATTACK 30, increment 5, level 3 and base 100 give 30 + 10 + 100 = 140.
        MaxAttack = (_ItemAbility.MAX_ATTACK) + (Level - 1) * incATTACK + baseATTACK;
        MinAttack = (_ItemAbility.MIN_ATTACK) + (Level - 1) * incATTACK + baseATTACK;

    }

    /// <summary>
    /// 방어력을 구한다.
    /// </summary>
    /// <param name="charInfo"></param>
    /// <param name="_ItemAbility"></param>
    /// <param name="Grade"></param>
    /// <param name="rarity"></param>
    /// <param name="Level"></param>
    /// <param name="Defense"></param>
    /// <param name="MagDefense"></param>
    public void GetPlayDefeseValue(NrTableCharInfo charInfo, ITEM_ABILITY _ItemAbility, byte Grade, byte rarity, int Level, ref float Defense, ref float MagDefense)
    {
        // A missing detail row logs an error and leaves both defense outputs unchanged.
        NrTableHero_Detail _HeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get(charInfo.siUnique, Grade);
        if (_HeroDetail == null)
        {
            Debug.LogError(string.Format("GetPlayDefeseValue _HeroDetail == null  eHeroCodetype {0} GRADE {1}", charInfo.siUnique, Grade));
            return;
        }

        // Physical and magic values use separate correction lookups, GetPhyDef and GetMagDef, each
        // applied to the base and to the increment.
        float basePHY_DEFENSE = NrTSingleton<TableHero_Detail_Correction>.Instance.GetPhyDef((int)charInfo.siUnique, _HeroDetail.PHY_DEFENSE, rarity);
        float baseMAG_DEFENSE = NrTSingleton<TableHero_Detail_Correction>.Instance.GetMagDef((int)charInfo.siUnique, _HeroDetail.MAG_DEFENSE, rarity);
        float incPHY_DEFENSE = NrTSingleton<TableHero_Detail_Correction>.Instance.GetPhyDef((int)charInfo.siUnique, _HeroDetail.INC_PHY_DEFENSE, rarity);
        float incMAG_DEFENSE = NrTSingleton<TableHero_Detail_Correction>.Instance.GetMagDef((int)charInfo.siUnique, _HeroDetail.INC_MAG_DEFENSE, rarity);
        // Each defense is the item value plus the per-level growth plus the base. For example,
        // item 12, increment 3, level 6 and base 40 give 12 + 15 + 40 = 67.
        Defense = _ItemAbility.PHY_DEFENSE + (Level - 1) * incPHY_DEFENSE + basePHY_DEFENSE;
        MagDefense = _ItemAbility.MAG_DEFENSE + (Level - 1) * incMAG_DEFENSE + baseMAG_DEFENSE;
    }

    /// <summary>
    /// 캐릭터 고유타입(KEY)을 구한다.
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public string Get_HeroCodeTypeByKind(int kind)
    {
        // Returns the character's table key, or an empty string when the kind has no row.
        NrTableCharInfo testinfo = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        if (testinfo == null)
        {
            return string.Empty;
        }
        return testinfo.charKey;
    }

    /// <summary>
    /// 배틀 슬롯에 정보를 가져온다.
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_battleslot"></param>
    /// <param name="heroinfo"></param>
    /// <returns></returns>
    public bool GetHeroInfoByBattleSlot(eBattleStateType _type, byte _battleslot, ref clHeroInfo heroinfo)
    {
        if (_battleslot < 1 || _battleslot > BATTLE_SLOT_MAX)
        {
            return false;
        }

        // The 1-based slot is turned into array index slot - 1. For example, slot 1 reads
        // i64HeroID[0].
        long temp = m_BattleStateHero[(int)_type].i64HeroID[_battleslot - 1];

        if (temp <= 0)
            return false;

        // On success the hero is copied into heroinfo. On any failure the method returns false and
        // heroinfo is not touched.
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == temp)
            {
                heroinfo.Set(m_Heros[i]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the 1-based slot holds a positive ID equal to the given one. An empty
    /// slot never matches, even for ID 0.
    /// </summary>
    public bool IsHeroByBattleSlotType(eBattleStateType _type, int _battleslot, long _i64HeroID)
    {
        if (_battleslot < 1 || _battleslot > BATTLE_SLOT_MAX)
        {
            return false;
        }

        long temp = m_BattleStateHero[(int)_type].i64HeroID[_battleslot - 1];

        if (temp <= 0)
            return false;

        if (temp == _i64HeroID)
            return true;
        return false;
    }



    /// <summary>
    /// Returns the 1-based slot number of the hero in the lineup, for example 3 for array index 2,
    /// with 0 meaning not in the lineup. Empty positions are skipped, so searching for ID 0 returns
    /// 0.
    /// </summary>
    public byte GetBattleSlotBySerialNumber(eBattleStateType stateType, long SerialNumber)
    {
        for (Byte iSlot = 0; iSlot < BATTLE_SLOT_MAX; iSlot++)
        {
            if (m_BattleStateHero[(int)stateType].i64HeroID[iSlot] == 0)
            {
                continue;
            }
            if (m_BattleStateHero[(int)stateType].i64HeroID[iSlot] == SerialNumber)
            {
                return (byte)(iSlot + 1);
            }

        }
        return 0;
    }

    /// <summary>
    /// Takes a 1-based slot and returns the level of the hero there. The result is 0 for a bad
    /// slot, an empty position or a hero missing from the inventory; GetHeroLevel returns 1 in the
    /// missing case.
    /// </summary>
    public int GetBattleHeroLevel(eBattleStateType statetype, short solt)
    {
        if (solt < 1 || solt > BATTLE_SLOT_MAX)
            return 0;

        long heroID = m_BattleStateHero[(int)statetype].i64HeroID[solt - 1];

        if (heroID <= 0)
            return 0;

        for (short iSlot = 0; iSlot < MAX_CHARACTERINVEN; ++iSlot)
        {
            if (m_Heros[iSlot].i64HeroID == heroID)
            {
                return m_Heros[iSlot].GetLevel();
            }
        }

        return 0;
    }

    /// <summary>
    /// Scans every slot with no guard on the ID, so a non-positive value is compared like any other
    /// ID.
    /// </summary>
    public bool IsHeroBySerialNumber(long _SerialNumber)
    {
        int heroCount = m_Heros.Length;
        for (int i = 0; i < heroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == _SerialNumber)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True as soon as any slot has the kind.
    /// </summary>
    public bool IsHaveHeroByCharKind(int i32CharKind)
    {
        int heroCount = m_Heros.Length;
        for (int i = 0; i < heroCount; ++i)
        {
            if (m_Heros[i].Kind == i32CharKind)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts slots with exactly this kind. This is the same result as GetHeroCountByUnique, but
    /// with an int parameter.
    /// </summary>
    public int GetHeroNumByCharKind(int i32CharKind)
    {
        int num = 0;

        int heroCount = m_Heros.Length;
        for (int i = 0; i < heroCount; ++i)
        {
            if (m_Heros[i].Kind == i32CharKind)
            {
                num += 1;
            }
        }

        return num;
    }

    /// <summary>
    /// Reads the i16Level field directly, while the grade-based checks below call GetLevel().
    /// </summary>
    public bool IsHaveHeroByCharKindLevel(int i32CharKind, short i16Level)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].Kind == i32CharKind) && (m_Heros[i].i16Level >= i16Level))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when any hero of the kind has an enchant value of at least iEnchant.
    /// </summary>
    public bool IsHaveHeroByCharKindEnchant(int i32CharKind, byte iEnchant)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].Kind == i32CharKind) && (m_Heros[i].iEnchant >= iEnchant))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// All three conditions have to hold for one and the same hero, not across different heroes.
    /// </summary>
    public bool IsHaveHeroByCharKindLevelEnchant(int i32CharKind, short i16Level, byte iEnchant)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].Kind == i32CharKind) && (m_Heros[i].i16Level >= i16Level) && (m_Heros[i].iEnchant >= iEnchant))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Counts heroes whose grade is at least iGrade and compares the count with i64Count. Every one
    /// of the 100 slots is tested, empty ones included. Because iGrade is a byte, passing 0 makes
    /// every slot count, so the result is true for any i64Count up to 100.
    /// </summary>
    public bool IsHaveHeroByGrade(byte iGrade, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].iGrade >= iGrade)
            {
                ++i64CurCount;
            }
        }

        // An i64Count of 0 or less is always met, even when no hero qualifies.
        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A hero counts only when both its grade and its GetLevel() reach the thresholds.
    /// </summary>
    public bool IsHaveHeroByGradeLevel(byte iGrade, short i16Level, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].GetLevel() >= i16Level))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts heroes that meet both the grade and the enchant thresholds, then compares the count
    /// with i64Count.
    /// </summary>
    public bool IsHaveHeroByGradeEnchant(byte iGrade, byte iEnchant, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The strictest form of the count: grade, level and enchant must all be met by the same hero.
    /// </summary>
    public bool IsHaveHeroByGradeLevelEnchant(byte iGrade, short i16Level, byte iEnchant, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].GetLevel() >= i16Level) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts by GetLevel() alone. Empty slots count too whenever their level reaches i16Level.
    /// </summary>
    public bool IsHaveHeroByLevel(short i16Level, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].GetLevel() >= i16Level)
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A hero counts when its level and its enchant both reach the given values.
    /// </summary>
    public bool IsHaveHeroByLevelEnchant(short i16Level, byte iEnchant, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].GetLevel() >= i16Level) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts by enchant only. As with grade, an iEnchant of 0 makes every slot count.
    /// </summary>
    public bool IsHaveHeroByEnchant(byte iEnchant, long i64Count)
    {
        long i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].iEnchant >= iEnchant)
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same test as IsHaveHeroByGrade, but the count is also returned through i64CurCount, which is
    /// reset to 0 first, so a value passed in by the caller is discarded. This lets a progress
    /// display show, for example, 2/5.
    /// </summary>
    public bool GetHaveHeroByGrade(byte iGrade, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].iGrade >= iGrade)
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the grade-and-level count through i64CurCount along with the pass result.
    /// </summary>
    public bool GetHaveHeroByGradeLevel(byte iGrade, short i16Level, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].GetLevel() >= i16Level))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the grade-and-enchant count through i64CurCount along with the pass result.
    /// </summary>
    public bool GetHaveHeroByGradeEnchant(byte iGrade, byte iEnchant, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the count of heroes meeting all three thresholds through i64CurCount.
    /// </summary>
    public bool GetHaveHeroByGradeLevelEnchant(byte iGrade, short i16Level, byte iEnchant, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].iGrade >= iGrade) && (m_Heros[i].GetLevel() >= i16Level) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the level-only count through i64CurCount.
    /// </summary>
    public bool GetHaveHeroByLevel(short i16Level, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].GetLevel() >= i16Level)
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the level-and-enchant count through i64CurCount.
    /// </summary>
    public bool GetHaveHeroByLevelEnchant(short i16Level, byte iEnchant, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if ((m_Heros[i].GetLevel() >= i16Level) && (m_Heros[i].iEnchant >= iEnchant))
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the enchant-only count through i64CurCount.
    /// </summary>
    public bool GetHaveHeroByEnchant(byte iEnchant, long i64Count, ref long i64CurCount)
    {
        i64CurCount = 0;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].iEnchant >= iEnchant)
            {
                ++i64CurCount;
            }
        }

        if (i64CurCount >= i64Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 영웅 포지션(팀상태)을 설정하기
    /// </summary>
    /// <param name="eHeroPosType"></param>
    /// <param name="i64HeroID"></param>
    /// <returns></returns>
    public int SetHeroPosType(eHEROPOSTYPE eHeroPosType, long i64HeroID)
    {
        // Stores the position type as a byte on the first matching slot and returns that slot's
        // index, or -1 when the ID is absent.
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                m_Heros[i].iHeroPosType = (byte)eHeroPosType;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Reads the stored i32FightPower field. Returns 0 for an unknown ID, which is the same as a
    /// hero whose stored power is 0.
    /// </summary>
    public int GetFightPower(long i64HeroID)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                return m_Heros[i].i32FightPower;
            }
        }

        return 0;
    }

    /// <summary>
    /// There is no break, so every slot carrying the ID gets the new power. SetRarity and
    /// SetPotential stop at the first match.
    /// </summary>
    public void SetFightPower(long i64HeroID, int i32FightPower)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                m_Heros[i].i32FightPower = i32FightPower;
            }
        }
    }

    /// <summary>
    /// Writes the rarity on the first matching slot. The stat methods read it later through
    /// byRarity.
    /// </summary>
    public void SetRarity(long i64HeroID, byte byRarity)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {

            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                m_Heros[i].byRarity = byRarity;
                break;
            }
        }
    }

    /// <summary>
    /// Writes the potential on the first matching slot. Tutorial_HavePotential reads this value.
    /// </summary>
    public void SetPotential(long i64HeroID, int i32Potential)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID == i64HeroID)
            {
                m_Heros[i].i32Potential = i32Potential;
                break;
            }
        }
    }

    /// <summary>
    /// Counts only occupied slots (ID &gt; 0) with the given position type, so empty slots never
    /// add to the count, whatever their stored type.
    /// </summary>
    public int GetHeroCountByHeroPosType(eHEROPOSTYPE eHeroPosType)
    {
        int count = 0;
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID <= 0)
                continue;

            if (m_Heros[i].iHeroPosType != (byte)eHeroPosType)
                continue;

            count++;
        }

        return count;
    }

    /// <summary>
    /// 장착가능 영웅이 있는지 찾는다
    /// </summary>
    /// <param name="_Item"></param>
    /// <returns></returns>
    public COMMON_Type.eHEROEQUIPITEM_CHECKSTATE IsHeroEquipItem(ITEM _Item)
    {
        // Resolves the item's table info by its unique number and hands it to the full check.
        ITEM_INFO _ItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        return IsHeroEquipItem(_Item, _ItemInfo);
    }

    /// <summary>
    /// 장착가능 영웅이 있는지 찾는다
    /// </summary>
    /// <param name="_Item"></param>
    /// <param name="_ItemInfo"></param>
    /// <returns></returns>
    public COMMON_Type.eHEROEQUIPITEM_CHECKSTATE IsHeroEquipItem(ITEM _Item, ITEM_INFO _ItemInfo)
    {
        // Only items whose position type is INVEN_EQUIPMENT are considered. Anything else, or a
        // missing info row, gives NONE.
        if (_Item.i16PosType != (short)eITEM_POSTYPE.INVEN_EQUIPMENT)
        {
            return COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.NONE;
        }

        if (_ItemInfo == null)
        {
            return COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.NONE;
        }

        // NOT_ENOUGH_LEVEL survives only if no occupied hero reaches the item's use level. Once a
        // hero passes the level test but cannot equip the item, the state becomes NONE_HAVE_EQUIP.
        COMMON_Type.eHEROEQUIPITEM_CHECKSTATE eCheckState = COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.NOT_ENOUGH_LEVEL;

        bool bIsEquipItem = false;

        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID <= 0)
            {
                continue;
            }

            // Heroes below the item's use level are skipped before the item inventory is asked.
            if (m_Heros[i].GetLevel() < _ItemInfo.i16UseLevel)
            {
                continue;
            }

            // The first hero for whom the item inventory reports a match ends the scan with
            // IS_EQUIP_ITEM.
            bIsEquipItem = User.Instance.ItemInventory._IsItemByHeroInfo((eITEM_POSTYPE)_Item.i16PosType, _Item, m_Heros[i]);
            if (bIsEquipItem == true)
            {
                return COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.IS_EQUIP_ITEM;
            }

            eCheckState = COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.NONE_HAVE_EQUIP;
        }

        return eCheckState;
    }

    /// <summary>
    /// Takes a 0-based index, unlike the 1-based slot methods. Returns 0 outside 0..6 or for an
    /// empty position.
    /// </summary>
    public long GetBattleStateHeroByIndex(eBattleStateType statetype, int i32Index)
    {
        if (i32Index < 0 || i32Index >= BATTLE_SLOT_MAX)
            return 0;

        return m_BattleStateHero[(int)statetype].i64HeroID[i32Index];
    }

    
    /// <summary>
    /// Slot 0 holds the leader. This and the following getters read m_Heros[0] directly and do not
    /// check whether it is occupied.
    /// </summary>
    public bool IsLeader(long i64HeroID)
    {
        if (m_Heros[0].i64HeroID == i64HeroID)
            return true;
        return false;
    }

    /// <summary>
    /// The leader's level, read from slot 0 through GetLevel().
    /// </summary>
    public short GetLeaderLevel()
    {
        return m_Heros[0].GetLevel();
    }

    /// <summary>
    /// The leader's Exp, read from slot 0 as a long.
    /// </summary>
    public long GetLeaderExp()
    {
        return m_Heros[0].Exp;
    }

    /// <summary>
    /// The leader's serial number, taken from slot 0.
    /// </summary>
    public long GetLeaderHeroID()
    {
        return m_Heros[0].i64HeroID;
    }

    /// <summary>
    /// The leader's kind, taken from slot 0.
    /// </summary>
    public int GetLeaderHeroKind()
    {
        return m_Heros[0].Kind;
    }

    /// <summary>
    /// The leader's live slot object, not a copy.
    /// </summary>
    public clHeroInfo GetLeaderHeroInfo()
    {
        return m_Heros[0];
    }

    /// <summary>
    /// The leader's stored i32FightPower.
    /// </summary>
    public int GetLeaderFightPower()
    {
        return m_Heros[0].i32FightPower;
    }
    /// <summary>
    /// Cache of the leader's character table row, filled on the first lookup that returns non-null.
    /// </summary>
    private NrTableCharInfo _tableLeaderInfo = null;
    public NrTableCharInfo GetLeaderHeroTableInfo()
    {
        // Once the row is cached, later calls return it without reading m_Heros[0] again, and
        // InitHeroInfo does not clear the cache.
        if (_tableLeaderInfo == null)
        {
            _tableLeaderInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_Heros[0].Kind);
        }
        return _tableLeaderInfo;
    }

    //.. 아이템을 장착하면, 파워수치가 증가되는 영웅을 얻는다.
    public clHeroInfo FindAutoEquipHero(ITEM _Item, ref int i32AddFightPower)
    {
        // Returns null without searching when the item has no table info.
        ITEM_INFO _ItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        if (_ItemInfo == null)
        {
            return null;
        }

        // The item type determines which equipment position on each hero is compared.
        eEQUIPITEM_POSTYPE eEquipPosType = Define_Item.GetEquipPosTypeByItemType(_ItemInfo.eItemType);

        //.. 대상이 누구인지 교체 파워를 기준으로 찾아본다.
        int nChangePower = 0;

        ITEM pEquipItems = null;

        // MAX_WEAPON_NUM serves as a placeholder filter. It is replaced only for weapon items, and
        // the filter is applied only inside the weapon branch below.
        eWEAPON_TYPE filterWeaponType = eWEAPON_TYPE.MAX_WEAPON_NUM;
        if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
        {
            filterWeaponType = _ItemInfo.GetWeaponType();
        }

        // Walks m_ListHeros, which SortListHero fills without the leader and in ascending fight
        // power. The first hero who would gain power is therefore the weakest one who gains, not
        // the one with the largest gain.
        for (int i = 0; i < m_ListHeros.Count; ++i)
        {
            //.. 착용무기가 철퇴류이면 철퇴류만 장착가능
            if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
            {
                // For weapons, heroes whose character row lists a different weapon type are
                // skipped.
                NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_ListHeros[i].Kind);
                if (_CharInfo.eWeaponType != filterWeaponType)
                {
                    continue;
                }
            }

            // Gets what the hero currently wears in the same equipment position.
            pEquipItems = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(m_ListHeros[i].i64HeroID, eEquipPosType);
            if (pEquipItems != null && pEquipItems.i32ItemUnique > 0)
            {
                // When something is already equipped, the new power is computed as a swap of that
                // item for _Item.
                nChangePower = CBattleManager.Instance.GetChangeEquipItemAbility(m_ListHeros[i].i64HeroID, pEquipItems.i64ItemID, _Item);
            }
            else
            {
                // When the position is empty, the new power is computed by adding the item.
                nChangePower = CBattleManager.Instance.GetFightPowerByAddItem(m_ListHeros[i].i64HeroID, _Item);
            }

            //.. 단순 절차적 이상으로 파워 레벨이 높으면
            if (nChangePower > m_ListHeros[i].GetFightPower())
            {
                // The gain is the computed power minus the current one. For example, 1250 - 1200
                // gives i32AddFightPower = 50. The ref value is written only when a hero is
                // returned.
                i32AddFightPower = nChangePower - m_ListHeros[i].GetFightPower();

                // Editor-only logging, for the case where the item already worn has a higher item
                // grade than _Item even though the swap still raises power.
                if (TsPlatform.IsEditor)
                {
                    if (pEquipItems != null && pEquipItems.i32ItemUnique > 0)
                    {
                        if (pEquipItems.byItemGrade > _Item.byItemGrade)
                        {
							 Debug.LogError("FindAutoEquipHero " + m_ListHeros[i].Kind + 
                                           " CurFightPowr:" + m_ListHeros[i].GetFightPower() +
                                           " :" + nChangePower +
                                           " AddFightPower:" + i32AddFightPower +
                                           " :" + pEquipItems.byItemGrade + " :" + pEquipItems.i32ItemUnique +
                                           " :" + _Item.byItemGrade + " : " + _Item.i32ItemUnique);
                        }



                    }
                }
                // Returns the live hero object from the list.
                return m_ListHeros[i];
            }
        }

        return null;
    }

    public void GetSortHeroInfo(eHERO_SORT eHeroSort, List<clHeroInfo> ListHeroInfo)
    {
        // Lists of zero or one element are returned unchanged. A sort value not listed in the
        // switch also leaves the list as it is.
        if (ListHeroInfo.Count <= 1)
            return;

        switch (eHeroSort)
        {
            case eHERO_SORT.LEVEL_DESC: ListHeroInfo.Sort(Sort_Level_DESC); break;
            case eHERO_SORT.LEVEL_ASC: ListHeroInfo.Sort(Sort_Level_ASC); break;
            case eHERO_SORT.GRADE_DESC: ListHeroInfo.Sort(Sort_Grade_DESC); break;
            case eHERO_SORT.GRADE_ASC: ListHeroInfo.Sort(Sort_Grade_ASC); break;
            case eHERO_SORT.FIGHTPOWER_DESC: ListHeroInfo.Sort(Sort_FightPower_DESC); break;
            case eHERO_SORT.FIGHTPOWER_ASC: ListHeroInfo.Sort(Sort_FightPower_ASC); break;
        }
    }

    /// <summary>
    /// Orders by i16Level ascending. For example, levels 5, 9, 2 sort to 2, 5, 9.
    /// </summary>
    public static int Sort_Level_DESC(clHeroInfo _A, clHeroInfo _B)
    {
        return _A.i16Level.CompareTo(_B.i16Level);
    }

    /// <summary>
    /// Orders by i16Level descending. For example, levels 5, 9, 2 sort to 9, 5, 2.
    /// </summary>
    public static int Sort_Level_ASC(clHeroInfo _A, clHeroInfo _B)
    {
        return _B.i16Level.CompareTo(_A.i16Level);
    }

    /// <summary>
    /// Orders by iGrade ascending, lowest grade first.
    /// </summary>
    public static int Sort_Grade_DESC(clHeroInfo _A, clHeroInfo _B)
    {
        return _A.iGrade.CompareTo(_B.iGrade);
    }

    /// <summary>
    /// Orders by iGrade descending, highest grade first.
    /// </summary>
    public static int Sort_Grade_ASC(clHeroInfo _A, clHeroInfo _B)
    {
        return _B.iGrade.CompareTo(_A.iGrade);
    }

    /// <summary>
    /// Orders by i32FightPower descending, strongest first.
    /// </summary>
    public static int Sort_FightPower_DESC(clHeroInfo _A, clHeroInfo _B)
    {
        return _B.i32FightPower.CompareTo(_A.i32FightPower);
    }

    /// <summary>
    /// Orders by i32FightPower ascending. SortListHero uses this, so FindAutoEquipHero tries weaker
    /// heroes first.
    /// </summary>
    public static int Sort_FightPower_ASC(clHeroInfo _A, clHeroInfo _B)
    {
        return _A.i32FightPower.CompareTo(_B.i32FightPower);
    }

    /// <summary>
    /// Skips empty slots, then writes the skill level on the first slot whose ID matches.
    /// </summary>
    public void SetSkillLevel(long i64HeroID, long i64SkillLevel)
    {
        int maxHeroCount = m_Heros.Length;
        for (int i = 0; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID <= 0)
                continue;

            if (m_Heros[i].i64HeroID != i64HeroID)
                continue;

            m_Heros[i].i64SkillLevel = i64SkillLevel;
            break;
        }
    }

    public void SortListHero()
    {
        // The list is cleared and rebuilt on every call, so references to the old entries in it
        // are dropped, although the hero objects themselves are the same slot objects.
        m_ListHeros.Clear();
        //.. 리더를 제외한
        int maxHeroCount = m_Heros.Length;
        // Starts at 1 so the leader in slot 0 is never added. Empty slots (ID <= 0) are skipped.
        for (int i = 1; i < maxHeroCount; ++i)
        {
            if (m_Heros[i].i64HeroID <= 0)
            {
                continue;
            }

            //.. 리스트에 넣는다.
            AddListHero(m_Heros[i]);
        }

        // Sorts by ascending stored power only when there are more than two entries, so a list of
        // one or two keeps slot order.
        if (m_ListHeros.Count > 2)
        {
            m_ListHeros.Sort(Sort_FightPower_ASC);
        }
    }


    /// <summary>
    /// Resolves the ID to the live slot object and adds it. Unknown IDs are ignored.
    /// </summary>
    void AddListHero(long i64HeroID)
    {
        clHeroInfo _HeroInfo = GetHeroInfoByID(i64HeroID);
        if (_HeroInfo != null)
        {
            AddListHero(_HeroInfo);
        }
    }

    /// <summary>
    /// Refuses a second entry with the same ID, so a hero stored in two slots appears once, as the
    /// lower slot's object.
    /// </summary>
    void AddListHero(clHeroInfo _HeroInfo)
    {
        int listCount = m_ListHeros.Count;
        for (int i = 0; i < listCount; ++i)
        {
            if (m_ListHeros[i].i64HeroID == _HeroInfo.i64HeroID)
            {
                return;
            }
        }
        m_ListHeros.Add(_HeroInfo);
    }

    /// <summary>
    /// Returns the internal list itself. The next SortListHero clears and refills this same object
    /// under the caller.
    /// </summary>
    public List<clHeroInfo> GetListHeros()
    {
        return m_ListHeros;
    }

    public bool Tutorial_IsEnable_ConstellationHero()
    {
        // The minimum grade comes from the common constant table, under the type
        // SKILLTREE_HERO_GRADE_LIMITE.
        int stardardGrade = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLTREE_HERO_GRADE_LIMITE);
        clHeroInfo heroInfo = null;
        for (int i = 0; i < m_Heros.Length; ++i)
        {
            heroInfo = m_Heros[i];
            if (heroInfo == null)
                continue;
            if (heroInfo.Kind == (int)eTYPE.eTYPE_Unknown)
                continue;
            NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);
            if (charInfo == null)
                continue;
            // A hero qualifies when its grade reaches that minimum and its character row names a
            // skill tree group other than the literal "none".
            if (heroInfo.GetGrade() >= stardardGrade && !charInfo.szSkillTreeGroup.Equals("none"))
                return true;
        }
        return false;
    }

    /// <summary>
    /// True as soon as a hero with a known kind and an existing character row has a potential above
    /// 0. Unknown kinds and kinds without a table row are skipped.
    /// </summary>
    public bool Tutorial_HavePotential()
    {
        for (int i = 0; i < m_Heros.Length; ++i)
        {
            clHeroInfo heroInfo = m_Heros[i];
            if (heroInfo == null)
                continue;
            if (heroInfo.Kind == (int)eTYPE.eTYPE_Unknown)
                continue;
            NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);
            if (charInfo == null)
                continue;
            if (heroInfo.i32Potential > 0)
                return true;
        }
        return false;
    }
}
