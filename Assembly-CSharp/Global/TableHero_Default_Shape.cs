using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The heroes' default shapes (ndt/char/hero_default_shape), by body attribute bits.</summary>
public class TableHero_Default_Shape : NrTSingleton<TableHero_Default_Shape>
{
	bool _isLoaded = false;
	List<NrTableHero_Default_Shape> _listTable = new List<NrTableHero_Default_Shape>();

	private TableHero_Default_Shape()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHero_Default_Shape kTable = new NrTableHero_Default_Shape();
			kTable.SetData(row);
			_listTable.Add(kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	/// <summary>The shape of the body that the character's attribute bits name (a character kind carries its body
	/// bits among its other attribute bits).</summary>
	public NrTableHero_Default_Shape Get(long i64CharAtb)
	{
		for (int i = 0; i < _listTable.Count; i++)
		{
			if (_listTable[i].i64CharAtb != 0 && (_listTable[i].i64CharAtb & i64CharAtb) == _listTable[i].i64CharAtb)
				return _listTable[i];
		}
		return null;
	}
}
