/*
 * Runs the compose panel, which has three item views (base item, material and a preview of the
 * result), a gold cost label and the start button. The base item arrives through SetSelectItem
 * with hero ID 0, or through OnClick_Hero with a hero ID. SetMaterialItem then fills the material
 * slot, builds the preview and recomputes the cost. Pressing start checks the send gate, the
 * evolution group link, the material and the user's gold, then sends an evolution request built
 * from the stored base and material items. Initialize clears all slots and items, the hero ID and
 * the cost between uses.
 */
using UnityEngine;
using System;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using foundation;
using MelreLix;

public class UISmithy_Item_Compose_ComposeWindow_CMovePanel : CMovePanel
{
    public enum eComposeSlot
    {
        BASE_ITEM = 0,
        MATERIAL_ITEM = 1,
        RESULT_ITEM = 2,
        MAX = 3,
    }

    private UILabel _lbMoney_Cost = null;
    private UILabel _lbMoney_User = null;
    private UIButton _btnStartCompose = null;

    private bool _isInit = false;
    /// <summary>
    /// Set by _setComposeCost and compared with the user's money at start; it is 0 when no cost
    /// applies.
    /// </summary>
    private Int64 _i64Money_Cost = 0;

    /// <summary>
    /// Set to 0 by the inventory path and to the given ID by OnClick_Hero, then sent unchanged in
    /// the request.
    /// </summary>
    private Int64 _i64HeroID = 0;

    /// <summary>
    /// Indexed by eComposeSlot, and MAX gives the array size of 3.
    /// </summary>
    private Transform[] _trInventoryItem = new Transform[(int)eComposeSlot.MAX];
	private UIInventory_Item[] _uiInventoryItem = new UIInventory_Item[(int)eComposeSlot.MAX];

    private ITEM _clItem_BaseItem = new ITEM();
    private ITEM _clItem_Material = new ITEM();


    /// <summary>
    /// Guarded by _isInit, so the controls are bound and the item views created only once.
    /// </summary>
    public void Init( UIForm form)
    {
        if (_isInit == true)
            return;

        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);

        _isInit = true;
    }

    private void _init(UIForm form)
    {
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;
    }

    private void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Compose_Start");
        form.BindControl(_trMovePanel, ref _trInventoryItem[(int)eComposeSlot.BASE_ITEM], "InventoryItem", 0);
        form.BindControl(_trMovePanel, ref _trInventoryItem[(int)eComposeSlot.MATERIAL_ITEM], "InventoryItem_2", 0);
        form.BindControl(_trMovePanel, ref _trInventoryItem[(int)eComposeSlot.RESULT_ITEM], "Output_Slot", 0);

        // Creates one item view prefab for each slot, placed at the slot's origin on the event UI
        // layer and scaled by 1.54.
        for (int i = 0; i < _uiInventoryItem.Length; ++i)
        {
            GameObject objInventoryItem = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
            objInventoryItem.layer = (int)TsLayer.EventUI;
            objInventoryItem.transform.parent = _trInventoryItem[i];
            objInventoryItem.transform.localPosition = Vector3.zero;
            objInventoryItem.transform.localScale = Vector3.one * 1.54f;
            objInventoryItem.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);

            _uiInventoryItem[i] = objInventoryItem.GetComponent<UIInventory_Item>();
        }

        form.BindControl(_trMovePanel, ref _lbMoney_Cost, "Label_Consume_Gold", 0);
        form.BindControl(_trMovePanel, ref _lbMoney_User, "Label_My_Gold", 0);
        form.BindControl(_trMovePanel, ref _btnStartCompose, "Btn_Compose_Start", 0);
    }

    private void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnStartCompose, _onStartCompose);
    }

    public void Initialize()
    {
        for (int i = 0; i < _uiInventoryItem.Length; ++i)
        {
            _uiInventoryItem[i].Initialize(eEQUIPITEM_POSTYPE.MAX);
        }

        _clItem_BaseItem.Init();
        _clItem_Material.Init();

        _i64HeroID = 0;

        _initCost();
    }

    /// <summary>
    /// Sets the cost to zero and refreshes the user's gold label.
    /// </summary>
    private void _initCost()
    {
        _i64Money_Cost = 0;
        _lbMoney_Cost.text = "0";
        _lbMoney_User.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
    }

    /// <summary>
    /// The cost is reset unless a base item with known info, a material with an ID above 0 and a
    /// next evolution item all exist. The cost comes from the evolution info of the next item's
    /// group; if that info is missing, the old cost and label stay as they were.
    /// </summary>
    private void _setComposeCost()
    {
        ITEM_INFO clItemInfo_Base = ItemManager.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clItemInfo_Base == null)
        {
            _initCost();
            return;
        }

        if (_clItem_Material == null || _clItem_Material.i64ItemID <= 0)
        {
            _initCost();
            return;
        }

        int i32Next = TableItem_Equipment.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
        ITEM_INFO clItemInfo_NextEvolution = ItemManager.Instance.GetItemInfo(i32Next);

        if (clItemInfo_NextEvolution == null)
        {
            _initCost();
            return;
        }

        NrTableItem_Evolution_Info clItem_Evolution_Info = TableItem_Evolution_Info.Instance.GetItem_Evolution_Info(clItemInfo_NextEvolution.i16EvolutionGroup);
        if (clItem_Evolution_Info != null)
        {
            _i64Money_Cost = clItem_Evolution_Info.i64NeedGold_Compose;
            string strCost = StringUtility.ConvertStringToMoney(_i64Money_Cost);

            // When the cost exceeds the user's gold, the text gets a red color prefix; for
            // example, a cost of 5000 with 3000 gold shows in red.
            if (_i64Money_Cost > User.Instance.Money())
            {
                strCost = StringBuilder.StringFormat("{0}{1}", "[ff0000]", strCost);
            }

            _lbMoney_Cost.text = strCost;
        }
    }

    /// <summary>
    /// The checks run in order, and each failure returns without sending: send gate, base item
    /// info, evolution group link, a picked material (with a notice), then enough gold (offering
    /// the gold shop).
    /// </summary>
    private void _onStartCompose()
    {
        // IsSendPacket gates repeat sends of this request, and SetSendPacket below sets it with
        // the value 1f after each send.
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_EVOLUTION_REQ, true) == false )
            return;

        ITEM_INFO clItemInfo_Base = ItemManager.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clItemInfo_Base == null)
            return;

        NrTableItem_Evolution_Group_Link clItem_Evolution_Group_Link = TableItem_Evolution_Group_Link.Instance.GetItem_Evolution_Group_Link(clItemInfo_Base.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
        if (clItem_Evolution_Group_Link == null)
            return;

        if (_clItem_Material.i32ItemUnique <= 0)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("279"), 2.5f, 0);
            return;
        }

        if (_i64Money_Cost > User.Instance.Money())
        {
            User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
            return;
        }

        // The request carries the slot type, position and ID of both items. Its material hero ID
        // is 0, and the target evolution group comes from the base item's group link.
        GS_ITEM_EVOLUTION_REQ gsPacket = new GS_ITEM_EVOLUTION_REQ();
        gsPacket.i64HeroID = _i64HeroID;
        gsPacket.i16PosType_Dest = _clItem_BaseItem.i16PosType;
        gsPacket.i16ItemPos_Dest = _clItem_BaseItem.i16ItemPos;
        gsPacket.i64ItemID_Dest = _clItem_BaseItem.i64ItemID;
        gsPacket.i64HeroID_Material = 0;
        gsPacket.i16PosType_Material = _clItem_Material.i16PosType;
        gsPacket.i16ItemPos_Material = _clItem_Material.i16ItemPos;
        gsPacket.i64ItemID_Material = _clItem_Material.i64ItemID;
        gsPacket.i16MakeEvolutionGroup = clItem_Evolution_Group_Link.i16MakeEvolutionGroup;

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_EVOLUTION_REQ, gsPacket);
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_EVOLUTION_REQ, 1f);
    }

    public void SetSelectItem(ITEM clItem)
    {
        if (clItem == null)
            return;

        // Items whose unique or instance ID is not above 0 are ignored.
        if (clItem.i32ItemUnique <= 0 || clItem.i64ItemID <= 0 )
            return;

        _i64HeroID = 0;

        _setSelectItem_byITEM(clItem);

    }


    /// <summary>
    /// Shows and copies the base item and clears the material and result views; the stored material
    /// item is not cleared here.
    /// </summary>
    private void _setSelectItem_byITEM(ITEM clItem)
    {
        _uiInventoryItem[(int)eComposeSlot.BASE_ITEM].SetData(clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
        _clItem_BaseItem.AddItem(clItem);
        _uiInventoryItem[(int)eComposeSlot.MATERIAL_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);
        _uiInventoryItem[(int)eComposeSlot.RESULT_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);

        TsAudioManager.Container.RequestAudioClip("UI_COMMON",
                                                                               "BUTTON",
                                                                               "TOUCH",
                                                                               NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }


    public void OnClick_Hero(Int64 i64HeroID, ITEM clItem)
    {
        if (i64HeroID == 0 || clItem == null)
            return;

        if (clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0)
            return;

        // This hero path ignores items below rank 15 and rejects a zero hero ID.
        if (clItem.byItemRank < 15 )
            return;

        _i64HeroID = i64HeroID;
        _setSelectItem_byITEM(clItem);
    }


    public void SetMaterialItem(Int64 i64ItemID)
    {
        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clItemInfo == null)
            return;

        // The material is looked up by the base item's type and the given ID, so it must share
        // that item type.
        ITEM clItemMaterial = User.Instance.ItemInventory.GetItemByItemTypeItemID(clItemInfo.eItemType, i64ItemID);
        _clItem_Material.AddItem(clItemMaterial);

        if(_clItem_Material != null)
        {
            _uiInventoryItem[(int)eComposeSlot.MATERIAL_ITEM].SetData(_clItem_Material, false, false, eEQUIPITEM_POSTYPE.MAX);
        }

        // The preview and the cost are refreshed after every material change.
        _setResultItem(i64ItemID);
        _setComposeCost();
    }

    /// <summary>
    /// An ID of 0 or less clears the preview. Otherwise the preview is a copy of the base item with
    /// the next evolution unique, its grade raised by one, and its rank and transcendence step set
    /// to 0; a grade 3, rank 20 base shows as grade 4, rank 0.
    /// </summary>
    private void _setResultItem(Int64 i64ItemID_Material)
    {
        if (i64ItemID_Material <= 0)
        {
            _uiInventoryItem[(int)eComposeSlot.RESULT_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);
            return;
        }

        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
        if (clItemInfo == null)
            return;

        ITEM clItemResult = new ITEM();
        clItemResult.AddItem(_clItem_BaseItem);

        int i32Next = TableItem_Equipment.Instance.GetNextItemUnique(_clItem_BaseItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
        clItemResult.i32ItemUnique = i32Next;
        clItemResult.byItemGrade += 1;
        clItemResult.byItemRank = 0;
        clItemResult.byTranscendenceStep = 0;

        _uiInventoryItem[(int)eComposeSlot.RESULT_ITEM].SetData(clItemResult, false, false, eEQUIPITEM_POSTYPE.MAX);
        // Hides the item symbol on the preview view.
        _uiInventoryItem[(int)eComposeSlot.RESULT_ITEM].SetActiveItemSymbol(false);
    }

}
