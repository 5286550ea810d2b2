/*
 * Shows the running results of a repeated battle run and a summary when it ends.
 * AddGridInformation stores each round's item list and calls ShowResult, which adds a row to the
 * reward grid and refreshes the battle-entry form. AddEXP, AddGold and AddProduce collect totals
 * between rounds. StopFreePass adds a summary row, with gold taken as current money minus the
 * amount saved by ClearFreePassData. The Open button shows a per-character window that also sums
 * every stored round into a totals grid. UIFreePass_TotalResult is the cell that draws one entry
 * of that totals grid.
 */
using UnityEngine;
using Core;
using foundation;
using System.Collections.Generic;

using MelreLix;

using TsBundle;
using Teldetec.Memory;
using Teldetec.COMMON;
using ScrollGrid;

/// <summary>
/// Form for the run's results; Init loads the row prefabs, BindUIControls finds the widgets and
/// BindUIEvents wires the four buttons.
/// </summary>
public class UIFreePassResult : UIForm
{
    #region field

    #region UI
    UIButton			_btOK;
    UIButton            _btOpen;
    UIButton            _btStop;

    CustomGrid          _customGrid_RewardItem;
    GameObject          _objGrid;
  
    Transform			_trResultWindow;
    UIButton            _btnClose_ResultWindow;
    /// <summary>
    /// Each per-character array has one element per battle slot; index i holds slot i + 1.
    /// </summary>
    Transform[]         _arrTrCharInfo = new Transform[4];
    UILabel[]           _arrLabelLevel = new UILabel[4];
    UILabel[]           _arrLabelName = new UILabel[4];
    UILabel[]           _arrLabelEXP = new UILabel[4];
    UILabel[]           _arrLabelLevelUp = new UILabel[4];
    UILabel[]           _arrLabelGetExp = new UILabel[4];
    UISprite[]          _arrSpriteFace = new UISprite[4];
    UISlider[]          _arrSliderExp = new UISlider[4];

    CustomGrid          _customGrid_total;
    GameObject          _objresultGrid;

    Transform           _trScrollView;
    UIPanel             _panelScrollView;

    UIScrollViewEx      _scrollViewEX;
    #endregion

    // 총 전리품
    List<object>                    _listResultItem = new List<object>();
    /// <summary>
    /// One list per finished round, in arrival order; the position of a round plus one is the row
    /// number ShowResult shows.
    /// </summary>
    List<List<cl_ITEM_DATA>>        _list_ItemData = new List<List<cl_ITEM_DATA>>();
    /// <summary>
    /// Backing list handed to the reward grid's Init; its Count decides whether the grid is
    /// initialised, where rows are inserted and which row is centred.
    /// </summary>
    List<object>                    _listGrid = new List<object>();

    long                            _iResultEXP;
    /// <summary>
    /// Money saved when the run data is reset, so StopFreePass can report gold as a difference:
    /// 1,000 saved and 1,750 now gives 750.
    /// </summary>
    long                            _iBeforeGold;
    long                            _iResultGold;
    long                            _iResultProduce;
    /// <summary>
    /// Experience gained per battle slot, read by SetCharResultInfo by the same index.
    /// </summary>
    List<long>                      _listGetExp = new List<long>();

    List<object>                    _listTempGrid = new List<object>();

    UIEnterBattle_Scenario          _uiBattle;
    UIFreePassHistory               _freePassHistory;

    /// <summary>
    /// Set by the Stop button and only acted on at the end of the next ShowResult, so the round in
    /// progress still gets its row; cleared by ClearFreePassData.
    /// </summary>
    public bool                     _isStopClicked { get; private set; }

    #endregion

    #region func
    #region base
    public override void Init()
    {
        base.Init();
        // Prefabs used for rows of the per-round reward grid and of the totals grid.
        _objGrid = ResourceCache.LoadFromResources("Mobile/UI/Controls/Battle_Clear_History") as GameObject;   
        _objresultGrid = ResourceCache.LoadFromResources("Mobile/UI/Controls/Battle_Clear_Total_Item") as GameObject;        
    }


    /// <summary>
    /// SetRef by unity object
    /// Binding UI Components
    /// </summary>
    public override void BindUIControls()
    {       
        #region bind ui control

        BindControl<UIButton>(ref _btOK, "Btn_OK");
        BindControl<UIButton>(ref _btOpen, "Btn_Open");
        BindControl<UIButton>(ref _btStop, "Btn_Stop");

        BindControl<CustomGrid>(ref _customGrid_RewardItem, "RewardItemList");

        BindControl<Transform>(ref _trScrollView, "RewardItemListScroll");
        BindControl<UIPanel>(ref _panelScrollView, "RewardItemListScroll");

        BindControl<Transform>(ref _trResultWindow, "Result_Window");
        // Controls inside the result window are looked up under that window's transform, not the
        // whole form.
        BindControl<UIButton>(_trResultWindow, ref _btnClose_ResultWindow, "Btn_CloseWindow");

        BindControl<Transform>(_trResultWindow, ref _arrTrCharInfo[0], "ChaInfo_1");
        BindControl<Transform>(_trResultWindow, ref _arrTrCharInfo[1], "ChaInfo_2");
        BindControl<Transform>(_trResultWindow, ref _arrTrCharInfo[2], "ChaInfo_3");
        BindControl<Transform>(_trResultWindow, ref _arrTrCharInfo[3], "ChaInfo_4");

        // Child names are numbered from 1, so slot index i binds controls with the suffix i + 1.
        for (int i = 0; i < 4; i++ )
        {
            BindControl<UILabel>(_arrTrCharInfo[i], ref _arrLabelLevel[i], string.Format("Label_Exp_{0}", i + 1));
            BindControl<UILabel>(_arrTrCharInfo[i], ref _arrLabelEXP[i], string.Format("Label_ExpNum_{0}", i + 1));
            BindControl<UILabel>(_arrTrCharInfo[i], ref _arrLabelLevelUp[i], string.Format("Label_HowLevelUp_{0}", i + 1));
            BindControl<UILabel>(_arrTrCharInfo[i], ref _arrLabelName[i], string.Format("Label_Lv_{0}", i + 1));
            BindControl<UILabel>(_arrTrCharInfo[i], ref _arrLabelGetExp[i], string.Format("Label_PlusExpNum_{0}", i + 1));
            BindControl<UISprite>(_arrTrCharInfo[i], ref _arrSpriteFace[i], string.Format("port_{0}", i + 1));
            BindControl<UISlider>(_arrTrCharInfo[i], ref _arrSliderExp[i], string.Format("Progress Bar_Exp_{0}", i + 1));
        }

        BindControl<CustomGrid>(ref _customGrid_total, "RewardItem_Total");
        BindControl<UIScrollViewEx>(ref _scrollViewEX, "RewardItemListScroll");

        #endregion
    }

    /// <summary>
    /// event registering
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btOK, BtnClick_Finish);
        BindEvent(_btOpen, BtnClick_Open);
        BindEvent(_btStop, BtnCLick_Stop);
        BindEvent(_btnClose_ResultWindow, BtnClick_CloseResultWindow);
    }

    /// <summary>
    /// After closing, makes sure the battle-entry form exists, opening it if no reference is held,
    /// refreshes its reward, member and pass-count displays, then resets this form's run data and
    /// per-slot experience.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (_uiBattle == null)
        {
            _uiBattle = UIFormManager.Instance.OpenUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }

        if (_uiBattle != null)
        {
            _uiBattle._setRepeatRewardInfo();
            _uiBattle._setBattleMemberInfo();
            _uiBattle._setFreePassCount();
        }

        ClearFreePassData();
        _listGetExp.Clear();
    }
    #endregion

    #region button
    void BtnClick_Finish()
    {
        Close();
    }

    void BtnCLick_Stop()
    {
        _isStopClicked = true;
    }

    void BtnClick_Open()
    {
        // Open and close swap the Open button and the result window, so only one of them is
        // visible at a time.
        _btOpen.gameObject.SetActive(false);
        _trResultWindow.gameObject.SetActive(true);
        SetCharResultInfo();
    }

    void BtnClick_CloseResultWindow()
    {
        _btOpen.gameObject.SetActive(true);
        _trResultWindow.gameObject.SetActive(false);
    }
    #endregion

    #endregion

    #region free pass
    /// <summary>
    /// Called when the run ends; swaps the Stop button for OK and Open and appends one summary row
    /// with total experience, gold gained and production.
    /// </summary>
    public void StopFreePass()
    {
        _btStop.gameObject.SetActive(false);
        _btOK.gameObject.SetActive(true);
        _btOpen.gameObject.SetActive(true);

        List<object> listSlot = new List<object>();

        UIFreePassHistory.TotalResultInfo slot = new UIFreePassHistory.TotalResultInfo();
        slot.iEXP = _iResultEXP;

        _iResultGold = User.Instance.Money();
        slot.iGold = _iResultGold - _iBeforeGold;

        slot.iProduce = _iResultProduce;

        listSlot.Add(slot);

        // The grid is initialised on first use only, so a run with no rounds still shows its
        // summary row.
        if (_listGrid.Count == 0)
        {
            _customGrid_RewardItem.Init(_listGrid, _objGrid);    
        }

        _customGrid_RewardItem.InsertRange(_listGrid.Count, listSlot);

        // With fewer than four rows the first row is centred; otherwise the last one is, so with
        // six rows target 5, the newest row, is brought into view.
        if (_listGrid.Count < 4)
        {
            _customGrid_RewardItem.CenterOnTarget(0, true);
        }
        else
        {
            _customGrid_RewardItem.CenterOnTarget(_listGrid.Count - 1, true);
        }   
        // The user-side run is stopped only after the summary row has been added.
        User.Instance.StopFreePass();
    }

    /// <summary>
    /// Adds a row for the latest round only, so it relies on AddGridInformation having just
    /// appended to _list_ItemData; on an empty list the index would be -1.
    /// </summary>
    public void ShowResult()
    {
        List<object> listSlot = new List<object>();

        UIFreePassHistory.FreePassItemInfo slot = new UIFreePassHistory.FreePassItemInfo();
        // Row number is the count after appending, so the third round is labelled 3.
        slot.iIndex = _list_ItemData.Count;
        slot.clItem = _list_ItemData[_list_ItemData.Count - 1];
        slot.bStart = false;

        listSlot.Add(slot);

        // The grid is (re)initialised while it holds at most one row, and the scroll position is
        // reset under the same condition further down.
        if (_listGrid.Count <= 1)
        {
            _customGrid_RewardItem.Init(_listGrid, _objGrid);
        }

        _customGrid_RewardItem.InsertRange(_listGrid.Count, listSlot);

        if (_listGrid.Count < 4)
        {
            _customGrid_RewardItem.CenterOnTarget(0, true);
        }
        else
        {
            _customGrid_RewardItem.CenterOnTarget(_listGrid.Count - 1, true);
        }

        if (_listGrid.Count <= 1)
        {
                _scrollViewEX.ResetPosition();
        }

        //UI_SFX:MENU:SUB-CLOSE
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MENU", "SUB-CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // Same refresh of the battle-entry form as Close, so its counters track each round.
        if (_uiBattle == null)
        {
            _uiBattle = UIFormManager.Instance.OpenUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }

        if (_uiBattle != null)
        {
            _uiBattle._setRepeatRewardInfo();
            _uiBattle._setBattleMemberInfo();
            _uiBattle._setFreePassCount();
        }

        // A pending stop is forwarded to the battle-entry form only after this round's row is
        // shown.
        if ( _isStopClicked == true )
        {
            UIEnterBattle_Scenario temp = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
            if ( temp != null )
            {
                temp.StopFreePass();
            }
        }
    }
    
    /// <summary>
    /// Returns the form to its running state: counters zeroed, only Stop visible, result window
    /// hidden and all reward rows removed.
    /// </summary>
    public void ClearFreePassData()
    {
        _iResultEXP             = 0;
        _iResultGold            = 0;
        _iResultProduce         = 0;
        _isStopClicked          = false;

        _list_ItemData.Clear();
        _listTempGrid.Clear();

        _btStop.gameObject.SetActive(true);
        _btOK.gameObject.SetActive(false);
        _btOpen.gameObject.SetActive(false);
        _trResultWindow.gameObject.SetActive(false);

        if (_customGrid_RewardItem != null)
        {
            _customGrid_RewardItem.RemoveRange(0, _listGrid.Count);
        }
        // Money is saved after the reset so the next run's gold difference starts from here.
        _iBeforeGold = User.Instance.Money();

        _scrollViewEX.ResetPosition();
    }

    /// <summary>
    /// Entry point for each finished round; the null keeps _listTempGrid the same length as the
    /// item lists.
    /// </summary>
    public void AddGridInformation(List<cl_ITEM_DATA> listItem)
    {            
        _listTempGrid.Add(null);
        _list_ItemData.Add(listItem);

        ShowResult();        
    }

    /// <summary>
    /// Fills the four character panels from the single-battle party, reusing one pooled hero object
    /// that is reinitialised before each slot is read.
    /// </summary>
    void SetCharResultInfo()
    {
        clHeroInfo hero = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

        for (byte i = 0; i < 4; ++i)
        {
            hero.Init();
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_SingleBattle, (byte)(i + 1), ref hero);

            // A slot whose hero ID is not positive is treated as empty and its panel hidden.
            if (null != hero && 0 < hero.i64HeroID)
            {
                _arrTrCharInfo[i].gameObject.SetActive(true);

                _arrLabelLevel[i].text = string.Format("Lv. {0}", hero.i16Level);                
                long maxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(hero.GetGrade());
                // A hero at its grade's level limit shows MAX and a full bar instead of a ratio.
                bool isMax = (hero.i16Level == maxLevel);

                if ( isMax )
                {
                    _arrLabelEXP[i].text = "MAX";
                    _arrSliderExp[i].value = 1.0f;
                }
                else
                {
                    // Progress within the level: baseExp is the next level's threshold minus the
                    // current level's start, diffExp is the hero's experience past that start.
                    // With 1,500, 1,000 and 1,200 the label reads 200/500 and the slider 0.4.
                    NrTableUserLevelExp tbl_User = NrTSingleton<TableUserLevelExp>.Instance.Get(hero.i16Level + 1);
                    NrTableLevel_Exp tbl_Hero = NrTSingleton<TableLevel_Exp>.Instance.Get(hero.i16Level);

                    long baseExp = tbl_User.BaseExp - tbl_Hero.EXP;
                    long diffExp = hero.Exp - tbl_Hero.EXP;

                    _arrLabelEXP[i].text = StringBuilder.StringFormat("{0}/{1}", diffExp, baseExp);
                    _arrSliderExp[i].value = (float)diffExp / (float)baseExp;
                }

                NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(hero.Kind);
                if (null != tableCharInfo)
                {
                    _arrSpriteFace[i].spriteName = tableCharInfo.szPortraitpath;

                    // The leader character shows the player's name; others show the table name.
                    if (tableCharInfo.IsLeader())
                        _arrLabelName[i].text = User.Instance.Name;
                    else
                        _arrLabelName[i].text = tableCharInfo.strName;
                }
            }
            else
            {
                _arrTrCharInfo[i].gameObject.SetActive(false);
            }

            // The gained-experience label shows only when an entry exists for this slot and it is
            // non-zero.
            if (_listGetExp.Count > i)
            {
                if (_listGetExp[i] == 0)
                {
                    _arrLabelGetExp[i].gameObject.SetActive(false);
                }
                else
                {
                    _arrLabelGetExp[i].gameObject.SetActive(true);
                    _arrLabelGetExp[i].text = string.Format("+{0}", _listGetExp[i]);
                }
            }
            else
            {
                _arrLabelGetExp[i].gameObject.SetActive(false);
            }
        }

        GetItemResultTotal();
    }

    /// <summary>
    /// Rebuilds the totals grid from every stored round. Equipment is counted as pieces per grade.
    /// Other items have their quantities summed per unique.
    /// </summary>
    void GetItemResultTotal() // 총 전리품
    {
        List<object> slot = new List<object>();

        if (_customGrid_total != null)
        {
            _customGrid_total.RemoveRange(0, _listResultItem.Count);
        }

        // Sorted keys make the rows come out as equipment grades in ascending order, followed by
        // other items by ascending unique.
        SortedDictionary<long, int> temp = new SortedDictionary<long, int>(); // ItemType
        SortedDictionary<int, int> temp2 = new SortedDictionary<int, int>(); // Unique + ItemCount

        for (int i = _list_ItemData.Count, j = 0; j < i; j++)
        {
            List<cl_ITEM_DATA> listItem = _list_ItemData[j];

            for (int k = listItem.Count, l = 0; l < k; l++)
            {
                if (999999 == listItem[l].clItem.i32ItemUnique)
                    continue;

                ITEM item = listItem[l].clItem;
                bool b = NrTSingleton<ItemManager>.Instance.IsEquipItem(item.i32ItemUnique);

                if (b == true)
                {
                    if (!temp.ContainsKey(item.byItemGrade))
                    {
                        temp.Add(item.byItemGrade, 1);
                    }
                    else
                    {
                        temp[item.byItemGrade] += 1;
                    }
                }
                else
                {
                    if (!temp2.ContainsKey(item.i32ItemUnique))
                    {
                        // Quantities are cast to int before summing, so two rounds of 50 of the
                        // same unique give one row with 100.
                        temp2.Add(item.i32ItemUnique, (int)item.i64ItemNum);
                    }
                    else
                    {
                        temp2[item.i32ItemUnique] += (int)item.i64ItemNum;
                    }
                }
            }
        }

        foreach (KeyValuePair<long, int> item in temp)
        {
            UIFreePass_TotalResult.TotalResult total = new UIFreePass_TotalResult.TotalResult();
            total.i64Item = item.Key;
            total.iCount = item.Value;

            slot.Add(total);
        }

        foreach (KeyValuePair<int, int> item2 in temp2)
        {
            UIFreePass_TotalResult.CountResult total2 = new UIFreePass_TotalResult.CountResult();
            total2.i32Unique = item2.Key;
            total2.iCount = item2.Value;

            slot.Add(total2);
        }

        // Existing rows were removed above, so each opening of the window shows fresh totals
        // centred on the first row.
        _customGrid_total.Init(_listResultItem, _objresultGrid);
        _customGrid_total.InsertRange(0, slot);
        _customGrid_total.CenterOnTarget(0, true);
    }
    #endregion

    #region accumulate
    /// <summary>
    /// Adds to the overall total and to the slot's entry. A new entry is appended only when index
    /// is past the end, so indexes must first arrive as 0, 1, 2… for entries to match slots.
    /// </summary>
    public void AddEXP(long iExp, int index )
    {
        _iResultEXP += iExp;

        if (index > _listGetExp.Count - 1)
        {
            _listGetExp.Add(iExp);
        }
        else
        {
            _listGetExp[index] += iExp;
        }
    }

    public void AddGold(long iGold)
    {
        _iResultGold += iGold;
    }

    /// <summary>
    /// Besides accumulating, pushes the running production total to the history view when
    /// SetFreePassResult has supplied one.
    /// </summary>
    public void AddProduce(long iProduce)
    {
        _iResultProduce += iProduce;

        if (_freePassHistory != null)
        {
            _freePassHistory.SetProduceInfo(_iResultProduce);
        }
    }

    public void SetFreePassResult(UIFreePassHistory temp)
    {
        _freePassHistory = temp;
    }
    #endregion
}

/// <summary>
/// Cell component for the totals grid; a row is either a TotalResult (equipment grade and piece
/// count) or a CountResult (item unique and quantity).
/// </summary>
public class UIFreePass_TotalResult : MonoBehaviour
{
    public class TotalResult
    {
        public int iCount;
        public long i64Item;
    }

    public class CountResult
    {
        public int iCount;
        public int i32Unique;
    }

    [SerializeField]
    UILabel                 _lbItemType;
    [SerializeField]
    UILabel                 _lbItemCount;
    [SerializeField]
    Transform               _trSprite;

    GameObject              _objSlot;
  
    /// <summary>
    /// The row data sits at obj[1]. The icon prefab is created once per cell and reused when the
    /// cell is refilled. The two type tests pick which kind of row this is.
    /// </summary>
    public void SetGridData(object[] obj)
    {
        TotalResult listItem = obj[1] as TotalResult;

        if (_objSlot == null)
        {
            _objSlot = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Show_ItemList", false);
        }

        if (listItem != null)
        {
            SetEquipResult(listItem);
            GetItemType(listItem);
        }

        CountResult usableItem = obj[1] as CountResult;

        if (usableItem != null)
        {
            SetUseResult(usableItem);
            GetItemType(usableItem);
        }
    }

    void SetUseResult(CountResult usableItem)
    {
        // The icon is parented under the sprite anchor and its local position and scale reset so
        // it sits exactly on the anchor.
        _objSlot.transform.parent = _trSprite;
        _objSlot.transform.localPosition = Vector3.zero;
        _objSlot.transform.localScale = Vector3.one;

        UIAcquirableItem item = _objSlot.GetComponent<UIAcquirableItem>();
        if (item != null)
        {
            item.SetSpriteData_byUnique(usableItem.i32Unique);
        }

        string temp = string.Empty;
        // Text 2445 gets its "num" parameter replaced with the summed count.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref temp, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("2445"),
            "num", usableItem.iCount,
        });
        _lbItemCount.text = temp;
    }

    void SetEquipResult(TotalResult listItem)
    {
        _objSlot.transform.parent = _trSprite;
        _objSlot.transform.localPosition = Vector3.zero;
        _objSlot.transform.localScale = Vector3.one;

        UIAcquirableItem item = _objSlot.GetComponent<UIAcquirableItem>();
        if (item != null)
        {
            item.SetSpriteData(listItem.i64Item);
        }

        string temp = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref temp, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("2445"),
            "num", listItem.iCount,
        });
        _lbItemCount.text = temp;
    }

    /// <summary>
    /// The key here is the grade stored by GetItemResultTotal; grades 1 to 5 each get their own
    /// label, so grade 3 hits case 2 and text 2441. Any other value leaves the label as it was, and
    /// every call logs a warning.
    /// </summary>
    void GetItemType(TotalResult listItem)
    {
        Debug.LogWarning("GetItemType ::" + listItem.i64Item);

        long item = listItem.i64Item;
        if ((item >= 1) && (item <= 5))
        {
            switch (item - 1) // NrItemType - 1 == Grade
            {
                case 0:
                    _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2439");
                    break;

                case 1:
                    _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2440");
                    break;

                case 2:
                    _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2441");
                    break;

                case 3:
                    _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2442");
                    break;

                case 4:
                    _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2443");
                    break;
            }
        }
    }

    /// <summary>
    /// Two specific uniques get their own type labels; every other item gets the generic label.
    /// </summary>
    void GetItemType(CountResult usableItem)
    {
        // 게임머니 : 420053
        if (usableItem.i32Unique == 420053)
        {
            _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2444");
        }
        // 수정체	: 420058
        else if (usableItem.i32Unique == 420058)
        {
            // Unlike the other labels, this one is looked up in the item text table.
            _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByItem("2313");
        }
        // 아이템
        else
        {
            _lbItemType.text = NrTSingleton<TableText>.Instance.GetTextByInterface("133");
        }
    }
}
