/*
 * Loads the skill tree experience table from a text file and answers lookups by Potential_Level.
 * LoadTXT must run before Get can return anything. CommonParse keeps only the first row read for
 * each level.
 */
using UnityEngine;
using System.Collections.Generic;

using ValtaNix;
using foundation;

public class TableSkillTree_Exp : NrTSingleton<TableSkillTree_Exp>
{
	Dictionary<short, NrTableSkillTree_Exp> m_DicSkillTreeExp	= new Dictionary<short, NrTableSkillTree_Exp>();
	
	bool		_isLoaded		=	false;
	
	int	_maxLevel			=	0 ;
	
	TableSkillTree_Exp(){}
	public bool Initialize()
	{return true;}


	void CommonParse(NDataReader dr)
	{
		if( !dr.BeginSection("[Table]") )
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableSkillTree_Exp cTableInfo = new NrTableSkillTree_Exp();
			
			cTableInfo.SetData(row);
			
			if (!m_DicSkillTreeExp.ContainsKey(cTableInfo.Potential_Level))
			{
				_maxLevel = cTableInfo.Potential_Level;
				m_DicSkillTreeExp.Add(cTableInfo.Potential_Level, cTableInfo);
			}
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		// Later calls return at once, and the flag is set even when Helper_TxtToGameData fails, so
		// a failed load is never retried.
		if(_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);

		_isLoaded		=	true;
	}
	
	public NrTableSkillTree_Exp Get(short level)
	{
		// An unknown level gives null rather than throwing.
		if (!m_DicSkillTreeExp.ContainsKey(level))
			return null;

		return m_DicSkillTreeExp[level];
	}
}
