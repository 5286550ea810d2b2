/*
 * Manages a fixed pool of ten summon groups and eighty wait-load records, all built once in the
 * constructor and reset together by Init. Callers add entries to a group under an index of their
 * choosing, later flush that group to the WaveSystem with SummonEnemyCreate, and clear wait-load
 * records by index, kind and zone until IsEmptySummonEnemyWaitLoads reports none left.
 */
using System;
using Teldetec.Framework.Stage;
using UnityEngine;
internal class SummonCreateEnemyDataSystem
{
    public SummonCreateEnemyData[] SummonCreatEnemyDatas;
    public SummonEnemyWaitLoad[] SummonEnemyWaitLoads;
    public SummonCreateEnemyDataSystem(WaveSystem wavesystem)
    {
        SummonCreatEnemyDatas = new SummonCreateEnemyData[10];
        for (int i = 0; i < 10; ++i)
        {
            SummonCreatEnemyDatas[i] = new SummonCreateEnemyData(wavesystem);
        }
        SummonEnemyWaitLoads = new SummonEnemyWaitLoad[80];
        for (int j = 0; j < 80; j++)
        {
            SummonEnemyWaitLoads[j] = new SummonEnemyWaitLoad();
        }
    }
    public void Init()
    {
        for (int i = 0; i < 10; ++i)
        {
            SummonCreatEnemyDatas[i].Init();
        }
        for (int j = 0; j < 80; j++)
        {
            SummonEnemyWaitLoads[j].Init();
        }
    }
    /// <summary>
    /// Returns the first group whose INDEX is 0 or less, or null when all ten are claimed.
    /// </summary>
    public SummonCreateEnemyData EmptySummonCreateEnemyData()
    {
        for (int i = 0; i < 10; ++i)
        {
            if (SummonCreatEnemyDatas[i].INDEX <= 0)
                return SummonCreatEnemyDatas[i];
        }
        return null;
    }
    public SummonCreateEnemyData GetSummonCreateEnemyDataByIndex(int Index)
    {
        for (int i = 0; i < 10; ++i)
        {
            if (SummonCreatEnemyDatas[i].INDEX == Index)
                return SummonCreatEnemyDatas[i];
        }
        return null;
    }
    /// <summary>
    /// Reuses the group already keyed by index, else claims the first free one: the first call with
    /// 7 sets a free group's INDEX to 7 and later calls with 7 find it, while an eleventh distinct
    /// index with all ten claimed is dropped. With index 0 the lookup matches a free group directly
    /// and leaves it unclaimed.
    /// </summary>
    public void SummonCreateEnemySet(int index, Wave.EnemyInfo enemyInfo)
    {
        SummonCreateEnemyData item = GetSummonCreateEnemyDataByIndex(index);
        if (item == null)
        {
            item = EmptySummonCreateEnemyData();
            if (item != null)
                item.INDEX = index;
        }
        if (item == null)
            return;
        item.SummonEnemySet(enemyInfo);
    }
    public void SummonEnemyCreate(int index, int spawnindex)
    {
        SummonCreateEnemyData SummonCreateEnemyData = GetSummonCreateEnemyDataByIndex(index);
        if (SummonCreateEnemyData == null)
            return;
        SummonCreateEnemyData.SummonEnemyCreate(index, spawnindex, ref SummonEnemyWaitLoads);
    }
    /// <summary>
    /// Clears only the first record that matches all three values; without a match nothing changes.
    /// </summary>
    public void CheckSummonEnemyWaitLoad(int index, int kind, int zoneIndex)
    {
        for (int i = 0; i < 80; ++i)
        {
            if (SummonEnemyWaitLoads[i].Index == index && SummonEnemyWaitLoads[i].Kind == kind && SummonEnemyWaitLoads[i].Zone_Index == zoneIndex)
            {
                SummonEnemyWaitLoads[i].Init();
                break;
            }
        }
    }
    /// <summary>
    /// True only when every one of the 80 records has Kind 0.
    /// </summary>
    public bool IsEmptySummonEnemyWaitLoads()
    {
        for (int i = 0; i < 80; ++i)
        {
            if (SummonEnemyWaitLoads[i].IsEmpty() == false)
                return false;
        }
        return true;
    }
}
