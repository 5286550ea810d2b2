/*
 * Loads the challenge reward rows once and indexes them by reward index. While parsing, it tracks
 * the highest challenge phase seen, which GetMaxPhaseCount reports afterwards.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The daily challenge rewards (ndt/battle/raid/challenge_reward) by reward index; the highest phase of them
/// is the length of the challenge's progress bar.</summary>
public class TableChallenge_Reward : NrTSingleton<TableChallenge_Reward>
{
	bool _isLoaded = false;
	/// <summary>
	/// Stays 0 when the table is empty or never loads, so the phase count must be read after
	/// LoadTXT.
	/// </summary>
	int _i32MaxPhaseCount = 0;
	Dictionary<int, NrTableChallenge_Reward> _dicTable = new Dictionary<int, NrTableChallenge_Reward>();

	private TableChallenge_Reward()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableChallenge_Reward kTable = new NrTableChallenge_Reward();
			kTable.SetData(row);
			if (_dicTable.ContainsKey(kTable.i32RewardIndex))
				continue;

			_dicTable.Add(kTable.i32RewardIndex, kTable);
			// Only rows actually added count toward the maximum; a skipped duplicate index cannot
			// raise it. Phases 1, 3, 2 leave it at 3.
			if (kTable.i32ChallengePhase > _i32MaxPhaseCount)
				_i32MaxPhaseCount = kTable.i32ChallengePhase;
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableChallenge_Reward Get(int i32RewardIndex)
	{
		NrTableChallenge_Reward kTable;
		return _dicTable.TryGetValue(i32RewardIndex, out kTable) ? kTable : null;
	}

	public int GetMaxPhaseCount()
	{
		return _i32MaxPhaseCount;
	}
}
