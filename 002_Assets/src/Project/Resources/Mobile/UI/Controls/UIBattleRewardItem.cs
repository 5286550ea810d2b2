/*
 * Shows one dropped reward. The public SetRewardItem checks a drop and loads it into the stored
 * CDropItemInfo. The private overload then clears the item holder and, by rank or (for other
 * ranks) by item type, spawns an InventoryItem prefab or shows the gold sprite, and writes a
 * colored name label. OnClick opens an equipment detail or item explanation popup for the stored
 * item unless a hero cutscene is showing. SetFinishItemRandomEvent merges a matching item into the
 * stored one and redraws, so all three read the same stored drop.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using MelreLix;

public class UIBattleRewardItem : MonoBehaviour
{
    /// <summary>
    /// Holds the spawned item prefab. Its own UISprite, if it has one, serves as the gold image.
    /// </summary>
    [SerializeField] GameObject _goItem;
    [SerializeField] UILabel _labelItemName;

    [SerializeField] GameObject _goSpecielBonus = null;
    [SerializeField] UISprite _spCardBG;
    /// <summary>
    /// This object lives as long as the component. Each accepted drop resets it with Init and
    /// refills it with SetData, and the field is never pointed at the caller's object.
    /// </summary>
    CDropItemInfo _tDropItemInfo = new CDropItemInfo();

    public void SetRewardItem(CDropItemInfo dropItemInfo, bool bShowCardBG = true)
    {
        // A null drop is ignored, leaving whatever the previous call displayed.
        if (dropItemInfo == null)
            return;

        // A unique or a drop count of zero or below is logged and ignored, so the stored drop and
        // the display stay as they were.
        if (dropItemInfo.tItem.i32ItemUnique <= 0 || dropItemInfo.i64ItemNum <= 0)
        {
            Debug.LogError(" return : " + dropItemInfo.tItem.i32ItemUnique + " , " + dropItemInfo.tItem.i64ItemNum);
            
            return;
        }

        // The background is toggled only for drops that pass the checks above; a rejected drop
        // leaves it as before.
        _spCardBG.gameObject.SetActive(bShowCardBG);
        _tDropItemInfo.Init();
        _tDropItemInfo.SetData(dropItemInfo);

        SetRewardItem();
    }

    /// <summary>
    /// Rebuilds the view from _tDropItemInfo alone, so it can run again after the stored item
    /// changes. Each pass clears the holder first, then picks a layout by rank and, for other
    /// ranks, by item type.
    /// </summary>
    private void SetRewardItem()
    {
        if (_goSpecielBonus != null)
        {
            _goSpecielBonus.SetActive(false);
        }

        // Destroy is deferred to the end of the frame, so childCount stays fixed during the loop
        // and every index stays valid. The old children still exist, beside the new prefab, until
        // the frame ends.
        if (_goItem.transform.childCount > 0)
        {
            for (int i = 0; i < _goItem.transform.childCount; ++i)
            {
                GameObject.Destroy(_goItem.transform.GetChild(i).gameObject);
            }
        }

        // The holder's sprite starts hidden on every pass; only the gold branch with unique 999999
        // shows it again.
        UISprite moneyImage = _goItem.GetComponent<UISprite>();
        if (moneyImage != null)
        {
            moneyImage.enabled = false;
        }

        // An unknown unique stops here, with the holder emptied and the name label still showing
        // the previous text.
        ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);
        if (itemInfo == null)
            return;

        // The three listed ranks share one layout: an InventoryItem prefab under the holder plus
        // the item name. Any other rank falls through to the type checks in default.
        switch (itemInfo.GetItemRankType())
        {
            case eITEM_RANK_TYPE.NORMAL:
                {
                    GameObject item = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                    // Assigning the parent keeps the world transform, so local position and scale
                    // are reset afterwards to place the prefab at the holder's origin and scale.
                    item.transform.parent = _goItem.transform;

                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    if (_goItem != null)
                    {
                        UIInventory_Item uiInventory_Item = item.GetComponent<UIInventory_Item>();
                        if (uiInventory_Item != null)
                        {
                            uiInventory_Item.SetData(_tDropItemInfo.tItem, false, false, eEQUIPITEM_POSTYPE.INVALID);
                            uiInventory_Item.HideNewImage();
                        }
                    }

                    ITEM_INFO itemInfo_1 = NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

                    
                    // The bracketed hex prefix is an NGUI color tag: names use fff1da and gold
                    // amounts use f9c100.
                    _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", itemInfo_1.strName);
                }
                break;

            case eITEM_RANK_TYPE.UNCOMMNMON:
                {
                    GameObject item = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                    item.transform.parent = _goItem.transform;

                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    if (_goItem != null)
                    {
                        UIInventory_Item uiInventory_Item = item.GetComponent<UIInventory_Item>();
                        if (uiInventory_Item != null)
                        {
                            uiInventory_Item.SetData(_tDropItemInfo.tItem, false, false, eEQUIPITEM_POSTYPE.INVALID);
                            uiInventory_Item.HideNewImage();
                        }
                    }

                    ITEM_INFO itemInfo_1 = NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

                    if (itemInfo_1 != null)
                    {
                        _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", itemInfo_1.strName);
                    }

                }
                break;

            case eITEM_RANK_TYPE.RARE:
                {
                    GameObject item = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                    item.transform.parent = _goItem.transform;

                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;

                    if (_goItem != null)
                    {
                        UIInventory_Item uiInventory_Item = item.GetComponent<UIInventory_Item>();
                        if (uiInventory_Item != null)
                        {
                            uiInventory_Item.SetData(_tDropItemInfo.tItem, false, false, eEQUIPITEM_POSTYPE.INVALID);
                            uiInventory_Item.HideNewImage();
                        }
                    }

                    ITEM_INFO itemInfo_1 = NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

                    if (itemInfo_1 != null)
                    {
                        _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", itemInfo_1.strName);
                    }

                }
                break;

            default:
                {
                    // For gold, only unique 999999 draws anything: the sprite, plus the amount
                    // formatted by ConvertStringToMoney with Gold appended. Any other gold unique
                    // leaves the holder empty and the label unchanged.
                    if (itemInfo.eItemType == eItem_Type.GOLD)
                    {
                        if (_tDropItemInfo.tItem.i32ItemUnique == 999999)
                        {
                            if (moneyImage != null)
                            {
                                moneyImage.enabled = true;
                            }

                            _labelItemName.text = MelreLix.StringBuilder.StringFormat("[f9c100]{0} Gold", MelreLix.StringUtility.ConvertStringToMoney(_tDropItemInfo.i64ItemNum));
                        }
                    }
                    else if (itemInfo.eItemType == eItem_Type.RUNE)
                    {
                        // Runes spawn no prefab; only the label is set, from the text table entry
                        // named by the rune info. Nothing changes if the rune is missing.
                        NrTableRune_Info runeInfo = NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(_tDropItemInfo.tItem.i32ItemUnique);

                        if (runeInfo != null)
                        {
                            _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", NrTSingleton<TableText>.Instance.GetText(runeInfo.strTextTypeName, runeInfo.strTextKeyName));                            
                        }
                    }
                    else if (itemInfo.eItemType == eItem_Type._CASH_DOTEVIL)
                    {
                        GameObject item = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                        item.transform.parent = _goItem.transform;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;

                        if (_goItem != null)
                        {
                            UIInventory_Item uiInventory_Item = item.GetComponent<UIInventory_Item>();
                            if (uiInventory_Item != null)
                            {
                                // Unlike the ranked cases, this writes the drop count into the
                                // item's own count before SetData.
                                _tDropItemInfo.tItem.i64ItemNum = _tDropItemInfo.i64ItemNum;
                                uiInventory_Item.SetData(_tDropItemInfo.tItem, false, false, eEQUIPITEM_POSTYPE.INVALID);
                                uiInventory_Item.HideNewImage();
                            }
                        }

                        ITEM_INFO itemInfo_1 = NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

                        if (itemInfo_1 != null)
                        {
                            _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", itemInfo_1.strName);
                        }

                    }
                    else if (itemInfo.eItemType == eItem_Type.ELEMENTPOISION || itemInfo.eItemType == eItem_Type.AMULET)
                    {
                        GameObject item = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem");
                        item.transform.parent = _goItem.transform;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;

                        if (_goItem != null)
                        {
                            UIInventory_Item uiInventory_Item = item.GetComponent<UIInventory_Item>();
                            if (uiInventory_Item != null)
                            {
                                // As in the cash case, the drop count is copied into the item
                                // before it is shown.
                                _tDropItemInfo.tItem.i64ItemNum = _tDropItemInfo.i64ItemNum;
                                uiInventory_Item.SetData(_tDropItemInfo.tItem, false, false, eEQUIPITEM_POSTYPE.INVALID);
                                uiInventory_Item.HideNewImage();
                            }
                        }
                        ITEM_INFO itemInfo_1 = NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

                        if (itemInfo_1 != null)
                        {
                            _labelItemName.text = MelreLix.StringBuilder.StringFormat("[fff1da]{0}", itemInfo_1.strName);
                        }
                    }
                    else
                    {
                        // Any other type is only logged, and the holder stays empty.
                        Debug.LogError("switch(eItemType) Default!:" + itemInfo.eItemType);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// This method is private and not called here, so it can only be reached by name, as with
    /// NGUI's OnClick message. Renaming it stops the popup.
    /// </summary>
    private void OnClick()
    {
        // Taps are ignored while either hero cutscene form is active in the hierarchy.
        UICutScene_HeroHire uiHeroHire = UIFormManager.Instance.FindUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire");
        if(uiHeroHire != null && uiHeroHire.gameObject.activeInHierarchy == true)
        {
            return;
        }

        UICutScene_HeroGet uiHeroGet = UIFormManager.Instance.FindUIForm<UICutScene_HeroGet>("Lobby_Direct_HeroGet");
        if (uiHeroGet != null && uiHeroGet.gameObject.activeInHierarchy == true)
        {
            return;
        }

        ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_tDropItemInfo.tItem.i32ItemUnique);

        if (itemInfo == null)
        {
            return;
        }

        // Items with this attribute bit set open no popup.
        if (itemInfo.IsItemAtb(549755813888L))
        {
            return;
        }


        // Equipment opens the detail view in REWARD state, with the slot derived from the item
        // type. Everything else opens the explanation popup by unique.
        if (itemInfo.IsEquipItem())
        {
            eEQUIPITEM_POSTYPE posType = Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType);

            UIItemDetailViewManager window = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if(null != window)
            {
                window.SetInfo(_tDropItemInfo.tItem, posType, eWEAPON_TYPE.WEAPON_NONE, UIItemDetailViewManager.eWINDOW_STATE.REWARD, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.BATTLE_RESULT_REWARD);
                window.ShowHideNewAndLock(0, false);
            }
        }
        else
        {
            UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiItemExplain != null)
            {
                uiItemExplain.SetItemInfoByItemUnique(_tDropItemInfo.tItem.i32ItemUnique, 0);
            }
        }
    }

    /// <summary>
    /// Returns false for a null argument or for an item whose unique differs from the stored one,
    /// so one result can be offered to every reward item and only the match takes it. On a match,
    /// _Item goes through AddItem on the stored item and the view is rebuilt.
    /// </summary>
    public bool SetFinishItemRandomEvent(ITEM_INFO _ItemInfo, ITEM _Item)
    {
        if (_ItemInfo == null || _Item == null)
        {
            return false;
        }
        if (_ItemInfo.i32ItemUnique != _tDropItemInfo.tItem.i32ItemUnique)
        {
            return false;
        }
        _tDropItemInfo.tItem.AddItem(_Item);

        SetRewardItem();
        return true;

    }

    /// <summary>
    /// Turns the effect half a turn about the vertical axis, then reparents it. Scale and position
    /// are set after parenting, so they are local to the parent (45 units up), and render queue
    /// 2000 is applied.
    /// </summary>
    void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = new Vector3(0, 45, 0);
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 2000);
    }
}
