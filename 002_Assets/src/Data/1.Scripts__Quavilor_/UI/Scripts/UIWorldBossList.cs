/*
 * Builds the world-boss list inside the raid entry form and picks which boss is shown. Init loads
 * the row prefab, then binds the list root and scroll grid from the owning form. AddWorldRaidList
 * fills the grid with one entry for each world map ID in the map table that is not hard mode. Row
 * clicks and the initial auto-selection both go through _onClickWorldBossInfo. It records the
 * chosen map, refreshes the row highlights and passes the map to the raid entry form. Init must
 * run before AddWorldRaidList or SetActiveUI, because both use the bound controls.
 */
using System.Collections.Generic;
using Teldetec.Memory;

public class UIWorldBossList
{
    UnityEngine.Transform _tfWorldBossList = null;
    ScrollGrid.CustomGrid _cgWorldBossList = null;

    UnityEngine.GameObject _goWorldBossObject = null;
    List<object> _ListWorldBossObject = new List<object>();

    /// <summary>
    /// Holds the current selection, filled through SetData. _SetSelectList compares each row's map
    /// ID with its i32MapID to decide the highlight.
    /// </summary>
    UIRaidWorldSelect.clRaidWorldBossData _clSelectBossData = new UIRaidWorldSelect.clRaidWorldBossData();

    public void Init(UIForm form)
    {
        // The prefab is loaded before binding, so the grid has a row template ready by the time
        // AddWorldRaidList resets it.
        _Initialize();
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _tfWorldBossList, "World_Raid");
        form.BindControl(ref _cgWorldBossList, "Grid_World_Raid_List");
    }
    void _bindUIEvents(UIForm form)
    {
    }
    void _Initialize()
    {
        _goWorldBossObject = ResourceCache.LoadFromResources("Mobile/UI/Controls/Raid_World_Select") as UnityEngine.GameObject;
        _clSelectBossData.Init();
    }

    void _InitGrid()
    {
        // Resets the grid with the row prefab and scrolls to the first row before new entries are
        // inserted.
        _cgWorldBossList.RemoveRange(0, _ListWorldBossObject.Count);
        _cgWorldBossList.Init(_ListWorldBossObject, _goWorldBossObject);
        _cgWorldBossList.CenterOnTarget(0, true);
    }

    public void AddWorldRaidList()
    {
        // Shows the list root first, because _SetSelectList skips all highlighting while the grid
        // is inactive in the hierarchy.
        SetActiveUI(true);

        _InitGrid();

        List<object> rankingInfoObj = new List<object>();

        List<int> tableIDList = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.tableWorldMapID_List;
        for (int i = 0; i < tableIDList.Count; i++)
        {
            if (Teldetec.COMMON.COMMON_Type.IsHardMode(tableIDList[i])) continue; //월드보스는 일반모드만 열어준다.

            // Scenario ID is fixed at 0 and every listed map is marked open. Each entry carries
            // the click callback, so a tap on a row reaches _onClickWorldBossInfo.
            UIRaidWorldSelect.clRaidWorldBossData ptTableData = new UIRaidWorldSelect.clRaidWorldBossData();
            ptTableData.i32ScenarioID = 0;
            ptTableData.i32MapID = tableIDList[i];
            ptTableData.isOpen = true;
            ptTableData.OnClick = _onClickWorldBossInfo;

            rankingInfoObj.Add(ptTableData);
        }

        _cgWorldBossList.InsertRange(0, rankingInfoObj);

        _cgWorldBossList.CenterOnTarget(0, true);

        // The first open entry is selected as soon as it is seen. If an open entry matches the map
        // being fought, that entry is selected and the loop stops. Example: maps 10, 20 and 30
        // with current map 20 select 10 and then 20, so 20 stays selected. With current map 99,
        // only 10 is selected.
        bool isSelect = false;

        for (int i = 0; i < rankingInfoObj.Count; ++i)
        {
            UIRaidWorldSelect.clRaidWorldBossData bossData = rankingInfoObj[i] as UIRaidWorldSelect.clRaidWorldBossData;
            if (bossData != null && bossData.isOpen)
            {
                if (SpawnManager.Instance.CurrentBattleMapID == bossData.i32MapID)
                {
                    _onClickWorldBossInfo(bossData);
                    break;
                }

                if (isSelect == false)
                {
                    _onClickWorldBossInfo(bossData);
                    isSelect = true;
                }
            }
        }
    }



    /// <summary>
    /// Only pushes the map, at floor 1, while the entry form is active and enabled. Its SetMapInfo
    /// hides this list and shows it again for normal-mode world raids.
    /// </summary>
    void _onClickWorldBossInfo(UIRaidWorldSelect.clRaidWorldBossData BossData)
    {
        _clSelectBossData.SetData(BossData);
        _SetSelectList();

        UIEnterBattle_Raid enterBattle = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if (enterBattle != null && enterBattle.isActiveAndEnabled == true)
        {
            enterBattle.SetMapInfo(BossData.i32ScenarioID, BossData.i32MapID, 1);
        }
    }

    void _SetSelectList()
    {
        // 비활성 상황에서는 처리하지 않는다.
        if (false == this._cgWorldBossList.gameObject.activeInHierarchy)
        {
            return;
        }

        // Nothing to mark until the grid has created its rolling rows.
        if (null == _cgWorldBossList._rollingObjManager._rollingObjList)
            return;

        int i32Count = _cgWorldBossList._rollingObjManager._rollingObjList.Count;
        for (int i = 0; i < i32Count; ++i)
        {
            // Rows without a UIRaidWorldSelect component are skipped. Every other row is set on or
            // off, so at most the rows with the selected map ID stay highlighted.
            UIRaidWorldSelect baseObj = _cgWorldBossList._rollingObjManager._rollingObjList[i]._obj.GetComponent<UIRaidWorldSelect>();
            if (baseObj == null)
                continue;

            bool isSelected = false;
            if (baseObj.GetMapID() == _clSelectBossData.i32MapID)
                isSelected = true;

            baseObj.SetSelect(isSelected);
        }
    }

    public void SetActiveUI(bool bValue)
    {
        _tfWorldBossList.gameObject.SetActive(bValue);
    }
}
