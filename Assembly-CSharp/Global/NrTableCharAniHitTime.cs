using System.Collections.Generic;
using ValtaNix;

/// <summary>The hit times of one character's animations (char_hittime, one row an animation, key charKey):
/// how many seconds into the animation the blow lands.</summary>
public class NrTableCharAniHitTime
{
	public enum eCOLUMN
	{
		eCharKey,
		eAniName,
		eHitTime,
	}

	public string charKey = string.Empty;
	Dictionary<string, float> _dicHitTime = new Dictionary<string, float>();

	public void SetData(NDataReader.Row row)
	{
		string strAniName = string.Empty;
		float fHitTime = 0f;
		row.GetColumn((int)eCOLUMN.eCharKey, ref charKey);
		row.GetColumn((int)eCOLUMN.eAniName, ref strAniName);
		row.GetColumn((int)eCOLUMN.eHitTime, ref fHitTime);
		AddHitTime(strAniName, fHitTime);
	}

	public void AddHitTime(string strAniName, float fHitTime)
	{
		_dicHitTime[strAniName.ToLower()] = fHitTime;
	}

	/// <summary>The hit time of the animation, 0 where the table names none.</summary>
	public float HitTime(string strAniName)
	{
		float fHitTime;
		if (strAniName != null && _dicHitTime.TryGetValue(strAniName.ToLower(), out fHitTime))
			return fHitTime;
		return 0f;
	}
}
