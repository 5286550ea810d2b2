/*
 * Loads PvP reward rows keyed by a unique id and also tracks the highest battle count among them.
 * CommonParse adds each new id and raises _i32MaxBattleCount when that row's count is larger.
 * GetMaxBattleCount reports this value, so it only has meaning after a load.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;

public class NrTablePvPRewardInfo
{
    public int i32Unique;
    public int i32BattleCount;
    public int i32ItemUnique;
    public short i16ItemCount;

    public NrTablePvPRewardInfo()
    { }

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out i32Unique);
        row.GetColumn(1, out i32BattleCount);
        row.GetColumn(2, out i32ItemUnique);
        row.GetColumn(3, out i16ItemCount);
    }
}

public class TablePvPRewardInfo : NrTSingleton<TablePvPRewardInfo>
{
    bool _isLoaded = false;

    /// <summary>
    /// Starts at 0 and only ever grows, so it stays 0 if every row has a count of 0 or less. Rows
    /// with counts 10, 30 and 20 leave it at 30, and reloading never lowers it.
    /// </summary>
    private int _i32MaxBattleCount;

	private Dictionary<int, NrTablePvPRewardInfo> tableTablePvPRewardInfoList = new Dictionary<int, NrTablePvPRewardInfo>();

	TablePvPRewardInfo()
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
            NrTablePvPRewardInfo a_TablePvPRewardInfo = new NrTablePvPRewardInfo();
            a_TablePvPRewardInfo.SetData(row);

            if (tableTablePvPRewardInfoList.ContainsKey(a_TablePvPRewardInfo.i32Unique) == false)
            {
                tableTablePvPRewardInfoList.Add(a_TablePvPRewardInfo.i32Unique, a_TablePvPRewardInfo);

                // Only rows actually added take part, so a duplicate id's battle count is ignored
                // even when it is larger.
                if (_i32MaxBattleCount < a_TablePvPRewardInfo.i32BattleCount)
                {
                    _i32MaxBattleCount = a_TablePvPRewardInfo.i32BattleCount;
                }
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

        // LoadTXT marks the table loaded even when MonoPatch fails, so a later call will not
        // retry.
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

        // Unload(false) frees the bundle while keeping the objects already loaded from it; the
        // early exits above skip this step.
        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTablePvPRewardInfo Get(int Unique)
    {
        // Returns null for an id that was never loaded.
        if (false == tableTablePvPRewardInfoList.ContainsKey(Unique))
        {
            return null;
        }

        return tableTablePvPRewardInfoList[Unique];
    }

    public int GetMaxBattleCount()
    {
        return _i32MaxBattleCount;
    }
}
