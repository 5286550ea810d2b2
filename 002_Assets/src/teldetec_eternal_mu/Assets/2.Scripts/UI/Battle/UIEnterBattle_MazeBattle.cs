/*
 * Shows the entry screen for one maze battle floor and sends the request that starts it, either
 * once or as a repeat run. Init creates the reward item and four soldier card children.
 * SetMazeStageInfo then copies the floor info and fills the team, use-item, reward, stage and
 * repeat-button displays from table lookups keyed by that floor. The team pass also stores the
 * recommended and current team fight power, which CheckStartBattle compares before either start
 * handler sends the request for the stored floor.
 */
using UnityEngine;
using MelreLix;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;
using System.Collections.Generic;


public class UIEnterBattle_MazeBattle : UIForm
{
	private UIButton _btnClose = null;
	private UILabel _lbStageName = null;
	private UILabel _lbNeedBattlePower = null;
	private UILabel _lbTeamBattlePower = null;
	/// <summary>
	/// Recommended power of the current floor's battle, written by _setTeamInfo and read by
	/// CheckStartBattle; it keeps the previous floor's value if a table lookup fails.
	/// </summary>
	private int _i32Recommend_Battlepower = 0;
	/// <summary>
	/// Sum of GetFightPower over the four maze battle slots, rebuilt on each _setTeamInfo call.
	/// </summary>
	private int _i32FightPower = 0;
	/// <summary>
	/// Index i holds battle slot i + 1, so SolCard_Slot1 is index 0.
	/// </summary>
	private Transform[] _tfSoldierCard = new Transform[4];
	private UISoldierCard[] _uiSoldierCard = new UISoldierCard[4];
	private UISummonerUseItem _uiSummonerUseItem = null;

	private Transform _tInventoryItem = null;
	private UIInventory_Item _uiInventoryItem = null;
	private UILabel _lbRewardItemName = null;

	private UIButton _btnTeamEdit = null;
	private UIButton _btnAutoTeam = null;
	private UIButton _btnStartMazeBattle = null;
	private UIButton _btnRepeatBattle = null;

	private UISprite _spStageInfo = null;
	private UILabel _lbStageInfo = null;

	private UISprite _spElement = null;
	private UILabel _lbElement = null;

	/// <summary>
	/// Created in Init and overwritten through Set; every table and user-data lookup here is keyed
	/// by its i32Floor.
	/// </summary>
	private UIMazeBattle_Stage.clMazeBattle_StageInfo _clMazeStageInfo = null;

	/// <summary>
	/// Colour code that prefixes the team power label, chosen by comparing team power with
	/// recommended power.
	/// </summary>
	private string m_strText = string.Empty;

	public override void BindUIControls()
	{
		BindControl<UIButton>(ref this._btnClose, "Btn_Exit");
		BindControl<UILabel>(ref this._lbStageName, "Label_Win_Title");
		BindControl<UILabel>(ref this._lbNeedBattlePower, "Label_SuggestedAP");
		BindControl<UILabel>(ref this._lbTeamBattlePower, "Label_CurrentAp");
		BindControl<Transform>(ref this._tfSoldierCard[0], "SolCard_Slot1");
		BindControl<Transform>(ref this._tfSoldierCard[1], "SolCard_Slot2");
		BindControl<Transform>(ref this._tfSoldierCard[2], "SolCard_Slot3");
		BindControl<Transform>(ref this._tfSoldierCard[3], "SolCard_Slot4");
		BindControl<UISummonerUseItem>(ref this._uiSummonerUseItem, "Teams");
		BindControl<Transform>(ref this._tInventoryItem, "Reward_Item");
		BindControl<UILabel>(ref this._lbRewardItemName, "Label_itemname");

		BindControl<UIButton>(ref this._btnTeamEdit, "Btn_TeamManage");
		BindControl<UIButton>(ref this._btnAutoTeam, "Btn_TeamEdit_Auto");
		BindControl<UIButton>(ref this._btnStartMazeBattle, "Btn_Single_Enter");
		BindControl<UIButton>(ref this._btnRepeatBattle, "Btn_Again");
		BindControl<UISprite>(ref this._spStageInfo, "Sprite_hurdle");
		BindControl<UILabel>(ref this._lbStageInfo, "Label_Info");

		BindControl<UISprite>(ref this._spElement, "Sprite_Element");
		BindControl<UILabel>(ref this._lbElement, "Label_Element");
	}

	public override void BindUIEvents()
	{
		BindEvent( this._btnClose, _onClose );
		BindEvent( this._btnTeamEdit, _onTeamEdit );
		BindEvent( this._btnAutoTeam, _onAutoTeam );
		BindEvent( this._btnStartMazeBattle, _onStartMazeBattle );
		BindEvent( this._btnRepeatBattle, BtnClick_RepeatBattle );
	}

	/// <summary>
	/// Must run before SetMazeStageInfo, because that method calls Set on the stage info object
	/// created here and fills the card and item components instantiated here.
	/// </summary>
	public override void Init()
	{
		base.Init();

		if( this._clMazeStageInfo == null )
		{
			this._clMazeStageInfo = new UIMazeBattle_Stage.clMazeBattle_StageInfo();
		}

		// The reward item prefab is created only once, guarded by the null check; the soldier card
		// loop below has no such guard.
		if( this._uiInventoryItem == null && this._tInventoryItem != null )
		{
			GameObject goItem = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/InventoryItem", this._tInventoryItem, false );
			goItem.transform.localPosition = Vector3.zero;
			this._uiInventoryItem = goItem.GetComponent<UIInventory_Item>();
			this._uiInventoryItem.Initialize( eEQUIPITEM_POSTYPE.MAX );
		}

		for( int i32Loop = 0; i32Loop < 4; i32Loop++ )
		{
			GameObject obj = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/SolCard", this._tfSoldierCard[i32Loop], false );
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			this._uiSoldierCard[i32Loop] = obj.GetComponent<UISoldierCard>();
		}
	}

	/// <summary>
	/// Clears the maze repeat counter each time the form opens, if the repeat info form exists.
	/// </summary>
	public override void Open()
	{
		base.Open();

		UIBattle_Repeat_Info uiRepeat = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>( "Battle_Repeat_Info" );
		if( uiRepeat != null )
		{
			uiRepeat.ResetRepeatCount( eACTIONPOWER_TYPE.MAZE );
		}
	}

	private void _onClose()
	{
		Close();
	}

	/// <summary>
	/// _setTeamInfo stores both fight power fields, so it must run before any start button is used
	/// for this floor.
	/// </summary>
	public void SetMazeStageInfo( ref UIMazeBattle_Stage.clMazeBattle_StageInfo clMazeStageInfo )
	{
		this._clMazeStageInfo.Set( ref clMazeStageInfo );

		_setTeamInfo();
		_setUseItemInfo();
		_setRewardItemInfo();
		_setStageInfo();
		_setRepeatBattle();
	}

	/// <summary>
	/// The button stays enabled when repeat is not allowed, so a click still reaches
	/// BtnClick_RepeatBattle and its notice. Here only the look changes to gray with the other
	/// sprite, and the user's repeat flag is cleared so a running repeat ends.
	/// </summary>
	private void _setRepeatBattle()
	{
		this._btnRepeatBattle.isEnabled = true;
		this._btnRepeatBattle.defaultColor = Color.gray;

		string name = "Win_B_BasicBtn02_d";

		if( _IsEnableRepeatBattle() == true )
		{
			this._btnRepeatBattle.defaultColor = Color.white;
			name = "Win_B_BasicBtn01_n";
		}
		else
		{
			User.Instance.EnableRepeatBattle( false );
		}

		this._btnRepeatBattle.normalSprite = name;
		this._btnRepeatBattle.hoverSprite = name;
		this._btnRepeatBattle.pressedSprite = name;
	}

	public void _setTeamInfo()
	{
		// A missing floor row or battle row returns early, leaving the labels, cards and both
		// fight power fields as the previous floor set them.
		NrTableMazeBattle_Info tableMazeBattleInfo = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info( this._clMazeStageInfo.i32Floor );
		if( tableMazeBattleInfo == null )
		{
			return;
		}

		NrTableBattleInfo _tableBattleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex( tableMazeBattleInfo.i16BattleIndex );
		if( _tableBattleInfo == null )
		{
			return;
		}

		this._i32Recommend_Battlepower = _tableBattleInfo.i32Recommend_Battlepower;
		string fightPower = StringUtility.ConvertStringToMoney( _tableBattleInfo.i32Recommend_Battlepower );
		string text = NrTSingleton<TableText>.Instance.GetTextByInterface( "1075" );
		// The interface text carries an @num@ placeholder that is replaced by the money-formatted
		// recommended power.
		text = text.Replace( "@num@", fightPower );
		this._lbNeedBattlePower.text = text;

		// Only the five listed element types show an icon and text; any other value hides the icon
		// sprite.
		switch( _tableBattleInfo.eStageElementType )
		{
			case eElementType.FIRE:
			case eElementType.WATER:
			case eElementType.Elmt_Wood:
			case eElementType.Elmt_Light:
			case eElementType.Elmt_Dark:
				{
					this._spElement.spriteName = ItemManager.GetElementIconName( _tableBattleInfo.eStageElementType );
					_lbElement.text = ItemManager.GetElementText( _tableBattleInfo.eStageElementType );
					_spElement.gameObject.SetActive( true );
				}
				break;
			default:
				{
					_spElement.gameObject.SetActive( false );
				}
				break;
		}

		// One pooled hero object serves all four slots; Init clears it before each lookup and it
		// is released after the loop.
		clHeroInfo clHero = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

		this._i32FightPower = 0;
		for( byte i32Slot = 0; i32Slot < 4; i32Slot++ )
		{
			clHero.Init();

			// Battle slots are 1-based, so loop index 0 reads slot 1 and index 3 reads slot 4.
			User.Instance.HerosInvetory.GetHeroInfoByBattleSlot( eBattleStateType.eBattleStateType_MazeBattle, ( byte )( i32Slot + 1 ), ref clHero );

			if( clHero != null &&
				clHero.i64HeroID > 0 )
			{
				this._uiSoldierCard[i32Slot].SetCharacter( clHero.Kind, clHero.i64HeroID, ( byte )( i32Slot + 1 ), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit );
				this._uiSoldierCard[i32Slot].SetMember( false );

				// For the leader's card, the element comes from the hero in battle slot 2,
				// whichever slot the leader is in. If slot 2 is empty (Kind 0), FIRE is set and no
				// compare element is set. Other cards only get the stage element to compare
				// against.
				if( User.Instance.GetLeaderKind() == clHero.Kind )
				{
					clHeroInfo clHeroSide = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
					User.Instance.HerosInvetory.GetHeroInfoByBattleSlot( eBattleStateType.eBattleStateType_MazeBattle, 2, ref clHeroSide );

					if( clHeroSide.Kind > 0 )
					{
						NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get( clHeroSide.Kind );

						if( tableCharInfo != null )
						{
							this._uiSoldierCard[i32Slot].SetHeroElement( tableCharInfo.ElementType );
							this._uiSoldierCard[i32Slot].SetCompareElement( _tableBattleInfo.eStageElementType );
						}
					}
					else
					{
						this._uiSoldierCard[i32Slot].SetHeroElement( eElementType.FIRE );
					}

					Core.Memory.ObjectPools.Release( clHeroSide );
				}
				else
				{
					this._uiSoldierCard[i32Slot].SetCompareElement( _tableBattleInfo.eStageElementType );
				}

				this._uiSoldierCard[i32Slot].gameObject.SetActive( true );
			}
			else
			{
				// A slot whose hero ID is 0 or less gets a reset, hidden card.
				this._uiSoldierCard[i32Slot].Initialize();
				this._uiSoldierCard[i32Slot].gameObject.SetActive( false );
			}

			// This adds the power even for empty slots, where the hero object was only reset by
			// Init.
			this._i32FightPower += clHero.GetFightPower();
		}

		Core.Memory.ObjectPools.Release( clHero );

		this.m_strText = User.Instance.GetColorCodeByFightPowerCompare( this._i32FightPower, this._i32Recommend_Battlepower );

		this._lbTeamBattlePower.text = StringBuilder.StringFormat( "{0}{1} : {2}",
															  this.m_strText,
															  NrTSingleton<TableText>.Instance.GetTextByInterface( "1756" ),
															  MelreLix.StringUtility.ConvertStringToMoney( this._i32FightPower ) );
	}

	public void _setUseItemInfo()
	{
		if( this._uiSummonerUseItem != null )
		{
			this._uiSummonerUseItem.SetSummonerUseItem( false );
		}
	}

	/// <summary>
	/// If the user already has maze data for this floor, the table's repeat reward item and count
	/// are shown; otherwise the regular reward item and count are shown.
	/// </summary>
	public void _setRewardItemInfo()
	{
		NrTableMazeBattle_Info tableMazeBattleInfo = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info( this._clMazeStageInfo.i32Floor );
		if( tableMazeBattleInfo != null )
		{
			ITEM_INFO clItemInfo = null;
			ITEM clItem = Core.Memory.ObjectPools.Acquire<ITEM>();

			MAZE_BATTLE_DATA clMazeBattleData = User.Instance.GetMazeBattleData( this._clMazeStageInfo.i32Floor );

			if( clMazeBattleData != null )
			{
				clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( tableMazeBattleInfo.i32RepeatRewardItemUnique );

				clItem.i32ItemUnique = tableMazeBattleInfo.i32RepeatRewardItemUnique;
				clItem.i64ItemNum = tableMazeBattleInfo.i64RepeatRewardItemNum;
			}
			else
			{
				clItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( tableMazeBattleInfo.i32RewardItemUnique );

				clItem.i32ItemUnique = tableMazeBattleInfo.i32RewardItemUnique;
				clItem.i64ItemNum = tableMazeBattleInfo.i64RewardItemNum;
			}

			if( this._uiInventoryItem != null )
			{
				this._uiInventoryItem.SetData( clItem, false, false, eEQUIPITEM_POSTYPE.MAX );
				this._uiInventoryItem.HideNewImage();
			}
			Core.Memory.ObjectPools.Release( clItem );

			this._lbRewardItemName.text = clItemInfo.strName;
		}
	}

	private void _setStageInfo()
	{
		string text = NrTSingleton<TableText>.Instance.GetTextByInterface( "1659" );
		text = text.Replace( "@count@", this._clMazeStageInfo.i32Floor.ToString() );
		this._lbStageName.text = text;
		
		NrTableMazeBattle_Info tableMazeBattleInfo = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info( this._clMazeStageInfo.i32Floor );
		if( tableMazeBattleInfo != null )
		{
			// A clear condition not listed below leaves the label and sprite as they were.
			switch( tableMazeBattleInfo.eClearCondition )
			{
				case eCLEARCONDITION.CLEAR:
					{
						this._lbStageInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2007" ); // 맵의 클리어가 목표인 경우
						_spStageInfo.spriteName = "Bat_T_Normal";
					}
					break;
				case eCLEARCONDITION.TIMEATTACK:
					{
						this._lbStageInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2008" ); // 제한 시간 내에 목표를 달성해야 하는 경우
						_spStageInfo.spriteName = "Bat_T_TimeAttack";
					}
					break;
				case eCLEARCONDITION.BOSSKILL:
					{
						this._lbStageInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2009" ); // 보스 몬스터 사냥이 목표인 경우
						_spStageInfo.spriteName = "bat_T_BossKill";
					}
					break;
				case eCLEARCONDITION.WAVECOUNT:
					{
						this._lbStageInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "2010" ); // 웨이브 클리어가 목표인 경우
						_spStageInfo.spriteName = "Bat_T_ClearWave";
					}
					break;
			}
		}
	}

	/// <summary>
	/// Scans hero inventory indices 0 to 99 and collects heroes that have a nonzero Kind and ID and
	/// are in the ready position. It sorts them with the team-edit comparator and sends up to four
	/// IDs as the maze battle team.
	/// </summary>
	private void _onAutoTeam()
	{
		List<clHeroInfo> arrHeroInfo = new List<clHeroInfo>();
		User.clBattleState_Info clBattleStateInfo = new User.clBattleState_Info();
		clBattleStateInfo.i32BattleStateType = ( int ) eBattleStateType.eBattleStateType_MazeBattle;

		for( short i16Seq = 0; i16Seq < 100; i16Seq++ )
		{
			clHeroInfo clHero = User.Instance.HerosInvetory.GetHeroInfoByIndex( i16Seq );
			if( clHero == null )
				continue;

			if( clHero.Kind == 0 )
				continue;

			if( clHero.i64HeroID == 0 )
				continue;

			if( clHero.GetHeroPosType() == eHEROPOSTYPE.HEROPOS_READY )
			{
				arrHeroInfo.Add( clHero );
			}
		}

		// Sorting is skipped for zero or one hero, since the order cannot change.
		if( arrHeroInfo.Count > 1 )
		{
			arrHeroInfo.Sort( SortUtility.SortByHeroInfoByFightPower_TeamEdit );
		}

		// With no ready hero, no request is sent and the team is left as it was.
		if( arrHeroInfo.Count == 0 )
		{
			return;
		}

		// Sorted entries are not placed in order. With four or more, sorted positions 0, 3, 1 and
		// 2 go to slots 0, 1, 2 and 3; with three, positions 0, 2 and 1 fill slots 0 to 2. Any
		// entry past the fourth is ignored.
		clBattleStateInfo.arrI64HeroID[ 0 ] = arrHeroInfo[ 0 ].i64HeroID;
		if( arrHeroInfo.Count == 2 )
		{
			clBattleStateInfo.arrI64HeroID[ 1 ] = arrHeroInfo[ 1 ].i64HeroID;
		}
		else if( arrHeroInfo.Count == 3 )
		{
			clBattleStateInfo.arrI64HeroID[ 1 ] = arrHeroInfo[ 2 ].i64HeroID;
			clBattleStateInfo.arrI64HeroID[ 2 ] = arrHeroInfo[ 1 ].i64HeroID;
		}
		else if( arrHeroInfo.Count >= 4 )
		{
			clBattleStateInfo.arrI64HeroID[ 1 ] = arrHeroInfo[ 3 ].i64HeroID;
			clBattleStateInfo.arrI64HeroID[ 2 ] = arrHeroInfo[ 1 ].i64HeroID;
			clBattleStateInfo.arrI64HeroID[ 3 ] = arrHeroInfo[ 2 ].i64HeroID;
		}

		User.Instance.Send_GS_BATTLESTATE_HERO_REQ( clBattleStateInfo );

	}

	/// <summary>
	/// Opens the team edit form in maze room mode; the form is found by name under the 2D UI root.
	/// </summary>
	private void _onTeamEdit()
	{
		UIBattleTeamEdit2 uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>( "HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( uiBattleTeamEdit != null )
		{
			uiBattleTeamEdit.JustShow();
			uiBattleTeamEdit.OpenHeroList( eBattleRoomType.eBattleRoomType_MAZE );
		}
	}

	/// <summary>
	/// Repeat is allowed only when the floor's table row and the user's maze data both exist and
	/// the leader level is at least the row's level limit.
	/// </summary>
	bool _IsEnableRepeatBattle()
	{
		if( this._clMazeStageInfo != null )
		{
			MAZE_BATTLE_DATA clMazeBattleData = User.Instance.GetMazeBattleData( this._clMazeStageInfo.i32Floor );
			NrTableMazeBattle_Info tableMazeBattleInfo = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info( this._clMazeStageInfo.i32Floor );
			if( tableMazeBattleInfo != null &&
				clMazeBattleData != null &&
				User.Instance.GetLeaderLevel() >= tableMazeBattleInfo.i16LeaderLevelLimit)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Closes the battle finish form and, if the battle UI exists, asks it to move on to the next
	/// maze battle.
	/// </summary>
	private void _OpenBattleStageSelect()
	{
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>( "Battle_Normal_Finish2" );

		if( UIBattle.Instance != null )
		{
			UIBattle.Instance.BtnClick_NextMazeBattle();
		}
	}

	/// <summary>
	/// Runs the same gates as a single start. A failure at either gate leaves a running repeat
	/// through _OpenBattleStageSelect and clears the repeat flag. The repeat counter is reset only
	/// when no repeat was running, so counts carry on across repeated starts. The flag is set only
	/// after the start request is sent.
	/// </summary>
	public void BtnClick_RepeatBattle()
	{
		NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		if( _IsEnableRepeatBattle() == false )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "370" ), 2.5f );

			if( User.Instance.IsRepeatBattle() == true )
			{
				_OpenBattleStageSelect();
			}
			User.Instance.EnableRepeatBattle( false );

			return;
		}

		if( CheckStartBattle( MsgOKStartMazeBattle ) == false )
		{
			if( User.Instance.IsRepeatBattle() == true )
			{
				_OpenBattleStageSelect();
			}
			User.Instance.EnableRepeatBattle( false );
			return;
		}

		UIBattle_Repeat_Info uiRepeat = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>( "Battle_Repeat_Info" );
		if( uiRepeat != null &&
			User.Instance.IsRepeatBattle() == false )
		{
			uiRepeat.ResetRepeatCount( eACTIONPOWER_TYPE.MAZE );
		}

		User.Instance.Send_GS_MAZE_BATTLE_START_REQ( ( int ) this._clMazeStageInfo.i32Floor );

		User.Instance.EnableRepeatBattle( true );
	}

	/// <summary>
	/// Checks run in a fixed order: maze action power above zero, first two team slots filled, team
	/// power, then equipment inventory space. The first one that fails shows its notice and returns
	/// false; the first three also play the fail sound.
	/// </summary>
	bool CheckStartBattle( System.Action<GameObject> callback )
	{
		if( User.Instance.GetActionPower( eACTIONPOWER_TYPE.MAZE ) <= 0 )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetText( "notify", ( 25 ).ToString() ), 2.5f );
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return false;
		}

		if( _checkTeamMember() == false )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetText( "notify", "173" ), 2.5f );
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return false;
		}

		// Passes when four times the team power reaches the recommended power. For example, a team
		// power of 3,000 gives 12,000, which blocks a recommended 12,500 but passes a recommended
		// 12,000.
		if( ( 4 * this._i32FightPower ) < this._i32Recommend_Battlepower )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByInterface( "92" ), 2.5f );
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return false;
		}

		// Blocks the start when the equipment inventory cannot take one more item.
		if( User.Instance.ItemInventory.IsItenvetoryFullByItemPosType( eITEM_POSTYPE.INVEN_EQUIPMENT, 1 ) == true )
		{
			UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "246" ), 2.5f );
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// A single start runs the same abuse search and start checks as a repeat, but does not touch
	/// the repeat flag or the repeat counter.
	/// </summary>
	private void _onStartMazeBattle()
	{
		NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		if( CheckStartBattle( MsgOKStartMazeBattle ) == false )
		{
			return;
		}

		User.Instance.Send_GS_MAZE_BATTLE_START_REQ( ( int ) this._clMazeStageInfo.i32Floor );
    }

	/// <summary>
	/// Sends the same start request for the stored floor; it is the callback handed to
	/// CheckStartBattle.
	/// </summary>
	void MsgOKStartMazeBattle( GameObject go )
	{
		User.Instance.Send_GS_MAZE_BATTLE_START_REQ( ( int ) this._clMazeStageInfo.i32Floor );
	}

    /// <summary>
    /// True only when the maze battle state exists and its first two hero ID entries are both above
    /// zero; the third and fourth slots may be empty.
    /// </summary>
    private bool _checkTeamMember()
	{
		bool bRet = false;
		cl_BATTLESTATE_HERO _clBattleStateHeroInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO( eBattleStateType.eBattleStateType_MazeBattle );
		if( _clBattleStateHeroInfo != null &&
			_clBattleStateHeroInfo.i64HeroID[ 0 ] > 0 && _clBattleStateHeroInfo.i64HeroID[ 1 ] > 0 )
		{
			bRet = true;
		}
		return bRet;
	}
}
