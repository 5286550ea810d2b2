/*
 * Popup holding the recommended-friends grid. Init loads the row prefab from resources. Open
 * starts the grid with that prefab and an empty data list. Rows call RemoveList to drop a friend
 * by name after sending a request. The close button empties the grid before the form closes.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;

public class UIFriendRecommandList_Popup : UIForm
{
    #region Control
    GameObject _objListItem;

    Transform _trParent;
    UIScrollViewEx _scrollview;
    ScrollGrid.CustomGrid _gridList;

    UIButton _btnClose;
    #endregion
    public UIFriendRecommandList_Popup()
    {

    }

    public override void BindUIControls()
    {
        base.BindUIControls();
        BindControl(ref _btnClose, "Btn_Close");

        BindControl(ref _trParent, "Recommend_List");
        BindControl (_trParent, ref _scrollview, "Scroll View_List");
        BindControl(_trParent, ref _gridList, "Grid");
    }

    public override void BindUIEvents()
    {
        base.BindUIEvents();
        BindEvent(_btnClose, _BtnClick_Close);
    }

    public override void Init()
    {
        _objListItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/FriendRecommandListItem") as GameObject;
    }

    public override void Open()
    {
        base.Open();

        // The grid is set up only when both the grid and the prefab were found, so a failed load
        // leaves it untouched.
        if (_gridList != null && _objListItem != null)
        {
            List<object> list = new List<object>();
            _gridList.Init(list, _objListItem);
        }
    }

    public void SetRecommandList()
    {
         
    }
    public void RemoveList(string name)
    {
        Teldetec.COMMON.cl_GS_FriendInfo info = null;
        // Linear scan that casts each data entry to cl_GS_FriendInfo and removes only the first
        // entry whose name matches. If no name matches, nothing changes.
        int count = _gridList._dataManager._TotalDataCount;
        for (int i = 0; i < count; ++i)
        {
            info = (Teldetec.COMMON.cl_GS_FriendInfo)_gridList._dataManager._TotalDataList[i];
            string infoName = TKMarshal.NEWString(info.Name);
            if (name.CompareTo(infoName) == 0)
            {
                _gridList.RemoveRange(i, 1);
                break;
            }
        }
    }
	private void _BtnClick_Close()
	{
        // All entries are removed, so the grid holds nothing after the popup closes.
        int count = _gridList._dataManager._TotalDataCount;
        _gridList.RemoveRange(0, count);

        Close();
	}

    private void _BtnClick_Request()
    {

    }
}
