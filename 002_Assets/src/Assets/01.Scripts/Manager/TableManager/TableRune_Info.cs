/*
 * Loads the main rune table keyed by rune unique id and gives each rune an attribute bitmask that
 * can be tested and edited. NrTableRune_Info.SetData reads names, icon, type, skill code, grade,
 * three parameters, explanations, compose probability, prices and an attribute string.
 * TableManager turns the type and skill text into enums, and AtbManger turns the attribute text
 * into a long mask. TableRune_Info's loaders feed CommonParse, which keeps the first row per id
 * for GetRuneInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;

//////////////////////////////////////////////////////////////////////////////////
/// have Table_Rune_Info dataMember
public class NrTableRune_Info
{
	public int i32RuneUnique;
    public Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType;
    public Teldetec.COMMON.COMMON_Type.eSummonerSkillCode eSkillCode;
    public byte iGrade;
    public string strTextTypeName = string.Empty;
    public string strTextKeyName = string.Empty;
    public string strIconFile = string.Empty;
    /// <summary>
    /// Always three values, filled from columns 8 to 10.
    /// </summary>
    public float[] fParam = new float[3];
    public string strTextTypeExplain = string.Empty;
    public string strTextKeyExplain = string.Empty;
    public float fComposeProb;
    public long i64SellPrice;
    public long i64SubtractPrice;
	public long i64Atb;

	public void SetData(NDataReader.Row row)
	{
		// Reused for the type, skill code and attribute columns; each GetColumn overwrites it
		// before use.
		string _tmp = string.Empty;

		row.GetColumn(0, out i32RuneUnique);
		row.GetColumn(1, ref strTextTypeName);
        row.GetColumn(2, ref strTextKeyName);
        row.GetColumn(3, ref strIconFile);

        // Column 4 is not read; columns 5 and 6 are lowercased before their TableManager lookups.
        row.GetColumn(5, ref _tmp);
        _tmp = _tmp.ToLower();
		eRuneType = foundation.NrTSingleton<TableManager>.Instance.GetRuneTypeByString(_tmp);
        row.GetColumn(6, ref _tmp);
        _tmp = _tmp.ToLower();
		eSkillCode = foundation.NrTSingleton<TableManager>.Instance.GetSummonerSkillCodeByString(_tmp);

        row.GetColumn(7, ref iGrade);
		row.GetColumn(8, ref fParam[0]);
		row.GetColumn(9, ref fParam[1]);
		row.GetColumn(10, ref fParam[2]);
        row.GetColumn(11, ref strTextTypeExplain);
        row.GetColumn(12, ref strTextKeyExplain);

        row.GetColumn(13, ref fComposeProb);
        row.GetColumn(14, ref i64SellPrice);
        row.GetColumn(15, ref i64SubtractPrice);

		row.GetColumn(16, ref _tmp);
		// The attribute text becomes the bitmask that IsRuneAtb, SetRuneAtb and DelRuneAtb operate
		// on.
		i64Atb = foundation.NrTSingleton<AtbManger>.Instance.GetRuneAtbValue(_tmp);
    }

	public bool IsRuneAtb( long _i64Atb )
    {
        // True when any bit of the given mask is set. Example: with i64Atb = 6 (bits 1 and 2), a
        // mask of 4 gives true and a mask of 9 gives false.
        return (0L != (this.i64Atb & _i64Atb)) ? true : false;
    }

    public void SetRuneAtb( long _i64Atb )
    {
        // When called on an object returned by GetRuneInfo, the change is seen by every later
        // caller, since the table hands out the stored instance.
        this.i64Atb |= _i64Atb;
    }

    public void DelRuneAtb( long _i64Atb )
    {
        // Clears only the bits in the mask; for example 6 with mask 2 leaves 4.
        this.i64Atb &= ~_i64Atb;
    }
}

public class TableRune_Info : foundation.NrTSingleton<TableRune_Info>
{
    private bool _isLoaded;

    private Dictionary<int, NrTableRune_Info> m_DicRuneInfo = new Dictionary<int, NrTableRune_Info>();

    private TableRune_Info() { }

	public bool Initialize()
	{
		return true;
	}

    public string LoadFromResource(string filename)
    {
        string resourcePath = MelreLix.StringBuilder.StringFormat("Mobile/ndt/Rune/{0}", filename);		
		TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
        string str = textAsset.text;
        return str;
    }

    void CommonParse( NDataReader dr )
    {
        if (false == dr.BeginSection("[Table]")) {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableRune_Info t = new NrTableRune_Info();
			t.SetData(row);

            if (!m_DicRuneInfo.ContainsKey(t.i32RuneUnique))
                m_DicRuneInfo.Add(t.i32RuneUnique, t);
        }
    }

    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();
        if (false == dr.LoadFrom(LoadFromResource(filename)))
        {
            return;
        }
        CommonParse(dr);
    }

	public void LoadTXT(string strRootPath, string filepath)
    {
        if (this._isLoaded)
            return;

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        this._isLoaded = true;
    }

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
            yield break;

        NDataReader dr = new NDataReader();
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
        if (!_convertResult)
            yield break;
 
        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTableRune_Info GetRuneInfo(int i32RuneUnique)
    {
        if (!m_DicRuneInfo.ContainsKey(i32RuneUnique))
            return null;

        return m_DicRuneInfo[i32RuneUnique];
    }
}
