using System.Collections.Generic;

/// <summary>An actor's aggro table: how much aggro each other actor (by char unique) has built on it; the monster
/// AI turns on the biggest (or smallest) and drops actors that are gone.</summary>
public class Aggressive
{
	Dictionary<long, float> _dicAggro = new Dictionary<long, float>();

	public void ClearAll()
	{
		_dicAggro.Clear();
	}

	public void ClearUnique(long i64CharUnique)
	{
		_dicAggro.Remove(i64CharUnique);
	}

	/// <summary>Adds aggro from the actor.</summary>
	public void Set(long i64CharUnique, float fAggro)
	{
		float fValue;
		_dicAggro.TryGetValue(i64CharUnique, out fValue);
		_dicAggro[i64CharUnique] = fValue + fAggro;
	}

	public float GetAggroValue(long i64CharUnique)
	{
		float fValue;
		return _dicAggro.TryGetValue(i64CharUnique, out fValue) ? fValue : 0f;
	}

	/// <summary>The actor with the most aggro (0: none).</summary>
	public long BigUnique
	{
		get
		{
			long unique = 0;
			float best = float.MinValue;
			foreach (KeyValuePair<long, float> pair in _dicAggro)
			{
				if (pair.Value > best)
				{
					best = pair.Value;
					unique = pair.Key;
				}
			}
			return unique;
		}
	}

	/// <summary>The actor with the least aggro (0: none).</summary>
	public long SmallUnique
	{
		get
		{
			long unique = 0;
			float least = float.MaxValue;
			foreach (KeyValuePair<long, float> pair in _dicAggro)
			{
				if (pair.Value < least)
				{
					least = pair.Value;
					unique = pair.Key;
				}
			}
			return unique;
		}
	}
}
