/*
 * Runs the smithy inscription screen: a hero tab and three equipment tabs fill a list, the player
 * picks an item of grade 7 or higher, and the left panel shows its name and the rune-stone cost
 * and stock from the inscription cost table for the item's quality level. Selection lives in
 * _inscriptionItem, _strengthItem, _InscriptionItem_Heroinfo and _eInvenState, and every tab
 * handler clears it. OnClick_StartInscription sends GS_ITEM_INSCRIPTION_REQ and sets
 * bHoldOnButton, which blocks further sends until Open or SetInscriptionButtonHoldCalcel clears
 * it. SucceeResult and FailResult play the result cut scene and refresh the selection. Opening
 * slides both panels in; closing slides them out and, when the list panel's tween ends, returns
 * the smithy to its main view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Core.Memory;
using MelreLix;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using foundation;
using Teldetec.COMMON;
using ScrollGrid;

/// <summary>
/// UIForm lifecycle: BindUIControls, then BindUIEvents, then Init must run before Open, because
/// Init builds the item slots under _gridItem and loads the hero row prefab.
/// </summary>
public class UISmithy_Inscription : UIForm
{
    /// <summary>
    /// Tab index; each value also indexes _btnSort and _lbSort, and eMax (4) sizes both arrays.
    /// </summary>
    public enum eINVEN_STATE : int
    {
        eHero = 0,
        eWeapon = 1,
        eDefence = 2,
        eAccessory = 3,
        eMax,
    }
    /// <summary>
    /// Only one cost kind exists, and InscriptionCost.SetInscriptionCost acts only for eRUNESTONE.
    /// </summary>
    public enum eCOST_STATE : int
    {
        eRUNESTONE = 0,
    }

    #region // Inscription Info

    /// <summary>
    /// Left-panel widgets for the selected item: up to six grade stars, the item button and name,
    /// and an empty marker shown in place of the info label.
    /// </summary>
    private class InscriptionInfo
    {
        public Transform _trRankStars;

        /// <summary>
        /// Bound by name as Sprite_RankStar01 through Sprite_RankStar06.
        /// </summary>
        public UISprite[] _spriteStar = new UISprite[6];

        public UIButton _buttonItem;
        public UILabel _labelItemName;

        public Transform _trLabelInscriptionInfoEmpty;
        public UILabel _labelInscriptionInfo;

        /// <summary>
        /// One builder reused for every star name and emptied after each use.
        /// </summary>
        private System.Text.StringBuilder _sb = new System.Text.StringBuilder();

        public void BindControls(UISmithy_Inscription form)
        {
            form.BindControl<Transform>(ref _trRankStars, "RankStar");

            for (int i = 0; i < _spriteStar.Length; i++)
            {
                // "{0:00}" pads to two digits, so i = 0 gives Sprite_RankStar01 and i = 5 gives
                // Sprite_RankStar06.
                _sb.AppendFormat("Sprite_RankStar{0:00}", (i + 1));
                form.BindControl<UISprite>(ref _spriteStar[i], _sb.ToString());

                // Without this clear, the second name would be appended to the first and the
                // lookup would fail.
                _sb.Remove(0, _sb.Length);
            }

            form.BindControl<UIButton>(ref _buttonItem, "Inscription_ItemSlot");
            form.BindControl<UILabel>(ref _labelItemName, "Label_InscriptionItemName");

            form.BindControl<Transform>(ref _trLabelInscriptionInfoEmpty, "InscriptionInfo_Empty");
            form.BindControl<UILabel>(ref _labelInscriptionInfo, "Label_InscriptionInfo_Have");
        }

        public void BindEvents(UISmithy_Inscription form)
        {
            // If the button was not found, the item slot gets no click handler.
            if (_buttonItem != null)
                form.BindEvent(_buttonItem, form.OnClick_InscriptionItem);
        }

        /// <summary>
        /// Returns the panel to its empty look: no name, info label hidden, empty marker shown and
        /// every star hidden; the labels are used without null checks, so BindControls must have
        /// found them.
        /// </summary>
        public void Init()
        {
            _labelItemName.text = string.Empty;

            NGUITools.SetActive(_labelInscriptionInfo.gameObject, false);
            NGUITools.SetActive(_trLabelInscriptionInfoEmpty.gameObject, true);

            if (_spriteStar != null)
            {
                // Hides the star container as well as each star; unlike SetGrade, this loop does
                // not skip null star sprites.
                NGUITools.SetActive(_trRankStars.gameObject, false);
                for (int i = 0; i < _spriteStar.Length; i++)
                {
                    UISprite starSprite = _spriteStar[i];
                    NGUITools.SetActive(starSprite.gameObject, false);
                }
            }
        }

        /// <summary>
        /// Does nothing on a null item or an unknown item unique, so the previous name stays on
        /// screen. Otherwise it shows the table name inside an NGUI color tag and keeps the info
        /// label hidden behind the empty marker; it does not change the stars.
        /// </summary>
        public void SetItemInfo(ITEM _Item)
        {
            if (_Item == null)
                return;

            ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
            if (itemInfo == null)
                return;

            _labelItemName.text = (string)MelreLix.StringBuilder.StringFormat("[E8D4A8]{0}", itemInfo.strName);
            NGUITools.SetActive(_labelInscriptionInfo.gameObject, false);
            NGUITools.SetActive(_trLabelInscriptionInfoEmpty.gameObject, true);
        }

        /// <summary>
        /// Shows the first iItemGrade stars and hides the rest; grade 3 shows stars 0 to 2 and
        /// hides 3 to 5, any grade of 6 or more shows all six, and 0 hides them all.
        /// </summary>
        public void SetGrade(byte iItemGrade)
        {
            if (_spriteStar != null)
            {
                for (int starIdx = 0; starIdx < _spriteStar.Length; starIdx++)
                {
                    if (_spriteStar[starIdx] == null)
                        continue;

                    if (starIdx < iItemGrade)
                    {
                        NGUITools.SetActive(_spriteStar[starIdx].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(_spriteStar[starIdx].gameObject, false);
                    }
                }
            }
        }

        public void SetRenk_Success()
        {
        }
    }

    #endregion

    #region // Inscription Cost

    /// <summary>
    /// Cost panel: the material count required and the player's stock, plus the material unique
    /// taken from the last cost table applied.
    /// </summary>
    private class InscriptionCost
    {
        public UILabel _labelInscription_Stone_Cost;
        public UILabel _labelInscription_Stone_InStock;

        private eCOST_STATE _eCostType;
        /// <summary>
        /// 0 means no table has been applied since the last Init; InitStockStone uses this value to
        /// choose which item's stock to show.
        /// </summary>
        public long _iMaterialUnique;

        public eCOST_STATE CostType { get { return _eCostType; } }

        public void BindControls(UISmithy_Inscription form)
        {
            form.BindControl<UILabel>(ref _labelInscription_Stone_Cost, "Label_CostStoneNum");
            form.BindControl<UILabel>(ref _labelInscription_Stone_InStock, "Label_StockStoneNum");
        }

        public void BindEvents(UISmithy_Inscription form)
        {
        }

        /// <summary>
        /// Order matters: InitStockStone runs while _iMaterialUnique still holds the last material,
        /// so the stock label keeps that material's count, and only then is the unique cleared back
        /// to 0.
        /// </summary>
        public void Init()
        {
            _eCostType = eCOST_STATE.eRUNESTONE;
            
            // Cost shows zero inside a color tag until a table is applied.
            _labelInscription_Stone_Cost.text = "[FAFAFA]" + "0";
            InitStockStone();
            _iMaterialUnique = 0;
        }

        /// <summary>
        /// Acts only for eRUNESTONE with a non-null table, so callers passing null
        /// (OnClick_Cost_Gold, FailResult) leave both labels as they are. A required count of -1
        /// leaves the cost label untouched. Otherwise the color tag depends on stock: with a stock
        /// of 12 and a cost of 10 the first tag is used, and with a stock of 8 the second.
        /// </summary>
        public void SetInscriptionCost(eCOST_STATE eCostType, NrTableItem_InscriptionCost nrTableCost)
        {
            if (eCostType== eCOST_STATE.eRUNESTONE && nrTableCost != null)
            {
                long itemNum = 0;

                // The long material unique is narrowed to int for the inventory lookup.
                itemNum = User.Instance.ItemInventory.GetItemNumByItemUnique((int)nrTableCost.i64MaterialItemUnique);

                if (nrTableCost.i64MeaterialItemNum != -1L)
                {
                    long costNum = nrTableCost.i64MeaterialItemNum;
                    string costText = string.Empty;
                    if (itemNum >= costNum)
                        costText = "[5EC256]";
                    else
                        costText = "[F60403]";

                    _labelInscription_Stone_Cost.text = StringBuilder.StringFormat("{0}{1}", costText, costNum);
                }
                // Stock is shown even when the cost is -1, and the material unique is kept so a
                // later InitStockStone reads the same item.
                _labelInscription_Stone_InStock.text = StringUtility.ConvertStringToMoney(itemNum);
                _iMaterialUnique = nrTableCost.i64MaterialItemUnique;
            }
        }

        /// <summary>
        /// With no recorded material (0), shows the stock of item unique 410001; with a positive
        /// unique, shows that item's stock; a negative value leaves the label unchanged.
        /// </summary>
        public void InitStockStone()
        {
            long itemNum = 0;
            if (_iMaterialUnique == 0)
            {
                itemNum = User.Instance.ItemInventory.GetItemNumByItemUnique(410001);
                _labelInscription_Stone_InStock.text = StringUtility.ConvertStringToMoney(itemNum);
            }
            else if (_iMaterialUnique > 0)
            {
                itemNum = User.Instance.ItemInventory.GetItemNumByItemUnique((int)_iMaterialUnique);
                _labelInscription_Stone_InStock.text = StringUtility.ConvertStringToMoney(itemNum);
            } 
        }
    }

    #endregion

    public eINVEN_STATE InvenState { get { return _eInvenState; } }
    /// <summary>
    /// Serial of the hero card whose equipment is selected; 0 in the item tabs or after any reset.
    /// </summary>
    public long SelectHeroSerial
    {
        get
        {
            if (_InscriptionItem_Heroinfo != null)
                return _InscriptionItem_Heroinfo.HeroSerialNumber;
            else
                return 0;
        }
    }

    private Transform _trInfoPanel;
    private Transform _trListPanel;
    private UIButton _btnStartInscription;

    private UIPanel _panelItemList;
    private ScrollGrid.CustomGrid _gridHero;
    private UIGrid _gridItem;
    private GameObject _objHeroItem;

    /// <summary>
    /// Four buttons and labels in eINVEN_STATE order; ChangeTapSelect indexes them by the current
    /// state.
    /// </summary>
    private UIButton[] _btnSort = new UIButton[(int)eINVEN_STATE.eMax];
    private UISprite _spriteInvenBG; 
    private UILabel[] _lbSort = new UILabel[(int)eINVEN_STATE.eMax];
    private UIScrollBar _scrollBarInscriptionItem;
    private UIScrollView _scrollViewHero; 
    private UIScrollView _scrollViewItem;

    /// <summary>
    /// Handed to _gridHero.Init as the grid's list; its Count sets how many rows RemoveRange clears
    /// when the hero tab is rebuilt.
    /// </summary>
    private System.Collections.Generic.List<System.Object> _listHeroInfo = new System.Collections.Generic.List<System.Object>();
    private InscriptionCost _InscriptionCost = new InscriptionCost();
    private InscriptionInfo _InscriptionInfo = new InscriptionInfo();
    /// <summary>
    /// The slot whose item goes into the request; it is also the slot rewritten by SucceeResult.
    /// </summary>
    private UIInventory_Item _inscriptionItem;
    /// <summary>
    /// The slot currently highlighted, kept so the next selection or reset can unhighlight it;
    /// resets do not clear it.
    /// </summary>
    private UIInventory_Item _strengthItem;
    /// <summary>
    /// Null in the item tabs; in the hero tab it supplies the hero serial for the equipment lookup
    /// and for the request.
    /// </summary>
    private UISoldierCard _InscriptionItem_Heroinfo;
    private eCOST_STATE     _eCostState;
    private eINVEN_STATE    _eInvenState;
    private List<InvenEquipItemInfo> _listInvenEquipItemInfo = new List<InvenEquipItemInfo>();
    /// <summary>
    /// Set true by SucceeResult and false by FailResult; _RefreshStrengthInfo reselects only when
    /// it is true.
    /// </summary>
    private bool _bStrengthResult;

    /// <summary>
    /// Number of slots Init creates up front; SetItemList adds whole rows beyond this.
    /// </summary>
    int _BaseItemListCount = 25;
    /// <summary>
    /// Replaced in BindUIControls by the grid's maxPerLine, so added rows match the grid's row
    /// width.
    /// </summary>
    int _ItemList_MaxForLine = 5;
    private float _TweenSpeed = 0.3f;

    /// <summary>
    /// Rebuilt on every hero tab: deployed heroes first, then camp heroes appended from the second
    /// list.
    /// </summary>
    List<Teldetec.COMMON.clHeroInfo> m_listHeroInfo = new List<Teldetec.COMMON.clHeroInfo>();
    List<Teldetec.COMMON.clHeroInfo> m_listHeroInfo_Camp = new List<Teldetec.COMMON.clHeroInfo>();

    public override void BindUIControls()
    {
        BindControl<Transform>(ref _trInfoPanel, "DLG_Inscription_Item");
        BindControl<Transform>(ref _trListPanel, "DLG_Inscription_Inven");
        BindControl<UIPanel>(ref _panelItemList, "Slot List_Item");
        BindControl<CustomGrid>(ref _gridHero, "Grid_InventoryHero");
        BindControl<UIGrid>(ref _gridItem, "Grid_InventoryItem");
        BindControl<UISprite>(ref _spriteInvenBG, "Sprite_Slot IndoorBg");

        BindControl<UIButton>(ref _btnStartInscription, "Btn_Inscription_Start");

        BindControl<UIButton>(ref _btnSort[0], "Btn_Inscription_Inven_Hero");
        BindControl<UIButton>(ref _btnSort[1], "Btn_Inscription_Inven_Weapon");
        BindControl<UIButton>(ref _btnSort[2], "Btn_Inscription_Inven_Shield");
        BindControl<UIButton>(ref _btnSort[3], "Btn_Inscription_Inven_Jewelry");

        BindControl<UILabel>(ref _lbSort[0], "Label_Inscription_Inven_Hero");
        BindControl<UILabel>(ref _lbSort[1], "Label_Inscription_Inven_Weapon");
        BindControl<UILabel>(ref _lbSort[2], "Label_Inscription_Inven_Shield");
        BindControl<UILabel>(ref _lbSort[3], "Label_Inscription_Inven_Jewelry");

        BindControl<UIScrollBar>(ref _scrollBarInscriptionItem, "Scroll Bar");
        BindControl<UIScrollView>(ref _scrollViewHero, "Scroll View_Hero");
        BindControl<UIScrollView>(ref _scrollViewItem, "Slot List_Item");

        _InscriptionCost.BindControls(this);
        _InscriptionInfo.BindControls(this);
        // Row width comes from the grid itself when it is bound.
        if (_gridItem != null)
            _ItemList_MaxForLine = _gridItem.maxPerLine;

        if(_panelItemList != null)
        {
            Vector4 clipRange = _panelItemList.baseClipRegion;
            if( _gridItem != null)
            {
                Vector3 pos = _gridItem.transform.localPosition;
                // Centers the grid's rows in the clip width: with a clip width of 600 and five
                // cells of 100, x moves by (600 - 500) * 0.5 - 10 = 40; y then drops half a cell,
                // using cellWidth for the height.
                pos.x += (clipRange.z - _gridItem.maxPerLine * _gridItem.cellWidth) * 0.5f - 10;
                pos.y -= (_gridItem.cellWidth) * 0.5f;
                _gridItem.transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// The four tab buttons map to handlers in eINVEN_STATE order.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btnStartInscription, OnClick_StartInscription);
        BindEvent(_btnSort[0], OnClick_Sort_Hero);
        BindEvent(_btnSort[1], OnClick_Sort_Weapon);
        BindEvent(_btnSort[2], OnClick_Sort_Armor);
        BindEvent(_btnSort[3], OnClick_Sort_Accesory);

        _InscriptionCost.BindEvents(this);
        _InscriptionInfo.BindEvents(this);
    }

    public override void Init()
    {
        base.Init();

        for (int i = 0; i < _BaseItemListCount; i++)
        {
            // Each slot instantiates its own prefab under the item grid, so _gridItem must already
            // be bound.
            InvenEquipItemInfo equipItemInfo = new InvenEquipItemInfo(this, _gridItem.transform);
            equipItemInfo.Init();

            _listInvenEquipItemInfo.Add(equipItemInfo);
        }
        // Row prefab that _gridHero.Init uses for each hero.
        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Smithy_Hero_Equip") as GameObject;
    }

    public override void SetControl()
    {
        base.SetControl();
    }

    /// <summary>
    /// Slides the panels in and selects the hero tab, pushes a title whose back action is
    /// _onClickBackState, and clears any send hold left from a previous session.
    /// </summary>
    public override void Open()
    {
        base.Open();

        InitSmithyInscription();

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("451"), _onClickBackState, name);

        bHoldOnButton = false;
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Back action: leaves the title, clears the selection and both panels, then slides the panels
    /// off screen; _Callback_Close runs only when the list panel's tween ends.
    /// </summary>
    void _onClickBackState()
    {
        UIFormManager.Instance.MoveBackTitle();

        _inscriptionItem = null;
        _InscriptionItem_Heroinfo = null;
        _InscriptionCost.Init();
        _InscriptionInfo.Init();

        Vector3 targetPos = _trInfoPanel.localPosition;
        // -900 and 1000 are the same off-screen x positions InitSmithyInscription starts from.
        targetPos.x = -900f;
        TweenPosition tweenPos = TweenPosition.Begin(_trInfoPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos.style = UITweener.Style.Once;

        targetPos = _trListPanel.localPosition;
        targetPos.x = 1000f;
        TweenPosition tweenPos2 = TweenPosition.Begin(_trListPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos2.AddOnFinished(_Callback_Close);
        tweenPos2.style = UITweener.Style.Once;
    }

    /// <summary>
    /// Snaps both panels to their off-screen x (-900 and 1000) and tweens them to -356.5 and 295
    /// over _TweenSpeed seconds.
    /// </summary>
    public void InitSmithyInscription()
    {
        Vector3 targetPos = _trInfoPanel.localPosition;
        targetPos.x = -900f;
        _trInfoPanel.localPosition = targetPos;
        targetPos.x = -356.5f;
        TweenPosition tweenPos = TweenPosition.Begin(_trInfoPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos.style = UITweener.Style.Once;

        targetPos = _trListPanel.localPosition;
        targetPos.x = 1000f;
        _trListPanel.localPosition = targetPos;
        targetPos.x = 295f;
        TweenPosition tweenPos2 = TweenPosition.Begin(_trListPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos2.style = UITweener.Style.Once;
        // TweenPosition.Begin reuses the tweener already on the object, so without this clear the
        // _Callback_Close added when closing would fire at the end of this opening slide and close
        // the form again.
        tweenPos2.onFinished.Clear();

        // The hero tab is selected first; the cost state is set next, and both panels are then
        // reset to empty.
        OnClick_Sort_Hero();
        OnClick_Cost_Gold();

        if (_InscriptionInfo != null)
            _InscriptionInfo.Init();
        if (_InscriptionCost != null)
            _InscriptionCost.Init();
    }

    /// <summary>
    /// Refreshes only the stock label, using whichever material InscriptionCost last recorded.
    /// </summary>
    public void InitStockStone()
    {
        if (_InscriptionCost != null)
            _InscriptionCost.InitStockStone();
    }

    /// <summary>
    /// Click handler for inventory slots. Null or unknown items are logged and ignored, and items
    /// below grade 7 are ignored silently. Otherwise the highlight moves to this slot, the hero is
    /// cleared, and the cost row for the item's quality level fills both panels.
    /// </summary>
    public void OnClick_Item(UIInventory_Item item)
    {
        if (item == null)
        {
            Debug.LogError("OnClick_Item 1 UIInventory_Item = " + item);
            return;
        }

        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.ItemUnique);
        if (itemInfo == null)
        {
            Debug.LogError("OnClick_Item 2 UIInventory_Item = " + item.ItemUnique);
            return;
        }

        // SetItemList lists grade 6 items too, but only grade 7 and above can be selected.
        if (item.Item.byItemGrade < 7)
            return;

        if (_strengthItem != null)
            _strengthItem.SetSelect(false);
        _InscriptionItem_Heroinfo = null;
        _inscriptionItem = item;
        _strengthItem = item;
        _strengthItem.SetSelect(true);

        // If the table has no row for this quality level, the selection still changes but the
        // panels keep their earlier content.
        NrTableItem_InscriptionCost table = NrTSingleton<TableItem_InscriptionCost>.Instance.GetItem_Inscription(itemInfo.i32QualityLevel);
        if (table != null)
            SetInscriptionInfo(table);

    }

    /// <summary>
    /// Same flow as OnClick_Item for a hero's equipped item, with extra checks that the item has a
    /// unique and id and the hero has a serial; the hero card is kept for the equipment lookup and
    /// the request.
    /// </summary>
    public void OnClick_Hero(UISoldierCard hero, UIInventory_Item item)
    {
        if (hero == null || item == null)
        {
            Debug.LogError(string.Format("OnClick_Hero UISoldierCard = {0}, UIInventory_Item = {1}", hero, item));
            return;
        }
        if (item.ItemUnique == 0 || item.ItemID == 0)
        {
            Debug.LogError(string.Format("OnClick_Hero item.ItemUnique = {0}, item.ItemSerialNum = {1}", item.ItemUnique, item.ItemID));
            return;
        }
        if (hero.HeroSerialNumber == 0)
        {
            Debug.LogError(string.Format("OnClick_Hero HeroSerialNumber = {0}", hero.HeroSerialNumber));
            return;
        }

        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.ItemUnique);
        if (itemInfo == null)
        {
            Debug.LogError(string.Format("OnClick_Hero 2 HeroSerialNumber = {0}, ItemUnique: {1}", hero.HeroSerialNumber, item.ItemUnique));
            return;
        }
        if (item.Item.byItemGrade < 7)
            return;

        if (_strengthItem != null)
            _strengthItem.SetSelect(false);
        _InscriptionItem_Heroinfo = hero;
        _inscriptionItem = item;
        _strengthItem = item;
        _strengthItem.SetSelect(true);

        NrTableItem_InscriptionCost table = NrTSingleton<TableItem_InscriptionCost>.Instance.GetItem_Inscription(itemInfo.i32QualityLevel);
        if(table != null)
            SetInscriptionInfo(table);
    }

    /// <summary>
    /// Sets the only cost kind; passing a null table leaves the cost labels as they are.
    /// </summary>
    public void OnClick_Cost_Gold()
    {
        _eCostState = eCOST_STATE.eRUNESTONE;

        _InscriptionCost.SetInscriptionCost(_eCostState, null);
    }

    /// <summary>
    /// Same reset and slide-out as the back action, without leaving the title; CallbackClose uses
    /// it.
    /// </summary>
    void OnClick_Close()
    {
        _inscriptionItem = null;
        _InscriptionItem_Heroinfo = null;
        _InscriptionCost.Init();
        _InscriptionInfo.Init();

        Vector3 targetPos = _trInfoPanel.localPosition;
        targetPos.x = -900f;
        TweenPosition tweenPos = TweenPosition.Begin(_trInfoPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos.style = UITweener.Style.Once;

        targetPos = _trListPanel.localPosition;
        targetPos.x = 1000f;
        TweenPosition tweenPos2 = TweenPosition.Begin(_trListPanel.gameObject, _TweenSpeed, targetPos);
        tweenPos2.AddOnFinished(_Callback_Close);
        tweenPos2.style = UITweener.Style.Once;
    }

    /// <summary>
    /// Set after a request is sent; while true, the start button does nothing. Open and
    /// SetInscriptionButtonHoldCalcel clear it.
    /// </summary>
    bool bHoldOnButton = false;
    /// <summary>
    /// Checks run in order: hold, selection, item id, grade 7, item table, material stock, packet
    /// gate, cut scene still playing; any failure returns without sending.
    /// </summary>
    void OnClick_StartInscription()
    {
        if (bHoldOnButton)
            return;

        if (_inscriptionItem == null)
            return;
        if (_inscriptionItem.ItemID == 0)
            return;

        if (_inscriptionItem.ItemGrade < 7)
        {
            Debug.LogError("6등급 이하");
            return;
        }
        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_inscriptionItem.ItemUnique);
        if (itemInfo == null)
        {
            Debug.LogError("OnClick_StartInscription ItemUnique: " + _inscriptionItem.ItemUnique);
            return;
        }

        // The stock check runs only when a cost row exists and names a positive material unique;
        // with no row the request is sent unchecked.
        NrTableItem_InscriptionCost table = NrTSingleton<TableItem_InscriptionCost>.Instance.GetItem_Inscription(itemInfo.i32QualityLevel);
        if(table != null)
        {
            if (table.i64MaterialItemUnique > 0)
            {
                long itemNum = User.Instance.ItemInventory.GetItemNumByItemUnique((int)table.i64MaterialItemUnique);
                // With 3 in stock and 5 required, a notice is shown and nothing is sent.
                if(itemNum < table.i64MeaterialItemNum)
                {
                    UIFormManager.Instance.OpenNotify(
                        NrTSingleton<TableText>.Instance.GetTextByNotify("112"), 2.5f, 0);
                    return;
                }
            }
        }

        // Sends only if User.IsSendPacket allows this packet id; SetSendPacket is called with 1.0f
        // for the same id after sending.
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_INSCRIPTION_REQ, true) == false)
            return;

        UICutScene_ItemStrength smithy = UIFormManager.Instance.FindUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength");
        if (smithy != null && smithy.Visible == true)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0); // 인첸트 연출 중입니다.
            return;
        }

        // The request is taken from the pool, filled with the item's id, unique, position type and
        // slot, and returned to the pool right after SendObject.
        GS_ITEM_INSCRIPTION_REQ inscriptionReq = ObjectPools.Acquire<GS_ITEM_INSCRIPTION_REQ>();
        inscriptionReq.i64ItemID = _inscriptionItem.ItemID;
        inscriptionReq.i32ItemUnique = _inscriptionItem.ItemUnique;
        inscriptionReq.i16PosType = _inscriptionItem.Item.i16PosType;
        inscriptionReq.i16ItemPos = _inscriptionItem.Item.i16ItemPos;

        // In the hero tab the selected hero's serial goes into the request; the other tabs send 0.
        if (_eInvenState == eINVEN_STATE.eHero)
        {
            inscriptionReq.i64HeroID = _InscriptionItem_Heroinfo.HeroSerialNumber;
        }
        else
        {
            inscriptionReq.i64HeroID = 0;
        }

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_INSCRIPTION_REQ, inscriptionReq);
        ObjectPools.Release(inscriptionReq);

        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_INSCRIPTION_REQ, 1.0f);
        bHoldOnButton = true;
    }

    /// <summary>
    /// Rebuilds the hero list: clears the old rows, scans hero inventory indices 0 to 99, keeps
    /// valid deployed and camp heroes, sorts each group, and puts camp heroes after deployed ones.
    /// Each hero becomes one row entry carrying its serial and the inscription position, and the
    /// view scrolls to the first row.
    /// </summary>
    void OnClick_Sort_Hero()
    {
        _eInvenState = eINVEN_STATE.eHero;
        
        NGUITools.SetActive(_gridItem.gameObject, false);
        NGUITools.SetActive(_gridHero.gameObject, true);
        NGUITools.SetActive(_spriteInvenBG.gameObject, false);
        

        if (_gridHero != null)
        {
            // Clears the number of rows recorded in _listHeroInfo before the grid is
            // reinitialized.
            _gridHero.RemoveRange(0, _listHeroInfo.Count);
        }

        System.Collections.Generic.List<System.Object> listEquipItem = new System.Collections.Generic.List<System.Object>();

        m_listHeroInfo.Clear();
        m_listHeroInfo_Camp.Clear();

        clHeroInfo tempHeroInfo = null;

        // 영웅
        for (short i = 0; i < 100; i++)
        {
            tempHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
            if (tempHeroInfo == null)
                continue;

            // Slots with no kind or no hero id are empty and skipped.
            if (tempHeroInfo.Kind == 0 || tempHeroInfo.i64HeroID == 0)
                continue;

            if (tempHeroInfo.GetHeroPosType() == eHEROPOSTYPE.POSTYPE_HERO)
            {
                m_listHeroInfo.Add(tempHeroInfo);
            }
            else if (tempHeroInfo.GetHeroPosType() == eHEROPOSTYPE.CAMP)
            {
                m_listHeroInfo_Camp.Add(tempHeroInfo);
            }
        }
        // Sorting is skipped for lists of zero or one hero.
        if (m_listHeroInfo.Count > 1)
            m_listHeroInfo.Sort(new System.Comparison<clHeroInfo>(MelreLix.SortUtility.SortByHeroInfo));
        if (m_listHeroInfo_Camp.Count > 1)
            m_listHeroInfo_Camp.Sort(new System.Comparison<clHeroInfo>(MelreLix.SortUtility.SortByHeroInfo));
        // 길드캠프
        for (int i = 0; i < m_listHeroInfo_Camp.Count; i++)
        {
            m_listHeroInfo.Add(m_listHeroInfo_Camp[i]);
        }



        for (int i = 0; i < m_listHeroInfo.Count; ++i)
        {
            HeroEquipItemInfo.clEquipItemInfo info = new HeroEquipItemInfo.clEquipItemInfo();
            info.SerialNum = m_listHeroInfo[i].i64HeroID;
            info.IndoorPos = HeroEquipItemInfo.eIndoorPos.eInscription;
            listEquipItem.Add(info);
        }

        if (_gridHero != null)
        {
            // Init resets the grid with the prefab, InsertRange adds every row at index 0, and
            // CenterOnTarget(0, true) brings the first row into view.
            _gridHero.Init(_listHeroInfo, _objHeroItem);

            _gridHero.InsertRange(0, listEquipItem);

            _gridHero.CenterOnTarget(0, true);
        }

        // Every tab handler ends the same way: highlight the tab, reset its scroll bar and clear
        // the selection.
        ChangeTapSelect();
        InitScrollView(_scrollViewHero);
        ResetInscriptionInfo();
    }

    void OnClick_Sort_Weapon()
    {
        _eInvenState = eINVEN_STATE.eWeapon;

        System.Collections.Generic.List<ITEM> itemList = new System.Collections.Generic.List<ITEM>();
        // The inventory filters and sorts weapons itself; the armor and accessory tabs filter by
        // hand instead.
        User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.WEAPON, itemList);
        ITEM[] items = itemList.ToArray();
        SetItemList(items);

        ChangeTapSelect();
        InitScrollView(_scrollViewItem);
        ResetInscriptionInfo();
    }

    void OnClick_Sort_Armor()
    {
        _eInvenState = eINVEN_STATE.eDefence;

        System.Collections.Generic.List<ITEM> itemList = new System.Collections.Generic.List<ITEM>();
        // Keeps inventory equipment whose table rank type is DEFENSE; items with no unique or no
        // table entry are skipped.
        ITEM[] iniItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
        ITEM_INFO itemInfo = null;
        for (int i = 0; i < iniItems.Length; ++i)
        {
            if (iniItems[i].i32ItemUnique <= 0)
                continue;

            itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(iniItems[i].i32ItemUnique);
            if (itemInfo == null)
                continue;

            if (itemInfo.GetItemRankType() != eITEM_RANK_TYPE.DEFENSE)
                continue;

            itemList.Add(iniItems[i]);
        }
        
        ITEM[] items = itemList.ToArray();
        SetItemList(items);

        ChangeTapSelect();
        InitScrollView(_scrollViewItem);
        ResetInscriptionInfo();
    }

    void OnClick_Sort_Accesory()
    {
        _eInvenState = eINVEN_STATE.eAccessory;

        System.Collections.Generic.List<ITEM> itemList = new System.Collections.Generic.List<ITEM>();
        // Same filter as the armor tab, keeping the ACCESSORY rank type.
        ITEM[] iniItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
        ITEM_INFO itemInfo = null;
        for (int i = 0; i < iniItems.Length; ++i)
        {
            if (iniItems[i].i32ItemUnique <= 0)
                continue;

            itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(iniItems[i].i32ItemUnique);
            if (itemInfo == null)
                continue;

            if (itemInfo.GetItemRankType() != eITEM_RANK_TYPE.ACCESSORY)
                continue;

            itemList.Add(iniItems[i]);
        }
        
        ITEM[] items = itemList.ToArray();
        SetItemList(items);

        ChangeTapSelect();
        InitScrollView(_scrollViewItem);
        ResetInscriptionInfo();
    }

    /// <summary>
    /// Clicking the item button in the info panel drops the current selection.
    /// </summary>
    public void OnClick_InscriptionItem()
    {
        ResetInscriptionInfo();
    }

    public void InitInscriptionInfo(ITEM item)
    {
        if (_InscriptionInfo != null)
            _InscriptionInfo.SetItemInfo(item);
    }

    /// <summary>
    /// Recomputes the scroll bars, makes the vertical bar visible and moves it to value 0.
    /// </summary>
    void InitScrollView(UIScrollView uiScrollView)
    {
        if (uiScrollView != null)
        {
            uiScrollView.UpdateScrollbars(true);
            uiScrollView.verticalScrollBar.alpha = 1;
            uiScrollView.verticalScrollBar.value = 0;
        }
    }

    /// <summary>
    /// Builds a pooled ITEM for the selected item. In the hero tab it reads the hero's equipped
    /// item in the slot derived from the item type; in other tabs it finds the inventory item by
    /// type, serial and unique and adds it into the pooled ITEM. If no item is found (unique 0),
    /// the panels are left unchanged; otherwise the name and cost are filled and the ITEM is
    /// released.
    /// </summary>
    public void SetInscriptionInfo(NrTableItem_InscriptionCost nrTableCost)
    {
        ITEM item = ObjectPools.Acquire<ITEM>();
        if (_eInvenState == eINVEN_STATE.eHero)
        {
            eEQUIPITEM_POSTYPE itemPosType = Define_Item.GetEquipPosTypeByItemType(_inscriptionItem.eItemType);
            User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_InscriptionItem_Heroinfo.HeroSerialNumber, itemPosType, ref item);
        }
        else
        {
            short invenIdx = 0;
            item.AddItem(User.Instance.ItemInventory.GetItemInvBySerialNumber(_inscriptionItem.eItemType, _inscriptionItem.ItemID, _inscriptionItem.ItemUnique, ref invenIdx));
        }

        if (item.i32ItemUnique == 0)
        {
            return;
        }

        _InscriptionInfo.SetItemInfo(item);
        _InscriptionCost.SetInscriptionCost(_eCostState, nrTableCost);

        ObjectPools.Release(item);
    }

    /// <summary>
    /// Unhighlights the last slot, clears the selected item and hero, and empties both panels.
    /// </summary>
    public void ResetInscriptionInfo()
    {
        if (_strengthItem != null)
            _strengthItem.SetSelect(false);
        _inscriptionItem = null;
        _InscriptionItem_Heroinfo = null;

        _InscriptionInfo.Init();
        _InscriptionCost.Init();
    }

    /// <summary>
    /// Server success path: opens the cut scene with Rank and ItemGrade one below the new grade (a
    /// new grade of 8 gives 7), puts the new item into the selected slot and the name label, then
    /// refreshes the selection if the slot's grade is below 7 or clears it otherwise. The send hold
    /// is not cleared here.
    /// </summary>
    public void SucceeResult(ITEM newItem, short itemType, int invenIdx)
    {
        UICutScene_ItemStrength smithy = UIFormManager.Instance.OpenUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength");
        if(smithy == null)
            return;

        StregnthInfo sInfo = ObjectPools.Acquire<StregnthInfo>();
        sInfo.ItemUnique = newItem.i32ItemUnique;
        sInfo.Rank = newItem.byItemGrade - 1;
        sInfo.ItemIconName = _inscriptionItem.ItemIconName;
        sInfo.Result = true;

        sInfo.ItemGrade = newItem.byItemGrade - 1;
        smithy.SetSmithyScene(sInfo);

        _inscriptionItem.SetData(newItem, false, false, eEQUIPITEM_POSTYPE.MAX);
        _InscriptionInfo.SetItemInfo(newItem);

        _bStrengthResult = true;

        if (_inscriptionItem.ItemGrade < 7)
            _RefreshStrengthInfo();
        else
            ResetInscriptionInfo();

        ObjectPools.Release(sInfo);
    }

    /// <summary>
    /// Server failure path: the cut scene gets the item's current grade and type, _bStrengthResult
    /// becomes false so _RefreshStrengthInfo changes nothing, and the null table leaves the cost
    /// labels unchanged, so the selection stays as it was.
    /// </summary>
    public void FailResult(short i16ItemType, ITEM newItem, short itemType, int invenIdx)
    {
        UICutScene_ItemStrength smithy = UIFormManager.Instance.OpenUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength");
        if (smithy == null)
            return;

        StregnthInfo sInfo = ObjectPools.Acquire<StregnthInfo>();
        sInfo.ItemUnique = newItem.i32ItemUnique;
        sInfo.Rank = newItem.byItemGrade;
        sInfo.ItemIconName = _inscriptionItem.ItemIconName;
        sInfo.Result = false;
        sInfo.ItemType = i16ItemType;
        sInfo.ItemGrade = newItem.byItemGrade;
        smithy.SetSmithyScene(sInfo);

        _bStrengthResult = false;

        _InscriptionCost.SetInscriptionCost(_InscriptionCost.CostType, null);
        _RefreshStrengthInfo();

        ObjectPools.Release(sInfo);
    }

    /// <summary>
    /// After a success, reselects the current slot through the handler for the active tab so the
    /// cost row and stock are read again.
    /// </summary>
    void _RefreshStrengthInfo()
    {
        if (_bStrengthResult == true)
        {
            if (_eInvenState == eINVEN_STATE.eHero)
                OnClick_Hero(_InscriptionItem_Heroinfo, _inscriptionItem);
            else
                OnClick_Item(_inscriptionItem);
        }
    }

    /// <summary>
    /// Attaches the effect to its base data's parent, resets scale and position, puts it on the
    /// VIEW_UI layer, and then sets its local z to -5 while keeping the x and y left by the
    /// world-position reset.
    /// </summary>
    void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = UnityEngine.Vector3.one;
        sfxEffect.transform.localPosition = UnityEngine.Vector3.zero;
        sfxEffect.transform.position = UnityEngine.Vector3.zero;
        sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;

        UnityEngine.Vector3 vPos = sfxEffect.transform.localPosition;
        sfxEffect.transform.localPosition = new UnityEngine.Vector3(vPos.x, vPos.y, -5f);
    }

    /// <summary>
    /// Shows the item grid in place of the hero grid, resets every slot, then fills slots in order
    /// with items that have an id and grade 6 or more. When the item index i reaches the slot
    /// count, a row of _ItemList_MaxForLine slots is added; with 25 slots and five per row, a
    /// qualifying item at i = 25 grows the count to 30. Growth follows i, not the number shown, so
    /// skipped items still count toward it.
    /// </summary>
    void SetItemList(ITEM[] items)
    {
        if (NGUITools.GetActive(_gridHero.gameObject))
            NGUITools.SetActive(_gridHero.gameObject, false);
        NGUITools.SetActive(_gridItem.gameObject, true);
        NGUITools.SetActive(_spriteInvenBG.gameObject, true);

        int itemIndex = 0;
        int count = _listInvenEquipItemInfo.Count;
        for (int i = 0; i < count; i++)
        {
            _listInvenEquipItemInfo[i].Init();
        }

        int itemListCount = items.Length;
        for (short i = 0; i < itemListCount; i++)
        {
            if (i >= count)
            {
                if (i >= items.Length)
                    continue;

                if (items[i].i64ItemID == 0)
                    continue;

                if (items[i].byItemGrade < 6)
                    continue;

                for (int j = 0; j < _ItemList_MaxForLine; j++)
                {
                    InvenEquipItemInfo equipItemInfo = new InvenEquipItemInfo(this, _gridItem.transform);
                    equipItemInfo.Init();

                    _listInvenEquipItemInfo.Add(equipItemInfo);
                }
                count += _ItemList_MaxForLine;
            }

            if (i < items.Length && items[i].i64ItemID != 0 && items[i].byItemGrade >= 6)
            {
                _listInvenEquipItemInfo[itemIndex].SetInfo(items[i], i);
                // The click handler is assigned again on every fill; the drag component is added
                // only once.
                _listInvenEquipItemInfo[itemIndex].BindEvents(this);
                _listInvenEquipItemInfo[itemIndex].AddDragScrollView();
                itemIndex++;
            }
        }

        // Makes the UIGrid lay out its children again on its next update.
        _gridItem.repositionNow = true;
    }

    /// <summary>
    /// The active tab gets the highlighted sprite and a white label; the others get the normal
    /// sprite and the unselected tab color.
    /// </summary>
    void ChangeTapSelect()
    {
        for (eINVEN_STATE i = eINVEN_STATE.eHero; i < eINVEN_STATE.eMax; i++)
        {
            if (i == _eInvenState)
            {
                _btnSort[(int)i].normalSprite = "Win_B_BasicBtn02_h";
                _lbSort[(int)i].color = Color.white;
            }
            else
            {
                _btnSort[(int)i].normalSprite = "Win_B_BasicBtn02_n";
                _lbSort[(int)i].color = COMMON_Type.COLOR_TAP_NOSELECT;
            }
        }
    }
    /// <summary>
    /// Clears the send hold so the start button works again.
    /// </summary>
    public void SetInscriptionButtonHoldCalcel()
    {
        bHoldOnButton = false;
    }


    #region // Callback Method

    /// <summary>
    /// While the strength cut scene is visible, the close is cancelled by resetting Closing;
    /// otherwise the panels slide out as in OnClick_Close.
    /// </summary>
    public override void CallbackClose()
    {
        UICutScene_ItemStrength smithy = UIFormManager.Instance.FindUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength");
        if (smithy != null && smithy.Visible == true)
        {
            Closing = false;
            return;
        }

        OnClick_Close();
    }

    void _Callback_Init()
    {

    }
    /// <summary>
    /// Runs when the list panel's slide-out ends: puts the smithy form back on its main view with
    /// its bottom menu, then closes this form. If the smithy form is not found, this form stays
    /// open.
    /// </summary>
    void _Callback_Close()
    {
        UIIndoorSmithy smithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (smithy == null)
            return;
        smithy.SetBackgroundPosition(UIIndoorSmithy.eSmithyPosition.eMain, true);
        smithy.SetBlackSmithContents(UIIndoorSmithy.eSmithyPosition.eMain);
        smithy.SetBottomMenuOnOff(true, false);

        Close();
    }

    #endregion

    #region // Inven Equip Iten Info
    
    /// <summary>
    /// One inventory slot: its own prefab instance under the item grid, whose UIInventory_Item
    /// sends clicks to OnClick_Item.
    /// </summary>
    private class InvenEquipItemInfo
    {
        private GameObject _objEquipItemInfo;
        private UIInventory_Item _item;
        private bool _bInitialize = false;

        /// <summary>
        /// If the prefab cannot be created, _bInitialize stays false and BindControls, BindEvents
        /// and Init do nothing; SetInfo and AddDragScrollView have no such check.
        /// </summary>
        public InvenEquipItemInfo(UISmithy_Inscription form, Transform parent)
        {
            if (_objEquipItemInfo != null)
                return;

            _bInitialize = false;

            _objEquipItemInfo = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
            if(_objEquipItemInfo == null)
                return;

            _objEquipItemInfo.transform.parent = parent;
            _objEquipItemInfo.transform.localPosition = Vector3.zero;
            _objEquipItemInfo.transform.localScale = Vector3.one;

            _bInitialize = true;

            BindControls(form);
            BindEvents(form);
        }

        public void BindControls(UISmithy_Inscription form)
        {
            if (_bInitialize == false)
                return;

            _item = _objEquipItemInfo.GetComponent<UIInventory_Item>();
            if(_item == null)
            {
                Debug.LogError("InvenEquipItemInfo :: UIInventory_Item is Null !! ");
            }

            // Turns off the prefab's UIDragObjectClone when it has one.
            UIDragObjectClone uIDragObjectClone = _objEquipItemInfo.GetComponent<UIDragObjectClone>();
            if (uIDragObjectClone != null)
                uIDragObjectClone.enabled = false;
        }

        public void BindEvents(UISmithy_Inscription form)
        {
            if (_bInitialize == false)
                return;

            if (_item == null)
                return;

            _item.Click = form.OnClick_Item;
        }

        public void Init()
        {
            if (_bInitialize == false)
                return;

            if (_item == null)
                return;

            _item.Initialize(eEQUIPITEM_POSTYPE.MAX);
        }

        /// <summary>
        /// Loads the item into the slot and renames the object to grade_unique; grade 7 with unique
        /// 1234 gives 7_1234.
        /// </summary>
        public void SetInfo(ITEM item, short iteminvenidx)
        {
            _item.SetData(item, false, false, eEQUIPITEM_POSTYPE.MAX);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            _objEquipItemInfo.name = sb.AppendFormat("{0}_{1}", item.byItemGrade, item.i32ItemUnique).ToString();
        }

        public void AddDragScrollView()
        {
            // UIDragScrollView forwards drags on the slot to the scroll view; the check keeps a
            // refilled slot from getting a second copy.
            if (_item.GetComponent<UIDragScrollView>() == null)
                _item.gameObject.AddComponent<UIDragScrollView>();
        }
    }

    #endregion
}
