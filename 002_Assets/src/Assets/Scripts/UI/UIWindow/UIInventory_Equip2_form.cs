/*
 * Runs an equipment-change screen. A hero is picked from soldier cards, its 3D model is downloaded
 * from an asset bundle and posed in a view, and item detail, comparison or wearable-list popups
 * are opened for its equipment slots. The field _eHeroItemEquipState records which sub-view is
 * active. The click handlers move it forward, and BtnClick_Back steps it back, closing the form
 * from Main or ViewHeroInfo. _selectedSoldierCard and _selectedSerialNumber hold the current hero,
 * which the item and lineup handlers read. Item, ability and hero-info objects are taken from
 * Core.Memory.ObjectPools for lookups and handed back with Release.
 */
using UnityEngine;
using Teldetec.Framework.Stage;

public class UIInventory_Equip2 : UIForm
{
	#region ENUM
	/// <summary>
	/// Remembers which sub-view the detail view was entered from, so BtnClick_Back can return to
	/// it; it is written only in BtnClick_HeroDetailInfo.
	/// </summary>
	public enum eDetailInfoState
	{
		eHeroList = 0,
		eItemList = 1,
	}
	#endregion ENUM

	#region UIControl
	private UITexture _texBG;
	private Transform _trViewportTopLeft;
	private Transform _trViewportBottomRight;

	private GameObject _goCharacter3DModel;
	private UISoldierCard _selectedSoldierCard;
	/// <summary>
	/// Copied from the card in BtnClick_HeroCard and reset to 0 in Open and Close; GetHeroInfoByID
	/// uses it as the hero ID when the wearable list is built.
	/// </summary>
	private long _selectedSerialNumber;//선택된 캐릭터의 SerialNumber

	/// <summary>
	/// Open sets Main, a card click sets ViewHeroInfo, the equip-change handlers set ItemEquip and
	/// the detail button sets ViewHeroInfoDetail; BtnClick_Back branches on it.
	/// </summary>
	private Define.eHeroItemEquipState _eHeroItemEquipState;
	private eDetailInfoState _eDetailInfoState;

	/// <summary>
	/// Written by the smithy popup through BtnClick_EquipUseItem and read by
	/// BtnClick_ChangeUseItem, which does nothing while it is null; Open clears it.
	/// </summary>
	private Teldetec.COMMON.ITEM _selectedUseItem;
	#endregion UIControl

	public UISoldierCard SelectedSoldierCard
	{
		get
		{
			return _selectedSoldierCard;
		}
	}
	public long SelectedSerialNumber
	{
		get
		{
			return _selectedSerialNumber;
		}
	}

	#region Interface Abstract Function
	/// <summary>
	/// The three bound objects are the background texture and the two viewport corners that Open
	/// hands to ViewUIManager to frame the 3D view.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl<UITexture>(ref _texBG, "TextureBg");
		BindControl<Transform>(ref _trViewportTopLeft, "Viewport_TopLeft");
		BindControl<Transform>(ref _trViewportBottomRight, "Viewport_BottomRight");
	}
	
	public override void BindUIEvents()
	{
	}

	public override void Init()
	{
		base.Init();

		// 배경 이미지 - 지점 건설로 temp
		string szImagePath = MelreLix.StringBuilder.StringFormat("{0}texture_equipchangebg{1}.assetbundle", new object[]{ "bundle/ui_image/bg/" , TsPlatform.GetPlatformPostfix()});

		// The path is a fixed bundle folder plus the platform postfix; the texture is assigned
		// only when a load result comes back, and the background is hidden either way on the next
		// line.
		Texture2D texImage = MelreLix.ScreenUtility.GetTextureAtFile(szImagePath, _texBG, null);
		if (texImage != null)
		{
			_texBG.mainTexture = texImage;
		}

		_texBG.gameObject.SetActive(false);
	}
	
	public override void Open()
	{
		base.Open();

		// Switches to the team-edit light probe for the model view; Close switches back to the
		// default probe.
		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit);
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Inventory, _trViewportTopLeft, _trViewportBottomRight);
		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1001.ToString()), BtnClick_Back);
		// Resetting selection, model and state here means a reopened form starts with no hero
		// selected and no model left over from the last visit.
		_selectedSerialNumber = 0;
		_selectedSoldierCard = null;
		if (_goCharacter3DModel != null)
		{
			Destroy(_goCharacter3DModel);
		}
		_goCharacter3DModel = null;
		_eHeroItemEquipState = Define.eHeroItemEquipState.Main;
		_selectedUseItem = null;
	}

	/// <summary>
	/// A system close goes through the same path as the back button, so the state machine and title
	/// stack stay in step, and then Closing is cleared.
	/// </summary>
	public override void CallbackClose()
	{
		BtnClick_Back();
		Closing = false;
	}
	
	/// <summary>
	/// Opens the form by prefab name under the 2D UI root and then repeats the view, title and
	/// selection reset that Open performs on this instance.
	/// </summary>
	public void OpenFromInventory(Teldetec.COMMON.ITEM item)
	{
		UIFormManager.Instance.OpenUIForm<UIInventory_Equip2>("Lobby_EquipChange_2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Inventory, _trViewportTopLeft, _trViewportBottomRight);
		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1001.ToString()), BtnClick_Back);
		_selectedSerialNumber = 0;
		_selectedSoldierCard = null;
		if (_goCharacter3DModel != null)
		{
			Destroy(_goCharacter3DModel);
		}
		_goCharacter3DModel = null;
		_eHeroItemEquipState = Define.eHeroItemEquipState.Main;
		_selectedUseItem = null;
	}

	public override void Close()
	{
		base.Close();
		// Restores the default probe that Open replaced before the model is destroyed.
		LightProbeSwitcher.Instance.SwitchDefaultProbe();
		if (_goCharacter3DModel != null)
		{
			Destroy(_goCharacter3DModel);
		}

		// Picks where the user lands. A visible smithy form gets its bottom menu back and chat
		// hidden. Otherwise the lobby main UI and camera are restored, and with no lobby the
		// quest-complete display is shown.
		UIIndoorSmithy smithyForm = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
		if (smithyForm != null && smithyForm.Visible)
		{
			smithyForm.SetBottomMenuOnOff(true);
			foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
			// This early return skips the reset of _selectedSerialNumber at the end of the method.
			return;
		}
		else if (UILobby.Instance != null)
		{
			UILobby.Instance.SetUILobbyMain(true);
			UILobby.Instance.SetMainCamera(true);
		}
		else
		{
			User.Instance.ShowQuestComplete();	// 퀘스트가 가능한 경우.
		}

		_selectedSerialNumber = 0;
	}

	/// <summary>
	/// Moves the view camera to the Inventory preset, enters ViewHeroInfo and re-applies the
	/// selection mark to the current card by clearing and setting it.
	/// </summary>
	public void SetHeroList()
	{
		foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Inventory);

		_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfo;
		
		if(_selectedSoldierCard != null)
			_selectedSoldierCard.SetSelect(false);

		if(_selectedSoldierCard != null)
			_selectedSoldierCard.SetSelect(true);
	}	

	private void BtnClick_HeroCard(UISoldierCard solCard)
	{
		// Clicking the card that is already selected is ignored, so the model is not downloaded
		// again.
		if (_selectedSoldierCard != null && _selectedSoldierCard == solCard)
		{
			return;
		}

		_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfo;
		if (_selectedSoldierCard == null)
		{
			// The information sound plays only for the first selection, when no card was selected
			// before.
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "WINDOW", "INFORMATION", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		}
		if (_selectedSoldierCard != null)
		{
			// The previous card is deselected before the new one is stored, so only one card shows
			// as selected.
			_selectedSoldierCard.SetSelect(false);
		}
		_selectedSoldierCard = solCard;
		// Load3DModel is called after this with the card's CharKind; the model appears later, when
		// the download callback runs.
		_selectedSerialNumber = _selectedSoldierCard.HeroSerialNumber;
		_selectedSoldierCard.SetSelect(true);

		// 3D Model Load
		Load3DModel(_selectedSoldierCard);
	}
	
	/// <summary>
	/// Selects the hero and then looks up what that hero wears in the slot given by
	/// item.i16ItemPos. When something is worn, the detail popup compares the two items and the
	/// hero's current ability against the ability after the change. Otherwise it shows plain item
	/// info.
	/// </summary>
	private void BtnClick_HeroCardForEffect(UISoldierCard solCard, Teldetec.COMMON.ITEM item)
	{
		BtnClick_HeroCard(solCard);

		Teldetec.COMMON.ITEM itemTemp = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
		if (User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(solCard.HeroSerialNumber, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)item.i16ItemPos, ref itemTemp))
		{
			UIItemDetailViewManager itemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (itemDetailView != null)
			{
				NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(solCard.CharKind);
				itemDetailView.SelectHeroSerial = solCard.HeroSerialNumber;
				itemDetailView.SetItemCompare(item, itemTemp, charInfo.eWeaponType, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)item.i16ItemPos);

				Teldetec.COMMON.ITEM_ABILITY preItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
				User.Instance.ItemInventory.GetEquipItemAbility(solCard.HeroSerialNumber, preItemAbility);

				Teldetec.COMMON.ITEM_ABILITY changeItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
				User.Instance.ItemInventory.GetChangeEquipItemAbility(solCard.HeroSerialNumber, item.i64ItemID, item, changeItemAbility);

				itemDetailView.SetCompareAbillity(changeItemAbility, preItemAbility);

				Core.Memory.ObjectPools.Release(preItemAbility);
				Core.Memory.ObjectPools.Release(changeItemAbility); 
			}
		}
		else
		{
			UIItemDetailViewManager itemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (itemDetailView != null)
			{
				NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(solCard.CharKind);
				itemDetailView.SelectHeroSerial = solCard.HeroSerialNumber;
				itemDetailView.SetInfo(item, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)item.i16ItemPos, charInfo.eWeaponType, UIItemDetailViewManager.eWINDOW_STATE.NORMAL, UIItemDetailViewManager.eWindowPosition.eNormal, Teldetec.COMMON.eUI_FORM.INVENTORY, 0);
			}
		}
		// The pooled lookup item is returned on both branches, after the popup has been filled
		// from it.
		Core.Memory.ObjectPools.Release(itemTemp); 
	}
	
	private void BtnClick_HeroDetailInfo()
	{
		// Pressing detail again while already in the detail view acts as Back.
		if (_eHeroItemEquipState == Define.eHeroItemEquipState.ViewHeroInfoDetail)
		{
			BtnClick_Back();
			return;
		}
		if (_selectedSoldierCard == null)
			return;

		// The state being left is saved so Back can restore it; from any other state
		// _eDetailInfoState keeps its previous value.
		if (_eHeroItemEquipState == Define.eHeroItemEquipState.ViewHeroInfo)
			_eDetailInfoState = eDetailInfoState.eHeroList;
		else if (_eHeroItemEquipState == Define.eHeroItemEquipState.ItemEquip)
			_eDetailInfoState = eDetailInfoState.eItemList;

		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1002.ToString()), BtnClick_Back);
		_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfoDetail;
		Transform camTrans = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraTransform();
		if(camTrans != null)
		{
			// The helper object is parented to the camera's parent so its localPosition gives the
			// target in that parent's space. For example, a camera at world (10, 2, 5) gets a
			// target of (9.3, 2, 5), moved 0.7 units along world X.
			GameObject camPos = new GameObject();
			camPos.transform.parent = camTrans.parent;
			camPos.transform.position = camTrans.position + new Vector3(-0.7f, 0, 0);
			foundation.NrTSingleton<ViewUIManager>.Instance.SetTweenPosition(camPos.transform.localPosition, 0.5f, null);

			Quaternion rot = camTrans.localRotation;
			// Adds 19 degrees of yaw to the current local rotation; both tweens run for 0.5
			// seconds.
			rot.eulerAngles = camTrans.localRotation.eulerAngles + new Vector3(0.0f, 19.0f, 0.0f);
			foundation.NrTSingleton<ViewUIManager>.Instance.SetTweenRotation(rot, 0.5f, null);
		}		
	}

	/// <summary>
	/// Enters ItemEquip with its own title and tweens the camera back to the Inventory preset;
	/// nothing happens without a selected hero.
	/// </summary>
	private void BtnClick_ChangeEquipItem()
	{
		if (_selectedSoldierCard == null)
		{
			return;
		}
		//장비 아이템 확인
		_eHeroItemEquipState = Define.eHeroItemEquipState.ItemEquip;
		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1003.ToString()), BtnClick_Back);
		InitCameraRotation();
	}

	/// <summary>
	/// Does the same as BtnClick_ChangeEquipItem; posType defaults to the inventory equipment
	/// position type.
	/// </summary>
	private void ChangeEquipItemList( Teldetec.COMMON.eITEM_POSTYPE posType = Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT )
	{
		if( _selectedSoldierCard == null )
		{
			return;
		}
		//장비 아이템 확인
		_eHeroItemEquipState = Define.eHeroItemEquipState.ItemEquip;
		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1003.ToString()), BtnClick_Back);
		InitCameraRotation();
	}
	
	/// <summary>
	/// Sends an item-move request that equips _selectedUseItem on the selected hero in the given
	/// slot. It returns early when the hero serial is 0 or no use item has been chosen.
	/// </summary>
	private void BtnClick_ChangeUseItem(Teldetec.COMMON.eEQUIPITEM_POSTYPE equipItemPosType)
	{
		if( _selectedSoldierCard.HeroSerialNumber == 0 )
			return;

		if (_selectedUseItem == null)
			return;

		User.Instance.Send_GS_ITEM_MOVE_REQ(_selectedSoldierCard.HeroSerialNumber, (byte)Teldetec.COMMON.eITEM_MOVE_CONTENT.HERO_EQUIP,
			(short)equipItemPosType, _selectedUseItem, Teldetec.COMMON.eITEM_MOVE_CONTENT.NORMAL);
	}

	/// <summary>
	/// Builds a new single-battle lineup from the current one. The selected hero becomes the
	/// leader, the old leader moves into the slot the selected hero held, and slots whose hero has
	/// the same Kind as the selected card are emptied. The result is sent to the server.
	/// </summary>
	private void BtnClick_ChangeLeader()
	{
		cl_BATTLESTATE_HERO battleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO (Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle);

		// If the selected hero is already in index 0, the leader position, no request is sent.
		if (_selectedSoldierCard.HeroSerialNumber == battleState.i64HeroID [ 0 ])
		{
			//selectedSoldierCard가 리더와 같으면 pass
			return;
		}

		//리더와 selectedSoldierCard의 무기타입이 같다면 selectedSoldierCard와 원래 리더가 있던 슬롯의 아이디값을 바꿔서 배틀스테이트 변경요청 패킷 보내기
		byte checkTargetBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber (Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle, _selectedSoldierCard.HeroSerialNumber);
		// Compared below with clHeroInfo.Kind of each lineup member to find heroes of the same
		// kind.
		int checkCharKind = _selectedSoldierCard.CharKind;

		User.clBattleState_Info battleStateInfo = new User.clBattleState_Info ();
		battleStateInfo.i32BattleStateType = 0;

		//리더는 항상 존재하니까
		battleStateInfo.arrI64HeroID [0] = _selectedSoldierCard.HeroSerialNumber;

		// Copies the 7 lineup entries, then patches the swap slot and clears duplicates.
		for (int i = 0; i < 7; ++i)
		{
			//현재 배치 상태를 받아와서 다시 입력
			battleStateInfo.arrI64HeroID [i] = battleState.i64HeroID [i];

			// Battle slots are 1-based while the array is 0-based. A hero in slot 3 makes index 2
			// receive the old leader's ID. The byte subtraction is done in int, so a slot value of
			// 0 gives -1 and matches no index.
			if (checkTargetBattleSlot - 1 == i)
			{
				battleStateInfo.arrI64HeroID [checkTargetBattleSlot - 1] = battleState.i64HeroID [ 0 ];
				// Continuing skips the same-kind check, so the swapped-in old leader is never
				// cleared.
				continue;
			}

			//동일 무기가 있는지 확인하자
			Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID (battleState.i64HeroID [i]);
			int changedCharKind = 0;

			if (heroInfo != null)
			{
				changedCharKind = heroInfo.Kind;

				if (changedCharKind == checkCharKind)
				{
					//동일 무기 존재
					battleStateInfo.arrI64HeroID [i] = 0;
				}
			}
		}

		User.Instance.Send_GS_BATTLESTATE_HERO_REQ (battleStateInfo);
	}

	/// <summary>
	/// Returns from equip change to the hero-info view with the matching title and camera preset.
	/// </summary>
	private void BtnClick_EquipChange()
	{
		_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfo;
		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetText("interface", 1001.ToString()), BtnClick_Back);
		InitCameraRotation();
	}
	
	private void BtnClick_Back()
	{
		// The title stack is popped first in every state, matching the OpenNewTitle call made on
		// each forward step.
		UIFormManager.Instance.MoveBackTitle();
		switch(_eHeroItemEquipState)
		{
		// From Main or hero info, Back leaves the screen: chat is reinitialised, this form closes
		// and the view and camera return to the lobby.
		case Define.eHeroItemEquipState.Main:
		case Define.eHeroItemEquipState.ViewHeroInfo:
			// 2014.02.24 - 서버 합본 : 이전, 아이템 강화/합성 -> 장비교체 -> 뒤로 가기로 돌아온 경우. 폼이 딱 소환되지 않으면 채팅 닫기.
			foundation.NrTSingleton<NrChattingManager>.Instance.InitChattingUI();
			UIFormManager.Instance.CloseUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby, null, null);
			UILobby.Instance.SetMainCamera(true);
			break;
		// Detail returns to whichever view it was opened from and tweens the camera back, undoing
		// the offset and yaw from BtnClick_HeroDetailInfo.
		case Define.eHeroItemEquipState.ViewHeroInfoDetail:
			switch(_eDetailInfoState)
			{
			case eDetailInfoState.eHeroList:
				_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfo;
				break;
			case eDetailInfoState.eItemList:
				_eHeroItemEquipState = Define.eHeroItemEquipState.ItemEquip;
				break;
			}
			InitCameraRotation();
			break;
		// ItemEquip steps back to hero info without moving the camera.
		case Define.eHeroItemEquipState.ItemEquip:
			_eHeroItemEquipState = Define.eHeroItemEquipState.ViewHeroInfo;
			break;
		}
	}
	#endregion Interface Abstract Function

	private void Load3DModel(UISoldierCard solCard)
	{
		// With no table entry the selection is cleared, so the download callback later discards
		// any model.
		NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(solCard.CharKind);
		if (tableCharInfo == null)
		{
			Debug.LogError("character info is null!!");
			_selectedSoldierCard = null;
			return;
		}

		//캐릭터 3d 모델 높낮음 처리
		string bundleName = MelreLix.StringBuilder.StringFormat("{0}_mobile{1}.assetbundle"
			, new object[] {tableCharInfo.szModelpath, TsPlatform.GetPlatformfixByLeader() });

		// Character 둘러보기
		TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(bundleName, TsBundle.Option.defaultStackName);
		item.SetCallback(_CompleteDownloadCallback, null);
		item.SetItemType(TsBundle.ItemType.GAMEOBJECT);
		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.FOREGROUND, true);
	}

	/// <summary>
	/// Runs when the bundle is ready and does nothing if the bundle can't be accessed. Any earlier
	/// model is destroyed before the new one is created, so one model is shown at a time.
	/// </summary>
	private void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.canAccessAssetBundle)
		{
			if (_goCharacter3DModel != null)
			{
				Destroy(_goCharacter3DModel);
			}
			_goCharacter3DModel = Instantiate(wItem.mainAsset) as GameObject;

			if (_goCharacter3DModel != null)
			{
				//무기에 따른 ani배정
				Char_Define.eCharAnimationType charAniType = Char_Define.eCharAnimationType.Stay1;

				NrTableCharInfo tableCharInfo = null;
				// If the selection was cleared while downloading, the new model is destroyed at
				// once.
				if (_selectedSoldierCard != null)
				{
					tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_selectedSoldierCard.CharKind);
				}
				else
				{
					Destroy(_goCharacter3DModel.gameObject);
					return;
				}

				//WeaponType에 따른 애니메이션 출력
				if( tableCharInfo._CharAniInfo != null )
				{
					// Stay1 is the default idle; BStay1 is used when the character's animation
					// info does not contain Stay1.
					if(tableCharInfo._CharAniInfo.IsAnimation( ActorManager.Instance.GetCharAniType( charAniType ) ) == false )
					{
						charAniType = Char_Define.eCharAnimationType.BStay1;
					}
				}

				Animator m_kAnimator = _goCharacter3DModel.GetComponent<Animator>();
				if (m_kAnimator != null)
				{
					int nState = ActorManager.Instance.GetCharAniHash(charAniType);
					// Plays the chosen state on layer 0 from its start.
					m_kAnimator.Play(nState, 0, 0.0f);
				}
				
				//position setting
				_goCharacter3DModel.transform.Rotate(0f, 9.4f, 0f);
				_goCharacter3DModel.transform.localPosition = new Vector3(97.44f, 36.143f, 107.09f);

				NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_selectedSoldierCard.CharKind);
				GameObject goShadow = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/Prefabs/cshadow/Shadow", _goCharacter3DModel.transform, true);
				goShadow.transform.localPosition = Vector3.zero;
				// The shadow is centred under the model and scaled by the character's table scale.
				goShadow.transform.localScale *= charInfo.fScale;

				if (TsPlatform.IsEditor)
				{
					MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_goCharacter3DModel);
				}

				// 캐릭터에 달린 충돌체 해제.
				BoxCollider tmpBoxCol = _goCharacter3DModel.GetComponentInChildren<BoxCollider>();
				if (tmpBoxCol != null)
					tmpBoxCol.gameObject.SetActive(false);
			}
			else
				Debug.LogError("_root3DGameObject is null");
		}
	}
	
	/// <summary>
	/// Reads the inventory item actually stored at the clicked position. Hero effect-up items open
	/// the smithy detail, whose equip callback stores the item in _selectedUseItem. Other items are
	/// compared with what the hero wears in that slot, or shown alone when the slot is empty.
	/// </summary>
	public void SetEquipItem(UIInventory_Item item)
	{
		if(_selectedSoldierCard != null)
		{
			//현재 장착 아이템
			Teldetec.COMMON.ITEM itemTemp = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();

			Teldetec.COMMON.ITEM m_tempitem = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();

			User.Instance.ItemInventory.GetItembyIdx((Teldetec.COMMON.eITEM_POSTYPE)item.Item.i16PosType, item.Item.i16ItemPos, ref m_tempitem);
			
			NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_selectedSoldierCard.CharKind);
			Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.Item.i32ItemUnique);

			// An item with no info entry opens nothing.
			if (itemInfo == null)
				return;
			
			if (itemInfo.eItemType == Teldetec.COMMON.eItem_Type.eITEM_HERO_EFFECT_UP)
			{
				UISmithyItemDetail itemDetailView = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)");
				
				if (itemDetailView != null)
				{
					itemDetailView.SetData(m_tempitem, item.EquipItemPosType, item.Item.i16ItemPos, _selectedSoldierCard.HeroSerialNumber,
						UIItemDetailManager.eWindowState.eInventoryEquip);
					itemDetailView.OnClickEquipUseItem = BtnClick_EquipUseItem;
				}
			}

			else
			{
				UIItemDetailViewManager itemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
				
				if (itemDetailView != null)
				{
					itemDetailView.SelectHeroSerial = _selectedSoldierCard.HeroSerialNumber;
					if (User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_selectedSoldierCard.HeroSerialNumber
						, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)item.Item.i16ItemPos, ref itemTemp))
					{
						itemDetailView.SetItemCompare(m_tempitem, itemTemp, charInfo.eWeaponType, item.EquipItemPosType);
						//아이템 비교창
						Teldetec.COMMON.ITEM_ABILITY preItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
						User.Instance.ItemInventory.GetEquipItemAbility(_selectedSoldierCard.HeroSerialNumber, preItemAbility);
						
						Teldetec.COMMON.ITEM_ABILITY changeItemAbility = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM_ABILITY>();
						// The change ability is computed from itemTemp, the item the hero
						// currently wears in that slot.
						User.Instance.ItemInventory.GetChangeEquipItemAbility(_selectedSoldierCard.HeroSerialNumber, itemTemp.i64ItemID, itemTemp, changeItemAbility);
						
						itemDetailView.SetCompareAbillity(changeItemAbility, preItemAbility);
						Core.Memory.ObjectPools.Release(preItemAbility);
						Core.Memory.ObjectPools.Release(changeItemAbility); 
					}
					else
					{
						//item info창
						itemDetailView.SetInfo(m_tempitem, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)item.Item.i16ItemPos, charInfo.eWeaponType
							, UIItemDetailViewManager.eWINDOW_STATE.NORMAL, UIItemDetailViewManager.eWindowPosition.eNormal, Teldetec.COMMON.eUI_FORM.INVENTORY, 0);
					}
				}
			}
			Core.Memory.ObjectPools.Release(itemTemp); 
			Core.Memory.ObjectPools.Release(m_tempitem);
		}
	}

	/// <summary>
	/// A nonzero ItemUnique means the slot holds an item, and its detail opens. A zero ItemUnique
	/// opens the wearable list for that slot in the right panel.
	/// </summary>
	public void OpenHeroItemDetail( UIInventory_Item item )
	{
		if(item.ItemUnique != 0)
		{
			Teldetec.COMMON.ITEM itemTemp = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
			Teldetec.COMMON.eEQUIPITEM_POSTYPE equipItemPosType = item.EquipItemPosType;
			if(User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_selectedSoldierCard.HeroSerialNumber, equipItemPosType, ref itemTemp))
			{
				Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.Item.i32ItemUnique);

				if (itemInfo == null)
					return;

				if (itemInfo.eItemType == Teldetec.COMMON.eItem_Type.eITEM_HERO_EFFECT_UP)
				{
					UISmithyItemDetail itemDetailView = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)");
				
					if (itemDetailView != null)
					{
						itemDetailView.SetData(itemTemp, equipItemPosType, item.Item.i16ItemPos, _selectedSoldierCard.HeroSerialNumber, UIItemDetailManager.eWindowState.eEquiped);
					}
				}
				else
				{
					UIItemDetailViewManager itemDetailView = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
					
					if(itemDetailView != null)
					{
						itemDetailView.SelectHeroSerial = _selectedSoldierCard.HeroSerialNumber;
						// Weapon type 0 is passed here instead of the hero's table weapon type.
						itemDetailView.SetInfo(itemTemp, equipItemPosType, (Teldetec.COMMON.eWEAPON_TYPE)0
							, UIItemDetailViewManager.eWINDOW_STATE.NORMAL, UIItemDetailViewManager.eWindowPosition.eNormal, Teldetec.COMMON.eUI_FORM.INVENTORY, 0); 
					}
				}
			}
			Core.Memory.ObjectPools.Release(itemTemp); 

		}
		else
		{
			UIWearableItemList wearbleItemList = UIFormManager.Instance.GetUIForm<UIWearableItemList>("WearableItemList_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (wearbleItemList != null)
			{
				Teldetec.COMMON.clHeroInfo sp_hero = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
				User.Instance.HerosInvetory.GetHeroInfoByID(_selectedSerialNumber, ref sp_hero);

				// Kind above 0 means the lookup filled in a hero; with no hero no list is shown.
				if (sp_hero.Kind > 0)
				{
					if (wearbleItemList.SetItemList(sp_hero, item.EquipItemPosType, UIWearableItemList_Dlg.ePanelPosition.ePosRight))
					{
						wearbleItemList.Open();
					}
					else
					{
						// A notify text is shown for 2.5 seconds when SetItemList returns false.
						UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 47.ToString()), 2.5f);
					}
				}

				Core.Memory.ObjectPools.Release(sp_hero);
			}
		}
	}
	
	public void RenewalAbility(long charSerial)
	{
	}

	public void SetHeroAbilityforServer()
	{
	}
	
	/// <summary>
	/// Stores the item picked in the smithy popup for the next BtnClick_ChangeUseItem.
	/// </summary>
	private void BtnClick_EquipUseItem(Teldetec.COMMON.ITEM item)
	{
		_selectedUseItem = item;
	}

	/// <summary>
	/// Opens the wearable list for the given slot, like the empty-slot branch of
	/// OpenHeroItemDetail, but in the left panel.
	/// </summary>
	private void BtnClick_ChangeEquiped(Teldetec.COMMON.eEQUIPITEM_POSTYPE equipItemPosType)
	{
		UIWearableItemList wearbleItemList = UIFormManager.Instance.GetUIForm<UIWearableItemList>("WearableItemList_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (wearbleItemList != null)
		{
			Teldetec.COMMON.clHeroInfo sp_hero = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
			User.Instance.HerosInvetory.GetHeroInfoByID(_selectedSerialNumber, ref sp_hero);

			if (sp_hero.Kind > 0)
			{
				if (wearbleItemList.SetItemList(sp_hero, equipItemPosType, UIWearableItemList_Dlg.ePanelPosition.ePosLeft))
				{
					wearbleItemList.Open();
				}
				else
				{
					UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 47.ToString()), 2.5f);
				}
			}

			Core.Memory.ObjectPools.Release(sp_hero);
		}
	}

	/// <summary>
	/// Tweens the camera over 0.5 seconds to the Inventory preset position and rotation. The helper
	/// object turns the preset world position into a local position under the camera's parent, as
	/// the tween expects.
	/// </summary>
	public void InitCameraRotation()
	{
		Transform camTrans = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraTransform();
		if(camTrans != null)
		{
			GameObject camPos = new GameObject();
			#region InitCameraRotation Position SetTween
			camPos.transform.parent = camTrans.parent;
			Vector3 camPose = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraPosition(Define.eViewUICameraPosition.Inventory);
			camPos.transform.position = camPose;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetTweenPosition(camPos.transform.localPosition, 0.5f, null);
			#endregion InitCameraRotation Position SetTween
			Quaternion rot = camTrans.localRotation;
			Vector3 camRot = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraRotation(Define.eViewUICameraPosition.Inventory);
			rot.eulerAngles = camRot;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetTweenRotation(rot, 0.5f, null);
		}		
	}
}
