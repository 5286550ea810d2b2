/*
 * Runs the lucky roulette screen: it wires the start and help buttons, loads the NPC portrait and
 * name, and attaches a UIRoulette component to the roulette sprite, which turns the wheel. Init
 * must run before Open, because Open, the close path and spin handling use that component and the
 * pooled reward and roulette data objects that Init acquires. A spin result enters through
 * StartRoulette, which stores the reward and passes the slot to UIRoulette. When the wheel stops,
 * UIRoulette calls back _onFinishRoulette, which refreshes currency counters and shows the
 * item-get form. UIRoulette also calls SetNPCTalk on every state change to update the NPC speech.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Teldetec.Framework;


public class UILuckyRoulette : UIForm
{
	#region 변수
	#region public 변수
	/// <summary>
	/// Ten wheel slots; eMax (10) sizes UIRoulette's slot array and caps how many table rows it
	/// loads into the wheel.
	/// </summary>
	public enum eRouletteSlot
	{
		eSlot_1 = 0,
		eSlot_2,
		eSlot_3,
		eSlot_4,
		eSlot_5,
		eSlot_6,
		eSlot_7,
		eSlot_8,
		eSlot_9,
		eSlot_10,
		eMax,
	}
	
	public delegate void DelegateFinishRoulette();
	#endregion
	
	#region private 변수
	private const int _i32RouletteSpeed		= 3;
	private const int _i32RouletteTime		= 3;

	private UIIndoorInn _uiIndoorInn;
	
	// Control UI.
	private UIButton _btnStart;
	private UILabel _lbNPCTalk;
	private Transform _trRoulette_UI;
	private UIRoulette _uiRoulette;
	// Control UI.
	private UITexture _texNPC_Up;
	private UITexture _texNPC_Down;
	private UILabel _lbNPCName;
	private Transform _trNpcTalk;

	private UIButton 	_btnHelpInfo;	// 도움말

	// Real Data.
	private clROULETTE_DATA 	_clRouletteData;
	private cl_ITEM_DATA		_clItemData_RouletteReward;
	
	// Etc.
	private UILuckyRoulette_ItemGet _uiLuckyRoulette_ItemGet;

	/// <summary>
	/// Open clears this on every call, so IsDirectTrue only has effect if it is called after Open.
	/// When true, closing also closes the inn screen instead of returning it to its main state.
	/// </summary>
	private bool _isDirect;
	#endregion
	#endregion
	
	#region 함수
	#region UIForm을(를) 통해 상속됨
	public override void BindUIControls()
	{
		BindControl(ref _btnStart, "Btn_Start");
		BindControl(ref _lbNPCTalk, "Label");
		BindControl(ref _trRoulette_UI, "Sprite_Roulette");
		
		BindControl(ref _texNPC_Up, "Texture");
		BindControl(ref _texNPC_Down, "Texture_Down");
		BindControl(ref _lbNPCName, "Label_Name");
		BindControl(ref _trNpcTalk, "NPCTalk");
		
		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");	// 도움말
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnStart, _onStartRoulette);
		
		BindEvent(_btnHelpInfo,	BtnClick_HelpInfo);
	}

	/// <summary>
	/// The form lookups, the component add and the pool acquisitions each run only once, guarded by
	/// null checks, but _uiRoulette.Init and the delegate assignment repeat on every call.
	/// _trRoulette_UI must already be bound by BindUIControls, because the component is added to
	/// its game object.
	/// </summary>
	public override void Init()
	{
		base.Init();

		if (_uiIndoorInn == null)
			_uiIndoorInn = UIFormManager.Instance.GetUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
		
		if (_uiLuckyRoulette_ItemGet == null)
			_uiLuckyRoulette_ItemGet = UIFormManager.Instance.GetUIForm<UILuckyRoulette_ItemGet>("Inn_LuckyRoulette_ItemGet");
		
		if (_uiRoulette == null)
			_uiRoulette = _trRoulette_UI.gameObject.AddComponent<UIRoulette>();
		_uiRoulette.Init(this);
		_uiRoulette.FinishRoulette = _onFinishRoulette;
		
		if (_clItemData_RouletteReward == null)
			_clItemData_RouletteReward = Core.Memory.ObjectPools.Acquire<cl_ITEM_DATA>();
		
		if (_clRouletteData == null)
			_clRouletteData = Core.Memory.ObjectPools.Acquire<clROULETTE_DATA>();
		
		_setNPCInfo();
	}
	
	/// <summary>
	/// NPC 정보 갱신.
	/// </summary>
	private void _setNPCInfo()
	{
		// Portrait and name come from the character table row for this fixed kind code; if no row
		// exists, the textures and name label keep their previous values.
		int n32CharKindCode = 20001;
		NrTableCharInfo charInfoTable = null;
		charInfoTable = NrTSingleton<TableCharInfo>.Instance.Get (n32CharKindCode);
		
		if (charInfoTable != null) 
		{
			string str = charInfoTable.GetillustTextrurePath(Char_Define.ePortraitExpression.none);
			Texture2D tex = ScreenUtility.GetTextureAtFile (str, _texNPC_Up, null);
			if (tex != null) 
			{
				_texNPC_Up.mainTexture = tex;
			}

			// The lower illustration path is built from the row's illust path, "_under" and the
			// platform postfix. As above, a texture is only replaced when loading returns one.
			str = StringBuilder.StringFormat("{0}_under{1}.assetbundle", charInfoTable.szillustpath, TsPlatform.GetPlatformPostfix());	
			tex = ScreenUtility.GetTextureAtFile (str, _texNPC_Down, null);
			if (tex != null) 
			{
				_texNPC_Down.mainTexture = tex;
			}

			_lbNPCName.text = charInfoTable.strName;
		}
	}

	public override void Open()
	{
		base.Open();
		
		_isDirect = false;

		// 타이틀.
		string pageNo = "1830";
		UIFormManager.Instance.OpenNewTitle
			(NrTSingleton<TableText>.Instance.GetTextByInterface(pageNo), 
			             () => {BtnClick_Close();}, gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);

		// 룰렛 정보 갱신.
		_setRouletteInfo();

		// 유저 정보창 and 친구창.
		UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if (uiLobbyUserInfo != null)
		{
			uiLobbyUserInfo.Open();
			uiLobbyUserInfo.SwitchUI_Friend(true, false);
		}

		// 룰렛 오픈 이벤트.
		if (User.Instance.IsAttendanceRewardShow())
			NrTSingleton<FiveRocksEventManager>.Instance.Placement("roulette_open");
	}
	
	public void IsDirectTrue()
	{
		_isDirect = true;
	}

	public override void CallbackClose()
	{
		BtnClick_Close();
	}

	/// <summary>
	/// Nothing closes while UIRoulette reports Action or ActionWait. Otherwise the form closes and
	/// the title steps back, and then either the inn closes (direct entry) or the inn returns to
	/// its main pub state and the friend panel and user info that Open showed are hidden.
	/// </summary>
	public void BtnClick_Close()
	{
		// 룰렛 동작 중이 아니라면.
		if (!_uiRoulette.IsActionRoulette())
		{
			Close();
			
			UIFormManager.Instance.MoveBackTitle();

			if (_isDirect)
			{
				// 여관 화면.
				UIIndoorInn uiIndoorInn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
				if (uiIndoorInn != null)
				{
					if (uiIndoorInn.Visible)
					{
						uiIndoorInn.BtnClick_Close();
					}
				}
			}
			else
			{
				// 여관 화면.
				_uiIndoorInn.SetPubState(UIIndoorInn.ePubState.eMain);
				
				// 유저 정보창 and 친구창.
				UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
				if (uiLobbyUserInfo != null)
				{
					uiLobbyUserInfo.SwitchUI_Friend(false, true);
					uiLobbyUserInfo.Close();
				}
			}
		}
		// 룰렛 도중에 닫기를 누른 것이라면.
		else
		{
			// 타이틀의 뒤로 가기 이벤트를 없애고.
			UIPanelTitle UIPanelTltle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if (UIPanelTltle != null) 
				UIPanelTltle.BackClick = false;

			// UIForm의 Close가 도는 와중에 닫기를 눌렀을 때 결과에서 Visible의 결과가 False가 나오는데 Close버튼 이벤트를 재실행 시키지 못하도록 막아뒀는데
			// 부득이하게 룰렛 도중에는 강제적으로 Closing의 값을 False로 줌.
			Closing = false;
		}
	}
	
	private void BtnClick_HelpInfo()
	{
		UIHelpInfo uiForm = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
		if (uiForm != null)
		{
			uiForm.OpenHelpInfo(403, false);
		}
	}

	/// <summary>
	/// Add merges the item into the pooled reward object, and its count is then overwritten with
	/// the amount gained this spin. The 1-based slot index goes to UIRoulette, which turns it into
	/// a wheel angle. The reward must be stored here before the spin ends, because
	/// _onFinishRoulette reads it.
	/// </summary>
	public void StartRoulette(cl_ITEM_DATA clItemData, 
	                          long i64ItemCount_NowGet, 
	                          short i16SlotIdx)
	{
		_clItemData_RouletteReward.Add(clItemData);
		_clItemData_RouletteReward.clItem.i64ItemNum = i64ItemCount_NowGet;
		_uiRoulette.RouletteAction_ItemGet(clItemData, i64ItemCount_NowGet, i16SlotIdx);

		_setUserInfo();
	}

	/// <summary>
	/// UIRoulette calls this through FinishRoulette once the wheel stops. The switch refreshes only
	/// the user-info counter matching the reward's item unique (999999 Gold, 988888 Hearts, 420002
	/// Iron, 420001 Wood); any other unique refreshes nothing here.
	/// </summary>
	private void _onFinishRoulette()
	{
		switch (_clItemData_RouletteReward.clItem.i32ItemUnique)
		{
		case 999999:
			{
				UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
				if (uiLobbyUserInfo != null)
					uiLobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Gold);
			}
			break;

		case 988888:
			{
				UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
				if (uiLobbyUserInfo != null)
					uiLobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Hearts);
			}
			break;
		
		case 420002:
		{
			UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			if (uiLobbyUserInfo != null) uiLobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Iron);
		}
		break;

		case 420001:
		{
			UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			if (uiLobbyUserInfo != null) uiLobbyUserInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Wood);
		}
		break;
		}

		// 캡슐형식으로 나오는 무기 아이템의 출력 설정.
		bool equipItemFlag = NrTSingleton<ItemManager>.Instance.IsEquipItem (_clItemData_RouletteReward.clItem.i32ItemUnique);
		if (equipItemFlag) {
			UICutScene_ItemRandom uiRandomBox = UIFormManager.Instance.GetUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
			if(uiRandomBox != null) {
				uiRandomBox.Open ();
				uiRandomBox.StartDirectRandom (_clItemData_RouletteReward.clItem, false, true, string.Empty);
				uiRandomBox.SetShowEffect ();
				// Invoke finds the method by its name string, so renaming OpenRouletteItemGet
				// breaks the item-get popup that follows the equipment cutscene after 1 second.
				Invoke("OpenRouletteItemGet", 1.0f);
			}
		}
		else {
			OpenRouletteItemGet ();
		}
	}

	public void OpenRouletteItemGet()
	{
		_uiLuckyRoulette_ItemGet.SetItem(_clItemData_RouletteReward);
		_uiLuckyRoulette_ItemGet.Open();
	}
	
	/// <summary>
	/// The start button sends the play request directly; the drag path in UIRoulette goes through
	/// its own inventory, friendship and throttle checks before sending.
	/// </summary>
	private void _onStartRoulette()
	{
		User.Instance.Send_GS_ROULETTE_PLAY_REQ();
	}

	private void _setUserInfo()
	{
		// Pulls the user's current roulette data into the pooled object; runs on open and again
		// after each spin result.
		_clRouletteData.Add(User.Instance.GetRouletteData());
	}

	private void _setRouletteInfo()
	{
		// Refills the slots and returns to Idle, then zeroes both the 2D and 3D wheel rotation.
		// RefreshRouletteInfo below skips the rotation reset, so the wheel stays where it stopped.
		_uiRoulette.Initialize();
		_uiRoulette.Initialize_RouletteRotation();
		
		// 유저 정보 갱신.
		_setUserInfo();
	}

	public void RefreshRouletteInfo()
	{
		_uiRoulette.Initialize();
		
		// 유저 정보 갱신.
		_setUserInfo();
	}

	public void SetNPCTalk(UIRoulette.eRouletteState rouletteState)
	{
		switch (rouletteState)
		{
		case UIRoulette.eRouletteState.eRoulette_Idle:
			{
				string str = NrTSingleton<TableText>.Instance.GetTextByInterface("1015");
				// The Idle text holds an @FriendPoint@ placeholder, which is replaced with the
				// friendship-point cost constant.
				string friendship = NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.ROULETTE_COST_FRIEND_POINT).Value.ToString();
				str = str.Replace("@FriendPoint@", friendship);
				_lbNPCTalk.text = str;
			}
			break;
				
		case UIRoulette.eRouletteState.eRoulette_Drag:
			_lbNPCTalk.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1016");
			break;
			
		case UIRoulette.eRouletteState.eRoulette_ActionWait:
		case UIRoulette.eRouletteState.eRoulette_Action:
            _lbNPCTalk.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1017");
			break;
			
		case UIRoulette.eRouletteState.eRoulette_GetReward:
			// GetReward reuses the Idle text without the cost substitution; eRoulette_Reset has no
			// case and leaves the previous text in place.
			_lbNPCTalk.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1015");
			break;
		}
	}

	public void SetActive_NPC(bool bActive)
	{
		if (_trNpcTalk != null)
			_trNpcTalk.gameObject.SetActive(bActive);
	}
	
	/// <summary>
	/// Passes through UIRoulette's answer: true while dragging or spinning.
	/// </summary>
	public bool IsRouletteSound()
	{
		return _uiRoulette.IsRouletteSound();
	}
	#endregion
	#endregion
}
