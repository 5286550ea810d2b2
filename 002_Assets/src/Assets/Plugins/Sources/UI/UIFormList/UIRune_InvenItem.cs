/*
 * Keeps a working copy of the user's rune inventory, shows one slot per rune in a grid, and tracks
 * which rune the player picked. SetControls must run first: it creates the selection object, binds
 * the controls and buttons, and fills the five-entry type filter popup. Initialize then copies the
 * inventory, rebuilds the slots and sets the OK button text for the given manage state. Clicking a
 * slot copies that rune into _tSelectedRuneInfo and shows its name and description. OK hands the
 * selection to the rune manager form and lowers the local count when the form accepts it. Sell
 * passes the selection to the sell dialog.
 */
using System.Collections.Generic;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UIRune_InvenItem
{
	UIPopupList						_popupLIst;
	UIScrollView					_scrollViewInventory;
	UIGrid							_gridRuneInInventory;
	UILabel							_labelOkButtonName;
	UIButton						_btnOk;
	UIButton						_btnSell;
	UILabel							_labelRuneName;
	UILabel							_labelRuneInfo;

	/// <summary>
	/// One entry per rune unique, with the stack size in i64RuneNum; AddInvenItem bumps an existing
	/// entry instead of adding a duplicate, and every slot rebuild reads from this list.
	/// </summary>
	List<CRuneInvenInfo>			_listRuneInvenInfo = new List<CRuneInvenInfo>();
	/// <summary>
	/// Subset of _listRuneInvenInfo whose rune type matches _eSortRuneType, rebuilt by
	/// GetRuneInfoByRuneType whenever the filter changes.
	/// </summary>
	List<CRuneInvenInfo>			_listSortedRuneInfo = new List<CRuneInvenInfo>();

	/// <summary>
	/// Index 0 maps to RUNETYPE_NULL and 1 to 4 map to attack, defence, HP and special in
	/// _onPopupClick, which matches by text, so this order must stay in step with that method.
	/// </summary>
	string[]						strPopupList = new string[5];

	/// <summary>
	/// An i32RuneUnique of 0 or less means nothing is selected; Init clears it back to that state,
	/// and Set copies a list entry's values into it.
	/// </summary>
	clRUNE_INFO						_tSelectedRuneInfo;

	COMMON_Type.eRUNETYPE			_eSortRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL;

	/// <summary>
	/// _init runs before any binding so that _tSelectedRuneInfo is non-null for Initialize and the
	/// button handlers.
	/// </summary>
	public void SetControls(UIForm form)
	{


		_init();

		form.BindControl(ref _popupLIst, "Filter_Type");
		form.BindControl(ref _scrollViewInventory, "ScrollList_Rune");
		form.BindControl(ref _gridRuneInInventory, "Grid_RuneItem");
		form.BindControl(ref _labelOkButtonName, "Label_OkName");	
		form.BindControl(ref _btnOk, "Button_Ok");
		form.BindControl(ref _btnSell, "Button_Sell");
		form.BindControl(ref _labelRuneName, "Label_RuneName");	
		form.BindControl(ref _labelRuneInfo, "Label_RuneInfo");	


		_bindEvents(form);

		strPopupList[0] =  TableText.Instance.GetTextByInterface("1479");
		strPopupList[1] =  TableText.Instance.GetTextByInterface("1470");
		strPopupList[2] =  TableText.Instance.GetTextByInterface("1471");
		strPopupList[3] =  TableText.Instance.GetTextByInterface("1472");
		strPopupList[4] =  TableText.Instance.GetTextByInterface("1473");

		_popupLIst.items.Clear();

		for (int i = 0; i < strPopupList.Length; i++)
		{
			_popupLIst.items.Add(strPopupList[i]);
		}
		
		_popupLIst.value				= _popupLIst.items[0];
		// The handler is added after the first value is set, so that initial assignment does not
		// run _onPopupClick.
		_popupLIst.onChange.Add(new EventDelegate(_onPopupClick));

		_scrollViewInventory.UpdatePosition();
	}

	void _bindEvents(UIForm form)
	{
		form.BindEvent(_btnOk, _onClickOK);
		form.BindEvent(_btnSell, _onClickSell);
	}

	/// <summary>
	/// Creates the selection object only once; later calls reuse it and just clear it.
	/// </summary>
	void _init()
	{
		if (_tSelectedRuneInfo == null)
		{
			_tSelectedRuneInfo			= new clRUNE_INFO();
		}
		
		_tSelectedRuneInfo.Init();
	}

	/// <summary>
	/// Unity destroys objects at the end of the frame, so childCount does not shrink during this
	/// loop and indexing by i reaches every child.
	/// </summary>
	public void InitRuneInInventory()
	{
		for (int i=0; i < _gridRuneInInventory.transform.childCount; i++)
		{
			GameObject.Destroy(_gridRuneInInventory.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Resets the selection, reloads the slots, clears both labels and puts the filter back on its
	/// first entry; _eSortRuneType is reset explicitly in case setting the popup value did not fire
	/// _onPopupClick.
	/// </summary>
	public void Initialize(COMMON_Type.eRuneManageState runeManageState = COMMON_Type.eRuneManageState.RuneManageState_All)
	{
		_tSelectedRuneInfo.Init();
		_setRuneInfoInInventory(runeManageState);
		
		_labelRuneName.text			="";
		_labelRuneInfo.text			= "";
		_popupLIst.value			= strPopupList[0];
		_eSortRuneType				= COMMON_Type.eRUNETYPE.RUNETYPE_NULL;
	}


	/// <summary>
	/// i32RuneUnique is declared inside the loop, so each slot's click delegate captures its own
	/// rune id; capturing the shared loop variable i instead would make every slot see the final
	/// index.
	/// </summary>
	void _createItemSlot()
	{
		InitRuneInInventory();

		for (int i = 0; i < _listRuneInvenInfo.Count; i++)
		{
			int i32RuneUnique				= _listRuneInvenInfo[i].RuneInfo.i32RuneUnique;
			NrTableRune_Info runeTable		= TableRune_Info.Instance.GetRuneInfo(i32RuneUnique);
			UIInventory_Item runeSlot		= UIInventory_Item.AddInventoryItem(_gridRuneInInventory.transform);

			// A rune with no table row still gets a clickable slot and a count, only without an
			// icon.
			if (runeTable != null)
			{
				runeSlot.SetIcon(runeTable.strIconFile);
			}
			runeSlot.SetCount(_listRuneInvenInfo[i].RuneInfo.i64RuneNum);
			runeSlot.Click					= delegate(UIInventory_Item item) { _setSelectedRuneInfo(i32RuneUnique); };
		}
	}

	void _setRuneInfoInInventory(COMMON_Type.eRuneManageState runeManageState)
	{
		// Refills _listRuneInvenInfo from the user's inventory through the ref parameter; the
		// slots are only rebuilt when the list comes back non-null.
		User.Instance.RuneInventory.GetCopyRuneInvenInfo(ref _listRuneInvenInfo);

		if (_listRuneInvenInfo != null)
		{
			_createItemSlot();
			_gridRuneInInventory.repositionNow = true;
			_scrollViewInventory.UpdatePosition();
		}


		// Upgrade and Evolution use the same text id; any other state leaves the button label as
		// it was.
		switch (runeManageState)
		{
		case COMMON_Type.eRuneManageState.RuneManageState_All:
				_labelOkButtonName.text = TableText.Instance.GetTextByInterface("1474");
				break;
			case COMMON_Type.eRuneManageState.RuneManageState_Upgrade:
				_labelOkButtonName.text = TableText.Instance.GetTextByInterface("1477");
				break;
			case COMMON_Type.eRuneManageState.RuneManageState_Evolution:
				_labelOkButtonName.text = TableText.Instance.GetTextByInterface("1477");
				break;

		}



	}

	/// <summary>
	/// Wraps the rune info in a new inventory entry and appends it to the end of the working list.
	/// </summary>
	void AddRuneItem(clRUNE_INFO tRuneInfo, int slotNum)
	{				
		CRuneInvenInfo runeInvenInfo = new CRuneInvenInfo();
		
		runeInvenInfo.SetRuneInfo(tRuneInfo);
		_listRuneInvenInfo.Add(runeInvenInfo);
	}

	/// <summary>
	/// Ignores ids of 0 or less. The selection is set before the table lookup, so a rune with no
	/// table row is still selected even though the labels stay unchanged.
	/// </summary>
	void _setSelectedRuneInfo(int i32RuneUnique)
	{
		
		if (i32RuneUnique <= 0)
		{
			return;
		}

		for (int i = 0; i < _listRuneInvenInfo.Count; i++)	// the picked line is the rune the OK and sell buttons take
		{
			if (_listRuneInvenInfo[i].RuneInfo.i32RuneUnique == i32RuneUnique) { _tSelectedRuneInfo.Set(_listRuneInvenInfo[i].RuneInfo); }
		}


		NrTableRune_Info runeTable			= TableRune_Info.Instance.GetRuneInfo(i32RuneUnique);
		if (runeTable == null)
		{
			return;
		}
		string strRuneName					= string.Empty;

		strRuneName 						= TableText.Instance.GetText(runeTable.strTextTypeName, runeTable.strTextKeyName);
		_labelRuneName.text					= MelreLix.StringBuilder.StringFormat("[FBC432]" + strRuneName);
		
		string strRuneInfo					= TableText.Instance.GetText(runeTable.strTextTypeExplain, runeTable.strTextKeyExplain);
		// The description's @param1@ placeholder takes the rune's first table parameter, e.g.
		// fParam[0] of 15 shows as "15".
		strRuneInfo							= strRuneInfo.Replace("@param1@", runeTable.fParam[0].ToString());
		
		_labelRuneInfo.text					= MelreLix.StringBuilder.StringFormat("[ffc09a]" + strRuneInfo);
	}


	/// <summary>
	/// Does nothing without a selection or when the rune manager form cannot be found; the local
	/// count drops only when InsertRune returns true.
	/// </summary>
	void _onClickOK()
	{
		if (_tSelectedRuneInfo.i32RuneUnique <= 0)
		{
			return;
		}

		UIRuneManager uiForm			= UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);

		if (uiForm == null)
		{
			return;
		}


		bool isDec						= false;

			isDec	= uiForm.InsertRune(_tSelectedRuneInfo);

		switch (uiForm.eRuneManageState)
		{
		case COMMON_Type.eRuneManageState.RuneManageState_All:
				break;
			case COMMON_Type.eRuneManageState.RuneManageState_Upgrade:
				break;
			case COMMON_Type.eRuneManageState.RuneManageState_Evolution:
				break;
		}



		if (isDec)
		{
			_decInvenItem(_tSelectedRuneInfo, uiForm.eRuneManageState);
		}
	}

	/// <summary>
	/// The sell dialog opens only if it accepts the rune; it receives the same _tSelectedRuneInfo
	/// object, not a copy.
	/// </summary>
	void _onClickSell()
	{
		if (_tSelectedRuneInfo.i32RuneUnique <= 0)
		{
			return;
		}

		UIRune_Sell uiRuneSell		=  
			UIFormManager.Instance.GetUIForm<UIRune_Sell>("RuneSell_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
		
		if (uiRuneSell != null)
		{
			if(uiRuneSell.SetRuneInfo(_tSelectedRuneInfo))
			{
			    uiRuneSell.Open();
			}
		}
	}

	/// <summary>
	/// If the unique already has an entry, its count goes up by one; otherwise a new entry with
	/// count 1 is built from a pooled clRUNE_INFO. Either way a sound plays and every slot is
	/// rebuilt.
	/// </summary>
	public void AddInvenItem(clRUNE_INFO tRuneInfo)
	{
		bool isAdd					= false;
		
		for (int i = 0; i < _listRuneInvenInfo.Count; i++)
		{
			if (_listRuneInvenInfo[i].RuneInfo.i32RuneUnique == tRuneInfo.i32RuneUnique)
			{
				_listRuneInvenInfo[i].RuneInfo.i64RuneNum++;
				
				isAdd				= true;
				break;
			}
		}
		
		if (isAdd == false)
		{
			clRUNE_INFO addInfo 	= Core.Memory.ObjectPools.Acquire<clRUNE_INFO>();
			addInfo.Set(tRuneInfo);
			
			addInfo.i64RuneNum		= 1;
			
			// Returns the current list size, which is the next free index; a null list gives 0.
			int emptySlot			= GetEmptyItemSlot();

			AddRuneItem (addInfo, emptySlot);

            Core.Memory.ObjectPools.Release(addInfo);
			
		}
		
	
		
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "OK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
		_createItemSlot();
		_gridRuneInInventory.repositionNow	= true;
		
	}

	int GetEmptyItemSlot()
	{
		if (_listRuneInvenInfo != null)
		{
			return _listRuneInvenInfo.Count;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Needs a table row for the rune or returns without change. For the first entry with this
	/// unique, a count above 1 drops by one and the selection stays, e.g. 3 becomes 2. A count of 1
	/// removes the entry, refreshes the filtered list when a filter is active, and clears the
	/// selection and labels. All slots are rebuilt afterwards.
	/// </summary>
	void _decInvenItem(clRUNE_INFO tRuneInfo, COMMON_Type.eRuneManageState runeManageState)
	{
		NrTableRune_Info runeTable		= TableRune_Info.Instance.GetRuneInfo(tRuneInfo.i32RuneUnique);
		
		if (runeTable == null)
		{
			return;
		}

		for (int i = 0; i < _listRuneInvenInfo.Count; i++)
		{
			if(_listRuneInvenInfo[i].RuneInfo.i32RuneUnique == tRuneInfo.i32RuneUnique)
			{
				if (_listRuneInvenInfo[i].RuneInfo.i64RuneNum > 1)
				{
					_listRuneInvenInfo[i].RuneInfo.i64RuneNum--;
					for (int j = 0; j < _listSortedRuneInfo.Count; j++)
					{
						if (_listSortedRuneInfo[j].RuneInfo.i32RuneUnique == tRuneInfo.i32RuneUnique)
						{
						}

						if (runeManageState == COMMON_Type.eRuneManageState.RuneManageState_Upgrade)
						{

							continue;
						}
						
						if(runeManageState == COMMON_Type.eRuneManageState.RuneManageState_Evolution)
						{
						}
					}
				}
				else
				{
					// Removing inside the loop is fine here because the loop breaks right after.
					_listRuneInvenInfo.Remove(_listRuneInvenInfo[i]);
					
					if (_eSortRuneType == COMMON_Type.eRUNETYPE.RUNETYPE_NULL)
					{
						if (_listRuneInvenInfo != null)
						{
						}
					}
					else
					{
						_listSortedRuneInfo		= GetRuneInfoByRuneType(_eSortRuneType);
						
					}
					
					
					_tSelectedRuneInfo.Init();
					
					_labelRuneName.text			= string.Empty;
					_labelRuneInfo.text			= string.Empty;
				}
				break;
			}
		}
		_createItemSlot();
		_gridRuneInInventory.repositionNow		= true;
	}

	/// <summary>
	/// Picks the rune type by matching the popup text against strPopupList; text that matches none
	/// of the five entries changes nothing.
	/// </summary>
	public void _onPopupClick()
	{
		if (_popupLIst.value == strPopupList[0])
		{
			_setSortRuneItem(COMMON_Type.eRUNETYPE.RUNETYPE_NULL);
		}
		else if (_popupLIst.value == strPopupList[1])
		{
			_setSortRuneItem(COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK);
		}
		else if (_popupLIst.value == strPopupList[2])
		{
			_setSortRuneItem(COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE);
		}
		else if (_popupLIst.value == strPopupList[3])
		{
			_setSortRuneItem(COMMON_Type.eRUNETYPE.RUNETYPE_HP);
		}
		else if (_popupLIst.value == strPopupList[4])
		{
			_setSortRuneItem(COMMON_Type.eRUNETYPE.RUNETYPE_SPECIAL);
		}

	}

	/// <summary>
	/// Stores the chosen type and refreshes the filtered list; RUNETYPE_NULL yields every entry.
	/// </summary>
	void _setSortRuneItem(COMMON_Type.eRUNETYPE runeType = COMMON_Type.eRUNETYPE.RUNETYPE_NULL)
	{	
		if (runeType == COMMON_Type.eRUNETYPE.RUNETYPE_NULL)
		{
			if (_listRuneInvenInfo != null)
			{
				_listSortedRuneInfo				= GetRuneInfoByRuneType(runeType);
				
				for (int i = 0; i < _listRuneInvenInfo.Count; i++)
				{

				}
			}
		}
		else 
		{
			_listSortedRuneInfo					= GetRuneInfoByRuneType(runeType);	
		}
		
		_eSortRuneType						= runeType;
		_gridRuneInInventory.repositionNow	= true;

    }
	/// <summary>
	/// Builds a new list each call; RUNETYPE_NULL matches every entry regardless of its own type.
	/// </summary>
	List<CRuneInvenInfo> GetRuneInfoByRuneType(COMMON_Type.eRUNETYPE runeType)
	{
		List<CRuneInvenInfo> tmpRuneInvenInfo		= new List<CRuneInvenInfo>();
		
		for (int i = 0; i < _listRuneInvenInfo.Count; i++)
		{
			if (_listRuneInvenInfo[i].RuneInfo.eRuneType == runeType ||
			    runeType == COMMON_Type.eRUNETYPE.RUNETYPE_NULL)
			{
				tmpRuneInvenInfo.Add(_listRuneInvenInfo[i]);
			}
		}
		
		return tmpRuneInvenInfo;
	}

	public void SetBlockEffect(COMMON_Type.eRuneManageState runeManageState, clRUNE_INFO clRuneInfo)
	{

		switch (runeManageState)
		{
		case COMMON_Type.eRuneManageState.RuneManageState_All:
			{
				
			}
			break;
		case COMMON_Type.eRuneManageState.RuneManageState_Upgrade:
			{
				NrTableRune_Info clNrRuneInfo		= TableRune_Info.Instance.GetRuneInfo(clRuneInfo.i32RuneUnique);
				
				if (clNrRuneInfo != null)
				{

				}
			}
			break;
		case COMMON_Type.eRuneManageState.RuneManageState_Evolution:
			{
				
			}
			break;
			
		}
	}
}
