/*
 * Records, for each wave index, which enemy characters the wave spawned and which enemy groups
 * wait to spawn after enough of them die. AfterCreateEnemyDataSystem holds 20 per-wave slots and
 * one shared list of 80 wait-load entries. WaveSystemCreateEnemySet registers spawned characters
 * and AfterCreateEnemySet queues a pending group. WaveCreateEnemyConditionChangeSet records a
 * death and releases each group whose death threshold is met. A released group is handed to
 * WaveSystem.PushAfterCreateEnemy and gets one wait-load entry per enemy, which
 * CheckAfterEnemyWaitLoad clears one at a time. A slot is free while its key field is zero or
 * below, so Init makes every slot reusable.
 */
using UnityEngine;
using Teldetec.COMMON;


/// <summary>
/// Pending enemy group. KIND above zero marks the slot in use, and DIE_COUNT is the number of
/// deaths in its wave that releases the group.
/// </summary>
class AfterEnemy
{
	public int KIND = 0;
	public eENEMY_CREATE_TYPE CREATE_TYPE = eENEMY_CREATE_TYPE.WAVE;
	public int LEVEL = 0;
	public int SKILL_LEVEL = 0;
	public int SPAWN_CELL = 0;
	public int CreateTime = 0;
	public int ENEMY_COUNT = 0;
	public string Drop_Item;
	public int DIE_COUNT = 0;
	public int INDEX = 0;
	public int ZONE_INDEX = 0;

	/// <summary>
	/// Frees the slot by zeroing KIND. ZONE_INDEX and CREATE_TYPE keep their values until
	/// AfterEnemySet overwrites them, and IsZoneEnemyChar skips them while KIND is zero.
	/// </summary>
	public void Init()
	{
		KIND = 0;
		LEVEL = 0;
		SKILL_LEVEL = 0;
		SPAWN_CELL = 0;
		CreateTime = 0;
		Drop_Item = string.Empty;
		DIE_COUNT = 0;
		ENEMY_COUNT = 0;
		INDEX = 0;
	}
}

/// <summary>
/// One enemy of a released group that is still waiting. Kind 0 means the entry is free, so a
/// released group with KIND 0 could never fill one.
/// </summary>
class AfterEnemyWaitLoad
{
	public int	Kind;
	public int	Zone_Index;
	public int	Index;

	public AfterEnemyWaitLoad()
	{
		Init();
	}

	public void Init()
	{
		Kind = 0;
		Zone_Index = 0;
		Index = 0;
	}

	public bool IsEmpty()
	{
		if ( Kind == 0 )
			return true;

		return false;
	}
}
/// <summary>
/// One character a wave spawned. CharUnique 0 marks a free slot, and bDeath records that its death
/// was already counted.
/// </summary>
public class WaveCreateEnemy
{
	public long CharUnique = 0;
	public bool bDeath = false;

	public WaveCreateEnemy()
	{
		CharUnique = 0;
		bDeath = false;
	}

	public void Init()
	{
		CharUnique = 0;
		bDeath = false;
	}
}

/// <summary>
/// Per-wave state: up to 80 spawned characters and up to 5 pending groups, tied to one wave by
/// INDEX.
/// </summary>
class AfterCreateEnemyData
{
	public int			INDEX = 0;
	public WaveSystem	m_wavesystem = null;
	public WaveCreateEnemy[]	WaveEnemyChar = new WaveCreateEnemy[80];
	public AfterEnemy[]			_AfterEnemy = new AfterEnemy[5];

	public AfterCreateEnemyData( WaveSystem wavesystem )
	{
		m_wavesystem = wavesystem;

		for ( int i = 0; i < 5; ++i )
			_AfterEnemy[i] = new AfterEnemy();

		for ( int i = 0; i < 80; ++i )
			WaveEnemyChar[i] = new WaveCreateEnemy();
	}

	public void Init()
	{
		INDEX = 0;

		for ( int i = 0; i < 5; ++i )
			_AfterEnemy[i].Init();

		for ( int i = 0; i < 80; ++i )
			WaveEnemyChar[i].Init();
	}

	public AfterEnemy EmptyAfterEnemy()
	{
		for ( int i = 0; i < 5; ++i )
		{
			if ( 0 >= _AfterEnemy[i].KIND )
				return _AfterEnemy[i];
		}

		return null;
	}

	public WaveCreateEnemy EmptyWaveEnemyChar()
	{
		for ( int i = 0; i < 80; ++i )
		{
			if ( 0 >= WaveEnemyChar[i].CharUnique )
				return WaveEnemyChar[i];
		}

		return null;
	}

	public bool IsWaveEnemyChar( long CharUnique )
	{
		for ( int i = 0; i < 80; ++i )
		{
			if ( CharUnique == WaveEnemyChar[i].CharUnique )
				return true;
		}

		return false;
	}

	public bool IsZoneEnemyChar( int _ZONE_INDEX  )
	{

		for ( int i = 0; i < 5; ++i )
		{
			if ( 0 >= _AfterEnemy[i].KIND )
				continue;

			if ( _AfterEnemy[i].ZONE_INDEX == _ZONE_INDEX )
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Ignores a character that is already listed, and drops it when all 80 slots are taken. A
	/// CharUnique of 0 matches a free slot and so is never stored.
	/// </summary>
	public void WaveCreateEnemySet( long CharUnique )
	{
		if ( IsWaveEnemyChar( CharUnique ) )
			return;

		WaveCreateEnemy ENEMY = EmptyWaveEnemyChar();
		if ( null == ENEMY )
			return;

		ENEMY.CharUnique = CharUnique;		
	}

	public void AfterEnemySet( Wave.EnemyInfo enemyInfo )
	{
		AfterEnemy AE = EmptyAfterEnemy();
		if (AE == null)
		{
			return;
		}	

		AE.INDEX = enemyInfo.INDEX;
		AE.CREATE_TYPE = enemyInfo.CREATE_TYPE;
		AE.KIND = enemyInfo.ENEMY_KIND;
		AE.LEVEL = enemyInfo.ENEMY_LEVEL;
		AE.SKILL_LEVEL = enemyInfo.ENEMY_SKILL_LEVEL;
		AE.SPAWN_CELL = enemyInfo.SPAWN_CELL;
		AE.CreateTime = enemyInfo.ENEMY_CreateTime;
		AE.Drop_Item = enemyInfo.Drop_Item;
		AE.ENEMY_COUNT = enemyInfo.ENEMY_COUNT;
		AE.DIE_COUNT = enemyInfo.DIE_COUNT;
		AE.ZONE_INDEX = enemyInfo.ENEMY_ZONE_IDX;
	}

	/// <summary>
	/// Marks the character dead only once, then counts every death so far in this wave. It releases
	/// each pending group whose DIE_COUNT is at most that count. Example: with DIE_COUNT 3 and
	/// ENEMY_COUNT 2, the third distinct registered death fills two free wait-load entries, pushes
	/// the group and frees its slot. An unknown character or a repeated death changes nothing.
	/// </summary>
	public void WaveCreateEnemyConditionChange( long CharUnique, ref AfterEnemyWaitLoad[] afterEnemyWaitLoads )
	{
		bool bFind = false;
		for ( int i = 0; i < 80; ++i )
		{
			if ( WaveEnemyChar[i].CharUnique == CharUnique )
			{
				if ( WaveEnemyChar[i].bDeath )
					return;

				WaveEnemyChar[i].bDeath = true;
				bFind = true;
				break;
			}
		}

		if (!bFind)
			return;

		int deathCnt = 0;
		for ( int i = 0; i < 80; ++i )
		{
			if ( WaveEnemyChar[i].bDeath )
				++deathCnt;
		}

		for ( int i = 0; i < 5; ++i )
		{
			if ( 0 >= _AfterEnemy[i].KIND )
				continue;

			if ( _AfterEnemy[i].DIE_COUNT <= deathCnt )
			{
				for ( int j = 0; j < _AfterEnemy[i].ENEMY_COUNT; ++j )
				{
					for ( int k = 0; k < afterEnemyWaitLoads.Length; ++k )
					{
						// If no wait-load entry is free, that enemy gets no entry, but the group
						// is still pushed below.
						if ( afterEnemyWaitLoads[k].IsEmpty()  )
						{
							afterEnemyWaitLoads[k].Kind = _AfterEnemy[i].KIND;
							afterEnemyWaitLoads[k].Index = _AfterEnemy[i].INDEX;
							afterEnemyWaitLoads[k].Zone_Index = _AfterEnemy[i].ZONE_INDEX;
							break;
						}
					}
				}

				m_wavesystem.PushAfterCreateEnemy(_AfterEnemy[i].INDEX, _AfterEnemy[i].KIND, _AfterEnemy[i].LEVEL, _AfterEnemy[i].SKILL_LEVEL, _AfterEnemy[i].SPAWN_CELL, _AfterEnemy[i].ENEMY_COUNT, _AfterEnemy[i].CreateTime, _AfterEnemy[i].ZONE_INDEX, _AfterEnemy[i].Drop_Item, _AfterEnemy[i].CREATE_TYPE);
				_AfterEnemy[i].Init();
			}
		}
	}
}

class AfterCreateEnemyDataSystem
{
	public AfterCreateEnemyData[] AfterCreatEnemyDatas;
	public AfterEnemyWaitLoad[]	AfterEnemyWaitLoads;

	public AfterCreateEnemyDataSystem( WaveSystem wavesystem )
	{
		AfterCreatEnemyDatas = new AfterCreateEnemyData[20];
		for ( int i = 0; i < 20; ++i )
		{
			AfterCreatEnemyDatas[i] = new AfterCreateEnemyData(wavesystem);
		}

		AfterEnemyWaitLoads = new AfterEnemyWaitLoad[80];
		for ( int i = 0; i < AfterEnemyWaitLoads.Length; ++i )
		{
			AfterEnemyWaitLoads[i] = new AfterEnemyWaitLoad();
		}
	}

	public void Init()
	{
		for ( int i = 0; i < 20; ++i )
		{
			AfterCreatEnemyDatas[i].Init();
		}

		for ( int i = 0; i < AfterEnemyWaitLoads.Length; ++i )
		{
			AfterEnemyWaitLoads[i].Init();
		}
	}

	public AfterCreateEnemyData EmptyAfterCreateEnemyData()
	{
		for ( int i = 0; i < 20; ++i )
		{
			if ( 0 >= AfterCreatEnemyDatas[i].INDEX )
				return AfterCreatEnemyDatas[i];
		}

		return null;
	}

	public AfterCreateEnemyData GetAfterCreateEnemyDataByIndex( int Index )
	{
		for ( int i = 0; i < 20; ++i )
		{
			if ( AfterCreatEnemyDatas[i].INDEX == Index )
				return AfterCreatEnemyDatas[i];
		}

		return null;
	}

	/// <summary>
	/// Finds the slot for this wave index or claims a free one. The group is dropped when all 20
	/// slots are taken or the wave already has 5 pending groups.
	/// </summary>
	public void AfterCreateEnemySet( int index, Wave.EnemyInfo enemyInfo )
	{
		AfterCreateEnemyData ACED = GetAfterCreateEnemyDataByIndex(index);
		if (ACED == null)
        {
            ACED = EmptyAfterCreateEnemyData();
            if ( null != ACED )
                ACED.INDEX = index;
        }

		if ( null == ACED )
        {
			return;
        }
         
		ACED.AfterEnemySet( enemyInfo );
	}

	public void WaveSystemCreateEnemySet( int Index, long CharUnique )
	{
		AfterCreateEnemyData ACED = GetAfterCreateEnemyDataByIndex(Index);
        if (ACED == null)
        {
            ACED = EmptyAfterCreateEnemyData();
            if ( null != ACED )
                ACED.INDEX = Index;
        }

		if ( null == ACED )
       {
			return;
        }
        
		ACED.WaveCreateEnemySet(CharUnique);
	}

	/// <summary>
	/// Checks only waves that are already registered; this call never claims a slot.
	/// </summary>
	public void WaveCreateEnemyConditionChangeSet( int Index, long CharUnique )
	{
		AfterCreateEnemyData ACED = GetAfterCreateEnemyDataByIndex(Index);
		if ( null == ACED )
			return;

		ACED.WaveCreateEnemyConditionChange(CharUnique, ref AfterEnemyWaitLoads);
	}

	/// <summary>
	/// Clears only the first matching entry. A group released with ENEMY_COUNT 2 therefore needs
	/// two calls before IsEmptyAfterEnemyWaitLoads can report true.
	/// </summary>
	public void CheckAfterEnemyWaitLoad( int index
		, int kind
		, int zoneIndex
		)
	{
		for ( int i = 0; i < AfterEnemyWaitLoads.Length; ++i )
		{
			if ( AfterEnemyWaitLoads[i].Index == index
				&& AfterEnemyWaitLoads[i].Kind == kind
				&& AfterEnemyWaitLoads[i].Zone_Index == zoneIndex
				)
			{
				AfterEnemyWaitLoads[i].Init();
				break;
			}
		}
	}

	/// <summary>
	/// True when any in-use wave slot still holds a pending group for the zone.
	/// </summary>
	public bool IsCreateZoneEnemy( int currentZone )
	{
		for ( int i = 0; i < 20; ++i )
		{
			if ( 0 >= AfterCreatEnemyDatas[i].INDEX )
				continue;

			AfterCreateEnemyData ACED = AfterCreatEnemyDatas[i];
			if ( ACED.IsZoneEnemyChar( currentZone ) )
				return true;
		}

		return false;
	}

	public bool IsEmptyAfterEnemyWaitLoads()
	{
		for ( int i = 0; i < AfterEnemyWaitLoads.Length; ++i )
		{
			if ( !AfterEnemyWaitLoads[i].IsEmpty() )
				return false;
		}

		return true;
	}
}
