/*
 * Lets the player pick how many units of one store entry to buy, shows the price and sends the
 * purchase request. SetStoreItemInfo loads the entry, its icon and price currency. It also works
 * out m_i64LimitCount, the largest affordable count within the purchase limit. The arrows and
 * slider move m_i64ItemNum between 1 and that limit, and each move recomputes the price through
 * GetItemNum_Need. BtnClick_Buy checks the balance in Click_Buy, which sends through Send_GS at
 * once or, for hearts, after a confirmation. A successful Buy then stays disabled until UpdateForm
 * re-enables it two seconds later.
 */
using UnityEngine;
using System;
using foundation;
using Teldetec.COMMON;

public class UIIndoorStoreNumSelect : UIForm
{
	const string _strWithdrawURL = "http://member.example/common/center/useterms_mobile.html";
	Transform m_trWindow;

	UILabel m_lbItemName;
	UIButton m_btLeft;
	UISlider m_sdSlider;
	UIButton m_btRight;
	UISprite m_spItem;
	UITexture m_txItemBundle;
	UISprite m_sPriceIcon;
	UILabel m_lbPrice;
	UIButton m_btBuy;
	UIButton m_btCancel;

	private NrTableItem_Store m_Item_Store;
	private ITEM_INFO m_ItemInfo;
	private ITEM_INFO m_ItemInfo_Need;
	private eSTORE_SELECT_WEAPON m_eStoreSelectWeapon = eSTORE_SELECT_WEAPON.MAX;
	private string m_strText = string.Empty;

	private long	m_i64ItemNum		= 1;
	private long	m_i64ItemNum_Need	= 1;
	private long 	m_i64LimitCount		= 1;
	/// <summary>
	/// Time at which Buy is re-enabled; 0 means no lockout is running.
	/// </summary>
	private float	m_fCheckTime		= 0f;
	/// <summary>
	/// Set while SetSliderValue writes the slider, so that BtnClick_Slider ignores any change that
	/// write raises.
	/// </summary>
	private bool	m_bLock				= false;

	#region UIForm virtual methodsV
	public override void BindUIControls()
	{
		BindControl(ref m_trWindow,		"Window");

		BindControl(m_trWindow,	ref m_lbItemName,	"Label_Num");
		BindControl(m_trWindow,	ref m_btLeft,		"Btn_Left");
		BindControl(m_trWindow,	ref m_sdSlider,		"Sprite_Gauge_Bg");
		BindControl(m_trWindow,	ref m_btRight,		"Btn_Right");
		BindControl(m_trWindow,	ref m_spItem,		"Sprite_ItemIcon");
		BindControl(m_trWindow,	ref m_txItemBundle,	"Item_Icon");
		BindControl(m_trWindow,	ref m_sPriceIcon,	"Sprite_MoneyIcon");
		BindControl(m_trWindow,	ref m_lbPrice,		"Label_Cash_Price");
		BindControl(m_trWindow,	ref m_btBuy,		"Btn_Buy");
		BindControl(m_trWindow,	ref m_btCancel,		"Btn_Cancel");
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btLeft,		BtnClick_Left);
		BindEvent(m_sdSlider,	BtnClick_Slider);
		BindEvent(m_btRight,	BtnClick_Right);
		BindEvent(m_btBuy,		BtnClick_Buy);
		BindEvent(m_btCancel,	BtnClick_Cancel);
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Open ()
	{
		base.Open();

		m_fCheckTime			= 0f;
		m_btBuy.isEnabled		= true;
		// The weapon choice is cleared on every opening, so SetStoreItemInfo has to run after Open
		// for the choice to reach Send_GS.
		m_eStoreSelectWeapon	= eSTORE_SELECT_WEAPON.MAX;
	}
	#endregion UIForm virtual methodsV

	public void SetStoreItemInfo(short i16Index, eSTORE_SELECT_WEAPON eStoreSelectWeapon, long i64ItemNum)
	{
		m_i64ItemNum = i64ItemNum;
		m_Item_Store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(i16Index);
		// A missing store row or price item logs the arguments and closes the form.
		if(null == m_Item_Store)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("UIIndoorStoreNumSelect 1 SetStoreItemInfo :{0} :{1} :{2}", i16Index, eStoreSelectWeapon, i64ItemNum));
			BtnClick_Cancel();
			return;
		}

		ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique_Need);
		if(null == itemInfo)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("UIIndoorStoreNumSelect 2 SetStoreItemInfo :{0} :{1} :{2}", i16Index, eStoreSelectWeapon, i64ItemNum));
			BtnClick_Cancel();
			return;
		}
		
		m_eStoreSelectWeapon		= eStoreSelectWeapon;
		m_ItemInfo_Need				= itemInfo;

		m_sPriceIcon.gameObject.SetActive(true);
		m_sPriceIcon.spriteName		= itemInfo.strIconFile;
		// This uses the value left from before; SetItemInfoByItemNum at the end replaces the text
		// with the price for the current count.
		m_lbPrice.text				= MelreLix.StringUtility.ConvertStringToMoney(m_i64ItemNum_Need);

		Texture2D texture			= null;
		m_ItemInfo					= NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique);
		if(null != m_ItemInfo)
		{
			// An empty bundle path shows the sprite icon. Otherwise a bundle texture is used,
			// taken from a user weapon bundle set if either attribute flag is present, or else
			// built from the store path plus the platform postfix.
			if("" == m_Item_Store.strBundlePath)
			{
				m_spItem.spriteName		= m_ItemInfo.strIconFile;
				m_spItem.gameObject.SetActive(true);
				m_txItemBundle.gameObject.SetActive(false);
			}
			else
			{
				if(m_ItemInfo.IsItemAtb(33554432L))
				{
					m_strText		= User.Instance.GetSelectWeapon1Bundle(eStoreSelectWeapon);
				}
				else if(m_ItemInfo.IsItemAtb(67108864L))
				{
					m_strText		= User.Instance.GetSelectWeapon2Bundle(eStoreSelectWeapon);
				}
				else
				{
					m_strText		= MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", m_Item_Store.strBundlePath, TsPlatform.GetPlatformPostfix());
				}
				
				texture						= MelreLix.ScreenUtility.GetTextureAtFile(m_strText, m_txItemBundle, null);
				if(null != texture)
				{
					m_txItemBundle.mainTexture	= texture;
				}
				
				m_spItem.gameObject.SetActive(false);
				m_txItemBundle.gameObject.SetActive(true);
			}
		}

		// With a positive per-entry limit, the remaining count is that limit minus purchases made
		// so far. With 0 or less, a common constant caps a single purchase instead.
		long						i64BuyCount	= m_Item_Store.i16Purchasing_limit;
		if(0 < i64BuyCount)
		{
			i64BuyCount			-= User.Instance.GetCurrentBuyCount_StoreItem(m_Item_Store);
		}
		else
		{
			i64BuyCount			= NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.ONCE_MAX_PURCHASE);
		}

		long i64ItemNeed		= 0;
		m_i64LimitCount			= 0;
		long i64PossibleMax		= 0;
		
		// Only gold and hearts set a spendable balance; for any other currency the balance used
		// here stays 0.
		switch(m_Item_Store.i32ItemUnique_Need)
		{
		case (int)eSTORE_CONSUME_ITEM.eSTORE_CONSUME_GOLD:
			i64PossibleMax			= User.Instance.Money();
			break;
		case (int)eSTORE_CONSUME_ITEM.eSTORE_CONSUME_HEART:
			i64PossibleMax			= User.Instance.Hearts;
			break;
		}

		// Keeps the largest count whose total price fits the balance. Example: limit 5, 3 bought,
		// gold 250, unit price 100. Counts 1 and 2 cost 100 and 200, so the limit becomes 2.
		for(int ii = 0; ii < i64BuyCount; ++ii)
		{
			i64ItemNeed				= GetItemNum_Need(ii + 1);
			if(i64ItemNeed <= i64PossibleMax)
			{
				m_i64LimitCount		= ii + 1;
			}
		}

		SetItemInfoByItemNum();
		SetSliderValue();
	}

	private long GetItemNum_Need(long i64ItemNum)
	{
		long i64ItemNum_Need			= m_Item_Store.i64ItemNum_Need * i64ItemNum;
		NrTableItem_Store_Progressive item_store_Progressive	= null;

		// Heart-priced entries with progressive rows price each unit by its place in the purchase
		// history. Example: with 2 already bought and a count of 2, the prices for purchases 3 and
		// 4 are summed. A missing row adds nothing.
		if(m_Item_Store.i32ItemUnique_Need == (int)eSTORE_CONSUME_ITEM.eSTORE_CONSUME_HEART &&
			NrTSingleton<TableItem_Store_Progressive>.Instance.IsItem_Store_Progressive(m_Item_Store.i16Index))
		{
			long i64BuyCount				= User.Instance.GetCurrentBuyCount_StoreItem(m_Item_Store);

			i64ItemNum_Need					= 0;
			for(int ii = 0; ii < i64ItemNum; ++ii)
			{
				++i64BuyCount;
				item_store_Progressive		= NrTSingleton<TableItem_Store_Progressive>.Instance.GetItem_Store_Progressive(m_Item_Store.i16Index, i64BuyCount);
				if(null != item_store_Progressive)
				{
					i64ItemNum_Need			+= item_store_Progressive.i64NeedItemNum;
				}
			}
		}

		return i64ItemNum_Need;
	}

	private void SetItemInfoByItemNum()
	{
		m_i64ItemNum_Need		= GetItemNum_Need(m_i64ItemNum);

		m_lbItemName.text		= MelreLix.StringUtility.ConvertStringToMoney(m_i64ItemNum * m_Item_Store.i64ItemNum);
		m_lbPrice.text			= MelreLix.StringUtility.ConvertStringToMoney(m_i64ItemNum_Need);
	}

	public void SetSliderValue()
	{
		m_bLock					= true;
		
		// Count over limit, e.g. 3 of 4 gives 0.75.
		m_sdSlider.value		= m_i64ItemNum / (float)m_i64LimitCount;
		
		m_bLock					= false;
	}

	public void BtnClick_Left()
	{
		// Stepping below 1 wraps to the limit, and Right wraps past the limit back to 1. With a
		// limit of 4, Left from 1 gives 4.
		if(0 >= (m_i64ItemNum - 1))
		{
			m_i64ItemNum		= m_i64LimitCount;
		}
		else
		{
			--m_i64ItemNum;
		}
		
		SetItemInfoByItemNum();
		SetSliderValue();
	}

	public void BtnClick_Slider()
	{
		if(m_bLock)
		{
			return;
		}

		// The slider value is scaled by the limit and truncated, so 0.6 with a limit of 4 gives 2.
		// A result of 0 is raised to 1.
		m_i64ItemNum			= (long)(m_sdSlider.value * m_i64LimitCount);
		if(0 >= m_i64ItemNum)
		{
			m_i64ItemNum		= 1;
		}

		SetItemInfoByItemNum();
	}

	public void BtnClick_Right()
	{
		if((m_i64ItemNum + 1) > m_i64LimitCount)
		{
			m_i64ItemNum		= 1;
		}
		else
		{
			++m_i64ItemNum;
		}

		SetItemInfoByItemNum();
		SetSliderValue();
	}

	public void BtnClick_Buy()
	{
		// A false result closes this form and plays the failure sound. Success starts a two-second
		// Buy lockout and closes the weapon selection form.
		if(false == Click_Buy())
		{
			BtnClick_Cancel();
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}

		m_btBuy.isEnabled		= false;
		m_fCheckTime			= Time.time + 2f;

		UIFormManager.Instance.CloseUIForm<UIIndoorStoreSelect>("Lobby_Indoor_Store_Select");
	}

	private bool Click_Buy()
	{
		switch(m_Item_Store.i32ItemUnique_Need)
		{
		case (int)eSTORE_CONSUME_ITEM.eSTORE_CONSUME_GOLD:
			// Too little gold opens a message box whose SetOpenGoldTap callback switches the store
			// to its gold tab and closes this form.
			if(m_i64ItemNum_Need > User.Instance.Money())
			{
				UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("129"),
					NrTSingleton<TableText>.Instance.GetTextByInterface("851"),
					null,
					SetOpenGoldTap,
					NrTSingleton<TableText>.Instance.GetTextByInterface("381"),
					NrTSingleton<TableText>.Instance.GetTextByInterface("1572"));
				return false;
			}
			break;
		case (int)eSTORE_CONSUME_ITEM.eSTORE_CONSUME_HEART:
			if(m_i64ItemNum_Need > User.Instance.Hearts)
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("270"), 2.5f, 0);
				return false;
			}

			// The heart branch fills the confirmation text with the cost item and price, then the
			// received item and quantity. It returns before Send_GS, so the request goes out from
			// MsgOKClickBuy.
			if(null == m_ItemInfo_Need)
			{
				m_ItemInfo_Need			= NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique_Need);
			}

			m_strText		= MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2448"),
			                                                 "@cost@",	m_ItemInfo_Need.strName,
			                                                 "@num1@",	MelreLix.StringUtility.ConvertStringToMoney(m_i64ItemNum_Need));
			
			m_strText		= MelreLix.StringBuilder.Replace(m_strText,
			                                                 "@get@",	m_ItemInfo.strName,
			                                                 "@num2@",	MelreLix.StringUtility.ConvertStringToMoney(m_i64ItemNum * m_Item_Store.i64ItemNum));

			UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1074"),
				m_strText,
				MsgOKClickBuy,
				null,
				NrTSingleton<TableText>.Instance.GetTextByInterface("346"),
				NrTSingleton<TableText>.Instance.GetTextByInterface("394"));
			return true;
		default:
			if(null == m_ItemInfo_Need)	// 하트, 루비 등등...소비 아이템이 무엇인지 모르겠음...
			{
				return false;
			}

			// Other currencies are checked by attribute flag. One flag compares against friendship
			// points, two compare against the normal inventory count, and an item with none of
			// these flags fails.
			if(m_ItemInfo_Need.IsItemAtb(16777216L))
			{
				// 내 친구 포인트
				if(m_i64ItemNum_Need > (long)User.Instance.FriendManager.GetFriendShipPoint())
				{
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
					return false;
				}
			}
			else if(m_ItemInfo_Need.IsItemAtb(268435456L))
			{
				long i64ItemNum				= User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(eITEM_POSTYPE.INVEN_NORMAL, m_ItemInfo_Need.i32ItemUnique);
				if(m_i64ItemNum_Need > i64ItemNum)
				{
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
					return false;
				}
			}
			else if(m_ItemInfo_Need.IsItemAtb(137438953472L))
			{
				long i64ItemNum				= User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(eITEM_POSTYPE.INVEN_NORMAL, m_ItemInfo_Need.i32ItemUnique);
				if(m_i64ItemNum_Need > i64ItemNum)
				{
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
					return false;
				}
			}
			else
			{
				return false;
			}
			break;
		}

		Send_GS();
		return true;
	}

	public void Send_GS()
	{
		// Type 0 sends a purchase with the chosen weapon and count. Type 1 unlocks the hero whose
		// character kind is the store item, or shows a notice if that hero is already unlocked or
		// owned. Any other type sends nothing.
		ePACKAGE_TYPE ePackageType	= PackagePopupManager.Instance.GetPackageType_StoreData(m_Item_Store);

		switch(m_Item_Store.i16StoreBuyType)
		{
		case 0:
			{
				User.Instance.Send_GS_PURCHASE_PRICE_REQ(m_Item_Store.i16Index, m_eStoreSelectWeapon, ePackageType, m_i64ItemNum);
			}
			break;
		case 1:
			{
				NrTableHero_Unlock_Info heroUnlockInfo		= NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(m_Item_Store.i32ItemUnique);
				if(null == heroUnlockInfo)
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("Click_SelectItem NrTableHero_Unlock_Info == null Index:{0} Kind:{1}",
					                                                   m_Item_Store.i16Index, m_Item_Store.i32ItemUnique));
					return;
				}
				
				if(User.Instance.IsHeroUnlockComplete(heroUnlockInfo.i16UnlockUnique) ||
				   User.Instance.IsHeroUnlockHaveHero(heroUnlockInfo.i16UnlockUnique))
				{
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("273"), 2.5f, 0);
				}
				else
				{
					User.Instance.Send_GS_HERO_UNLOCK_SET_REQ(heroUnlockInfo.i16UnlockUnique, 0, m_Item_Store.i16Index);
				}
			}
			break;
		default:
			{
				return;
			}
		}
	}
	
	public void BtnClick_Cancel()
	{
		Close();
	}

	private void MsgOKClickBuy(GameObject obj)
	{
		Send_GS();
	}

	private void SetOpenGoldTap(GameObject obj)
	{
		UIIndoorStore uiInDoorStore		= UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
		if(null != uiInDoorStore)
		{
			uiInDoorStore.SelectTap(eSTORE_TAP.GOLD);
		}
		Close();
	}
	
	private void SetOpenHeartsTap(GameObject obj)
	{
		UIIndoorStore uiInDoorStore		= UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
		if(null != uiInDoorStore)
		{
			uiInDoorStore.SelectTap(eSTORE_TAP.HEARTS);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
		Close();
	}

	private void SetCloseMsgBox(GameObject obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	#region UpdateForm
	public override void UpdateForm()
	{
		// Does nothing while no lockout runs; once the stored time has passed, it clears the time
		// and re-enables Buy.
		if(0f >= m_fCheckTime)
		{
			return;
		}

		if(m_fCheckTime < Time.time)
		{
			m_fCheckTime		= 0f;
			m_btBuy.isEnabled	= true;
		}
	}
	#endregion UpdateForm
}
