using System.Collections.Generic;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>
/// The element affinities (ndt/element_info): how much of its damage an attacker of one element deals to a defender
/// of another. Columns: attacker element, defender element, damage rate (1 = unchanged). Pairs the table does
/// not name deal their damage unchanged.
/// </summary>
public class TableElementInfo : foundation.NrTSingleton<TableElementInfo>
{
	private bool _isLoaded = false;
	private Dictionary<long, float> _dicElementDamage = new Dictionary<long, float>();

	private TableElementInfo() {}

	static long _Key(eElementType attack, eElementType defence)
	{
		return ((long)attack << 32) | (uint)defence;
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				eElementType attack = eElementType.NONE;
				eElementType defence = eElementType.NONE;
				float rate = 1.0f;
				if (row.GetColumn(0, ref attack) && row.GetColumn(1, ref defence) && row.GetColumn(2, ref rate))
					_dicElementDamage[_Key(attack, defence)] = rate;
			}
		}

		_isLoaded = true;
	}

	public float GetElementDamage(eElementType attack, eElementType defence)
	{
		float rate;
		if (_dicElementDamage.TryGetValue(_Key(attack, defence), out rate))
			return rate;
		return 1.0f;
	}
}
