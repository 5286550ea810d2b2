/*
 * Builds the scrollable list of stones that can be dismantled and passes a click on one of them to
 * the owning form. Initialize gathers the item uniques that carry one attribute flag from the soul
 * stone and material tables, then rebuilds the grid so each entry has its owned count and a click
 * callback. A click calls the form's SetDismantleStone and moves the selection highlight.
 * GetStonePosition maps an item unique back to its index in the list. Init must come before
 * Initialize, because it binds the grid and loads the entry prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using Teldetec.Memory;


public class UISmithy_Stone_Dismantle_MaterialList_CMovePanel : CMovePanel
{
	// PUBLIC :
	public enum eSTONE_KIND
	{
		STONE_EVOLUTION = 0,
		STONE_STRENGTH,
		MAX,
	}

	// PRIVATE :
	private UISmithy_Stone_Dismantle _uiSmithyStoneDismantle = null;
	/// <summary>
	/// Prefab loaded once in _init and handed to the grid as its entry template.
	/// </summary>
	private GameObject _goStoneItem = null;
	/// <summary>
	/// The currently highlighted entry; Initialize unhighlights it and a click replaces it.
	/// </summary>
	private UISmithy_Stone_Evolution_StoneItem _uiStoneItem_Select = null;

	// HEADER :
	private UIScrollViewEx[] _svStone = new UIScrollViewEx[(int)eSTONE_KIND.MAX];
	private ScrollGrid.CustomGrid[] _cgStone = new ScrollGrid.CustomGrid[(int)eSTONE_KIND.MAX];
	/// <summary>
	/// Kept across Initialize calls and never cleared; the Contains checks keep each unique in it
	/// only once.
	/// </summary>
	private List<int> _listStone_Evolution = new List<int>();
	/// <summary>
	/// Backing list given to the grid in Initialize; its count decides how many old entries
	/// RemoveRange drops before the rebuild.
	/// </summary>
	private List<object> _listStoneItemObject = new List<object>();


	// CMovePanel :
	public void Init(UIForm form)
	{
		_init(form);
		_bindUIControls(form);
		_bindUIEvents(form);
	}
	private void _init(UIForm form)
	{
		// The as cast leaves the field null if the form is of another type.
		_uiSmithyStoneDismantle = form as UISmithy_Stone_Dismantle;

		// MOVE PANEL :
		_vBasePos = new Vector3(303.7f, -30.7f, 0.0f);
		_vTargerPos = new Vector3(303.7f, -30.7f, 0.0f);

		// STONE ITEM
		_goStoneItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Stone_Evolution_StoneItem") as GameObject;
	}
	private void _bindUIControls(UIForm form)
	{
		form.BindControl<Transform>(ref _trMovePanel, "DLG_Inven");

		form.BindControl<UIScrollViewEx>(_trMovePanel, ref _svStone[(int)eSTONE_KIND.STONE_EVOLUTION], "Scroll View_Material");
		form.BindControl<ScrollGrid.CustomGrid>(_trMovePanel, ref _cgStone[(int)eSTONE_KIND.STONE_EVOLUTION], "Grid_InventoryMaterial");
	}
	private void _bindUIEvents(UIForm form)
	{
	}

	public void Initialize()
	{
		// 재료를 전부 끌어왔으나... 분해 불가능한 것은 열어두지 않는다 :
		{
			// SoulStone Data :
			List<NrTableItem_SoulStone> listTableSoulStone = foundation.NrTSingleton<TableItem_SoulStone>.Instance.GetAllSoulStone();
			ITEM_INFO tempInfo = null;
			for (int n = 0; n < listTableSoulStone.Count; n++)
			{
				tempInfo = listTableSoulStone[n].GetItemInfo();

				// Only items for which IsItemAtb returns true with this flag value are added; soul
				// stones come first, then materials, and that order fixes the grid index.
				if (!tempInfo.IsItemAtb(68719476736L))
					continue;
				if (_listStone_Evolution.Contains(tempInfo.i32ItemUnique))
					continue;

				_listStone_Evolution.Add(tempInfo.i32ItemUnique);
			}

			// Material Data :
			List<NrTableItem_Material> listTableMetirial = foundation.NrTSingleton<TableItem_Material>.Instance.GetAllTableMaterialInfo();
			for (int n = 0; n < listTableMetirial.Count; n++)
			{
				// Material uniques that have no item info are skipped.
				tempInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(listTableMetirial[n].i32ItemUnique);
				if (tempInfo == null)
					continue;

				if (!tempInfo.IsItemAtb(68719476736L))
					continue;
				if (_listStone_Evolution.Contains(tempInfo.i32ItemUnique))
					continue;

				_listStone_Evolution.Add(tempInfo.i32ItemUnique);
			}
		}

		// 스톤
		if (_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION] != null)
			_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION].RemoveRange(0, _listStoneItemObject.Count);

		// Each entry holds its unique, the user's owned count and the click callback. The grid is
		// then reinitialised, filled and centred on the first entry.
		List<object> objStoneEvolutionList = new List<object>();
		for (int n = 0; n < _listStone_Evolution.Count; n++)
		{
			UISmithy_Stone_Evolution_StoneItem.StoneDismatleInfo drawInfo = new UISmithy_Stone_Evolution_StoneItem.StoneDismatleInfo();

			drawInfo.i32ItemUnique = _listStone_Evolution[n];
			int	ownCount = (int)User.Instance.ItemInventory.GetItemNumByItemUnique(_listStone_Evolution[n]);
			drawInfo.i64ItemCount = ownCount;
			drawInfo.OnClick = new UISmithy_Stone_Evolution_StoneItem.DelegateClick(_onClickStoneItem);

			objStoneEvolutionList.Add(drawInfo);
		}
		if (_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION] != null)
		{
			_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION].Init(_listStoneItemObject, _goStoneItem);
			_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION].InsertRange(0, objStoneEvolutionList);
			_cgStone[(int)eSTONE_KIND.STONE_EVOLUTION].CenterOnTarget(0, true);
		}
		if (_uiStoneItem_Select != null)
			_uiStoneItem_Select.SetSelect(false);
	}

	/// <summary>
	/// Tells the form about the chosen stone first, then moves the highlight, so only one entry
	/// stays selected.
	/// </summary>
	private void _onClickStoneItem(UISmithy_Stone_Evolution_StoneItem uiStoneItem)
	{
		// 스톤 분해리스트 초기화
		_uiSmithyStoneDismantle.SetDismantleStone(uiStoneItem.ItemUnique);

		if (_uiStoneItem_Select != null)
			_uiStoneItem_Select.SetSelect(false);

		_uiStoneItem_Select = uiStoneItem;
		_uiStoneItem_Select.SetSelect(true);
	}

	/// <summary>
	/// Linear search, and an unlisted unique also returns 0. Example: for the list [101, 205, 330],
	/// 330 gives 2 and 999 gives 0.
	/// </summary>
	public int GetStonePosition(int itemunique)
	{
		if(_listStone_Evolution == null) return 0;

		int targetIndex = 0;

		for(int nCnt = 0;nCnt < _listStone_Evolution.Count;++nCnt)
		{
			if(_listStone_Evolution[nCnt] == itemunique) 
			{
				targetIndex = nCnt;
				break;
			}
		}

		return targetIndex;
	}
}
