/*
 * Loads the rarity corrections once into a map keyed by a number that combines char kind and
 * rarity. Each Get* method scales a stat value passed in by the caller by the matching percent.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>
/// The heroes' stat correction by rarity (ndt/hero_detail_correction): each row gives, for one char kind and
/// rarity, the percent that the base stats of hero_detail are scaled by. A hero with no row keeps its base stats.
/// </summary>
public class TableHero_Detail_Correction : NrTSingleton<TableHero_Detail_Correction>
{
	public class Row
	{
		public int i32CharKind;
		public byte byRarity;
		/// <summary>
		/// A percent of 100 leaves a stat unchanged, because value * 100 / 100 returns value.
		/// </summary>
		public float fHP = 100f;
		public float fAttack = 100f;
		public float fPhyDef = 100f;
		public float fMagDef = 100f;

		public void SetData(NDataReader.Row row)
		{
			int i = 0;
			row.GetColumn(i++, ref i32CharKind);
			row.GetColumn(i++, ref byRarity);
			row.GetColumn(i++, ref fHP);
			row.GetColumn(i++, ref fAttack);
			row.GetColumn(i++, ref fPhyDef);
			row.GetColumn(i++, ref fMagDef);
		}
	}

	bool _isLoaded = false;
	Dictionary<long, Row> _dicTable = new Dictionary<long, Row>();

	private TableHero_Detail_Correction()
	{
	}

	static long Key(int i32CharKind, int rarity)
	{
		// Kind 12 with rarity 3 gives 12003, and the long cast keeps a large kind from overflowing
		// int; keys stay distinct only while the rarity is between 0 and 999.
		return (long)i32CharKind * 1000 + rarity;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			Row kTable = new Row();
			kTable.SetData(row);
			Add(kTable);
		}
	}

	public void Add(Row kTable)
	{
		// A later row with the same kind and rarity replaces the earlier one.
		_dicTable[Key(kTable.i32CharKind, kTable.byRarity)] = kTable;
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

	/// <summary>
	/// This lookup is private, and only the Get* methods use it.
	/// </summary>
	Row Get(int i32CharKind, int rarity)
	{
		Row kTable;
		if (_dicTable.TryGetValue(Key(i32CharKind, rarity), out kTable))
			return kTable;
		return null;
	}

	public float GetHP(int i32CharKind, float value, int rarity)
	{
		Row kTable = Get(i32CharKind, rarity);
		// A value of 2000 with fHP at 110 gives 2000 * 110 / 100 = 2200; when there is no row, the
		// value comes back unchanged.
		return kTable == null ? value : value * kTable.fHP / 100f;
	}

	public float GetAttack(int i32CharKind, float value, int rarity)
	{
		Row kTable = Get(i32CharKind, rarity);
		// Attack, physical defence and magic defence follow the same rule, each with its own
		// percent.
		return kTable == null ? value : value * kTable.fAttack / 100f;
	}

	public float GetPhyDef(int i32CharKind, float value, int rarity)
	{
		Row kTable = Get(i32CharKind, rarity);
		return kTable == null ? value : value * kTable.fPhyDef / 100f;
	}

	public float GetMagDef(int i32CharKind, float value, int rarity)
	{
		Row kTable = Get(i32CharKind, rarity);
		return kTable == null ? value : value * kTable.fMagDef / 100f;
	}
}
