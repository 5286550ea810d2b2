/*
 * Runs the item exchange form as two sliding panels: a left list with one row per exchange group
 * and a right list with the exchanges in the chosen group. SetItemExchangeList groups the incoming
 * data by group and sends one entry per group to the left panel. Left rows register through
 * AddMemberCount, and when the last expected row arrives the first row is selected. That selection
 * calls ClickExchangeListItem, which filters the stored data to that group for the right panel.
 * There the user picks an exchange and sets a count with the slider or buttons; the exchange
 * button is enabled only when the inventory covers the materials, and SendExchange sends the
 * request. Init must run before Open or the list setters, because _init creates both panels.
 */
using Teldetec.COMMON;
using Teldetec.Memory;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;

public class UIItemExchange : UIForm
{
    private UIButton _bcBackGround;
    private UIItemExchange_List _uiItemExchangeList;
    private UIItemExchange_Result _uiItemExchangeResult;

    /// <summary>
    /// Makes _init run only once, so repeated Init calls do not create or bind the panels again.
    /// </summary>
    private bool _isInit = false;
    
    /// <summary>
    /// Maps each exchange group to its entries in input order; rebuilt by each SetItemExchangeList.
    /// </summary>
    private Dictionary<short, List<ITEM_EXCHANGE_DATA>> _dicItemExchangeListData = new Dictionary<short, List<ITEM_EXCHANGE_DATA>>();
    /// <summary>
    /// Flat copy of all entries; ClickExchangeListItem filters this list by group.
    /// </summary>
    private List<ITEM_EXCHANGE_DATA> _listItemExchangeResultData = new List<ITEM_EXCHANGE_DATA>();

    #region Base Method
    public override void BindUIControls()
    {
        BindControl(ref _bcBackGround, "Background");
    }
    public override void BindUIEvents()
    {
        BindEvent(_bcBackGround, _onClickBackground);
    }
    public override void Init()
    {
        base.Init();
        _init();
    }

    public override void Open()
    {
        base.Open();

        // Opens the title bar and registers the popup only when no title exists yet for this
        // object's name, so reopening does not stack titles.
        if (false == UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name))
        {
            UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2668"),
                new UIPanelTitle.ClickDelegateBack(_onClose),
                this.gameObject.name,
                string.Empty,
                UIPanelTitle.eNotifyTransformePosition.eLeft);

            UIFormManager.Instance.AddUIPopupList(this, true);
        }

        UILobbyMain form = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");

        if (form != null)
        {
            form.ContentNoticeHideIcon(true);
            form.ShowHeroInfo(false);
        }

        // Blur stays on while the form is open; _onClose turns it off.
        ShaderUtility.EnabledBlur(true);
    }
    /// <summary>
    /// Closes the form and title, clears the selection and counters of both panels, removes the
    /// right grid's rows, then restores the lobby main form's notice icon and hero info.
    /// </summary>
    private void _onClose()
    {
        Close();
        UIFormManager.Instance.MoveBackTitle();

        _uiItemExchangeList.Initialize();
        _uiItemExchangeResult.Initialize();
        _uiItemExchangeResult.Initialize_ForClose();

        UILobbyMain form = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");

        if (form != null)
        {
            form.ContentNoticeHideIcon(false);
            form.ShowHeroInfo(true);
        }

        ShaderUtility.EnabledBlur(false);

    }
    public override void CallbackClose()
    {
        _onClose();
    }
    /// <summary>
    /// Called per frame; keeps the count, label and button in line with the slider.
    /// </summary>
    public override void UpdateForm()
    {
        _uiItemExchangeResult.Update();
    }
    #endregion

    private void _onClickBackground()
    {
        _onClose();
    }
    /// <summary>
    /// Reuses existing panel objects if present and binds each to this form. Both panels must exist
    /// before any other method here runs.
    /// </summary>
    private void _init()
    {
        if (_isInit)
            return;

        if(null == _uiItemExchangeList)
            _uiItemExchangeList = new UIItemExchange_List();
        _uiItemExchangeList.Init(this);

        if(null == _uiItemExchangeResult)
            _uiItemExchangeResult = new UIItemExchange_Result();
        _uiItemExchangeResult.Init(this);

        _isInit = true;
    }

    /// <summary>
    /// Resets the counts on every registered result row, then runs the click handler again for the
    /// selected result, which recomputes the maximum and resets the count to 1.
    /// </summary>
    public void Initialize_ResultList()
    {
        _uiItemExchangeResult.InitResultItemsCount();
        _uiItemExchangeResult.ReClick_ResultItem();
    }
    public void AddMemberCount(UIItemExchange_ListItem uiItemExchangeListItem)
    {
        _uiItemExchangeList.AddMemberCount(uiItemExchangeListItem);
    }
    public void AddResultMember(UIItemExchange_ResultItem uiItemExchangeResultItem)
    {
        _uiItemExchangeResult.AddResultMember(uiItemExchangeResultItem);
    }

    /// <summary>
    /// Example: entries a(group 2), b(group 1), c(group 2) give a dictionary {2:[a,c], 1:[b]} and a
    /// flat list [a,b,c]. A null list leaves the previous data in place.
    /// </summary>
    public void SetItemExchangeList(List<ITEM_EXCHANGE_DATA> listItemExchangeData)
    {
        if (null == listItemExchangeData)
            return;

        _dicItemExchangeListData.Clear();
        _listItemExchangeResultData.Clear();

        for(int i = 0; i < listItemExchangeData.Count; ++i)
        {
            if (_dicItemExchangeListData.ContainsKey(listItemExchangeData[i].i16ExchangeGroup))
            {
                _dicItemExchangeListData[listItemExchangeData[i].i16ExchangeGroup].Add(listItemExchangeData[i]);
            }
            else
            {
                List<ITEM_EXCHANGE_DATA> listData = new List<ITEM_EXCHANGE_DATA>();
                _dicItemExchangeListData.Add(listItemExchangeData[i].i16ExchangeGroup, listData);
                _dicItemExchangeListData[listItemExchangeData[i].i16ExchangeGroup].Add(listItemExchangeData[i]);
            }

            _listItemExchangeResultData.Add(listItemExchangeData[i]);
        }

        // Takes the first entry of each group in the order the keys are enumerated; with the
        // example above the left panel gets [a,b], one row per group.
        List<ITEM_EXCHANGE_DATA> listSetData = new List<ITEM_EXCHANGE_DATA>();
        for(int i = 0; i < _dicItemExchangeListData.Keys.Count; ++i)
        {
            short[] arrKey = new short[_dicItemExchangeListData.Keys.Count];
            _dicItemExchangeListData.Keys.CopyTo(arrKey, 0);
            listSetData.Add(_dicItemExchangeListData[arrKey[i]][0]);
        }

        _uiItemExchangeList.SetItemExchangeList(listSetData);
    }
    /// <summary>
    /// Keeps only the entries whose group matches, in their original order, and passes them to the
    /// right panel.
    /// </summary>
    public void ClickExchangeListItem(short i16ExchangeGroup, short i16ExchangeIndex)
    {
        List<ITEM_EXCHANGE_DATA> listItemExchangeData = new List<ITEM_EXCHANGE_DATA>();
        for (int i = 0; i < _listItemExchangeResultData.Count; ++i)
        {
            if (_listItemExchangeResultData[i].i16ExchangeGroup == i16ExchangeGroup)
            {
                listItemExchangeData.Add(_listItemExchangeResultData[i]);
            }
        }

        _uiItemExchangeResult.SetItemExchangeResult(listItemExchangeData);
    }
    /// <summary>
    /// Fills a pooled request with the exchange index and count, sends it, and returns it to the
    /// pool as soon as SendObject returns.
    /// </summary>
    public void SendExchange(short i16ExchangeIndex, long i64ExchangeItemNum)
    {
        PROTOCOL.GAME.GS_ITEM_EXCHANGE_REQ pkExchageReq = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_EXCHANGE_REQ>();
        pkExchageReq.i16ExchangeIndex = i16ExchangeIndex;
        pkExchageReq.i64ItemNum = i64ExchangeItemNum;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EXCHANGE_REQ, pkExchageReq);
        Core.Memory.ObjectPools.Release(pkExchageReq);
    }



    //=============================================================================
    // Exchange List
    //=============================================================================
    public class UIItemExchange_List : CMovePanel
    {
        private UIScrollViewEx _svExchangeList;
        private ScrollGrid.CustomGrid _cgExchangeList;

        private UIItemExchange _uiItemExchange;

        private GameObject _objExchangeItem;
        private List<object> _listExchangeInfo = new List<object>();
        /// <summary>
        /// Rows keyed by the order in which they registered, starting at 1; key 1 is the row that
        /// is auto-selected.
        /// </summary>
        private Dictionary<int, UIItemExchange_ListItem> _dicExchangeListItem = new Dictionary<int, UIItemExchange_ListItem>();
        private UIItemExchange_ListItem _uiSelectedExchangeListItem = null;

        /// <summary>
        /// _i32MemberCount is the number of rows expected from the last SetItemExchangeList;
        /// _i32SetMemberCount counts the rows that have registered since the last Initialize.
        /// </summary>
        private int _i32MemberCount = 0;
        private int _i32SetMemberCount = 0;


        #region Base Method
        public void Init(UIForm form)
        {
            _bindUIControls(form);
            _bindUIEvents(form);
            _init(form);
        }
        /// <summary>
        /// Uses the panel's current position as both its base and target position, and loads the
        /// row prefab handed to the grid.
        /// </summary>
        void _init(UIForm form)
        {
            _vBasePos = _trMovePanel.localPosition;
            _vTargerPos = _trMovePanel.localPosition;

            _objExchangeItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Exchange_Item_List") as GameObject;

            _uiItemExchange = form as UIItemExchange;
        }
        void _bindUIControls(UIForm form)
        {
            form.BindControl(ref _trMovePanel, "Window_Left");

            form.BindControl(_trMovePanel, ref _svExchangeList, "Scroll_View_Left");
            form.BindControl(_trMovePanel, ref _cgExchangeList, "Grid_Left");
        }
        void _bindUIEvents(UIForm form)
        {
        }
        #endregion

        /// <summary>
        /// Clears the highlight and selection and resets both counters so the next list can
        /// register from key 1 again.
        /// </summary>
        public void Initialize()
        {
            if(null != _uiSelectedExchangeListItem)
            {
                _uiSelectedExchangeListItem.SetSelect(false);
                _uiSelectedExchangeListItem = null;
            }

            _dicExchangeListItem.Clear();
            _i32MemberCount = 0;
            _i32SetMemberCount = 0;
        }

        /// <summary>
        /// Example: with 3 expected rows, the third registration makes _i32SetMemberCount equal 3
        /// and selects the row stored under key 1. The key is the running counter, so registering
        /// the same row again takes a new key.
        /// </summary>
        public void AddMemberCount(UIItemExchange_ListItem uiItemExchangeListItem)
        {
            _i32SetMemberCount++;
            if (false == _dicExchangeListItem.ContainsKey(_i32SetMemberCount))
            {
                _dicExchangeListItem.Add(_i32SetMemberCount, uiItemExchangeListItem);
            }

            if(_i32SetMemberCount == _i32MemberCount)
            {
                _selectMember(_dicExchangeListItem[1]);
            }
        }
        void _selectMember(UIItemExchange_ListItem uiItemExchangeListItem)
        {
            _onClick_ListItem(uiItemExchangeListItem);
        }
        /// <summary>
        /// Removes the rows added by the previous call, then builds one info per entry with its
        /// strings copied through TKMarshal.NEWString and OnClick pointing to _onClick_ListItem.
        /// _i32MemberCount is set before the rows are inserted, so the count is in place when rows
        /// start reporting.
        /// </summary>
        public void SetItemExchangeList(List<ITEM_EXCHANGE_DATA> listItemExchangeData)
        {
            if (null != _cgExchangeList && _listExchangeInfo.Count > 0)
                _cgExchangeList.RemoveRange(0, _listExchangeInfo.Count);

            List<object> listExchangeInfo = new List<object>();

            _i32MemberCount = listItemExchangeData.Count;
            for (int i = 0; i < listItemExchangeData.Count; ++i)
            {
                UIItemExchange_ListItem.clItemExchange_ListItem_Info clExchangeListItemInfo = new UIItemExchange_ListItem.clItemExchange_ListItem_Info();
                clExchangeListItemInfo.i32ItemUnique = listItemExchangeData[i].i32ItemUnique;
                clExchangeListItemInfo.i16ExchangeIndex = listItemExchangeData[i].i16ExchangeIndex;
                clExchangeListItemInfo.i16ExchangeGroup = listItemExchangeData[i].i16ExchangeGroup;
                clExchangeListItemInfo.i64ItemNum = listItemExchangeData[i].i64ItemNum;
                clExchangeListItemInfo.strGroupTextType = TKMarshal.NEWString(listItemExchangeData[i].strGroupTextType);
                clExchangeListItemInfo.i32GroupTextKey = listItemExchangeData[i].i32GroupTextKey;
                clExchangeListItemInfo.strIconName = TKMarshal.NEWString(listItemExchangeData[i].strIconName);
                clExchangeListItemInfo.OnClick = this._onClick_ListItem;

                listExchangeInfo.Add(clExchangeListItemInfo);
            }

            if (null != _cgExchangeList)
            {
                // The Count of _listExchangeInfo, the list handed to the grid here, decides how
                // many rows the next call removes.
                _cgExchangeList.Init(_listExchangeInfo, _objExchangeItem);
                _cgExchangeList.InsertRange(0, listExchangeInfo);
                _cgExchangeList.CenterOnTarget(0, true);
            }
        }
        /// <summary>
        /// Unhighlights the previous row, highlights the new one and shows the right panel for its
        /// group. The argument must not be null.
        /// </summary>
        void _onClick_ListItem(UIItemExchange_ListItem uiItemExchangeListItem)
        {
            if(null != _uiSelectedExchangeListItem)
            {
                _uiSelectedExchangeListItem.SetSelect(false);
            }
            _uiSelectedExchangeListItem = uiItemExchangeListItem;
            _uiSelectedExchangeListItem.SetSelect(true);

            _uiItemExchange.ClickExchangeListItem(uiItemExchangeListItem.GetExchangeGroup(), uiItemExchangeListItem.GetExchangeIndex());
        }
    }



    //=============================================================================
    // Exchange Result
    //=============================================================================
    public class UIItemExchange_Result : CMovePanel
    {
        private UIScrollViewEx _svExchangeResult;
        private ScrollGrid.CustomGrid _cgExchangeResult;

        private UIButton _btnExchange;
        private UILabel _lbExchangeItemNum;
        private UISlider _sliderCount;
        private UIButton _btnCount_Down;
        private UIButton _btnCount_Up;

        private UIItemExchange _uiItemExchange;

        private GameObject _objExchangeItem;

        private List<object> _listExchangeInfo = new List<object>();
        private List<ITEM_EXCHANGE_DATA> _listItemExchangeData = new List<ITEM_EXCHANGE_DATA>();
        /// <summary>
        /// Result rows that registered through AddResultMember; cleared whenever a new group is
        /// shown.
        /// </summary>
        private List<UIItemExchange_ResultItem> _listExchangeResultItem = new List<UIItemExchange_ResultItem>();

        private UIItemExchange_ResultItem _uiSelectedExchangeResultItem = null;

        /// <summary>
        /// _i64ExchangeItemNum_Max is the remaining allowance for the selected exchange;
        /// _i64ExchangeItemNum is the count to send, which SendExchange receives.
        /// </summary>
        private long _i64ExchangeItemNum_Max = 0;
        private long _i64ExchangeItemNum = 0;

        #region Base Method
        public void Init(UIForm form)
        {
            _bindUIControls(form);
            _bindUIEvents(form);
            _init(form);
        }
        void _init(UIForm form)
        {
            _vBasePos = _trMovePanel.localPosition;
            _vTargerPos = _trMovePanel.localPosition;

            _objExchangeItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Exchange_Action_List") as GameObject;

            _uiItemExchange = form as UIItemExchange;
        }
        void _bindUIControls(UIForm form)
        {
            form.BindControl(ref _trMovePanel, "Window_Right");

            form.BindControl(_trMovePanel, ref _svExchangeResult, "Scroll_View_Right");
            form.BindControl(_trMovePanel, ref _cgExchangeResult, "Grid_Right");

            form.BindControl(_trMovePanel, ref _btnExchange, "Btn_Exchange");

            form.BindControl(_trMovePanel, ref _lbExchangeItemNum, "Label_Select_Num");

            form.BindControl(_trMovePanel, ref _sliderCount, "Sprite_Gauge_Bg");
            form.BindControl(_trMovePanel, ref _btnCount_Down, "Btn_Left");
            form.BindControl(_trMovePanel, ref _btnCount_Up, "Btn_Right");
        }
        void _bindUIEvents(UIForm form)
        {
            form.BindEvent(_btnExchange, _onExchange);
            form.BindEvent(_btnCount_Down, _onCountDown);
            form.BindEvent(_btnCount_Up, _onCountUp);
        }
        #endregion

        /// <summary>
        /// Derives the count from the slider and refreshes the label and button, but not the
        /// slider. Example: value 0.4 with max 7 gives 2.8, which rounds to 3.
        /// </summary>
        public void Update()
        {
            _i64ExchangeItemNum = (int)UnityEngine.Mathf.Round(_sliderCount.value * _i64ExchangeItemNum_Max);
            _setExchangeItemNum();
            _setExchangeButton();
        }
        /// <summary>
        /// Removes the right grid's rows; used on close in addition to Initialize.
        /// </summary>
        public void Initialize_ForClose()
        {
            if (null != _cgExchangeResult && _listExchangeInfo.Count > 0)
                _cgExchangeResult.RemoveRange(0, _listExchangeInfo.Count);
        }

        /// <summary>
        /// Clears the selection and resets the count to 1. The maximum is not reset here, so the
        /// slider is computed against the previous one.
        /// </summary>
        public void Initialize()
        {
            if(null != _uiSelectedExchangeResultItem)
            {
                _uiSelectedExchangeResultItem.SetSelect(false);
                _uiSelectedExchangeResultItem = null;
            }

            _i64ExchangeItemNum = 1;
            _setExchangeItemNum();
            _setSliderValue();
            _setExchangeButton();
        }
        /// <summary>
        /// Same reset as Initialize but keeps the current selection; used after a result row is
        /// picked.
        /// </summary>
        private void _initExchangeItemNum()
        {
            _i64ExchangeItemNum = 1;
            _setExchangeItemNum();
            _setSliderValue();
            _setExchangeButton();
        }
        private void _setExchangeItemNum()
        {
            _lbExchangeItemNum.text = _i64ExchangeItemNum.ToString();
        }


        /// <summary>
        /// Drops the selection reference and the old rows, then rebuilds the stored data and the
        /// row infos for the new group. Each entry must have at least three material slots, since
        /// exactly three are copied. The entry's limit becomes the row's maximum count.
        /// </summary>
        public void SetItemExchangeResult(List<ITEM_EXCHANGE_DATA> listItemExchangeData)
        {
            if (null != _uiSelectedExchangeResultItem)
            {
                _uiSelectedExchangeResultItem = null;
            }

            if (null != _cgExchangeResult && _listExchangeInfo.Count > 0)
                _cgExchangeResult.RemoveRange(0, _listExchangeInfo.Count);

            _listItemExchangeData.Clear();
            _listExchangeResultItem.Clear();

            List<object> listExchangeInfo = new List<object>();
            List<UIItemExchange_ResultItem.clItemExchange_ResultItem_Info> listExchangeResultItem = new List<UIItemExchange_ResultItem.clItemExchange_ResultItem_Info>();

            for (int i = 0; i < listItemExchangeData.Count; ++i)
            {
                UIItemExchange_ResultItem.clItemExchange_ResultItem_Info clExchangeResultItemInfo = new UIItemExchange_ResultItem.clItemExchange_ResultItem_Info();
                clExchangeResultItemInfo.i16ExchangeIndex = listItemExchangeData[i].i16ExchangeIndex;
                for (int j = 0; j < 3; ++j)
                {
                    clExchangeResultItemInfo.i32ItemUnique_Material[j] = listItemExchangeData[i].i32ItemUnique_Need[j];
                    clExchangeResultItemInfo.i64ItemNum_Material[j] = listItemExchangeData[i].i64ItemNum_Need[j];
                }
                clExchangeResultItemInfo.i32ItemUnique_Result = listItemExchangeData[i].i32ItemUnique;
                clExchangeResultItemInfo.i64ItemNum_Result = listItemExchangeData[i].i64ItemNum;
                clExchangeResultItemInfo.i64ExchangeCountMax = listItemExchangeData[i].i32LimitNum;
                clExchangeResultItemInfo.byLimitType = listItemExchangeData[i].byLimitType;
                clExchangeResultItemInfo.OnClick = _onClick_ResultItem;

                listExchangeResultItem.Add(clExchangeResultItemInfo);

                _listItemExchangeData.Add(listItemExchangeData[i]);
            }

            // Orders the rows by the user's exchange history before they are inserted into the
            // grid.
            listExchangeResultItem.Sort(_sortByExchangeInfo);

            for (int i = 0; i < listExchangeResultItem.Count; ++i)
            {
                listExchangeInfo.Add(listExchangeResultItem[i]);
            }

            if (null != _cgExchangeResult)
            {
                _cgExchangeResult.Init(_listExchangeInfo, _objExchangeItem);
                _cgExchangeResult.InsertRange(0, listExchangeInfo);
                _cgExchangeResult.CenterOnTarget(0, true);
            }
        }

        /// <summary>
        /// Exchanges with no history record sort first, and recorded ones sort by exchange count in
        /// ascending order. Example: A without a record and B with 2 gives -1 (A first); A with 5
        /// and B with 2 gives 1 (B first).
        /// </summary>
        int _sortByExchangeInfo(UIItemExchange_ResultItem.clItemExchange_ResultItem_Info info_A, UIItemExchange_ResultItem.clItemExchange_ResultItem_Info info_B)
        {
            long lA = 0;
            ITEM_EXCHANGE_INFO exinfoA = User.Instance.GetItemExchangeInfo(info_A.i16ExchangeIndex);
            if (null != exinfoA)
                lA = exinfoA.i64ExchangeNum;

            long lB = 0;
            ITEM_EXCHANGE_INFO exinfoB = User.Instance.GetItemExchangeInfo(info_B.i16ExchangeIndex);
            if (null != exinfoB)
                lB = exinfoB.i64ExchangeNum;


            if (null == exinfoA && null != exinfoB)
                return -1;

            else if (null != exinfoA && null == exinfoB)
                return 1;

            else if (null != exinfoA && null != exinfoB)
                return lA.CompareTo(lB);

            return 0;
        }

        /// <summary>
        /// Sends nothing until a result row is selected; the button state otherwise gates the send.
        /// </summary>
        void _onExchange()
        {
            if (null == _uiSelectedExchangeResultItem)
                return;

            _uiItemExchange.SendExchange(_uiSelectedExchangeResultItem.GetExchangeIndex(), _i64ExchangeItemNum);
        }

        public void ReClick_ResultItem()
        {
            _onClick_ResultItem(_uiSelectedExchangeResultItem);
        }
        /// <summary>
        /// The remaining allowance is the row's maximum minus the user's recorded exchanges,
        /// clamped at 0. Example: limit 10 with 3 done gives 7; with 12 done it gives 0. The count
        /// then resets to 1.
        /// </summary>
        void _onClick_ResultItem(UIItemExchange_ResultItem uiItemExchangeResultItem)
        {
            if (null != _uiSelectedExchangeResultItem)
            {
                _uiSelectedExchangeResultItem.SetSelect(false);
            }
            _uiSelectedExchangeResultItem = uiItemExchangeResultItem;
            _uiSelectedExchangeResultItem.SetSelect(true);


            long i64ResultItemNum = 0;
            ITEM_EXCHANGE_INFO itemExchangeInfo = User.Instance.GetItemExchangeInfo(uiItemExchangeResultItem.GetExchangeIndex());
            if (null != itemExchangeInfo)
            {
                i64ResultItemNum = itemExchangeInfo.i64ExchangeNum;
            }
            long i64ExchangeCountMax = uiItemExchangeResultItem.GetExchangeCountMax() - i64ResultItemNum;
            if (i64ExchangeCountMax < 0)
                i64ExchangeCountMax = 0;

            _i64ExchangeItemNum_Max = i64ExchangeCountMax;

            _initExchangeItemNum();
        }

        /// <summary>
        /// Wraps downward: with max 5, a count of 1 drops to 0 and is set to 5.
        /// </summary>
        void _onCountDown()
        {
            _i64ExchangeItemNum--;
            if (0 >= _i64ExchangeItemNum)
                _i64ExchangeItemNum = _i64ExchangeItemNum_Max;

            _setExchangeItemNum();
            _setSliderValue();
            _setExchangeButton();
        }
        /// <summary>
        /// Wraps upward: with max 5, a count of 5 rises to 6 and is set back to 1.
        /// </summary>
        void _onCountUp()
        {
            _i64ExchangeItemNum++;
            if (_i64ExchangeItemNum_Max < _i64ExchangeItemNum)
                _i64ExchangeItemNum = 1;

            _setExchangeItemNum();
            _setSliderValue();
            _setExchangeButton();
        }
        /// <summary>
        /// Places the slider at count divided by max, e.g. 3 of 6 gives 0.5.
        /// </summary>
        void _setSliderValue()
        {
            _sliderCount.value = (float)_i64ExchangeItemNum / (float)_i64ExchangeItemNum_Max;
        }
        /// <summary>
        /// Disabled with no selection or a count of 0 or less. Otherwise enabled only if the
        /// selected exchange is found in the stored data and each material with a positive unique
        /// and a known item entry is covered: need times count must not exceed the bag amount.
        /// Example: need 5, count 3 requires 15, so a bag holding 14 disables the button.
        /// </summary>
        void _setExchangeButton()
        {

            if(null == _uiSelectedExchangeResultItem)
            {
                _btnExchange.isEnabled = false;
                return;
            }

            if (0L >= _i64ExchangeItemNum)
            {
                _btnExchange.isEnabled = false;
                return;
            }


            bool isFitItemCount = false;


            ITEM_EXCHANGE_DATA exchangeData = _getListItemExchangeData(_uiSelectedExchangeResultItem.GetExchangeIndex());
            if(null != exchangeData)
            {
                isFitItemCount = true;

                for(int i = 0; i < exchangeData.i32ItemUnique_Need.Length; ++i)
                {
                    if (0 >= exchangeData.i32ItemUnique_Need[i])
                        continue;

                    ITEM_INFO materialItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(exchangeData.i32ItemUnique_Need[i]);
                    if (null == materialItemInfo)
                        continue;

                    // The inventory is searched by the position type derived from the material's
                    // item type; a material that is not found counts as 0.
                    eITEM_POSTYPE posType = Define_Item.GetItemPosTypeByItemType(materialItemInfo.eItemType);
                    ITEM materialItem = User.Instance.ItemInventory.GetItemByItemUnique((short)posType, exchangeData.i32ItemUnique_Need[i]);
                    
                    long i64BagItemCount = (null != materialItem) ? materialItem.i64ItemNum : 0;
                    long i64MaterialItemCount = (exchangeData.i64ItemNum_Need[i] * _i64ExchangeItemNum); // i64ItemNum * exchangeCount

                    if(i64BagItemCount < i64MaterialItemCount)
                    {
                        isFitItemCount = false;
                        break;
                    }
                }
            }

            _btnExchange.isEnabled = isFitItemCount;
        }

        /// <summary>
        /// Linear search returning the first entry with the given index, or null if there is none.
        /// </summary>
        ITEM_EXCHANGE_DATA _getListItemExchangeData(short i16index)
        {
            for(int i = 0; i < _listItemExchangeData.Count; ++i)
            {
                if (_listItemExchangeData[i].i16ExchangeIndex == i16index)
                    return _listItemExchangeData[i];
            }
            return null;
        }


        /// <summary>
        /// Ignores a row that is already registered, so a row reporting twice is counted once.
        /// </summary>
        public void AddResultMember(UIItemExchange_ResultItem uiItemExchangeResultItem)
        {
            if (false == _listExchangeResultItem.Contains(uiItemExchangeResultItem))
                _listExchangeResultItem.Add(uiItemExchangeResultItem);
        }

        /// <summary>
        /// Resets the count shown on every registered result row.
        /// </summary>
        public void InitResultItemsCount()
        {
            for (int i = 0; i < _listExchangeResultItem.Count; ++i)
                _listExchangeResultItem[i].InitCount();
        }
    }
}
