/*
 * Draws one row of a constellation skill list. SetGridData takes the row data from the second
 * element of the object array and sets the icon and name. It then shows a tier count that gets a
 * color tag, and reveals the max marker, when the count equals the maximum. The nested poolable
 * ConstellaionSkillInfo resets its fields each time it is acquired.
 */
using foundation;
using Teldetec.COMMON;
using Core.Memory;
using MelreLix;

using UnityEngine;

public class UIConstellation_List : MonoBehaviour
{
	[SerializeField]private UISprite _spIcon;
	[SerializeField]private UILabel _lbSKillName;
	[SerializeField]private UILabel _lbTierCount;
	[SerializeField]private Transform _tfTierMax;
	
	public class ConstellaionSkillInfo : IPoolable
	{
		public short TierMax;
		public short TierCount;
		public string IconName;
		public string SkillName;
		
		public void OnAcquire()
		{
			TierMax = 0;
			TierCount = 0;
			IconName = string.Empty;
			SkillName = string.Empty;
		}
		
		public void OnRelease()
		{
		}
	}

	public void SetGridData(object[] obj)
	{
		// Only index 1 is read. If that element is not a ConstellaionSkillInfo, the row is left
		// unchanged.
		ConstellaionSkillInfo skillInfo = obj[1] as ConstellaionSkillInfo;
		if (skillInfo == null)
			return;
		
		this._spIcon.spriteName = skillInfo.IconName;
		this._lbSKillName.text = skillInfo.SkillName;
		
		string countcolor = string.Empty;
		if (skillInfo.TierCount == skillInfo.TierMax)
		{
			countcolor = "[fbc432]";
			if (this._tfTierMax.gameObject.activeInHierarchy == false)
				this._tfTierMax.gameObject.SetActive(true);
		}
		else
		{
			if (this._tfTierMax.gameObject.activeInHierarchy == true)
				this._tfTierMax.gameObject.SetActive(false);
		}
		// A count of 3 with a maximum of 5 shows "3 / 5" with no tag, while 5 of 5 is prefixed
		// with the color tag.
		this._lbTierCount.text = StringBuilder.StringFormat("{0}{1} / {2}", new object[] { countcolor, skillInfo.TierCount, skillInfo.TierMax });
	}
}
