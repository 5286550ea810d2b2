/*
 * Lists every random option an item can roll, together with its value range, in a scrolling grid.
 * SetItemOptionInfo goes from the item's info to the option table row for its type and quality,
 * and from there to that row's option group list. If any lookup returns null it returns early and
 * leaves the grid as it was. Otherwise it clears the old rows and inserts one row per group, using
 * the row prefab that Init loads.
 */
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Teldetec.Memory;
using foundation;

public class UISmithy_Item_Option_Info : UIForm
{
    UIButton m_btClose;
    Transform m_tfDlg;
    UIScrollViewEx m_svItemOptionInfo;
    ScrollGrid.CustomGrid m_cgItemOptionInfo;
    UIButton m_btExit;

    GameObject m_goItemOptionInfo;

    /// <summary>
    /// Backing list handed to the grid in Init; its count tells how many old rows to remove before
    /// a rebuild.
    /// </summary>
    List<object> m_ListHero = new List<object>();
    string m_strText = string.Empty;

    public override void BindUIControls()
    {
        BindControl(ref m_btClose, "Sprite_Back");
        BindControl(ref m_tfDlg, "DLG_Option_Info");
        BindControl(m_tfDlg, ref m_svItemOptionInfo, "Scroll View_Option_Info");
        BindControl(m_svItemOptionInfo.transform, ref m_cgItemOptionInfo, "Grid_Option_Info");
        BindControl(m_tfDlg, ref m_btExit, "Btn_Exit");

    }
    public override void BindUIEvents()
    {
        // The background sprite and the exit button both close the form.
        BindEvent(m_btClose, BtnClick_Close);
        BindEvent(m_btExit, BtnClick_Close);
    }
    public override void Init()
    {
        base.Init();

        // The row prefab is loaded once here, so Init must run before SetItemOptionInfo builds the
        // grid.
        m_goItemOptionInfo = ResourceCache.LoadFromResources("Mobile/UI/Controls/Option_Info_List") as GameObject;
    }
    public override void Open()
    {
        base.Open();
    }
    public void SetItemOptionInfo(int i32ItemUnique)
    {
        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(i32ItemUnique);
        if(clItemInfo == null)
        {
            return;
        }

        // Option rows are looked up by the item's type and quality level together.
        NrTableItem_Option item_Option = TableItem_Option.Instance.Get_Item_optionInfo(clItemInfo.eItemType, clItemInfo.i32QualityLevel);
        if (item_Option == null)
        {
            return;
        }

        List<NrTableItem_OptionGroup> list_item_Option_Group = TableItem_OptionGroup.Instance.GetListItem_OptionGroup(item_Option.OptionGroupUnique);
        if(list_item_Option_Group == null)
        {
            return;
        }

        //옵션 그룹 리스트 초기화
        if(m_cgItemOptionInfo != null)
        {
            // Removes as many rows as m_ListHero currently holds, so a second call does not add to
            // the first call's rows.
            m_cgItemOptionInfo.RemoveRange(0, m_ListHero.Count);
        }

        List<object> list_clickitem = new List<object>();
        for(int i = 0; i < list_item_Option_Group.Count; i++)
        {
            // Each group is wrapped in the row data class, which the row component reads back in
            // SetGridData.
            UISmithy_Item_Option_Info_Data.clUISmithy_Item_Option_Info_Data _clItemOptionInfo = new UISmithy_Item_Option_Info_Data.clUISmithy_Item_Option_Info_Data();
            _clItemOptionInfo._ItemOptionGroup = list_item_Option_Group[i];            
            list_clickitem.Add(_clItemOptionInfo);
        }

        //셋팅
        if (m_cgItemOptionInfo != null)
        {
            m_cgItemOptionInfo.Init(m_ListHero, m_goItemOptionInfo);
            m_cgItemOptionInfo.InsertRange(0, list_clickitem);
            // The view centers on the first row, and ResetPosition then puts the scroll view back
            // at its start.
            m_cgItemOptionInfo.CenterOnTarget(0, true);
        }

        m_svItemOptionInfo.ResetPosition();
    }

    void BtnClick_Close()
    {
        Close();
    }
}
