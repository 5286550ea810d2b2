/*
 * Loads per-hero-rarity stat constants from a text table and serves them by rarity. Each row goes
 * through NrTableBattle_Ability_Share.SetData, which turns percentage columns into fractions. The
 * singleton keeps the first row for each rarity, and every getter falls back to 1.0 for a rarity
 * it does not hold.
 */
using ValtaNix;
using System.Collections.Generic;
using foundation;

public class NrTableBattle_Ability_Share
{
	public int HeroRarity;
	public float AttackConstant;
	public float HealthConstant;
	public float DefConstant;
	public float MDefConstant;

	public NrTableBattle_Ability_Share()
	{
	
	}

	/// <summary>
	/// Column 0 holds the rarity name, lowercased before TableManager converts it, and column 1 is
	/// not read. Columns 2 to 5 are percentages scaled to fractions, so 150 becomes 1.5.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		string str = string.Empty;
		row.GetColumn(0, ref str);
		str = str.ToLower();
		HeroRarity = (int)NrTSingleton<TableManager>.Instance.GetHeroRarityByString(str);
		row.GetColumn(2, ref AttackConstant); AttackConstant = AttackConstant * 0.01f;
		row.GetColumn(3, ref HealthConstant); HealthConstant = HealthConstant * 0.01f;
		row.GetColumn(4, ref DefConstant); DefConstant = DefConstant * 0.01f;
		row.GetColumn(5, ref MDefConstant); MDefConstant = MDefConstant * 0.01f;

	}
}

public class TableBattle_Ability_Share : NrTSingleton<TableBattle_Ability_Share>
{
	private bool _isLoaded = false;
	private Dictionary<int, NrTableBattle_Ability_Share> _tableBattleAbilityShare = new Dictionary<int, NrTableBattle_Ability_Share>();

	///---------------------------------------------------------------------
	TableBattle_Ability_Share()
	{
		
	}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(ValtaNix.NDataReader dr)
	{
		if ( !dr.BeginSection ( "[Table]" ) )
		{
			return;
		}

		foreach (ValtaNix.NDataReader.Row it in dr)
		{
			NrTableBattle_Ability_Share AbilityShare = new NrTableBattle_Ability_Share();
			AbilityShare.SetData(it);

			// Only the first row per rarity is kept; later rows with the same rarity are dropped.
			if (!_tableBattleAbilityShare.ContainsKey(AbilityShare.HeroRarity))
			{
				_tableBattleAbilityShare.Add(AbilityShare.HeroRarity, AbilityShare);
			}
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		// Runs once: later calls return even if the first read failed.
		if (_isLoaded == true)
		{
			return;
		}
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		bool ret = MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr);

		if (ret)
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	public float GetAttackConstant(int rarity)
	{
		// Unknown rarities fall back to 1.0, the value a stored 100 produces; the other three
		// getters do the same.
		if (!_tableBattleAbilityShare.ContainsKey(rarity))
		{
			return 1.0f;
		}

		return _tableBattleAbilityShare[rarity].AttackConstant;
	}

	public float GetHPConstant(int rarity)
	{
		if (!_tableBattleAbilityShare.ContainsKey(rarity))
		{
			return 1.0f;
		}

		return _tableBattleAbilityShare[rarity].HealthConstant;
	}

	public float GetPhyDefConstant(int rarity)
	{
		if (!_tableBattleAbilityShare.ContainsKey(rarity))
		{
			return 1.0f;
		}

		return _tableBattleAbilityShare[rarity].DefConstant;
	}

	public float GetSkillDefConstant(int rarity)
	{
		if (!_tableBattleAbilityShare.ContainsKey(rarity))
		{
			return 1.0f;
		}

		return _tableBattleAbilityShare[rarity].MDefConstant;
	}
}
