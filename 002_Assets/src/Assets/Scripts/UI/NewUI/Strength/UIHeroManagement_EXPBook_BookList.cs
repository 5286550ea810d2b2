/*
 * Fills a scrolling grid with experience-book items for the hero EXP-book form and keeps each
 * entry's selection highlight in step. Init must run first: it loads the entry prefab, binds the
 * panel and grid, and sets the panel's base and target positions from where it sits. Open then
 * rebuilds the item list, shows the panel at once and resets the highlights with index 0.
 * ResetToggle can later mark one book by its item unique index.
 */
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHeroManagement_ExpBook_BookList : CMovePanel
{
    private UIHeroManagement_ExpBook m_UIHeroManagement_ExpBook;

    private GameObject m_EXPBook;

    private UIScrollViewEx m_EXPBookListSV;

    private ScrollGrid.CustomGrid m_EXPBookProductsCG;

    private List<object> m_ListEXPBook = new List<object>();

    private void BindUIControls(UIForm UIParent)
    {
        UIParent.BindControl<Transform>(ref this._trMovePanel, "Select_Book");
        UIParent.BindControl<UIScrollViewEx>(this._trMovePanel, ref this.m_EXPBookListSV, "Scroll View_ExpBook", 0);
        UIParent.BindControl<ScrollGrid.CustomGrid>(this._trMovePanel, ref this.m_EXPBookProductsCG, "Grid_ItemList", 0);
    }

    public void Init(UIForm UIParent)
    {
        this.m_EXPBook = (ResourceCache.LoadFromResources("Mobile/UI/Controls/EXPBook") as GameObject);
        this.m_UIHeroManagement_ExpBook = (UIParent as UIHeroManagement_ExpBook);
        this.BindUIControls(UIParent);
        this._vBasePos = this._trMovePanel.localPosition;
        this._vTargerPos = this._trMovePanel.localPosition;
    }

    public void Open()
    {
        this.SetEXPBookList();
        this.ShowDirect();
        this.ResetToggle(0);
    }

    /// <summary>
    /// Keeps only soul-stone table entries that resolve to item info carrying the attribute flag
    /// tested below. If the grid or the table is missing, the grid keeps its previous contents. Old
    /// entries are removed first, counted by the list the grid was initialised with. The grid is
    /// then re-bound to the entry prefab, filled with the new items, centred on the first one and
    /// its scroll position reset.
    /// </summary>
    private void SetEXPBookList()
    {
        if (this.m_EXPBookProductsCG == null)
        {
            return;
        }
        List<NrTableItem_SoulStone> allSoulStone = NrTSingleton<TableItem_SoulStone>.Instance.GetAllSoulStone();
        if (allSoulStone == null)
        {
            return;
        }
        ITEM_INFO iTEM_INFO = null;
        List<object> list = new List<object>();
        for (int i = 0; i < allSoulStone.Count; i++)
        {
            iTEM_INFO = allSoulStone[i].GetItemInfo();
            if (iTEM_INFO != null && iTEM_INFO.IsItemAtb(8589934592L))
            {
                list.Add(iTEM_INFO);
            }
        }
        this.m_EXPBookProductsCG.RemoveRange(0, this.m_ListEXPBook.Count);
        this.m_EXPBookProductsCG.Init(this.m_ListEXPBook, this.m_EXPBook);
        this.m_EXPBookProductsCG.InsertRange(0, list);
        this.m_EXPBookProductsCG.CenterOnTarget(0, true);
        this.m_EXPBookListSV.ResetPosition();
    }

    public void ResetToggle(int nItemUniqueIdx)
    {
        if (this.m_EXPBookProductsCG == null)
        {
            return;
        }
        // Only the grid's rolling objects are visited, so an entry whose data is assigned later
        // sets its own highlight in SetEXPBook. Each element lights its toggle only when its
        // unique index equals the argument, so the 0 passed by Open lights none unless an item's
        // unique index is 0.
        ScrollGrid.RollingObjManager rollingObjManager = this.m_EXPBookProductsCG._rollingObjManager;
        if (rollingObjManager == null)
        {
            return;
        }
        List<ScrollGrid.RollingObject> rollingObjList = rollingObjManager._rollingObjList;
        if (rollingObjList == null)
        {
            return;
        }
        GameObject gameObject = null;
        UIHeroManagement_ExpBookList uIHeroManagement_ExpBookList = null;
        for (int i = 0; i < rollingObjList.Count; i++)
        {
            gameObject = rollingObjList[i]._obj;
            if (!(gameObject == null))
            {
                uIHeroManagement_ExpBookList = gameObject.GetComponent<UIHeroManagement_ExpBookList>();
                if (uIHeroManagement_ExpBookList != null)
                {
                    uIHeroManagement_ExpBookList.SetEXPBookToggle(nItemUniqueIdx);
                }
            }
        }
    }
}
