using UnityEngine;
using Teldetec.COMMON;

/// <summary>A hero card of the skill hero list: the list's grid hands it the hero it shows (SetGridData),
/// and a click on it opens that hero's skills.</summary>
public class UIHeroManagement_HeroSkillCard : MonoBehaviour
{
	public delegate void DelegateClick(long i64HeroID);

	public class HeroSkillCardInfo : Core.Memory.IPoolable
	{
		public HERO_SORT_DATA _HeroSortData = new HERO_SORT_DATA();
		public DelegateClick Click;
		public UIHeroManagement_HeroSkillCard _objHeroSkillCard;

		public void OnAcquire()
		{
			_HeroSortData.Init();
			Click = null;
			_objHeroSkillCard = null;
		}

		public void OnRelease()
		{
		}
	}

	private HeroSkillCardInfo _cardInfo = null;

	public HeroSkillCardInfo CardInfo
	{
		get { return _cardInfo; }
	}

	// { data index, HeroSkillCardInfo } from ScrollGrid.CustomGrid
	public void SetGridData(object[] obj)
	{
		HeroSkillCardInfo info = obj[1] as HeroSkillCardInfo;
		if (info == null)
			return;

		_cardInfo = info;
		info._objHeroSkillCard = this;
	}

	public int GetHeroKind()
	{
		return _cardInfo != null ? _cardInfo._HeroSortData.Kind : 0;
	}

	/// <summary>The hero card object itself (what a tutorial points at).</summary>
	public GameObject GetSoldierCard()
	{
		return gameObject;
	}

	void OnClick()
	{
		if (_cardInfo != null && _cardInfo.Click != null)
			_cardInfo.Click(_cardInfo._HeroSortData.i64HeroID);
	}
}
