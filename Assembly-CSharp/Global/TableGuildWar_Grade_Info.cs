using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;

/// <summary>The guild war grades by rating points. Columns: grade (name or number), min rating point, max rating point.
/// The guild war state answer reads the enemy guild's grade from its rating points (GetGradeByRatingPoint).</summary>
public class TableGuildWar_Grade_Info : foundation.NrTSingleton<TableGuildWar_Grade_Info>
{
	private bool _isLoaded = false;
	private List<NrTableGuildWar_Grade_Info> _listGrade = new List<NrTableGuildWar_Grade_Info>();

	private TableGuildWar_Grade_Info() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableGuildWar_Grade_Info info = new NrTableGuildWar_Grade_Info();
				string strGrade = string.Empty;
				if (!row.GetColumn(0, ref strGrade) || !System.Enum.TryParse(strGrade.Trim(), true, out info.eGuildWarGrade))
					continue;
				row.GetColumn(1, ref info.i16MinRatingPoint);
				row.GetColumn(2, ref info.i16MaxRatingPoint);
				_listGrade.Add(info);
			}
		}

		_isLoaded = true;
	}

	public NrTableGuildWar_Grade_Info GetGradeByRatingPoint(short i16RatingPoint)
	{
		for (int i = 0; i < _listGrade.Count; i++)
		{
			if (_listGrade[i].i16MinRatingPoint <= i16RatingPoint && i16RatingPoint <= _listGrade[i].i16MaxRatingPoint)
				return _listGrade[i];
		}
		return null;
	}
}
