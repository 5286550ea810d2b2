/*
 * Lobby page showing guide-quest progress and sending the player to a quest's location. Open
 * refreshes the list, blurs the background, hides lobby hero info and opens a title bar whose back
 * action is _BtnClick_Exit. Exit is reached from the exit button, a background click or
 * CallbackClose, and undoes those steps in reverse. RefreshList picks the quest group to show from
 * the manager's current quest number. _BtnClick_Action either opens the battle stage selector for
 * a battle quest or enters the quest's building.
 */
using Teldetec.COMMON;
using System.Collections.Generic;
using UnityEngine;
using foundation;

public class UIGuideQuestInfoPage : UIForm
{
    /// <summary>
    /// Looked up on the first Open and reused afterwards.
    /// </summary>
    UIContentsNotification _contentsNotification;
    UILabel _labelTitle;
    UIButton _buttonExit;
    ScrollGrid.CustomGrid _gridQuest;
    GameObject _objListItem;
    Transform _trBackBG;
    UIEventListener _ListenerBG;

    /// <summary>
    /// Makes RefreshList initialise the grid only once; later calls work out the group but leave
    /// the grid unchanged.
    /// </summary>
    bool _IsFirstOpen = true;

    public UIGuideQuestInfoPage()
    {

    }

    public override void Init()
    {
    }

    public override void Open()
    {
        base.Open();

        if (_contentsNotification == null)
            _contentsNotification = UIFormManager.Instance.FindUIForm<UIContentsNotification>("ContentsNotification");

        RefreshList();

        MelreLix.ShaderUtility.EnabledBlur(true);

        UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3",
            "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (lobbyMain != null) lobbyMain.ShowHeroInfo(false);

        UIPanelTitle.eNotifyTransformePosition pos = UIPanelTitle.eNotifyTransformePosition.eLeft;
        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface(("322")),
            _BtnClick_Exit, name, string.Empty, pos);
    }

    public override void BindUIControls()
    {
        BindControl<UILabel>(ref _labelTitle, "Label_Title");
        BindControl<UIButton>(ref _buttonExit, "Btn_Exit");
        BindControl<ScrollGrid.CustomGrid>(ref _gridQuest, "Grid_Shortcut");
        BindControl<Transform>(ref _trBackBG, "Background");
    }

    public override void BindUIEvents()
    {
        BindEvent(_buttonExit, _BtnClick_Exit);

        // Lets a tap on the background close the page the same way the exit button does.
        _ListenerBG = UIEventListener.Get(_trBackBG.gameObject);
        if (_ListenerBG != null)
            _ListenerBG.onClick += _BtnClick_BG;

        Init();
    }

    // 퀘스트 진행 리스트 갱신
    public void RefreshList()
    {
        // Group defaults to 1 and stays 1 when the current quest has no table row.
        short groupidx = 1;

        // A quest number past the table's maximum means every quest is done, so the last group is
        // shown; for example, a maximum of 50 and quest number 51 selects the highest group.
        if(User.Instance.GuideQuestManager.GuideQuest.QuestNumber > NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuest())
            groupidx = NrTSingleton<TableGuide_Quest>.Instance.GetMaxGuideQuestGroup();
        else
        {
            NrTableGuide_Quest data = NrTSingleton<TableGuide_Quest>.Instance.Get(User.Instance.GuideQuestManager.GuideQuest.QuestNumber);
            if (data != null)
                groupidx = data.QuestGroup;
        }

        List<NrTableGuide_Quest> sortlist = NrTSingleton<TableGuide_Quest>.Instance.GetGroup(groupidx);
        // Returning here skips grid setup and leaves _IsFirstOpen true, so setup is tried again
        // next time.
        if (sortlist == null)
            return;

        if (_IsFirstOpen)
        {
            List<object> listData = new List<object>();

            // The grid is set up with an empty data list.
            _gridQuest.Init(listData, _objListItem);
            _IsFirstOpen = false;
        }
    }

    void _BtnClick_Exit()
    {
        // Steps run in reverse of Open: blur off, page closed, title stepped back, then lobby hero
        // info and menus restored.
        MelreLix.ShaderUtility.EnabledBlur(false);

        // 퀘스트 리스트를 닫는다
        UIFormManager.Instance.CloseUIForm<UIGuideQuestInfoPage>("QuestGuideShortcut_List");

        UIFormManager.Instance.MoveBackTitle();

        UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3",
            "UI Root (2D)", TsLoadRequest.LoadType.None);

        if (lobbyMain != null)
        {
            lobbyMain.ShowHeroInfo(true);
            lobbyMain.SetBottomRightMenu(true);
            lobbyMain.SetLeftMenu(true);
        }
    }

    void _BtnClick_BG(GameObject go)
    {
        _BtnClick_Exit();
    }

    void _BtnClick_Action(GUIDE_QUEST_INFO info)
    {
        // A finished current quest shows the completion flow and stops; nothing is moved or
        // closed.
        if(User.Instance.GuideQuestManager.GuideQuest.IsComplete)
        {
            User.Instance.ShowQuestComplete();
            return;
        }

        NrTableGuide_Quest data = NrTSingleton<TableGuide_Quest>.Instance.Get(User.Instance.GuideQuestManager.GuideQuest.QuestNumber);
        if (data == null)
        {
            return;
        }

        // 진행 필드 타입
        if (data.QuestPlace == ePlayerLocation.MULTIPLAY)
        {
            return;
        }

        // 이동할 빌딩
        if (data.ShortCutScene == (int)Define.eBuildingType.NormalBattle)
        {
            NrTableBattleInfo battleInfo = _checkEnableBattleMap(data.ShortCutScene_Info);
            if (battleInfo == null)
            {
                // Shows the notification for 2.5 seconds and leaves the page open when no battle
                // stage can be resolved.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("77"), 2.5f);
                return;
            }

            // 미션 리스트 닫기
            _BtnClick_Exit();

            Debug.LogError(string.Format("GuideQuest CutScene - {0}, {1}",
                             battleInfo.AreaID,
                             battleInfo.FloorID));

            UIBattleStageSelect ui = UIFormManager.Instance.OpenUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (ui != null)
            {
                ui.SetShortCut(battleInfo);
                // Opens the stage selector pointed at the resolved stage and enters it right away.
                ui.BtnClick_EnterStage(battleInfo.i16Index);
            }
        }
        else
        {
            // 미션 리스트 닫기
            _BtnClick_Exit();
        }

        // Runs after both branches, so a battle shortcut opens the stage selector and also enters
        // the building.
        UILobby.Instance.OpenIndoor((Define.eBuildingType)data.ShortCutScene,
                                    eENTERCONTENT.NONE, true);
    }

    NrTableBattleInfo _checkEnableBattleMap(short mapindex)
    {
        // An unknown map index returns null before the scan.
        NrTableBattleInfo ret = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(mapindex);
        if (ret == null)
            return null;

        NrTableBattleInfo clear = null;
        // Reads completed-dungeon entries 0 to 999 in stored order, skipping empty ones with index
        // 0 or below.
        for (int i = 0; i < 1000; ++i)
        {
            clCOMPLETEDUNGEON_DATA data = User.Instance.m_COMPLETEDUNGEON[i];
            if (data.i16Index > 0)
            {
                // Every lookup overwrites the result, so a failed lookup leaves it null until a
                // later entry resolves.
                clear = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(data.i16Index);
                if (clear == null)
                    continue;

                // 클리어 된 맵은 서버에서 순차적으로 저장. 클리어 되지 않은 맵 스테이지 찾기는 이곳에서 처리
                if (data.i16Index > mapindex)
                    break;
            }
            else
                continue;
        }

        return clear;
    }

    public override void CallbackClose()
    {
        // Closing through the form manager runs the same exit steps, so the blur and lobby menus
        // are restored.
        _BtnClick_Exit();
    }
}
