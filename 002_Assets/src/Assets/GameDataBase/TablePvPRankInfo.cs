/*
 * Loads PvP rank definitions and returns one by its battle rank number. Each row becomes an
 * NrTablePvPRankInfo holding point values, a mark, a reward group, and text and sprite keys. The
 * loaders all parse into a single dictionary in which the first row for a rank wins.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;

public class NrTablePvPRankInfo
{
    public int i32PvPBattleRank;
    public int i32PointPercent;
    public int i32PointRank;
    public byte byMark;
    public int reward_group;

    public string strTextKey = string.Empty;
    public string strGradeMarkSpriteName = string.Empty;

    public NrTablePvPRankInfo()
    { }

    /// <summary>
    /// Reads columns 0, 2 to 5, 7 and 8; columns 1 and 6 are skipped.
    /// </summary>
    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out i32PvPBattleRank);
        row.GetColumn(2, out i32PointPercent);
        row.GetColumn(3, out i32PointRank);
        row.GetColumn(4, out byMark);
        row.GetColumn(5, out reward_group);
        row.GetColumn(7, out strTextKey);
        row.GetColumn(8, out strGradeMarkSpriteName);
    }
}

public class TablePvPRankInfo : NrTSingleton<TablePvPRankInfo>
{
    /// <summary>
    /// Only LoadTXT reads and sets this flag. Load and LoadAsset parse again on every call, adding
    /// only ranks not yet present.
    /// </summary>
    bool _isLoaded = false;

	private Dictionary<int, NrTablePvPRankInfo> tableTablePvPRankInfoList = new Dictionary<int, NrTablePvPRankInfo>();

	TablePvPRankInfo()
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
            NrTablePvPRankInfo a_TablePvPRankInfo = new NrTablePvPRankInfo();
            a_TablePvPRankInfo.SetData(row);

            // A later row with a rank already stored is ignored, so the file's first definition of
            // each rank is the one used.
            if (tableTablePvPRankInfoList.ContainsKey(a_TablePvPRankInfo.i32PvPBattleRank) == false)
                tableTablePvPRankInfoList.Add(a_TablePvPRankInfo.i32PvPBattleRank, a_TablePvPRankInfo);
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

        _isLoaded = true;
    }

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
        {
            yield break;
        }

        NDataReader dr = new NDataReader();

        // Converts the bundle's main asset into the reader through MonoPatch. On error or a failed
        // conversion the coroutine ends without parsing or unloading the bundle.
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
        {
            yield break;
        }

        CommonParse(dr);

        www.assetBundle.Unload(false);

        // After a successful parse the coroutine yields true once, as its only value.
        yield return true;
    }

    public NrTablePvPRankInfo Get(int PvPBattleRank)
    {
        // An unknown rank gives null.
        if (false == tableTablePvPRankInfoList.ContainsKey(PvPBattleRank))
        {
            return null;
        }

        return tableTablePvPRankInfoList[PvPBattleRank];
    }
}
