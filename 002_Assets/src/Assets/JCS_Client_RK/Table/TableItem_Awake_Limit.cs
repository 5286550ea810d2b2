/*
 * Loads the maximum awake level for each item grade into a dictionary read by GetItemLimit, which
 * TableItem_Awake.IsItemAwake uses.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
using foundation;

public class NrTableItem_Awake_Limit
{
	public byte   byItemGrade;
	public byte   byMaxAwakeLevel;

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn(0, ref byItemGrade);
        row.GetColumn(1, ref byMaxAwakeLevel);
    }
}

public class TableItem_Awake_Limit : NrTSingleton<TableItem_Awake_Limit>
{
	private bool			_isLoaded = false;
    private Dictionary<byte, NrTableItem_Awake_Limit> m_DicItemAwakeGroup = new Dictionary<byte, NrTableItem_Awake_Limit>();

    TableItem_Awake_Limit()
    {
    }

	public bool Initialize()
	{
		return true;
	}

	private void CommonParse(NDataReader dr)
	{
		if (false == dr.BeginSection("[Table]"))
			return;

		foreach(NDataReader.Row row in dr)
		{
			NrTableItem_Awake_Limit _Item_Awake = new NrTableItem_Awake_Limit();
			_Item_Awake.SetData(row);

			// Only the first row for a grade is kept; later rows with the same grade are dropped
			// without a message.
			if (false == m_DicItemAwakeGroup.ContainsKey(_Item_Awake.byItemGrade))
				m_DicItemAwakeGroup.Add(_Item_Awake.byItemGrade, _Item_Awake);
		}
	}


	/// <summary>
	/// Parses only once; _isLoaded is set even if MonoPatch fails to convert the file, so there is
	/// no retry.
	/// </summary>
	public void LoadTXT(string strRootPath, string filepath)
	{
		if (true == _isLoaded)
			return;

		NDataReader dr = new NDataReader();

		if (true == MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	public byte GetItemLimit(byte byItemGrade)
	{
		if (m_DicItemAwakeGroup.ContainsKey(byItemGrade))
		{
            return m_DicItemAwakeGroup[byItemGrade].byMaxAwakeLevel;
			
		}

		// An unknown grade gives 0, which makes IsItemAwake report every level as unable to
		// awaken.
		return 0;

	}
}
