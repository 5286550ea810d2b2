/*
 * Drives one card in the hero hire list: it shows a hero's name, illustration, weapon and element
 * icons, five stat bars, unlock-condition lines and a stamp effect for heroes that are already
 * unlocked or owned. The grid fills a card through SetGridData, which hands the table row to
 * SetHireCard and keeps the two click callbacks only when that call succeeds. Every frame, Update
 * measures the squared distance from the scroll center that UIHeroManagement_Manager reports,
 * shrinks the card and switches it among three states that dim it with overlay sprites. The detail
 * button fires only for the card the manager reports as the center object, while the center-on
 * button always forwards the card's transform.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIHeroManagement_HeroHireCard : MonoBehaviour
{
	/// <summary>
	/// Row payload that the grid passes as obj[1] to SetGridData; the card writes itself into
	/// _HeroHireCard so the owner can reach the card now bound to this row.
	/// </summary>
	public class clHeroHireInfo
	{
		public NrTableHero_Unlock_Info	_nrTableUnlockInfo;
		
		public DelegateClick OnClickDetailInfo;
		public DelegateClickCard OnClickCard;
		public UIHeroManagement_HeroHireCard _HeroHireCard;

		/// <summary>
		/// The field has no initializer, so it is still null here and the check always passes;
		/// every new instance starts with an empty table row rather than null.
		/// </summary>
		public clHeroHireInfo()
		{
			if( _nrTableUnlockInfo == null )
				_nrTableUnlockInfo = new NrTableHero_Unlock_Info();
		}
	}
	

	/// <summary>
	/// Indexes both fHeroStat and _spHeroStatGraph; eHeroStat_Max is 5, the number of stat bars
	/// SetHireCard fills.
	/// </summary>
	public enum eHeroStat
	{
		eHeroStat_Attack,		// 공격타입
		eHeroStat_Magic,		// 마법타입
		eHeroStat_Defense,		// 방어타입
		eHeroStat_Strength,		// 강력타입
		eHeroStat_Support,		// 보조타입
		eHeroStat_Max,
	};

	/// <summary>
	/// These limits are compared against a squared distance from SqrMagnitude, not a plain
	/// distance; fCenterLimit_2 works out to 2.77, and fColorCheckLimit 1.7 splits eDist_1 from
	/// eDist_2 inside the band between the two limits.
	/// </summary>
	const float fCenterLimit_1 = 0.7f;
	const float fCenterLimit_2 = 2.07f + fCenterLimit_1;
	const float fColorCheckLimit = 1.7f;

	/// <summary>
	/// _addCondition fills these in order: condition lines first, then the required-item line in
	/// the next free slot.
	/// </summary>
	[SerializeField] UILabel[]			_lbHeroTerm = new UILabel[3];
	[SerializeField] UILabel			_lbHeroName = null;

	[SerializeField] UITexture			_texHeroImage = null;
	[SerializeField] UITexture			_texHeroImage_dis = null;

	[SerializeField] UISprite			_spNonSelectBG = null;
	[SerializeField] UISprite			_spHeroType = null;
	[SerializeField] UISprite			_spHeroElementType_dis = null;

	/// <summary>
	/// One fill sprite per eHeroStat value, filled by SetHeroStat.
	/// </summary>
	[SerializeField] UISprite[]			_spHeroStatGraph = new UISprite[5];
	[SerializeField] UIButton			_btnHeroDetailInfo = null;
	[SerializeField] UIButton			_btnCenterOnCard = null;

	[SerializeField] UISprite			_spHeroElement = null;

	DelegateClick						_onClick = null;
	DelegateClickCard					_onClickCard = null;

	/// <summary>
	/// Copied from the table's i16UnlockUnique; passed to _onClick and cast back to short for the
	/// unlock checks in SetCompleteIcon.
	/// </summary>
	int									_i32UnlockUnique = 0;
	int									_GridIndex = 0;

	public int							i32CharKind = 0;		// 표시할 영웅
	/// <summary>
	/// Starting at eCenter means a first frame that computes eCenter returns early in
	/// _SetCardState, so the overlays keep the active state they were given in the scene until the
	/// card first leaves the center.
	/// </summary>
	eHeroHireCardState					_eCardState = eHeroHireCardState.eCenter;

	
	/// <summary>
	/// Stamp effect shown for unlocked or owned heroes; assigned from CreateEffect's return value
	/// and again in _EffectCallback.
	/// </summary>
	SFXEffect							_fxComplete = null;

	public enum eHeroHireCardState
	{
		eCenter,	// 중앙에 위치한 카드
		eDist_1,	// 너무 멀리갔을 때 관리
		eDist_2,
	}

	public DelegateClick Click
	{
		set { _onClick = value; }
	}
	public DelegateClickCard ClickCard
	{
		set { _onClickCard =  value; }
	}
	public int UnlockUnique
	{
		get { return _i32UnlockUnique; }
	}
	public int GridIndex
	{
		get { return _GridIndex; }
	}

	public delegate void DelegateClick( int i32UnlockUnique );
	public delegate void DelegateClickCard( Transform tf );

	/// <summary>
	/// Returns null when no detail button is assigned, so callers must check before using the
	/// object.
	/// </summary>
	public GameObject BtnHeroDetail
	{
		get
		{
			if( _btnHeroDetailInfo == null )
				return null;

			return _btnHeroDetailInfo.gameObject;
		}
	}

	/// <summary>
	/// Runs when the stamp effect is ready: it reparents the effect under
	/// baseData.ParentGameObject, the card passed to MakeEffectBaseData, resets scale and rotation
	/// and places it at a fixed local offset. It then moves it to the VIEW_UI layer and render
	/// queue 3015, stores it and applies the current unlock visibility.
	/// </summary>
	void _EffectCallback( SFXEffect sfxEffect )
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localRotation = Quaternion.Euler( Vector3.zero );
		sfxEffect.transform.localPosition = new Vector3(-92, 271, 0);		// 고정 PositionX

		MelreLix.ScreenUtility.ChangeLayerWithAllChildren( sfxEffect.transform, (int)TsLayer.VIEW_UI );
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>( sfxEffect.Root3DGameObject, 3015 );

		_fxComplete = sfxEffect;
		SetCompleteIcon();
	}


	/// <summary>
	/// Runs every frame, so each card queries the manager twice per frame while the list is shown.
	/// </summary>
	void Update()
	{
		_UpdateCardState();
	}


	/// <summary>
	/// Scale falls from 1.0 to 0.8 inside fCenterLimit_1, falls another 0.1 across the next band
	/// and stays at 0.7 beyond it, so it has no jumps at the limits. Example: at squared distance
	/// 0.35 the scale is 1 - 0.35/0.7*0.2 = 0.9; at 1.2 it is 0.8 - (0.5/2.07)*0.1 ≈ 0.776 with
	/// state eDist_1; at 3.0 it is 0.7 with eDist_2.
	/// </summary>
	void _UpdateCardState()
	{
		Vector3 v3CenterPosition = NrTSingleton<UIHeroManagement_Manager>.Instance.GetScrollCenterPosition_EmployList();
		float fpositionDistance = Vector3.SqrMagnitude( this.transform.position - v3CenterPosition );

		float fScale = 1.0f;
		eHeroHireCardState eState = eHeroHireCardState.eCenter;

		if( fpositionDistance < fCenterLimit_1 )
		{
			fScale -= (fpositionDistance / fCenterLimit_1) * 0.2f;
			GameObject obj = NrTSingleton<UIHeroManagement_Manager>.Instance.GetCenterObject_EmployList();

			// Several cards can sit inside the inner limit at once; only the one the manager
			// reports as the center object counts as eCenter, and the rest are dimmed as eDist_1.
			if( obj != null && obj == this.gameObject )
				eState = eHeroHireCardState.eCenter;
			else
				eState = eHeroHireCardState.eDist_1;
		}
		else
		{
			fScale -= 0.2f;
			if( fpositionDistance < fCenterLimit_2 )
			{
				// 2.07 is the width of the band between the two limits, so this term runs from 0
				// to 0.1 across it.
				fScale -= ( fpositionDistance - fCenterLimit_1 ) / 2.07f * 0.1f;
				if( fpositionDistance < fColorCheckLimit )
					eState = eHeroHireCardState.eDist_1;
				else
					eState = eHeroHireCardState.eDist_2;
			}
			else
			{
				fScale -= 0.1f;
				eState = eHeroHireCardState.eDist_2;
			}
		}

		_SetCardState( eState );
		this.transform.localScale = Vector3.one * fScale;
	}

	/// <summary>
	/// The early return keeps colors from being reset every frame. eCenter hides all three
	/// overlays; eDist_1 dims lightly (overlay alpha 0.43, illustration tinted to 0.78 grey) and
	/// eDist_2 dims more (alpha 0.78, tint 0.43). The three overlay references have no null checks
	/// and must be assigned.
	/// </summary>
	void _SetCardState( eHeroHireCardState state )
	{
		if( _eCardState == state )
			return;

		_eCardState = state;
		bool bIsVisible = false;

		if( state == eHeroHireCardState.eDist_1 )
		{
			bIsVisible = true;

			Color tempColor = _spNonSelectBG.color;
			tempColor.a = 0.43f;
			_spNonSelectBG.color = tempColor;

			tempColor = _spHeroElementType_dis.color;
			tempColor.a = 0.43f;
			_spHeroElementType_dis.color = tempColor;

			tempColor = Color.white;
			tempColor.r = 0.78f;
			tempColor.g = 0.78f;
			tempColor.b = 0.78f;
			_texHeroImage_dis.color = tempColor;
		}
		else if( state == eHeroHireCardState.eDist_2 )
		{
			bIsVisible = true;

			Color tempColor = _spNonSelectBG.color;
			tempColor.a = 0.78f;
			_spNonSelectBG.color = tempColor;
			
			tempColor = _spHeroElementType_dis.color;
			tempColor.a = 0.78f;
			_spHeroElementType_dis.color = tempColor;
			
			tempColor = Color.white;
			tempColor.r = 0.43f;
			tempColor.g = 0.43f;
			tempColor.b = 0.43f;
			_texHeroImage_dis.color = tempColor;
		}

		_spNonSelectBG.gameObject.SetActive( bIsVisible );
		_spHeroElementType_dis.gameObject.SetActive( bIsVisible );
		_texHeroImage_dis.gameObject.SetActive( bIsVisible );
	}

	/// <summary>
	/// Returns false without changing the card when the character kind is missing from
	/// TableCharInfo, and SetGridData then keeps the earlier callbacks. When GetTextureAtFile
	/// returns a texture at once, both illustrations use it now; LoadAsyncTextureCallback_Multiple
	/// is also passed so the load can assign them later.
	/// </summary>
	public bool SetHireCard( NrTableHero_Unlock_Info _nrTableUnlockInfo )
	{
		NrTableCharInfo nrCharInfo = NrTSingleton<TableCharInfo>.Instance.Get( _nrTableUnlockInfo.i32CharKind );

		if( nrCharInfo == null )
			return false;

		i32CharKind = _nrTableUnlockInfo.i32CharKind;
		_i32UnlockUnique = _nrTableUnlockInfo.i16UnlockUnique;

		_lbHeroName.text = nrCharInfo.strName;
		
		string strIllustFilePath = nrCharInfo.GetillustTextrurePath( Char_Define.ePortraitExpression.none );
		Texture2D texHeroImage = MelreLix.ScreenUtility.GetTextureAtFile( strIllustFilePath, null, LoadAsyncTextureCallback_Multiple );

		if( texHeroImage != null )
		{
			_texHeroImage.mainTexture = texHeroImage;
			_texHeroImage_dis.mainTexture = texHeroImage;
		}

		_spHeroType.spriteName = NrTSingleton<ItemManager>.Instance.GetWeaponTypeByIconName( nrCharInfo.eWeaponType );
		_spHeroElement.spriteName = ItemManager.GetElementIconName( nrCharInfo.ElementType );

		// Clearing before adding leaves each button with a single handler when SetHireCard runs
		// again on the same card.
		_btnHeroDetailInfo.onClick.Clear();
		_btnHeroDetailInfo.onClick.Add( new EventDelegate( _onClickDetailinfo ) );
		_btnCenterOnCard.onClick.Clear();
		_btnCenterOnCard.onClick.Add( new EventDelegate( _onClickCenterOnCard ) );

		// Must run after the name and IDs are set; it rebuilds the condition and item lines from
		// this row.
		_addCondition( _nrTableUnlockInfo );

		// The effect is created only once per card. Later calls just update its visibility, using
		// the _i32UnlockUnique set above.
		if( _fxComplete == null )
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( this.gameObject, "FX_UI_STAMP" );
			_fxComplete = EffectManager.Instance.CreateEffect( baseData, _EffectCallback );
		}
		else
		{
			SetCompleteIcon();
		}

		// Requires fHeroStat to hold at least five values, one per stat bar.
		for( int i = 0; i < (int)eHeroStat.eHeroStat_Max; i++ )
		{
			SetHeroStat( (eHeroStat)i, _nrTableUnlockInfo.fHeroStat[i] );
		}

		return true;
	}

	/// <summary>
	/// A null item is logged and ignored. The asset is cast with "as", so a main asset that is not
	/// a Texture2D sets both illustrations to null.
	/// </summary>
	public void LoadAsyncTextureCallback_Multiple(TsBundle.IDownloadedItem wItem, System.Object obj)
	{
		if(wItem == null)
		{
			Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
			return;
		}

		Texture wTexture = wItem.mainAsset as Texture2D;

		_texHeroImage.mainTexture = wTexture;
		_texHeroImage_dis.mainTexture = wTexture;
	}

	/// <summary>
	/// A stat of 65 gives a fill of 0.65. Values are not clamped here, and only indices below
	/// eHeroStat_Max are written.
	/// </summary>
	void SetHeroStat( eHeroStat stat, float fStat )
	{
		if( (int)stat >= (int)eHeroStat.eHeroStat_Max )
			return;

		_spHeroStatGraph[(int)stat].fillAmount = fStat / 100.0f;
	}
	
	/// <summary>
	/// obj[0] must be a boxed int, because the unboxing cast throws for any other type, and obj[1]
	/// should be a clHeroHireInfo. The grid index is stored even when obj[1] is not one, and the
	/// back reference is set whether or not SetHireCard succeeds.
	/// </summary>
	public void SetGridData( object[] obj )
	{
		_GridIndex = (int)obj[0];

		clHeroHireInfo heroHireInfo = obj[1] as clHeroHireInfo;
		if( heroHireInfo == null )
			return;

		if( SetHireCard( heroHireInfo._nrTableUnlockInfo ) )
		{
			_onClick = heroHireInfo.OnClickDetailInfo;
			_onClickCard = heroHireInfo.OnClickCard;
		}

		heroHireInfo._HeroHireCard = this;
	}

	/// <summary>
	/// Tapping a card that is not the manager's current center object does nothing here; only the
	/// centered card reports its unlock unique.
	/// </summary>
	void _onClickDetailinfo()
	{
		GameObject CenterObject = NrTSingleton<UIHeroManagement_Manager>.Instance.GetCenterObject_EmployList();
		if( CenterObject == null )
			return;

		if( CenterObject == this.gameObject &&
			_onClick != null )
			_onClick( _i32UnlockUnique );
	}

	/// <summary>
	/// Forwards this card's transform to the owner's callback whenever one is set, whatever the
	/// card's state.
	/// </summary>
	void _onClickCenterOnCard()
	{
		if( _onClickCard != null )
			_onClickCard( this.transform );
	}

	/// <summary>
	/// Hides every label first, then writes each nonzero condition into the label with the same
	/// index and counts the lines it fills in addCondition; the item requirement then goes into
	/// label addCondition. Example: conditions [5, 7, 0] fill labels 0 and 1, addCondition becomes
	/// 2, and the item line lands in label 2.
	/// </summary>
	void _addCondition(NrTableHero_Unlock_Info nrUnlockInfo )
	{
		byte addCondition = 0;
		for( int i = 0; i < _lbHeroTerm.Length; i++ )
		{
			if( _lbHeroTerm[ i ] != null )
				_lbHeroTerm[ i ].gameObject.SetActive( false );
		}

		// The loop follows i16ConditionUnique's length but indexes _lbHeroTerm and
		// i64ConditionValue with the same i, so both must be at least as long.
		for( int i = 0; i < nrUnlockInfo.i16ConditionUnique.Length; i++ )
		{
			if( nrUnlockInfo.i16ConditionUnique.Length <= i )
				continue;

			if( nrUnlockInfo.i16ConditionUnique[ i ] == 0)
				continue;


			string strConditionText = string.Empty;
			short i16ConditionUnique = nrUnlockInfo.i16ConditionUnique[ i ];
			long i64ConditionValue = nrUnlockInfo.i64ConditionValue[ i ];
			// Negative condition uniques are skipped just like zero, and slots with no label
			// assigned are left alone.
			if( i16ConditionUnique > 0 && _lbHeroTerm[ i ] != null )
			{
				if( i16ConditionUnique > 0 )
				{
					_lbHeroTerm[ i ].gameObject.SetActive( true );

					NrTableHero_Unlock_Condition _HeroUnlockCondition =
						NrTSingleton<TableHero_Unlock_Condition>.Instance.GetHeroUnlockConditionInfo( i16ConditionUnique );
					if( _HeroUnlockCondition == null )
						continue;

					bool bClearCondition = false;
					// A return value of 0 from IsHeroUnlockConditionComplete is treated as
					// cleared, which colors the line yellow; any other value colors it dark red.
					if( User.Instance.IsHeroUnlockConditionComplete( i16ConditionUnique, i64ConditionValue ) == 0 )
					{
						bClearCondition = true;
					}
					else
					{
						bClearCondition = false;
					}

					_addConditionInfo( i16ConditionUnique, i64ConditionValue, _HeroUnlockCondition, bClearCondition, ref strConditionText );
					addCondition++;
					_lbHeroTerm[ i ].text = strConditionText;
				}
				else
				{
					_lbHeroTerm[ i ].gameObject.SetActive( false );
				}
			}
		}

		// Item line: yellow when the inventory count of that item type and unique reaches
		// i64NeddItemNum, dark red otherwise. A missing item record returns with no item line, and
		// the line is written only when a free label exists at index addCondition.
		if( nrUnlockInfo.i32NeedItemUnique > 0 )
		{
			ITEM_INFO _item = NrTSingleton<ItemManager>.Instance.GetItemInfo( nrUnlockInfo.i32NeedItemUnique );
			if( _item == null )
				return;

			string strPrefix = string.Empty;
	    	long lHaveItem = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique( _item.eItemType, nrUnlockInfo.i32NeedItemUnique );
			if( lHaveItem >= nrUnlockInfo.i64NeddItemNum)
			{
				strPrefix = NrTSingleton<TextParser>.Instance.GetTextColor( TextColorType.BASIC_YELLOW );
			}
			else
			{
				strPrefix = NrTSingleton<TextParser>.Instance.GetTextColor( TextColorType.BASIC_DARK_RED );
			}

			string strUIText = string.Empty;
			NrTSingleton<TextParser>.Instance.ReplaceParam( ref strUIText
				, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "21" ), "item", _item.strName, "num", nrUnlockInfo.i64NeddItemNum );

			if( addCondition < _lbHeroTerm.Length && _lbHeroTerm[ addCondition ] != null )
			{
				_lbHeroTerm[ addCondition ].gameObject.SetActive( true );
				_lbHeroTerm[ addCondition ].text = string.Format( "{0}{1}", strPrefix, strUIText );
			}
		}
	}
	
	/// <summary>
	/// Picks a text template by condition type, fills its named parameters from i64ConditionValue
	/// and the row's i64Param values, and writes strText with a yellow or dark-red prefix. DEFAULT
	/// and any type not listed build no text, so strText keeps the caller's value.
	/// </summary>
	void _addConditionInfo( short i16ConditionUnique, long i64ConditionValue, NrTableHero_Unlock_Condition _HeroUnlockCondition, bool bClearCondition, ref string strText )
	{
		if( _HeroUnlockCondition == null )
			return;

		string strTextUnlockCondition = string.Empty;
		string strTextHaveValueToConditionValue = string.Empty;

		switch( _HeroUnlockCondition.eUnlockCondition )
		{
		case COMMON_Type.eUNLOCK_CONDTION.DEFAULT:
			break;

		case COMMON_Type.eUNLOCK_CONDTION.LEADER_LEVEL:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "12" ), "num", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetLeaderLevel(), i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.BATTLE_DIFFICULT:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "17" ), "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty( (int)_HeroUnlockCondition.i64Param[0] ), "num", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;

		// In this case i64Param[0] is the difficulty, i64Param[3] the chapter and i64Param[1] the
		// map passed to GetBattleMapName.
		case COMMON_Type.eUNLOCK_CONDTION.BATTLE_DIFFICULT_MAPNUM:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "18" ), "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty( (int)_HeroUnlockCondition.i64Param[0] ), "map", NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapName( (int)_HeroUnlockCondition.i64Param[3]/*chapter*/, (int)_HeroUnlockCondition.i64Param[1] ), "num", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;

		// The map number is shown as i64Param[1] + 1, one higher than the stored value, while
		// chapter and floor are shown as stored.
		case COMMON_Type.eUNLOCK_CONDTION.BATTLE_DIFFICULT_MAP_FLOOR:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "19" ), "chapter", (int)_HeroUnlockCondition.i64Param[3], "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty( (int)_HeroUnlockCondition.i64Param[0] ), "map", _HeroUnlockCondition.i64Param[1] + 1, "floor", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.CHAR:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "13" ), "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) , "num", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.CHAR_AND_LEVEL:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "14" ), "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ), "num", i64ConditionValue, "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty( (int)_HeroUnlockCondition.i64Param[1] ) );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;

		// Ownership cases report a have value of 1 or 0 depending on whether the hero matching the
		// listed kind, level or enchant is in the inventory.
		case COMMON_Type.eUNLOCK_CONDTION.CHAR_HAVE:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "1" ), "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) );

				if( User.Instance.HerosInvetory.IsHaveHeroByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) )
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",1, i64ConditionValue );
				else
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",0, i64ConditionValue );
			}
			break;
		case COMMON_Type.eUNLOCK_CONDTION.CHAR_HAVE_LEVEL:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "2" ), "level", _HeroUnlockCondition.i64Param[1], "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) );

				if( User.Instance.HerosInvetory.IsHaveHeroByCharKindLevel( (int)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1] ) )
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",1, i64ConditionValue );
				else
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",0, i64ConditionValue );
				
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.CHAR_HAVE_ENCHANT:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "3" ), "enchant", _HeroUnlockCondition.i64Param[1], "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) );

				if( User.Instance.HerosInvetory.IsHaveHeroByCharKindEnchant( (int)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1] ) )
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",1, i64ConditionValue );
				else
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",0, i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.CHAR_HAVE_LEVEL_ENCHANT:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "4" ), "enchant", _HeroUnlockCondition.i64Param[2], "level", _HeroUnlockCondition.i64Param[1], "char"
					, NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind( (int)_HeroUnlockCondition.i64Param[0] ) );

				if( User.Instance.HerosInvetory.IsHaveHeroByCharKindLevelEnchant( (int)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2] ) )
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",1, i64ConditionValue );
				else
					strTextHaveValueToConditionValue = string.Format("({0}/{1})",0, i64ConditionValue );
			}
			break;

		// The grade and level counting cases let the hero inventory fill lHaveValue by reference,
		// giving text such as "(2/3)".
		case COMMON_Type.eUNLOCK_CONDTION.GRADE_HAVE:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "5" ), "grade", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByGrade( (byte)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;

			
		case COMMON_Type.eUNLOCK_CONDTION.GRADE_HAVE_LEVEL:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "6" ), "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByGradeLevel( (byte)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.GRADE_HAVE_ENCHANT:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "7" ), "grade", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByGradeEnchant( (byte)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.GRADE_HAVE_LEVEL_ENCHANT:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "8" ), "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "enchant", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByGradeLevelEnchant( (byte)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.LEVEL_HAVE:
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "9" ), "level", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByLevel( (short)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;

		case COMMON_Type.eUNLOCK_CONDTION.LEVEL_HAVE_ENCHANT :
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "10" ), "level", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByLevelEnchant( (short)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;
			
		case COMMON_Type.eUNLOCK_CONDTION.ENCHANT_HAVE :
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "11" ), "enchant", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue );

				long lHaveValue = 0;
				User.Instance.HerosInvetory.GetHaveHeroByEnchant( (byte)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref lHaveValue );

				strTextHaveValueToConditionValue = string.Format("({0}/{1})",lHaveValue, i64ConditionValue );
			}
			break;
		case COMMON_Type.eUNLOCK_CONDTION.DAILY_REGULAR_QUEST_CLEAR :
			{
				NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTextUnlockCondition
					, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition( "20" ), "num", _HeroUnlockCondition.i64Param[0], "result", i64ConditionValue );
				strTextHaveValueToConditionValue = string.Format("({0}/{1})"
					,User.Instance.GetHeroUnlockCondition( i16ConditionUnique ), i64ConditionValue );
			}
			break;
		}

		// Nothing is written when no template was built, so a DEFAULT condition leaves its label
		// text empty.
		if( strTextUnlockCondition != string.Empty )
		{
			string strPrefix = string.Empty;
			if( bClearCondition )
				strPrefix = NrTSingleton<TextParser>.Instance.GetTextColor( TextColorType.BASIC_YELLOW );
			else
				strPrefix = NrTSingleton<TextParser>.Instance.GetTextColor( TextColorType.BASIC_DARK_RED );

			strText = string.Format("{0}{1}",strPrefix, strTextUnlockCondition );
		}
	}
	
	/// <summary>
	/// Shows the stamp when the unlock is complete or the hero is already owned, and hides it
	/// otherwise. The null checks cover the time before the effect exists; once it does,
	/// _EffectCallback applies the same rule.
	/// </summary>
	void SetCompleteIcon()
	{
		if( User.Instance.IsHeroUnlockComplete( (short)_i32UnlockUnique ) ||
			User.Instance.IsHeroUnlockHaveHero( (short)_i32UnlockUnique ) )
		{
			if( _fxComplete != null )
				_fxComplete.SetActive( true );
		}
		else
		{
			if( _fxComplete != null )
				_fxComplete.SetActive( false );
		}
	}

	/// <summary>
	/// Same create-or-refresh step as in SetHireCard; calling it after the user's unlock or
	/// ownership state changes updates the stamp without rebuilding the rest of the card.
	/// </summary>
	public void RefreshHeroInfo()
	{
		if( _fxComplete == null )
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( this.gameObject, "FX_UI_STAMP" );
			_fxComplete = EffectManager.Instance.CreateEffect( baseData, _EffectCallback );
		}
		else
		{
			SetCompleteIcon();
		}
	}
}
