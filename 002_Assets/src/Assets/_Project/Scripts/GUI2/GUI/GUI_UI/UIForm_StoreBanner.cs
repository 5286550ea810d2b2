/*
 * Shows one store banner in a grid cell. SetGridData takes the cell index and a BannerInfo, then
 * loads the image from the banner table row named by Unique. It also rebinds the button, so a
 * click passes that row's target item index to the info's callback.
 */
using foundation;
using UnityEngine;

public class UIStoreBanner : MonoBehaviour
{
	public class BannerInfo
	{
		public short						Unique; //(key column in  tableitem_storebanner)
		public DelegateClick				OnClickBanner;
		public UIStoreBanner				Banner;
	}

	public delegate void		DelegateClick(short itemindex);

	[SerializeField]
	private 	UITexture 		_uiTexture = default(UITexture);

	[SerializeField] 
	private 	UIButton		_btnClick  = default(UIButton);
 
	private DelegateClick		_onClickBanner = null;
	private int					_iGridIndex = 0;
	private Teldetec.COMMON.eSTORE_TAP	_eStoreTap;
	private short					_Target_ItemIndex;

	public DelegateClick ClickBanner
	{
		set { _onClickBanner = value; }
	}

	public int GridIndex{ get { return _iGridIndex; } }

	public void SetGridData(object[] obj)
	{
		// obj[0] must hold a boxed int and is stored even when obj[1] is not a BannerInfo; in that
		// case nothing else changes.
		_iGridIndex = (int)obj[0];
		BannerInfo info = obj[1] as BannerInfo;
		if (null == info)
			return;

		info.Banner = this;
		_LoadImage(info.Unique);
		// Clearing first keeps a reused cell from stacking handlers left by earlier data.
		_btnClick.onClick.Clear();
		_btnClick.onClick.Add(new EventDelegate(_onClickCenterOnCard));
		_onClickBanner = info.OnClickBanner;
	}

	private void _LoadImage(short unique)
	{
		NrTableItem_StoreBanner kTableItem = NrTSingleton<TableItem_StoreBanner>.Instance.GetStoreBanner(unique);
		
		// With no table row, the texture, tab and target index keep their earlier values.
		if(kTableItem != null)
		{
			string strImagePath = kTableItem.ImagePath;
			string strBannerBundlePath=MelreLix.StringBuilder.StringFormat("{0}{1}{2}.assetbundle", "bundle/ui_image/bg/", strImagePath, TsPlatform.GetPlatformPostfix());
			Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(strBannerBundlePath, _uiTexture, null);

			if(texture != null)
			{
				_uiTexture.mainTexture=texture;
			}

			_eStoreTap = kTableItem.eStoreTap;
			_Target_ItemIndex = kTableItem.Target_ItemIndex;
		}
	}

	void _onClickCenterOnCard()
	{
		if (null != _onClickBanner)
			_onClickBanner(_Target_ItemIndex);
	}
}
