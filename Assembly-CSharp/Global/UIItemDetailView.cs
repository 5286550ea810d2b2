using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// The item detail popup that UIItemDetailViewManager shows (bag, showcase, reward list, smithy, shop):
/// the item detail popup itself, opened by the manager's window state and the hero that wears the item.
/// </summary>
public class UIItemDetailView : UIItemDetailPopup
{
	private ITEM _shownItem;
	private long _i64HeroID;
	private UIItemDetailViewManager.eWINDOW_STATE _eWindowState;
	private Vector3 _vPos;
	private eEQUIPITEM_POSTYPE _eEquipPosType;
	private eUI_FORM _eUIForm;

	private int _i32BuyListIndex = -1;
	private long _i64BuyCost;
	private UISecretStore_Reset.eCOST_KIND _eBuyCostKind;
	private UIButton _btnBuy;
	private UIButton[] _btnSmithyMenu;

	// The smithy's menus that its item choice offers on the item shown, each on its button (Btn_Strength, ...).
	static readonly UIIndoorSmithy.eSmithyPosition[] SmithyMenus = { UIIndoorSmithy.eSmithyPosition.eStrength,
		UIIndoorSmithy.eSmithyPosition.eItemCompose, UIIndoorSmithy.eSmithyPosition.eItemAwake, UIIndoorSmithy.eSmithyPosition.eItemOptionChange,
		UIIndoorSmithy.eSmithyPosition.eItemDismantle, UIIndoorSmithy.eSmithyPosition.eItemSetChange };

	public ITEM ShownItem { get { return _shownItem; } }
	public long HeroID { get { return _i64HeroID; } }
	public eUI_FORM UIForm { get { return _eUIForm; } }
	public int BuyListIndex { get { return _i32BuyListIndex; } }
	public long BuyCost { get { return _i64BuyCost; } }
	public UISecretStore_Reset.eCOST_KIND BuyCostKind { get { return _eBuyCostKind; } }

	public void SetActive(bool bActive)
	{
		NGUITools.SetActive(GoPanel, bActive);
	}

	// The popup's own window state for the manager's one.
	static UIItemDetailManager.eWindowState ToWindowState(UIItemDetailViewManager.eWINDOW_STATE eState)
	{
		switch (eState)
		{
		case UIItemDetailViewManager.eWINDOW_STATE.REWARD: return UIItemDetailManager.eWindowState.eReward;
		case UIItemDetailViewManager.eWINDOW_STATE.SMITHY: return UIItemDetailManager.eWindowState.eSmithy;
		case UIItemDetailViewManager.eWINDOW_STATE.COMPARE_EQUIP: return UIItemDetailManager.eWindowState.eEquiped;
		case UIItemDetailViewManager.eWINDOW_STATE.COMPARE_CLICK: return UIItemDetailManager.eWindowState.eInventoryEquip;
		}
		return UIItemDetailManager.eWindowState.eHeroInfo;
	}

	public void SetInfo(ITEM item, long i64HeroID, UIItemDetailViewManager.eWINDOW_STATE eWindowState, Vector3 vPos, eEQUIPITEM_POSTYPE equipPosType, eUI_FORM eUIForm)
	{
		_shownItem = item;
		_i64HeroID = i64HeroID;
		_eWindowState = eWindowState;
		_vPos = vPos;
		_eEquipPosType = equipPosType;
		_eUIForm = eUIForm;
		_i32BuyListIndex = -1;
		if (_btnBuy != null)
			NGUITools.SetActive(_btnBuy.gameObject, false);
		for (int i = 0; _btnSmithyMenu != null && i < _btnSmithyMenu.Length; i++)
			NGUITools.SetActive(_btnSmithyMenu[i].gameObject, false);

		SetInfo(item, equipPosType, 0, eWEAPON_TYPE.MAX_WEAPON_NUM, ToWindowState(eWindowState), vPos, null);
	}

	// The item of a shop list shown before it is bought: no equip buttons, the cost kept for the buy.
	public void SetInfo_ForBuy(int i32ListIndex, ITEM item, long i64Cost, UISecretStore_Reset.eCOST_KIND eCostKind, Vector3 vPos)
	{
		SetInfo(item, 0, UIItemDetailViewManager.eWINDOW_STATE.REWARD, vPos, eEQUIPITEM_POSTYPE.INVALID, eUI_FORM.UI_FORM_LOBBY);
		_i32BuyListIndex = i32ListIndex;
		_i64BuyCost = i64Cost;
		_eBuyCostKind = eCostKind;
		if (_btnBuy == null)
		{
			_btnBuy = global::UIForm.FindControl(GoPanel.transform, "Shop_Buy_Button").GetComponent<UIButton>();
			_btnBuy.onClick.Add(new EventDelegate(BtnClick_Buy));
		}
		NGUITools.SetActive(_btnBuy.gameObject, true);
	}

	// The smithy's menu buttons shown under the item: each opens that menu of the smithy on the item and its hero.
	public void ShowSmithyMenu()
	{
		if (_btnSmithyMenu == null)
		{
			_btnSmithyMenu = new UIButton[SmithyMenus.Length];
			for (int i = 0; i < SmithyMenus.Length; i++)
			{
				UIIndoorSmithy.eSmithyPosition menu = SmithyMenus[i];
				_btnSmithyMenu[i] = global::UIForm.FindControl(GoPanel.transform, "Btn_" + menu.ToString().Substring(1)).GetComponent<UIButton>();
				_btnSmithyMenu[i].onClick.Add(new EventDelegate(() => UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy").OpenSmithyMenu(menu, _shownItem, _i64HeroID)));
			}
		}
		for (int i = 0; i < _btnSmithyMenu.Length; i++)
			NGUITools.SetActive(_btnSmithyMenu[i].gameObject, true);
	}

	// The buy button: asks the game server to sell the slot (its answer fills the bag or purse and closes the popup).
	void BtnClick_Buy()
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, true))
			return;
		GS_USER_SECRETSTORE_ITEM_BUY_REQ req = new GS_USER_SECRETSTORE_ITEM_BUY_REQ();
		req.ListIndex = _i32BuyListIndex;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, 1f);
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
			SetInfo(item, _i64HeroID, _eWindowState, _vPos, _eEquipPosType, _eUIForm);
		else
			_shownItem = item;
		return true;
	}
}
