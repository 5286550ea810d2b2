/*
 * Holds passive skill records keyed by their skill unique value and returns them by that key.
 * Three loaders feed the same CommonParse. Load reads a TextAsset under Resources, LoadTXT goes
 * through MonoPatch once per singleton, and LoadAsset is a coroutine that reads an asset bundle's
 * main object.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections;
using System.Collections.Generic;

public class TablePassive_Info : NrTSingleton<TablePassive_Info>
{
    bool _isLoaded = false;
    private Dictionary<short, NrTablePassive_Info> TableTablePassive_InfoList = new Dictionary<short, NrTablePassive_Info>();

    TablePassive_Info()
    { }

    public bool Initialize()
    {
        return true;
    }

    public string LoadFromResource(string filename)
    {
        // Builds the Resources path "Mobile/ndt/" followed by the file name and returns the loaded
        // TextAsset's text.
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
            NrTablePassive_Info a_TablePassive_Info = new NrTablePassive_Info();
            a_TablePassive_Info.SetData(row);

            // The first row for a skill unique wins and later duplicates are skipped. Because of
            // this, repeated Load or LoadAsset calls do not replace keys already present.
            if (TableTablePassive_InfoList.ContainsKey(a_TablePassive_Info.siSkillUnique) == false)
                TableTablePassive_InfoList.Add(a_TablePassive_Info.siSkillUnique, a_TablePassive_Info);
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

        // On error or a failed conversion the coroutine ends early, without parsing and without
        // unloading the bundle.
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);

        if (!_convertResult)
        {
            yield break;
        }

        CommonParse(dr);

        // Unloading with false frees the bundle's data while keeping the objects already loaded
        // from it.
        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTablePassive_Info Get(short kind)
    {
        // A kind of 0 always returns null, even if a row with that key was loaded.
        if (0 == kind)
        {
            return null;
        }

        if (false == TableTablePassive_InfoList.ContainsKey(kind))
        {
            return null;
        }

        return TableTablePassive_InfoList[kind];
    }
}
