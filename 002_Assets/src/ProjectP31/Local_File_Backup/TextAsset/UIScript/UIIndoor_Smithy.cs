/*
 * Runs the smithy interior screen: opening it records building entry, moves the lobby player,
 * loads the NPC model asynchronously and greets with cached table text. If
 * User.Instance.ShortCutInfo holds an item, Open jumps straight into the matching submenu through
 * OpenSmithyMenu. Each BtnClick_ handler closes the item picker, fetches or opens its submenu
 * form, passes it the item or hero, records a ContentsType and hides the bottom menu. _NowPosition
 * is the shared state that positioning, UpdateUI, IsMainPosition and the menu toggle read. Init
 * must run before Open or Close, because both use the forms Init caches.
 */
using UnityEngine;
using System.Linq;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;

public class UIIndoorSmithy : UIForm
{
	/// <summary>
	/// Member order matters: Open casts the byte ShortCutInfo.bySmithyPosition to this enum, so
	/// reordering members changes which submenu a shortcut opens. eMax falls into the default
	/// branch of the switches that have one.
	/// </summary>
	public enum eSmithyPosition
	{
		eMain,
		eStoneEvolution,
		eStrength,
		eItemCompose,
		eInscription,
		eItemEvolution,
		eItemTranscend,
		eItemAwake,
		eItemOptionChange,
		eItemDismantle,
		eItemSetChange,
		eWeaponChange,

		eMax,
	}

	UnityEngine.Transform	_trBG;
	UITexture				_uiTextureBG;
	UITexture				_uiTextureBGInscription;
	UITexture				_uiTextureNPC;
	UITexture				_uiTextureNPC_Down;

	UIButton				_btnEquipmentList;
	UIButton				_btnStoneEvolution;
	UIButton				_btnStoneDismantle;
	UIButton				_btnManageHEro;
	UnityEngine.Transform	_trBottomMenu;

	UILabel					_labelNPCName;
	UILabel					_labelNPCText;

	/// <summary>
	/// Greeting text looked up in Open and shown again by SetBottomMenuOnOff whenever the bottom
	/// menu is turned on at eMain.
	/// </summary>
	string _NPCText = string.Empty;

	/// <summary>
	/// Current submenu. SetBackgroundPosition and OpenSmithyMenu write it; SetBottomMenuOnOff,
	/// UpdateUI, SetBackgroundPosition_Finish and IsMainPosition read it.
	/// </summary>
	eSmithyPosition _NowPosition = eSmithyPosition.eMain;

	/// <summary>
	/// Serves both as the talk table key in Open and as the NPC index handed to the message box.
	/// </summary>
	int		_NPCIndex = 0;
	
	/// <summary>
	/// Set by BtnClick_Close and cleared in Open; while true, SetBottomMenuOnOff returns at once,
	/// so the menu and talk box keep their state during the exit fade.
	/// </summary>
	bool					m_isFadeOut = false;

	public float[] m_fBtPositionY = new float[] { 204f, 304f };

	/// <summary>
	/// Local copy of the user shortcut, filled in Open only when the shortcut item has a positive
	/// unique id. BtnClick_Close reads it after User.Instance.ShortCutInfo has been cleared.
	/// </summary>
	Teldetec.COMMON.SHORTCUT_INFO _clShortCutInfo = new Teldetec.COMMON.SHORTCUT_INFO();

	public Teldetec.COMMON.SHORTCUT_INFO ShortCutInfo
	{
		get
		{
			return _clShortCutInfo;
		}
	}
	
	public eSmithyPosition NowPosition
	{
		get
		{
			return _NowPosition;
		}
	}

	/// <summary>
	/// The two anchors bound below mark the corners of the 3D view area passed to EnableViewUI in
	/// _SetViewport.
	/// </summary>
	UnityEngine.Transform		_viewportTopLeft;
	UnityEngine.Transform		_viewportBottomRight;
	
	UIButton				_btnHelpInfo;
	
	/// <summary>
	/// Animation event relay found under the NPC model; it forwards HIT and HIT1 events to
	/// AnimationEventFunc.
	/// </summary>
	NmAnimationEventFunction _aniEvent = null;
	
	/// <summary>
	/// Binds child objects by name; a name that is not found leaves its field unassigned.
	/// </summary>
	public override void BindUIControls()
	{		
		BindControl<UnityEngine.Transform>(ref _trBG, "Transform_BG");
		BindControl<UITexture>(ref _uiTextureBG, "Texture_IndoorImg");
		BindControl<UITexture>(ref _uiTextureBGInscription, "Texture_IndoorImgInscription");
		BindControl<UITexture>(ref _uiTextureNPC, "Texture_NPCImg");
		BindControl<UITexture>(ref _uiTextureNPC_Down, "Texture_NPCImg_Down");

		BindControl<UIButton>(	ref _btnEquipmentList,		"Btn_EquipList");
		BindControl<UIButton>(	ref _btnStoneEvolution,		"Btn_Compose");
		BindControl<UIButton>(ref _btnStoneDismantle, "Btn_Dismantle");
		// Unity's bool conversion is false for a missing or destroyed object, so the button is
		// forced active only when it was bound.
		if (_btnStoneDismantle)
			_btnStoneDismantle.gameObject.SetActive(true);
		BindControl<UnityEngine.Transform>(	ref _trBottomMenu,			"Anchor_Bottom");

		BindControl<UILabel>(			ref	_labelNPCName,				"Label_NPC_Name");
		BindControl<UILabel>(			ref	_labelNPCText,				"Label_NPC_Text");
		
		BindControl<UnityEngine.Transform>(			ref	_viewportTopLeft,			"Anchor_TopLeft" );
		BindControl<UnityEngine.Transform>(			ref	_viewportBottomRight,		"Anchor_BottomRight" );
		
		BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");
	}

	/// <summary>
	/// The equipment list button goes through a lambda because BtnClick_ItemSelect takes an
	/// optional parameter and cannot convert directly to a parameterless handler.
	/// </summary>
	public override void BindUIEvents()
	{
		BindEvent(_btnEquipmentList,			() => BtnClick_ItemSelect());
		BindEvent(_btnStoneEvolution,			BtnClick_StoneEvolution);
		BindEvent(_btnStoneDismantle, BtnClick_StoneDismantle);
		
		BindEvent( _btnHelpInfo,					BtnClick_HelpInfo );
	}

	/// <summary>
	/// Caches the forms that later handlers reuse. The item picker is opened and then hidden at
	/// once, so handlers can check its Visible flag and call Show without loading it again.
	/// </summary>
	public override void Init()
	{
		_uiSmithyStoneEvolution = UIFormManager.Instance.GetUIForm<UISmithy_Stone_Evolution>(
			"Lobby_Smithy_Stone_Evolution",
			"UI Root (2D)",
			TsLoadRequest.LoadType.None);
		_uiSmithyStrength = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>(
			"Lobby_InDoor_Smithy_Strength_3",
			"UI Root (2D)",
			TsLoadRequest.LoadType.None);
		_uiSmithyItemSelect = UIFormManager.Instance.OpenUIForm<UISmithy_Item_Select2>(
			"Lobby_Smithy_Item_Select",
			TsLoadRequest.LoadType.None,
			"UI Root (2D)");
		_uiSmithyItemSelect.Hide();
	}

	UISmithy_Stone_Evolution	_uiSmithyStoneEvolution = null;
	UISmithy_Strength3			_uiSmithyStrength		= null;
	UISmithy_Item_Select2		_uiSmithyItemSelect		= null;

	/// <summary>
	/// True when Open found a shortcut item with a positive unique id; it stops Open from turning
	/// the bottom menu on, because a submenu is about to replace it.
	/// </summary>
	bool						_isShortCutStrength = false;

	public bool IsShortCutStrength
	{
		get
		{
			return _isShortCutStrength;
		}
	}

	/// <summary>
	/// The order matters: shortcut state is reset and read before positioning, base.Open runs after
	/// the screen is set up, and the shortcut jump happens last so it overrides the main-position
	/// menu state.
	/// </summary>
	public override void Open()
	{
		// Clears the previous copy so a stale shortcut from an earlier visit cannot affect
		// BtnClick_Close.
		_clShortCutInfo.Init();
		m_isFadeOut = false;

		UILobby.Instance.VerifyBuildingInfo(Define.eBuildingType.BlackSmith);

		User.Instance.IsEnterBuilding = true;

		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Item_Upgrade);

		//로비에서 플레이어 위치 변경)
		UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		
		// The player is moved only when the main lobby form exists and is visible.
		if ((null != lobbyMain) && (true == lobbyMain.Visible))
		{
			lobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_Smithy);
		}
		
		_SetViewport();

		// The NPC is requested once and kept across visits; Close does not destroy it, so later
		// Opens skip the download.
		if (_goSmithyNPC == null)
		{
			_LoadNPC();
		}
		// The flag depends only on _ItemInfo: a null info or a unique id of zero or less leaves it
		// false.
		if (User.Instance.ShortCutInfo._ItemInfo != null)
		{
			if (User.Instance.ShortCutInfo._ItemInfo.i32ItemUnique > 0)
			{
				_isShortCutStrength = true;
				_clShortCutInfo.SetShortcutInfo(ref User.Instance.ShortCutInfo);
			}
			else
			{
				_isShortCutStrength = false;
			}
		}
		else
		{
			_isShortCutStrength = false;
		}

		// 아이템 제작 방식 Audio 다운로드
		TsAudioManager.Instance.AudioContainer.RequestAudioClip(
			"AMB", "WORKSHOP", "OPEN",
			true,
			NrAudioClipDownloaded.OnAudioDownloadLoop_Building);

		// NPC 대화 사운드
		TableNPC_Talk_Audio.Instance.PlayTalkAudio(
			Define.NPC_Building.BLACKSMITH,
			Define.NPC_Building_Action.GREETING);

		// The greeting is resolved once per Open and cached in _NPCText, so turning the menu on
		// again later needs no table lookup.
		_NPCIndex = 20003;
		NrTableNpc_Talk nrTableNpc_Talk = TableNpc_Talk.Instance.Get(_NPCIndex);
		_NPCText = TableText.Instance.GetText(nrTableNpc_Talk.LangType, nrTableNpc_Talk.LangIndex);

		// Positioning at eMain already calls SetBottomMenuOnOff(true) without a title. The extra
		// call below, with isOpen true, creates the back title when none exists, and it is skipped
		// for a shortcut entry.
		SetBackgroundPosition(eSmithyPosition.eMain);
		SetBlackSmithContents(eSmithyPosition.eMain);

		if (!_isShortCutStrength)
		{
			SetBottomMenuOnOff(true, true);
		}
		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

		// 유저 정보 UI 오픈
		UILobbyUserInfo userInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>(
			"Lobby_UserInfo",
			TsLoadRequest.LoadType.None,
			"UI Root (2D)");
		if (userInfo != null)
		{
			userInfo.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.NULL, false);
		}

		base.Open();

		// 현재 스택을 백버튼으로 추가
		UIFormManager.Instance.AddUIPopupList(this, true);

		ViewUIManager.Instance.SetPostSmith();
		
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, true);
		
		// 대장간에서 오디오 세팅 값으로
		UIOptionControl.RefreshSoundSetting();

		// ShortCut으로 대장간에서 들어온 경우, SmithyPosition에 따라 바바로 idx페이지로 오픈 한다.
		if (User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.BlackSmith
			&& User.Instance.ShortCutInfo._Item != null
			&& 0 < User.Instance.ShortCutInfo._Item.i32ItemUnique)
		{
			switch ((eSmithyPosition)User.Instance.ShortCutInfo.bySmithyPosition)
			{
			case UIIndoorSmithy.eSmithyPosition.eStrength:
				OpenSmithyMenu(eSmithyPosition.eStrength
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemCompose:
				OpenSmithyMenu(eSmithyPosition.eItemCompose
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemEvolution:
				OpenSmithyMenu(eSmithyPosition.eItemEvolution
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemTranscend:
				OpenSmithyMenu(eSmithyPosition.eItemTranscend
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemAwake:
				OpenSmithyMenu(eSmithyPosition.eItemAwake
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemOptionChange:
				OpenSmithyMenu(eSmithyPosition.eItemOptionChange
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemDismantle:
				OpenSmithyMenu(eSmithyPosition.eItemDismantle
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eItemSetChange:
				OpenSmithyMenu(eSmithyPosition.eItemSetChange
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			case UIIndoorSmithy.eSmithyPosition.eWeaponChange:
				OpenSmithyMenu(eSmithyPosition.eWeaponChange
					, User.Instance.ShortCutInfo._Item
					, User.Instance.ShortCutInfo.i64HeroID);
				break;
			}
		}

		// The shared shortcut is cleared after use so a later Open does not repeat the jump.
		// _clShortCutInfo keeps the copy that BtnClick_Close needs.
		User.Instance.ShortCutInfo.Init();

		User.Instance.HideGuildProduceInfo();

		//출석이 1개라도 완료불가 상태 이면 파이브락으로 이벤트 전송.
		if (User.Instance.IsAttendanceRewardShow())
		{
			// 대장간 입장.
			NrTSingleton<FiveRocksEventManager>.Instance.Placement("forge_open");
		}
	}

	/// <summary>
	/// Undoes Open's global state first: ContentsType, the building flag and the light probe.
	/// </summary>
	public override void Close()
	{
		User.Instance.ContentsType = Define.eContentsType.None;
		User.Instance.IsEnterBuilding = false;
		
		LightProbeSwitcher.Instance.SwitchDefaultProbe();
		
		UIBattleStageSelect uiStageSelect = null;
		
		UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		
		// When the stage select form is active, the player returns to match select and that form
		// gets its back button again. Otherwise the lobby player is placed at the smithy location
		// if the lobby is visible.
		if ( null != lobbyMain )
		{
			 uiStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
			
			if ((null != uiStageSelect) && (true == uiStageSelect.gameObject.activeSelf))
			{
				lobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.MATCH_SELECT);
				
				uiStageSelect.AddBackButton();
				
				UIFormManager.Instance.CloseUIForm<UIContentsNotification>("ContentsNotification");
			}
			else if (true == lobbyMain.Visible)
			{
				lobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_Smithy);
			}
		}
		// Requires Init to have run, since the cached strength form is closed without a null
		// check.
		_uiSmithyStrength.Close();

		base.Close();


		User.Instance.StartAutoEquipHero();

		ViewUIManager.Instance.EnablePostShader();
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		
		UIOptionControl.RefreshSoundSetting();
		
		
		// A fresh lookup after base.Close. activeInHierarchy also requires every parent to be
		// active. Only then is the achievement left menu restored and the names form closed.
		uiStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		
		if ( (false == object.ReferenceEquals(null, uiStageSelect))&&
		      uiStageSelect.gameObject.activeInHierarchy )
		{
			UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			
			if (false == object.ReferenceEquals(null, uiLobbyContent_Achievement))
			{
				uiLobbyContent_Achievement.SetLeftMenu(true);
			}
			
			UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
		}
	}

	/// <summary>
	/// Builds each bundle path as folder + texture name + platform postfix + ".assetbundle". When
	/// the load returns null, the current texture is left unchanged.
	/// </summary>
	void _LoadBGImage()
	{
		string imagePath = MelreLix.StringBuilder.StringFormat("{0}{1}{2}{3}", "bundle/ui_image/bg/"
						 , "texture_lobby_indoor_smithybg", TsPlatform.GetPlatformPostfix(), ".assetbundle");

		Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(imagePath, _uiTextureBG);
		if (texture != null)
		{
			_uiTextureBG.mainTexture = texture;
		}

		string imagePath2 = MelreLix.StringBuilder.StringFormat("{0}{1}{2}{3}",
			"bundle/ui_image/bg/", "texture_lobby_indoor_smithybg2", TsPlatform.GetPlatformPostfix(), ".assetbundle");

		Texture2D texture2 = MelreLix.ScreenUtility.GetTextureAtFile(imagePath2, _uiTextureBGInscription);
		if (texture2 != null)
		{
			_uiTextureBGInscription.mainTexture = texture2;
		}
	}

	/// <summary>
	/// Hides the bottom menu but passes isOpen true, so the back title is still created if it is
	/// missing.
	/// </summary>
	public void BtnClick_ManageHero()
	{
		UIFormManager.Instance.OpenUIForm<UIInventory_Equip2>(
			"Lobby_EquipChange_2",
			TsLoadRequest.LoadType.None,
			"UI Root (2D)");

		SetBottomMenuOnOff(false, true);
	}

	void _SetViewport()
	{
		ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Smithy
			, _viewportTopLeft
			, _viewportBottomRight);
	}


	/// <summary>
	/// Tweens the view camera to a fixed rotation and local position over one second. It reuses the
	/// camera's existing tween components or adds them, so repeated calls do not stack components.
	/// </summary>
	public void SetCameraMoving()
	{
		Vector3 newVectorRotation = new Vector3(-2.161011f, -46.48111f, -0.1603699f);
		Vector3 newVectorPosition = new Vector3(-4239f, 2421f, 2788f);

		TweenRotation tween = ViewUIManager.Instance.ViewCamera.GetComponent<TweenRotation>();
		if (tween == null)
		{
			tween = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<TweenRotation>();
		}
		tween.from = ViewUIManager.Instance.ViewCamera.transform.localEulerAngles;

		// 360도 넘어가는 부분이 있는 경우, Tween이 동해서 전체적인 CameraRotation 체크 합니다.
		if (tween.from.x > 180.0f)
		{
			tween.from.x -= 360.0f;
		}
		if (tween.from.y > 180.0f)
		{
			tween.from.y -= 360.0f;
		}
		if (tween.from.z > 180.0f)
		{
			tween.from.z -= 360.0f;
		}

		// The fixed target angles are all below 180, so the folding below leaves them unchanged
		// here; it only matters if the target values change.
		tween.to = newVectorRotation;
		if (tween.to.x > 180.0f)
		{
			tween.to.x -= 360.0f;
		}
		if (tween.to.y > 180.0f)
		{
			tween.to.y -= 360.0f;
		}
		if (tween.to.z > 180.0f)
		{
			tween.to.z -= 360.0f;
		}

		tween.delay = 0.0f;
		tween.duration = 1.0f;
		tween.style = UITweener.Style.Once;
		tween.ResetToBeginning();
		tween.PlayForward();

		TweenPosition tweenP = ViewUIManager.Instance.ViewCamera.GetComponent<TweenPosition>();
		if (tweenP == null)
		{
			tweenP = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<TweenPosition>();
		}
		// This tween runs in local space, unlike the world-space move in SetBackgroundPosition.
		tweenP.from = ViewUIManager.Instance.ViewCamera.transform.localPosition;
		tweenP.worldSpace = false;
		tweenP.to = newVectorPosition;

		tweenP.duration = 1.0f;
		tweenP.ResetToBeginning();
		tweenP.PlayForward();
	}

	GameObject	_goSmithyNPC	= null;

	public GameObject GetNPCObject()
	{
		return _goSmithyNPC;
	}

	/// <summary>
	/// Requests the NPC bundle asynchronously; the model appears only when
	/// _CompleteNPCDownloadCallback runs.
	/// </summary>
	void	_LoadNPC()
	{
		//1.	에셋번들에서 NPC 대장장이를 부른다.
		string npcAssetpath = MelreLix.StringBuilder.StringFormat("{0}{1}{2}", "bundle/npc/npc_clair_mobile",
				 						TsPlatform.GetPlatformfixByLeader(), ".assetbundle");

		TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(
			npcAssetpath,
			TsBundle.Option.defaultStackName);

		item.SetCallback(_CompleteNPCDownloadCallback);
		item.SetItemType(TsBundle.ItemType.GAMEOBJECT);
		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.LobbyContents, true);
	}

	/// <summary>
	/// Does nothing when the bundle cannot be accessed, so _goSmithyNPC stays null after a failed
	/// download.
	/// </summary>
	void	_CompleteNPCDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.canAccessAssetBundle)
		{
			//NPC가 캐쉬에 저장되어 있으므로, 위치, 좌표를 변경해주고, Clone 한다.
			//2.	대장장이 만들기
			if (_goSmithyNPC != null)
			{
				// Destroys any earlier instance first, so a repeated callback leaves a single NPC
				// in the scene.
				GameObject.Destroy(_goSmithyNPC);
			}

			_goSmithyNPC	= Instantiate( wItem.mainAsset ) as GameObject;

			if (_goSmithyNPC != null)
			{
				// Fixed scale, position and yaw place the NPC in the smithy scene; Rotate adds
				// 166.3 degrees to the prefab's own rotation.
				_goSmithyNPC.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
				_goSmithyNPC.transform.localPosition = new Vector3(-17.719f, 0.6f, 9.638f);
				_goSmithyNPC.transform.Rotate(0f, 166.3f, 0f);

				if (TsPlatform.IsEditor)
				{
					MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_goSmithyNPC);
				}

				Animator animator = _goSmithyNPC.GetComponent<Animator>();
				if (animator != null)
				{
					// Starts the idle state from time 0 on layer 0.
					animator.Play("stay1", 0, 0.0f);
				}
				
				// 이벤트 
				_aniEvent = _goSmithyNPC.GetComponentInChildren<NmAnimationEventFunction>();
				if ( _aniEvent != null )
				{
					// The NPC's animation clips raise events that come back to AnimationEventFunc.
					_aniEvent.InitFunc(AnimationEventFunc);
				}
			}
			else
			{
				Debug.LogError("_root3DGameObject is null");
			}
		}
	}
	
	/// <summary>
	/// HIT cross-fades into "success1" over 0.5 s, and HIT1 returns to "stay1" over 0.2 s. Any
	/// other event type is ignored. It relies on _goSmithyNPC being set, which holds for events
	/// raised by that model.
	/// </summary>
	public void	AnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
	{
		switch(eEventType)
		{
		case Char_Define.eCharAnimationEventType.HIT:
		{
			Animator animator = _goSmithyNPC.GetComponent<Animator>();
				if (animator != null)
			{
					animator.CrossFade("success1", 0.5f, 0);
				}
			}
			break;
		case Char_Define.eCharAnimationEventType.HIT1:
			{
				Animator animator = _goSmithyNPC.GetComponent<Animator>();
				if (animator != null)
				{
					animator.CrossFade("stay1", 0.2f, 0);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Open, Show, then Initialize: the picker is made visible before it is filled for the
	/// requested inventory tab, which defaults to heroes.
	/// </summary>
	public void BtnClick_ItemSelect(UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero)
	{
		if (_uiSmithyItemSelect != null)
		{
			_uiSmithyItemSelect.Open();
			_uiSmithyItemSelect.Show();
			_uiSmithyItemSelect.Initialize(eInvenState);
		}
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		SetBottomMenuOnOff(false);
	}

	/// <summary>
	/// Same as BtnClick_ItemSelect, except that it first restores the back title and registers this
	/// form for the back button when the title is missing.
	/// </summary>
	public void Back_ItemSelect(UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero)
	{
		if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("254")
				, new UIPanelTitle.ClickDelegateBack(BtnClick_Close)
				, this.gameObject.name
				, string.Empty
				, UIPanelTitle.eNotifyTransformePosition.eLeft);

			UIFormManager.Instance.AddUIPopupList(this, true);
		}


		if (_uiSmithyItemSelect != null)
		{
			_uiSmithyItemSelect.Open();
			_uiSmithyItemSelect.Show();
			_uiSmithyItemSelect.Initialize(eInvenState);
		}
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		SetBottomMenuOnOff(false);
	}

	/// <summary>
	/// Opens a new stone evolution form rather than the one cached in Init. Positioning turns the
	/// camera to y -6 and records the stone evolution contents.
	/// </summary>
	public void BtnClick_StoneEvolution()
	{
		Debug.LogError("BtnClick_StoneEvolution()");
		UISmithy_Stone_Evolution evo = UIFormManager.Instance.OpenUIForm<UISmithy_Stone_Evolution>(
			"Lobby_Smithy_Stone_Evolution",
			TsLoadRequest.LoadType.None,
			"UI Root (2D)");
		if (evo != null)
		{
			evo.Initialize();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		SetBackgroundPosition(eSmithyPosition.eStoneEvolution);
		SetBlackSmithContents(eSmithyPosition.eStoneEvolution);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Uses the stone evolution position and contents type for the dismantle form as well.
	/// </summary>
	void BtnClick_StoneDismantle()
	{
		UISmithy_Stone_Dismantle evo = UIFormManager.Instance.OpenUIForm<UISmithy_Stone_Dismantle>(
			"Smithy_Stone_Dismantle",
			TsLoadRequest.LoadType.None,
			"UI Root (2D)");
		if (evo != null)
		{
			evo.Initialize();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		SetBackgroundPosition(eSmithyPosition.eStoneEvolution);
		SetBlackSmithContents(eSmithyPosition.eStoneEvolution);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// A positive hero id selects by hero; otherwise the item alone is passed. The form is
	/// initialized before Open. _NowPosition is not changed here; OpenSmithyMenu sets it after this
	/// call.
	/// </summary>
	public void BtnClick_Strength(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		UISmithy_Strength3 uiStrength = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uiStrength != null)
		{
			uiStrength.Initialize();
			uiStrength.Open();
			if (i64HeroID > 0)
			{
				uiStrength.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiStrength.OnClick_Item(clItem);
			}
		}
		SetBlackSmithContents(eSmithyPosition.eStrength);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Camera rotation is switched off before the picker closes. Like the other submenu handlers,
	/// it leaves _NowPosition to the caller.
	/// </summary>
	public void BtnClick_ItemCompose(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}
		UISmithy_Item_Compose uiItemCompose = UIFormManager.Instance.GetUIForm<UISmithy_Item_Compose>(
			"Lobby_Smithy_Item_Compose"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemCompose != null)
		{
			if (i64HeroID > 0)
			{
				uiItemCompose.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemCompose.SetSelectItem(clItem);
			}
		}
		SetBlackSmithContents(eSmithyPosition.eItemCompose);

		SetBottomMenuOnOff(false);
		return;
	}

	public void BtnClick_Inscription()
	{
		SetBackgroundPosition(eSmithyPosition.eInscription);

		SetBlackSmithContents(eSmithyPosition.eInscription);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Follows the same pattern: close the picker, fetch the cached form, then pick the hero or
	/// item path by whether i64HeroID is positive.
	/// </summary>
	public void BtnClick_Evolution(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		UISmithy_Item_Evolution uiItemEvolution = UIFormManager.Instance.GetUIForm<UISmithy_Item_Evolution>(
			"Lobby_Smithy_Item_Evolution"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemEvolution != null)
		{
			if (i64HeroID > 0)
			{
				uiItemEvolution.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemEvolution.SetSelectItem(clItem);
			}
		}
		SetBlackSmithContents(eSmithyPosition.eItemEvolution);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// The transcend form is fetched by its own name and given either a hero and item or just the
	/// item.
	/// </summary>
	public void BtnClick_Transcend(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		UISmithy_Item_Transcend uiItemTranscend = UIFormManager.Instance.GetUIForm<UISmithy_Item_Transcend>(
			"Smithy_Item_Transcend"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemTranscend != null)
		{
			if (i64HeroID > 0)
			{
				uiItemTranscend.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemTranscend.SetSelectItem(clItem);
			}
		}

		SetBlackSmithContents(eSmithyPosition.eItemTranscend);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Follows the same hero-or-item pattern for the awake form.
	/// </summary>
	public void BtnClick_Awake(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		UISmithy_Item_Awake uiItemAwake = UIFormManager.Instance.GetUIForm<UISmithy_Item_Awake>(
			"Smithy_Item_Awake"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemAwake != null)
		{
			if (i64HeroID > 0)
			{
				uiItemAwake.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemAwake.SetSelectItem(clItem);
			}
		}

		SetBlackSmithContents(eSmithyPosition.eItemAwake);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Follows the same hero-or-item pattern for the option form.
	/// </summary>
	public void BtnClick_OptionChange(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		UISmithy_Item_Option uiItemOption = UIFormManager.Instance.GetUIForm<UISmithy_Item_Option>(
			"Smithy_Item_Option"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemOption != null)
		{
			if (i64HeroID > 0)
			{
				uiItemOption.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemOption.SetSelectItem(clItem);
			}
		}

		SetBlackSmithContents(eSmithyPosition.eItemOptionChange);

		SetBottomMenuOnOff(false);
		return;
	}

	// 세트 변경.
	public void BtnClick_SetChange(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		UISmithy_SetChange uiItemChange = UIFormManager.Instance.GetUIForm<UISmithy_SetChange>(
			"Smithy_Item_Set_Change"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemChange != null)
		{
			if (i64HeroID > 0)
			{
				uiItemChange.OnClick_Hero(i64HeroID, clItem);
			}
			else
			{
				uiItemChange.SetSelectItem(clItem);
			}
		}

		SetBlackSmithContents(eSmithyPosition.eItemOptionChange);

		SetBottomMenuOnOff(false);
		return;
	}

	/// <summary>
	/// Only the item is passed here; i64HeroID is not used. The form is opened before the item is
	/// set.
	/// </summary>
	public void BtnClick_Dismantle(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);
		UISmithy_Item_Dismantle uiItemDismantle = UIFormManager.Instance.GetUIForm<UISmithy_Item_Dismantle>(
			"Smithy_Item_Item_Dismantle"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		if (uiItemDismantle != null)
		{
			uiItemDismantle.Open();
			uiItemDismantle.SetDismantleItem(clItem);
		}

		SetBlackSmithContents(eSmithyPosition.eItemDismantle);

		SetBottomMenuOnOff(false);
	}

	/// <summary>
	/// The form is opened, not just fetched, and it receives both the item and the hero id without
	/// any check on the id.
	/// </summary>
	public void BtnClick_WeaponChange(Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			_uiSmithyItemSelect.Close();
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		UISmithy_WeaponChange uiItemChange = UIFormManager.Instance.OpenUIForm<UISmithy_WeaponChange>(
			"Lobby_InDoor_Smithy_WeaponChange"
			, TsLoadRequest.LoadType.None
			, "UI Root (2D)");

		if (uiItemChange != null)
		{
			uiItemChange.SetWeaponChange(clItem, i64HeroID);
		}

		SetBlackSmithContents(eSmithyPosition.eWeaponChange);

		SetBottomMenuOnOff(false);

		return;
	}

	void BtnClick_HelpInfo()
	{
		UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info"
			, TsLoadRequest.LoadType.None
			, "UI Root (2D)");
		if (uiHelpInfo != null)
		{
			uiHelpInfo.OpenHelpInfo(501, false);
		}
	}
	
	/// <summary>
	/// Shows or hides the bottom menu and the NPC talk box together and switches camera rotation to
	/// match. Nothing changes while the fade-out flag is set or when the talk box cannot be opened.
	/// </summary>
	public void SetBottomMenuOnOff(bool bValue, bool isOpen=false)
	{
		//	fade_out 일때에는 state value 를 바꾸지 마라.
		if (m_isFadeOut == true)
			return;

		UIHeroMessageBox heroMessageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>(
			"HeroTalkBox"
			, TsLoadRequest.LoadType.None
			, "UI Root (2D)");
		if (heroMessageBox == null)
		{
			return;
		}

		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, bValue);

		if (bValue)
		{
			// The menu is shown only at eMain. In any other position the call returns here, so no
			// title is added either.
			if (_NowPosition != eSmithyPosition.eMain)
			{
				return;
			}

			   heroMessageBox.SetMessage(_NPCText, string.Empty, TutorialManager.eMessageType.Npc, _NPCIndex	, Char_Define.ePortraitExpression.none, null, false);

			_trBottomMenu.gameObject.SetActive(true);
		}
		else
		{
			heroMessageBox.Close();
			_trBottomMenu.gameObject.SetActive(bValue);
		}
		// The back title is created only on request, and only when this form has no title entry
		// yet, so repeated calls do not duplicate it.
		if (isOpen && UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("254")
				, new UIPanelTitle.ClickDelegateBack(BtnClick_Close)
				, this.gameObject.name
				, string.Empty
				, UIPanelTitle.eNotifyTransformePosition.eLeft);
		}
	}

	/// <summary>
	/// Maps a position to the user's ContentsType. eInscription leaves the current value unchanged,
	/// while eItemSetChange and eMax reach the default and set None.
	/// </summary>
	public void SetBlackSmithContents(eSmithyPosition position)
	{
		switch (position)
		{				
			case eSmithyPosition.eMain:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith;
				break;
			case eSmithyPosition.eStoneEvolution:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_StoneEvolution;
				break;
			case eSmithyPosition.eStrength:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemStrength;
				break;
			case eSmithyPosition.eItemCompose:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemCompose;
				break;
			case eSmithyPosition.eInscription:
				break;
			case eSmithyPosition.eItemEvolution:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemFusion;
				break;
			case eSmithyPosition.eItemTranscend:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemTranscend;
				break;
			case eSmithyPosition.eItemAwake:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemAwake;
				break;
			case eSmithyPosition.eItemOptionChange:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemOptionChange;
				break;
			case eSmithyPosition.eItemDismantle:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_ItemDismantle;
				break;
			case eSmithyPosition.eWeaponChange:
				User.Instance.ContentsType = Define.eContentsType.BlackSmith_WeaponChange;
				break;
			default:
				User.Instance.ContentsType = Define.eContentsType.None;
				break;
		}
	}

	/// <summary>
	/// Starts from the stored smithy camera rotation and changes only its yaw: -6 for stone
	/// evolution, strength and compose, +6 for the other listed submenus, unchanged for eMain.
	/// eItemDismantle and eMax have no case and return before _NowPosition is updated.
	/// </summary>
	public void SetBackgroundPosition(eSmithyPosition position, bool isCameraSpeedFast = true)
	{
		Vector3 newVectorRotation = ViewUIManager.Instance.GetVectorCameraRotation(Define.eViewUICameraPosition.Smithy);
		Vector3 currentVectorRotation = newVectorRotation;

		switch (position)
		{				
			case eSmithyPosition.eMain:
				break;
			case eSmithyPosition.eStoneEvolution:
				newVectorRotation.y = -6f;
				break;
			case eSmithyPosition.eStrength:
				newVectorRotation.y = -6f;
				break;
			case eSmithyPosition.eItemCompose:
				newVectorRotation.y = -6f;
				break;
			case eSmithyPosition.eInscription:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eItemEvolution:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eItemTranscend:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eItemAwake:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eItemOptionChange:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eItemSetChange:
				newVectorRotation.y = 6f;
				break;
			case eSmithyPosition.eWeaponChange:
				newVectorRotation.y = 6f;
				break;

			default:
				return;
		}

		// 이전 위치와 새로운 위치가 같으면 처리 하지 않는다;
		if (_NowPosition != position)
		{
			_NowPosition = position;
		}

		// Returning to eMain brings back the bottom menu and any pending quest-complete display.
		if (position == eSmithyPosition.eMain)
		{
			SetBottomMenuOnOff(true);
			User.Instance.ShowQuestComplete();
		}

		// The camera tween runs only when the camera is within 0.1 units of this point, because a
		// squared distance below 0.01 means a distance below 0.1. For example, a camera at (-16.8,
		// 1.75, 7.7) is 0.05 away and gets tweened. Anywhere else, only the state above changes.
		Vector3 newPosition = new Vector3(-16.8f, 1.7f, 7.7f);
		Vector3 diff = ViewUIManager.Instance.ViewCamera.transform.position - newPosition;
		if (diff.sqrMagnitude < 0.01f)
		{
			TweenPosition tweenP = ViewUIManager.Instance.ViewCamera.GetComponent<TweenPosition>();
			if (tweenP == null)
			{
				tweenP = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<TweenPosition>();
			}
			// The move runs in world space, and _FinishTweenPosition, called by name when the move
			// ends, switches the shared component back to local space.
			tweenP.worldSpace = true;
			tweenP.from = ViewUIManager.Instance.ViewCamera.transform.position;
			tweenP.to = new Vector3(-16.625f, 1.97f, 3.32f);
			tweenP.callWhenFinished = "_FinishTweenPosition";
			tweenP.eventReceiver = this.gameObject;

			tweenP.ResetToBeginning();
			tweenP.PlayForward();

			TweenRotation tween = ViewUIManager.Instance.ViewCamera.GetComponent<TweenRotation>();
			if (tween == null)
			{
				tween = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<TweenRotation>();
			}
			tween.from = ViewUIManager.Instance.ViewCamera.transform.localEulerAngles;

			// 360도 넘어가는 부분이 있는 경우, Tween이 동해서 전체적인 CameraRotation 체크 합니다.
			if (tween.from.x > 180.0f)
			{
				tween.from.x -= 360.0f;
			}
			if (tween.from.y > 180.0f)
			{
				tween.from.y -= 360.0f;
			}
			if (tween.from.z > 180.0f)
			{
				tween.from.z -= 360.0f;
			}


			tween.to = newVectorRotation;
			if (tween.to.x > 180.0f)
			{
				tween.to.x -= 360.0f;
			}
			if (tween.to.y > 180.0f)
			{
				tween.to.y -= 360.0f;
			}
			if (tween.to.z > 180.0f)
			{
				tween.to.z -= 360.0f;
			}

			tween.delay = 0.0f;
			// Takes 0.4 s by default; UpdateUI passes false to get the slower 1 s turn.
			tween.duration = ((isCameraSpeedFast == true) ? 0.4f : 1.0f);
			tween.style = UITweener.Style.Once;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	/// <summary>
	/// Destroys both tween components so no running tween can overwrite the camera, then snaps the
	/// camera to the same end point the tween uses, with the stored rotation folded to the -180 to
	/// 180 range.
	/// </summary>
	public void	InitBackgroundPosition()
	{
		if (ViewUIManager.Instance.ViewCamera == null)
			return;

		TweenPosition tweenP = ViewUIManager.Instance.ViewCamera.GetComponent<TweenPosition>();

		if (tweenP != null)
		{
			Destroy(tweenP);
		}
		
		TweenRotation tween = ViewUIManager.Instance.ViewCamera.GetComponent<TweenRotation>();
		if (tween != null)
		{
			Destroy(tween);
		}
		
		Vector3 newVectorRotation = ViewUIManager.Instance.GetVectorCameraRotation(Define.eViewUICameraPosition.Smithy);

		// 360도 넘어가는 부분이 있는 경우, Tween이 동해서 전체적인 CameraRotation 체크 합니다.
		if (newVectorRotation.x > 180.0f)
		{
			newVectorRotation.x -= 360.0f;
		}
		if (newVectorRotation.y > 180.0f)
		{
			newVectorRotation.y -= 360.0f;
		}
		if (newVectorRotation.z > 180.0f)
		{
			newVectorRotation.z -= 360.0f;
		}

		ViewUIManager.Instance.ViewCamera.transform.position = new Vector3(-16.625f, 1.97f, 3.32f);

		ViewUIManager.Instance.ViewCamera.transform.localEulerAngles = newVectorRotation;
	}

	/// <summary>
	/// Leaves the shared position tween in local space after the world-space move, which
	/// SetCameraMoving expects.
	/// </summary>
	void _FinishTweenPosition()
	{
		TweenPosition tweenP = ViewUIManager.Instance.ViewCamera.GetComponent<TweenPosition>();

		if (tweenP != null)
		{
			tweenP.worldSpace = false;
		}
	}
	
	/// <summary>
	/// Leaves the smithy, unless the item evolution cutscene is active; in that case Closing is
	/// reset and nothing else happens.
	/// </summary>
	public void	BtnClick_Close()
	{
		UICutScene_ItemEvolution ui_ce = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
		if (ui_ce != null)
		{
			if (ui_ce.gameObject.activeSelf)
			{
				Closing = false;
				return;
			}
		}
		
		User.Instance.ShortCutInfo.Init();
		ViewUIManager.Instance.OnOffRotation(Define.eViewUICameraPosition.Smithy, false);

		// Set before the title is popped and the form closed, so any SetBottomMenuOnOff call made
		// during the exit does nothing.
		m_isFadeOut = true;
		
		UIFormManager.Instance.MoveBackTitle();
		NrAudioClipDownloaded.CloseSound_Building();

		if (InHouse.Framework.StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
		{
			// Fades by default, but not when the lobby was entered from PVP. An active challenge
			// screen decides again: it is closed with a fade when the saved shortcut item had a
			// positive unique id, and otherwise no fade is used.
			bool BFade = true;
			if (User.Instance.EnterLobbyState == Define.eBuildingType.PVP)
				BFade = false;
			
			UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
			if (uiLobbyChallenge != null)
			{
				if (uiLobbyChallenge.gameObject.activeSelf)
				{
					if (_clShortCutInfo._Item.i32ItemUnique > 0)
					{
						uiLobbyChallenge.Close();
						BFade = true;
					}
					else
						BFade = false;
				}
			}
			// Without a fade, only the view is switched back to the lobby and this form is closed
			// directly.
			if (BFade)
				UILobby.Instance.ExitBuildingFadeInOut();
			else
			{
				//	씬 fade 가 아니면 관련 view 만 끄자.
				ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
				UIFormManager.Instance.CloseUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
			}

			User.Instance.EnterLobbyState = Define.eBuildingType.BuildingTypeMAX;

			// With stage select active, the title is hidden while all title data is removed and
			// the back button is re-added, and then it is shown again. This keeps the title
			// consistent with the back stack immediately.
			UIBattleStageSelect uiStage = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
			if (uiStage != null)
			{
				if (uiStage.gameObject.activeSelf == true)
				{
					UIPanelTitle maintitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
					if (maintitle != null) { maintitle.Hide(); }

					// 뒤로 가서 타이틀을 지운거에 바로바로 적용 되어야 한다.
					UIFormManager.Instance.RemoveAllTitleData();

					uiStage.AddBackButton();

					if (maintitle != null && !maintitle.gameObject.activeSelf)
						maintitle.Show();
				}
			}
		}
		else
		{
			UIFormManager.Instance.CloseUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
		}

		UIHeroMessageBox talkBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>(
			"HeroTalkBox"
			, "UI Root (2D)"
			, TsLoadRequest.LoadType.None);

		// Runs on every path that gets past the cutscene check and relies on the talk box form
		// being available.
		talkBox.HideMessage(TutorialManager.eMessageType.Max);

		// NPC 대화 사운드
		TableNPC_Talk_Audio.Instance.PlayTalkAudio(
			Define.NPC_Building.BLACKSMITH,
			Define.NPC_Building_Action.BYE);
	}

	/// <summary>
	/// Exits without the fade, without the fade-out flag and without clearing the shortcut: it only
	/// pops the title, stops the building sound, returns to the lobby view, closes this form and
	/// re-enables the main camera.
	/// </summary>
	public void Close_ShortCut()
	{
		UIFormManager.Instance.MoveBackTitle();
		NrAudioClipDownloaded.CloseSound_Building();

		ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);

		UIFormManager.Instance.CloseUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");

		UILobby.Instance.SetMainCamera(true);
	}

	/// <summary>
	/// Does nothing while the evolution cutscene is visible. Otherwise it opens the form that
	/// belongs to _NowPosition: item submenus reopen the cached picker on the hero tab, stone
	/// evolution reopens its cached form, and inscription opens its own form. Positions with no
	/// case open nothing, but quest completion is still shown.
	/// </summary>
	void SetBackgroundPosition_Finish()
	{
		UICutScene_ItemEvolution ui_ce = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
		if (ui_ce != null)
		{
			if (ui_ce.Visible)
			{
				return ;
			}
		}
		
		switch (_NowPosition)
		{			
			case eSmithyPosition.eMain:
				break;
			case eSmithyPosition.eStoneEvolution:
				if (_uiSmithyStoneEvolution != null)
				{
					_uiSmithyStoneEvolution.Open();
					_uiSmithyStoneEvolution.Initialize();
				}
				break;
			case eSmithyPosition.eStrength:
				// Strength reopens the picker, not the strength form, and only when both cached
				// forms exist.
				if (_uiSmithyStrength != null && _uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eItemCompose:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eInscription:
				UIFormManager.Instance.OpenUIForm<UISmithy_Inscription>(
					"Lobby_InDoor_Smithy_Inscription",
					TsLoadRequest.LoadType.None,
					"UI Root (2D)");
				break;
			case eSmithyPosition.eItemEvolution:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eItemTranscend:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eItemAwake:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eItemOptionChange:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
			case eSmithyPosition.eItemDismantle:
				if (_uiSmithyItemSelect != null)
				{
					_uiSmithyItemSelect.Open();
					_uiSmithyItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
				}
				break;
		}
		User.Instance.ShowQuestComplete();
	}

	/// <summary>
	/// Re-applies the camera turn for the current submenu with the slower 1 s duration; eMain,
	/// stone evolution and inscription are skipped. It needs the NPC to be loaded, because the idle
	/// cross-fade reads _goSmithyNPC without a check.
	/// </summary>
	public void UpdateUI()
	{
		switch (_NowPosition)
		{
			case eSmithyPosition.eStrength:
				SetBackgroundPosition(eSmithyPosition.eStrength, false);
				break;
			case eSmithyPosition.eItemCompose:
				SetBackgroundPosition(eSmithyPosition.eItemCompose, false);
				break;
			case eSmithyPosition.eItemEvolution:
				SetBackgroundPosition(eSmithyPosition.eItemEvolution, false);
				break;
			case eSmithyPosition.eItemTranscend:
				SetBackgroundPosition(eSmithyPosition.eItemTranscend, false);
				break;
			case eSmithyPosition.eItemAwake:
				SetBackgroundPosition(eSmithyPosition.eItemAwake, false);
				break;
			case eSmithyPosition.eItemOptionChange:
				SetBackgroundPosition(eSmithyPosition.eItemOptionChange, false);
				break;
			case eSmithyPosition.eItemDismantle:
				SetBackgroundPosition(eSmithyPosition.eItemDismantle, false);
				break;
			case eSmithyPosition.eItemSetChange:
				SetBackgroundPosition(eSmithyPosition.eItemSetChange, false);
				break;
			case eSmithyPosition.eWeaponChange:
				SetBackgroundPosition(eSmithyPosition.eWeaponChange, false);
				break;
		}

		Animator animator = _goSmithyNPC.GetComponent<Animator>();
		if (animator != null)
		{
			animator.CrossFade("stay1", 0.2f, 0);
		}
	}

	public override void UpdateForm()
	{
		ButtonContentLimit();
	}

	void	ButtonContentLimit()
	{
	}

	/// <summary>
	/// Adds the back title, wired to BtnClick_Close, only when this form has no title entry yet.
	/// </summary>
	public void	AddBackInfo()
	{
		if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("254")
				, new UIPanelTitle.ClickDelegateBack(BtnClick_Close)
				, this.gameObject.name
				, string.Empty
				, UIPanelTitle.eNotifyTransformePosition.eLeft);
		}
	}

	/// <summary>
	/// Restores the back title if it is missing, then forwards the refresh to the strength form
	/// cached in Init.
	/// </summary>
	public void _RefreshStrengthInfo()
	{
		if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
		{
			UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("254")
				, new UIPanelTitle.ClickDelegateBack(BtnClick_Close)
				, this.gameObject.name
				, string.Empty
				, UIPanelTitle.eNotifyTransformePosition.eLeft);
		}

		_uiSmithyStrength._RefreshStrengthInfo();
	}

	/// <summary>
	/// The framework's close callback takes the same path as the back title button.
	/// </summary>
	public override void CallbackClose()
	{
		BtnClick_Close();
	}

	/// <summary>
	/// Closes any item detail popup, then dispatches to the submenu handler. _NowPosition is
	/// assigned afterwards for every value, including ones with no case, so eInscription, for
	/// example, changes the position without opening anything.
	/// </summary>
	public void OpenSmithyMenu(eSmithyPosition eSmithyMenu, Teldetec.COMMON.ITEM clItem, long i64HeroID)
	{
		// 팝업창을 닫는다.
		UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
		switch (eSmithyMenu)
		{
			case eSmithyPosition.eStrength:
				BtnClick_Strength(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemCompose:
				BtnClick_ItemCompose(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemEvolution:
				BtnClick_Evolution(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemTranscend:
				BtnClick_Transcend(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemAwake:
				BtnClick_Awake(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemOptionChange:
				BtnClick_OptionChange(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemSetChange:
				BtnClick_SetChange(clItem, i64HeroID);
				break;
			case eSmithyPosition.eItemDismantle:
				BtnClick_Dismantle(clItem, i64HeroID);
				break;
			case eSmithyPosition.eWeaponChange:
				BtnClick_WeaponChange(clItem, i64HeroID);
				break;
		}

		_NowPosition = eSmithyMenu;
	}

	/// <summary>
	/// True only at eMain with the item picker and the seven submenu forms looked up below all
	/// hidden or absent. Forms not checked here, such as dismantle or set change, do not affect the
	/// result.
	/// </summary>
	public bool IsMainPosition()
	{
		if (_NowPosition != eSmithyPosition.eMain)
		{
			return false;
		}

		if (_uiSmithyItemSelect != null && _uiSmithyItemSelect.Visible == true)
		{
			return false;
		}

		UISmithy_Strength3 uiStrength = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
		if (uiStrength != null && uiStrength.Visible == true)
		{
			return false;
		}
		UISmithy_Item_Compose uiItemCompose = UIFormManager.Instance.FindUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose");
		if (uiItemCompose != null && uiItemCompose.Visible == true)
		{
			return false;
		}
		UISmithy_Item_Evolution uiItemEvolution = UIFormManager.Instance.FindUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution");
		if (uiItemEvolution != null && uiItemEvolution.Visible == true)
		{
			return false;
		}
		UISmithy_Item_Transcend uiItemTranscend = UIFormManager.Instance.FindUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend");
		if (uiItemTranscend != null && uiItemTranscend.Visible == true)
		{
			return false;
		}
		UISmithy_Item_Awake uiItemAwake = UIFormManager.Instance.FindUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake");
		if (uiItemAwake != null && uiItemAwake.Visible == true)
		{
			return false;
		}
		UISmithy_Item_Option uiItemOption = UIFormManager.Instance.FindUIForm<UISmithy_Item_Option>("Smithy_Item_Option");
		if (uiItemOption != null && uiItemOption.Visible == true)
		{
			return false;
		}
		UISmithy_WeaponChange uiWeaponChange = UIFormManager.Instance.FindUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
		if (uiWeaponChange != null && uiWeaponChange.Visible == true)
		{
			return false;
		}
		return true;
	}
}
