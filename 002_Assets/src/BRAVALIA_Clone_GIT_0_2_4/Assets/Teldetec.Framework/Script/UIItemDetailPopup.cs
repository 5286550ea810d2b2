/*
 * Builds and fills a detail popup for one inventory item on an NGUI form. SetControls must run
 * first: it creates the popup prefab once, parents it under the form, and binds labels, sprites
 * and buttons by child name, so every other method relies on those fields. SetInfo then loads the
 * item into the popup's own ITEM. It picks button captions, enabled states and positions from the
 * window state and the hero equip check, and fills in the name, stats, icons, price and new/lock
 * markers. Button clicks leave the popup only through caller-supplied delegates, and each click is
 * skipped when its delegate is unset.
 */
using System;
using System.Runtime.CompilerServices;
using MelreLix;
using Teldetec.COMMON;
using UnityEngine;
using foundation;

public class UIItemDetailPopup
{
    /// <summary>
    /// Callback for the first equip button. It receives the popup's stored item and the position
    /// type given to the latest SetInfo call. It is set only through SetInfo's last argument, so
    /// each call replaces the previous one.
    /// </summary>
    public delegate void DelegateButtonClick(ITEM item, eEQUIPITEM_POSTYPE eEquipItemPosType);
    public delegate void DelegateButtonClick2(ITEM item);

    private DelegateButtonClick _onClickEquipButton;
    private DelegateButtonClick2 _onClickEquipButton2;
    

    /// <summary>
    /// Indexes into _fButtonPosition: left is 0, right is 1 and middle is 2.
    /// </summary>
    private enum eButtonPosition
    {
        ePosLeft = 0,
        ePosRight = 1,
        ePosMiddle = 2,
        eMax = 2
    }
    /// <summary>
    /// Used by the second button only while the window state is eEquiped. It receives the item's
    /// own stored position rather than the SetInfo argument.
    /// </summary>
    public delegate void DelegateEquipButtonForEquiped(eEQUIPITEM_POSTYPE eEquipItemPosType);

    private DelegateEquipButtonForEquiped _onClickEquipButtonForEquiped;
    
    /// <summary>
    /// Local x coordinates for the two equip buttons, looked up by eButtonPosition. SetInfo changes
    /// only x and keeps each button's y and z.
    /// </summary>
    private readonly float[] _fButtonPosition = { -98.5f, 105.6f, 0.0f };

    public delegate void DelegateClose();

    private DelegateClose _onClickClose;

    public delegate void DelegateClick_Lock(ITEM item);

    private DelegateClick_Lock _onClickLock;

    public delegate void DelegateOK();

    public DelegateOK OnClickOK;

    private GameObject _goPanel;

    /// <summary>
    /// Popup-owned item instance. SetInfo loads the shown item into it with AddItem instead of
    /// swapping the reference, and every click callback and lock check reads this instance.
    /// </summary>
    private ITEM _item = new ITEM();

    private eEQUIPITEM_POSTYPE _eEquipItemPosType;

    private UILabel _itemName;

    private UILabel _itemType;

    private UILabel _itemInfo;

    private UILabel _itemInfoValue;

    private UILabel _itemInfoValueCompare;

    private UILabel _itemInfoOption;

    private UILabel _itemInfoOptionValueCompare;

    /// <summary>
    /// Two extra stat labels, both handed to ItemManager.SetItemInfoValue in SetInfo.
    /// </summary>
    private UILabel[] _labelEquipState = new UILabel[2];

    private UISprite _itemSprite;

    private UILabel _itemPrice;

    private UIButton _btnClose;

    private UIButton _btnOk;

    /// <summary>
    /// Index 0 is the primary equip button and index 1 the secondary one. _labelEquipButton uses
    /// the same indexes for their captions.
    /// </summary>
    private UIButton[] _btnEquip = new UIButton[2];

    private UILabel[] _labelEquipButton = new UILabel[2];

    // Equip
    private UILabel _labelItemRank;

    private UILabel _labelItemEquipLevel;

    private UISprite _spItemSymbol;

    private UISprite _spriteItemGrade;

    private UISprite _spriteItemGrade2;

    private Transform _trNotEquip;

    // Lock
    private UIButton m_btLock;
    private UILabel m_lbLock;
    private UILabel m_lbUnlock;
    private UISprite m_spNewItem;
    private UISprite m_spLockItem;
    private UILabel m_lbUnuseItemHero;
    private UILabel m_lbUnuseItemLevel;

    public UIItemDetailPopup()
	{

	}

    /// <summary>
    /// Write-only setters. Callbacks are only stored here and are invoked later by the click
    /// handlers, which skip a null delegate.
    /// </summary>
    public DelegateButtonClick2 ClickEquipButton2
    {
        set { _onClickEquipButton2 = value; }
    }

    public DelegateEquipButtonForEquiped ClickEquipButtonForEquiped
    {
        set { _onClickEquipButtonForEquiped = value; }
    }

    public DelegateClose ClickClose
    {
        set { _onClickClose = value; }
    }

    public DelegateClick_Lock ClickLock
    {
        set { _onClickLock = value; }
    }

    /// <summary>
    /// Null until SetControls has run.
    /// </summary>
    public GameObject GoPanel { get { return _goPanel;} }

    /// <summary>
    /// 컨트롤
    /// </summary>
    /// <param name="form"></param>
    public void SetControls(UIForm form)
    {
        // The prefab is created only on the first call. Later calls reuse the same panel,
        // re-parent it under the given form and rebind every field.
        if (_goPanel == null)
        {
            _goPanel = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/ItemDetailPopup");
        }
        _goPanel.transform.parent = form.UIObject.transform;

        // Controls are found by child object name under the panel, so these strings must match the
        // prefab's hierarchy.
        form.BindControl(_goPanel.transform, ref _itemName, "Label_Title");
        form.BindControl(_goPanel.transform, ref _itemType, "Label");
        form.BindControl(_goPanel.transform, ref _itemInfo, "Label_StatName");
        form.BindControl(_goPanel.transform, ref _itemInfoValue, "Label_StatNum.02");
        form.BindControl(_goPanel.transform, ref _itemInfoValueCompare, "Label_StatNum.03");
        form.BindControl(_goPanel.transform, ref _itemInfoOption, "Label_StatName_1");
        form.BindControl(_goPanel.transform, ref _itemInfoOptionValueCompare, "Label_StatNum.03_1");
        form.BindControl(_goPanel.transform, ref _labelEquipState[0], "Label_StatNum.03_equip1");
        form.BindControl(_goPanel.transform, ref _labelEquipState[1], "Label_StatNum.03_equip2");
        form.BindControl(_goPanel.transform, ref _itemSprite, "Sprite_Icn");
        form.BindControl(_goPanel.transform, ref _itemPrice, "Label_GoldNum");
        form.BindControl(_goPanel.transform, ref _btnEquip[0], "Btn_Sort01");
        form.BindControl(_goPanel.transform, ref _btnEquip[1], "Btn_Sort02");
        form.BindControl(_goPanel.transform, ref _btnClose, "Btn_Close");
        form.BindControl(_goPanel.transform, ref _btnOk, "Btn_OK");
        form.BindControl(_goPanel.transform, ref _labelEquipButton[0], "Label_Btn");
        form.BindControl(_goPanel.transform, ref _labelEquipButton[1], "Label_Btn2");

        // Equip
        form.BindControl(_goPanel.transform, ref _labelItemRank, "Label_Rank");
        form.BindControl(_goPanel.transform, ref _labelItemEquipLevel, "Label_Level");
        form.BindControl(_goPanel.transform, ref _spItemSymbol, "Sprite_Symbol");
        form.BindControl(_goPanel.transform, ref _spriteItemGrade, "Sprite_Grade");
        form.BindControl(_goPanel.transform, ref _spriteItemGrade2, "Sprite_ItemGrade");
        form.BindControl(_goPanel.transform, ref _trNotEquip, "NotEquip");
        

        // Lock
        form.BindControl(_goPanel.transform, ref m_btLock, "Btn_Lock");
        form.BindControl(_goPanel.transform, ref m_lbLock, "Label_Lock");
        form.BindControl(_goPanel.transform, ref m_lbUnlock, "Label_UnLock");
        form.BindControl(_goPanel.transform, ref m_spNewItem, "Sprite_NewItem");
        form.BindControl(_goPanel.transform, ref m_spLockItem, "Sprite_ItemLock");
        form.BindControl(_goPanel.transform, ref m_lbUnuseItemHero, "Unuse_Item_Hero");
        form.BindControl(_goPanel.transform, ref m_lbUnuseItemLevel, "Unuse_Item_Level");
        // 이벤트 핸들러
        form.BindEvent(_btnEquip[0], new EventDelegate.Callback(BtnClick_ChangeEquipItem));
        form.BindEvent(_btnEquip[1], new EventDelegate.Callback(BtnClick_ChangeEquipItem2));
        form.BindEvent(_btnClose, new EventDelegate.Callback(ClosePopup));
        form.BindEvent(_btnOk, new EventDelegate.Callback(ClosePopup));
        form.BindEvent(m_btLock, new EventDelegate.Callback(Click_Lock));
    }

    /// <summary>
    /// 팝업 닫기
    /// </summary>
    public void ClosePopup()
    {
        // Shared by the Close and OK buttons. Nothing here deactivates the panel; hiding it is
        // left to the registered callback.
        if( _onClickClose != null )
            _onClickClose();
    }

    public void BtnClick_ChangeEquipItem()
    {
        // Forwards the popup's item and the position type stored by the latest SetInfo.
        if (_onClickEquipButton != null)
            _onClickEquipButton(_item, _eEquipItemPosType);
    }

    public void BtnClick_ChangeEquipItemForEquiped()
    {
        // Uses the item's own i16ItemPos, cast to the position enum, instead of
        // _eEquipItemPosType.
        if (_onClickEquipButtonForEquiped != null)
            _onClickEquipButtonForEquiped((eEQUIPITEM_POSTYPE)_item.i16ItemPos);
    }

    public void BtnClick_ChangeEquipItem2()
    {
        if (_onClickEquipButton2 != null)
            _onClickEquipButton2(_item);
    }

    public void SetPosition(Vector3 vPos)
    {
        // Requires SetControls to have created the panel first. SetInfo overwrites this position
        // with its own vPos argument.
        _goPanel.transform.localPosition = vPos;
    }
    
    /// <summary>
    /// 장비 정보 출력
    /// </summary>
    /// <param name="item"></param>
    /// <param name="heroLevel"></param>
    /// <param name="eWeaponType"></param>
    /// <param name="winState"></param>
    /// <param name="vPos"></param>
    /// <param name="_delegate"></param>
    public void SetInfo(ITEM item, eEQUIPITEM_POSTYPE equipPosType, long heroLevel, eWEAPON_TYPE eWeaponType, UIItemDetailManager.eWindowState winState, Vector3 vPos, DelegateButtonClick _delegate)
    {
        // Returns early when the item unique has no item info, leaving the popup as the previous
        // call set it. Otherwise it resets labels and handlers, lays out buttons by window state,
        // fills in item details and activates the panel last.
        var itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
        if (itemInfo == null)
        {
            return;
        }

        // Turns the lock button, lock labels and new/lock sprites on first. The inscription branch
        // and the attribute checks at the end then hide the ones that do not apply.
        ShowHideNewAndLock(true);

        string equipString = string.Empty;
        string unequipString = string.Empty;
        bool showEquip = false;
        bool showUnequip = false;

        _itemInfo.text = string.Empty;
        _itemInfoValue.text = string.Empty;
        _labelItemEquipLevel.text = string.Empty;

        // Handlers are rebuilt on every call, so the eEquiped branch's swap of button 1's handler
        // does not carry over into the next state.
        _btnEquip[0].onClick.Clear();
        _btnEquip[0].onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_ChangeEquipItem)));
        _btnEquip[1].onClick.Clear();
        _btnEquip[1].onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_ChangeEquipItem2)));

        _item.AddItem(item);
        _eEquipItemPosType = equipPosType;

        _goPanel.transform.localPosition = vPos;

        _itemInfoOption.text = string.Empty;

        NGUITools.SetActive(_btnClose.gameObject, true);

        // The reward view hides both equip buttons and the not-equipable notices. It leaves the OK
        // button and the button captions as the previous call left them.
        if (winState == UIItemDetailManager.eWindowState.eReward)
        {
            NGUITools.SetActive(_btnEquip[0].gameObject, false);
            NGUITools.SetActive(_btnEquip[1].gameObject, false);
            NGUITools.SetActive(_trNotEquip.gameObject, false);
            NGUITools.SetActive(m_lbUnuseItemHero.gameObject, false);
            NGUITools.SetActive(m_lbUnuseItemLevel.gameObject, false);
        }
        else
        {
            bool isEquipable = false;
            // Any check state other than the three handled leaves the not-equipable notices
            // unchanged and isEquipable false.
            COMMON_Type.eHEROEQUIPITEM_CHECKSTATE equipState = User.Instance.HerosInvetory.IsHeroEquipItem(item, itemInfo);
            switch (equipState)
            {
                case COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.Normal:
                    NGUITools.SetActive(_trNotEquip.gameObject, false);
                    NGUITools.SetActive(m_lbUnuseItemHero.gameObject, false);
                    NGUITools.SetActive(m_lbUnuseItemLevel.gameObject, false);
                    isEquipable = true;
                    break;

                case COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.Level:
                    NGUITools.SetActive(_trNotEquip.gameObject, true);
                    NGUITools.SetActive(m_lbUnuseItemHero.gameObject, false);
                    NGUITools.SetActive(m_lbUnuseItemLevel.gameObject, true);
                    break;

                case COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.Hero:
                    NGUITools.SetActive(_trNotEquip.gameObject, true);
                    NGUITools.SetActive(m_lbUnuseItemHero.gameObject, true);
                    NGUITools.SetActive(m_lbUnuseItemLevel.gameObject, false);
                    break;
            }

            switch (winState)
            {
                // Only button 0 is shown here, and it is enabled only when the hero check returned
                // Normal.
                case UIItemDetailManager.eWindowState.eInventoryEquip:
                    equipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1120");
                    showEquip = true;
                    showUnequip = false;
                        
                    if (isEquipable == true)
                    {
                        _btnEquip[0].isEnabled = true;
                    }
                    else
                    {
                        _btnEquip[0].isEnabled = false;
                    }

                    NGUITools.SetActive(_btnOk.gameObject, false);
                    break;
                case UIItemDetailManager.eWindowState.eInventory:
                    equipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface","1121"); //"장착하기"
                    unequipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1120");
                    showEquip = true;
                    showUnequip = true;

                    // In the inventory view button 0 is disabled for a locked item, while button 1
                    // depends on the hero check. For example, a locked, equipable item gives
                    // button 0 off and button 1 on.
                    if (item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
                    {
                        _btnEquip[0].isEnabled = false;
                    }
                    else
                    {
                        _btnEquip[0].isEnabled = true;
                    }

                    if (isEquipable == true)
                    {
                        _btnEquip[1].isEnabled = true;
                    }
                    else
                    {
                        _btnEquip[1].isEnabled = false;
                    }

                    NGUITools.SetActive(_btnOk.gameObject, false);
                    break;
                // 장착 정보
                case UIItemDetailManager.eWindowState.eEquiped:
                    equipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1122");
                    unequipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1123");
                    showEquip = true;
                    // At a vPos.x of exactly 290 only button 0 is shown; the same test below
                    // centers that button.
                    if (vPos.x == 290.0f)
                    {
                        showUnequip = false;
                    }
                    else
                    {
                        showUnequip = true;
                    }
                    // Replaces the handler added at the top of this method, so the second button
                    // reports the item's stored position instead of passing the item.
                    _btnEquip[1].onClick.Clear();
                    _btnEquip[1].onClick.Add(new EventDelegate(new EventDelegate.Callback(BtnClick_ChangeEquipItemForEquiped)));
                    NGUITools.SetActive(_btnOk.gameObject, false);
                    break;
                // 각인
                case UIItemDetailManager.eWindowState.eInscription:
                    // Inscription leaves both captions empty and both show flags false, so the
                    // later SetActive calls keep the equip buttons hidden and only OK remains for
                    // closing.
                    for (int i = 0; i < _btnEquip.Length; ++i)
                        NGUITools.SetActive(_btnEquip[i].gameObject, false);
                    NGUITools.SetActive(_btnClose.gameObject, false);
                    NGUITools.SetActive(m_btLock.gameObject, false);
                    NGUITools.SetActive(_btnOk.gameObject, true);
                    break;
                // Covers every other state, including eSmithy. No equip buttons are shown,
                // although eSmithy still gets the two-button positions below.
                default:
                    equipString = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1124");
                    showEquip = false;
                    showUnequip = false;
                    break;
            }

            _labelEquipButton[0].text = equipString;
            _labelEquipButton[1].text = unequipString;

            Vector3 posEquip = _btnEquip[0].transform.localPosition;
            Vector3 posUnequip = _btnEquip[1].transform.localPosition;

            // Example: eInventory with vPos.x 120 puts button 0 at -98.5 and button 1 at 105.6,
            // while vPos.x 290 moves button 0 to 0.0. Every other state stacks both at 0.0, and
            // the branches above leave at most one of them visible there.
            if (winState == UIItemDetailManager.eWindowState.eInventory ||
                winState == UIItemDetailManager.eWindowState.eEquiped ||
                winState == UIItemDetailManager.eWindowState.eSmithy)
            {
                if (vPos.x == 290.0f)
                {
                    posEquip.x = _fButtonPosition[(int)eButtonPosition.ePosMiddle];
                }
                else
                {
                    posEquip.x = _fButtonPosition[(int)eButtonPosition.ePosLeft];
                }
                posUnequip.x = _fButtonPosition[(int)eButtonPosition.ePosRight];
            }
            else
            {
                posEquip.x = _fButtonPosition[(int)eButtonPosition.ePosMiddle];
                posUnequip.x = _fButtonPosition[(int)eButtonPosition.ePosMiddle];
            }

            _btnEquip[0].transform.localPosition = posEquip;
            _btnEquip[1].transform.localPosition = posUnequip;
            NGUITools.SetActive(_btnEquip[0].gameObject, showEquip);
            NGUITools.SetActive(_btnEquip[1].gameObject, showUnequip);
        }

        // Assigned on every call that passes the info check, the reward view included. Passing
        // null makes button 0 do nothing.
        _onClickEquipButton = _delegate;

        // Equip
        string itemRank = string.Empty;
        // A grade of 3 shows as "+3"; a grade of 0 shows nothing.
        itemRank = (item.byItemGrade > 0) ? StringBuilder.StringFormat("+{0}", item.byItemGrade.ToString()) : string.Empty;
        _labelItemRank.text = itemRank;

        //장비 아이콘과 이름 


        string strItemIconName = string.Empty;
        string strItemName = string.Empty;

        ITEM_INFO iteminfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);

        // Runes take their name and description from the rune table instead of the item info, and
        // show no icon or grade sprites.
        if (itemInfo.eItemType == eItem_Type.RUNE)
        {
            NrTableRune_Info runeInfo = foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(item.i32ItemUnique);

            string strItemName_1 = string.Empty;
            strItemName_1 = foundation.NrTSingleton<TableText>.Instance.GetText(runeInfo.strTextTypeName,
                runeInfo.strTextKeyName);
            _itemName.text = StringBuilder.StringFormat("[fff4d3]" + strItemName_1);

            string strText2 = foundation.NrTSingleton<TableText>.Instance.GetText(runeInfo.strTextTypeExplain,
                runeInfo.strTextKeyExplain);
            // Only the @param1@ placeholder is filled, from fParam[0]; a value of 1.5 gives the
            // text 1.5.
            strText2 = strText2.Replace("@param1@", runeInfo.fParam[0].ToString());

           

            _itemInfo.text = StringBuilder.StringFormat("[ffc09a]" + strText2);

            //아이콘은 없음
            _spItemSymbol.spriteName = "Win_T_Empty";
            _spriteItemGrade.spriteName = "Win_T_Empty";
            _spriteItemGrade2.spriteName = "Win_T_Empty";
            NGUITools.SetActive(_itemSprite.gameObject, false);

            //룬정보 보존하기 
            clRUNE_INFO info = Core.Memory.ObjectPools.Acquire<clRUNE_INFO>();
            info.i32RuneUnique = runeInfo.i32RuneUnique;
            info.eRuneType = runeInfo.eRuneType;
            info.i64RuneNum = item.i64ItemNum;
            Core.Memory.ObjectPools.Release(info);

        }
        else
        {
            // The icon, name and rarity grade sprite are set only when the lookup succeeds;
            // otherwise the name stays empty.
            if (iteminfo != null)
            {
                strItemIconName = foundation.NrTSingleton<ItemManager>.Instance.GetItemIconName(iteminfo);
                strItemName = iteminfo.strName;
                _spriteItemGrade.spriteName = foundation.NrTSingleton<ItemManager>.Instance.GetItemGradeName(iteminfo.eItemRarity, item.byItemGrade);
            }
            // The equipped view appends an extra interface text to the name, after three spaces.
            if (winState == UIItemDetailManager.eWindowState.eEquiped)
                _itemName.text = StringBuilder.StringFormat("[fff4d3]{0}   {1}", strItemName, foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1125"));
            else
                _itemName.text = StringBuilder.StringFormat("[fff4d3]{0}", strItemName);

            // ItemManager fills the stat name, the value and both extra stat labels from the
            // popup's item, for the given hero level and weapon type.
            foundation.NrTSingleton<ItemManager>.Instance.SetItemInfoValue(_item, heroLevel, eWeaponType, _itemInfo, _itemInfoValue, _labelEquipState[0], _labelEquipState[1]);

            NGUITools.SetActive(_itemSprite.gameObject, true);
            _itemSprite.spriteName = strItemIconName;

            _labelItemEquipLevel.text = StringBuilder.StringFormat("Lv.{0}", iteminfo.i16UseLevel);
            _spItemSymbol.spriteName = iteminfo.Symbol_icon;
            _spriteItemGrade2.spriteName = foundation.NrTSingleton<ItemManager>.Instance.GetEquipItemGradeName(item.byItemGrade);
        }

        _itemType.text = foundation.NrTSingleton<ItemManager>.Instance.GetItemTypeName(itemInfo.eItemType);

        // 판매 가격
        long itemPrice = foundation.NrTSingleton<ItemManager>.Instance.GetItemSellPrice(iteminfo.i32QualityLevel, item.byItemRank);
        _itemPrice.text = StringBuilder.StringFormat("[fdfdfd]{0}",itemPrice);

        // Cleared on every call, so SetCompareText has to follow SetInfo for comparison values to
        // appear.
        _itemInfoValueCompare.text = string.Empty;

        // The panel becomes visible only after all labels are filled.
        NGUITools.SetActive(_goPanel, true);

        // 새로운 아이템이면 해당 표식 보이기 
        if (item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_NEW) == true)
        {
            NGUITools.SetActive(m_spNewItem.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_spNewItem.gameObject, false);
        }

        // 잠금인지 
        if (item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
        {
            NGUITools.SetActive(m_spLockItem.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_spLockItem.gameObject, false);
        }

        // Picks which of the lock and unlock labels stays visible after ShowHideNewAndLock turned
        // both on.
        CheckItemLock();
    }

    public void SetCompareText(string strCompare)
    {
        // Writes the comparison column next to the stat value with no added formatting.
        _itemInfoValueCompare.text = strCompare;
    }

    /// <summary>
    /// 아이템 타입 반환
    /// </summary>
    /// <returns></returns>
    public eItem_Type GetItemType()
    {
        // Looks the item up again by its unique and returns eItem_Type.MAX when no item info
        // exists for it.
        if (_item != null)
        {
            ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_item.i32ItemUnique);
            if (itemInfo != null)
                return itemInfo.eItemType;
        }

        return eItem_Type.MAX;
    }

    // 잠금
    public void Click_Lock()
    {
        // Passes the popup's item to the lock callback. The popup's lock labels change only when
        // CheckItemLock runs again.
        if( _onClickLock != null )
            _onClickLock(_item);
    }
    public void CheckItemLock()
    {
        // A locked item shows the Unlock label and hides Lock; an unlocked item shows the reverse.
        if (_item != null)
        {
            if (_item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
            {
                NGUITools.SetActive(m_lbLock.gameObject, false);
                NGUITools.SetActive(m_lbUnlock.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_lbLock.gameObject, true);
                NGUITools.SetActive(m_lbUnlock.gameObject, false);
            }
        }
    }

    public void ShowHideNewAndLock(bool bShow)
    {
        // Each control is checked separately, so this still works when some of the lock or
        // new-item controls are unbound.
        if (m_btLock != null)
        {
            NGUITools.SetActive(m_btLock.gameObject, bShow);
        }

        if (m_lbLock != null)
        {
            NGUITools.SetActive(m_lbLock.gameObject, bShow);
        }

        if (m_lbUnlock != null)
        {
            NGUITools.SetActive(m_lbUnlock.gameObject, bShow);
        }

        if (m_spNewItem != null)
        {
            NGUITools.SetActive(m_spNewItem.gameObject, bShow);
        }

        if (m_spLockItem != null)
        {
            NGUITools.SetActive(m_spLockItem.gameObject, bShow);
        }
    }
}
