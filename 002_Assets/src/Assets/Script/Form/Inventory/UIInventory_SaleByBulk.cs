/*
 * Lets the player choose bulk-sale filters by item kind, grade, reinforcement rank and awakening,
 * lists the equipment that matches, and sends a sell request for it. Every toggle is one bit in a
 * single int mask, loaded from and saved to PlayerPrefs under "ItemSaleAtb". The bit tables filled
 * by Init must be set before SetSaleInfo runs, or every lookup tests a zero bit. SetSaleInfo
 * restores the check sprites and calls CalcItemSaleInfo, which rebuilds the sell list, the gold
 * total and the labels; each toggle flips its bit, saves the mask and recalculates. Selling
 * disables the buttons and blocks closing until SellFinish runs or five seconds pass.
 */
using MelreLix;
using foundation;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInventory_SaleByBulk : UIForm
{
	/// <summary>
	/// Values index the two-element awake sprite array; MAX equals that array's length.
	/// </summary>
	public enum eAWAKE_STATE : int
	{
		AWAKE,
		NONE_AWAKE,
		MAX
	}

	/// <summary>
	/// Values index the two-element rank sprite array; MAX equals that array's length.
	/// </summary>
	public enum eRANK_STATE : int
	{
		RANK,
		NONE_RANK,
		MAX
	}

	/// <summary>
	/// Kind buttons and their check sprites share one index order (weapon, helmet, armor, glove,
	/// boots, accessory), which matches m_i32ItemSaleAtbKind.
	/// </summary>
	private UIButton[] m_btItemKind = new UIButton[6];

	private UISprite[] m_spItemKind = new UISprite[6];

	/// <summary>
	/// Grade buttons use index 0–7 in bind order; CheckItemGrade maps an item grade g to index g-1.
	/// </summary>
	private UIButton[] m_btItemGrade = new UIButton[8];

	private UISprite[] m_spItemGrade = new UISprite[8];

	private UIButton[] m_btItemRank = new UIButton[2];

	private UISprite[] m_spItemRank = new UISprite[2];

	private UIButton[] m_btItemAwake = new UIButton[2];

	private UISprite[] m_spItemAwake = new UISprite[2];

	private Transform m_tfSale_Window;

	private Transform m_tfItemKind;

	private Transform m_tfItemGrade;

	private Transform m_tfItemRank;

	private Transform m_tfItemAwake;

	private UILabel m_lbSaleInfo;

	private Transform m_tfViewGold;

	private UILabel m_lbSaleMoney;

	private UIButton m_btSell;

	private UIButton m_btCancel;

	/// <summary>
	/// Time.time deadline set after a sell request; until it passes BtnClick_Close refuses to
	/// close, and 0 means no request is pending.
	/// </summary>
	private float m_fDelayTime;

	/// <summary>
	/// Bitmask that holds every filter toggle; the single-bit values come from the
	/// m_i32ItemSaleAtb* tables.
	/// </summary>
	private int m_i32ItemSaleAtb;

	/// <summary>
	/// Equipment that passed every filter on the last CalcItemSaleInfo call; it is cleared and
	/// rebuilt on each call.
	/// </summary>
	private List<ITEM> m_ListItemSell = new List<ITEM>();

	private int[] m_i32ItemSaleAtbKind = new int[6];

	private int[] m_i32ItemSaleAtbGrade = new int[8];

	private int[] m_i32ItemSaleAtbRank = new int[2];

	private int[] m_i32ItemSaleAtbAwake = new int[2];

	/// <summary>
	/// Sum of the sell prices of m_ListItemSell, shown on the gold label and in the success notice.
	/// </summary>
	private long m_i64SellMoney;

	private string m_strText = string.Empty;

	public override void BindUIControls()
	{
		// Each check sprite is looked up as "Sprite_Check" under its button's transform, so a
		// button must be bound before its sprite.
		base.BindControl<Transform>(ref this.m_tfSale_Window, "Sale_Window");
		base.BindControl<Transform>(this.m_tfSale_Window, ref this.m_tfItemKind, "Item_Kind", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[0], "Btn_Weapon", 0);
		base.BindControl<UISprite>(this.m_btItemKind[0].transform, ref this.m_spItemKind[0], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[1], "Btn_Helmet", 0);
		base.BindControl<UISprite>(this.m_btItemKind[1].transform, ref this.m_spItemKind[1], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[2], "Btn_Armor", 0);
		base.BindControl<UISprite>(this.m_btItemKind[2].transform, ref this.m_spItemKind[2], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[3], "Btn_Glove", 0);
		base.BindControl<UISprite>(this.m_btItemKind[3].transform, ref this.m_spItemKind[3], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[4], "Btn_Boots", 0);
		base.BindControl<UISprite>(this.m_btItemKind[4].transform, ref this.m_spItemKind[4], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemKind, ref this.m_btItemKind[5], "Btn_Accessory", 0);
		base.BindControl<UISprite>(this.m_btItemKind[5].transform, ref this.m_spItemKind[5], "Sprite_Check", 0);
		base.BindControl<Transform>(this.m_tfSale_Window, ref this.m_tfItemGrade, "Item_Class", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[0], "Btn_Normal", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[0].transform, ref this.m_spItemGrade[0], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[1], "Btn_HighRank", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[1].transform, ref this.m_spItemGrade[1], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[2], "Btn_Rare", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[2].transform, ref this.m_spItemGrade[2], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[3], "Btn_Hero", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[3].transform, ref this.m_spItemGrade[3], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[4], "Btn_Legend", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[4].transform, ref this.m_spItemGrade[4], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[5], "Btn_Myth", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[5].transform, ref this.m_spItemGrade[5], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[6], "Btn_Immortal", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[6].transform, ref this.m_spItemGrade[6], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemGrade, ref this.m_btItemGrade[7], "Btn_Transcend", 0);
		base.BindControl<UISprite>(this.m_btItemGrade[7].transform, ref this.m_spItemGrade[7], "Sprite_Check", 0);
		base.BindControl<Transform>(this.m_tfSale_Window, ref this.m_tfItemRank, "Item_Reinforcement", 0);
		base.BindControl<UIButton>(this.m_tfItemRank, ref this.m_btItemRank[0], "Btn_Reinforcement", 0);
		base.BindControl<UISprite>(this.m_btItemRank[0].transform, ref this.m_spItemRank[0], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemRank, ref this.m_btItemRank[1], "Btn_None_Reinforcement", 0);
		base.BindControl<UISprite>(this.m_btItemRank[1].transform, ref this.m_spItemRank[1], "Sprite_Check", 0);
		base.BindControl<Transform>(this.m_tfSale_Window, ref this.m_tfItemAwake, "Item_Awake", 0);
		base.BindControl<UIButton>(this.m_tfItemAwake, ref this.m_btItemAwake[0], "Btn_Awake", 0);
		base.BindControl<UISprite>(this.m_btItemAwake[0].transform, ref this.m_spItemAwake[0], "Sprite_Check", 0);
		base.BindControl<UIButton>(this.m_tfItemAwake, ref this.m_btItemAwake[1], "Btn_None_Awake", 0);
		base.BindControl<UISprite>(this.m_btItemAwake[1].transform, ref this.m_spItemAwake[1], "Sprite_Check", 0);
		base.BindControl<UILabel>(this.m_tfSale_Window, ref this.m_lbSaleInfo, "Label_Info", 0);
		base.BindControl<Transform>(this.m_tfSale_Window, ref this.m_tfViewGold, "View_Gold", 0);
		base.BindControl<UILabel>(this.m_tfViewGold, ref this.m_lbSaleMoney, "Gold_Label", 0);
		base.BindControl<UIButton>(this.m_tfSale_Window, ref this.m_btSell, "Btn_OK", 0);
		base.BindControl<UIButton>(this.m_tfSale_Window, ref this.m_btCancel, "Btn_Close", 0);
	}

	public override void BindUIEvents()
	{
		this.BindEvent(this.m_btItemKind[0], new EventDelegate.Callback(this.BtnClick_Weapon));
		this.BindEvent(this.m_btItemKind[1], new EventDelegate.Callback(this.BtnClick_Helmat));
		this.BindEvent(this.m_btItemKind[2], new EventDelegate.Callback(this.BtnClick_Armor));
		this.BindEvent(this.m_btItemKind[3], new EventDelegate.Callback(this.BtnClick_Glove));
		this.BindEvent(this.m_btItemKind[4], new EventDelegate.Callback(this.BtnClick_Boots));
		this.BindEvent(this.m_btItemKind[5], new EventDelegate.Callback(this.BtnClick_Accessory));
		this.BindEvent(this.m_btItemGrade[0], new EventDelegate.Callback(this.BtnClick_Normal));
		this.BindEvent(this.m_btItemGrade[1], new EventDelegate.Callback(this.BtnClick_HighRank));
		this.BindEvent(this.m_btItemGrade[2], new EventDelegate.Callback(this.BtnClick_Rare));
		this.BindEvent(this.m_btItemGrade[3], new EventDelegate.Callback(this.BtnClick_Hero));
		this.BindEvent(this.m_btItemGrade[4], new EventDelegate.Callback(this.BtnClick_Legend));
		this.BindEvent(this.m_btItemGrade[5], new EventDelegate.Callback(this.BtnClick_Myth));
		this.BindEvent(this.m_btItemGrade[6], new EventDelegate.Callback(this.BtnClick_Immortal));
		this.BindEvent(this.m_btItemGrade[7], new EventDelegate.Callback(this.BtnClick_Transcendence));
		this.BindEvent(this.m_btItemRank[0], new EventDelegate.Callback(this.BtnClick_Rank));
		this.BindEvent(this.m_btItemRank[1], new EventDelegate.Callback(this.BtnClick_None_Rank));
		this.BindEvent(this.m_btItemAwake[0], new EventDelegate.Callback(this.BtnClick_Awake));
		this.BindEvent(this.m_btItemAwake[1], new EventDelegate.Callback(this.BtnClick_None_Awake));
		this.BindEvent(this.m_btSell, new EventDelegate.Callback(this.BtnClick_Sell));
		this.BindEvent(this.m_btCancel, new EventDelegate.Callback(this.BtnClick_Close));
	}

	public override void Init()
	{
		// Kind bits double from 1 to 32, so each of the six kind toggles owns its own bit.
		this.m_i32ItemSaleAtbKind[0] = 1;
		this.m_i32ItemSaleAtbKind[1] = 2;
		this.m_i32ItemSaleAtbKind[2] = 4;
		this.m_i32ItemSaleAtbKind[3] = 8;
		this.m_i32ItemSaleAtbKind[4] = 16;
		this.m_i32ItemSaleAtbKind[5] = 32;
		this.m_i32ItemSaleAtbGrade[0] = 64;
		this.m_i32ItemSaleAtbGrade[1] = 128;
		this.m_i32ItemSaleAtbGrade[2] = 256;
		this.m_i32ItemSaleAtbGrade[3] = 512;
		this.m_i32ItemSaleAtbGrade[4] = 1024;
		this.m_i32ItemSaleAtbGrade[5] = 2048;
		this.m_i32ItemSaleAtbGrade[6] = 4096;
		// Grade index 7 takes 32768, skipping 8192 and 16384, which belong to the rank pair, so no
		// two toggles share a bit.
		this.m_i32ItemSaleAtbGrade[7] = 32768;
		this.m_i32ItemSaleAtbRank[0] = 8192;
		this.m_i32ItemSaleAtbRank[1] = 16384;
		// The awake pair sits above every other bit; in each rank and awake pair, index 0 is the
		// "has" side and index 1 the "none" side.
		this.m_i32ItemSaleAtbAwake[0] = 65536;
		this.m_i32ItemSaleAtbAwake[1] = 131072;
	}

	/// <summary>
	/// Each handler repeats the literal bit that Init stores for the same index, so changing a
	/// table value means changing the matching handler too.
	/// </summary>
	private void BtnClick_Weapon()
	{
		this.ChangeItemKind(1, eITEM_SALE_KIND.WEAPON);
	}

	private void BtnClick_Helmat()
	{
		this.ChangeItemKind(2, eITEM_SALE_KIND.HELMET);
	}

	private void BtnClick_Armor()
	{
		this.ChangeItemKind(4, eITEM_SALE_KIND.ARMOR);
	}

	private void BtnClick_Glove()
	{
		this.ChangeItemKind(8, eITEM_SALE_KIND.GLOVE);
	}

	private void BtnClick_Boots()
	{
		this.ChangeItemKind(16, eITEM_SALE_KIND.BOOTS);
	}

	private void BtnClick_Accessory()
	{
		this.ChangeItemKind(32, eITEM_SALE_KIND.ACCESSORY);
	}

	private void BtnClick_Normal()
	{
		this.ChangeItemGrade(64, 0);
	}

	private void BtnClick_HighRank()
	{
		this.ChangeItemGrade(128, 1);
	}

	private void BtnClick_Rare()
	{
		this.ChangeItemGrade(256, 2);
	}

	private void BtnClick_Hero()
	{
		this.ChangeItemGrade(512, 3);
	}

	private void BtnClick_Legend()
	{
		this.ChangeItemGrade(1024, 4);
	}

	private void BtnClick_Myth()
	{
		this.ChangeItemGrade(2048, 5);
	}

	private void BtnClick_Immortal()
	{
		this.ChangeItemGrade(4096, 6);
	}

	private void BtnClick_Transcendence()
	{
		this.ChangeItemGrade(32768, 7);
	}

	private void BtnClick_Rank()
	{
		this.ChangeItemRank(8192, UIInventory_SaleByBulk.eRANK_STATE.RANK);
	}

	private void BtnClick_None_Rank()
	{
		this.ChangeItemRank(16384, UIInventory_SaleByBulk.eRANK_STATE.NONE_RANK);
	}

	private void BtnClick_Awake()
	{
		this.ChangeItemAwake(65536, UIInventory_SaleByBulk.eAWAKE_STATE.AWAKE);
	}

	private void BtnClick_None_Awake()
	{
		this.ChangeItemAwake(131072, UIInventory_SaleByBulk.eAWAKE_STATE.NONE_AWAKE);
	}

	private void BtnClick_Sell()
	{
		// An empty list does nothing; CalcItemSaleInfo also disables the sell button in that case.
		if (this.m_ListItemSell.Count <= 0)
		{
			return;
		}
		// If any listed item has grade 6 or higher, a message box is opened with the send method
		// as its callback instead of sending at once; otherwise the request goes out directly with
		// a null GameObject.
		if (!this.IsSellItemCheck())
		{
			UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2233"), NrTSingleton<TableText>.Instance.GetTextByInterface("2234"), new System.Action<GameObject>(this.Send_GS_ITEMS_SELL_REQ), null);
			return;
		}
		this.Send_GS_ITEMS_SELL_REQ(null);
	}

	public bool IsSellItemCheck()
	{
		// Returns false at the first item with grade 6 or more, and true for an empty list.
		for (int i = 0; i < this.m_ListItemSell.Count; i++)
		{
			if (this.m_ListItemSell[i].byItemGrade >= 6)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsSendItemsSell()
	{
		return this.m_ListItemSell.Count > 0;
	}

	public void Send_GS_ITEMS_SELL_REQ(GameObject go)
	{
		// One request holds at most 30 entries; with 45 matches, items 0–29 are sent and the rest
		// are left out.
		int num = this.m_ListItemSell.Count;
		GS_ITEMS_SELL_REQ gS_ITEMS_SELL_REQ = new GS_ITEMS_SELL_REQ();
		if (num > 30)
		{
			num = 30;
		}
		for (int i = 0; i < num; i++)
		{
			// Item ID and unique code go into the same slot index of their two arrays.
			gS_ITEMS_SELL_REQ.i64ItemID[i] = this.m_ListItemSell[i].i64ItemID;
			gS_ITEMS_SELL_REQ.i32ItemUnique[i] = this.m_ListItemSell[i].i32ItemUnique;
		}
		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEMS_SELL_REQ, gS_ITEMS_SELL_REQ);
		// The five-second deadline blocks BtnClick_Close until SellFinish resets it or the time
		// passes, and the buttons stay disabled until SellFinish re-enables them.
		this.m_fDelayTime = Time.time + 5f;
		this.SetButtonEnable(false);
	}

	private void BtnClick_Close()
	{
		// A zero or past deadline lets the form close; while a request is pending, close attempts
		// are dropped without notice.
		if (this.m_fDelayTime > 0f && Time.time < this.m_fDelayTime)
		{
			return;
		}
		base.Close();
	}

	public override void Open()
	{
		base.Open();
		// Reloads the saved filters on each open, so the list reflects the current inventory.
		this.SetSaleInfo();
	}

	public void SetSaleInfo()
	{
		this.m_i32ItemSaleAtb = PlayerPrefs.GetInt("ItemSaleAtb", 0);
		// Makes sure one bit of each rank and awake pair is set, defaulting to the "none" side.
		// With nothing saved, the mask becomes 16384 + 131072 = 147456, and the kind and grade
		// fallbacks below add 1 and 64 for 147521. These defaults are not written to PlayerPrefs
		// until a Change* call saves the mask.
		if (!this.IsItemSaleAtb(8192) && !this.IsItemSaleAtb(16384))
		{
			this.SetItemSaleAtb(16384);
		}
		if (!this.IsItemSaleAtb(65536) && !this.IsItemSaleAtb(131072))
		{
			this.SetItemSaleAtb(131072);
		}
		int num = 0;
		// Syncs each kind sprite with its bit and counts the selected kinds; if none is selected,
		// weapon is forced on.
		for (int i = 0; i < 6; i++)
		{
			if (this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[i]))
			{
				this.m_spItemKind[i].gameObject.SetActive(true);
				num++;
			}
			else
			{
				this.m_spItemKind[i].gameObject.SetActive(false);
			}
		}
		if (num <= 0)
		{
			this.SetItemSaleAtb(this.m_i32ItemSaleAtbKind[0]);
			this.m_spItemKind[0].gameObject.SetActive(true);
		}
		num = 0;
		// Same for grade: with no grade selected, index 0 (Normal) is forced on.
		for (int j = 0; j < 8; j++)
		{
			if (this.IsItemSaleAtb(this.m_i32ItemSaleAtbGrade[j]))
			{
				this.m_spItemGrade[j].gameObject.SetActive(true);
				num++;
			}
			else
			{
				this.m_spItemGrade[j].gameObject.SetActive(false);
			}
		}
		if (num <= 0)
		{
			this.SetItemSaleAtb(this.m_i32ItemSaleAtbGrade[0]);
			this.m_spItemGrade[0].gameObject.SetActive(true);
		}
		// Rank and awake need no fallback here, since the pair checks above already guarantee one
		// bit of each.
		for (int k = 0; k < 2; k++)
		{
			if (this.IsItemSaleAtb(this.m_i32ItemSaleAtbRank[k]))
			{
				this.m_spItemRank[k].gameObject.SetActive(true);
			}
			else
			{
				this.m_spItemRank[k].gameObject.SetActive(false);
			}
		}
		for (int l = 0; l < 2; l++)
		{
			if (this.IsItemSaleAtb(this.m_i32ItemSaleAtbAwake[l]))
			{
				this.m_spItemAwake[l].gameObject.SetActive(true);
			}
			else
			{
				this.m_spItemAwake[l].gameObject.SetActive(false);
			}
		}
		this.CalcItemSaleInfo();
	}

	public override void CallbackClose()
	{
		// Sends the generic close path through BtnClick_Close so the pending-sale deadline blocks
		// it too.
		this.BtnClick_Close();
	}

	public bool IsItemSaleAtb(int i32ItemSaleAtb)
	{
		// True if any bit of the argument is set in the mask; each caller passes a single bit, so
		// this tests one toggle.
		return (this.m_i32ItemSaleAtb & i32ItemSaleAtb) != 0;
	}

	public int SetItemSaleAtb(int i32ItemSaleAtb)
	{
		// Returns the updated mask; the callers in this class ignore it.
		this.m_i32ItemSaleAtb |= i32ItemSaleAtb;
		return this.m_i32ItemSaleAtb;
	}

	public int DelItemSaleAtb(int i32ItemSaleAtb)
	{
		this.m_i32ItemSaleAtb &= ~i32ItemSaleAtb;
		return this.m_i32ItemSaleAtb;
	}

	public void CalcItemSaleInfo()
	{
		// Starts from zero so the list and total describe only the current filters and inventory.
		this.m_i64SellMoney = 0L;
		this.m_ListItemSell.Clear();
		ITEM[] itemsByItemPosType = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
		int num = itemsByItemPosType.Length;
		for (int i = 0; i < num; i++)
		{
			// An item must have a positive ID and state bit 2 clear, and must pass the rank, awake
			// and grade checks, which need only the ITEM. The ITEM_INFO lookup that the kind check
			// needs comes after these, and items with no info are skipped.
			if (itemsByItemPosType[i].i64ItemID > 0L && !itemsByItemPosType[i].IsStateAtb(2L) && this.CheckItemRank(itemsByItemPosType[i]) && this.CheckItemAwake(itemsByItemPosType[i]) && this.CheckItemGrade(itemsByItemPosType[i]))
			{
				ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType[i].i32ItemUnique);
				if (itemInfo != null)
				{
					if (this.CheckItemKind(itemInfo))
					{
						this.m_ListItemSell.Add(itemsByItemPosType[i]);
						// The price comes from the item's quality level and its reinforcement
						// rank.
						this.m_i64SellMoney += NrTSingleton<ItemManager>.Instance.GetItemSellPrice(itemInfo.i32QualityLevel, itemsByItemPosType[i].byItemRank);
					}
				}
			}
		}
		this.m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1109");
		// The "@NUMBER@" placeholder in the text becomes the number of matched items.
		this.m_strText = this.m_strText.Replace("@NUMBER@", this.m_ListItemSell.Count.ToString());
		this.m_lbSaleInfo.text = this.m_strText;
		this.m_lbSaleMoney.text = StringUtility.ConvertStringToMoney(this.m_i64SellMoney);
		// The sell button is enabled exactly when at least one item matched.
		if (this.m_ListItemSell.Count <= 0)
		{
			this.m_btSell.isEnabled = false;
		}
		else
		{
			this.m_btSell.isEnabled = true;
		}
	}

	public void ChangeItemKind(int i32ChgangeItemSaleAtb, eITEM_SALE_KIND eItemSale)
	{
		// The eItemSale value is cast to index the sprite array, so it must equal the button's
		// index 0–5. A set bit is cleared and its sprite hidden; a clear bit is set and shown.
		if (this.IsItemSaleAtb(i32ChgangeItemSaleAtb))
		{
			this.m_spItemKind[(int)eItemSale].gameObject.SetActive(false);
			this.DelItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		else
		{
			this.m_spItemKind[(int)eItemSale].gameObject.SetActive(true);
			this.SetItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		PlayerPrefs.SetInt("ItemSaleAtb", this.m_i32ItemSaleAtb);
		this.CalcItemSaleInfo();
	}

	public void ChangeItemGrade(int i32ChgangeItemSaleAtb, int i32ClassIndex)
	{
		// An index outside 0–7 returns without changing the mask, the prefs or the list.
		if (i32ClassIndex < 0 || i32ClassIndex >= 8)
		{
			return;
		}
		if (this.IsItemSaleAtb(i32ChgangeItemSaleAtb))
		{
			this.m_spItemGrade[i32ClassIndex].gameObject.SetActive(false);
			this.DelItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		else
		{
			this.m_spItemGrade[i32ClassIndex].gameObject.SetActive(true);
			this.SetItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		PlayerPrefs.SetInt("ItemSaleAtb", this.m_i32ItemSaleAtb);
		this.CalcItemSaleInfo();
	}

	public void ChangeItemRank(int i32ChgangeItemSaleAtb, UIInventory_SaleByBulk.eRANK_STATE eRankState)
	{
		// Clearing both bits of the rank pair makes CheckItemRank reject every item, which empties
		// the list; the same holds for the awake pair.
		if (this.IsItemSaleAtb(i32ChgangeItemSaleAtb))
		{
			this.m_spItemRank[(int)eRankState].gameObject.SetActive(false);
			this.DelItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		else
		{
			this.m_spItemRank[(int)eRankState].gameObject.SetActive(true);
			this.SetItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		PlayerPrefs.SetInt("ItemSaleAtb", this.m_i32ItemSaleAtb);
		this.CalcItemSaleInfo();
	}

	public void ChangeItemAwake(int i32ChgangeItemSaleAtb, UIInventory_SaleByBulk.eAWAKE_STATE eAwakeState)
	{
		if (this.IsItemSaleAtb(i32ChgangeItemSaleAtb))
		{
			this.m_spItemAwake[(int)eAwakeState].gameObject.SetActive(false);
			this.DelItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		else
		{
			this.m_spItemAwake[(int)eAwakeState].gameObject.SetActive(true);
			this.SetItemSaleAtb(i32ChgangeItemSaleAtb);
		}
		PlayerPrefs.SetInt("ItemSaleAtb", this.m_i32ItemSaleAtb);
		this.CalcItemSaleInfo();
	}

	public bool CheckItemRank(ITEM _Item)
	{
		// With neither bit every item fails and with both every item passes. With only 8192, a
		// rank-0 item fails and rank 3 passes; with only 16384, rank 3 fails and rank 0 passes.
		if (!this.IsItemSaleAtb(8192) && !this.IsItemSaleAtb(16384))
		{
			return false;
		}
		if (this.IsItemSaleAtb(8192) && this.IsItemSaleAtb(16384))
		{
			return true;
		}
		if (this.IsItemSaleAtb(8192))
		{
			if (_Item.byItemRank <= 0)
			{
				return false;
			}
		}
		else if (this.IsItemSaleAtb(16384))
		{
			if (_Item.byItemRank > 0)
			{
				return false;
			}
		}
		return true;
	}

	public bool CheckItemAwake(ITEM _Item)
	{
		// Same rule as CheckItemRank, applied to the awake level with the 65536 and 131072 bits.
		if (!this.IsItemSaleAtb(65536) && !this.IsItemSaleAtb(131072))
		{
			return false;
		}
		if (this.IsItemSaleAtb(65536) && this.IsItemSaleAtb(131072))
		{
			return true;
		}
		if (this.IsItemSaleAtb(65536))
		{
			if (_Item.byAwakeLevel <= 0)
			{
				return false;
			}
		}
		else if (this.IsItemSaleAtb(131072) && _Item.byAwakeLevel > 0)
		{
			return false;
		}
		return true;
	}

	public bool CheckItemGrade(ITEM _Item)
	{
		// Grade g maps to index g-1: grade 3 gives index 2, which tests bit 256. Grade 0 wraps to
		// 255 in the byte cast and grade 9 gives 8; both are clamped to index 7, which tests bit
		// 32768.
		byte b = (byte)(_Item.byItemGrade - 1);
		if (b >= 8)
		{
			b = 7;
		}
		return this.IsItemSaleAtb(this.m_i32ItemSaleAtbGrade[(int)b]);
	}

	public bool CheckItemKind(ITEM_INFO _ItemInfo)
	{
		// Weapons test kind index 0 and accessories index 5, and any other rank type is rejected.
		// Defense items are split by item type.
		if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
		{
			if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[0]))
			{
				return false;
			}
		}
		else if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.DEFENSE)
		{
			eItem_Type eItemType = _ItemInfo.eItemType;
			// Helmets skip the switch and test kind index 1 below. Armor, gloves and boots test
			// indices 2–4, and any other defense type is rejected.
			if (eItemType != eItem_Type.HELMET)
			{
				switch (eItemType)
				{
				case eItem_Type.ARMOR:
					if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[2]))
					{
						return false;
					}
					return true;
				case eItem_Type.GLOVE:
					if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[3]))
					{
						return false;
					}
					return true;
				case eItem_Type.BOOTS:
					if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[4]))
					{
						return false;
					}
					return true;
				}
				return false;
			}
			if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[1]))
			{
				return false;
			}
		}
		else if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.ACCESSORY)
		{
			if (!this.IsItemSaleAtb(this.m_i32ItemSaleAtbKind[5]))
			{
				return false;
			}
		}
		else
		{
			return false;
		}
		return true;
	}

	public void SetButtonEnable(bool bEnable)
	{
		// Toggles the kind and grade buttons together with Sell and Close.
		for (int i = 0; i < 6; i++)
		{
			this.m_btItemKind[i].isEnabled = bEnable;
		}
		for (int j = 0; j < 8; j++)
		{
			this.m_btItemGrade[j].isEnabled = bEnable;
		}
		this.m_btSell.isEnabled = bEnable;
		this.m_btCancel.isEnabled = bEnable;
	}

	public void RemoveItem(long i64ItemID)
	{
		// Removes only the first entry with the given ID and leaves m_i64SellMoney unchanged;
		// CalcItemSaleInfo rebuilds both.
		int count = this.m_ListItemSell.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.m_ListItemSell[i].i64ItemID == i64ItemID)
			{
				this.m_ListItemSell.RemoveAt(i);
				break;
			}
		}
	}

	public void SellFinish(bool bSuccess)
	{
		// Re-enabling the buttons and clearing the deadline first lets the BtnClick_Close call at
		// the end go through.
		this.SetButtonEnable(true);
		this.m_fDelayTime = 0f;
		if (bSuccess)
		{
			// The success notice swaps "@gold@" for the total before the next line zeroes it.
			this.m_strText = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByNotify("114"), "@gold@", StringUtility.ConvertStringToMoney(this.m_i64SellMoney));
			UIFormManager.Instance.OpenNotify(this.m_strText, 2.5f, 0f);
		}
		this.m_i64SellMoney = 0L;
		// Recomputes from the inventory as it is now, then closes the form.
		this.CalcItemSaleInfo();
		this.BtnClick_Close();
	}
}
