/*
 * Holds battle constants in an array indexed by eBattleConstantType and serves them as long or
 * float values. The constructor fills each slot with an empty entry, AddData overwrites a slot
 * from a BATTLE_CONSTANT_DATA record, and the getters range-check the type before reading,
 * returning null or 0 outside the valid range. GetAutoSkillMoney maps a difficulty level to one of
 * three constant types and reads it through GetValue.
 */
using ValtaNix;
using Teldetec.COMMON;
using UnityEngine;
using foundation;

//전투 자동화 상수.
public class TableBattle_ConstantInfo : NrTSingleton<TableBattle_ConstantInfo>
{
	/// <summary>
	/// One slot per constant type, indexed by the enum's integer value. The constructor fills every
	/// slot, so reads never meet a null entry.
	/// </summary>
	public NrTableBattle_ConstantInfo[] m_BattleConstantInfo = new
		NrTableBattle_ConstantInfo[(int)eBattleConstantType.eBattleConstant_Max];
	
	TableBattle_ConstantInfo()
	{
		for (int i = 0; i < (int)eBattleConstantType.eBattleConstant_Max; i++)
		{
			m_BattleConstantInfo[i] = new NrTableBattle_ConstantInfo();
		}
	}

	public bool Initialize()
	{
		return true;
	}

	public NrTableBattle_ConstantInfo Get_BattleConstantInfo(eBattleConstantType type)
	{
        // Types at or below NONE, or at or above Max, return null instead of indexing outside the
        // array.
        if (eBattleConstantType.eBattleConstant_NONE >= type || eBattleConstantType.eBattleConstant_Max <= type)
        {
            return null;
        }
        return m_BattleConstantInfo[(int)type];
	}

	public long GetValue(eBattleConstantType type)
	{
        if (eBattleConstantType.eBattleConstant_NONE >= type || eBattleConstantType.eBattleConstant_Max <= type)
        {
            return 0;
        }
        // The float is cast to long, dropping any fraction: 2.9 reads as 2 and -2.9 as -2.
        return (long)m_BattleConstantInfo[(int)type].Value;
	}

    public float GetFloatValue(eBattleConstantType type)
    {
        if (eBattleConstantType.eBattleConstant_NONE >= type || eBattleConstantType.eBattleConstant_Max <= type)
        {
            return 0;
        }
        return (float)m_BattleConstantInfo[(int)type].Value;
    }

    public long GetAutoSkillMoney(System.Int16 i16CurrDifficultLevel)
	{
		// Unmatched difficulty values keep this default, so they read the same constant as EASY.
		eBattleConstantType eType = eBattleConstantType.BATTLE_CONSTANT_AUTO_SKILL_MONEY_0;

        switch ((eBATTLE_DIFFICULTYLEVEL)i16CurrDifficultLevel)
		{                    
			case eBATTLE_DIFFICULTYLEVEL.EASY:
				eType = eBattleConstantType.BATTLE_CONSTANT_AUTO_SKILL_MONEY_0;
				break;

			case eBATTLE_DIFFICULTYLEVEL.NORMAL:
				eType = eBattleConstantType.AUTO_SKILL_GOLD_NORMAL;
				break;

			case eBATTLE_DIFFICULTYLEVEL.HARD:
				eType = eBattleConstantType.AUTO_SKILL_GOLD_HARD;
				break;			
		}

		return NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue(eType);
	}

	public void AddData(BATTLE_CONSTANT_DATA kData)
	{
		// Rejects types of 0 or below, or of Max or above, with an error log; otherwise it
		// overwrites that slot.
		if (0 >= kData.i16BattleConstantType || (int)eBattleConstantType.eBattleConstant_Max <= kData.i16BattleConstantType)
		{
			Debug.LogError("TableBattle_ConstantInfo AddData Fail : " + (eBattleConstantType)kData.i16BattleConstantType);
			return;
		}

		m_BattleConstantInfo[kData.i16BattleConstantType].AddData(kData);
	}
}

public class NrTableBattle_ConstantInfo
{
	// 전투 상수
	public eBattleConstantType BattleConstantType { get; set; }		// 타입
	public float Value { get; set; }				// 상수 값

	public NrTableBattle_ConstantInfo()
	{
	}

	public NrTableBattle_ConstantInfo(eBattleConstantType type, float _Value)
	{
	    this.BattleConstantType = type;
        this.Value		= _Value;
	}

	public void Init ()
	{
        this.BattleConstantType = eBattleConstantType.eBattleConstant_NONE;
        this.Value = 0;
	}

	/// <summary>
	/// Column 0 gives the type by name through TableManager and column 1 gives the value; the
	/// parsed type is returned.
	/// </summary>
	public eBattleConstantType Set(ValtaNix.NDataReader.Row row)
	{
		string str = string.Empty;
		row.GetColumn(0, ref str);
		this.BattleConstantType = NrTSingleton<TableManager>.Instance.GetBattleConstantTypeByString(str);
		row.GetColumn(1, ref str);
		// Invariant culture keeps the decimal format fixed, so 1.5 parses the same on any device
		// locale.
		this.Value = float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);

		return this.BattleConstantType;
	}

	public void Add(NrTableBattle_ConstantInfo _Battle_ConstantInfo)
	{
		this.BattleConstantType = _Battle_ConstantInfo.BattleConstantType;
		this.Value = _Battle_ConstantInfo.Value;
	}

	public void AddData(BATTLE_CONSTANT_DATA _Battle_ConstantInfo)
	{
		this.BattleConstantType = (eBattleConstantType)_Battle_ConstantInfo.i16BattleConstantType;
		this.Value = _Battle_ConstantInfo.fValue;
	}
}
