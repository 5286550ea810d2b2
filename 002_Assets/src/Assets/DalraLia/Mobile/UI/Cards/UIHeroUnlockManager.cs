/*
 * Builds a grid for each hero class and race slot from the hero unlock table, and maps
 * connector-line values found in its cells to a line name and Z rotation. In each grid a cell
 * holds either a hero's unlock unique or ORed line values. MakeHeroUnlockInfoMap must run before
 * the getters: it creates one entry per character kind, files root entries (first link 0) under
 * race slots while widening line and column bounds, links every entry into its parents' ChainInfo,
 * then sizes each grid and draws it from the roots. Drawing recurses from parent to child, and
 * _CalcLine ORs line values between each pair, adding a shifted copy when the parent's unlock is
 * owned. A separate dictionary of clHEROUNLOCKDATA keyed by unlock unique backs IsGetHero.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Teldetec.Framework.Stage;

using MelreLix;
using foundation;
using Teldetec.COMMON; 

public class UIHeroUnlockManager : NrTSingleton<UIHeroUnlockManager>
{
	/// <summary>
	/// The result of GetLineInfo. A default instance has a null name and rotation 0.
	/// </summary>
	public struct stEmployLineInfo
	{
		public string strLineName ;
		public float fLineRotateZ ;
	}
	
	private delegate stEmployLineInfo LineTypeDelegate();

	/// <summary>
	/// Maps a line key to the method that describes it. The keys are the values _CalcLine ORs into
	/// map cells.
	/// </summary>
	private Dictionary<int,LineTypeDelegate> _dicLineType;
	/// <summary>
	/// Keyed by character kind and cleared at the start of every MakeHeroUnlockInfoMap.
	/// </summary>
	private Dictionary<int,HeroUnlockMapInfo> _dicMapInfo = new Dictionary<int, HeroUnlockMapInfo>();
	
	/// <summary>
	/// Every entry built by MakeHeroUnlockInfoMap gets HEROCLASS_EMPTY as its class, so that build
	/// fills this dictionary under that key alone.
	/// </summary>
	private Dictionary<COMMON_Type.eHEROCLASS,HeroUnlockGroupInfo> _dicGroup = new Dictionary<COMMON_Type.eHEROCLASS, HeroUnlockGroupInfo>();
	
	/// <summary>
	/// Keyed by i16UnlockUnique. Only the first record added for each unique is kept.
	/// </summary>
	private Dictionary<short,clHEROUNLOCKDATA> m_DicHeroUnlockInfo = new Dictionary<short, clHEROUNLOCKDATA>();

	private UIHeroUnlockManager()
	{
		_dicLineType = new Dictionary<int, LineTypeDelegate>();
		// Each _LINE_SELECT key further down is exactly twice the base key in the same position.
		// The left shift by one in _CalcLine therefore turns a base value into its select value,
		// for example 1114112 << 1 = 2228224.
		_dicLineType.Add(1114112 ,_LINE_BASE_1);
		_dicLineType.Add(285212672 ,_LINE_BASE_2);
		_dicLineType.Add(268500992 ,_LINE_BASE_3);
		_dicLineType.Add(16842752 ,_LINE_BASE_4);
		_dicLineType.Add(17825792 ,_LINE_BASE_5);
		_dicLineType.Add(269484032 ,_LINE_BASE_6);
		_dicLineType.Add(17891328 ,_LINE_BASE_7);
		_dicLineType.Add(286261248 ,_LINE_BASE_8);
		_dicLineType.Add(269549568 ,_LINE_BASE_9);
		_dicLineType.Add(285278208 ,_LINE_BASE_10);
		_dicLineType.Add(286326784 ,_LINE_BASE_11);
		
		_dicLineType.Add(2228224 , _LINE_SELECT_1);
		_dicLineType.Add(570425344 , _LINE_SELECT_2);
		_dicLineType.Add(537001984 , _LINE_SELECT_3);
		_dicLineType.Add(33685504 , _LINE_SELECT_4);
		_dicLineType.Add(35651584 , _LINE_SELECT_5);
		_dicLineType.Add(538968064 , _LINE_SELECT_6);
		_dicLineType.Add(35782656 , _LINE_SELECT_7);
		_dicLineType.Add(572522496 , _LINE_SELECT_8);
		_dicLineType.Add(539099136 , _LINE_SELECT_9);
		_dicLineType.Add(570556416 , _LINE_SELECT_10);
		_dicLineType.Add(572653568 , _LINE_SELECT_11);
	}

	/// <summary>
	/// The lookup matches on the exact value. An unlisted key, or a cell value that is an OR of
	/// several keys with no entry of its own, yields the default struct.
	/// </summary>
	public stEmployLineInfo GetLineInfo(int lineKind)
	{
		stEmployLineInfo info = new stEmployLineInfo();
		if( _dicLineType.ContainsKey( lineKind ) == true )
		{
			info = _dicLineType[lineKind]();
		}
		return info;
	}
	private stEmployLineInfo _LINE_BASE_1()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive1",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_BASE_2()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_inactive1";
		info.fLineRotateZ = 0;
		return info;
	}
	private stEmployLineInfo _LINE_BASE_3()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive4",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_BASE_4()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive4",fLineRotateZ = 180};
	}
	private stEmployLineInfo _LINE_BASE_5()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive4",fLineRotateZ = 270};
	}
	private stEmployLineInfo _LINE_BASE_6()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_inactive4";
		info.fLineRotateZ = 0;
		return info;
	}
	private stEmployLineInfo _LINE_BASE_7()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_inactive3";
		info.fLineRotateZ = 0;
		return info;
	}
	private stEmployLineInfo _LINE_BASE_8()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive3",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_BASE_9()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive3",fLineRotateZ = 180};
	}
	private stEmployLineInfo _LINE_BASE_10()
	{
		return new stEmployLineInfo(){strLineName = "line_inactive3",fLineRotateZ = 270};
	}
	private stEmployLineInfo _LINE_BASE_11()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_inactive2";
		info.fLineRotateZ = 0;
		return info;
	}
	
	private stEmployLineInfo _LINE_SELECT_1()
	{
		return new stEmployLineInfo(){strLineName = "line_active1",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_SELECT_2()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_active1";
		info.fLineRotateZ = 0;
		return info;		
	}
	private stEmployLineInfo _LINE_SELECT_3()
	{
		return new stEmployLineInfo(){strLineName = "line_active4",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_SELECT_4()
	{
		return new stEmployLineInfo(){strLineName = "line_active4",fLineRotateZ = 180};
	}
	private stEmployLineInfo _LINE_SELECT_5()
	{
		return new stEmployLineInfo(){strLineName = "line_active4",fLineRotateZ = 270};
	}
	private stEmployLineInfo _LINE_SELECT_6()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_active4";
		info.fLineRotateZ = 0;
		return info;	
	}
	private stEmployLineInfo _LINE_SELECT_7()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_active3";
		info.fLineRotateZ = 0;
		return info;	
	}
	private stEmployLineInfo _LINE_SELECT_8()
	{
		return new stEmployLineInfo(){strLineName = "line_active3",fLineRotateZ = 90};
	}
	private stEmployLineInfo _LINE_SELECT_9()
	{
		return new stEmployLineInfo(){strLineName = "line_active3",fLineRotateZ = 180};
	}
	private stEmployLineInfo _LINE_SELECT_10()
	{
		return new stEmployLineInfo(){strLineName = "line_active3",fLineRotateZ = 270};
	}
	private stEmployLineInfo _LINE_SELECT_11()
	{
		stEmployLineInfo info = new stEmployLineInfo();
		info.strLineName = "line_active2";
		info.fLineRotateZ = 0;
		return info;			
	}
	/// <summary>
	/// Returns the grid as [row][column]. It is null when the class has no group or the race slot
	/// was never created. heroRace cast to int must fall in 0..3, the length of TypeInfos.
	/// </summary>
	public int[][] GetHeroUnlockInfo(COMMON_Type.eHEROCLASS heroClass, COMMON_Type.eHERORACE heroRace = 0)
	{
		if( _dicGroup.ContainsKey(heroClass) == false)
		{
			return null;
		}
		if( _dicGroup[heroClass].TypeInfos[(int)heroRace] == null )
		{
			return null;
		}
		return _dicGroup[heroClass].TypeInfos[(int)heroRace]._arMap;
	}
	/// <summary>
	/// Takes the widest grid across the four race slots, falling back to 10. After a build,
	/// MaxColumnIndex holds the doubled column count, so a highest column index of 4 gives 8.
	/// </summary>
	public int GetHeroMaxWidth(COMMON_Type.eHEROCLASS heroClass)
	{
		if( _dicGroup.ContainsKey(heroClass) == false)
		{
			return 10;
		}
		int result = 0;
		for(int i = 0; i < 4; i++)
		{
			if( _dicGroup[heroClass].TypeInfos[(int)i] != null && _dicGroup[heroClass].TypeInfos[(int)i].MaxColumnIndex > result )
			{
				result = _dicGroup[heroClass].TypeInfos[(int)i].MaxColumnIndex;
			}
		}
		if( result == 0)
		{
			result = 10;
		}
		return result;
	}
	public int GetHeroMaxHeight(COMMON_Type.eHEROCLASS heroClass)
	{
		if( _dicGroup.ContainsKey(heroClass) == false)
		{
			return 4;
		}
		int result = 0;
		for(int i = 0; i < 4; i++)
		{
			if( _dicGroup[heroClass].TypeInfos[(int)i] != null && _dicGroup[heroClass].TypeInfos[(int)i].MaxLine > result)
			{
				result = _dicGroup[heroClass].TypeInfos[(int)i].MaxLine;
			}
		}
		if( result == 0)
		{
			result = 4;
		}
		return result;
	}
	public HeroUnlockMapInfo GetHeroUnlockInfo(int kind)
	{
		if( _dicMapInfo.ContainsKey(kind) == false )
		{
			return null;
		}
		return _dicMapInfo[kind];
	}
	
	public void MakeHeroUnlockInfoMap()
	{
		_dicMapInfo.Clear();
		
		int count,ii;
		
		List<NrTableHero_Unlock_Info> listInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo();
		NrTableCharInfo charInfo = null;
		count = listInfo.Count;
		for(int i = 0; i < count; i ++)
		{
			NrTableHero_Unlock_Info info = listInfo[i];
			// Rows whose character kind is missing from TableCharInfo are dropped entirely. They
			// never reach _dicMapInfo, so no other row can link to them.
			charInfo = NrTSingleton<TableCharInfo>.Instance.Get(info.i32CharKind);
			if( charInfo == null)
			{
				continue;
			}
			HeroUnlockMapInfo mapinfo = new HeroUnlockMapInfo();
			mapinfo.Info = info;
			mapinfo.ColumnIndex = info.i16ColumnIndex;
			mapinfo.HeroRace = charInfo.eHeroRace;
			mapinfo.HeroClass = COMMON_Type.eHEROCLASS.HEROCLASS_EMPTY;

			// Dictionary.Add throws on a repeated i32CharKind, which ends the build.
			_dicMapInfo.Add(info.i32CharKind, mapinfo);
			// A row whose first link is 0 is a root. It creates its group and race slot on demand
			// and joins Head, where drawing starts. The link array must hold at least one element.
			if( info.i32LinkCharKind[0] == 0)
			{
				if( _dicGroup.ContainsKey(mapinfo.HeroClass) == false)
				{
					HeroUnlockGroupInfo groupinfo = new HeroUnlockGroupInfo();
					_dicGroup.Add(mapinfo.HeroClass, groupinfo);
					groupinfo.HeroClass = mapinfo.HeroClass;
				}
				if( _dicGroup[mapinfo.HeroClass].TypeInfos[(int)charInfo.eHeroRace] == null)
				{
					_dicGroup[mapinfo.HeroClass].TypeInfos[(int)charInfo.eHeroRace] = new HeroUnlockTypeInfo();
				}
				_dicGroup[mapinfo.HeroClass].TypeInfos[(int)charInfo.eHeroRace].Head.Add(mapinfo);
				HeroUnlockTypeInfo headtypeinfo = _dicGroup[mapinfo.HeroClass].TypeInfos[(int)charInfo.eHeroRace];
				// StartLine starts at 100 and the maxima start at 1, so the first smaller or
				// larger index replaces each default. Roots and linked rows widen the bounds in
				// the same way.
				if(headtypeinfo.StartLine  > info.i16LineIndex )
				{
					headtypeinfo.StartLine  = info.i16LineIndex;
				}
				if(headtypeinfo.MaxLine    < info.i16LineIndex )
				{
					headtypeinfo.MaxLine    = info.i16LineIndex;
				}
				if(headtypeinfo.MaxColumnIndex < info.i16ColumnIndex )
				{
					headtypeinfo.MaxColumnIndex = info.i16ColumnIndex;
				}
			}
			else
			{
				// A linked row relies on a root of the same race having created the slot earlier
				// in the table. Otherwise it is logged and its bounds are ignored, although it
				// stays in _dicMapInfo.
				HeroUnlockTypeInfo typeinfo = _dicGroup[mapinfo.HeroClass].TypeInfos[(int)charInfo.eHeroRace];
				if(typeinfo == null)
				{
					Debug.LogError("typeinfo == null !! " + mapinfo.HeroClass + " , " + charInfo.siUnique);
					continue;
				}
				if(typeinfo.StartLine  > info.i16LineIndex )
				{
					typeinfo.StartLine  = info.i16LineIndex;
				}
				if(typeinfo.MaxLine    < info.i16LineIndex )
				{
					typeinfo.MaxLine    = info.i16LineIndex;
				}
				if(typeinfo.MaxColumnIndex < info.i16ColumnIndex )
				{
					typeinfo.MaxColumnIndex = info.i16ColumnIndex;
				}
			}
		}
		for(int i = 0; i < count; i ++)
		{
			NrTableHero_Unlock_Info info = listInfo[i];
			{
				// 상위 정보와 연결 
				ii = info.i32LinkCharKind.Length;
				// This inverts the links: each parent kind listed in i32LinkCharKind gets this
				// row's kind in its ChainInfo, so drawing can walk from parent to child. Links to
				// kinds absent from _dicMapInfo, including 0, are skipped.
				for(int j = 0; j < ii; j ++ )
				{
					int keyCharKind = info.i32LinkCharKind[j];

					if( _dicMapInfo.ContainsKey(keyCharKind) == false )
					{
						continue;
					}
					try
					{
						_dicMapInfo[keyCharKind].ChainInfo.Add( info.i32CharKind );					
					}
					catch(Exception e)
					{
						Debug.LogError("-----" + e.Message);
					}
				}
			}
		}		

		foreach(System.Collections.Generic.KeyValuePair<COMMON_Type.eHEROCLASS,HeroUnlockGroupInfo> group in _dicGroup)
		{
			for(int i = 0; i < 4; i ++)
			{
				HeroUnlockTypeInfo typeinfo = group.Value.TypeInfos[i];
				if( typeinfo == null )
				{
					continue;
				}
				typeinfo.MaxColumnIndex = typeinfo.MaxColumnIndex * 2;
				typeinfo.MaxLine = ( typeinfo.MaxLine - typeinfo.StartLine + 1) * 2;

				typeinfo._arMap = new int[typeinfo.MaxLine][];
				for(int j = 0; j < typeinfo.MaxLine; j ++)
				{
					typeinfo._arMap[j] = new int[typeinfo.MaxColumnIndex];
				}
				
				count = typeinfo.Head.Count;
				for(int j = 0; j < count; j ++)
				{
					// Only roots are drawn directly. Their descendants are drawn through the
					// recursion in _SetHeroInfoInMap.
					_SetHeroInfoInMap(typeinfo.Head[j] );
				}
			}
		}
	}
	
	/// <summary>
	/// Redraws one race slot from its roots. Hero cells are reassigned, and connector values are
	/// ORed over what the cells already hold. The race slot must exist.
	/// </summary>
	public void UpdateHeroInfoMap(COMMON_Type.eHEROCLASS heroClass ,COMMON_Type.eHERORACE heroRace = 0)
	{
		if( _dicGroup.ContainsKey(heroClass) == false )
		{
			return;
		}
		_ClearSelectValue(heroClass);
		
		int count = _dicGroup[heroClass].TypeInfos[(int)heroRace].Head.Count;
		for( int i = 0; i < count; i ++)
		{
			_SetHeroInfoInMap(_dicGroup[heroClass].TypeInfos[(int)heroRace].Head[i] );
		}
	}
	
	private void _ClearSelectValue( COMMON_Type.eHEROCLASS heroClass )
	{
	}
	
	private void _SetHeroInfoInMap( HeroUnlockMapInfo mapinfo )
	{
		int n16ArrayX = (mapinfo.ColumnIndex - 1) * 2;
		int n16ArrayY = (mapinfo.Info.i16LineIndex - _dicGroup[mapinfo.HeroClass].TypeInfos[(int)mapinfo.HeroRace].StartLine) * 2;
		
		// Any exception, such as an index outside the grid, is logged, and the node's remaining
		// children are skipped.
		try
		{
			_dicGroup[mapinfo.HeroClass].TypeInfos[(int)mapinfo.HeroRace]._arMap[n16ArrayY][n16ArrayX] = mapinfo.Info.i16UnlockUnique;
			int count = mapinfo.ChainInfo.Count;
			HeroUnlockMapInfo chainNode = null;
			
			// The parent's ownership sets the active state of every connector drawn from this node
			// to its children.
			bool isChainActive = User.Instance.IsHeroUnlockHaveHero( mapinfo.Info.i16UnlockUnique );
			
			for(int i = 0; i < count; i ++)
			{
				int charkind = mapinfo.ChainInfo[i];
				if( _dicMapInfo.ContainsKey(charkind) == false )
				{
					continue;
				}
				chainNode = _dicMapInfo[charkind];
				// The child is drawn before its connector. A child linked from several parents is
				// drawn once for each parent.
				_SetHeroInfoInMap(chainNode);
				
				_CalcLine(_dicGroup[mapinfo.HeroClass].TypeInfos[(int)mapinfo.HeroRace], 
				          mapinfo.Info.i16LineIndex, mapinfo.ColumnIndex,
				          chainNode.Info.i16LineIndex, chainNode.ColumnIndex,
				          isChainActive);
			}
		}
		catch(Exception ex)
		{
			Debug.LogError(ex.Message);
		}		
	}

	/// <summary>
	/// Converts lines and tiers to grid rows and columns the same way _SetHeroInfoInMap does. It
	/// draws a vertical leg in the connector column startTier + 1, then a horizontal run along the
	/// end row.
	/// </summary>
	private void _CalcLine(HeroUnlockTypeInfo info, int startLine, int startTier, int endLine, int endTier, bool isActive = false)
	{
		startLine = (startLine - info.StartLine) * 2; 
		endLine = (endLine - info.StartLine) * 2;
		
		startTier = (startTier - 1) * 2;
		endTier = (endTier - 1) * 2;
		int val = 0;

		// 1. Calc start line
		if( startLine == endLine )
		{
			// 2. or EndLine
			val = 1114112;

			// On the same row, only the connector cell right of the start gets a value here, and
			// step 3 fills the rest. For tiers 1 and 3 that is column 1 here, then columns 2 and
			// 3.
			info._arMap[startLine][startTier+1] |= val;
			if( isActive == true)
			{
				// An active cell holds both the base value and its shifted select value.
				val <<= 1;
				info._arMap[startLine][startTier+1] |= val;
			}
		}
		else if(startLine < endLine)
		{
			// 2. or EndLine
			for(int i = startLine; i <= endLine; i++)
			{
				// Same column: only the rows strictly between the two heroes are marked, in the
				// hero column itself. Step 3 then draws nothing, because endTier is less than
				// startTier + 2.
				if( startTier == endTier )
				{
					if( startLine == i )
					{
						continue;
					}
					if( endLine == i )
					{
						continue;
					}
					
					val = 285212672;

					info._arMap[i][startTier] |= val;
					if( isActive == true)
					{
						val <<= 1;
						info._arMap[i][startTier] |= val;
					}
				}
				else  
				{
	                // Different column, child lower: the start and end rows get their own values,
	                // and the rows between get the straight value.
	                if( startLine == i )
					{
						val = 16842752;
					}
					else if( endLine == i )
					{
						val = 269484032;
					}
					else
					{
						val = 285212672;
					}
					info._arMap[i][startTier+1] |= val;
					if( isActive == true)
					{
						val <<= 1;
						info._arMap[i][startTier+1] |= val;
					}
				}
			}
		}
		else
		{
			// 2. or EndLine
			for(int i = endLine ; i <= startLine; i++)
			{
				// Child higher: the loop runs from the end row down to the start row, using a
				// different pair of end values.
				if(startLine == i)
				{
					val = 268500992;
				}
				else if(endLine == i)
				{
					val = 17825792;
				}
				else
				{
					val = 285212672;
				}
				
				info._arMap[i][startTier+1] |= val;
				if( isActive == true)
				{
					val <<= 1;
					info._arMap[i][startTier+1] |= val;
				}
			}
		}

		// 3. Last main line.
		for(int i = startTier + 2; i < endTier ; i++)
		{
			// Runs from startTier + 2 to endTier - 1 on the end row. It is empty when the child
			// sits in the next column or an earlier one.
			val = 1114112;
			info._arMap[endLine][i] |= val;
			if( isActive == true)
			{
				val <<= 1;
				info._arMap[endLine][i] |= val;
			}
		}
	}
	
	public void ClearHeroUnlockInfo()
	{
		m_DicHeroUnlockInfo.Clear();
	}
	
	/// <summary>
	/// A repeated unique is ignored, so the first record is kept.
	/// </summary>
	public void AddHeroUnlockInfo(clHEROUNLOCKDATA _HeroUnlockData)
	{
		if(false == m_DicHeroUnlockInfo.ContainsKey(_HeroUnlockData.i16UnlockUnique))
		{
			m_DicHeroUnlockInfo.Add(_HeroUnlockData.i16UnlockUnique,_HeroUnlockData);
		}
	}
	
	/// <summary>
	/// Returns true when the unique was never added. For example, after adding 7, IsGetHero(7) is
	/// false and IsGetHero(8) is true.
	/// </summary>
	public bool IsGetHero(short i16UnlockUnique)
	{
		if(m_DicHeroUnlockInfo.ContainsKey(i16UnlockUnique) == false)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for a kind that has no map entry.
	/// </summary>
	public int GetUnlockUniqueByCharKind(int charkind)
	{
		if(_dicMapInfo.ContainsKey(charkind) == false )
		{
			return 0;
		}
		if(_dicMapInfo[charkind] == null)
		{
			return 0;
		}
		return _dicMapInfo[charkind].Info.i16UnlockUnique;
	}

	private class HeroUnlockGroupInfo
	{
		public COMMON_Type.eHEROCLASS HeroClass;
		/// <summary>
		/// Indexed by eHERORACE cast to int. A slot is created when the first root of that race is
		/// read.
		/// </summary>
		public HeroUnlockTypeInfo[] TypeInfos = new HeroUnlockTypeInfo[4];
		public HeroUnlockGroupInfo()
		{
		}
	}
	private class HeroUnlockTypeInfo
	{
		/// <summary>
		/// Indexed [row][column] and allocated in the third pass of MakeHeroUnlockInfoMap. Head
		/// lists the root entries that drawing starts from.
		/// </summary>
		public int[][] _arMap;
		public int StartLine = 100;
		public int MaxLine = 1;
		public int MaxColumnIndex = 1;
		public List<HeroUnlockMapInfo> Head = new List<HeroUnlockMapInfo>();
		public HeroUnlockTypeInfo()
		{
		}
	}
}
