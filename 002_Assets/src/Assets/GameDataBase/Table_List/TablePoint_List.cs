/*
 * Loads a list of point categories and turns the first column of each row into an eTypePoint
 * value. Unlike the keyed tables, CommonParse appends every row to a list with no duplicate check,
 * and Get hands back that list. LoadTXT guards against a second parse, while Load and LoadAsset
 * append again each time they are called.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;

public class NrTablePoint_List
{ 
    public enum eTypePoint
    { 
        Scenario        = 0,
        DailyRaid       = 1,
        Raid            = 2,
        PVP             = 3,
        MAZE_BATTLE     = 4,
        DEPARAVITY_TEMPLE = 5,
        EXPEDITION = 6,
        GUILD_PVP  = 7,
        GUILD_DAYRAID = 8,
        ROULETTE  = 9,
        MAX
    };
    /// <summary>
    /// Stays MAX when column 0 holds none of the recognised names.
    /// </summary>
    public NrTablePoint_List.eTypePoint eType = NrTablePoint_List.eTypePoint.MAX;

    public NrTablePoint_List()
    { }

    public void SetData(NDataReader.Row row)
    {
        string str = string.Empty;
        row.GetColumn(0, out str);

        // Matching uses string.Equals, so case and spacing must match exactly. "scenario" is
        // tested on its own; the chain below finds no match for it, so the value set here stands.
        if (str.Equals("scenario"))
        {
            eType = NrTablePoint_List.eTypePoint.Scenario;
        }
        // Both "raid" and "worldRaid" map to Raid, so the two cannot be told apart afterwards.
        if (str.Equals("raid"))
        { 
            eType = NrTablePoint_List.eTypePoint.Raid;
        }
        else if (str.Equals("worldRaid"))
        {
            eType = NrTablePoint_List.eTypePoint.Raid;
        }
        else if (str.Equals("dayraid"))
        {
            eType = NrTablePoint_List.eTypePoint.DailyRaid;
        }
        else if (str.Equals("pvp"))
        {
            eType = NrTablePoint_List.eTypePoint.PVP;
        }
        else if (str.Equals("mazebattle"))
        {
            eType = NrTablePoint_List.eTypePoint.MAZE_BATTLE;
        }
        else if (str.Equals("depravitytemple"))
        {
            eType = NrTablePoint_List.eTypePoint.DEPARAVITY_TEMPLE;
        }
        else if (str.Equals("expedition"))
        {
            eType = NrTablePoint_List.eTypePoint.EXPEDITION;
        }
        else if (str.Equals("guildpvp"))
        {
            eType = NrTablePoint_List.eTypePoint.GUILD_PVP;
        }
        else if (str.Equals("guilddayraid"))
        {
            eType = NrTablePoint_List.eTypePoint.GUILD_DAYRAID;
        }
        else if (str.Equals("roulette"))
        {
            eType = NrTablePoint_List.eTypePoint.ROULETTE;
        }
    }
}

public class TablePoint_List : NrTSingleton<TablePoint_List>
{
    bool _isLoaded = false;
    List<NrTablePoint_List> _tablePoint_list = new List<NrTablePoint_List>();

    TablePoint_List()
    { }

    public bool Initialize()
    {
        return true;
    }

    public string LoadFromResource(string filename)
    {
        // Resolves "Mobile/ndt/" plus the file name through Resources and returns the TextAsset's
        // text for Load to parse.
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
            NrTablePoint_List getInfo = new NrTablePoint_List();
            getInfo.SetData(row);

            // Row order from the file is kept, and the same category can appear more than once.
            _tablePoint_list.Add(getInfo);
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

        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
        {
            yield break;
        }

        CommonParse(dr);

        // Unload(false) frees the bundle but keeps the objects already loaded from it; the early
        // exits above leave the bundle loaded.
        www.assetBundle.Unload(false);

        yield return true;
    }

    public List<NrTablePoint_List> Get()
    {
        // Returns the internal list itself, not a copy, so callers see later appends and their
        // edits change the table.
        return _tablePoint_list;
    }
}
