/*
 * Shows one item's icon, name, grade, description and price in a popup, and binds its buttons to
 * selling, equipping, unequipping, using, opening a ticket or buying. There are two ways to fill
 * it. SetData takes an owned item and shows the sell panel. SetData_ForBuy takes a store listing
 * and shows the buy panel. Both first call _initialize, which resets the state they share.
 * SetUseEquipAddEXPItem is meant to follow SetData; it switches the count buttons from choosing a
 * sell quantity to choosing how many items to consume, and the OK button then hands that count to
 * the OnClickUseItem delegate. Most actions send a request packet through SendPacket and then
 * close the form by name.
 */
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;

public class UISmithyItemDetail : UIForm
{
	public delegate void DelegateEquipUseItem(ITEM item);

	public delegate void DelegateUseItem(UIInventory_Item uiInventoryItem, long nUseCnt);

	private enum ItemType
	{
		IT_None,
		IT_EquipAddEXP
	}

	/// <summary>
	/// Assigned through OnClickEquipUseItem; BtnClick_EquipUseItem calls it with the shown item.
	/// </summary>
	private UISmithyItemDetail.DelegateEquipUseItem _onClickEquipUseItem;

	/// <summary>
	/// Shown by SetData and hidden by SetData_ForBuy; _trItemBuy is toggled the opposite way.
	/// </summary>
	private Transform _trItemSell;

	private Transform _trItemBuy;

	private UILabel _lbCost_Buy;

	private UISprite _spCost_Kind;

	/// <summary>
	/// The cost kind, list index and cost below are buy-listing state. SetData_ForBuy writes them,
	/// BtnClick_Buy reads them, and _initialize zeroes the index and cost.
	/// </summary>
	private UISecretStore_Reset.eCOST_KIND _eCostKind;

	private int _i32ListIndex;

	private long _i64Cost_Buy;

	private UIButton _btnBuy;

	private UILabel _lbItemGrade;

	private UILabel _lbItemCount;

	private UILabel _uiLabelItemAttribute;

	private UILabel _uiLabelItemName;

	private UISprite _uiSprite;

	private UISprite _uiSpriteGrade;

	private UIButton _uiButton;

	private UIButton _uiButtonLeft;

	private UIButton _uiButtonClose;

	private UILabel _labelEquipButton;

	private UILabel _labelLeftEquipButton;

	private UILabel _labelGold;

	private UIButton _btnCountUp;

	private UIButton _btnCountDown;

	private UILabel _labelItemCount;

	private UILabel _lbGetPlace;

	private UISummonerUseItem _tSummonerUseItem;

	/// <summary>
	/// Created once with the form and filled by AddItem in SetData; nothing in this class reassigns
	/// it.
	/// </summary>
	private ITEM _item = new ITEM();

	/// <summary>
	/// Quantity chosen with the count buttons. In the default mode it runs from 1 to the stack size
	/// and sets the sell count and price. In EquipAddEXP mode it runs from 0 to the smaller of the
	/// stack size and m_nMaxRankNeedEquipAddEXPItem.
	/// </summary>
	private long _iItemCount;

	private ITEM_INFO _itemInfo;

	/// <summary>
	/// Inventory slot of the shown item, copied into every item-use request.
	/// </summary>
	private short m_i16ItemPos;

	/// <summary>
	/// A value of zero makes BtnClick_EquipCancel return without sending anything.
	/// </summary>
	private long _charSerialNum;

	private UIButton _uiButtonOK;

	private UILabel m_ItemHowLabel;

	private UILabel m_HowMuchLabel;

	private UISprite m_GoldIconSprite;

	private UISmithyItemDetail.DelegateUseItem _onClickUseItem;

	private UIInventory_Item m_UIInventory_Item;

	/// <summary>
	/// Upper bound for the consume count, taken from UISmithy_Strength3 when EquipAddEXP mode is
	/// entered.
	/// </summary>
	private long m_nMaxRankNeedEquipAddEXPItem;

	/// <summary>
	/// Selects which counter the up and down buttons drive; _initialize resets it to IT_None.
	/// </summary>
	private UISmithyItemDetail.ItemType m_eItemType;

	public UISmithyItemDetail.DelegateEquipUseItem OnClickEquipUseItem
	{
		set
		{
			this._onClickEquipUseItem = value;
		}
	}

	public UISmithyItemDetail.DelegateUseItem OnClickUseItem
	{
		set
		{
			this._onClickUseItem = value;
		}
	}

	public override void BindUIControls()
	{
		base.BindControl<Transform>(ref this._trItemSell, "Buy_Window");
		base.BindControl<Transform>(ref this._trItemBuy, "Secret_Shop_Buy");
		base.BindControl<UILabel>(ref this._lbCost_Buy, "Label_GoldNum_Buy");
		base.BindControl<UISprite>(ref this._spCost_Kind, "Sprite_MoneyIcon");
		base.BindControl<UIButton>(ref this._btnBuy, "Shop_Buy_Button");
		base.BindControl<UILabel>(ref this._lbItemGrade, "Label_Level");
		base.BindControl<UILabel>(ref this._lbItemCount, "Label_Level (1)");
		base.BindControl<UILabel>(ref this._uiLabelItemAttribute, "Label_ItemAttribute");
		base.BindControl<UILabel>(ref this._uiLabelItemName, "Label_Name");
		base.BindControl<UISprite>(ref this._uiSprite, "Sprite_Icn");
		base.BindControl<UISprite>(ref this._uiSpriteGrade, "Sprite_Grade");
		base.BindControl<UIButton>(ref this._uiButton, "Button");
		base.BindControl<UIButton>(ref this._uiButtonLeft, "Equip_Button");
		base.BindControl<UIButton>(ref this._uiButtonClose, "Btn_Close");
		base.BindControl<UIButton>(ref this._uiButtonOK, "Button_OK");
		base.BindControl<UILabel>(ref this._labelEquipButton, "Label_Equip");
		// This label is looked up under the left button's transform rather than under the form
		// root.
		base.BindControl<UILabel>(this._uiButtonLeft.transform, ref this._labelLeftEquipButton, "Label_Equipbutton", 0);
		base.BindControl<UILabel>(ref this._labelGold, "Label_GoldNum");
		base.BindControl<UILabel>(ref this._labelItemCount, "Label_ItemCount");
		base.BindControl<UIButton>(ref this._btnCountUp, "Btn_CountUp");
		base.BindControl<UIButton>(ref this._btnCountDown, "Btn_CountDown");
		base.BindControl<UISummonerUseItem>(ref this._tSummonerUseItem, "Sommer_Window");
		base.BindControl<UILabel>(ref this._lbGetPlace, "Label_Get");
		base.BindControl<UILabel>(ref this.m_ItemHowLabel, "Label_ItemHow");
		base.BindControl<UILabel>(ref this.m_HowMuchLabel, "Label_HowMuch");
		base.BindControl<UISprite>(ref this.m_GoldIconSprite, "Sprite_GoldIcn");
	}

	public override void BindUIEvents()
	{
		// BtnClick_OpenTicket is only the starting handler. SetData clears _uiButton.onClick and
		// rebinds it for each item.
		base.BindEvent(this._uiButton, new EventDelegate.Callback(this.BtnClick_OpenTicket), string.Empty);
		base.BindEvent(this._uiButtonLeft, new EventDelegate.Callback(this.BtnClick_LeftButton), string.Empty);
		base.BindEvent(this._uiButtonClose, new EventDelegate.Callback(this.BtnClick_Close), string.Empty);
		// SetData's eSmithy branch clears and re-adds this same handler, so the button keeps a
		// single callback.
		base.BindEvent(this._uiButtonOK, new EventDelegate.Callback(this.BtnClick_UseItem), string.Empty);
		base.BindEvent(this._btnCountUp, new EventDelegate.Callback(this.BtnClick_CountUp), string.Empty);
		base.BindEvent(this._btnCountDown, new EventDelegate.Callback(this.BtnClick_CountDown), string.Empty);
		base.BindEvent(this._btnBuy, new EventDelegate.Callback(this.BtnClick_Buy), string.Empty);
	}

	public override void Open()
	{
		base.Open();
		// Plays the submenu-open sound once the clip has been requested through the audio bundle.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "MENU", "SUB-OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Restores the default sell layout. The summoner panel, left button and OK button are hidden,
	/// the main button is shown, and both caption labels and the gold icon are restored. EXP-mode
	/// and buy-listing fields are also cleared, so a form reused for another item doesn't keep the
	/// previous item's mode or cost.
	/// </summary>
	private void _initialize()
	{
		if (this._tSummonerUseItem != null)
		{
			NGUITools.SetActive(this._tSummonerUseItem.gameObject, false);
		}
		if (this._uiButtonLeft != null)
		{
			NGUITools.SetActive(this._uiButtonLeft.gameObject, false);
		}
		if (this._uiButton != null)
		{
			this._uiButton.gameObject.SetActive(true);
		}
		if (this._uiButtonOK != null)
		{
			this._uiButtonOK.gameObject.SetActive(false);
		}
		if (this.m_ItemHowLabel != null)
		{
			this.m_ItemHowLabel.text = "[e9dfbf]판매 수량";
		}
		if (this.m_HowMuchLabel != null)
		{
			this.m_HowMuchLabel.text = "[e9dfbf]판매 골드";
		}
		if (this.m_GoldIconSprite != null)
		{
			this.m_GoldIconSprite.gameObject.SetActive(true);
		}
		this.m_UIInventory_Item = null;
		this.m_nMaxRankNeedEquipAddEXPItem = 0L;
		this.m_eItemType = UISmithyItemDetail.ItemType.IT_None;
		this._i32ListIndex = 0;
		this._i64Cost_Buy = 0L;
	}

	/// <summary>
	/// Fills the form from a store listing instead of an owned item; the shown price is the listing
	/// cost, not a sell price.
	/// </summary>
	public void SetData_ForBuy(int i32ListIndex, int i32ItemUnique, long i64ItemNum, long i64Cost, UISecretStore_Reset.eCOST_KIND eCostKind)
	{
		this._initialize();
		this._itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
		// If the item unique has no info, only the reset from _initialize applies and the buy
		// fields stay zero.
		if (this._itemInfo != null)
		{
			string itemIconName = NrTSingleton<ItemManager>.Instance.GetItemIconName(this._itemInfo);
			string strName = this._itemInfo.strName;
			this._uiLabelItemAttribute.text = this._itemInfo.strExplain;
			long price = i64Cost;
			this._labelGold.text = MelreLix.StringBuilder.StringFormat("[FBC432]{0}", new object[]
			{
				MelreLix.StringUtility.ConvertStringToMoney(price)
			});
			// The acquisition-place label is hidden when the info carries no place text.
			if (this._itemInfo.strPlace != string.Empty)
			{
				this._lbGetPlace.text = this._itemInfo.strPlace;
				this._lbGetPlace.gameObject.SetActive(true);
			}
			else
			{
				this._lbGetPlace.gameObject.SetActive(false);
			}
			this._uiLabelItemName.text = strName;
			this._uiSprite.spriteName = itemIconName;
			this._lbItemCount.text = i64ItemNum.ToString();
			if (this._itemInfo.byItemGrade > 0)
			{
				this._lbItemGrade.text = MelreLix.StringBuilder.StringFormat("Lv.{0}", new object[]
				{
					this._itemInfo.byItemGrade
				});
			}
			else
			{
				this._lbItemGrade.text = string.Empty;
			}
			// In the buy layout the counter, main button and sell panel are hidden, so only the
			// buy panel's button can act.
			this.SetActiveItemCount(false);
			this._uiButton.gameObject.SetActive(false);
			this._trItemSell.gameObject.SetActive(false);
			this._trItemBuy.gameObject.SetActive(true);
			if (this._uiSpriteGrade != null && this._item.byItemGrade == 0)
			{
				this._uiSpriteGrade.spriteName = NrTSingleton<ItemManager>.Instance.GetItemGradeName(eItem_Rarity.NORMAL, 1);
			}
			this._i64Cost_Buy = i64Cost;
			this._lbCost_Buy.text = MelreLix.StringUtility.ConvertStringToMoney(i64Cost);
			this._eCostKind = eCostKind;
			this._i32ListIndex = i32ListIndex;
			// Only GOLD and HEARTS set a currency sprite; any other kind leaves whatever sprite
			// was already there.
			if (eCostKind != UISecretStore_Reset.eCOST_KIND.GOLD)
			{
				if (eCostKind == UISecretStore_Reset.eCOST_KIND.HEARTS)
				{
					this._spCost_Kind.spriteName = "Win_I_Hearts";
				}
			}
			else
			{
				this._spCost_Kind.spriteName = "Com_I_MoneyIcon";
			}
		}
	}

	/// <summary>
	/// Fills the form from an owned item, then picks the main button's caption and handler from the
	/// item type and, for equipment, from the window state.
	/// </summary>
	public void SetData(ITEM item, eEQUIPITEM_POSTYPE equipItemPosType, short i16ItemPos, long charSerialNum, UIItemDetailManager.eWindowState winState)
	{
		this._initialize();
		// Clearing this flag lets BtnClick_ItemUse send one more use request for the newly shown
		// item.
		User.Instance.UseItem = false;
		this._itemInfo = null;
		this._charSerialNum = charSerialNum;
		this._item.AddItem(item);
		string text = string.Empty;
		string text2 = string.Empty;
		this._uiLabelItemName.text = string.Empty;
		// The count starts at 1, so the first price shown is for a single unit.
		this._iItemCount = 1L;
		this._labelItemCount.text = this._iItemCount.ToString();
		ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		if (itemInfo != null)
		{
			this._itemInfo = itemInfo;
			text = NrTSingleton<ItemManager>.Instance.GetItemIconName(this._itemInfo);
			text2 = this._itemInfo.strName;
			this._uiLabelItemAttribute.text = this._itemInfo.strExplain;
			// Unit sell price times count; for example, a unit price of 120 with a count of 1
			// shows 120.
			long price = NrTSingleton<ItemManager>.Instance.GetItemSellPrice(this._itemInfo.i32QualityLevel, item.byItemRank) * this._iItemCount;
			this._labelGold.text = MelreLix.StringBuilder.StringFormat("[FBC432]{0}", new object[]
			{
				MelreLix.StringUtility.ConvertStringToMoney(price)
			});
			if (this._itemInfo.strPlace != string.Empty)
			{
				this._lbGetPlace.text = this._itemInfo.strPlace;
				this._lbGetPlace.gameObject.SetActive(true);
			}
			else
			{
				this._lbGetPlace.gameObject.SetActive(false);
			}
		}
		this._uiButton.gameObject.SetActive(true);
		this._trItemSell.gameObject.SetActive(true);
		this._trItemBuy.gameObject.SetActive(false);
		this._lbItemCount.text = item.i64ItemNum.ToString();
		if (item.byItemGrade > 0)
		{
			this._lbItemGrade.text = MelreLix.StringBuilder.StringFormat("Lv.{0}", new object[]
			{
				item.byItemGrade
			});
		}
		else
		{
			this._lbItemGrade.text = string.Empty;
		}
		// Guild move tickets hide the counter, because a ticket is always used one at a time
		// through BtnClick_OpenTicket.
		if (itemInfo != null && itemInfo.eItemType == eItem_Type.ITEM_CLASS_GUILD_MOVE_TICKET)
		{
			this.SetActiveItemCount(false);
			this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1140");
			this._uiButton.onClick.Clear();
			this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_OpenTicket)));
		}
		else if (itemInfo != null && itemInfo.eItemType == eItem_Type.ITEM_CLASS_EQUIP)
		{
			this.SetActiveItemCount(true);
			if (winState == UIItemDetailManager.eWindowState.eInventory)
			{
				this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetText("interface", "1141");
				this._uiButton.onClick.Clear();
				this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_SellItem)));
			}
			else if (winState == UIItemDetailManager.eWindowState.eInventoryEquip)
			{
				this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetText("interface", "1142");
				this._uiButton.onClick.Clear();
				this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_EquipUseItem)));
			}
			else if (winState == UIItemDetailManager.eWindowState.eEquiped)
			{
				this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetText("interface", "1143");
				this._uiButton.onClick.Clear();
				this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_EquipCancel)));
			}
			else if (winState == UIItemDetailManager.eWindowState.eSmithy && itemInfo.IsItemAtb(17179869184L))
			{
				this._uiButtonOK.onClick.Clear();
				this._uiButtonOK.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_UseItem)));
			}
			// This attribute check runs after the window-state branch and replaces whatever
			// handler that branch put on the main button.
			if (itemInfo.IsItemAtb(512L))
			{
				this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetTextByInterface("339");
				this._uiButton.onClick.Clear();
				this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_OpenTicket)));
			}
			// May reveal the left button; otherwise it stays hidden from _initialize.
			this.SetLeftBtn(ref itemInfo);
		}
		else
		{
			this._labelEquipButton.text = NrTSingleton<TableText>.Instance.GetText("interface", "1141");
			this._uiButton.onClick.Clear();
			this._uiButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_SellItem)));
		}
		if (this._uiSpriteGrade != null && this._item.byItemGrade == 0)
		{
			this._uiSpriteGrade.spriteName = NrTSingleton<ItemManager>.Instance.GetItemGradeName(eItem_Rarity.NORMAL, 1);
		}
		this._uiLabelItemName.text = text2;
		this._uiSprite.spriteName = text;
		this.m_i16ItemPos = i16ItemPos;
		bool flag = true;
		// The caption equals text "1141" only in the branches that bound BtnClick_SellItem. If the
		// item also has this attribute, selling is blocked: the main button and counters are
		// disabled and the price is cleared.
		if (this._labelEquipButton.text.Equals(NrTSingleton<TableText>.Instance.GetText("interface", "1141")) && itemInfo != null && itemInfo.IsItemAtb(134217728L))
		{
			this._uiButton.isEnabled = false;
			this._btnCountUp.isEnabled = false;
			this._btnCountDown.isEnabled = false;
			this._labelGold.text = string.Empty;
			flag = false;
		}
		// _initialize doesn't touch isEnabled, so these controls must be re-enabled here after an
		// earlier item disabled them.
		if (flag)
		{
			this._uiButton.isEnabled = true;
			this._btnCountUp.isEnabled = true;
			this._btnCountDown.isEnabled = true;
		}
	}

	/// <summary>
	/// Shows or hides the count label and both count buttons together; controls that failed to bind
	/// are skipped.
	/// </summary>
	private void SetActiveItemCount(bool bValue)
	{
		if (this._labelItemCount != null)
		{
			NGUITools.SetActive(this._labelItemCount.gameObject, bValue);
		}
		if (this._btnCountUp != null)
		{
			NGUITools.SetActive(this._btnCountUp.gameObject, bValue);
		}
		if (this._btnCountDown != null)
		{
			NGUITools.SetActive(this._btnCountDown.gameObject, bValue);
		}
	}

	public void BtnClick_Close()
	{
		UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
	}

	/// <summary>
	/// Sends a use request for one unit of the shown item. While User.Instance.UseTicket is set,
	/// clicks do nothing, and nothing in this class clears it.
	/// </summary>
	public void BtnClick_OpenTicket()
	{
		if (!User.Instance.UseTicket)
		{
			// The packet is taken from the object pool and released straight after SendObject.
			GS_ITEM_USE_REQ gS_ITEM_USE_REQ = Core.Memory.ObjectPools.Acquire<GS_ITEM_USE_REQ>();
			gS_ITEM_USE_REQ.ItemUseNum = 1;
			gS_ITEM_USE_REQ.UseItemSerialNumber = this._item.i64ItemID;
			gS_ITEM_USE_REQ.UseItemUnique = this._item.i32ItemUnique;
			gS_ITEM_USE_REQ.ItemInvSlot = this.m_i16ItemPos;
			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_USE_REQ, gS_ITEM_USE_REQ);
			Core.Memory.ObjectPools.Release(gS_ITEM_USE_REQ);
			User.Instance.UseTicket = true;
		}
	}

	/// <summary>
	/// Without a delegate the click does nothing and the form stays open.
	/// </summary>
	public void BtnClick_EquipUseItem()
	{
		if (this._onClickEquipUseItem != null)
		{
			this._onClickEquipUseItem(this._item);
			UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
		}
	}

	/// <summary>
	/// Sells _iItemCount units, closes this form, and then passes the sold item to the full
	/// inventory window if it is open.
	/// </summary>
	public void BtnClick_SellItem()
	{
		GS_ITEM_SELL_REQ gS_ITEM_SELL_REQ = Core.Memory.ObjectPools.Acquire<GS_ITEM_SELL_REQ>();
		gS_ITEM_SELL_REQ.i64ItemID = this._item.i64ItemID;
		gS_ITEM_SELL_REQ.i32ItemUnique = this._item.i32ItemUnique;
		gS_ITEM_SELL_REQ.i64ItemSellNum = this._iItemCount;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_SELL_REQ, gS_ITEM_SELL_REQ);
		Core.Memory.ObjectPools.Release(gS_ITEM_SELL_REQ);
		UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
		UIInventoryBox uIInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		if (uIInventoryBox != null)
		{
			uIInventoryBox.SetSellItem(this._item);
		}
	}

	/// <summary>
	/// Returns without closing when no character serial was given or when Send_GS_ITEM_MOVE_REQ
	/// returns false.
	/// </summary>
	private void BtnClick_EquipCancel()
	{
		if (this._charSerialNum == 0L)
		{
			return;
		}
		if (!User.Instance.Send_GS_ITEM_MOVE_REQ(this._charSerialNum, -1, 0, this._item, eITEM_MOVE_CONTENT.NORMAL))
		{
			return;
		}
		UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
	}

	/// <summary>
	/// Opens the summoner panel inside this form with the shown equip item and its slot.
	/// </summary>
	private void BtnClick_LeftButton()
	{
		if (this._tSummonerUseItem != null)
		{
			NGUITools.SetActive(this._tSummonerUseItem.gameObject, true);
			this._tSummonerUseItem.SetSummonerUseItem(false);
			this._tSummonerUseItem.SetEquipItemInfo(this._item, this.m_i16ItemPos);
		}
	}

	/// <summary>
	/// In the default mode this adjusts the sell count; in EquipAddEXP mode it adjusts the consume
	/// count. Any other type does nothing.
	/// </summary>
	private void BtnClick_CountUp()
	{
		UISmithyItemDetail.ItemType eItemType = this.m_eItemType;
		if (eItemType != UISmithyItemDetail.ItemType.IT_None)
		{
			if (eItemType == UISmithyItemDetail.ItemType.IT_EquipAddEXP)
			{
				this.EquipAddEXPCountUp();
			}
		}
		else
		{
			this.DefaultCountUp();
		}
	}

	private void BtnClick_CountDown()
	{
		UISmithyItemDetail.ItemType eItemType = this.m_eItemType;
		if (eItemType != UISmithyItemDetail.ItemType.IT_None)
		{
			if (eItemType == UISmithyItemDetail.ItemType.IT_EquipAddEXP)
			{
				this.EquipAddEXPCountDown();
			}
		}
		else
		{
			this.DefaultCountDown();
		}
	}

	/// <summary>
	/// Works like BtnClick_OpenTicket but is gated by User.Instance.UseItem, which SetData clears
	/// each time it runs.
	/// </summary>
	public void BtnClick_ItemUse()
	{
		if (!User.Instance.UseItem)
		{
			GS_ITEM_USE_REQ gS_ITEM_USE_REQ = Core.Memory.ObjectPools.Acquire<GS_ITEM_USE_REQ>();
			gS_ITEM_USE_REQ.ItemUseNum = 1;
			gS_ITEM_USE_REQ.UseItemSerialNumber = this._item.i64ItemID;
			gS_ITEM_USE_REQ.UseItemUnique = this._item.i32ItemUnique;
			gS_ITEM_USE_REQ.ItemInvSlot = this.m_i16ItemPos;
			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_USE_REQ, gS_ITEM_USE_REQ);
			Core.Memory.ObjectPools.Release(gS_ITEM_USE_REQ);
			User.Instance.UseItem = true;
		}
	}

	/// <summary>
	/// The count wraps from the stack size back to 1. For a stack of 3, clicks give 1, 2, 3, 1. The
	/// price is then recomputed for the new count.
	/// </summary>
	private void DefaultCountUp()
	{
		if (this._item != null)
		{
			ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this._item.i32ItemUnique);
			if (itemInfo == null)
			{
				return;
			}
			if (this._iItemCount < this._item.i64ItemNum)
			{
				this._iItemCount += 1L;
			}
			else
			{
				this._iItemCount = 1L;
			}
			this._labelItemCount.text = this._iItemCount.ToString();
			long price = NrTSingleton<ItemManager>.Instance.GetItemSellPrice(itemInfo.i32QualityLevel, this._item.byItemRank) * this._iItemCount;
			this._labelGold.text = MelreLix.StringBuilder.StringFormat("[FBC432]{0}", new object[]
			{
				MelreLix.StringUtility.ConvertStringToMoney(price)
			});
		}
	}

	/// <summary>
	/// The count wraps from 1 up to the stack size. For a stack of 3, clicks from 1 give 3, 2, 1,
	/// 3.
	/// </summary>
	private void DefaultCountDown()
	{
		if (this._item != null)
		{
			ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this._item.i32ItemUnique);
			if (itemInfo == null)
			{
				return;
			}
			if (this._iItemCount > 1L)
			{
				this._iItemCount -= 1L;
			}
			else
			{
				this._iItemCount = this._item.i64ItemNum;
			}
			this._labelItemCount.text = this._iItemCount.ToString();
			long price = NrTSingleton<ItemManager>.Instance.GetItemSellPrice(itemInfo.i32QualityLevel, this._item.byItemRank) * this._iItemCount;
			this._labelGold.text = MelreLix.StringBuilder.StringFormat("[FBC432]{0}", new object[]
			{
				MelreLix.StringUtility.ConvertStringToMoney(price)
			});
		}
	}

	/// <summary>
	/// Only EquipAddEXP mode invokes the delegate, passing the inventory slot object and the chosen
	/// count. The form closes in every mode.
	/// </summary>
	public void BtnClick_UseItem()
	{
		switch (this.m_eItemType)
		{
		case UISmithyItemDetail.ItemType.IT_EquipAddEXP:
			if (this._onClickUseItem != null)
			{
				this._onClickUseItem(this.m_UIInventory_Item, this._iItemCount);
			}
			break;
		}
		UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
	}

	/// <summary>
	/// IsSendPacket gates repeat buys; after a send, SetSendPacket marks the request with 1f.
	/// </summary>
	public void BtnClick_Buy()
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, true))
		{
			return;
		}
		long num = 0L;
		// A cost kind other than GOLD or HEARTS leaves the balance at 0. Any positive cost then
		// fails the check below without opening a message box.
		switch (this._eCostKind)
		{
		case UISecretStore_Reset.eCOST_KIND.GOLD:
			num = User.Instance.Money();
			break;
		case UISecretStore_Reset.eCOST_KIND.HEARTS:
			num = User.Instance.Hearts;
			break;
		}
		// When the balance is short, the shop opens on the matching tab instead of sending a
		// request. For example, 500 gold against a cost of 800 opens the GOLD tab.
		if (num < this._i64Cost_Buy)
		{
			switch (this._eCostKind)
			{
			case UISecretStore_Reset.eCOST_KIND.GOLD:
				User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
				break;
			case UISecretStore_Reset.eCOST_KIND.HEARTS:
				User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
				break;
			}
			return;
		}
		GS_USER_SECRETSTORE_ITEM_BUY_REQ gS_USER_SECRETSTORE_ITEM_BUY_REQ = new GS_USER_SECRETSTORE_ITEM_BUY_REQ();
		gS_USER_SECRETSTORE_ITEM_BUY_REQ.ListIndex = this._i32ListIndex;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, gS_USER_SECRETSTORE_ITEM_BUY_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ, 1f);
	}

	/// <summary>
	/// The left button is revealed only when this attribute is present; in every other case it
	/// stays hidden.
	/// </summary>
	private void SetLeftBtn(ref ITEM_INFO ItemInfo)
	{
		if (ItemInfo == null)
		{
			return;
		}
		bool flag = false;
		if (ItemInfo.IsItemAtb(8589934592L))
		{
			flag = true;
			this._labelLeftEquipButton.text = NrTSingleton<TableText>.Instance.GetTextByInterface("339");
			this._uiButtonLeft.onClick.Clear();
			this._uiButtonLeft.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnClick_HeroExp)));
		}
		if (flag && this._uiButtonLeft != null)
		{
			NGUITools.SetActive(this._uiButtonLeft.gameObject, true);
		}
	}

	/// <summary>
	/// Closes this form and any open inventory, guild camp and chat UI, then opens hero management
	/// on the EXP book page. After that it closes the lobby main form and records hero management
	/// as the current content.
	/// </summary>
	private void BtnClick_HeroExp()
	{
		base.Close();
		UIInventoryBox uIInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		if (uIInventoryBox != null && uIInventoryBox.gameObject.activeSelf)
		{
			uIInventoryBox.BtnClick_Close();
		}
		UIIndoorGuildCamp uIIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if (uIIndoorGuildCamp != null && uIIndoorGuildCamp.gameObject.activeSelf)
		{
			uIIndoorGuildCamp.CloseByItemView();
		}
		NrTSingleton<NrChattingManager>.Instance.BtnClick_CloseChattingBox();
		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
		UIFormManager.Instance.CloseCallBackAll();
		NrTSingleton<UIHeroManagement_Manager>.Instance.InitManager();
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK, false, true);
		NrTSingleton<UIHeroManagement_Manager>.Instance.IsShortCutEnter = true;
		UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
		User.Instance.ContentsType = Define.eContentsType.HeroManagement;
	}

	/// <summary>
	/// Enters EquipAddEXP mode. It needs SetData to have run first, because it reads _itemInfo, and
	/// it needs the strength window to be open. If any check fails it returns silently and the form
	/// stays in the default sell mode.
	/// </summary>
	public void SetUseEquipAddEXPItem(UIInventory_Item _EquipAddEXPItem)
	{
		if (this._item == null || this._itemInfo == null || _EquipAddEXPItem == null)
		{
			return;
		}
		if (this._uiButton == null || this._uiButtonOK == null || this.m_ItemHowLabel == null || this.m_HowMuchLabel == null || this.m_GoldIconSprite == null)
		{
			return;
		}
		UISmithy_Strength3 uISmithy_Strength = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
		if (uISmithy_Strength == null)
		{
			return;
		}
		this.m_eItemType = UISmithyItemDetail.ItemType.IT_EquipAddEXP;
		this.m_UIInventory_Item = _EquipAddEXPItem;
		this.m_nMaxRankNeedEquipAddEXPItem = uISmithy_Strength.GetMaxRankNeedEquipAddEXPItem(this._itemInfo.i32ItemUnique);
		// The starting count is the use count already held by the inventory slot object.
		this._iItemCount = this.m_UIInventory_Item.GetItemUseCnt();
		this._labelItemCount.text = this._iItemCount.ToString();
		this.m_ItemHowLabel.text = "[e9dfbf]사용 갯수";
		this.m_HowMuchLabel.text = "[e9dfbf]보유 갯수";
		// The gold label is reused to show how many of the item are owned, and the gold icon is
		// hidden.
		this._labelGold.text = MelreLix.StringBuilder.StringFormat("[e9dfbf]{0}", new object[]
		{
			this._item.i64ItemNum
		});
		this.m_GoldIconSprite.gameObject.SetActive(false);
		this._uiButton.gameObject.SetActive(false);
		this._uiButtonOK.gameObject.SetActive(true);
	}

	/// <summary>
	/// Wraps to 0 once the count reaches the cap or the stack size. For example, with a cap of 5
	/// and a stack of 3, clicks give 1, 2, 3, 0.
	/// </summary>
	private void EquipAddEXPCountUp()
	{
		if (this._item == null)
		{
			return;
		}
		ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this._item.i32ItemUnique);
		if (itemInfo == null)
		{
			return;
		}
		if (this._iItemCount >= this.m_nMaxRankNeedEquipAddEXPItem || this._iItemCount >= this._item.i64ItemNum)
		{
			this._iItemCount = 0L;
		}
		else
		{
			this._iItemCount += 1L;
		}
		this._labelItemCount.text = this._iItemCount.ToString();
	}

	/// <summary>
	/// From 0 it wraps to the smaller of the cap and the stack size. With a cap of 5 and a stack of
	/// 3 it goes to 3; with a cap of 2 and a stack of 7 it goes to 2.
	/// </summary>
	private void EquipAddEXPCountDown()
	{
		if (this._item == null)
		{
			return;
		}
		ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this._item.i32ItemUnique);
		if (itemInfo == null)
		{
			return;
		}
		if (this._iItemCount > 0L)
		{
			this._iItemCount -= 1L;
		}
		else if (this._item.i64ItemNum > this.m_nMaxRankNeedEquipAddEXPItem)
		{
			this._iItemCount = this.m_nMaxRankNeedEquipAddEXPItem;
		}
		else
		{
			this._iItemCount = this._item.i64ItemNum;
		}
		this._labelItemCount.text = this._iItemCount.ToString();
	}
}
