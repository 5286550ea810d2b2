using UnityEngine;
using Teldetec.COMMON;

/// <summary>A hero card of the constellation hero list ("Mobile/UI/Controls/Constellation_Hero"): the list's
/// grid hands it the hero it shows (SetGridData), and a click on it opens that hero's constellations.</summary>
public class UIHeroManagement_ConstellationCard : MonoBehaviour
{
	public delegate void DelegateClick(long i64HeroID);

	public class ConstellationCardInfo : Core.Memory.IPoolable
	{
		public HERO_SORT_DATA _HeroSortData = new HERO_SORT_DATA();
		public DelegateClick Click;
		public UIHeroManagement_ConstellationCard _objCard;

		public void OnAcquire()
		{
			_HeroSortData.Init();
			Click = null;
			_objCard = null;
		}

		public void OnRelease()
		{
		}
	}

	private ConstellationCardInfo _cardInfo = null;
	private int _iDataIndex = -1;

	public ConstellationCardInfo CardInfo
	{
		get { return _cardInfo; }
	}

	public int DataIndex
	{
		get { return _iDataIndex; }
	}

	// { data index, ConstellationCardInfo } from ScrollGrid.CustomGrid
	public void SetGridData(object[] obj)
	{
		ConstellationCardInfo info = obj[1] as ConstellationCardInfo;
		if (info == null)
			return;

		_iDataIndex = (int)obj[0];
		_cardInfo = info;
		info._objCard = this;
	}

	/// <summary>The card's button, for the tutorial that points at this hero.</summary>
	public GameObject Get_Tutorial_ButtonObject(int i32Kind)
	{
		if (_cardInfo == null || _cardInfo._HeroSortData.Kind != i32Kind)
			return null;
		return gameObject;
	}

	void OnClick()
	{
		if (_cardInfo != null && _cardInfo.Click != null)
			_cardInfo.Click(_cardInfo._HeroSortData.i64HeroID);
	}
}
