/*
 * Drives one hero portrait card in NGUI lists. It fills sprites and the level label either from a
 * pooled SoldierInfo row or from explicit hero values. It marks team membership, leader,
 * evolution, dead and camp states, and forwards clicks to delegates that the owning list supplies.
 * Hero data comes from the user's hero inventory and the character table, read through pooled
 * clHeroInfo objects that each call acquires and releases. SetGridData is the usual entry point
 * and sets the click callbacks last, while Initialize clears a card before reuse. During a drag
 * the card follows the touch that started it, then hands the drop to the team edit form and
 * destroys itself.
 */
using UnityEngine;

using foundation;
using Teldetec.COMMON;
using MelreLix;
using Core.Memory;

public class UISoldierCard : MonoBehaviour
{
	#region value
	// Prefab
	[SerializeField] UISprite _uiSpriteDefault;
	[SerializeField] UISprite _uiSpriteCharacter;
	[SerializeField] UISprite _uiSpriteRank;
	[SerializeField] UISprite _uiSpriteMember;
	[SerializeField] UISprite _uiSpriteBG;
	[SerializeField] UISprite _uiSpriteSelect;
	[SerializeField] UISprite _uiSpriteEvolution;
	[SerializeField] UILabel _uiLabelLevel;
	[SerializeField] UISprite _uiSpriteCharType;
	[SerializeField] UISprite _uiSpriteElement;

	[SerializeField]
	Transform	_trCompareElement;
	[SerializeField]
	UISprite	_spCompareElement_Up;	// 화살표 위
	[SerializeField]
	UISprite	_spCompareElement_Down;	// 화살표 아래
	[SerializeField]
	UISprite	_spCompareElement_Equal;// 동일( = 표시 =)

	[SerializeField] UISprite m_spMilitiaAction;
	[SerializeField] UISprite m_spMilitiaComplete;

	[SerializeField] UISprite m_spMilitiaDead;

	[SerializeField] UIDragScrollView m_DragScrollView;

	// HeroManagment의 경험치충전 버튼을 보여주기 위해 Prefab추가
	[SerializeField] UISprite _uiSpriteEXPBookSelect;
	
	/// <summary>
	/// Row data that SetGridData receives as obj[1]. It is pooled, so OnAcquire puts the fields
	/// back to defaults whenever it is taken from the pool. SetGridData writes the card into
	/// _UISoldierCard so the row knows which card shows it.
	/// </summary>
	public class SoldierInfo : Core.Memory.IPoolable
	{
		public HERO_SORT_DATA _HeroSortData = new HERO_SORT_DATA();
		
		public byte			BattleSlot;
		public eUIPanelType PanelType;
		public bool			IsDead;
		public bool			IsEvolution;
		
		public DelegateClick Click;
		public DelegateClick_HeroID Click_HeroID;
		
		public UISoldierCard _UISoldierCard;
		
		public SoldierInfo(){}
		
		public void OnAcquire()
		{
			BattleSlot = 0;
			PanelType = eUIPanelType.eUIPanelType_None;
			IsDead = false;
			IsEvolution = false;
			
			_UISoldierCard = null;
			_HeroSortData.Init();
		}
		
		public void OnRelease() {}
	}

	// Delegate click
	public delegate void DelegateClick(UISoldierCard cardinfo);
	DelegateClick _onClick;
	/// <summary>
	/// Write-only; OnClick_Onec calls it with this card as the argument.
	/// </summary>
	public DelegateClick Click { set { _onClick = value; } }

	// HeroManagment의 경험치충전 시 HeroID를 전달하기 위한 deleagate추가.
	public delegate void DelegateClick_HeroID(long i64HeroID);
	DelegateClick_HeroID _onClick_HeroID;
	public DelegateClick_HeroID Click_HeroID { set { _onClick_HeroID = value; } }

	eUIPanelType _PanelType = eUIPanelType.eUIPanelType_None;
	public eUIPanelType PanelType { get { return _PanelType; } }

	public byte BattleSlot;	
	public int CharKind;
	public long HeroSerialNumber;
	/// <summary>
	/// Level passed to SetCharacter. It feeds the object name in UpdateCardName, while the label
	/// shows the level read from the inventory.
	/// </summary>
	public short i16Level;

	int	_i32PowerPoint;
	bool _bIsMember;
	/// <summary>
	/// Grid row index taken from obj[0] in SetGridData; it is -1 after Initialize.
	/// </summary>
	public int DataIndex;
	
	short	_i16Grade;
	public short	HeroGrade		{ get { return _i16Grade; } }
	short	_i16Rarity;
	public short	HeroRarity		{ get { return _i16Rarity; } }
	
	eElementType _elementType;
	#endregion
	
	#region Protected 변수
	/// <summary>
	/// Touch that began the drag. OnDrag and OnDragEnd ignore every other touch, and with the
	/// int.MinValue start no drag is followed until OnDragDropStart records one.
	/// </summary>
	protected int			mTouchID	= int.MinValue;
	protected UIRoot mRoot;							// UIRoot (cached for speed)
	#endregion

	#region Public 변수--------------------------------------
	/// <summary>
	/// Set when a drag starts, so that OnClick then ignores clicks and dropping the card does not
	/// also fire the click delegates.
	/// </summary>
	public bool m_bIsClone;
	#endregion

	///////////////////////////////////////////////////////////////
	// Initialize, Reset

	public void Initialize()
	{
		// Puts the card back to an empty state before reuse: empty portrait, blank level, no
		// member, leader, evolution, militia or dead marks, no panel type, and DataIndex -1.
		if (_uiSpriteCharacter != null)
			_uiSpriteCharacter.spriteName = "Win_T_Empty";	
			
		if (_uiLabelLevel != null)
			_uiLabelLevel.text = string.Empty;
		
		SetMember(false);
		SetSelect(false);
		SetEvolution(false);

		// delegate
		_onClick = null;
		_PanelType = eUIPanelType.eUIPanelType_None;
			
		BattleSlot		= 0;
		
		CharKind = 0;			
		HeroSerialNumber = 0;
		
		i16Level = 0;		
		_i32PowerPoint = 0;
			
		_bIsMember = false;
		DataIndex = -1;

		m_bIsClone = false;

		_elementType = eElementType.NONE;

		if (m_spMilitiaAction != null && m_spMilitiaAction.gameObject != null)
			NGUITools.SetActive(m_spMilitiaAction.gameObject , false);
		if (m_spMilitiaComplete != null && m_spMilitiaComplete.gameObject != null)
		NGUITools.SetActive(m_spMilitiaComplete.gameObject, false);

		SetDeadState( false );
	}

	///////////////////////////////////////////////////////////////
	// setter

	public void SetDeadState(bool isDead)
	{
		m_spMilitiaDead.gameObject.SetActive( isDead );
	}

	/// <summary>
	/// 팀 배치에 따른 카드에 보일지 말지 설정
	/// </summary>
	public void SetMember(bool isMember)
	{
		// If either sprite is missing, the call returns before _bIsMember or the object name
		// changes.
		if (_uiSpriteMember == null)
			return ;
		if (_uiSpriteBG == null)
			return;

		// The member mark shows only while the team edit list form exists and is active. Elsewhere
		// it is hidden whatever isMember says, but the flag is still stored.
		UIBattleTeamEdit2 _uiList = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
		if (_uiList != null && _uiList.gameObject.activeSelf)
			_uiSpriteMember.gameObject.SetActive(isMember);
		else if (_uiSpriteMember.gameObject.activeSelf) 
			_uiSpriteMember.gameObject.SetActive(false);

		_bIsMember = isMember;
		// Renames the object so its name matches the new flag; see UpdateCardName.
		UpdateCardName();
	}
	
	/// <summary>
	/// 대장 여부 설정
	/// </summary>
	public void SetSelect(bool isLeader)
	{
		if (_uiSpriteSelect == null)
			return ;
		
		_uiSpriteSelect.gameObject.SetActive(isLeader);
	}
	
	public void SetEvolution(bool isEvolution)
	{
		if (_uiSpriteEvolution == null)
			return ;
		
		_uiSpriteEvolution.gameObject.SetActive(isEvolution);
	}
	
	public void SetHeroElement(eElementType elementType)
	{
		_elementType = elementType;
		_uiSpriteElement.spriteName = ItemManager.GetElementIconName(_elementType);

		// These two element values have no comparison arrow, so the compare group is hidden. Other
		// values leave the group as it is until SetCompareElement shows it.
		if(elementType == eElementType.NONE || elementType == eElementType.RAINBOW)
			_trCompareElement.gameObject.SetActive(false);
	}

	public void SetCompareElement(eElementType eMapElement)	
	{
		// Cards with no kind return without touching the compare group.
		if( CharKind <= 0 )
			return;
		_trCompareElement.gameObject.SetActive(true);
		int		i32CompareState = 0;

		// 카드의 속성이 0,5이면 그림 없음.
		// 맵클리어 속성이 0,5이면 그림 없음.
		i32CompareState = (int)_elementType - (int)eMapElement;
		if(    _elementType == eElementType.NONE || _elementType == eElementType.RAINBOW
			|| eMapElement  == eElementType.NONE || eMapElement  == eElementType.RAINBOW )
		{
			_spCompareElement_Up.gameObject.SetActive(false);
			_spCompareElement_Down.gameObject.SetActive(false);
			_spCompareElement_Equal.gameObject.SetActive(true);
		}
		else
		{
			// Example: a card element that casts to 3 against a map element that casts to 2 gives
			// 1, so only the down arrow shows; 1 against 2 gives -1, so only the up arrow shows. A
			// difference that matches no case, such as 4, leaves the three sprites as they were.
			switch( i32CompareState )	// 카드의 속성 - 맵클리어 속성.
			{
			case -2:	// A(0) - B(2) 또는 B(2) - A(0)
			case 0:
			case 2:
				_spCompareElement_Up.gameObject.SetActive(false);
				_spCompareElement_Down.gameObject.SetActive(false);
				_spCompareElement_Equal.gameObject.SetActive(true);
				break;
			case -3:	// A(0) - B(3) 또는 B(3) - A(0)
			case 1:
				_spCompareElement_Up.gameObject.SetActive(false);
				_spCompareElement_Down.gameObject.SetActive(true);
				_spCompareElement_Equal.gameObject.SetActive(false);
				break;
			case -1:	// A(0) - B(1) 또는 B(1) - A(0)
			case 3:
				_spCompareElement_Up.gameObject.SetActive(true);
				_spCompareElement_Down.gameObject.SetActive(false);
				_spCompareElement_Equal.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	///////////////////////////////////////////////////////////////
	// Getter
		
	public bool IsMember() { return _bIsMember; }

	///////////////////////////////////////////////////////////////
	// Function

	public void SetCardLevel()
	{
		// Reads the level from the inventory by serial number, so HeroSerialNumber must be set
		// first.
		int _i32Level = User.Instance.HerosInvetory.GetHeroLevel( HeroSerialNumber );
		_uiLabelLevel.text = StringBuilder.StringFormat("Lv. {0}", _i32Level );
	}
	
	/// <summary>
	/// i32Item의 정보를 이용하여 UICharacterCard의 정보를 셋팅하는 함수
	/// </summary>
	public void SetGridData(object[] obj)
	{
		// obj[0] must hold the row index as a boxed int and obj[1] the SoldierInfo. Any other
		// obj[1] makes the call return with the card unchanged.
		SoldierInfo SdInfo = obj[1] as SoldierInfo;
		if (SdInfo == null)
			return ;

		SdInfo._UISoldierCard = this;
		DataIndex = (int)obj[0];

		// Heroes found in the user's inventory are filled from it. Others use only the values in
		// the row, and their serial number is set here because Setcharacter_Other does not set it.
		if (User.Instance.HerosInvetory.GetHeroInfoByID(SdInfo._HeroSortData.i64HeroID) != null)
		{
			SetCharacter(SdInfo._HeroSortData.Kind, SdInfo._HeroSortData.i64HeroID, SdInfo.BattleSlot, SdInfo._HeroSortData.Level, SdInfo.PanelType);
		}
		else
		{
			HeroSerialNumber = SdInfo._HeroSortData.i64HeroID;
			Setcharacter_Other(SdInfo._HeroSortData.Kind, SdInfo._HeroSortData.Level, SdInfo._HeroSortData.byGrade, (byte)SdInfo._HeroSortData.i32HeroRarity);
		}

		// Stays 0 when the equipment form is absent, so in that case only a row whose hero id is 0
		// gets the leader mark.
		long SelectedSerialNumber = 0;
		UIInventory_Equip2 _UIInventory = UIFormManager.Instance.FindUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
		if (_UIInventory != null)
			SelectedSerialNumber = _UIInventory.SelectedSerialNumber;

		// HeroManagment의 경험치 충전 버튼 보여줌.
		UIHeroManagement_ExpBook _UIHeroExpCharge = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>("HeroManagement_EXPBook");
		// The book mark follows the selected hero only while the experience book form is visible;
		// otherwise the mark is left as it was.
		if (_UIHeroExpCharge != null && _UIHeroExpCharge.Visible)
		{
			SetEXPBookToggle(_UIHeroExpCharge.SelectedHeroID);
		}

		if( SelectedSerialNumber == SdInfo._HeroSortData.i64HeroID )
			SetSelect(true);
		else
			SetSelect(false);
		
		SetEvolution(SdInfo.IsEvolution);	
		SetDeadState(SdInfo.IsDead );

		// The callbacks are copied from the row last, replacing any earlier ones.
		_onClick = SdInfo.Click;
		_onClick_HeroID = SdInfo.Click_HeroID;
	}

	/// <summary>
	/// i32Item의 정보를 이용하여 UICharacterCard의 정보를 셋팅하는 함수
	/// </summary>
	public void SetCharacter(int kind, long heroSerialNumber, byte battleSlot, short _i16Level, eUIPanelType paneltype)
	{
		CharKind = kind;
		HeroSerialNumber = heroSerialNumber;
		BattleSlot		= battleSlot;
		i16Level = _i16Level;
		
		_PanelType = paneltype;
		_bIsMember = false;

		// A missing table entry leaves the portrait, type and element sprites and _elementType
		// unchanged, but the rest of the method still runs.
		NrTableCharInfo pCharInfo = TableCharInfo.Instance.Get(CharKind);
		if (pCharInfo != null)
		{
			_elementType = pCharInfo.ElementType;

			_uiSpriteCharacter.spriteName = pCharInfo.szPortraitpath;
			_uiSpriteCharType.spriteName = GetHeroTypeName(pCharInfo.eWeaponType);
			_uiSpriteElement.spriteName = ItemManager.GetElementIconName(pCharInfo.ElementType);
		}
		// HeroKind와 Grade의 정보만으로는 Rarity를 알 수 없으므로 영웅의 인벤토리 정보를 가져옴.
		clHeroInfo HeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
		User.Instance.HerosInvetory.GetHeroInfoByID(heroSerialNumber, ref HeroInfo);
		_i16Grade = HeroInfo.GetGrade();
		_i16Rarity = HeroInfo.byRarity;

		_uiSpriteBG.spriteName = Define_Item.GetPortraitBGNameByHeroRarity(HeroInfo.byRarity);
		_uiSpriteRank.spriteName = ItemManager.Instance.GetGradeStarName(_i16Grade);

		int _i32Level = HeroInfo.GetLevel();
		_uiLabelLevel.text = StringBuilder.StringFormat("Lv. {0}", _i32Level);
		_i32PowerPoint = GetPowerPoint();

		// Battle slot 0 means the hero is not in the team.
		if (battleSlot == 0) SetMember(false);
		else SetMember(true);
		
		UpdateCardName();
		CAMP_HERO_DATA campHeroData = User.Instance.GetCampHeroDataByHeroID(HeroInfo.i64HeroID);
		
		bool bIsMilitia = false;
		// A hero with camp data shows the action mark. The complete mark is hidden in both cases.
		if (campHeroData != null)
		{
			NGUITools.SetActive(m_spMilitiaAction.gameObject, true);
			NGUITools.SetActive(m_spMilitiaComplete.gameObject, false);

			bIsMilitia = true;
		}

		if( !bIsMilitia )
		{
			NGUITools.SetActive(m_spMilitiaAction.gameObject, false);
			NGUITools.SetActive(m_spMilitiaComplete.gameObject, false);
		}
		Core.Memory.ObjectPools.Release(HeroInfo);
	}

	/// <summary>
	/// Maps the weapon type to a type sprite name; any other type gives an empty string.
	/// </summary>
	public string GetHeroTypeName(eWEAPON_TYPE eWeaponType)
	{
		string szType = string.Empty;
		switch(eWeaponType)
		{
		case eWEAPON_TYPE.WEAPON_SWORD:	szType = "Sword";		break;
		case eWEAPON_TYPE.WEAPON_AXE:		szType = "Axe";			break;
		case eWEAPON_TYPE.WEAPON_SPEAR:	szType = "Spear";		break;
		case eWEAPON_TYPE.WEAPON_BOW:		szType = "Arrow";		break;
		case eWEAPON_TYPE.WEAPON_STAFF:	szType = "Stick";		break;
		}
		return szType;
	}
	
	/// <summary>
	/// 용사의 정보에 따른 타 유저의 캐릭터 정보 
	/// </summary>
	public void Setcharacter_Other(int kind, short level, byte byGrade, byte byRarity)
	{
		CharKind = kind;
		_bIsMember = false;

		NrTableCharInfo pCharInfo = TableCharInfo.Instance.Get(kind);
		// With no table entry the call returns after setting CharKind and clearing the member
		// flag, leaving sprites and label untouched.
		if (pCharInfo == null)
			return;

		if (pCharInfo != null)
		{
			_uiSpriteCharacter.spriteName = pCharInfo.szPortraitpath;
			_uiSpriteBG.spriteName = Define_Item.GetPortraitBGNameByHeroRarity(byRarity);
			// 무기 타입 속성 추가 
			_uiSpriteCharType.spriteName = GetHeroTypeName(pCharInfo.eWeaponType);
			_uiSpriteElement.spriteName = ItemManager.GetElementIconName(pCharInfo.ElementType);
		}

		_uiLabelLevel.text = MelreLix.StringBuilder.StringFormat("Lv. {0}", level);
		
		// Leader characters take the grade passed in; others take the fixed grade the table gives
		// for their kind.
		if (pCharInfo.IsLeader()) // 유저 용사
			_i16Grade = byGrade;
		else                       // NPC 용사
			_i16Grade = TableCharInfo.Instance.GetGradeByCharKind(kind);

		_uiSpriteRank.spriteName = ItemManager.Instance.GetGradeStarName(_i16Grade);
		
		SetMember(false);
	}
	
	/// <summary>
	/// 용사 슬롯에 용사 정보 셋팅
	/// </summary>
	public void Setcharacter_Friend(int kind, int level, byte grade, byte rarity)
	{
		// Works like Setcharacter_Other, except that the grade is used as given and the element
		// sprite is not changed.
		CharKind = kind;
		_bIsMember = false;

		NrTableCharInfo pCharInfo = TableCharInfo.Instance.Get(kind);
		if (pCharInfo == null)
			return;

		if (pCharInfo != null)
		{
			_uiSpriteCharacter.spriteName = pCharInfo.szPortraitpath;
			_uiSpriteBG.spriteName = Define_Item.GetPortraitBGNameByHeroRarity(rarity);
		}

		_uiLabelLevel.text =  StringBuilder.StringFormat("Lv. {0}", level);
		_uiSpriteRank.spriteName = ItemManager.Instance.GetGradeStarName(grade);
		_uiSpriteCharType.spriteName = GetHeroTypeName(pCharInfo.eWeaponType);
		
		SetMember(false);
	}

	public void SetSpriteDefault(bool value) { _uiSpriteDefault.gameObject.SetActive(value); }

	/// <summary>
	/// UICharacterCard의 이름을 갱신하는 함수
	/// </summary>
	public void UpdateCardName()
	{
		// Builds the GameObject name from the team state. A member in slot 1 becomes "!_-1_0", a
		// member in slot 3 becomes "@_-3_0", and a non-member at level 12 with power 0 becomes
		// "0_12_0". The byte slot is promoted to int before negation, so the minus sign appears.
		System.Text.StringBuilder setName = new System.Text.StringBuilder();	
		if (_bIsMember)
		{
			if (BattleSlot == 1) setName.AppendFormat("!_{0}_0", -BattleSlot);
			else setName.AppendFormat("@_{0}_0", -BattleSlot);
		}
		else setName.AppendFormat("0_{0}_{1}", i16Level, _i32PowerPoint);

		gameObject.name = setName.ToString();
	}
	
	/// <summary>
	/// 전투력 계산 함수
	/// </summary>
	public int GetPowerPoint()
	{
		int _i32TotalPower = 0;
		
		NrTableCharInfo pCharInfo = TableCharInfo.Instance.Get(CharKind);
		if (pCharInfo != null)
		{
			clHeroInfo HeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
			User.Instance.HerosInvetory.GetHeroInfoByID(HeroSerialNumber, ref HeroInfo);
			int _i32HeroGrade = HeroInfo.GetGrade();
			Core.Memory.ObjectPools.Release(HeroInfo);
		}
		return _i32TotalPower;
	}
	#region Button Event
	void OnClick()
	{
		if(m_bIsClone)
            return;

		OnClick_Onec();
	}

	void OnClick_Onec()
	{
		// The card delegate runs before the hero-id delegate, and either one may be unset.
		if( _onClick != null )
		{
			_onClick(this);
		}

		// HeroManagment의 경험치충전에 필요한 정보 Delegate
		if(_onClick_HeroID != null)
		{
			_onClick_HeroID(HeroSerialNumber);
		}
	}
	
	void _Click_WhenTeamEdit()
	{
		// A hero already in the team only gets a notice.
		if(_bIsMember)
		{
			UIFormManager.Instance.OpenNotify( TableText.Instance.GetText( "notify", "28" ), 2.5f, 0.0f );
			return;
		}
	
		UIBattleTeamEdit csTeamEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>(  "Lobby_Bat_TeamEdit_Dlg",
	                                                                                      "UI Root (2D)",
	                                                                                      TsLoadRequest.LoadType.None );
		if(csTeamEdit != null)
		{
            // A false result means this character kind is already in the team, so the card is not
            // added.
            if (!csTeamEdit.CheckCharKindInTeam(CharKind))
            {
                // 같은 용사는 팀넣기 불가능.
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("notify", "29"), 2.5f, 0.0f);
                return;
            }
			
            // The card is marked as a member before it is placed on the team surface.
            SetMember(true);
			csTeamEdit.SetModelOnSurface(this);
		}
	}

	void _DoubleClick_WhenTeamEdit()
	{
	}

	void _Click_WhenInventoryEquip()
	{
	}

	void _Click_WhenSmithyStregth()
	{
	}

	void _DoubleClick_WhenSmithyStregth()
	{
	}
	#endregion
	

	///////////////////////////////////////////////////////////////////////////
	/// Drag & Drop 기능

	void OnDragStart()
	{
	}

	void OnDrag( Vector2 delta )
	{
		if( enabled == false )
			return;

		if( mTouchID != UICamera.currentTouchID )
			return;

		// In the editor the card follows the mouse, and on devices the single touch. The screen
		// point is turned into a world point on the UI camera, with z set to 0 so the card stays
		// on the UI plane.
		Vector3 v3TouchPos = this.transform.position;
		if( TsPlatform.IsEditor )
			v3TouchPos = Input.mousePosition;
		else
			v3TouchPos	= InputTouch.Instance.singleTouch.position;
		v3TouchPos		= UICamera.currentCamera.ScreenToWorldPoint( v3TouchPos );
		v3TouchPos.z	= 0.0f;

		OnDragDropMove( v3TouchPos );
	}

	void OnDragEnd()
	{
		if( enabled == false )
			return;

		if( mTouchID != UICamera.currentTouchID )
			return;

		OnDragDropRelease( UICamera.hoveredObject );
	}
	
	protected virtual void OnDragDropStart()
	{
		m_bIsClone = true;

		// Stops the scroll view from scrolling while the card is dragged.
		if( m_DragScrollView != null )
			m_DragScrollView.enabled = false;

		mTouchID = UICamera.currentTouchID;
		mRoot = NGUITools.FindInParents<UIRoot>( this.transform.parent );
		
		TweenPosition	tw = this.GetComponent<TweenPosition>();
		SpringPosition	sp = this.GetComponent<SpringPosition>();

		// The tween and spring are turned off so they do not move the card away from the touch.
		if( tw != null )
			tw.enabled = false;
		if( sp != null )
			sp.enabled = false;

		// 그리드에서 제거될 때는 Reposition
		NGUITools.MarkParentAsChanged(this.gameObject);

		// DragDrop표면의 상태를 적용.
		UIHeroList_TeamEdit csHeroList = UIFormManager.Instance.FindUIForm<UIHeroList_TeamEdit>( "HeroList_TeamEdit" );
		if(csHeroList != null) csHeroList.SetActiveDragDropSurface(true);

		// Audio
		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "FORMATION", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}
	
	protected virtual void OnDragDropMove( Vector3 v3TouchPos )
	{
		this.transform.position	= v3TouchPos;
	}

	protected virtual void OnDragDropRelease( GameObject surface )
	{
		// The drop goes to the team edit form with the hero id looked up from the inventory. The
		// card object is destroyed afterwards whether or not the form was found.
		UIBattleTeamEdit2 csTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>( "HeroList_TeamEdit2" );
		if(csTeamEdit != null)
		{
			clHeroInfo HeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
			User.Instance.HerosInvetory.GetHeroInfoByID(HeroSerialNumber, ref HeroInfo);
			csTeamEdit.DragDropEnd(surface, HeroInfo.i64HeroID);
			Core.Memory.ObjectPools.Release(HeroInfo);
		}

			NGUITools.Destroy(gameObject);
	}



	///////////////////////////////////////////////////////////////////////////
	/// About Evolution Graded Star
	
	public bool SetHeroEvolution( clHeroInfo _HeroInfo )
	{
		// Returns false for a different hero, so callers can offer the same info to every card and
		// only the matching card updates its stars.
		if(HeroSerialNumber != _HeroInfo.i64HeroID) return false;		

		_uiSpriteRank.spriteName = ItemManager.Instance.GetGradeStarName( _HeroInfo.GetGrade() );
		return true;
	}

	public void SetEXPBookToggle(long _HeroSerialNumber)
	{
		// Only the card whose serial number equals the selected one shows the book mark.
		if (HeroSerialNumber == _HeroSerialNumber)
			SetEXPBookSelect(true);
		else 
			SetEXPBookSelect(false);
	}

	public void SetEXPBookSelect(bool IsSelect)
	{
		if (_uiSpriteEXPBookSelect == null) return;
		
		// 경험 충전 아이콘 추가
		_uiSpriteEXPBookSelect.gameObject.SetActive(IsSelect);
	}
}
