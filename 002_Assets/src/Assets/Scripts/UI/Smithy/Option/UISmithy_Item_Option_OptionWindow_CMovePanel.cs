/*
 * Drives a smithy panel that rerolls the random options on one item for a material cost. Init
 * binds the controls and events once; Initialize clears the panel for each use. SetSelectItem or
 * OnClick_Hero loads a base item, which looks up the material in the option-change table by item
 * grade, fills the option rows, sets the lock buttons and then computes the cost. SetMaterialItem
 * places the material. The lock buttons and the start button send requests to the server, and
 * SetOptionButton redraws the buttons and cost from an updated item. All of these steps share the
 * base and material item copies, the per-slot flag arrays and the two material counts.
 */
using PROTOCOL;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using foundation;
using PROTOCOL.GAME.ID;

/// <summary>
/// Uses the inherited _trMovePanel, _vBasePos and _vTargerPos from CMovePanel, and sets them once
/// during Init.
/// </summary>
public class UISmithy_Item_Option_OptionWindow_CMovePanel : CMovePanel
{
    /// <summary>
    /// Index of the two item slots shown on the panel. MAX sizes the slot arrays.
    /// </summary>
    public enum eItemSlot
    {
        BASE_ITEM,
        MATERIAL_ITEM,
        MAX
    }

    /// <summary>
    /// Index of the three option rows. The value is also sent as byRandomOptionIndex in the lock
    /// request, and the control names use the index plus one.
    /// </summary>
    public enum eOPTION_SLOT
    {
        OPTION_1,
        OPTION_2,
        OPTION_3,
        MAX
    }

    //---------------------------------------------------------------------------------------------------
    UILabel _lbMaterialName = null;
    UILabel _lbMaterialCnt = null;
    UISprite _spMaterialItem_BlockIcon = null;

    UIButton _btnStartOption = null;
    UIButton _btnOptionInfo = null;

    /// <summary>
    /// Anchor transforms. _bindUIControls creates one inventory-item prefab under each anchor, in
    /// eItemSlot order.
    /// </summary>
    Transform[] _trInventoryItem = new Transform[(int)eItemSlot.MAX];
    UIInventory_Item[] _uiInventoryItem = new UIInventory_Item[(int)eItemSlot.MAX];

    UIButton[] _btnOption_Lock = new UIButton[(int)eOPTION_SLOT.MAX];
    UIButton[] _btnOption_CancelLock = new UIButton[(int)eOPTION_SLOT.MAX];

    UILabel[] _lbOption = new UILabel[(int)eOPTION_SLOT.MAX];
    UILabel[] _lbOption_Value = new UILabel[(int)eOPTION_SLOT.MAX];
    UILabel[] _lbOption_MinMax = new UILabel[(int)eOPTION_SLOT.MAX];

    UISprite[] _spOption_LockIcon = new UISprite[(int)eOPTION_SLOT.MAX];

    /// <summary>
    /// Working copies, filled through AddItem. The base item holds the option values and the
    /// per-option lock state flags that the cost and button logic read.
    /// </summary>
    ITEM _clItem_BaseItem = new ITEM();
    ITEM _clItem_Material = new ITEM();
    /// <summary>
    /// True for each slot whose option type is above zero, as set by _setItemRandomOption. It is
    /// counted both by _setOptionCost and by _initOptionButton.
    /// </summary>
    bool[] _isChangeOption = new bool[(int)eOPTION_SLOT.MAX];
    /// <summary>
    /// False only for an occupied, unlocked slot after _initOptionButton runs. Locked slots and
    /// empty slots stay true. The lock and cancel handlers flip it before the server replies.
    /// </summary>
    bool[] _isUserOptionChange = new bool[(int)eOPTION_SLOT.MAX];

    bool _isInit = false;

    /// <summary>
    /// Need comes from the change table and is indexed by how many options are locked. Curr is the
    /// amount the user owns. _onStartOption compares the values left by the last _setOptionCost.
    /// </summary>
    long _i64MaterialNum_Curr;
    long _i64MaterialNum_Need;
    /// <summary>
    /// Set from the change-table row of the selected item and reset to 0 by Initialize.
    /// IsMaterialItem matches against it.
    /// </summary>
    int _i32ItemUnique_Material;
    /// <summary>
    /// Stays 0 when the item was picked from the inventory, and holds the hero from OnClick_Hero
    /// otherwise. Only the lock request sends it.
    /// </summary>
    long _i64HeroID;

    /// <summary>
    /// Returns the panel's own base-item object, so later AddItem calls show through to the caller.
    /// </summary>
    public ITEM GetSelectedItem
    {
        get
        {
            return _clItem_BaseItem;
        }
    }

    /// <summary>
    /// Runs only once. Controls must be bound before events, which take the bound buttons, and
    /// before _init, which reads _trMovePanel.
    /// </summary>
    public void Init(UIForm form)
    {
        if (_isInit)
        {
            return;
        }

        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);

        _isInit = true;
    }

    void _init(UIForm form)
    {
        // _trMovePanel must already be bound here, so both base and target positions start at its
        // current local position.
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;
    }

    void _bindUIControls(UIForm form)
    {
        // Every later lookup searches under DLG_Option, so it has to be bound first.
        form.BindControl(ref _trMovePanel, "DLG_Option");

        form.BindControl(_trMovePanel, ref _trInventoryItem[(int)eItemSlot.BASE_ITEM], "InventoryItem");
        form.BindControl(_trMovePanel, ref _trInventoryItem[(int)eItemSlot.MATERIAL_ITEM], "InventoryItem_2");

        // Creates one prefab per slot and parents it under the matching anchor, so
        // _uiInventoryItem[i] lines up with _trInventoryItem[i].
        for (int i = 0; i < _uiInventoryItem.Length; ++i)
        {
            GameObject go = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");

            go.layer = (int)TsLayer.EventUI;
            go.transform.parent = _trInventoryItem[i];
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * 1.54f;
            go.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.up);

            _uiInventoryItem[i] = go.GetComponent<UIInventory_Item>();
        }

        // Suffixes are 1-based: slot 0 binds Btn_Lock1, Btn_Cancel1, Label_Option1 and so on.
        for (int i = 0; i < (int)eOPTION_SLOT.MAX; ++i)
        {
            form.BindControl(_trMovePanel, ref _btnOption_Lock[i], MelreLix.StringBuilder.StringFormat("Btn_Lock{0}", i + 1));
            form.BindControl(_trMovePanel, ref _btnOption_CancelLock[i], MelreLix.StringBuilder.StringFormat("Btn_Cancel{0}", i + 1));

            form.BindControl(_trMovePanel, ref _lbOption[i], MelreLix.StringBuilder.StringFormat("Label_Option{0}", i + 1));
            form.BindControl(_trMovePanel, ref _lbOption_Value[i], MelreLix.StringBuilder.StringFormat("Label_Up{0}", i + 1));
            form.BindControl(_trMovePanel, ref _lbOption_MinMax[i], MelreLix.StringBuilder.StringFormat("Label_MinMax{0}", i + 1));
            form.BindControl(_trMovePanel, ref _spOption_LockIcon[i], MelreLix.StringBuilder.StringFormat("Sprite_LockIcon{0}", i + 1));
        }

        form.BindControl(_trMovePanel, ref _lbMaterialName, "Label_ItemName");
        form.BindControl(_trMovePanel, ref _lbMaterialCnt, "Label_Num");
        form.BindControl(_trMovePanel, ref _spMaterialItem_BlockIcon, "Sprite_Item");

        form.BindControl(_trMovePanel, ref _btnStartOption, "Btn_Option_Start");
        form.BindControl(_trMovePanel, ref _btnOptionInfo, "Btn_OptionInfo");
    }

    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnStartOption, _onStartOption);

        // Each slot gets its own handler because the handlers take no arguments.
        form.BindEvent(_btnOption_Lock[(int)eOPTION_SLOT.OPTION_1], _onOptionLock_1);
        form.BindEvent(_btnOption_Lock[(int)eOPTION_SLOT.OPTION_2], _onOptionLock_2);
        form.BindEvent(_btnOption_Lock[(int)eOPTION_SLOT.OPTION_3], _onOptionLock_3);

        form.BindEvent(_btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_1], _onOptionCancelLock_1);
        form.BindEvent(_btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_2], _onOptionCancelLock_2);
        form.BindEvent(_btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_3], _onOptionCancelLock_3);

        form.BindEvent(_btnOptionInfo, _onOptionInfo);
    }

    /// <summary>
    /// Resets both slot views, both item copies and the hero. _initCost reads the inventory count
    /// for the old material unique, but _initMaterialInfo then zeroes both counts and
    /// _initMaterialUnique clears the unique. The panel therefore ends with Curr 0, Need 0, unique
    /// 0 and an empty name.
    /// </summary>
    public void Initialize()
    {
        for (int i = 0; i < _uiInventoryItem.Length; ++i)
        {
            _uiInventoryItem[i].Initialize();
        }

        _clItem_BaseItem.Init();
        _clItem_Material.Init();
        _i64HeroID = 0;

        _initCost();
        _initMaterialInfo();
        _initMaterialUnique();
    }

    /// <summary>
    /// Need becomes 0 and Curr becomes the inventory count of miscellaneous items with the current
    /// material unique.
    /// </summary>
    void _initCost()
    {
        long nCurrCount = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(eItem_Type.ItemType_Miscellaneous, _i32ItemUnique_Material);

        _i64MaterialNum_Need = 0;
        _i64MaterialNum_Curr = nCurrCount;
    }

    /// <summary>
    /// Clears the counts and the name label. The count label and the block icon are left unchanged.
    /// </summary>
    void _initMaterialInfo()
    {
        _i64MaterialNum_Curr = 0;
        _i64MaterialNum_Need = 0;
        _lbMaterialName.text = string.Empty;
    }

    void _initMaterialUnique()
    {
        _i32ItemUnique_Material = 0;
    }

    /// <summary>
    /// Works out Need from how many options are locked. nIndexCnt counts occupied options that are
    /// not user-locked, and nOptionCnt counts occupied slots. Their difference is the locked count,
    /// which indexes i64ItemNum_Need. Afterwards the count label and the placed material stack are
    /// refreshed.
    /// </summary>
    void _setOptionCost()
    {
        ITEM_INFO BaseItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        // Without item info, the counts are reset from the inventory and the material display is
        // refreshed.
        if (null == BaseItemInfo)
        {
            _initCost();
            _setMaterialInfo();
            return;
        }

        // The change-table row is keyed by the base item's grade. It gives both the material
        // unique and the cost per locked count.
        NrTableItem_Option_Change JewellInfo = foundation.NrTSingleton<TableItem_Option_Change>.Instance.GetItem_Option_Change(_clItem_BaseItem.byItemGrade);
        if (null != JewellInfo)
        {
            int nIndexCnt = 0;
            for (int i = 0; i < _clItem_BaseItem._ItemOption.Length; ++i)
            {
                // Lock flags are checked only for indices 0 to 2. An empty option type is skipped
                // before any lock check.
                if (_clItem_BaseItem._ItemOption[i].byOptionType <= 0)
                {
                    continue;
                }

                if (i == 0 && _clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT1_USER_LOCKED))
                {
                    continue;
                }

                if (i == 1 && _clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT2_USER_LOCKED))
                {
                    continue;
                }

                if (i == 2 && _clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT3_USER_LOCKED))
                {
                    continue;
                }

                ++nIndexCnt;
            }

            long nMaterialCnt = 0;
            int nOptionCnt = 0;
            for (int i = 0; i < _isChangeOption.Length; ++i)
            {
                if (_isChangeOption[i])
                {
                    ++nOptionCnt;
                }
            }

            // Example: three options with slot 2 locked gives nIndexCnt 2 and nOptionCnt 3, so the
            // index is 1 and Need is i64ItemNum_Need[1].
            int nOptionIndex = nOptionCnt - nIndexCnt;
            nMaterialCnt = JewellInfo.i64ItemNum_Need[nOptionIndex];
            _i64MaterialNum_Need = nMaterialCnt;

            long nCurrCount = User.Instance.GetItemNumByUnique(JewellInfo.i32ItemUnique_Need);
            _i64MaterialNum_Curr = nCurrCount;
            // If no material is placed, the label shows 0/Need. With enough material, it shows
            // Need/Need and the placed stack is trimmed to Need and redrawn. With too little, it
            // shows Curr/Need under a different colour tag.
            if (_i64MaterialNum_Curr >= _i64MaterialNum_Need)
            {
                if (null == _clItem_Material || _clItem_Material.i32ItemUnique <= 0)
                {
                    _lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[ffffff]{0}/{1}", 0, _i64MaterialNum_Need);
                }
                else
                {
                    _lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", _i64MaterialNum_Need, _i64MaterialNum_Need);

                    _clItem_Material.i64ItemNum = _i64MaterialNum_Need;
                    _uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].SetData(_clItem_Material);
                }
            }
            else
            {
                if (null == _clItem_Material || _clItem_Material.i32ItemUnique <= 0)
                {
                    _lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[ffffff]{0}/{1}", 0, _i64MaterialNum_Need);
                }
                else
                {
                    _lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[ff0000]{0}/{1}", _i64MaterialNum_Curr, _i64MaterialNum_Need);
                }
            }
        }
        else
        {
            // No change-table row exists for this grade, so Curr is forced to 0 after _initCost
            // before the material display is refreshed.
            _initCost();
            _i64MaterialNum_Curr = 0;
            _setMaterialInfo();
            return;
        }
    }

    /// <summary>
    /// Returns early while IsSendPacket reports false for the change reply. It then checks, in
    /// order, the item info, the change-table row, a placed material and enough material, and stops
    /// at the first failure. Only after a send is SetSendPacket called for the reply ID with 1.0f.
    /// </summary>
    void _onStartOption()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_ACK, true))
        {
            return;
        }

        ITEM_INFO BaseItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (null == BaseItemInfo)
        {
            return;
        }

        NrTableItem_Option_Change JewellInfo = foundation.NrTSingleton<TableItem_Option_Change>.Instance.GetItem_Option_Change(_clItem_BaseItem.byItemGrade);
        if (null == JewellInfo)
        {
            return;
        }

        // The two checks show different notify texts, looked up by text key, for 2.5 seconds.
        if ((null == _clItem_Material) || (_clItem_Material.i32ItemUnique <= 0))
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("319"), 2.5f);
            return;
        }

        // Uses the counts left by the last _setOptionCost. If they were never computed, Curr and
        // Need can both be 0, and this check passes.
        if (_i64MaterialNum_Curr < _i64MaterialNum_Need)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f);
            return;
        }

        long i64HeroID = 0;
        // The hero is looked up from the inventory at send time; the lock request sends _i64HeroID
        // instead.
        i64HeroID = User.Instance.ItemInventory.GetEquipHero(_clItem_BaseItem);

        GS_ITEM_RANDOM_OPTION_CHANGE_REQ req = new GS_ITEM_RANDOM_OPTION_CHANGE_REQ();
        req.i64HeroID = i64HeroID;
        req.i16ItemPos = (short)_clItem_BaseItem.i16ItemPos;
        req.i16PosType = (short)_clItem_BaseItem.i16PosType;
        req.i64ItemID = _clItem_BaseItem.i64ItemID;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REQ, req);

        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_ACK, 1.0f);
    }

    /// <summary>
    /// Compares with the unique set by the last item selection. After Initialize that unique is 0,
    /// so an argument of 0 matches.
    /// </summary>
    public bool IsMaterialItem(int i32ItemUnique)
    {
        if (_i32ItemUnique_Material == i32ItemUnique)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rejects null items and items with a non-positive unique or ID. Clearing _i64HeroID marks
    /// this as an inventory pick, unlike OnClick_Hero.
    /// </summary>
    public void SetSelectItem(ITEM clItem)
    {
        if (null == clItem)
        {
            return;
        }

        if (clItem.i32ItemUnique <= 0 ||
            clItem.i64ItemID <= 0)
        {
            return;
        }

        _i64HeroID = 0;

        _setSelectItem_byITEM(clItem);
    }

    /// <summary>
    /// Shows the item and copies it into _clItem_BaseItem, then clears the material slot view. Each
    /// failed table lookup returns early, and the option rows and cost keep their earlier values.
    /// _setItemRandomOption must run before _setOptionCost, because the cost reads _isChangeOption.
    /// </summary>
    void _setSelectItem_byITEM(ITEM clItem)
    {
        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        _uiInventoryItem[(int)eItemSlot.BASE_ITEM].SetData(clItem);

        _clItem_BaseItem.AddItem(clItem);

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        _uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].Initialize();

        ITEM_INFO BaseItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
        if (null == BaseItemInfo)
        {
            return;
        }

        // Reads the grade from _clItem_BaseItem after AddItem has copied the new item in.
        NrTableItem_Option_Change JewellInfo = foundation.NrTSingleton<TableItem_Option_Change>.Instance.GetItem_Option_Change(_clItem_BaseItem.byItemGrade);
        if (null == JewellInfo)
        {
            return;
        }

        ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(JewellInfo.i32ItemUnique_Need);
        if (null == itemInfo)
        {
            return;
        }

        // IsMaterialItem and _initCost both depend on this unique.
        _i32ItemUnique_Material = itemInfo.i32ItemUnique;

        Debug.LogError("_i32ItemUnique_Material = " + _i32ItemUnique_Material);

        // Shows the required material's icon on the block sprite until a material is placed, when
        // _setMaterialInfo hides it.
        _spMaterialItem_BlockIcon.spriteName = itemInfo.strIconFile;

        _spMaterialItem_BlockIcon.gameObject.SetActive(true);

        _lbMaterialName.text = itemInfo.strName;

        _setItemRandomOption(clItem);

        _setOptionCost();
    }

    /// <summary>
    /// Fills one row per entry of _ItemOption. The arrays it indexes hold three entries, so the
    /// item must have at most three options.
    /// </summary>
    void _setItemRandomOption(ITEM clItem)
    {
        ITEM_INFO TableItemInfo = null;

        for (int i = 0; i < clItem._ItemOption.Length; ++i)
        {
            // Every slot is first marked true. _initOptionButton later sets it to false for each
            // occupied slot that is not locked.
            _isUserOptionChange[i] = true;
            if (clItem._ItemOption[i].byOptionType <= 0)
            {
                _isChangeOption[i] = false;
                _lbOption[i].text = string.Empty;
                _lbOption_Value[i].text = string.Empty;
                _lbOption_MinMax[i].text = string.Empty;
            }
            else
            {
                _isChangeOption[i] = true;
                _lbOption[i].text = MelreLix.StringBuilder.StringFormat("{0}{1}", "[008bff]", foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetTextKeyByOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType));
                // Integer option types show the raw value. Other types are converted to a float
                // and shown with one decimal and a percent sign.
                if (foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType))
                {
                    _lbOption_Value[i].text = MelreLix.StringBuilder.StringFormat("{0}{1}", "[008bff]", clItem._ItemOption[i].i32OptionValue);
                }
                else
                {
                    float fValue = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, clItem._ItemOption[i].i32OptionValue);
                    _lbOption_Value[i].text = MelreLix.StringBuilder.StringFormat("{0}{1}%", "[008bff]", fValue.ToString("N1"));
                }

                // The value range comes from the option group found through the item's type and
                // quality level. If any lookup fails, the MinMax label keeps its old text.
                TableItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
                if (null != TableItemInfo)
                {
                    NrTableItem_Option optionInfo = foundation.NrTSingleton<TableItem_Option>.Instance.Get_Item_optionInfo(TableItemInfo.eItemType, TableItemInfo.i32QualityLevel);
                    if (null != optionInfo)
                    {
                        NrTableItem_OptionGroup group = foundation.NrTSingleton<TableItem_OptionGroup>.Instance.GetItem_OptionGroupOptionType(optionInfo.OptionGroupUnique, clItem._ItemOption[i].byOptionType);
                        if (null != group)
                        {
                            int nMin = group.valueMin;
                            int nMax = group.valueMax;
                            // At rank 0 the group's bounds are used as they are. Above rank 0,
                            // each bound goes through GetCalcValueByItemOptionType and then the
                            // rank adjustment, and the result is stored back as an integer.
                            if (clItem.byItemRank > 0)
                            {
                                float fMin = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, nMin);
                                nMin = foundation.NrTSingleton<ItemManager>.Instance.GetItemOptionValueByItemRank(clItem._ItemOption[i].byOptionType, fMin, clItem.byItemRank);
                                float fMax = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, nMax);
                                nMax = foundation.NrTSingleton<ItemManager>.Instance.GetItemOptionValueByItemRank(clItem._ItemOption[i].byOptionType, fMax, clItem.byItemRank);
                            }

                            // Follows the same integer or percent split as the value label.
                            if (foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType))
                            {
                                _lbOption_MinMax[i].text = MelreLix.StringBuilder.StringFormat("[{0}~{1}]", nMin, nMax);
                            }
                            else
                            {
                                float fMin = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, nMin);
                                float fMax = foundation.NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)clItem._ItemOption[i].byOptionType, nMax);
                                _lbOption_MinMax[i].text = MelreLix.StringBuilder.StringFormat("[{0}%~{1}%]", fMin, fMax);
                            }
                        }
                    }
                }
            }
        }

        _initOptionButton();
    }

    /// <summary>
    /// Copies a new item state into the base item when one is given. With null, it re-evaluates the
    /// buttons and cost from the current copy.
    /// </summary>
    public void SetOptionButton(ITEM _Item)
    {
        if (_Item != null)
            _clItem_BaseItem.AddItem(_Item);
        _initOptionButton();
        _setOptionCost();
    }

    /// <summary>
    /// Shows either the lock or the cancel button on each occupied slot, following the item's
    /// per-option user-locked flags, and hides both on empty slots. At least one option must stay
    /// unlocked. When two or more are unlocked, every lock button is enabled again.
    /// </summary>
    void _initOptionButton()
    {
        int nItemOptionCnt = 0;
        for (int i = 0; i < (int)eOPTION_SLOT.MAX; ++i)
        {
            if (_isChangeOption[i])
            {
                ++nItemOptionCnt;
            }
        }

        int nLockCnt = 0;
        for (int i = 0; i < (int)eOPTION_SLOT.MAX; ++i)
        {
            if (_isChangeOption[i])
            {
                if (i == (int)eOPTION_SLOT.OPTION_1)
                {
                    if (_clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT1_USER_LOCKED))
                    {
                        _btnOption_Lock[i].gameObject.SetActive(false);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(true);
                        ++nLockCnt;
                        _isUserOptionChange[i] = true;
                        _spOption_LockIcon[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _btnOption_Lock[i].gameObject.SetActive(true);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(false);
                        _isUserOptionChange[i] = false;
                        _spOption_LockIcon[i].gameObject.SetActive(false);
                    }
                }
                else if (i == (int)eOPTION_SLOT.OPTION_2)
                {
                    if (_clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT2_USER_LOCKED))
                    {
                        _btnOption_Lock[i].gameObject.SetActive(false);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(true);
                        ++nLockCnt;
                        _isUserOptionChange[i] = true;
                        _spOption_LockIcon[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _btnOption_Lock[i].gameObject.SetActive(true);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(false);
                        _isUserOptionChange[i] = false;
                        _spOption_LockIcon[i].gameObject.SetActive(false);
                    }
                }
                else if (i == (int)eOPTION_SLOT.OPTION_3)
                {
                    if (_clItem_BaseItem.IsStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_OPT3_USER_LOCKED))
                    {
                        _btnOption_Lock[i].gameObject.SetActive(false);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(true);
                        ++nLockCnt;
                        _isUserOptionChange[i] = true;
                        _spOption_LockIcon[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _btnOption_Lock[i].gameObject.SetActive(true);
                        _btnOption_Lock[i].isEnabled = true;
                        _btnOption_CancelLock[i].gameObject.SetActive(false);
                        _isUserOptionChange[i] = false;
                        _spOption_LockIcon[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Empty slots hide their lock, cancel and icon, but their _isUserOptionChange
                // stays true from _setItemRandomOption, so the loop below skips them.
                _btnOption_Lock[i].gameObject.SetActive(false);
                _btnOption_CancelLock[i].gameObject.SetActive(false);
                _spOption_LockIcon[i].gameObject.SetActive(false);
            }
        }

        int nOptionCnt = nItemOptionCnt - nLockCnt;
        // Example: three options with two locked gives 3 - 2 = 1, so the last unlocked slot shows
        // its lock button disabled.
        if (nOptionCnt <= 1)
        {
            for (int i = 0; i < _isUserOptionChange.Length; ++i)
            {
                if (false == _isUserOptionChange[i])
                {
                    _btnOption_Lock[i].gameObject.SetActive(true);
                    _btnOption_Lock[i].isEnabled = false;
                    _btnOption_CancelLock[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < (int)eOPTION_SLOT.MAX; ++i)
            {
                _btnOption_Lock[i].isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Hero-equipment counterpart of SetSelectItem. It checks only for zero, so negative values
    /// pass, and it keeps the hero ID for lock requests.
    /// </summary>
    public void OnClick_Hero(long i64HeroID, ITEM clItem)
    {
        if (i64HeroID == 0 || clItem == null)
        {
            return;
        }

        if (clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0)
        {
            return;
        }

        _i64HeroID = i64HeroID;

        _setSelectItem_byITEM(clItem);
    }

    /// <summary>
    /// Only items in the normal inventory can be used. The copy's count is capped at the current
    /// Need; for example, a stack of 10 with Need 3 shows as 3. The material info is refreshed
    /// before the cost.
    /// </summary>
    public void SetMaterialItem(long i64ItemID)
    {
        ITEM clItem = User.Instance.ItemInventory.GetItembyItemID((short)eITEM_POSTYPE.INVEN_NORMAL, i64ItemID);
        if (null == clItem)
        {
            return;
        }

        _clItem_Material.AddItem(clItem);
        if (_clItem_Material.i64ItemNum > _i64MaterialNum_Need)
        {
            _clItem_Material.i64ItemNum = _i64MaterialNum_Need;
        }

        if (null != _clItem_Material)
        {
            // Clears the SELECTED state flag on the panel's copy before the slot shows it.
            _clItem_Material.DelStateAtb((int)eITEM_STATEATB.ITEM_STATEATB_SELECTED);
            _uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].SetData(_clItem_Material);
        }

        _setMaterialInfo();
        _setOptionCost();
    }

    /// <summary>
    /// If the placed material has no item info, as after Init, the label shows 0/Need and the block
    /// icon stays visible. Otherwise the icon is hidden and the name is shown, but only when the
    /// base grade has a change-table row.
    /// </summary>
    void _setMaterialInfo()
    {
        if (null == _clItem_Material)
        {
            return;
        }

        ITEM_INFO BaseItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (null == BaseItemInfo)
        {
            return;
        }

        ITEM_INFO MaterialInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_Material.i32ItemUnique);
        if (null == MaterialInfo)
        {
            _lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", 0, _i64MaterialNum_Need);
            _spMaterialItem_BlockIcon.gameObject.SetActive(true);
            return;
        }

        NrTableItem_Option_Change JewellInfo = foundation.NrTSingleton<TableItem_Option_Change>.Instance.GetItem_Option_Change(BaseItemInfo.byItemGrade);
        if (null == JewellInfo)
        {
            return;
        }

        _spMaterialItem_BlockIcon.gameObject.SetActive(false);

        _lbMaterialName.text = MaterialInfo.strName;
    }

    /// <summary>
    /// The same request serves both lock and unlock; the server receives only the slot index, the
    /// hero and the item position. SetSendPacket is then called for the lock reply with 1.0f.
    /// </summary>
    void _onSendLockReq(eOPTION_SLOT eOptionSlot)
    {
        GS_ITEM_RANDOM_OPTION_LOCK_REQ req = new GS_ITEM_RANDOM_OPTION_LOCK_REQ();
        req.byRandomOptionIndex = (byte)eOptionSlot;
        req.i64HeroID = _i64HeroID;
        req.i16ItemPos = (short)_clItem_BaseItem.i16ItemPos;
        req.i16PosType = (short)_clItem_BaseItem.i16PosType;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_REQ, req);

        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, 1.0f);
    }

    /// <summary>
    /// Flips the flag and swaps the buttons before sending, without waiting for the reply. The
    /// early return shares its check with every other lock and cancel handler.
    /// </summary>
    void _onOptionLock_1()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_1] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_1];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_1].gameObject.SetActive(false);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_1].gameObject.SetActive(true);

        _onSendLockReq(eOPTION_SLOT.OPTION_1);
    }

    void _onOptionLock_2()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_2] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_2];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_2].gameObject.SetActive(false);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_2].gameObject.SetActive(true);

        _onSendLockReq(eOPTION_SLOT.OPTION_2);
    }

    void _onOptionLock_3()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_3] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_3];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_3].gameObject.SetActive(false);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_3].gameObject.SetActive(true);

        _onSendLockReq(eOPTION_SLOT.OPTION_3);
    }

    /// <summary>
    /// Mirrors the lock handler, showing the lock button again and sending the same lock request.
    /// </summary>
    void _onOptionCancelLock_1()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_1] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_1];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_1].gameObject.SetActive(true);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_1].gameObject.SetActive(false);

        _onSendLockReq(eOPTION_SLOT.OPTION_1);
    }

    void _onOptionCancelLock_2()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_2] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_2];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_2].gameObject.SetActive(true);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_2].gameObject.SetActive(false);

        _onSendLockReq(eOPTION_SLOT.OPTION_2);
    }

    void _onOptionCancelLock_3()
    {
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_RANDOM_OPTION_LOCK_ACK, true))
        {
            return;
        }

        _isUserOptionChange[(int)eOPTION_SLOT.OPTION_3] = !_isUserOptionChange[(int)eOPTION_SLOT.OPTION_3];
        _btnOption_Lock[(int)eOPTION_SLOT.OPTION_3].gameObject.SetActive(true);
        _btnOption_CancelLock[(int)eOPTION_SLOT.OPTION_3].gameObject.SetActive(false);

        _onSendLockReq(eOPTION_SLOT.OPTION_3);
    }

    /// <summary>
    /// Needs a selected base item. The info form receives only the item's unique.
    /// </summary>
    void _onOptionInfo()
    {
        if (_clItem_BaseItem.i32ItemUnique <= 0)
        {
            return;
        }

        UISmithy_Item_Option_Info dlg = UIFormManager.Instance.OpenUIForm<UISmithy_Item_Option_Info>("Smithy_Item_Option_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (dlg != null)
        {
            dlg.SetItemOptionInfo(_clItem_BaseItem.i32ItemUnique);
        }
    }
}
