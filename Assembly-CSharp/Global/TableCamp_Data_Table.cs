/*
 * Reads the camp grade table once and maps each grade to its row. GetCampDataTable returns that
 * row or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The training camp grades (ndt/camp_data_table) by grade.</summary>
public class TableCamp_Data_Table : NrTSingleton<TableCamp_Data_Table>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableCamp_Data_Table> _dicTable = new Dictionary<int, NrTableCamp_Data_Table>();

	private TableCamp_Data_Table()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableCamp_Data_Table kTable = new NrTableCamp_Data_Table();
			kTable.SetData(row);
			// Only the first row of a grade is kept, so a repeated grade in the file changes
			// nothing.
			if (!_dicTable.ContainsKey(kTable.i32Grade))
				_dicTable.Add(kTable.i32Grade, kTable);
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

		// Marked loaded even if the file could not be read, so a second LoadTXT call never
		// re-reads it.
		_isLoaded = true;
	}

	public NrTableCamp_Data_Table GetCampDataTable(int i32Grade)
	{
		NrTableCamp_Data_Table kTable;
		return _dicTable.TryGetValue(i32Grade, out kTable) ? kTable : null;
	}
}
