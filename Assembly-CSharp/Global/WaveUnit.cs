using System.Collections.Generic;

/// <summary>All waves of one battle (scenario, map, floor, difficulty), in the order they come.</summary>
public class WaveUnit
{
	private List<WaveList> _waveLists = new List<WaveList>();

	public int WAVE_COUNT
	{
		get { return _waveLists.Count; }
	}

	public WaveList GetWaveList(int index)
	{
		if (index < 0 || index >= _waveLists.Count)
			return null;
		return _waveLists[index];
	}

	public WaveList GetOrAddWaveList(int index)
	{
		while (_waveLists.Count <= index)
			_waveLists.Add(new WaveList());
		return _waveLists[index];
	}
}
