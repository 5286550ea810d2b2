using System.Collections.Generic;

/// <summary>The animations of one character (rows of charaniinfo with one char key): name and length in seconds.</summary>
public class NrTableCharAniInfo
{
	public string charKey = string.Empty;
	Dictionary<string, float> _dicAniTime = new Dictionary<string, float>();

	public void AddAnimation(string strAniName, float fTime)
	{
		_dicAniTime[strAniName] = fTime;
	}

	public bool IsAnimation(string strAniName)
	{
		return strAniName != null && _dicAniTime.ContainsKey(strAniName);
	}

	/// <summary>Length of the animation in seconds; 0 when the character has none of that name.</summary>
	public float AniTime(string strAniName)
	{
		float fTime;
		if (strAniName != null && _dicAniTime.TryGetValue(strAniName, out fTime))
			return fTime;
		return 0f;
	}
}
