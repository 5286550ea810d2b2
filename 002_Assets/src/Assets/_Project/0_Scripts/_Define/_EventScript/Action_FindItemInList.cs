/*
 * Guides the player to one entry of a named UI list during a scripted event, then points at it
 * through an Action_ShowUITargetPoint. Init checks the inputs, uses the leader's kind when
 * HeroKind is 0, fills a table of finder delegates indexed by eListType, and tries once to find
 * the grid and the target. If either is not there yet, Execute keeps retrying on each call until a
 * shared timer runs out, which sets the error. Finders can leave a pending scroll request; Execute
 * carries it out on one call and only on a later call creates or drives the pointer action. IsNext
 * logs any error and ends, or else follows the pointer action.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using Teldetec.COMMON;

public class Action_FindItemInList : EventTriggerSystem.Action
{
    #region enum
    private enum eGridType : int
    {
        NULL = 0,
        UIGrid,
        CustomGrid,
    }

    /// <summary>
    /// Picks which finder in _arFindItem runs. MAX only sizes that table and is not a usable list
    /// type.
    /// </summary>
    public enum eListType : int
    {
        Item = 0,
        Hero,
        Hero_Heromanagement_Skill,
        Hero_Heromanagement_Hero,
        Shop,
        Smith_Item,
        Smith_SoulStone,
        Hero_Employ,
        Hero_ExpBook,
        Agit_MakeSkill_Research,
        Agit_Strategy_Research,
        Maze,
        MAX,
    }

    /// <summary>
    /// Signature of each finder. Finders return nothing; they report through _findUI, _bError and
    /// the reposition fields.
    /// </summary>
    private delegate void _delFindItem();
    #endregion

    #region Public valuables
    /// <summary>
    /// Passed to GameObject.Find. Init treats an empty value as an error.
    /// </summary>
    public string GridName = string.Empty;

    /// <summary>
    /// Matched against the ItemUnique of list entries. It must not be negative, and a leader-weapon
    /// lookup may overwrite it.
    /// </summary>
    public int ItemUnique;

    /// <summary>
    /// 0 means the current leader's kind, which Init fills in. A negative value is an error.
    /// </summary>
    public int HeroKind;

    public eListType ListType;

    /// <summary>
    /// Cleared once the leader weapon unique has been worked out, so retries reuse the resolved
    /// ItemUnique and do not look it up again.
    /// </summary>
    public bool FindLeaderWeapon;
    #endregion

    #region Private valuables
    private bool _bError;

    private string _strError = string.Empty;

    /// <summary>
    /// A single timer covers the wait for the grid and then for the target. Execute never restarts
    /// it, so both waits share the one 15.0f span set in Init.
    /// </summary>
    private CDelayTime _cCheckTime = new CDelayTime();

    private float _fCheckTime = 15.0f;

    private GameObject _goGrid;

    private GameObject _findUI;

    private Action_ShowUITargetPoint _action;

    /// <summary>
    /// Set by _CheckGridType. CustomGrid is checked first, and UIGrid is only looked up when no
    /// CustomGrid is present.
    /// </summary>
    private ScrollGrid.CustomGrid _customGrid;

    private UIGrid _uiGrid;

    /// <summary>
    /// When true, the next Execute centres _centerOnChild on _trCenterOnChild and then clears the
    /// flag.
    /// </summary>
    private bool _useReposition_CenterOnChild;

    private UICenterOnChild _centerOnChild;

    private Transform _trCenterOnChild;

    /// <summary>
    /// When true, the next Execute scrolls the CustomGrid to _repositionindex and then clears the
    /// flag.
    /// </summary>
    private bool _useReposition_CustomGrid;

    private int _repositionindex;

    /// <summary>
    /// Only filled by _SetItemPosition_UIGrid. When set, Execute reapplies scroll_PosX/scroll_PosY
    /// as drag amounts on every call after the target is found.
    /// </summary>
    private UIScrollView _scroll;

    private float scroll_PosX = 0.0f;

    private float scroll_PosY = 0.0f;

    /// <summary>
    /// Sized to MAX so each eListType value below MAX has a slot. _InitFindItemInList fills the
    /// slots.
    /// </summary>
    private _delFindItem[] _arFindItem = new _delFindItem[(int)eListType.MAX];
    #endregion

    #region EventTriggerSystem.Action
    public override void Init()
    {
        // Negative identifiers stop the action before any lookup is made.
        if (ItemUnique < 0 || HeroKind < 0)
        {
            _strError = "Action_FindItemInList - ItemUnique < 0 || HeroKind < 0";
            _bError = true;
            return;
        }

        if (HeroKind == 0)
        {
            // A leader kind of zero or below counts as no valid leader.
            HeroKind = User.Instance.GetLeaderKind();
            if (HeroKind <= 0)
            {
                _strError = "Leader Hero is Wrong !!!";
                _bError = true;
                return;
            }
        }

        // The delegate table must be filled before any call to _GetFindItemInList, or the dispatch
        // would invoke an empty slot.
        _InitFindItemInList();

        if (GridName == string.Empty)
        {
            _strError = "Action_FindItemInList - ItemName 이 없습니다.";
            _bError = true;
            return;
        }

        // A missing grid is not an error yet. The timer starts and Execute keeps searching for it.
        _goGrid = GameObject.Find(GridName);
        if (_goGrid == null)
        {
            _cCheckTime.Set(_fCheckTime);
            _cCheckTime.Play();
            return;
        }

        _CheckGridType();

        // Runs the finder right away. If it leaves _findUI null, Execute retries until the timer
        // runs out.
        _GetFindItemInList();
        if (_findUI == null)
        {
            _cCheckTime.Set(_fCheckTime);
            _cCheckTime.Play();
            return;
        }

        // The pointer action is built here only when the target was found during Init. Otherwise
        // Execute builds it later.
        _action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
        if (_action == null)
        {
            _bError = true;
            return;
        }
        _action.SetFindUI(_findUI);
        _action.PointRotate = 0.0f;
        _action.Init();
    }

    /// <summary>
    /// Returns true while work remains. Each call handles the first unfinished stage: the grid,
    /// then the target, then any pending scroll, then creating the pointer, then driving it.
    /// </summary>
    public override bool Execute()
    {
        if (_bError)
            return false;

        if (_goGrid == null)
        {
            if (_cCheckTime.CheckTime())
            {
                _strError = StringBuilder.StringFormat("Action_FindItemInList - [{0}] 이 없습니다.", GridName);
                _bError = true;
                return false;
            }

            // Finding the grid only records its grid type on this call. The target search starts
            // on the next call.
            _goGrid = GameObject.Find(GridName);
            if (_goGrid != null)
                _CheckGridType();
            return true;
        }

        if (_findUI == null)
        {
            if (_cCheckTime.CheckTime())
            {
                _strError = "Action_FindItemInList - 찾는 아이템이 없습니다.";
                _bError = true;
                return false;
            }

            _GetFindItemInList();
            return true;
        }

        if (_scroll != null)
            _scroll.SetDragAmount(scroll_PosX, scroll_PosY, false);

        // A pending reposition uses up one call, so the pointer is created on a later call, after
        // the list has scrolled.
        if (_useReposition_CenterOnChild && _centerOnChild != null)
        {
            _centerOnChild.CenterOn(_trCenterOnChild);
            _useReposition_CenterOnChild = false;
            return true;
        }
        else if (_useReposition_CustomGrid)
        {
            _SetItemPosition_CustomGrid(_repositionindex);
            _useReposition_CustomGrid = false;
            return true;
        }

        if (_action == null)
        {
            _action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
            _action.SetFindUI(_findUI);
            _action.PointRotate = 0.0f;
            _action.Init();
            return true;
        }

        return _action.Execute();
    }

    /// <summary>
    /// An error is logged and reported as finished so the event sequence is not blocked. Without a
    /// pointer action the step does not finish.
    /// </summary>
    public override bool IsNext()
    {
        if (_bError)
        {
            Debug.LogError(_strError);
            return true;
        }

        if (_action == null)
            return false;

        return _action.IsNext();
    }

    public override string GetComment()
    {
        return StringBuilder.StringFormat("ItemLIst 에서 지정Unique 의 아이템을 선택 유도합니다.");
    }
    #endregion

    #region Private method
    private void _InitFindItemInList()
    {
        _arFindItem[(int)eListType.Item] = _GetFindItemInList_Item;
        _arFindItem[(int)eListType.Hero] = _GetFindItemInList_Hero;
        _arFindItem[(int)eListType.Hero_Heromanagement_Skill] = _GetFindItemInList_HeroManagerment_Skill;
        _arFindItem[(int)eListType.Hero_Heromanagement_Hero] = _GetFindItemInList_HeroManagerment_Hero;
        _arFindItem[(int)eListType.Shop] = _GetFindItemInList_Shop;
        _arFindItem[(int)eListType.Smith_Item] = _GetFindItemInList_Smith_Item;
        _arFindItem[(int)eListType.Smith_SoulStone] = _GetFindItemInList_Smith_SoulStone;
        _arFindItem[(int)eListType.Hero_Employ] = _GetFindItemInList_Hero_Employ;
        _arFindItem[(int)eListType.Hero_ExpBook] = _GetFindItemList_Hero_ExpBook;
        _arFindItem[(int)eListType.Agit_MakeSkill_Research] = _GetFindItemInList_MakeSkill_Research;
        _arFindItem[(int)eListType.Agit_Strategy_Research] = _GetFindItemInList_Strategy_Research;
        _arFindItem[(int)eListType.Maze] = _GetFindItemList_Maze;
    }

    /// <summary>
    /// ListType must be below MAX, because its value indexes the delegate table directly.
    /// </summary>
    private void _GetFindItemInList()
    {
        _arFindItem[(int)ListType]();
    }

    /// <summary>
    /// Finds the inventory entry whose ItemUnique matches. When FindLeaderWeapon is set, it first
    /// swaps ItemUnique for the lowest-unique weapon of the leader's weapon type.
    /// </summary>
    private void _GetFindItemInList_Item()
    {
        UIInventory_Item[] arobj = _goGrid.GetComponentsInChildren<UIInventory_Item>();
        if (arobj.Length == 0)
            return;

        if (FindLeaderWeapon)
        {
            NrTableCharInfo charTable = NrTSingleton<TableCharInfo>.Instance.Get(HeroKind);
            if (charTable == null)
            {
                _strError = "Leader CharInfo is Null !!!";
                _bError = true;
                return;
            }

            // Grade defaults to 1 when ItemUnique has no item info. Otherwise the grade of the
            // given item is used to pick the weapon list.
            byte grade = 1;
            ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(ItemUnique);
            if (itemInfo != null)
            {
                grade = itemInfo.byItemGrade;
            }
            var weaponList = NrTSingleton<ItemManager>.Instance.GetWeaponInfo(charTable.eWeaponType, grade);
            if (weaponList == null || weaponList.Count == 0)
            {
                _strError = "Leader Weapon is Null !!!";
                _bError = true;
                return;
            }

            int index = 0;
            // Keeps the index of the smallest i32ItemUnique. For uniques 3050, 3010, 3020 the
            // index becomes 1, so 3010 is chosen.
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (weaponList[index].i32ItemUnique > weaponList[i].i32ItemUnique)
                    index = i;
            }

            ItemUnique = weaponList[index].i32ItemUnique;
            
            FindLeaderWeapon = false;
        }
        // The first matching entry in hierarchy order wins.
        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].ItemUnique == ItemUnique)
            {
                _findUI = arobj[i].gameObject;
                break;
            }
        }
    }

    /// <summary>
    /// UIWearableSolCard entries are searched first. UISoldierCard entries are only checked when
    /// the grid has no wearable cards at all.
    /// </summary>
    private void _GetFindItemInList_Hero()
    {
        UIWearableSolCard[] arobj = _goGrid.GetComponentsInChildren<UIWearableSolCard>();
        if (arobj.Length > 0)
        {
            for (int i = 0; i < arobj.Length; i++)
            {
                if (arobj[i].IsHero(HeroKind))
                {
                    _findUI = arobj[i].gameObject;
                    break;
                }
            }
        }
        else
        {
            UISoldierCard[] arSlodier = _goGrid.GetComponentsInChildren<UISoldierCard>();
            if (arSlodier.Length == 0)
                return;

            for (int i = 0; i < arSlodier.Length; i++)
            {
                if (arSlodier[i].CharKind == HeroKind)
                {
                    _findUI = arSlodier[i].gameObject;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Walks the CustomGrid's full data list, which can include entries that are not currently
    /// shown. An entry with no bound card is scrolled to, and a later retry picks up the card. A
    /// bound card that shows another hero ends this attempt. A match at index 4 or beyond also
    /// scrolls.
    /// </summary>
    private void _GetFindItemInList_HeroManagerment_Skill()
    {
        UIHeroManagement_HeroSkillCard[] arobj = _goGrid.GetComponentsInChildren<UIHeroManagement_HeroSkillCard>();
        if (arobj.Length > 0)
        {
            // This list type needs a CustomGrid on the grid object. Without one the action ends
            // with an error.
            if (_customGrid == null)
            {
                _bError = true;
                return;
            }

            List<object> listObj = _customGrid._dataManager._TotalDataList;
            for (int i = 0; i < listObj.Count; i++)
            {
                var data = listObj[i] as UIHeroManagement_HeroSkillCard.HeroSkillCardInfo;
                if (data._HeroSortData.Kind == HeroKind)
                {
                    if (data._objHeroSkillCard == null)
                    {
                        _SetItemPosition_CustomGrid(i);
                        return;
                    }

                    if (data._objHeroSkillCard.GetHeroKind() != HeroKind)
                        return;

                    _findUI = data._objHeroSkillCard.GetSoldierCard();

                    if (i >= 4)
                        _SetItemPosition_CustomGrid(i);

                    break;
                }
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Searches the visible soldier cards, then asks the hero list form for the hero's index, where
    /// -1 is an error. It scrolls the CustomGrid when the index is 24 or more, or when no card was
    /// found.
    /// </summary>
    private void _GetFindItemInList_HeroManagerment_Hero()
    {
        UISoldierCard[] arSlodier = _goGrid.GetComponentsInChildren<UISoldierCard>();
        if (arSlodier.Length == 0)
            return;

        for (int i = 0; i < arSlodier.Length; i++)
        {
            if (arSlodier[i].CharKind == HeroKind)
            {
                _findUI = arSlodier[i].gameObject;
                break;
            }
        }

        UIHeroManagement_HeroList heroMgmt = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroList>("HeroManagement_HeroList");
        if (heroMgmt == null)
        {
            _bError = true;
            return;
        }

        int desIndex = heroMgmt.GetHeroIndexInList(HeroKind);
        if (desIndex == -1)
        {
            _bError = true;
            return;
        }

        if (desIndex >= 24 || _findUI == null)
            _SetItemPosition_CustomGrid(desIndex);
    }

    /// <summary>
    /// Targets the buy button of the matching store entry. An entry with GridIndex -1 sets no
    /// reposition and the loop goes on, so a later entry with the same unique can replace _findUI.
    /// </summary>
    private void _GetFindItemInList_Shop()
    {
        UIIndoorStoreItem[] arobj = _goGrid.GetComponentsInChildren<UIIndoorStoreItem>();
        if (arobj.Length == 0)
            return;

        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].ItemUnique == ItemUnique)
            {
                _findUI = arobj[i].GetBtnBuyCash();
                if (_findUI == null)
                    _bError = true;

                if (arobj[i].GridIndex == -1)
                    continue;

                _repositionindex = arobj[i].GridIndex;
                _useReposition_CustomGrid = true;
                break;
            }
        }
    }

    /// <summary>
    /// Looks for the matching stone entry, then asks the evolution form for its position and queues
    /// a scroll when the position is 0 or more.
    /// </summary>
    private void _GetFindItemInList_Smith_SoulStone()
    {
        UISmithy_Stone_Evolution_StoneItem[] arobj = _goGrid.GetComponentsInChildren<UISmithy_Stone_Evolution_StoneItem>();
        if (arobj.Length == 0)
            return;

        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].ItemUnique == ItemUnique)
            {
                _findUI = arobj[i].gameObject;
                break;
            }
        }

        UISmithy_Stone_Evolution evolution = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Evolution>("Lobby_Smithy_Stone_Evolution");
        if (evolution == null)
            return;

        int position = evolution.GetStonePosition(ItemUnique);
        if (position >= 0)
        {
            _repositionindex = position;
            _useReposition_CustomGrid = true;
        }

        // When no entry was found and the position lies beyond the number of entries found, the
        // scroll happens at once and the queued one is dropped.
        if (_findUI == null && _repositionindex > arobj.Length)
        {
            _SetItemPosition_CustomGrid(_repositionindex);
            _useReposition_CustomGrid = false;
        }
    }

    /// <summary>
    /// Resolves the leader weapon the same way as the inventory finder, then searches the inventory
    /// entries.
    /// </summary>
    private void _GetFindItemInList_Smith_Item()
    {
        if (FindLeaderWeapon)
        {
            NrTableCharInfo charTable = NrTSingleton<TableCharInfo>.Instance.Get(HeroKind);
            if (charTable == null)
            {
                _strError = "Leader CharInfo is Null !!!";
                _bError = true;
                return;
            }

            byte grade = 1;
            ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(ItemUnique);
            if (itemInfo != null)
            {
                grade = itemInfo.byItemGrade;
            }
            var weaponList = NrTSingleton<ItemManager>.Instance.GetWeaponInfo(charTable.eWeaponType, grade);
            if (weaponList == null || weaponList.Count == 0)
            {
                _strError = "Leader Weapon is Null !!!";
                _bError = true;
                return;
            }

            int index = 0;
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (weaponList[index].i32ItemUnique > weaponList[i].i32ItemUnique)
                    index = i;
            }

            ItemUnique = weaponList[index].i32ItemUnique;

            FindLeaderWeapon = false;
        }

        UIInventory_Item[] arobj = _goGrid.GetComponentsInChildren<UIInventory_Item>();
        if (arobj.Length == 0)
            return;

        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].ItemUnique == ItemUnique)
            {
                _findUI = arobj[i].gameObject;
                break;
            }
        }

        UISmithy_Item_Select2 select = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
        if (select == null)
            return;

        int position = select.GetItemPosition(ItemUnique);
        // Scrolls the CustomGrid when the entry was not found, or when it sits at position 32 or
        // beyond.
        if (_findUI == null || position >= 32)
            _SetItemPosition_CustomGrid(position);
    }

    /// <summary>
    /// Matches hire cards by the unlock unique that the hero unlock table gives for HeroKind, and
    /// targets the card's detail button. It centres with UICenterOnChild when the grid has one, or
    /// otherwise queues a CustomGrid scroll to the card's GridIndex.
    /// </summary>
    private void _GetFindItemInList_Hero_Employ()
    {
        NrTableHero_Unlock_Info heroTable = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(HeroKind);
        if (heroTable == null)
            return;

        UIHeroManagement_HeroHire hire = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroHire>("HeroManagement_HeroHire");
        if (hire == null)
            return;

        UIHeroManagement_HeroHireCard[] arobj = _goGrid.GetComponentsInChildren<UIHeroManagement_HeroHireCard>();
        if (arobj.Length == 0)
            return;

        _centerOnChild = _goGrid.GetComponent<UICenterOnChild>();

        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].UnlockUnique == heroTable.i16UnlockUnique)
            {
                _findUI = arobj[i].BtnHeroDetail;
                if (_findUI == null)
                    _bError = true;

                if (_centerOnChild == null)
                {
                    _repositionindex = arobj[i].GridIndex;
                    _useReposition_CustomGrid = true;
                }
                else
                {
                    _trCenterOnChild = arobj[i].transform;
                    _useReposition_CenterOnChild = true;
                }

                break;
            }
        }
    }

    /// <summary>
    /// The loop does not stop at a match, so the last matching book entry becomes the target.
    /// </summary>
    private void _GetFindItemList_Hero_ExpBook()
    {
        UIHeroManagement_ExpBookList[] arobj = _goGrid.GetComponentsInChildren<UIHeroManagement_ExpBookList>();
        if (arobj.Length == 0)
            return;

        _centerOnChild = _goGrid.GetComponent<UICenterOnChild>();

        for (int i = 0; i < arobj.Length; i++)
        {
            if (arobj[i].ItemUnique == ItemUnique)
            {
                _findUI = arobj[i].gameObject;
                if (_findUI == null)
                    _bError = true;
            }
        }
    }

    private void _GetFindItemInList_MakeSkill_Research()
    {

    }

    private void _GetFindItemInList_Strategy_Research()
    {

    }

    /// <summary>
    /// Opens the maze stage-select form rather than searching _goGrid, and targets the enter button
    /// of stage info 0.
    /// </summary>
    private void _GetFindItemList_Maze()
    {
        UIMazeBattle_StageSelect uiSelect = UIFormManager.Instance.OpenUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiSelect == null)
            return;

        UIMazeBattle_Stage.clMazeBattle_StageInfo stageinfo = uiSelect.GetMazeStageInfo(0);
        if (stageinfo == null || stageinfo.StageListItem == null)
            return;

        _findUI = stageinfo.StageListItem.Button_EnterStage.gameObject;
    }

    private void _CheckGridType()
    {
        _customGrid = _goGrid.GetComponent<ScrollGrid.CustomGrid>();
        if (_customGrid != null)
        {
            return;
        }

        _uiGrid = _goGrid.GetComponent<UIGrid>();
        if (_uiGrid != null)
        {
            return;
        }
    }

    /// <summary>
    /// Grid type is checked again before scrolling. Only a CustomGrid is scrolled; a UIGrid makes
    /// this call do nothing.
    /// </summary>
    private void _SetItemPosition_CustomGrid(int index)
    {
        _CheckGridType();

        if (_customGrid == null)
            return;

        _customGrid.CenterOnTarget(index, true);
    }

    /// <summary>
    /// Climbs from the grid's parent to the nearest UIScrollView and stores normalized drag amounts
    /// for Execute. For example, posX 500, sizeX 100 and a view width of 400 give x = 200/400 =
    /// 0.5. posY -600, sizeY 100 and a view height of 400 give (-600-100+400)*-1 = 300, which is
    /// 300/400 = 0.75. Results below zero are set to 0.
    /// </summary>
    private void _SetItemPosition_UIGrid(float posX, float posY, float sizeX, float sizeY)
    {
        Transform trList = _goGrid.transform.parent;
        if (trList == null)
            return;

        _scroll = trList.GetComponent<UIScrollView>();
        while (_scroll == null)
        {
            trList = trList.parent;
            if (trList == null)
                break;

            _scroll = trList.GetComponent<UIScrollView>();
        }

        if (_scroll != null)
        {
            Vector2 panelSize = Vector2.zero;

            UIPanel panel;
            panel = _scroll.GetComponent<UIPanel>();
            if (panel != null)
                panelSize = panel.GetViewSize();

            float x = posX + sizeX - panelSize.x;
            if (x < 0.0f)
            {
                x = 0.0f;
            }
            else
            {
                x /= panelSize.x;
            }

            float negativeY = (posY - sizeY + panelSize.y) * -1;
            if (negativeY < 0.0f)
            {
                negativeY = 0.0f;
            }
            else
            {
                negativeY /= panelSize.y;
            }

            scroll_PosX = x;
            scroll_PosY = negativeY;
            
        }
    }
    #endregion
}
