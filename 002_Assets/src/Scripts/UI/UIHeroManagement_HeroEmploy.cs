/*
 * Drives a hero-hiring screen in which four buttons pick a hero race and two tab grids show unlock
 * slots for that race. Each tab is held by an EmployNation, which builds a fixed pool of slot
 * prefabs once in Init, then turns slots on or off and resizes a background whenever a race is
 * picked. A race click fills the current tab's grid and raises _bResetScroll. The next UpdateForm
 * repositions the grid and scroll view and reports completion through IsSettingFinish. Card clicks
 * travel from each slot through EmployNation back to the form, which checks unlock state before
 * opening the detail menu.
 */
using foundation;
using Teldetec.COMMON;
using static Teldetec.COMMON.COMMON_Type;
using UnityEngine;

public class UIHeroManagement_HeroEmploy : UIForm
{
    /// <summary>
    /// One label per tier; Init fills them with a table text followed by the tier number 1 to 6.
    /// </summary>
    private readonly UILabel[] _labelTier = new UILabel[6];
    /// <summary>
    /// Race selector buttons, indexed by the integer value of the eHERORACE each one selects, as
    /// _setSelectedButton and GetHeroRaceTab assume.
    /// </summary>
    private readonly UIButton[] _btnHeroType = new UIButton[4];
    /// <summary>
    /// Index 0 holds the grid sized from the Hero tables and index 1 the grid sized from the Troop
    /// tables; the rest of the form indexes this array by an eHEROCLASS cast to int.
    /// </summary>
    private EmployNation[] _tEmployHeroClass = new EmployNation[2];
    private UIScrollView _scrollViewEmploySlot = null;

    private Transform _trHeroTypeInfo = null;

    /// <summary>
    /// Starts at BARASHA rather than PANDRA, so the first _onClickType1 call is not skipped by its
    /// same-race early return.
    /// </summary>
    private eHERORACE _eHeroRace =  eHERORACE.BARASHA;       
    private eHEROCLASS _eToggleState = eHEROCLASS.Hero;      //Hero / Troop

    /// <summary>
    /// Raised by each race click and consumed once by UpdateForm, which defers the scroll reset
    /// until after the slots have been laid out.
    /// </summary>
    private bool _bResetScroll = false;        
    private bool _bSettingFinish = false;
    public bool IsSettingFinish             { get { return _bSettingFinish; } }

    /// <summary>
    /// Set by Initialize and cleared by any race click; Open uses it to decide whether to force the
    /// PANDRA tab.
    /// </summary>
    private bool _bIsOpen = false;

    public UIHeroManagement_HeroEmploy()
    {

    }

    #region ## 바인딩 ##

    public override void BindUIControls()
    {
        // Each EmployNation is created here if missing and bound again in Init, so controls are in
        // place whichever of the two runs first.
        BindControl(ref _scrollViewEmploySlot, "ScrollList_EmploySlot");           

        for (int i = 0; i < 6; ++i)
        {
            BindControl(ref _labelTier[i], MelreLix.StringBuilder.StringFormat("Label_Tier" + (i + 1)));
        }
                
        BindControl(ref _btnHeroType[0], "Button_Type_STR");
        BindControl(ref _btnHeroType[1], "Button_Type_DEX");
        BindControl(ref _btnHeroType[2], "Button_Type_VIT");
        BindControl(ref _btnHeroType[3], "Button_Type_INT");

        if (_tEmployHeroClass[0] == null)
        {
            _tEmployHeroClass[0] = new EmployNation();
        }
        _tEmployHeroClass[0].BindControls(this, "Tab_Pandragon");
        if (_tEmployHeroClass[1] == null)
        {
            _tEmployHeroClass[1] = new EmployNation();
        }
        _tEmployHeroClass[1].BindControls(this, "Tab_Darkon");

        _tEmployHeroClass[0].RepositionGrid();
        _tEmployHeroClass[1].RepositionGrid();
    }   
    
    public override void BindUIEvents()
    {
        BindEvent(_btnHeroType[0], _onClickType1);
        BindEvent(_btnHeroType[1], _onClickType2);
        BindEvent(_btnHeroType[2], _onClickType3);
        BindEvent(_btnHeroType[3], _onClickType4);
    } 
    #endregion

    #region ## 초기화 ##
    public override void Init()
    {
        base.Init();

        for (int i = 0; i < 6; ++i)
        {
            // Each label gets the same looked-up text with i + 1 appended, so the six labels
            // differ only in their trailing number 1 to 6.
            _labelTier[i].text = MelreLix.StringBuilder.StringFormat(NrTSingleton<TableText>.Instance.GetTextByInterface("1507") + (i + 1).ToString());
        }

        // The unlock info map is built before the grids are sized, since the max height and width
        // queries below read from that manager.
        NrTSingleton<UIHeroUnlockManager>.Instance.MakeHeroUnlockInfoMap();

        if (_tEmployHeroClass[0] == null)
        {
            _tEmployHeroClass[0] = new EmployNation();
        }
        _tEmployHeroClass[0].BindControls(this, "Tab_Pandragon");
        if (_tEmployHeroClass[1] == null)
        {
            _tEmployHeroClass[1] = new EmployNation();
        }
        _tEmployHeroClass[1].BindControls(this, "Tab_Darkon");

        // Both tabs forward card clicks to the same handler; the tab a card came from is not
        // passed along.
        _tEmployHeroClass[0].OnClickHeroCard = (EmployNation.DelegateClickHeroCard)_onClickHeroCard;
        _tEmployHeroClass[1].OnClickHeroCard = (EmployNation.DelegateClickHeroCard)_onClickHeroCard;

        int iMaxTable_Height = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroMaxHeight(eHEROCLASS.Hero);
        int iMaxTable_Width = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroMaxWidth(eHEROCLASS.Hero);
        // Allocates height × width slot prefabs up front; later race changes only toggle and
        // refill these, so a race table larger than these maxima cannot show its extra cells.
        _tEmployHeroClass[0].InitEmploySlot(iMaxTable_Height, iMaxTable_Width);

        int iMaxTroopTable_Height = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroMaxHeight(eHEROCLASS.Troop);
        int iMaxTroopTable_Width = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroMaxWidth(eHEROCLASS.Troop);
        _tEmployHeroClass[1].InitEmploySlot(iMaxTroopTable_Height, iMaxTroopTable_Width);          
    }

    /// <summary>
    /// Attaches a created effect under its base data's parent object at unit scale and zero offset,
    /// then moves it and all children to the UI layer and sets its render queue to 3015.
    /// </summary>
    private void _callbackCreateEffect(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        sfxEffect.transform.localPosition = Vector3.zero;
        MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);

        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3015);
    }
    #endregion
    #region ## 갱신 ##
    /// <summary>
    /// Refreshes the info maps for both classes for the current race, then refills only the active
    /// tab's slots with the new unlock data, without resizing the grid or background.
    /// </summary>
    public void SetEmployInfo()
    {
        for (int i = 0; i < 2; i++)
        {
            NrTSingleton<UIHeroUnlockManager>.Instance.UpdateHeroInfoMap((eHEROCLASS)i, _eHeroRace);
        }
        
        int[][] arrEmployKind = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroUnlockInfo(_eToggleState, _eHeroRace);
        _tEmployHeroClass[(int)_eToggleState].ResetEmploySlot(arrEmployKind);
    }

    public override void UpdateForm()
    {
        // Scroll and grid layout run here, one update after the click handler filled the slots,
        // and only then is the form marked finished.
        if (_bResetScroll)
        {
            _tEmployHeroClass[(int)_eToggleState].RepositionGrid();
            _scrollViewEmploySlot.ResetPosition();
            _scrollViewEmploySlot.UpdatePosition();

            _bResetScroll = false;
            _bSettingFinish = true;
        }
    }

    #endregion
    #region ## 슬롯이벤트 ##
    public override void Open()
    {
        base.Open();
        // Marks the form unfinished until a later UpdateForm completes a scroll reset.
        _bSettingFinish = false;

        for (int i = 0; i < 2; i++)
        {
            // Both class maps are refreshed for PANDRA on every open, whatever race was last
            // selected.
            NrTSingleton<UIHeroUnlockManager>.Instance.UpdateHeroInfoMap((eHEROCLASS)i, eHERORACE.PANDRA);
        }

        // When Initialize was called before this open, the PANDRA button is simulated.
        // _onClickType1 still returns early if PANDRA is already the current race.
        if (_bIsOpen == true)                                  // 닫혔다가 열렸을 경우 Pandra 타입을 다시 세팅
        {                      
            _onClickType1();
        }
        
    }

    private void _onClose()
    {
        base.Close();
    }   

    public void Initialize()
    {
        _bIsOpen = true;
    }
      
    /// <summary>
    /// Two gates must pass before the detail menu opens: the hero must be owned, and its unlock row
    /// must have i16ShowInfo equal to 1. Either failure shows the same 2.5 second notice. If no
    /// unlock row is found for the id, nothing happens.
    /// </summary>
    private void _onClickHeroCard(int iUnlockUnique)
    {
        if (NrTSingleton<UIHeroUnlockManager>.Instance.IsGetHero((short)iUnlockUnique) == false)
        {
            string notifyText = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByHeroResult(eHEROUNLOCKRESULT.HEROUNLOCK_DENY_NOTUNLOCK);

            UIFormManager.Instance.OpenNotify(notifyText, 2.5f, 0f);
            return;
        }
        NrTableHero_Unlock_Info unlockData = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo((short)iUnlockUnique);
        if (unlockData != null)
        {
            if (unlockData.i16ShowInfo != 1)
            {
                string notifyText = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByHeroResult(eHEROUNLOCKRESULT.HEROUNLOCK_DENY_NOTUNLOCK);
                UIFormManager.Instance.OpenNotify(notifyText, 2.5f, 0f);
                return;
            }
            else
            {
                NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_EmployDetailInfo(iUnlockUnique, false, true, true);
            }
        }
    }
    /// <summary>
    /// Race click handler shared in shape by all four types: it ignores a repeat of the current
    /// race, highlights the button, clears the finished and open flags, reads the panel's view size
    /// (zero if no UIPanel), fills the active tab, and queues the scroll reset for UpdateForm.
    /// </summary>
    private void _onClickType1()
    {
        if (_eHeroRace == eHERORACE.PANDRA)
        {
            return;
        }

        _eHeroRace = eHERORACE.PANDRA;
        _setSelectedButton(_eHeroRace);

        _bSettingFinish = false;
        _bIsOpen = false;        

        Vector2 scrollViewSize = Vector2.zero;
        UIPanel panel = _scrollViewEmploySlot.GetComponent<UIPanel>();
        if (panel != null)
        {
            scrollViewSize = panel.GetViewSize();
        }

        int[][] arrEmployKind = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroUnlockInfo(_eToggleState, eHERORACE.PANDRA);
        _tEmployHeroClass[(int)_eToggleState].SetEmploySlot(arrEmployKind, scrollViewSize);
        _bResetScroll = true;
    }

    private void _onClickType2()
    {
        if (_eHeroRace == eHERORACE.BARASHA)
        {
            return;
        }

        _eHeroRace = eHERORACE.BARASHA;
        _setSelectedButton(_eHeroRace);

        _bSettingFinish = false;
        _bIsOpen = false;               
        
        Vector2 scrollViewSize = Vector2.zero;
        UIPanel panel = _scrollViewEmploySlot.GetComponent<UIPanel>();
        if (panel != null)
        {
            scrollViewSize = panel.GetViewSize();
        }

        int[][] arrEmployKind = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroUnlockInfo(_eToggleState, eHERORACE.BARASHA);
        _tEmployHeroClass[(int)_eToggleState].SetEmploySlot(arrEmployKind, scrollViewSize);
        _bResetScroll = true;
    }

    private void _onClickType3()
    {
        if (_eHeroRace == eHERORACE.ANKIRAS)
        {
            return;
        }

        _eHeroRace = eHERORACE.ANKIRAS;
        _setSelectedButton(_eHeroRace);

        _bSettingFinish = false;
        _bIsOpen = false;

        Vector2 scrollViewSize = Vector2.zero;
        UIPanel panel = _scrollViewEmploySlot.GetComponent<UIPanel>();
        if (panel != null)
        {
            scrollViewSize = panel.GetViewSize();
        }

        int[][] arrEmployKind = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroUnlockInfo(_eToggleState, eHERORACE.ANKIRAS);
        _tEmployHeroClass[(int)_eToggleState].SetEmploySlot(arrEmployKind, scrollViewSize);
        _bResetScroll = true;
    }

    private void _onClickType4()
    {
        // Button 4 is treated as already selected for either LEGEND or OTHERS, but a click always
        // switches to LEGEND.
        if (_eHeroRace == eHERORACE.LEGEND || _eHeroRace == eHERORACE.OTHERS)
        {
            return;
        }

        _eHeroRace = eHERORACE.LEGEND;
        _setSelectedButton(_eHeroRace);

        _bSettingFinish = false;
        _bIsOpen = false;
        
        Vector2 scrollViewSize = Vector2.zero;
        UIPanel panel = _scrollViewEmploySlot.GetComponent<UIPanel>();
        if (panel != null)
        {
            scrollViewSize = panel.GetViewSize();
        }

        int[][] arrEmployKind = NrTSingleton<UIHeroUnlockManager>.Instance.GetHeroUnlockInfo(_eToggleState, eHERORACE.LEGEND);
        _tEmployHeroClass[(int)_eToggleState].SetEmploySlot(arrEmployKind, scrollViewSize);
        _bResetScroll = true;
    }

    /// <summary>
    /// All four sprite states are set to one name, so the selected button keeps the highlight even
    /// when hovered, pressed or disabled.
    /// </summary>
    private void _setSelectedButton(eHERORACE heroRace)
    {
        for (int i = 0; i < _btnHeroType.Length; ++i)
        {
            if (i == (int)heroRace)
            {
                _btnHeroType[i].normalSprite = "Agit_MenuBar_Select";
                _btnHeroType[i].hoverSprite = "Agit_MenuBar_Select";
                _btnHeroType[i].pressedSprite = "Agit_MenuBar_Select";
                _btnHeroType[i].disabledSprite = "Agit_MenuBar_Select";
            }
            else
            {
                _btnHeroType[i].normalSprite = "Agit_MenuBar";
                _btnHeroType[i].hoverSprite = "Agit_MenuBar";
                _btnHeroType[i].pressedSprite = "Agit_MenuBar";
                _btnHeroType[i].disabledSprite = "Agit_MenuBar";
            }
        }
    }       

    /// <summary>
    /// Returns null when the button at the race's index was never bound; otherwise returns its
    /// GameObject.
    /// </summary>
    public GameObject GetHeroRaceTab(eHERORACE heroRace)
    {
        if (_btnHeroType[(int)heroRace] == null)
        {
            return null;
        }

        return _btnHeroType[(int)heroRace].gameObject;
    }

    /// <summary>
    /// Returns null if that class's grid has not been created; otherwise it searches that grid's
    /// slots by unlock id.
    /// </summary>
    public GameObject GetHeroSlot(int unlockunique, eHEROCLASS heroClass, eHERORACE heroRace)
    {
        if (_tEmployHeroClass[(int)heroClass] == null)
        {
            return null;
        }

        Debug.LogError(string.Format("heroClass - {0}, Stat - {1}, NextUnique - {2}", heroClass.ToString(), heroRace.ToString(), unlockunique));
        
        return _tEmployHeroClass[(int)heroClass].GetHeroSlot(unlockunique);        
    }

    #endregion

    public override void CallbackClose()
    {
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
    }
}

/// <summary>
/// Owns one tab's slot grid: a fixed jagged array of slot prefabs under a UIGrid, plus a background
/// sprite sized to cover them. Init must run before SetEmploySlot, ResetEmploySlot or GetHeroSlot,
/// since they read _tEmploySlot.
/// </summary>
public class EmployNation
{
    private Transform _trParent = null;
    private UIGrid _gridEmploySlot = null;
    private DelegateClickHeroCard _onClick = null;
    private UIEmploySlot[][] _tEmploySlot = null;
    private UISprite _spriteScrollViewBG = null;
    /// <summary>
    /// Overwritten by SetEmploySlot with the row count of the latest data, while _iMaxWidth keeps
    /// the value from InitEmploySlot; both feed the background size.
    /// </summary>
    private int _iMaxHeight;
    private int _iMaxWidth;
    

    public DelegateClickHeroCard OnClickHeroCard            { set { _onClick = value; } }

    public void BindControls(UIForm form, string strTabName)
    {
        form.BindControl(ref _trParent, strTabName);
        
        form.BindControl(_trParent, ref _gridEmploySlot, "Grid_EmploySlot");   
         
        form.BindControl(_trParent, ref _spriteScrollViewBG, "ScrollViewBG");
        
        _bindEvents(form);
    }

    private void _bindEvents(UIForm form)
    {

    }

    public void InitEmploySlot(int iMaxHeight, int iMaxWidth)
    {
        _initEmploySlot(iMaxHeight, iMaxWidth);
    }

    public void SetEmploySlot(int[][] arrEmployKind, Vector2 vecScrollViewSize)
    {
        // Moves the background back under the tab root, undoing the parenting to slot [0][0] done
        // by _setScrollviewBG on the previous call. It is then reset to 200×200, which the offset
        // and size maths below rely on.
        _spriteScrollViewBG.transform.parent = _trParent;
        _spriteScrollViewBG.height = 200;
        _spriteScrollViewBG.width = 200;
        if (arrEmployKind != null)
        {
            _iMaxHeight = arrEmployKind.Length;
        }

        int iWidth = 0;
        // Takes the longest row as the grid's column count; for rows of length 3 and 5, maxPerLine
        // becomes 5 and _iMaxHeight becomes 2.
        for (int i = 0; arrEmployKind != null && i < arrEmployKind.Length; ++i)
        {
            iWidth = (arrEmployKind[i].Length > iWidth) ? arrEmployKind[i].Length : iWidth;
        }
        _gridEmploySlot.maxPerLine = iWidth;

        _setGridPosition(vecScrollViewSize);

        _setEmploySlot(arrEmployKind);

        _setScrollviewBG(vecScrollViewSize);

        _gridEmploySlot.repositionNow = true;
        _gridEmploySlot.Reposition();
    }

    /// <summary>
    /// Refills slots using the current maxPerLine without touching grid position, column count or
    /// background size.
    /// </summary>
    public void ResetEmploySlot(int[][] arrEmployKind)
    {
        _setEmploySlot(arrEmployKind);
    }

    private void _initEmploySlot(int iMaxHeight, int iMaxWidth)
    {
        _gridEmploySlot.transform.localPosition = Vector3.zero;
        _iMaxHeight = iMaxHeight;
        _iMaxWidth = iMaxWidth;

        // Every row gets the same width, which GetHeroSlot relies on when it reads the width from
        // row 0.
        _tEmploySlot = new UIEmploySlot[_iMaxHeight][];
        for (int i = 0; i < _tEmploySlot.Length; i++)
        {
            _tEmploySlot[i] = new UIEmploySlot[_iMaxWidth];
        }

        for (int i = 0; i < _tEmploySlot.Length; i++)
        {
            for (int j = 0; j < _tEmploySlot[i].Length; j++)
            {
                GameObject go = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/EmploySlot", false);
                _tEmploySlot[i][j] = go.AddComponent<UIEmploySlot>();

                _tEmploySlot[i][j].transform.parent = _gridEmploySlot.transform;
                _tEmploySlot[i][j].transform.localScale = Vector3.one;

                MelreLix.ScreenUtility.ChangeLayerWithAllChildren(go.transform, (int)TsLayer.VIEW_UI);
            }
        }

        // Until SetEmploySlot replaces it with the widest data row, the grid lays out 8 * 2 - 1 =
        // 15 slots per line.
        int halfOfMaxWidth = 8;
        int grid_pos = halfOfMaxWidth * 2 - 1;

        _gridEmploySlot.maxPerLine = grid_pos;
        _gridEmploySlot.repositionNow = true;
        _gridEmploySlot.Reposition();
    }

    public void RepositionGrid()
    {
        _gridEmploySlot.repositionNow = true;
        _gridEmploySlot.Reposition();
    }

    private void _setGridPosition(Vector2 vecScrollViewSize)
    {
        // The grid is placed at a fixed local offset (75, 25); the scroll view size passed in does
        // not affect it.
        Vector3 vecGridPos = Vector3.zero;
        vecGridPos.x = 75;
        vecGridPos.y = 25;

        _gridEmploySlot.transform.localPosition = vecGridPos;
    }

    private void _setEmploySlot(int[][] arrEmployKind)
    {
        // With no data, only slot [0][0] stays active, which keeps an anchor for the background
        // that _setScrollviewBG parents to it.
        if (arrEmployKind == null)
        {
            for (int i = 0; i < _tEmploySlot.Length; i++)
            {
                for (int j = 0; j < _tEmploySlot[i].Length; j++)
                {
                    if (_tEmploySlot[i][j] != null)
                    {
                        if ((i == 0) && (j == 0))
                        {
                            _tEmploySlot[i][j].gameObject.SetActive(true);
                        }
                        else
                        {
                            _tEmploySlot[i][j].gameObject.SetActive(false);
                        }
                    }
                }
            }
            return;
        }

        int halfOfMaxWidth = 8;
        int gridMax = halfOfMaxWidth * 2 - 1;

        for (int i = 0; i < _tEmploySlot.Length; i++)
        {
            for(int j = 0; j < _tEmploySlot[i].Length; j++)
            {
                if (_tEmploySlot[i][j] != null)
                {
                    // A slot is shown only if its row exists in the data and its column is below
                    // both 15 and the current maxPerLine; every other slot is hidden. With
                    // maxPerLine 5 and 2 data rows, slots [0..1][0..4] are shown.
                    if (arrEmployKind.Length > i && gridMax > j)
                    {
                        if (j < _gridEmploySlot.maxPerLine)
                        {
                            _tEmploySlot[i][j].SetEmploySlot(arrEmployKind[i][j]);
                            _tEmploySlot[i][j].OnClickCard = (UIEmploySlot.DelegateClick)_onClickHeroCard;
                            _tEmploySlot[i][j].gameObject.SetActive(true);   
                        }
                        else
                        {
                            _tEmploySlot[i][j].gameObject.SetActive(false);                            
                        }
                    }
                    else
                    {
                        _tEmploySlot[i][j].gameObject.SetActive(false);
                    }
                    // Each slot is parented to the grid again on every fill, so the grid's
                    // Reposition below lays out all of them.
                    _tEmploySlot[i][j].transform.parent = _gridEmploySlot.transform;
                }
            }
        }

        _gridEmploySlot.repositionNow = true;
        _gridEmploySlot.Reposition();
    }
    // 배경크기 변경
    public void _setScrollviewBG(Vector2 vecScrollViewSize)
    {
        if (_tEmploySlot[0][0] != null)
        {
            _spriteScrollViewBG.transform.parent = _tEmploySlot[0][0].transform;
        }
        _spriteScrollViewBG.transform.localPosition = Vector3.zero;

        Vector3 v = _spriteScrollViewBG.transform.localPosition;
        v.x -= (_spriteScrollViewBG.width / 2);
        v.y += (_spriteScrollViewBG.height / 2);
        _spriteScrollViewBG.transform.localPosition = v;

        Vector2 vecBGSize = Vector2.zero;
        //가로
        float widthSize = 0;
        // Width is half the sprite width per column plus one extra half: with _iMaxWidth 10 that
        // is 100 * 10 + 100 = 1100, raised to the view width if the view is wider.
        widthSize = (_spriteScrollViewBG.width * 0.5f) * _iMaxWidth + (_spriteScrollViewBG.width * 0.5f);
        if (widthSize < vecScrollViewSize.x)
        {
            widthSize = vecScrollViewSize.x;
        }
        vecBGSize.x = widthSize;
        //세로
        vecBGSize.y = _iMaxHeight * 0.5f * 150f + (_spriteScrollViewBG.height * 0.5f);
        if (vecBGSize.y < vecScrollViewSize.y)
        {
            vecBGSize.y = vecScrollViewSize.y;
        }
        _spriteScrollViewBG.SetDimensions((int)vecBGSize.x, (int)vecBGSize.y);

        BoxCollider collider = _spriteScrollViewBG.gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.size = new Vector3(vecBGSize.x, vecBGSize.y, 0);
            // The collider is centred at (+x/2, -y/2) so its box extends right and down from the
            // sprite's local origin, matching the area just sized.
            collider.center = new Vector3(vecBGSize.x / 2f, -vecBGSize.y / 2f, 0);
        }

        // Only flags a reposition here; SetEmploySlot calls Reposition directly after this
        // returns.
        _gridEmploySlot.repositionNow = true;
    }

    public delegate void DelegateClickHeroCard(int iHeroKind);

    /// <summary>
    /// Forwards a slot's click to the form's callback, dropping it when none is set.
    /// </summary>
    private void _onClickHeroCard(int iUnlockUnique)
    {
        if (_onClick != null)
        {
            _onClick(iUnlockUnique);
        }
    }

    /// <summary>
    /// Scans every slot for a matching unlock id and returns the GameObject of that slot's
    /// EmploySlot, or null if none matches. The break leaves only the inner loop, so a match in a
    /// later row replaces an earlier one.
    /// </summary>
    public GameObject GetHeroSlot(int unlockunique)
    {
        int iWidth = _tEmploySlot[0].Length;
        int iHeight = _tEmploySlot.Length;
        GameObject returnObj = null;
        for (int i = 0; i < iHeight; ++i)
        {
            for (int j = 0; j < iWidth; ++j)
            {
                if (_tEmploySlot[i][j].UnlockUnique == unlockunique)
                {
                    returnObj = _tEmploySlot[i][j].EmploySlot.gameObject; break;
                }
            }
        }

        return returnObj;
    }
}
