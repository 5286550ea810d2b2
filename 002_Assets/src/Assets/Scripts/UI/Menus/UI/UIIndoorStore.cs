/*
 * Runs the indoor shop screen. On Open it switches the lobby UI to the shop location, fetches
 * cash-item mail if none is cached and asks for a schedule refresh. It then builds the tab button
 * row from the open tab-info rows and shows the banner carousel unless a content limit applies.
 * Choosing a tab, whether by button, banner or code, rebuilds the product grid for that tab:
 * purchasable rows are sorted, and hero products whose hero is already unlocked or owned go at the
 * end, disabled. m_eStoreTap holds the current tab, and SelectTap returns early when it matches,
 * so Open and the banner click reset it to MAX to force a rebuild. Clicking a product leads to a
 * purchase request or a popup, and closing restores whichever screen the stage and challenge back
 * type point to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.COMMON;
using InHouse.Framework;
using foundation;
using ScrollGrid;

public class UIIndoorStore : UIForm
{
	// 스토어 탭 버튼
	private UIButton[] m_btTabs = new UIButton[(int)eSTORE_TAP.MAX];
	// 스토어 탭 토글
	private UIToggle[] m_tgTabs = new UIToggle[(int)eSTORE_TAP.MAX];
	// 스토어 탭 레이블
	private UILabel[] m_lbTabs = new UILabel[(int)eSTORE_TAP.MAX];
	// 스토어 어텐던스 탭 버튼 New 마크
	private UISprite[] m_spNew = new UISprite[(int)eSTORE_TAP.MAX];

	private Transform m_trDLG_Shop;
	private Transform m_trBtn_Tabs;

	private UITexture m_txBG;
	private Transform m_trProducts;
	private UIScrollView m_svProducts;
	private CustomGrid m_cgProducts;
	private GameObject m_goStoreItem;

	private UIButton _btnHelpInfo;

	/// <summary>
	/// Current tab. MAX means no tab is selected, which guarantees that the next SelectTap call
	/// rebuilds the list instead of returning early.
	/// </summary>
	private eSTORE_TAP m_eStoreTap = eSTORE_TAP.MAX;

	private string m_strText = string.Empty;

	private UIScrollView m_scrollViewBanner;
	private UIScrollViewEx m_scrollView_Page;
	private UITexture m_textureBonusPackage;
	private GameObject m_goBannerItem;
	private CustomGrid m_cgBanner;
	private UICenterOnChild m_uiCenterOnChild;
	private UIGrid m_cgBannerPoint;
	/// <summary>
	/// Grid index of the banner that was nearest the scroll center on the last check; the page dots
	/// are only redrawn when a new check gives a different index.
	/// </summary>
	private int _siBannerCurCount = 0;

	private UIScrollViewEx _uiScrollView;
	private CustomGrid _cgTabs;
	private GameObject _objHeroEquipItem;

	/// <summary>
	/// Click handlers indexed by tab value and filled in BindUIEvents. _updateScrollTab and
	/// _onClick_CenterOnBanner look them up by the tab value stored in table rows. Slots for tabs
	/// not assigned there stay null.
	/// </summary>
	private EventDelegate.Callback[] m_EventDelegate = new EventDelegate.Callback[(int)eSTORE_TAP.MAX];

	/// <summary>
	/// Backing list handed to m_cgProducts.Init. Its Count decides how many rows are removed from
	/// the grid before each rebuild.
	/// </summary>
	private List<object> m_ListStore = new List<object>();
	/// <summary>
	/// Tab-info rows that exist and have byOpen equal to 1, in tab order. _updateSelectTap uses a
	/// row's position in this list, not its tab value, to index the toggle arrays.
	/// </summary>
	private List<NrTableItem_Store_Tap_Info> m_ListItem_Store_Tap_Info = new List<NrTableItem_Store_Tap_Info>();
	/// <summary>
	/// Backing list for the banner grid; it holds UIStoreBanner.BannerInfo entries, which
	/// _Update_CurrentCount scans to find the centered banner.
	/// </summary>
	private List<object> m_ListStoreBanner = new List<object>();
	/// <summary>
	/// One page dot per banner that produced a dot component. The dots are created in _OpenBanner
	/// and destroyed either there on the next open or when the shop is left through the
	/// building-exit branch of BtnClick_Close.
	/// </summary>
	private List<UIDungeonPointIcon> m_liBannerPoint = new List<UIDungeonPointIcon>();
	/// <summary>
	/// Scratch list for hero products whose hero is already unlocked or owned. The first pass
	/// collects them so they can be appended after the sort, keeping them out of the ordering and
	/// at the end.
	/// </summary>
	private List<NrTableItem_Store> m_ListItemStoreTemp = new List<NrTableItem_Store>();

	/// <summary>
	/// One info entry per shown tab button; _updateSelectTap reads each entry's UIStoreTabButton to
	/// set the highlighted state.
	/// </summary>
	private List<UIStore_TabButton.StoreTabButtonInfo> _listButtonInfo = new List<UIStore_TabButton.StoreTabButtonInfo>();

	/// <summary>
	/// Backing list handed to the tab grid's Init; its Count decides how many tab entries are
	/// removed at the start of _updateScrollTab.
	/// </summary>
	private List<object> _listHeroEquipInfo = new List<object>();

	// banner에서 특정 아이템을 선택해서 이동했을 때 선택한 아이템이 맨 앞으로 가지 않기 위한 index 값. 0이면 무시한다.
	private short _banner_target_itemindex = 0;

	/// <summary>
	/// Returns MAX while no tab has been selected since the last Open.
	/// </summary>
	public eSTORE_TAP GetStoreTap()
	{
		return m_eStoreTap;
	}

	/// <summary>
	/// Finds child controls by name. "Grid_Banner" is bound twice, once as the grid and once as its
	/// center-on-child component. "Btn_Tabs" is bound both as a Transform under DLG_Shop and as the
	/// tab CustomGrid.
	/// </summary>
	public override void BindUIControls() {
		BindControl(ref m_trDLG_Shop, "DLG_Shop");
		BindControl(m_trDLG_Shop, ref m_trBtn_Tabs, "Btn_Tabs");

		BindControl(m_trDLG_Shop, ref m_txBG, "Texture_IndoorImg");
		
		BindControl(m_trDLG_Shop, ref m_trProducts, "Products_Area");
		BindControl(m_trProducts, ref m_svProducts, "Scroll_View_Products");
		BindControl(m_trProducts, ref m_cgProducts, "Grid_Products");

		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");

		BindControl(ref m_cgBanner, "Grid_Banner");
		BindControl(ref m_uiCenterOnChild, "Grid_Banner");
		BindControl(ref m_cgBannerPoint, "Grid_Page");
		BindControl(ref m_scrollViewBanner, "Scroll_View_Banner");
		BindControl(ref m_scrollView_Page, "Scroll_View_Page");
		BindControl(ref _uiScrollView, "Scroll_View_ShopBtn");
		BindControl(ref _cgTabs, "Btn_Tabs");

		BindControl(ref m_textureBonusPackage, "Texture_BonusPackage");
	}

	/// <summary>
	/// Fills the per-tab handler table. Every handler ends in SelectTap; only the bonus package
	/// handler does extra work first, loading its image. The help button is wired separately.
	/// </summary>
	public override void BindUIEvents() {
		m_EventDelegate[(int)eSTORE_TAP.PACKAGE] = BtnClick_Package;
		m_EventDelegate[(int)eSTORE_TAP.BONUSPACKAGE] = BtnClick_BonusPackage;
		m_EventDelegate[(int)eSTORE_TAP.EQUIPMENT] = BtnClick_PackItem;
		m_EventDelegate[(int)eSTORE_TAP.GOLD] = BtnClick_Gold;
		m_EventDelegate[(int)eSTORE_TAP.HEARTS] = BtnClick_Hearts;
		m_EventDelegate[(int)eSTORE_TAP.ETC] = BtnClick_Etc;
		m_EventDelegate[(int)eSTORE_TAP.RAID] = BtnClick_Raid;
		m_EventDelegate[(int)eSTORE_TAP.PVP] = BtnClick_PVP;
		m_EventDelegate[(int)eSTORE_TAP.GUILD] = BtnClick_Guild;
		m_EventDelegate[(int)eSTORE_TAP.EVENT] = BtnClick_Event;
		m_EventDelegate[(int)eSTORE_TAP.HONOR] = BtnClick_Honor;
		m_EventDelegate[(int)eSTORE_TAP.CRYSTAL] = BtnClick_Crystal;
		
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
	}

	/// <summary>
	/// Loads the three prefabs used as row templates for products, banners and tab buttons, then
	/// the background texture. The prefabs must be loaded before Open, because the grids are
	/// initialized with them there and in SelectTap.
	/// </summary>
	public override void Init()
	{
		base.Init();

		m_goStoreItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Shop_BuyItem2") as GameObject;
		m_goBannerItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Shop_Banner") as GameObject;
		_objHeroEquipItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Shop_Button_Tab") as GameObject;

		_LoadBGImage();
	}

	public override void Open()
	{
		base.Open();

		// 건물 로비 UI 숨기기.
		UILobbyMain kLobbyMain_UI = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
		if (kLobbyMain_UI != null && kLobbyMain_UI.Visible)
		{
			kLobbyMain_UI.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_Shop);
		}

		// Forgetting the previous tab here means a reopened shop rebuilds the product list even if
		// the same tab is chosen again.
		m_eStoreTap = eSTORE_TAP.MAX;
		m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1008");

		// The title bar is only added when none is registered yet for this form's object name, so
		// reopening does not stack a second title. Its close button routes to BtnClick_Close.
		if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
		{
			UIFormManager.Instance.OpenNewTitle(m_strText, this.BtnClick_Close, gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
		}

		// 숍 음성 재생
		NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.SHOP, Define.NPC_Building_Action.GREETING);
		
		// 케시템 받을 우편 미리 받아오기
		int mailCount = User.Instance.MailManager.GetMailCount(Teldetec.COMMON.eMailType.CashItem);
		// The list is requested only when no cash-item mail is cached, which avoids a request on
		// every open.
		if (mailCount <= 0)
		{
			User.Instance.MailManager.Request_Mail_GetList( Teldetec.COMMON.eMailType.CashItem );
		}

		// 스케줄 갱신이 있는지 확인
		User.Instance.Send_GS_SCHEDULE_DATA_REFRESH_REQ();

		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

		User.Instance.ContentsType = Define.eContentsType.Shop;

		User.Instance.IsEnterBuilding = true;

		// The banner opens only when the SHOW_BONUSPACKAGE limit check returns false. The same
		// check later decides ContentCheck and the automatic EQUIPMENT selection, so the banner
		// and the forced tab never happen together.
		if (!NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.SHOW_BONUSPACKAGE))
		{
			_OpenBanner();
		}

		// Indoor Shop의 경우 패키지 초기화 과정에서 open함수 내부에서 호출시 타이밍 이슈로 순서가 꼬임
		PackagePopupManager.Instance.Process_PopupView(Teldetec.COMMON.ePOPUP_VIEW_LOCATION.Store, false);

		// 하루에 한번 이벤트: 출석체크 보상을 수령하지 않고 상점 출석체크 보상 팝업을 열었을 경우, 정해진 placement 에 맞춰서 광고 보이기
		if(User.Instance.IsAttendanceRewardShow())
		{
			NrTSingleton<FiveRocksEventManager>.Instance.Placement("store_open");
		}

		// Shop_NoviceHouse - 신규전용 코디 상점 오픈 처리.
		bool isEnabledShopNoviceHouse = NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.SHOW_BONUSPACKAGE);
		// ContentCheck receives true when the limit applies, which hides tab buttons 0 and 5;
		// false shows them.
		ContentCheck(isEnabledShopNoviceHouse);

		// Shop_NoviceHouse - 신규전용 코디 상점 오픈 처리.
		if (isEnabledShopNoviceHouse)
		{
			// Under the limit the EQUIPMENT tab is selected at once. Otherwise Open selects no tab
			// and m_eStoreTap stays MAX until the user picks one.
			BtnClick_PackItem();
		}

		//신규 템 안내
		_CheckNoticeTap();

		// The tab row is rebuilt last, so each button's new flag is computed after the steps
		// above.
		_updateScrollTab();
	}

	/// <summary>
	/// Rebuilds the tab button row. It removes the previous entries and collects the open tab-info
	/// rows, skipping Adventure. For each row it makes a button info with the row's label, the
	/// handler for its tab value and a new flag from _IsShowNoticeTap, then inserts the list into
	/// the grid scrolled to the first entry.
	/// </summary>
	void _updateScrollTab()
	{
		//무조건 스크롤 뷰 초기화
		if(_cgTabs != null && _listHeroEquipInfo.Count > 0)
		{
			_cgTabs.RemoveRange(0, _listHeroEquipInfo.Count);
		}

		List<object> listHeroEquipInfo = new  List<object>();

		//버튼 초기화.
		for (int i = 0; i < _listButtonInfo.Count; ++i)
		{
			_listButtonInfo[i].UIStoreTabButton.gameObject.name = "Button_Tab";
		}
		_listButtonInfo.Clear();
		NrTableItem_Store_Tap_Info item_Store_Tap_Info = null;
		m_ListItem_Store_Tap_Info.Clear();
		// Example: if the row for tab 3 is missing or has byOpen 0, tab 3 gets no button and no
		// entry in m_ListItem_Store_Tap_Info.
		for (short i = 0; i < (short)eSTORE_TAP.MAX; ++i)
		{
			if (i == (short)eSTORE_TAP.Adventure)
			{
				//사용안하는 탭.
				continue;  
			}
				
			item_Store_Tap_Info = NrTSingleton<TableItem_Store_Tap_Info>.Instance.GetItem_Store_Tap_Info(i);
			if(item_Store_Tap_Info == null ||item_Store_Tap_Info.byOpen != 1)
			{
				continue;
			}
			m_ListItem_Store_Tap_Info.Add(item_Store_Tap_Info);
		}
		
		//버튼설정
		for (int i = 0; i < m_ListItem_Store_Tap_Info.Count; ++i)
		{
			UIStore_TabButton.StoreTabButtonInfo button_info = new UIStore_TabButton.StoreTabButtonInfo();
			button_info.Text_Button = m_ListItem_Store_Tap_Info[i].strTapInfo;
			// The handler comes from the row's own tab value, so a row whose tab has no handler
			// assigned in BindUIEvents gets a null OnClick.
			button_info.OnClick = m_EventDelegate[m_ListItem_Store_Tap_Info[i].i16StoreTap];
			button_info.eStoreTap = (eSTORE_TAP)m_ListItem_Store_Tap_Info[i].i16StoreTap;
			bool isNotice = _IsShowNoticeTap(button_info.eStoreTap);
			button_info.IsNewNotify = isNotice;
			listHeroEquipInfo.Add(button_info);
			_listButtonInfo.Add(button_info);
		}
		if(_cgTabs != null)
		{
			// The grid is bound to the field list, and the freshly built local list is inserted at
			// index 0 afterwards.
			_cgTabs.Init(_listHeroEquipInfo, _objHeroEquipItem);
			_cgTabs.InsertRange(0, listHeroEquipInfo);
			//Scroll View를 맨 왼쪽 처음으로 이동시킨다. 
			_cgTabs.CenterOnTarget(0,true);
		}
		MelreLix.ResourcesUtility.InitScrollView(_uiScrollView);
	}

	/// <summary>
	/// isLimit true hides buttons 0 and 5; isLimit false shows them. Only those two indices are
	/// touched, and each only when its element is not null.
	/// </summary>
	void ContentCheck(bool isLimit)
	{
		bool isEnabled = false;

		// Shop_NoviceHouse - 신규전용 코디 상점 미오픈 처리.
		if (isLimit == false)
		{
			isEnabled = true;
		}

		// Shop_NoviceHouse - 상점 패키지.
		if (m_btTabs[0] != null)
		{
			m_btTabs[0].gameObject.SetActive(isEnabled);
		}

		// Shop_NoviceHouse - 이벤트 상점.
		if (m_btTabs[5] != null)
		{
			m_btTabs[5].gameObject.SetActive(isEnabled);
		}
	}

	#region 2016-04-22 Assetbundle 전환 작업.

	private void _LoadBGImage()
	{
		// Builds "bundle/ui_image/bg/texture_lobby_indoor_shop", then the platform postfix, then
		// ".assetbundle". If the load returns null, the texture already set on m_txBG is kept.
		string strFilePath = StringBuilder.StringFormat("{0}{1}{2}.assetbundle", "bundle/ui_image/bg/", "texture_lobby_indoor_shop", TsPlatform.GetPlatformPostfix());
		Texture2D texBG = ScreenUtility.GetTextureAtFile(strFilePath, m_txBG);

		if (texBG != null)
		{
			m_txBG.mainTexture = texBG;
		}
	}

	#endregion

	#region UI Events

	private void BtnClick_HelpInfo()
	{
		// Opens the help form and shows a fixed help entry; nothing happens if the form cannot be
		// opened.
		UIHelpInfo kUI = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None);
		if (kUI != null)
		{
			kUI.OpenHelpInfo(701, false);
		}
	}

	public void BtnClick_Package()
	{
		SelectTap(eSTORE_TAP.PACKAGE);
	}

	/// <summary>
	/// Loads the bonus image from the enabled purchasing-bonus row's Image_Path, using the same
	/// path pattern as the background, before SelectTap makes that texture visible. The load runs
	/// on every click, even when this tab is already selected and SelectTap returns early.
	/// </summary>
	public void BtnClick_BonusPackage()
	{
		//보너스 패키지 팝업 관련
		if (m_textureBonusPackage != null)
		{
			NrTableStore_Purchasing_Bonus table_Purchasing_Bonus = NrTSingleton<TableStore_Purchasing_Bonus>.Instance.GetDataByEnablePackage();
			if (table_Purchasing_Bonus != null)
			{
				string strFilePath = StringBuilder.StringFormat("{0}{1}{2}.assetbundle", "bundle/ui_image/bg/", table_Purchasing_Bonus.Image_Path, TsPlatform.GetPlatformPostfix());
				Texture2D texBG = ScreenUtility.GetTextureAtFile(strFilePath, m_textureBonusPackage);
				if (texBG != null)
				{
					m_textureBonusPackage.mainTexture = texBG;
				}
			}
		}

		SelectTap(eSTORE_TAP.BONUSPACKAGE);
	}

	public void BtnClick_PackItem()
	{
		SelectTap(eSTORE_TAP.EQUIPMENT);
	}
	public void BtnClick_Gold()
	{
		SelectTap(eSTORE_TAP.GOLD);
	}

	public void BtnClick_Hearts()
	{
		SelectTap(eSTORE_TAP.HEARTS);
	}

	public void BtnClick_Etc()
	{
		SelectTap(eSTORE_TAP.ETC);
	}

	public void BtnClick_Raid()
	{
		SelectTap(eSTORE_TAP.RAID);
	}

	public void BtnClick_PVP()
	{
		SelectTap(eSTORE_TAP.PVP);
	}

	public void BtnClick_Guild()
	{
		SelectTap(eSTORE_TAP.GUILD);
	}

	public void BtnClick_Event()
	{
		SelectTap(eSTORE_TAP.EVENT);
	}

	public void BtnClick_Honor()
	{
		SelectTap(eSTORE_TAP.HONOR);
	}
	public void BtnClick_Crystal()
	{
		SelectTap(eSTORE_TAP.CRYSTAL);
	}
	
	#endregion

	// 어텐던스 탭 버튼의 신규 아이콘 갱신.
	private void _CheckNoticeTap()
	{
		// Walks every tab value from 0 to MAX-1, Adventure included, and sets each tab's new
		// sprite.
		for (eSTORE_TAP i = 0; i < eSTORE_TAP.MAX; ++i)
		{
			bool isShowTapNew = _IsShowNoticeTap(i);
			_ShowAttendanceTapButton(isShowTapNew, i);
		}
	}

	// new 아이콘 표기여부 체크 (상품이 남아있을 경우 true)
	private bool _IsShowNoticeTap(eSTORE_TAP tapType)
	{
		// Returns true as soon as one store row on the schedule list meets all of these: it has a
		// schedule-info row, its tab value is not 10, it belongs to the requested tab, and the
		// user can buy it for free. A null or empty list gives false. Example: asked for GOLD, the
		// first GOLD row with a schedule and a free purchase returns true.
		List<NrTableItem_Store> listStore = NrTSingleton<TableItem_Store>.Instance.GetListStoreScheduleInfo();
		if (listStore == null || listStore.Count <= 0)
			return false;

		NrTableStore_Schedule_Info table = null;

		for (int i = 0; i < listStore.Count; ++i)
		{
			table = NrTSingleton<TableStore_Schedule_Info>.Instance.GetStore_Schedule_Info(listStore[i].i16Schedule_Index);

			if (table == null)
				continue;
			// Rows with tab value 10 are skipped whatever tab is asked for.
			if( listStore[i].i16StoreTap == 10 )
				continue;
			// 해당 탭이 아니면 해당 notice 표시 하지 않음
			if( listStore[i].i16StoreTap != (short)tapType )
				continue;
			// 무료가 아니면 해당 notice 표시 하지 않음
			if ( User.Instance.IsFreeBuyStoreItem( table, listStore[i].i16Index ) == false )
				continue;

			return true;
		}


		return false;
	}

	// 스킨 상점 신규 뉴 표시.
	private void _ShowAttendanceTapButton(bool isShow, eSTORE_TAP tapType)
	{
		// 숫자가 넘어오면 화면 앞의 버튼 정보에서 벗어난 수 이므로 리턴.
		if (tapType >= eSTORE_TAP.MAX)
			return;

		// Only the sprite for this tab is shown or hidden; a tab with no sprite assigned is
		// skipped.
		if (m_spNew[(int)tapType] != null)
		{
			m_spNew[(int)tapType].gameObject.SetActive(isShow);
		}
	}

	public void SelectTap(eSTORE_TAP eStoreTap)
	{
		// Selecting the current tab again does nothing. Callers that need a fresh list either
		// reset m_eStoreTap to MAX first or use Reset_ProcductList.
		if (m_eStoreTap == eStoreTap) return;

		m_eStoreTap = eStoreTap;

		// 보너스 패키지 팝업 관련
		if (m_eStoreTap == eSTORE_TAP.BONUSPACKAGE)
		{
			m_scrollViewBanner.gameObject.SetActive(false);
			m_scrollView_Page.gameObject.SetActive(false);
			m_textureBonusPackage.gameObject.SetActive(true);
		}
		else
		{
			m_scrollViewBanner.gameObject.SetActive(true);
			m_scrollView_Page.gameObject.SetActive(true);
			m_textureBonusPackage.gameObject.SetActive(false);
		}


		// 스토어 탭에 따른 리스트 갱신 시작.
		if (m_cgProducts != null)
		{
			// Rows from the previous tab are removed using the backing list's count before the new
			// list is built.
			m_cgProducts.RemoveRange(0, m_ListStore.Count);
		}
		List<object> listStore = new List<object>();

		List<NrTableItem_Store> listStoreInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_StoreTap((short)m_eStoreTap);

		// 리스트 2번 재활용할 수 있으니 1회 루프 생략을 위해.
		m_ListItemStoreTemp.Clear();
		NrTableHero_Unlock_Info heroUnlockTable = null;

		UIIndoorStoreItem.clStoreItemInfo storeItemInfoOfBannerIndex = null;
		if (listStoreInfo != null)
		{
			// First pass. Rows failing the NoView check are dropped. Hero products whose hero is
			// unlocked or owned are moved to m_ListItemStoreTemp. Every other row becomes an item
			// info, marked disabled when CheckEnableProductByStore fails.
			for (int i = 0; i < listStoreInfo.Count; ++i)
			{
				if (User.Instance.PackageData.CheckEnableProductByStore_NoView(listStoreInfo[i]) == false)
					continue;

				if (listStoreInfo[i].i16StoreBuyType == (short)eSTORE_BUY_TYPE.HERO)
				{
					heroUnlockTable = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(listStoreInfo[i].i32ItemUnique);
					if (heroUnlockTable != null)
					{
						if (User.Instance.IsHeroUnlockComplete(heroUnlockTable.i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(heroUnlockTable.i16UnlockUnique))
						{
							m_ListItemStoreTemp.Add(listStoreInfo[i]);
							continue;
						}
					}
				}

				UIIndoorStoreItem.clStoreItemInfo item_List = new UIIndoorStoreItem.clStoreItemInfo();
				item_List._Item_Store = listStoreInfo[i];
				item_List.OnClickStoreItem = Click_SelectItem;
				if (User.Instance.PackageData.CheckEnableProductByStore(listStoreInfo[i]) == false)
				{
					item_List.IsEnableProduct = false;
				}

				//배너에서 클릭된 리스트의 리스트의 최상단으로 움직이지 않기 위해.
				if (_banner_target_itemindex == listStoreInfo[i].i16Index && item_List.IsEnableProduct == true)
				{
					// The banner target is held out of the sort only when it is enabled; a
					// disabled target is sorted with the rest.
					storeItemInfoOfBannerIndex = item_List;
				}
				else
				{
					listStore.Add(item_List);
				}
			}
		}

		// 상품 재고 순이을 변경
		if (listStore.Count > 1)
		{
			// The sort runs only when there are at least two entries, using the shared
			// purchase-limit comparer.
			listStore.Sort(MelreLix.SortUtility.SortByStoreItemByPurchaseLImit);
		}
		
		//배너에서 클릭된 리스트의 리스트의 최상단으로 움직이지 않기 위해.
		if (storeItemInfoOfBannerIndex != null)
		{
			// The held-out banner target goes to index 0 after the sort. Example: target B with
			// sorted rest [A, C] gives [B, A, C].
			listStore.Insert(0, storeItemInfoOfBannerIndex);
		}

		//1회 사용 후 초기화.
		_banner_target_itemindex = 0;

		// Second pass. Already-unlocked hero products are appended after the sort and the banner
		// insert, so they always sit at the end. Each is disabled when the enable check fails or
		// when its hero-unlock row confirms the unlock or ownership.
		for (int i = 0; i < m_ListItemStoreTemp.Count; ++i)
		{
			UIIndoorStoreItem.clStoreItemInfo item_List = new UIIndoorStoreItem.clStoreItemInfo();
			item_List._Item_Store = m_ListItemStoreTemp[i];
			item_List.OnClickStoreItem = Click_SelectItem;
			if (User.Instance.PackageData.CheckEnableProductByStore(m_ListItemStoreTemp[i]) == false)
			{
				item_List.IsEnableProduct = false;
			}

			heroUnlockTable = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(m_ListItemStoreTemp[i].i32ItemUnique);
			if (heroUnlockTable != null)
			{
				if (User.Instance.IsHeroUnlockComplete(heroUnlockTable.i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(heroUnlockTable.i16UnlockUnique))
				{
					item_List.IsEnableProduct = false;
				}
			}

			listStore.Add(item_List);
		}

		// 상품 리스트에 정보 입력 (sorting 된 상태)
		if (m_cgProducts != null)
		{
			// The grid is rebound to the backing list, the prepared entries go in at index 0, and
			// the view scrolls to the first product.
			m_cgProducts.Init(m_ListStore, m_goStoreItem);
			m_cgProducts.InsertRange(0, listStore);

			//Scroll View를 맨 왼쪽 처음으로 이동시킨다. 
			m_cgProducts.CenterOnTarget(0,true);
		}

		// 변경 된 후 해당 상품 탭을 초기화 시켜야 해당 탭의 신규 표시가 보이지 않음.
		NrTSingleton<TableItem_Store_Tap_Info>.Instance.SetOpenTap(eSTORE_TAP.MAX);
		// 스토어 탭에 따른 리스트 갱신 끝.

		// 재화 종류 변경.
		SetActionPower(eStoreTap);

		// Position Reset.
		m_svProducts.ResetPosition();

		//버튼 배경 SET
		_updateSelectTap(eStoreTap);
	}

	//버튼 배경 변경.
	void _updateSelectTap(eSTORE_TAP eStoreTap)
	{
		// Highlights the button whose tab equals eStoreTap and clears the rest. It then finds that
		// tab's position in m_ListItem_Store_Tap_Info and passes that position to SetToggleLabel.
		// Example: with open tabs PACKAGE, GOLD, HONOR and HONOR selected, index 2 is passed.
		for (int i = 0; i < _listButtonInfo.Count; ++i)
		{
			if (_listButtonInfo[i].UIStoreTabButton.GetStoreTap() == eStoreTap)
			{
				_listButtonInfo[i].UIStoreTabButton.SetSelectTab(true);
			}
			else
			{
				_listButtonInfo[i].UIStoreTabButton.SetSelectTab(false);
			}
		}

		for (short i = 0; i < m_ListItem_Store_Tap_Info.Count; ++i)
		{
			if (m_ListItem_Store_Tap_Info[i].i16StoreTap == (short)eStoreTap)
			{
				//SelectTap 이랑 중복 되므로 각 버튼에 enable 처리.
				if(m_tgTabs[i] != null)
				{
					User.Instance.SetToggleLabel(m_tgTabs, m_lbTabs, i);
				}
				break;
			}
		}
	}

	/// <summary>
	/// 외부에서 상품 정보 갱신을 위한 처리.
	/// </summary>
	public void Reset_ProcductList()
	{
		// Rebuilds the product list for the current tab without the same-tab early return, the
		// banner-view toggling, the banner-target ordering or the button highlighting. It finishes
		// by refreshing every tab's new flag. ResultPurchasePrice calls it after a hero product is
		// bought.
		if (m_cgProducts != null)
		{
			m_cgProducts.RemoveRange(0, m_ListStore.Count);
		}

		List<object> listStore = new List<object>();

		// If no tab has been selected, m_eStoreTap is MAX and the table is queried with that
		// value.
		List<NrTableItem_Store> listStoreInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_StoreTap((short)m_eStoreTap);

		// 리스트 2번 재활용할 수 있으니 1회 루프 생략을 위해.
		m_ListItemStoreTemp.Clear();
		NrTableHero_Unlock_Info heroUnlockTable = null;
		if (listStoreInfo != null)
		{
			for (int i = 0; i < listStoreInfo.Count; ++i)
			{
				if (User.Instance.PackageData.CheckEnableProductByStore_NoView(listStoreInfo[i]) == false)
					continue;

				if (listStoreInfo[i].i16StoreBuyType == (short)eSTORE_BUY_TYPE.HERO)
				{
					heroUnlockTable = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(listStoreInfo[i].i32ItemUnique);
					if (heroUnlockTable != null)
					{
						if (User.Instance.IsHeroUnlockComplete(heroUnlockTable.i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(heroUnlockTable.i16UnlockUnique))
						{
							m_ListItemStoreTemp.Add(listStoreInfo[i]);
							continue;
						}
					}
				}

				UIIndoorStoreItem.clStoreItemInfo item_List = new UIIndoorStoreItem.clStoreItemInfo();
				item_List._Item_Store = listStoreInfo[i];
				item_List.OnClickStoreItem = Click_SelectItem;
				if (User.Instance.PackageData.CheckEnableProductByStore(listStoreInfo[i]) == false)
				{
					item_List.IsEnableProduct = false;
				}

				listStore.Add(item_List);
			}
		}

		// 상품 재고 순이을 변경
		if (listStore.Count > 1)
		{
			listStore.Sort(MelreLix.SortUtility.SortByStoreItemByPurchaseLImit);
		}

		for (int i = 0; i < m_ListItemStoreTemp.Count; ++i)
		{
			UIIndoorStoreItem.clStoreItemInfo item_List = new UIIndoorStoreItem.clStoreItemInfo();
			item_List._Item_Store = m_ListItemStoreTemp[i];
			item_List.OnClickStoreItem = Click_SelectItem;
			if (User.Instance.PackageData.CheckEnableProductByStore(m_ListItemStoreTemp[i]) == false)
			{
				item_List.IsEnableProduct = false;
			}

			heroUnlockTable = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCharKind(m_ListItemStoreTemp[i].i32ItemUnique);
			if (heroUnlockTable != null)
			{
				if (User.Instance.IsHeroUnlockComplete(heroUnlockTable.i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(heroUnlockTable.i16UnlockUnique))
				{
					item_List.IsEnableProduct = false;
				}
			}

			listStore.Add(item_List);
		}

		// 상품 리스트에 정보 입력 (sorting 된 상태)
		if (m_cgProducts != null)
		{
			m_cgProducts.Init(m_ListStore, m_goStoreItem);
			m_cgProducts.InsertRange(0, listStore);

			//Scroll View를 맨 왼쪽 처음으로 이동시킨다. 
			m_cgProducts.CenterOnTarget(0,true);
		}

		// 변경 된 후 해당 상품 탭을 초기화 시켜야 해당 탭의 신규 표시가 보이지 않음.
		NrTSingleton<TableItem_Store_Tap_Info>.Instance.SetOpenTap(eSTORE_TAP.MAX);
		// 스토어 탭에 따른 리스트 갱신 끝.

		// 재화 종류 변경.
		SetActionPower(m_eStoreTap);

		// Position Reset.
		m_svProducts.ResetPosition();

		// Notice flags are refreshed here because a purchase can change which tabs still have free
		// items.
		_CheckNoticeTap();
	}

	/// <summary>
	/// Chooses the currency shown for the tab. EQUIPMENT and GOLD show FriendPoint, HONOR shows
	/// PVPPoint, and ETC, CRYSTAL and every other tab show CrystalPoint.
	/// </summary>
	private void SetActionPower(eSTORE_TAP eStoreTap)
	{
		switch(eStoreTap)
		{
			case eSTORE_TAP.EQUIPMENT:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.FriendPoint);
				break;
			case eSTORE_TAP.GOLD:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.FriendPoint);
				break;
			case eSTORE_TAP.ETC:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.CrystalPoint);
				break;
			case eSTORE_TAP.HONOR:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.PVPPoint);
				break;
			case eSTORE_TAP.CRYSTAL:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.CrystalPoint);
				break;
			default:
				User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.CrystalPoint);
				break;
		}
	}

	private static int SortIndex(NrTableItem_Store _A, NrTableItem_Store _B)
	{
		// Orders store rows by ascending i16Index.
		return _A.i16Index.CompareTo(_B.i16Index);
	}

	void Click_SelectItem(short i16Index)
	{

		// The order of checks is: selection-popup items, then free scheduled items, then the
		// growth-package guard, then no-cost items, then the hearts balance. Only after all of
		// these does it open the quantity or confirmation popup.
		NrTableItem_Store table = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(i16Index);
		if (table != null)
		{
			// 무료
			if ( table.i16StoreBuyType == (short)eSTORE_BUY_TYPE.ITEM )
			{
				// 영웅 등급 업 돋보기일때는 확인 팝업 대신 영웅 선택 팝업을 띄움
				ITEM_INFO item_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(table.i32ItemUnique);
				// Items carrying either attribute flag open the selection popup instead of the
				// confirmation, and the method stops there.
				if(item_info != null && (item_info.IsItemAtb(33554432) || item_info.IsItemAtb(67108864)))
				{
					UIIndoorStoreSelect kUI = UIFormManager.Instance.OpenUIForm<UIIndoorStoreSelect>("Lobby_Indoor_Store_Select", TsLoadRequest.LoadType.None);
					if (kUI != null)
					{
						kUI.SetStoreItemInfo(table, item_info);
					}
					return;
				}
			
				NrTableStore_Schedule_Info schedule_Table = NrTSingleton<TableStore_Schedule_Info>.Instance.GetStore_Schedule_Info(table.i16Schedule_Index);
				// A schedule-free purchase is sent straight to the server with quantity 1 and no
				// popup.
				if( schedule_Table != null && User.Instance.IsFreeBuyStoreItem(schedule_Table, i16Index ) == true )
				{
					User.Instance.Send_GS_PURCHASE_PRICE_REQ(i16Index, eSTORE_SELECT_WEAPON.MAX, ePACKAGE_TYPE.eIn, 1);
					return;
				}

				// For a growth package, when its type info exists and IsFinish_Growth is false,
				// the already-bought notice is shown and no purchase proceeds.
				if (PackagePopupManager.Instance.GetPackageType_StoreItem(i16Index) == ePACKAGE_TYPE.GROWTH)
				{
					PACKAGE_TYPE_INFO type_info = User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.GROWTH);
					if (type_info != null)
					{
						if (User.Instance.PackageData.IsFinish_Growth() == false)
						{
							PackagePopupManager.Instance.ShowResultNotify(eRESULT.PKG_GROWTH_ALLREADY_BUY, ePACKAGE_TYPE.eIn);
							return;
						}
					}
				}

				// An item with no store cost and a needed count of zero or less is requested
				// directly with quantity 1.
				if ( table.IsStoreCost() == false && table.i64ItemNum_Need <= 0L)
				{
					User.Instance.Send_GS_PURCHASE_PRICE_REQ(i16Index, eSTORE_SELECT_WEAPON.MAX, ePACKAGE_TYPE.eIn, 1);
					return;
				}
			}
		}
		

		// The needed amount starts at i64ItemNum_Need. For progressive items it is replaced by the
		// tier for the next purchase: after 2 purchases, tier 3's i64NeedItemNum is used if that
		// row exists.
		if (table.i32ItemUnique_Need > 0)
		{
			long temp = table.i64ItemNum_Need;
			if (NrTSingleton<TableItem_Store_Progressive>.Instance.IsItem_Store_Progressive(table.i16Index))
			{
				long buyCount = User.Instance.GetCurrentBuyCount_StoreItem(table);
				buyCount++;
				NrTableItem_Store_Progressive table2 = NrTSingleton<TableItem_Store_Progressive>.Instance.GetItem_Store_Progressive(table.i16Index, buyCount);
				if (table2 != null)
				{
					temp = table2.i64NeedItemNum;
				}
			}
			switch (table.i32ItemUnique_Need)
			{
				// Diamond prices are not checked here. A hearts price above the user's hearts
				// shows a notice and stops; for example, 50 needed with 30 held.
				case (int)eITEM_UNIQUE_TYPE.DIAMOND:
					break;
				case (int)eITEM_UNIQUE_TYPE.HEAERS:
					if (temp > User.Instance.Hearts)
					{
						UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("270"), 2.5f, 0.0f);
						return;
					}
					break;
			}
		}

		// 아이템 수량에 대한 부분 체크 필요.
		if (NrTSingleton<TableItem_Store_Progressive>.Instance.IsItem_Store_Progressive(table.i16Index))
		{
			// Progressive items open the quantity popup, others the confirmation popup; both start
			// at quantity 1.
			UIIndoorStoreNumSelect kUI = UIFormManager.Instance.OpenUIForm<UIIndoorStoreNumSelect>("Lobby_Indoor_Shop_NumSelect", TsLoadRequest.LoadType.None);
			if (kUI != null)
			{
				kUI.SetStoreItemInfo(i16Index, eSTORE_SELECT_WEAPON.MAX, 1);
			}
		}
		else
		{
			// 확인 팝업.
			UIIndoorStoreConfirm kUI = UIFormManager.Instance.OpenUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm", TsLoadRequest.LoadType.None);
			if (kUI != null)
			{
				kUI.SetStoreItemInfo(i16Index, eSTORE_SELECT_WEAPON.MAX, 1);
			}
		}
	}

	private void BtnClick_Close()
	{
		// Three exits depending on the stage. From battle stage select, it restores the
		// stage-select and achievement forms and reopens the lobby when the back type is SCENARIO.
		// It then resets the currency display and refresh info and records Shop as the lobby entry
		// state before closing.
		if ( StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.BATTLE_STAGE_SELECT)
		{
			UIFormManager.Instance.MoveBackTitle();
			User.Instance.ContentsType = Define.eContentsType.None;

			UIBattleStageSelect kMenu = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
			if (kMenu != null)
			{
				if (!kMenu.Visible) kMenu.Show();
			}

			UILobbyContent_Achievement kAchieve = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if (kAchieve != null)
			{
				if (!kAchieve.Visible) kAchieve.Show();
			}

			UILobbyUserInfo kUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			if (kUserInfo != null)
			{
				UILobbyUserInfo.eCHALLENGE_BACK_TYPE backType = kUserInfo.GetChallengeBackType();
				if (backType == UILobbyUserInfo.eCHALLENGE_BACK_TYPE.SCENARIO)
				{
					UILobbyMain kLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
					if (kLobbyMain != null)
					{
						if (!kLobbyMain.Visible)
						{
							kLobbyMain.Open();
							kLobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Stage);
						}
					}
				}
			}

			User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.Max);

			User.Instance.SetActionPowerRefreshInfo(0);

			User.Instance.EnterLobbyState = Define.eBuildingType.Shop;

			Close();
		}
		else if (StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.CHALLENGE_MAIN
			|| StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.CHALLENGE_PVP
			|| StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.CHALLENGE_MAZE
			|| StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.CHALLENGE_ETC
			|| StageSystem.GetCurrentStageID() == (int)Teldetec.Framework.Stage.Define.eSTAGE.CHALLENGE_RAID)
		{
			// From a challenge stage, the form matching the user-info back type is reopened;
			// CHALLENGE_MAIN, or MAX when no user-info form exists, reopens nothing.
			UIFormManager.Instance.MoveBackTitle();

			UILobbyUserInfo.eCHALLENGE_BACK_TYPE backType = UILobbyUserInfo.eCHALLENGE_BACK_TYPE.MAX;
			UILobbyUserInfo kUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			if (kUserInfo != null)
			{
				backType = kUserInfo.GetChallengeBackType();
			}

			switch (backType)
			{
				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_MAIN:
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_PVP:
					UIPVP_LobbyMain pvpLobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
					if (pvpLobbyMain != null)
					{
						pvpLobbyMain.Open();
						pvpLobbyMain.SetPanelTitle();
					}
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_MAZE:
					UIMazeBattle_StageSelect MazeBattleStageSelect = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
					if (MazeBattleStageSelect != null)
					{
						MazeBattleStageSelect.Open();
						MazeBattleStageSelect.Initialize();
					}
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_RAID_WORLD:
				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_RAID_DAY:
					UIEnterBattle_Raid raidEnter = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
					if (raidEnter != null)
					{
						raidEnter.Open();
						raidEnter.AddBackButton();
					}
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CHALLENGE_TEMPLE:
					UIDepravityTemple kStage = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
					if (kStage != null)
					{
						kStage.Open();
						kStage.AddPanelTitle();
					}
					break;
				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.EXPADITION:
					UIExpedition_Info kInfo = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
					if (kInfo != null)
						kInfo.Open();
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.CAMP:
					UILobby_Camp_Main kCamp = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
					if (kCamp != null)
						kCamp.Open();
					break;

				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.WORLDRAID_SELECT:
					UIRaid_WorldSelect kRaid = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
					if (kRaid != null)
						kRaid.Open();
					break;
				// 시나리오에서 넘어왔을 경우 로비로 가도록 함
				case UILobbyUserInfo.eCHALLENGE_BACK_TYPE.SCENARIO:
					UIBattleStageSelect kMenu = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
					if (kMenu != null)
					{
						if(!kMenu.Visible) kMenu.Show();
					}

					UILobbyMain kLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
					if (kLobbyMain != null)
					{
						if (!kLobbyMain.Visible)
						{
							kLobbyMain.Open();
							kLobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Stage);
						}
					}
					break;
			}

			// The shop closes before the challenge and achievement forms are shown again.
			Close();

			UILobbyChallenge kChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
			if (kChallenge != null)
			{
				if (!kChallenge.Visible) 
					kChallenge.Show();
			}

			UILobbyContent_Achievement kAchieve = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if (kAchieve != null)
			{
				if (!kAchieve.Visible) 
					kAchieve.Show();
			}

			User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.Max);
		}
		else
		{
			// Otherwise the player is leaving the shop building. This branch plays the exit fade
			// and farewell audio, clears the building and auto-buy flags, restarts auto-equip, and
			// destroys the banner dots.
			UIFormManager.Instance.MoveBackTitle();
			NrAudioClipDownloaded.CloseSound_Building();

			UILobby.Instance.ExitBuildingFadeInOut();

			User.Instance.IsEnterBuilding = false;
			User.Instance.AutoBuyGoldUIOpen = false;
			User.Instance.ContentsType = Define.eContentsType.None;

			UIHeroMessageBox kHeroMsg = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox");
			kHeroMsg.HideMessage(TutorialManager.eMessageType.Max);

			// 나갈 때 음성 재생.
			NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.SHOP, Define.NPC_Building_Action.BYE);

			User.Instance.StartAutoEquipHero();

			if (m_liBannerPoint.Count > 0)
			{
				for (int i = 0; i < m_liBannerPoint.Count; ++i)
				{
					Destroy(m_liBannerPoint[i].gameObject);
				}
				m_liBannerPoint.Clear();
			}
			User.Instance.SetActionPower_ForStore(UILobbyUserInfo.eResourceType.Max);
		}
	}

	public override void CallbackClose()
	{
		// A close coming from the form system goes through the same stage-dependent branches as
		// the title close button.
		BtnClick_Close();
	}

	public void ResultPurchasePrice(short i16StoreIndex)
	{
		// Store indices of zero or less are ignored. Otherwise the first row whose item view
		// reports a refresh for this index ends the search, and a full rebuild follows only for
		// hero products.
		if (i16StoreIndex > 0 )
		{
			UIIndoorStoreItem.clStoreItemInfo item_List = null;
			for (int i = 0; i < m_ListStore.Count; ++i)
			{
				item_List = m_ListStore[i] as UIIndoorStoreItem.clStoreItemInfo;
				if (item_List == null)
					continue;

				if (item_List._StoreItem == null)
					continue;

				if (item_List._StoreItem.RefreshStoreScheduleInfo(i16StoreIndex))
				{
					// 히어로 상품에 대한 것은 상품 리스트를 갱신해준다.
					if (item_List._Item_Store.i16StoreBuyType == (short)eSTORE_BUY_TYPE.HERO)
					{
						Reset_ProcductList();
					}

					return;
				}
			}
		}
	}

	#region Banner

	//Center에 위치한 banner를 클릭 했을 때 일어날 이벤트.
	void _onClick_CenterOnBanner(Int16 itemindex)
	{
		//배너 클릭 시 해당 탭으로 이동하도록 한다.
		NrTableItem_Store tableItem_Store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(itemindex);
		// A banner for an unknown store row, or for a row whose tab is missing or not open, does
		// nothing.
		if (tableItem_Store == null)
		{
			return;
		}

		NrTableItem_Store_Tap_Info tableItem_Store_Tap_Info = NrTSingleton<TableItem_Store_Tap_Info>.Instance.GetItem_Store_Tap_Info((Int16)tableItem_Store.i16StoreTap);
		if (tableItem_Store_Tap_Info == null || tableItem_Store_Tap_Info.byOpen != 1)
		{
			//빈 탭 클릭 시 return.
			return;
		}

		// The target item is saved for the rebuild, and m_eStoreTap is reset so the rebuild
		// happens even on the same tab. The tab's handler is invoked rather than SelectTap, so the
		// bonus package tab still loads its image.
		_banner_target_itemindex = itemindex;
		m_eStoreTap = eSTORE_TAP.MAX;
		m_EventDelegate[tableItem_Store.i16StoreTap].Invoke();
	}

	public override void UpdateForm()
	{
		// Each form update recomputes which banner is centered.
		_Update_CurrentCount();
	}

	//가운데 위치하는 배너의 cur present 갱신.
	private void _Update_CurrentCount()
	{
		//1. 센터 좌표 얻는다. 
		Vector3 center = _GetScrollCenterPosition();
		
		//2. 배너의 카운트 수 만큼 루프 돌면서 가장 가까운 center 를 local to world 좌표를 통해 가운데로 정렬 된 배너의 index 값 획득.
		float distance = float.MaxValue;
		// If no banner has a view, closestCount stays 0.
		Int32 closestCount = 0;
		for (Int32 i = 0; i < m_ListStoreBanner.Count; ++i)
		{
			UIStoreBanner.BannerInfo info = m_ListStoreBanner[i] as UIStoreBanner.BannerInfo;
			if (info != null && info.Banner != null)
			{
				// Squared distance keeps the same ordering as true distance without a square root.
				var d = Vector3.SqrMagnitude(info.Banner.transform.position - center);
				if (distance > d)
				{
					distance = d;
					closestCount = info.Banner.GridIndex;
				}
			}
		}

		// Dots are redrawn only when the centered index changes, and only when a dot exists at
		// that index. The current dot gets ClearPoint and the others get Init, the same pair
		// _OpenBanner uses for the first and remaining dots.
		if (closestCount != _siBannerCurCount)
		{
			_siBannerCurCount = closestCount;
			//필요 동작 수행
			if (_siBannerCurCount < m_liBannerPoint.Count)
			{
				for (Int32 i = 0; i < m_liBannerPoint.Count; ++i)
				{
					if (i == _siBannerCurCount)
					{
						m_liBannerPoint[i].ClearPoint();
					}
					else
					{
						m_liBannerPoint[i].Init();
					}
				}
			}
		}
	}

	private Vector3 _GetScrollCenterPosition()
	{
		// Without a banner scroll view the world origin is returned.
		if (m_scrollViewBanner == null)
		{
			return Vector3.zero;
		}
		Vector3[] corners = m_scrollViewBanner.panel.worldCorners;
		// The midpoint of two opposite panel corners in world space is the panel center that
		// banner positions are compared against.
		Vector3 center = (corners[2] + corners[0]) * 0.5f;
		return center;
	}

	private void Recenter()
	{
		// Hides the grid's standard object and recenters the banner strip. _OpenBanner schedules
		// this method by its string name with a 0.1 second delay, so renaming it would silently
		// stop the call.
		m_cgBanner._standardObjManager.SetActiveStandardObj(false);
		m_uiCenterOnChild.Recenter();
	}

	private void _OpenBanner()
	{
		//historyManager 에서 해당 스케쥴의 배너 리스트를 가져와서 그룹핑 처리한다.
		if (m_cgBanner != null)
		{
			// Removes the previous banners and destroys the old dots before rebuilding, so
			// reopening does not duplicate either.
			m_cgBanner.RemoveRange(0, m_ListStoreBanner.Count);
		}

		//포인트 클리어.
		if (m_liBannerPoint.Count > 0)
		{
			for (Int32 i = 0; i < m_liBannerPoint.Count; ++i)
			{
				Destroy(m_liBannerPoint[i].gameObject);
			}
			m_liBannerPoint.Clear();
		}

		List<object> listStoreBanner = new List<object>();

		//Banner Create
		List<Int16> listBanner = NrTSingleton<TableItem_StoreBanner>.Instance.GetOpenBanner();

		// Each open banner id gets one BannerInfo whose click goes to _onClick_CenterOnBanner,
		// plus one dot created from a prefab and parented under the page grid. A dot prefab
		// without the component adds the banner but no dot.
		for (Int32 i = 0; i < listBanner.Count; i++)
		{
			UIStoreBanner.BannerInfo info = new UIStoreBanner.BannerInfo();
			info.Unique = listBanner[i];
			info.OnClickBanner = _onClick_CenterOnBanner;
			listStoreBanner.Add(info);

			//Banner Counter
			GameObject obj = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/EnterDungeonPointButton", false);
			UIDungeonPointIcon pointbanner = obj.GetComponent<UIDungeonPointIcon>();

			if (pointbanner != null)
			{
				pointbanner.Init();
				pointbanner.transform.parent = m_cgBannerPoint.transform;
				pointbanner.transform.localPosition = Vector3.zero;
				pointbanner.transform.localScale = Vector3.one;

				m_liBannerPoint.Add(pointbanner);
			}
		}

		// The first dot is marked current to match the CenterOnTarget(0) call below.
		if (m_liBannerPoint.Count > 0)
		{
			m_liBannerPoint[0].ClearPoint();
		}
		m_cgBannerPoint.Reposition();

		if (m_cgBanner != null)
		{
			// The banner grid is rebound, filled and centered on its first banner, and its
			// standard object is shown until Recenter hides it.
			m_cgBanner.Init(m_ListStoreBanner, m_goBannerItem);
			m_cgBanner.InsertRange(0, listStoreBanner);
			m_cgBanner._standardObjManager.SetActiveStandardObj(true);
			m_cgBanner.CenterOnTarget(0,true);

			//텍스쳐 비율이 조정 되기 전 잠시 보였다가 안보이는 부분에 대한 조치.
			// 다음 프레임에 하자고 할 경우 텍스쳐 비율이 적용되기 전임.
			Invoke("Recenter", 0.1f); 
		}
	}
	#endregion
}
