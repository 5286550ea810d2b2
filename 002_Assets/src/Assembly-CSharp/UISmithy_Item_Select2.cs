/*
 * Drives the smithy item-selection screen by wrapping a panel object that Init creates and binds
 * to this form, then handing it tab setup, detail views and item-position lookups. Init must run
 * before Initialize or OpenItemDetailView, because those use the panel without a null check.
 * Initialize also adds a title with a back button whose callback returns the indoor smithy to its
 * main position. Separately, the form fills pooled info for the item-evolution cut scene and
 * forwards option, dismantle and awake results to it, and it maps an item to an inventory tab by
 * its position and item type.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UISmithy_Item_Select2 : UIForm
{
    /// <summary>
    /// Inventory tabs the panel can open on; eMax is not a tab and is returned by GetItemInvenState
    /// when no case matches.
    /// </summary>
    public enum eINVEN_STATE
    {
        eHero,
        eWeapon,
        eDefence,
        eAccessory,
        eCostume,

        eMax,
    }

    /// <summary>
    /// Created once in Init and reused; GetItemPosition is the only caller that tolerates it being
    /// null.
    /// </summary>
    UISmithy_Item_Select2_CMovePanel _uiSmithyItemSelect;

    public UISmithy_Item_Select2()
    { 
    }

    public override void BindUIControls()
    {
    }

    public override void BindUIEvents()
    {
    }

    public override void Init()
    {
        base.Init();
        // Repeated Init calls keep the same panel but bind it to this form again each time.
        if (_uiSmithyItemSelect == null)
        {
            _uiSmithyItemSelect = new UISmithy_Item_Select2_CMovePanel();
        }
        
        _uiSmithyItemSelect.Init(this);
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Back-button callback: after the title step, stops early if the indoor smithy form is not
    /// found, otherwise puts its background and contents back to the main position.
    /// </summary>
    void _onClose()
    {
        base.Close();
        UIFormManager.Instance.MoveBackTitle();
        
        UIIndoorSmithy uiIndoorSmith = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (null == uiIndoorSmith) return;

        uiIndoorSmith.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain);
        uiIndoorSmith.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);

        uiIndoorSmith.AddBackInfo();
    }

    public void AddBackButton()
    {
        // Checked by game object name so repeated Initialize calls, such as from UpdateWindow, do
        // not add a second title or popup entry.
        if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
        {
            UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("231"), _onClose, gameObject.name);
            UIFormManager.Instance.AddUIPopupList(this);
        }
    }

    public void Initialize(eINVEN_STATE eInvenState = eINVEN_STATE.eHero)
    {
        // The panel is shown and set to the requested tab before the smithy's back info and the
        // title are added.
        _uiSmithyItemSelect.ShowDirect();
        _uiSmithyItemSelect.Initialize(eInvenState);

        UIIndoorSmithy uiIndoorSmith = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (uiIndoorSmith != null)
			uiIndoorSmith.AddBackInfo();
        
		AddBackButton();

        // When the smithy was entered through the strengthen shortcut, jumps straight to evolving
        // the stored shortcut item.
        if (uiIndoorSmith != null && uiIndoorSmith.IsShortCutStrength == true)
        {
            _uiSmithyItemSelect.ItemEvolution_ShortCut(User.Instance.ShortCutInfo._Item);
        }

        User.Instance.ShowQuestComplete();
        // Shortcut info is reset after use, so the next Initialize does not repeat the jump.
        User.Instance.ShortCutInfo.Init();
    }

    public void UpdateWindow()
    {
        // Always reopens on the hero tab, whichever tab was shown before.
        Initialize(eINVEN_STATE.eHero);
    }

    public override void CallbackClose()
    {
        UICutScene_ItemMake uiMakeCutScene = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
        // While the item-make cut scene is visible, closing is cancelled: Closing is set back to
        // false and the title's BackClick flag is cleared, so the form stays open.
        if (uiMakeCutScene != null && uiMakeCutScene.Visible == true)
        {
            UIPanelTitle uiTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (uiTitle != null)
                uiTitle.BackClick = false;
            Closing = false;
            return;
        }

        _onClose();
    }

    //*============= 연출 관련 =============*//
    public void StartCutScene(ITEM newItem, short itemType, long i64HeroID, bool isSuccess, COMMON_Type.eSmithyItemType type, byte awakeResult=0)
    {
        UICutScene_ItemEvolution uiItemEvoCutScene = UIFormManager.Instance.OpenUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution", TsLoadRequest.LoadType.None);
        // Nothing is filled when the evolution cut-scene form could not be opened.
        if (uiItemEvoCutScene == null) return;

        ITEM_INFO reqItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(newItem.i32ItemUnique);

        // The pooled info goes back to the pool as soon as SetSmithyScene returns, so the cut
        // scene must not hold on to this object.
        var curRankInfo = Core.Memory.ObjectPools.Acquire<StregnthInfo>();
        curRankInfo.i64HeroID = i64HeroID;
        curRankInfo.ItemUnique = newItem.i32ItemUnique;
        // Rank and ItemGrade are one below the item's grade, e.g. byItemGrade 3 gives 2.
        curRankInfo.Rank = newItem.byItemGrade - 1;
        curRankInfo.ItemIconName = NrTSingleton<ItemManager>.Instance.GetItemIconName(reqItemInfo);

        curRankInfo.Result = isSuccess;
        curRankInfo.ItemType = itemType;
        curRankInfo.ItemGrade = newItem.byItemGrade - 1;

        curRankInfo.i16PosType = newItem.i16PosType;
        curRankInfo.i16ItemPos = newItem.i16ItemPos;
        curRankInfo.SmithyType = type;
        curRankInfo.AwakeReslut = awakeResult;

        uiItemEvoCutScene.SetSmithyScene(curRankInfo);
        Core.Memory.ObjectPools.Release(curRankInfo);
    }

    public void OpenItemDetailView(long i64HeroID, UIInventory_Item uiItem)
    {
        _uiSmithyItemSelect.OpenItemDetailView(i64HeroID, uiItem);
    }

    public int GetItemPosition(int itemunique)
    {
        // Returns 0 when Init has not yet created the panel.
        if (_uiSmithyItemSelect == null)
            return 0;

        return _uiSmithyItemSelect.GetItemPosition(itemunique);
    }

    public eINVEN_STATE GetItemInvenState(ITEM clItem)
    {
        // Missing items or IDs of zero or below fall back to the hero tab, as does item data that
        // cannot be read.
        if (null == clItem || clItem.i64ItemID <= 0)
            return eINVEN_STATE.eHero;

        clDB_ITEM_DATA kItemData = Core.Memory.ObjectPools.Acquire<clDB_ITEM_DATA>();
        NrTSingleton<ItemManager>.Instance.GetDB_ITEM_DATA(clItem, ref kItemData);
        if (null == kItemData)
            return eINVEN_STATE.eHero;

        eINVEN_STATE eInvenState = eINVEN_STATE.eMax;

        eITEM_POSTYPE Postype = (eITEM_POSTYPE)kItemData.i16PosType;
        switch (Postype)
        {
            case eITEM_POSTYPE.HEROEQUIPPED:
                eInvenState = eINVEN_STATE.eHero;
                break;
            // Inventory equipment is sorted by item type, e.g. BOW gives eWeapon and HELMET gives
            // eDefence; unlisted types, or item info that cannot be found, leave eMax.
            case eITEM_POSTYPE.INVEN_EQUIPMENT:
                {
                    ITEM_INFO item = NrTSingleton<ItemManager>.Instance.GetItemInfo(kItemData.i32ItemUnique);

                    if (null == item)
                    {
                        return eInvenState;
                    }

                    eItem_Type type = item.eItemType;
                    switch (type)
                    {
                        case eItem_Type.SWORD:
                        case eItem_Type.ITEMTYPE_EQUIP_MACE:
                        case eItem_Type.ITEMTYPE_EQUIP_STICK:
                        case eItem_Type.BOW:
                        case eItem_Type.STAFF:
                            eInvenState = eINVEN_STATE.eWeapon;
                            break;

                        case eItem_Type.ITEMTYPE_EQUIP_CLOAK:
                        case eItem_Type.HELMET:
                        case eItem_Type.ARMOR:
                        case eItem_Type.BOOTS:
                            eInvenState = eINVEN_STATE.eDefence;
                            break;

                        case eItem_Type.ITEMTYPE_EQUIP_FAIRY:
                        case eItem_Type.ITEMTYPE_EQUIP_MANA:
                            eInvenState = eINVEN_STATE.eAccessory;
                            break;

                        case eItem_Type.ITEMTYPE_GACHA_MONSTER:
                        case eItem_Type.ITEMTYPE_GACHA_AVATAR:
                            eInvenState = eINVEN_STATE.eCostume;
                            break;
                    }

                }
                break;

            // Items equipped on the user go to the accessory tab.
            case eITEM_POSTYPE.USEREQUIPPED:
                eInvenState = eINVEN_STATE.eAccessory;
                break;

            case eITEM_POSTYPE.INVEN_COSTUME:
                eInvenState = eINVEN_STATE.eCostume;
                break;
        }

        Core.Memory.ObjectPools.Release(kItemData);

        return eInvenState;
    }

    /// <summary>
    /// Each of these forwarders looks up the evolution cut-scene form and does nothing when it is
    /// not found.
    /// </summary>
    public void SetItemOptionInfo(ITEM clItem_Before, cl_ITEM_OPTION[] clItemOption_After)
    {
        UICutScene_ItemEvolution itemEvolutionCutScene =
            UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");

        if (null != itemEvolutionCutScene)
            itemEvolutionCutScene.SetItemOptionInfo(clItem_Before, clItemOption_After);
    }

    public void InitListItemDismantleInfo()
    {
        UICutScene_ItemEvolution itemDismantleCutScene =
            UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");

        if (null != itemDismantleCutScene)
            itemDismantleCutScene.InitListItemDismantleInfo();
    }
    
    public void SetItemDismantleInfo(cl_ITEM_DATA _Items, long i64ItemNum_Add)
    {
        UICutScene_ItemEvolution itemDismantleCutScene =
            UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");

        if (null != itemDismantleCutScene)
            itemDismantleCutScene.SetItemDismantleInfo(_Items, i64ItemNum_Add);
    }

    public void SetItemAwakeInfo(bool isUseStamp = false)
    {
        UICutScene_ItemEvolution itemAwakeCutScene =
            UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");

        if (null != itemAwakeCutScene)
            itemAwakeCutScene.SetItemAwakeInfo(isUseStamp);
    }
}
