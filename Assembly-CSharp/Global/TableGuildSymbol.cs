/*
 * Loads the symbol rows once and files each one, through AddData, into a list for its type in file
 * order. The UI then walks a type's list by position with GetListCnt and GetUIData, or looks up
 * data by unique index with GetData. AddData is public, so entries can also be added outside the
 * file load.
 */
using System.Collections.Generic;
using foundation;
using ValtaNix;

// Guild symbol table (ndt/guild/guild_pattern): per symbol type, the sprite names (mark, outline, pattern) or hex colours by unique index.
// Rows of the [Table] section: type, unique index, data.
public class TableGuildSymbol : NrTSingleton<TableGuildSymbol>
{
	public enum GuildSymbolType
	{
		ST_None = 0,
		ST_Mark,
		ST_MarkColor,
		ST_Outline,
		ST_OutlineColor,
		ST_Pattern,
		ST_PatternColor,
	}

	bool _isLoaded = false;
	private Dictionary<GuildSymbolType, List<UIGuildSymbolData>> m_SymbolList = new Dictionary<GuildSymbolType, List<UIGuildSymbolData>>();

	private TableGuildSymbol()
	{}

	public bool Initialize()
	{
		return true;
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				int iType = 0;
				byte byUniqueIndex = 0;
				string strData = string.Empty;
				row.GetColumn(0, ref iType);
				row.GetColumn(1, ref byUniqueIndex);
				row.GetColumn(2, ref strData);
				// The type number is cast without a range check, so a number outside the enum gets
				// a list of its own.
				AddData((GuildSymbolType)iType, byUniqueIndex, strData);
			}
		}

		_isLoaded = true;
	}

	public void AddData(GuildSymbolType eType, byte byUniqueIndex, string strData)
	{
		UIGuildSymbolData data = new UIGuildSymbolData();
		data.eGuildSymbolType = eType;
		data.byUniqueIndex = byUniqueIndex;
		data.strData = strData;
		// Mark, outline and pattern rows hold sprite names, so bSprite is false for the three
		// colour types.
		data.bSprite = eType == GuildSymbolType.ST_Mark || eType == GuildSymbolType.ST_Outline || eType == GuildSymbolType.ST_Pattern;

		List<UIGuildSymbolData> list;
		if (!m_SymbolList.TryGetValue(eType, out list))
		{
			list = new List<UIGuildSymbolData>();
			m_SymbolList.Add(eType, list);
		}
		list.Add(data);
	}

	public int GetListCnt(GuildSymbolType eType)
	{
		List<UIGuildSymbolData> list;
		return m_SymbolList.TryGetValue(eType, out list) ? list.Count : 0;
	}

	public bool GetUIData(GuildSymbolType eType, int index, ref UIGuildSymbolData data)
	{
		List<UIGuildSymbolData> list;
		// Returns false and leaves data untouched for an unknown type or for an index outside the
		// list.
		if (!m_SymbolList.TryGetValue(eType, out list) || index < 0 || index >= list.Count)
			return false;

		data = list[index];
		return true;
	}

	public string GetData(GuildSymbolType eType, byte byUniqueIndex)
	{
		List<UIGuildSymbolData> list;
		if (m_SymbolList.TryGetValue(eType, out list))
		{
			// Scans in file order and returns the first entry with that unique index; an empty
			// string means no match was found.
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].byUniqueIndex == byUniqueIndex)
					return list[i].strData;
			}
		}
		return string.Empty;
	}
}
