/*
 * Runs the guide-quest panel for two quest tracks, Normal and Guild. Each track is read from its
 * own quest table and from the user's GuideQuestManager progress. Open and the tab toggles call
 * RefreshList, which finds the group holding the user's current quest and passes it to
 * SetGuide_Quest. SetGuide_Quest fills the scrolling cell list and the left-hand summary, then
 * shows either SetIng (a step in progress) or SetComplete (the group's final reward) on the right.
 * Prev/Next cycle through groups, and the shortcut and reward buttons act on the current quest.
 * The shortcut button is locked for one second through m_fDelayTime, which UpdateForm polls every
 * frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.COMMON;

using MelreLix;
using foundation;

public class UIGuideQuestShortcut : UIForm
{
    /// <summary>
    /// The numeric values double as indexes into m_toggleGuideQuest and m_labelGuideQuest (0
    /// Normal, 1 Guild). MAX is used as the "no pending tab request" marker in _ShowGuideQuestType.
    /// </summary>
    public enum eGuideQuestType
    {
        Normal = 0,
        Guild,                  //길드 퀘스트
        MAX,
    }

    #region Inspector Data Variable

    private Transform m_tfQuestGuide_Left = null;           //가이드 퀘스트 왼쪽
    private UIButton m_btPrev = null;                       //이전 버튼
    private UILabel m_lbTitle = null;                       //분류 이름
    private UIButton m_btNext = null;                       //다음 버튼
    private UISprite m_spProgress = null;                   //진행도 스프라이트
    private UILabel m_lbProgress = null;                    //진행도 라벨
    private UISprite m_spLastRewardItemIcon = null;         //마지막 보상 아이템 아이콘
    private UILabel m_lbLastRewardItemNum = null;           //마지막 보상 아이템 개수
    private UIScrollViewEx m_svGuideQuest = null;
    private ScrollGrid.CustomGrid m_cgGuideQuest = null;
    private Transform m_tfQuestGuide_Right = null;          //가이드 퀘스트 오른쪽
    private Transform m_tfQuestGuide_Ing = null;            //진행중 퀘스트
    private UILabel m_lbSubTitle = null;                    //부 제목
    private UILabel m_lbExplain = null;                     //설명
    private UILabel m_lbExplain_Additional = null;          //설명
    private UISprite m_spRewardItemIcon = null;             //보상 아이템 아이콘
    private UILabel m_lbItemNum = null;                     //보상 아이템 개수
    private UIButton m_btShorcut = null;                    //바로 가기 버튼
    private UIButton m_btReward = null;                     //보상 받기 버튼
    private Transform m_tfProgress = null;                  //진행도 바
    private UISprite m_spIngProgress = null;                //진행도 스프라이트
    private UILabel m_lbIngProgressValue = null;            //진행도 라벨
    private Transform m_tfQuestGuide_Finish = null;         //완료된 퀘스트
    private UILabel m_lbCompleteItem = null;                //완료된 퀘스트 이름
    private UISprite m_spCompleteItem = null;               //완료된 퀘스트 보상 아이템 아이콘
    private UILabel m_lbCompleteItemNum = null;             //완료된 퀘스트 보상 아이템 개수
    private UIButton m_btCompleteReward = null;             //완료된 퀘스트 보상 받기 버튼
    #endregion
    private SFXEffect m_EffectReciveButton = null;
    private UISprite _spriteBlackBG = null;

    /// <summary>
    /// Cell data objects that the scroll grid was initialised with. Its count (group size minus
    /// one) is what SetGuide_Quest compares against to decide between rebuilding the cells and
    /// updating them in place.
    /// </summary>
    private List<System.Object> m_ListQuestInfo = new List<System.Object>();
    /// <summary>
    /// Reward text last built by SetGuide_Quest or SetIng. SetComplete displays whatever it holds,
    /// so the final-reward label depends on SetGuide_Quest having filled it just before.
    /// </summary>
    private string m_strText = string.Empty;

    /// <summary>
    /// One-based index of the group shown on the left. Prev/Next wrap it within 1..max group, and
    /// SetGuide_Quest stores it only after the group loads successfully.
    /// </summary>
    private short m_i16QuestGroupIndex = 1;
    /// <summary>
    /// Time.time at which the shortcut button unlocks again. Zero means no unlock is pending.
    /// </summary>
    private float m_fDelayTime = 0f;
    /// <summary>
    /// Cell prefab loaded in Init and handed to the grid as the template for every quest cell.
    /// </summary>
    private GameObject m_goQuestInfo = null;

    /// <summary>
    /// Tab currently displayed. It starts as Normal, the enum default, and selects which table and
    /// eQUEST_TYPE every method uses.
    /// </summary>
    private eGuideQuestType _NowGuideQuestType;
    /// <summary>
    /// Write-only request for the tab to open on. The toggle handlers consume it once and reset it
    /// to MAX.
    /// </summary>
    public eGuideQuestType ShowGuideQuestType
    {
        set { _ShowGuideQuestType = value; }
    }
    private eGuideQuestType _ShowGuideQuestType = eGuideQuestType.MAX;
    /// <summary>
    /// Index 0 is the Normal tab and index 1 the Guild tab, matching eGuideQuestType so they can be
    /// passed to SetToggleLabel by enum value.
    /// </summary>
    private UIToggle[] m_toggleGuideQuest = new UIToggle[2];
    private UILabel[] m_labelGuideQuest = new UILabel[2];
    /// <summary>
    /// Stays false until the first Open that finds the Normal toggle on. That Open skips the toggle
    /// handler because RefreshList has just run, and later opens call it.
    /// </summary>
    private bool _TapInitialize = false;
    #region UIForm
    /// <summary>
    /// Resolves child controls by name under each panel root. The right-hand panel holds two
    /// mutually exclusive subtrees: Quest_Ing for a step in progress and Quest_Finish for the
    /// group's final reward.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref m_toggleGuideQuest[0], "Btn_Knightage");
        BindControl(ref m_toggleGuideQuest[1], "Btn_Guild");
        BindControl(ref m_labelGuideQuest[0], "Label_Knightage");
        BindControl(ref m_labelGuideQuest[1], "Label_Guild");

        BindControl(ref m_tfQuestGuide_Left, "QuestGuide_Left");
        {
            BindControl(m_tfQuestGuide_Left, ref m_btPrev, "Btn_Left");
            BindControl(m_tfQuestGuide_Left, ref m_lbTitle, "Label_Title");
            BindControl(m_tfQuestGuide_Left, ref m_btNext, "Btn_Right");
            BindControl(m_tfQuestGuide_Left, ref m_spProgress, "QuestRpt_Progress_Sprite");
            BindControl(m_tfQuestGuide_Left, ref m_lbProgress, "QuestRpt_Progress_Label");
            BindControl(m_tfQuestGuide_Left, ref m_spLastRewardItemIcon, "Sprite_ITem");
            BindControl(m_tfQuestGuide_Left, ref m_lbLastRewardItemNum, "Label_ItemNum");
            BindControl(m_tfQuestGuide_Left, ref m_svGuideQuest, "Scroll_View");
            BindControl(m_tfQuestGuide_Left, ref m_cgGuideQuest, "Grid");
        }

        BindControl(ref m_tfQuestGuide_Right, "QuestGuide_Right");
        {
            BindControl(m_tfQuestGuide_Right, ref m_tfQuestGuide_Ing, "Quest_Ing");
            {
                BindControl(m_tfQuestGuide_Ing, ref m_lbSubTitle, "Label_Title");
                BindControl(m_tfQuestGuide_Ing, ref m_lbExplain, "Label_Explain");
                BindControl(m_tfQuestGuide_Ing, ref m_lbExplain_Additional, "Label_Additional_Explanation");
                BindControl(m_tfQuestGuide_Ing, ref m_spRewardItemIcon, "Sprite_Item");
                BindControl(m_tfQuestGuide_Ing, ref m_lbItemNum, "Label_Item");
                BindControl(m_tfQuestGuide_Ing, ref m_btShorcut, "Btn_ShortCut");
                BindControl(m_tfQuestGuide_Ing, ref m_btReward, "Btn_Reward");
                BindControl(m_tfQuestGuide_Ing, ref m_tfProgress, "Progress_Bar_Achievement");
                BindControl(m_tfQuestGuide_Ing, ref m_spIngProgress, "QuestRpt_Progress_Sprite");
                BindControl(m_tfQuestGuide_Ing, ref m_lbIngProgressValue, "QuestRpt_Progress_Label");
            }
            BindControl(m_tfQuestGuide_Right, ref m_tfQuestGuide_Finish, "Quest_Finish");
            {
                BindControl(m_tfQuestGuide_Finish, ref m_lbCompleteItem, "Label_Complete");
                BindControl(m_tfQuestGuide_Finish, ref m_spCompleteItem, "Sprite_ITem");
                BindControl(m_tfQuestGuide_Finish, ref m_lbCompleteItemNum, "Label_ItemNum");
                BindControl(m_tfQuestGuide_Finish, ref m_btCompleteReward, "Btn_Red");
            }
        }
        BindControl(ref _spriteBlackBG, "Black_Bg");

    }

    /// <summary>
    /// Connects each button and tab toggle to its handler. Both toggles use the same callback type,
    /// so a toggle's handler also runs when it is switched off; the handlers filter that case by
    /// checking the toggle value.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(m_btPrev, new EventDelegate.Callback(BtnClick_Prev));
        BindEvent(m_btNext, new EventDelegate.Callback(BtnClick_Next));
        BindEvent(m_btShorcut, new EventDelegate.Callback(BtnClick_Shortcut));
        BindEvent(m_btReward, new EventDelegate.Callback(BtnClick_Reward));
        BindEvent(m_btCompleteReward, new EventDelegate.Callback(BtnClick_CompleteReward));
        BindEvent(m_toggleGuideQuest[0], new EventDelegate.Callback(_toggleGuideQuest_Normal));
        BindEvent(m_toggleGuideQuest[1], new EventDelegate.Callback(_toggleGuideQuest_Guild));


    }

    /// <summary>
    /// Steps to the previous group and wraps from group 1 to the last group of the active track.
    /// Example with 5 groups: index 1 goes to 5, and index 3 goes to 2.
    /// </summary>
    private void BtnClick_Prev()
    {
        short max_group_idx = 0;

        if(_NowGuideQuestType == eGuideQuestType.Guild)
        {
            max_group_idx = NrTSingleton<TableGuide_Guild_Quest>.Instance.GetMaxGuideQuestGroup();
        }
        else
        {
            max_group_idx = NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuestGroup();
        }

        // Both 1 and any lower value count as "before the first group", so the comparison uses <=
        // 0 rather than == 0.
        if (m_i16QuestGroupIndex - 1 <= 0)
        {
            SetGuide_Quest(max_group_idx);
        }
        else
        {
            SetGuide_Quest((short)(m_i16QuestGroupIndex - 1));
        }
    }

    /// <summary>
    /// Steps to the next group and wraps past the last group back to 1. Example with 5 groups:
    /// index 5 goes to 1, and index 2 goes to 3.
    /// </summary>
    private void BtnClick_Next()
    {
        short max_group_idx = 0;

        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            max_group_idx = NrTSingleton<TableGuide_Guild_Quest>.Instance.GetMaxGuideQuestGroup();
        }
        else
        {
            max_group_idx = NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuestGroup();
        }

        if (m_i16QuestGroupIndex + 1 > max_group_idx)
        {
            SetGuide_Quest(1);
        }
        else
        {
            SetGuide_Quest((short)(m_i16QuestGroupIndex + 1));
        }
    }

    private void BtnClick_Shortcut()
    {
        SetShortCur();
    }

    /// <summary>
    /// Sends the user to the content where the current quest can be progressed. The table entry's
    /// ShortCutScene is cast to a building type and its ShortCutScene_Info is passed along. Nothing
    /// happens if the user has no quest record for the active track.
    /// </summary>
    private void SetShortCur()
    {
        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo_MenuType(_NowGuideQuestType);
        if (quest_info == null) return;

        NrTableGuide_Quest table_info = null;
        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            table_info = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.Get(quest_info.QuestNumber);
        }
        else
        {
            table_info = foundation.NrTSingleton<TableGuide_Quest>.Instance.Get(quest_info.QuestNumber);
        }

        // Locks the shortcut button for one second before closing, so repeated taps cannot fire
        // the jump twice while the form closes.
        SetButtonEnable(false);
        BtnClick_Close();
        // Closing happens first so the lobby state restored by BtnClick_Close is in place before
        // the jump. An open achievement list is then closed so it does not cover the destination.
        User.Instance.ShortCutContent((Define.eBuildingType)table_info.ShortCutScene, table_info.ShortCutScene_Info);

        //업적 확인에 있으면 꺼줘야함
        UIAchievementList _UIAchievementList = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
        if (_UIAchievementList != null && _UIAchievementList.gameObject.activeSelf)
            _UIAchievementList.CallbackClose();
    }

    /// <summary>
    /// Closes the item-evolution cutscene, the smithy behind it if that is also visible, and the
    /// hero employ-info form together with its manager.
    /// </summary>
    private void _CheckItemEvolutionUI()
    {
        UICutScene_ItemEvolution _uiCutScene_Smithy = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (_uiCutScene_Smithy != null && _uiCutScene_Smithy.gameObject.activeInHierarchy)
        {
            _uiCutScene_Smithy.Close_ShortCut();

            UIIndoorSmithy _UIIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
            if(_UIIndoorSmithy != null && _UIIndoorSmithy.gameObject.activeInHierarchy)
            {
                _UIIndoorSmithy.Close_ShortCut();
            }
        }
        UIHeroManagement_HeroEmployInfo_Renew _uiHeroManagementHeroEmployInfo = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroEmployInfo_Renew>("HeroManagement_EmployInfo_Renew");
        if(_uiHeroManagementHeroEmployInfo != null && _uiHeroManagementHeroEmployInfo.gameObject.activeInHierarchy)
        {
            UIFormManager.Instance.CloseUIForm<UIHeroManagement_HeroEmployInfo_Renew>("HeroManagement_EmployInfo_Renew");
            NrTSingleton<UIHeroManagement_Manager>.Instance._onClose();
        }
    }
    /// <summary>
    /// Claims the reward for the current in-progress step. Only a quest flagged IsComplete is sent.
    /// A successful send also starts the one-second shortcut lock.
    /// </summary>
    private void BtnClick_Reward()
    {
        RemoveEffectReciveButton();

        eQUEST_TYPE questtype = eQUEST_TYPE.QUEST_GUIDE;
        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE_GUILD;
        }
        else
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE;
        }
        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questtype);
        if (quest_info == null) return;

        // The reward button is disabled whether or not the send succeeded, which blocks a second
        // request from rapid taps. SetIng re-enables it the next time it shows a completed quest.
        if (quest_info.IsComplete)
        {
            if (User.Instance.GuideQuestManager.Send_CompleteGuideQuest(questtype))
            {
                SetButtonEnable(false);
            }
            // Stays disabled until SetIng next displays a completed current quest.
            m_btReward.isEnabled = false;
        }
    }

    /// <summary>
    /// Same claim flow as BtnClick_Reward, but for the final-reward button in the finished panel,
    /// which is the one disabled afterwards.
    /// </summary>
    private void BtnClick_CompleteReward()
    {
        RemoveEffectReciveButton();

        eQUEST_TYPE questtype = eQUEST_TYPE.QUEST_GUIDE;
        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE_GUILD;
        }
        else
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE;
        }
        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questtype);

        if (quest_info == null) return;

        if (quest_info.IsComplete)
        {
            if (User.Instance.GuideQuestManager.Send_CompleteGuideQuest(questtype))
            {
                SetButtonEnable(false);
            }
            m_btCompleteReward.isEnabled = false;
        }

     }

    //타이틀뒤로 버튼
    private void _Click_Close()
    {
        // Handler registered as the title bar's back action in Open, and also reached through
        // CallbackClose. An active evolution cutscene is told about the background tap before the
        // form's normal close runs.
        UICutScene_ItemEvolution _uiCutScene_Smithy = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (_uiCutScene_Smithy != null && _uiCutScene_Smithy.gameObject.activeInHierarchy)
        {
            _uiCutScene_Smithy.Btn_BG();
        }

        BtnClick_Close();
    }

    /// <summary>
    /// Teardown order matters here. The reward effect is deleted while its button still exists, the
    /// title entry is popped, and the form is closed. Lobby pieces that Open hid are restored
    /// afterwards.
    /// </summary>
    private void BtnClick_Close()
    {
        RemoveEffectReciveButton();

        UIFormManager.Instance.MoveBackTitle();

        Close();

        // Blur and the lobby hero info and menus are restored only in the lobby and outside
        // buildings, mirroring Open, which enables blur only in that case.
        if (UILobby.Instance != null && User.Instance.IsEnterBuilding == false)
        {
            ShaderUtility.EnabledBlur(false);

            UILobbyMain _uiLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
            if (_uiLobbyMain != null)
            {
                _uiLobbyMain.ShowHeroInfo(true);
                _uiLobbyMain.SetBottomRightMenu(true);
                _uiLobbyMain.SetLeftMenu(true);
            }
        }

        //보이는 것들 다시 보여주기
        bool bView = _CheckShowLobbyContent();
        // The achievement left menu is brought back only if no other lobby content form is on
        // screen, because it would otherwise overlap that form.
        if (bView == true)
        {
            UILobbyContent_Achievement _uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if (_uiLobbyContent_Achievement != null)
            {
                _uiLobbyContent_Achievement.SetLeftMenu(true);
            }
        }

        // Reverses the NPC hiding done in Open.
        _CheckNPCTalkBox(true);//NPC대사 다시 활성화
    }

    /// <summary>
    /// Called by a clicked quest cell. The group is looked up again from the cell's quest type and
    /// m_i16QuestGroupIndex. If the clicked entry is the group's last, the finished panel is shown
    /// with that entry's first reward item; otherwise the in-progress panel is shown for it.
    /// </summary>
    public void BtnClick_GuideQuestInfo(UIGuideQuestShortcutInfo _UIGuideQuestShortcutInfo)
    {
        List<NrTableGuide_Quest> list = null;
        if (_UIGuideQuestShortcutInfo.QuestType == eQUEST_TYPE.QUEST_GUIDE_GUILD)
        {
            list = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.GetGroup(m_i16QuestGroupIndex);
        }
        else
        {
            list = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetGroup(m_i16QuestGroupIndex);
        }
        if (list == null || list.Count <= 0)
            return;

        if (_UIGuideQuestShortcutInfo.m_Guide_Quest == null)
            return;

        // The final entry of a group is the group reward, identified by quest number rather than
        // by position in the cell list.
        if (_UIGuideQuestShortcutInfo.m_Guide_Quest.QuestNumber == list[list.Count - 1].QuestNumber)  //마지막이면 보상 받기 버튼
        {
            ITEM_INFO item_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(list[list.Count - 1].QuestRewardUnique[0]);
            SetComplete(_UIGuideQuestShortcutInfo.m_Guide_Quest, item_info, _UIGuideQuestShortcutInfo.QuestType);
        }
        else
        {
            SetIng(_UIGuideQuestShortcutInfo.m_Guide_Quest, _UIGuideQuestShortcutInfo.QuestType);
        }
    }


    #endregion
    #region Override Method

    /// <summary>
    /// The cell prefab is loaded once here and reused by every later grid rebuild in
    /// SetGuide_Quest.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_goQuestInfo = ResourceCache.LoadFromResources("Mobile/UI/Controls/Quest_List") as GameObject;
    }

    /// <summary>
    /// Hides or closes lobby elements that would overlap the panel, registers a title bar entry,
    /// and then loads the current group. The shortcut lock is cleared at the end so each open
    /// starts with a usable button.
    /// </summary>
    public override void Open()
    {
        base.Open();

        UIItemDetailViewManager _UIItemDetailViewManager = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
        if (_UIItemDetailViewManager != null && _UIItemDetailViewManager.gameObject.activeSelf)
            _UIItemDetailViewManager.CallbackClose();

        //맵(인)에서는 배경 블러를 해제 시킴... 
        if (User.Instance.IsEnterBuilding == true)
        {
            // Inside a building the blur is turned off and the black background sprite covers the
            // scene instead. In the lobby the blur is used and the sprite is hidden.
            ShaderUtility.EnabledBlur(false);
            _spriteBlackBG.gameObject.SetActive(true);
        }
        else
        {
            ShaderUtility.EnabledBlur(true);
            _spriteBlackBG.gameObject.SetActive(false);
        }

        UILobbyMain _uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
        if (_uiLobbyMain != null)
        {
            _uiLobbyMain.ShowHeroInfo(false);
        }

        // A title entry is added only when one for this form is not already registered, so
        // reopening does not stack duplicate back buttons.
        if (UIFormManager.Instance.IsTitleGameObjectData(gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("322"), _Click_Close, gameObject.name);
        }

        //업적 확인 보상리스트 애니메이션과 겹쳐서 꺼줌
        UILobbyContent_Achievement _uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (_uiLobbyContent_Achievement != null)
        {
            _uiLobbyContent_Achievement.SetLeftMenu(false);
        }

        //업적 확인 진영 선택과 겹쳐서 꺼줌
        UIEnterBattle_Scenario _uiEnterBattle_Scenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
        if (_uiEnterBattle_Scenario != null && _uiEnterBattle_Scenario.gameObject.activeSelf)
            _uiEnterBattle_Scenario.Close();

        // Hides the inn roulette NPC and the smithy bottom menu; BtnClick_Close shows them again.
        _CheckNPCTalkBox(false);//NPC대사 비활성화

        //	5. 셀 업데이트
        RefreshList();

        // 토글 위치가 바뀌면 이쪽으로 들어오면 안되기 때문에 if문을 통해 예외처리 해주고 아닐 경우, 불러와야 하기에 else 문 추가
        if (m_toggleGuideQuest[0].value)
        {
            // On the first open the handler is skipped because RefreshList has already loaded the
            // Normal track. Later opens run it so that a pending _ShowGuideQuestType redirect to
            // the Guild tab is applied.
            if (_TapInitialize == true) _toggleGuideQuest_Normal();
            _TapInitialize = true;
        }

        else User.Instance.SetToggleLabel(m_toggleGuideQuest, m_labelGuideQuest, 0);
        // Any pending lock from a previous session is dropped and the shortcut is enabled
        // directly, because UpdateForm may not have run while the form was closed.
        m_fDelayTime = 0f;
        m_btShorcut.isEnabled = true;
    }

    /// <summary>
    /// bView false hides and true restores the inn roulette NPC and the smithy bottom menu. Each is
    /// touched only when its form is visible, and the smithy only when it is at its main position.
    /// </summary>
    private void _CheckNPCTalkBox(bool bView)
    {
        //여관 NPC대사 숨기기
        UIIndoorInn _uiIndoorInn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
        if (_uiIndoorInn != null && _uiIndoorInn.Visible == true)
        {
            UILuckyRoulette _uiLuckyRoulette = UIFormManager.Instance.FindUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
            if (_uiLuckyRoulette != null && _uiLuckyRoulette.Visible == true)
                _uiLuckyRoulette.SetActive_NPC(bView);
        }

        //대장장이
        UIIndoorSmithy _uiIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (_uiIndoorSmithy != null && _uiIndoorSmithy.Visible == true && _uiIndoorSmithy.IsMainPosition())
            _uiIndoorSmithy.SetBottomMenuOnOff(bView);
    }

    /// <summary>
    /// Finds the group holding the user's current quest in the active track and displays it.
    /// Nothing changes if the user has no quest record for that track.
    /// </summary>
    public void RefreshList()
    {
        eQUEST_TYPE questtype = eQUEST_TYPE.QUEST_GUIDE;
        int maxGuide = 0;

        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE_GUILD;
            maxGuide = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.GetMaxGuideQuest();
        }
        else
        {
            questtype = eQUEST_TYPE.QUEST_GUIDE;
            maxGuide = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuest();
        }

        // 	1. 업적에서 퀘스트 받아옴
        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questtype);

        if (quest_info == null) return;

        // 	2. 현재 퀘스트의 그룹 가져옴 
        short QuestGroupIndex = 1;

        // A quest number beyond the table's maximum means the whole track is finished, so the last
        // group is shown. Example: with 40 quests, quest number 41 selects the final group.
        if (quest_info.QuestNumber > maxGuide)        //모든 퀘스트 완료됬다면 마지막그룹으로 표시
        {
            if (questtype == eQUEST_TYPE.QUEST_GUIDE_GUILD)
                QuestGroupIndex = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.GetMaxGuideQuestGroup();
            else
                QuestGroupIndex = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuestGroup();
        }
        else
        {
            NrTableGuide_Quest tableInfo = null;
            if (questtype == eQUEST_TYPE.QUEST_GUIDE_GUILD)
                tableInfo = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.Get(quest_info.QuestNumber);
            else
                tableInfo = foundation.NrTSingleton<TableGuide_Quest>.Instance.Get(quest_info.QuestNumber);

            // If the quest number has no table entry, the group index stays at its default of 1.
            if (tableInfo != null)
                QuestGroupIndex = tableInfo.QuestGroup;
        }

        // 3.	해당 그룹에 대한 정보 셋팅
        SetGuide_Quest(QuestGroupIndex);
    }

    public override void CallbackClose()
    {
        _Click_Close();
    }
    #endregion
    #region Main Method

    /// <summary>
    /// 가이드 퀘스트 정보 세팅
    /// </summary>
    public bool SetGuide_Quest(System.Int16 QuestGroupIndex)
    {
        // Returns false without touching the UI when the group is empty or missing, or when the
        // user has no quest record. Prev/Next then leave the displayed group unchanged.
        List<NrTableGuide_Quest> list = null;
        eQUEST_TYPE questtype = eQUEST_TYPE.QUEST_GUIDE;
        if (_NowGuideQuestType == eGuideQuestType.Guild)
        {
            list = foundation.NrTSingleton<TableGuide_Guild_Quest>.Instance.GetGroup(QuestGroupIndex);
            questtype = eQUEST_TYPE.QUEST_GUIDE_GUILD;
        }
        else
        {
            list = foundation.NrTSingleton<TableGuide_Quest>.Instance.GetGroup(QuestGroupIndex);
            questtype = eQUEST_TYPE.QUEST_GUIDE;
        }
        if (list == null || list.Count <= 0)
            return false;

        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questtype);

        if (quest_info == null)
            return false;

        // 	1. 완료되 퀘스트 개수 세기
        int i32CompleteCount = 0;

        //	2. 셀 숫자가 다르다면 셀 숫자를 변경 시키고 업데이트하게 한다

        if (list.Count - 1 != m_ListQuestInfo.Count)
        {
            //기존에 있는 셀리스트를 없앤다.
            if (m_cgGuideQuest != null)
                m_cgGuideQuest.RemoveRange(0, m_ListQuestInfo.Count);
            //새로운 셀 리스트 만들어 추가 시킴

            List<System.Object> InfoList = new List<object>();
            // Each entry except the last becomes a cell. The last entry is the group reward shown
            // on the left panel. An entry counts as completed when its quest number is below the
            // user's current quest number.
            m_ListQuestInfo.Clear();
            for (int i = 0; i < list.Count - 1; ++i)
            {
                UIGuideQuestShortcutInfo.clUIGuideQuestShortcutInfo ClassInfo = new UIGuideQuestShortcutInfo.clUIGuideQuestShortcutInfo();
                var tableInfo = list[i];

                ClassInfo._Guide_Quest = tableInfo;
                ClassInfo.QuestType = questtype;
                ClassInfo.OnClickInfo = BtnClick_GuideQuestInfo;

                InfoList.Add(ClassInfo);

                // Example: for a group with quest numbers 10–14 and a current quest of 12, entries
                // 10 and 11 are counted, giving 2.
                if (list[i].QuestNumber < quest_info.QuestNumber)
                {
                    ++i32CompleteCount;
                }
            }

            if (m_cgGuideQuest != null)
            {
                // The grid is bound to m_ListQuestInfo with the cell prefab, then the new cell
                // data is inserted and the view is centred on the first cell.
                m_cgGuideQuest.Init(m_ListQuestInfo, m_goQuestInfo);
                m_cgGuideQuest.InsertRange(0, InfoList);
                //	가운데로 셀 정렬
                m_cgGuideQuest.CenterOnTarget(0, true);
            }
        }
        //	3. 같고 내용만 바뀌었다면 내용만 바꿔서 업데이트
        else
        {
            // Same cell count, so existing cells are reused. Only cells already bound to a view
            // object have their data swapped and redrawn, but the completed count is still taken
            // over every entry.
            for (int i = 0; i < list.Count - 1; ++i)
            {
                UIGuideQuestShortcutInfo.clUIGuideQuestShortcutInfo Info = (UIGuideQuestShortcutInfo.clUIGuideQuestShortcutInfo)m_ListQuestInfo[i];
                if (Info._UIGuideQuestShortcutInfo != null)
                {
                    Info._Guide_Quest = list[i];
                    Info.QuestType = questtype;
                    Info._UIGuideQuestShortcutInfo.SetInfo();
                }
                if (list[i].QuestNumber < quest_info.QuestNumber)
                    ++i32CompleteCount;
            }
        }

        //	5. 리스트 최상단으로 올림
        m_svGuideQuest.ResetPosition();
        // The group index is stored only after the list loaded, which keeps Prev/Next wrapping
        // relative to what is on screen.
        m_i16QuestGroupIndex = QuestGroupIndex;

        // Completed count and quest type decide which right-hand panel the overload below shows.
        SetGuide_Quest(list, i32CompleteCount, questtype);

        return true;
    }

    /// <summary>
    /// Fills the left summary from the group's first entry (title) and last entry (final gold and
    /// item). It then chooses the right panel: everything done leads to SetComplete with the last
    /// entry, otherwise SetIng with the first uncompleted entry.
    /// </summary>
    private void SetGuide_Quest(List<NrTableGuide_Quest> listInfo, int i32CompleteCount, eQUEST_TYPE questType)
    {
        // "last" is both the index of the reward entry and the number of regular steps. Example: 5
        // entries give 4 steps and index 4.
        int last = listInfo.Count - 1;
        m_lbTitle.text = foundation.NrTSingleton<TableText>.Instance.GetText(listInfo[0].QuestNameTextType, listInfo[0].QuestGroupTextKey);

        m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("882");//@num@Gold
        m_strText = m_strText.Replace("@num@", StringUtility.ConvertStringToMoney(listInfo[last].QuestRewardValue[0]));
        m_lbLastRewardItemNum.text = m_strText;

        // Example: 2 of 4 steps done displays "2 / 4".
        m_lbProgress.text = StringBuilder.StringFormat("{0} / {1}", i32CompleteCount, last);

        ITEM_INFO item_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(listInfo[last].QuestRewardUnique[0]);
        if (item_info != null)
            m_spLastRewardItemIcon.spriteName = item_info.strIconFile;

        // Completed count reaching the step count means only the group reward remains, so the bar
        // is shown full.
        if (i32CompleteCount >= listInfo.Count - 1)//퀘스트 전부 완료
        {
            m_spProgress.fillAmount = 1f;

            SetComplete(listInfo[last], item_info, questType);
        }
        else
        {

            // Example: 2 of 4 steps gives a fill of 0.5, and entry index 2, the first uncompleted
            // step, is shown.
            m_spProgress.fillAmount = (float)i32CompleteCount / (float)last;
            SetIng(listInfo[i32CompleteCount], questType);
        }
    }


    /// <summary>
    /// 완료된 퀘스트(퀘스트 완료 마지막)
    /// </summary>
    public void SetComplete(NrTableGuide_Quest _Guide_Quest, ITEM_INFO _ItemInfo, eQUEST_TYPE questType)
    {
        // A null entry only clears the reward effect and leaves both panels as they were.
        if (_Guide_Quest == null)
        {
            RemoveEffectReciveButton();
            return;
        }

        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questType);

        if (quest_info == null) return;

        m_tfQuestGuide_Finish.gameObject.SetActive(true);
        m_tfQuestGuide_Ing.gameObject.SetActive(false);

        //퀘스트 이름
        m_lbCompleteItem.text = foundation.NrTSingleton<TableText>.Instance.GetText(_Guide_Quest.QuestNameTextType, _Guide_Quest.QuestGroupTextKey);

        if (_ItemInfo != null)
        {
            //아이템(다이아) 이미지
            m_spCompleteItem.spriteName = _ItemInfo.strIconFile;
        }
        // Uses the gold text SetGuide_Quest built for the last entry, not text derived from
        // _ItemInfo.
        m_lbCompleteItemNum.text = m_strText;

        RemoveEffectReciveButton();
        // The reward button is enabled, with its effect, only when this final entry is the user's
        // current quest and it is flagged complete. Any other final entry disables the button. The
        // effect is removed first, so at most one exists.
        if (_Guide_Quest.QuestNumber == quest_info.QuestNumber)
        {
            if (quest_info.IsComplete == true)
            {
                m_btCompleteReward.isEnabled = true;
                if (m_EffectReciveButton == null)
                {
                    m_EffectReciveButton = EffectManager.Instance.CreateEffect(m_btCompleteReward.gameObject, "FX_UI_RECIVEBUTTON_WIDE", _callbackEffectCreate);
                }
            }
        }
        else
        {
            m_btCompleteReward.isEnabled = false;

        }
    }


    /// <summary>
    /// 현재 진행중인 퀘스트
    /// </summary>
    public void SetIng(NrTableGuide_Quest _Guide_Quest, eQUEST_TYPE questType)
    {
        // Shows the right-hand in-progress view for one step. The quest texts and reward line come
        // from the table entry; buttons and progress come from the user's record, and only when
        // this step is the user's current quest.
        if (_Guide_Quest == null)
        {
            RemoveEffectReciveButton();
            return;
        }

        GUIDE_QUEST_INFO quest_info = User.Instance.GuideQuestManager.GetQuestInfo(questType);

        if (quest_info == null) return;

        m_tfQuestGuide_Finish.gameObject.SetActive(false);
        m_tfQuestGuide_Ing.gameObject.SetActive(true);

        m_lbSubTitle.text = foundation.NrTSingleton<TableText>.Instance.GetText(_Guide_Quest.QuestNameTextType, _Guide_Quest.QuestTitleTextKey);
        m_lbExplain.text = foundation.NrTSingleton<TableText>.Instance.GetText(_Guide_Quest.QuestNameTextType, _Guide_Quest.QuestDescTextKey);
        m_lbExplain_Additional.text = foundation.NrTSingleton<TableText>.Instance.GetText(_Guide_Quest.QuestNameTextType, _Guide_Quest.QuestDescAdditionalTextKey);
        ITEM_INFO item_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Guide_Quest.QuestRewardUnique[0]);
        if (item_info != null)
        {
            m_spRewardItemIcon.spriteName = item_info.strIconFile;

            m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("869");//다이아(@itemname@) @num@개 획득
            m_strText = m_strText.Replace("@itemname@", item_info.strName);
            m_strText = m_strText.Replace("@num@", StringUtility.ConvertStringToMoney(_Guide_Quest.QuestRewardValue[0]));
            m_lbItemNum.text = m_strText;
        }

        RemoveEffectReciveButton();
        // For the current quest, an unfinished step shows the shortcut and a finished one shows
        // the enabled reward button with its effect. Other steps, earlier or later, hide both
        // buttons and the progress bar.
        if (_Guide_Quest.QuestNumber == quest_info.QuestNumber)
        {
            if (!quest_info.IsComplete)
            {
                m_btShorcut.gameObject.SetActive(true);
                m_btReward.gameObject.SetActive(false);
            }
            else
            {
                m_btShorcut.gameObject.SetActive(false);
                m_btReward.gameObject.SetActive(true);
                m_btReward.isEnabled = true;

                m_tfProgress.gameObject.SetActive(false);

                //다이아 획득이 가능합니다, 이펙트
                if (m_EffectReciveButton == null)
                {
                    m_EffectReciveButton = EffectManager.Instance.CreateEffect(m_btReward.gameObject, "FX_UI_RECIVEBUTTON_WIDE", _callbackEffectCreate);
                }
            }
            // Progress is the user's TermValue over the step's QuestClearValue. Example: 3 of 10
            // gives a fill of 0.3 and the label "3 / 10".
            m_tfProgress.gameObject.SetActive(true);
            //진행도 바
            m_spIngProgress.fillAmount = (float)quest_info.TermValue / (float)_Guide_Quest.QuestClearValue;

            //진행도 바
            m_lbIngProgressValue.text = StringBuilder.StringFormat("{0} / {1}", quest_info.TermValue, _Guide_Quest.QuestClearValue);

        }
        else
        {
            m_btShorcut.gameObject.SetActive(false);
            m_btReward.gameObject.SetActive(false);
            m_tfProgress.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finishes a created reward-button effect. It is taken out of the EffectManager list, parented
    /// to its button with a fixed scale and offset, moved to the UI layer and given a render queue
    /// so it draws with the button. If the parent is gone, it returns before attaching.
    /// </summary>
    private void _callbackEffectCreate(SFXEffect sfxEffect)
    {
        if (sfxEffect != null)
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);

        if (sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
        {
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
            return;
        }

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(0.91f, 0.85f, 1);
        sfxEffect.transform.localPosition = new Vector3(0f, 2.4f, 0.0f);

        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3010);
    }

    /// <summary>
    /// Deletes the single tracked reward-button effect and clears the field, so SetIng or
    /// SetComplete can create a fresh one. It is called before every panel change and close.
    /// </summary>
    public void RemoveEffectReciveButton()
    {
        if (m_EffectReciveButton != null)
        {
            m_EffectReciveButton.Delete();
            m_EffectReciveButton = null;
        }
    }

    /// <summary>
    /// Disabling also sets the unlock time one second ahead; enabling leaves any pending time for
    /// UpdateForm to clear.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        m_btShorcut.isEnabled = bEnable;
        if (bEnable == false)
            m_fDelayTime = Time.time + 1.0f;
    }

    /// <summary>
    /// Polled each frame; a zero time means nothing is pending. Example: disabled at Time.time
    /// 10.0, the button re-enables on the first frame at or after 11.0.
    /// </summary>
    public override void UpdateForm()
    {
        if (m_fDelayTime > 0 && m_fDelayTime <= Time.time)
        {
            m_fDelayTime = 0f;
            SetButtonEnable(true);
        }
    }
    /// <summary>
    /// If the Guild tab was requested, this switches the Guild toggle on instead and clears the
    /// request, so the redirect happens only once. Otherwise, only the toggle turning on (not off)
    /// switches the track and reloads the list.
    /// </summary>
    private void _toggleGuideQuest_Normal()
    {
        if (_ShowGuideQuestType == eGuideQuestType.Guild)
        {
            m_toggleGuideQuest[1].value = true;
            _ShowGuideQuestType = eGuideQuestType.MAX;
            return;
        }
        // The handler also runs when this toggle is switched off by the other tab, and that call
        // must not change the track.
        if (m_toggleGuideQuest[0].value == false) return;

        _NowGuideQuestType = eGuideQuestType.Normal;
        _ShowGuideQuestType = eGuideQuestType.MAX;
        User.Instance.SetToggleLabel(m_toggleGuideQuest, m_labelGuideQuest, (int)_NowGuideQuestType);
        RefreshList();
    }
    /// <summary>
    /// Mirror of _toggleGuideQuest_Normal: a pending Normal request is redirected to the Normal
    /// toggle once, and otherwise only the Guild toggle turning on switches and reloads.
    /// </summary>
    private void _toggleGuideQuest_Guild()
    {
        if (_ShowGuideQuestType == eGuideQuestType.Normal)
        {
            m_toggleGuideQuest[0].value = true;
            _ShowGuideQuestType = eGuideQuestType.MAX;
            return;
        }
        if (m_toggleGuideQuest[1].value == false) return;

        _NowGuideQuestType = eGuideQuestType.Guild;
        _ShowGuideQuestType = eGuideQuestType.MAX;

        User.Instance.SetToggleLabel(m_toggleGuideQuest, m_labelGuideQuest, (int)_NowGuideQuestType);
        RefreshList();
    }

    /// <summary>
    /// 보이는 컨텐츠의 클로즈 팝업
    /// </summary>
    private bool _CheckShowLobbyContent()
    {
        // Starts true and becomes false when any listed content form (raid or maze selection,
        // temple, PVP lobby, smithy, shop, hero management, guild screens, barracks) is active in
        // the hierarchy.
        bool bView = true;

        //4. 맵선택
        UIEnterBattle_Raid _uiEnterBattle_Raid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if (_uiEnterBattle_Raid != null && _uiEnterBattle_Raid.gameObject.activeInHierarchy)
            bView = false;
        UIRaid_DaySelect _uiRaid_DaySelect = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
        if (_uiRaid_DaySelect != null && _uiRaid_DaySelect.gameObject.activeInHierarchy)
            bView = false;
        UIRaid_WorldSelect _uiRaid_WorldSelect = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
        if (_uiRaid_WorldSelect != null && _uiRaid_WorldSelect.gameObject.activeInHierarchy)
            bView = false;
        UIMazeBattle_StageSelect _uiMazeBattle_StageSelect = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
        if (_uiMazeBattle_StageSelect != null && _uiMazeBattle_StageSelect.gameObject.activeInHierarchy)
            bView = false;
        UIDepravityTemple _uiDepravityTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
        if (_uiDepravityTemple != null && _uiDepravityTemple.gameObject.activeInHierarchy)
            bView = false;

        UIPVP_LobbyMain _uiPVP_LobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        if (_uiPVP_LobbyMain != null && _uiPVP_LobbyMain.gameObject.activeInHierarchy)
            bView = false;

        //2. 대장장이
        UIIndoorSmithy _uiIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (_uiIndoorSmithy != null && _uiIndoorSmithy.gameObject.activeInHierarchy)
            bView = false;

        //3. 상점
        UIIndoorStore _uiIndoorStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
        if (_uiIndoorStore != null && _uiIndoorStore.gameObject.activeInHierarchy)
            bView = false;

        //5. 영웅생성
        UIHeroManagement_Main _uiHeroManagement_Main = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
        if (_uiHeroManagement_Main != null && _uiHeroManagement_Main.gameObject.activeInHierarchy)
            bView = false;

        //6. 길드
        UIPVP_Guild _uiPVP_Guild = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");
        if (_uiPVP_Guild != null && _uiPVP_Guild.gameObject.activeInHierarchy)
            bView = false;
        UIGuild_Suppression _uiGuild_Suppression = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
        if (_uiGuild_Suppression != null && _uiGuild_Suppression.gameObject.activeInHierarchy)
            bView = false;
        UIGuild_ProduceSelect _uiGuild_ProduceSelect = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_Suppression");
        if (_uiGuild_ProduceSelect != null && _uiGuild_ProduceSelect.gameObject.activeInHierarchy)
            bView = false;

        //7. 전투
        UIIndoorBarracks _uiIndoorBarracks = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
        if (_uiIndoorBarracks != null && _uiIndoorBarracks.gameObject.activeInHierarchy)
            bView = false;

        // True means no such form is showing, so BtnClick_Close may restore the achievement left
        // menu.
        return bView;
    }

    #endregion

}
