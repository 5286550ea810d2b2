/*
 * Drives the pre-battle panel for one scenario stage. SetScenarioInfo stores the scenario, map,
 * floor and difficulty, looks up the battle table row into m_BattleInfo, and then fills the title,
 * team cards, reward list, auto-skill, repeat reward, stage element and repeat button from that
 * row. A start press runs team, will and bag checks, may roll a random event that closes the form
 * instead, and otherwise sends a room-create or room-again request chosen by _eEnterPath.
 * MoveBattleStage, MoveReBattleState and _ReloadBattle later switch or rebuild the stage from the
 * same selection. A second flow spends held items of unique 420056 in runs sized by the arrow
 * buttons and slider, sending one quick-clear request per StartFreePass call until
 * _iCurrent_FreePass reaches _iTryFreePassCount or a check stops it. UpdateForm keeps the pass
 * label in step with the slider and re-enables the start buttons one second after a request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;
using Teldetec.Memory;
using Teldetec;
using Core;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using PROTOCOL.GAME;
using foundation;
using Core.NavMeshPlus;
using InHouse.Framework;
using GameStage;

#pragma warning disable 168

//=====================================================================================
/// <summary>
/// 시나리오 배틀 진입 UI
/// </summary>
public class UIEnterBattle_Scenario : UIForm
{
	/// <summary>
	/// Upper bound for the free-pass selection and slider range; held counts above it are treated
	/// as 50, so with 120 held the slider spans 1 to 50.
	/// </summary>
	const int _iMAX_FreePass = 50;

	//---------------------------------------------------------------------------
	UIButton	_btnClose;
	UILabel		_lbPanelTitle;
	UITexture	_texEpisodeInfo;
	UILabel		_lbEpisodeName;
	UILabel		_lbEpisodeInfo;
	UILabel		_lbEpisodeBattlePower;
	UILabel		_lbTeamBattlePower;

	/// <summary>
	/// Four card slots matching battle slots 1 to 4; index i shows the hero placed in slot i + 1.
	/// </summary>
	Transform[]				_tfSoldierCard = new Transform[4];
	UISoldierCard[]			_uiSoldierCard = new UISoldierCard[4];
	UIButton				_btnAutoSkill;
	UILabel					_lbAutoSkillPrice;
	UISprite				_spAutoSkill;
	UISummonerUseItem		_uiSummonerUseItem;
	Transform				_tfRepeatRewardItem;
	UIInventory_Item		_uiRepeatRewardItem;
	UISprite				_spRepeatCount;
	UILabel					_lbRepeatCount;
	UIButton				_btnGetReward;
	Transform				_btnGetReward_Default;

	UIScrollViewEx					_svGetItem;
	ScrollGrid.CustomGrid			_grGetItem;
	/// <summary>
	/// Rows last handed to the reward grid; _setAquireableItemInfo removes this many entries before
	/// rebuilding, so rows from an earlier stage do not remain.
	/// </summary>
	List<object>					_listAcquirableItem = new List<object>();
	GameObject						_objAcquirableItem;

	UIButton		_btnTeamEdit;
	/// <summary>
	/// Bound under the start button in BindUIControls and shows the will cost of the selected
	/// battle.
	/// </summary>
	UILabel			m_lbNeedWill = null;
	UIButton		_btnStartBattle;

	Transform		_trEpisodeElement;
	UISprite		_spEpisodeElement;
	UILabel			_lbEpisodeElement;

	UIButton		_btnRepeatBattle;

	/// <summary>
	/// Current selection, set by SetScenarioInfo or StartBattleByEvent, sent in every room request
	/// and copied to SpawnManager by MoveReBattleState.
	/// </summary>
	int												_i32ScenarioID;
	int												_i32BattleMapID;
	int												_i32Floor;
	Int16											_i16CurrDifficultLevel;
	/// <summary>
	/// Chooses the request StartBattle sends: eUIBattleStage creates a new room, any other value
	/// asks to play the current room again.
	/// </summary>
	UIBattleTeamEdit.eEnterPath						_eEnterPath = UIBattleTeamEdit.eEnterPath.eUIBattleStage;

	//-----------------------------------------------------------------------------
	string	m_strText = string.Empty;
	/// <summary>
	/// Battle table row for the current selection; several helpers return early or hide widgets
	/// when it is null, while the start checks and free-pass requests read it directly, so they
	/// need SetScenarioInfo to have found a row.
	/// </summary>
	NrTableBattleInfo	m_BattleInfo;
	/// <summary>
	/// Auto-skill choice sent with the room request; _setAutoSkillInfo drops it when the user can
	/// no longer pay the price.
	/// </summary>
	bool bAutoSkill = false;
	//---------------------------------------------------------------------------
	bool _bStartSenarioEvent = false;

	/// <summary>
	/// Glow effect on the reward button, created on first show and only re-activated afterwards;
	/// Close and the effect callback remove it.
	/// </summary>
	SFXEffect m_EffectReciveButton = null;

	/// <summary>
	/// Time.time after which UpdateForm re-enables the start and repeat buttons; 0 means no unlock
	/// is pending.
	/// </summary>
	float m_fCheckTime = 0;

	const int INT_REPEAT_GROUP_INDEX_CO = 10;
	/// <summary>
	/// Repeat reward group indices sent with the reward request; this form writes only index 0 and
	/// clears every entry in Open.
	/// </summary>
	Int16[] i16Repeat_Group_Index = new Int16[INT_REPEAT_GROUP_INDEX_CO];

	//---------------------------------------------------------------------------
	// For Free Pass
	Transform		_trFreePass;
	UIButton		_btFreePassStart;
	UIButton		_btFreePassStart_Ten;
	UIButton		_btFreePassGauge;
	/// <summary>
	/// Held free-pass count, usually capped at _iMAX_FreePass; BtnClick_FreePassStart_Ten
	/// overwrites it with 10.
	/// </summary>
	long			_iHasFressPassCount = 0;
	/// <summary>
	/// Number of passes the user has chosen to spend, kept between 1 and the slider range while any
	/// are held and 0 when none are.
	/// </summary>
	long			_iFreePassCount = 1;
	UILabel			_lbClearCount;
	Transform		_trItemFreePass;
	GameObject		_objFreePass;
	UISlider		_sliderGauge;
	UIButton		_btFreePassLeft;
	UIButton		_btFreePassRight;
	/// <summary>
	/// Set while a free-pass run is going so a second start press is ignored; StopFreePass and the
	/// stop paths in StartFreePass clear it.
	/// </summary>
	bool			_isClicked = false;
	/// <summary>
	/// Target number of requests for the current run, copied from _iFreePassCount when the run
	/// starts.
	/// </summary>
	long			_iTryFreePassCount = 0;
	/// <summary>
	/// Requests already sent in the current run; it is also sent as the request count and decides
	/// whether a failure shows a short notice (first try) or a message box (mid-run).
	/// </summary>
	int				_iCurrent_FreePass = 0;
	/// <summary>
	/// Real-time stamp from Set_ResetTimer that SendFreePassPacket waits on before sending.
	/// </summary>
	float			_fTimer = 0.0f;

	//---------------------------------------------------------------------------
	#region Unity Life Cycle

	// 파일이 로드된 직후
	public override void BindUIControls()
	{
		// Each widget is found by child name; the parent-scoped bindings at the end read
		// _trFreePass and _btnStartBattle, so they must stay after those bindings.
		BindControl<UIButton>(ref _btnClose, "Btn_Exit");
		BindControl<UILabel>(ref _lbPanelTitle, "Label_Win_Title");
		BindControl<UITexture>(ref _texEpisodeInfo, "Hero_Texture");
		BindControl<UILabel>(ref _lbEpisodeName, "Label_Quest_Name");
		BindControl<UILabel>(ref _lbEpisodeInfo, "Label_Quest_Desc");
		BindControl<UILabel>(ref _lbEpisodeBattlePower, "Label_SuggestedAP");
		BindControl<UILabel>(ref _lbTeamBattlePower, "Label_CurrentAp");

		// Init places a card prefab under each of these four slots, so every slot name must exist
		// in the layout.
		BindControl<Transform>(ref _tfSoldierCard[0], "SolCard_Slot1");
		BindControl<Transform>(ref _tfSoldierCard[1], "SolCard_Slot2");
		BindControl<Transform>(ref _tfSoldierCard[2], "SolCard_Slot3");
		BindControl<Transform>(ref _tfSoldierCard[3], "SolCard_Slot4");

		BindControl<UISummonerUseItem>(ref _uiSummonerUseItem, "Teams");
		BindControl<UIScrollViewEx>(ref _svGetItem, "RewardItemListScroll");
		BindControl<ScrollGrid.CustomGrid>(ref _grGetItem, "RewardItemList");
		BindControl<UIButton>(ref _btnAutoSkill, "Btn_Check_Autoskill");
		BindControl<UISprite>(ref _spAutoSkill, "AutoSkill_on");
		BindControl<UILabel>(ref _lbAutoSkillPrice, "Label_Gold");
		BindControl<Transform>(ref _tfRepeatRewardItem, "QuestRpt_RewardItem");
		BindControl<UISprite>(ref _spRepeatCount, "QuestRpt_Progress_Sprite");
		BindControl<UILabel>(ref _lbRepeatCount, "QuestRpt_Progress_Label");
		BindControl<UIButton>(ref _btnGetReward, "Btn_GetReward");
		BindControl<Transform>(ref _btnGetReward_Default, "Btn_Default");

		BindControl<UIButton>(ref _btnTeamEdit, "Btn_TeamManage");
		BindControl<UIButton>(ref _btnStartBattle, "Btn_Single_Enter");
		BindControl<UIButton>(ref _btnRepeatBattle, "Btn_Again");
		
		BindControl<Transform>(ref _trEpisodeElement, "Element_Info");
		BindControl<UISprite>(ref _spEpisodeElement, "Sprite_Element");
		BindControl<UILabel>(ref _lbEpisodeElement, "Label_Element");

		// For Free Pass
		BindControl<Transform>(ref _trFreePass, "Battle_Clear");
		BindControl<UIButton>(ref _btFreePassStart, "Btn_Battle_Clear_Start");
		BindControl<UIButton>(ref _btFreePassStart_Ten, "Btn_Battle_Clear_Start_Ten");
		BindControl<UIButton>(ref _btFreePassGauge, "Btn_Gauge");
		BindControl<UILabel>(ref _lbClearCount, "Label_Battle_Clear_Num");
		BindControl<UIButton>(ref _btFreePassLeft, "Sprite_Left");
		BindControl<UIButton>(ref _btFreePassRight, "Sprite_Right");

		// The pass icon parent and the gauge slider are searched only under the free-pass panel.
		BindControl<Transform>(_trFreePass, ref _trItemFreePass, "Sprite", 0);
		BindControl<UISlider>(_trFreePass, ref _sliderGauge, "Sprite_Gauge_Bg", 0);
		// The will-cost label is searched under the start button, which must already be bound
		// above.
		BindControl<UILabel>(_btnStartBattle.transform, ref m_lbNeedWill, "Label_Num", 0);
	}

	// 버튼 이벤트 바인딩
	public override void BindUIEvents()
	{
		// Start goes through _onStartBattle_CheckEvent, which may divert into a random event
		// instead of sending the room request.
		BindEvent(_btnClose, this.Close);
		BindEvent(_btnAutoSkill, _setUseAutoSkill);
		BindEvent(_btnStartBattle, _onStartBattle_CheckEvent);
		BindEvent(_btnTeamEdit, _setTeamEdit);
		//---------------------------------
		BindEvent(_btnGetReward, _GetRepeatReward);
		BindEvent(_btnRepeatBattle, BtnClick_RepeatBattle);

		// For Free Pass
		BindEvent(_btFreePassStart, BtnClick_FreePassStart);	// Click With HasFreePassCount
		BindEvent(_btFreePassStart_Ten, BtnClick_FreePassStart_Ten);
		BindEvent(_btFreePassGauge, BtnClick_FreePassGauge);
		BindEvent(_btFreePassLeft, BtnClick_FreePass_Decrease);
		BindEvent(_btFreePassRight, BtnClick_FreePass_Increase);
	}

	// 로딩된 이후 사용할 것을 초기화 하자.
	// 리소스로딩 및 객체풀 생성, 생성된 객체에 대해서 초기화하자.
	// 단, 유니티 라이프 사이클 함수는 사용하지 않는다.
	public override void Init()
	{
		// Base initialisation runs first, then the prefabs used by this form are created.
		base.Init();

		// Row prefab handed to the reward grid each time _setAquireableItemInfo rebuilds it.
		_objAcquirableItem = ResourceCache.LoadFromResources( "Mobile/UI/Controls/Show_ItemList" ) as GameObject;

		// 반복 전투 리워드
		if ( _uiRepeatRewardItem == null && _tfRepeatRewardItem != null )
		{
			// The repeat reward item view is created only once; later Init calls keep the existing
			// one.
			GameObject obj = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/InventoryItem", _tfRepeatRewardItem, false );
			obj.transform.localPosition = Vector3.zero;
			_uiRepeatRewardItem = obj.GetComponent<UIInventory_Item>();
			_uiRepeatRewardItem.Initialize( eEQUIPITEM_POSTYPE.MAX );
		}

		// 소환사/영웅 카드
		for ( int i = 0; i < 4; i++ )
		{
			// One card prefab per slot, reset to the slot's origin and unit scale so it lines up
			// with the layout.
			GameObject obj = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/SolCard", _tfSoldierCard[i], false );
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			_uiSoldierCard[i] = obj.GetComponent<UISoldierCard>();
		}

		// 프리 패스
		SetFreePass();
	}
	
	/// <summary>
	/// Clears repeat state, builds the pass icon on first open and shows the user's pass stack on
	/// it.
	/// </summary>
	public override void Open()
	{
		base.Open();

		// Clears every repeat group index so a reward request cannot reuse a group from a stage
		// shown earlier; _setRepeatRewardInfoSub fills index 0 again.
		for ( short i = 0; i < INT_REPEAT_GROUP_INDEX_CO; i++ )
		{
			i16Repeat_Group_Index[i] = 0;
		}

		// Resets the scenario repeat counter kept by the repeat-info form, when that form exists.
		UIBattle_Repeat_Info info = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>( "Battle_Repeat_Info" );
		if ( info != null )
		{
			info.ResetRepeatCount( eACTIONPOWER_TYPE.SCENARIO );
		}

		// The pass icon is built once and parented under the gauge's sprite child.
		if ( _objFreePass == null )
		{
			_objFreePass = ResourcesUtility.CreatePrefab( "Mobile/UI/Controls/InventoryItem", false );
			_objFreePass.transform.parent = _trItemFreePass;
			_objFreePass.transform.localPosition = Vector3.zero;
			_objFreePass.transform.localScale = Vector3.one;
		}

		UIInventory_Item item = _objFreePass.GetComponent<UIInventory_Item>();
		if ( item != null )
		{
			// Without an item table row for unique 420056 the rest of Open is skipped and the icon
			// keeps whatever it showed before.
			ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( 420056 );
			if ( itemInfo == null )
			{
				return;
			}											
			
			// User의 420056 아이템 받아 오기
			eITEM_POSTYPE itemPosType = Define_Item.GetItemPosTypeByItemType( itemInfo.eItemType );
			ITEM item420056 = User.Instance.ItemInventory.GetItemByItemUnique( (short)itemPosType, itemInfo.i32ItemUnique );
			if ( item420056 != null )
			{
				// A stack with a count above zero is shown as is; a zero stack or no stack shows a
				// pooled ITEM with the same unique and count 0, so the icon still appears.
				if ( item420056.i64ItemNum > 0 )
				{
					item.SetData( item420056, false, false, eEQUIPITEM_POSTYPE.MAX );
					item.HideNewImage();
				}
				else // ==0
				{
					ITEM fakeItem = ObjectPools.Acquire<ITEM>();
					fakeItem.i32ItemUnique = 420056;
					fakeItem.i64ItemNum = 0;
					item.SetData( fakeItem, false, false, eEQUIPITEM_POSTYPE.MAX );
					item.HideNewImage();
				}
			}
			else
			{
				ITEM fakeItem = ObjectPools.Acquire<ITEM>();
				fakeItem.i32ItemUnique = 420056;
				fakeItem.i64ItemNum = 0;
				item.SetData( fakeItem, false, false, eEQUIPITEM_POSTYPE.MAX );
				item.HideNewImage();
			}
		}
	}
	#endregion

	#region Init
	//---------------------------------------------------------------------------
	//
	void _initialize()
	{
		// Returns the selection to its empty state before SetScenarioInfo fills it.
		_i32ScenarioID				= 0;
		_i32BattleMapID				= 0;
		_i32Floor					= 0;
		_i16CurrDifficultLevel		= 0;
		_eEnterPath					= UIBattleTeamEdit.eEnterPath.eUIBattleStage;
	}

	//---------------------------------------------------------------------------
	// 배틀 진입 경로 정보를 셋팅한다.
	public void SetEnterPath( UIBattleTeamEdit.eEnterPath enterPath )
	{
		// Changes only the entry path; the stage selection and displayed info stay as they are.
		_eEnterPath = enterPath;
	}

	//---------------------------------------------------------------------------
	// 배틀에 진입하기전에 시나리오 정보를 설정한다.
	public void SetScenarioInfo( UIBattleTeamEdit.eEnterPath enterPath, int i32ScenarioID, int i32BattleMapID, int i32Floor, short i16CurrDifficultLevel )
	{
		// Clears the previous selection first so no value from an earlier stage survives.
		_initialize();

		_eEnterPath					= enterPath;
		_i32ScenarioID				= i32ScenarioID;
		_i32BattleMapID				= i32BattleMapID;
		_i32Floor					= i32Floor;
		_i16CurrDifficultLevel		= i16CurrDifficultLevel;

		// Looked up before the helper calls below because they read m_BattleInfo.
		m_BattleInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.Get( _i32ScenarioID, _i32BattleMapID, _i32Floor, _i16CurrDifficultLevel );
		
		// When no row exists the error is logged and the will label keeps its old text.
		if ( m_BattleInfo == null )
			Debug.LogError( "SetScenarioInfo BattleInfo == null:" + _i32BattleMapID + " : " + _i32Floor + " : " + _i16CurrDifficultLevel );
		else
			m_lbNeedWill.text = StringBuilder.StringFormat( "x {0}", m_BattleInfo.i32NeedWill ) ;

		NrTableBattle_Map_Info mapInfo = NrTSingleton< TableBattle_Map_Info >.Instance.Get( _i32ScenarioID, i32BattleMapID );
		if ( mapInfo != null )
		{
			// Map IDs are zero-based in the title: map name X, map ID 2, floor 5 gives "X
			// 3-5(difficulty text)".
			_lbPanelTitle.text = StringBuilder.StringFormat( "[fff7ec]{0} {1}-{2}({3})", mapInfo.strMapName, ( _i32BattleMapID + 1 ), _i32Floor, User.Instance.GetStringByDifficultyLevel_Scenario( _i16CurrDifficultLevel ) );
		}
		else
		{
			_lbPanelTitle.text = string.Empty;
		}

		// Every helper reads the fields set above; _setRepeatBattle also turns off the user's
		// repeat flag when the stage is not ranked three stars.
		_setScenarioInfo();
		_setBattleMemberInfo();
		_setUseItemInfo();
		_setAquireableItemInfo();
		_setAutoSkillInfo();
		_setRepeatRewardInfo();		// 반복 전투 보상
		_setStageElement();			// 스테이지 원소
		_setRepeatBattle();			// 반복전투버튼

		// Re-enables the reward button that an earlier reward request may have disabled.
		SetButtonEnable( true );
	}

	//---------------------------------------------------------------------------
	// 시나리오 기본 정보를 설정한다.
	void _setScenarioInfo()
	{
		// Without an episode explanation row the portrait, name and description keep their
		// previous values.
		NrTableEpisode_Explain episode = NrTSingleton< TableEpisode_Explain >.Instance.Get( _i32ScenarioID, _i32BattleMapID, _i32Floor );
		if ( episode != null )
		{
			// 경로에 플랫폼 아이디를 넣어서 간다
			string tempPath = StringBuilder.StringFormat(  "{0}{1}.assetbundle", episode.PortraitBundlePath, TsPlatform.GetPlatformPostfix() );
			// The platform postfix is appended to the bundle path before loading.
			Texture2D textureEpisode = MelreLix.ScreenUtility.GetTextureAtFile( tempPath, _texEpisodeInfo, null );
			// On a failed load the previous portrait stays.
			if ( textureEpisode != null )
				_texEpisodeInfo.mainTexture = textureEpisode;

			string tempText = string.Empty;
			tempText = NrTSingleton<TableText>.Instance.GetText( episode.TitleTextType, episode.TitleIndex.ToString() );
			_lbEpisodeName.text = tempText;

			tempText = NrTSingleton<TableText>.Instance.GetText( episode.TitleExplainType, episode.ExplainIndex.ToString() );
			_lbEpisodeInfo.text = tempText;
		}
	}

	//---------------------------------------------------------------------------
	// 배틀 전투력 파밍 정보와 팀편성 정보를 설정한다.
	public void _setBattleMemberInfo()
	{
		// Without a battle row neither power label nor the cards are updated.
		if ( m_BattleInfo == null )
			return;

		// 배틀 전투력 정보
		_lbEpisodeBattlePower.text = StringBuilder.StringFormat( "{0} : {1}", NrTSingleton<TableText>.Instance.GetTextByInterface( /*권장전투력*/"1757" ), MelreLix.StringUtility.ConvertStringToMoney( m_BattleInfo.i32Recommend_Battlepower ) );

		// 팀편성 정보
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();
		int teamFightPower = 0;
		// One pooled hero record is reused for all four slots and released after the loop; Init
		// clears it each pass so an empty slot does not keep the previous hero.
		for ( byte i = 0; i < 4; i++ )
		{
			heroInfo.Init();

			// Battle slots are 1-based while card indices are 0-based.
			User.Instance.HerosInvetory.GetHeroInfoByBattleSlot( eBattleStateType.eBattleStateType_SingleBattle, ( byte )( i + 1 ), ref heroInfo );
			if ( heroInfo != null && heroInfo.i64HeroID > 0 )
			{
				_uiSoldierCard[i].SetCharacter( heroInfo.Kind, heroInfo.i64HeroID, ( byte )( i + 1 ), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit );
				_uiSoldierCard[i].SetMember( false );

				// The leader's card takes its element from the hero in battle slot 2 rather than
				// from its own kind; other cards only receive the stage element for comparison.
				if ( User.Instance.GetLeaderKind() == heroInfo.Kind )
				{
					clHeroInfo summmonerInfo = ObjectPools.Acquire<clHeroInfo>();
					User.Instance.HerosInvetory.GetHeroInfoByBattleSlot( eBattleStateType.eBattleStateType_SingleBattle, 2, ref summmonerInfo );
					// If slot 2 holds no hero the leader card shows no element and gets no stage
					// comparison.
					if ( summmonerInfo.Kind > 0 )
					{
						NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( summmonerInfo.Kind );
						if ( charInfo != null )
						{
							_uiSoldierCard[i].SetHeroElement( charInfo.ElementType );
							_uiSoldierCard[i].SetCompareElement( m_BattleInfo.eStageElementType );
						}
					}
					else
					{
						_uiSoldierCard[i].SetHeroElement( eElementType.NONE );
					}
					ObjectPools.Release( summmonerInfo );
				}
				else
				{
					_uiSoldierCard[i].SetCompareElement( m_BattleInfo.eStageElementType );
				}

				_uiSoldierCard[i].gameObject.SetActive( true );
			}
			else
			{
				// Empty slots are cleared and hidden.
				_uiSoldierCard[i].Initialize();
				_uiSoldierCard[i].gameObject.SetActive( false );
			}

			// Power is added for every slot, including empty ones after Init.
			teamFightPower += heroInfo.GetFightPower();
		}

		ObjectPools.Release( heroInfo );

		// 전투력 정보
		m_strText = User.Instance.GetColorCodeByFightPowerCompare( teamFightPower, m_BattleInfo.i32Recommend_Battlepower );
		// The colour code comes from comparing team power with the recommended value and is
		// prefixed to the label text.
		_lbTeamBattlePower.text = StringBuilder.StringFormat( "{0}{1} : {2}", m_strText, NrTSingleton<TableText>.Instance.GetTextByInterface( /*현재 전투력*/"1756" ), MelreLix.StringUtility.ConvertStringToMoney( teamFightPower ) );	
	}

	//---------------------------------------------------------------------------
	// 사용할수 있는 도구 정보를 설정한다.
	void _setUseItemInfo()
	{
		if ( _uiSummonerUseItem != null )
		{
			_uiSummonerUseItem.SetSummonerUseItem( false );
		}
	}

	//---------------------------------------------------------------------------
	// 획득가능한 템 정보를 설정한다.
	void _setAquireableItemInfo()
	{
		if ( _grGetItem != null )
		{
			// Removes the rows added last time, using the count held in _listAcquirableItem.
			_grGetItem.RemoveRange( 0, _listAcquirableItem.Count );
		}

		List<object>	acquireableInfo = new List<object>();

		// 레벨과 경험치 획득 표시, 이그젝터 공통 사용 방법
		//-----------------------------------------------------
		NrTableBattleInfo battleInfo = NrTSingleton<TableBattleInfo>.Instance.Get( _i32ScenarioID, _i32BattleMapID, _i32Floor, _i16CurrDifficultLevel );
		// The same key as m_BattleInfo is used, so a missing row leaves the grid empty.
		if ( battleInfo != null )
		{
			// 이그젝터 겸 경험치 획득 표시
			UIAcquirableItem.AcquirableItemInfo tEXP = new UIAcquirableItem.AcquirableItemInfo();
			// With a row present the first two entries are experience and gold, without click
			// handlers; drop items follow in table order.
			tEXP.i64ItemGroup = 0;
			tEXP.OnClick = null;
			tEXP.i64AddExp = battleInfo.Reward_exp;
			acquireableInfo.Add( tEXP );

			UIAcquirableItem.AcquirableItemInfo tGORLD = new UIAcquirableItem.AcquirableItemInfo();
			tGORLD.i64ItemGroup = 0;
			tGORLD.OnClick = null;
			tGORLD.i64AddGold = battleInfo.Reward_Gorld;
			acquireableInfo.Add( tGORLD );

			for ( int i = 0; i < battleInfo.DropItemList.Count; i++ )
			{
				// Drop IDs of zero or below and IDs without an episode item row are skipped, so
				// three drops with one zero give five rows in total.
				if ( battleInfo.DropItemList[ i ] > 0 )
				{
					NrTableEpisode_Item EpisodeItem = foundation.NrTSingleton< TableEpisode_Item >.Instance.Get( battleInfo.DropItemList[ i ] );
					if ( EpisodeItem != null )
					{
						UIAcquirableItem.AcquirableItemInfo itemInfo = new UIAcquirableItem.AcquirableItemInfo();
						itemInfo.i64ItemGroup = EpisodeItem.i64MakeGroup;
						// Clicking a drop row opens the item explanation for its make group.
						itemInfo.OnClick = _onClickAcquirableItem;

						acquireableInfo.Add( itemInfo );
					}
				}
			}
		}

		// 표시할 목록을 넘겨 UI 업데이트
		if ( _grGetItem != null )
		{
			// The grid is given the row list and prefab, filled from index 0 and centred on the
			// first row.
			_grGetItem.Init( _listAcquirableItem, _objAcquirableItem );
			_grGetItem.InsertRange( 0, acquireableInfo );
			_grGetItem.CenterOnTarget( 0 );
		}

		// The scroll view is reset even when the grid widget is missing.
		_svGetItem.ResetPosition();
	}

	//---------------------------------------------------------------------------
	//
	void _onClickAcquirableItem( long i64ItemGroup )
	{
		// Opens the explanation form and fills it by item group; nothing happens when the form
		// cannot open.
		UIItemExplain itemInfo = UIFormManager.Instance.OpenUIForm<UIItemExplain>( "Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if ( itemInfo != null )
		{
			itemInfo.SetItemInfoByItemGroup( i64ItemGroup );
		}
	}

	//---------------------------------------------------------------------------
	// 오토스킬 정보를 설정한다.
	void _setAutoSkillInfo()
	{
		// The price depends on the difficulty level.
		long autoSkillPrice = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetAutoSkillMoney( _i16CurrDifficultLevel );
		_lbAutoSkillPrice.text = MelreLix.StringUtility.ConvertStringToMoney( autoSkillPrice );

		// The choice survives only if it was on and is affordable: price 500 with 300 money turns
		// it off, and an off choice stays off.
		if ( bAutoSkill == true )
		{
			bAutoSkill = true;
			if ( User.Instance.Money() < autoSkillPrice )
				bAutoSkill = false;
		}
		else
		{
			bAutoSkill = false;
		}
		
		_spAutoSkill.gameObject.SetActive( bAutoSkill );
	}
	/// <summary>
	/// Shows the check mark from the user's stored auto-skill setting rather than bAutoSkill, then
	/// re-enables the toggle.
	/// </summary>
	public void SetAutoSkillInfo()
	{
		if ( User.Instance.IsAutoSkill() )
		{
			_spAutoSkill.gameObject.SetActive( true );
		}
		else
		{
			_spAutoSkill.gameObject.SetActive( false );
		}
		SetAutoSkillEnabled( true );
	}

	//---------------------------------------------------------------------------
	// 반복 전투 보상
	public void _setRepeatRewardInfo()
	{
		_btnGetReward.gameObject.SetActive( false );
		_btnGetReward_Default.gameObject.SetActive( true );

		// Starts with the reward button hidden; the sub call shows it only when enough repeats are
		// done, and when it returns false the group index and item view are cleared.
		if ( _setRepeatRewardInfoSub() == true )
			return;

		// 그룹 인덱스가 없으면 전체 리셋
		i16Repeat_Group_Index[ 0 ] = 0;
		if ( _uiRepeatRewardItem != null )
		{
			_uiRepeatRewardItem.SetData( null, false, false, eEQUIPITEM_POSTYPE.MAX );
		}
	}

	/// <summary>
	/// Refreshes the pass icon the same way Open does, then recomputes the selection and slider
	/// from the held count.
	/// </summary>
	public void _setFreePassCount()
	{
		if ( _objFreePass != null )
		{
			UIInventory_Item item = _objFreePass.GetComponent<UIInventory_Item>();
			if ( item != null )
			{
				ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( 420056 );
				if ( itemInfo == null )
				{
					return;
				}											
				
				// User의 420056 아이템 받아 오기
				eITEM_POSTYPE itemPosType = Define_Item.GetItemPosTypeByItemType( itemInfo.eItemType );
				ITEM item420056 = User.Instance.ItemInventory.GetItemByItemUnique( (short)itemPosType, itemInfo.i32ItemUnique );
				if ( item420056 != null )
				{
					if ( item420056.i64ItemNum > 0 )
					{
						item.SetData( item420056, false, false, eEQUIPITEM_POSTYPE.MAX );
						item.HideNewImage();
					}
					else // ==0
					{
						ITEM fakeItem = ObjectPools.Acquire<ITEM>();
						fakeItem.i32ItemUnique = 420056;
						fakeItem.i64ItemNum = 0;
						item.SetData( fakeItem, false, false, eEQUIPITEM_POSTYPE.MAX );
						item.HideNewImage();
					}
				}
				else
				{
					ITEM fakeItem = ObjectPools.Acquire<ITEM>();
					fakeItem.i32ItemUnique = 420056;
					fakeItem.i64ItemNum = 0;
					item.SetData( fakeItem, false, false, eEQUIPITEM_POSTYPE.MAX );
					item.HideNewImage();
				}
			}
		}

		_iHasFressPassCount = User.Instance.GetItemNumByUnique( 420056 );		// HasCount
		long sliderLimit = _iHasFressPassCount;
		// The slider range is capped at 50; zero held forces the selection to 0, otherwise it is
		// raised to at least 1.
		if ( sliderLimit > _iMAX_FreePass )
			sliderLimit = _iMAX_FreePass;

		// 프리 패스 아이템이 0개면 Count도 0이 되게
		if ( _iHasFressPassCount == 0 )
			_iFreePassCount = 0;
		else if ( _iFreePassCount < 1 )
			_iFreePassCount = 1;

		// Slider position is selection over range: 3 selected of 12 held gives 0.25; with nothing
		// held the slider is left unchanged.
		if ( _iHasFressPassCount != 0 )
			_sliderGauge.value = ( float )_iFreePassCount / ( float )sliderLimit;
	}

	//---------------------------------------------------------------------------
	// 배틀맵 환경 원소를 계산한다.
	void _setStageElement()
	{
		// Without a battle row the element badge is hidden.
		if ( m_BattleInfo == null )
		{
			_trEpisodeElement.gameObject.SetActive( false );
			return;
		}

		// Only the five listed elements show a badge; any other value, including NONE, hides it.
		switch ( m_BattleInfo.eStageElementType )
		{
		case eElementType.FIRE:
		case eElementType.WATER:
		case eElementType.Elmt_Wood:
		case eElementType.Elmt_Light:
		case eElementType.Elmt_Dark:
			{
				_spEpisodeElement.spriteName = ItemManager.GetElementIconName( m_BattleInfo.eStageElementType );
				_lbEpisodeElement.text = ItemManager.GetElementText( m_BattleInfo.eStageElementType );
				_trEpisodeElement.gameObject.SetActive( true );
			}
			break;
		default:
			{
				_trEpisodeElement.gameObject.SetActive( false );
			}
			break;
		}
	}

	//---------------------------------------------------------------------------
	// 반복 전투 버튼
	//---------------------------------------------------------------------------
	void _setRepeatBattle()
	{
		// The button stays clickable even when repeat is not allowed; BtnClick_RepeatBattle shows
		// the notice in that case.
		_btnRepeatBattle.isEnabled = true;
		_btnRepeatBattle.defaultColor = Color.gray;

		string sprite = "Win_B_BasicBtn02_d";
		if ( _IsEnableRepeatBattle() == true )
		{
			_btnRepeatBattle.defaultColor = Color.white;
			sprite = "Win_B_BasicBtn01_n";
		}
		else
		{
			// Also clears the user's repeat flag, so a later StartBattle sends bRepeatBattle as
			// false.
			User.Instance.EnableRepeatBattle( false );
		}

		// All three states use one sprite so the button does not change look on hover or press.
		_btnRepeatBattle.normalSprite = sprite;
		_btnRepeatBattle.hoverSprite = sprite;
		_btnRepeatBattle.pressedSprite = sprite;
	}

	//---------------------------------------------------------------------------
	// 3성 이상의 완료 상태인지 체크
	bool _IsEnableRepeatBattle()
	{
		// Allowed only when the stage's completion record exists with a rank point of 3 or more;
		// no battle row or no record means not allowed.
		if ( m_BattleInfo != null )
		{
			clCOMPLETEDUNGEON_DATA cData = User.Instance.GetCompleteDungeon( m_BattleInfo.i16Index );
			if ( cData != null && cData.byRankPoint >= 3/*최소 3성 이상*/ )
				return true;
		}

		return false;
	}

	void _callbackEffectCreate( SFXEffect sfxEffect )
	{
		// If the reward button is gone by the time the effect loads, the effect is removed instead
		// of attached.
		if ( sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null )
		{
			RemoveEffectReciveButton();
		}
		else
		{
			sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
			// Fixed scale, offset, UI layer and render queue 3050 place the glow over the button.
			sfxEffect.transform.localScale = new Vector3( 0.97f, 1, 1 );
			sfxEffect.transform.localPosition = new Vector3( -3.5f, 2, 0 );
			MelreLix.ResourcesUtility.SetLayerRecursively( sfxEffect.gameObject, ( int )TsLayer.VIEW_UI );
			MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.gameObject, 3000 + 50 );
			sfxEffect.gameObject.SetActive( true );
		}
	}

	// 반복 전투 보상 정보를 설정하고, 설정되었으면 true를 돌려준다.
	bool _setRepeatRewardInfoSub()
	{
		if ( m_BattleInfo == null )
			return false;

		// Progress for the stage's repeat group; missing progress counts as 0 repeats at step 0.
		BATTLE_REPEAT_REWARD_INFO info = User.Instance.GetBattleRepeatReward( m_BattleInfo.i16Repeat_Group_Index );

		short repeatCount = 0;
		byte stepCount = 0;
		if ( info != null )
		{
			repeatCount = info.i16RepeatCount;
			stepCount = info.byRepeatStep;
		}
		
		// 보상 슬롯에 셋팅된 것과 보상인자의 정보를 일치 시켜준다.
		i16Repeat_Group_Index[ 0 ] = m_BattleInfo.i16Repeat_Group_Index;

		// Index 0 is set to the stage's group before this lookup, so when no table row exists the
		// method returns false and the caller clears it again.
		NrTableBattle_Repeat_Reward_Info repeatTableInfo = NrTSingleton<TableBattle_Repeat_Reward_Info>.Instance.GetScenario_Rank_Reward_Info( i16Repeat_Group_Index[ 0 ] );
		if ( repeatTableInfo == null )
			return false;

		// Searches from the current step for the first of the four steps with both an item and a
		// positive amount: step 1 empty and step 2 filled shows step 2.
		for ( byte step = stepCount; step < 4/*Max_Cnt*/; step++ )
		{
			if ( repeatTableInfo.i32Reward_Item_Unique[ step ] > 0 && repeatTableInfo.i64Reward_Item_Value[ step ] > 0 )
			{
				stepCount = step;
				break;
			}
		}

		// If the chosen step has no reward, step 0 is shown instead.
		if ( repeatTableInfo.i32Reward_Item_Unique[ stepCount ] <= 0 || repeatTableInfo.i64Reward_Item_Value[ stepCount ] <= 0 )
		{
			stepCount = 0;	// 보상이 하나도 없는 경우 0으로 초기화시켜준다.
		}

		// The pooled item carries the reward only for display and is released before returning.
		ITEM rewardItem = ObjectPools.Acquire<ITEM>();
		rewardItem.i32ItemUnique = repeatTableInfo.i32Reward_Item_Unique[ stepCount ];
		rewardItem.i64ItemNum = repeatTableInfo.i64Reward_Item_Value[ stepCount ];

		if ( _uiRepeatRewardItem != null )
		{			
			_uiRepeatRewardItem.SetData( rewardItem, false, false, eEQUIPITEM_POSTYPE.MAX );
		}
		
		// Fill ratio: 3 repeats of 10 needed gives 0.3; 10 or more fills the bar and swaps in the
		// reward button with its glow.
		if ( repeatCount > 0 )
		{
			if ( repeatTableInfo.i16Need_Repeat_Num > repeatCount )
			{
				_spRepeatCount.fillAmount = ( float )repeatCount / ( float )repeatTableInfo.i16Need_Repeat_Num;
			}
			else
			{
				_spRepeatCount.fillAmount = 1;
			}

			if ( repeatCount >= repeatTableInfo.i16Need_Repeat_Num )
			{
				_btnGetReward.isEnabled = true;

				_btnGetReward.gameObject.SetActive( true );
				_btnGetReward_Default.gameObject.SetActive( false );

				// The glow is created on the first show and re-activated on later ones.
				if ( m_EffectReciveButton == null )
					m_EffectReciveButton = EffectManager.Instance.CreateEffect( _btnGetReward.gameObject, "FX_UI_RECIVEBUTTON", _callbackEffectCreate );
				else
					m_EffectReciveButton.gameObject.SetActive( true );
			}
		}
		else
		{
			_spRepeatCount.fillAmount = 0;
		}

		// The label shows the raw counts, so 12 repeats of 10 needed reads "12 / 10".
		_lbRepeatCount.text = StringBuilder.StringFormat( "{0} / {1}", repeatCount, repeatTableInfo.i16Need_Repeat_Num );
		ObjectPools.Release( rewardItem );
		return true;
	}
	#endregion

	#region Buttons
	//---------------------------------------------------------------------------
	// 오토스킬을 셋팅한다.
	void _setUseAutoSkill()
	{
		// When money is below the price the toggle is refused in both directions and a notice is
		// shown.
		long autoSkillPrice = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetAutoSkillMoney( _i16CurrDifficultLevel );
		if ( autoSkillPrice > User.Instance.Money() )
		{
			string strText	= NrTSingleton<TableText>.Instance.GetTextByNotify( /*소지하*/"59" );
			UIFormManager.Instance.OpenNotify( strText, 2.5f, 0 );
			return;
		}

		bAutoSkill = !bAutoSkill;
		if ( bAutoSkill == true )
		{
			_spAutoSkill.gameObject.SetActive( true );
		}
		else
		{
			_spAutoSkill.gameObject.SetActive( false );
		}
	}

	//-----------------------------------------------------------------------------
	public void SetAutoSkillEnabled( bool bEnabled )
	{
		// Uses the button's isEnabled state, which greys it out as well as blocking clicks.
		_btnAutoSkill.isEnabled = bEnabled;
	}
	#endregion

	#region BattleStart
	void _setTeamEdit()
	{
		// Opens the team editor listing heroes for PVE.
		UIBattleTeamEdit2 editForm = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>( "HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if ( editForm != null )
		{
			editForm.JustShow();
			editForm.OpenHeroList( eBattleRoomType.eBattleRoomType_PVE );
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 시나리오던 인던 클릭시 이벤트 Suddenly 발동
	/// </summary>
	public void StartBattleByEvent( int scenarioID, int episode, int floor, Int16 difficulty, bool eventactive )
	{
		// Ignores the call when eventactive does not match the event manager's current state.
		if ( EventManager.Instance.IsEventActive != eventactive )
			return;

		#region SetData
		// Forces a new-room request and replaces the selection with the passed values;
		// m_BattleInfo is not looked up again here.
		_eEnterPath = UIBattleTeamEdit.eEnterPath.eUIBattleStage;

		_i32ScenarioID = scenarioID;
		_i32BattleMapID = episode;
		_i32Floor = floor;
		_i16CurrDifficultLevel = difficulty;
		#endregion

		UIBattleStageSelect scenarioSeleceInfoUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
		if ( scenarioSeleceInfoUI != null )
		{
			// Clears the stage select's event flag so the next start press runs the normal checks.
			scenarioSeleceInfoUI.StartSenarioEvent = false;
		}
		Debug.Log( "StartBattleByEvent - " + eventactive );
		// With an active event the request is sent without checks; otherwise the checked start
		// runs.
		if ( eventactive == true )
			StartBattle();
		else
			_onStartBattle();
	}

	/// <summary>
	/// Returns true only when the first two team slots are filled, will covers
	/// m_BattleInfo.i32NeedWill and the bag check passes; a full bag opens a message box whose
	/// confirm button calls callback, while this returns false so the caller waits for that choice.
	/// </summary>
	bool CheckStartBattle( System.Action<GameObject> callback )
	{
		// 팀편성이 다 되지 않으면 배틀에 들어갈 수 없다.
		if ( _checkTeamMember() == false )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetText( "notify", "173" ), 2.5f, 0 );
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return false;
		}

		// 이용할 의지(기력)이 부족하면 시작할 수 없다.
		if ( User.Instance.GetActionPower( eACTIONPOWER_TYPE.SCENARIO ) < m_BattleInfo.i32NeedWill )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*의지가 부족합니다.*/"275" ), 2.5f, 0 );
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return false;
		}

		// The bag check passes 3 to the inventory helper for the normal inventory.
		if ( User.Instance.ItemInventory.IsItenvetoryFullByItemPosType( eITEM_POSTYPE.INVEN_NORMAL, 3 ) )
		{
			UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableText>.Instance.GetTextByInterface( /*보류중인아이템*/"1591" ), NrTSingleton<TableText>.Instance.GetTextByInterface( /*진행 업적 달성중 경고*/"2005" ), ( System.Action<GameObject> )callback, null, NrTSingleton<TableText>.Instance.GetTextByInterface( /*진행*/"1482" ), NrTSingleton<TableText>.Instance.GetTextByInterface( /*취소*/"394" ) );
			return false;
		}
		return true;
	}

	void _onStartBattle_CheckEvent()
	{	
		// The abuse search runs before any start check.
		foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		UIBattleStageSelect scenarioSeleceInfoUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
		// Checks run only when the stage select form exists and no scenario event is pending;
		// otherwise the flow goes straight to the event roll.
		if ( scenarioSeleceInfoUI != null && scenarioSeleceInfoUI.StartSenarioEvent == false )
		{
			// On failure the method returns; for a full bag the message box later calls
			// StartBattle_CheckEvent.
			if ( CheckStartBattle( StartBattle_CheckEvent ) == false )
				return;
		}
		StartBattle_CheckEvent(null);
	}
	void StartBattle_CheckEvent( GameObject go )
	{	
		// The UI camera clears only depth before the battle starts.
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.Depth;

		if ( EventManager.Instance.IsEventActive == false )
		{
			// Rolls the random event when none is active.
			EventManager.Instance.EventVerify( typeof( Event_Suddenly ) );	// 랜덤 등장

			// If the roll activates an event, the stage select is flagged and this form closes
			// without sending a request.
			if ( EventManager.Instance.IsEventActive == true )
			{
				UIBattleStageSelect scenarioSeleceInfoUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
				if ( scenarioSeleceInfoUI != null )
				{
					scenarioSeleceInfoUI.StartSenarioEvent = true;
				}
				this.Close();
				return;
			}
		}
		StartBattle();
	}

	//-------------------------------------------------------------------------
	//
	void _onStartBattle()
	{
		// Checked start without the event roll; the message box confirm goes to MsgOKStartBattle.
		if ( CheckStartBattle( MsgOKStartBattle ) == false )
			return;

		StartBattle();
	}

	void MsgOKStartBattle( GameObject go )
	{
		StartBattle();
	}

	/// <summary>
	/// 배틀 시작 보내기.
	/// </summary>
	void StartBattle()
	{
		// A fresh room gets a create request; any other entry path sends the again request
		// carrying the current BattleRoomUnique.
		if ( _eEnterPath == UIBattleTeamEdit.eEnterPath.eUIBattleStage )
		{
			GS_BATTLE_ROOM_CREATE_REQ reqPacket		= ObjectPools.Acquire<GS_BATTLE_ROOM_CREATE_REQ>();
			reqPacket.ScenarioID					= _i32ScenarioID;
			reqPacket.BattleMapID					= _i32BattleMapID;
			reqPacket.FloorUnique					= _i32Floor;
			reqPacket.DifficultyLevel				= ( _i16CurrDifficultLevel == 0 ) ? ( Int16 )0 : _i16CurrDifficultLevel;// 시리즈 던전의 경우
			reqPacket.IsSingle						= 1;
			reqPacket.bAutoSkill					= bAutoSkill;
			// The repeat flag is read from the user at send time.
			reqPacket.bRepeatBattle					= User.Instance.IsRepeatBattle();

			SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ROOM_SCENARIO_CREATE_REQ, reqPacket );
			// The packet returns to the pool right after SendObject.
			ObjectPools.Release( reqPacket );
		}
		else
		{
			GS_BATTLE_ROOM_AGAIN_REQ reqPacket	= ObjectPools.Acquire<GS_BATTLE_ROOM_AGAIN_REQ>();
			reqPacket.Battleunique				= User.Instance.BattleRoomUnique;
			reqPacket.ScenarioID				= _i32ScenarioID;
			reqPacket.BattleMapID				= _i32BattleMapID;
			reqPacket.FloorUnique				= _i32Floor;
			reqPacket.DifficultyLevel			= ( _i16CurrDifficultLevel == 0 ) ? ( Int16 )0 : _i16CurrDifficultLevel;// 시리즈 던전의 경우
			reqPacket.IsSingle					= 1;
			reqPacket.bAutoSkill				= bAutoSkill;
			reqPacket.bRepeatBattle				= User.Instance.IsRepeatBattle();

			SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ROOM_SCENARIO_AGAIN_REQ, reqPacket );
			ObjectPools.Release( reqPacket );
		}

		// Clears item recommendations and closes their form before the battle.
		User.Instance.RemoveItemRecommendAll();
		UIFormManager.Instance.CloseUIForm<UIItem_Recommend>( "Item_Recommend" );

		// Locks the start and repeat buttons for one second: a request at Time.time 12.3 stays
		// locked until UpdateForm runs after 13.3.
		m_fCheckTime = Time.time + 1;
		_btnStartBattle.isEnabled = false;
		_btnRepeatBattle.isEnabled = false;
	}

	//---------------------------------------------------------------------------
	bool _checkTeamMember()
	{
		bool bValue = false;

		cl_BATTLESTATE_HERO battleHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO( eBattleStateType.eBattleStateType_SingleBattle );
		// True only when the single-battle state exists and its first two hero IDs are positive;
		// slots 3 and 4 may be empty.
		if ( battleHero != null && battleHero.i64HeroID[ 0 ] > 0 && battleHero.i64HeroID[ 1 ] > 0 )
			bValue = true;

		return bValue;
	}
	#endregion

	#region Show BattleStage
	//---------------------------------------------------------------------------
	// 배틀 스테이지로 이동한다.
	//-------------------------------------------------------------------------
	public void MoveBattleStage()
	{
		// Background music fades before the stage switch.
		TsAudio.BGMFadeOut();

		// Map ID 10000 pushes the tutorial stage; other maps go to a battle stage after switching
		// to the battle view.
		if ( _i32BattleMapID == 10000 )
		{
			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI( ViewUIManager.eViewType.ViewType_Battle );
			StageSystem.PushStage<StgTutorial>( false );
		}
		else
		{
			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI( ViewUIManager.eViewType.ViewType_Battle );
			int currentStageId = StageSystem.GetCurrentStageID();
			// From the FriendDungeon stage the battle stage is pushed on top; from any other stage
			// the current stage is replaced.
			if ( currentStageId == (int)(Stage.eSTAGELIST.FriendDungeon) )
			{
				StageSystem.PushStage<StgBattle>(false);
			}
			else
			{
				Debug.Log( StringBuilder.StringFormat("GoTo Battle in EventStage!!! CurrentStageID : {0}", currentStageId) );
				StageSystem.MoveStage<GameStage.StgBattle>();
			}
		}
	}
	#endregion

	#region Repeat
	//-------------------------------------------------------------------------
	/// <summary>
	/// 반복 전투 보상 요청
	/// </summary>
	public void _GetRepeatReward()
	{
		// Sends the group index array; when the send reports success the reward button is disabled
		// for one second through SetButtonEnable.
		if ( User.Instance.Send_GS_BATTLE_REPEAT_REWARD_REQ( i16Repeat_Group_Index ) == true )
		{
			SetButtonEnable( false );
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// 반복 전투 시작
	/// </summary>
	public void BtnClick_RepeatBattle()
	{
		// The abuse search runs before the repeat checks.
		foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		// Stages not ranked three stars show a notice; if repeat mode was on, the flow returns to
		// the stage select through _OpenBattleStageSelect.
		if ( _IsEnableRepeatBattle() == false )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*완료 후 가능*/"276" ), 2.5f, 0 );

			// 시나리오에서 오고 점수가 모자른 경우 반복을 끄고 팀편성으로 넘어간다.
			if ( User.Instance.IsRepeatBattle() == true )
			{
				_OpenBattleStageSelect();
			}

			return;
		}

		// 이용할 의지(기력)이 부족하면 시작할 수 없다.
		if ( CheckStartBattle( MsgOKStartBattle ) == false )
		{
			// Failed start checks turn repeat mode off and, when the battle UI exists, reopen its
			// team edit scene; on a full bag the message box can still start a single battle
			// through MsgOKStartBattle.
			if ( User.Instance.IsRepeatBattle() == true )
			{
				_OpenBattleStageSelect();
			}

			User.Instance.EnableRepeatBattle( false );

			// 초기화 처리 
			if ( UIBattle.Instance != null )
			{
				UIBattle.Instance.OpenTeamEditScene();
			}

			return;
		}

		// The repeat counter resets unless this is a re-battle, so a chain continued from a
		// re-battle keeps counting.
		if ( _eEnterPath != UIBattleTeamEdit.eEnterPath.eReBattle )
		{
			UIBattle_Repeat_Info repeatInfo = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>( "Battle_Repeat_Info" );
			if ( repeatInfo != null )
			{
				repeatInfo.ResetRepeatCount( eACTIONPOWER_TYPE.SCENARIO );
			}
		}

		// Repeat mode is switched on after this call, so this request carries the repeat flag as
		// it was before the press.
		StartBattle();

		User.Instance.EnableRepeatBattle( true );
	}

	//-------------------------------------------------------------------------
	void _OpenBattleStageSelect()
	{
		// 이미 열린 결과창을 닫아주자.
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>( "Battle_Normal_Finish2" );

		// Closes the result form first, then opens the stage select with a back button.
		UIBattleStageSelect scenarioSeleceInfoUI = UIFormManager.Instance.OpenUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if ( scenarioSeleceInfoUI != null )
		{
			scenarioSeleceInfoUI.AddBackButton();
		}

		// Reopens this form and reloads its info from SpawnManager's current selection, always as
		// a new-room entry.
		Open();
		SetScenarioInfo( UIBattleTeamEdit.eEnterPath.eUIBattleStage, SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel );
	}

	void MsgOKGetRepeatReward( GameObject go )
	{
		// Same as _GetRepeatReward, for use as a message box callback.
		if ( User.Instance.Send_GS_BATTLE_REPEAT_REWARD_REQ( i16Repeat_Group_Index ) == true )
		{
			SetButtonEnable( false );
		}
	}

	public void MoveReBattleState()
	{
		// Copies the selection into SpawnManager, which _ReloadBattle reads.
		SpawnManager.Instance.CurrentScenarioID = _i32ScenarioID;
		SpawnManager.Instance.CurrentBattleMapID = _i32BattleMapID;
		SpawnManager.Instance.CurrentFloorUnique = _i32Floor;
		SpawnManager.Instance.CurrentBattleMapDifficultLevel = _i16CurrDifficultLevel;

		int stage_Id = StageSystem.GetCurrentStageID();

		// Stage ID 9 is reloaded in place; any other stage moves to the battle stage.
		if ( stage_Id != 9 )
		{
			StageSystem.MoveStage<GameStage.StgBattle>();
		}
		else
		{
			StageSystem.ReloadStage();
			// When reloading while this form is inactive, the user object is told the scenario
			// battle stage reloaded.
			if ( stage_Id == 9 && this.gameObject.activeInHierarchy == false )
			{
				User.Instance.IsReLoadBattleStage( eACTIONPOWER_TYPE.SCENARIO );
			}
		}
	}

	//-------------------------------------------------------------------------
	// 현재 스테이지를 스테이지 중지, 시작 과정이 아닌
	// Reload 한다.
	void _ReloadBattle()
	{
		// Skipped while the battle-end event is active or when no battle UI exists.
		if ( EventManager.Instance.IsEventActive == true
			&& EventManager.Instance.ActiveEventType == typeof( Event_BattleEnd ) )
		{
			return;
		}

		// 반복전투 리로드..
		if ( UIBattle.Instance == null )
		{
			return;
		}

		// Closes the result form before the battle UI and battle are re-initialised with
		// SpawnManager's selection.
		UIFormManager.Instance.CloseUIForm< UIBattleFinishNormal_Renew >( "Battle_Normal_Finish2" );

		UIBattle.Instance.Init( false );

		Battle.Instance.BattleInit(
			SpawnManager.Instance.CurrentScenarioID,
			SpawnManager.Instance.CurrentBattleMapID,
			SpawnManager.Instance.CurrentFloorUnique,
			SpawnManager.Instance.CurrentBattleMapDifficultLevel, true
			);

		// Auto-battle log, finish and result flags are reset for the new run.
		User.Instance.LogbIsAutoBattle = BATTLE_AUTOTYPE.NORMAL;
		UIBattle.Instance.IsBattleFinish = false;
		UIBattle.Instance.FinishResult = false;

		ActorManager.Instance.GetUIBattle_Main.HideBossHP();

		UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>( "Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		UIFormManager.Instance.OpenUIForm<UIPlayCount>( "BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		UIBattleFinish_ActionCamera finishActionCamera = UIFormManager.Instance.FindUIForm<UIBattleFinish_ActionCamera>( "Battle_Normal_Finish_ActionCamera" );
		if ( finishActionCamera == null )
			UIFormManager.Instance.OpenUIForm<UIBattleFinish_ActionCamera>( "Battle_Normal_Finish_ActionCamera", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		// The enemy count is cleared before all actors are refreshed.
		ActorManager.Instance.ActorGroup.EnemyCount = 0;

		ActorManager.Instance.RefreshAllActor();

		#region MonoEPU...
		// The EPU plugin returns to game mode and resumes, and the battle timer restarts from
		// zero.
		MonoEPU.Instance.ChangeMode( EPU.Plugins.Mode.GAME );
		MonoEPU.Instance.Resume();

		BattleTimer.Instance.Clear();
		BattleTimer.Instance.Play();
		#endregion

		// Zone 1 and the battle row's area ID pick the map area; the selection must match a table
		// row since the lookup result is used directly.
		User.Instance.ZoneIndex = 1;
		User.Instance.RandomMapIndex = NrTSingleton<TableBattleInfo>.Instance.Get(
			SpawnManager.Instance.CurrentScenarioID,
			SpawnManager.Instance.CurrentBattleMapID,
			SpawnManager.Instance.CurrentFloorUnique,
			SpawnManager.Instance.CurrentBattleMapDifficultLevel ).AreaID;

		Battle.Instance.InitWaveSystem( ActorManager.Instance.IsTutorial );

		int mapIndex = User.Instance.RandomMapIndex;

		NrTableBattle_Map_Area areaInfo = NrTSingleton<TableBattle_Map_Area>.Instance.Get(
			SpawnManager.Instance.CurrentScenarioID,
			SpawnManager.Instance.CurrentBattleMapID,
			mapIndex );

		// The nav grid switches to the area's context before any actor position is taken from it.
		NavGridMain.SwitchContext( areaInfo.cid );

		User.Instance.StartMapWallAni_ALL( SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID );

		#region Camera
		if ( Camera.main != null )
		{
			// Battle camera components are added only when no battle camera instance exists, and
			// the lobby camera component is removed at the same time.
			if ( CameraBattle.Instance == null )
			{
				CameraBattle camera = Camera.main.gameObject.GetComponent<CameraBattle>();
				if ( camera == null )
					Camera.main.gameObject.AddComponent<CameraBattle>();

				TsFadeRayCaster fadeRayCaster = Camera.main.gameObject.GetComponent<TsFadeRayCaster>();
				if ( fadeRayCaster == null )
					Camera.main.gameObject.AddComponent<TsFadeRayCaster>();

				MelreLix.HighlightingSystem.AddHighlightingMobile();

				// 로비의 카메라를 지운다.
				{
					CameraLobby lobbyCamera = Camera.main.gameObject.GetComponent<CameraLobby>();
					if ( lobbyCamera != null )
						UnityEngine.Object.Destroy( lobbyCamera );
				}
			}

			// The camera is detached, faces the area's first rotation and uses the area's field of
			// view.
			Camera.main.transform.parent = null;
			Vector3 dir = Vector3.Normalize( Quaternion.Euler( areaInfo.Camera_Rotation[ 0 ] ) * Vector3.forward );

			Camera.main.transform.forward = dir;
			Camera.main.fieldOfView = areaInfo.CameraFov;
			Camera.main.backgroundColor = Color.black;

			CameraBattle.Instance.ResetCameraRotate();
			CameraBattle.Instance.SetAutoCameraMoveUse( true );

			// 항상 리셋되니 값은 할당한다.
			CameraBattle.Instance.GetCameraShake.ShakeInit();
		}
		#endregion

		// The centre stays Vector3.one when no slot-1 actor is found.
		Vector3 center = Vector3.one;
		System.Collections.Generic.List<Actor> userActorList = ActorManager.Instance.GetActorList( User.Instance.MyAllyType );
		for ( int i = 0; i < userActorList.Count; i++ )
		{
			Actor actor = userActorList[ i ];
			if ( actor == null )
				continue;

			bool bFighting = false;
			// Default position of 500 on each axis is kept for the slot-2 actor, which is not
			// placed in the area.
			Vector3 pos = Vector3.one * 500;

			// 맨앞
			if ( actor.PlayData.BattleSlot == 1/*1*/ )
			{
				// The slot-1 actor becomes the focus: it stands at Entry_1, sets the camera centre
				// and attack type, and shows its skill icon.
				User.Instance.FocusUnique = actor.CharUnique;

				pos = NavGridMain.GetWorldPosition( areaInfo.Entry_1 );
				center = pos;

				actor.PlayData.bDirectionGrid = true;

				ActorManager.Instance.GetUIBattle_Main.SetAttackType( actor.PlayData.CharInfo.eWeaponType );
				ActorManager.Instance.GetUIBattle_Main.SetVisibleSkillIcon( actor.CharUnique, true );
			}
			// 진형에 따른 맞춤 X
			else if ( actor.PlayData.BattleSlot == 2/*2*/ )
			{
				// The slot-2 actor stays out of the fight with its skill icon hidden.
				ActorManager.Instance.GetUIBattle_Main.SetVisibleSkillIcon( actor.CharUnique, false );
			}
			// 서브멤버 영웅은 진입 시 배치 방향 그리드 설정을 Default로...
			else
			{
				// Other slots take positions derived from Entry_1 and their slot number and use
				// the default grid direction.
				pos = Battle.Instance.GetEntryPosition( areaInfo.Entry_1, ( Int32 )actor.PlayData.BattleSlot );
				actor.PlayData.SetDefaultGrid( true );
			}

			if ( actor.PlayData.BattleSlot != 2 )
			{
				bFighting = true;

				// Each fighting actor at list index above 2 adds an AI dummy team, so five
				// fighting actors add two.
				if ( i > 2 )
				{
					Battle.Instance.AddAIDummyTeam();
				}
			}

			actor.PlayData.SetDescriptionToPlayData( actor.PlayData.Kind, actor.m_ItemAbility );
			ActorManager.Instance.GetUICharacters.Set( actor, actor.PlayData.Kind );
			
			actor.PlayData.IsFighting = bFighting;

			actor.Position = pos;
			actor.ItemLastTime = 0;

			foundation.NrTSingleton<ItemManager>.Instance.MakeActorItemOptionApply( actor );

			actor.PlayData.CreateHpAndName( actor.Root3DGameObject.transform, actor.UserID, false, actor.PlayData.BattleSlot, false );

			actor.m_isDieActionEnd = false;

			actor.PlayData.uiName.UseStart();

			actor.PlayData.TargetActor = null;

			actor.MonoSpuSingle.FinishVictory = false;

			actor.SkillMgr.CoolTimeCharge_AllSkill();
			// Fighting actors get the nav mesh agent enabled and are warped to their position;
			// others have it disabled.
			if ( actor.navGridAgent != null && actor.navMeshAgent != null )
			{
				if ( bFighting )
				{
					actor.navMeshAgent.enabled = true;
					actor.Position = pos;
					actor.navGridAgent.Warp( pos );
				}
				else
				{
					actor.navMeshAgent.enabled = false;
				}
			}

			// 특정 조건으로 인해서 잠시 꺼지는 경우가 있다. 켜줌
			if ( actor.GetCapsuleCollider() != null )
			{
				actor.GetCapsuleCollider().enabled = true;
			}

			// 애니메이터가 꺼져 있는 경우에는 Enable을 True로 만들어 준다.
			if ( actor.animator != null )
			{
				if ( actor.animator.enabled == false )
				{
					actor.animator.enabled = true;
				}
			}
		}

		CameraBattle.Instance.SetCameraView_Single();

		float startZoomDistance = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( eBattleConstantType.BATTLE_CONSTANTTYPE_20_CAMERA_STARTZOOM ).Value;

		// The start zoom value from the constants table is negated.
		CameraBattle.Instance.EngageZoomInDistance = startZoomDistance * -1.0f;

		// The camera sits along its forward vector times the camera height from the centre, then
		// rises by CameraTargetRevise.
		Vector3 CameraTarget = Camera.main.transform.forward * CameraBattle.Instance.GetCameraHeight();
		CameraTarget += center;
		CameraTarget.y += CameraBattle.Instance.CameraTargetRevise;
		
		Camera.main.transform.position = CameraTarget;
		ActorManager.Instance.SetCharRotate( User.Instance.MyAllyType, areaInfo.Camera_View );
		GroupCenter.Instance.SelectOneCharacter( User.Instance.FocusUnique );

		{
			// 카메라가 향하고 중앙에 Target이 있는 무리들을 표시하자.
			Actor act = ActorManager.Instance.GetActor( User.Instance.FocusUnique );
			if ( act != null )
				act.EnableFadeTarget( true );
		}

		ActorManager.Instance.GetUICharacters.SetLeaderInfo();
		ActorManager.Instance.GetUICharacters.SetAllyDirection();

		foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI( false );

		UIFormManager.Instance.CloseUIForm<UIChattingWindow>( "Lobby_Community_Chatting" );

		ActorManager.Instance.GetUIBattle_Main.SetAutoBattle( User.Instance.GetAutoBattle() );

		// In repeat mode with the NORMAL auto type, the auto button is pressed once to switch auto
		// battle.
		if ( User.Instance.IsRepeatBattle() && User.Instance.GetAutoBattle() == BATTLE_AUTOTYPE.NORMAL )
		{
			ActorManager.Instance.GetUIBattle_Main.BtnClick_SetAutoBattle();
		}

		// 웨이브 시스템 시작함을 알리면서 맵 Start 시작함
		Battle.Instance.StartWaveSystem();
		Battle.Instance.StartBattleTime();

		ActorManager.Instance.GetUIBattle_Main.SetTimeInfo();

		bool bLimitContent = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(
								eHEROCONTENTLIMIT.HerolimitType_ScenarioBattle,
								( int )User.Instance.GetLeaderLevel(),
								User.Instance.i32NowScenarioID,
								User.Instance.i32NowMapID,
								User.Instance.i32NowFloorID,
								( Int32 )User.Instance.i16NowDifficultyLevel );

		// The tag button is shown only when the content limit check returns false.
		ActorManager.Instance.GetUICharacters.SetActive_Tag( bLimitContent == false ? true : false, false );

		User.Instance.ShowGuildProduceInfo();

		#region ETC
		User.Instance.SaveUserItem.InitValue();

		// 소모 아이템 사용 카운트 리셋
		User.Instance.UserUseItem[ 0 ].i64ItemUseCount = 0;
		// Consumable and unique skill use counts reset for the new run.
		User.Instance.UserUseItem[ 1 ].i64ItemUseCount = 0;
		// 고유 스킬 사용 카운트 리셋
		User.Instance.m_UserSkillManager.InitUseItemCount();

		foundation.NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

		// 게임 모드에서는 그레이 스케일 효과나 블러 관련을 안 보일 수 있게 비활성 시킨다.
		Camera cam = Camera.main;
		// Game mode uses skybox clearing and turns off blur, radial blur and desaturation when
		// those components exist.
		if ( cam != null )
		{
			cam.clearFlags = CameraClearFlags.Skybox;
			GameObject obj = cam.gameObject;

			TeldeTec_Blur blur = obj.GetComponent<TeldeTec_Blur>();
			if ( blur != null )
				blur.enabled = false;

			ImageEffect imageEffect = obj.GetComponent<ImageEffect>();
			if ( imageEffect != null )
				imageEffect.isOn[ ( int )ImageEffect.EffectType.BlurRadial ] = false;

			DesaturateEffect desaturate = obj.GetComponent<DesaturateEffect>();
			if ( desaturate != null )
				desaturate.enabled = false;
		}
		foundation.NrTSingleton<Net_GameCheck>.Instance.StopBattleOutTime();
		#endregion
	}
	#endregion

	#region Fuctions
	/// <summary>
	/// Besides closing, removes the reward glow and re-enables touch for repeat battle.
	/// </summary>
	public override void Close()
	{
		base.Close();
		RemoveEffectReciveButton();
		User.Instance.EnableTouchWhenRepeatBattle( true );
	}

	//---------------------------------------------------------------------------
	public void RemoveEffectReciveButton()
	{
		if ( m_EffectReciveButton != null )
		{
			// The field takes RemoveEffect's return value rather than being set to null here.
			m_EffectReciveButton = EffectManager.Instance.RemoveEffect( m_EffectReciveButton.ID );
		}
	}

	#endregion

	#region For Free Pass
	public override void UpdateForm()
	{
		// Held count is capped at 50 and the selection is recomputed from the slider: value 0.5
		// with 12 held rounds to 6.
		_iHasFressPassCount = User.Instance.GetItemNumByUnique( 420056 );		// HasCount
		if ( _iHasFressPassCount > _iMAX_FreePass )
			_iHasFressPassCount = _iMAX_FreePass;

		if ( _iFreePassCount > _iHasFressPassCount )
			_iFreePassCount = _iHasFressPassCount;

		_iFreePassCount = ( long )Mathf.Round( _sliderGauge.value * _iHasFressPassCount );
		// A result below 1 becomes 1 when any pass is held, or 0 when none are.
		if ( _iFreePassCount < 1 )
		{
			long sliderLimit = _iHasFressPassCount;
			if ( sliderLimit > _iMAX_FreePass )
				sliderLimit = _iMAX_FreePass;

			// 프리 패스 아이템이 0개면 Count도 0이 되게
			if ( _iHasFressPassCount == 0 )
				_iFreePassCount = 0;
			else if ( _iFreePassCount < 1 )
				_iFreePassCount = 1;

			if ( _iHasFressPassCount == 0 )
				_sliderGauge.value = ( float )_iFreePassCount / ( float )sliderLimit;
		}

		// With nothing held the slider is forced to 0.
		if ( _iHasFressPassCount == 0 )
			_sliderGauge.value = 0;
		
		// The label reads selected over held, for example "6/12".
		_lbClearCount.text = StringBuilder.StringFormat( "[ffffff]{0}/{1}", _iFreePassCount, _iHasFressPassCount );

		// When the deferred start flag is set and no event is active, the flag clears and the
		// checked start runs.
		if ( _bStartSenarioEvent == true )
		{
			if ( EventManager.Instance.IsEventActive == false )
			{
				Debug.LogError( "UIEnterBattle_Scenario - Update ~~~~~~~" );
				_bStartSenarioEvent = false;
				_onStartBattle();
			}
		}

		// 열리고 바로 시작을 누르는 버그가 존재한다.
		if ( m_fCheckTime == 0 )
			return;

		// Once the unlock time passes, both buttons re-enable and the timer clears.
		if ( m_fCheckTime < Time.time )
		{
			m_fCheckTime = 0;
			_btnStartBattle.isEnabled = true;
			_btnRepeatBattle.isEnabled = true;
		}
	}

	//-------------------------------------------------------------------------
	//
	//-------------------------------------------------------------------------
	public void SetButtonEnable( bool bEnable )
	{
		// Toggles the component's enabled flag; disabling starts ButtonEnable by name, which calls
		// back with true after one second.
		_btnGetReward.enabled = bEnable;

		if ( bEnable == false )
		{
			StartCoroutine( "ButtonEnable", 1.0f );
		}
	}

	//-------------------------------------------------------------------------
	//
	IEnumerator ButtonEnable( float fDelayTime )
	{
		// Real-time wait of fDelayTime seconds before re-enabling the reward button.
		yield return new WaitForSeconds( fDelayTime );
		SetButtonEnable( true );
	}


	//---------------------------------------------------------------------------
	// For Free Pass
	private void SetFreePass()
	{
		// The selection starts equal to the held count, both capped at 50.
		_iHasFressPassCount = User.Instance.GetItemNumByUnique( 420056 );		// HasCount
		_iFreePassCount = _iHasFressPassCount;
		if ( _iFreePassCount > _iMAX_FreePass )
		{
			_iHasFressPassCount = _iMAX_FreePass;
			_iFreePassCount = _iMAX_FreePass;
		}

		// With nothing held the label reads 0/0.
		if ( _iHasFressPassCount == 0 )
			_lbClearCount.text = StringBuilder.StringFormat( "[ffffff]0/0", _iFreePassCount, _iHasFressPassCount );
		else
			_lbClearCount.text = StringBuilder.StringFormat( "[ffffff]{0}/{1}", _iFreePassCount, _iHasFressPassCount );
	}

	// 10회 소탕
	private void BtnClick_FreePassStart_Ten()
	{
		// Sets both held and selected counts to 10 before the normal start, so the run target is
		// 10; the held-item check inside the start still reads the real count.
		_iHasFressPassCount = 10;
		_iFreePassCount = _iHasFressPassCount;

		BtnClick_FreePassStart();
	}

	// 소탕
	private void BtnClick_FreePassStart()
	{
		// The abuse search runs before the clear checks.
		foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		// 3성인지 확인
		if ( isClearThreeStar() )
		{
			// isClearThreeStar returns true when the stage is not yet three stars, which blocks
			// the clear.
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*소탕 실패 : 3별*/"353" ), 2.5f, 0 );
			_isClicked = false;
			return;
		}

		// 테이블에 저장된 권장 전투력보다 낮은지 확인
		if ( FightPowerCheck() )
		{
			// FightPowerCheck returns true when the team is below the recommended power, which
			// also blocks the clear.
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*소탕 실패 : 콤비*/"359" ), 2.5f, 0 );
			_isClicked = false;
			return;
		}

		// The run counter and the result form are reset before the held-item check.
		_iCurrent_FreePass = 0;
		UIFreePassResult FreePassInfo = UIFormManager.Instance.GetUIForm<UIFreePassResult>( "Battle_Clear_Reward_Info", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if ( FreePassInfo != null )
			FreePassInfo.ClearFreePassData();

		// 아이템 갯수가 0이면 실행 X
		if ( hasFreePass() )
		{
			// hasFreePass returns true when none are held; a notice shows and the run stops.
			if ( _iCurrent_FreePass == 0 )
				UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "355" ), 2.5f, 0 );

			StopFreePass();
			return;
		}
		// The run target is fixed here from the current selection.
		_iTryFreePassCount = _iFreePassCount;

		// A run already in progress ignores the press.
		if ( _isClicked == true )
			return;

		_isClicked = true;
		StartFreePass();
	}

	// _isClicked == false
	public void StopFreePass()
	{
		// Re-reads the held count and clamps the selection and slider the same way
		// _setFreePassCount does.
		_isClicked = false;

		_iHasFressPassCount = User.Instance.GetItemNumByUnique( 420056 );		// HasCount

		long sliderLimit = _iHasFressPassCount;
		if ( sliderLimit > _iMAX_FreePass )
			sliderLimit = _iMAX_FreePass;

		// 프리 패스 아이템이 0개면 Count도 0이 되게
		if ( _iHasFressPassCount == 0 )
			_iFreePassCount = 0;
		else if ( _iFreePassCount < 1 )
			_iFreePassCount = 1;
		_sliderGauge.value = ( float )_iFreePassCount / ( float )sliderLimit;

		UIFreePassResult FreePassInfo = UIFormManager.Instance.GetUIForm<UIFreePassResult>( "Battle_Clear_Reward_Info", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if ( FreePassInfo != null )
		{
			// The result form and the user object are both told the run stopped.
			FreePassInfo.StopFreePass();
		}
		User.Instance.StopFreePass();
	}

	// _isClicked == true
	public void StartFreePass()
	{
		// 소탕시 중지를 누르면 모든 루틴 종료
		UIFreePassResult FreePassInfo = UIFormManager.Instance.GetUIForm<UIFreePassResult>( "Battle_Clear_Reward_Info", "UI Root (2D)", TsLoadRequest.LoadType.None );
		// Each call sends at most one request, after the checks below pass.
		if ( FreePassInfo != null )
		{
			// A stop press on the result form ends the run, resetting the selection to 1, or 0
			// with none held.
			if ( FreePassInfo._isStopClicked == true )
			{
				if ( _iHasFressPassCount == 0 )
					_iFreePassCount = 0;
				else
					_iFreePassCount = 1;
				_iCurrent_FreePass = 0;
				_isClicked = false;
				return;
			}
		}

		// 시도 횟수를 채우면 종료
		if ( _iCurrent_FreePass >= _iTryFreePassCount )
		{
			// When sent requests reach the target the run ends through StopFreePass: a target of
			// 10 ends on the call after the tenth send.
			if ( _iHasFressPassCount == 0 )
				_iFreePassCount = 0;
			else
				_iFreePassCount = 1;
			_iCurrent_FreePass = 0;
			_isClicked = false;
			StopFreePass();
			return;
		}

		// 의지가 없는경우
		if ( hasActionPower() )
		{
			// hasActionPower returns true when will is below the stage cost; the first attempt
			// shows a short notice, later ones a message box.
			if ( _iCurrent_FreePass == 0 )
			{
				// "의지(기력) 부족 !"
				UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*의지가 부족합니다.*/"354" ), 2.5f, 0 );
			}
			else // 남아 있는데 소탕을 할 수 없을 경우
			{
				// "의지(기력)가 부족하여 반복 전투를 정지합니다."
				UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableTextBeforePatch>.Instance.GetText( /*파일번호*/"35" ), NrTSingleton<TableText>.Instance.GetTextByInterface( /*의지가 모자라다*/"2433" ), null );
			}

			StopFreePass();
			return;
		}

		// 가방에 여유가 없는경우
		if ( User.Instance.ItemInventory.IsItenvetoryFullByItemPosType( eITEM_POSTYPE.INVEN_NORMAL, 3 ) )
		{
			// A full bag stops the run, with a notice on the first attempt and a message box
			// later.
			if ( _iCurrent_FreePass == 0 )
			{
				// 가방에 여유가 없을 경우
				UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( /*가방 여유 없음*/"356" ), 2.5f, 0 );
			}
			else // 남아 있는데 소탕을 할 수 없을 경우
			{
				// "아이템 가방 공간이 부족하여 반복 전투를 정지합니다."
				UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableTextBeforePatch>.Instance.GetText( /*파일번호*/"35" ), NrTSingleton<TableText>.Instance.GetTextByInterface( /*가방이 부족하다*/"2434" ), null );
			}

			StopFreePass();
			return;
		}

		// The request goes out through the timed coroutine rather than immediately.
		base.StartCoroutine( SendFreePassPacket() );
	}

	public void New_SendFreePassPacket()
	{
		// Sends the same request without waiting for the timer; i32Count is the number already
		// sent, so the first request carries 0.
		GS_SCENARIO_FREEPASS_REQ packet = ObjectPools.Acquire<GS_SCENARIO_FREEPASS_REQ>();
		packet.i32Count = _iCurrent_FreePass;
		packet.i32MaxCount = ( Int32 )_iTryFreePassCount;
		packet.i16BattleIndex = m_BattleInfo.i16Index;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ROOM_SCENARIO_QUICK_REQ, packet );
		ObjectPools.Release( packet );

		// Passes 0.01 to SetSendPacket, where the coroutine passes 1.0.
		User.Instance.SetSendPacket( ePACKET_ID.GS_ROOM_SCENARIO_QUICK_REQ, 0.01f );
		User.Instance.StartFreePass();

		Debug.LogWarning( "SEND i32MaxCount::" + packet.i32MaxCount );
		Debug.LogWarning( "SEND i32Count::" + packet.i32Count );
		_iCurrent_FreePass++;
	}

	public void Set_ResetTimer()
	{
		_fTimer = Time.realtimeSinceStartup;
	}

	// 딜레이를 주어서... Send
	IEnumerator SendFreePassPacket()
	{
		while ( true )
		{
			// Waits frame by frame until more than 0.01 s of real time has passed since
			// Set_ResetTimer; an older stamp sends on the first frame.
			if ( Time.realtimeSinceStartup - _fTimer > 0.01f )
				break;

			yield return null;
		}

		// Builds the request from the run counters and battle index, then returns the packet to
		// the pool.
		GS_SCENARIO_FREEPASS_REQ packet = ObjectPools.Acquire<GS_SCENARIO_FREEPASS_REQ>();
		packet.i32Count = _iCurrent_FreePass;
		packet.i32MaxCount = ( Int32 )_iTryFreePassCount;
		packet.i16BattleIndex = m_BattleInfo.i16Index;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ROOM_SCENARIO_QUICK_REQ, packet );
		ObjectPools.Release( packet );

		// After sending, the counter advances so the next call reports one more clear.
		User.Instance.SetSendPacket( ePACKET_ID.GS_ROOM_SCENARIO_QUICK_REQ, 1.0f );
		User.Instance.StartFreePass();
		_iCurrent_FreePass++;
	}

	// 소탕 그래프
	private void BtnClick_FreePassGauge()
	{
	}

	// 소탕 횟수 선택 "◀"
	private void BtnClick_FreePass_Decrease()
	{
		// Decrement then clamp: with 12 held and 1 selected the selection stays 1 and the slider
		// reads 1/12.
		_iFreePassCount--;
		long sliderLimit = _iHasFressPassCount;
		if ( sliderLimit > _iMAX_FreePass )
			sliderLimit = _iMAX_FreePass;

		// 프리 패스 아이템이 0개면 Count도 0이 되게
		if ( _iHasFressPassCount == 0 )
			_iFreePassCount = 0;
		else if ( _iFreePassCount < 1 )
			_iFreePassCount = 1;

		_sliderGauge.value = ( float )_iFreePassCount / ( float )sliderLimit;
	}

	// 소탕 횟수 선택 "▶"
	private void BtnClick_FreePass_Increase()
	{
		// Increment capped at the held count or 50, whichever is lower; with 0 held the selection
		// becomes 0.
		_iFreePassCount++;
		long sliderLimit = _iHasFressPassCount;
		if ( sliderLimit > _iMAX_FreePass )
			sliderLimit = _iMAX_FreePass;
		if ( _iFreePassCount > sliderLimit )
			_iFreePassCount = sliderLimit;

		_sliderGauge.value = ( float )_iFreePassCount / ( float )sliderLimit;
	}

	#region isClearThreeStar
	private bool isClearThreeStar()
	{
		// Indexes the completion table by battle index; a missing record or rank below 3 returns
		// true.
		clCOMPLETEDUNGEON_DATA cData = User.Instance.m_COMPLETEDUNGEON[ ( int )m_BattleInfo.i16Index ];
		if ( cData == null )
			return true;

		if ( cData.byRankPoint < 3 )
			return true;

		return false;
	}
	#endregion

	#region FightPowerCheck
	private bool FightPowerCheck()
	{
		// Sums slots 1 to 4 as _setBattleMemberInfo does; returns true when the recommended value
		// is higher, so 12000 recommended against 11500 returns true.
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();
		int iTeamFightPower = 0;
		for ( byte i = 0; i < 4/*Max_Cnt 4*/; i++ )
		{
			heroInfo.Init();

			User.Instance.HerosInvetory.GetHeroInfoByBattleSlot( eBattleStateType.eBattleStateType_SingleBattle, ( byte )( i + 1 ), ref heroInfo );
			iTeamFightPower += heroInfo.GetFightPower();
		}

		ObjectPools.Release( heroInfo );
		if ( m_BattleInfo.i32Recommend_Battlepower > iTeamFightPower )
			return true;

		return false;
	}
	#endregion

	#region hasFreePass
	private bool hasFreePass()
	{
		// Returns true when the held count is zero or below.
		long i64ItemNum = User.Instance.GetItemNumByUnique( 420056 );	// HasCount
		if ( i64ItemNum <= 0 )
			return true;

		return false;
	}
	#endregion

	#region hasEnoughActionPower
	private bool hasActionPower()
	{
		// Returns true when will is below the stage cost: will 4 with cost 6 returns true.
		int will = User.Instance.GetActionPower( eACTIONPOWER_TYPE.SCENARIO );
		if ( will < m_BattleInfo.i32NeedWill )
			return true;
		return false;
	}
	#endregion
	#endregion
}
