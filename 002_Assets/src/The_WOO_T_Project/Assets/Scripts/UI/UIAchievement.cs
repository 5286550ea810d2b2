/*
 * Shows achievement and mission lists. UIAchievementList and UIMissionList are forms that fill a
 * scroll grid from User.Instance.AchievementManager, and UIAchievementInfo draws one row of that
 * grid from an AchievementInfo. Opening a form resets its selected menu to MAX and clears the
 * grid. A toggle press, or Open itself when the first toggle is already on, calls _onSort, which
 * records the menu, relabels the toggles and schedules the list rebuild 0.1 seconds later through
 * Invoke. The Request…Data flag is shared between Open, _onSort and the public Set…List entry, and
 * while it is true _onSort skips scheduling. Missions reuse the achievement data and row prefab by
 * offsetting the mission menu index from eACHIEVEMENT_TYPE.DAILY.
 */
using System;
using MelreLix;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 업적 1개 표시
/// </summary>
public class UIAchievementInfo : MonoBehaviour {
	/// <summary>
	/// 업적 아이콘
	/// </summary>
	[SerializeField]
	private UISprite _spAchievementIcon;
	/// <summary>
	/// 업적명
	/// </summary>
	[SerializeField]
	private UILabel _lbAchievementName;
	/// <summary>
	/// 업적 내용
	/// </summary>
	[SerializeField]
	private UILabel _lbAchievementInfo;
	/// <summary>
	/// 업적 달성도(%)
	/// </summary>
	[SerializeField]
	private UISlider _sliderPercent;
	/// <summary>
	/// 업적 달성도(%)
	/// </summary>
	[SerializeField]
	private UILabel _lbPercent;
	/// <summary>
	/// 업적보상 아이템 아이콘
	/// </summary>
	[SerializeField]
	private UISprite _spRewardItem;
	/// <summary>
	/// 업적보상 아이템 수
	/// </summary>
	[SerializeField]
	private UILabel _lbRewardItemNum;
	/// <summary>
	/// 업적이동(자동) 버튼
	/// </summary>
	[SerializeField]
	private UIButton _btnAction;
	/// <summary>
	/// 업적이동(자동) 버튼 문구
	/// </summary>
	[SerializeField]
	private UILabel _lbActionText;
	/// <summary>
	/// 업적 달성 완료
	/// </summary>
	[SerializeField]
	private GameObject _objComplete;
	/// <summary>
	/// 업적 보상 수령 버튼
	/// </summary>
	[SerializeField]
	private UIButton _btnReward;
	[SerializeField]
	private GameObject _objRewardActive;
	/// <summary>
	/// 일일미션 완료 배경 (일일미션에서만 사용 - 그외는 null)
	/// </summary>
	[SerializeField]
	private UISprite _spAllComplete_Daily_BG;
	/// <summary>
	/// 업적 정보
	/// </summary>
	AchievementInfo _clAchievementInfo;
	/// <summary>
	/// Effect handle on the reward button; RemoveEffectReciveButton removes it through
	/// EffectManager by its ID and stores the manager's return value back here.
	/// </summary>
	SFXEffect m_EffectReciveButton;

	/// <summary>
	/// Soldier-type achievements draw a character portrait from _atlas_Hero; every other type draws
	/// detail.IconName from _atlas_NAtlas.
	/// </summary>
	public UIAtlas _atlas_Hero;
	public UIAtlas _atlas_NAtlas;

	/// <summary>
	/// 업적 목록 초기화.
	/// </summary>
	/// <param name="obj"></param>
	public void SetGridData( object[] obj) {
		// Element 1 of the grid's row data carries this row's AchievementInfo; element 0 is not
		// read here.
		AchievementInfo info = obj[1] as AchievementInfo;
		SetAchievementInfo( info );
	}

	void Start()
	{

		// Both buttons share one handler, so AchievementManager.Process_Action receives the same
		// info whichever button is pressed. Each button is registered only if it is assigned.
		if( _btnAction != null ) EventDelegate.Add( _btnAction.onClick, _onClick_Action );
		if( _btnReward != null ) EventDelegate.Add( _btnReward.onClick, _onClick_Action );

	}

	void Awake()
	{
		
	}

	/// <summary>
	/// Matches this row against a type and index pair. SetAchievementInfo must have run first,
	/// because _clAchievementInfo stays null until then.
	/// </summary>
	public bool CheckAchievementItem(byte type, int index)
	{
		if (_clAchievementInfo.info.ACHIEVEMENT_Type == type && _clAchievementInfo.info.ACHIEVEMENT_Index == index)
		{
			return true;
		}
		return false;
	}



	/// <summary>
	/// 업적 정보 설정.
	/// </summary>
	/// <param name="clAchievementInfo"></param>
	public void SetAchievementInfo( AchievementInfo clAchievementInfo ) {
		// The info keeps a back-link to this row. The link is set before the detail check, so an
		// info with no detail is still linked even though nothing on screen changes.
		_clAchievementInfo = clAchievementInfo;


		_clAchievementInfo.AchievementListItem = this;

		// Without detail the method stops here, and every widget keeps what an earlier call put on
		// it.
		if (clAchievementInfo.detail == null)
			return;

		// 아이콘 설정
		if( _spAchievementIcon != null ) {
			// The portrait's character kind is taken from the first clear-term value of the
			// detail.
			if( clAchievementInfo.detail.AchievementType == eACHIEVEMENT_TYPE.SOLDIER ) {
				if( _atlas_Hero != null ) {
					_spAchievementIcon.atlas = _atlas_Hero;
					int leaderKind = clAchievementInfo.detail.QuestClearTermValue[ 0 ];
					// 주인공
					if( leaderKind == 15000 ) {
						leaderKind = User.Instance.GetLeaderKind();
					}

					// If the character lookup fails, the atlas is already switched but the sprite
					// name is left unchanged.
					NrTableCharInfo info = NrTSingleton<TableCharInfo>.Instance.Get( leaderKind );
					if( info != null ) {
						_spAchievementIcon.spriteName = info.szPortraitpath;
					}
				}
			} else {
				_spAchievementIcon.atlas = _atlas_NAtlas;
				_spAchievementIcon.spriteName = clAchievementInfo.detail.IconName;
			}
		}

		// 업적 이름 설정
		string szactxt = "";
		if( _lbAchievementName != null ) {
			// The title text is fetched by TextType and TitleKey, then passed by ref to
			// GetAchievementText, which may rewrite it using the detail. The description below
			// goes through the same two steps with DescKey.
			szactxt = NrTSingleton<TableText>.Instance.GetText( _clAchievementInfo.detail.TextType, _clAchievementInfo.detail.TitleKey );
			User.Instance.AchievementManager.GetAchievementText( ref szactxt, _clAchievementInfo.detail );
			_lbAchievementName.text = szactxt;

		}
		// 업적 설명 설정
		if( _lbAchievementInfo != null ) {
			szactxt = NrTSingleton<TableText>.Instance.GetText( _clAchievementInfo.detail.TextType, _clAchievementInfo.detail.DescKey );
			User.Instance.AchievementManager.GetAchievementText( ref szactxt, _clAchievementInfo.detail );
			_lbAchievementInfo.text = szactxt;
		}

		// 달성도 설정
		if( _sliderPercent != null ) {
			long maxValue = 0;
			long curValue = 0;
			// GetAchievementClearValue fills both values by ref. For example, cur 3 and max 10
			// give a slider value of 0.3 and the label "3 / 10", with each number formatted by
			// ConvertStringToMoney. With max 0, float division does not throw; it gives NaN for
			// 0/0 or positive infinity otherwise.
			clAchievementInfo.GetAchievementClearValue( ref maxValue, ref curValue );

			float percent = ( float )curValue / ( float )maxValue;
			_sliderPercent.value = percent;

			if( _lbPercent != null ) {
				_lbPercent.text = MelreLix.StringBuilder.StringFormat( "{0} / {1}", MelreLix.StringUtility.ConvertStringToMoney( curValue ), MelreLix.StringUtility.ConvertStringToMoney( maxValue ) );
			}
		}

		// 보상아이템 아이콘 설정
		if( _spRewardItem != null ) {
			// The sprite name becomes an empty string when ItemManager does not know the reward
			// item.
			_spRewardItem.spriteName = _GetRewardIconName( clAchievementInfo.detail.RewardItemUnique );

		}

		// 보상아이템 개수 설정
		if( _lbRewardItemNum != null ) {
			_lbRewardItemNum.text = MelreLix.StringUtility.ConvertStringToMoney( clAchievementInfo.detail.RewardItemCount );
		}

		// 업적하기(자동실행)버튼 설정
		if( _btnAction != null ) {
			// The button is reset to shown and enabled first, so state from an earlier call on
			// this row does not carry over.
			_btnAction.gameObject.SetActive( true );
			_btnAction.isEnabled = true;

			//완료된 경우와 바로가기가 없는 건물인 경우 비활성화
			if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.NOT_COMPLETE ) {
				if( _clAchievementInfo.detail.ShortCutScene == Define.eBuildingType.ItemExchange || _clAchievementInfo.detail.ShortCutScene == Define.eBuildingType.Board ) {
					_btnAction.isEnabled = false;
				}
			} else if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.END ) {
				_btnAction.isEnabled = false;
			}
		}

		//보상 받기 버튼 눌렀을때 나오는 이펙트 닫기
		RemoveEffectReciveButton();
		// 업적하기(보상수령)버튼 설정
		if( _lbActionText != null ) {
			// This block runs only when _lbActionText is set, but it also drives both buttons.
			// NOT_COMPLETE rows of the all-complete daily kind show a disabled reward button.
			// Other NOT_COMPLETE rows show the action button, disabled with text 941 for
			// ItemExchange or Board shortcuts and enabled with text 942 otherwise. COMPLETE rows
			// show only the enabled reward button. END rows show a disabled action button with
			// text 943.
			if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.NOT_COMPLETE ) {
				// 일일 미션,
				if( clAchievementInfo.detail.AchievementType >= eACHIEVEMENT_TYPE.DAILY && clAchievementInfo.detail.AchievementTerm == eACHIEVEMENT_TERM.all_complete ) {
					_btnAction.gameObject.SetActive( false );
					_btnReward.gameObject.SetActive( true );
					_btnReward.isEnabled = false;
				} else {
					_btnReward.gameObject.SetActive( false );

					if( _clAchievementInfo.detail.ShortCutScene == Define.eBuildingType.ItemExchange || _clAchievementInfo.detail.ShortCutScene == Define.eBuildingType.Board ) {
						_btnAction.isEnabled = false;
						_lbActionText.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "941" );
					} else {
						_btnAction.gameObject.SetActive( true );
						_btnAction.isEnabled = true;
						_lbActionText.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "942" );
					}
				}
			} else if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.COMPLETE ) {
				_btnReward.gameObject.SetActive( true );
				_btnReward.isEnabled = true;
				_btnAction.gameObject.SetActive( false );
			} else if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.END ) {
				_btnReward.gameObject.SetActive( false );
				_btnAction.gameObject.SetActive( true );
				_btnAction.isEnabled = false;
				_lbActionText.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "943" );
			}
		}

		// 업적달성 완료
		if( _objComplete != null ) {
			// The completion marker is shown only for END. COMPLETE, meaning a reward is still
			// waiting, leaves it hidden.
			if( _clAchievementInfo.info.ACHIEVEMENT_State == ( byte )Teldetec.COMMON.eACHIEVEMENT_STATE.END )
				_objComplete.SetActive( true );
			else
				_objComplete.SetActive( false );
		}

		if( _spAllComplete_Daily_BG != null ) {
			// Uses the same test as the all-complete daily branch above, so the special background
			// appears exactly on rows that show the disabled reward button.
			if( clAchievementInfo.detail.AchievementType >= eACHIEVEMENT_TYPE.DAILY && clAchievementInfo.detail.AchievementTerm == eACHIEVEMENT_TERM.all_complete ) {
				_spAllComplete_Daily_BG.gameObject.SetActive( true );
			} else {
				_spAllComplete_Daily_BG.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Hands the row's info to the manager first, then removes the reward-button effect.
	/// </summary>
	private void _onClick_Action() {
		// 액션
		User.Instance.AchievementManager.Process_Action( _clAchievementInfo );
		// 보상 받기 버튼 이펙트 제거
		RemoveEffectReciveButton();
	}

	/// <summary>
	/// 보상아이템 아이콘명 얻기
	/// </summary>
	/// <param name="itemunique"></param>
	/// <returns></returns>
	private string _GetRewardIconName( int itemunique )
	{
		// Stays empty unless ItemManager finds the item for this unique id.
		string iconname = string.Empty;
		var item = NrTSingleton<ItemManager>.Instance.GetItemInfo( itemunique );
		if( item != null ) {
			iconname = NrTSingleton<ItemManager>.Instance.GetItemIconName( item );
		}

		return iconname;
	}

	/// <summary>
	/// Attaches a created effect under the parent recorded in its base data, then applies a fixed
	/// local scale and offset, the VIEW_UI layer on every child and render queue 3030. If there is
	/// no parent, the effect is removed instead of being left unattached.
	/// </summary>
	private void _callbackEffectCreate( SFXEffect sfxEffect ) {
		if ( sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
		{ 
			// 부모가 없으면 이펙트를 제거한다.
			RemoveEffectReciveButton();
			return;
		}
		//부모를 따라간다.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = new Vector3(0.96f, 0.94f, 1);
		sfxEffect.transform.localPosition = new Vector3(1.0f, 1.0f, 0);
		
		
		
		MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3030);
	}
	// 업적 보상 받기 버튼, 이펙트 제거
	public void RemoveEffectReciveButton()
	{
		if (m_EffectReciveButton != null)
		{
			// Removal is by the stored handle's ID.
			m_EffectReciveButton = EffectManager.Instance.RemoveEffect( m_EffectReciveButton.ID );
		}
	}
}

/// <summary>
/// 업적 목록
/// </summary>
public class UIAchievementList : UIForm {

	/// <summary>
	/// The four menus sit in toggle slots 0 to 3 as BATTLE, SOLDIER, EQUIPMENT and GENERAL. _onSort
	/// and SetNewNotify index the arrays by (int)type, so those enum values must be 0 to 3.
	/// </summary>
	const int ACHIEVEMENT_MENU_MAX = 4;	// 업적 메뉴 수
	/// <summary>
	/// 업적 스크롤뷰
	/// </summary>
	UIScrollViewEx _svAchievement;
	/// <summary>
	/// The grid is bound to _listAchievementData in Init, and again in _SetAchievementList if it is
	/// not yet initialized.
	/// </summary>
	protected ScrollGrid.CustomGrid _grAchievement;
	/// <summary>
	/// 배경을 가리기 위함.
	/// </summary>
	private UISprite _spriteBlackBG;
	private UIButton _uiHelp;

	/// <summary>
	/// 업적 프리팹 오브젝트
	/// </summary>
	private GameObject _objAchievementListItem;

	/// <summary>
	/// 업적 메뉴 토글 버튼
	/// </summary>
	UIToggle[] _toggleAchievement = new UIToggle[ ACHIEVEMENT_MENU_MAX ];
	/// <summary>
	/// Badge transform per menu slot, found as "Sprite_Notice" under each toggle.
	/// </summary>
	Transform[] _trNewNotify = new Transform[ ACHIEVEMENT_MENU_MAX ];
	/// <summary>
	/// 메뉴 텍스트
	/// </summary>
	UILabel[] _lbAchievement = new UILabel[ ACHIEVEMENT_MENU_MAX ];

	/// <summary>
	/// 업적들의 분류, 현재 보유한 업적 리스트
	/// </summary>
	List<object> _listAchievementData = new List<object>() {  };

	/// <summary>
	/// Scratch list for rebuilds after the grid is initialized. It is cleared, refilled, then
	/// inserted at row 0.
	/// </summary>
	List<object> _listTempData = new List<object>() { };


	/// <summary>
	/// 업적 메뉴
	/// </summary>
	eACHIEVEMENT_TYPE _eAchievementMenu;

	/// <summary>
	/// 업적 목록을 요청중
	/// </summary>
	/// <value><c>true</c> if request achievement data; otherwise, <c>false</c>.</value>
	public bool RequestAchievementData
	{
		get;
		set;
	}

	#region UIForm

	public override void Open() {

		base.Open();

		// Resetting to MAX makes _onSort accept the menu that was selected last time, instead of
		// returning on the equality check.
		_eAchievementMenu = eACHIEVEMENT_TYPE.MAX;
		// Blur is decided again below: inside a building it is turned off and the black background
		// is shown instead.
		ShaderUtility.EnabledBlur(true);

		UILobbyMain main = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if( main != null )
		{
			main.ShowHeroInfo(false); 
		}
		
		// A title bar is opened only if one is not already registered for this form's object name.
		// Its back button closes the form.
		if (!UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name))
		{
			UIFormManager.Instance.OpenNewTitle( NrTSingleton<TableText>.Instance.GetTextByInterface("934"),
			                    new UIPanelTitle.ClickDelegateBack( _onClose ),
			                    this.gameObject.name,
			                    string.Empty,
			                    UIPanelTitle.eNotifyTransformePosition.eLeft);
		} 
		
		if (User.Instance.IsEnterBuilding)
		{
			ShaderUtility.EnabledBlur(false);
			_spriteBlackBG.gameObject.SetActive(true);

		}else{

			ShaderUtility.EnabledBlur(true);
			_spriteBlackBG.gameObject.SetActive(false);
		}
			
		var sub = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(sub != null)
		{
			sub.SetLeftMenu(false);
		}

        // The flag is held only while the grid is cleared, and it is false again before the sort
        // call below.
        RequestAchievementData = true;
        _grAchievement.RemoveRange( 0 , _listAchievementData.Count);
        RequestAchievementData = false;

		// If the first toggle is already on, _onSort is called directly, and because the menu was
		// reset to MAX it schedules a BATTLE rebuild. Otherwise only the labels are set for index
		// 0, and no rebuild is scheduled here.
		if (_toggleAchievement[0].value)
		{
			_onSort(eACHIEVEMENT_TYPE.BATTLE);
		}else{
			
			User.Instance.SetToggleLabel( _toggleAchievement , _lbAchievement , 0);
		}

        // 배지 표시
        for (int i = 0; i < ACHIEVEMENT_MENU_MAX; i++)
        {
            // A menu's badge shows when the manager reports a count above zero for that type.
            SetNewNotify((eACHIEVEMENT_TYPE)i, User.Instance.AchievementManager.GetNewNotify((eACHIEVEMENT_TYPE)i));
        }
	}

	public override void Close()
	{
		base.Close();

		ShaderUtility.EnabledBlur(false);
		UILobbyMain main = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if( main != null )
		{
			// Hero info comes back only when the friend list form is not visible. The bottom-right
			// and left lobby menus are restored either way.
			if (_CheckShowHeroInfo())
			{
				main.ShowHeroInfo(true);
			}
			main.SetBottomRightMenu(true,0.0f);
			main.SetLeftMenu(true);
		}

		var sub = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(sub != null)
		{
			sub.SetLeftMenu(true);
		}
		
	}
	
	public override void Init()
	{
		base.Init();
        RequestAchievementData = false;

        // This prefab is the row template for the grid, and the mission list loads the same path.
        _objAchievementListItem = ResourceCache.LoadFromResources( "Mobile/UI/Controls/AchievementListItem" ) as GameObject;
        if( _grAchievement != null ) {
            _grAchievement.Init( _listAchievementData, _objAchievementListItem );
        }
	}

	public override void BindUIControls()
	{
		BindControl( ref _toggleAchievement[ 0 ] , "Btn_Battle" );
		if( _toggleAchievement[ 0 ] != null ) {
			BindControl( _toggleAchievement[ 0 ].transform , ref _trNewNotify[ 0 ] , "Sprite_Notice" );
			BindControl( _toggleAchievement[ 0 ].transform , ref _lbAchievement[ 0 ] , "Label_Btn_Battle" );
		}
		BindControl( ref _toggleAchievement[ 1 ] , "Btn_Merc" );
		if( _toggleAchievement[ 1 ] != null ) {
			BindControl( _toggleAchievement[ 1 ].transform , ref _trNewNotify[ 1 ] , "Sprite_Notice" );
			BindControl( _toggleAchievement[ 1 ].transform , ref _lbAchievement[ 1 ] , "Label_Btn_Merc" );
		}
		BindControl( ref _toggleAchievement[ 2 ] , "Btn_Inv" );
		if( _toggleAchievement[ 2 ] != null ) {
			BindControl( _toggleAchievement[ 2 ].transform , ref _trNewNotify[ 2 ] , "Sprite_Notice" );
			BindControl( _toggleAchievement[ 2 ].transform , ref _lbAchievement[ 2 ] , "Label_Btn_Inv" );
		}
		BindControl( ref _toggleAchievement[ 3 ] , "Btn_General" );
		if( _toggleAchievement[ 3 ] != null ) {
			BindControl( _toggleAchievement[ 3 ].transform , ref _trNewNotify[ 3 ] , "Sprite_Notice" );
			BindControl( _toggleAchievement[ 3 ].transform , ref _lbAchievement[ 3 ] , "Label_Btn_General" );
		}
		BindControl( ref _svAchievement , "Panel_Achievement_List" );
		BindControl( ref _grAchievement , "Grid_Achievement" );
		BindControl (ref _spriteBlackBG, "Black_Bg");

		BindControl( ref _uiHelp, "Btn_HelpInfo");

	}
	
	public override void BindUIEvents()
	{
		BindEvent( _toggleAchievement[ 0 ], _onSortBattle );
		BindEvent( _toggleAchievement[ 1 ], _onSortHero );
		BindEvent( _toggleAchievement[ 2 ], _onSortItem );
		BindEvent( _toggleAchievement[ 3 ], _onSortGeneral );
		BindEvent( _uiHelp, BtnClick_Help);
	}


	void BtnClick_Help()
	{
		UIHelpInfo obj = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if( obj != null ) obj.OpenHelpInfo(1101, true);
	}

	#endregion

	#region NEW NOTIFY

	/// <summary>
	/// type must be a valid slot, from 0 to ACHIEVEMENT_MENU_MAX - 1. For example, a count of 2
	/// shows the badge and 0 hides it. An unbound slot is ignored.
	/// </summary>
	public void SetNewNotify(eACHIEVEMENT_TYPE type, int completeCount)
	{
		if (_trNewNotify[(int)type] == null)
		{
			return;
		}
		bool bShow = ((completeCount > 0) ? true : false);
		_trNewNotify[(int)type].gameObject.SetActive(bShow);
	}

	#endregion

	#region INIT LIST

	/// <summary>
	/// Clears the request flag and rebuilds at once, with no Invoke delay.
	/// </summary>
	public void SetAchievementList()
	{
		RequestAchievementData = false;
		_SetAchievementList();
	}

	private void _SetAchievementList()
	{
		// All current rows are removed first. On the first build the manager fills the bound list
		// and the grid is initialized with it; afterwards the scratch list is filled and inserted
		// at index 0. The view then centers on row 0 and the scroll view is reset.
		_grAchievement.RemoveRange( 0 , _listAchievementData.Count);
		if (!_grAchievement.Initialize)
        {
            User.Instance.AchievementManager.GetAchievementDataByType(_eAchievementMenu, ref _listAchievementData, 0);
            _grAchievement.Init(_listAchievementData, _objAchievementListItem);
        }
        else
        {
			_listTempData.Clear();
            User.Instance.AchievementManager.GetAchievementDataByType(_eAchievementMenu, ref _listTempData, 0);
            _grAchievement.InsertRange(0, _listTempData);
        }
        _grAchievement.CenterOnTarget( 0 , true );
		ResourcesUtility.InitScrollView( _svAchievement );
	}

	#endregion

	#region UI EVENTS

	/// <summary>
	/// MoveBackTitle runs before Close, which restores the lobby panels and turns blur off.
	/// </summary>
	public void _onClose() {
		UIFormManager.Instance.MoveBackTitle();
		Close();
	}
	public override void CallbackClose() {
		_onClose();
	}

	private void _onSortBattle()
	{
		_onSort( eACHIEVEMENT_TYPE.BATTLE );
	}
	private void _onSortHero()
	{
		_onSort( eACHIEVEMENT_TYPE.SOLDIER );
	}
	private void _onSortItem()
	{
		_onSort( eACHIEVEMENT_TYPE.EQUIPMENT );
	}
	private void _onSortGeneral()
	{
		_onSort( eACHIEVEMENT_TYPE.GENERAL );
	}

	private void _onSort( eACHIEVEMENT_TYPE type )
	{
		// Toggle events also fire when a toggle turns off, and those are ignored here.
		if( !_toggleAchievement[ ( int )type ].value )
			return;
		
		// Reselecting the menu already shown does nothing.
		if( _eAchievementMenu == type )
			return;
		
		_eAchievementMenu = type;

		User.Instance.SetToggleLabel( _toggleAchievement , _lbAchievement , (int)_eAchievementMenu);
		
		if ( RequestAchievementData )
			return;
		// Invoke looks the method up by name, so the string must match _SetAchievementList. Each
		// quick switch schedules its own call, and each call builds from _eAchievementMenu as it
		// is when the call runs.
		Invoke("_SetAchievementList", 0.1f);
	}

	/// <summary>
	/// 히어로 상태창을 열수있는지..
	/// </summary>
	/// <returns>The show hero info.</returns>
	private bool _CheckShowHeroInfo()
	{
		//친구 리스트창이 열려있으면 히어로 정보를 다시 열지 않는다.
		var form = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
		// The hero panel stays closed while the friend list is showing.
		if (form!= null && form.Visible == true)
			return false;

		return true;
	}

	#endregion
}
/// <summary>
/// 미션 목록
/// </summary>
public class UIMissionList : UIForm {

	/// <summary>
	/// The three menus sit in toggle slots 0 to 2 as DAILY, WEEKLY and MONTHLY. _onSort indexes
	/// _toggleMission by (int)type.
	/// </summary>
	const int MISSION_MENU_MAX = 3;	// 미션 메뉴 수
	/// <summary>
	/// 미션 스크롤뷰
	/// </summary>
	UIScrollViewEx _svMission;
	protected ScrollGrid.CustomGrid _grMission;
	/// <summary>
	/// 배경을 가리기 위함.
	/// </summary>
	private UISprite _spriteBlackBG;
	private UIButton _uiHelp;

	/// <summary>
	/// 업적 프리팹 오브젝트
	/// </summary>
	private GameObject _objMissionListItem;

	/// <summary>
	/// 미션 메뉴 토글 버튼
	/// </summary>
	UIToggle[] _toggleMission = new UIToggle[ MISSION_MENU_MAX ];
	/// <summary>
	/// 메뉴 텍스트
	/// </summary>
	UILabel[] _lbMission = new UILabel[ MISSION_MENU_MAX ];
	Transform[] _trNewNotify = new Transform[ MISSION_MENU_MAX ];

	/// <summary>
	/// 현재 보유한 미션 리스트
	/// </summary>
	List<object> _listMission = new List<object>() {  };


	/// <summary>
	/// Scratch list used for rebuilds once _grMission is initialized.
	/// </summary>
	List<object> _listTempData = new List<object>() { };


	/// <summary>
	/// 미션 메뉴
	/// </summary>
	eMISSION_TYPE _eMissionMenu = eMISSION_TYPE.MAX;

	/// <summary>
	/// 미션 목록을 요청중
	/// </summary>
	/// <value><c>true</c> if request mission data; otherwise, <c>false</c>.</value>
	public bool RequestMissionData
	{
		get;
		set;
	}

	#region UIForm

	public override void Open() {

		base.Open();

		_eMissionMenu = eMISSION_TYPE.MAX;
		ShaderUtility.EnabledBlur(true);

		UILobbyMain main = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if( main != null )
		{
			main.ShowHeroInfo(false);
		}

		if (!UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name))
		{
			UIFormManager.Instance.OpenNewTitle( NrTSingleton<TableText>.Instance.GetTextByInterface("1303"),
				new UIPanelTitle.ClickDelegateBack( _onClose ),
				this.gameObject.name,
				string.Empty,
				UIPanelTitle.eNotifyTransformePosition.eLeft);
		} 

		if (User.Instance.IsEnterBuilding)
		{
			ShaderUtility.EnabledBlur(false);
			_spriteBlackBG.gameObject.SetActive(true);

		}else{

			ShaderUtility.EnabledBlur(true);
			_spriteBlackBG.gameObject.SetActive(false);
		}

		var sub = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(sub != null)
		{
			sub.SetLeftMenu(false);
		}

		// A mission check is sent to the manager before the grid is cleared. The flag only covers
		// these steps and is false again before the sort call below.
		RequestMissionData = true;
		User.Instance.AchievementManager.Send_CheckMission();
		_grMission.RemoveRange( 0 , _listMission.Count);
		RequestMissionData = false;

		// Same pattern as the achievement list. If slot 0 is already on, DAILY is sorted directly;
		// otherwise only the labels are set for index 0.
		if (_toggleMission[0].value)
		{
			_onSort(eMISSION_TYPE.DAILY); 
		}else{

			User.Instance.SetToggleLabel( _toggleMission , _lbMission , 0);
		}

        // 배지 표시
        for (int i = 0; i < MISSION_MENU_MAX; i++)
        {
            // Badge slot i reads the achievement type DAILY + i, so slot 1 reads DAILY + 1.
            SetNewNotify((eMISSION_TYPE)i, User.Instance.AchievementManager.GetNewNotify((eACHIEVEMENT_TYPE)(i + (int)eACHIEVEMENT_TYPE.DAILY)));
        }
	}

	public override void Close()
	{
		base.Close();

		ShaderUtility.EnabledBlur(false);
		UILobbyMain main = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if( main != null )
		{
			// Here hero info is restored without checking the friend list.
			main.ShowHeroInfo(true);
			main.SetBottomRightMenu(true,0.0f);
			main.SetLeftMenu(true);
		}

		var sub = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if(sub != null)
		{
			sub.SetLeftMenu(true);
		}

	}

	public override void Init()
	{
		base.Init();
		RequestMissionData = false;

		// Missions use the same row prefab as achievements.
		_objMissionListItem = ResourceCache.LoadFromResources( "Mobile/UI/Controls/AchievementListItem" ) as GameObject;
		if( _grMission != null ) {
			_grMission.Init( _listMission, _objMissionListItem );
		}
	}

	public override void BindUIControls()
	{
		BindControl( ref _toggleMission[ 0 ] , "Btn_Daily" );
		if( _toggleMission[ 0 ] != null ) {
			BindControl( _toggleMission[ 0 ].transform , ref _trNewNotify[ 0 ] , "Sprite_Notice" );
			BindControl( _toggleMission[ 0 ].transform , ref _lbMission[ 0 ] , "Label_Btn_Daily" );
		}
		BindControl( ref _toggleMission[ 1 ] , "Btn_Weekly" );
		if( _toggleMission[ 1 ] != null ) {
			BindControl( _toggleMission[ 1 ].transform , ref _trNewNotify[ 1 ] , "Sprite_Notice" );
			BindControl( _toggleMission[ 1 ].transform , ref _lbMission[ 1 ] , "Label_Btn_Weekly" );
		}
		BindControl( ref _toggleMission[ 2 ] , "Btn_Month" );
		if( _toggleMission[ 2 ] != null ) {
			BindControl( _toggleMission[ 2 ].transform , ref _trNewNotify[ 2 ] , "Sprite_Notice" );
			BindControl( _toggleMission[ 2 ].transform , ref _lbMission[ 2 ] , "Label_Btn_Month" );
		}
		BindControl( ref _svMission , "Panel_Mission_List" );
		BindControl( ref _grMission , "Grid_Mission" );
		BindControl (ref _spriteBlackBG, "Black_Bg");
		BindControl( ref _uiHelp, "Btn_HelpInfo");

	}

	public override void BindUIEvents()
	{
		BindEvent( _toggleMission[ 0 ], _onSortDaily );
		BindEvent( _toggleMission[ 1 ], _onSortWeekly );
		BindEvent( _toggleMission[ 2 ], _onSortMonthly );
		BindEvent( _uiHelp, BtnClick_Help);
	}


	void BtnClick_Help()
	{
		UIHelpInfo obj = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if( obj != null ) obj.OpenHelpInfo(1201, true);
	}

	#endregion

	#region NEW NOTIFY

	/// <summary>
	/// type must be 0 to MISSION_MENU_MAX - 1. The badge shows for a count above zero, and an
	/// unbound slot is ignored.
	/// </summary>
	public void SetNewNotify(eMISSION_TYPE type, int completeCount)
	{
		if (_trNewNotify[(int)type] == null)
		{
			return;
		}
		bool bShow = ((completeCount > 0) ? true : false);
		_trNewNotify[(int)type].gameObject.SetActive(bShow);
	}

	#endregion

	#region INIT LIST

	/// <summary>
	/// Clears the request flag and rebuilds at once, with no delay.
	/// </summary>
	public void SetMissionList()
	{
		RequestMissionData = false;
		_SetMissionList();
	}

	private void _SetMissionList()
	{
		_grMission.RemoveRange( 0 , _listMission.Count);
        // Converts the mission menu to an achievement type by offsetting from DAILY. For example,
        // menu index 2 gives DAILY + 2.
        eACHIEVEMENT_TYPE type = eACHIEVEMENT_TYPE.DAILY + (int)_eMissionMenu;
		// First build initializes the grid with the bound list; later builds insert fresh data at
		// row 0.
		if (!_grMission.Initialize)
        {
            User.Instance.AchievementManager.GetAchievementDataByType(type, ref _listMission, 0);
            _grMission.Init(_listMission, _objMissionListItem);
        }
        else
        {
			_listTempData.Clear();
            User.Instance.AchievementManager.GetAchievementDataByType(type, ref _listTempData, 0);
            _grMission.InsertRange(0, _listTempData);
        }
        _grMission.CenterOnTarget( 0 , true );
	}

	#endregion

	#region UI EVENTS

	public void _onClose() {
		UIFormManager.Instance.MoveBackTitle();
		Close();
	}
	public override void CallbackClose() {
		_onClose();
	}

	private void _onSortDaily()
	{
		_onSort( eMISSION_TYPE.DAILY );
	}
	private void _onSortWeekly()
	{
		_onSort( eMISSION_TYPE.WEEKLY );
	}
	private void _onSortMonthly()
	{
		_onSort( eMISSION_TYPE.MONTHLY );
	}

	private void _onSort( eMISSION_TYPE type )
	{
		// Only a toggle turning on is acted on.
		if( !_toggleMission[ ( int )type ].value )
			return;

		if( _eMissionMenu == type )
			return;

		_eMissionMenu = type;

		User.Instance.SetToggleLabel( _toggleMission , _lbMission , (int)_eMissionMenu);

		if ( RequestMissionData )
			return;
		// The name string must match _SetMissionList. The rebuild reads _eMissionMenu when it
		// runs, 0.1 seconds later.
		Invoke("_SetMissionList", 0.1f);
	}

	#endregion
}
