/*
 * Holds skill tree bonus values per attribute, keyed by the attribute's eSkillTreeTierType value,
 * with a base and a per-step increase for each of the NORMAL, RARE and LEGEND rarities.
 * CommonParse builds the map once through LoadTXT. The two GetValue methods pick the pair for the
 * given rarity: one hands back the base and the increase, and the other computes the value for a
 * given number of tiers.
 */
using UnityEngine;
using System.Collections.Generic;


using ValtaNix;
using foundation;

public class NrTableSkillTree_TierDetail
{
	public int						i32TierATB;						//속성타입
	public float					fValue_Normal;					//일반일 때 값
	public float					fValue_Normal_Inc;				//일반일 때 증가 값
	public float					fValue_Rare;					//레어일 때 값
	public float					fValue_Rare_Inc;				//레어일 때 증가 값
	public float					fValue_Legend;					//유니크일 때 값
	public float					fValue_Legend_Inc;				//유니크일 때 증가 값
	
	public void SetData(NDataReader.Row row)
	{
		// Column 0 holds the attribute name as text, which is matched without regard to case
		// against every eSkillTreeTierType name; if none matches, i32TierATB stays at its default
		// 0. Column 1 is not read.
		string	tierAttrbute	=	string.Empty;
		row.GetColumn( 0, ref tierAttrbute );
		
		tierAttrbute	=	tierAttrbute.ToLower();
		
		foreach( Teldetec.COMMON.eSkillTreeTierType val in System.Enum.GetValues(typeof(Teldetec.COMMON.eSkillTreeTierType)) )
			if( string.Compare( tierAttrbute, val.ToString().ToLower(), true) == 0 )
			{
				this.i32TierATB	=	(int)val;
				break;
			}

		row.GetColumn( 2, ref fValue_Normal);
		row.GetColumn( 3, ref fValue_Normal_Inc);
		row.GetColumn( 4, ref fValue_Rare);
		row.GetColumn( 5, ref fValue_Rare_Inc);
		row.GetColumn( 6, ref fValue_Legend);
		row.GetColumn( 7, ref fValue_Legend_Inc);
	}
}

public class TableSkillTree_TierDetail : NrTSingleton<TableSkillTree_TierDetail>
{
	Dictionary<int, NrTableSkillTree_TierDetail> m_DicSkillTreeTierDetail	= new Dictionary<int, NrTableSkillTree_TierDetail>();

	bool		_isLoaded		=	false;
	
	TableSkillTree_TierDetail(){}
	public bool Initialize()
	{return true;}
	
	
	void CommonParse(NDataReader dr)
	{
		if( !dr.BeginSection("[Table]") )
			return;
		
		foreach (NDataReader.Row row in dr)
		{
			NrTableSkillTree_TierDetail cTableInfo = new NrTableSkillTree_TierDetail();
			
			cTableInfo.SetData(row);
			
			// Rows that share an attribute keep only the first.
			if (!m_DicSkillTreeTierDetail.ContainsKey(cTableInfo.i32TierATB))
				m_DicSkillTreeTierDetail.Add(cTableInfo.i32TierATB, cTableInfo);
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		// Loads at most once, and the flag is set even if the file could not be read.
		if(_isLoaded)
			return;
		
		NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);
		
		_isLoaded		=	true;
	}
	
	public NrTableSkillTree_TierDetail Get( int tierATB )
	{
		if (!m_DicSkillTreeTierDetail.ContainsKey(tierATB))
			return null;
		
		return m_DicSkillTreeTierDetail[tierATB];
	}
	
	/// <summary>
	/// When the attribute is NONE or absent from the table, or the rarity is not NORMAL, RARE or
	/// LEGEND, both ref arguments are left as the caller passed them.
	/// </summary>
	public void	GetValue( int tierATB, byte rarity, ref float baseValue, ref float valueInc )
	{
		if( tierATB == (int)Teldetec.COMMON.eSkillTreeTierType.NONE )
			return;
		
		NrTableSkillTree_TierDetail cDetail	=	Get( tierATB );
		if (cDetail == null)
			return;
		
		switch( rarity )
		{
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.NORMAL:
			{
				baseValue	=	cDetail.fValue_Normal;
				valueInc	=	cDetail.fValue_Normal_Inc;
			}
			break;
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.RARE:
			{
				baseValue	=	cDetail.fValue_Rare;
				valueInc	=	cDetail.fValue_Rare_Inc;
			}
			break;
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.LEGEND:
			{
				baseValue	=	cDetail.fValue_Legend;
				valueInc	=	cDetail.fValue_Legend_Inc;
			}
			break;
		}
	}
	
	/// <summary>
	/// The value grows linearly from the base at one tier: base 10, increase 2 and tierCount 3 give
	/// 10 + 2 × 2 = 14. Zero tiers, NONE, an unknown attribute or an unknown rarity all give 0.
	/// </summary>
	public float	GetValue( int tierATB, byte rarity, short tierCount )
	{
		if( tierCount == 0 )
			return	0.0f;
		
		if( tierATB == (int)Teldetec.COMMON.eSkillTreeTierType.NONE )
			return	0.0f;
				
		NrTableSkillTree_TierDetail cDetail	=	Get( tierATB );
		if (cDetail == null)
			return 0.0f;
		
		switch( rarity )
		{
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.NORMAL:			
			return	cDetail.fValue_Normal + ( cDetail.fValue_Normal_Inc * (tierCount - 1) );
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.RARE:
			return	cDetail.fValue_Rare + ( cDetail.fValue_Rare_Inc * (tierCount - 1) );
		case (byte)Teldetec.COMMON.COMMON_Type.eHERO_RARITY.LEGEND:
			return	cDetail.fValue_Legend + ( cDetail.fValue_Legend_Inc * (tierCount - 1) );
		}
		
		return	0.0f;
	}
}
