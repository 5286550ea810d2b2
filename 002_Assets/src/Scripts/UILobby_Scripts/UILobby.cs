/*
 * Drives the lobby screen of a Unity scene: it opens, shows, hides and closes the lobby's UI forms
 * through UIFormManager, switches the lobby camera, and routes building entry to one handler per
 * building. Entry runs OpenIndoor, then optionally a screen fade, then OpenBuildingIndoor, which
 * calls the handler stored in _arEnterBuilding at the building's table unique. Exit runs
 * ExitBuildingFadeInOut, which times fade-out, form teardown and fade-in with Invoke. The
 * component also sends lobby stay and raid-invite packets, and keeps the fog settings captured in
 * OpenUI so SetRenderSettings can restore them later.
 */
using MelreLix;
using Core;
using Teldetec.COMMON;
using InHouse.Framework;
using Core.NavMeshPlus;
using PROTOCOL;
using PROTOCOL.GAME;
using foundation;
using System;
using TsBundle;
using UnityEngine;
using System.Collections;using System.Collections.Generic;

public class UILobby : MonoBehaviour 
{
	/// <summary>
	/// GameObject name that the Instance getter searches for when no instance is cached.
	/// </summary>
	public const	string		NAME = "UILobby";
	/// <summary>
	/// Cached component; filled only by the Instance getter in this class. OpenUI does nothing
	/// while it is still null.
	/// </summary>
	public static	UILobby		_instance = null;

	public int SelectedBuildingUnique { get; set; }

	#region UILobby3 Variable
	private			int					_selectedBuildingUnique = 0;

	/// <summary>
	/// While false, SendToServerForStop sends a lobby stay packet. BtnClick_EnterBuilding resets it
	/// to false.
	/// </summary>
	public			bool	BtnClick_LobbyMap = false;
	/// <summary>
	/// Table row of the building being entered. OpenIndoor, VerifyBuildingInfo and Open_Post set
	/// it, and ExitBuildingFadeInOut clears it to null. SetUILobbyMain(false) and _MoveToBuilding
	/// read it.
	/// </summary>
	public NrTableBuildInfo		BuildingInfo		{	get { return _buildingInfo; }
														set { _buildingInfo = value; }
												}
	/// <summary>
	/// Content to open inside the building. Open_Shop and Open_GuildCamp read it after OpenIndoor
	/// has stored it.
	/// </summary>
	public Teldetec.COMMON.eENTERCONTENT		EnterContent		{ get { return m_eEnterContent; } set { m_eEnterContent = value; } }
	public Camera				MainCamera			{	get { return _mainCamera; }
														}



	/// <summary>
	/// Number of slots in _entryArry not yet drawn by GetEntryPosition. InitEntryArry resets it to
	/// the array length.
	/// </summary>
	private			int					_entryArryCount = 0;
	private			NrTableBuildInfo	_buildingInfo	= null;
	private			Teldetec.COMMON.eENTERCONTENT m_eEnterContent	= Teldetec.COMMON.eENTERCONTENT.NONE;
	private			Camera				_mainCamera	= null;
	private			UILobbyMain			_tLobbyMain	= null;
	private			UIContentsNotification			_tContentNotice	= null;
	private			UINames				_tNames			= null;

	/// <summary>
	/// Fog values captured in OpenUI. SetRenderSettings writes them back, but only when the start
	/// distance is non-zero.
	/// </summary>
	private			Color				_fogColor;
	private			float				_fogStartDistance = 0f;
	private			float				_fogEndDistance    = 0f;

	/// <summary>
	/// Pending raid invitation saved by SetInvitedRaid. A unique of zero or less makes RaidInviteOk
	/// and RaidInviteCancel return without sending anything.
	/// </summary>
	private			long				_raidUnique		= 0L;
	private			int					_raidMapid		= 0;
	private			byte				_raidPartyType  = 0;

	/// <summary>
	/// Duration of the last indoor fade-out, stored by OpenBuildingIndoorFadeInOut.
	/// </summary>
	private			float				_fadeInOut;

	/// <summary>
	/// Slot pool for GetEntryPosition: eight indices that are drawn at random without repeating.
	/// </summary>
	private			int[]				_entryArry		= new int[8];
	/// <summary>
	/// Building handlers indexed by the building table's iUnique, which must lie in 0..20. Slot 8
	/// and the unassigned slots 18 and 19 stay null, so those buildings open nothing.
	/// </summary>
	private			_delEnterBuilding[]	_arEnterBuilding = new _delEnterBuilding[21];
	#endregion

	/// <summary>
	/// Lazy lookup: returns the cached component, otherwise finds the GameObject named NAME and
	/// caches its UILobby. Returns null when that object is absent.
	/// </summary>
	public static	UILobby		Instance
	{
		get
		{
			if( _instance != null )
				return _instance;

			GameObject obj = GameObject.Find( NAME );
			if( obj != null )
				_instance = obj.GetComponent<UILobby>();

			return _instance;
		}
    }

	private string	mapPath = string.Empty;

	#region UILobby3 Function

	/// <summary>
	/// Fills the handler table before any entry can occur. Slots 1 and 2 share Open_Challenge.
	/// Open_PVP, Open_SecretStore and Open_GuideQuest are not reachable through the table.
	/// </summary>
	private	void	Awake()
	{
		_arEnterBuilding[ 0] = new _delEnterBuilding( Open_Scenario		);
		_arEnterBuilding[ 1] = new _delEnterBuilding( Open_Challenge	);
		_arEnterBuilding[ 2] = new _delEnterBuilding( Open_Challenge	);
		_arEnterBuilding[ 3] = new _delEnterBuilding( Open_Shop			);
		_arEnterBuilding[ 4] = new _delEnterBuilding( Open_Inn			);
		_arEnterBuilding[ 5] = new _delEnterBuilding( Open_Smithy		);
		_arEnterBuilding[ 6] = new _delEnterBuilding( Open_Inventory	);
		_arEnterBuilding[ 7] = new _delEnterBuilding( Open_Post			);
		_arEnterBuilding[ 8] = null;
		_arEnterBuilding[ 9] = new _delEnterBuilding( Open_Guild		);
		_arEnterBuilding[10] = new _delEnterBuilding( Open_Achievement	);
		_arEnterBuilding[11] = new _delEnterBuilding( Open_Friend		);
		_arEnterBuilding[12] = new _delEnterBuilding( Open_Barrack	);
		_arEnterBuilding[13] = new _delEnterBuilding( Open_Channel	);
		_arEnterBuilding[14] = new _delEnterBuilding( Open_HeroManagement	);
		_arEnterBuilding[15] = new _delEnterBuilding( Open_Maze	);
		_arEnterBuilding[16] = new _delEnterBuilding( Open_GuildCamp	);
		_arEnterBuilding[17] = new _delEnterBuilding( Open_OptionSetting	);
		_arEnterBuilding[20] = new _delEnterBuilding( Open_ItemExchange	);

		_mainCamera			= Camera.main;
	}

	/// <summary>
	/// Builds the lobby UI: the currency bar refreshed for gold, hearts and PVP points, the main
	/// lobby form, the content notice and the name plates. Each form is cached so a repeated call
	/// reuses it. The notice is opened and guild produce info shown only on its first creation.
	/// </summary>
	public	void	OpenUI()
	{
		if( _instance == null )
			return;

		UILobbyUserInfo tLobbyUserInfo	= UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>( "Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( tLobbyUserInfo != null )
		{
						tLobbyUserInfo.RenewalUserMoney( UILobbyUserInfo.eResourceType.Gold );
						tLobbyUserInfo.RenewalUserMoney( UILobbyUserInfo.eResourceType.Hearts );
						tLobbyUserInfo.RenewalUserMoney( UILobbyUserInfo.eResourceType.PVPPoint );
						tLobbyUserInfo.SetActionPower( eACTIONPOWER_TYPE.eACTION_POWER_HERO_INFO , false );
		}

		// GetUIForm is used here instead of OpenUIForm, and Open is then called explicitly,
		// followed by the switch to lobby location and the user info refresh.
		if( _tLobbyMain == null )
			_tLobbyMain		= UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None );

		if			(_tLobbyMain != null )
		{
			_tLobbyMain.Open();
			_tLobbyMain.SwitchUI_PlayerLocation( ePlayerLocation.Location_Lobby );
			_tLobbyMain.SetUserInfo();
		}

		if( _tContentNotice == null )
		{
			_tContentNotice	= UIFormManager.Instance.GetUIForm<UIContentsNotification>( "ContentsNotification", "UI Root (2D)", TsLoadRequest.LoadType.None );
			_tContentNotice.Open();
			User.Instance.ShowGuildProduceInfo();
		}

		if( _tNames == null )
			_tNames			= UIFormManager.Instance.GetUIForm<UINames>( "NAMES", "UI Root (2D)", TsLoadRequest.LoadType.None );

		// Captures the current camera and fog so later calls to SetRenderSettings can undo fog
		// changes made elsewhere.
		_mainCamera			= Camera.main;
		_fogColor			= RenderSettings.fogColor;
		_fogStartDistance	= RenderSettings.fogStartDistance;
		_fogEndDistance		= RenderSettings.fogEndDistance;

		User.Instance.Init3DLoadContent();
	}

	/// <summary>
	/// Drops the cached form references before closing every lobby form, so nothing keeps pointing
	/// at destroyed forms.
	/// </summary>
	void	OnDestroy()
	{
		_mainCamera		= null;
		_tLobbyMain		= null;
		_tContentNotice	= null;
		_tNames			= null;

		CloseUIForm();
	}

	/// <summary>
	/// Closes the lobby forms and the PVP, guild, challenge, maze and title forms by name, and
	/// hides guild produce info. Closing a form that is not open is left to UIFormManager.
	/// </summary>
	public void CloseUIForm()
	{
		UIFormManager.Instance.CloseUIForm<UILobbyMain>( "Lobby_Main3" );
		UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>( "Lobby_UserInfo" );
		UIFormManager.Instance.CloseUIForm<UIContentsNotification>( "ContentsNotification" );

		User.Instance.HideGuildProduceInfo();

		UIFormManager.Instance.CloseUIForm<UIPVP_LobbyBattleMatch>( "PVP_LOBBY_BattleMatch" );
		UIFormManager.Instance.CloseUIForm<UIPVP_LobbyMain>( "PVP_LOBBY_MAIN" );
		UIFormManager.Instance.CloseUIForm<UIGuild_Suppression>( "Guild_Suppression" );

		UIFormManager.Instance.CloseUIForm<UIPVP_GuildBattleMatch>( "Guild_PVP_BattleMatch" );
		UIFormManager.Instance.CloseUIForm<UIIndoorGuildCamp>( "Lobby_InDoor_GuildCamp" );
		UIFormManager.Instance.CloseUIForm<UILobbyChallenge>( "Lobby_Challenge" );
		UIFormManager.Instance.CloseUIForm<UIMazeBattle_StageSelect>( "Lobby_MazeBattle_StageSelect" );
		UIFormManager.Instance.CloseUIForm<UIPanelTitle>( "Lobby_EquipChange_2_MainTitle2" );
	}

	private void	BtnClick_Tutorial( GameObject obj )
	{
	}

	private void	BtnClick_TeamEdit( GameObject obj )
	{
	}

	/// <summary>
	/// Handler for a building button. Clearing BtnClick_LobbyMap lets SendToServerForStop send
	/// again. The building's iUnique is cast straight to Define.eBuildingType, so the table unique
	/// and the enum value must match.
	/// </summary>
	public	void	BtnClick_EnterBuilding( NrTableBuildInfo buildingInfo )
	{
		_buildingInfo = buildingInfo;
        BtnClick_LobbyMap = false;

		OpenIndoor( (Define.eBuildingType)buildingInfo.iUnique, Teldetec.COMMON.eENTERCONTENT.NONE );
	}

	/// <summary>
	/// Leaves the stage select: restores the lobby camera and main lobby UI, then closes the stage
	/// select form.
	/// </summary>
	private void	BtnClick_ExitTowerOfChaos( GameObject obj )
	{
		SetMainCamera( true );
		Instance.SetUILobbyMain( true );
		UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );		
	}

	private void	BtnClick_ExitRaid( GameObject obj )
	{
		SetMainCamera( true );
		Instance.SetUILobbyMain( true );
	}

	public void	BtnClick_OpenRaidTeamEdit()
	{		
	}

	private void	BtnClick_EnterStage( GameObject obj )
	{
		UIDungeonIcon	dungeonIcon	= obj.GetComponent<UIDungeonIcon>();
		int				iScenarioID = dungeonIcon.ScenarioID;
		int				iFloorID	= dungeonIcon.FloorID;
		int				iBattleMapID= dungeonIcon.BattleMapID;
	}

	/// <summary>
	/// Opens (or fetches) the lobby map form and forwards the press to its BtnClick_Up.
	/// </summary>
	public	void	BtnClick_CameraUp()
	{
		UILobbyMap	uiLobbyMap	=	UIFormManager.Instance.OpenUIForm<UILobbyMap>( "Lobby_LobbyMap", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( uiLobbyMap != null )
			uiLobbyMap.BtnClick_Up();
	}

	/// <summary>
	/// Fade-out callback used by ExitBuildingFadeInOut. The main camera is turned back on only when
	/// the battle stage select is absent or hidden, so it does not render behind that form. The
	/// main lobby UI is reopened in either case.
	/// </summary>
	private	void	_ActiveScreenCull()
	{
		UIBattleStageSelect tUIBatStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

		if ( tUIBatStageSelect == null || tUIBatStageSelect.Visible == false )
			SetMainCamera(true);

		SetUILobbyMain( true );
	}

	/// <summary>
	/// Shows or hides the lobby panels. When activating, the left and bottom-left menus appear only
	/// at the lobby location, while the bottom-right menu follows bActive at any location.
	/// </summary>
	public	void	SetActiveLobbyPanel(bool bActive)
	{
		if (_tLobbyMain != null )
		{
			if (bActive)
			{
				if( User.Instance.eCurrentLocation == ePlayerLocation.Location_Lobby )
				{
					_tLobbyMain.SetBottomLeftMenu(bActive);
					_tLobbyMain.SetLeftMenu(bActive);
				}
			}
			else
			{
				_tLobbyMain.SetBottomLeftMenu( false );
			}
			_tLobbyMain.SetBottomRightMenu(bActive);
		}
		
		// Activation outside one's own agit reopens the notice and guild produce info (lobby only)
		// and the name plates, but not at the guild camp. Any other case, including activation
		// inside one's own agit, falls through to the hiding branch.
		if (bActive && User.Instance.IsMyAgit() == false)
		{
			if( User.Instance.eCurrentLocation != ePlayerLocation.Location_GuildCamp )
			{
				if(User.Instance.eCurrentLocation == ePlayerLocation.Location_Lobby )
				{
					if( _tContentNotice != null )
						_tContentNotice.Open();
					User.Instance.ShowGuildProduceInfo();
				}

				if (_tNames != null)
					_tNames.Open();
			}
		}
		else
		{
			// In the agit-related locations the left menu is also hidden. Guild produce info stays
			// visible at the guild camp.
			if ((User.Instance.eCurrentLocation == ePlayerLocation.AGIT_VISIT) ||
				    (User.Instance.eCurrentLocation == ePlayerLocation.AGIT_VISIT_BUILDING) ||
				    (User.Instance.eCurrentLocation == ePlayerLocation.Location_Agit)||
				    (User.Instance.eCurrentLocation == ePlayerLocation.AGIT_CONSTRUCT)||
				    (User.Instance.eCurrentLocation == ePlayerLocation.AGIT_DESTROY)||
				    (User.Instance.eCurrentLocation == ePlayerLocation.AGIT_VISIT)||
						(User.Instance.eCurrentLocation == ePlayerLocation.AGIT_GUARD_BUILD) )
			{
				if( _tLobbyMain != null )
					_tLobbyMain.SetLeftMenu(false);
			}

			if( _tContentNotice != null )
				_tContentNotice.Close();

			if( User.Instance.eCurrentLocation != ePlayerLocation.Location_GuildCamp )
				User.Instance.HideGuildProduceInfo();

			if( _tNames != null )
				_tNames.Close();
		}
	}

	private	void	CreateEnterRaidButton()
	{		
	}

	private	void	BtnOnMouseOut_FloorButton( GameObject obj )
	{
	}


	/// <summary>
	/// Sets the first child UISprite of the button back to 141 by 125.
	/// </summary>
	public	void	BtnOnMouseOut_BuildingButton(GameObject obj)
	{
		obj.GetComponentInChildren<UISprite>().SetDimensions(141, 125);
	}

	/// <summary>
	/// Hides the lobby camera and main lobby UI, then reports the lobby character as staying with a
	/// pooled EPUEventLobbyStay packet. Set, Action and SendPacket are called in that order.
	/// </summary>
	public	void	ShutDownLobbyMap()
	{
		SetMainCamera(false);
		Instance.SetUILobbyMain(false);

		EPUEventLobbyStay tPacket = Core.Memory.ObjectPools.Acquire<EPUEventLobbyStay>();

		tPacket.Set(User.Instance.LobbyCharacterUnique);
		tPacket.Action();
		tPacket.SendPacket();
	}

	/// <summary>
	/// Finds the camera lazily: first Camera.main, then a "Battle/MainCamera" object. If neither is
	/// found the method returns early and the name plates are not toggled either.
	/// </summary>
	public	void	SetMainCamera(bool bactive )
	{
		if (_mainCamera == null)
		{
			_mainCamera = Camera.main;
			if (_mainCamera == null)
			{
				GameObject tobj = GameObject.Find("Battle/MainCamera");
				if (tobj == null)
					return;
				_mainCamera = tobj.GetComponent<Camera>();
				if (_mainCamera == null)
					return;
			}
		}

		// The camera object is switched only in the Lobby stage. The NAMES form is opened or
		// closed in every stage.
		int tCurrentStageID = InHouse.Framework.StageSystem.GetCurrentStageID();
		if( tCurrentStageID == (int)Stage.eSTAGELIST.Lobby )
			_mainCamera.gameObject.SetActive(bactive);

		if (bactive)		UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
		else				UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
	}

	/// <summary>
	/// Opening restores the main lobby, the currency bar, the achievement left menu and the content
	/// notice. The switch to lobby location and the quest-complete display are skipped while the
	/// battle stage select is visible.
	/// </summary>
	public	void SetUILobbyMain( bool isOpen )
	{
		if( isOpen == true )
		{
			UILobbyMain	tLobbyMainUI = UIFormManager.Instance.OpenUIForm<UILobbyMain>( "Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)" );
			if( tLobbyMainUI != null )
			{
				UIBattleStageSelect tBattleStageUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
				if( tBattleStageUI == null || tBattleStageUI.Visible == false )
				{
					tLobbyMainUI.SwitchUI_PlayerLocation( ePlayerLocation.Location_Lobby );

					User.Instance.ShowQuestComplete();
				}
			}

			UILobbyUserInfo	tLobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>( "Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)" );
			if( tLobbyUserInfo != null )
			{
				tLobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.eACTION_POWER_HERO_INFO , false);
			}

			UILobbyContent_Achievement	uiLobbyAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );
			if( uiLobbyAchievement != null )
				uiLobbyAchievement.SetLeftMenu(true);

			UIFormManager.Instance.ShowUIForm<UIContentsNotification>("ContentsNotification");
		}
		else
		{
			// Closing keeps the currency bar and achievement menu when the entered building is the
			// shop. For example, Open_Shop opens Lobby_UserInfo and then calls this with false,
			// and after OpenIndoor stored the shop row, the bar stays. With no building stored,
			// only the currency bar is closed.
			if(_buildingInfo != null)
			{
				if( _buildingInfo.iUnique != (int)Define.eBuildingType.Shop)
				{
					UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>( "Lobby_UserInfo" );
				
					UILobbyContent_Achievement	uiLobbyAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );
					if( uiLobbyAchievement != null )
						uiLobbyAchievement.SetLeftMenu(false);
				}
			}
			else
				UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>( "Lobby_UserInfo" );
		}
	}

	/// <summary>
	/// Forwards the enter-building button state to the main lobby form, fetching it through
	/// GetUIForm.
	/// </summary>
	public	void SetEnterBuildingButton( bool isActive )
	{
		UILobbyMain	tLobbyMainUI = UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if( tLobbyMainUI != null )
			tLobbyMainUI.SetEnterBuildingButton(isActive);
	}

	/// <summary>
	/// Same lobby stay packet as ShutDownLobbyMap, but it is suppressed while BtnClick_LobbyMap is
	/// true.
	/// </summary>
	public	void	SendToServerForStop()
	{
		if (BtnClick_LobbyMap == false)
		{
			EPUEventLobbyStay	tPacket = Core.Memory.ObjectPools.Acquire<EPUEventLobbyStay>();

			tPacket.Set( User.Instance.LobbyCharacterUnique );
			tPacket.Action();
			tPacket.SendPacket();
		}
	}
	
	/// <summary>
	/// Reparents the active audio listener to the parent of the given 3D root at local zero, unless
	/// the team edit dialog is active in the hierarchy. Then it asks the lobby camera to retarget
	/// the player's character.
	/// </summary>
	public	void	ChageLobbyActor( GameObject root3DGameObject )
	{
		UIBattleTeamEdit	tTeamEdit		= UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg" );

		if( ( tTeamEdit == null || tTeamEdit.gameObject.activeInHierarchy == false ) &&	TsAudioManager.Instance.CurrentAudioListener != null )
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.parent			= root3DGameObject.transform.parent;
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition	= Vector3.zero;
		}

		CameraLobby		tCamera		= _mainCamera.gameObject.GetComponent<CameraLobby>();
		if( tCamera != null )	tCamera.SetMyCharacter();
	}

	/// <summary>
	/// Refreshes the main lobby user info and the gold and hearts counters. PVP points are
	/// refreshed only by OpenUI.
	/// </summary>
	public	void	SetUserInfo()
	{
		UILobbyMain	tLobbyMainUI	= UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if( tLobbyMainUI != null )	tLobbyMainUI.SetUserInfo();

		UILobbyUserInfo	tLobbyUserInfoUI		= UIFormManager.Instance.GetUIForm<UILobbyUserInfo>( "Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if( tLobbyUserInfoUI != null )
		{
			tLobbyUserInfoUI.RenewalUserMoney( UILobbyUserInfo.eResourceType.Gold );
			tLobbyUserInfoUI.RenewalUserMoney( UILobbyUserInfo.eResourceType.Hearts );
		}
	}
	
	/// <summary>
	/// Shows a confirmation box with texts "35" and "34" from the pre-patch text table; confirming
	/// calls BtnClick_ExitGame.
	/// </summary>
	private void	BtnClick_PowerOnOff( GameObject obj )
	{
		UIFormManager.Instance.OpenMsgBox( foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("34"), BtnClick_ExitGame );
	}

	private void	BtnClick_ExitGame( GameObject obj )
	{
		Application.Quit ();
	}

	/// <summary>
	/// Reloads the building row from TableBuildInfo only when the cached row is missing or belongs
	/// to another building type.
	/// </summary>
	public void VerifyBuildingInfo(Define.eBuildingType buildingtype)
	{
		if (_buildingInfo != null && _buildingInfo.iUnique == (int)buildingtype)
			return;

		_buildingInfo = foundation.NrTSingleton<TableBuildInfo>.Instance.Get( (int)buildingtype );
	}

	/// <summary>
	/// Fades the lobby, currency, notice, chat and name forms in or out. Only forms that are
	/// currently visible are tweened, so hidden ones do not appear.
	/// </summary>
	public void SetLobbyUITweenAlpha( bool isActive )
	{
		UILobbyMain				tLobbyMainUI			=			UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3",					"UI Root (2D)", TsLoadRequest.LoadType.None );
		if (					tLobbyMainUI != null	&&			tLobbyMainUI.Visible	)
			PanelUtility.SetTweenAlpha( tLobbyMainUI, isActive, null );

		UILobbyUserInfo			tLobbyUserInfoUI		=			UIFormManager.Instance.GetUIForm<UILobbyUserInfo>( "Lobby_UserInfo",			"UI Root (2D)",TsLoadRequest.LoadType.None );
		if (					tLobbyUserInfoUI != null	&&			tLobbyUserInfoUI.Visible	)
			PanelUtility.SetTweenAlpha( tLobbyUserInfoUI, isActive, null );

		UIContentsNotification  tUILobbyContentsNotice  =			UIFormManager.Instance.GetUIForm<UIContentsNotification>("ContentsNotification", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (					tUILobbyContentsNotice != null && tUILobbyContentsNotice.Visible)
			PanelUtility.SetTweenAlpha(tUILobbyContentsNotice, isActive, null);

		UIChattingWindow		tChattingWindow			=			UIFormManager.Instance.GetUIForm<UIChattingWindow>(				"Lobby_Community_Chatting",		"UI Root (2D)", TsLoadRequest.LoadType.None );
		if (					tChattingWindow != null		&&			tChattingWindow.Visible	)
			PanelUtility.SetTweenAlpha( tChattingWindow, isActive, null );
		
		UINames tNames	= UIFormManager.Instance.GetUIForm<UINames>( "NAMES",					"UI Root (2D)", TsLoadRequest.LoadType.None );
		if (	tNames != null		&&			tNames.Visible	)
			PanelUtility.SetTweenAlpha( tNames, isActive, null );
	}

	/// <summary>
	/// 이 함수가 널 호출되는 지점이 프로토콜 응답이다 보니 실제 호출되지 않았다고 자주 버그에 잡혀서 nil 체크는 하지 않는다.
	/// </summary>
	public void SetInvitedRaid(long raidUnique, int BattleMapID, int FloorID, int DifficultyLevel, long InviteUserID, byte RaidPartyType)
	{
		// The party unique, type and map are kept for RaidInviteOk and RaidInviteCancel. The spawn
		// manager is pointed at the invited map, floor and difficulty, with scenario zero.
		_raidUnique		= raidUnique;
		_raidPartyType	= RaidPartyType;
		_raidMapid		= BattleMapID;		

		SpawnManager.Instance.CurrentScenarioID				= 0;
		SpawnManager.Instance.CurrentBattleMapID			= BattleMapID;
		SpawnManager.Instance.CurrentFloorUnique			= FloorID;
		SpawnManager.Instance.CurrentBattleMapDifficultLevel= (short)DifficultyLevel;

		string	body_msg	= string.Empty;
		string	map_name	= string.Empty;
		string	difficulty	= string.Empty;

		// Event raids fill template "1582": @map@ gets the map's text and @diff@ gets text "1501"
		// for difficulty 3, "1500" for 2, and "1499" for any other value.
		if( _raidPartyType == (byte)eRaidPartyType.Event )
		{
			body_msg			= foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1582");

			NrTableBattle_Map_Info	tableMapInfo	= foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get( 0, BattleMapID );
			if( tableMapInfo != null )	map_name		= foundation.NrTSingleton<TableText>.Instance.GetTextByMapInfo( tableMapInfo.Text_key );

			if( DifficultyLevel == 3 )		difficulty	= foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1501");
			else if( DifficultyLevel == 2)	difficulty	= foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1500");
			else							difficulty	= foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1499");

			body_msg			= body_msg.Replace( "@map@",	map_name );
			body_msg			= body_msg.Replace( "@diff@",	difficulty );
		}
		else
		{
			body_msg			= foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1575");
			body_msg.Replace( "@username@", map_name );
		}

		// Both buttons of the box route back to RaidInviteOk and RaidInviteCancel, which use the
		// fields saved above.
		UIFormManager.Instance.OpenMsgBox( string.Empty, body_msg, RaidInviteOk, RaidInviteCancel);
	}

	/// <summary>
	/// Declines the saved invitation by sending the refusal request with result code 270. The
	/// pooled request object is released right after it is sent.
	/// </summary>
	public	void	RaidInviteCancel( GameObject obj = null )
	{
		if( _raidUnique <= 0L )
		{
			return;
		}
		GS_RAID_PARTY_INVITE_REFUSAL_REQ refusal = Core.Memory.ObjectPools.Acquire<GS_RAID_PARTY_INVITE_REFUSAL_REQ>();
		refusal.PartyUnique = this._raidUnique;
		refusal.PartyResResult = 270;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_INVITE_REFUSAL_REQ, refusal);
		Core.Memory.ObjectPools.Release( refusal );
	}

	/// <summary>
	/// Accepts the saved invitation. Event raids are flagged on the user first, then the add
	/// request carries the party unique, raid type and map id, and the pooled object is released
	/// after sending.
	/// </summary>
	public	void	RaidInviteOk(GameObject obj = null)
	{
		if( _raidUnique <= 0L)
		{
			return;
		}

		if(_raidPartyType == (byte)eRaidPartyType.Event)
		{
			User.Instance.IsEventRaid = true;
		}
		
		GS_RAID_PARTY_ADD_REQ refusal = Core.Memory.ObjectPools.Acquire<GS_RAID_PARTY_ADD_REQ>();
		refusal.Unique		= this._raidUnique;
		refusal.RaidType	= this._raidPartyType;
		refusal.BattleMapID	= this._raidMapid;
		

		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_ADD_REQ, refusal);
		Core.Memory.ObjectPools.Release( refusal );
	}
	
	public void		StartBlurSizeDown()
	{
		ShaderUtility.EnabledBlur(false);
	}

	/// <summary>
	/// Closes the content notice when moving to an agit or the guild camp, otherwise reopens it
	/// with guild produce info, and then applies the matching render settings.
	/// </summary>
	public void SwitchUIMoveAgit(ePlayerLocation location)
	{
		if ( (location == ePlayerLocation.Location_Agit)||
				(location == ePlayerLocation.Location_GuildCamp) )
		{
			UIFormManager.Instance.CloseUIForm<UIContentsNotification>("ContentsNotification");
		}
		else
		{
			UIFormManager.Instance.OpenUIForm<UIContentsNotification>("ContentsNotification", TsLoadRequest.LoadType.None, "UI Root (2D)");
			User.Instance.ShowGuildProduceInfo();
		}
		SetRenderSettings();
	}

	/// <summary>
	/// In one's own agit the main camera's far clip plane is set to 120. Elsewhere the fog captured
	/// by OpenUI is restored. A captured start distance of 0 leaves fog untouched, which is also
	/// the case before OpenUI has run.
	/// </summary>
	public	void	SetRenderSettings()
	{
		if (User.Instance.IsMyAgit())
		{
			if (Camera.main != null)
				Camera.main.farClipPlane = 120.0f;
		}
		else
		{
			if (_fogStartDistance != 0)
			{
				RenderSettings.fogColor			= _fogColor;
				RenderSettings.fogStartDistance	= _fogStartDistance;
				RenderSettings.fogEndDistance	= _fogEndDistance;
			}
		}
	}

	/// <summary>
	/// Shows or hides the same seven lobby forms together without closing them.
	/// </summary>
	public	void	VisibleLobbyUI(bool bVisible)
	{
		if (bVisible)
		{
			UIFormManager.Instance.ShowUIForm<UINotifyMessage>			( "NOTIFY" );				
			UIFormManager.Instance.ShowUIForm<UILobbyUserInfo>			( "Lobby_UserInfo" );
			UIFormManager.Instance.ShowUIForm<UIContentsNotification>	("ContentsNotification");			
			UIFormManager.Instance.ShowUIForm<UILobbyMain>				( "Lobby_Main3" );			
			UIFormManager.Instance.ShowUIForm<UIChattingWindow>			( "Lobby_Community_Chatting" );			
			UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );			
			UIFormManager.Instance.ShowUIForm<UINames>					( "NAMES" );
		}
		else
		{
			UIFormManager.Instance.HideUIForm<UINotifyMessage>			( "NOTIFY" );
			UIFormManager.Instance.HideUIForm<UILobbyUserInfo>			( "Lobby_UserInfo" );
			UIFormManager.Instance.HideUIForm<UIContentsNotification>	("ContentsNotification");			
			UIFormManager.Instance.HideUIForm<UILobbyMain>				( "Lobby_Main3" );
			UIFormManager.Instance.HideUIForm<UIChattingWindow>			( "Lobby_Community_Chatting" );
			UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );
			UIFormManager.Instance.HideUIForm<UINames>					( "NAMES" );
		}
	}
	#endregion UILobby3 Function
	
	#region EnterBuilding Function
	#region Client - - Init 함수
	/// <summary>
	/// Refills the slot pool with 0..7 and marks all eight slots as undrawn.
	/// </summary>
	public	void	InitEntryArry()
	{
		_entryArryCount = _entryArry.Length;

		for( int i=0; i<_entryArryCount; ++i )
			_entryArry[ i ] = i;
	}
	#endregion

	/// <summary>
	/// Picks a random navigable cell next to the grid cell of start and returns its world position.
	/// Slots are drawn without repetition: the chosen slot is swapped to the end of the undrawn
	/// range, which then shrinks by one. The pool is reset on every call.
	/// </summary>
	public	Vector3	GetEntryPosition(int start)
	{
		InitEntryArry();

		while( true )
		{
			int select = UnityEngine.Random.Range( 0, _entryArryCount );
			int position = _entryArry[ select ];

			_entryArry[ select ]								= _entryArry[ _entryArryCount - 1 ];
			_entryArry[ _entryArryCount - 1 ]					= position;
			_entryArryCount--;

			int i	= 0;
			bool	isRetry	= false;
			// The drawn slot is reached by counting cells of the 3x3 block around the start cell
			// row by row. row is added to x and col to y.
			Point	ptStart	= NavGridMain.GetCellCoord( start );
			
			for ( short row = -1; row < 2 && isRetry == false; row++ )
			{
				for ( short col = -1; col < 2; col++ )
				{
					if ( i != position )
					{
						i++;
						continue;
					}

					if( row == 0 && col == 0)		continue;

					Point	_pt;
					_pt.x								= (short)(ptStart.x + row);
					_pt.y								= (short)(ptStart.y + col);

					GridCell		cell				= NavGridMain.GetCell( _pt.x, _pt.y );
					if( cell == null )					continue;

					// Outcomes for the reached cell: a navigable cell is returned. A blocked cell
					// with no slots left falls back to the start cell's position. Any other
					// blocked cell sets isRetry, and the outer loop draws another slot.
					if( cell.isNavigable )		return	NavGridMain.GetWorldPosition( _pt );

					if( _entryArryCount == 0 )	return	NavGridMain.GetWorldPosition( start );

					// break only leaves the column loop; the isRetry test in the row loop's
					// condition ends the outer scan.
					isRetry = true;
					break;
				}
			}

			// If the scan ends without returning or asking for a retry, Vector3.zero comes back.
			if( isRetry == false )
				return	Vector3.zero;
		}
	}

	/// <summary>
	/// Requests the entry sound effect with immediate playback once the clip has been downloaded.
	/// SecretStore reuses the PUB clip, and building types not listed here play nothing.
	/// </summary>
	private void	_playBuildingSound( Define.eBuildingType eBuildingType )
	{
		switch( eBuildingType )
		{
		case	Define.eBuildingType.PVP:		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "CHALLENGE-MODE",	new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.Shop:			TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "SHOP",			new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.Inventory:		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "INTOWN", "INVENTORY",			new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.MailBox:			TsAudioManager.Container.RequestAudioClip( "UI_SFX", "INTOWN", "MAILBOX", 			new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.BlackSmith:		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "BLACKSMITH",		new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.Barracks:		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "BARRACKS",		new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.Pub:			TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "PUB",				new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		case	Define.eBuildingType.SecretStore:	TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "PUB",				new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );	break;
		}
	}

	/// <summary>
	/// Entry point for any building. A guild camp without a guild (guild id 0 or less) opens the
	/// guild info window instead and returns before any state changes. Otherwise the user is
	/// flagged as entering and the row and content are stored for the handlers.
	/// </summary>
	public	void	OpenIndoor( Define.eBuildingType _eBuildingType, Teldetec.COMMON.eENTERCONTENT eEnterContent = Teldetec.COMMON.eENTERCONTENT.NONE, bool isPlayOpenSound = true )
	{
		NrTableBuildInfo	tNrTableBuildInfo	= foundation.NrTSingleton<TableBuildInfo>.Instance.Get( (int)_eBuildingType );
		if( tNrTableBuildInfo == null )
			return;

		if( _eBuildingType == Define.eBuildingType.GuildCamp &&
			User.Instance.GetGuildID() <= 0		)
		{
			UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>( "GuildInfo_Window", TsLoadRequest.LoadType.None, "UI Root (2D)" );
			return;
		}
		User.Instance.IsEnterBuilding = true;

		_buildingInfo = tNrTableBuildInfo;
		EnterContent = eEnterContent;

		if (isPlayOpenSound)
			_playBuildingSound(_eBuildingType);

		// Smithy, guild camp, shop, pub and secret store open behind a fade-out, but only in the
		// Lobby stage. Other buildings and other stages open at once.
		bool	isNeedSeeOff = false;
		if(	_eBuildingType == Define.eBuildingType.BlackSmith		||
			_eBuildingType == Define.eBuildingType.GuildCamp	||
			_eBuildingType == Define.eBuildingType.Shop			||
			_eBuildingType == Define.eBuildingType.Pub			||
			_eBuildingType == Define.eBuildingType.SecretStore )
		{
			isNeedSeeOff = true;
		}

		int tCurrentStageID = InHouse.Framework.StageSystem.GetCurrentStageID();
		if( tCurrentStageID != (int)Stage.eSTAGELIST.Lobby )
			isNeedSeeOff = false;
		
		if( isNeedSeeOff )
		{
			// The first entry into an unloaded guild camp or pub gets a 2.5 s fade with UI touch
			// disabled, which covers content loading. Loaded cases get 0.5 s. Touch is not
			// re-enabled in this method.
			if( _eBuildingType == Define.eBuildingType.GuildCamp &&
				User.Instance._bIsLoaded[2] == false )
			{
				UIFormManager.Instance.EnableUITouch(false);
				OpenBuildingIndoorFadeInOut(false, 2.5f);
			}
			else if(_eBuildingType == Define.eBuildingType.Pub &&
				User.Instance._bIsLoaded[1] == false)
			{
				UIFormManager.Instance.EnableUITouch(false);
				OpenBuildingIndoorFadeInOut(false, 2.5f);
			}
			else
			{
				OpenBuildingIndoorFadeInOut(false, 0.5f);
			}
		}
		else
		{
			OpenBuildingIndoor();	
		}

		// Item recommendations are cleared and the character walk is started after the indoor UI
		// is scheduled or opened.
		User.Instance.RemoveItemRecommendAll();

		_MoveToBuilding( _eBuildingType );
	}

	// 종류별 UI

	#region Public - - Indoor 건물 관련
	public	void	OpenBuildingIndoor()
	{
		// Dispatches to the handler registered for the stored building's unique. A null slot opens
		// nothing.
		if (_arEnterBuilding [_buildingInfo.iUnique] != null ) {
			_arEnterBuilding [_buildingInfo.iUnique] ();
		}
	}

	/// <summary>
	/// Fades out over fadeInOut seconds and schedules OpenBuildingIndoor after the same delay. The
	/// methods are invoked by name, so renaming them breaks the schedule without a compile error.
	/// </summary>
	public	void	OpenBuildingIndoorFadeInOut(bool IsIntoLobbyMap = false, float fadeInOut = 0.5f)
	{
		_fadeInOut = fadeInOut;
		ScreenUtility.FadeOut(_fadeInOut);

		if(	User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.GuildCamp ||
			User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.GuildCamp		)
		{
			Invoke("OpenBuildingIndoor",	fadeInOut);
		}
		else
		{
			Invoke("OpenBuildingIndoor",	fadeInOut);
		}	
		
		// Pub, barracks and guild camp get no fade-in scheduled here. Every other building fades
		// back in once the indoor UI has opened.
		if( BuildingInfo.iUnique == (int)Define.eBuildingType.Pub ||
			BuildingInfo.iUnique == (int)Define.eBuildingType.Barracks ||
			BuildingInfo.iUnique == (int)Define.eBuildingType.GuildCamp )
		{
		}
		else
		{
			Invoke("EnterBuildingFadeIn",	fadeInOut);
		}
	}

	/// <summary>
	/// Opens the battle stage select. Its enter path is set to eLobby only when called from the
	/// Lobby stage; a back button is added and the adventure-mode sound plays.
	/// </summary>
	public			void	Open_Scenario()
	{
		UIBattleStageSelect	tUILobbyChaStageSelect	= UIFormManager.Instance.GetUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if( tUILobbyChaStageSelect != null )
		{
			if( InHouse.Framework.StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby )
				tUILobbyChaStageSelect.EnterPath = UIBattleStageSelect.eEnterPath.eLobby;

			tUILobbyChaStageSelect.Open();
			tUILobbyChaStageSelect.AddBackButton();
		}

		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "ADVENTURE-MODE",	new PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );
	}
	public			void	Open_Challenge()
	{
		UILobbyChallenge	tUILobbyChallenge	= UIFormManager.Instance.OpenUIForm<UILobbyChallenge>( "Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		tUILobbyChallenge.SendReqOpenStage();
	}
	/// <summary>
	/// Sets the shortcut building type to PVP before opening the challenge form, which then
	/// requests its stage data.
	/// </summary>
	public			void	Open_PVP()
	{
		User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.PVP;
		UILobbyChallenge	tUILobbyChallenge	= UIFormManager.Instance.OpenUIForm<UILobbyChallenge>( "Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		tUILobbyChallenge.SendReqOpenStage();
	}
	/// <summary>
	/// Same challenge form flow as Open_PVP, but with the shortcut type set to Raid.
	/// </summary>
	public			void	Open_Maze()
	{
		User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.Raid;
		UILobbyChallenge	tUILobbyChallenge	= UIFormManager.Instance.OpenUIForm<UILobbyChallenge>( "Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		tUILobbyChallenge.SendReqOpenStage();
	}
	/// <summary>
	/// Resets the hero management manager and opens the hero list, closing the main lobby and
	/// achievement forms it replaces.
	/// </summary>
	public			void	Open_HeroManagement()
	{
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.InitManager();
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag = true;
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST);

		UIFormManager.Instance.CloseUIForm<UILobbyMain>( "Lobby_Main3" );
		UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );
	}
	public			void	Open_Inventory()
	{
		UIFormManager.Instance.OpenUIForm<UIInventoryBox>( "Lobby_Inventory_Full", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		if	(_tLobbyMain != null)
		{
			_tLobbyMain.ContentNoticeHideIcon(false);
		}
	}
	/// <summary>
	/// Closes the chat box if it is shown, then points BuildingInfo at the mailbox row before
	/// opening mail, so later checks on BuildingInfo see the mailbox.
	/// </summary>
	public			void	Open_Post()
	{
		if ( foundation.NrTSingleton<NrChattingManager>.Instance.IsShowChattiBox() )
			foundation.NrTSingleton<NrChattingManager>.Instance.BtnClick_CloseChattingBox();

		BuildingInfo = foundation.NrTSingleton<TableBuildInfo>.Instance.Get( (int)Define.eBuildingType.MailBox );
				
		UIFormManager.Instance.OpenUIForm<UIMail>( "Lobby_Community_Mail", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		if	(_tLobbyMain != null)
		{
			_tLobbyMain.ContentNoticeHideIcon(false);
		}
	}
	/// <summary>
	/// Closes a visible inventory first, then opens the smithy, hides all chat UI and turns off the
	/// lobby camera.
	/// </summary>
	public			void	Open_Smithy()
	{
		UIInventoryBox	tInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>( "Lobby_Inventory_Full" );
		if( tInventoryBox != null && tInventoryBox.Visible == true)
		{
			tInventoryBox.BtnClick_Close();
		}

		UIFormManager.Instance.OpenUIForm<UIIndoorSmithy>( "Lobby_InDoor_Smithy", TsLoadRequest.LoadType.None, "UI Root (2D)" );		
		foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
		
		SetMainCamera( false );
	}
	/// <summary>
	/// If the normal shop is content-limited, a notify with text "64" is shown for 2.5 s and
	/// nothing opens.
	/// </summary>
	public			void	Open_Shop()
	{
		if ( foundation.NrTSingleton<ContentLimit>.Instance.IsLimitShop_Normal() ) {
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "64" ), 2.5f, 0 );
			return;
		}

		UIIndoorStore	tIndoorSecretStore	= UIFormManager.Instance.OpenUIForm<UIIndoorStore>( "Lobby_Indoor_Shop2", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( tIndoorSecretStore != null )
		{
			// MyAgit Tap 열기 연출이 없는 상태이므로 바로 선택해준다
			if(EnterContent == Teldetec.COMMON.eENTERCONTENT.GUARD_OPEN)
			{
				tIndoorSecretStore.SelectTap(eSTORE_TAP.MyAgit);
			}
			else
			{
				// Tab choice: the package view when the package limit check passes. Otherwise, in
				// the enter-hall scenes listed below, the user's EnterShopTap; elsewhere the open
				// tab from the store tab table.
				bool	isShowPackage = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( eHEROCONTENTLIMIT.PACAKGE );
				if( isShowPackage )
				{
					tIndoorSecretStore.BtnClick_PackItem();
				}
				else
				{
					int tCurrentStageID = InHouse.Framework.StageSystem.GetCurrentStageID();
					if( tCurrentStageID == (int)eSCENE.AGIT_ENTERHALL	||
						tCurrentStageID == (int)eSCENE.GUILD_ENTERHALL	||
						tCurrentStageID == (int)eSCENE.AGIT_VISIT_ENTERHALL ||
						tCurrentStageID == (int)eSCENE.GUILD_DUNGEON_ENTERHALL ||
						tCurrentStageID == (int)eSCENE.AGIT_INVADE_ENTERHALL ||
						tCurrentStageID == (int)eSCENE.AGIT_DEFENCE_ENTERHALL )
					{
						tIndoorSecretStore.SelectTap( User.Instance.EnterShopTap );
					}
					else
					{
						tIndoorSecretStore.SelectTap( foundation.NrTSingleton<TableItem_Store_Tap_Info>.Instance.GetOpenTap() );
					}
				}
			}			
		}
		// The currency bar is opened before SetUILobbyMain(false), which keeps it open because the
		// stored building is the shop.
		UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>( "Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		SetMainCamera( false );
		SetUILobbyMain( false );
	}
	public			void	Open_Friend()
	{
		UIFormManager.Instance.OpenUIForm<UIFriend>( "Lobby_Community_FriendsList", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		
		if	(_tLobbyMain != null)
		{
			_tLobbyMain.ContentNoticeHideIcon(false);
		}
	}
	/// <summary>
	/// Loads the guild camp map bundle, with the platform suffix from TsPlatform, in a coroutine on
	/// this component, always with content NONE.
	/// </summary>
	public			void	Open_Guild()
	{
		mapPath = string.Format("bundle/map/guild_camp{0}.assetbundle", TsPlatform.GetPlatformfix());

		StartCoroutine(User.Instance.ContentLoading (mapPath, TsBundle.Option.IndependentFromStageStackName, User.eLobbyContent.eGuildCamp, true, Teldetec.COMMON.eENTERCONTENT.NONE));
	}
	/// <summary>
	/// Same load as Open_Guild but passes the stored EnterContent through.
	/// </summary>
	public			void	Open_GuildCamp()
	{
		mapPath = string.Format("bundle/map/guild_camp{0}.assetbundle", TsPlatform.GetPlatformfix());
		
		StartCoroutine(User.Instance.ContentLoading (mapPath, TsBundle.Option.IndependentFromStageStackName, User.eLobbyContent.eGuildCamp, true, EnterContent) );
	}

	public	void	Open_OptionSetting()
	{
		UIFormManager.Instance.GetUIForm<UIOptionControl>	("Environment_Setting", "UI Root (2D)", TsLoadRequest.LoadType.None);
	
		if	(_tLobbyMain != null)
		{
			_tLobbyMain.ContentNoticeHideIcon(false);
		}
	}
	
	public	void	Open_SecretStore()
	{
		UISecretStore	tIndoorSecretStore	= UIFormManager.Instance.OpenUIForm<UISecretStore>( "Lobby_InDoor_SecretShop", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		UIFormManager.Instance.GetUIForm<UIOptionControl>	("Environment_Setting", "UI Root (2D)", TsLoadRequest.LoadType.None);
	
		if	(_tLobbyMain != null)
		{
			_tLobbyMain.ContentNoticeHideIcon(false);
		}
	}
	
	public	void	Open_Channel()
	{
		UIFormManager.Instance.OpenUIForm<UILobbyChannel>( "Lobby_Channel", TsLoadRequest.LoadType.None, "UI Root (2D)" );
	}
	
	/// <summary>
	/// Loads the barracks interior bundle through the same coroutine loader.
	/// </summary>
	public	void	Open_Barrack()
	{	
		mapPath = string.Format("bundle/map/barrack_inner{0}.assetbundle", TsPlatform.GetPlatformfix());
		
		StartCoroutine(User.Instance.ContentLoading (mapPath, TsBundle.Option.IndependentFromStageStackName, User.eLobbyContent.eBarrack, true) );
	}

	public	void	Open_Achievement()
	{
	}

	public	void	Open_GuideQuest()
	{
	}

	/// <summary>
	/// Loads the hero employment bundle as the inn content.
	/// </summary>
	public	void	Open_Inn()
	{
		mapPath = string.Format("bundle/map/hero_employment{0}.assetbundle", TsPlatform.GetPlatformfix());
		
		StartCoroutine(User.Instance.ContentLoading(mapPath, TsBundle.Option.IndependentFromStageStackName, User.eLobbyContent.eInn, true) );
	}

	/// <summary>
	/// Only sends the item exchange info request; the result is not used further here.
	/// </summary>
	public	void	Open_ItemExchange()
	{
		if( User.Instance.Send_GS_ITEM_EXCHANGE_INFO_REQ() == false )
		{
			return;
		}
	}

	private void EnterBuildingFadeIn()
	{
		ScreenUtility.FadeIn(0.3f, 0);
	}

	private	void	BtnClick_ExitBuilding( GameObject obj )
	{
		ExitBuildingFadeInOut();
	}

	/// <summary>
	/// Leaves a building. The row is cleared first, then a 0.3 s fade-out ends in
	/// _ActiveScreenCull. Indoor forms are torn down at 0.4 s and the fade-in starts at 0.45 s, so
	/// the swap happens while the screen is dark.
	/// </summary>
	public	void	ExitBuildingFadeInOut()
	{
		_buildingInfo	= null;

		ScreenUtility.FadeOut(0.3f, new UIFadeIO.CallBack(_ActiveScreenCull));
		Invoke("ExitBuildingIndoor",	0.4f);
		Invoke("EnterBuildingFadeIn",	0.45f);		
	}

	/// <summary>
	/// Returns the view UI to lobby mode and closes the indoor forms. The store stays open while
	/// the auto-buy-gold UI is open.
	/// </summary>
	private	void	ExitBuildingIndoor()
	{
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby, null);
		
		UIFormManager.Instance.CloseUIForm<UIIndoorSmithy>				( "Lobby_InDoor_Smithy" );
		UIFormManager.Instance.CloseUIForm<UIIndoorInn>					( "Lobby_InDoor_Inn" );
		if(User.Instance.AutoBuyGoldUIOpen == false)
		{
			UIFormManager.Instance.CloseUIForm<UIIndoorStore>				( "Lobby_Indoor_Shop2" );
		}
		UIFormManager.Instance.CloseUIForm<UIIndoorBarracks>			( "Lobby_InDoor_Barracks" );
		UIFormManager.Instance.CloseUIForm<UIIndoorGuildCamp>			( "Lobby_InDoor_GuildCamp" );

		// In one's own agit the agit main form is reopened. Elsewhere except the guild camp, the
		// notice, guild produce info and quest-complete display come back.
		if (User.Instance.eCurrentLocation == ePlayerLocation.Location_Agit)
		{
			UIMyAgitMain tMyAgitMain = UIFormManager.Instance.FindUIForm<UIMyAgitMain>("Agit_Main_MyAgit");
			if (tMyAgitMain != null)
			{
				tMyAgitMain.Open();
			}
		}
		else if (User.Instance.eCurrentLocation != ePlayerLocation.Location_GuildCamp)
		{			
			UIFormManager.Instance.OpenUIForm<UIContentsNotification>("ContentsNotification", TsLoadRequest.LoadType.None, "UI Root (2D)");


						User.Instance.ShowGuildProduceInfo();
						User.Instance.ShowQuestComplete();
		}		

		//2015-01-28 챌린지  컨텐츠로 들어갈 경우 채팅창 UI 비노출
		UILobbyChallenge uILobbyChallenge = null;
		uILobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if( uILobbyChallenge == null || uILobbyChallenge.gameObject.activeInHierarchy == false )
		{
			// 2014-10-02 상점구매에서 채팅창에서 실행되지 않도록 수정
			UIIndoorStore indoorStore = null;
			indoorStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
			if( indoorStore == null || indoorStore.gameObject.activeInHierarchy == false )
			{
				foundation.NrTSingleton<NrChattingManager>.Instance.InitChattingUI();	
			}			
		}

		// A pending EnterLobbyState opens that building right after exit and is then reset to
		// none, so it fires once.
		if (User.Instance.EnterLobbyState != Define.eBuildingType.none)
		{
			Instance.OpenIndoor((User.Instance.EnterLobbyState) , eENTERCONTENT.NONE);
			User.Instance.EnterLobbyState = Define.eBuildingType.none;
		}
	}
	
	/// <summary>
	/// Opens the full inventory and hides all chat UI.
	/// </summary>
	public	void	OpenInventoryFadeOut()
	{
		UIFormManager.Instance.OpenUIForm<UIInventoryBox>( "Lobby_Inventory_Full", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
	}

	public	void	OpenPostFadeOut()
	{
	}
	#endregion
	
	#region NPC 관련
	/// <summary>
	/// NPC 위치로 이동
	/// </summary>
	private void	_MoveToBuilding( Define.eBuildingType _eBuildingType )
	{
		// Walking to a building happens only in the Lobby stage. It is also skipped when the main
		// lobby reports this building as the one its enter button already targets.
		if ( InHouse.Framework.StageSystem.GetCurrentStageID() != (int)Stage.eSTAGELIST.Lobby )
			return;

		if( _buildingInfo != null )
		{
			UILobbyMain	tLobbyMain	= UIFormManager.Instance.FindUIForm<UILobbyMain>( "Lobby_Main3" );
			if( tLobbyMain != null && _buildingInfo.iUnique == tLobbyMain.NowEnterBuildingButton() )
				return;

			// Only shop, smithy, barracks, hero and PVP make the lobby character walk, with dash
			// off, to an entry cell near the building's position index.
			if (_eBuildingType == Define.eBuildingType.Shop ||
				_eBuildingType == Define.eBuildingType.BlackSmith ||
				_eBuildingType == Define.eBuildingType.Barracks ||
				_eBuildingType == Define.eBuildingType.Hero ||
				_eBuildingType == Define.eBuildingType.PVP)
			{
				Actor	tUserActor		= ActorManager.Instance.GetActor( User.Instance.LobbyCharacterUnique );
				if( tUserActor != null )
				{
					tUserActor.navGridAgent.GridAgent.useDash	= false;
					Vector3	tPos	= Instance.GetEntryPosition( _buildingInfo.iPositionIndex );
					tUserActor.MonoSPU_LOBBY.ChangeState(tUserActor.MonoSPU_LOBBY.spuMoveTo, tPos);
				}
			}
		}
	}

	private	void	_SendEnterBuilding()
	{
		if (_buildingInfo == null)
			return;
	}

	/// <summary>
	/// Returns true for the eight hero management content types, false for any other content type.
	/// </summary>
	public bool IsContentsTypeHeroManagerMent()
	{
		switch( User.Instance.ContentsType )
		{
		case Define.eContentsType.HeroManagement:
		case Define.eContentsType.HeroManagement_Leader:
		case Define.eContentsType.HeroManagement_HeroSkill:
		case Define.eContentsType.HeroManagement_TeamEdit:
		case Define.eContentsType.HeroManagement_Hero:
		case Define.eContentsType.HeroManagement_Employ:
		case Define.eContentsType.HeroManagement_EXPBook:
		case Define.eContentsType.HeroManagement_Constellation:
			return true;
		}

		return false;
	}

	#endregion
	#endregion

	#region EnterBuilding Variable
	/// <summary>
	/// Parameterless handler signature stored in _arEnterBuilding.
	/// </summary>
	private delegate void _delEnterBuilding();
	#endregion
}
