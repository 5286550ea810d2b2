/*
 * Loads skill tree button positions for each constellation. Each row gives a tier count followed
 * by one 'x_y' text cell per tier, which SetData parses into a Vector2 array. CommonParse keeps
 * the first row per constellation key, and Get returns it or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using System.Runtime.InteropServices;
using System.Globalization;

using DarkTonic.MasterAudio;

/////////////////////////////////////////////////////////////////////////////////
/// have Table_SkillTree_ButtonPos dataMember 
public class NrTableSkillTree_ButtonPos
{
    public int ConstellationKey;
    public int TierCount;
    public Vector2[] ButtonPos;

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, out ConstellationKey);
        // Column 1 is skipped; column 2 gives how many position columns follow, starting at column
        // 3.
        row.GetColumn(2, out TierCount);

        string _tmp = string.Empty;
        ButtonPos = new Vector2[TierCount];

        string[] _tmpcode;
        for (int i = 0; i < TierCount; i++ )
        {
            row.GetColumn(i+3, ref _tmp);
            // Split on underscore and parsed with the invariant culture, so a dot is always the
            // decimal separator. Example: '12.5_-40' gives (12.5, -40).
            _tmpcode = _tmp.Split('_');
            // The Vector3 converts implicitly to Vector2, dropping its zero z.
            ButtonPos[i] = new Vector3(float.Parse(_tmpcode[0], CultureInfo.InvariantCulture), float.Parse(_tmpcode[1], CultureInfo.InvariantCulture));
        }
    }
}

public class TableSkillTree_ButtonPos : foundation.NrTSingleton<TableSkillTree_ButtonPos>
{
    private bool _isLoaded;

    private Dictionary<int, NrTableSkillTree_ButtonPos> m_DicSkillTreeButtonPos = new Dictionary<int, NrTableSkillTree_ButtonPos>();

    private TableSkillTree_ButtonPos() { }

	public bool Initialize()
    {
        return true;
    }
 
    void CommonParse(NDataReader dr)
    {
        if (false == dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableSkillTree_ButtonPos table = new NrTableSkillTree_ButtonPos();
            table.SetData(row);

            if (!m_DicSkillTreeButtonPos.ContainsKey(table.ConstellationKey))
                m_DicSkillTreeButtonPos.Add(table.ConstellationKey, table);
        }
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

    /// <summary>
    /// The argument is matched against ConstellationKey.
    /// </summary>
    public NrTableSkillTree_ButtonPos Get(int level)
    {
        if (!m_DicSkillTreeButtonPos.ContainsKey(level))
            return null;  

        return m_DicSkillTreeButtonPos[level];
    }
}
