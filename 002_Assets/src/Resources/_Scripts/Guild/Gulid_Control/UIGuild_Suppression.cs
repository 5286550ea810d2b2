/*
 * Drives the raid-level panel of the guild suppression screen: it shows boss, element, recommended
 * power and reward items for the chosen level, tracks daily battle progress, and starts a battle
 * or claims the daily reward. Init must run first because it binds every control and loads the
 * reward item prefab. SetMapInfo then stores the scenario, map and floor, and every later table
 * lookup reads those fields together with _eRaidLevel. The table level is always the enum value
 * plus one. Starting a battle disables the start button, asks for confirmation, and hands off to
 * the UIGuild_Suppression form, which re-enables the button on cancel or failure.
 */
using UnityEngine;
using System.Collections.Generic;
using ScrollGrid;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using Teldetec.Memory;

public class UISuppressionInfo
{
	Transform _trDLG;
	/// <summary>
	/// Each button and its toggle are bound to the same object, and (int)eRaidLevel indexes both
	/// arrays, so a level value outside 0–4 throws.
	/// </summary>
	UIButton[] _btnRaidLevel = new UIButton[5];
	UIToggle[] _tglRaidLevel = new UIToggle[5];
	UIButton btn_start;
	UITexture tex_BossPort;
	UILabel lb_BossName;
	UILabel lb_SuggestedAP;
	UILabel lb_QuestDesc;
	UILabel lb_QuestElement;
	UISprite sp_QuestElement;
	CustomGrid _cgRewardItemList;
	
	UILabel lb_BattleCount;
	UILabel lb_BattleReward;
	
	UISlider sl_RepeatBattleCount;
	UILabel lb_RepeatBattleCount;
	UIButton btn_RepeatReward;
		
	UIRaidInfo.eRaidLevel _eRaidLevel;
	int _i32ScenarioID = 0;
	int _i32MapID = 0;
	int _i32Floor = 0;
	
	/// <summary>
	/// Count passed to SetBattleCount; BtnClick_Start refuses to start while it is zero or less.
	/// </summary>
	int _siBattleCount = 0;
	
	/// <summary>
	/// Passed to the reward grid's Init with the item prefab; its Count sets how many grid entries
	/// are removed before a refill.
	/// </summary>
	List<object> _ListRewardItemObject = new List<object>();
	GameObject _goRewardItemObject = null;
	
	public void Init( UIForm form )
	{
		_bindUIControls( form );
		_bindUIEvents( form );
		
		_eRaidLevel = UIRaidInfo.eRaidLevel.eLevel_1;
		
		// Loaded once here and reused as the template for every reward grid refill.
		_goRewardItemObject = ResourceCache.LoadFromResources( "Mobile/UI/Controls/Show_ItemList" ) as GameObject;

		string strText = string.Empty;
		// Takes the raid's first reward attribute (slot 0) and puts its first item count into the
		// "num2" slot of the reward text; if no reward info is found the label keeps its prefab
		// text.
		eONEDAY_REWARD_INDEX idx = TableGuildContentsReward.Instance.GetGuildOneDay_RewardATB( eONEDAY_BATTLE_TYPE.eRAID, 0 );
		NrTableGuildContentsReward RewardFirstInfo = ( NrTableGuildContentsReward )TableGuildContentsReward.Instance.GetGuildOneDay_RewardInfoByAtb( eONEDAY_BATTLE_TYPE.eRAID, ( int )idx );
		if( RewardFirstInfo != null )
		{
			long rewardval = RewardFirstInfo.i64Item_num[ 0 ];
			TextParser.Instance.ReplaceParam( ref strText , TableText.Instance.GetTextByInterface( "1296" ) , "num2" , rewardval.ToString() );
			
			lb_BattleReward.text = strText;
		}
	}

	void _bindUIControls( UIForm form )
	{
		form.BindControl<Transform>( ref _trDLG , "Right_Window" );

		form.BindControl<UIButton>( _trDLG , ref btn_start , "Btn_StartBattle" , 0 );

		form.BindControl<UIButton>( _trDLG , ref _btnRaidLevel[ 0 ] , "Btn_Lv1" , 0 );
		form.BindControl<UIButton>( _trDLG , ref _btnRaidLevel[ 1 ] , "Btn_Lv2" , 0 );
		form.BindControl<UIButton>( _trDLG , ref _btnRaidLevel[ 2 ] , "Btn_Lv3" , 0 );
		form.BindControl<UIButton>( _trDLG , ref _btnRaidLevel[ 3 ] , "Btn_Lv4" , 0 );
		form.BindControl<UIButton>( _trDLG , ref _btnRaidLevel[ 4 ] , "Btn_Lv5" , 0 );

		form.BindControl<UIToggle>( _trDLG , ref _tglRaidLevel[ 0 ] , "Btn_Lv1" , 0 );
		form.BindControl<UIToggle>( _trDLG , ref _tglRaidLevel[ 1 ] , "Btn_Lv2" , 0 );
		form.BindControl<UIToggle>( _trDLG , ref _tglRaidLevel[ 2 ] , "Btn_Lv3" , 0 );
		form.BindControl<UIToggle>( _trDLG , ref _tglRaidLevel[ 3 ] , "Btn_Lv4" , 0 );
		form.BindControl<UIToggle>( _trDLG , ref _tglRaidLevel[ 4 ] , "Btn_Lv5" , 0 );
		
		form.BindControl<UITexture>( _trDLG, ref tex_BossPort, "Raid_Monster_Texture" , 0 );
		form.BindControl<UILabel>( _trDLG , ref lb_BossName , "Label_MonsterName" , 0 );
		form.BindControl<UILabel>( _trDLG , ref lb_SuggestedAP , "Label_SuggestedAP" , 0 );
		form.BindControl<UILabel>( _trDLG , ref lb_QuestDesc , "Label_Quest_Desc" , 0 );
		form.BindControl<UILabel>( _trDLG , ref lb_BattleCount , "Label_MyWin" , 0 );
		
		form.BindControl<UILabel>( _trDLG , ref lb_BattleReward , "Label_RewardGold" , 0 );
		form.BindControl<CustomGrid>( _trDLG , ref _cgRewardItemList , "RewardItemList" , 0 );
		
		form.BindControl<UILabel>( _trDLG , ref lb_QuestElement , "Label_Element" , 0 );
		form.BindControl<UISprite>( _trDLG , ref sp_QuestElement , "Sprite_Element" , 0 );
		
		form.BindControl<UISlider>( _trDLG , ref sl_RepeatBattleCount , "Progress Bar_Exp_1" , 0 );
		form.BindControl<UILabel>( _trDLG , ref lb_RepeatBattleCount , "Label_ExpNum_1" , 0 );
		form.BindControl<UIButton>( _trDLG , ref btn_RepeatReward , "Btn_Reward" , 0 );
	}
	
	void _bindUIEvents( UIForm form )
	{
		form.BindEvent( btn_start , new EventDelegate.Callback( BtnClick_Start ) );
		
		form.BindEvent( _btnRaidLevel[ 0 ] , new EventDelegate.Callback( this._onSelectLevel_Level_1 ) );
		form.BindEvent( _btnRaidLevel[ 1 ] , new EventDelegate.Callback( this._onSelectLevel_Level_2 ) );
		form.BindEvent( _btnRaidLevel[ 2 ] , new EventDelegate.Callback( this._onSelectLevel_Level_3 ) );
		form.BindEvent( _btnRaidLevel[ 3 ] , new EventDelegate.Callback( this._onSelectLevel_Level_4 ) );
		form.BindEvent( _btnRaidLevel[ 4 ] , new EventDelegate.Callback( this._onSelectLevel_Level_5 ) );
		
		form.BindEvent( btn_RepeatReward , new EventDelegate.Callback( BtnClick_Reward ) );
	}
	
	/// <summary>
	/// The ids must be stored before _onSelectLevel runs, because the boss info, element, power and
	/// reward lookups all read these fields.
	/// </summary>
	public void SetMapInfo( int i32ScenarioID, int i32MapId , int i32Floor )
	{
		_i32ScenarioID = i32ScenarioID;
		_i32MapID = i32MapId;
		_i32Floor = i32Floor;

		this._onSelectLevel( _eRaidLevel );

		// The bundle path is the boss image path, then the platform postfix, then ".assetbundle";
		// the boss is looked up at the current level plus one.
		string strBossTexturePath = string.Format( "{0}{1}.assetbundle" , TableRaid_Boss_Info.Instance.Get( this._i32MapID , ((int)_eRaidLevel) + 1 , _i32Floor ).strBossImageBundlePath , TsPlatform.GetPlatformPostfix() );
		Texture2D texBoss = ScreenUtility.GetTextureAtFile( strBossTexturePath , tex_BossPort , null );
		// If the texture can't be loaded, the previous portrait stays.
		if( texBoss != null )
			tex_BossPort.mainTexture = texBoss;
		
		SetEnableStartButton( true );
	}
	
	/// <summary>
	/// Updates the win-count label, then the daily progress bar and reward button for the raid's
	/// one-day battle type.
	/// </summary>
	public void SetBattleCount( int battleCount )
	{
		_siBattleCount = battleCount;
		
		string strText = string.Empty;
		TextParser.Instance.ReplaceParam( ref strText , TableText.Instance.GetTextByInterface( "1958" ) , "num" , battleCount );
		lb_BattleCount.text = strText;
		
		eONEDAY_BATTLE_TYPE eOneDayType = COMMON_Type.GetGuildOneDayBattleTypeByMapID( eGuildBattleType.RAID );
		// The one-day type is 1-based, while the user's reward info array is 0-based; if the index
		// falls outside the array, the bar and button are left as they were.
		int i = ( int )eOneDayType - 1;
		if( i >= 0 && i < User.Instance.OneDay_BattleRewardInfo.Length )
		{
			int i32BattleCount = User.Instance.OneDay_BattleRewardInfo[ i ].BattleCnt;
			eONEDAY_REWARD_INDEX eOneDayRewardIndex = TableGuildContentsReward.Instance.GetGuildOneDay_RewardATB( eOneDayType , 0 );
			NrTableGuildContentsReward RewardInfo = TableGuildContentsReward.Instance.GetGuildOneDay_RewardInfoByAtb( eOneDayType , ( int )eOneDayRewardIndex );
			if( RewardInfo != null )
			{
				int BattleTotalCount = RewardInfo.i32Chanllenge_Cnt;
				// Progress is clamped to the total; for example 7 battles against a total of 5
				// shows "5/5" and a full bar.
				if( i32BattleCount > BattleTotalCount )
					i32BattleCount = BattleTotalCount;
				
				lb_RepeatBattleCount.text = StringBuilder.StringFormat( "{0}/{1}" , i32BattleCount , BattleTotalCount );
				sl_RepeatBattleCount.value = ( float )i32BattleCount / ( float )BattleTotalCount;		// 현재 몇 번 진행 했는지와 전체 몇 번 인지를 그릇에 넣는 타입으로 변경

				// The reward can be claimed only once the total is reached and the user has not
				// already claimed this reward index.
				if( ( User.Instance.IsOnedayRewardCheckATB( ( int )eOneDayRewardIndex , eOneDayType ) == false ) &&
					( i32BattleCount >= BattleTotalCount ) )
				{
					_EnableRewardButton( true );
				}
				else
				{
					_EnableRewardButton( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Besides toggling the component, swaps the colours and sprites so the button looks active or
	/// greyed out.
	/// </summary>
	void _EnableRewardButton( bool isEnable )
	{
		if( isEnable == true )
		{
			btn_RepeatReward.enabled = true;
			Color DefaultColor = Color.white;
			btn_RepeatReward.defaultColor = DefaultColor;
			btn_RepeatReward.hover = DefaultColor;
			btn_RepeatReward.pressed = DefaultColor;
			btn_RepeatReward.normalSprite = "Win_B_BasicBtn01_n";
			btn_RepeatReward.hoverSprite = "Win_B_BasicBtn01_n";
			btn_RepeatReward.pressedSprite = "Win_B_BasicBtn01_n";
		}
		else
		{
			btn_RepeatReward.enabled = false;
			Color DefaultColor = ShaderUtility.NewHSV( 159 , 159 , 159 , 255 );
			btn_RepeatReward.defaultColor = DefaultColor;
			btn_RepeatReward.hover = DefaultColor;
			btn_RepeatReward.pressed = DefaultColor;
			btn_RepeatReward.normalSprite = "Win_B_BasicBtn02_d";
			btn_RepeatReward.hoverSprite = "Win_B_BasicBtn02_d";
			btn_RepeatReward.pressedSprite = "Win_B_BasicBtn02_d";
		}
	}
	
	/// <summary>
	/// Sets _eRaidLevel first, because _setRaidBossInfo ends with ChangeFightPower, which reads the
	/// field rather than its parameter.
	/// </summary>
	void _onSelectLevel( UIRaidInfo.eRaidLevel raidLevel )
	{
		_eRaidLevel = raidLevel;
		
		this._tglRaidLevel[ ( int )raidLevel ].value = true;
		// Tables are keyed 1–5, so eLevel_1 (index 0) is requested as level 1.
		this._setRaidBossInfo( this._i32ScenarioID , this._i32MapID , ( short )( ( int )raidLevel + 1 ) , this._i32Floor );
		
		_SetRewardItemList( raidLevel );
	}
	
	void _setRaidBossInfo( int i32ScenarioID , int i32MapID , short i16RaidLevel , int i32Floor )
	{
		NrTableRaid_Boss_Info raidBossInfo = TableRaid_Boss_Info.Instance.Get( i32MapID , i16RaidLevel , i32Floor );
		if( raidBossInfo != null )
		{
			// Name and description come from the "raidboss" text group; if the boss is not found,
			// the previous name and description stay.
			lb_BossName.text = TableText.Instance.GetText( "raidboss" , raidBossInfo.strText_RaidBossName );
			lb_QuestDesc.text = TableText.Instance.GetText( "raidboss" , raidBossInfo.strText_RaidBossInfo );
		}
		
		NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( i32ScenarioID , i32MapID , i32Floor , i16RaidLevel );
		if( battleInfo != null )
		{
			this._setStageElement( battleInfo.eStageElementType );
		}
		
		ChangeFightPower();
	}

	/// <summary>
	/// Only the five listed element types update the icon and text; any other type leaves the
	/// previous element shown.
	/// </summary>
	void _setStageElement( eElementType type )			// 속성 카테고리
	{
		switch( type )
		{
		case eElementType.FIRE:
		case eElementType.WATER:
		case eElementType.ELEMENT_TYPE_ELECTRICITY:
		case eElementType.ELEMENT_TYPE_IRON:
		case eElementType.EARTH:
			this.sp_QuestElement.spriteName	= ItemManager.GetElementIconName(type );
			this.lb_QuestElement.text			= ItemManager.GetElementText( type );
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Chains the battle info to the guild battle info to get the recommended power. If the
	/// suppression form is open, it also sends that form a coloured "label : power" line comparing
	/// its own power with the recommended one.
	/// </summary>
	public void ChangeFightPower()
	{
		NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( _i32ScenarioID , _i32MapID , _i32Floor , ( short )( ( int )_eRaidLevel + 1 ) );
		if( battleInfo != null )
		{
			NrTableGuildBattleInfo tableGuildBattleInfo = TableGuildBattleInfo.Instance.Get_TableGuildBattleInfo( battleInfo.i16Index );
			if( tableGuildBattleInfo != null )
			{
				lb_SuggestedAP.text = StringUtility.ConvertStringToMoney( tableGuildBattleInfo.i32Recommend_Battlepower );
				
				UIGuild_Suppression ui_Guild_Suppression = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>( "Guild_Suppression" , "UI Root (2D)" , TsLoadRequest.LoadType.None );
				if( ui_Guild_Suppression != null )
				{
					string ColorCode = User.Instance.GetColorCodeByFightPowerCompare( ui_Guild_Suppression.i32FightPower , tableGuildBattleInfo.i32Recommend_Battlepower );		// 컬러 코드 가져옴
					ColorCode = StringBuilder.StringFormat( "{0}{1} : {2}" , ColorCode , TableText.Instance.GetTextByInterface( "1756" ) , StringUtility.ConvertStringToMoney( ui_Guild_Suppression.i32FightPower ) );		// 전투력입니다.
					ui_Guild_Suppression.SetFightPower( ColorCode );
				}
			}
		}
	}

	/// <summary>
	/// Returns -1 when either table lookup fails.
	/// </summary>
	public short GetGuildBattleIndex()
	{
		NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( _i32ScenarioID , _i32MapID , _i32Floor , ( short )( ( int )_eRaidLevel + 1 ) );
		if( battleInfo == null )
			return -1;
		
		NrTableGuildBattleInfo tableGuildBattleInfo = TableGuildBattleInfo.Instance.Get_TableGuildBattleInfo( battleInfo.i16Index );
		if( tableGuildBattleInfo == null )
			return -1;

		return tableGuildBattleInfo.i16BattleIndex;
	}
	
	public eElementType GetElementType()
	{ 
		// FIRE is the fallback when no battle info exists for the current map, floor and level.
		eElementType type = eElementType.FIRE;
		NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get( _i32ScenarioID , _i32MapID , _i32Floor , ( short )( ( int )_eRaidLevel + 1 ) );
		if( battleInfo == null )
			return type;
		
		return battleInfo.eStageElementType;
	}

	/// <summary>
	/// If either table lookup fails, it returns before clearing, so the previous level's rewards
	/// remain visible.
	/// </summary>
	void _SetRewardItemList( UIRaidInfo.eRaidLevel raidLevel )
	{
		NrTableBattleInfo Info = TableBattleInfo.Instance.Get( _i32ScenarioID , _i32MapID , _i32Floor , ( short )( ( int )raidLevel + 1 ) );
		if( Info == null )
			return;
		
		NrTableGuildBattleInfo GuildInfo = TableGuildBattleInfo.Instance.Get_TableGuildBattleInfo( Info.i16Index );
		if( GuildInfo == null )
			return;
		
		if(_cgRewardItemList != null )
			_cgRewardItemList.RemoveRange( 0, _ListRewardItemObject.Count );

		List<object> _ListRewardItemInfo = new List<object>();
		for (int i = 0; i < GuildInfo.DropShowItemList.Count; i++)
		{
			// Non-positive ids and ids with no episode item entry are skipped, so the grid can
			// hold fewer entries than DropShowItemList.
			if( GuildInfo.DropShowItemList[i] <= 0 ) continue;
			NrTableEpisode_Item itemInfo = TableEpisode_Item.Instance.Get(GuildInfo.DropShowItemList[i]);
			if (itemInfo != null)
			{
				// Each entry carries the item's make group and a click handler that opens the item
				// explanation for that group.
				UIAcquirableItem.AcquirableItemInfo m = new UIAcquirableItem.AcquirableItemInfo();
				m.i64ItemGroup = itemInfo.i64MakeGroup;
				m.OnClick = _onClickRewardItem;
				_ListRewardItemInfo.Add(m);
			}
		}

		if( _cgRewardItemList != null )
		{
			_cgRewardItemList.Init( _ListRewardItemObject, _goRewardItemObject );
			_cgRewardItemList.InsertRange( 0, _ListRewardItemInfo );
			// Scrolls back to the first reward after each refill.
			_cgRewardItemList.CenterOnTarget( 0, true );
		}
	}
	
	void _onClickRewardItem( long i64ItemGroup )
	{
		UIItemExplain uiItemExplan = UIFormManager.Instance.OpenUIForm<UIItemExplain>( "Item_Explain" , TsLoadRequest.LoadType.None , "UI Root (2D)" );
		if( uiItemExplan != null )
		{
			uiItemExplan.SetItemInfoByItemGroup( i64ItemGroup );
		}
	}
	
	void _onSelectLevel_Level_1(){ _onSelectLevel( UIRaidInfo.eRaidLevel.eLevel_1 ); }
	void _onSelectLevel_Level_2(){ _onSelectLevel( UIRaidInfo.eRaidLevel.eLevel_2 ); }
	void _onSelectLevel_Level_3(){ _onSelectLevel( UIRaidInfo.eRaidLevel.eLevel_3 ); }
	void _onSelectLevel_Level_4(){ _onSelectLevel( UIRaidInfo.eRaidLevel.eLevel_4 ); }
	void _onSelectLevel_Level_5(){ _onSelectLevel( UIRaidInfo.eRaidLevel.eLevel_5 ); }

	/// <summary>
	/// Starts the battle only when the suppression form is found and active. If StartBattle reports
	/// failure, the start button is re-enabled; if the form is missing or inactive, the button
	/// stays disabled.
	/// </summary>
	public void MsgOK_BattleStart( GameObject go )
	{
		UIGuild_Suppression ui_Guild_Suppression = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>( "Guild_Suppression" , "UI Root (2D)" , TsLoadRequest.LoadType.None );
		if( ui_Guild_Suppression != null && ui_Guild_Suppression.isActiveAndEnabled == true )
		{
			bool bBattle = ui_Guild_Suppression.StartBattle();
			if( bBattle == false )
				SetEnableStartButton( true );
		}
	}
	
	public void MsgCancel_BattleStart( GameObject go )
	{
		SetEnableStartButton( true );
	}
	
	void BtnClick_Start()
	{
		// The abuse search runs on every press, before any checks can return early.
		AbuseManager.Instance.SearchAbuse();
		
		if( User.Instance.IsGuildBattleRank() == false )
		{
			UIFormManager.Instance.OpenNotify( TableText.Instance.GetTextByNotify( "345" ) , 2.5f , 0f );
			TsAudioManager.Container.RequestAudioClip( "UI_COMMON" , "FAIL" , "COMMON" , NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
			return;
		}

		if( this._siBattleCount <= 0 )
		{
			UIFormManager.Instance.OpenNotify( TableText.Instance.GetTextByNotify( "244" ) , 2.5f , 0f );
			TsAudioManager.Container.RequestAudioClip( "UI_COMMON" , "FAIL" , "COMMON" , NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
			return;
		}

		// Disabled before the message box opens so the button can't be pressed again; either
		// message box callback enables it again.
		SetEnableStartButton( false );
		
		string strText = string.Empty;
		// The level shown in the prompt is 1-based, matching the table levels.
		TextParser.Instance.ReplaceParam( ref strText , TableText.Instance.GetTextByInterface( "2282" ) , "LEVEL" , ( byte )_eRaidLevel + 1 );
		UIFormManager.Instance.OpenMsgBox(
			TableText.Instance.GetTextByInterface( "2281" ) , strText ,
			MsgOK_BattleStart ,
			MsgCancel_BattleStart );
	}
	
	void BtnClick_Reward()
	{
		// Disabled at once, before the request is sent, so the reward can't be requested twice
		// from this panel.
		_EnableRewardButton( false );
		
		// The packet comes from the object pool and is returned to it right after SendObject
		// returns.
		PROTOCOL.GAME.GS_ONEDAY_REWARD_SEND_MAIL_REQ sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ONEDAY_REWARD_SEND_MAIL_REQ>();
		sendPacket.OneDayBattleType = ( int )COMMON_Type.GetGuildOneDayBattleTypeByMapID( eGuildBattleType.RAID );
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ , sendPacket );
		Core.Memory.ObjectPools.Release( sendPacket );
	}

	/// <summary>
	/// The null check lets this be called before the controls are bound.
	/// </summary>
	public void SetEnableStartButton( bool isEnable )
	{
		if( btn_start != null )
			btn_start.isEnabled = isEnable;
	}
}
