/*
 * Shows one floor of the maze battle as a row in a scrolling list: the floor label, first-clear
 * and repeat reward icons, a door overlay, a clear or next-floor effect, and an enter button. The
 * button's caption, sprite and enabled state follow the player's progress. The list calls
 * SetGridData with a shared clMazeBattle_StageInfo; this row writes its own refresh callback and
 * itself into that entry, then copies it into _clMazeStageInfo. RefreshBattleInfo redraws
 * everything from that floor number, the player's next floor and the maze table, and the owning
 * list can call it again through the stored callback. Awake has to run first, because it creates
 * the two reward item widgets that the refresh writes to.
 */
using UnityEngine;
using Teldetec.COMMON;
using MelreLix;
using Core.Memory;

public class UIMazeBattle_Stage : MonoBehaviour
{
    [SerializeField]
    private UILabel _lbStageName;

    [SerializeField]
    private UITexture _texStageBG;

    [SerializeField]
    private UITexture _texStageDoor;

    [SerializeField]
    private UIButton _btnEnterStage;
    [SerializeField]
    private UILabel _lbEnterStage;

    [SerializeField]
    private GameObject _goInventroyItemPos_FirstReward;
    [SerializeField]
    private GameObject _goInventroyItemPos_RepeatReward;

    [SerializeField]
    private UIButton _btRewardItemIcon_FirstReward;
    [SerializeField]
    private UIButton _btRewardItemIcon_RepeatReward;

    [SerializeField]
    private UISprite _spGetFirstReward;

    /// <summary>
    /// Reward widgets are created under the two position anchors in Awake, and each stays null if
    /// its anchor is not assigned.
    /// </summary>
    private UIInventory_Item _uiInventoryItem_FirstReward = null;
    private UIInventory_Item _uiInventoryItem_RepeatReward = null;

    /// <summary>
    /// Both are requested from EffectManager on the first refresh, and _EffectCallback also assigns
    /// them by effect code; later refreshes only toggle them.
    /// </summary>
    private SFXEffect _sfxEffect_Clear = null;
    private SFXEffect _sfxEffect_NextFloor = null;

    public delegate void DelegateRefresh();

    /// <summary>
    /// Per-floor entry kept in the list's data: the floor number, the refresh callback of the row
    /// showing it, and that row.
    /// </summary>
    public class clMazeBattle_StageInfo 
    {
        public int i32Floor;
        public DelegateRefresh callBack_Refresh;
        public UIMazeBattle_Stage StageListItem;

        public clMazeBattle_StageInfo()
        {

        }

        /// <summary>
        /// Copies the three fields from the given entry into this instance, so later field writes
        /// on either object do not reach the other.
        /// </summary>
        public void Set(ref clMazeBattle_StageInfo clMazeBattleStageInfo)
        {
            i32Floor = clMazeBattleStageInfo.i32Floor;
            callBack_Refresh = clMazeBattleStageInfo.callBack_Refresh;
            StageListItem = clMazeBattleStageInfo.StageListItem;
        }

    };

    /// <summary>
    /// This row's own copy of the floor entry; every refresh step and click handler reads i32Floor
    /// from here.
    /// </summary>
    private clMazeBattle_StageInfo _clMazeStageInfo = new clMazeBattle_StageInfo();
    /// <summary>
    /// Enter-button caption built by the last _setButton call.
    /// </summary>
    private string m_strText = string.Empty;

    public UIButton Button_EnterStage
    {
        get { return _btnEnterStage; }
    }

    private void Awake()
    {
        // Clearing before adding leaves exactly one enter handler on the button, whatever the
        // prefab carried.
        _btnEnterStage.onClick.Clear();
        _btnEnterStage.onClick.Add(new EventDelegate(_onEnterStage));

        // The widget is built only once because the null check skips a rebuild; a missing anchor
        // skips the reward slot entirely, including its icon click binding.
        if (null == _uiInventoryItem_FirstReward && null != _goInventroyItemPos_FirstReward)
        {
            GameObject inventoryItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _goInventroyItemPos_FirstReward.transform, false);
            MelreLix.ScreenUtility.ChangeLayerWithAllChildren(inventoryItem.transform, (int)TsLayer.UI);
            // Resetting to the anchor's origin places the widget exactly on the reward slot.
            inventoryItem.transform.localPosition = Vector3.zero;
            _uiInventoryItem_FirstReward = inventoryItem.GetComponent<UIInventory_Item>();
            _uiInventoryItem_FirstReward.Initialize(eEQUIPITEM_POSTYPE.MAX);

            _btRewardItemIcon_FirstReward.onClick.Clear();
            _btRewardItemIcon_FirstReward.onClick.Add(new EventDelegate(_onRewardItemIcon_FirstReward));
        }

        if (null == _uiInventoryItem_RepeatReward && null != _goInventroyItemPos_RepeatReward)
        {
            GameObject inventoryItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _goInventroyItemPos_RepeatReward.transform, false);
            MelreLix.ScreenUtility.ChangeLayerWithAllChildren(inventoryItem.transform, (int)TsLayer.UI);
            inventoryItem.transform.localPosition = Vector3.zero;
            _uiInventoryItem_RepeatReward = inventoryItem.GetComponent<UIInventory_Item>();
            _uiInventoryItem_RepeatReward.Initialize(eEQUIPITEM_POSTYPE.MAX);

            _btRewardItemIcon_RepeatReward.onClick.Clear();
            _btRewardItemIcon_RepeatReward.onClick.Add(new EventDelegate(_onRewardItemIcon_RepeatReward));
        }
    }

    public void SetGridData(object[] obj)
    {
        // Element 1 of the grid's argument array carries the floor entry; the row writes its
        // refresh callback and itself into that shared entry so the list can redraw this row
        // later, then works from a copy.
        clMazeBattle_StageInfo clItem = (obj[1] as clMazeBattle_StageInfo);
        clItem.callBack_Refresh = new DelegateRefresh(RefreshBattleInfo);
        clItem.StageListItem = this;
        _setMazeBattleStage(clItem);
    }

    private void _setMazeBattleStage(clMazeBattle_StageInfo clMazeStageInfo)
    {
        if (null == clMazeStageInfo)
            return;

        _clMazeStageInfo.Set(ref clMazeStageInfo);

        RefreshBattleInfo();
    }

    /// <summary>
    /// Redraws the effect, the door, the label with rewards, and the button in turn. Each step
    /// reads the floor and the player's current progress itself, so calling this after progress
    /// changes brings the row up to date.
    /// </summary>
    public void RefreshBattleInfo()
    {
        _setEffect();
        _setDoorBG();
        _setStageInfo();
        _setButton();
    }

    /// <summary>
    /// On the first refresh neither effect exists, so both are requested and _EffectCallback sets
    /// their visibility; once both exist, refreshes only switch which one is shown.
    /// </summary>
    private void _setEffect()
    {
        if(   _sfxEffect_Clear != null 
           && _sfxEffect_NextFloor != null)
        {
            _SetActiveFxClear();
        }
        else
        {
            if (_sfxEffect_Clear == null)
            {
                var clear_spawnData = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_MAZEBATTLE_CLEAR");
                _sfxEffect_Clear = EffectManager.Instance.CreateEffect(clear_spawnData, _EffectCallback);
            }

            if (_sfxEffect_NextFloor == null)
            {
                var nextfloor_spawnData = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_MAZEBATTLE_NEXTFLOOR");
                _sfxEffect_NextFloor = EffectManager.Instance.CreateEffect(nextfloor_spawnData, _EffectCallback);
            }
        }
    }

    private void _SetActiveFxClear()
    {
        // Example: with next floor 5, floors 1 to 4 give flag true and show the clear effect,
        // while floor 5 and any higher floor show the next-floor effect.
        int nextFloor = User.Instance.GetNextFloorMazeBattle();
        bool flag = _clMazeStageInfo.i32Floor < nextFloor ? true : false;

        if (_sfxEffect_Clear != null)
            _sfxEffect_Clear.gameObject.SetActive(flag);

        if (_sfxEffect_NextFloor != null)
            _sfxEffect_NextFloor.gameObject.SetActive(!flag);
    }

    /// <summary>
    /// Reparents the spawned effect under the row that requested it, resets its scale and position,
    /// and forces a fixed render queue. It then stores the effect in the field that matches its
    /// effect code and applies the current visibility, so an effect that arrives after the refresh
    /// still shows correctly.
    /// </summary>
    private void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3022);

        if (sfxEffect.baseData.EffectInfo.EffectCode == "FX_UI_MAZEBATTLE_CLEAR")
            _sfxEffect_Clear = sfxEffect;
        else if (sfxEffect.baseData.EffectInfo.EffectCode == "FX_UI_MAZEBATTLE_NEXTFLOOR")
            _sfxEffect_NextFloor = sfxEffect;

        _SetActiveFxClear();
    }

    private void _setDoorBG()
    {
        string strFile = string.Empty;
        // The background and door textures load only while empty, so repeated refreshes reuse
        // them; the path includes the platform postfix to pick the bundle for the running
        // platform.
        if (_texStageBG.mainTexture == null)
        {
            strFile = StringBuilder.StringFormat("{0}mazebattle_normal{1}.assetbundle", @"bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
            Texture _tex = ScreenUtility.GetTextureAtFile(strFile, _texStageBG, null);
            if (_tex != null)
                _texStageBG.mainTexture = _tex;
        }

        if (_texStageDoor.mainTexture == null)
        {
            strFile = StringBuilder.StringFormat("{0}texture_maze_door{1}.assetbundle", @"bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
            Texture _tex = ScreenUtility.GetTextureAtFile(strFile, _texStageDoor, null);
            if (_tex != null)
                _texStageDoor.mainTexture = _tex;
        }

        int iNextFloor = User.Instance.GetNextFloorMazeBattle();
        // The door is hidden when the next floor is 0 or this floor can be entered, and shown
        // otherwise. Example: with next floor 5 and a high enough leader level, floor 5 is open
        // and has no door, while floor 6 without saved data keeps its door.
        if (iNextFloor == 0)
        {
            _texStageDoor.gameObject.SetActive(false);
        }
        else
        {
            if (_IsEnter() == true)
            {
                _texStageDoor.gameObject.SetActive(false);
            }
            else
            {
                _texStageDoor.gameObject.SetActive(true);
            }
        }
    }

    private void _setStageInfo()
    {
        // Floor 0 hides the rewards and the label without any table lookup.
        if (_clMazeStageInfo.i32Floor == 0)
        {
            _uiInventoryItem_FirstReward.gameObject.SetActive(false);
            _uiInventoryItem_RepeatReward.gameObject.SetActive(false);
            _lbStageName.gameObject.SetActive(false);
        }
        else
        {
            _uiInventoryItem_FirstReward.gameObject.SetActive(true);
            _uiInventoryItem_RepeatReward.gameObject.SetActive(true);

            NrTableMazeBattle_Info mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(_clMazeStageInfo.i32Floor);
            if (mazeTable != null)
            {
                // The pooled ITEMs only carry the reward id and count into SetData, and both go
                // back to the pool right after the two calls.
                ITEM firstItem = Core.Memory.ObjectPools.Acquire<ITEM>();
                ITEM repeatItem = Core.Memory.ObjectPools.Acquire<ITEM>();

                firstItem.i32ItemUnique = mazeTable.i32RewardItemUnique;
                firstItem.i64ItemNum = mazeTable.i64RewardItemNum;

                repeatItem.i32ItemUnique = mazeTable.i32RepeatRewardItemUnique;
                repeatItem.i64ItemNum = mazeTable.i64RepeatRewardItemNum;

                if (_uiInventoryItem_FirstReward != null)
                {
                    _uiInventoryItem_FirstReward.SetData(firstItem, false, false, eEQUIPITEM_POSTYPE.MAX);
                    _uiInventoryItem_FirstReward.HideNewImage();
                }

                if (_uiInventoryItem_RepeatReward != null)
                {
                    _uiInventoryItem_RepeatReward.SetData(repeatItem, false, false, eEQUIPITEM_POSTYPE.MAX);
                    _uiInventoryItem_RepeatReward.HideNewImage();
                }

                Core.Memory.ObjectPools.Release((object)firstItem);
                Core.Memory.ObjectPools.Release((object)repeatItem);

                // The @count@ marker in the text is replaced by the floor number; if the table has
                // no row for this floor, the label keeps its previous text and visibility.
                string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1659");
                _lbStageName.text = strText.Replace("@count@", _clMazeStageInfo.i32Floor.ToString());
                _lbStageName.gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Picks the caption, sprite and first-reward marker from three cases: the enterable current
    /// floor, another enterable floor, or a locked floor. Example with next floor 5: floor 5 gets
    /// text 1660 and sprite 01. Floor 3 with saved data gets text 1019, sprite 02 and the marker.
    /// Floor 6 gets text 1077, or text 949 with the level limit filled in when the leader level is
    /// below that limit.
    /// </summary>
    private void _setButton()
    {
        if (_clMazeStageInfo.i32Floor <= 0)
        {
            _btnEnterStage.gameObject.SetActive(false);
            return;
        }
        else
        {
            _btnEnterStage.gameObject.SetActive(true);
        }

        bool bFlag = _IsEnter();

        if (true == bFlag)
        {
            int iNextFloor = User.Instance.GetNextFloorMazeBattle();
            if (_clMazeStageInfo.i32Floor == iNextFloor)
            {
                m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1660");

                _btnEnterStage.normalSprite = "Win_B_BasicBtn01_n";
                _btnEnterStage.hoverSprite = "Win_B_BasicBtn01_n";
                _btnEnterStage.pressedSprite = "Win_B_BasicBtn01_n";

                _spGetFirstReward.gameObject.SetActive(false);
            }
            else
            {
                m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1019");

                _btnEnterStage.normalSprite = "Win_B_BasicBtn02_n";
                _btnEnterStage.hoverSprite = "Win_B_BasicBtn02_n";
                _btnEnterStage.pressedSprite = "Win_B_BasicBtn02_n";

                _spGetFirstReward.gameObject.SetActive(true);
            }
        }
        else
        {
            NrTableMazeBattle_Info mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(_clMazeStageInfo.i32Floor);
            m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1077");
            if (mazeTable != null && User.Instance.GetLeaderLevel() < mazeTable.i16LeaderLevelLimit)
            {
                m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("949");
                m_strText = m_strText.Replace("@count@", mazeTable.i16LeaderLevelLimit.ToString());
            }

            _btnEnterStage.normalSprite = "Win_B_BasicBtn02_n";
            _btnEnterStage.hoverSprite = "Win_B_BasicBtn02_n";
            _btnEnterStage.pressedSprite = "Win_B_BasicBtn02_n";

            _spGetFirstReward.gameObject.SetActive(false);
        }
        // Only the enterable cases leave the button clickable; the locked case still shows its
        // caption.
        _btnEnterStage.isEnabled = bFlag;
        _lbEnterStage.text = m_strText;
    }
    
    /// <summary>
    /// A floor is enterable only when it has a maze table row, the leader level is at or above that
    /// row's limit, and either saved battle data exists for the floor or the floor is the player's
    /// next one. Example: with limit 30, leader level 35 and next floor 5, floor 6 without data
    /// gives false and floor 5 gives true.
    /// </summary>
    private bool _IsEnter()
    {
        bool bFlag = false;
        int iNextFloor = User.Instance.GetNextFloorMazeBattle();
        MAZE_BATTLE_DATA mazeData = User.Instance.GetMazeBattleData(_clMazeStageInfo.i32Floor);
        NrTableMazeBattle_Info mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(_clMazeStageInfo.i32Floor);
        if(mazeTable != null)
        {
            if(User.Instance.GetLeaderLevel() >= mazeTable.i16LeaderLevelLimit)
            {
                if (mazeData != null || iNextFloor == _clMazeStageInfo.i32Floor)
                {
                    bFlag = true;
                }
            }
        }
        
        return bFlag;
    }

    private void _onEnterStage()
    {
        // The entry form is opened first and then receives this row's floor entry.
        UIEnterBattle_MazeBattle ui = UIFormManager.Instance.GetUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (ui != null)
        {
            ui.Open();
            ui.SetMazeStageInfo(ref _clMazeStageInfo);
        }        
    }

    /// <summary>
    /// Each reward icon looks up the floor's row on every click, so the explained item matches the
    /// current floor; this handler uses the first-clear reward id.
    /// </summary>
    private void _onRewardItemIcon_FirstReward()
    {
        NrTableMazeBattle_Info mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(_clMazeStageInfo.i32Floor);
        if (mazeTable != null)
        {
            UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiItemExplain != null)
                uiItemExplain.SetItemInfoByItemUnique(mazeTable.i32RewardItemUnique, 0);
        }
    }

    /// <summary>
    /// Same as the first-reward handler, but it explains the repeat reward item.
    /// </summary>
    private void _onRewardItemIcon_RepeatReward()
    {
        NrTableMazeBattle_Info mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(_clMazeStageInfo.i32Floor);
        if (mazeTable != null)
        {
            UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiItemExplain != null)
                uiItemExplain.SetItemInfoByItemUnique(mazeTable.i32RepeatRewardItemUnique, 0);
        }
    }
}
