using UnityEngine;

/// <summary>The glow on a weapon model strengthened far enough (grade and rank 5 and up): one effect object a step
/// of rank from 5 on, the highest reached shown.</summary>
public class ItemUpgradeEffect : MonoBehaviour
{
	public const byte FIRST_EFFECT_RANK = 5;

	public GameObject[] rankEffects = new GameObject[0];

	private byte _shownRank = 0;

	public byte ShownRank
	{
		get { return _shownRank; }
	}

	public void ShowEffect(byte itemRank)
	{
		_shownRank = itemRank;
		int index = itemRank - FIRST_EFFECT_RANK;
		if (index >= rankEffects.Length)
			index = rankEffects.Length - 1;
		for (int i = 0; i < rankEffects.Length; i++)
		{
			if (rankEffects[i] != null)
				rankEffects[i].SetActive(i == index);
		}
	}
}
