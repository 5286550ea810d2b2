// Members of User written from their callers that need classes which do not compile yet (UserSkill/Skill/ItemManager,
// UILobbyUserInfo, UIChattingBox, NrChattingManager, the inventories and managers declared in the User parts,
// Actor/MonoSPU, EffectManager, NrReceiveBattle, ActorCreateAgent, the classes nested in _Project/PROJECT/Scripts/User/User.cs):
// this file waits in NotYetBuilt.props with them and comes in when they compile.
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.BATTLE;
using foundation;
using ePACKET_ID = PROTOCOL.GAME.ID.ePACKET_ID;

public partial class User
{
    /// <summary>True when the player holds at least that many of the item.</summary>
    public bool HaveNeedItem(int i32ItemUnique, long i64NeedItemNum)
    {
        return GetItemNum(i32ItemUnique) >= i64NeedItemNum;
    }

    /// <summary>How much the player holds of one of the resources shown on the lobby's user info.</summary>
    public long GetCash(UILobbyUserInfo.eResourceType eResourceType)
    {
        switch (eResourceType)
        {
            case UILobbyUserInfo.eResourceType.Gold: return Money();
            case UILobbyUserInfo.eResourceType.Hearts: return Hearts;
            case UILobbyUserInfo.eResourceType.Iron: return m_Agit.GetIron();
            case UILobbyUserInfo.eResourceType.Wood: return m_Agit.GetWood();
            case UILobbyUserInfo.eResourceType.FriendPoint: return FriendManager.GetFriendShipPoint();
            case UILobbyUserInfo.eResourceType.PVPPoint: return Rank_BattleInfo[0].BattlePoint;
        }
        return 0;
    }

    /// <summary>Locks an unlocked item or unlocks a locked one.</summary>
    public bool Send_GS_ITEM_LOCK_REQ(ITEM _Item)
    {
        if (_Item == null || _Item.i64ItemID <= 0)
        {
            return false;
        }
        if (!IsSendPacket(ePACKET_ID.GS_ITEM_LOCK_REQ))
        {
            return false;
        }

        GS_ITEM_LOCK_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_ITEM_LOCK_REQ>();
        tSendData.iLock = (byte)(_Item.IsStateAtb(ITEM_STATEATB_LOCK) ? 0 : 1);
        tSendData.i64HeroID = ItemInventory.GetEquipHero(_Item);
        tSendData.i64ItemID = _Item.i64ItemID;
        tSendData.i16PosType = _Item.i16PosType;
        tSendData.i16ItemPos = _Item.i16ItemPos;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_LOCK_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);

        SetSendPacket(ePACKET_ID.GS_ITEM_LOCK_REQ, Define.fRESPONSE_PROTOCOL_DELAY);
        return true;
    }

    public CUserSkillManager m_UserSkillManager = new CUserSkillManager();

    /// <summary>A chat line the game adds itself (guild notices, system and item messages) goes to the chat lists.</summary>
    public void AddChattingData(Define.eChat_Type eChatType, string strUserName, string strChat, UIChattingBox.eSYSTEM_CHAT_TYPE eSystemChatType = UIChattingBox.eSYSTEM_CHAT_TYPE.NONE)
    {
        NrTSingleton<NrChattingManager>.Instance.CHAT(eChatType, strUserName, strChat, eSystemChatType);
    }

    /// <summary>The tables are read: the data that rests on them is set up.</summary>
    public void TableLoadComplete()
    {
        IsTableLoadComplete = true;
        InitAttendanceReward();
        FriendManager.Initialize_RecommandList();
    }

    /// <summary>The player logged out or the connection was reset: everything he held is forgotten.</summary>
    public void UserInit()
    {
        Name = string.Empty;
        SSNID = 0;
        SetMoney(0, false);
        SetHearts(0, false);
        SetGuildID(0);
        GuildInfo = new cl_GuildInfo();
        LobbyUnique = 0;
        LobbyGuildID = 0;
        LobbyCharacterUnique = -1;
        eCurrentLocation = ePlayerLocation.Location_None;
        eRoomType = eBattleRoomType.eBattleRoomType_NONE;
        BattleRoomUnique = -1;
        IsUserInfo = false;
        IsNewUser = false;
        IsNewGameName = false;
        GotoLobby = false;

        HerosInvetory = new CHerosInventory();
        ItemInventory = new CInventory();
        RuneInventory = new CRuneInventory();
        FriendManager = new CFriendManager();
        MailManager = new CMailManager();
        AchievementManager = new CAchievementManager();
        GuideQuestManager = new CGuideQuestManager();
        PackageData = new CPackageData();
        m_UserSkillManager.Init();
        m_Agit = new Agit();
        m_EventTrigger.Init();
        BattleReLaod.Remove();
        ContentsType = Define.eContentsType.None;
        BackGroundContentsType = Define.eContentsType.None;
        EnterLobbyState = Define.eBuildingType.none;
        eLobbyEnterMsg = eLobbyEnterMessage.None;
        ClearHeroUnlockCondition();
        InitCompleteDungeon();
        InitStoreDataAll();
        Init3DLoadContent();
        m_dicSendPacketTime.Clear();
    }

    /// <summary>The player owns the hero of the unlock already.</summary>
    public bool IsHeroUnlockHaveHero(short i16UnlockUnique)
    {
        NrTableHero_Unlock_Info unlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo(i16UnlockUnique);
        if (unlockInfo == null)
        {
            return false;
        }
        return HerosInvetory.IsHaveHeroByCharKind(unlockInfo.i32CharKind);
    }

    /// <summary>The buildings are refreshed by the work answers the agit already asks for.</summary>
    public void StartAgitBuildingUpdateTimer()
    {
        StartAgitWorkGet();
    }

    /// <summary>The walls of the battle map's zones, by wall index.</summary>
    public Dictionary<int, WallInfo> dicWallAni = new Dictionary<int, WallInfo>();

    private List<FieldEffect> m_ListFieldEffect = new List<FieldEffect>();

    private List<DATA> m_ListNullDamage = new List<DATA>();

    /// <summary>Finds a zone wall of the battle map (a child of the map's partition object) and keeps it.</summary>
    public void SetMapWall(int i32ScenarioID, int i32BattleMapID, int i32WallIndex)
    {
        string strPartition = MelreLix.StringBuilder.StringFormat("{0}_partition", NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(i32ScenarioID, i32BattleMapID));
        GameObject goPartition = GameObject.Find(strPartition);
        if (goPartition == null)
        {
            return;
        }
        Transform trWall = goPartition.transform.Find(i32WallIndex.ToString());
        if (trWall == null)
        {
            return;
        }
        WallInfo wallInfo = new WallInfo();
        wallInfo.OpenAni = trWall.GetComponent<Animator>();
        wallInfo.EndAni = trWall.GetComponent<EndOfAnimation>();
        wallInfo.collider = trWall.GetComponent<BoxCollider>();
        dicWallAni[i32WallIndex] = wallInfo;
    }

    /// <summary>Opens a zone wall: it plays its open animation and, when the way is free, stops blocking.</summary>
    public void StartMapWallAni(int i32ScenarioID, int i32BattleMapID, int i32WallIndex, bool bIsNavigable)
    {
        WallInfo wallInfo;
        if (!dicWallAni.TryGetValue(i32WallIndex, out wallInfo))
        {
            SetMapWall(i32ScenarioID, i32BattleMapID, i32WallIndex);
            if (!dicWallAni.TryGetValue(i32WallIndex, out wallInfo))
            {
                return;
            }
        }
        if (wallInfo.OpenAni != null)
        {
            wallInfo.OpenAni.enabled = true;
        }
        if (wallInfo.collider != null && bIsNavigable)
        {
            wallInfo.collider.enabled = false;
        }
    }

    public void StartMapWallAni_ALL(int i32ScenarioID, int i32BattleMapID, bool bIsNavigable = true)
    {
        List<int> listWall = new List<int>(dicWallAni.Keys);
        for (int i = 0; i < listWall.Count; ++i)
        {
            StartMapWallAni(i32ScenarioID, i32BattleMapID, listWall[i], bIsNavigable);
        }
    }

    public void SetEffect(long i64SkillUnique, uint uiEffectID)
    {
        FieldEffect fieldEffect = new FieldEffect();
        fieldEffect.skillUnique = i64SkillUnique;
        fieldEffect.efffectID = uiEffectID;
        m_ListFieldEffect.Add(fieldEffect);
    }

    /// <summary>The skill's field ended: its effects are removed.</summary>
    public void RemoveEffectToList(long i64SkillUnique)
    {
        for (int i = m_ListFieldEffect.Count - 1; i >= 0; --i)
        {
            if (m_ListFieldEffect[i].skillUnique != i64SkillUnique)
            {
                continue;
            }
            EffectManager.Instance.RemoveEffect(m_ListFieldEffect[i].efffectID);
            m_ListFieldEffect.RemoveAt(i);
        }
    }

    /// <summary>Keeps a hit whose target has no battle logic yet (bAdd), or forgets those kept.</summary>
    public void SetCheck_MonoSPU_NullDamage(DATA data, bool bAdd)
    {
        if (bAdd)
        {
            m_ListNullDamage.Add(data);
        }
        else
        {
            m_ListNullDamage.Clear();
        }
    }

    /// <summary>The actor got its battle logic: the hits kept for it are applied now.</summary>
    public void GetCheck_MonoSPU_NullDamage(Actor _actor)
    {
        if (_actor == null || _actor.MonoSPU == null)
        {
            return;
        }
        for (int i = m_ListNullDamage.Count - 1; i >= 0; --i)
        {
            DATA data = m_ListNullDamage[i];
            if (data.TargetUnique != _actor.CharUnique)
            {
                continue;
            }
            _actor.MonoSPU.SetSKillHit(data.ActorUnique, 0, data.Damage, data.HitType);
            m_ListNullDamage.RemoveAt(i);
        }
    }

    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_RaidBattleCreateCharacter = null;

    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_PvPBattleCreateCharacter = null;

    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_GuildPvPBattleCreateCharacter = null;

    private int[] m_arrBattleEnemyKind = null;

    public void SetRaidBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_RaidBattleCreateCharacter = recv; }

    public void SetPvPBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_PvPBattleCreateCharacter = recv; }

    public void SetGuildPvPBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_GuildPvPBattleCreateCharacter = recv; }

    public void CreateRaidBattleChar() { CreateBattleChar(ref m_RaidBattleCreateCharacter); }

    public void CreatePvPBattleChar() { CreateBattleChar(ref m_PvPBattleCreateCharacter); }

    public void CreateGuildPvPBattleChar() { CreateBattleChar(ref m_GuildPvPBattleCreateCharacter); }

    /// <summary>The wave's enemies came before the stage was ready: their kinds are kept.</summary>
    public void CreateBattleEnemyChar(int i32Count)
    {
        m_arrBattleEnemyKind = new int[i32Count];
    }

    public void SetBattleEnemyChar(int i32Index, int i32Kind)
    {
        if (m_arrBattleEnemyKind != null && i32Index >= 0 && i32Index < m_arrBattleEnemyKind.Length)
        {
            m_arrBattleEnemyKind[i32Index] = i32Kind;
        }
    }


    /// <summary>Creates the kept characters (and the kept wave enemies) now that the stage is ready.</summary>
    private void CreateBattleChar(ref BS_BATTLE_CREATE_CHARACTER_ALL_ACK recvA)
    {
        IsCreateBattleChar = true;
        if (recvA != null)
        {
            for (int i = 0; i < recvA.CreatePlayerInfo.Length; ++i)
            {
                CREATE_PLAYER_INFO info = recvA.CreatePlayerInfo[i];
                if (info.Result != (int)eRESULT.R_OK)
                {
                    continue;
                }
                PROTOCOL.NrReceiveBattle.Battle_Create_Character(info.Slot, info.Unique, info.Kind, info.Spawn, info.Episode, info.Result, info.uid, info.MaxHP,
                    info.x, info.y, info.z, info.SkillCharge, info.Level, info.DummyTeamID, info.Grade, info.Rarity, info.byEnemyKind, info.IsFighting,
                    info.AddSpeed, info.UserName, 0, 0, info.EquipItem, info.AllyType, info.byElementType, info.IsShowCostumeCap, info.IsShowCostumeDress,
                    info.HeroConstellation);
            }
            recvA = null;
        }
        if (m_arrBattleEnemyKind != null)
        {
            for (int i = 0; i < m_arrBattleEnemyKind.Length; ++i)
            {
                ActorCreateAgent.CreateEnemy(m_arrBattleEnemyKind[i], 0);
            }
            m_arrBattleEnemyKind = null;
        }
    }

}
