/*
 * Drives one sale slot of a secret store list. SetItemInfo looks up a user store entry in the
 * secret store item table, the item manager and the discount table, then fills in the name, the
 * item icon, the currency sprite, the original and discounted prices, the best marker and the
 * bought state. The discounted price and the currency kind are kept in fields and read again when
 * the buy button is clicked, so a slot must be filled by SetItemInfo before a click carries
 * meaningful values. A positive discount rank spawns a looping effect, which a creation callback
 * places and layers; every reset or refill destroys the previous effect first. Clicking buy opens
 * a smithy detail form for gems and enhance materials and a general item detail popup for anything
 * else, both in purchase mode.
 */
using MelreLix;
using Core;
using foundation;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using UnityEngine;

public class UISecretStore_SaleItem : MonoBehaviour
{
    public enum eCOST_KIND : int
    {
        GOLD,
        HEARTS
    }

    [SerializeField]
    private UILabel _lbItemName;
    [SerializeField]
    private Transform _trItem;
    [SerializeField]
    private UISprite _spItemPriceType;
    [SerializeField]
    private UILabel _lbItemPrice_Before;
    [SerializeField]
    private UILabel _lbItemPrice_After;
    [SerializeField]
    private UILabel _lbBest;
    [SerializeField]
    private UIButton _btnBuy;
    [SerializeField]
    private Transform _trBuy_Complete;

    /// <summary>
    /// Item icon created in Awake under _trItem; it stays null if _trItem is not assigned.
    /// </summary>
    private UIInventory_Item _uiItem;
    /// <summary>
    /// The slot's own entry object, created once in Awake and refilled on each SetItemInfo; its
    /// StoreIndex and ListIndex drive the table lookups and the buy request.
    /// </summary>
    private USER_SECRET_STORE_ITEM _clUserSecretStoreItem;
    private ITEM_INFO _clItemInfo;
    /// <summary>
    /// Discount rank effect currently shown, destroyed before any new one is made or when the slot
    /// is reset.
    /// </summary>
    private SFXEffect _sfxEffectSaleRank;
    /// <summary>
    /// Price after the discount percentage is applied, handed to the purchase popup; it is 0 after
    /// every reset.
    /// </summary>
    private long _i64Cost_After;
    /// <summary>
    /// Currency of the price, taken from the discount row's cost type; a reset sets it back to
    /// GOLD.
    /// </summary>
    private UISecretStore_Reset.eCOST_KIND _eCostKind;

    private void Awake()
    {
        // Creates the icon only once, and only when an anchor transform is assigned.
        if (null == _uiItem && null != _trItem)
        {
            GameObject goItem = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _trItem, false);
            goItem.transform.localPosition = Vector3.zero;
            _uiItem = goItem.GetComponent<UIInventory_Item>();
            _uiItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
        }
        // Clearing first leaves exactly one buy handler, even if the delegate list already held
        // entries from the prefab.
        _btnBuy.onClick.Clear();
        _btnBuy.onClick.Add(new EventDelegate(_onClick_Buy));
        // These holders are reused for the whole life of the component; _initialize calls Init and
        // OnAcquire on them, so Awake must run before Initialize or SetItemInfo.
        _clUserSecretStoreItem = new USER_SECRET_STORE_ITEM();
        _clItemInfo = new ITEM_INFO();
    }

    private void _initialize()
    {
        if (null != _uiItem)
        {
            _uiItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
        }

        _clItemInfo.Init();
        _clUserSecretStoreItem.OnAcquire();

        // Removes the previous rank effect so that a reused slot does not keep a glow from an
        // earlier entry.
        if (null != _sfxEffectSaleRank)
        {
            GameObject.DestroyImmediate(_sfxEffectSaleRank.gameObject);
        }
        _i64Cost_After = 0;
        _eCostKind = UISecretStore_Reset.eCOST_KIND.GOLD;
    }

    public void Initialize()
    {
        _initialize();
    }

    public void SetItemInfo(USER_SECRET_STORE_ITEM clUserSecretStoreItem) 
    {
        // Every refill starts from a cleared state, and the early returns below leave the slot in
        // that state when the entry, its table row or its item info is missing.
        Initialize();

        if (null == clUserSecretStoreItem)
        {
            Initialize();
            return;
        }

        // Fills the holder created in Awake through Set; the lookups below and the buy handler
        // read the holder, not the argument.
        _clUserSecretStoreItem.Set(clUserSecretStoreItem);
        TableItem_SecretStore _tableSecretStore = NrTSingleton<TableItem_SecretStore>.Instance;
        NrTableItem_SecretStore secretStore = _tableSecretStore.GetItem_SecretStore(_clUserSecretStoreItem.StoreIndex);

        //비밀 상점 상품 테이블 정보를 얻지 못하였음
        if (null == secretStore)
        {
            _initialize();
            return;
        }

        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(secretStore.i32ItemUnique);

        //아이템 정보가 없음
        if (null == itemInfo)
        {
            _initialize();
            return;
        }
        _clItemInfo.SetItemInfo(ref itemInfo);

        _lbItemName.text = _clItemInfo.strName;

        // The pooled ITEM carries only the unique id, count and grade for the SetData call and is
        // released straight after.
        ITEM item = Core.Memory.ObjectPools.Acquire<ITEM>();
        item.i32ItemUnique = secretStore.i32ItemUnique;
        item.i64ItemNum = secretStore.i64ItemNum;
        item.byItemGrade = itemInfo.byItemGrade;
        _uiItem.SetData(item, false, false, eEQUIPITEM_POSTYPE.MAX);

        Core.Memory.ObjectPools.Release(item);

        TableSecretStore_Discount _tableDiscountSecretStore = NrTSingleton<TableSecretStore_Discount>.Instance;
        NrTableSecretStore_Discount discountSecretStore = _tableDiscountSecretStore.GetSecretStore_Discount(_clUserSecretStoreItem.StoreDisIndex);

        // With no discount row, this call leaves the price labels, the buy button, the best marker
        // and the effect untouched.
        if (null != discountSecretStore)
        {
            _i64Cost_After = 0;
            long i64CostBefore = 0;
            switch (discountSecretStore.eCostItemType)
            {
                case eSecretStoreCostItemType.GOLD:
                    {
                        _eCostKind = UISecretStore_Reset.eCOST_KIND.GOLD;
                        _spItemPriceType.spriteName = "icon_gold";
                        // With a discount, the full cost goes to the before label and is reduced
                        // below; without one, the before price stays 0 so that label gets hidden.
                        if (_clUserSecretStoreItem.StoreDis > 0)
                        {
                            i64CostBefore = secretStore.GoldCost;
                            _i64Cost_After = secretStore.GoldCost;
                        }
                        else
                        {
                            i64CostBefore = 0;
                            _i64Cost_After = secretStore.GoldCost;
                        }
                    }
                    break;
                case eSecretStoreCostItemType.HEART:
                    {
                        _eCostKind = UISecretStore_Reset.eCOST_KIND.HEARTS;
                        _spItemPriceType.spriteName = "Win_I_Hearts";
                        // Same split as the gold case, using the heart cost.
                        if (_clUserSecretStoreItem.StoreDis > 0)
                        {
                            i64CostBefore = secretStore.HeartCost;
                            _i64Cost_After = secretStore.HeartCost;
                        }
                        else
                        {
                            i64CostBefore = 0;
                            _i64Cost_After = secretStore.HeartCost;
                        }
                    }
                    break;
            }
            if (_clUserSecretStoreItem.StoreDis > 0)
            {
                // StoreDis is a percentage. For a cost of 999 with StoreDis 15: 999 * 0.15 =
                // 149.85, the cast truncates it to 149, and the shown price is 850.
                _i64Cost_After -= (long)(_i64Cost_After * ((double)_clUserSecretStoreItem.StoreDis * 0.01));
            }

            // A bought entry swaps the buy button for the completed marker.
            if (0 < _clUserSecretStoreItem.byIsBuy)
            {
                _btnBuy.gameObject.SetActive(false);
                _trBuy_Complete.gameObject.SetActive(true);
            }
            else
            {
                _btnBuy.gameObject.SetActive(true);
                _trBuy_Complete.gameObject.SetActive(false);
            }

            _lbItemPrice_After.text = StringUtility.ConvertStringToMoney(_i64Cost_After);

            // The before label appears only when a discount set a positive original cost.
            if (0 < i64CostBefore)
            {
                _lbItemPrice_Before.text = StringUtility.ConvertStringToMoney(i64CostBefore);
                _lbItemPrice_Before.gameObject.SetActive(true);
            }
            else
            {
                _lbItemPrice_Before.gameObject.SetActive(false);
            }
            // The best marker follows the store row's byIsBest flag.
            _lbBest.gameObject.SetActive(0 < secretStore.byIsBest ? true : false);

            //할인 등급에 따라 UI 연출
            _setDiscountRankEffect(discountSecretStore.i32DisRank);
        }
    }

    /// <summary>
    /// Replaces the rank effect. The old one is destroyed, and only a rank above zero creates a new
    /// one through EffectManager, with _itemGradeCallback placing it once it exists.
    /// </summary>
    private void _setDiscountRankEffect(Int32 i32DiscountRank)
    { 
        //기존 연출 제거
        if (null != _sfxEffectSaleRank)
        {
            GameObject.DestroyImmediate(_sfxEffectSaleRank.gameObject);
        }

        //할인 등급에 따른 UI 연출 보여줌
        if (0 < i32DiscountRank)
        {
            string strEffectCode = _getDiscountRankCode(i32DiscountRank);

            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(gameObject, strEffectCode);

            _sfxEffectSaleRank = EffectManager.Instance.CreateEffect(baseData, _itemGradeCallback);
        }
        else
        {
            if (null != _sfxEffectSaleRank)
            {
                GameObject.DestroyImmediate(_sfxEffectSaleRank.gameObject);
            }
        }
    }

    /// <summary>
    /// Ranks 1 to 3 map to looping card effect codes; any other rank returns string.Empty.
    /// </summary>
    private string _getDiscountRankCode(Int32 i32DiscountRank)
    {
        switch (i32DiscountRank)
        {
            case 1:
                {
                    return "FX_UI_CARD_PURPLELOOP";
                }
            case 2:
                {
                    return "FX_UI_CARD_REDLOOP";
                }
            case 3:
                {
                    return "FX_UI_CARD_YELLOWLOOP";
                }
        }

        return string.Empty;
    }

    /// <summary>
    /// Runs when EffectManager creates the rank effect. It parents the effect to the base data's
    /// parent object, fits its scale and offset to the slot, moves the whole hierarchy to the UI
    /// layer, then adjusts named children.
    /// </summary>
    private void _itemGradeCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1.14f, 1.07f, 1);
        sfxEffect.transform.localPosition = new Vector3(1, 3, 0);
        sfxEffect.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.UI);

        Transform trEffectChild;

        // Each named child is looked up under the effect, and any child that is not found is
        // skipped below.
        trEffectChild = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_glow01");
        Transform trDeleteEffect = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_glow_line");
        Transform trDeleteEffect2 = ScreenUtility.GetChild(sfxEffect.transform, "fx_pt_aura");
        Transform trDeleteEffect3 = ScreenUtility.GetChild(sfxEffect.transform, "fx_pt_aura01");
        Transform trDeleteEffect4 = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_glow04");
        Transform trDeleteEffect5 = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_front_mask");
        Transform trDeleteEffect6 = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_glow_line01");




        // These render queue values are set on sharedMaterial, so they apply to every renderer
        // that shares the material, not only to this slot.
        if (null != trEffectChild)
        {
            Renderer _renderer = trEffectChild.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3008;
            }
        }
        if (null != trDeleteEffect)
        {
            Renderer _renderer = trDeleteEffect.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3014;
            }
        }
        if (null != trDeleteEffect2)
        {
            Renderer _renderer = trDeleteEffect2.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3006;
            }
        }
        if (null != trDeleteEffect3)
        {
            Renderer _renderer = trDeleteEffect3.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3008;
            }
        }
        if (null != trDeleteEffect4)
        {
            Renderer _renderer = trDeleteEffect4.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3009;
            }
        }

        // This child is hidden rather than given a new render queue.
        if (null != trDeleteEffect5)
        {
            trDeleteEffect5.gameObject.SetActive(false);
        }

        if (null != trDeleteEffect6)
        {
            Renderer _renderer = trDeleteEffect6.gameObject.GetComponent<Renderer>();
            if (null != _renderer)
            {
                _renderer.sharedMaterial.renderQueue = 3014;
            }
        }
    }

    #region EVENT_HANDLER

    /// <summary>
    /// Opens a purchase popup for the slot, passing the ListIndex, _i64Cost_After and _eCostKind
    /// left by the last SetItemInfo.
    /// </summary>
    private void _onClick_Buy()
    {
        // A slot whose StoreIndex is 0 or less ignores the click.
        if (null == _clUserSecretStoreItem || 0 >= _clUserSecretStoreItem.StoreIndex)
            return;

        // Stops here when User.Instance.IsSendPacket returns false for the buy request id.
        if (false == User.Instance.IsSendPacket(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, true)) return;
        TableItem_SecretStore _tableSecretStore = NrTSingleton<TableItem_SecretStore>.Instance;
        // The table row and the item info are looked up again from StoreIndex; if either is
        // missing, no popup opens.
        NrTableItem_SecretStore secretStore = _tableSecretStore.GetItem_SecretStore(_clUserSecretStoreItem.StoreIndex);
        if (null != secretStore)
        {
            ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(secretStore.i32ItemUnique);
            if (null != itemInfo)
            {

                // Gems and enhance materials go to the smithy detail form, which takes the item
                // unique and count directly.
                if (itemInfo.eItemType == eItem_Type.JEWELRY_GEM || itemInfo.eItemType == eItem_Type.ENHENCE_MATERIAL)
                {
                    UISmithyItemDetail _smithyItemDetail = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    
                    if (null != _smithyItemDetail)
                    {
                        _smithyItemDetail.SetData_ForBuy(_clUserSecretStoreItem.ListIndex, itemInfo.i32ItemUnique, secretStore.i64ItemNum, _i64Cost_After, _eCostKind);
                    }
                }
                else
                {
                    UIItemDetailViewManager _uiForm = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");

                    if (null != _uiForm)
                    {
                        // The item view receives a pooled ITEM with rank 0 and the store count,
                        // and the ITEM is released right after SetItemInfo_ForBuy.
                        ITEM item = Core.Memory.ObjectPools.Acquire<ITEM>();
                        item.i32ItemUnique = itemInfo.i32ItemUnique;
                        item.byItemGrade = itemInfo.byItemGrade;
                        item.byItemRank = 0;
                        item.i64ItemNum = secretStore.i64ItemNum;

                        _uiForm.SetItemInfo_ForBuy(item, _clUserSecretStoreItem.ListIndex, _i64Cost_After, _eCostKind);
                        Core.Memory.ObjectPools.Release(item);
                    }
                }
            }
        }
    }
    #endregion



}
