/*
 * Loads rune slot rows and groups them by rune type to answer which slot positions exist and which
 * are open at a given summoner level. NrTableRuneSlot_Info.SetData converts the type text through
 * TableManager and reads the slot index and unlock level. CommonParse appends every row to the
 * list for its type, keeping duplicates in file order. GetRuneSlotInfo and
 * GetMaxSlotIndexByRuneType both scan one type's list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;

//////////////////////////////////////////////////////////////////////////////////////////////////////////
/// have Table_Rune_Slot_Info dataMember
public class NrTableRuneSlot_Info
{
    public Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType;
    public short i16SlotIndex;
    public short i16UnlockSummonerLevel;

    public void SetData(NDataReader.Row row)
    {
        string _tmp = string.Empty;

        row.GetColumn(0, ref _tmp);
        _tmp = _tmp.ToLower();

        eRuneType = foundation.NrTSingleton<TableManager>.Instance.GetRuneTypeByString(_tmp);
        row.GetColumn(1, ref i16SlotIndex);
        // Column 2 is skipped; the unlock level comes from column 3.
        row.GetColumn(3, ref i16UnlockSummonerLevel);
    }
}

public class TableRuneSlot_Info : foundation.NrTSingleton<TableRuneSlot_Info>
{
    private bool _isLoaded;

    /// <summary>
    /// Keyed by the rune type enum cast to int; each list keeps rows in the order they were parsed,
    /// duplicates included.
    /// </summary>
    private Dictionary<int, List<NrTableRuneSlot_Info>> m_DicRuneSlotInfo = new Dictionary<int, List<NrTableRuneSlot_Info>>();

    private TableRuneSlot_Info() { }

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
            NrTableRuneSlot_Info t = new NrTableRuneSlot_Info();
			t.SetData(row);
            
            // A list is created the first time a type appears, so every key maps to a list holding
            // at least one row.
            if (!m_DicRuneSlotInfo.ContainsKey((int)t.eRuneType))
            {
                List<NrTableRuneSlot_Info> listRune = new List<NrTableRuneSlot_Info>();
                m_DicRuneSlotInfo.Add((int)t.eRuneType, listRune);
            }
            m_DicRuneSlotInfo[(int)t.eRuneType].Add(t);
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

    public NrTableRuneSlot_Info GetRuneSlotInfo(Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType, short i16SlotIndex)
    {
        if (!m_DicRuneSlotInfo.ContainsKey((int)eRuneType))
            return null;

        // Linear scan; if two rows share a slot index the earlier row is returned, and null comes
        // back when the type or slot is absent.
        for (int i = 0; i < m_DicRuneSlotInfo[(int)eRuneType].Count; ++i)
        {
            if (i16SlotIndex == m_DicRuneSlotInfo[(int)eRuneType][i].i16SlotIndex)
                return m_DicRuneSlotInfo[(int)eRuneType][i];
        }
        return null;
    }

    /// <summary>
    /// Returns the highest slot index whose unlock level the user has reached, or 0 when the type
    /// is absent or no slot is unlocked. Example: rows (slot 1, level 1), (slot 2, level 10), (slot
    /// 3, level 20) with user level 15 give 2, since slot 3 fails the level check.
    /// </summary>
    public short GetMaxSlotIndexByRuneType(Teldetec.COMMON.COMMON_Type.eRUNETYPE eRuneType, short i16UserLevel)
    {
        short _i16Return = 0;

        if (!m_DicRuneSlotInfo.ContainsKey((int)eRuneType))
            return _i16Return;

        for (int i = 0; i < m_DicRuneSlotInfo[(int)eRuneType].Count; ++i)
        {
            if (i16UserLevel >= m_DicRuneSlotInfo[(int)eRuneType][i].i16UnlockSummonerLevel
                && m_DicRuneSlotInfo[(int)eRuneType][i].i16SlotIndex > _i16Return)
            {
                _i16Return = m_DicRuneSlotInfo[(int)eRuneType][i].i16SlotIndex;
            }
        }
        return _i16Return;
    }
}
