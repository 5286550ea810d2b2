using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The characters (ndt/charinfo), by char kind and by hero code (char key).</summary>
public class TableCharInfo : NrTSingleton<TableCharInfo>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableCharInfo> _dicTable = new Dictionary<long, NrTableCharInfo>();
	Dictionary<string, NrTableCharInfo> _dicByCode = new Dictionary<string, NrTableCharInfo>();

	private TableCharInfo()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableCharInfo kTable = new NrTableCharInfo();
			kTable.SetData(row);
			if (_dicTable.ContainsKey(kTable.siUnique))
				continue;
			_dicTable.Add(kTable.siUnique, kTable);
			if (kTable.charKey.Length > 0 && !_dicByCode.ContainsKey(kTable.charKey.ToLower()))
				_dicByCode.Add(kTable.charKey.ToLower(), kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	/// <summary>Joins each character with its animations (TableCharAniInfo must be loaded).</summary>
	public void LoadAniInfo()
	{
		foreach (NrTableCharInfo kTable in _dicTable.Values)
			kTable._CharAniInfo = NrTSingleton<TableCharAniInfo>.Instance.Get(kTable.charKey);
	}

	public NrTableCharInfo Get(long i32CharKind)
	{
		NrTableCharInfo kTable;
		if (_dicTable.TryGetValue(i32CharKind, out kTable))
			return kTable;
		return null;
	}

	/// <summary>The char kind of a hero code; 0 when no character has it.</summary>
	public int GetCharKindByHeroCode(string strHeroCode)
	{
		NrTableCharInfo kTable;
		if (!string.IsNullOrEmpty(strHeroCode) && _dicByCode.TryGetValue(strHeroCode.ToLower(), out kTable))
			return kTable.siUnique;
		return 0;
	}

	public string Get_HeroCodeTypeByKind(long i32CharKind)
	{
		NrTableCharInfo kTable = Get(i32CharKind);
		if (kTable == null)
			return string.Empty;
		return kTable.charKey.ToLower();
	}

	/// <summary>The character's name in the player's language (text group of the row, else "charinfo").</summary>
	public string GetCharNameByCharKind(long i32CharKind)
	{
		NrTableCharInfo kTable = Get(i32CharKind);
		if (kTable == null)
			return string.Empty;
		string strKey = kTable.szCharNameKey.Length > 0 ? kTable.szCharNameKey : kTable.szKeyName;
		return NTextManager.Instance.GetText(kTable.szTypeName, strKey, kTable.strName);
	}

	public byte GetGradeByCharKind(long i32CharKind)
	{
		NrTableCharInfo kTable = Get(i32CharKind);
		if (kTable == null)
			return 0;
		return kTable.iGrade;
	}

	public string GetFaceBoxPathByCharKind(long i32CharKind)
	{
		NrTableCharInfo kTable = Get(i32CharKind);
		if (kTable == null)
			return string.Empty;
		return kTable.szFaceBoxPath;
	}
}
