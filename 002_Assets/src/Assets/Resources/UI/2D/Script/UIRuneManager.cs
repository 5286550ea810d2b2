/*
 * Runs a rune management window with equip, compose and evolution tabs. It keeps an editable copy
 * of the equipped runes on the selected page, one list per rune type, and compares that copy with
 * the user's rune inventory to detect unsaved changes. It sends equip, unequip, full-page save and
 * page-purchase requests. Tab changes are tracked in _eRuneManageState and _eCloseRuneManageState,
 * which together choose the Animator clips played on a downloaded 3D rune model; animation events
 * then chain the next clip and hand compose or evolve results to the helper objects. Init must run
 * before Open, because Open reads the page names and slot lists that Init builds, while the model
 * and effects arrive later through load callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MelreLix;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using foundation;

/// <summary>
/// The window form. The working slot lists, the current page and the two tab states are shared by
/// the toggle handlers, the animation code and the request senders.
/// </summary>
public class UIRuneManager : UIForm
{
	/// <summary>
	/// Index into _fRuneSlotPos: eLeft picks x = -251 and eCenter picks x = 0 for the rune object.
	/// </summary>
	public enum eRuneSlotPos
	{
		eLeft,
		eCenter
	}
	
	private UIButton	_btnClose;
	private UIButton	_btnSave;
	private UIButton	_btnReset;
	private UIButton	_btnViewDetailInfo;
	private UIButton	m_btIncPage;
	
	/// <summary>
	/// Tab toggles in the order equip, compose, evolution, sell; only the first three get handlers
	/// in BindUIEvents.
	/// </summary>
	private UIToggle[]	_toggleRuneManage = new UIToggle[4];

	/// <summary>
	/// Tab content roots. _setToggleState compares each index with the integer value of
	/// eRuneManageState, so this order must follow that enum's order.
	/// </summary>
	private Transform[]	_trToggleSlot = new Transform[4];

	private UIPopupList	_popupListRunePage;
	private Transform	_trEquipRune;
	private Transform	_trEquipAura;
	private Transform	_trRuneObject;
	private Transform	_trPanelDlg;
	
	private UILabel		_labelHeroLevel;
	private UILabel		_labelHeroExpPercent;
	private UISlider	_sliderHeroExp;
	
	/// <summary>
	/// Working copy of the equipped runes, one list per rune type, indexed by the type's integer
	/// value. Save sends it and the change checks compare it against the inventory, so the edits
	/// stay local until then.
	/// </summary>
	private List<clRUNE_EQUIP_INFO>[]	_listRuneItem = new List<clRUNE_EQUIP_INFO>[4];

	/// <summary>
	/// Local x positions of the rune object, indexed by eRuneSlotPos.
	/// </summary>
	private float[]		_fRuneSlotPos = new float[]{-251.0f, 0.0f};
	
	/// <summary>
	/// Display names of the pages, rebuilt by InitRunePageCount; a page's index here is the page
	/// index that requests use.
	/// </summary>
	private string[]						_strRunePageName;
	/// <summary>
	/// Currently selected page. It is used for inventory lookups and for the i16InvPage of every
	/// request.
	/// </summary>
	private short							_siRunePageNum;
	
	private COMMON_Type.eRuneManageState	_eRuneManageState;
	/// <summary>
	/// Tab being left. When it is not MAX, SetRuneAnimation first plays that tab's closing clip;
	/// MAX means the target clip plays directly.
	/// </summary>
	private COMMON_Type.eRuneManageState	_eCloseRuneManageState;
	
	private UIRune_InvenItem				_tRuneInvenItem;
	private UIRune_Compose					_tRuneCompose;
	private UIRune_Evolve					_tRuneEvolve;
	
	private GameObject						_goRune3DModel;
	private Char_Define.eRuneAnimationType	_eRuneAnimationType;
	private clRUNE_INFO						_tResultRune;
	private SFXEffect						_tResultEffect;
	/// <summary>
	/// Set once a single equip or unequip request goes out, and blocks further such requests; only
	/// the public setter clears it.
	/// </summary>
	private bool							_isSendedChangeEquipPacket ;

    public bool IsSendedChangeEquipPacket { set { _isSendedChangeEquipPacket = value; } }

	private clRUNE_EQUIP_INFO _currentEquipedRune = new clRUNE_EQUIP_INFO();

	/// <summary>
	/// Tween that PlayReverse and Test act on; Open clears it, so the reverse step does nothing
	/// until it is assigned again.
	/// </summary>
	private TweenScale		_selectedTweenScale;

	/// <summary>
	/// True while a closing clip plays, so the next animation event starts the clip stored in
	/// _eRuneAnimationType.
	/// </summary>
	private bool _isCloseAnimation;
	/// <summary>
	/// When true, the next _onToggleEquip skips the closing clip by setting _eCloseRuneManageState
	/// to MAX.
	/// </summary>
	private bool _isOpenPanel;
	
	public COMMON_Type.eRuneManageState eRuneManageState
	{ 
		get { return _eRuneManageState; }
	}

	/// <summary>
	/// Looks up each control by its child object name in the form's hierarchy; each name must exist
	/// there for the field to be set.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl(ref _toggleRuneManage[0], "Button_Tab_Equip");
		BindControl(ref _toggleRuneManage[1], "Button_Tab_Compose");
		BindControl(ref _toggleRuneManage[2], "Button_Tab_Evolution");	
		BindControl(ref _toggleRuneManage[3], "Button_Tab_Sell");
		
		BindControl(ref _trToggleSlot[0], "Tab_Equip");
		BindControl(ref _trToggleSlot[1], "Tab_Compose");
		BindControl(ref _trToggleSlot[2], "Tab_Evolution");
		BindControl(ref _trToggleSlot[3], "Tab_Sell");
		
		BindControl(ref _trEquipRune, "trEquipRune");
		BindControl(ref _trEquipAura, "EquipAura");
		BindControl(ref _trRuneObject, "trRuneObject");
        BindControl( ref _trPanelDlg, "DLG_Rune_ManageInfo" );
		
		BindControl(ref _btnClose, "Button_Close");
		BindControl(ref _btnSave, "Button_Save");
		BindControl(ref _btnReset, "Button_Reset");
		BindControl(ref _btnViewDetailInfo, "Button_View_DetailInfo");
		BindControl(ref m_btIncPage, "Button_IncPage");
		
		BindControl(ref _popupListRunePage, "Page");

		BindControl(ref _labelHeroLevel, "Label_Lv");
		BindControl(ref _labelHeroExpPercent, "Label_LvNum");
		BindControl(ref _sliderHeroExp, "Lv_Progress Bar");
	}

	/// <summary>
	/// Connects the toggles and buttons to their handlers; the popup's change listener is added
	/// separately in Init.
	/// </summary>
	public override void BindUIEvents()
	{
		BindEvent(_toggleRuneManage[0], new EventDelegate.Callback( _onToggleEquip ));
		BindEvent(_toggleRuneManage[1], new EventDelegate.Callback( _onToggleCompose ));
		BindEvent(_toggleRuneManage[2], new EventDelegate.Callback( _onToggleEvolve ));

		BindEvent(_btnClose, new EventDelegate.Callback( _onClickClose ));
		BindEvent(_btnSave, new EventDelegate.Callback( _sendEquipRune ));
		BindEvent(_btnReset, new EventDelegate.Callback( _onResetEquip ));
		BindEvent(_btnViewDetailInfo, new EventDelegate.Callback( _onViewDetailInfo ));

		BindEvent(m_btIncPage, new EventDelegate.Callback( _onIncPage ));
	}
	
	/// <summary>
	/// Builds nRUNE_EQUIP_MAX empty slots for each of the four rune types, creates the three helper
	/// objects if needed and binds them to this form, then builds the page list. Each call adds
	/// another popup change listener.
	/// </summary>
	public override void Init()
	{
		for( int i = 0 ; i < _listRuneItem.Length ; ++i )
		{
			_listRuneItem[i] = new List<clRUNE_EQUIP_INFO>();
			for( short j = 0 ; j < COMMON.nRUNE_EQUIP_MAX ; ++j )	// the slots of this rune type on the page
			{
				clRUNE_EQUIP_INFO tSlot = new clRUNE_EQUIP_INFO();
				// Stores the list index as the rune type, so _listRuneItem[t] holds only slots of
				// type t and slot j has inventory index j.
				tSlot.eRuneType = (COMMON_Type.eRUNETYPE)i;
				tSlot.i16InvenIndex = j;
				_listRuneItem[i].Add( tSlot );
			}
		}
				
		if( _tRuneInvenItem == null ) 	{ _tRuneInvenItem = new UIRune_InvenItem(); }
		_tRuneInvenItem.SetControls( this );

		if( _tRuneCompose == null )		{ _tRuneCompose = new UIRune_Compose(); }
		_tRuneCompose.SetControls( this );

		if( _tRuneEvolve == null )		{ _tRuneEvolve = new UIRune_Evolve(); }
		_tRuneEvolve.SetControls( this );
	
		InitRunePageCount();
		
		_popupListRunePage.onChange.Add( new EventDelegate( new EventDelegate.Callback( _onChangeRunePage ) ) );
	}

    /// <summary>
    /// Rebuilds the page popup and _strRunePageName from the user's maximum page count. With three
    /// pages the names are 1, 2 and 3, each followed by the same unit text. Open indexes this array
    /// by the current page, so that page must be below the count.
    /// </summary>
    public void InitRunePageCount()
    {
        int iMaxRunePageCount = User.Instance.GetMaxRunePageCount();

        _popupListRunePage.items.Clear();

        string strPageUnit = NrTSingleton<TableText>.Instance.GetTextByInterface( "1465" );

        _strRunePageName = new string[iMaxRunePageCount];

        for( int i = 0 ; i < iMaxRunePageCount ; i++ )
        {
            _strRunePageName[i] = StringBuilder.StringFormat( "{0}{1}", i + 1, strPageUnit );
            _popupListRunePage.items.Add( _strRunePageName[i] );
        }
    }

	/// <summary>
	/// Shows the leader level and progress. At the table's maximum level the bar is full and the
	/// label reads MAX.
	/// </summary>
	public void InitEquipLevel()
	{
		if( User.Instance.GetLeaderLevel() == (short)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType( eCommonConstantType.MAX_LEADER_LEVEL ))
		{
			_labelHeroLevel.text = "MAX";
			_sliderHeroExp.value = 1.0f;
			_sliderHeroExp.ForceUpdate();
			_labelHeroExpPercent.text = "100%";
		}
		else
		{
			_labelHeroLevel.text = StringBuilder.StringFormat( "[B8A25B]Lv.{0}", User.Instance.GetLeaderLevel() );
			
			NrTableUserLevelExp tLevelExp = NrTSingleton<TableUserLevelExp>.Instance.Get( User.Instance.GetLeaderLevel() );
			NrTableUserLevelExp tNextLevelExp = NrTSingleton<TableUserLevelExp>.Instance.Get( User.Instance.GetLeaderLevel() + 1 );
			
			float fPercent = 0.0f;
			
			if( tLevelExp != null && tNextLevelExp != null )
			{
				// Progress is (exp - this level's base) / (next base - this base). Example: bases
				// 1000 and 1500 with exp 1200 give 200 / 500 = 0.4, shown as 40.0%. A missing row
				// or a span of zero or less leaves 0.
				float fTableLevelExp = tNextLevelExp.BaseExp - tLevelExp.BaseExp;
				
				if( fTableLevelExp > 0 )
				{
					fPercent = (User.Instance.GetLeaderExp() - tLevelExp.BaseExp) / fTableLevelExp;
				}
			}
			
			_sliderHeroExp.value = fPercent;
			_sliderHeroExp.ForceUpdate();
			_labelHeroExpPercent.text = StringBuilder.StringFormat( "{0:0.0}%", fPercent * 100.0f );
		}
	}

	/// <summary>
	/// Fills the slots, then starts the asynchronous loads of the equip aura, the 3D rune model and
	/// the result effect; their callbacks finish setup later.
	/// </summary>
	public override void OpenInitialize()
	{
	    base.OpenInitialize();
	    
		_setEquipRune();
		
		LoadEquipAuraEffect();
		LoadRuneBaseObject();
		LoadResultAuraEffect();
	}
	
	public void OpenAfterInvoke()
	{
		// Unity's Invoke finds the method by name, so the string must match Open exactly.
		Invoke("Open", 0.5f );
	}
	
	/// <summary>
	/// Fades the panel in, loads the current page, enters equip mode, and then raises the rune
	/// view, sets the title, help page and background blur.
	/// </summary>
	public override void Open()
	{
		base.Open();
		
		// Clears the record of the last equipped rune from a previous session.
		if( _currentEquipedRune != null ) 
			_currentEquipedRune.Init();
		
		_selectedTweenScale = null;

		// fade In Tween
		UIPanel tPanel = GetComponent<UIPanel>();
		if( tPanel != null )
		{
			TweenAlpha tTweenAlpha = tPanel.GetComponent<TweenAlpha>();
			if( tTweenAlpha == null ) { tTweenAlpha = tPanel.gameObject.AddComponent<TweenAlpha>(); }
			tTweenAlpha.from = 0.0f;
			tTweenAlpha.to = 1.0f;
			tTweenAlpha.duration = 0.5f;
			
			tTweenAlpha.ResetToBeginning();
			tTweenAlpha.PlayForward();
		}

		// A state other than EQUIP, so the _onToggleEquip call below does not return early.
		_eRuneManageState = COMMON_Type.eRuneManageState.EVOLUTION;
		
		_siRunePageNum = User.Instance.GetCurUseRunePageIndex();
		
		_setEquipRune();
		
		// No closing clip is played when the window opens.
		_eCloseRuneManageState = COMMON_Type.eRuneManageState.MAX;
		
		// If the popup already shows the current page, no change can be reported, so the page is
		// applied directly. Otherwise the value is assigned; if that reports a change,
		// _onChangeRunePage finds the names equal and returns, so equip mode is entered here
		// explicitly.
		if( _popupListRunePage.value == _strRunePageName[_siRunePageNum] )
		{
			_setToggleValue( null );
		}
		else
		{
			_popupListRunePage.value = _strRunePageName[_siRunePageNum];
			
			_eRuneManageState = COMMON_Type.eRuneManageState.EVOLUTION;
			_isOpenPanel = true;
			
			_onToggleEquip();
		}

		// Sets the equip toggle on. Any handler it fires returns early because the state is
		// already EQUIP.
		_setToggleEquip();

		InitRunePageCount();
		
		_isOpenPanel = true;

		InitEquipLevel();

		// 보석함 관련 UI를 위쪽에 올린다.
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI( ViewUIManager.eViewType.ViewType_Rune );

		// 화면을 덮는 웹UI 컨텐츠를 숨긴다.
		User.Instance.ContentsType = Define.eContentsType.RuneManagement;
		
		UIFormManager.Instance.OpenNewTitle( NrTSingleton<TableText>.Instance.GetTextByInterface("1460"), new UIPanelTitle.ClickDelegateBack( _onClickClose ), name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft );
		
		// Loads the inventory list in equip mode; help page 1 matches the equip tab, as in
		// _onToggleEquip.
		_tRuneInvenItem.Initialize(COMMON_Type.eRuneManageState.EQUIP);
		
		UIHelpPage tHelpForm = UIFormManager.Instance.GetUIForm<UIHelpPage>( "UIHelpPage", "UI Root (2D)" );
		
		if( tHelpForm != null )
		{
			tHelpForm.HelpPageIndex = 1;
			tHelpForm.Open();
		}
		
		// Blur stays on until Close turns it off.
		MelreLix.ShaderUtility.EnabledBlur( true );
	}

	/// <summary>
	/// Undoes the view changes made in Open: the lobby view comes back, the help form closes, blur
	/// ends and the lobby UI fades back in.
	/// </summary>
	public override void Close()
	{
		base.Close();

		// 보석함 관련 UI를 Lobby 밑으로 내린다.
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI( ViewUIManager.eViewType.ViewType_Lobby );

		UIFormManager.Instance.CloseUIForm<UIHelpPage>( "UIHelpPage" );
	
		MelreLix.ShaderUtility.EnabledBlur( false );
		UILobby.Instance.SetLobbyUITweenAlpha( true );

		// 숨겨놓은 상단 탭을 다시 보이게 한다.
		User.Instance.ContentsType = Define.eContentsType.None;
	}

	/// <summary>
	/// Shows the form again in equip mode without the fade, page change, title or help form. It
	/// reuses the current _siRunePageNum and reloads its slots through _initEquip.
	/// </summary>
	public void OpenInEquip()
	{
		base.Open();

		InitRunePageCount();

		_isOpenPanel = true;

		_initEquip();
		
		InitEquipLevel();
	}
	
	/// <summary>
	/// Resets the compose helper and the inventory, and stores the result rune.
	/// CharAnimationEventFunc passes it to _tRuneCompose once COMPOSE_3 is the current clip.
	/// </summary>
	public void OpenInCompose( clRUNE_INFO tResultRune )
	{
		_tRuneCompose.Initialize();
		
		InitRuneInfoInInventory();
		
		_tResultRune = tResultRune;
		
		// MAX makes the next SetRuneAnimation call play its clip directly, with no closing clip
		// first.
		_eCloseRuneManageState = COMMON_Type.eRuneManageState.MAX;
	}
	
	/// <summary>
	/// Evolve counterpart of OpenInCompose; the stored result is handed over when EVOLUTION_3 is
	/// the current clip.
	/// </summary>
	public void OpenInEvolve( clRUNE_INFO tResultRune )
	{
		_tRuneEvolve.Initialize();
		
		InitRuneInfoInInventory();
		
		_tResultRune = tResultRune;
		
		_eCloseRuneManageState = COMMON_Type.eRuneManageState.MAX;
	}

	/// <summary>
	/// Resets the working copy to the inventory's state for _siRunePageNum. Every slot is cleared
	/// first, so a slot that is empty in the inventory ends empty, and any local edits are lost.
	/// </summary>
	void _setEquipRune()
	{
		for( int i = 0; i < (int)COMMON_Type.eRUNETYPE.Max; i++ )
		{
			for( int j = 0; _listRuneItem[i] != null && j < _listRuneItem[i].Count; j++ )
			{
				_listRuneItem[i][j].i32RuneUnique = 0;
				_listRuneItem[i][j].i64RuneNum = 0;
			}

			clRUNE_EQUIP_INFO[] tRuneEquipInfo = User.Instance.RuneInventory.GetRuneEquipInfo( _siRunePageNum, (COMMON_Type.eRUNETYPE)i );

			if( tRuneEquipInfo == null )
				continue;
			
			for( int j = 0; j < tRuneEquipInfo.Length; j++ )
			{
				// Only occupied inventory entries are copied, each into the slot with the same
				// index j, so the inventory array must not be longer than the slot list.
				if( tRuneEquipInfo[j].i32RuneUnique > 0 )
				{
					if( _listRuneItem[i] != null )
					{
						_listRuneItem[i][j].Set( tRuneEquipInfo[j] );
					}
				}
			}
		}
	}

	/// <summary>
	/// Scales the tween from 1 to 1.2 over 0.2 seconds, then schedules PlayReverse for the same
	/// moment. That step works on _selectedTweenScale, not on ts, so that field must refer to the
	/// same tween for the pair to match.
	/// </summary>
	void PlayOncePingPong( TweenScale ts )
	{
		if( ts == null ) return;

		ts.from = new Vector3( 1.0f, 1.0f, 1.0f );
		ts.to = new Vector3( 1.2f, 1.2f, 1.2f );
		ts.duration = 0.2f;
		ts.style = UITweener.Style.Once;
		ts.method = UITweener.Method.EaseOut;
		ts.ResetToBeginning();
		ts.PlayForward();
		Invoke( "PlayReverse", 0.2f );
	}
	
	/// <summary>
	/// Scales back from 1.2 to 1 over 0.4 seconds and registers Test to run when it finishes.
	/// </summary>
	private void PlayReverse()
	{
		Debug.LogError( "PlayReverse()" );

		if( _selectedTweenScale == null ) return;

		_selectedTweenScale.from = new Vector3( 1.2f, 1.2f, 1.2f );
		_selectedTweenScale.to = new Vector3( 1.0f, 1.0f, 1.0f );
		_selectedTweenScale.duration = 0.4f;
		_selectedTweenScale.style = UITweener.Style.Once;
		_selectedTweenScale.method = UITweener.Method.EaseIn;
		_selectedTweenScale.ResetToBeginning();
		_selectedTweenScale.PlayForward();

		_selectedTweenScale.onFinished.Clear();
		_selectedTweenScale.onFinished.Add( new EventDelegate( new EventDelegate.Callback( Test ) ) );
	}

	/// <summary>
	/// Removes the finish listener, then destroys the tween component itself, so each pulse needs a
	/// new TweenScale.
	/// </summary>
	private void Test()
	{
		Debug.LogError( "Test()" );
		_selectedTweenScale.onFinished.Clear();
		UnityEngine.Object.Destroy( _selectedTweenScale );
	}

	/// <summary>
	/// Enters equip mode: it decides whether a closing clip is played, hides the equip panel, moves
	/// the model left, plays the install clip and reloads the slots from the inventory. It returns
	/// at once if the state is already EQUIP.
	/// </summary>
	void _onToggleEquip()
	{
		if( _eRuneManageState == COMMON_Type.eRuneManageState.EQUIP )
			return;

		// Just after opening or a page change, nothing needs closing; otherwise the current tab's
		// closing clip plays before install1.
		if( _isOpenPanel == true )
			_eCloseRuneManageState = COMMON_Type.eRuneManageState.MAX;
		else
			_eCloseRuneManageState = _eRuneManageState;

		_isOpenPanel = false;

        // Hidden until the animation event for INSTALL_1 shows the panel again.
        NGUITools.SetActive(_trEquipRune.gameObject, false);
		_eRuneManageState = COMMON_Type.eRuneManageState.EQUIP;
		_setToggleState(_eRuneManageState);
		
		// 기본공격 룬 슬롯으로 이동
		_setRuneObjectPosition( eRuneSlotPos.eLeft );
		
		SetRuneAnimation( Char_Define.eRuneAnimationType.INSTALL_1 );
		
		_setEquipRune();
		
		_tRuneInvenItem.Initialize(COMMON_Type.eRuneManageState.EQUIP);
		
		UIHelpPage tHelpForm = UIFormManager.Instance.GetUIForm<UIHelpPage>( "UIHelpPage", "UI Root (2D)" );
		
		if( tHelpForm != null )
		{
			tHelpForm.HelpPageIndex = 1;
		}
	}
	
	/// <summary>
	/// Also serves as the cancel callback of a message box, which is why it takes a GameObject.
	/// Selecting the equip toggle returns the user to that tab.
	/// </summary>
	void _setToggleEquip( GameObject obj = null )
	{
		_toggleRuneManage[0].value = true;
	}

	/// <summary>
	/// Handles only the toggle turning on. If the user leaves equip with unsaved slot changes, a
	/// message box asks first: confirming switches tabs without saving and cancelling reselects
	/// equip.
	/// </summary>
	void _onToggleCompose()
	{
		if( _toggleRuneManage[1].value == false )
			return;

		bool bChanged = false;

		if( _eRuneManageState == COMMON_Type.eRuneManageState.EQUIP )
		{
			bChanged = _isChangeEquipRune();
			
			if( bChanged == true )
			{
				UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface("1480"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1481"),
				                                  _setToggleCompose,
				                                  _setToggleEquip,
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1482"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("381") );
			}
		}
		
		if( bChanged == false )
		{
			_setToggleCompose();
		}
	}
	
	/// <summary>
	/// Switches to compose. The old state becomes the closing state so its closing clip plays
	/// before compose1, and any previous result rune is dropped. Help page 3 matches this tab.
	/// </summary>
	void _setToggleCompose( GameObject obj = null )
	{
		_tResultRune = null;
		
		_isOpenPanel = false;
		
		_eCloseRuneManageState = _eRuneManageState;
		
		_eRuneManageState = COMMON_Type.eRuneManageState.COMPOSE;
		_setToggleState(_eRuneManageState);
		
		SetRuneAnimation( Char_Define.eRuneAnimationType.COMPOSE_1 );
		
		_tRuneInvenItem.Initialize(COMMON_Type.eRuneManageState.COMPOSE);
		
		_tRuneCompose.Initialize();
		
		UIHelpPage tHelpForm = UIFormManager.Instance.GetUIForm<UIHelpPage>( "UIHelpPage", "UI Root (2D)" );
		
		if( tHelpForm != null )
		{
			tHelpForm.HelpPageIndex = 3;
		}
	}
	
	/// <summary>
	/// Same flow as _onToggleCompose, leading to the evolution tab.
	/// </summary>
	void _onToggleEvolve()
	{
		if( _toggleRuneManage[2].value == false )
			return;

		bool bChanged = false;

		if( _eRuneManageState == COMMON_Type.eRuneManageState.EQUIP )
		{
			bChanged = _isChangeEquipRune();
			
			if( bChanged == true )
			{
				UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface("1480"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1481"),
				                                  _setToggleEvolve,
				                                  _setToggleEquip,
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1482"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("381") );
			}
		}

		if( bChanged == false )
		{
			_setToggleEvolve();
		}
	}

	/// <summary>
	/// Switches to evolution with the same steps as _setToggleCompose, using evolution1 and help
	/// page 2.
	/// </summary>
	void _setToggleEvolve( GameObject obj = null )
	{
		_tResultRune = null;
		
		_isOpenPanel = false;
		
		_eCloseRuneManageState = _eRuneManageState;
		
		_eRuneManageState = COMMON_Type.eRuneManageState.EVOLUTION;
		_setToggleState(_eRuneManageState);
		
		SetRuneAnimation( Char_Define.eRuneAnimationType.EVOLUTION_1 );
		
		_tRuneInvenItem.Initialize(COMMON_Type.eRuneManageState.EVOLUTION);
		
		_tRuneEvolve.Initialize();
		
		UIHelpPage tHelpForm = UIFormManager.Instance.GetUIForm<UIHelpPage>( "UIHelpPage", "UI Root (2D)" );
		
		if( tHelpForm != null )
		{
			tHelpForm.HelpPageIndex = 2;
		}
	}

	/// <summary>
	/// Shows only the content root whose index equals the state. The loop runs up to MAX, so
	/// _trToggleSlot needs at least that many entries.
	/// </summary>
	void _setToggleState( COMMON_Type.eRuneManageState runeManageState )
	{
		for( int i = 0 ; i < (int)COMMON_Type.eRuneManageState.MAX ; ++i )
		{
			if( i == (int)runeManageState )
				NGUITools.SetActive( _trToggleSlot[i].gameObject, true );
			else
				NGUITools.SetActive( _trToggleSlot[i].gameObject, false );
		}
	}
	
	/// <summary>
	/// Reloads the inventory list filtered for whichever tab is active.
	/// </summary>
	public void InitRuneInfoInInventory()
	{
		_tRuneInvenItem.Initialize(_eRuneManageState);
	}

	/// <summary>
	/// Runs when the popup value changes. Choosing the page already shown does nothing. Unsaved
	/// slot changes lead to a confirmation: confirming applies the new page and cancelling calls
	/// _setToggleBack.
	/// </summary>
	void _onChangeRunePage()
	{
		if( _popupListRunePage.value == _strRunePageName[_siRunePageNum] )
			return;
		
		bool bChanged = _isChangeEquipRune();

		if( bChanged == true )
		{
			UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface("1480"),
			                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1481"),
			                                  _setToggleValue,
			                                  _setToggleBack,
			                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1482"),
			                                  NrTSingleton<TableText>.Instance.GetTextByInterface("381") );
		}
		else
		{
			_setToggleValue( null );
		}
	}

	/// <summary>
	/// Rewrites only the text of the popup's first child label to the current page name; the
	/// popup's value and _siRunePageNum are not touched.
	/// </summary>
	void _setToggleBack( GameObject obj = null )
	{
		UILabel lbTest = _popupListRunePage.GetComponentInChildren<UILabel>();
		
		if( lbTest != null )
		{
			lbTest.text = _strRunePageName[_siRunePageNum];
		}
	}
	
	/// <summary>
	/// Finds the index of the chosen page name and makes it current. It then forces a fresh entry
	/// into equip mode with no closing clip, which reloads the slots from that page. A name with no
	/// match changes nothing.
	/// </summary>
	void _setToggleValue( GameObject obj = null )
	{
		for( int i = 0; i < _strRunePageName.Length; i++ )
		{	
			if( _popupListRunePage.value == _strRunePageName[i] )
			{
				_siRunePageNum = (short)i;
				
				_eRuneManageState = COMMON_Type.eRuneManageState.EVOLUTION;
				_isOpenPanel = true;
				
				_onToggleEquip();

				break;
			}
		}
	}

	/// <summary>
	/// Places a rune chosen from the inventory. In equip mode it sends a single equip request for
	/// the first empty slot of the rune's type and returns false, leaving the local slots
	/// unchanged. Compose and evolution delegate to their helpers and return the helper's result.
	/// </summary>
	public bool InsertRune( clRUNE_INFO tRuneInfo )
	{
		bool bInsert = false;
		
		switch( _eRuneManageState )
		{
		case COMMON_Type.eRuneManageState.EQUIP:

			if( _isSendedChangeEquipPacket == true ) return false;

			GS_RUNE_ONE_EQUIP_REQ tGS_RUNE_ONE_EQUIP_REQ = ObjectPools.Acquire<GS_RUNE_ONE_EQUIP_REQ>();

			tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i32RuneUnique = tRuneInfo.i32RuneUnique;
			tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i64RuneNum = 1;
			tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.eRuneType = tRuneInfo.eRuneType;

			short siSlotIndex = -1;
			// Example: slot uniques [42, 0, 17] give index 1. If every slot is occupied, the
			// notify below appears and no request is sent.
			for( short j = 0 ; siSlotIndex < 0 && j < _listRuneItem[(int)tRuneInfo.eRuneType].Count ; ++j )	// the first empty slot of its type
			{
				if( _listRuneItem[(int)tRuneInfo.eRuneType][j].i32RuneUnique <= 0 ) { siSlotIndex = j; }
			}

			if( siSlotIndex < 0 )
			{
				UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("55") );
				return false;
			}

			tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i16InvenIndex = siSlotIndex;
			tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i16InvPage = _siRunePageNum;
			tGS_RUNE_ONE_EQUIP_REQ.iEquip = 1;
			
			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RUNE_ONE_EQUIP_REQ, tGS_RUNE_ONE_EQUIP_REQ);
			// The packet goes back to the pool right after sending, so it must not be used after
			// this line.
			ObjectPools.Release( tGS_RUNE_ONE_EQUIP_REQ );

			_isSendedChangeEquipPacket = true;

			return false;
			
		case COMMON_Type.eRuneManageState.COMPOSE:
			bInsert = _tRuneCompose.InsertRuneItem(tRuneInfo);
			break;
			
		case COMMON_Type.eRuneManageState.EVOLUTION:
			bInsert = _tRuneEvolve.InsertRuneItem(tRuneInfo);
			break;
		}
		
		return bInsert;
	}
	
	public void SetCurrentEquipedRune( clRUNE_EQUIP_INFO clRuneEquipInfo )
	{
		_currentEquipedRune.Set( clRuneEquipInfo );
	}

	public void SetBlockEffect( COMMON_Type.eRuneManageState eRuneManageState, clRUNE_INFO clRuneInfo)
	{
		_tRuneInvenItem.SetBlockEffect(eRuneManageState, clRuneInfo);
	}

	/// <summary>
	/// Fills a pooled equip record for slot 0 of the current page, returns it to the pool and
	/// always reports false.
	/// </summary>
	bool _onClickRuneItemInInventory( clRUNE_INFO tRuneInfo )
	{
		clRUNE_EQUIP_INFO tChangeRuneInfo = ObjectPools.Acquire<clRUNE_EQUIP_INFO>();

		tChangeRuneInfo.i16InvPage		= _siRunePageNum;
		tChangeRuneInfo.eRuneType		= tRuneInfo.eRuneType;
		tChangeRuneInfo.i16InvenIndex	= 0; // 0 슬롯 대표슬롯
		tChangeRuneInfo.i32RuneUnique	= tRuneInfo.i32RuneUnique;
		tChangeRuneInfo.i64RuneNum		= 1;
		
		bool bOpenNotify = false;
		
		ObjectPools.Release( tChangeRuneInfo );

		return bOpenNotify;
	}

	/// <summary>
	/// Entries whose unique is zero or below are rejected and not added to the inventory list.
	/// </summary>
	public bool AddRuneItemInInventory( clRUNE_INFO runeInfo)
	{
		if( runeInfo.i32RuneUnique <= 0 ) { return false; }
		
		_tRuneInvenItem.AddInvenItem( runeInfo );
		return true;
	}

	/// <summary>
	/// Clicking an occupied slot opens the cancel popup with this form's unequip handler attached;
	/// empty slots are ignored.
	/// </summary>
	private void _onClickRuneItem( clRUNE_INFO runeInfo, int slotNum )
	{
		if( runeInfo.i32RuneUnique <= 0 )
			return;

		UIRune_EquipCancel tRuneEquipCancel = UIFormManager.Instance.GetUIForm<UIRune_EquipCancel>( "RuneEquipCancel", "UI Root (2D)" );

		if( tRuneEquipCancel != null )
		{
			tRuneEquipCancel.SetRuneInfo( runeInfo, slotNum );
			tRuneEquipCancel.OnClickEquipCancel = _onRuneEquipCancel;
			tRuneEquipCancel.Open();
		}
	}

	/// <summary>
	/// Sends a single unequip request (iEquip 0) for the given rune on the current page. It is
	/// skipped while an earlier request is pending.
	/// </summary>
	private void _onRuneEquipCancel( clRUNE_INFO clRuneInfo, int slotNum )
	{
		if( _isSendedChangeEquipPacket == true ) return;
		
		GS_RUNE_ONE_EQUIP_REQ tGS_RUNE_ONE_EQUIP_REQ = ObjectPools.Acquire<GS_RUNE_ONE_EQUIP_REQ>();
		
		tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i32RuneUnique	= clRuneInfo.i32RuneUnique;
		tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i64RuneNum		= clRuneInfo.i64RuneNum;
		tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.eRuneType		= clRuneInfo.eRuneType;
		// The slot index is derived as slotNum % 6 - 1; for example slotNum 8 gives 2 - 1 = 1.
		tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i16InvenIndex	= (short)(slotNum % 6 - 1);
		tGS_RUNE_ONE_EQUIP_REQ.RuneEquipInfo.i16InvPage		= _siRunePageNum;
		tGS_RUNE_ONE_EQUIP_REQ.iEquip 						= 0;
		
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RUNE_ONE_EQUIP_REQ, tGS_RUNE_ONE_EQUIP_REQ);
		ObjectPools.Release( tGS_RUNE_ONE_EQUIP_REQ );

		_isSendedChangeEquipPacket = true;
	}

	/// <summary>
	/// Discards local edits by reloading the slots, then shows the equip content and inventory.
	/// </summary>
	void _initEquip()
	{
		_setEquipRune();
		
		_setToggleState(COMMON_Type.eRuneManageState.EQUIP);
		_tRuneInvenItem.Initialize(COMMON_Type.eRuneManageState.EQUIP);
	}

	/// <summary>
	/// Does nothing when the slots already match the inventory. Otherwise it restores them and
	/// shows a notice.
	/// </summary>
	void _onResetEquip()
	{
		bool bChange = false;
		
		bChange = _isChangeEquipRune();
		
		if( bChange == false )
			return;
		
		
		_initEquip();
		
		UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("53") );
	}
	
	/// <summary>
	/// Moves the title back first. In equip mode with unsaved changes the form closes only if the
	/// user confirms; cancel has no callback, so the form stays open. The new-rune clear request is
	/// sent in every case, before any answer.
	/// </summary>
	void _onClickClose()
	{
		UIFormManager.Instance.MoveBackTitle();

		bool bChange = false;
		
		if( _eRuneManageState == COMMON_Type.eRuneManageState.EQUIP )
		{
			bChange = _isChangeEquipRune();
			
			if( bChange == true )
			{
				UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface("1480"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1481"),
				                                  OnClose,
				                                  null,
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("1482"),
				                                  NrTSingleton<TableText>.Instance.GetTextByInterface("381") );
			}
		}

		if( bChange == false )
		{
			OnClose();
		}

		Send_GS_RUNE_STATEATB_DEL_NEW_REQ();
	}

	/// <summary>
	/// Takes a GameObject so it can serve as a message box callback. It resets the inventory
	/// helper's runes after closing.
	/// </summary>
	public void OnClose( GameObject obj = null )
	{
		Close();

		_tRuneInvenItem.InitRuneInInventory();
		
		User.Instance.ContentsType = Define.eContentsType.None;
	}
	
	/// <summary>
	/// The framework's close callback follows the same path as the close button.
	/// </summary>
	public override void CallbackClose()
	{
		_onClickClose();
	}
	
	void _onViewDetailInfo()
	{
		UIRuneDetailInfo tRuneDetailInfo = UIFormManager.Instance.OpenUIForm<UIRuneDetailInfo>( "Popup_RuneDetail", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		
		if( tRuneDetailInfo != null )
		{
			tRuneDetailInfo.ShowRuneEquipInfo( UIRuneDetailInfo.eMODE.RUNEPAGE );
		}
	}
	
	/// <summary>
	/// Returns the live working array, not a copy, so changes a caller makes here are what Save
	/// sends.
	/// </summary>
	public List<clRUNE_EQUIP_INFO>[] GetChangingEquipInfo()
	{
		return _listRuneItem;
	}
	
	/// <summary>
	/// Maps a result code to a notify text. Several codes share a text key; OK and any code not
	/// listed return an empty string.
	/// </summary>
	public string GetErrorNotify( int iResult )
	{
		string strNotify = string.Empty;
		
		switch( (COMMON_Type.eRUNERESULT)iResult )
		{
		case COMMON_Type.eRUNERESULT.FAIL:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "64" );
			break;
			
		case COMMON_Type.eRUNERESULT.NOT_EXIST_ITEM:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "63" );
			break;
			
		case COMMON_Type.eRUNERESULT.NOT_ENOUGH_ITEM:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "63" );
			break;
			
		case COMMON_Type.eRUNERESULT.NOT_ENOUGH_HEARTS:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "63" );
			break;
			
		case COMMON_Type.eRUNERESULT.EXCESSIONS_INVEN:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "64" );
			break;
			
		case COMMON_Type.eRUNERESULT.NOT_ENOUGH_EMPTYSPACE:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "55" );
			break;
			
		case COMMON_Type.eRUNERESULT.WRONG_RUNE_SLOT:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "63" );
			break;
			
		case COMMON_Type.eRUNERESULT.DIFFERENT_RUNE_TYPE:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "60" );
			break;
			
		case COMMON_Type.eRUNERESULT.DEFENSE_GT_HP:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "64" );
			break;
			
		case COMMON_Type.eRUNERESULT.DIFFERENT_RUNE_SLOT:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "49" );
			break;
			
		case COMMON_Type.eRUNERESULT.WRONG_PACKET_DATA:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "62" );
			break;

		case COMMON_Type.eRUNERESULT.INSUF_CASH:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "80" );
			break;
			
		case COMMON_Type.eRUNERESULT.INSUF_MONEY:
			strNotify = NrTSingleton<TableText>.Instance.GetText( "notify", "79" );
			break;

		case COMMON_Type.eRUNERESULT.OK:
			strNotify = string.Empty;
			break;
		}
		
		return strNotify;
	}
	
	/// <summary>
	/// Clears the compose or evolve result view for the active tab and hides the shared result
	/// effect.
	/// </summary>
	public void RemoveResultRune()
	{
		if( _eRuneManageState == COMMON_Type.eRuneManageState.COMPOSE )
		{
			_tRuneCompose.InitResultRune();
		}
		else if( _eRuneManageState == COMMON_Type.eRuneManageState.EVOLUTION )
		{
			_tRuneEvolve.InitResultRune();
		}
		
		if( _tResultEffect != null )
		{
			_tResultEffect.gameObject.SetActive( false );
		}
	}

	// 보석함 UI창 애니메이션
	void _setRuneObjectPosition( eRuneSlotPos runeSlotPos )
	{
		// Moves only x to the slot position, keeps y and sets z to 0, with no animation.
		_trRuneObject.transform.localPosition = new Vector3(_fRuneSlotPos[(int)runeSlotPos], _trRuneObject.transform.localPosition.y , 0);
	}
	
	/// <summary>
	/// Slides the rune object from its current position to the slot's x over 0.5 seconds, adding a
	/// TweenPosition if there is none.
	/// </summary>
	void _setRuneObjectPositionTween( eRuneSlotPos runeSlotPos )
	{
		TweenPosition tweenScale = _trRuneObject.GetComponent<TweenPosition>();	

		if( tweenScale == null ) { tweenScale = _trRuneObject.gameObject.AddComponent<TweenPosition>(); }

		tweenScale.from = _trRuneObject.transform.localPosition;
		tweenScale.to = new Vector3(_fRuneSlotPos[(int)runeSlotPos], _trRuneObject.transform.localPosition.y , 0);
		tweenScale.duration = 0.5f;
		tweenScale.style = UITweener.Style.Once;
		
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}

	/// <summary>
	/// Switches between this window and the lobby. Showing reopens the lobby form and chat,
	/// restores the active helper, fades the panel in, slides the model left and clears any result.
	/// Hiding does the reverse, with the model snapped to the center.
	/// </summary>
	public void SetActiveUI(bool bActive)
	{
		UILobbyMain tLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>( "Lobby_Main3", "UI Root (2D)" );

		if( bActive == true )
		{
            tLobbyMain.Open();
            
            NrTSingleton<NrChattingManager>.Instance.InitChattingUI();
            
			if( _eRuneManageState == COMMON_Type.eRuneManageState.COMPOSE )
			{
				_tRuneCompose.SetActiveUI(true);
			}
			else if( _eRuneManageState == COMMON_Type.eRuneManageState.EVOLUTION )
			{
				_tRuneEvolve.SetActiveUI(true);
			}
			
			_setRunePanelUITween( true );
			_setRuneObjectPositionTween( eRuneSlotPos.eLeft );

			RemoveResultRune();
		}
		else
		{
            tLobbyMain.Close();
            
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI( false );
            
			if( _eRuneManageState == COMMON_Type.eRuneManageState.COMPOSE )
			{
				_tRuneCompose.SetActiveUI(false);
			}
			else if( _eRuneManageState == COMMON_Type.eRuneManageState.EVOLUTION )
			{
				_tRuneEvolve.SetActiveUI(false);
			}

			_setRunePanelUI( false );
			_setRuneObjectPosition( eRuneSlotPos.eCenter );
		}
	}
	
	void _setRunePanelUI( bool bActive )
	{
		_trPanelDlg.gameObject.SetActive( bActive );
	}
	
	/// <summary>
	/// Shows the panel and fades its alpha from 0 to 1 over 0.5 seconds, reusing or adding the
	/// TweenAlpha on its UIPanel.
	/// </summary>
	void _setRunePanelUITween( bool bActive )
	{
		_trPanelDlg.gameObject.SetActive( bActive );
		
		UIPanel tPanel = _trPanelDlg.GetComponent<UIPanel>();

		TweenAlpha tTweenAlpha = tPanel.GetComponent<TweenAlpha>();
		
		if( tTweenAlpha == null ) { tTweenAlpha = tPanel.gameObject.AddComponent<TweenAlpha>(); }
		tTweenAlpha.from = 0.0f;
		tTweenAlpha.to = 1.0f;
		tTweenAlpha.duration = 0.5f;
		tTweenAlpha.style = UITweener.Style.Once;
		
		tTweenAlpha.ResetToBeginning();
		tTweenAlpha.PlayForward();
	}
	
	/// <summary>
	/// Creates the looping equip aura under _trEquipAura; the callback finishes placement once the
	/// effect exists.
	/// </summary>
	public void LoadEquipAuraEffect()
	{
		SFXEffect.BaseData tEffectBaseData = EffectUtility.MakeEffectBaseData( _trEquipAura.gameObject, "FX_RUNE_EQUIP_LOOP" );

		SFXEffect tSFXEffect = EffectManager.Instance.CreateEffect( tEffectBaseData, EquipAuraEffectCallback );

		tSFXEffect.transform.localScale = Vector3.one;
		tSFXEffect.transform.localPosition = Vector3.zero;
	}

	
	/// <summary>
	/// Puts the effect on the view UI layer, sets its render queue, parents it to the object named
	/// in its base data and resets its local transform.
	/// </summary>
	void EquipAuraEffectCallback( SFXEffect sfxEffect )	
	{
		MelreLix.ResourcesUtility.SetLayerRecursively( sfxEffect.gameObject, (int)TsLayer.VIEW_UI );
		
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, (int)Define.eShaderRenderQueue.UI_Rune_Effect );
		
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Creates the result effect under the rune object; its callback keeps the instance and hides
	/// it.
	/// </summary>
	public void LoadResultAuraEffect()
	{
		SFXEffect.BaseData tEffectBaseData = EffectUtility.MakeEffectBaseData( _trRuneObject.gameObject, "FX_RUNE_RESULT_ACTIVE" );

		SFXEffect tSFXEffect = EffectManager.Instance.CreateEffect( tEffectBaseData, ResultAuraEffectCallback );
		
		tSFXEffect.transform.localScale = Vector3.one;
		tSFXEffect.transform.localPosition = Vector3.zero;
	}
	
	void ResultAuraEffectCallback( SFXEffect sfxEffect )	
	{
		MelreLix.ResourcesUtility.SetLayerRecursively( sfxEffect.gameObject, (int)TsLayer.VIEW_UI );
		
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, (int)Define.eShaderRenderQueue.UI_Rune_Effect_Front );
		
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		
		// Stored hidden so compose or evolve can show it later through SetResultEffect;
		// RemoveResultRune hides it again.
		_tResultEffect = sfxEffect;
		_tResultEffect.gameObject.SetActive( false );
	}

	/// <summary>
	/// Sets the world position after the local reset, so the effect ends at the world origin rather
	/// than at its parent's origin.
	/// </summary>
	void RuneBaseEffectCallback( SFXEffect sfxEffect )	
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		
		MelreLix.ResourcesUtility.SetLayerRecursively( sfxEffect.gameObject, (int)TsLayer.VIEW_UI );
		
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, (int)Define.eShaderRenderQueue.UI_Rune_Object );
	}

	/// <summary>
	/// Requests the rune model bundle. The path is built as bundle/obj/obj_rune, then _mobile, then
	/// the platform suffix, then .assetbundle, and _CompleteDownloadCallback receives the result.
	/// </summary>
	private void LoadRuneBaseObject()
	{
		string strFileName = "bundle/obj/obj_rune";

		string strBundlePath	= StringBuilder.StringFormat( "{0}_mobile{1}.assetbundle", strFileName, TsPlatform.GetPlatformfixByLeader() );
		TsBundle.WWWItem item	= TsBundle.Holder.TryGetOrCreateBundle( strBundlePath, TsBundle.Option.defaultStackName );

		item.SetCallback( _CompleteDownloadCallback, null );
		item.SetItemType( TsBundle.ItemType.GAMEOBJECT );

		TsImmortal.bundleService.RequestDownloadCoroutine( item, TsBundle.DownGroup.Foreground, true );
	}

	/// <summary>
	/// Replaces any earlier model with a new instance, attaches a fresh animation event component
	/// bound to CharAnimationEventFunc, starts install1 and places the model under the rune object.
	/// If the bundle cannot be accessed, nothing happens.
	/// </summary>
	private void _CompleteDownloadCallback( TsBundle.IDownloadedItem wItem, object obj )
	{
		if( wItem.canAccessAssetBundle == true )
		{
			if( _goRune3DModel != null ) { Destroy( _goRune3DModel ); }

			_goRune3DModel = Instantiate( wItem.mainAsset ) as GameObject;
						
			if( _goRune3DModel != null )
			{
				NmAnimationEventFunction tNmAnimationEvent = _goRune3DModel.GetComponent<NmAnimationEventFunction>();
				
				if( tNmAnimationEvent != null )
				{
					// Unity's Destroy takes effect at the end of the frame, so the new component
					// is added while the old one is still present.
					Destroy( tNmAnimationEvent );
					tNmAnimationEvent = _goRune3DModel.AddComponent<NmAnimationEventFunction>();
				}
				else if( tNmAnimationEvent == null )
				{
					tNmAnimationEvent = _goRune3DModel.AddComponent<NmAnimationEventFunction>();
				}
				
				tNmAnimationEvent.InitFunc( CharAnimationEventFunc	);
			
				// MAX makes the install clip start directly, with no closing clip first.
				_eCloseRuneManageState = COMMON_Type.eRuneManageState.MAX;
				SetRuneAnimation( Char_Define.eRuneAnimationType.INSTALL_1 );
				
				_goRune3DModel.transform.parent = _trRuneObject;
				// The model is scaled by 280 and pushed back 280 units in z so it fits the UI
				// view.
				_goRune3DModel.transform.localScale = new Vector3(280,280,280);
				_goRune3DModel.transform.localPosition = new Vector3(0,0,-280);
				
				MelreLix.ResourcesUtility.SetLayerRecursively( _goRune3DModel, (int)TsLayer.VIEW_UI );

				if( TsPlatform.IsEditor == true ) { MelreLix.ShaderUtility.SetShaderSetting<Renderer>( _goRune3DModel ); }
			}
			else
			{
				Debug.LogError( "_root3DGameObject is null" );
			}
		}
	}

	/// <summary>
	/// Plays a clip on the rune model. If a tab is being left, that tab's closing clip plays first
	/// and the requested clip is stored for CharAnimationEventFunc to start. For example, going
	/// from compose to evolution plays compose2 and then evolution1. Without a model the call does
	/// nothing and the request is not stored.
	/// </summary>
	public void SetRuneAnimation( Char_Define.eRuneAnimationType eRuneAniType )
	{
		if( _goRune3DModel == null )
		{
			return;
		}
		
		if( _eCloseRuneManageState != COMMON_Type.eRuneManageState.MAX )
		{
			_eRuneAnimationType = eRuneAniType;
			
			string animationName = _getCloseAnimationNameByTapState( _eCloseRuneManageState ); 
			
			Animator tAnimator = _goRune3DModel.GetComponent<Animator>();
			
			if( tAnimator != null )
			{
				// Play on layer 0 at normalized time 0 restarts the state from its beginning.
				tAnimator.Play( animationName,0,0);
				_isCloseAnimation = true;
			}
		}
		else
		{
			_eRuneAnimationType = eRuneAniType;
			
			string animationName = _getAnimationNameByAnimationType( _eRuneAnimationType ); 
			
			Animator tAnimator = _goRune3DModel.GetComponent<Animator>();
			
			if( tAnimator != null )
			{
				tAnimator.Play( animationName,0,0);
				_isCloseAnimation = false;
			}
		}
	}

	/// <summary>
	/// Handles every animation event the same way, whatever its type. It passes a result to compose
	/// or evolve while their third clip is current, shows the equip panel for install1, and, after
	/// a closing clip, starts the stored target clip.
	/// </summary>
	public void CharAnimationEventFunc( Char_Define.eCharAnimationEventType eEventType, object o )
	{
		if( _eRuneAnimationType == Char_Define.eRuneAnimationType.COMPOSE_3 && _tResultRune != null )
		{
			_tRuneCompose.SetResultRune( _tResultRune );
			_tRuneCompose.SetResultEffect( _tResultEffect );
		}
		
		if( _eRuneAnimationType == Char_Define.eRuneAnimationType.EVOLUTION_3 && _tResultRune != null )
		{
			_tRuneEvolve.SetResultRune( _tResultRune );
			_tRuneEvolve.SetResultEffect( _tResultEffect );
		}
		
		if( _isCloseAnimation == false && _eRuneAnimationType == Char_Define.eRuneAnimationType.INSTALL_1)
		{
			NGUITools.SetActive(  _trEquipRune.gameObject, true );
		}
		
		if( _isCloseAnimation == false )
			return;
		
		Animator tAnimator = _goRune3DModel.GetComponent<Animator>();
		
		if( tAnimator != null )
		{
			string animationName = _getAnimationNameByAnimationType( _eRuneAnimationType ); 		
			tAnimator.Play( animationName,0,0);
			_isCloseAnimation = false;
		}
	}
	
	/// <summary>
	/// Maps an animation type to its Animator state name; any type not listed gives an empty
	/// string.
	/// </summary>
	string _getAnimationNameByAnimationType( Char_Define.eRuneAnimationType eRuneAniType )
	{
		string strAnimationName = string.Empty;
		
		switch( eRuneAniType )
		{
		case Char_Define.eRuneAnimationType.COMPOSE_1:
			strAnimationName = "compose1";
			break;
		case Char_Define.eRuneAnimationType.COMPOSE_2:
			strAnimationName = "compose2";
			break;
		case Char_Define.eRuneAnimationType.COMPOSE_3:
			strAnimationName = "compose3";
			break;
		case Char_Define.eRuneAnimationType.EVOLUTION_1:
			strAnimationName = "evolution1";
			break;
		case Char_Define.eRuneAnimationType.EVOLUTION_2:
			strAnimationName = "evolution2";
			break;
		case Char_Define.eRuneAnimationType.EVOLUTION_3:
			strAnimationName = "evolution3";
			break;
		case Char_Define.eRuneAnimationType.INSTALL_1:
			strAnimationName = "install1";
			break;
		case Char_Define.eRuneAnimationType.INSTALL_2:
			strAnimationName = "install2";
			break;
		}
		
		return strAnimationName;
	}
	
	/// <summary>
	/// Gives the closing clip for the tab being left; MAX or any other state gives an empty string.
	/// </summary>
	string _getCloseAnimationNameByTapState( COMMON_Type.eRuneManageState eRuneManageState )
	{
		string strAnimationName = string.Empty;
		
		switch( eRuneManageState )
		{
		case COMMON_Type.eRuneManageState.EQUIP:
			strAnimationName = "install2";
			break;
		case COMMON_Type.eRuneManageState.COMPOSE:
			strAnimationName = "compose2";
			break;
		case COMMON_Type.eRuneManageState.EVOLUTION:
			strAnimationName = "evolution2";
			break;
		}
		
		return strAnimationName;
	}

	/// <summary>
	/// Offers to buy the next page. Its index equals the current page count, so with pages 0 and 1
	/// the table row for 2 is looked up. The cost comes from the first of the item, gold and hearts
	/// fields that is set, and confirming calls Send_GS_ADD_RUNE_PAGE_REQ.
	/// </summary>
	private void _onIncPage()
	{
		string strText = string.Empty;

		short sCurRunePageIndex = User.Instance.GetCurUseRunePageIndex();
		short sTryRunePageIndex = User.Instance.GetMaxRunePageCount();

		NrTableRunePage_Info tRunePageInfo = NrTSingleton<TableRunePage_Info>.Instance.GetRunePageInfo( sTryRunePageIndex );

		if( tRunePageInfo == null )
		{
			// 활성화할 페이지가 없다. 최대치를 넘어섰다.
			strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_CASH );
			UIFormManager.Instance.OpenNotify( strText );
			return;
		}

		long lNeedCost = 0;
		string needName = string.Empty;
		Teldetec.COMMON.ITEM_INFO tBaseItemInfo = null;

		if( tRunePageInfo.i64NeedItemUnique > 0 )
		{
			tBaseItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)tRunePageInfo.i64NeedItemUnique);
			if (tBaseItemInfo == null)
			{
				strText = GetErrorNotify((int)COMMON_Type.eRUNERESULT.INSUF_MONEY);
				UIFormManager.Instance.OpenNotify(strText);
				return;
			}
			// For an item cost, the amount needed is stored in i32Value_2, not in
			// i64NeedItemUnique.
			lNeedCost = tRunePageInfo.i32Value_2;
			needName = tBaseItemInfo.strName;
		}
		else if( tRunePageInfo.i64NeedGold > 0 )
		{
			// 비용 type이 골드면..
			tBaseItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(999999);
			if( tBaseItemInfo == null )
			{
				strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
				UIFormManager.Instance.OpenNotify( strText );
				return;
			}
			lNeedCost = tRunePageInfo.i64NeedGold;
			needName = tBaseItemInfo.strName;
		}
		else if( tRunePageInfo.i64NeedHerarts > 0 )
		{
			// 비용 type이 nd캐시면..
			tBaseItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(988888);
			if( tBaseItemInfo == null )
			{
				strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
				UIFormManager.Instance.OpenNotify( strText );
				return;
			}
			lNeedCost = tRunePageInfo.i64NeedHerarts;
			needName = tBaseItemInfo.strName;
		}
		else
		{
			strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
			UIFormManager.Instance.OpenNotify( strText );
			return;
		}

		// Fills the value and name placeholders of the confirmation text with the formatted cost
		// and the currency's item name.
		NrTSingleton<TextParser>.Instance.ReplaceParam( ref strText,
			NrTSingleton<TableText>.Instance.GetTextByInterface("1533"),
			"value",  StringUtility.ConvertStringToMoney( lNeedCost ) ,
			"name",	 needName  );

		UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface("1532"),
			strText,
			Send_GS_ADD_RUNE_PAGE_REQ,
			null,
			NrTSingleton<TableText>.Instance.GetTextByInterface("252"),
			NrTSingleton<TableText>.Instance.GetTextByInterface("381") );
	}

	/// <summary>
	/// Checks the same table row again at confirmation time. It enforces the level condition and
	/// the user's balance for the chosen currency, then requests the new page index. Example: a
	/// USER_LEVEL condition of 20 with the leader at level 18 shows the notice with 20.
	/// </summary>
	private void Send_GS_ADD_RUNE_PAGE_REQ( GameObject go )
	{
		short sCurRunePageIndex = User.Instance.GetCurUseRunePageIndex();
		short sTryRunePageIndex = User.Instance.GetMaxRunePageCount();

		NrTableRunePage_Info tRunePageInfo = NrTSingleton<TableRunePage_Info>.Instance.GetRunePageInfo( sTryRunePageIndex );

		if( tRunePageInfo == null )
		{
			return;
		}

		string strText = string.Empty;

		if( tRunePageInfo.eRunePageCondition == COMMON_Type.eRUNEPAGE_CONDITION.USER_LEVEL && tRunePageInfo.i32Value_1 > User.Instance.GetLeaderLevel() )
		{
			NrTSingleton<TextParser>.Instance.ReplaceParam( ref strText,
			                                               NrTSingleton<TableText>.Instance.GetTextByNotify("78"),
			                                               "value",  tRunePageInfo.i32Value_1 );

			UIFormManager.Instance.OpenNotify( strText );
			return;
		}

		long l64NeedCost = 0;

		if( tRunePageInfo.i64NeedItemUnique > 0 )
		{
			l64NeedCost = tRunePageInfo.i32Value_2;

			long l64ItemCount = User.Instance.ItemInventory.GetItemNumByItemUnique((int)tRunePageInfo.i64NeedItemUnique);

			if( l64ItemCount < l64NeedCost )
			{
				strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
				UIFormManager.Instance.OpenNotify( strText );				
				return;
			}
		}
		else if( tRunePageInfo.i64NeedGold > 0 )
		{
			l64NeedCost = tRunePageInfo.i64NeedGold;

			if( User.Instance.Money() < l64NeedCost )
			{
				strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
				UIFormManager.Instance.OpenNotify( strText );				
				return;
			}
		}
		else if( tRunePageInfo.i64NeedHerarts > 0 )
		{
			l64NeedCost = tRunePageInfo.i64NeedHerarts;

			if( User.Instance.Hearts < l64NeedCost )
			{
				strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
				UIFormManager.Instance.OpenNotify( strText );	
				return;
			}
		}
		else
		{
			strText = GetErrorNotify( (int)COMMON_Type.eRUNERESULT.INSUF_MONEY );
			UIFormManager.Instance.OpenNotify( strText );	
			return;
		}

		GS_ADD_RUNE_PAGE_REQ	tGS_ADD_RUNE_PAGE_REQ = ObjectPools.Acquire<GS_ADD_RUNE_PAGE_REQ>();

		tGS_ADD_RUNE_PAGE_REQ.i16AddPageIndex = sTryRunePageIndex;
		
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ADD_RUNE_PAGE_REQ, tGS_ADD_RUNE_PAGE_REQ);
		ObjectPools.Release( tGS_ADD_RUNE_PAGE_REQ );
	}
	
	/// <summary>
	/// Sends the clear request only while the rune inventory reports a new rune.
	/// </summary>
	public void Send_GS_RUNE_STATEATB_DEL_NEW_REQ()
	{
		if( User.Instance.RuneInventory.CheckNewRune() == true )
		{
			GS_RUNE_STATEATB_DEL_NEW_REQ		tGS_RUNE_STATEATB_DEL_NEW_REQ = ObjectPools.Acquire<GS_RUNE_STATEATB_DEL_NEW_REQ>();

			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RUNE_STATEATB_DEL_NEW_REQ, tGS_RUNE_STATEATB_DEL_NEW_REQ);
			ObjectPools.Release( tGS_RUNE_STATEATB_DEL_NEW_REQ );
		}
	}

	/// <summary>
	/// Saves the working slots when they differ from the inventory. If any equipped rune would be
	/// removed, their subtract prices are added and confirmation is asked first. Example: removing
	/// runes priced 100 and 250 shows 350. Without removals the page is sent at once.
	/// </summary>
	private void _sendEquipRune()
	{
		bool bChange = false;
		bool bOpenMessage = false;
		
		bChange = _isChangeEquipRune();

		if( bChange == true )
		{	
			List<int> listSubtract = new List<int>();
			
			_getSubtractEquipRune( ref listSubtract );
			
			long lCalcPrice = 0;

			if( listSubtract.Count > 0 )
			{
				for( int i = 0 ; i < listSubtract.Count ; ++i )
				{
					NrTableRune_Info tRuneInfo = NrTSingleton<TableRune_Info>.Instance.GetRuneInfo( listSubtract[i] );

					if( tRuneInfo != null )
					{
						lCalcPrice += tRuneInfo.i64SubtractPrice;
					}
				}
				
				string strNotify1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1123");

				string strNotify2 = NrTSingleton<TableText>.Instance.GetTextByInterface("1534");
				strNotify2 = strNotify2.Replace( "@num@", lCalcPrice.ToString() );

				string strConfirm = NrTSingleton<TableText>.Instance.GetTextByInterface("1143");
				string strCancel = NrTSingleton<TableText>.Instance.GetTextByInterface("381");
				
				UIFormManager.Instance.OpenMsgBox( strNotify1, strNotify2 , _onSendEquipRune, null, strConfirm, strCancel);
				bOpenMessage = true;
			}
		}
		
		if( bChange == true && bOpenMessage == false )
		{
			_onSendEquipRune();
		}
	}

	/// <summary>
	/// Writes every slot's rune unique into the packet by the type from the rune table and the
	/// slot's inventory index, then sends the whole page. Slots whose unique has no table row,
	/// including empty ones, are left as the pooled packet already holds them.
	/// </summary>
	private void _onSendEquipRune( GameObject obj = null )
	{
		GS_RUNE_SLOT_EQUIP_REQ tGS_RUNE_SLOT_EQUIP_REQ = ObjectPools.Acquire<GS_RUNE_SLOT_EQUIP_REQ>();

		for( int i = 0 ; i < (int)COMMON_Type.eRUNETYPE.Max ; ++i )
		{
			if( _listRuneItem[i].Count > 0 )
			{
				for( int j = 0 ; j < _listRuneItem[i].Count ; ++j )
				{
					NrTableRune_Info	tRune = NrTSingleton<TableRune_Info>.Instance.GetRuneInfo( _listRuneItem[i][j].i32RuneUnique );

					if( tRune != null )
					{
						tGS_RUNE_SLOT_EQUIP_REQ.RuneSlotEquipInfo[(int)tRune.eRuneType].i32RuneUnique[(int)_listRuneItem[i][j].i16InvenIndex] = _listRuneItem[i][j].i32RuneUnique;
					}
				}
			}
		}
		
		tGS_RUNE_SLOT_EQUIP_REQ.i16InvPage				= _siRunePageNum;

		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RUNE_SLOT_EQUIP_REQ, tGS_RUNE_SLOT_EQUIP_REQ);
		ObjectPools.Release( tGS_RUNE_SLOT_EQUIP_REQ );

	}

	/// <summary>
	/// Collects the uniques of inventory runes whose slot now holds something else. Example:
	/// inventory [5, 0, 9] against working [5, 7, 0] adds only 9, since slot 1 was empty before.
	/// </summary>
	private void _getSubtractEquipRune( ref List<int> listSubtract )
	{
		for( int i = 0 ; i < (int)COMMON_Type.eRUNETYPE.Max ; ++i )
		{
			if( _listRuneItem[i].Count > 0 )
			{
				clRUNE_EQUIP_INFO[] tRuneEquipInfo = User.Instance.RuneInventory.GetRuneEquipInfo(_siRunePageNum, (COMMON_Type.eRUNETYPE)i );

				if( tRuneEquipInfo != null )
				{
					for( int j = 0 ; j < _listRuneItem[i].Count ; ++j )
					{
						bool bAdd = false;
						
						if( tRuneEquipInfo[j].i32RuneUnique != _listRuneItem[i][j].i32RuneUnique )
						{
							bAdd = true;
						}
						
						if( bAdd == true && tRuneEquipInfo[j].i32RuneUnique > 0 )
						{
							listSubtract.Add( tRuneEquipInfo[j].i32RuneUnique );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true at the first slot whose unique differs from the inventory. If a type has no
	/// inventory array, any occupied working slot of that type counts as a change.
	/// </summary>
	private bool _isChangeEquipRune()
	{
		for( int i = 0 ; i < (int)COMMON_Type.eRUNETYPE.Max ; ++i )
		{
			if( _listRuneItem[i].Count > 0 )
			{
				clRUNE_EQUIP_INFO[] tRuneEquipInfo = User.Instance.RuneInventory.GetRuneEquipInfo(_siRunePageNum, (COMMON_Type.eRUNETYPE)i );

				for( int j = 0 ; j < _listRuneItem[i].Count ; ++j )
				{
					if( tRuneEquipInfo != null )
					{
						if( _listRuneItem[i][j].i32RuneUnique != tRuneEquipInfo[j].i32RuneUnique )
						{
							return true;
						}
					}
					else if( tRuneEquipInfo == null && _listRuneItem[i][j].i32RuneUnique > 0 )
					{
						return true;
					}
				}
			}
		}
		
		return false;
	}
}
