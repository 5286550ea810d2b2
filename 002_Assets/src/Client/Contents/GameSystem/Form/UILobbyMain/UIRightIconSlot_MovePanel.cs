/*
 * Drives a slide-out panel of lobby shortcut icons on the right side of the lobby screen, built on
 * CMovePanel, which does the actual sliding. Init binds child controls by name under
 * "Menu_RightIconSlot" and wires their click handlers, so it must run before any other member is
 * used. The tab button toggles Show and Hide, and _isMoving blocks further toggles until a
 * base-class move callback or Initialize clears it. Per-content notice flags are kept in
 * _arrIsNotice, and if any flag is set, a single summary sprite on the tab button is lit.
 */
using UnityEngine;

public class UIRightIconSlot_CMovePanel : CMovePanel
{
	#region Enum
	/// <summary>
	/// Each value indexes the three arrays below, and Max sizes them, so a new entry placed before
	/// Max grows every array with it.
	/// </summary>
	public enum eCONTENTS_NOTICE
	{
		Inventory,
		WorldMap,
		Inn,
		GoogleAchieve,
		Roulette,
		Naver_Cafe,
		ItemExchange,
		Barracks,
		
		Max,
	}
	#endregion	
	
	#region Variables
	UILobbyMain _uiLobbyMain;
    UIButton _btnRightIconSlot;
	Transform _trTabArrow;
	
	UISprite _spNoticeRepresent;
	UISprite _spNoticeRepresent_ArrowR;
	UISprite _spNoticeRepresent_ArrowL;
	UIButton[] _btnNotice = new UIButton[(int)eCONTENTS_NOTICE.Max];
	/// <summary>
	/// Only Inventory, WorldMap, Inn and Roulette get a sprite bound in _bindUIControls; every
	/// other slot stays null.
	/// </summary>
	UISprite[] _spNotice = new UISprite[(int)eCONTENTS_NOTICE.Max];
	/// <summary>
	/// Only SetNoticeInven, SetNoticeInn and SetNoticeRoulette write flags here;
	/// _setActiveRepresentNotice reads all of them.
	/// </summary>
	bool[] _arrIsNotice = new bool[ (int)eCONTENTS_NOTICE.Max ];
	
	UILabel Text_Achive;
	UISprite _spAchive;
	
	bool _isInit = false;
	/// <summary>
	/// Set when a slide starts and cleared by _Callback_MoveShow, _Callback_MoveHide or Initialize.
	/// </summary>
	bool _isMoving = false;
	#endregion	
	
	#region Init
	public void Init( UIForm form )
	{
		// A second call returns at once, so controls are not rebound and click handlers are not
		// added twice.
		if( _isInit ) return;
		_init( form );
		
		_bindUIControls( form );
		_bindUIEvents( form );
		
		_isInit = true;
	}
	void _init( UIForm form )
	{
		_uiLobbyMain = form as UILobbyMain;
		// Stores the two positions and the speed in inherited fields for the base class to use
		// when it moves the panel.
		_vBasePos = new Vector3( 182.93f, 400.0f, 0.0f );
		_vTargerPos = new Vector3( -80.0f, 400.0f, 0.0f );
		_fMoveSpeed = 0.25f;
	}
	void _bindUIControls( UIForm form )
	{
		// _trMovePanel has to be bound first, because every later lookup in this method searches
		// under it.
		form.BindControl<Transform>( ref _trMovePanel, "Menu_RightIconSlot" );
		form.BindControl<UIButton>( _trMovePanel, ref _btnRightIconSlot, "Btn_Tap" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.Inventory	], "Btn_OpenInventory_Lobby" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.WorldMap	], "Btn_OpenWorldMap" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.Inn		], "Btn_Inn" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.GoogleAchieve	], "Btn_Googleplay" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.Roulette		], "Btn_Roulette" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.Naver_Cafe		], "Btn_NaverCafe" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.ItemExchange	], "Btn_Exchange" , 0 );
		form.BindControl<UIButton>( _trMovePanel, ref _btnNotice[ (int)eCONTENTS_NOTICE.Barracks	], "Btn_Barracks" , 0 );
		
		// On iPhone the achievements button is hidden, but its click handler is still bound in
		// _bindUIEvents.
		if( TsPlatform.IsIPhone )
			_btnNotice[ (int)eCONTENTS_NOTICE.GoogleAchieve ].gameObject.SetActive( false );
		
		// The summary notice sprite and both arrows are children of the tab button, not of the
		// panel.
		form.BindControl<UISprite>( _btnRightIconSlot.transform, ref _spNoticeRepresent, "Sprite_InvNotice", 0 );
		form.BindControl<UISprite>( _btnRightIconSlot.transform, ref _spNoticeRepresent_ArrowL, "Sprite_Arrow_Left", 0 );
		form.BindControl<UISprite>( _btnRightIconSlot.transform, ref _spNoticeRepresent_ArrowR, "Sprite_Arrow_Right", 0 );
		
		form.BindControl<UISprite>( _btnNotice[ (int)eCONTENTS_NOTICE.Inventory	].transform, ref _spNotice[ (int)eCONTENTS_NOTICE.Inventory	], "Sprite_InvNotice" , 0 );
		form.BindControl<UISprite>( _btnNotice[ (int)eCONTENTS_NOTICE.WorldMap	].transform, ref _spNotice[ (int)eCONTENTS_NOTICE.WorldMap	], "Sprite_InvNotice" , 0 );
		form.BindControl<UISprite>( _btnNotice[ (int)eCONTENTS_NOTICE.Inn		].transform, ref _spNotice[ (int)eCONTENTS_NOTICE.Inn		], "Sprite_InvNotice" , 0 );
		form.BindControl<UISprite>( _btnNotice[ (int)eCONTENTS_NOTICE.Roulette	].transform, ref _spNotice[ (int)eCONTENTS_NOTICE.Roulette	], "Sprite_InvNotice" , 0 );
	}
	void _bindUIEvents( UIForm form )
	{
		form.BindEvent( _btnRightIconSlot, new EventDelegate.Callback( _moveUIPanel ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.Inventory	] , new EventDelegate.Callback( _openInventory ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.WorldMap	] , new EventDelegate.Callback( _openCameraUp ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.Inn		] , new EventDelegate.Callback( _openInn ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.GoogleAchieve	] , new EventDelegate.Callback( _openGoogleAchieve ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.Roulette	] , new EventDelegate.Callback( _openRoulette ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.Naver_Cafe	] , new EventDelegate.Callback( _openNaver_Cafe ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.ItemExchange	] , new EventDelegate.Callback( _openItemExchange ) );
		form.BindEvent( _btnNotice[ (int)eCONTENTS_NOTICE.Barracks	] , new EventDelegate.Callback( _openBarracks ) );
	
		// The achievements button's own sprite and label are overridden here, with the label text
		// taken from TableText by interface key "1315".
		form.BindControl<UILabel>( _btnNotice[ (int)eCONTENTS_NOTICE.GoogleAchieve	].transform, ref Text_Achive, "Label_Name" , 0 );
		form.BindControl<UISprite>( _btnNotice[ (int)eCONTENTS_NOTICE.GoogleAchieve	].transform, ref _spAchive, "Btn_Inn" , 0 );
		_spAchive.spriteName = "play_games";
		Text_Achive.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1315");
	}
	#endregion
	
	#region Function
	/// <summary>
	/// Snaps the panel hidden without a slide and clears _isMoving, so the tab works again even if
	/// a slide was cut short.
	/// </summary>
	public void Initialize()
	{
		_isMoving = false;
		HideDirect();
	}

	public override void ShowDirect()
	{
		base.ShowDirect();
		// A Y rotation of 0 here and 180 in HideDirect mirrors the arrow; both methods skip it
		// when _trTabArrow is null.
		if (_trTabArrow) _trTabArrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));
	}
	
	public override void HideDirect()
	{
		base.HideDirect();
		if (_trTabArrow) _trTabArrow.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 90.0f));
	}
	
	protected override void _Callback_MoveShow()
	{
		// The base class calls this when a slide finishes; clearing the flag lets the tab button
		// respond again.
		_isMoving = false;
		if( _trTabArrow ) _trTabArrow.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 0.0f, 90.0f ) );
	}
	protected override void _Callback_MoveHide()
	{
		_isMoving = false;
		if( _trTabArrow ) _trTabArrow.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180.0f, 90.0f ) );
	}

	public void SetActive( bool isActive )
	{
		_trMovePanel.gameObject.SetActive( isActive );
	}

	void _moveUIPanel()
	{
		// Clicks that arrive during a slide are ignored. For example, a click while IsShow is true
		// starts Hide and shows the left arrow, and a second click is dropped until the hide
		// callback runs.
		if( _isMoving )
			return;

		if( IsShow )
		{
			Hide();
			_isMoving = true;
			_spNoticeRepresent_ArrowL.gameObject.SetActive( true );
			_spNoticeRepresent_ArrowR.gameObject.SetActive( false );
		}
		else
		{
			Show();
			_isMoving = true;
			_spNoticeRepresent_ArrowL.gameObject.SetActive( false );
			_spNoticeRepresent_ArrowR.gameObject.SetActive( true );
		}
	}
	
	// UI Event
	void _openInventory()
	{
		_uiLobbyMain.BtnClick_OpenInventory();
		Initialize();
	}
	
	void _openCameraUp()
	{
		// Requests the "TOWN" sound, which plays once its clip has been downloaded.
		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "MAINMENU", "TOWN", new TsBundle.PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );
		UILobby.Instance.BtnClick_CameraUp();
		
		UIGuideMessage uiGuideMessage = UIFormManager.Instance.FindUIForm<UIGuideMessage>( "Guide_Message" );
		if( uiGuideMessage != null ) uiGuideMessage.HideGuideMessage();
		
		// Hides the lobby's content notice icons before the panel is reset.
		_uiLobbyMain.ContentNoticeHideIcon( true );
		
		Initialize();
	}

	void _openBarracks()
	{
		// When the content-limit check for the leader's level and current scenario, map, floor and
		// difficulty returns true, a notify text with key "269" shows for 2.5 seconds instead of
		// the barracks opening; the panel slides away in both cases.
		if( foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( Teldetec.COMMON.eHEROCONTENTLIMIT.BARRACKS, User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, User.Instance.i16NowDifficultyLevel ) )
		{
			UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "269" ), 2.5f );			
		}
		else
		{
			_uiLobbyMain.BtnClick_OpenBarracks();
		}

		Hide();
	}

	void _openInn()
	{
		_uiLobbyMain.BtnClick_OpenInn();
		Hide();
	}

	void _openGoogleAchieve()
	{
		YUI.Instance.Google.ShowAchievements();
	}
	
	void _openRoulette()
	{
		_uiLobbyMain.BtnClick_OpenInn();
		Hide();
	}
	
	void _openNaver_Cafe()
	{
		User.Instance.OpenNaverCafe();
	}

	void _openItemExchange()
	{
		_uiLobbyMain.OpenItemExchange();
		// Snaps the panel hidden instead of sliding it, and leaves _isMoving unchanged.
		HideDirect();
	}
	
	/// <summary>
	/// Updates both the visible sprite and the stored flag, then recomputes the summary sprite so
	/// the two stay consistent.
	/// </summary>
	public void SetNoticeInven( bool bShow )
	{
		_spNotice[ (int)eCONTENTS_NOTICE.Inventory ].gameObject.SetActive( bShow );
		_arrIsNotice[ (int)eCONTENTS_NOTICE.Inventory ] = bShow;
		
		_setActiveRepresentNotice();
	}
	
	public void SetNoticeBarracks( bool bShow )
	{
	}
	
	public void SetNoticeInn( bool bShow )
	{
		_spNotice[ (int)eCONTENTS_NOTICE.Inn ].gameObject.SetActive( bShow );
		_arrIsNotice[ (int)eCONTENTS_NOTICE.Inn ] = bShow;
		
		_setActiveRepresentNotice();
	}
	
	void _setActiveRepresentNotice()
	{
		// Stops at the first set flag. For example, Inventory false and Inn true ends the loop at
		// index 2 with the sprite shown, and all flags false leaves it hidden.
		bool bShow = false;
		for( int i=0; i<_arrIsNotice.Length; i++ )
		{
			if( _arrIsNotice[ i ] == true ) 
			{
				bShow = true;
				break;
			}
		}
		_spNoticeRepresent.gameObject.SetActive( bShow );
	}

	public void SetNoticeRoulette( bool bShow )
	{
		_spNotice[ (int)eCONTENTS_NOTICE.Roulette ].gameObject.SetActive( bShow );
		_arrIsNotice[ (int)eCONTENTS_NOTICE.Roulette ] = bShow;

		_setActiveRepresentNotice();
	}

	public void SetNoticeItemExchange( bool bShow )
	{
		// Shows or hides the whole button rather than a notice sprite, and sets no flag, so the
		// summary sprite is not affected.
		_btnNotice[ (int)eCONTENTS_NOTICE.ItemExchange ].gameObject.SetActive( bShow );
	}
	
	#endregion
}
