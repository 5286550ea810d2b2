/*
 * Drives the package purchase popup. A caller opens it through OpenPackageType or
 * OpenPackageType_TableInfo with a popup table entry, and the type picks one of two layouts: the
 * three-button normal panel (premium, package store, 30-day) or the growth panel with a scrolling
 * reward list. Each layout looks up store entries from the entry's sell indices, then fills in
 * prices, refund text and the do-not-view toggle. The buy handlers send either a billing check or
 * a point purchase request, disable every buy button, and UpdateForm re-enables them once a 2
 * second timer passes. Close runs the stored close callback and refreshes the lobby's package
 * notice; Open clears that callback, so the open-type call must come after Open.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using ScrollGrid;
using Teldetec.COMMON;
using MelreLix;

using foundation;

public class UIPackagePopup : UIForm
{
	/// <summary>
	/// Opened by BtnClick_Withdraw through the platform operator.
	/// </summary>
	private const string _strWithdrawURL = "http://member.example/common/center/useterms_mobile.html";
	private UIButton _buttonClose		   = null;
	/// <summary>
	/// Mirrors the per-type view setting held by PackagePopupManager; _DoNotView keeps the last
	/// value written, so BtnClick_DoNotView can tell a real change from a programmatic one.
	/// </summary>
	private UIToggle _toggleCheck_DoNotView = null;
	private UIButton _buttonWithdraw		   = null;
	private UILabel _labelWithdraw			   = null;
	private UILabel _labelToday				   = null;

	// 일반 구성
	private Transform _trNormal = null;
	private UITexture _textureBundle_Normal = null;
	/// <summary>
	/// Three slots of the normal panel; in premium mode slot i shows, and buys, position i of the
	/// entry's sell index array.
	/// </summary>
	private UIButton[] _buttonBuy_Normal = new UIButton[3];
	private UILabel[] _labelBuy_Normal	 = new UILabel[3];
	
	// 성장형 팩키지
	private Transform _trGrowth = null;
	private UITexture _textureBundle_Growth = null;
	private UIButton _buttonBuy_Growth = null;
	private UILabel _labelBuy_Growth	   = null;
	private UIScrollViewEx _svGrowth = null;
	private CustomGrid _gridGrowth	   = null;
	/// <summary>
	/// Backing list handed to the growth grid on its first Init; its Count decides how many rows
	/// are removed before each refill.
	/// </summary>
	private List<object> _listGrowth = new List<object>();
	private GameObject _objGrowthListItem = null;

	/// <summary>
	/// Entry of the current opening; the _Open methods and buy handlers read its image path and
	/// sell indices, so they must not run before OpenPackageType_TableInfo has accepted a non-null
	/// entry.
	/// </summary>
	private NrTablePopup_Info _popup_info = null;

	/// <summary>
	/// Decides which layout ResetPackagePopupInfo restores, which package type the normal buy
	/// buttons act on, and under which key the toggle is saved.
	/// </summary>
	private ePACKAGE_POPUP_TYPE _NowPackagePopupType = ePACKAGE_POPUP_TYPE.NONE;
	private bool _DoNotView = false;
	/// <summary>
	/// Called once per Close, but cleared by Open, ResetPackagePopupInfo and every sent buy
	/// request, so a close that follows a purchase does not call it.
	/// </summary>
	private Teldetec.COMMON.COMMON_Type.OnCloseCallback	_onCloseCallback = null;

	// 팩키지상품의 버튼 위치.
	private Vector3[] _vecButtonPosition = new Vector3[3];
	/// <summary>
	/// Midpoints between neighbouring slots of _vecButtonPosition, used when exactly two premium
	/// products are shown.
	/// </summary>
	private Vector3[] _vec2ButtonPosition = new Vector3[2];

	// 버튼 활성화 체크
	private MelreLix.TimesUtility.CDelayTime _timeEnableButton = new MelreLix.TimesUtility.CDelayTime();

	public UIPackagePopup()
	{

	}

	public override void Init()
	{
		base.Init();

		

		// Row template for the growth grid; loaded once here and passed to the grid on its first
		// Init in _SetGrowthRewardList.
		_objGrowthListItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/PackageList_Item") as GameObject;
	}

	public override void BindUIControls()
	{
		BindControl<UIButton>(ref _buttonClose , "Btn_Exit");
		BindControl<UIToggle>(ref _toggleCheck_DoNotView, "Btn_Check");
		// Button and label are bound to the same object, so the refund text itself is the
		// clickable withdraw link.
		BindControl<UIButton>(ref _buttonWithdraw, "Label_Confirm_Message");
		BindControl<UILabel>(ref _labelWithdraw, "Label_Confirm_Message");
		BindControl<UILabel>(ref _labelToday, "Label_Today");

		BindControl<Transform>(ref _trNormal, "3Btn_Pack");
		if (_trNormal != null)
		{
			BindControl<UITexture>(_trNormal, ref _textureBundle_Normal, "Texture_Bundle_30Day");
			BindControl<UIButton>(_trNormal, ref _buttonBuy_Normal[0], "Button_Buy1");
			BindControl<UIButton>(_trNormal, ref _buttonBuy_Normal[1], "Button_Buy2");
			BindControl<UIButton>(_trNormal, ref _buttonBuy_Normal[2], "Button_Buy3");
			BindControl<UILabel>(_trNormal, ref _labelBuy_Normal[0], "Label_Buy1");
			BindControl<UILabel>(_trNormal, ref _labelBuy_Normal[1], "Label_Buy2");
			BindControl<UILabel>(_trNormal, ref _labelBuy_Normal[2], "Label_Buy3");

			// Captured once from the authored layout; _ResetAllBuyButtonPosition restores these
			// because _Open_Premium moves the buttons.
			_vecButtonPosition[0] = _buttonBuy_Normal[0].transform.localPosition;
			_vecButtonPosition[1] = _buttonBuy_Normal[1].transform.localPosition;
			_vecButtonPosition[2] = _buttonBuy_Normal[2].transform.localPosition;

			_vec2ButtonPosition[0] = _vecButtonPosition[0];
			// Only x is averaged: with slots at x = -200, 0, 200 the two-product positions become
			// x = -100 and x = 100, keeping y and z of slots 0 and 1.
			_vec2ButtonPosition[0].x += (_vecButtonPosition[1].x - _vecButtonPosition[0].x) * 0.5f;

			_vec2ButtonPosition[1] = _vecButtonPosition[1];
			_vec2ButtonPosition[1].x += (_vecButtonPosition[2].x - _vecButtonPosition[1].x) * 0.5f;
		}

		BindControl<Transform>(ref _trGrowth, "Various_Pack");
		if (_trGrowth != null)
		{
			BindControl<UITexture>(_trGrowth, ref _textureBundle_Growth, "Texture_Bundle_Growth");
			BindControl<UIButton>(_trGrowth, ref _buttonBuy_Growth, "Button_Buy");
			BindControl<UILabel>(_trGrowth, ref _labelBuy_Growth, "Label_Buy");
			BindControl<UIScrollViewEx>(_trGrowth, ref _svGrowth, "Scroll_View_Package");
			BindControl<CustomGrid>(_trGrowth, ref _gridGrowth, "Grid_Package");
		}		
	}
	public override void BindUIEvents()
	{
		BindEvent(_buttonClose, BtnClick_Close);
		BindEvent(_toggleCheck_DoNotView, BtnClick_DoNotView);
		BindEvent(_buttonWithdraw, BtnClick_Withdraw);

		BindEvent(_buttonBuy_Normal[0], BtnClick_Buy_Normal1);
		BindEvent(_buttonBuy_Normal[1], BtnClick_Buy_Normal2);
		BindEvent(_buttonBuy_Normal[2], BtnClick_Buy_Normal3);

		BindEvent(_buttonBuy_Growth, BtnClick_Buy_Growth);
	}

	public override void Open()
	{
		base.Open();

		// Because of this reset, a callback given to OpenPackageType_TableInfo survives only if
		// that call comes after Open.
		_onCloseCallback = null;

		// Drops a re-enable still pending from an earlier session; the open-type call enables the
		// buttons itself.
		_timeEnableButton.Stop();
	}

	public override void CallbackClose()
	{
		base.CallbackClose();
	}

	public override void Close()
	{
		// The callback runs after the base close and before the lobby refresh; a null callback is
		// skipped.
		base.Close();

		if (_onCloseCallback != null)
		{
			_onCloseCallback();
		}

		// Asks the lobby form, when it is found, to refresh its package notice after every close.
		UILobbyMain notify_main = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if (notify_main != null)
		{
			notify_main.SetPackageNotify();
		}
	}

	public override void UpdateForm()
	{
		// Polled every form update; once the delay armed by a buy handler has passed, all buy
		// buttons are enabled again and the timer is stopped so this runs once per request.
		if (_timeEnableButton.CheckTime() == true)
		{
			// 팩키지 구매 가능하게.
			_SetAllBuyButtonEnable(true);

			_timeEnableButton.Stop();
		}
	}


	public void OpenPackageType(ePACKAGE_POPUP_TYPE type, int popup_index, COMMON_Type.OnCloseCallback closeCallback = null)
	{		
		// An unknown index gives a null entry, which the next call ignores without opening
		// anything.
		NrTablePopup_Info popup_info = NrTSingleton<TablePopup_Info>.Instance.GetInfo(popup_index);
		OpenPackageType_TableInfo(type, popup_info, closeCallback);
	}
	public void OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE type, NrTablePopup_Info popup_info, COMMON_Type.OnCloseCallback closeCallback = null)
	{
		// A null entry leaves type, callback and displayed content as they were.
		if (popup_info == null)
		{
			return;
		}

		_NowPackagePopupType = type;
		_onCloseCallback = closeCallback;

		_popup_info = popup_info;

		// Order matters: authored positions are restored, all buttons enabled and the
		// toggle/refund/today row shown, then the layout method hides or moves what it needs;
		// without the reset, buttons would stay where an earlier premium layout put them.
		_ResetAllBuyButtonPosition();
		_SetAllBuyButtonEnable(true);
		_SetAlreayPurchase(true);

		switch (type) 
		{
		case ePACKAGE_POPUP_TYPE.PREMIUM:
			{		
				_Open_Premium();
			}break;
		case ePACKAGE_POPUP_TYPE.DAYS_30:
			{
				_Open_30Day();	
			}break;
		case ePACKAGE_POPUP_TYPE.GROWTH:
			{
				_Open_Growth();								
			}break;
		// The package store reuses the premium layout.
		case ePACKAGE_POPUP_TYPE.PackageStore:
			{
				_Open_Premium();				
			}break;
		// Unknown types close the popup at once.
		default:
			{
				BtnClick_Close();
			}break;
		}		
	}

	/// <summary>
	/// Re-syncs after purchase state changes using the last entry: growth rebuilds in place,
	/// package store redraws the premium layout, and premium and 30-day close. Positions are not
	/// reset here, but the premium moves are absolute, so repeating them gives the same layout.
	/// </summary>
	public void ResetPackagePopupInfo()
	{
		// 팩키지 구매 가능하게.
		_SetAllBuyButtonEnable(true);
		// 구매중복 불가 해제
		_SetAlreayPurchase(true);

		_onCloseCallback = null;

		switch (_NowPackagePopupType)
		{
		case ePACKAGE_POPUP_TYPE.PREMIUM:
			{
				BtnClick_Close();
			}break;
		case ePACKAGE_POPUP_TYPE.DAYS_30:
			{
				BtnClick_Close();
			}break;
		case ePACKAGE_POPUP_TYPE.GROWTH:
			{
				_Open_Growth();								
			}break;
		case ePACKAGE_POPUP_TYPE.PackageStore:
			{
				_Open_Premium();				
			}break;
		default:
			{
				BtnClick_Close();
			}break;
		}	
	}

	// 일반상품
	void _Open_Premium()
	{
		// Slot i is filled from sell index i, and a slot whose store entry is missing is hidden.
		_trNormal.gameObject.SetActive(true);
		_trGrowth.gameObject.SetActive(false);

		// The texture file is the entry's image path, the platform postfix and ".assetbundle"; the
		// current texture is replaced only when the load returns one.
		string strTextureFileName_Temp = string.Format( "{0}{1}.assetbundle",
													_popup_info.strPopupImagePath,
													TsPlatform.GetPlatformPostfix());
		Texture2D textureCacheFile = ScreenUtility.GetTextureAtFile(strTextureFileName_Temp, _textureBundle_Normal);
		if (textureCacheFile != null)
		{
			_textureBundle_Normal.mainTexture = textureCacheFile;
		}

		_DoNotView = PackagePopupManager.Instance.IsPopup_View(ePACKAGE_POPUP_TYPE.PREMIUM);
		_toggleCheck_DoNotView.value = _DoNotView;

		NrTableItem_Store storeInfo = null;		
		Int32 show_count = 0;

		bool bRefundNotify = true;
		bool bUseStoreCost	 = false;

		// Slot i is indexed directly, so the entry's sell index array must have at most three
		// items.
		for (int i = 0; i < _popup_info.i32SellItemIndex.Length; ++i)
		{
			storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[i]);
			if (storeInfo == null)
			{
				_SetBuyButton(_buttonBuy_Normal[i], _labelBuy_Normal[i], null, false);
				continue;
			}


			_SetBuyButton(_buttonBuy_Normal[i], _labelBuy_Normal[i], storeInfo, true);		
			++show_count;

			// bRefundNotify stays true only if every found entry has a nonzero i16Refund_Notify,
			// while bUseStoreCost becomes true if any entry is store-cost; both feed
			// _SetRefundInfo.
			if (bRefundNotify == true)
			{
				if (storeInfo.i16Refund_Notify == 0)
				{
					bRefundNotify = false;
				}
			}

			if (bUseStoreCost == false)
			{
				if (storeInfo.IsStoreCost() == true)
				{
					bUseStoreCost = true;
				}
			}
		}

		_SetRefundInfo(bUseStoreCost, bRefundNotify);

		// 구매가 하나만 있을 때.
		if (show_count == 1)
		{
			// 가운데에 놓는다.. -.-;
			_buttonBuy_Normal[0].transform.localPosition = _vecButtonPosition[1];
		}
		else if (show_count == 2)
		{
			// show_count counts found entries, not their slots: one product moves slot 0 to the
			// middle position, two move slots 0 and 1 to the midpoints, and three keep the reset
			// positions.
			_buttonBuy_Normal[0].transform.localPosition = _vec2ButtonPosition[0];
			_buttonBuy_Normal[1].transform.localPosition = _vec2ButtonPosition[1];
		}
	}
	// 30일시 차감
	void _Open_30Day()
	{
		_trNormal.gameObject.SetActive(true);
		_trGrowth.gameObject.SetActive(false);

		// Preset text; _SetRefundInfo replaces it when a product is found, otherwise it remains.
		_labelWithdraw.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2280");

		PACKAGE_TYPE_INFO day30_Info = User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.DAYS_30);

		int remainDate = 0;
		// If a next 30-day package is already recorded and CheckEnablePeriod_30Day reports false,
		// the popup closes and the 30-day reward screen is shown instead; remainDate is not used
		// here.
		if (day30_Info.i32NextPackageID > 0 && User.Instance.PackageData.CheckEnablePeriod_30Day(ref remainDate) == false)
		{
			BtnClick_Close();
		
			// 30일존재 함.
			PackagePopupManager.Instance.Show_30DayReward();
			return;
		}

		string strTextureFileName_Temp = string.Format( "{0}{1}.assetbundle",
													_popup_info.strPopupImagePath,
													TsPlatform.GetPlatformPostfix());
		Texture2D textureCacheFile = ScreenUtility.GetTextureAtFile(strTextureFileName_Temp, _textureBundle_Normal);

		if (textureCacheFile != null)
		{
			_textureBundle_Normal.mainTexture = textureCacheFile;		
		}
		
		bool bRefundNotify = true;
		bool bUseStoreCost	 = false;

		ITEM_INFO firstRewardInfo = null;
		NrTableItem_Store storeInfo = null;	

		// Picks the first sell index whose store entry has a main or bonus item with attribute
		// 32768. Zero indices and missing entries are skipped, and the refund flags collect every
		// entry checked up to and including the chosen one.
		for (int i = 0; i < _popup_info.i32SellItemIndex.Length; ++i)
		{
			if (_popup_info.i32SellItemIndex[i] == 0)
			{
				continue;
			}

			storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[i]);

			if (storeInfo == null)
			{
				continue;
			}

			if (bRefundNotify == true)
			{
				if (storeInfo.i16Refund_Notify == 0)
				{
					bRefundNotify = false;
				}
			}

			if (bUseStoreCost == false)
			{
				if (storeInfo.IsStoreCost() == true)
				{
					bUseStoreCost = true;
				}
			}

			firstRewardInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeInfo.i32ItemUnique);
			
			if (firstRewardInfo != null && firstRewardInfo.IsItemAtb(32768L) == true)
			{
				// 구성 그룹이 있는 놈.
				break;
			}

			firstRewardInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeInfo.i32ItemUnique_Bonus);				

			if (firstRewardInfo != null && firstRewardInfo.IsItemAtb(32768L) == true)
			{
				// 구성 그룹이 있는 놈.
				break;
			}

			// Clearing both at the end of each pass means that after the loop they are non-null
			// only when a break happened.
			firstRewardInfo = null;
			storeInfo = null;
		}

		// With no match, all three slots are hidden and the refund text and toggle are left
		// unchanged.
		if (storeInfo == null || firstRewardInfo == null)
		{
			_SetBuyButton(_buttonBuy_Normal[0], _labelBuy_Normal[0], null, false);
			_SetBuyButton(_buttonBuy_Normal[1], _labelBuy_Normal[1], null, false);
			_SetBuyButton(_buttonBuy_Normal[2], _labelBuy_Normal[2], null, false);
			return;
		}

		_SetRefundInfo(bUseStoreCost, bRefundNotify);

		// Only the middle slot is shown, and all three are bound to the chosen entry.
		_SetBuyButton(_buttonBuy_Normal[0], _labelBuy_Normal[0], storeInfo, false);		
		_SetBuyButton(_buttonBuy_Normal[1], _labelBuy_Normal[1], storeInfo, true);
		_SetBuyButton(_buttonBuy_Normal[2], _labelBuy_Normal[2], storeInfo, false);

		_DoNotView = PackagePopupManager.Instance.IsPopup_View(ePACKAGE_POPUP_TYPE.DAYS_30);
		_toggleCheck_DoNotView.value = _DoNotView;
	}
	//히든
	void _Open_Growth()
	{
		_trNormal.gameObject.SetActive(false);
		_trGrowth.gameObject.SetActive(true);

		// Preset text; _SetRefundInfo replaces it when a product is found.
		_labelWithdraw.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2280");

		string strTextureFileName_Temp = string.Format( "{0}{1}.assetbundle",
													_popup_info.strPopupImagePath,
													TsPlatform.GetPlatformPostfix());
		Texture2D textureCacheFile = ScreenUtility.GetTextureAtFile(strTextureFileName_Temp, _textureBundle_Growth);

		if (textureCacheFile != null)
		{
			_textureBundle_Growth.mainTexture = textureCacheFile;			
		}

		_DoNotView = PackagePopupManager.Instance.IsPopup_View(ePACKAGE_POPUP_TYPE.GROWTH);
		_toggleCheck_DoNotView.value = _DoNotView;

		bool bRefundNotify = true;
		bool bUseStoreCost	 = false;

		ITEM_INFO firstRewardInfo = null;
		NrTableItem_Store storeInfo = null;	

		// Same selection as the 30-day layout, but the item attribute tested is 65536.
		for (int i = 0; i < _popup_info.i32SellItemIndex.Length; ++i)
		{
			if (_popup_info.i32SellItemIndex[i] == 0)
			{
				continue;
			}

			storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[i]);

			if (storeInfo == null)
			{
				continue;
			}

			if (bRefundNotify == true)
			{
				if (storeInfo.i16Refund_Notify == 0)
				{
					bRefundNotify = false;
				}
			}

			if (bUseStoreCost == false)
			{
				if (storeInfo.IsStoreCost() == true)
				{
					bUseStoreCost = true;
				}
			}

			firstRewardInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeInfo.i32ItemUnique);
			if (firstRewardInfo != null && firstRewardInfo.IsItemAtb(65536L) == true)
			{
				// 구성 그룹이 있는 놈.
				break;
			}

			firstRewardInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(storeInfo.i32ItemUnique_Bonus);				

			if (firstRewardInfo != null && firstRewardInfo.IsItemAtb(65536L) == true)
			{
				break;
			}

			firstRewardInfo = null;
			storeInfo = null;
		}

		// With no match only the buy button is hidden, and the grid keeps whatever rows an earlier
		// fill left.
		if (storeInfo == null || firstRewardInfo == null)
		{		
			_SetBuyButton(_buttonBuy_Growth, _labelBuy_Growth, null, false);
			return;
		}

		// The list is built from whichever item matched, which may be the bonus item.
		_SetGrowthRewardList(firstRewardInfo, storeInfo);
		
		_SetRefundInfo(bUseStoreCost, bRefundNotify);

		// When CheckPurchaseLimit returns false, the buy button is hidden and _SetAlreayPurchase
		// also hides the toggle, refund and today rows.
		bool bShow = User.Instance.PackageData.CheckPurchaseLimit(storeInfo.i32SellGroup);
		_SetBuyButton(_buttonBuy_Growth, _labelBuy_Growth, storeInfo, bShow);
		_SetAlreayPurchase(bShow);
	}

	void _SetBuyButton(UIButton button, UILabel label, NrTableItem_Store storeInfo, bool bShow)
	{
		// Hiding needs neither storeInfo nor label, so callers pass null for slots without a
		// product.
		if (bShow == false)
		{
			button.gameObject.SetActive(false);
			return;
		}

		button.gameObject.SetActive(true);

		if (storeInfo == null)
		{
			return;
		}

		if (button == null)
		{
			return;
		}		

		string strText = string.Empty;
		// The price field follows the billing type: Google uses cost_aos, IOS uses cost_ios, and
		// any other type uses cost_one; the text goes through money, then store formatting.
		if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
		{
			strText = StringUtility.ConvertStringToMoney(storeInfo.cost_aos);
		}
		else if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS)
		{
			strText = StringUtility.ConvertStringToMoney(storeInfo.cost_ios);
		}
		else
		{
			strText = StringUtility.ConvertStringToMoney(storeInfo.cost_one);
		}

		label.text = StringUtility.ConvertStringToStore(strText);

		// Per-product enable state, applied after OpenPackageType_TableInfo has enabled all
		// buttons.
		if (User.Instance.PackageData.CheckEnableProduct(storeInfo) == true)
		{
			button.isEnabled = true;
		}
		else
		{
			button.isEnabled = false;
		}
	}

	void _SetAlreayPurchase(bool enable)
	{
		// OpenPackageType_TableInfo calls this with true on every opening, so rows hidden by a
		// growth purchase limit reappear.
		_toggleCheck_DoNotView.gameObject.SetActive(enable);

		_buttonWithdraw.gameObject.SetActive(enable);
		_labelWithdraw.gameObject.SetActive(enable);

		_labelToday.gameObject.SetActive(enable);
	}

	void _SetGrowthRewardList(ITEM_INFO packItem, NrTableItem_Store storeInfo)
	{
		if (packItem == null)
		{
			return;
		}

		// The first call hands _listGrowth and the template to the grid; later calls remove as
		// many rows as _listGrowth holds before refilling.
		if (_gridGrowth.Initialize == false)
		{
			_gridGrowth.Init(_listGrowth, _objGrowthListItem);
		}
		else
		{
			_gridGrowth.RemoveRange(0, _listGrowth.Count);
		}

		// Resolves pack group code, then compose group, then pack item list; a missing step
		// returns with the grid left empty.
		NrTablePack_Compose_Group packGroupInfo = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(packItem.strPackGroupCode);
		if (packGroupInfo == null)
		{
			return;
		}

		CGroupPackItemInfo groupPackItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(packGroupInfo.strCompose_Group_Code);
		if (groupPackItemInfo == null)
		{
			return;
		}

		List<NrTablePackItemInfo> listPackItemInfo = groupPackItemInfo.GetListPackItemInfo();
		if (listPackItemInfo.Count < 1)
		{
			return;
		}

		PACKAGE_BUY_INFO buyInfo = User.Instance.PackageData.GetBuyInfo(storeInfo.i32SellGroup);	
		PACKAGE_TYPE_INFO typeInfo = User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.GROWTH);
		
		List<object> listTemp = new List<object>();

		// 첫 구매 정보.
		UIPackageGrowthListItem.PackageGrowthListItemInfo newItem0 = new UIPackageGrowthListItem.PackageGrowthListItemInfo();

		// Row 0 is the first-purchase reward: level 0, count taken from the store entry's item
		// number cast to int, and GET once a buy record exists for the sell group.
		newItem0.TargetLevel = 0;
		newItem0.RewardNum = (int)storeInfo.i64ItemNum;

		if (buyInfo == null)		
		{
			newItem0.RewardState = ePACKAGE_GROWTH_STATE.OPENED;
		}
		else
		{
			newItem0.RewardState = ePACKAGE_GROWTH_STATE.GET;
		}	

		listTemp.Add(newItem0);

		// Example: with i64LastGetInfo 10, next reward level 20 and leader level 25, rows with
		// terms 10, 20 and 30 become GET, RECEIVE and OPENED; at leader level 15 the 20 row is
		// OPENED. If nothing was ever bought (both values 0), every level row is OPENED.
		long targetLevel = User.Instance.PackageData.GetNextRewardLevel_Growth();

		int centerIndex = 0;
		for (int i = 0; i < listPackItemInfo.Count; ++i)
		{
			UIPackageGrowthListItem.PackageGrowthListItemInfo newItem = new UIPackageGrowthListItem.PackageGrowthListItemInfo();

			newItem.TargetLevel = listPackItemInfo[i].i32GetTerms;
			newItem.RewardNum = listPackItemInfo[i].i32ItemNum_Max;

			// 한번도 구매한 적이 없을 경우.
			if (typeInfo.i32NowPackageID == 0 && typeInfo.i64LastGetInfo == 0)
			{
				newItem.RewardState = ePACKAGE_GROWTH_STATE.OPENED;
			}
			else if (newItem.TargetLevel <= typeInfo.i64LastGetInfo)
			{
				// 지난번 정보보다 낮은 값들은 다 받은거.
				newItem.RewardState = ePACKAGE_GROWTH_STATE.GET;
			}
			// 다음 보상, 달성 조건 초과
			else if (newItem.TargetLevel == targetLevel && newItem.TargetLevel <= User.Instance.GetLeaderLevel())
			{
				newItem.RewardState = ePACKAGE_GROWTH_STATE.RECEIVE;		
				// Index into listPackItemInfo of the RECEIVE row; it stays 0 when no row
				// qualifies.
				centerIndex = i;
			}
			else
			{
				// 나머지 값들은 다 보상 오픈.
				newItem.RewardState = ePACKAGE_GROWTH_STATE.OPENED;
			}

			listTemp.Add(newItem);
		}

		if (_gridGrowth != null)
		{
			// The rows are inserted in one batch at the front, then the view centres on
			// centerIndex.
			_gridGrowth.InsertRange(0, listTemp);

			_gridGrowth.CenterOnTarget(centerIndex);
		}		
	}

	/// <summary>
	/// 차감 부분 셋팅.
	/// </summary>
	void _SetRefundInfo(bool bCost, bool bRefund)
	{
		// The withdraw link shows only when some product is store-cost; its text is 2228 when
		// every checked entry had a refund notify, otherwise 2280, and it is empty with no
		// store-cost product.
		_buttonWithdraw.gameObject.SetActive(bCost);

		if (bCost == false)
		{
			_labelWithdraw.text = string.Empty;
			return;
		}

		if (bRefund == true)
		{
			_labelWithdraw.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2228");
		}
		else
		{
			_labelWithdraw.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2280");
		}
	}
	//=========================================================================================
	//	Event 처리
	//=========================================================================================
	private void BtnClick_Close()
	{
		Close();
	}

	private void BtnClick_DoNotView()
	{
		// The _Open methods set _DoNotView before writing the toggle value, so a change event
		// raised by that write ends here without saving.
		if (_DoNotView == _toggleCheck_DoNotView.value)
		{
			// 바뀐게 없다.
			return;
		}

		// Saved under the current popup type.
		PackagePopupManager.Instance.SetPopup_View(_NowPackagePopupType, _toggleCheck_DoNotView.value);
		_DoNotView = _toggleCheck_DoNotView.value;
	}

	private void BtnClick_Withdraw()
	{
		// Opens the constant address through the platform operator with fixed flags.
		TsPlatform.Operator.OpenURL(_strWithdrawURL, null, true, true, false, true);
	}

	// 일반 1
	private void BtnClick_Buy_Normal1()
	{
		// In DAYS_30 mode each normal handler buys sell index 0; in PREMIUM mode slot n buys index
		// n as BASIC; in any other mode these handlers do nothing.
		if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.DAYS_30) 
		{
			_doProductBuy(0, ePACKAGE_TYPE.DAYS_30);
		}
		else if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.PREMIUM) 
		{
			_doProductBuy(0, ePACKAGE_TYPE.BASIC);		
		}
	}

	// 일반 2
	private void BtnClick_Buy_Normal2()
	{
		if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.DAYS_30) 
		{
			_doProductBuy(0, ePACKAGE_TYPE.DAYS_30);
		}
		else if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.PREMIUM)
		{
			_doProductBuy(1, ePACKAGE_TYPE.BASIC);
		}	
	}

	// 일반 3
	private void BtnClick_Buy_Normal3()
	{
		if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.DAYS_30)
		{
			_doProductBuy(0, ePACKAGE_TYPE.DAYS_30);
		}
		else if (_NowPackagePopupType == ePACKAGE_POPUP_TYPE.PREMIUM)
		{
			_doProductBuy(2, ePACKAGE_TYPE.BASIC);
		}		
	}

	// 성장
	private void BtnClick_Buy_Growth()
	{
		// Growth always buys sell index 0, and an existing buy record for its sell group makes it
		// show the buy-max notice instead.
		NrTableItem_Store storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[0]);

		if (storeInfo == null)
		{
			return;
		}

		PACKAGE_BUY_INFO buyInfo = User.Instance.PackageData.GetBuyInfo(storeInfo.i32SellGroup);
		if (buyInfo != null)
		{
			PackagePopupManager.Instance.ShowResultNotify(eRESULT.ERR_PACKAGE_BUY_MAX, ePACKAGE_TYPE.GROWTH);
			return;
		}
		else if (storeInfo.IsStoreCost() == true)
		{
			User.Instance.Send_GS_BILLING_INVENTORY_CHECK_REQ(storeInfo.i16Index, storeInfo.GetStorePid());	
		}
		else
		{
			User.Instance.Send_GS_PURCHASE_PRICE_REQ(storeInfo.i16Index, eSTORE_SELECT_WEAPON.POINT, ePACKAGE_TYPE.GROWTH, 1);			
		}

		// Sending disables every buy button for 2 seconds (see UpdateForm) and drops the close
		// callback.
		_SetAllBuyButtonEnable(false);

		// 연속으로 구매 방지용으로 2초 타이머 검.
		_timeEnableButton.Set(2.0f);
		_timeEnableButton.Play();

		_onCloseCallback = null;
	}

	private void _doProductBuy(int index, ePACKAGE_TYPE buyPackageType)
	{
		NrTableItem_Store storeInfo = null;

		// A 30-day purchase is refused when CheckEnablePeriod_30Day reports false, a BASIC one
		// when the sell group's purchase limit is reached; both show a result notice and send
		// nothing.
		if (buyPackageType == ePACKAGE_TYPE.DAYS_30)
		{
			storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[index]);

			int remainDate = 0;
			if (User.Instance.PackageData.CheckEnablePeriod_30Day(ref remainDate) == false)
			{
				PackagePopupManager.Instance.ShowResultNotify(eRESULT.ERR_PACKAGE_REMAIN_DATE, ePACKAGE_TYPE.DAYS_30);
				return;
			}
		}
		else if (buyPackageType == ePACKAGE_TYPE.BASIC)
		{
			storeInfo = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((Int16)_popup_info.i32SellItemIndex[index]);
			
			if (User.Instance.PackageData.CheckPurchaseLimit(storeInfo.i32SellGroup) == false)
			{
				PackagePopupManager.Instance.ShowResultNotify(eRESULT.ERR_PACKAGE_BUY_MAX, ePACKAGE_TYPE.BASIC);
				return;
			}
		}


		// Any other package type leaves storeInfo null and sends nothing.
		if (storeInfo == null)
		{
			return;
		}

		if (storeInfo.IsStoreCost() == true)
		{
			User.Instance.Send_GS_BILLING_INVENTORY_CHECK_REQ(storeInfo.i16Index, storeInfo.GetStorePid());	
		}
		else
		{
			User.Instance.Send_GS_PURCHASE_PRICE_REQ(storeInfo.i16Index, eSTORE_SELECT_WEAPON.POINT, buyPackageType, 1);			
		}

		_SetAllBuyButtonEnable(false);

		// 연속으로 구매 방지용으로 2초 타이머 검.
		_timeEnableButton.Set(2.0f);
		_timeEnableButton.Play();

		_onCloseCallback = null;
	}

	private void _SetAllBuyButtonEnable(bool bEnable)
	{
		// Covers the buttons of both panels, whichever one is active.
		_buttonBuy_Normal[0].isEnabled = bEnable;
		_buttonBuy_Normal[1].isEnabled = bEnable;
		_buttonBuy_Normal[2].isEnabled = bEnable;

		_buttonBuy_Growth.isEnabled = bEnable;
	}

	private void _ResetAllBuyButtonPosition()
	{
		// Restores the authored positions captured in BindUIControls.
		_buttonBuy_Normal[0].transform.localPosition = _vecButtonPosition[0];
		_buttonBuy_Normal[1].transform.localPosition = _vecButtonPosition[1];
		_buttonBuy_Normal[2].transform.localPosition = _vecButtonPosition[2];
	}
}
