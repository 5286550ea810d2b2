/*
 * Runs an expedition screen: it builds a sorted list of expedition quests from the user's
 * expedition data, shows the selected quest's story, time, rewards and five hero slots, and offers
 * a start, complete or instant-complete button that sends a game packet. Selecting a quest in
 * _onClickExpeditionQuest fills the right panel in a fixed order: rewards, heroes (which sum the
 * success probability), list highlight, then buttons, because _SetButton reads that probability.
 * While the selected quest is the running one, UpdateForm counts down its remaining time each
 * second and rebuilds the list once it reaches zero. PlayEvent_Start, PlayEvent_End and
 * FinishEvent play the quest's start and end events and show the completion popup with cached
 * rewards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using static MelreLix.TimesUtility;
using Core.Memory;
using foundation;
using InHouse.Framework;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIExpedition_Info : UIForm
{
	// GlobalPanel
	private ScrollGrid.CustomGrid m_grExpeditionList;
	GameObject m_objExpeditionItem;

	// UI - Right
	private UILabel m_lbExpeditionTitle;
	private UILabel m_lbExpeditionStory;
	private UILabel m_lbExpeditionRewardGold;
	private UILabel m_lbExpeditionTime;

	private UILabel m_lbGetItemProbabillity;
	private UIGrid m_grTeamList;

	private Transform m_tfExpeditionTime;
	private UILabel m_lbExpeditionWaitInfo;
	private UILabel m_lbExpeditionWaitTime;

	private UIButton m_btnStart;
	private UIButton m_btnFinish;
	private UIButton m_btnImmFinish;
	private UIButton _btnHelpInfo;

	List<object> m_listExpeditionInfo = new List<object>();

	bool _SkipEvent = false;

	/// <summary>
	/// Two reward slots and five hero slots; every loop over these arrays uses the same fixed
	/// counts 2 and 5.
	/// </summary>
	clUIExpeditionRewardItemInfo[] m_RewardItemInfo = new clUIExpeditionRewardItemInfo[2];
	clUIExpeditionHeroInfo[] m_ExpeditionHeroInfo = new clUIExpeditionHeroInfo[5];

	/// <summary>
	/// The selected quest, one instance reused for the form's lifetime; it is overwritten through
	/// Set and reinitialised with OnAcquire when the form opens.
	/// </summary>
	EXPEDITION_DATA m_SelectExpeditionData = new EXPEDITION_DATA();

	cl_ITEM_DATA _Reward_ItemData_Default;
	/// <summary>
	/// Pooled reward holders filled by _SetExpeditionReward so FinishEvent can still show the
	/// rewards after the end event has finished playing.
	/// </summary>
	cl_ITEM_DATA[] _Reward_ItemData_Reward = new cl_ITEM_DATA[2];
	
	// - 남은 탐색 시간 체크용
	CDelayTime		cUpdateProcessTimeCheck		= new CDelayTime();
	/// <summary>
	/// Sum of the five hero slots' probabilities from _SetHeroInfo; a value of zero or less blocks
	/// sending in both _SetButton and BtnClick_Start.
	/// </summary>
	long		m_i64Probabillity;
	#region UIBase override
	public override void BindUIControls()
	{
		BindControl(ref m_grExpeditionList, "Grid_List_All");

		BindControl(ref m_lbExpeditionTitle, "Label_Quest_Name");
		BindControl(ref m_lbExpeditionStory, "Label_Story");
		BindControl(ref m_lbExpeditionRewardGold, "Label_DefaultReward");
		BindControl(ref m_lbExpeditionTime, "Label_Time");
		BindControl(ref m_lbGetItemProbabillity, "Label_Percent");

		// Slot index i picks the scene object named "InventoryItem_Slot_{i}", so slots 0 and 1
		// must exist in the prefab.
		for(int i = 0; i < 2; i ++)
		{
			m_RewardItemInfo[i] = new clUIExpeditionRewardItemInfo();
			m_RewardItemInfo[i].BindUIControls(this, i);
		}

		BindControl(ref m_grTeamList, "TeamList");
		// Each hero slot instantiates its own card prefab under TeamList, so this loop runs only
		// once per bind.
		for(int i = 0; i < 5; i ++)
		{
			m_ExpeditionHeroInfo[i] = new clUIExpeditionHeroInfo();
			m_ExpeditionHeroInfo[i].Init(m_grTeamList.gameObject);
		}

		BindControl(ref m_tfExpeditionTime, "Time_limit_Slot");
		BindControl(ref m_lbExpeditionWaitInfo, "Label_Info");
		BindControl(ref m_lbExpeditionWaitTime, "Label_Time2");

		BindControl(ref m_btnStart, "Btn_StartExpedition");
		BindControl(ref m_btnFinish, "Btn_Return");
		BindControl(ref m_btnImmFinish, "Btn_Commit");

		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btnStart, BtnClick_Start);
		BindEvent(m_btnFinish, BtnClick_Finish);
		BindEvent(m_btnImmFinish, BtnClick_ImmFinish);

		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
	}
	
	public override void Init()
	{
		base.Init();

		// Loaded once here and handed to the list grid as the template for every quest row.
		m_objExpeditionItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Expedition_Quest") as GameObject;

		_Reward_ItemData_Default = ObjectPools.Acquire<cl_ITEM_DATA>();
		for(int i = 0; i < 2; i ++)
		{
			_Reward_ItemData_Reward[i] = ObjectPools.Acquire<cl_ITEM_DATA>();
		}
	}
	#endregion UIBase override

	#region UIForm override
	public override void Open()
	{
		base.Open();
		if(UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("871"),
				 new UIPanelTitle.ClickDelegateBack(_onClose),  
				 this.gameObject.name, 
				 string.Empty, 
				 UIPanelTitle.eNotifyTransformePosition.eLeft);
		}
		// Reinitialising the selection first makes _SetExpeditionQuestList fall back to the first
		// sorted quest rather than a stale one.
		m_SelectExpeditionData.OnAcquire();
		_SetExpeditionQuestList();

		UILobbyUserInfo userInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if(userInfo != null)
		{
			userInfo.SetActionPower(eACTIONPOWER_TYPE.ACTIONPOWER_TYPE_ALL, false);
			userInfo.SetActionIcon(eACTIONPOWER_TYPE.ACTIONPOWER_TYPE_ALL);
		}

		UILobbyContent_Achievement lobbyContent = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(lobbyContent != null)
		{
			lobbyContent.SetLeftMenu(false);
		}
	}

	public override void Close()
	{
		base.Close();

		// Restores the panels that Open and the lobby had dimmed or hidden while this form was
		// shown.
		UILobbyContent_Achievement lobbyContent = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(lobbyContent != null)
		{
			lobbyContent.SetLeftMenu(true);
		}

		UILobbyChallenge lobbyChallenge =  UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if(lobbyChallenge != null && lobbyChallenge.Visible == true)
		{
			lobbyChallenge.SetNonClickCollider(false);
			lobbyChallenge.UpdateNotifyAlarm();
		}
	}

	public override void CallbackClose()
	{
		_onClose();
	}

	public override void UpdateForm()
	{
		_UpdateExpeditionWaitTime();
	}

	void _onClose()
	{
		// The title bar is moved back before Close so the title and form stay in step when closing
		// from either the title's back button or CallbackClose.
		UIFormManager.Instance.MoveBackTitle();
 
		this.Close();	
		
		// 튜토리얼 중이었다면 완료 팝업창을 바로 띄워줘야함
		if(StageSystem.GetCurrentStageID() == 8 || User.Instance.EnterLobbyState == Define.eBuildingType.QUEST)
		{
			// Also reached when the lobby was entered through the quest building, not only for
			// that stage.
			User.Instance.ShowQuestComplete();
		}
	}
	#endregion UIForm override

	void BtnClick_Start()
	{
		AbuseManager.Instance.SearchAbuse();
		// 출력 확률이 0이면 원정을 보낼며 없도록
		if(m_i64Probabillity <= 0)
		{
			return;
		}
		// The button is disabled right away so a second tap cannot send a duplicate start request
		// while the reply is pending.
		m_btnStart.enabled = false;

		PROTOCOL.GAME.GS_EXPEDITION_START_REQ sendObj = ObjectPools.Acquire<PROTOCOL.GAME.GS_EXPEDITION_START_REQ>();
		sendObj.i16ExpeditionIndex = m_SelectExpeditionData.i16ExpditionIndex;
		for(int i = 0; i < 5; i ++)
		{
			// Empty slots return hero ID 0, so a team with fewer than five owned heroes still
			// sends all five entries.
			sendObj.i64ExpeditionHeroID[i] = m_ExpeditionHeroInfo[i].GetHeroID();
		}
		PROTOCOL.SendPacket.GetInstance().SendObject(
			(int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EXPEDITION_START_REQ, 
			sendObj);
		ObjectPools.Release(sendObj);
	}
	
	void BtnClick_Finish()
	{
		// Disabled at once to stop a second completion request; _SetButton re-enables it on the
		// next refresh.
		m_btnFinish.enabled = false;
		PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ sendObj = ObjectPools.Acquire<PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ>();
		sendObj.i16ExpeditionIndex = m_SelectExpeditionData.i16ExpditionIndex;
		sendObj.bRightNow = false;
		PROTOCOL.SendPacket.GetInstance().SendObject(
			(int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EXPEDITION_COMPLETE_REQ, 
			sendObj);
		ObjectPools.Release(sendObj);
	}

	
	void BtnClick_ImmFinish()
	{
		// 남은 아트로 즉시 완료 비용 계산
		long i64RestTime = User.Instance.m_ExpeditionInfo.i64ExpeditionTime - COMMON_Type.GetCorrectTimeTicks();
		i64RestTime = COMMON_Type.GetMinuteByTicks(i64RestTime);
		i64RestTime /= TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.EXPEDITION_COMPLETE_TIME);
		i64RestTime += 1;

		long i64ImmCompleteArt = i64RestTime * TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.EXPEDITION_COMPLETE_COST);
		UIFormManager.Instance.OpenUseArtPopup(
			i64ImmCompleteArt, 
			TableText.Instance.GetTextByInterface("1212"),   
			TableText.Instance.GetTextByInterface("1223"), 
			this.callback_ImmCompleteOK,
			TableText.Instance.GetTextByInterface("233"));//취소
	}

	private void callback_ImmCompleteOK(GameObject obj)
	{
		PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ sendObj = ObjectPools.Acquire<PROTOCOL.GAME.GS_EXPEDITION_COMPLETE_REQ>();
		// Uses the running expedition's index from user data rather than the selected quest, so it
		// works whichever quest is highlighted.
		sendObj.i16ExpeditionIndex = User.Instance.m_ExpeditionInfo.i16ExpeditionIndex;
		sendObj.bRightNow = true;
		PROTOCOL.SendPacket.GetInstance().SendObject(
			(int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EXPEDITION_COMPLETE_REQ, 
			sendObj);
		ObjectPools.Release(sendObj);
	}

	void BtnClick_HelpInfo()
	{
		UIHelpInfo helpInfopopup = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
		if(helpInfopopup != null)
		{
			helpInfopopup.OpenHelpInfo(206, false);
		}
	}

	#region 원정 퀘스트 목록 정보 설정

	void _InitGrid()
	{
		// Clears the grid and re-creates it empty with the row prefab; the rows themselves are
		// inserted later by _SetExpeditionQuestList.
		m_grExpeditionList.RemoveRange(0, m_listExpeditionInfo.Count );
		m_grExpeditionList.Init(m_listExpeditionInfo, m_objExpeditionItem );
		m_grExpeditionList.CenterOnTarget(0, true);
	}

	void _SetExpeditionQuestList()
	{
		_InitGrid();

		List<object> listExpeditionInfo = new List<object>();
		// Exactly four quests are read from the user's expedition data; each becomes a row whose
		// state is progress when it matches the running index, complete when marked done, and wait
		// otherwise.
		for(int i = 0; i < 4; i ++)
		{
			UIExpedition_Quest.ExpeditionQuestInfo sendInfo = new UIExpedition_Quest.ExpeditionQuestInfo();

			sendInfo.ExpeditionData.Set(User.Instance.m_ExpeditionData[i]);
			sendInfo.OnClick = _onClickExpeditionQuest;

			Int16 i16ExpeditionIndex = User.Instance.m_ExpeditionData[i].i16ExpditionIndex;

			// 원정 정보 상태 체크
			if(i16ExpeditionIndex == User.Instance.m_ExpeditionInfo.i16ExpeditionIndex)
			{
				// 이 퀘스트는 진행중인 타입
				sendInfo.i16QuestState = (Int16)UIExpedition_Quest.eExpeditionQuestState.eProgress;
			}
			// 완료한 원정인지 확인
			else if(User.Instance.m_ExpeditionInfo.IsCompleteExpeditionByIndex(i16ExpeditionIndex) == true)
			{
				// 이 퀘스트는 완료한 원정
				sendInfo.i16QuestState = (Int16)UIExpedition_Quest.eExpeditionQuestState.eComplete;
			}
			else
			{
				// 이 퀘스트는 미진행 원정
				sendInfo.i16QuestState = (Int16)UIExpedition_Quest.eExpeditionQuestState.eWait;
			}

			listExpeditionInfo.Add(sendInfo);
		}
		// A running expedition that was not started today gets an extra progress row built from
		// the current-expedition data, so it stays visible even if it is not among the four daily
		// quests.
		if(User.Instance.m_ExpeditionInfo.IsExpeditionStartedToday() == false 
		&& User.Instance.m_ExpeditionInfo.i16ExpeditionIndex > 0)
		{
			// 오늘 보낸 원정이 없으면
			UIExpedition_Quest.ExpeditionQuestInfo sendInfo = new UIExpedition_Quest.ExpeditionQuestInfo();
		
			sendInfo.ExpeditionData.Set(User.Instance.m_ExpeditionData_Now);
			sendInfo.OnClick = _onClickExpeditionQuest;
			sendInfo.i16QuestState = (Int16)UIExpedition_Quest.eExpeditionQuestState.eProgress;
			listExpeditionInfo.Add(sendInfo);
		}
		// Rows are sorted before insertion, so index 0 below is the first row shown; the list is
		// never empty because the loop always adds four rows.
		listExpeditionInfo.Sort(SortByQuestState);
		m_grExpeditionList.InsertRange(0, listExpeditionInfo);
		m_grExpeditionList.CenterOnTarget(0, true);
		
		// 선택된 원정이 없으면 첫번째 원정 정보로 처리
		if(m_SelectExpeditionData.i16ExpditionIndex > 0)
		{
			// Re-selecting the kept quest refreshes the panel, highlight and buttons, which the
			// countdown relies on after an expedition ends.
			_onClickExpeditionQuest(m_SelectExpeditionData);
		}
		else
		{
			UIExpedition_Quest.ExpeditionQuestInfo _Info = listExpeditionInfo[0] as UIExpedition_Quest.ExpeditionQuestInfo;
			if(_Info != null)
			{
				_onClickExpeditionQuest(_Info.ExpeditionData);
			}
		}
	}

	// 원정 퀘스트 목록 정렬
	public int SortByQuestState(object obj_a, object obj_b)
	{
		// Orders rows by the numeric value of the quest state, and rows with the same state by
		// ascending group number.
		UIExpedition_Quest.ExpeditionQuestInfo sortObj_A = (UIExpedition_Quest.ExpeditionQuestInfo)obj_a;
		UIExpedition_Quest.ExpeditionQuestInfo sortObj_B = (UIExpedition_Quest.ExpeditionQuestInfo)obj_b;

		// 같은 퀘스트 타입간 group 정렬
		if(sortObj_A.i16QuestState == sortObj_B.i16QuestState)
		{
			return sortObj_A.ExpeditionData.byGroup.CompareTo(sortObj_B.ExpeditionData.byGroup);
		}

		return sortObj_A.i16QuestState.CompareTo(sortObj_B.i16QuestState);
	}



	#endregion 원정 퀘스트 목록 정보 설정

	#region 원정 데이터 설정

	void _onClickExpeditionQuest(EXPEDITION_DATA expeditionData)
	{
		// 현재 선택된 원정 데이터로 설정
		m_SelectExpeditionData.Set(expeditionData);

		// Title and story text come from the expedition text table using the quest's numeric keys
		// as strings.
		m_lbExpeditionTitle.text = TableText.Instance.GetTextByExpedition(m_SelectExpeditionData.i32TextKey_Title.ToString());
		m_lbExpeditionStory.text = TableText.Instance.GetTextByExpedition(m_SelectExpeditionData.i32TextKey_Dec.ToString());

		DateTime cDateTime = COMMON_Type.GetDateTimeByTicks(m_SelectExpeditionData.i64NecessaryTime);
		m_lbExpeditionTime.text = MelreLix.StringUtility.GetHMSByDateTime(cDateTime);

		// 진행중인 원정이면 남은 탐색 시간 출력
		if(m_SelectExpeditionData.i16ExpditionIndex == User.Instance.m_ExpeditionInfo.i16ExpeditionIndex)
		{
			// The countdown block is shown only for the running quest, and the one-second timer
			// starts only if time is still left; otherwise the ready text is shown in green with
			// no timer.
			m_tfExpeditionTime.gameObject.SetActive(true);

			if(User.Instance.m_ExpeditionInfo.i64ExpeditionTime > COMMON_Type.GetCorrectTimeTicks())
			{
				cUpdateProcessTimeCheck.SetDotInterval(1.0f);
				cUpdateProcessTimeCheck.Play();

				m_lbExpeditionWaitInfo.text = TableText.Instance.GetTextByInterface("1209");
				m_lbExpeditionWaitInfo.color = MelreLix.ShaderUtility.FONT_COLOR_ORANGE;
				m_lbExpeditionWaitTime.gameObject.SetActive(true);
			}
			else
			{
				m_lbExpeditionWaitInfo.text = TableText.Instance.GetTextByInterface("1212");
				m_lbExpeditionWaitInfo.color = MelreLix.ShaderUtility.FONT_COLOR_GREEN;
				m_lbExpeditionWaitTime.gameObject.SetActive(false);
			}
		}
		else
		{
			m_tfExpeditionTime.gameObject.SetActive(false);
			// Stopping the timer here keeps UpdateForm from counting down a quest that is no
			// longer selected.
			cUpdateProcessTimeCheck.Stop();
		}
		
		// 기존에 선택된 퀘스트 UI 갱신
		_SetRewardItemInfo();
		_SetHeroInfo();
		_SetSelectQuest();
		_SetButton();
	}
	
	void _UpdateExpeditionWaitTime()
	{
		// - 체크 주기마다 처리
		if (!m_tfExpeditionTime.gameObject.activeInHierarchy)
			return;
		// Ticks once per second as set in _onClickExpeditionQuest; the remaining ticks are turned
		// into a DateTime so the hours, minutes and seconds format shows the duration, e.g. 90
		// minutes left reads as 1 hour 30 minutes.
		if (cUpdateProcessTimeCheck.CheckDotInterval())
		{
			if(User.Instance.m_ExpeditionInfo.i64ExpeditionTime > COMMON_Type.GetCorrectTimeTicks())
			{
				long i64RestTimeTicks =  User.Instance.m_ExpeditionInfo.i64ExpeditionTime - COMMON_Type.GetCorrectTimeTicks();
				DateTime cDateTime_End = new DateTime(i64RestTimeTicks);
				m_lbExpeditionWaitTime.text = MelreLix.StringUtility.GetHMSByDateTime(cDateTime_End);
			}
			else
			{
				// On expiry the timer stops, the label switches to the ready state, and the list
				// is rebuilt so quest states and buttons reflect the finished expedition.
				cUpdateProcessTimeCheck.Stop();
				m_lbExpeditionWaitInfo.text = TableText.Instance.GetTextByInterface("1212");
				m_lbExpeditionWaitInfo.color = MelreLix.ShaderUtility.FONT_COLOR_GREEN;
				m_lbExpeditionWaitTime.gameObject.SetActive(false);
				_SetButton();
				_SetExpeditionQuestList();		// - 목록 자체를 다시 갱신
			}
		}
	}
	#endregion 원정 데이터 설정

	#region 원정 퀘스트 보상 정보 설정

	void _SetRewardItemInfo()
	{
		// 확정 보상 골드
		m_lbExpeditionRewardGold.text = string.Format("{0}{1}", 
			MelreLix.StringUtility.ConvertStringToMoney(m_SelectExpeditionData.i64DefaultRewardItemNum),
			TableText.Instance.GetTextByInterface("833"));//Gold

		// 중첩 보상 아이템
		for(int i = 0; i < 2; i ++)
		{
			// A pooled ITEM is borrowed only to pass ID and count to the slot and is returned
			// right after.
			ITEM sendItem = ObjectPools.Acquire<ITEM>();
			sendItem.i32ItemUnique = m_SelectExpeditionData.i32RewardItemUnique[i];
			sendItem.i64ItemNum = m_SelectExpeditionData.i64RewardItemNum[i];
			m_RewardItemInfo[i].SetRewardItemData(sendItem);
			ObjectPools.Release(sendItem);
		}
	}

	#endregion 원정 퀘스트 보상 정보 설정

	#region 원정 퀘스트 목록에 영웅 정보 설정

	void _SetHeroInfo()
	{
		// Reset before summing so a newly selected quest never adds to the previous quest's total.
		m_i64Probabillity = 0;

		for(int i = 0; i < 5; i ++)
		{
			clHeroInfo heroInfo = new clHeroInfo();
			// Each slot lists up to six hero kinds; the scan stops at the first non-positive kind,
			// which ends the list, or at the first kind the user owns.
			for(int k = 0; k < 6; k ++)
			{
				Int32 i32HeroKind = m_SelectExpeditionData._ExpeditionHeroGradeData[i].i32HeroKind[k];
				// 참여 가능 직업으로 -1의 값이 아니면...
				if(i32HeroKind <= 0)
				{
					break;
				}

				// 영웅 존재 여부 체크
				heroInfo.Set(User.Instance.HerosInvetory.GetHeroInfoByCharKind(i32HeroKind));
				// A positive ID means an owned hero was found, so the slot uses that hero.
				if(heroInfo.i64HeroID > 0)
				{
					break;
				}
			}
			if(heroInfo.i64HeroID <= 0)
			{
				heroInfo.Init();

				// 권장 등급 확인
				int byCheckGrade = m_SelectExpeditionData.byRecommandGrade-1;
				// No owned hero: the slot shows a placeholder using the kind at position
				// recommended grade minus 1 (grade 0 is clamped to position 0) with the
				// recommended grade and level; it keeps no hero ID, so its probability is 0.
				if(byCheckGrade < 0)
				{
					byCheckGrade = 0;
				}
				heroInfo.Kind = m_SelectExpeditionData._ExpeditionHeroGradeData[i].i32HeroKind[byCheckGrade];
				heroInfo.iGrade = m_SelectExpeditionData.byRecommandGrade;
				heroInfo.i16Level = m_SelectExpeditionData.i16RecommandLevel;
			}

			m_ExpeditionHeroInfo[i].SetHeroInfo(heroInfo, m_SelectExpeditionData);
			// Each card's probability is set inside SetHeroInfo, so it must be read after that
			// call.
			m_i64Probabillity += m_ExpeditionHeroInfo[i].GetProbabillity();
		}
		
		m_grTeamList.Reposition();

		// 출력 보상 확률 설정
		_SetProbabillityLabel(m_i64Probabillity);
	}

	void _SetProbabillityLabel(long i64Probabillity)
	{
		// 0이면 회색, 20이면 적색, 50이면 주황, 85이면 노랑, 100이면 녹색
		Color color = MelreLix.ShaderUtility.FONT_COLOR_GRAY;
		// Upper bounds are inclusive: 20 is red, 21 orange, 85 yellow and 86 or more green; the
		// value is shown with a percent sign.
		if(i64Probabillity <= 0)
		{
			color = MelreLix.ShaderUtility.FONT_COLOR_GRAY;
		}
		else if(i64Probabillity > 0 && i64Probabillity <= 20)
		{
			color = MelreLix.ShaderUtility.OUTLINE_COLOR_RED;
		}
		else if(i64Probabillity > 20 && i64Probabillity <= 50)
		{
			color = MelreLix.ShaderUtility.FONT_COLOR_ORANGE;
		}
		else if(i64Probabillity > 50 && i64Probabillity <= 85)
		{
			color = MelreLix.ShaderUtility.FONT_COLOR_YELLOW;
		}
		else
		{
			color = MelreLix.ShaderUtility.FONT_COLOR_GREEN;
		}

		m_lbGetItemProbabillity.text = string.Format("{0}%", i64Probabillity);
		m_lbGetItemProbabillity.color = color;
	}
	
	void _SetSelectQuest()
	{
		if(m_grExpeditionList._rollingObjManager._rollingObjList == null)
		{
			return;
		}
		// Walks only the grid's currently instantiated rows and highlights the one whose quest
		// index matches the selection.
		for(int i =  m_grExpeditionList._rollingObjManager._rollingObjList.Count, j = 0;  j < i; j++)
		{
			UIExpedition_Quest rollingExpedition_Quest = m_grExpeditionList._rollingObjManager._rollingObjList[j]._obj.GetComponent<UIExpedition_Quest>();
			if(rollingExpedition_Quest == null)
			{
				continue;
			}
			bool bSelect = false;
			if(rollingExpedition_Quest.GetQuestIndex() == m_SelectExpeditionData.i16ExpditionIndex)
			{
				bSelect = true;
			}
			rollingExpedition_Quest.SetSelectQuest(bSelect);
		}
	}

	#endregion 원정 퀘스트 목록에 영웅 정보 설정

	void _SetButton()
	{
		bool _btnSend = false;
		bool _btnAfterSendComplete = false;
		bool _btnAfterSendImmComplete = false;

		// Exactly one button, or none, ends up shown: start when nothing is running and at least
		// one hero contributes probability, instant complete while the running quest's time
		// remains, and complete once it has passed.
		if(User.Instance.m_ExpeditionInfo.IsCompleteExpeditionByIndex(m_SelectExpeditionData.i16ExpditionIndex) == false)
		{	
			// 보내거나 보내지 않았다는 확인이 필요
			if(User.Instance.m_ExpeditionInfo.i16ExpeditionIndex <= 0)
			{
				// 보내지 않았다
				// 1명이라도 참여하지 않으면 전송할 수 없다
				if(m_i64Probabillity > 0)
				{
					_btnSend = true;
				}
			}
			else if(m_SelectExpeditionData.i16ExpditionIndex == User.Instance.m_ExpeditionInfo.i16ExpeditionIndex)
			{
				// 이 원정을 보냈다.
				// 완료 가능한지를 판단
				if(User.Instance.m_ExpeditionInfo.i64ExpeditionTime > COMMON_Type.GetCorrectTimeTicks())
				{	
					_btnAfterSendImmComplete = true;
				}
				else
				{
					_btnAfterSendComplete = true;
				}
			}
		}
		
		m_btnStart.enabled = _btnSend;
		m_btnFinish.enabled = _btnAfterSendComplete;
		m_btnImmFinish.enabled = _btnAfterSendImmComplete;

		// Both enabled and active are set, so a hidden button also cannot receive clicks.
		m_btnStart.gameObject.SetActive(_btnSend);
		m_btnFinish.gameObject.SetActive(_btnAfterSendComplete);
		m_btnImmFinish.gameObject.SetActive(_btnAfterSendImmComplete);
	}
	
	public void ReloadExpeditionInfo()
	{
		_SetExpeditionQuestList();
	}

	void _SetExpeditionReward(cl_ITEM_DATA _ItemData_Default, cl_ITEM_DATA[] _ItemData_Reward)
	{
		// Each holder is reinitialised before Add so rewards from an earlier completion are not
		// mixed in.
		_Reward_ItemData_Default.OnAcquire();
		_Reward_ItemData_Default.Add(_ItemData_Default);

		for(int i = 0; i < 2; i ++)
		{
			_Reward_ItemData_Reward[i].OnAcquire();
			_Reward_ItemData_Reward[i].Add(_ItemData_Reward[i]);
		}
	}

	public void PlayEvent_Start()
	{
		// With skipping on, no start event is played.
		if(_SkipEvent == true)
			return;

		EventKind _EventKind = ObjectPools.Acquire<EventKind>();
		_EventKind.SetEventKind(new string(m_SelectExpeditionData.strStartEvent));
		EventManager.Instance.ManualActivateEvent(_EventKind, null);
		ObjectPools.Release(_EventKind);
	}

	public void PlayEvent_End(cl_ITEM_DATA _ItemData_Default, cl_ITEM_DATA[] _ItemData_Reward)
	{
		if(_SkipEvent == true)
		{
			// With skipping on, the popup opens straight away with the rewards passed in, and
			// nothing is cached.
			UIExpedition_Popup expeditionPopup = UIFormManager.Instance.OpenUIForm<UIExpedition_Popup>("Expedition_Popup");
			if(expeditionPopup != null)
			{
				expeditionPopup.ShowCompletePopup(_ItemData_Default, _ItemData_Reward);
			}
			return;
		}

		// Rewards are cached first because the popup is opened later, from FinishEvent, when the
		// end event finishes.
		_SetExpeditionReward(_ItemData_Default, _ItemData_Reward);
		
		EventKind _EventKind = ObjectPools.Acquire<EventKind>();
		_EventKind.SetEventKind(new string(m_SelectExpeditionData.strEndEvent));
		EventManager.Instance.ManualActivateEvent(_EventKind, null);
		ObjectPools.Release(_EventKind);
	}

	public void FinishEvent(EventKind eventkind)
	{
		// Event names are compared in lower case; a finished start event does nothing, and a
		// finished end event opens the completion popup with the cached rewards.
		string strActiveEvent = eventkind.GetEventKind().ToLower();

		string strStartEvent = TKMarshal.NEWString(m_SelectExpeditionData.strStartEvent);
		strStartEvent = strStartEvent.ToLower();
		string strEndEvent = TKMarshal.NEWString(m_SelectExpeditionData.strEndEvent);
		strEndEvent = strEndEvent.ToLower();

		if(String.Compare(strActiveEvent, strStartEvent) == 0)
		{
		}
		else if(String.Compare(strActiveEvent, strEndEvent) == 0)
		{
			UIExpedition_Popup expeditionPopup = UIFormManager.Instance.OpenUIForm<UIExpedition_Popup>("Expedition_Popup");
			if(expeditionPopup != null)
			{
				expeditionPopup.ShowCompletePopup(_Reward_ItemData_Default, _Reward_ItemData_Reward);
			}
		}
	}

	#region 원정 퀘스트 목록에 영웅 정보 데이터 선언

	/// <summary>
	/// Wraps one hero card instantiated under the team list; Init must run before SetHeroInfo,
	/// GetProbabillity or GetHeroID, which otherwise return early or return 0.
	/// </summary>
	public class clUIExpeditionHeroInfo
	{
		UIExpeditionSolcard m_ExpeditionSolCard;

		public clUIExpeditionHeroInfo()
		{

		}

		public void Init(GameObject parent)
		{
			GameObject pObject = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard_Percent", parent.transform, false);
			pObject.transform.localPosition = Vector3.zero;
			pObject.transform.localScale = Vector3.one;
			m_ExpeditionSolCard = pObject.GetComponent<UIExpeditionSolcard>();
			m_ExpeditionSolCard.Initialize();
		}

		public void SetHeroInfo(clHeroInfo heroInfo, EXPEDITION_DATA expeditionData)
		{
			if(m_ExpeditionSolCard == null)
			{
				return;
			}

			m_ExpeditionSolCard.Initialize();
			// A kind of zero or less hides the card; its stored probability is then whatever
			// Initialize left.
			if(heroInfo.Kind <= 0)
			{
				m_ExpeditionSolCard.gameObject.SetActive(false);
				return;
			}
			m_ExpeditionSolCard.gameObject.SetActive(true);
			m_ExpeditionSolCard.SetHeroInfo(heroInfo);

			float LevelRate = TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.EXPEDITION_SUCCESSRATE_LEVEL);
			float GradeRate = TableCommon_Constant.Instance.GetCommonConstantByType(eCommonConstantType.EXPEDITION_SUCCESSRATE_GRADE);

			// The card receives both the computed probability and the quest's base probability for
			// that hero kind.
			m_ExpeditionSolCard.SetProbabillity(GetExpeditionProbabillity(heroInfo, expeditionData, LevelRate, GradeRate), 
				expeditionData.GetDefualtProbabillityByKind(heroInfo.Kind));
		}

		public static long GetExpeditionProbabillity(clHeroInfo heroInfo, EXPEDITION_DATA expeditionData, float LevelRate, float GradeRate)
		{
			if(heroInfo.i64HeroID <= 0)
			{
				return 0;
			}

			long i16Probabillity = expeditionData.GetDefualtProbabillityByKind(heroInfo.Kind);
			if(i16Probabillity == 0)
			{
				return i16Probabillity;
			}
			// Ratio example: base 40, level 15 of recommended 30 gives 0.5, grade 3 of recommended
			// 3 gives 1.0; with both rate constants at 0.5 the sum is 0.25 + 0.5 = 0.75, so the
			// result is round(40 × 0.75) = 30.
			float fLevelRate = ((float)heroInfo.GetLevel() / expeditionData.i16RecommandLevel);
			float fGradeRate = ((float)heroInfo.GetGrade() / expeditionData.byRecommandGrade);

			// '0' ~ '1.0' + '0' ~1.0
			float fRateSum =  Math.Min(1.0f, fLevelRate) *LevelRate + Math.Min(1.0f, fGradeRate) * GradeRate;
			// Each ratio is capped at 1.0 before weighting, so exceeding the recommended level or
			// grade adds nothing.
			long clearProbabillity = (long)Mathf.Round(i16Probabillity * fRateSum);
			
			// 최하 체크
			if(clearProbabillity < 0)
			{
				clearProbabillity = 0;
			}
			// 최대 100% 체크
			if(clearProbabillity > i16Probabillity)
			{
				clearProbabillity = i16Probabillity;
			}

			return clearProbabillity;
		}

		public long GetProbabillity()
		{
			if(m_ExpeditionSolCard == null)
			{
				return 0;
			}
			return m_ExpeditionSolCard.i64ClearProbabillity;
		}

		public long GetHeroID()
		{
			if(m_ExpeditionSolCard == null)
			{
				return 0;
			}
			return m_ExpeditionSolCard.GetHeroID();
		}
	}

	#endregion 원정 퀘스트 목록에 영웅 정보 데이터 선언

	#region 원정 퀘스트 목록에 보상 아이템 정보 데이터 선언

	/// <summary>
	/// Wraps one reward slot; BindUIControls binds the slot's parent, adds an inventory item prefab
	/// under it and resets it, and SetRewardItemData later fills it.
	/// </summary>
	public class clUIExpeditionRewardItemInfo
	{
		int m_siItemIdx;
		Transform m_tfParent;
		UIInventory_Item m_InvenItem;

		public clUIExpeditionRewardItemInfo()
		{
		}

		public void BindUIControls(UIForm form, int selectSlot)
		{
			m_siItemIdx = selectSlot;
			_bindUIControls(form);
			Init();
		}

		// 하위 UI 컴포넌트 바인딩
		void _bindUIControls(UIForm form)
		{
			// Slot index 1, for example, binds the control named "InventoryItem_Slot_1".
			form.BindControl(ref m_tfParent, string.Format("InventoryItem_Slot_{0}", m_siItemIdx));
			GameObject pObject = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", m_tfParent.transform, false);
			pObject.transform.localPosition = Vector3.zero;
			m_InvenItem = pObject.GetComponent<UIInventory_Item>();
			m_InvenItem.Initialize(eEQUIPITEM_POSTYPE.INVALID);
		}
		
		public void Init()
		{
			if(m_InvenItem != null)
			{
				m_InvenItem.Initialize(eEQUIPITEM_POSTYPE.INVALID);
			}
		}

		public void SetRewardItemData(ITEM item)
		{
			if(m_InvenItem == null)
			{
				return;
			}
			m_InvenItem.SetData(item, false, false, eEQUIPITEM_POSTYPE.INVALID);
			m_InvenItem.HideNewImage();
			// Tapping the reward opens the shared item detail view.
			m_InvenItem.Click = UIFormManager.Instance.ShowItemInfoDetail;
		}
	}

	#endregion 원정 퀘스트 목록에 보상 아이템 정보 데이터 선언
}
