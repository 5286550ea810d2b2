using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// The item detail popup that UIItemDetailManager shows: the item detail popup opened for the hero chosen in the
/// form, with the equip button's handler given by the form's window state.
/// </summary>
public class UIItemDetailView_New : UIItemDetailPopup
{
	private ITEM _shownItem;
	private long _i64HeroID;
	private UIItemDetailManager.eWindowState _eWindowState;
	private Vector3 _vPos;
	private DelegateButtonClick _onButton;
	private eEQUIPITEM_POSTYPE _eEquipPosType;
	private eUI_FORM _eUIForm;

	public ITEM ShownItem { get { return _shownItem; } }
	public long HeroID { get { return _i64HeroID; } }
	public eUI_FORM UIForm { get { return _eUIForm; } }

	public void SetInfo(ITEM item, long i64HeroID, UIItemDetailManager.eWindowState eWindowState, Vector3 vPos, DelegateButtonClick _delegate, eEQUIPITEM_POSTYPE equipPosType, eUI_FORM eUIForm)
	{
		_shownItem = item;
		_i64HeroID = i64HeroID;
		_eWindowState = eWindowState;
		_vPos = vPos;
		_onButton = _delegate;
		_eEquipPosType = equipPosType;
		_eUIForm = eUIForm;

		SetInfo(item, equipPosType, 0, eWEAPON_TYPE.MAX_WEAPON_NUM, eWindowState, vPos, _delegate);
	}

	public void SetCompareItem(ITEM equipedItem)
	{
		if (_shownItem == null || equipedItem == null)
			return;

		ITEM_ABILITY equipedAbility = new ITEM_ABILITY();
		equipedAbility.Add_ABILITY(equipedItem);
		ITEM_ABILITY shownAbility = new ITEM_ABILITY();
		shownAbility.Add_ABILITY(_shownItem);
		SetCompareText(foundation.NrTSingleton<ItemManager>.Instance.SetItemCompare(equipedAbility, shownAbility, GetItemType()));
	}

	// The lock of an item changed: the popup that shows it shows the new state (true when this one does).
	public bool CheckItemLock(ITEM item)
	{
		if (_shownItem == null || item == null || _shownItem.i64ItemID != item.i64ItemID)
			return false;

		if (GoPanel != null && GoPanel.activeSelf)
			SetInfo(item, _i64HeroID, _eWindowState, _vPos, _onButton, _eEquipPosType, _eUIForm);
		else
			_shownItem = item;
		return true;
	}
}
