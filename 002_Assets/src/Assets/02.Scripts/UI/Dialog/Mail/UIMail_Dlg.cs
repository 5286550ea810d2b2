/*
 * Drives a tabbed mailbox panel with one tab per mail type, kept in parallel arrays indexed by the
 * eMailType value: toggle, label, list root, grid, scrollbar, badge, row data and delete notice.
 * BindControls wires controls and events and then runs Init. Show calls Open, which resets every
 * grid and selects the Gift tab; selecting a tab asks the mail manager for that type's list.
 * Update, run every frame by the owning form, polls the manager's UpdateMailState: it refills the
 * active grid once the state reads FinishUpdate, or gives up after a wait while it stays
 * RequestUpdate. Hide plays the panel and NPC exit, and the move-hide callback finishes with
 * Close.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using foundation;

public class UIMail_Dlg : CMovePanel
{
	// BindControl
	private UIToggle [] _toggleMail = new UIToggle[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	/// <summary>
	/// Like every per-type array here, this has one slot for each eMailType value from 0 up to
	/// Gift_Normal; values above Gift_Normal have no slot.
	/// </summary>
	private UILabel [] _lbMail = new UILabel[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	
	private Transform [] _trMailList = new Transform[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	private Transform _trMessageButton;
	
	private ScrollGrid.CustomGrid [] _gridMail = new ScrollGrid.CustomGrid[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	
	private UIButton _buttonAllGiftGet;
	private UIButton _buttonMailSend;
	private UIButton _buttonDeleteAll;
	private UIButton _btnBackArea;
	private UIAnchor _anchorCenter;
	private Transform _trNPC;
	private UITexture _textureNPC;
	private UITexture _textureNPC_down;
	
	private Transform [] _trNewMailNotify = new Transform[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	
	UIScrollBar[] _scrollbarItemList = new UIScrollBar[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	
	private UILabel _labelCount;
	private GameObject	_objListItem;
	
	private bool _isShow = false;
	private bool _GridReposition = false;
	
	// 메일 리스트(리스트 종류별로)
	private Teldetec.COMMON.eMailType _MailType = Teldetec.COMMON.eMailType.eCount;
	/// <summary>
	/// Row data behind each grid. SetMail only fills a tab whose list is empty, so a non-empty list
	/// means the tab is already filled.
	/// </summary>
	private List<object>[] _listMails = new List<object>[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	public enum eNPCPos
	{
		eNPCPosShow,
		eNPCPosHide,
	}
	/// <summary>
	/// NPC positions indexed by eNPCPos: shown at x 48 and hidden to the left at x -420, both at y
	/// -63.
	/// </summary>
	private Vector3 [] _vecPosNPC = new Vector3[2] { new Vector3(48,-63,0), new Vector3(-420,-63,0) };
	/// <summary>
	/// Set in BindControls. List roots of unselected tabs are parked at this x, and the selected
	/// one goes back to the Gift list's laid-out x.
	/// </summary>
	private float _fHidePosition;
	private float _fShowPosition;
	
	/// <summary>
	/// Capacity read from the constant table, used only as the denominator of the count label.
	/// </summary>
	private int _iMaxMailList;
	
	// 메시지 타입에 맞게    메시지 삭제 팝업에 말을 넣어줌.
	private string[] _arDeleteMessage = new string[(int)Teldetec.COMMON.eMailType.Gift_Normal + 1];
	public bool IsClose{
		get{
			return m_bClose;
		}
	}

	/// <summary>
	/// Set by _click_Close and cleared by Open, so the close sequence runs at most once per
	/// opening.
	/// </summary>
	bool m_bClose = false;
	public void BindControls(UIForm form)
	{
		// 패널
		form.BindControl<Transform>(ref _trMovePanel, "Lobby_Community_Mail");
		form.BindControl<UIButton>(_trMovePanel, ref _btnBackArea, "Sprite_BG");
		form.BindControl<UIAnchor>(_trMovePanel, ref _anchorCenter, "Anchor_Right");
		form.BindControl<UILabel>(_trMovePanel, ref _labelCount, "Label_MailNum");
		
		// MMS
		int nMailType = 0;
		// Tab indices 0 to 4 are written as literals here, while BindEvents and the rest of the
		// class index by eMailType members. The literals must therefore match Message, Gift_Gift,
		// Gift_Point, Gift_RandomBox and Gift_Normal in that order.
		form.BindControl<UIToggle>(_trMovePanel, ref _toggleMail[nMailType], "Btn_Mail");
		if(_toggleMail[nMailType] != null){
			// Each tab's badge and label are looked up under its own toggle, so the shared child
			// name Sprite_Notice01 resolves separately per tab.
			form.BindControl<Transform>(_toggleMail[nMailType].transform, ref _trNewMailNotify[nMailType], "Sprite_Notice01");
			form.BindControl<UILabel>(_toggleMail[nMailType].transform, ref _lbMail[nMailType], "Label_Btn_Mail");
		}
		
		form.BindControl<Transform>(_trMovePanel, ref _trMailList[nMailType], "List_Mail");
		if(_trMailList[nMailType] != null){
			form.BindControl<ScrollGrid.CustomGrid>(_trMailList[nMailType], ref _gridMail[nMailType], "Grid_Mail");
			form.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarItemList[nMailType], "Scroll Bar_MailList");
		}
		////////////////////////////////////////////////////////////////////
		
		// 선물
		nMailType = 1;
		form.BindControl<UIToggle>(_trMovePanel, ref _toggleMail[nMailType], "Btn_Gift");
		if(_toggleMail[nMailType] != null){
			form.BindControl<Transform>(_toggleMail[nMailType].transform, ref _trNewMailNotify[nMailType], "Sprite_Notice01");
			form.BindControl<UILabel>(_toggleMail[nMailType].transform, ref _lbMail[nMailType], "Label_Btn_Gift");
		}
		
		form.BindControl<Transform>(_trMovePanel, ref _trMailList[nMailType], "List_Gift");
		if(_trMailList[nMailType] != null){
			form.BindControl<ScrollGrid.CustomGrid>(_trMailList[nMailType], ref _gridMail[nMailType], "Grid_Gift");
			form.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarItemList[nMailType], "Scroll Bar_GiftList");
		}
		/////////////////////////////////////////////////////////////////////

		// 포인트
		nMailType = 2;
		form.BindControl<UIToggle>(_trMovePanel, ref _toggleMail[nMailType], "Btn_Point");
		if(_toggleMail[nMailType] != null){
			form.BindControl<Transform>(_toggleMail[nMailType].transform, ref _trNewMailNotify[nMailType], "Sprite_Notice01");
			form.BindControl<UILabel>(_toggleMail[nMailType].transform, ref _lbMail[nMailType], "Label_Btn_Point");
		}
		
		form.BindControl<Transform>(_trMovePanel, ref _trMailList[nMailType], "List_Point");
		if(_trMailList[nMailType] != null){
			form.BindControl<ScrollGrid.CustomGrid>(_trMailList[nMailType], ref _gridMail[nMailType], "Grid_Point");
			form.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarItemList[nMailType], "Scroll Bar_Point");
		}
		/////////////////////////////////////////////////////////////////////

		// 상자
		nMailType = 3;
		form.BindControl<UIToggle>(_trMovePanel, ref _toggleMail[nMailType], "Btn_Box");
		if(_toggleMail[nMailType] != null){
			form.BindControl<Transform>(_toggleMail[nMailType].transform, ref _trNewMailNotify[nMailType], "Sprite_Notice01");
			form.BindControl<UILabel>(_toggleMail[nMailType].transform, ref _lbMail[nMailType], "Label_Btn_Box");
		}
		
		form.BindControl<Transform>(_trMovePanel, ref _trMailList[nMailType], "List_Box");
		if(_trMailList[nMailType] != null){
			form.BindControl<ScrollGrid.CustomGrid>(_trMailList[nMailType], ref _gridMail[nMailType], "Grid_Box");
			form.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarItemList[nMailType], "Scroll Bar_Box");
		}
		/////////////////////////////////////////////////////////////////////

		// 기타
		nMailType = 4;
		form.BindControl<UIToggle>(_trMovePanel, ref _toggleMail[nMailType], "Btn_General");
		if(_toggleMail[nMailType] != null){
			form.BindControl<Transform>(_toggleMail[nMailType].transform, ref _trNewMailNotify[nMailType], "Sprite_Notice01");
			form.BindControl<UILabel>(_toggleMail[nMailType].transform, ref _lbMail[nMailType], "Label_Btn_General");
		}
		
		form.BindControl<Transform>(_trMovePanel, ref _trMailList[nMailType], "List_General");
		if(_trMailList[nMailType] != null){
			form.BindControl<ScrollGrid.CustomGrid>(_trMailList[nMailType], ref _gridMail[nMailType], "Grid_General");
			form.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarItemList[nMailType], "Scroll Bar_General");
		}
		/////////////////////////////////////////////////////////////////////

		// 공통 버튼
		form.BindControl<UIButton>(_trMovePanel, ref _buttonAllGiftGet, "Btn_GiftAllGet");
		
		form.BindControl<Transform>(_trMovePanel, ref _trMessageButton, "Btn_Message");
		if(_trMessageButton != null){
			form.BindControl<UIButton>(_trMessageButton, ref _buttonMailSend, "Btn_WriteMMS");
			form.BindControl<UIButton>(_trMessageButton, ref _buttonDeleteAll, "Btn_DeleteAll");
		}
		
		
		form.BindControl<Transform>(_trMovePanel, ref _trNPC, "NPC");
		form.BindControl<UITexture>(_trNPC, ref _textureNPC, "Texture_NPC");
		form.BindControl<UITexture>(_trNPC, ref _textureNPC_down, "Texture_NPC_Down");
		
		// Both x positions come from the Gift list at index 1. If that list is missing, both keep
		// their default of 0.
		if(_trMailList[1] != null) {
			_fShowPosition = _trMailList[1].localPosition.x;
			_fHidePosition = 5000;
		}
	
		// BindEvents ends by calling Init, so binding alone leaves the dialog ready for Show.
		BindEvents(form);
	}

	// 필요한 이벤트 처리기 연결
	public void BindEvents(UIForm form)
	{
		form.BindEvent(_toggleMail[(int)Teldetec.COMMON.eMailType.Message], new EventDelegate.Callback(_onToggle_Message));
		form.BindEvent(_toggleMail[(int)Teldetec.COMMON.eMailType.Gift_Gift], new EventDelegate.Callback(_onToggle_Gift));
		form.BindEvent(_toggleMail[(int)Teldetec.COMMON.eMailType.Gift_Point], new EventDelegate.Callback(_onToggle_Point));
		form.BindEvent(_toggleMail[(int)Teldetec.COMMON.eMailType.Gift_RandomBox], new EventDelegate.Callback(_onToggle_RandomBox));
		form.BindEvent(_toggleMail[(int)Teldetec.COMMON.eMailType.Gift_Normal], new EventDelegate.Callback(_onToggle_Normal));
		
		form.BindEvent(_btnBackArea, new EventDelegate.Callback(_click_Close));
		form.BindEvent(_buttonAllGiftGet, new EventDelegate.Callback(_click_GetGiftAll));
		form.BindEvent(_buttonMailSend, new EventDelegate.Callback(_click_SendMail));
		form.BindEvent(_buttonDeleteAll, new EventDelegate.Callback(_click_DeleteAll));
		
		// 초기 설정
		Init();	
	}
	
	public void Init()
	{
		// Every tab gets a fresh empty row list, which is what lets SetMail fill it on first use.
		for(int ii=0; ii<(int)Teldetec.COMMON.eMailType.Gift_Normal + 1; ii++){
			_listMails[ii] = new List<object>();
		}
		
		// 메일 최대 크기
		_iMaxMailList = (int)foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.MAIL_KEEP_COUNT);
		
		// NPC 이미지 셋팅
		string strFile = string.Format("bundle/ui_image/portrait/npc_mail{0}.assetbundle", TsPlatform.GetPlatformPostfix());
		// The NPC portrait and its lower part load from platform-specific asset bundle paths. A
		// texture that fails to load leaves the widget's current texture in place.
		Texture2D mainTex = MelreLix.ScreenUtility.GetTextureAtFile(strFile, _textureNPC, null);
		if(mainTex != null)
			_textureNPC.mainTexture = mainTex;
		
		strFile = string.Format("bundle/ui_image/portrait/npc_mail_under{0}.assetbundle", TsPlatform.GetPlatformPostfix());
		mainTex = MelreLix.ScreenUtility.GetTextureAtFile(strFile, _textureNPC_down, null);
		if(mainTex != null)
			_textureNPC_down.mainTexture = mainTex;
		
	
		
		// Prefab used for every grid row, passed to each grid's Init in SetMail.
		_objListItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/MailListItem") as GameObject;
		
		// 초기 위치 지정
		_vBasePos = _trMovePanel.localPosition;
		// CMovePanel gets a base position 650.63 units below the laid-out panel and the laid-out
		// position as target, with ease-out on show and ease-in on hide.
		_vBasePos.y = _vBasePos.y - 650.63f;
			
		_vTargerPos = _trMovePanel.localPosition;
		
		SetShowHideMethod(UITweener.Method.EaseOut, UITweener.Method.EaseIn);
		
		// 메일 타입에 맞는 삭제 팝업 텍스트
		_arDeleteMessage[(int)Teldetec.COMMON.eMailType.Message] = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("198");
		// All four gift tabs share one notice text and only Message has its own. RemoveMail and
		// RemoveMail_All only ever show the Message one.
		_arDeleteMessage[(int)Teldetec.COMMON.eMailType.Gift_Gift] = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("204");
		_arDeleteMessage[(int)Teldetec.COMMON.eMailType.Gift_Point] = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("204");
		_arDeleteMessage[(int)Teldetec.COMMON.eMailType.Gift_RandomBox] = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("204");
		_arDeleteMessage[(int)Teldetec.COMMON.eMailType.Gift_Normal] = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("204");
	}
	
	private void _NPCTalk(bool bShow)
	{
		
		if(bShow){
			foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.MAILBOX, Define.NPC_Building_Action.GREETING);
		}else{
			foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.MAILBOX, Define.NPC_Building_Action.BYE);
		}	
	}
	// NPC 보이기
	private void _setShowNPC(bool bShow)
	{
		// The TweenPosition is reused or added on demand. onFinished is cleared before the
		// callback is added, so repeated calls do not stack callbacks.
		TweenPosition PopTween = _trNPC.GetComponent<TweenPosition>();
		if(PopTween == null)
			PopTween = _trNPC.gameObject.AddComponent<TweenPosition>();
		
		if(PopTween != null)
		{
			// The tween starts from the NPC's current x with y forced to -63 and runs for 0.5
			// seconds. For example, entering from the hidden spot it slides from x -420 to x 48.
			Vector3 vecTemp = _trNPC.localPosition;
			vecTemp.y = -63;
			PopTween.from = vecTemp;
			
			if(bShow) 
				PopTween.to = _vecPosNPC[(int)eNPCPos.eNPCPosShow];
			else 
				PopTween.to = _vecPosNPC[(int)eNPCPos.eNPCPosHide];
			
			PopTween.duration = 0.5f;
			PopTween.ResetToBeginning();
			PopTween.PlayForward();
			
			PopTween.onFinished.Clear();
			PopTween.onFinished.Add(new EventDelegate(new EventDelegate.Callback(_finishNPCMove)));
		}
	}
	
	private void _stopShowNPC()
	{
		TweenPosition PopTween = _trNPC.GetComponent<TweenPosition>();
		if(PopTween == null)
			PopTween = _trNPC.gameObject.AddComponent<TweenPosition>();
		
		// Only disables the tween, leaving the NPC wherever it stopped.
		PopTween.enabled = false;
	}
	
	private void _finishNPCMove()
	{
	}
	
	protected override void _Callback_MoveShow()
	{
		base._Callback_MoveShow();
	}
	
	/// <summary>
	/// Runs after the hide movement ends. It puts the Gift list back in view for the next opening
	/// and then closes the form through Close.
	/// </summary>
	protected override void _Callback_MoveHide()
	{
		base._Callback_MoveHide();
		
		_SetActiveList(Teldetec.COMMON.eMailType.Gift_Gift);
		Close();
	}

	public override void Hide()
	{
		// _isShow guards both directions, so a repeated Hide or Show does nothing until the other
		// one has run.
		if(_isShow == false)
			return;
		
		_isShow = false;
		
		base.Hide();
		
		_setShowNPC(false);
		_NPCTalk(false);
		
		// Undoes Open. Hero info on the lobby is shown again, and the achievement form returns
		// unless the battle scenario selection is open and active.
		UILobbyMain lobby = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		lobby.ShowHeroInfo(true);
		
		
		UIBattleScenarioSelect BattleScenarioSelect = UIFormManager.Instance.FindUIForm<UIBattleScenarioSelect>("Battle_Scenario_Select");
		if( BattleScenarioSelect == null || !BattleScenarioSelect.gameObject.activeInHierarchy)
			UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
	}

	public override void Show()
	{
		if(_isShow)
			return;
		
		// Open runs before base.Show, so grids, badges and the selected tab are reset before the
		// panel starts moving in.
		_isShow = true;
		
		// 보이기 전에 담겨있는 정보 리셋
		Open();
		
		base.Show();

		UIBattleScenarioSelect BattleScenarioSelect = UIFormManager.Instance.FindUIForm<UIBattleScenarioSelect>("Battle_Scenario_Select");
		if( BattleScenarioSelect == null || !BattleScenarioSelect.gameObject.activeInHierarchy)
			UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
	}
	
	// 오픈
	public void Open()
	{
		// 새 메시지 표시
		for(int ii=0; ii<(int)Teldetec.COMMON.eMailType.Gift_Normal + 1; ii++){
			// Badges for every tab are refreshed from the manager's flags.
			_SetNewNotify((Teldetec.COMMON.eMailType)ii);
		}
		
		// 메일 리스트 초기화
		for(int ii=0; ii<(int)Teldetec.COMMON.eMailType.Gift_Normal + 1; ii++){
			// Rows from the last opening are removed from every grid and every row list is
			// emptied, so each tab refills from the manager when it is selected.
			_gridMail[ii].RemoveRange(0, _listMails[ii].Count);
			_listMails[ii].Clear();
		}
		
		// _MailType starts as eCount, so the first opening takes the else branch. If Gift is
		// already the recorded tab, its handler is called directly to request its list again.
		// Otherwise Gift becomes the recorded tab and only its toggle is switched on, which leaves
		// the tab setup to the handler bound to that toggle.
		if(_MailType == Teldetec.COMMON.eMailType.Gift_Gift){	// 처음 기본 토글
			_onToggle_Gift();
		}else{
			_MailType = Teldetec.COMMON.eMailType.Gift_Gift;
			_toggleMail[(int)_MailType].value = true;
		}
		
		


		// 스타지 설정 (로비를 일부 가려야 하기 때문)
		User.Instance.ContentsType = Define.eContentsType.Mail;
		// Marks the user as inside the mail building so the lobby is partly covered; Close resets
		// both values.
		User.Instance.IsEnterBuilding = true;
		
		// NPC 정보 셋팅
		_trNPC.localPosition = _vecPosNPC[(int)eNPCPos.eNPCPosHide];
		// The NPC was just snapped to the hidden spot, so it slides in from there.
		_setShowNPC(true);
		_NPCTalk(true);
		
		User.Instance.MailManager.UpdateNewMailCheckTime();
		
		// 로비 정보 숨기기
		UILobbyMain lobby = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		lobby.ShowHeroInfo(false);
		
		m_bClose = false;
	}
	
	public override void Close()
	{
		// Close can run from _Callback_MoveHide, so it clears _isShow itself. It ends by closing
		// the owning UIMail form.
		_isShow = false;
		
		// 스타지 설정 (로비를 일부 가려야 하기 때문)
		User.Instance.ContentsType = Define.eContentsType.None;
		User.Instance.IsEnterBuilding = false;

		User.Instance.ShowQuestComplete();
		
		UIFormManager.Instance.CloseUIForm<UIMail>("Lobby_Community_Mail");
	}
	
	// 업데이트
	public void Update()
	{
		// 일괄 메일 수령
		if(User.Instance.MailManager.IsTakeGiftAll){
			User.Instance.MailManager.UpdateTakeGiftAll();
		}
		
		// Recentering waits until the Update after rows change. It then scrolls the active tab's
		// grid to its first row once.
		if(_GridReposition){
			_gridMail[(int)_MailType].CenterOnTarget(0, true);
			_GridReposition = false;
		}

		// 업데이트 상태가 none이면 리턴
		if(User.Instance.MailManager.UpdateMailState == CMailManager.eUpdateMailState.None)
			return;

		// 업데이트가 다 됐음.
		if(User.Instance.MailManager.UpdateMailState == CMailManager.eUpdateMailState.FinishUpdate){
			// The active tab is refilled through SetMail and the state goes back to None, so each
			// completed request causes only one refill.
			SetMail(_MailType);		
			User.Instance.MailManager.UpdateMailState = CMailManager.eUpdateMailState.None;
		}else if(User.Instance.MailManager.UpdateMailState == CMailManager.eUpdateMailState.RequestUpdate){
			// 요청을 보내고 응답을 받지 못한 상태라면 
			// 대기시간이 지난 뒤 업데이트 요청을 초기화한다.
			long remainTime = _timeUpdateList+100000000;
			// The limit is 100000000 added to the tick value stored by _RequestMailInfo. Once the
			// current corrected tick reaches it, an error is logged, the manager's request state
			// for this tab is reset and a notice is shown.
			if(remainTime <= Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks()){
					UnityEngine.Debug.LogError("업데이트 대기 취소.");
				User.Instance.MailManager.InitRequestListUpdate(_MailType);
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<global::TableText>.Instance.GetTextByNotify("63"), 2.5f, 0);
			}	
		}
	}
	
	// mailtype에 메일 셋팅(토글 (타입)부분쪽이 다 불림.
	public void SetMail(Teldetec.COMMON.eMailType mailtype)
	{
		// 처음에 메일 데이터를 셋팅 한다. 두번 들어오면 리턴
		if(_listMails[(int)mailtype].Count == 0){
			
			// 메일 타입의 메일 리스트를 가져 온다.
			List<Teldetec.COMMON.clMailInfo> mailinfo = User.Instance.MailManager.GetMailInfo(mailtype);
			// A tab is only filled when its row list is empty; otherwise only the count label
			// below is updated. A null list from the manager returns before the label is touched.
			if(mailinfo == null)	return;
			
			List<object> mails = new List<object>();
			for(int ii=0; ii<mailinfo.Count; ii++){
				// Null entries and mails with MailID 0 are skipped and never become rows.
				if(mailinfo[ii] == null)	continue;
				if(mailinfo[ii].BaseData.MailID == 0)	continue;
				
				UIMailListItem.MailListItem_Info mail = new UIMailListItem.MailListItem_Info();
				
				mail.MailInfo = mailinfo[ii];
				
				// Message rows request a read when acted on; rows of every other type request the
				// gift.
				if(mailtype == Teldetec.COMMON.eMailType.Message){
					mail.DelegateAction = new UIMailListItem.DelgateMailAction(_onTakeMMS);
				}else{			
					mail.DelegateAction = new UIMailListItem.DelgateMailAction(_onTakeGift);
				}
					
				mails.Add(mail);
			}
		
			// 걍 첨에만 초기화 해라.
			if(_gridMail[(int)mailtype].Initialize == false)
				_gridMail[(int)mailtype].Init(_listMails[(int)mailtype], _objListItem);
			
			// 새로운 항목을 추가 해준다			
			_gridMail[(int)mailtype].InsertRange(0, mails);
			
			// 메일 리스트 비어있지 않으면 중간으로 가라.
			_GridReposition = true;
		}
		
		// After a fill, the grid has been initialised once with this tab's row list and the shared
		// prefab, and new rows sit at index 0 ahead of existing ones. The label is set for the tab
		// passed in, whether or not it is on screen.
		_SetMailCount(mailtype);
	}
	
	public void RemoveMail(Teldetec.COMMON.eMailType mailtype, long mailid, bool result = true)
	{
		// 리스트 얻고
		List<object> mails = _gridMail[(int)mailtype]._dataManager._TotalDataList;
		if(mails == null)	return;
		int getindex = 0;
		
		// 메일 이름갖고 삭제
		for(int ii=0; ii<mails.Count; ii++){
			// getindex names the row to remove. The first row whose MailID equals mailid is
			// removed and the scan stops; rows with MailID 0 met on the way are removed too.
			object runobject = mails[ii];
			UIMailListItem.MailListItem_Info mail = (UIMailListItem.MailListItem_Info)runobject;
			if(mail.MailInfo.BaseData.MailID == mailid){
				UnityEngine.Debug.LogError("RemoveMail ["+mailtype.ToString()+"] - ["+mailid+"] : ListIndex "+getindex);
				_gridMail[(int)mailtype].RemoveRange(getindex, 1);
				break;
			}else if(mail.MailInfo.BaseData.MailID == 0){
				_gridMail[(int)mailtype].RemoveRange(getindex, 1);
			}
			getindex = getindex + 1;
		}
		
		// 팝업 띄우기(메일 타입에 따라서)
		if(result == true)
		if(mailtype == Teldetec.COMMON.eMailType.Message)
			UIFormManager.Instance.OpenNotify(_arDeleteMessage[(int)mailtype], 2.5f, 0);
		
		// A notice appears only when result is true and the type is Message. The count label is
		// refreshed either way.
		_SetMailCount(mailtype);
	}
	
	/// <summary>
	/// Only the Message type shows a notice after its rows are cleared.
	/// </summary>
	public void RemoveMail_All(Teldetec.COMMON.eMailType mailtype)
	{
		_gridMail[(int)mailtype].RemoveRange(0, _listMails[(int)_MailType].Count);
		
		// 팝업 띄우기(메일 타입에 따라서)
		if(mailtype == Teldetec.COMMON.eMailType.Message)
			UIFormManager.Instance.OpenNotify(_arDeleteMessage[(int)mailtype], 2.5f, 0);
		
		_SetMailCount(mailtype);
	}
	
	// mail추가
	public void AddMail(Teldetec.COMMON.eMailType mailtype, long mailid)
	{
		// Looks up one mail by type and ID. If the manager has none, nothing changes, not even the
		// count label.
		Teldetec.COMMON.clMailInfo pMailInfo = User.Instance.MailManager.GetMailInfo(mailtype, mailid);
		if(pMailInfo != null){
			List<object> mails = new List<object>();
			
			UIMailListItem.MailListItem_Info mail = new UIMailListItem.MailListItem_Info();
			mail.MailInfo = pMailInfo;
			
			if(mailtype == Teldetec.COMMON.eMailType.Message){
				mail.DelegateAction = new UIMailListItem.DelgateMailAction(_onTakeMMS);
			}else{			
				mail.DelegateAction = new UIMailListItem.DelgateMailAction(_onTakeGift);
			}
					
			mails.Add(mail);
			
			// As in SetMail, the new row goes to the top and the next Update recenters on it.
			_gridMail[(int)mailtype].InsertRange(0, mails);
			_GridReposition = true;
		}else{
			return;
		}
		
		_SetMailCount(mailtype);
	}
	
	private void _SetNewNotify(Teldetec.COMMON.eMailType type)
	{
		// 새로운 메시지가 있는가?
		if(User.Instance.MailManager.GetNewMailNotify(type) == true){
			// The badge is shown only when the manager flags new mail for that type.
			_trNewMailNotify[(int)type].gameObject.SetActive(true);
		}else{
			_trNewMailNotify[(int)type].gameObject.SetActive(false);
		}
	}
	
	private void _SetMailCount(Teldetec.COMMON.eMailType type)
	{
		// Shows rows held for the type against the capacity. For example, 3 rows with a capacity
		// of 50 reads (3 / 50).
		int iCount = _listMails[(int)type].Count;
		_labelCount.text = MelreLix.StringBuilder.StringFormat("({0} / {1})",iCount, _iMaxMailList);
	}
	
	/// <summary>
	/// Tick at which the last list request was sent; Update compares against it to end the wait.
	/// </summary>
	long _timeUpdateList = 0;
	private void _RequestMailInfo()
	{
		// When the manager reports that no new request is due, the rows are cleared and
		// FinishUpdate is set. The next Update then refills the tab through SetMail without
		// sending a request.
		if(User.Instance.MailManager.CheckUpdateDelay(_MailType) == false){
			_gridMail[(int)_MailType].RemoveRange(0, _listMails[(int)_MailType].Count);
			User.Instance.MailManager.UpdateMailState = CMailManager.eUpdateMailState.FinishUpdate;
			return;
		}
		Debug.Log("_RequestMailInfo");
		// If the request cannot be sent, a notice is shown and both the state and the rows are
		// left unchanged.
		if(User.Instance.MailManager.Request_Mail_GetList(_MailType) == false){
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<global::TableText>.Instance.GetTextByNotify("63"), 2.5f, 0);
			return;
		}
		
		// After a sent request the state is RequestUpdate, the rows are cleared and the send time
		// is recorded. Update then waits for FinishUpdate or the time limit.
		User.Instance.MailManager.UpdateMailState = CMailManager.eUpdateMailState.RequestUpdate;
		_gridMail[(int)_MailType].RemoveRange(0, _listMails[(int)_MailType].Count);
		_timeUpdateList = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
	}
	
	////////////////////////////////////////////
	// 이벤트 처리
		////////////////////////////////////////////
	// 버튼 이벤터 정보
	public void _click_Close()
	{
		// Runs at most once per opening. It restores the previous title, resets the chat UI and
		// starts Hide, the lobby blur reduction and automatic hero equipping.
		if(m_bClose == true)	return;
		m_bClose = true;
		UIFormManager.Instance.MoveBackTitle();
		foundation.NrTSingleton<NrChattingManager>.Instance.InitChattingUI();
		Hide();
		
		UILobby.Instance.StartBlurSizeDown();
		
		User.Instance.StartAutoEquipHero();
	}
	
	private bool _onToggle_Default(Teldetec.COMMON.eMailType mailtype)
	{
		// A toggle that is now off returns false, so only the newly selected tab runs the rest.
		if(!(_toggleMail[(int)mailtype].value)){
			return false;
		}
		// _RequestMailInfo and Update read _MailType, so it is set before the list is requested.
		_MailType = mailtype;
		
		User.Instance.SetToggleLabel(_toggleMail, _lbMail, (int)_MailType);
		
		// 화면에 표시할 메일 리스트 사용
		_SetActiveList(_MailType);
					
		_RequestMailInfo();
		
		_GridReposition = true;
		
		// 선택 하면 새로운 메시지 지우기
		User.Instance.MailManager.SetNewMailNotify(_MailType, false);
		// Selecting a tab clears its new-mail flag in the manager first, so this hides its badge.
		_SetNewNotify(_MailType);
		
		return true;
	}
	
	/// <summary>
	/// Message shows the write and delete-all buttons and hides take-all. The Gift, Point and
	/// Normal tabs show take-all, and RandomBox shows neither.
	/// </summary>
	private void _onToggle_Message()
	{
		if(_onToggle_Default(Teldetec.COMMON.eMailType.Message) == true){
			if(_buttonAllGiftGet != null)
				_buttonAllGiftGet.gameObject.SetActive(false);
			if(_trMessageButton != null)
				_trMessageButton.gameObject.SetActive(true);
		}
	}
	
	private void _onToggle_Gift()
	{
		if(_onToggle_Default(Teldetec.COMMON.eMailType.Gift_Gift) == true){
			if(_buttonAllGiftGet != null)
				_buttonAllGiftGet.gameObject.SetActive(true);
			if(_trMessageButton != null)
				_trMessageButton.gameObject.SetActive(false);
		}
	}
	
	private void _onToggle_Point()
	{
		if(_onToggle_Default(Teldetec.COMMON.eMailType.Gift_Point) == true){
			if(_buttonAllGiftGet != null)
				_buttonAllGiftGet.gameObject.SetActive(true);
			if(_trMessageButton != null)
				_trMessageButton.gameObject.SetActive(false);
		}
	}
	
	private void _onToggle_RandomBox()
	{
		if(_onToggle_Default(Teldetec.COMMON.eMailType.Gift_RandomBox) == true){
			if(_buttonAllGiftGet != null)
				_buttonAllGiftGet.gameObject.SetActive(false);
			if(_trMessageButton != null)
				_trMessageButton.gameObject.SetActive(false);
		}
	}
	
	private void _onToggle_Normal()
	{
		if(_onToggle_Default(Teldetec.COMMON.eMailType.Gift_Normal) == true){
			if(_buttonAllGiftGet != null)
				_buttonAllGiftGet.gameObject.SetActive(true);
			if(_trMessageButton != null)
				_trMessageButton.gameObject.SetActive(false);
		}
	}
	
	private void _SetActiveList(Teldetec.COMMON.eMailType eMailType)
	{
		// Lists are not deactivated when hidden, only moved sideways. The chosen tab is placed at
		// _fShowPosition and activated, and every other tab is moved to _fHidePosition.
		Vector3 temp = Vector3.zero;
		for(int i=0; i<_trMailList.Length; i++)
		{
			if(_trMailList[i] == null)	continue;
			
			temp = _trMailList[i].localPosition;
			if(i == (int)eMailType){
				temp.x = _fShowPosition;
				_trMailList[i].gameObject.SetActive(true);
			}
			else{
				temp.x = _fHidePosition;
			}
			_trMailList[i].localPosition = temp;
		}
	}
	
	private void _onTakeMMS(Teldetec.COMMON.clMailInfo mailinfo)
	{
		// 서버로 메일 읽기 요청을 보낸다.
		if(User.Instance.MailManager.Request_MailRead(mailinfo) == false){
			// A read request that cannot be sent only shows a notice.
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<global::TableText>.Instance.GetTextByNotify("63"), 2.5f, 0);
		}
	}
	
	private void _onTakeGift(Teldetec.COMMON.clMailInfo mailinfo)
	{
		User.Instance.MailManager.Request_TakeGift(mailinfo, false);
	}
	
	private void _click_SendMail()
	{
		// 메일 보내기 모드로 팝업 열어준다.
		UIMailInfo UIMailInfo = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
		// The mail info form is put into WriteMail mode with no mail before it is opened.
		if(UIMailInfo != null){
			UIMailInfo.SetMailInfo(Teldetec.COMMON.eMailInfoType.WriteMail, null);

			UIFormManager.Instance.OpenUIForm<global::UIMailInfo>("Lobby_Community_MailInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
	}
	
	///////////////////////////////////
	// Common Function
	///////////////////////////////////
	// 모두 수령
	private void _click_GetGiftAll()
	{
		// Take-all is ignored while the active tab has no rows.
		if(_listMails[(int)_MailType].Count == 0)	return;
			
		User.Instance.MailManager.Request_TakeGiftAll(_MailType);
	}
	

	// 메일 모두 삭제
	private void _click_DeleteAll()
	{
		// Delete-all always targets the Message tab, the only tab where its button is shown. An
		// empty Message list only shows a notice.
		if(_listMails[(int)Teldetec.COMMON.eMailType.Message].Count == 0){
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<global::TableText>.Instance.GetTextByNotify("263"), 2.5f, 0);
			return;
		}
		
		User.Instance.MailManager.Request_MailDeleteAll(Teldetec.COMMON.eMailType.Message);
	}
}
