/*
 * Keeps per-option-type metadata read from a table, namely the display text type and key, an
 * apply-limit option type and a character unique, together with pure conversion switches. Option
 * values are stored as integers: one list of types, including AddHP, AddATK, the Magnification and
 * Act types, gain bonuses and potion rates, is stored at ten times the table's float. A second
 * list and any unlisted type keep the float truncated. `GetCalcValueByItemOptionType` applies this
 * scaling when tables are parsed, the `GetFloatByItemOptionType` overloads reverse it, and
 * `GetIntegerByItemOptionType` reports whether a type's value is whole. The switches don't read
 * the loaded dictionary, so they give the same answer before and after `LoadTXT`.
 */
using foundation;
using Teldetec.COMMON;
using ValtaNix;
using System.Collections.Generic;
using UnityEngine;

public partial class NrTableItem_Option_Type
{
    public eItemOption_Type eItemOptionType;

    /// <summary>
    /// `text_type` and `text_key` are passed together to `TableText.GetText` by
    /// `GetTextKeyByOptionType`.
    /// </summary>
    public string text_type;
    public string text_key;
    public eItemOption_Type eApplylimitOptionType;
    public long ApplylimitCharUnique;

    public NrTableItem_Option_Type()
    {
    }

    public void SetData(NDataReader.Row row)
    {
        // The same string is reused to read the two option type columns one after the other.
        string strValue = string.Empty;

        row.GetColumn((int)NrTableItem_Option_Type.eCOLUMN.eType, ref strValue);
        eItemOptionType = NrTSingleton<TableManager>.Instance.GetItemOptionTypeByString(strValue);
        row.GetColumn((int)NrTableItem_Option_Type.eCOLUMN.eApplylimitType, ref strValue);
        // The apply-limit column is mapped through the same string-to-enum lookup as the row's own
        // type.
        eApplylimitOptionType = NrTSingleton<TableManager>.Instance.GetItemOptionTypeByString(strValue);
        row.GetColumn((int)NrTableItem_Option_Type.eCOLUMN.eApplylimitCharUnique, ref ApplylimitCharUnique);
        row.GetColumn((int)NrTableItem_Option_Type.eCOLUMN.eType_Text, ref text_type);
        row.GetColumn((int)NrTableItem_Option_Type.eCOLUMN.eType_Name, ref text_key);
    }
}

public class TableItem_Option_Type : NrTSingleton<TableItem_Option_Type>
{
    private bool _isLoaded = false;
    /// <summary>
    /// Keyed by the row's option type cast to byte.
    /// </summary>
    private Dictionary<byte, NrTableItem_Option_Type> _tableItemOptionTypeList = new Dictionary<byte, NrTableItem_Option_Type>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableItem_Option_Type()
    {
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// 공통 파싱.
    /// </summary>
    private void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableItem_Option_Type data = new NrTableItem_Option_Type();
            data.SetData(row);

            // Rows whose type maps to NONE are dropped, and only the first row seen for each byte
            // key is kept.
            if (data.eItemOptionType != eItemOption_Type.NONE && !_tableItemOptionTypeList.ContainsKey((byte)data.eItemOptionType))
            {
                _tableItemOptionTypeList.Add((byte)data.eItemOptionType, data);
            }
        }
    }

    /// <summary>
    /// TXT 로드.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
        {
            return;
        }

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }
        _isLoaded = true;
    }

    /// <summary>
    /// NrTableItem_Option_Type를 가져오는 함수.
    /// </summary>
    public NrTableItem_Option_Type Get_Item_option_typeInfo(byte unique)
    {
        if (_tableItemOptionTypeList.ContainsKey(unique) == false)
        {
            return null;
        }

        return _tableItemOptionTypeList[unique];
    }

    /// <summary>
    /// Returns the localized text for the type's text type and key pair, or string.Empty when no
    /// row exists for the type.
    /// </summary>
    public string GetTextKeyByOptionType(eItemOption_Type optionType)
    {
        if (_tableItemOptionTypeList.ContainsKey((byte)optionType) == true)
        {
            return NrTSingleton<TableText>.Instance.GetText(_tableItemOptionTypeList[(byte)optionType].text_type, _tableItemOptionTypeList[(byte)optionType].text_key);
        }
        return string.Empty;
    }

    /// <summary>
    /// Converts a table float into the stored int. For example, AddATK 2.5 gives 25 and Critical
    /// 2.5 gives 2. The cast truncates toward zero, so AddHP 1.25 gives 12.5 and then 12, and any
    /// value in the ×10 group below 0.1 becomes 0.
    /// </summary>
    public int GetCalcValueByItemOptionType(eItemOption_Type eItemOptionType, float fValue)
    {
        switch (eItemOptionType)
        {
            // These types keep the table's scale, and any fraction is cut off by the int cast.
            case eItemOption_Type.eItemOption_Type_Critical:
            case eItemOption_Type.eItemOption_Type_HealAmp:
            case eItemOption_Type.eItemOption_Type_MoveSpeedUp:
            case eItemOption_Type.eItemOption_Type_AttackSpeedUp:
            case eItemOption_Type.eItemOption_Type_Diligc:
            case eItemOption_Type.eItemOption_Type_Doubledamages_Up:
            case eItemOption_Type.eItemOption_Type_CriticalPreventReflective:
			case eItemOption_Type.eItemOption_Type_Vampire:
			case eItemOption_Type.eItemOption_Type_InstantHPRecovery:
            case eItemOption_Type.eItemOption_Type_UniqueMonsterATK:
            case eItemOption_Type.eItemOption_Type_GroundMonsterATK:
            case eItemOption_Type.eItemOption_Type_FlyingMonsterATK:
            case eItemOption_Type.eItemOption_Type_PetAddHP:
            case eItemOption_Type.eItemOption_Type_PetAddMP:
            case eItemOption_Type.eItemOption_Type_PetAddATK:
            case eItemOption_Type.eItemOption_Type_PetAddDEF:
            case eItemOption_Type.eItemOption_Type_AbnormalDefPlus:
            case eItemOption_Type.eItemOption_Type_BarrierPlus:
            case eItemOption_Type.eItemOption_Type_AllBackStab:
            case eItemOption_Type.eItemOption_Type_ReviveHP:
            case eItemOption_Type.eItemOption_Type_HPAbsorption:
                return (int)fValue;

            // These types keep one decimal place by storing ten times the value.
            case eItemOption_Type.eItemOption_Type_AddHP:
            case eItemOption_Type.eItemOption_Type_AddMP:
            case eItemOption_Type.eItemOption_Type_AddATK:
            case eItemOption_Type.eItemOption_Type_AddDEF:
            case eItemOption_Type.eItemOption_Type_Magnification_Attack:
            case eItemOption_Type.eItemOption_Type_Magnification_UpHP:
            case eItemOption_Type.eItemOption_Type_Magnification_UpMP:
            case eItemOption_Type.eItemOption_Type_Magnification_DefenseATK:
            case eItemOption_Type.eItemOption_Type_Act_Attack:
            case eItemOption_Type.eItemOption_Type_Act_Heal:
            case eItemOption_Type.eItemOption_Type_Act_Def:
            case eItemOption_Type.eItemOption_Type_GoldGainPlus:
            case eItemOption_Type.eItemOption_Type_ExpGainPlus:
            case eItemOption_Type.eItemOption_Type_SuccessElixir:
            case eItemOption_Type.eItemOption_Type_ExpGainPlusPremiumChar:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDamage:
            case eItemOption_Type.eItemOption_Type_AddElementalDamage:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDefense:
            case eItemOption_Type.eItemOption_Type_AddElementalDefense:
            case eItemOption_Type.eItemOption_Type_AddCritical:
            case eItemOption_Type.eItemOption_Type_AddMaxHP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxHP50Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP50Per:
            case eItemOption_Type.eItemOption_Type_PotionHPRate:
            case eItemOption_Type.eItemOption_Type_PotionMPRate:
				return (int)(fValue * 10f);

            // Unlisted types are handled like the first group: truncated, not scaled.
            default:
                return (int)fValue;
        }
    }

    /// <summary>
    /// True means the stored value is already whole at table scale. False marks the ×10 types,
    /// whose stored value needs dividing by 10 and can carry one decimal place.
    /// </summary>
    public bool GetIntegerByItemOptionType(eItemOption_Type eItemOptionType)
    {
        switch (eItemOptionType)
        {
            case eItemOption_Type.eItemOption_Type_Critical:
            case eItemOption_Type.eItemOption_Type_HealAmp:
            case eItemOption_Type.eItemOption_Type_MoveSpeedUp:
            case eItemOption_Type.eItemOption_Type_AttackSpeedUp:
            case eItemOption_Type.eItemOption_Type_Diligc:
            case eItemOption_Type.eItemOption_Type_Doubledamages_Up:
            case eItemOption_Type.eItemOption_Type_CriticalPreventReflective:
            case eItemOption_Type.eItemOption_Type_Vampire:
            case eItemOption_Type.eItemOption_Type_InstantHPRecovery:
            case eItemOption_Type.eItemOption_Type_UniqueMonsterATK:
            case eItemOption_Type.eItemOption_Type_GroundMonsterATK:
            case eItemOption_Type.eItemOption_Type_FlyingMonsterATK:
            case eItemOption_Type.eItemOption_Type_PetAddHP:
            case eItemOption_Type.eItemOption_Type_PetAddMP:
            case eItemOption_Type.eItemOption_Type_PetAddATK:
            case eItemOption_Type.eItemOption_Type_PetAddDEF:
            case eItemOption_Type.eItemOption_Type_AbnormalDefPlus:
            case eItemOption_Type.eItemOption_Type_BarrierPlus:
            case eItemOption_Type.eItemOption_Type_AllBackStab:
            case eItemOption_Type.eItemOption_Type_ReviveHP:
            case eItemOption_Type.eItemOption_Type_HPAbsorption:
                return true;

            case eItemOption_Type.eItemOption_Type_AddHP:
            case eItemOption_Type.eItemOption_Type_AddMP:
            case eItemOption_Type.eItemOption_Type_AddATK:
            case eItemOption_Type.eItemOption_Type_AddDEF:
            case eItemOption_Type.eItemOption_Type_Magnification_Attack:
            case eItemOption_Type.eItemOption_Type_Magnification_UpHP:
            case eItemOption_Type.eItemOption_Type_Magnification_UpMP:
            case eItemOption_Type.eItemOption_Type_Magnification_DefenseATK:
            case eItemOption_Type.eItemOption_Type_Act_Attack:
            case eItemOption_Type.eItemOption_Type_Act_Heal:
            case eItemOption_Type.eItemOption_Type_Act_Def:
            case eItemOption_Type.eItemOption_Type_GoldGainPlus:
            case eItemOption_Type.eItemOption_Type_ExpGainPlus:
            case eItemOption_Type.eItemOption_Type_SuccessElixir:
            case eItemOption_Type.eItemOption_Type_ExpGainPlusPremiumChar:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDamage:
            case eItemOption_Type.eItemOption_Type_AddElementalDamage:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDefense:
            case eItemOption_Type.eItemOption_Type_AddElementalDefense:
            case eItemOption_Type.eItemOption_Type_AddCritical:
            case eItemOption_Type.eItemOption_Type_AddMaxHP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxHP50Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP50Per:
            case eItemOption_Type.eItemOption_Type_PotionHPRate:
            case eItemOption_Type.eItemOption_Type_PotionMPRate:
                return false;

            default:
                return true;
        }
    }

    /// <summary>
    /// Reverses `GetCalcValueByItemOptionType` for a stored value: AddATK 25 gives 2.5, while
    /// Critical 25 stays 25.
    /// </summary>
    public float GetFloatByItemOptionType(eItemOption_Type eItemOptionType, float fValue)
    {
        switch (eItemOptionType)
        {
            case eItemOption_Type.eItemOption_Type_Critical:
            case eItemOption_Type.eItemOption_Type_HealAmp:
            case eItemOption_Type.eItemOption_Type_MoveSpeedUp:
            case eItemOption_Type.eItemOption_Type_AttackSpeedUp:
            case eItemOption_Type.eItemOption_Type_Diligc:
            case eItemOption_Type.eItemOption_Type_Doubledamages_Up:
            case eItemOption_Type.eItemOption_Type_CriticalPreventReflective:
            case eItemOption_Type.eItemOption_Type_Vampire:
            case eItemOption_Type.eItemOption_Type_InstantHPRecovery:
            case eItemOption_Type.eItemOption_Type_UniqueMonsterATK:
            case eItemOption_Type.eItemOption_Type_GroundMonsterATK:
            case eItemOption_Type.eItemOption_Type_FlyingMonsterATK:
            case eItemOption_Type.eItemOption_Type_PetAddHP:
            case eItemOption_Type.eItemOption_Type_PetAddMP:
            case eItemOption_Type.eItemOption_Type_PetAddATK:
            case eItemOption_Type.eItemOption_Type_PetAddDEF:
            case eItemOption_Type.eItemOption_Type_AbnormalDefPlus:
            case eItemOption_Type.eItemOption_Type_BarrierPlus:
            case eItemOption_Type.eItemOption_Type_AllBackStab:
            case eItemOption_Type.eItemOption_Type_ReviveHP:
            case eItemOption_Type.eItemOption_Type_HPAbsorption:
                return fValue;

            case eItemOption_Type.eItemOption_Type_AddHP:
            case eItemOption_Type.eItemOption_Type_AddMP:
            case eItemOption_Type.eItemOption_Type_AddATK:
            case eItemOption_Type.eItemOption_Type_AddDEF:
            case eItemOption_Type.eItemOption_Type_Magnification_Attack:
            case eItemOption_Type.eItemOption_Type_Magnification_UpHP:
            case eItemOption_Type.eItemOption_Type_Magnification_UpMP:
            case eItemOption_Type.eItemOption_Type_Magnification_DefenseATK:
            case eItemOption_Type.eItemOption_Type_Act_Attack:
            case eItemOption_Type.eItemOption_Type_Act_Heal:
            case eItemOption_Type.eItemOption_Type_Act_Def:
            case eItemOption_Type.eItemOption_Type_GoldGainPlus:
            case eItemOption_Type.eItemOption_Type_ExpGainPlus:
            case eItemOption_Type.eItemOption_Type_SuccessElixir:
            case eItemOption_Type.eItemOption_Type_ExpGainPlusPremiumChar:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDamage:
            case eItemOption_Type.eItemOption_Type_AddElementalDamage:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDefense:
            case eItemOption_Type.eItemOption_Type_AddElementalDefense:
            case eItemOption_Type.eItemOption_Type_AddCritical:
            case eItemOption_Type.eItemOption_Type_AddMaxHP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxHP50Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP50Per:
            case eItemOption_Type.eItemOption_Type_PotionHPRate:
            case eItemOption_Type.eItemOption_Type_PotionMPRate:
				// The 10f divisor makes the division floating point, so 25 gives 2.5 and not 2.
				return fValue / 10f;

            default:
                // Unlisted types are truncated to int before being returned, so a stored 2.7 comes
                // back as 2.0.
                return (int)fValue;
        }
    }

    /// <summary>
    /// Same conversion as the float overload, but the stored value is read from a
    /// `BattleItemOption` for the given type.
    /// </summary>
    public float GetFloatByItemOptionType(BattleItemOption _BattleItemGradeOption, eItemOption_Type eItemOptionType)
    {
        switch (eItemOptionType)
        {
            case eItemOption_Type.eItemOption_Type_Critical:
            case eItemOption_Type.eItemOption_Type_HealAmp:
            case eItemOption_Type.eItemOption_Type_MoveSpeedUp:
            case eItemOption_Type.eItemOption_Type_AttackSpeedUp:
            case eItemOption_Type.eItemOption_Type_Diligc:
            case eItemOption_Type.eItemOption_Type_Doubledamages_Up:
            case eItemOption_Type.eItemOption_Type_CriticalPreventReflective:
			case eItemOption_Type.eItemOption_Type_Vampire:
			case eItemOption_Type.eItemOption_Type_InstantHPRecovery:
            case eItemOption_Type.eItemOption_Type_UniqueMonsterATK:
            case eItemOption_Type.eItemOption_Type_GroundMonsterATK:
            case eItemOption_Type.eItemOption_Type_FlyingMonsterATK:
            case eItemOption_Type.eItemOption_Type_PetAddHP:
            case eItemOption_Type.eItemOption_Type_PetAddMP:
            case eItemOption_Type.eItemOption_Type_PetAddATK:
            case eItemOption_Type.eItemOption_Type_PetAddDEF:
            case eItemOption_Type.eItemOption_Type_AbnormalDefPlus:
            case eItemOption_Type.eItemOption_Type_BarrierPlus:
            case eItemOption_Type.eItemOption_Type_AllBackStab:
            case eItemOption_Type.eItemOption_Type_ReviveHP:
            case eItemOption_Type.eItemOption_Type_HPAbsorption:
                return _BattleItemGradeOption.GetItemOptionValue(eItemOptionType);

            case eItemOption_Type.eItemOption_Type_AddHP:
            case eItemOption_Type.eItemOption_Type_AddMP:
            case eItemOption_Type.eItemOption_Type_AddATK:
            case eItemOption_Type.eItemOption_Type_AddDEF:
            case eItemOption_Type.eItemOption_Type_Magnification_Attack:
            case eItemOption_Type.eItemOption_Type_Magnification_UpHP:
            case eItemOption_Type.eItemOption_Type_Magnification_UpMP:
            case eItemOption_Type.eItemOption_Type_Magnification_DefenseATK:
            case eItemOption_Type.eItemOption_Type_Act_Attack:
            case eItemOption_Type.eItemOption_Type_Act_Heal:
            case eItemOption_Type.eItemOption_Type_Act_Def:
            case eItemOption_Type.eItemOption_Type_GoldGainPlus:
            case eItemOption_Type.eItemOption_Type_ExpGainPlus:
            case eItemOption_Type.eItemOption_Type_SuccessElixir:
            case eItemOption_Type.eItemOption_Type_ExpGainPlusPremiumChar:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDamage:
            case eItemOption_Type.eItemOption_Type_AddElementalDamage:
            case eItemOption_Type.eItemOption_Type_AddPhysicalDefense:
            case eItemOption_Type.eItemOption_Type_AddElementalDefense:
            case eItemOption_Type.eItemOption_Type_AddCritical:
            case eItemOption_Type.eItemOption_Type_AddMaxHP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxHP50Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP30Per:
            case eItemOption_Type.eItemOption_Type_AddMaxMP50Per:
            case eItemOption_Type.eItemOption_Type_PotionHPRate:
            case eItemOption_Type.eItemOption_Type_PotionMPRate:
				// Dividing by 10f turns the ×10 stored value back into table scale, for example 25
				// into 2.5.
				return _BattleItemGradeOption.GetItemOptionValue(eItemOptionType) / 10f;

            default:
                // Unlisted types index `ItemGradeOption` directly by the enum's int value, so the
                // array needs an entry at that index or the access throws.
                return (int)_BattleItemGradeOption.ItemGradeOption[(int)eItemOptionType].i32OptionValue;
        }
    }
}
