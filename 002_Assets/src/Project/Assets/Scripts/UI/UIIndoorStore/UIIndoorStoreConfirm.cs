/*
 * Shows a confirmation popup for one store row and sends the matching purchase request when the
 * player confirms. Open resets the buy-button lockout and the weapon choice, and SetStoreItemInfo
 * then loads the row and fills the name, icon, price, refund notice and bonus line. BtnClick_Buy
 * reads the m_Item_Store row that SetStoreItemInfo loaded. It sends real-money rows to a server
 * billing check. It passes every other row to Click_Buy, which checks the player's balance and
 * sends either a purchase or a hero-unlock request. After a request is sent, the buy button stays
 * disabled until UpdateForm sees that the time stored in m_fCheckTime has passed.
 */
using UnityEngine;
using System;
using foundation;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIIndoorStoreConfirm : UIForm
{
    /// <summary>
    /// BtnClick_Withdraw opens this page in a web view.
    /// </summary>
    const string _strWithdrawURL					= "http://member.game-portal.example/common/center/useterms_mobile.html";

	Transform			m_trWindow					= null;
	UILabel m_lbItemName							= null;
	UILabel m_lbWithdraw							= null;
	UIButton m_btWithdraw							= null;

	UISprite			m_spItem					= null;
	UITexture			m_txItemBundle				= null;
	UISprite			m_sPriceIcon				= null;
	UILabel				m_lbPrice					= null;

	UIButton			m_btBuy						= null;
	UIButton			m_btCancel					= null;

	UILabel				_labelAddition				= null;

	/// <summary>
	/// MAX serves as the no-selection value: Open resets it, and SetStoreItemInfo overwrites it
	/// only when the store row is found.
	/// </summary>
	eSTORE_SELECT_WEAPON m_eStoreSelectWeapon		= eSTORE_SELECT_WEAPON.MAX;
	NrTableItem_Store	m_Item_Store				= null;
	string				m_strText					= string.Empty;
	long				m_i64ItemNum				= 1;
	/// <summary>
	/// Time.time deadline after which UpdateForm re-enables the buy button; zero or less means no
	/// lockout is pending.
	/// </summary>
	float				m_fCheckTime				= 0.0f;

	public UIIndoorStoreConfirm()
	{
	}

	public override void BindUIControls()
	{
		BindControl<Transform>(ref m_trWindow, "Window");

		BindControl<UILabel>(m_trWindow, ref m_lbItemName, "Label_ItemName");
		// The same child object is bound twice, as the label that shows the refund notice and as
		// the button that opens the withdrawal page.
		BindControl<UILabel>(m_trWindow, ref m_lbWithdraw, "Label_Cancle");
		BindControl<UIButton>(m_trWindow, ref m_btWithdraw, "Label_Cancle");

		BindControl<UISprite>(m_trWindow, ref m_spItem, "Sprite_ItemIcon");
		BindControl<UITexture>(m_trWindow, ref m_txItemBundle, "Item_Icon");
		BindControl<UISprite>(m_trWindow, ref m_sPriceIcon, "Sprite_MoneyIcon");
		BindControl<UILabel>(m_trWindow, ref m_lbPrice, "Label_Cash_Price");

		BindControl<UIButton>(m_trWindow, ref m_btBuy, "ButtonPurcahse");
		BindControl<UIButton>(m_trWindow, ref m_btCancel, "ButtonCancel");

		BindControl<UILabel>(m_trWindow, ref _labelAddition, "Label_Item_Get_Info");
	}
	
	public override void BindUIEvents()
	{
		BindEvent(m_btWithdraw, BtnClick_Withdraw);
		BindEvent(m_btBuy, BtnClick_Buy);
		BindEvent(m_btCancel, BtnClick_Cancel);
	}
	
	public override void Init()
	{
		base.Init();
	}
	
	public override void Open()
	{
		// Clears the lockout and the weapon choice each time the popup opens. SetStoreItemInfo
		// must run after this, or its weapon choice is overwritten with MAX.
		base.Open();

		m_fCheckTime									= 0.0f;
		m_btBuy.isEnabled								= true;

		m_eStoreSelectWeapon							= eSTORE_SELECT_WEAPON.MAX;
	}

	/// <summary>
	/// If no row exists for the index, the method returns before touching any control, so the
	/// previous texts remain and m_Item_Store is null.
	/// </summary>
	public void SetStoreItemInfo(	short i16Index,
									eSTORE_SELECT_WEAPON eStoreSelectWeapon,
									long i64ItemNum
								)
	{
		m_i64ItemNum = i64ItemNum;
		m_Item_Store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store( i16Index );
		if( m_Item_Store == null )
			return;

		m_eStoreSelectWeapon = eStoreSelectWeapon;

		Texture2D	kTexture2DPtr	= null;

		ITEM_INFO itemInfo					= NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique);
		m_lbItemName.text					= m_Item_Store.strItem;

		// Buy type 0 shows either an atlas sprite or a bundle texture, and type 1 always loads a
		// bundle texture; any other value leaves both icon controls as they were.
		switch( m_Item_Store.i16StoreBuyType)
		{
		case 0 :
			{
				// An empty bundle path means the icon comes from the sprite atlas under
				// strIconFile.
				if (m_Item_Store.strBundlePath == string.Empty)
				{
					m_spItem.spriteName			= m_Item_Store.strIconFile;
					m_spItem.gameObject.SetActive( true );
					m_txItemBundle.gameObject.SetActive( false );
				}
				else
				{
					// Items with either of these attribute bits take their texture from the weapon
					// chosen in eStoreSelectWeapon; other items build the path from strBundlePath.
					if (itemInfo.IsItemAtb(33554432L))
					{						
						m_strText					= User.Instance.GetSelectWeapon1Bundle(m_eStoreSelectWeapon);
					}
					else if (itemInfo.IsItemAtb(67108864L))
					{
						m_strText					= User.Instance.GetSelectWeapon2Bundle(m_eStoreSelectWeapon);
					}
					else
					{
						// For a path of "Icon/Sword" and a postfix of "_x", this yields
						// "Icon/Sword_x.assetbundle".
						m_strText					= MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", m_Item_Store.strBundlePath, TsPlatform.GetPlatformPostfix());
					}					

					kTexture2DPtr					= MelreLix.ScreenUtility.GetTextureAtFile( m_strText, m_txItemBundle, null);
					// A null texture keeps the previous mainTexture, but the texture object is
					// still shown.
					if( kTexture2DPtr != null )
					{
						m_txItemBundle.mainTexture	= kTexture2DPtr;
					}					

					m_spItem.gameObject.SetActive( false );
					m_txItemBundle.gameObject.SetActive( true );
				}
			}break;
			
		case 1 :
			{
				m_strText							= MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", m_Item_Store.strBundlePath, TsPlatform.GetPlatformPostfix());
				kTexture2DPtr						= MelreLix.ScreenUtility.GetTextureAtFile( m_strText, m_txItemBundle, null);
				if( kTexture2DPtr != null )
				{
					m_txItemBundle.mainTexture		= kTexture2DPtr;
				}
				
				m_spItem.gameObject.SetActive( false );
				m_txItemBundle.gameObject.SetActive( true );
			}break;
			
		default :
			{
			}break;
		}

		// If the needed-item id resolves to an item, the price is paid in that item and shown with
		// its icon; otherwise the row is a real-money product priced by the billing platform.
		ITEM_INFO item_info_dia				= NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique_Need);

		if (item_info_dia != null)
		{
			// 지불해야할 값
			long i64ItemNum_Need			= m_Item_Store.i64ItemNum_Need;
			// 프로그래시브
			if (m_Item_Store.i32ItemUnique_Need == 988888 &&
				NrTSingleton<TableItem_Store_Progressive>.Instance.IsItem_Store_Progressive(m_Item_Store.i16Index))
			{
				// The progressive price uses the next purchase count. If GetUserDetailValue(1)
				// returns 4, tier 5 is looked up; when that tier is missing, the row's
				// i64ItemNum_Need stays as the price.
				long i64ItemStoreProgressiveCount		= User.Instance.GetUserDetailValue(1);
				i64ItemStoreProgressiveCount++;
				NrTableItem_Store_Progressive kItem_Store_Progressive	= NrTSingleton<TableItem_Store_Progressive>.Instance.GetItem_Store_Progressive(m_Item_Store.i16Index, i64ItemStoreProgressiveCount );
				if( kItem_Store_Progressive != null )
				{
					i64ItemNum_Need				= kItem_Store_Progressive.i64NeedItemNum;
				}
			}

			m_sPriceIcon.gameObject.SetActive( true );
			m_sPriceIcon.spriteName				= item_info_dia.strIconFile;
			m_lbPrice.text						= MelreLix.StringUtility.ConvertStringToMoney( i64ItemNum_Need );


			// Only real-money products show the refund notice.
			m_lbWithdraw.text					= string.Empty;
			m_lbWithdraw.gameObject.SetActive( false );
		}
		else
		{
			string strCostMoney					= string.Empty;
			
			// The price column follows the active billing type; for any other type, strCostMoney
			// stays empty when it is formatted.
			if( BillingManager.eBillingType		== eBillingManager_Type.BillingManager_Google ) { strCostMoney = MelreLix.StringUtility.ConvertStringToMoney( m_Item_Store.cost_aos ); }			
			else if( BillingManager.eBillingType== eBillingManager_Type.BillingManager_IOS ) { strCostMoney = MelreLix.StringUtility.ConvertStringToMoney( m_Item_Store.cost_ios ); }		
			
			m_sPriceIcon.gameObject.SetActive( false );
			m_lbPrice.text						= MelreLix.StringUtility.ConvertStringToStore( strCostMoney );
			
			if (m_Item_Store.i16Refund_Notify == 0)
			{
				m_lbWithdraw.text				= NrTSingleton<TableText>.Instance.GetTextByInterface("2280");
				
			}
			else
			{
				m_lbWithdraw.text				= NrTSingleton<TableText>.Instance.GetTextByInterface("2228");
			}
			
			m_lbWithdraw.gameObject.SetActive( true );
		}


		// A bonus item adds a line under the name that states the extra item and count the
		// purchase grants.
		ITEM_INFO item_info_addition			= NrTSingleton<ItemManager>.Instance.GetItemInfo(m_Item_Store.i32ItemUnique_Addition);
		if (item_info_addition != null)
		{
			// 기존아이템명에 포함된 줄바꿈 제거 (3줄입력되면 상점의 2줄영역을 넘어서서 표시됨.)
			string strBuf						= m_lbItemName.text;
			strBuf								= strBuf.Replace("\r\n", " ");
			m_lbItemName.text					= strBuf;
			
			strBuf								= NrTSingleton<TableText>.Instance.GetTextByInterface("2528");
			// Fills the @itemname@ and @itemnum@ placeholders of interface text 2528; a bonus
			// count of 3 replaces @itemnum@ with "3".
			strBuf								= strBuf.Replace("@itemname@", item_info_addition.strName);
			strBuf								= strBuf.Replace("@itemnum@", m_Item_Store.i64ItemNum_Addition.ToString());
			
			_labelAddition.text					= strBuf;
			_labelAddition.gameObject.SetActive(true);
		}
		else
		{
			_labelAddition.gameObject.SetActive(false);
		}
	}

	void BtnClick_Withdraw()
	{
		// Opens the web view form first, then asks the platform operator to load the withdrawal
		// terms page.
		UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView");

		TsPlatform.Operator.OpenURL(_strWithdrawURL, null);
	}

    /// <summary>
    /// Real-money rows close this popup and ask the server to check the billing inventory for the
    /// store index and product id; all other rows go through Click_Buy.
    /// </summary>
    public void BtnClick_Buy()
    {
		if( m_Item_Store.IsStoreCost() )
		{
			BtnClick_Cancel();

			User.Instance.Send_GS_BILLING_INVENTORY_CHECK_REQ( m_Item_Store.i16Index,
																m_Item_Store.GetStorePid()
																);
		}
		else
		{
			if( true == Click_Buy() )
			{
				// After a request is sent, the button is locked for two seconds against repeat
				// sends. A click at Time.time 10.0 keeps it disabled until UpdateForm sees a time
				// past 12.0. This popup stays open, but the select form is closed.
				m_btBuy.isEnabled							= false;
				m_fCheckTime								= Time.time + 2.0f;
				
				UIFormManager.Instance.CloseUIForm<UIIndoorStoreSelect>("Lobby_Indoor_Store_Select");
			}
			else
			{
				// On a failed check this popup closes and the fail sound plays; any message box or
				// notice that Click_Buy opened stays up.
				BtnClick_Cancel();

				TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
			}
		}
    }

    /// <summary>
    /// Checks the balance by the id of the item paid with, then sends the request for the buy type.
    /// Returns true only when a request was sent; some failure paths return false without any
    /// message.
    /// </summary>
    private bool Click_Buy()
	{
		int item_unique_need				= m_Item_Store.i32ItemUnique_Need;
		ITEM_INFO itemInfo					= NrTSingleton<ItemManager>.Instance.GetItemInfo( item_unique_need );

		
		switch(item_unique_need)
		{
			case 999999:
			{
				// Money shortfalls open a message box whose SetOpenGoldTap callback switches the
				// store to its gold tab.
				if( m_Item_Store.i64ItemNum_Need > User.Instance.Money() )
				{
					UIFormManager.Instance.OpenMsgBox(	
						NrTSingleton<TableText>.Instance.GetTextByInterface("129"),
						NrTSingleton<TableText>.Instance.GetTextByInterface("851"),
						null,
						SetOpenGoldTap,
						NrTSingleton<TableText>.Instance.GetTextByInterface("381"), 
						NrTSingleton<TableText>.Instance.GetTextByInterface("1572"));
				
					return false;
				}
			}break;
			
			case 988888:
			{
				// Compares the needed count against User.Hearts.
				if( m_Item_Store.i64ItemNum_Need > User.Instance.Hearts )
				{
					UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("270"), 2.5f, 0);
					return false;
				}
				
			}break;
			
			default :
			{
				// Any other paying item must exist and carry one of three attribute bits, and each
				// of those is checked against its own balance; an item with none of the bits
				// returns false.
				if( null == itemInfo )
				{
					return false;
				}
				
				// 친밀포인트 확인
				if( itemInfo.IsItemAtb( 16777216L ) )
				{
					long curfriendship = User.Instance.FriendManager.GetFriendShipPoint();
					if( m_Item_Store.i64ItemNum_Need > curfriendship)
					{
						UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
						return false;
					}
				}
				// 코인 확인
				else if( itemInfo.IsItemAtb( 268435456L ) )
				{
					// 코인은 인벤토리에 있는 아이템만 체크한다.
					long curcoinpoint = User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(eITEM_POSTYPE.INVEN_NORMAL, itemInfo.i32ItemUnique);
					if( m_Item_Store.i64ItemNum_Need > curcoinpoint)
					{
						UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
						return false;
					}
				}
				// 대륙코인 확인 (대륙포인트)
				else if( itemInfo.IsItemAtb( 137438953472L ) )
				{
					// 코인은 인벤토리에 있는 아이템만 체크한다.
					long curcoinpoint = User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(eITEM_POSTYPE.INVEN_NORMAL, itemInfo.i32ItemUnique);
					if( m_Item_Store.i64ItemNum_Need > curcoinpoint)
					{
						UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("192"), 2.5f, 0);
						return false;
					}
				}
				else
				{
					return false;
				}
			}break;
		}

		// The package type is derived from the store row and sent only with buy-type-0 purchases.
		ePACKAGE_TYPE ePackageType					= PackagePopupManager.Instance.GetPackageType_StoreData( m_Item_Store );

		switch(m_Item_Store.i16StoreBuyType)
		{
			case 0 :
			{
				// Requests a purchase of one unit for the selected weapon.
				User.Instance.Send_GS_PURCHASE_PRICE_REQ( 	m_Item_Store.i16Index,
																m_eStoreSelectWeapon,
																ePackageType,
																1L
															);
																
			}break;
			
			case 1 :
			{
				// Uses the row's i32ItemUnique as a character kind to find the unlock entry;
				// heroes already unlocked or owned are refused with notice 273.
				NrTableHero_Unlock_Info hero_unlock_info	= NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind( m_Item_Store.i32ItemUnique );
				if( hero_unlock_info == null ) 
				{ 
					Debug.LogError( MelreLix.StringBuilder.StringFormat("Click_SelectItem NrTableHero_Unlock_Info == null Index:{0} Kind:{1}", 
					m_Item_Store.i16Index,
					m_Item_Store.i32ItemUnique) );

					return false;
				}

				if( 	User.Instance.IsHeroUnlockComplete( hero_unlock_info.i16UnlockUnique ) == true
					|| 	User.Instance.IsHeroUnlockHaveHero( hero_unlock_info.i16UnlockUnique ) == true
					)
				{
					UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("273"), 2.5f, 0); 
					return false;
				} 
				
				User.Instance.Send_GS_HERO_UNLOCK_SET_REQ(	hero_unlock_info.i16UnlockUnique
																, 0
																, m_Item_Store.i16Index
															  );

			}break;

			default :
			{
				return false;
			}
		}

		return true;
	}

    public void BtnClick_Cancel()
    {
		Close();
    }

    /// <summary>
    /// Message-box callback: switches the store form to its gold tab if that form is found, and
    /// closes this popup in either case.
    /// </summary>
    private void SetOpenGoldTap(GameObject obj)
    {
        UIIndoorStore _shop = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
        if(null != _shop)
        {
			_shop.SelectTap( eSTORE_TAP.GOLD );
        }

        Close();
    }

    /// <summary>
    /// Works like SetOpenGoldTap but selects the hearts tab, and plays a touch sound when the store
    /// is found.
    /// </summary>
    private void SetOpenHeartsTap(GameObject obj)
    {
        UIIndoorStore _shop = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
        if( null != _shop)
        {
			_shop.SelectTap( eSTORE_TAP.HEARTS );
		
			TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
        }

        Close();
    }

    /// <summary>
    /// Plays the common touch sound and does nothing else.
    /// </summary>
    private void SetCloseMsgBox(GameObject obj)
    {
		TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
    }

	/// <summary>
	/// Ends the buy lockout set by BtnClick_Buy once Time.time passes the deadline. Zeroing the
	/// deadline makes later calls return at the first check.
	/// </summary>
	public override void UpdateForm ()
	{
		if( m_fCheckTime <= 0.0f )
			return;
		
		if( m_fCheckTime < Time.time )
		{
			m_fCheckTime						= 0.0f;
			m_btBuy.isEnabled					= true;
		}
	}
}
