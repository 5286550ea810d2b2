using System.Collections.Generic;

/// <summary>The ways one wave of a battle can come; WaveSystem picks one of them at random.</summary>
public class WaveList
{
	private List<Wave> _waves = new List<Wave>();

	public int Count()
	{
		return _waves.Count;
	}

	public Wave GetWave(int index)
	{
		if (index < 0 || index >= _waves.Count)
			return null;
		return _waves[index];
	}

	public Wave GetOrAddWave(int index)
	{
		while (_waves.Count <= index)
			_waves.Add(new Wave());
		return _waves[index];
	}
}
