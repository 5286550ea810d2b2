using System.Collections.Generic;

/// <summary>
/// One way a wave can come: the enemies that appear (EnemyInfo, one line of the wave file each),
/// the event scene it opens with and how the party moves to it.
/// </summary>
public class Wave
{
	public class EnemyInfo
	{
		public int INDEX;
		public Teldetec.COMMON.eENEMY_CREATE_TYPE CREATE_TYPE;
		public int ENEMY_KIND;
		public int ENEMY_COUNT;
		public int ENEMY_LEVEL;
		public int ENEMY_SKILL_LEVEL;
		public int SPAWN_CELL;
		public int ENEMY_CreateTime;
		public int ENEMY_ZONE_IDX;
		public string Drop_Item = string.Empty;
		public int DIE_INDEX;
		public int DIE_COUNT;
		public int[] PATROL_INDEX = new int[5];
		public int INVOKE_INDEX;
		public int INVOKE_TIME;
		public long ENEMY_HP;
	}

	public Teldetec.COMMON.eBattleRoomEventScene _eventType = Teldetec.COMMON.eBattleRoomEventScene.NONE;
	public Teldetec.COMMON.eWaveMoveType _waveMoveType = Teldetec.COMMON.eWaveMoveType.STAY;

	private List<EnemyInfo> _enemys = new List<EnemyInfo>();

	public int Count()
	{
		return _enemys.Count;
	}

	public EnemyInfo GetEnemyInfo(int index)
	{
		if (index < 0 || index >= _enemys.Count)
			return null;
		return _enemys[index];
	}

	public void AddEnemyInfo(EnemyInfo info)
	{
		_enemys.Add(info);
	}
}
