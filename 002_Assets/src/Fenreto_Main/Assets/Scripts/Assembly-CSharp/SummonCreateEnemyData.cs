/*
 * Collects up to five pending summon-enemy entries for one summon group and hands them to a
 * WaveSystem in one batch. SummonEnemySet copies a wave EnemyInfo into the first free slot, and
 * SummonEnemyCreate pushes all five slots and resets them. INDEX is the group's key inside
 * SummonCreateEnemyDataSystem, where 0 or less marks the group as free.
 */
using Teldetec.Framework.Stage;
using UnityEngine;
internal class SummonCreateEnemyData
{
    public int INDEX;
    public SummonEnemy[] _SummonEnemy = new SummonEnemy[5];
    public WaveSystem m_wavesystem;
    public SummonCreateEnemyData(WaveSystem wavesystem)
    {
        m_wavesystem = wavesystem;
        for (int i = 0; i < 5; ++i)
        {
            _SummonEnemy[i] = new SummonEnemy();
        }
    }
    public void Init()
    {
        INDEX = 0;
        for (int i = 0; i < 5; ++i)
        {
            _SummonEnemy[i].Init();
        }
    }
    /// <summary>
    /// A slot counts as free while KIND is 0 or less; returns null when all five hold an enemy.
    /// </summary>
    public SummonEnemy EmptySummonEnemy()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (_SummonEnemy[i].KIND <= 0)
                return _SummonEnemy[i];
        }
        return null;
    }
    public void SummonEnemySet(Wave.EnemyInfo enemyInfo)
    {
        SummonEnemy emptySummonEnemy = EmptySummonEnemy();
        // With no free slot the entry is dropped without any signal to the caller.
        if (emptySummonEnemy == null)
            return;
        emptySummonEnemy.INDEX = enemyInfo.INDEX;
        emptySummonEnemy.CREATE_TYPE = enemyInfo.CREATE_TYPE;
        emptySummonEnemy.KIND = enemyInfo.ENEMY_KIND;
        emptySummonEnemy.LEVEL = enemyInfo.ENEMY_LEVEL;
        emptySummonEnemy.SKILL_LEVEL = enemyInfo.ENEMY_SKILL_LEVEL;
        emptySummonEnemy.SPAWN_CELL = enemyInfo.SPAWN_CELL;
        emptySummonEnemy.CreateTime = enemyInfo.ENEMY_CreateTime;
        emptySummonEnemy.Drop_Item = enemyInfo.Drop_Item;
        emptySummonEnemy.ENEMY_COUNT = enemyInfo.ENEMY_COUNT;
        emptySummonEnemy.ZONE_INDEX = enemyInfo.ENEMY_ZONE_IDX;
    }
    /// <summary>
    /// Passes the caller's spawnindex for every slot in place of the stored SPAWN_CELL and resets
    /// each slot after pushing it; the group's own INDEX is left as is, so the group stays claimed
    /// until Init.
    /// </summary>
    public void SummonEnemyCreate(int summonIndex, int spawnindex, ref SummonEnemyWaitLoad[] summonEnemyWaitLoads)
    {
        for (int i = 0; i < 5; ++i)
        {
            m_wavesystem.PushAfterCreateEnemy(_SummonEnemy[i].INDEX, _SummonEnemy[i].KIND, _SummonEnemy[i].LEVEL, _SummonEnemy[i].SKILL_LEVEL, spawnindex, _SummonEnemy[i].ENEMY_COUNT, _SummonEnemy[i].CreateTime, _SummonEnemy[i].ZONE_INDEX, _SummonEnemy[i].Drop_Item, _SummonEnemy[i].CREATE_TYPE);
            _SummonEnemy[i].Init();
        }
    }
}
