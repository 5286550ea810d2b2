/*
 * Shows a scrollable grid of material items for the evolution smithy form and lets the player
 * select one. Init binds the controls under DLG_Inven, records the panel position, loads the
 * inventory item prefab and keeps the owning form. Init has to run before SetMaterialItemList,
 * which reads those bindings. SetMaterialItemList clears the grid and fills it with inventory
 * materials that pass an item-attribute check, leaving out the clicked item. Each click toggles a
 * single selection and reports the selected ID through OnChangeMaterial.
 */
using foundation;
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UISmithy_Item_Evolution_MaterialWindow_CMovePanel : CMovePanel
{
    /// <summary>
    /// Receives the selected material's item ID, or 0 when the selection is cleared.
    /// </summary>
    public delegate void DelegateMaterialItemChange(long i64ItemID);

    private UIScrollViewEx      _svMaterialItem;
    private ScrollGrid.CustomGrid _cgMaterialItem;

	private UILabel _lbTextInfo_1;
	private UILabel _lbTextInfo_2;

	private UISmithy_Item_Evolution _uiSmithyItemEvolution;
    private bool    _isInit = false;

    private GameObject _objHeroItem;

    private DelegateMaterialItemChange _onChangeMaterial;
    private UIInventory_Item _uiInventoryItem_SelectedMaterial;
    /// <summary>
    /// Holds the single selection: an ID of 0 means nothing is selected, and the reference is the
    /// row currently highlighted.
    /// </summary>
    private long _i64ItemID_SelectedMaterial;

    /// <summary>
    /// The grid is given this list in SetMaterialItemList, and GetMaterialItemIndex searches it.
    /// </summary>
    private List<object>    _listHeroInfo = new List<object>();

    public DelegateMaterialItemChange OnChangeMaterial
    {
        // Write-only. While it is unset, clicks still change the selection but report nothing.
        set { _onChangeMaterial = value; }
    }

	/////////////////////////////////////////////////////////////////////

	public void Init( UIForm form )
	{
		_bindUIControls( form );
		_bindUIEvents( form );
		_init( form );
	}

	/////////////////////////////////////////////////////////////////
	//	MovePanel 
	//

	private void _init( UIForm form )
	{
		_vBasePos = _trMovePanel.localPosition;
		_vTargerPos = _trMovePanel.localPosition;

		_objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;

		// The as-cast yields null when the form is not a UISmithy_Item_Evolution.
		_uiSmithyItemEvolution = form as UISmithy_Item_Evolution;
	}

	private void _bindUIControls( UIForm form )
	{
		// The panel transform is bound first because the following bindings search beneath it.
		form.BindControl<Transform>	( ref _trMovePanel,			"DLG_Inven" );		


		form.BindControl<UIScrollViewEx>		( _trMovePanel,     ref _svMaterialItem,    "Scroll View_Material" );
		form.BindControl<ScrollGrid.CustomGrid>	( _trMovePanel,     ref _cgMaterialItem,    "Grid_InventoryMaterial" );

		form.BindControl<UILabel>				( _trMovePanel,     ref _lbTextInfo_1,    "Label_Info" );
		form.BindControl<UILabel>				( _trMovePanel,     ref _lbTextInfo_2,    "Label_Info2" );		
	}

	private void _bindUIEvents( UIForm form )
	{
        
	}

	/////////////////////////////////////////////////////////////////

    public void Initialize()
    {

    }

    
    private void _initialize()
    {
        // Clears the selected ID and removes the highlight, but keeps the reference to the
        // previously highlighted row.
        _i64ItemID_SelectedMaterial = 0;
        if (_uiInventoryItem_SelectedMaterial != null)
        {
            _uiInventoryItem_SelectedMaterial.SetSelect(false);
        }
    }

    public int GetMaterialItemIndex(int itemunique)
    {
        // Returns -1 when no entry matches, and only the first match is returned.
        int iIndex = -1;

        for (int i = 0; i < _listHeroInfo.Count; i++)
        {
            if (_listHeroInfo[i] == null)
                continue;

            // Every non-null entry is cast to InventoryItemInfo, so any other type would throw
            // here.
            UIInventory_Item.InventoryItemInfo itemInfo = ((UIInventory_Item.InventoryItemInfo)_listHeroInfo[i]);
            
            if (itemInfo.clItem.i32ItemUnique == itemunique)
            {
                iIndex = i;
                break;
            }
        }


        return iIndex;
    }

    public void SetMaterialItemList(ITEM clickItem)
    {
        _initialize();

        if (_cgMaterialItem != null)
        {
            if (_listHeroInfo.Count > 0)
            {
                // Every existing row is removed before the rebuild, so repeated calls do not pile
                // up rows.
                _cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);
            }
        }


        List<object>		list = new List<object>();

		System.Collections.Generic.List<ITEM> listItemInven = new System.Collections.Generic.List<ITEM>();


		ITEM_INFO itemInfoEx = ItemManager.Instance.GetItemInfo(clickItem.i32ItemUnique);
		// On a missing item info the method returns with the grid already emptied and the labels
		// unchanged.
		if (itemInfoEx == null)
			return;

		eEQUIPITEM_POSTYPE posType = Define_Item.GetEquipPosTypeByItemType(itemInfoEx.eItemType);
		// Shirts and pants get one pair of info texts, and every other equip position gets the
		// other pair.
		if (posType == eEQUIPITEM_POSTYPE.EQUIPITEM_POSTYPE_SHIRTS ||
		    posType == eEQUIPITEM_POSTYPE.EQUIPITEM_POSTYPE_PANTS)
		{
			_lbTextInfo_1.text = TableText.Instance.GetTextByInterface("2594");
			_lbTextInfo_2.text = TableText.Instance.GetTextByInterface("2595");
		}
		else
		{
			_lbTextInfo_1.text = TableText.Instance.GetTextByInterface("2109");
			_lbTextInfo_2.text = TableText.Instance.GetTextByInterface("2110");
		}


		//인벤안에 강화 소재에 대한 리스트를 받아옴.
		ITEM[] arrInvenItemTemp = User.Instance.ItemInventory.GetItemsByItemType(eItem_Type.EQUIP_MATERIAL_POTATAIO);

		ITEM_INFO itemInfo_Temp = null;

		if (arrInvenItemTemp != null)
		{
			for (int i = 0; i < arrInvenItemTemp.Length; i++)
			{
                if (arrInvenItemTemp[i] != null)
                {
                    {
                        
                        itemInfo_Temp = ItemManager.Instance.GetItemInfo( arrInvenItemTemp[i].i32ItemUnique );
                        if (itemInfo_Temp == null)
                            continue;

                        // Materials whose item info lacks this attribute bit are left out.
                        if (itemInfo_Temp.IsItemAtb(536870912L) == false)
                            continue;


                        if (clickItem != null)
                        {
                            // The clicked item is excluded by instance ID, so it never appears
                            // among its own materials.
                            if (clickItem.i64ItemID != arrInvenItemTemp[i].i64ItemID)
                            {
                                listItemInven.Add(arrInvenItemTemp[i]);
                            }
                        }
                        
                    }
                }
			}
		}

		// Rows follow the inventory's sort order.
		User.Instance.ItemInventory.SetSortInventory(listItemInven);

		for (int i = 0; i < listItemInven.Count; i++)
		{
			UIInventory_Item.InventoryItemInfo itemInfo = new UIInventory_Item.InventoryItemInfo();
			itemInfo.clItem.AddItem(listItemInven[i]);
			itemInfo.bIsNotEquip = false;
			itemInfo.bIsEquipItem = false;
			itemInfo.bIsStrengthMaterial = true;
			// Each row sends its click to _onClick_MaterialItem.
			itemInfo.OnClick = _onClick_MaterialItem;
			
			list.Add(itemInfo);
		}

        if (_cgMaterialItem != null)
        {
            if (_cgMaterialItem != null)
            {
                // The grid is bound to _listHeroInfo, receives the new rows and centres on the
                // first one.
                _cgMaterialItem.Init(_listHeroInfo, _objHeroItem);
                _cgMaterialItem.InsertRange(0, list);
                _cgMaterialItem.CenterOnTarget(0, true);
            }
        }
	}

    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {
		if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
		{
			return;
		}

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
        // The owning form decides whether this unique is a usable material. If it is not, a notice
        // is shown and the selection stays unchanged.
        if (_uiSmithyItemEvolution.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
        {
			UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("282"), 2.5f);
            return;
        }

        // Locked items are rejected with a notice.
        if (uiInventoryItem.Item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f, 0f);
            return;
        }

         // Clicking the selected row again clears the selection, and clicking another row moves
         // the highlight. For example, clicking item 5 reports 5, and clicking it again reports 0.
         if (_i64ItemID_SelectedMaterial == uiInventoryItem.ItemID)
         {
             _i64ItemID_SelectedMaterial = 0;
             uiInventoryItem.SetSelect(false);
             _uiInventoryItem_SelectedMaterial = null;
         }
         else
         {
             _i64ItemID_SelectedMaterial = uiInventoryItem.ItemID;
             uiInventoryItem.SetSelect(true);
             if (_uiInventoryItem_SelectedMaterial != null)
             {
                 _uiInventoryItem_SelectedMaterial.SetSelect(false);
             }
             _uiInventoryItem_SelectedMaterial = uiInventoryItem;
         }

         // The callback runs after every accepted click, including a deselection.
         if (_onChangeMaterial != null)
         {
             _onChangeMaterial(_i64ItemID_SelectedMaterial);
         }
    }
}
