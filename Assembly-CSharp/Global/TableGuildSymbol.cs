using System.Collections.Generic;
using UnityEngine;
using foundation;
using ValtaNix;

// Guild symbol table: per symbol type, the sprite names (mark, outline, pattern) or hex colours by unique index.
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

	private Dictionary<GuildSymbolType, List<UIGuildSymbolData>> m_SymbolList = new Dictionary<GuildSymbolType, List<UIGuildSymbolData>>();

	private TableGuildSymbol()
	{}

	public bool Initialize()
	{
		return true;
	}

	public void Load(string filename)
	{
		TextAsset textAsset = Resources.Load(MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename)) as TextAsset;
		if (textAsset == null)
			return;

		NDataReader dr = new NDataReader();
		if (dr.LoadFrom(textAsset.text) == false || dr.BeginSection("[Table]") == false)
			return;

		foreach (var row in dr)
		{
			int iType = 0;
			UIGuildSymbolData data = new UIGuildSymbolData();
			row.GetColumn(0, ref iType);
			row.GetColumn(1, ref data.byUniqueIndex);
			row.GetColumn(2, ref data.strData);
			AddData((GuildSymbolType)iType, data.byUniqueIndex, data.strData);
		}
	}

	public void AddData(GuildSymbolType eType, byte byUniqueIndex, string strData)
	{
		UIGuildSymbolData data = new UIGuildSymbolData();
		data.eGuildSymbolType = eType;
		data.byUniqueIndex = byUniqueIndex;
		data.strData = strData;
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
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].byUniqueIndex == byUniqueIndex)
					return list[i].strData;
			}
		}
		return string.Empty;
	}
}
