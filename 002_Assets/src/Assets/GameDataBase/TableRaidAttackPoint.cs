/*
 * Loads raid attack point data keyed by battle map, floor and position. Each entry holds a packed
 * list of nonzero point values. NrTableRaidAttackPoint.SetData reads the three keys, then scans
 * the remaining columns and keeps only nonzero values, in order; GetCount and GetPoint expose that
 * list. TableRaidAttackPoint files the records in a three-level dictionary, and
 * Get_RaidAttackPointInfo walks it, returning null at the first missing level.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;

public class NrTableRaidAttackPoint
{
    public long BattleMapID;
    public long FloorID;
    public long PosNumber;
    /// <summary>
    /// Number of nonzero points stored so far, which is also the next free slot in attackPoint.
    /// </summary>
    private short InMaxattackPoint = 0;

    /// <summary>
    /// Fixed capacity of 20 values; slots that are not filled stay 0.
    /// </summary>
    private int[] attackPoint = new int[20];

    public NrTableRaidAttackPoint()
    {
        InMaxattackPoint = 0;
        for (int i = 0; i < 20; ++i)attackPoint[i] = 0;
    }

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out BattleMapID);
        row.GetColumn(1, out FloorID);
        row.GetColumn(2, out PosNumber);

        int j = 3;
        int tempAttackPoint = 0;

        // Column j always equals i here, so this reads from column 3 to the last column. Zero
        // cells are skipped, which packs the values: columns 3 to 6 holding 5, 0, 7, 0 give
        // attackPoint [5, 7] and a count of 2.
        for (int i = j; i < row.ColumnCount; i++)
        {
            row.GetColumn((j++), out tempAttackPoint);
            if (tempAttackPoint == 0)continue;
            attackPoint[InMaxattackPoint] = tempAttackPoint;
            InMaxattackPoint++;
        }
    }

    public int GetCount()
    {
        return InMaxattackPoint;
    }

    public int GetPoint(int index)
    {
        // Indices above the count return 0; the positions filled by SetData are 0 up to GetCount()
        // minus 1.
        if (index > InMaxattackPoint)
        {
            return 0;
        }

        return attackPoint[index];
    }
}

public class TableRaidAttackPoint : NrTSingleton<TableRaidAttackPoint>
{
    bool _isLoaded = false;
    Dictionary<long, Dictionary<long, Dictionary<long, NrTableRaidAttackPoint>>> _tableRaidAttackPointList = new Dictionary<long, Dictionary<long, Dictionary<long, NrTableRaidAttackPoint>>>();

    TableRaidAttackPoint()
    { }

    public bool Initialize()
    {
        return true;
    }

    public string LoadFromResource(string filename)
    {
        string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
        Object o = Resources.Load(path);
        TextAsset tex = o as TextAsset;
        return tex.text;
    }

    private void CommonParse(NDataReader dr)
    {
        if (dr.BeginSection("[Table]") == false)
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableRaidAttackPoint a_table = new NrTableRaidAttackPoint();
            a_table.SetData(row);

            // The inner floor and position dictionaries are created the first time a map or floor
            // key appears.
            if (!_tableRaidAttackPointList.ContainsKey(a_table.BattleMapID))
            {
                Dictionary<long, Dictionary<long, NrTableRaidAttackPoint>> tableFloor = new Dictionary<long, Dictionary<long, NrTableRaidAttackPoint>>();
                _tableRaidAttackPointList.Add(a_table.BattleMapID, tableFloor);
            }

            if (!_tableRaidAttackPointList[a_table.BattleMapID].ContainsKey(a_table.FloorID))
            {
                Dictionary<long, NrTableRaidAttackPoint> tableFloor = new Dictionary<long, NrTableRaidAttackPoint>();
                _tableRaidAttackPointList[a_table.BattleMapID].Add(a_table.FloorID, tableFloor);
            }
            
            // When two rows share map, floor and position, the first is kept.
            if (!_tableRaidAttackPointList[a_table.BattleMapID][a_table.FloorID].ContainsKey(a_table.PosNumber))
            {
                
                _tableRaidAttackPointList[a_table.BattleMapID][a_table.FloorID].Add(a_table.PosNumber, a_table);
            }
        }
    }

    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        if (dr.LoadFrom(LoadFromResource(filename)) == false)
        {
            return;
        }

        CommonParse(dr);
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        // Set even when MonoPatch fails, so a second LoadTXT call does nothing.
        _isLoaded = true;
    }

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
        {
            yield break;
        }

        NDataReader dr = new NDataReader();

        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
        {
            yield break;
        }

        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTableRaidAttackPoint Get_RaidAttackPointInfo(long mapID, long Floor_id, long PosNum)
    {
        // Each level is checked in turn, so a missing map, floor or position all give null.
        if (false == _tableRaidAttackPointList.ContainsKey(mapID))
        {
            return null;
        }

        if (false == _tableRaidAttackPointList[mapID].ContainsKey(Floor_id))
        {
            return null;
        }

        if (false == _tableRaidAttackPointList[mapID][Floor_id].ContainsKey(PosNum))
        {
            return null;
        }
        return _tableRaidAttackPointList[mapID][Floor_id][PosNum];
    }
}
