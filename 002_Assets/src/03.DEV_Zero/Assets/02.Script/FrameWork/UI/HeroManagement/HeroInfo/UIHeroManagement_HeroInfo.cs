/*
 * Shows one hero's details and equipment, handing nearly all display work to a move-panel helper
 * that Init creates and forwarding drags on the touch area to the hero management main form. Open
 * and Close turn the PVP lobby buttons off and then back on, and Close clears friend-view mode.
 * The team-out button is shown only while a battle room type is set. Pressing it maps that room
 * type to a battle state, copies that state's seven-slot hero lineup with the current hero zeroed
 * out, and sends it to the server. Each frame the view camera is moved back if it has drifted too
 * far.
 */
using UnityEngine;
using System.Collections;

using Teldetec.Framework;

using Teldetec.Framework.Stage;
using System.Collections.Generic;
using Teldetec.Memory;
using foundation;

public class UIHeroManagement_HeroInfo : UIForm
{
    private UIButton			_btnHelpInfo			= null;
    private UIButton            _btnTemOut              = null;
    private UIHeroManagement_HeroInfo_CMovePanel   _uiHeroInfo             = null;

    private UIHeroManagement_DragDelegate _TouchDrag = null;

    /// <summary>
    /// NONE keeps the team-out button hidden. TeamOutButtonShow sets this value, and
    /// TeamOutButtonHide resets it.
    /// </summary>
    private Teldetec.COMMON.eBattleRoomType _eBattleRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE;

    /// <summary>
    /// Set by SetHeroInfo and read by BtnClick_TeamOut to find which lineup slots to clear.
    /// </summary>
    private long    _i64HeroID = 0;

    /// <summary>
    /// Fixed camera position that UpdateForm restores whenever the camera moves more than 30 units
    /// away from it.
    /// </summary>
    Vector3 vCurrentPos = new Vector3(50.25f, 37.425f, -129.139f);

    //===============================================================================
    public override void BindUIControls()
	{
        BindControl<UIHeroManagement_DragDelegate>(ref _TouchDrag,     "touch");

		BindControl<UIButton>(ref _btnHelpInfo,        "Btn_HelpInfo");
        BindControl<UIButton>(ref _btnTemOut,          "Btn_TeamOut");
    }
	
	//===============================================================================
	public override void BindUIEvents()
	{
		if(_TouchDrag != null)
		{
			var OptionPanelMain = UIFormManager.Instance.GetUIForm<UIHeroManagement_Main>("HeroManagement_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
			// The drag handler is wired only when the main form is obtained; otherwise drags on
			// the touch area call nothing.
			if(OptionPanelMain != null)
			{
                _TouchDrag.OnTouchDrag				= new UIHeroManagement_DragDelegate.DelegateTouchDrag( OptionPanelMain.OnDrag );
			}
		}
		BindEvent( _btnHelpInfo, new EventDelegate.Callback(this.BtnClick_HelpInfo) );
        BindEvent(_btnTemOut,           new EventDelegate.Callback(this.BtnClick_TeamOut));
    }

    //===============================================================================
    public override void Init()
    {
        // This check keeps a repeated Init from replacing the panel and losing the hero data it
        // holds.
        if (_uiHeroInfo == null)
        {
            _uiHeroInfo = new UIHeroManagement_HeroInfo_CMovePanel();
            _uiHeroInfo.Init(this);
        }
    }

    //===============================================================================
    public override void Open()
    {
        base.Open();

        // A room type set before opening keeps the button as TeamOutButtonShow left it; with NONE
        // it is hidden again.
        if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE)
        {
            TeamOutButtonHide();
        }

        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.ShowDirect();
            _uiHeroInfo._onClickDefaultInfo();
        }

        UIPVP_LobbyMain uiPVP_LobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        if (uiPVP_LobbyMain != null)
        {
            // The lobby buttons stay disabled while this form is open, and Close enables them
            // again.
            uiPVP_LobbyMain.SettingButtons(false);
        }
    }

    public void isFriendView()
    {
        // Close resets this flag, so it has to be set again on each opening that should show a
        // friend's view.
        _uiHeroInfo._setFriendView(true);
    }

    public override void Close()
	{
		base.Close();
        _uiHeroInfo._setFriendView(false);
        UIPVP_LobbyMain uiPVP_LobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        if (uiPVP_LobbyMain != null)
        {
            uiPVP_LobbyMain.SettingButtons(true);
        }
    }
    //===============================================================================
    public void SetHeroInfo( Teldetec.COMMON.clHeroInfo heroInfo )
	{
        // The id is stored before the leader check because that check and the team-out handler
        // both read it.
        _i64HeroID = heroInfo.i64HeroID;
		_uiHeroInfo.SetHeroInfo ( heroInfo );

        // When the shown hero is the user's leader, the button is hidden and the room type goes
        // back to NONE, so a later Open keeps it hidden.
        if(User.Instance.GetLeaderHeroID() == _i64HeroID)
        {
            TeamOutButtonHide();
        }
        // Every call sends this request with the equipment inventory position and this item type,
        // whichever hero is shown.
        User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT, Teldetec.COMMON.eItem_Type.ITEM_TYPE_26);
    }

    public void SetOhterUserInfo(Teldetec.COMMON.OTHER_USER_DETAIL_DATA userData)
    {
        _uiHeroInfo.SetOhterUserInfo(userData);
    }

    public Teldetec.COMMON.OTHER_USER_DETAIL_DATA GetOtherUserInfo()
    {
        return _uiHeroInfo.GetOtherUserInfo();
    }

    public Teldetec.COMMON.clHeroInfo GetOtherHeroInfo(long i64HeroID)
    {
        return _uiHeroInfo.GetOtherHeroInfo(i64HeroID);
    }

    public Teldetec.COMMON.clCHAR_EQUIPITEM_DATA GetOtherCharEquipItemData(long i64HeroID)
    {
        return _uiHeroInfo.GetOtherCharEquipItemData(i64HeroID);
    }

    public void AddOhterHeroList(Teldetec.COMMON.clHeroInfo heroInfo, Teldetec.COMMON.clCHAR_EQUIPITEM_DATA equipData, Teldetec.COMMON.clHeroConstellation heroConstellation)
    {
        _uiHeroInfo.AddOhterHeroList(heroInfo, equipData, heroConstellation);
    }

    public void SetOhterHeroList()
    {
        _uiHeroInfo.SetOhterHeroList();
    }

    public void SetHeroEquipInfo(long i64HeroID)
    {
        _uiHeroInfo.SetHeroEquipInfo(i64HeroID);
    }

    public void RefreshItemInfo(long i64ItemID, long i64StateAtb)
    {
        if (_uiHeroInfo != null )
        {
            _uiHeroInfo.RefreshItemInfo(i64ItemID, i64StateAtb);
        }
    }

    public void RefreshInventory()
    {
        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.RefreshInventory();
        }
    }

    //===============================================================================
    void _onClickChangePosition()
	{
        NrTSingleton<UIHeroManagement_Manager>.Instance.OnClose_AndGoTeamEdit();
	}

    //===============================================================================
    void _onClickTeamEdit()
    {
        NrTSingleton<UIHeroManagement_Manager>.Instance.OnClose_AndGoTeamEditDirect();
    }

    //===============================================================================
    void _onClickTeamEdit_Cancel()
    {
        NrTSingleton<UIHeroManagement_Manager>.Instance.OnHeroMemberCancel();
    }

	//===============================================================================
	public override void CallbackClose()
    {
        TsPlatform.Operator.DismissCircleProgreesDlg();
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
    }

    public void SetChangeEquipItemInfo(short itemPos)
    {
        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.SetChangeEquipItemInfo(itemPos);
        }
    }

    public void ShowEffectSellItem()
    {
        // Only refreshes the inventory; no separate effect is played here.
        RefreshInventory();
    }

    public void ShowCostume(PartSystem.ePartType part)
    {
        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.ShowCostume(part);
        }
    }

    /// <summary>
    /// Turns the panel buttons back on after the delay. SetStopButtonEnable stops it by name, and
    /// in Unity that only affects a run started with the string form of StartCoroutine.
    /// </summary>
    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.SetButtonEnable(true);
        }
    }

    public void SetStopButtonEnable()
    {
        // After stopping any pending delay, the buttons are turned on at once instead of waiting.
        StopCoroutine("ButtonEnable");

        if(_uiHeroInfo != null)
        {
            _uiHeroInfo.SetButtonEnable(true);
        }
    }

    public void ChangeWeaponEnable(bool bEnable)
    {
        if(_uiHeroInfo != null)
        {
            _uiHeroInfo.ChangeWeaponEnable(bEnable);
        }
    }

    public override void UpdateForm()
    {
        Vector3 movedPos = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position;

        // The squared distance is compared with 900, which is 30 units. For example, a camera 31
        // units off on x gives 961 and is snapped back, but one 20 units off gives 400 and is left
        // where it is.
        if ((vCurrentPos - movedPos).sqrMagnitude > 900.0f)
        {
            NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position = vCurrentPos;
        }

        if (_uiHeroInfo != null)
        {
            _uiHeroInfo.UpdateForm();
        }        
    }

    private void BtnClick_HelpInfo()
    {
        UIHelpInfo dlg = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (dlg != null)
        {
            dlg.OpenHelpInfo(601, false);
        }
    }

    public void TeamOutButtonHide()
    {
        // Resetting the room type here as well keeps Open from treating the button as visible.
        _btnTemOut.gameObject.SetActive(false);
        _eBattleRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE;
    }

    public void TeamOutButtonShow(Teldetec.COMMON.eBattleRoomType eType)
    {
        _eBattleRoomType = eType;

        if(eType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE)
            _btnTemOut.gameObject.SetActive(false);
        else
            _btnTemOut.gameObject.SetActive(true);
    }

    private void BtnClick_TeamOut()
    {
        // SingleBattle is the default whenever no branch below matches, NONE included.
        Teldetec.COMMON.eBattleStateType eType = Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle;

        // The PVP check comes before the guild PVP check, so a room type that passes both maps to
        // the PvP battle state.
        if (Teldetec.COMMON.COMMON_Type.IsBattlePVP(_eBattleRoomType) == true)
        {
            eType = Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle;
        }
        else if (Teldetec.COMMON.COMMON_Type.IsBattleGuildPVP(_eBattleRoomType) == true)
        {
            eType = Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
        }
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
        {
            eType = Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
        }        
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.QUEST)
        {
            eType = Teldetec.COMMON.eBattleStateType.QUEST;
        }
        else if (_eBattleRoomType == Teldetec.COMMON.eBattleRoomType.SYNDICATEQUEST)
        {
            eType = Teldetec.COMMON.eBattleStateType.SYNDICATEQUEST;
        }

        // If there is no lineup for the chosen battle state, no request is sent.
        cl_BATTLESTATE_HERO battle = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eType);

        if (battle != null)
        {
            User.clBattleState_Info battleStateInfo = new User.clBattleState_Info();
            battleStateInfo.i32BattleStateType = (int)eType;

            // All seven slots are copied, and each slot holding the current hero becomes 0. For
            // example, with ids [5, 9, 3, 0, 0, 0, 0] and hero 9 shown, the result is [5, 0, 3, 0,
            // 0, 0, 0]. If the hero is not in the lineup, it is sent back unchanged.
            for(int i=0; i<7 ; i++)
            {
                if(_i64HeroID == battle.i64HeroID[i])
                {
                    battleStateInfo.arrI64HeroID[i] = 0;
                }
                else
                    battleStateInfo.arrI64HeroID[i] = battle.i64HeroID[i];
            }

            User.Instance.Send_GS_BATTLESTATE_HERO_REQ(battleStateInfo);
        }
    }
}
