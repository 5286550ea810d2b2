/*
 * Drives one store tab button in a grid. SetGridData stores a StoreTabButtonInfo, links it back to
 * this button, and applies its click callback, text, new-mark and object name. SetSelectTab
 * switches the label colour and can turn the toggle on.
 */
using UnityEngine;
using Teldetec.COMMON;

public class UIStore_TabButton : MonoBehaviour
{
	public class StoreTabButtonInfo
	{
		public EventDelegate.Callback	OnClick;
		public eSTORE_TAP				eStoreTap		= eSTORE_TAP.MAX;
		public string					Text_Button;
		public bool						IsNewNotify		= false;

		public UIStore_TabButton		UIStoreTabButton;
	}

	[SerializeField]
	private 	UIButton		_btnTab = default(UIButton);

	[SerializeField]
	private		UIToggle		_tgTab = default(UIToggle);

	[SerializeField] 
	private 	UILabel			_lbText = default(UILabel);

	[SerializeField] 
	private 	UISprite		_spNewNotify = default(UISprite);

	private StoreTabButtonInfo  _storeTabButtonInfo = null;

	public eSTORE_TAP GetStoreTap()
	{
		// Requires SetGridData to have stored an info first.
		return _storeTabButtonInfo.eStoreTap;
	}

	public void SetSelectTab(bool isSelect)
	{
		// Selecting turns the toggle on, but deselecting never turns it off here; only the label
		// colour reverts.
		if(null != _tgTab && isSelect)
			_tgTab.value = true;

		if (isSelect)
		{
			_lbText.color = new Color(0.98039f, 247.0f / 255.0f, 223.0f / 255.0f);
		}
		else
		{
			_lbText.color = new Color(210.0f / 255.0f, 0.7254092f, 165.0f / 255.0f);
		}

	}

	public void SetGridData(object[] obj)
	{
		StoreTabButtonInfo info = obj[1] as StoreTabButtonInfo;
		if (null == info)
			return;

		_storeTabButtonInfo = info;
		info.UIStoreTabButton = this;
		_setTabButton(info);
	}

	private void _setTabButton(StoreTabButtonInfo clStoreTabButtonInfo)
	{
		_btnTab.onClick.Clear();
		_btnTab.onClick.Add(new EventDelegate(clStoreTabButtonInfo.OnClick));
		_lbText.text = clStoreTabButtonInfo.Text_Button;
		_lbText.color = new Color(210.0f / 255.0f, 0.7254092f, 165.0f / 255.0f);
		_spNewNotify.gameObject.SetActive(clStoreTabButtonInfo.IsNewNotify) ;
		
		// The name is "Button_Tab0" plus the tab's numeric value, so a value of 3 gives
		// "Button_Tab03".
		gameObject.name = MelreLix.StringBuilder.StringFormat("{0}{1}", "Button_Tab0", (int)clStoreTabButtonInfo.eStoreTap);
	}
}
