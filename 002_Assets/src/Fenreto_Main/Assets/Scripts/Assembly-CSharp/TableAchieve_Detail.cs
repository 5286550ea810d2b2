/*
 * Parses the achievement detail table into NrAchieve_Detail rows and indexes them three ways: by
 * Index, by achievement type, and by group index then index within the group.
 * NrAchieve_Detail.SetData turns text columns into enums through TableManager and derives
 * ShortCutScene through TableAchieve_Info, and CommonParse passes the five raw clear-term strings
 * to QuestManager. Load, LoadTXT and LoadAsset are alternative sources that all end in
 * CommonParse, and the Get methods read the resulting maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>
/// One achievement or mission row, shared by three tables; the constructor sets string fields to
/// empty so none starts null.
/// </summary>
public class NrAchieve_Detail
{
	//@ 기본정보
	public int								Index;								//(Byte)인덱스
	public short							GroupIndex;							//(Word)그룹 인덱스
	public short							IndexInGroup;						//(Word)그룹 내 인덱스
	public eACHIEVEMENT_TYPE				AchievementType;					//(Byte)퀘스트타입
	public string							TextType;							//(String)TFT표시할 보상 미션 타입
	public string							TitleKey;							//(String)퀘스트 타이틀키값
	public string							DescKey;							//(String)퀘스트 설명키값
	public eQUEST_CATEGORY					QuestCategory;						//(Query)퀘스트 종류
	public eACHIEVEMENT_TERM				AchievementTerm;					//(Word)퀘스트 타입
	public short							UIOption;							//(Byte)UI표시방식
	/// <summary>
	/// Raw strings from columns 11 to 15, handed with QuestClearTermValue to
	/// QuestManager.ConvertTermValue during table parsing.
	/// </summary>
	public string[]							_tempQuestClearTermValue  = new string[5];
	public int[]							QuestClearTermValue	= new int[5];	//(String)퀘스트 클리어조건
	public long								QuestClearValue;					//(Int64)퀘스트 클리어조건 결과값
	public int								PrevIndexInGroup;					//(Byte)전단계 연결
	public int								RewardItemUnique;					//(Word)보상 아이템
	public long								RewardItemCount;					//(Int64)보상 개수
	public Define.eBuildingType				ShortCutScene;						//(Byte)바로가기 이동할곳.
	public string							IconName;							//(String)아이콘 이름.
	public string							achieveID;							//(String)업적 ID
	public byte                             Event_Index;                        //이벤트 미션일 경우, 테이블에서 몇번째 이벤트인지 구분하기 위함
	
	public NrAchieve_Detail()
	{
		AchievementType = eACHIEVEMENT_TYPE.MAX;
		QuestCategory = eQUEST_CATEGORY.MAX;
		AchievementTerm = eACHIEVEMENT_TERM.MAX;
		TextType = string.Empty;
		TitleKey = string.Empty;
		DescKey = string.Empty;
		IconName = string.Empty;
		achieveID = string.Empty;
		ShortCutScene = Define.eBuildingType.none;
	}

	public void SetData(NDataReader.Row row)
	{
		string					strAchieveType=string.Empty;

		row.GetColumn(0, out	Index);
		row.GetColumn(1, ref	strAchieveType);
		// Column 1 holds either a type name or an event number. When the lookup returns MAX the
		// text is parsed as a byte: "3" gives Event_Index 3, and text that is not a byte leaves it
		// 0, because TryParse writes 0 on failure.
		AchievementType				= TableManager.Instance.GetAchievementTypeByString(strAchieveType);
		if (AchievementType == eACHIEVEMENT_TYPE.MAX)
		{
			byte.TryParse(strAchieveType, out Event_Index);
		}
		row.GetColumn(2, ref	GroupIndex);
		row.GetColumn(3, ref	IndexInGroup);
		row.GetColumn(4, ref	TextType);
		row.GetColumn(5, ref	TitleKey);
		row.GetColumn(6, ref	DescKey);
		// strAchieveType is reused as scratch for columns 7 and 8, and each value is lowercased
		// before its lookup.
		row.GetColumn(7, ref	strAchieveType);
		strAchieveType				= strAchieveType.ToLower();
		QuestCategory				= TableManager.Instance.GetQuestCategoryByString(strAchieveType);
		row.GetColumn(8, ref	strAchieveType);
		strAchieveType				= strAchieveType.ToLower();
		AchievementTerm				= TableManager.Instance.GetAchievementTermByString(strAchieveType);
		// Column 9 is not read.
		row.GetColumn(10, ref	UIOption);
                                                                
		row.GetColumn(11, ref	_tempQuestClearTermValue[0]);
		row.GetColumn(12, ref	_tempQuestClearTermValue[1]);
		row.GetColumn(13, ref	_tempQuestClearTermValue[2]);
		row.GetColumn(14, ref	_tempQuestClearTermValue[3]);
		row.GetColumn(15, ref	_tempQuestClearTermValue[4]);

		row.GetColumn(16, ref	QuestClearValue);
		row.GetColumn(17, out	PrevIndexInGroup);
		row.GetColumn(18, out	RewardItemUnique);
		row.GetColumn(19, ref	RewardItemCount);
		row.GetColumn(20, ref	IconName);
		row.GetColumn(21, ref	achieveID);

		// Derived from AchievementTerm, so it has to come after the read of column 8.
		ShortCutScene = TableAchieve_Info.Instance.GetShortCutScene(AchievementTerm);
	}
}

/// <summary>
/// Singleton holding the parsed achievement rows; getters return the stored objects and lists, so a
/// caller that changes them changes the table.
/// </summary>
public class TableAchieve_Detail : NrTSingleton<TableAchieve_Detail>
{
	private bool										_isLoaded					= false;
	
	private Dictionary<int, NrAchieve_Detail>			_dicAchievement_Detail			= new Dictionary<int, NrAchieve_Detail>();
	/// <summary>
	/// Each list keeps table order, which decides which row GetDaily_AllComplete returns.
	/// </summary>
	private Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>>			_dicAchievement_Type		= new Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>>();
	/// <summary>
	/// Outer key is GroupIndex and inner key is IndexInGroup; only rows with GroupIndex above 0 are
	/// entered.
	/// </summary>
	private Dictionary<short, Dictionary<short, NrAchieve_Detail>>			_dicAchievement_Group		= new Dictionary<short, Dictionary<short, NrAchieve_Detail>>();
	/// <summary>
	/// Holds the same inner dictionaries as _dicAchievement_Group, in the order their groups first
	/// appear in the table.
	/// </summary>
	private List<Dictionary<short, NrAchieve_Detail>>			_listAchievement_Group		= new List<Dictionary<short, NrAchieve_Detail>>();

	private TableAchieve_Detail(){}

	public bool IsLoaded
	{
		get 
		{ 
			return _isLoaded; 
		}
	}

	public bool Initialize()
	{
		return true;
	}

	public String LoadFromResource(String filename)
	{
		String path		= MelreLix.StringBuilder.StringFormat( "Mobile/ndt/{0}", filename );
		TextAsset obj	= Resources.Load(path) as TextAsset;

		return obj.text;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]")) { return; }

		int nNum = 0;
		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrAchieve_Detail info = new NrAchieve_Detail();
			info.SetData(row);

			// The first row with a given Index wins; a later row with the same Index stays out of
			// all three maps.
			if( _dicAchievement_Detail.ContainsKey(info.Index) == false )
			{
				_dicAchievement_Detail.Add(info.Index, info);

				if(false == _dicAchievement_Type.ContainsKey(info.AchievementType))
				{
					List<NrAchieve_Detail>	_list = new List<NrAchieve_Detail>();
					_dicAchievement_Type.Add(info.AchievementType, _list);
				}
				_dicAchievement_Type[info.AchievementType].Add(info);

				if (info.GroupIndex > 0)
				{
					if (_dicAchievement_Group.ContainsKey(info.GroupIndex) == false)
					{
						Dictionary<short, NrAchieve_Detail> dicInGroup = new Dictionary<short, NrAchieve_Detail>();
						_dicAchievement_Group.Add(info.GroupIndex, dicInGroup);

						_listAchievement_Group.Add(dicInGroup);
					}

					// Dictionary.Add throws ArgumentException if two stored rows share both
					// GroupIndex and IndexInGroup.
					_dicAchievement_Group[info.GroupIndex].Add(info.IndexInGroup, info);
				}
			}

			// Runs for every row after the map step, passing QuestCategory with both the converted
			// and raw clear-term arrays.
			QuestManager.Instance.ConvertTermValue(info.QuestCategory, ref info.QuestClearTermValue, ref info._tempQuestClearTermValue);

			++nNum;
		}
	}
	
	/// <summary>
	/// Neither checks nor sets _isLoaded, so each call parses again, with already stored Indexes
	/// skipped.
	/// </summary>
	public void Load(String filename)
	{
		NDataReader dr = new NDataReader();			
		
		if (dr.LoadFrom(LoadFromResource(filename)) == false)
			return;
		
		CommonParse(dr);
	}
	
	/// <summary>
	/// _isLoaded becomes true after the first call even when the helper returned false.
	/// </summary>
	public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded == true)
			return;
		
		NDataReader dr	= new NDataReader();			
		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);
		
		_isLoaded = true;
	}
	
	/// <summary>
	/// Stops on error or failed conversion; otherwise parses the bundle's main asset, then
	/// Unload(false) frees the bundle but keeps objects already loaded from it.
	/// </summary>
	public IEnumerator	LoadAsset( WWW www, bool error )
	{
		if ( error == true ) 
			yield break;

	    NDataReader dr	= new NDataReader();			
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
		if( _convertResult == false )
			yield break;
		
		CommonParse(dr);

		// 유니티 메모리 관리.
		www.assetBundle.Unload(false);

		yield return true;
	}

	public NrAchieve_Detail GetByIndex(int index)
	{
		if(_dicAchievement_Detail.ContainsKey(index) == false)
		{
			return null;
		}

		return _dicAchievement_Detail[index];
	}

	public List<NrAchieve_Detail> GetByType(eACHIEVEMENT_TYPE type)
	{
		if(_dicAchievement_Type.ContainsKey(type) == false)
		{
			return null;
		}

		return _dicAchievement_Type[type];
	}

	public NrAchieve_Detail GetByGroup(short groupindex, short indexInGroup)
	{
		if (_dicAchievement_Group.ContainsKey(groupindex) == false)
		{
			return null;
		}

		if (_dicAchievement_Group[groupindex].ContainsKey(indexInGroup) == false)
		{
			return null;
		}

		return _dicAchievement_Group[groupindex][indexInGroup];
	}

	/// <summary>
	/// Counts distinct positive group indexes, not the highest one: groups 1, 2 and 5 give 3.
	/// </summary>
	public int GetMaxGroupCount()
	{
		 return _dicAchievement_Group.Count;
	}

	/// <summary>
	/// Returns the first DAILY row in table order whose term is all_complete, or null when none
	/// matches.
	/// </summary>
	public NrAchieve_Detail GetDaily_AllComplete()
	{
		NrAchieve_Detail rtData = null;
		if (_dicAchievement_Type.ContainsKey(eACHIEVEMENT_TYPE.DAILY) == false)
		{
			return rtData;
		}

		for (int db = 0; db < _dicAchievement_Type[eACHIEVEMENT_TYPE.DAILY].Count; ++db)
		{
			if (_dicAchievement_Type[eACHIEVEMENT_TYPE.DAILY][db].AchievementTerm == eACHIEVEMENT_TERM.all_complete)
			{
				rtData = _dicAchievement_Type[eACHIEVEMENT_TYPE.DAILY][db];
				break;
			}
		}

		return rtData;
	}
}
