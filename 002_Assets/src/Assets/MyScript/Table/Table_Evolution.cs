/*
 * Loads two evolution tables from tab data into in-memory lookups and answers queries on them.
 * Each singleton's `LoadTXT`, `Load` or `LoadAsset` fills a `ValtaNix.NDataReader` and hands it to
 * its private `CommonParse`, which walks the rows after the "[Table]" section header. Each row
 * becomes a row object through its `SetData` and is then filed by key. Link rows are grouped per
 * make group and also kept in one flat list; info rows are keyed one per evolution group. Lookups
 * return null when nothing matches, so callers must check the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using MelreLix;

/// <summary>
/// Bucket for all link rows that share one make evolution group. Rows are kept in load order and
/// duplicates are not checked, so a lookup returns the earliest matching row.
/// </summary>
public class Item_Evolution_Group_Link
{
	public Item_Evolution_Group_Link()
	{

	}


	List<NrTableItem_Evolution_Group_Link> m_ListItem_Evolution_Group_Link = new List<NrTableItem_Evolution_Group_Link>();
	public void Add(NrTableItem_Evolution_Group_Link _Item_Evolution_Group_Link) { m_ListItem_Evolution_Group_Link.Add(_Item_Evolution_Group_Link); }

	public List<NrTableItem_Evolution_Group_Link> GetItem_Evolution_Group_Link() { return m_ListItem_Evolution_Group_Link; }
	/// <summary>
	/// Linear scan that returns the first row whose material group and group type both equal the
	/// arguments, or null if none does.
	/// </summary>
	public NrTableItem_Evolution_Group_Link GetItem_Evolution_Group_Link(short i16MaterialEvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE eGroupType)
	{
		for(int i = 0; i < m_ListItem_Evolution_Group_Link.Count; ++i)
		{
			if(m_ListItem_Evolution_Group_Link[i].i16MaterialEvolutionGroup != i16MaterialEvolutionGroup)
				continue;

			if(m_ListItem_Evolution_Group_Link[i].GroupType != eGroupType)
				continue;

			return m_ListItem_Evolution_Group_Link[i];
		}
		return null;
	}
}

public class TableItem_Evolution_Group_Link : NrTSingleton<TableItem_Evolution_Group_Link>
{
	public enum eGROUP_TYPE
	{
		EVOL,
		TRANS,

		MAX,
	}

	/// <summary>
	/// Keyed by the row's make evolution group; each value is the bucket described above.
	/// </summary>
	private Dictionary<short, Item_Evolution_Group_Link> m_DicItem_Evolution_Group_Link = new Dictionary<short, Item_Evolution_Group_Link>();

	/// <summary>
	/// Every parsed link row in file order, used by the two-argument lookup below.
	/// </summary>
	private List<NrTableItem_Evolution_Group_Link> m_ListItem_Evolution_Group_Link = new List<NrTableItem_Evolution_Group_Link>();

	private TableItem_Evolution_Group_Link()
	{

	}

	public bool Initialize()
	{
		return true;
	}

	/// <summary>
	/// Guards only `LoadTXT`; once set, later `LoadTXT` calls return at once.
	/// </summary>
	bool _isLoaded = false;
	/// <summary>
	/// Returns without adding anything if the "[Table]" section is absent. Otherwise every row is
	/// stored twice: in its make-group bucket and in the flat list.
	/// </summary>
	private void CommonParse(ValtaNix.NDataReader dr)
	{
		if( dr.BeginSection( "[Table]" ) == false )
			return;
		//-------------------------------------------------------------------------------
		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Evolution_Group_Link Item_Evolution_Group_Link = new NrTableItem_Evolution_Group_Link();
			Item_Evolution_Group_Link.SetData(row);

			// The bucket is created on the first row of its group, so every key in the dictionary
			// has at least one row.
			if (false == m_DicItem_Evolution_Group_Link.ContainsKey(Item_Evolution_Group_Link.i16MakeEvolutionGroup))
			{
				Item_Evolution_Group_Link ItemEvolutionGroupLink = new Item_Evolution_Group_Link();
				m_DicItem_Evolution_Group_Link.Add(Item_Evolution_Group_Link.i16MakeEvolutionGroup, ItemEvolutionGroupLink);
			}

			m_DicItem_Evolution_Group_Link[Item_Evolution_Group_Link.i16MakeEvolutionGroup].Add(Item_Evolution_Group_Link);
			m_ListItem_Evolution_Group_Link.Add(Item_Evolution_Group_Link);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if(_isLoaded)
			return;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		// The flag is set even when the conversion fails, so a failed first load is never retried
		// by a later `LoadTXT` call.
		_isLoaded = true;
	}

	/// <summary>
	/// Two-step lookup: find the make-group bucket, then the first row in it with the given
	/// material group and type. Returns null if either step finds nothing.
	/// </summary>
	public NrTableItem_Evolution_Group_Link GetItem_Evolution_Group_Link(short i16MakeEvolutionGroup, short i16MaterialEvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE eGroupType)
	{
		if (m_DicItem_Evolution_Group_Link.ContainsKey(i16MakeEvolutionGroup))
		{
			return m_DicItem_Evolution_Group_Link[i16MakeEvolutionGroup].GetItem_Evolution_Group_Link(i16MaterialEvolutionGroup, eGroupType);
		}
		return null;
	}
	/// <summary>
	/// Scans the flat list in load order, comparing each row's material group field with the given
	/// value and its group type with `eGroupType`, and returns the first match or null.
	/// </summary>
	public NrTableItem_Evolution_Group_Link GetItem_Evolution_Group_Link(short i16MakeEvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE eGroupType)
	{
		for(int i = 0; i < m_ListItem_Evolution_Group_Link.Count; ++i)
		{
			if(m_ListItem_Evolution_Group_Link[i].i16MaterialEvolutionGroup != i16MakeEvolutionGroup)
				continue;

			if(m_ListItem_Evolution_Group_Link[i].GroupType != eGroupType)
				continue;

			return m_ListItem_Evolution_Group_Link[i];
		}
		return null;
	}
}

/// <summary>
/// One row of the evolution info table. The need-item arrays are parallel: slot i pairs an item
/// unique with its required count, for four slots.
/// </summary>
public class NrTableItem_Evolution_Info
{
	public short			i16EvolutionGroup;
	public long				i64NeedGold;
	public long				i64NeedGold_Compose;
	public long				i64NeedGold_Evolution;

	public string				strNameTextType = string.Empty;
	public string				strNameTextKey = string.Empty;

	public string				strInfoTextKey = string.Empty;

	public int[]				i32NeedItemUnique = new int[4];
	public long[]				i64NeedItemNum = new long[4];

	public long i64Fixoption1_Need_Art;
	public long i64Fixoption2_Need_Art;
	public long i64Fixoption3_Need_Art;
    
    public Teldetec.COMMON.eItem_Type			eItemType;
	public byte								byGrade;

	public NrTableItem_Evolution_Info()
	{
	}

	/// <summary>
	/// Reads columns by fixed position; columns 1 and 5 are not read. The item-type text in column
	/// 19 is turned into an enum through `TableManager`, so that table must already be usable.
	/// </summary>
	public void SetData( ValtaNix.NDataReader.Row row )
	{
		row.GetColumn( 0, ref i16EvolutionGroup );

        row.GetColumn(2, ref strNameTextType);
        row.GetColumn(3, ref strNameTextKey);

        row.GetColumn(4, ref strInfoTextKey);

        row.GetColumn(6, out i32NeedItemUnique[0]);
		row.GetColumn( 7, ref i64NeedItemNum[0] );

		row.GetColumn(8, out i32NeedItemUnique[1]);
		row.GetColumn( 9, ref i64NeedItemNum[1] );

		row.GetColumn(10, out i32NeedItemUnique[2]);
		row.GetColumn( 11, ref i64NeedItemNum[2] );

		row.GetColumn(12, out i32NeedItemUnique[3]);
		row.GetColumn( 13, ref i64NeedItemNum[3] );

		row.GetColumn( 14, ref i64NeedGold_Compose );
		row.GetColumn( 15, ref i64NeedGold_Evolution );

		row.GetColumn( 16, ref i64Fixoption1_Need_Art );
		row.GetColumn( 17, ref i64Fixoption2_Need_Art );
		row.GetColumn( 18, ref i64Fixoption3_Need_Art );

		string strTemp = string.Empty;
		row.GetColumn( 19, ref strTemp );
		eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString( strTemp );

		row.GetColumn( 20, ref byGrade );
	}

	/// <summary>
	/// Maps a lock count to its art cost: 1, 2 and 3 give the three fix-option fields, and any
	/// other count (0, 4 or a negative) gives 0.
	/// </summary>
	public long GetFixoptionNeedArt(int i32LockCount)
	{
		switch (i32LockCount)
		{
			case 1:
				return i64Fixoption1_Need_Art;
			case 2:
				return i64Fixoption2_Need_Art;
			case 3:
				return i64Fixoption3_Need_Art;
		}
		return 0;
	}
};

public class TableItem_Evolution_Info : NrTSingleton<TableItem_Evolution_Info>
{
	/// <summary>
	/// One row per evolution group; if a group repeats in the data, the first row is kept.
	/// </summary>
	private Dictionary<short, NrTableItem_Evolution_Info> m_DicItemEvolutionInfo = new Dictionary<short, NrTableItem_Evolution_Info>();

	private TableItem_Evolution_Info()
	{

	}


	public bool Initialize()
	{
		return true;
	}
    /// <summary>
    /// Loads text from `Resources` under "Mobile/ndt/" with the given file name appended.
    /// </summary>
    public string LoadFromResource(string filename)
    {
        string strFilePath = StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
        TextAsset textAsset = Resources.Load(strFilePath) as TextAsset;
        return textAsset.text;
    }



    bool _isLoaded = false;
	private void CommonParse(ValtaNix.NDataReader dr)
	{
		if (dr.BeginSection("[Table]") == false)
			return;

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Evolution_Info Item_Evolution_Info = new NrTableItem_Evolution_Info();
			Item_Evolution_Info.SetData(row);

			// A repeated group is logged and skipped, so the earlier row keeps the key.
			if (m_DicItemEvolutionInfo.ContainsKey(Item_Evolution_Info.i16EvolutionGroup))
			{
				string strLog = "TableItem_Evolution_Info Fail : " + Item_Evolution_Info.i16EvolutionGroup;
				Debug.LogError(strLog);
				continue;
			}
			else
			{
				m_DicItemEvolutionInfo.Add(Item_Evolution_Info.i16EvolutionGroup, Item_Evolution_Info);
			}
		}
	}
	
	/// <summary>
	/// Unlike `LoadTXT`, this path neither checks nor sets `_isLoaded`. Parsing the same data again
	/// through both paths logs every group as a duplicate.
	/// </summary>
	public void Load(string filename)
	{
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		if (!dr.LoadFrom(LoadFromResource(filename)))
			return;

		CommonParse(dr);
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		if(_isLoaded)
			return;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	/// <summary>
	/// Coroutine for a downloaded bundle. On error or a failed conversion it ends without yielding
	/// a value. On success it parses, unloads the bundle with false so loaded objects stay alive,
	/// and yields true once.
	/// </summary>
	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error == false)
		{
			ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

			bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
			if (_convertResult == false)
			{
				yield break;
			}

			CommonParse(dr);

			www.assetBundle.Unload(false);
			yield return true;
		}
		yield break;
	}
	/// <summary>
	/// Returns null for an unknown group.
	/// </summary>
	public NrTableItem_Evolution_Info GetItem_Evolution_Info(short i16EvolutionGroup)
	{
		if (m_DicItemEvolutionInfo.ContainsKey(i16EvolutionGroup))
		{
			return m_DicItemEvolutionInfo[i16EvolutionGroup];
		}
		return null;
	}
}
