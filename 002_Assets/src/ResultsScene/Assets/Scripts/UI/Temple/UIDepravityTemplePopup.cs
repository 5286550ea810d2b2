/*
 * Drives the pre-battle popup for a temple battle stage. SetBattleInfo stores the battle index and
 * fills the boss HP, rewards, title, stage element, recommended power and friend-call counter;
 * SetSoldierInfo then draws the three team slots and totals their fight power. ReloadBattleInfo
 * and the start buttons reuse the stored index. Start and continuous start both pass through
 * _CheckStartBattle before sending the start request, and continuous start also turns on repeat
 * battle. Team edit opens another form, team auto sends a best-three team, and closing restores
 * the lobby and temple forms behind this one.
 */
using System;
using System.Collections.Generic;
using MelreLix;
using foundation;
using UnityEngine;

public class UIDepravityTemplePopup : UIForm
{
    /// <summary>
    /// There are three team slots: the leader slot plus two more. They match the three Transforms
    /// bound in BindUIControls and battle slot numbers 1 to 3.
    /// </summary>
    public const int MaxSoldierCount = 3;

    UILabel m_lbTitle;

    UIGrid _gridRewardItem;
    UIScrollViewEx _svRewardItemList;

    UILabel m_lbBossHP;
    UISprite m_spBossHpProgress;
    UILabel m_lbElement;
    UISprite m_spElement;

    Transform[] m_tfSoldier = new Transform[MaxSoldierCount];
    Transform m_tfSoldier_Friend;

    UILabel m_lbPower_Recommend;
    UILabel m_lbPower_Current;

    UILabel m_lbFriendTitle;
    UILabel m_lbFirendName;
    UILabel m_lbFirendPower;

    UIButton	m_btnTeamEdit;
    UIButton	m_btnTeamAuto;
    UIButton	m_btnStart;
    UIButton	m_btnClose;

    UIButton    m_btnContinuousBattle;
    UIButton    m_btnEndCheck;
    UISprite    m_spEndCheck;
    UILabel     m_lbEndCheckInfo;

    UISoldierCard[] m_uiSoldierCard = new UISoldierCard[MaxSoldierCount];
    /// <summary>
    /// A separate card for a hero borrowed from a friend, shown only while a friend user ID is
    /// selected.
    /// </summary>
    UISoldierCard m_uiSoldierCard_Friend;

    private UIInventory_Item[] m_uiRewardItem = new UIInventory_Item[8];

    /// <summary>
    /// Holds the battle index from the last SetBattleInfo call and stays at its default of 0 until
    /// then. SetSoldierInfo, ReloadBattleInfo, _StartBattle and continuous start all read it.
    /// </summary>
    short m_i16BattleIndex;

    public bool bContinuousBattleEndCheck { get { return m_bContinuousBattleEndCheck; } }
    /// <summary>
    /// Mirrors whether the end-check sprite is active in the hierarchy. Open and BtnClick_EndCheck
    /// both re-read it from the sprite rather than keeping an independent value.
    /// </summary>
    bool m_bContinuousBattleEndCheck;

    public override void BindUIControls()
    {
        BindControl(ref _gridRewardItem, "RewardItemList");
        BindControl(ref _svRewardItemList, "Panel_Success_Item");
        BindControl(ref m_lbTitle, "Label_Depravity_Temple_Title");
        BindControl(ref m_lbBossHP, "Label_BOSS_HP");
        BindControl(ref m_spBossHpProgress, "Sprite_HpYL");
        BindControl(ref m_lbElement, "Label_Elemental");
        BindControl(ref m_spElement, "Sprite_Elemental");
        BindControl(ref m_lbPower_Recommend, "Label_SuggestedAP");
        BindControl(ref m_lbPower_Current, "Label_CurrentAp");
        BindControl(ref m_btnStart, "Btn_Start");
        BindControl(ref m_btnClose, "Btn_Close");
        BindControl(ref m_btnTeamEdit, "Btn_TeamSelect");
        BindControl(ref m_btnTeamAuto, "Btn_TeamAuto");
        BindControl(ref m_lbFriendTitle, "Label_friend_recall");
        BindControl(ref m_lbFirendName, "Label_Friend");
        BindControl(ref m_lbFirendPower, "Label_Friend_CurrentAp");

        BindControl(ref m_btnContinuousBattle, "Btn_ContinuousStart");
        BindControl(ref m_btnEndCheck, "Btn_Area");
        BindControl(ref m_spEndCheck, "Sprite_Check");
        BindControl(ref m_lbEndCheckInfo, "Label_auto");

        BindControl(ref m_tfSoldier[0], "Leader_Slot");
        BindControl(ref m_tfSoldier[1], "SolCard_Slot1");
        BindControl(ref m_tfSoldier[2], "SolCard_Slot2");

        // Cards are created only after the slot Transforms are bound. AddUISoldierCard returns
        // null for a slot that was not bound.
        for (int i = 0; i < MaxSoldierCount; ++i)
        {
            m_uiSoldierCard[i] = AddUISoldierCard(m_tfSoldier[i]);
        }

        BindControl(ref m_tfSoldier_Friend, "SolCard_FriendSlot");
        m_uiSoldierCard_Friend = AddUISoldierCard(m_tfSoldier_Friend);

        for (int i = 0; i < m_uiRewardItem.Length; i++)
        {
            m_uiRewardItem[i] = UIInventory_Item.AddInventoryItem(_gridRewardItem.transform);
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btnStart, BtnClick_Start);
        BindEvent(m_btnClose, BtnClick_Close);
        BindEvent(m_btnTeamEdit, BtnClick_TeamEdit);
        BindEvent(m_btnTeamAuto, BtnClick_TeamAuto);

        BindEvent(m_btnContinuousBattle, BtnClick_ContinuousBattle);
        BindEvent(m_btnEndCheck, BtnClick_EndCheck);
    }

    public override void Open()
    {
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MENU", "MID-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        
        base.Open();

        // The flag is taken from the sprite's current state each time the form opens. The info
        // label is shown only while the check is off.
        m_bContinuousBattleEndCheck = m_spEndCheck.gameObject.activeInHierarchy;
        m_lbEndCheckInfo.gameObject.SetActive(!m_bContinuousBattleEndCheck);

        SetSelectFriend();
    }

    public override void Close()
    {
        // After the base close, the lobby challenge form has its non-click collider turned off and
        // the temple main form has its top part turned back on. Each happens only if that form is
        // found and showing.
        base.Close();

        UILobbyChallenge lobbyChallengeMain = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (lobbyChallengeMain != null && lobbyChallengeMain.Visible)
        {
            lobbyChallengeMain.SetNonClickCollider(false);
        }

        UIDepravityTemple uiMain = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
        if (uiMain!= null && uiMain.gameObject.activeInHierarchy)
        {
            uiMain.SetActive_Top(true);
        } 
    }

    public override void CallbackClose()
    {
        Close();
    }

    public void ReloadBattleInfo()
    {
        SetBattleInfo(m_i16BattleIndex);
    }

    public void SetBattleInfo(short battleIndex)
    {
        // The index is stored before any lookup. Reload and the start buttons therefore use it
        // even when a table row is missing and the method returns early.
        m_i16BattleIndex = battleIndex;

        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.GetBattleInfoByIndex(battleIndex);
        if (battleInfo == null)
            return;

        NrTableDepravity_Temple_Reward rewardInfo = TableDepravity_Temple_Reward.Instance.GetByBattleIndex(battleIndex);
        if (null == rewardInfo)
            return;

        // Example: a max HP of 10000 and a stored current HP of 2500 give the label "2500 / 10000"
        // and a fill of 0.25. A stored value of 0 or less shows "10000 / 10000" and a full bar.
        Int64 maxBossHP = WaveManager.Instance.GetWaveBossHP(battleIndex);
        Int64 curBossHP = User.Instance.m_NewDepravityTempleManager.GetBossHP(rewardInfo.i16AreaID, rewardInfo.i32StageID);
        if( curBossHP <= 0)
        {
            curBossHP = maxBossHP;       // 처음하는 곳이면 MAXBOSSHP로 정함.
        }
        
        m_lbBossHP.text = StringBuilder.StringFormat("{0} / {1}", curBossHP, maxBossHP);
        m_spBossHpProgress.fillAmount = (float)curBossHP / (float)maxBossHP;
        
        // Filled the same way as the end popup. One pooled ITEM is reset with Init for each row
        // entry, entries with a unique of 0 or less hide their slot, and the item is released
        // after the loop.
        Teldetec.COMMON.ITEM item = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();

        for (int i = 0; i < rewardInfo.itemInfoArr.Length; i++)
        {
            if (m_uiRewardItem[i] == null)
                continue;

            item.Init();
            item.i32ItemUnique = rewardInfo.itemInfoArr[i].i32ItemUnique;
            item.i64ItemNum = rewardInfo.itemInfoArr[i].i32ItemNum;

            if (item.i32ItemUnique <= 0)
            {
                m_uiRewardItem[i].gameObject.SetActive(false);
            }
            else
            {
                m_uiRewardItem[i].gameObject.SetActive(true);

                m_uiRewardItem[i].SetData(item, false, false, Teldetec.COMMON.eEQUIPITEM_POSTYPE.MAX);
                m_uiRewardItem[i].HideNewImage();
                m_uiRewardItem[i].Click = UIFormManager.Instance.ShowItemInfoDetail;
            }
        }

        Core.Memory.ObjectPools.Release(item);

        _gridRewardItem.repositionNow = true;
        _gridRewardItem.Reposition();
        _svRewardItemList.ResetPosition();
        
        // ReplaceParam fills the text's zonenum and stage placeholders with the battle's
        // difficulty level and floor ID, writing into strInfo. strInfo is reused below for the
        // friend-call text.
        string strInfo = string.Empty;
        TextParser.Instance.ReplaceParam(
            ref strInfo,
            TableText.Instance.GetTextByInterface("2601"),
            "zonenum", 
            battleInfo.Difficulty_level,
            "stage", 
            battleInfo.FloorID
            );
        m_lbTitle.text = strInfo;

        // The element comes from the user's first dungeon element entry, not from the battle row.
        // SetSoldierInfo compares each card against the same entry.
        _SetStageElementType(User.Instance.m_DungeonElementData[0].byElementType);

        m_lbPower_Recommend.text = StringUtility.ConvertStringToMoney(battleInfo.i32Recommend_Battlepower);

        // Example: a friend-call constant of 3 with 1 call used fills num1 with 2 and num2 with 3.
        var friendCount = User.Instance.m_NewDepravityTempleManager.GetFriendUseCount();
        var maxFriendCount = TableCommon_Constant.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DT_FRIENDCALL_CNT);
        TextParser.Instance.ReplaceParam(
            ref strInfo,
            TableText.Instance.GetTextByInterface("2664"),
            "num1", 
            (maxFriendCount - friendCount),
            "num2",
            maxFriendCount
            );
        m_lbFriendTitle.text = strInfo;
        
        // Soldier cards are redrawn last, and only when both the battle row and the reward row
        // were found.
        SetSoldierInfo();
    }

    /// <summary>
    /// Reads the temple team's three slots, using battle slot numbers 1 to 3 for array positions 0
    /// to 2. It sums their fight power and colors the total against the battle's recommended power.
    /// </summary>
    public void SetSoldierInfo()
    {
        NrTableBattleInfo battleInfo = TableBattleInfo.Instance.GetBattleInfoByIndex(m_i16BattleIndex);
        if (battleInfo == null)
        {
            return;
        }

        int totalFightPower = 0;
        Teldetec.COMMON.clHeroInfo heroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();

        for (int i = 0; i < MaxSoldierCount; ++i)
        {
            // The same pooled hero info object is passed by ref for all three slots and prepared
            // with OnAcquire before each query.
            heroInfo.OnAcquire();
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple, (byte)(i + 1), ref heroInfo);

            // A hero ID above 0 means the slot is filled. The card is then compared against the
            // dungeon element and marked dead when the temple manager lists the hero as dead.
            // Empty slots are reinitialized and hidden.
            if(heroInfo != null && 0 < heroInfo.i64HeroID)
            {
                m_uiSoldierCard[i].gameObject.SetActive(true);
                m_uiSoldierCard[i].SetCharacter(heroInfo.Kind, heroInfo.i64HeroID, (byte)(i + 1), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                m_uiSoldierCard[i].SetMember(false);
                m_uiSoldierCard[i].SetCompareElement((Teldetec.COMMON.eElementType)User.Instance.m_DungeonElementData[0].byElementType);

                if (User.Instance.m_NewDepravityTempleManager.IsDeadHero(heroInfo.i64HeroID))
                {
                    m_uiSoldierCard[i].SetDeadState(true);
                }
                else
                {
                    m_uiSoldierCard[i].SetDeadState(false);
                }
            }
            else
            {
                m_uiSoldierCard[i].Initialize();
                m_uiSoldierCard[i].gameObject.SetActive(false);
            }

            // GetFightPower is added for every slot, filled or empty, after that slot's card is
            // set up.
            totalFightPower += heroInfo.GetFightPower();
        }

        Core.Memory.ObjectPools.Release(heroInfo);

        // The color code from comparing the total against the recommended power is placed in front
        // of the caption and the money-formatted total.
        string strColorCode = User.Instance.GetColorCodeByFightPowerCompare(totalFightPower, battleInfo.i32Recommend_Battlepower);
        m_lbPower_Current.text = StringBuilder.StringFormat("{0}{1} : {2}",
            strColorCode, TableText.Instance.GetTextByInterface("1756"),
            StringUtility.ConvertStringToMoney(totalFightPower));
    }
    
    /// <summary>
    /// When the temple manager holds a friend user ID above 0, shows the friend card along with the
    /// friend's name and power. Otherwise it hides the card and sets both labels to empty strings.
    /// </summary>
    public void SetSelectFriend()
    {
        long selectFriendUserID = User.Instance.m_NewDepravityTempleManager.GetSelectFriendUserID();

        string strFriendName = string.Empty;
        string strFriendPower = string.Empty;

        if(0 < selectFriendUserID)
        {
            m_uiSoldierCard_Friend.gameObject.SetActive(true);

            // 친구에게 빌려온 경우
            strFriendName = User.Instance.FriendManager.GetFriendNameByFriendUserID(selectFriendUserID);

            Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroInfo();
            strFriendPower = StringUtility.ConvertStringToMoney(heroInfo.GetFightPower());

            // The card's transform is reset to zero position and unit scale before it is filled
            // with the friend hero's kind, level, grade and rarity.
            m_uiSoldierCard_Friend.transform.localPosition = Vector3.zero;
            m_uiSoldierCard_Friend.transform.localScale = Vector3.one;
            m_uiSoldierCard_Friend.Initialize();
            m_uiSoldierCard_Friend.Setcharacter_Other((short)heroInfo.Kind, heroInfo.GetLevel(), heroInfo.GetGrade(), (byte)heroInfo.byRarity);
        }
        else
        {
            m_uiSoldierCard_Friend.Initialize();
            m_uiSoldierCard_Friend.gameObject.SetActive(false);
        }

        m_lbFirendName.text = strFriendName;
        m_lbFirendPower.text = strFriendPower;
    }

    /// <summary>
    /// NONE and the four listed elements get an icon and a text from ItemManager. Any other byte
    /// value hides both the icon and the label.
    /// </summary>
    private void _SetStageElementType(byte type)
    {
        switch ((Teldetec.COMMON.eElementType)type)
        {
        case Teldetec.COMMON.eElementType.NONE:
        case Teldetec.COMMON.eElementType.eELEMENT_DIVA:
        case Teldetec.COMMON.eElementType.eELEMENT_JETITO:
        case Teldetec.COMMON.eElementType.eELEMENT_ORACLE:
        case Teldetec.COMMON.eElementType.eELEMENT_ANUBIS:
            {
                m_spElement.spriteName = ItemManager.GetElementIconName((Teldetec.COMMON.eElementType)type);
                m_lbElement.text = ItemManager.GetElementText((Teldetec.COMMON.eElementType)type);
                m_spElement.gameObject.SetActive(true);
                m_lbElement.gameObject.SetActive(true);
            }
            break;
        default:
            {
                m_spElement.gameObject.SetActive(false);
                m_lbElement.gameObject.SetActive(false);
            }
            break;
        }
    }

    /// <summary>
    /// Instantiates the soldier card prefab under the given slot at zero position and unit scale,
    /// initializes it, and leaves it inactive until SetSoldierInfo or SetSelectFriend shows it.
    /// Returns null when the slot was not bound.
    /// </summary>
    private UISoldierCard AddUISoldierCard(Transform parent)
    {
        if (parent == null)
        {
            return null;
        }

        GameObject goChild = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", parent, false);
        goChild.transform.localPosition = Vector3.zero;
        goChild.transform.localScale = Vector3.one;

        UISoldierCard resultUC = goChild.GetComponent<UISoldierCard>();
        resultUC.Initialize();
        goChild.SetActive(false);

        return resultUC;
    }

    /// <summary>
    /// Sends the start request with the area and stage from the temple info row for the stored
    /// battle index. Nothing is sent when there is no row.
    /// </summary>
    private void _StartBattle()
    {
        NrTableDepravity_Temple_Info tableInfo = TableDepravity_Temple_Info.Instance.GetByBattleIndex(m_i16BattleIndex);
        if (tableInfo == null)
        {
            return;
        }

        var reqPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_START_REQ>();
        reqPacket.Area = tableInfo.i16AreaID;
        reqPacket.Stage = tableInfo.i32StageID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_START_REQ, reqPacket);
        Core.Memory.ObjectPools.Release(reqPacket);
    }

    /// <summary>
    /// Runs the start checks in order and returns true only if all pass. The temple manager must be
    /// in play state, the temple team must exist and hold at least one hero, no hero may be dead or
    /// flagged by IsEquipDisableItem, and there may be no empty slot between heroes. Each failure
    /// shows a notice or message box and returns false.
    /// </summary>
    private bool _CheckStartBattle(System.Action<GameObject> callback)
    {
        if (false == User.Instance.m_NewDepravityTempleManager.IsPlayState())
        {
            UIFormManager.Instance.OpenNotify(
                TableText.Instance.GetTextByNotify("295"),
                2.5f,
                0.0f);
            return false;
        }

        cl_BATTLESTATE_HERO battleTeam = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple);
        if (battleTeam == null)
        {
            Debug.LogError("Not Exist Depravity temple Party!!");
            return false;
        }

        if (battleTeam.GetHeroCount() < 1)
        {
            UIFormManager.Instance.OpenMsgBox(
                TableText.Instance.GetTextByInterface("1046"),
                TableText.Instance.GetTextByInterface("2651"),
                null);
            return false;
        }

        // 유효성 검사
        for (int i = 0; i < 7; ++i)
        {
            if (battleTeam.i64HeroID[i] <= 0)
                continue;

            if (User.Instance.m_NewDepravityTempleManager.IsDeadHero(battleTeam.i64HeroID[i]))
            {
                UIFormManager.Instance.OpenNotify(
                    TableText.Instance.GetTextByNotify("384"),
                    2.5f,
                    0.0f);
                return false;
            }

            if (User.Instance.m_NewDepravityTempleManager.IsEquipDisableItem(battleTeam.i64HeroID[i]))
            {
                UIFormManager.Instance.OpenNotify(
                    TableText.Instance.GetTextByNotify("385"),
                    2.5f,
                    0.0f);
                return false;
            }
        }

        // For an empty slot between heroes, the message box gets the callback as its button
        // action, and false is returned. The battle does not start from this path.
        if (battleTeam.IsEmptySlotBetweenHero())
        {
            UIFormManager.Instance.OpenMsgBox(
                TableText.Instance.GetTextByInterface("1046"),
                TableText.Instance.GetTextByInterface("125"),
                callback,
                null,
                TableText.Instance.GetTextByInterface("1482"),
                TableText.Instance.GetTextByInterface("394"));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Message-box callback that removes empty slots from the temple team and sends the compacted
    /// team to the server. No battle start request is sent from here.
    /// </summary>
    private void _StartAfterSortSlot(GameObject go)
    {
        cl_BATTLESTATE_HERO battleTeam = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple);
        if (battleTeam == null)
            return;

        battleTeam.RemoveEmptySlot();

        User.clBattleState_Info info = new User.clBattleState_Info();
        info.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple;
        info.AddHeroID(battleTeam);
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(info);
    }


    public void BtnClick_Start()
    {
        // The abuse search runs on every press, before the start checks.
        foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

        if (false == _CheckStartBattle(_StartAfterSortSlot))
        {
            return;
        }

        _StartBattle();
    }

    public void BtnClick_Close()
    {
        Close();
    }

    public void BtnClick_TeamEdit()
    {
        UIBattleTeamEdit2 uiBattleTeamEdit = null;

        // The team edit form opens under the 2D UI root and shows the hero list for the temple
        // room type. Nothing happens if OpenUIForm returns null.
        uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (null != uiBattleTeamEdit)
        {
            uiBattleTeamEdit.JustShow();
            uiBattleTeamEdit.OpenHeroList(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE);
        }
    }

    /// <summary>
    /// Builds an automatic team from inventory indices 0 to 99. It skips heroes with no kind or no
    /// ID, dead heroes, heroes flagged by IsEquipDisableItem, and heroes whose position type is not
    /// NORMAL.
    /// </summary>
    public void BtnClick_TeamAuto()
    {
        List<Teldetec.COMMON.clHeroInfo> list = new List<Teldetec.COMMON.clHeroInfo>();

        for (short i = 0; i < 100; ++i)
        {
            Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
            if (null == heroInfo)
                continue;

            // 캐릭터 정보가 존재하지 않을 때,
            if (0 == heroInfo.Kind)
                continue;

            if (0 == heroInfo.i64HeroID)
                continue;

            if (User.Instance.m_NewDepravityTempleManager.IsDeadHero(heroInfo.i64HeroID))
                continue;

            if (User.Instance.m_NewDepravityTempleManager.IsEquipDisableItem(heroInfo.i64HeroID))
                continue;

            // 영웅이 배치되어 있으면 넘어간다.
            if (Teldetec.COMMON.eHEROPOSTYPE.NORMAL != heroInfo.GetHeroPosType())
                continue;

            list.Add(heroInfo);
        }

        // Sorting with the temple fight-power comparer decides which heroes land in the first
        // three slots.
        if (1 < list.Count)
        {
            list.Sort(MelreLix.SortUtility.SortByHeroInfoByFightPower_DepravityTemple);
        }
        
        User.clBattleState_Info stateInfo = new User.clBattleState_Info();
        stateInfo.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple;
        stateInfo.AddHeroID(list);
        // Every slot from index 3 onward is zeroed, so only the first three sorted heroes are
        // sent. Example: with five eligible heroes, the first three after sorting fill slots 0 to
        // 2 and the other two are cleared.
        for (int i = 0; i < stateInfo.arrI64HeroID.Length; ++i)
        {
            if (i < 3)
                continue;
            stateInfo.arrI64HeroID[i] = 0;
        }
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(stateInfo);
    }

    public void BtnClick_ContinuousBattle()
    {
        foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

        if (false == _CheckStartBattle(_StartAfterSortSlot))
        {
            return;
        }

        // A failed check returns before any of this. Otherwise the repeat info form, when found,
        // is reset to this battle index, then the start request is sent and repeat battle is
        // enabled.
        UIBattle_Repeat_Info repeatInfo = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
        if (repeatInfo != null)
        {
            repeatInfo.ResetDepravityInfo(m_i16BattleIndex);
        }
        
        // 전투 시작을 보낸다.
        _StartBattle();

        User.Instance.EnableRepeatBattle(true);
    }

    public void BtnClick_EndCheck()
    {
        // Flips the check. The sprite takes the opposite of the current flag and the info label
        // takes the current flag; then the flag is re-read from the sprite's state in the
        // hierarchy.
        m_spEndCheck.gameObject.SetActive(!m_bContinuousBattleEndCheck);
        m_lbEndCheckInfo.gameObject.SetActive(m_bContinuousBattleEndCheck);
        m_bContinuousBattleEndCheck = m_spEndCheck.gameObject.activeInHierarchy;
    }
}
