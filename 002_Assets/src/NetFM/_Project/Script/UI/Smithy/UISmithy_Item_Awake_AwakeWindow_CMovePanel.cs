/*
 * Drives the awake panel. It has four slot controls (base item, material, stamp, result) plus
 * labels for material counts, awake level, effect values and gold. When a base item is selected,
 * the next awake level's TableItem_Awake row supplies the required material and stamp uniques and
 * counts. SetMaterialItem and SetStampItem then take the chosen inventory items, clamp their
 * counts to what is needed, and refresh the count labels, result preview and cost. _onStartAwake
 * checks counts, gold and the selection before sending GS_ITEM_AWAKE_REQ. Init binds once;
 * Initialize clears all per-selection state and must run before a new item is loaded.
 */
using UnityEngine;

using Teldetec.Memory;
using PROTOCOL.GAME;
using Teldetec.Framework.Stage;
using foundation;
using PROTOCOL;
using Teldetec.COMMON;
using MelreLix;


/// <summary>
/// Uses the CMovePanel fields _trMovePanel, _vBasePos and _vTargerPos, which are filled during
/// Init.
/// </summary>
public class UISmithy_Item_Awake_AwakeWindow_CMovePanel : CMovePanel
{
	/// <summary>
	/// Indexes _uiInventoryItem and _trInventoryItem, and MAX sizes both arrays. Index 2 is bound
	/// to "InventoryItem_Stamp", so MATERIAL_ITEM_2 shows the stamp item.
	/// </summary>
	public enum eAWAKE_SLOT		// 각성 창 슬롯.
	{
		BASE_ITEM	        = 0,	// 각성 할 아이템.
		MATERIAL_ITEM_1	    = 1,	// 재료 아이템 1.
		MATERIAL_ITEM_2		= 2,	// 재료 아이템 2.
		RESULT_ITEM			= 3,	// 결과 아이템.
		MAX					= 4,	// MAX.
	}

	/// <summary>
	/// Indexes the material arrays. MATERIAL pairs with awake slot 1 and STAMP pairs with awake
	/// slot 2, both in the bindings and in SetMaterialItem and SetStampItem.
	/// </summary>
	public enum eMATERIAL_SLOT	// 재료 슬롯.
	{
		MATERIAL			= 0,	// 재료 슬롯.
		STAMP				= 1,	// 낙관.
		MAX					= 2,	// MAX.
	}


    #region UI Connect Window

    /// <summary>
    /// One InventoryItem prefab per awake slot, created in _bindUIControls.
    /// </summary>
    UIInventory_Item[] _uiInventoryItem = new UIInventory_Item[(int)eAWAKE_SLOT.MAX];

    #endregion

    #region UI Connect Transform

    Transform[] _trInventoryItem = new Transform[(int)eAWAKE_SLOT.MAX];

    #endregion

    #region UI Connect Label

	UILabel _lbStampExplain;		// 낙관 설명.

    UILabel _lbAwakeLevel_Cur;
    UILabel _lbAwakeLevel_Next;
    UILabel _lbAwakeEffect;
    UILabel _lbAwakeEffect_Cur;
	UILabel _lbAwakeEffect_Next;
    UILabel _lbMoney_Cost;
    UILabel _lbMoney_User;

	UILabel[] _lbMaterialName		= new UILabel[ (int)eMATERIAL_SLOT.MAX ];
	UILabel[] _lbMaterialCnt		= new UILabel[ (int)eMATERIAL_SLOT.MAX ];

    #endregion

    #region UI Connect Sprite

	/// <summary>
	/// Placeholder icons that show the needed item. Each is hidden once a real item fills its slot.
	/// </summary>
	UISprite[]	_spMaterialItem_BlockIcon       = new UISprite[ (int)eMATERIAL_SLOT.MAX ];

    #endregion

    #region UI Connect Button
    UIButton _btnStartAwake;
    #endregion

    #region Private Value

	bool	_isInit;						// Init 여부.

	// InvenItem
	ITEM	_clItem_BaseItem			    = new ITEM();                   // 선택한 장비
	/// <summary>
	/// Holds the chosen material and stamp. _init creates the entries, and Initialize only calls
	/// Init on them, so Init must have run first.
	/// </summary>
	ITEM[]	_clItem_Material		        = new ITEM[(int)eMATERIAL_SLOT.MAX];	// 재료.

	/// <summary>
	/// The current count is the chosen item's count after clamping to the need. The needed count
	/// comes from the next level's table row.
	/// </summary>
	long[]	_i64MaterialNum_Curr	        = new long[(int)eMATERIAL_SLOT.MAX];	// 현재 재료 수.
	long[]	_i64MaterialNum_Need	        = new long[(int)eMATERIAL_SLOT.MAX];	// 필요 재료 수.
    /// <summary>
    /// Gold needed for the next awake level. It is compared against the user's money both for the
    /// label colour and before sending.
    /// </summary>
    long    _i64Money_Cost;                         // 강화 비용.

    /// <summary>
    /// Required uniques from the next level's row. Both are set to 0 on Initialize; IsMaterialItem
    /// compares against them.
    /// </summary>
    int[]   _i32ItemUnique_Material         = new int[(int)eMATERIAL_SLOT.MAX];     // 재료 슬롯 데이터 테이블 인덱스.

	/// <summary>
	/// Nonzero only when the item was loaded through OnClick_Hero. SetSelectItem and Initialize set
	/// it back to 0.
	/// </summary>
	long	_i64HeroID					    = 0;		// 현재 장착한 Hero ID.

    #endregion

    #region Public Method

    // 선택한 장비.
    public ITEM GetSelectedItem
    { get { return _clItem_BaseItem; } }

    // 현재 장착한 Hero ID.
    public long i64HeroID
    { get { return _i64HeroID; } }

    // 초기화.
	public void Init( UIForm form )
	{
		// A second call returns here, so controls are bound and slot prefabs are created only once
		// per panel.
		if( _isInit ){ return; }

		_bindUIControls( form );
		_bindUIEvents( form );

		// Runs after binding because _init reads the _trMovePanel that binding sets.
		_init( form );

		_isInit = true;
	}

	void _init( UIForm form )
	{
		for( int i = 0; i < (int)eMATERIAL_SLOT.MAX; ++i )
		{
            if (_clItem_Material[i] == null)
            {
                _clItem_Material[i] = new ITEM();
            }
		}

		// Records the bound panel position as both the base position and the target position.
		_vBasePos = _trMovePanel.localPosition;
		_vTargerPos = _trMovePanel.localPosition;
	}

	// UI Control 초기화.
	void _bindUIControls( UIForm form )
	{
		// All later bindings search under this transform or its children.
		form.BindControl( ref _trMovePanel, "DLG_Awake" );

		// The binding order matches eAWAKE_SLOT: base item, material, stamp, result.
		form.BindControl( _trMovePanel, ref _trInventoryItem[0], "InventoryItem", 0 );
		form.BindControl( _trMovePanel, ref _trInventoryItem[1], "InventoryItem_2", 0 );
		form.BindControl( _trMovePanel, ref _trInventoryItem[2], "InventoryItem_Stamp", 0 );
		form.BindControl( _trMovePanel, ref _trInventoryItem[3], "Output_Slot", 0 );

        for (int i = 0; i < _uiInventoryItem.Length; ++i)
        {
            // Each prefab is put on the EventUI layer, parented to its slot transform and reset in
            // position and rotation.
            GameObject Prefab = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
            Prefab.layer = (int)TsLayer.EventUI;
            Prefab.transform.parent = _trInventoryItem[i];
            Prefab.transform.localPosition = Vector3.zero;
            Prefab.transform.localScale = Vector3.one * 1.54f;
            Prefab.transform.localRotation = Quaternion.AngleAxis(0.0f, Vector3.up);
            _uiInventoryItem[i] = Prefab.GetComponent<UIInventory_Item>();
        }
  
        // Material slot labels and icon are looked up under the material slot transform. Stamp
        // ones are looked up under the stamp transform.
        form.BindControl( _trInventoryItem[1], ref _lbMaterialName[0], "Label_ItemName",         0 );
		form.BindControl( _trInventoryItem[1], ref _lbMaterialCnt[0],  "Label_Num",              0 );
		form.BindControl( _trInventoryItem[1], ref _spMaterialItem_BlockIcon[0], "Sprite_Item",  0 );

		form.BindControl( _trInventoryItem[2], ref _lbMaterialName[1], "Label_StampItemName",    0 );
		form.BindControl( _trInventoryItem[2], ref _lbMaterialCnt[1],  "Label_StampNum",         0 );
		form.BindControl( _trInventoryItem[2], ref _spMaterialItem_BlockIcon[1], "Sprite_Item_Stamp",    0 );

		form.BindControl( _trMovePanel, ref _lbStampExplain, "Caution_Label",                   0 );

		form.BindControl( _trMovePanel, ref _lbAwakeLevel_Cur,  "Label_Level_Before",           0 );
		form.BindControl( _trMovePanel, ref _lbAwakeLevel_Next, "Label_Level_After",            0 );
		form.BindControl( _trMovePanel, ref _lbAwakeEffect,     "Label_Stat",                   0 );
		form.BindControl( _trMovePanel, ref _lbAwakeEffect_Cur, "Label_Stat_Before",            0 );
		form.BindControl( _trMovePanel, ref _lbAwakeEffect_Next,"Label_Stat_After",             0 );
        form.BindControl( _trMovePanel, ref _lbMoney_Cost,      "Label_Awake_Gold",             0 );
        form.BindControl( _trMovePanel, ref _lbMoney_User,      "Label_My_Gold",                0 );

        form.BindControl( _trMovePanel, ref _btnStartAwake,     "Btn_Awake_Start",              0 );
	}
    
	// UI Event 바인딩.
	void _bindUIEvents( UIForm form )
	{
		form.BindEvent( _btnStartAwake,	 new EventDelegate.Callback( _onStartAwake ) );
	}

    public void Initialize()
    {
        // Clears what every slot shows, including the result preview.
        for (int i = 0; i < _uiInventoryItem.Length; ++i)
            _uiInventoryItem[i].Initialize(eEQUIPITEM_POSTYPE.MAX);

        _clItem_BaseItem.Init();

        _clItem_Material[0].Init();
        _clItem_Material[1].Init();

        // A fresh selection has no hero until OnClick_Hero sets one again.
        _i64HeroID = 0;

        _initCost();
        _initMaterialInfo();
        _initMaterialUnique();
    }

    void _initCost()
    {
        _i64Money_Cost = 0;

        _lbMoney_Cost.text = "0";

        // 유저 보유 골드
        _lbMoney_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
    }

    void _initMaterialInfo()
    {
        _i64MaterialNum_Curr[0] = 0;
        _i64MaterialNum_Need[0] = 0;

        _i64MaterialNum_Curr[1] = 0;
        _i64MaterialNum_Need[1] = 0;

        _lbMaterialName[0].text = string.Empty;
        _lbMaterialCnt[0].text = string.Empty;
        _lbMaterialName[1].text = string.Empty;
        _lbMaterialCnt[1].text = string.Empty;

    }

    void _initMaterialUnique()
    {
        for (int i = 0; i < (int)eMATERIAL_SLOT.MAX; ++i)
        {
            _i32ItemUnique_Material[i] = 0;
        }
    }

    /// <summary>
    /// The cost comes from the row for byAwakeLevel + 1; for example, an item at awake level 2 uses
    /// the level 3 row's i64Need_Gold. Without base item info, the cost is reset and the material
    /// labels are recomputed. Without a chosen material, the current counts are also zeroed before
    /// the labels are recomputed.
    /// </summary>
    void _setAwakeCost()
    {
        ITEM_INFO clBaseItem_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clBaseItem_Info == null)
        {
            _initCost();
            _setMaterialInfo();
            return;
        }

        // Validation.
        if (_clItem_Material[(int)eMATERIAL_SLOT.MATERIAL] == null || _clItem_Material[(int)eMATERIAL_SLOT.MATERIAL].i32ItemUnique <= 0)
        {
            _initCost();
            _i64MaterialNum_Curr[(int)eMATERIAL_SLOT.MATERIAL] = 0;
            _i64MaterialNum_Curr[(int)eMATERIAL_SLOT.STAMP] = 0;
            _setMaterialInfo();
            return;
        }

        ITEM_INFO clBaseItem_Info_ = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clBaseItem_Info_ == null)
        {
            return;
        }

        NrTableItem_Awake clTableItem_Awake = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)clBaseItem_Info_.eItemType, (byte)(_clItem_BaseItem.byAwakeLevel + 1));
        if (clTableItem_Awake == null)
        {
            return;
        }

        _i64Money_Cost = clTableItem_Awake.i64Need_Gold;

		string strMoney = StringUtility.ConvertStringToMoney( _i64Money_Cost );

        // When the cost is higher than the user's gold, a red NGUI color tag is put in front of
        // the amount.
        if (_i64Money_Cost > User.Instance.Money())         { strMoney = StringBuilder.StringFormat("{0}{1}", "[ff0000]", strMoney ); }

        _lbMoney_Cost.text = strMoney;
    }

    /// <summary>
    /// The checks run in order: send gate, base item, material chosen, material count, stamp count
    /// (only if a stamp is chosen), gold, then requirement consistency. The first failure shows its
    /// notice and stops.
    /// </summary>
    void _onStartAwake()
    {
        // Pairs with SetSendPacket at the end, which registers this packet ID after sending.
        if (User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_AWAKE_REQ, true) == false)
            return;

        ITEM_INFO clBaseItem_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clBaseItem_Info == null)
        {
            return;
        }

        // 재료가 아직 선택되지 않았을 경우.
        if (_clItem_Material[(int)eMATERIAL_SLOT.MATERIAL].i32ItemUnique <= 0)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("299"), 2.5f, 0);
            return;
        }

        // 아이템 재료가 최대치 이하일 경우.
        if ((_i64MaterialNum_Curr[(int)eMATERIAL_SLOT.MATERIAL] < _i64MaterialNum_Need[(int)eMATERIAL_SLOT.MATERIAL]))
        {
            // Example: the table needs 5 and the chosen material has 3, so the request is refused
            // with a notice.
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f, 0);
            return;
        }

        // 아이템 낙관용 재료가 최대치 이하일 경우.
        if (_clItem_Material[(int)eMATERIAL_SLOT.STAMP].i32ItemUnique > 0 &&  _i64MaterialNum_Curr[(int)eMATERIAL_SLOT.STAMP] < _i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP])
        {
            // The stamp is optional. Its count is checked only when a stamp item has been chosen.
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f, 0);
            return;
        }

        // 강화 비용이 모자랄 때.
        if (_i64Money_Cost > User.Instance.Money())
        {
			// Not enough gold opens a message box that leads to the gold shop tab instead of a
			// notice.
			User.Instance.OpenMessageBox_ForEnterShop( eSTORE_TAP.GOLD );

            return;
        }

        // 낙관용 재료만 선택 했을 경우.
        if ( _i32ItemUnique_Material[(int)eMATERIAL_SLOT.STAMP] > 0 && _i32ItemUnique_Material[(int)eMATERIAL_SLOT.MATERIAL] <= 0 )
        {
            // Refuses when the table gave a stamp requirement but no material requirement.
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2382"), 2.5f, 0);
            return;
        }

        PROTOCOL.GAME.GS_ITEM_AWAKE_REQ clSendPacket = new PROTOCOL.GAME.GS_ITEM_AWAKE_REQ();		
        
        // The hero is looked up from the inventory's equip data rather than taken from _i64HeroID.
        long i64HeroID = User.Instance.ItemInventory.GetEquipHero(_clItem_BaseItem);
        clSendPacket.i64HeroID = i64HeroID;
        // The server is told the base item's position and position type.
        clSendPacket.i16ItemPos = _clItem_BaseItem.i16ItemPos;
        clSendPacket.i16PosType = _clItem_BaseItem.i16PosType;
        clSendPacket.byStamp = _isSelectStamp();

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_AWAKE_REQ, clSendPacket);
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_AWAKE_REQ, 1.0f);
    }

    byte _isSelectStamp()
    {
        // Example: a stamp that needs 2 with 2 chosen gives 1; with no stamp chosen it gives 0.
        if (_clItem_Material[(int)eMATERIAL_SLOT.STAMP].i32ItemUnique > 0 && _i64MaterialNum_Curr[(int)eMATERIAL_SLOT.STAMP] >= _i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP])
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    // 해당 고유번호가 재료 창에 포함된 건지 세팅.
    public bool IsMaterialItem( int i32ItemUnique )
    {
        // Linear check over the two required uniques.
        for (int i = 0; i < (int)eMATERIAL_SLOT.MAX; ++i)
        {
            if (_i32ItemUnique_Material[i] == i32ItemUnique)
            {
                return true;
            }
        }

        return false;
    }

    // 아이템 정보를 세팅.
    public void SetSelectItem(ITEM clItem)
    {
        if (clItem == null)
        {
            return;
        }

        // Both a positive unique and a positive item ID are required; anything else leaves the
        // panel unchanged.
        if (clItem.i32ItemUnique <= 0 || clItem.i64ItemID <= 0)
        {
            return;
        }

        // A plain selection is not tied to a hero.
        _i64HeroID = 0;

        _setSelectItem_byITEM( clItem );
    }

    // 아이템 정보를 세팅.
    private void _setSelectItem_byITEM( ITEM clItem )
    { 
		// 클릭 사운드 출력
		TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );

        // The chosen item is shown in the base slot and stored as the base item before any table
        // lookup. Even if a lookup below fails, the base slot stays filled.
        _uiInventoryItem[(int)eAWAKE_SLOT.BASE_ITEM].SetData(clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
        _clItem_BaseItem.AddItem( clItem );

        // Material, stamp and result slots are cleared because they depend on the new base item.
        for (int i = 1; i < (int)eAWAKE_SLOT.MAX; ++i)
        {
            _uiInventoryItem[i].Initialize(eEQUIPITEM_POSTYPE.MAX);
        }
        
        ITEM_INFO clBaseItem_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( clItem.i32ItemUnique );
        if (clBaseItem_Info == null)
        {
            return;
        }

        // The current row supplies the current effect. The next row (awake level + 1) supplies the
        // requirements and the next effect; an item at level 3 reads rows 3 and 4.
        NrTableItem_Awake clTableItem_Awake       = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)clBaseItem_Info.eItemType, _clItem_BaseItem.byAwakeLevel);
        NrTableItem_Awake clTableItem_Awake_Next  = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)clBaseItem_Info.eItemType, (byte)(_clItem_BaseItem.byAwakeLevel + 1));
        
        if (clTableItem_Awake == null)
        {
            return;
        }

        // 다음 강화 정보가 없을 경우.
        if (clTableItem_Awake_Next == null)
        {
            // Without a next row, no requirements or labels are set, so the material uniques stay
            // as they were.
            return;
        }

        ITEM_INFO clItem_Information = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clTableItem_Awake_Next.i32Need_ItemUnique);
        if (clItem_Information == null)
        {
            return;
        }

        // Recording the unique lets IsMaterialItem recognise this material.
        _i32ItemUnique_Material[(int)eMATERIAL_SLOT.MATERIAL]				= clItem_Information.i32ItemUnique;

        // The needed item's icon is shown as a placeholder until a real material is chosen.
        _spMaterialItem_BlockIcon[(int)eMATERIAL_SLOT.MATERIAL].spriteName   = clItem_Information.strIconFile;
        _spMaterialItem_BlockIcon[(int)eMATERIAL_SLOT.MATERIAL].gameObject.SetActive(true);
        _lbMaterialName[(int)eMATERIAL_SLOT.MATERIAL].text                   = clItem_Information.strName;

        // Counts start at 0 against the table need, so the label reads, for example, "0/5".
        _i64MaterialNum_Curr[(int)eMATERIAL_SLOT.MATERIAL]   = 0;
        _i64MaterialNum_Need[(int)eMATERIAL_SLOT.MATERIAL]   = clTableItem_Awake_Next.i64Need_ItemNum;

		_lbMaterialCnt[(int)eMATERIAL_SLOT.MATERIAL].text                    = StringBuilder.StringFormat( "{0}/{1}",
			_i64MaterialNum_Curr[(int)eMATERIAL_SLOT.MATERIAL],
			_i64MaterialNum_Need[(int)eMATERIAL_SLOT.MATERIAL] );

        ITEM_INFO clItem_Information_Stamp = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clTableItem_Awake_Next.i32Need_StampUnique);
        if (clItem_Information_Stamp == null)
        {
            // Returning here also skips the level and effect labels below.
            return;
        }

        _i32ItemUnique_Material[(int)eMATERIAL_SLOT.STAMP]					= clItem_Information_Stamp.i32ItemUnique;

        _spMaterialItem_BlockIcon[(int)eMATERIAL_SLOT.STAMP].spriteName      = clItem_Information_Stamp.strIconFile;
        _spMaterialItem_BlockIcon[(int)eMATERIAL_SLOT.STAMP].gameObject.SetActive(true);
        _lbMaterialName[(int)eMATERIAL_SLOT.STAMP].text                      = clItem_Information_Stamp.strName;

		_i64MaterialNum_Curr[(int)eMATERIAL_SLOT.STAMP]      = 0;
        _i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP]      = clTableItem_Awake_Next.i64Need_StampNum;

		_lbMaterialCnt[(int)eMATERIAL_SLOT.STAMP].text                       = StringBuilder.StringFormat( "{0}/{1}",
			_i64MaterialNum_Curr[(int)eMATERIAL_SLOT.STAMP],
			_i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP] );

        byte byAwakeLevel_Cur   = _clItem_BaseItem.byAwakeLevel;
        // The maximum awake level is taken from TableItem_Awake_Limit by item grade.
        byte byAwakeLevel_Max   = foundation.NrTSingleton<TableItem_Awake_Limit>.Instance.GetItemLimit(_clItem_BaseItem.byItemGrade);
        byte byAwakeLevel_Next  = (byte)(byAwakeLevel_Cur + 1);

        // Example: a level 3 item with a limit of 10 shows "3/10" before and "4/10" after.
        _lbAwakeLevel_Cur.text      = StringBuilder.StringFormat("{0}/{1}", byAwakeLevel_Cur, byAwakeLevel_Max);
        _lbAwakeLevel_Next.text     = StringBuilder.StringFormat("{0}/{1}", byAwakeLevel_Next, byAwakeLevel_Max);
        _lbAwakeEffect_Cur.text     = clTableItem_Awake.i32Enchant_Value.ToString();
        _lbAwakeEffect_Next.text    = clTableItem_Awake_Next.i32Enchant_Value.ToString();

        // 강화 이펙트 : 물리 달성, 마법 달성.
        _lbAwakeEffect.text = foundation.NrTSingleton<ItemManager>.Instance.GetItemAwakeState(clItem.i32ItemUnique);
    }

    // 영웅의 아이템 슬롯을 클릭 했을 경우.
    public void OnClick_Hero( long i64HeroID, ITEM clItem )
    {
        // Both a nonzero hero ID and an item are required; otherwise nothing changes.
        if( i64HeroID == 0 || clItem == null ){ return; }

        if( clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0L ){ return; }
         
        // Stored before loading so that i64HeroID reports this hero while the item is shown.
        _i64HeroID = i64HeroID;

        _setSelectItem_byITEM( clItem );
    }

    // 재료 아이템 선택했을 때 콜백.
    public void SetMaterialItem(long i64ItemID)
    {
        // The item is looked up in the user's inventory by its ID; an unknown ID changes nothing.
        ITEM clItem = User.Instance.ItemInventory.GetItembyItemID(0, i64ItemID);
        if (clItem == null)
        {
            return;
        }

        _clItem_Material[(int)eMATERIAL_SLOT.MATERIAL].AddItem(clItem);
		// Example: owning 12 when 5 are needed stores 5, so the slot and label never show more
		// than needed.
		if( _clItem_Material[(int)eMATERIAL_SLOT.MATERIAL].i64ItemNum > _i64MaterialNum_Need[(int)eMATERIAL_SLOT.MATERIAL] )
		{
			_clItem_Material[(int)eMATERIAL_SLOT.MATERIAL].i64ItemNum = _i64MaterialNum_Need[(int)eMATERIAL_SLOT.MATERIAL];
		}

        if (_clItem_Material[(int)eMATERIAL_SLOT.MATERIAL] != null)
        {
            // The material fills awake slot 1.
            _uiInventoryItem[(int)eAWAKE_SLOT.MATERIAL_ITEM_1].SetData(_clItem_Material[(int)eMATERIAL_SLOT.MATERIAL], false, false, eEQUIPITEM_POSTYPE.MAX);
        }

        // The order matters: labels first, then the result preview, then the cost, which may
        // recompute labels again.
        _setMaterialInfo();

        _setResultItem(i64ItemID);

        // 강화 비용.
        _setAwakeCost();
    }

    public void SetStampItem(long i64ItemID)
    {
        ITEM clItem = User.Instance.ItemInventory.GetItembyItemID(0, i64ItemID);
        if (clItem == null)
        {
            return;
        }
        
        _clItem_Material[(int)eMATERIAL_SLOT.STAMP].AddItem(clItem);
		// Clamped the same way as the material, using the stamp need.
		if( _clItem_Material[(int)eMATERIAL_SLOT.STAMP].i64ItemNum > _i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP] )
		{
			_clItem_Material[(int)eMATERIAL_SLOT.STAMP].i64ItemNum = _i64MaterialNum_Need[(int)eMATERIAL_SLOT.STAMP];
		}

        if (_clItem_Material[(int)eMATERIAL_SLOT.STAMP] != null)
        {
            _uiInventoryItem[(int)eAWAKE_SLOT.MATERIAL_ITEM_2].SetData(_clItem_Material[(int)eMATERIAL_SLOT.STAMP], false, false, eEQUIPITEM_POSTYPE.MAX);

			// The explanation text changes depending on whether a stamp item is actually present.
			if( _clItem_Material[(int)eMATERIAL_SLOT.STAMP].i32ItemUnique > 0 )
			{
				_lbStampExplain.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2380" );
			}
			else
			{
				_lbStampExplain.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2383" );
			}
        }

        // Only the labels are refreshed; the cost and result preview do not depend on the stamp.
        _setMaterialInfo();
    }

    // 재료 아이템 세팅.
    private void _setMaterialInfo()
    {
        // Rebuilds the name and count labels for both material slots from the chosen items and the
        // next level's row.
        for (int i = 0; i < (int)eMATERIAL_SLOT.MAX; ++i)
        {
            if (_clItem_Material[i] == null)
            {
                continue;
            }

            ITEM_INFO clBaseItem_Info	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
            if (clBaseItem_Info == null)
            {
                continue;
            }

            // If the chosen item has no info, for example after Initialize left a unique of 0, the
            // label shows 0 against the need and the placeholder icon stays visible.
            ITEM_INFO clItem_Information = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_Material[i].i32ItemUnique);
            if (clItem_Information == null)
            {
				_lbMaterialCnt[i].text                                           = StringBuilder.StringFormat( "{0}/{1}",
																								    0,
																                                    _i64MaterialNum_Need[i] );

                _spMaterialItem_BlockIcon[i].gameObject.SetActive(true);
                continue;
            }

            // Need counts are read again from the row for awake level + 1, so they match the
            // current base item.
            NrTableItem_Awake clTableItem_Awake = foundation.NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo( (int)clBaseItem_Info.eItemType, (byte)(_clItem_BaseItem.byAwakeLevel + 1) );
            if (clTableItem_Awake == null)
            {
                continue;
            }
            // A real item is present, so the placeholder icon is hidden.
            _spMaterialItem_BlockIcon[i].gameObject.SetActive(false);
            _lbMaterialName[i].text = clItem_Information.strName;

            // The current count is the chosen item's count, which was already clamped in
            // SetMaterialItem or SetStampItem.
            _i64MaterialNum_Curr[i] = _clItem_Material[i].i64ItemNum;
            
            if( i == (int)eMATERIAL_SLOT.MATERIAL )
			{
				_i64MaterialNum_Need[i] = clTableItem_Awake.i64Need_ItemNum;
			}
			else if( i == (int)eMATERIAL_SLOT.STAMP )
			{
				_i64MaterialNum_Need[i] = clTableItem_Awake.i64Need_StampNum;
			}
                
            // 충분한 재료가 있을 경우.
			if( _i64MaterialNum_Curr[i] >= _i64MaterialNum_Need[i] )
			{
				// Because of clamping, enough material shows as need/need; having 5 when 5 are
				// needed reads "5/5".
				_lbMaterialCnt[i].text					                        = StringBuilder.StringFormat( "{0}/{1}",
																					_i64MaterialNum_Need[i],
																					_i64MaterialNum_Need[i] );
			}
                
            // 재료가 부족할 경우.
			else
			{
				// A shortfall is shown in red; having 3 when 5 are needed shows a red "3/5".
				_lbMaterialCnt[i].text					                        = StringBuilder.StringFormat( "[ff0000]{0}/{1}",
																					_i64MaterialNum_Curr[i],
																					_i64MaterialNum_Need[i] );
			}
        }
    }

    /// <summary>
    /// Builds the result preview from the base item with its awake level raised by one.
    /// </summary>
    private void _setResultItem(long i64ItemID_Material)
    {
        // 재료 양식이 선택되지 않았을 경우.
        if (i64ItemID_Material <= 0)
        {
            // A non-positive material ID empties the result slot.
            _uiInventoryItem[(int)eAWAKE_SLOT.RESULT_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);
            return;
        }

        ITEM_INFO clBaseItem_Information = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clBaseItem_Information == null)
        {
            return;
        }

        // A separate ITEM is filled from the base item and its level is raised, so
        // _clItem_BaseItem keeps its own awake level.
        ITEM clCopyItem = new ITEM();
        clCopyItem.AddItem(_clItem_BaseItem);
        clCopyItem.byAwakeLevel++;

        _uiInventoryItem[(int)eAWAKE_SLOT.RESULT_ITEM].SetData(clCopyItem, false, false, eEQUIPITEM_POSTYPE.MAX);
    }
    #endregion
}
