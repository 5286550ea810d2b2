using System.Collections.Generic;
using ValtaNix;

/// <summary>The hero list (ndt/char/hero_list), keyed by hero code (TableCharInfo.Get_HeroCodeTypeByKind).
/// Columns: hero code, text group, text key.</summary>
public class TableHeroList : foundation.NrTSingleton<TableHeroList>
{
	private bool _isLoaded = false;
	private Dictionary<string, NrTableHeroList> _dicHeroList = new Dictionary<string, NrTableHeroList>(System.StringComparer.OrdinalIgnoreCase);   // callers ask by the char key, lower-cased or as written

	private TableHeroList() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableHeroList info = new NrTableHeroList();
				if (!row.GetColumn(0, ref info.HeroCode))
					continue;
				row.GetColumn(1, ref info.Text_type_name);
				row.GetColumn(2, ref info.Text_key_name);
				_dicHeroList[info.HeroCode] = info;
			}
		}

		_isLoaded = true;
	}

	public NrTableHeroList Get(string heroCode)
	{
		NrTableHeroList info;
		if (heroCode != null && _dicHeroList.TryGetValue(heroCode, out info))
			return info;
		return null;
	}
}
