/*
 * Drives one NGUI inventory slot: it shows an ITEM's icon, count, grade, awake level, new, lock
 * and equipped markers, and reports clicks through a caller-supplied ClickCallback. Every fill
 * goes through Initialize first, so a slot reused in a scrolling grid never keeps the previous
 * item's visuals. SetGridData adapts a grid row (an InventoryItemInfo) to SetData. SetData then
 * branches on the item type's inventory position: normal, equipment or costume. A two-stage sell
 * animation runs on a TweenScale that Awake wires to OnFinished_First, with m_32iSellEffectCount
 * tracking the stage.
 */
using UnityEngine;
using System;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using foundation;
using Teldetec.Memory;

/// <summary>
/// 인벤토리에서 사용하는 item UI입니다.
/// </summary>
public class UIInventory_Item : MonoBehaviour 
{
    /// <summary>
    /// Attribute mask tested with ITEM_INFO.IsItemAtb; items carrying it use the Atlas_Sol64x64
    /// icon atlas and a special count rule in SetData, and BtnClick ignores clicks on them.
    /// </summary>
    private const long ITEM_ATB_INVENTORY_HIDE  = 549755813888L;
    /// <summary>
    /// Per-item state bits tested with ITEM.IsStateAtb: 1 drives the "new" marker and 2 drives the
    /// lock marker and blocks ValueChageToggle.
    /// </summary>
    private const long ITEM_STATE_ATB_NEW       = 1L;
    private const long ITEM_STATE_ATB_LOCK      = 2L;

	// icon
	[SerializeField]	private Transform		_trItem				= null;
	[SerializeField]	private UISprite		_uiSpriteItem	= null;
	[SerializeField]	private UISprite		_uiSpriteItemGrade	= null;
    [SerializeField]    private UILabel         _lbItemGrade        = null;

    [SerializeField]	private UISprite		_uiSpriteSelected	= null;
	[SerializeField]	private UILabel			_uiLabel_BuildUp	= null;
	[SerializeField]	private UILabel			_uiLabel_Count		= null;
	[SerializeField]	private UISprite		_uiSpriteNotEquip	= null;
	[SerializeField]	private UISprite		_uiSpriteIsEquip	= null;

    [SerializeField]    private UISprite         _spNewItem          = null;
    [SerializeField]    private UISprite         _spLockItem         = null;
    [SerializeField]    private UISprite         _spItemSymbol       = null;
    [SerializeField]    private UILabel          _lbAwakeLevel       = null;

    [SerializeField]    private UILabel          _lbItemUseCnt       = null;

    [SerializeField]    private UISprite         _spCostume_Equiped  = null;
    [SerializeField]    private UILabel          _lb_NotEquipDT      = null;

	[SerializeField]    private long _itemID = 0; // 해당 아이템이 s2u_item_msg의 Item의 몇 번째에 속하는지의 값
	public int ItemUnique { get { return _item.i32ItemUnique; } }
    public long ItemID { get { return _item.i64ItemID; } }
    public byte ItemGrade { get { return _item.byItemGrade; } }

    ITEM_INFO _ItemInfoEquipment = null;

    public delegate void ClickCallback( UIInventory_Item item );

    [SerializeField]    private int _itemGrade;
    // 해당 아이템이 장착 가능한 장착 부위
    [SerializeField]
    eEQUIPITEM_POSTYPE  _equipItemPosType = eEQUIPITEM_POSTYPE.MAX;
    /// <summary>
    /// Exposed for callers; the shown code only stores the value and never reads it.
    /// </summary>
    public  eEQUIPITEM_POSTYPE  EquipItemPosType
    {
        get { return _equipItemPosType; }
        set { _equipItemPosType = value;}
    }

	// toggle
	[SerializeField]	private UIToggle		_uiToggle = null;
	public	UIToggle			Toggle
	{
		get { return _uiToggle;}
	}
	/// <summary>
	/// Counts how many times Blink has turned the slot back on; reset at 2 and by Initialize.
	/// </summary>
	private int _blinkCount = 0;

    /// <summary>
    /// Cleared by Initialize, so it must be assigned again after every SetData call.
    /// </summary>
    private ClickCallback _onclick;
    public  ClickCallback   Click
    {
        set { _onclick = value; }
    }

    public ITEM Item
    { 
        get { return _item;} 
    }

    ITEM _item = new ITEM(); // 해당 아이템 정보가 복사되어 들어가는 포인터

    /// <summary>
    /// Looked up in SetData only when the unique is positive, and not cleared by Initialize, so
    /// eItemType and BtnClick read whatever the last successful lookup stored.
    /// </summary>
    ITEM_INFO _ItemInfo = null;
    public eItem_Type eItemType { get { if( _ItemInfo != null ) return _ItemInfo.eItemType; return eItem_Type.MAX; } }

    /// <summary>
    /// Scale tween on _trItem used by the sell effect: first a pop to m_vFirstScale, then either a
    /// shrink to m_vSecondScale (zero) when one piece was held, or a return to m_vThirdScale
    /// (unit).
    /// </summary>
    private TweenScale      m_twScale           = null;
    private Vector3         m_vFirstScale       = new Vector3(1.5f, 1.5f, 1.0f);
    private Vector3         m_vSecondScale      = new Vector3(0.0f, 0.0f, 1.0f);
    private Vector3         m_vThirdScale       = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Sell-effect stage: 0 idle, 1 while the pop tween runs, 2 while the second tween runs.
    /// </summary>
    private int             m_32iSellEffectCount= 0;

    /// <summary>
    /// Material use count shown by _lbItemUseCnt, set by SetItemUseCnt and read back by
    /// GetItemUseCnt.
    /// </summary>
    private long            m_nItemUseCnt       = 0;

    bool                    m_bIsSelect = false;
    public bool             IsSelect { get { return m_bIsSelect; }}

    public  string          ItemIconName    { get { if( _uiSpriteItem != null ) return _uiSpriteItem.spriteName; return string.Empty; } }

    #region Intialize
    /// <summary>
    /// Caches the TweenScale on _trItem and registers OnFinished_First, so every completion of that
    /// tween advances the sell effect.
    /// </summary>
    void Awake()
    {
        if( m_twScale == null )
        {
            if( _trItem != null )
            {
                m_twScale   = _trItem.GetComponent<TweenScale>();
                if( m_twScale != null )
                    m_twScale.SetOnFinished(OnFinished_First);
            }
        }
    }
    /// <summary>
    /// Grid adapter: it reads the InventoryItemInfo from obj[1]; other elements are ignored, and a
    /// null or mistyped entry leaves the slot untouched.
    /// </summary>
    public void SetGridData(object[] obj)
    {
        //인벤토리 아이템 정보 설정.
        InventoryItemInfo obj_data = obj[1] as InventoryItemInfo;
        if (obj_data == null)
            return;

        // A missing item or a unique of zero or less clears the slot through Initialize instead of
        // drawing it.
        if (obj_data.clItem != null && obj_data.clItem.i32ItemUnique > 0) //데이터가 존재할때
        {
            SetData(obj_data.clItem, obj_data.bIsNotEquip, obj_data.bIsEquipItem, eEQUIPITEM_POSTYPE.MAX);
            // Assigned after SetData because SetData calls Initialize, which nulls _onclick.
            _onclick = obj_data.OnClick;

            //  강화창에서 사용 중.
            //  강화창에서 사용하는 섬네일 리스트에 대응하기 위해 포인터 컨테이너 형태로 저장
            obj_data._UIInventory_Item = this;

            // For strength-material rows it asks the open Smithy Strength form whether this item
            // ID is already a chosen material, highlights it, and shows its use count when that
            // count is positive.
            if (obj_data.bIsStrengthMaterial)
            {
                //material;
                UISmithy_Strength3 scSmithy = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
                if (scSmithy != null)
                {
                    bool isMat = scSmithy.IsMaterial(obj_data.clItem.i64ItemID);
                    if (isMat)
                        scSmithy.GetEquipAddEXPItemUseCnt(obj_data.clItem.i32ItemUnique);
                    
                    SetSelect(isMat);

                    if (isMat)
                    {
                        long nItemUseCnt = scSmithy.GetEquipAddEXPItemUseCnt(obj_data.clItem.i32ItemUnique);
                        if (nItemUseCnt > 0)
                            SetItemUseCnt(nItemUseCnt, true);
                    }
                }
            }

       }
	    else //데이터가 없을때
	 	    Initialize();

        // A reused slot may still hold a sell tween; rewinding it and zeroing the stage keeps
        // OnFinished_First from continuing the old effect.
        if (m_32iSellEffectCount > 0)
            m_twScale.ResetToBeginning();
        m_32iSellEffectCount = 0;
    }
    /// <summary>
    /// Maps an equipment slot type to its empty-slot placeholder sprite; CAP shares the helmet
    /// sprite and DRESS the armor sprite, and MAX or any unlisted type gives "Win_T_Empty".
    /// </summary>
    private string _GetEmptyItemSpriteName( eEQUIPITEM_POSTYPE equipItemPosType )
    {
        string spriteName = "Win_T_Empty";
        switch (equipItemPosType)
        {
            case eEQUIPITEM_POSTYPE.ARMOR:
                spriteName = "Win_I_InvenSlot_Armor";
                break;
            // 발
            case eEQUIPITEM_POSTYPE.BOOTS:
                spriteName = "Win_I_InvenSlot_Boots";
                break;
            // 악세서리2
            case eEQUIPITEM_POSTYPE.BRACELET:
                spriteName = "Win_I_InvenSlot_Acc2";
                break;
            // 장갑
            case eEQUIPITEM_POSTYPE.GLOVE:
                spriteName = "Win_I_InvenSlot_Glove";
                break;
            // 투구
            case eEQUIPITEM_POSTYPE.HELMET:
                spriteName = "Win_I_InvenSlot_Hermet";
                break;
            // 악세서리1
            case eEQUIPITEM_POSTYPE.RING:
                spriteName = "Win_I_InvenSlot_Acc1";
                break;
            case eEQUIPITEM_POSTYPE.WEAPON:
                spriteName = "Win_I_InvenSlot_Sword";
                break;

                // costume
            case eEQUIPITEM_POSTYPE.CAP:
                spriteName = "Win_I_InvenSlot_Hermet";
                break;
            case eEQUIPITEM_POSTYPE.DRESS:
                spriteName = "Win_I_InvenSlot_Armor";
                break;
        }

        return spriteName;
    }
    /// <summary>
    /// 아이템을 초기화 합니다.
    /// </summary>
    public void Initialize( eEQUIPITEM_POSTYPE equipItemPosType = eEQUIPITEM_POSTYPE.MAX )
    {
        // 아이콘
        if (_uiSpriteItem != null)
        {
            // Reloads the item icon atlas, because hidden items in SetData switch this sprite to
            // another atlas.
            _uiSpriteItem.atlas = Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
            _uiSpriteItem.spriteName = _GetEmptyItemSpriteName(equipItemPosType);
        }

        if( _spItemSymbol != null )
        {
            _spItemSymbol.atlas = Resources.Load("Mobile/UI/Atlas/IconsAtlas", typeof(UIAtlas)) as UIAtlas;
            _spItemSymbol.spriteName = "Win_T_Empty";
        }        

        if (_lbItemGrade != null)
            _lbItemGrade.gameObject.SetActive(false);


        // 부위
        if (_uiLabel_BuildUp != null)
        {
            _uiLabel_BuildUp.text = string.Empty;
        }

        // 개수
        if (_uiLabel_Count != null)
        {
            _uiLabel_Count.text = string.Empty;
        }

        // 아이템 등급
        if (_uiSpriteItemGrade != null)
        {
            _uiSpriteItemGrade.spriteName = "Win_T_Empty";
        }

        if (_lbItemGrade != null)
        {
            _lbItemGrade.text = string.Empty;
        }


        // 각성 레벨
        if (_lbAwakeLevel != null)
            _lbAwakeLevel.gameObject.SetActive(false);

        if (_lbItemUseCnt != null)
        {
            // Reset only when the label exists, so the stored count and its display stay in step.
            m_nItemUseCnt = 0;
            _lbItemUseCnt.text = string.Empty;
            _lbItemUseCnt.gameObject.SetActive(false);
        }

        // Drops the callback and empties the internal ITEM, so a cleared slot neither reacts to
        // clicks nor reports stale data through Item.
        _onclick = null;
        _item.Init();
        _blinkCount = 0;
        

        // 토글
        if (_uiToggle != null)
        {
			_uiToggle.gameObject.SetActive(false);
            // Hidden and forced off, with its active sprite made transparent further down, so a
            // reused slot shows no toggle glow.
            _uiToggle.value = false;
        }

        // 선택되었는가?
		if (_uiSpriteSelected != null)
			NGUITools.SetActive (_uiSpriteSelected.gameObject, false);

        // 장착되지 않았다면
        if (_uiSpriteNotEquip != null)
            NGUITools.SetActive(_uiSpriteNotEquip.gameObject, false );

        if (_uiToggle != null)
		    _uiToggle.activeSprite.alpha = 0.0f;

        // 장착 되었는가?
        if (_uiSpriteIsEquip != null)
            NGUITools.SetActive(_uiSpriteIsEquip.gameObject, false);

		// 새로운 아이템이다! 
        HideNewImage();

        // 락 아이템
        if (_spLockItem != null)
            NGUITools.SetActive(_spLockItem.gameObject, false);

        // Costume Equiped
        if (_spCostume_Equiped != null)
            _spCostume_Equiped.gameObject.SetActive(false);

        SetBlockStateDT(false);

        // Restores both scales in case a sell effect left _trItem at zero.
        transform.localScale = Vector3.one;
        
        if( _trItem != null ) _trItem.localScale = Vector3.one;
    }
    public void SetBlockStateDT( bool isEnable )
    {
        _lb_NotEquipDT.gameObject.SetActive( isEnable );
    }
    #endregion
	/// <summary>
	/// 데이터를 셋팅 합니다.
	/// </summary>
	/// <param name="item"></param>
    /// <param name="bNotEquip"></param>
    public void SetData(ITEM item, bool bNotEquip = false, bool IsEquipItem = false, eEQUIPITEM_POSTYPE ItemPos = eEQUIPITEM_POSTYPE.MAX)
    {
        // Resets the whole slot first, showing the placeholder for ItemPos, so every early return
        // below leaves an empty slot that still shows the equipped marker when requested.
        Initialize( ItemPos );

        if( item != null && item.i32ItemUnique > 0 )
        {
            _ItemInfo = ItemManager.Instance.GetItemInfo( item.i32ItemUnique );
        }        

        if (item == null || item.i32ItemUnique == 0 || _ItemInfo == null)
        {
            if (_uiSpriteIsEquip != null)
                NGUITools.SetActive(_uiSpriteIsEquip.gameObject, IsEquipItem);

            return;
        }

        if (_uiSpriteIsEquip != null)
            NGUITools.SetActive(_uiSpriteIsEquip.gameObject, IsEquipItem);
        
        // Copies the incoming item into the slot's own ITEM through AddItem, and every later read
        // uses that copy (_item).
        _item.AddItem(item);

        // The inventory position derived from the item type picks the branch: INVEN_NORMAL for
        // consumables, INVEN_EQUIPMENT for gear, INVEN_COSTUME for costumes; any other position
        // gets only the shared steps after the branches.
        eITEM_POSTYPE BodyPosType = Define_Item.GetItemPosTypeByItemType(_ItemInfo.eItemType);
        bool bIsHideItem = _ItemInfo.IsItemAtb(ITEM_ATB_INVENTORY_HIDE);

        // 아이템 타입이 소모성 타입이다.
        if (BodyPosType == eITEM_POSTYPE.INVEN_NORMAL)
        {
            if (_ItemInfo != null)
            {
                // Normal items use their icon file and symbol; hidden items switch to the
                // Atlas_Sol64x64 atlas and lose the click callback.
                if( !bIsHideItem )
                {
                    _uiSpriteItem.spriteName = _ItemInfo.strIconFile;
                    if( _spItemSymbol != null )
                    {
                        _spItemSymbol.spriteName = _ItemInfo.Symbol_icon;
                        SetActiveItemSymbol(true);
                    }
                }
                else
                {
                    _onclick = null;
                    _uiSpriteItem.atlas = Resources.Load("Mobile/UI/Atlas/Atlas_Sol64x64", typeof(UIAtlas)) as UIAtlas;
                    _uiSpriteItem.spriteName = _ItemInfo.strIconFile;
                }
            }

            if (_uiLabel_Count != null)
            {
                _uiLabel_Count.gameObject.SetActive(true);

                _uiLabel_Count.applyGradient    = false;
                _uiLabel_Count.effectColor      = Color.black;

                if( !bIsHideItem )
                {
                    // Non-positive counts show nothing; for example a count of 1500 is shown as
                    // formatted by ConvertStringToMoney.
                    if( 0 >= _item.i64ItemNum )
                        _uiLabel_Count.text = string.Empty;
                    else
                        _uiLabel_Count.text = MelreLix.StringUtility.ConvertStringToMoney(_item.i64ItemNum);
                }
                else if( 0 == User.Instance.i16HeroGetConditionUnique && !User.Instance.IsFirstHeroGet   // 각성 몬스터 회수가 0 마리 이면서 최초 영웅 획득이 아닐때
                    && 0 < _item.i64ItemNum     // 회수 몬스터 갯수가 0 이상일 때
                    )
                {
                    _uiLabel_Count.applyGradient    = true;
                    _uiLabel_Count.gradientTop      = new Color(0.28f, 0.64f, 0.82f);
                    _uiLabel_Count.gradientBottom   = new Color(0.89f, 0.27f, 0.27f);
                    _uiLabel_Count.effectColor      = Color.white;
                    _uiLabel_Count.text             = MelreLix.StringUtility.ConvertStringToMoney(_item.i64ItemNum);
                    if( _spItemSymbol != null )
                    {
                        _spItemSymbol.atlas = Resources.Load("Mobile/UI/Atlas/Item_icon", typeof(UIAtlas)) as UIAtlas;
                        _spItemSymbol.spriteName = "Icon_Potential";
                        SetActiveItemSymbol(true);
                    }
                }
                else
                {
                    _uiLabel_Count.text = string.Empty;
                }
            }
            if( _lbItemGrade != null )
                _lbItemGrade.gameObject.SetActive( false );

            if (_lbAwakeLevel != null)
            {
                // For normal items the awake label shows the ITEM_INFO grade, for example a grade
                // of 3 gives "Lv.3", and it is hidden when the grade is 0.
                if( 0 >= _ItemInfo.byItemGrade )
                {
                    _lbAwakeLevel.gameObject.SetActive( false );
                }
                else
                {
                    _lbAwakeLevel.text = "Lv." + _ItemInfo.byItemGrade;
                    _lbAwakeLevel.gameObject.SetActive( true );
                }
            }

            if( _spCostume_Equiped != null )
                _spCostume_Equiped.gameObject.SetActive(false );
        }
        // 아이템 타입이 장비 부분이다.
        else if (BodyPosType == eITEM_POSTYPE.INVEN_EQUIPMENT)
        {
            // Same lookup as _ItemInfo; the icon name comes from ItemManager using both the item
            // instance and its info.
            _ItemInfoEquipment = ItemManager.Instance.GetItemInfo(_item.i32ItemUnique);
            if(_ItemInfoEquipment != null)
            {
                _uiSpriteItem.spriteName = ItemManager.Instance.GetItemIconName(_item, _ItemInfoEquipment);
                if (_spItemSymbol != null)
                {
                    _spItemSymbol.spriteName = _ItemInfoEquipment.Symbol_icon;
                    SetActiveItemSymbol(true);
                }
            }
            
            if (_uiLabel_BuildUp != null)
            {
                // 룬 강화
				if (BodyPosType == eITEM_POSTYPE.INVEN_COSTUME)
				{
					if( _ItemInfo.eItemType == eItem_Type.RUNE )
					{
						if( _item.i64ItemNum  > 0 )
							_uiLabel_BuildUp.text = MelreLix.StringUtility.ConvertStringToMoney(_item.i64ItemNum);
						else
							_uiLabel_BuildUp.text = string.Empty;
					}
					else
						_uiLabel_BuildUp.text = ItemManager.Instance.GetStringByItemRank( _item.byItemRank );
				}
				// 장비 강화
				else
					_uiLabel_BuildUp.text = ItemManager.Instance.GetStringByItemRank( _item.byItemRank );
            }

            // Equipment shows no stack count; its rank goes in the build-up label instead.
            if (_uiLabel_Count != null)
            {
                _uiLabel_Count.gameObject.SetActive(false);
            }

            // 아이템 등급
            if (_lbItemGrade != null)
            {
                _lbItemGrade.gameObject.SetActive(true);

                // Grade name gets the transcendence step appended when positive, for example a
                // name "A" with step 2 becomes "A-2"; the colour follows the incoming item's
                // grade.
                string szGradeName = ItemManager.Instance.GetEquipItemGradeName(item.byItemGrade);
                if( 0 < _item.byTranscendenceStep )
                {
                    szGradeName = string.Format("{0}-{1}", szGradeName, _item.byTranscendenceStep);
                }

                _lbItemGrade.text = szGradeName;
                _lbItemGrade.gradientTop = Color.white;
                _lbItemGrade.color = ItemManager.Instance.GetEquipItemGradeColor( item.byItemGrade );
            }

            // Awake level is shown as a bare number for equipment and hidden when it is 0.
            if( 0 < _item.byAwakeLevel )
            {
                if (_lbAwakeLevel != null)
                {
                    _lbAwakeLevel.text = _item.byAwakeLevel.ToString();
                    _lbAwakeLevel.gameObject.SetActive( true );
                }
            }
            else
            {
                if (_lbAwakeLevel != null)
                    _lbAwakeLevel.gameObject.SetActive(false);
            }

            if( _spCostume_Equiped != null )
                _spCostume_Equiped.gameObject.SetActive(false );
        }
        else if( BodyPosType == eITEM_POSTYPE.INVEN_COSTUME )
        {
            // Costumes hide the symbol sprite and also put their rank in the build-up label.
            _ItemInfoEquipment = ItemManager.Instance.GetItemInfo(_item.i32ItemUnique);
            if(_ItemInfoEquipment != null)
            {
                _uiSpriteItem.spriteName = ItemManager.Instance.GetItemIconName(_item, _ItemInfoEquipment);
                if( _spItemSymbol != null )
                    _spItemSymbol.gameObject.SetActive(false);
            }

            if (_lbItemGrade != null)
            {
                _lbItemGrade.gameObject.SetActive(true);

                string szGradeName = ItemManager.Instance.GetEquipItemGradeName(item.byItemGrade);
                if( 0 < _item.byTranscendenceStep )
                {
                    szGradeName = string.Format("{0}-{1}", szGradeName, _item.byTranscendenceStep);
                }
                _lbItemGrade.text = szGradeName;
                _lbItemGrade.gradientTop = Color.white;
                _lbItemGrade.color = ItemManager.Instance.GetEquipItemGradeColor( item.byItemGrade );
                _uiLabel_BuildUp.text = ItemManager.Instance.GetStringByItemRank( _item.byItemRank );
            }

            if( _spCostume_Equiped != null )
            {
                // The costume-equipped badge is on only when the inventory reports a positive hero
                // ID wearing this item.
                long equipHero = User.Instance.ItemInventory.GetEquipHero(_item);
                if (equipHero > 0)
                    _spCostume_Equiped.gameObject.SetActive(true);
                else
                    _spCostume_Equiped.gameObject.SetActive(false);
            }
        }

        //Grade 적용
        SetItemGrade();

        // 장착되지 않았다면
        if (_uiSpriteNotEquip != null)
            NGUITools.SetActive(_uiSpriteNotEquip.gameObject, bNotEquip );

        // 선택되었는가?
        if (_uiSpriteSelected != null)
            _uiSpriteSelected.gameObject.SetActive( false );

        // 토글이 아니면. toggle 빛 지워 줌!
        if (_uiToggle != null)
        {
            _uiToggle.activeSprite.alpha = 0.0f;
            _uiToggle.gameObject.SetActive(false);
        }

		// 새로운 아이템이다! Lock 된 상태인가?
		CheckItemNewAndLockInfo();

        if( _trItem != null )
            _trItem.localScale = Vector3.one;
    }

	/// <summary>
	/// 아이콘을 셋팅합니다.
	/// </summary>
	/// <param name="strIconName"></param>
	public void SetIcon(string strIconName)
    {
        _uiSpriteItem.spriteName = strIconName;
    }
	/// <summary>
	/// 개수를 셋팅합니다.
	/// </summary>
	/// <param name="iCount"></param>
	public void SetCount( Int64 iCount )
	{
        _uiLabel_Count.gameObject.SetActive(true);
        if( 0 < iCount )
            _uiLabel_Count.text = MelreLix.StringUtility.ConvertStringToMoney(iCount);
        else
            _uiLabel_Count.text = string.Empty;
	}

    public void SetActiveItemSymbol( bool isActive )
    {
        _spItemSymbol.gameObject.SetActive( isActive );
    }
    /// <summary>
    /// Hidden-attribute items never fire the callback, because SetGridData may set _onclick again
    /// after SetData cleared it.
    /// </summary>
    public void BtnClick()
    {
        if( _ItemInfo != null )
        {
            bool bIsHideItem = _ItemInfo.IsItemAtb(ITEM_ATB_INVENTORY_HIDE);
            if( bIsHideItem )
                return;
        }
        if (_onclick != null)
        {
            _onclick(this);
        }
    }
    /// <summary>
    /// Each call flips the slot's active state; the count rises only when it turns back on, so
    /// starting active the calls go off, on (1), off, on (2), and then CancelInvoke stops further
    /// invoked Blink calls on this component and the count resets.
    /// </summary>
    public void Blink()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            _blinkCount++;

            if (_blinkCount >= 2)
            {
                CancelInvoke("Blink");
                _blinkCount = 0;
            }
        }
    }

	/// <summary>
	/// With no selection sprite it returns before storing the flag, so IsSelect keeps its old
	/// value.
	/// </summary>
	public void SetSelect(bool isSelect)
	{
		if (_uiSpriteSelected == null)
			return ;

        _uiSpriteSelected.gameObject.SetActive( isSelect );

        m_bIsSelect = isSelect;
    }
	

	/// <summary>
	/// Toggle handler: locked items and empty slots force the toggle back off; anything else passes
	/// the click to the callback.
	/// </summary>
	public void ValueChageToggle()
	{
        if (_item.IsStateAtb(ITEM_STATE_ATB_LOCK))
        {
            _uiToggle.value = false;
        }
        else
        {
            if (_item.i32ItemUnique == 0)
            {
                _uiToggle.value = false;
            }
            else
            {
                if (_onclick != null)
                {
                    _onclick(this);
                }
            }
        }
	}

    /// <summary>
    /// Looks the info up again from _item, so it does nothing for an empty slot.
    /// </summary>
    public void SetItemGrade()
    {
        ITEM_INFO iteminfo = ItemManager.Instance.GetItemInfo(_item.i32ItemUnique);
        if (iteminfo == null)
            return;

        // Rune, ticket, supplies and jewel types all use the DP0 rarity frame with grade 1 and
        // hide the grade label.
        if (iteminfo.eItemType == eItem_Type.RUNE || iteminfo.eItemType == eItem_Type.TICKET || iteminfo.eItemType == eItem_Type.SUPPLIES || iteminfo.eItemType == eItem_Type.JEWEL )
        {
            _uiSpriteItemGrade.spriteName = ItemManager.Instance.GetItemGradeName(eItem_Rarity.DP0, 1);//소모품

            if (_lbItemGrade != null)
                _lbItemGrade.gameObject.SetActive(false);

            if (_lbAwakeLevel != null && 0 >= iteminfo.byItemGrade )
            {
                _lbAwakeLevel.gameObject.SetActive(false);
            }
        }
        else
        {
            byte grade = _item.byItemGrade;

            // Clamped for the frame lookup only, for example grade 10 asks for frame grade 8,
            // while the label below still uses the unclamped grade.
            if (grade > 8) grade = 8;

            _uiSpriteItemGrade.spriteName = ItemManager.Instance.GetItemGradeName(iteminfo.eItemRarity, grade);

            if (_lbItemGrade != null)
            {
                _lbItemGrade.gameObject.SetActive(true);
                string szGradeName = ItemManager.Instance.GetEquipItemGradeName(_item.byItemGrade);
                if (0 < _item.byTranscendenceStep)
                {
                    szGradeName = string.Format("{0}-{1}", szGradeName, _item.byTranscendenceStep);
                }
                _lbItemGrade.text = szGradeName;
                _lbItemGrade.gradientTop = Color.white;
                _lbItemGrade.color = ItemManager.Instance.GetEquipItemGradeColor( _item.byItemGrade );
            }
            // Items whose rank type is XP_ITEM leave the awake label as SetData set it.
            if ( _lbAwakeLevel != null && iteminfo.GetItemRankType() != eITEM_RANK_TYPE.XP_ITEM )
            {
                if (0 < _item.byAwakeLevel)
                {
                    _lbAwakeLevel.text = _item.byAwakeLevel.ToString();
                    _lbAwakeLevel.gameObject.SetActive(true);
                }
                else
                    _lbAwakeLevel.gameObject.SetActive(false);
            }
        }
    }
	public void HideNewImage()
	{
		if (_spNewItem != null)
			NGUITools.SetActive(_spNewItem.gameObject, false);
	}

    public void HideGradeStar()
    {
        if (_lbItemGrade != null)
            _lbItemGrade.gameObject.SetActive(false);
    }
    public void HideLabel()
    {
        if( _uiLabel_BuildUp != null )
            NGUITools.SetActive( _uiLabel_BuildUp.gameObject, false );
    }
	public void CheckItemNewAndLockInfo()
	{
		if (_spNewItem != null)
		{
            if (_item.IsStateAtb(ITEM_STATE_ATB_NEW))
				NGUITools.SetActive(_spNewItem.gameObject, true);
			else
				NGUITools.SetActive(_spNewItem.gameObject, false);
		}

		if (_spLockItem != null)
		{
            if (_item.IsStateAtb(ITEM_STATE_ATB_LOCK))
				NGUITools.SetActive(_spLockItem.gameObject, true);
			else
				NGUITools.SetActive(_spLockItem.gameObject, false);
		}
	}

	/// <summary>
	/// Updates the state bits only when the IDs match and returns whether they did, so a caller can
	/// offer one state change to many slots and learn which one took it.
	/// </summary>
	public bool RefreshItemInfo( Int64 i64ItemID, Int64 i64StateAtb )
	{
		if (_item.i64ItemID != i64ItemID)
			return false;

		_item.i64StateAtb = i64StateAtb;
		CheckItemNewAndLockInfo();

		return true;
	}

    /// <summary>
    /// 아이템을 판매 했을 때 효과
    /// </summary>
    public void ShowEffectSellItem()
    {
        // Marks stage 1 so the first tween completion takes the first branch of OnFinished_First.
        m_32iSellEffectCount = 1;

        if( m_twScale != null && _trItem != null )
        {
            // Starts from the current scale and pops to 1.5 over 0.2 s; OnFinished_First chains
            // the next stage.
            m_twScale.from      = _trItem.localScale;
            m_twScale.to        = m_vFirstScale;
            m_twScale.duration  = 0.2f;
            m_twScale.method    = UITweener.Method.EaseOut;
            m_twScale.ResetToBeginning();
            m_twScale.PlayForward();
        }
    }

    private void _EffectSellItem( SFXEffect sfxEffect )
    {

    }

    /// <summary>
    /// Stage 1 finishing chains a second tween: with one piece left before the sale, it shrinks to
    /// zero over 0.4 s, otherwise it returns to unit scale over 0.2 s; stage 2 finishing resets the
    /// stage and keeps the icon at zero scale when the count was 1.
    /// </summary>
    private void OnFinished_First()
    {
        if( m_32iSellEffectCount == 1 )
        {
            if( m_twScale != null && _trItem != null )
            {
                if( _item.i64ItemNum == 1 )
                {
                    m_twScale.from      = _trItem.localScale;
                    m_twScale.to        = m_vSecondScale;
                    m_twScale.duration  = 0.4f;
                    m_twScale.method    = UITweener.Method.EaseOut;
                    m_twScale.ResetToBeginning();
                    m_twScale.PlayForward();
                }
                else
                {
                    m_twScale.from      = _trItem.localScale;
                    m_twScale.to        = m_vThirdScale;
                    m_twScale.duration  = 0.2f;
                    m_twScale.method    = UITweener.Method.EaseOut;
                    m_twScale.ResetToBeginning();
                    m_twScale.PlayForward();
                }
            }

            // Moves to stage 2, so the next completion goes to the else branch.
            m_32iSellEffectCount++;
        }
        else
        {
            m_32iSellEffectCount = 0;
            // 0 개가 되면 총 가렸다가 null 로 처리. 요건을 지우면 UIInventory_Drag_Select 에서 가렸다가 다시 null 처리 되는 루틴으로 작동해야 함
            if( 1 == _item.i64ItemNum && _trItem != null) // 0개가 되었으면(판매하고 남은 개수가 0 개)
            {
                _trItem.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// The stored count changes only when the label exists.
    /// </summary>
    public void SetItemUseCnt( long nItemUseCnt, bool bActive )
    {
        if (_lbItemUseCnt != null)
        {
            m_nItemUseCnt = nItemUseCnt;
            _lbItemUseCnt.text = nItemUseCnt.ToString();
            _lbItemUseCnt.gameObject.SetActive(bActive);
        }
    }

    public long GetItemUseCnt()
    {
        return m_nItemUseCnt;
    }

    public void SetEquipInfo()
    {
    }

    /// <summary>
    /// Inventory Item 을 생성 한다.
    /// 번들링 하지 않고 prefab, Atlas, Texture 를 로드 해서 사용 한다.
    /// </summary>
    /// <param name="parent">부모 Transform</param>
    /// <returns>Inventory Item</returns>
    public static UIInventory_Item AddInventoryItem( Transform parent )
    {
        // Returns null for a null parent; otherwise it creates the InventoryItem prefab from
        // Resources under the parent, at zero position and unit scale, and clears it with
        // Initialize so it shows the empty placeholder.
        if( parent == null )
            return null;
        GameObject obj = MelreLix.ResourcesUtility.AddChildPrefab( "Mobile/UI/Controls/InventoryItem", parent, false );
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale    = Vector3.one;
        UIInventory_Item item       = obj.GetComponent<UIInventory_Item>();
        item.Initialize();
        return item;
    }

    #region Nested Structure
    /// <summary>
    /// Row data handed to SetGridData; SetGridData stores the slot that drew the row in
    /// _UIInventory_Item.
    /// </summary>
    public class InventoryItemInfo
    {
        public ITEM                     clItem;
        public bool                     bIsNotEquip;
        public bool                     bIsEquipItem;

        /// <summary>
        /// 강화재료냐
        /// </summary>
        public bool                     bIsStrengthMaterial;

        /// <summary>
        /// 진화재료냐
        /// </summary>
        public bool                     bIsEvolutionMaterial;

        public UIInventory_Item.ClickCallback OnClick;

        /// <summary>
        /// 강화창에서 사용하는 섬네일 리스트에 대응하기 위해 포인터 컨테이너 형태로 저장
        /// </summary>
        public UIInventory_Item         _UIInventory_Item;

        public InventoryItemInfo()
        {
            // A field initialiser does not set clItem, so at this point it is always null and
            // every new row starts with an empty ITEM.
            if (clItem == null)
                clItem = new ITEM();

            bIsNotEquip = false;
            bIsEquipItem = false; 
            bIsStrengthMaterial = false;
            bIsEvolutionMaterial = false;

            _UIInventory_Item = null;
        }
    }
    #endregion
}
