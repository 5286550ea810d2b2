using System.Collections.Generic;
using foundation;
using ValtaNix;

/// <summary>
/// Holds the wave files of the battles (ndt/&lt;WaveFilePath&gt;.ndt, named by the battle table).
/// Each [Table] row is one enemy line:
/// wave, variant, event scene, move type, index, create type, kind, count, level, skill level, spawn cell,
/// create time, zone, drop item, die index, die count, patrol 1-5, invoke index, invoke time, hp.
/// </summary>
public class WaveManager : NrTSingleton<WaveManager>
{
	private Dictionary<long, WaveUnit> _waveUnits = new Dictionary<long, WaveUnit>();

	private WaveManager()
	{
	}

	private static long MakeKey(int scenarioID, int mapID, int floorID, short difficulty)
	{
		return ((long)(scenarioID & 0xFFFF) << 48) | ((long)(mapID & 0xFFFF) << 32) | ((long)(floorID & 0xFFFF) << 16) | (long)(difficulty & 0xFFFF);
	}

	public bool LoadFile(int scenarioID, int mapID, int floorID, short difficulty, string filePath)
	{
		string rootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
		NDataReader dr = new NDataReader();
		if (!MonoPatch.Helper_TxtToGameData(rootPath, "ndt/" + filePath, ref dr))
			return false;

		return Load(scenarioID, mapID, floorID, difficulty, dr);
	}

	public bool Load(int scenarioID, int mapID, int floorID, short difficulty, NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return false;

		WaveUnit unit = new WaveUnit();
		foreach (NDataReader.Row row in dr)
		{
			int col = 0;
			int waveIndex = 0, variant = 0;
			row.GetColumn(col++, ref waveIndex);
			row.GetColumn(col++, ref variant);

			Wave wave = unit.GetOrAddWaveList(waveIndex).GetOrAddWave(variant);
			row.GetColumn(col++, ref wave._eventType);
			row.GetColumn(col++, ref wave._waveMoveType);

			Wave.EnemyInfo info = new Wave.EnemyInfo();
			row.GetColumn(col++, ref info.INDEX);
			row.GetColumn(col++, ref info.CREATE_TYPE);
			row.GetColumn(col++, ref info.ENEMY_KIND);
			row.GetColumn(col++, ref info.ENEMY_COUNT);
			row.GetColumn(col++, ref info.ENEMY_LEVEL);
			row.GetColumn(col++, ref info.ENEMY_SKILL_LEVEL);
			row.GetColumn(col++, ref info.SPAWN_CELL);
			row.GetColumn(col++, ref info.ENEMY_CreateTime);
			row.GetColumn(col++, ref info.ENEMY_ZONE_IDX);
			row.GetColumn(col++, ref info.Drop_Item);
			row.GetColumn(col++, ref info.DIE_INDEX);
			row.GetColumn(col++, ref info.DIE_COUNT);
			for (int i = 0; i < info.PATROL_INDEX.Length; ++i)
				row.GetColumn(col++, ref info.PATROL_INDEX[i]);
			row.GetColumn(col++, ref info.INVOKE_INDEX);
			row.GetColumn(col++, ref info.INVOKE_TIME);
			row.GetColumn(col++, ref info.ENEMY_HP);

			if (info.ENEMY_KIND > 0)
				wave.AddEnemyInfo(info);
		}

		_waveUnits[MakeKey(scenarioID, mapID, floorID, difficulty)] = unit;
		return true;
	}

	public WaveUnit GetWaveUnit(int scenarioID, int mapID, int floorID, short difficulty)
	{
		WaveUnit unit;
		if (_waveUnits.TryGetValue(MakeKey(scenarioID, mapID, floorID, difficulty), out unit))
			return unit;
		return null;
	}

	/// <summary>Hit points of all the bosses in the waves of the battle with the given battle table index.</summary>
	public long GetWaveBossHP(int battleIndex)
	{
		NrTableBattleInfo battleInfo = TableBattleInfo.Instance.GetBattleInfoByIndex((short)battleIndex);
		if (battleInfo == null)
			return 0;

		WaveUnit unit = GetWaveUnit(battleInfo.ScenarioID, battleInfo.MapID, battleInfo.FloorID, battleInfo.Difficulty_level);
		if (unit == null)
			return 0;

		long hp = 0;
		for (int i = 0; i < unit.WAVE_COUNT; ++i)
		{
			WaveList list = unit.GetWaveList(i);
			for (int j = 0; j < list.Count(); ++j)
			{
				Wave wave = list.GetWave(j);
				for (int k = 0; k < wave.Count(); ++k)
				{
					Wave.EnemyInfo info = wave.GetEnemyInfo(k);
					NrTableCharInfo charInfo = TableCharInfo.Instance.Get(info.ENEMY_KIND);
					if (charInfo != null && charInfo.IsBoss())
						hp += info.ENEMY_HP * info.ENEMY_COUNT;
				}
			}
		}
		return hp;
	}
}
