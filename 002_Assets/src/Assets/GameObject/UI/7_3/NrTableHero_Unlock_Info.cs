/*
 * Holds one row of the hero unlock table. A row covers the hero's grid position, the character it
 * unlocks, five condition slots with target values, five linked characters, item and cash costs, a
 * hire flag, five stat values, a display order and a group. SetData fills an instance from a
 * ValtaNix data row and turns each character code string into a char kind through the
 * TableCharInfo singleton, so that table has to be loaded before any row is parsed. Set copies
 * another instance field by field, GetConditionValueByConditionUnique finds the target value for
 * one condition, and IsHeroHire combines the show flag with the item store's hero listing.
 */
using ValtaNix;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// Data holder with public fields that callers read directly once SetData or Set has filled them.
/// </summary>
public class NrTableHero_Unlock_Info
{
    public short        i16UnlockUnique;
    public short        i16ColumnIndex;
    public short        i16LineIndex;
    /// <summary>
    /// Raw hero code read from the row; i32CharKind below is derived from it in SetData, so the two
    /// only agree after SetData or Set.
    /// </summary>
    public string       strCharCode = string.Empty;
    public int          i32CharKind;
    public short        i16ShowInfo;
    /// <summary>
    /// The five-slot arrays are allocated once here and never replaced. SetData and Set write into
    /// them in place. i16ConditionUnique and i64ConditionValue are parallel: slot i names a
    /// condition and the same slot holds its target value.
    /// </summary>
    public short[]      i16ConditionUnique = new short[5];
    public long[]       i64ConditionValue = new long[5];
    public int[]        i32LinkCharKind = new int[5];
    public short[]      i16LinkUnlockUnique = new short[5];
    public int          i32NeedItemUnique;
    public long         i64NeddItemNum;
    public int          i32NeedCashUnique;
    public long         i64NeedCashNum;
    public short        i16IsHire;
    public float[]      fHeroStat = new float[5];
    public int          i32ShowOrder;
    public short        i16HeroGroup;

    public NrTableHero_Unlock_Info() { }

    /// <summary>
    /// Reads each column into its field by the HERO_UNLOCK_INFO index. The five condition pairs,
    /// five link codes and five stats map to array slots 0 through 4 in column order.
    /// </summary>
    public void SetData(ValtaNix.NDataReader.Row row)
    {
        string strLinkCharCode = string.Empty;
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_UNLOCK_UNIQUE, ref i16UnlockUnique);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_COLUMN_INDEX, ref i16ColumnIndex);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINE_INDEX, ref i16LineIndex);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CHAR_KIND, ref strCharCode);
        // Converts the text code into the numeric char kind that the rest of the code uses, for
        // example in IsHeroHire's store lookup.
        i32CharKind = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_SHOW_INFO, ref i16ShowInfo);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_UNIQUE1, ref i16ConditionUnique[0]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_VALUE1, ref i64ConditionValue[0]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_UNIQUE2, ref i16ConditionUnique[1]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_VALUE2, ref i64ConditionValue[1]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_UNIQUE3, ref i16ConditionUnique[2]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_VALUE3, ref i64ConditionValue[2]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_UNIQUE4, ref i16ConditionUnique[3]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_VALUE4, ref i64ConditionValue[3]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_UNIQUE5, ref i16ConditionUnique[4]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_CONDITION_VALUE5, ref i64ConditionValue[4]);
        // One local string is reused for all five link columns, and each code is converted to a
        // char kind right after it is read, before the next column overwrites it.
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINK_CHAR_KIND1, ref strLinkCharCode);
        i32LinkCharKind[0] = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strLinkCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINK_CHAR_KIND2, ref strLinkCharCode);
        i32LinkCharKind[1] = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strLinkCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINK_CHAR_KIND3, ref strLinkCharCode);
        i32LinkCharKind[2] = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strLinkCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINK_CHAR_KIND4, ref strLinkCharCode);
        i32LinkCharKind[3] = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strLinkCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_LINK_CHAR_KIND5, ref strLinkCharCode);
        i32LinkCharKind[4] = NrTSingleton<TableCharInfo>.Instance.GetCharKindByHeroCode(strLinkCharCode);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_NEED_ITEM_UNIQUE, out i32NeedItemUnique);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_NEED_ITEM_NUM, ref i64NeddItemNum);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_NEED_CASH_UNIQUE, out i32NeedCashUnique);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_NEED_CASH_NUM, ref i64NeedCashNum);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_IS_HIRE, ref i16IsHire);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_STAT1, ref fHeroStat[0]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_STAT2, ref fHeroStat[1]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_STAT3, ref fHeroStat[2]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_STAT4, ref fHeroStat[3]);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_STAT5, ref fHeroStat[4]); 
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_ORDER, out i32ShowOrder);
        row.GetColumn((int)HERO_UNLOCK_INFO.ENUM_HERO_GROUP, ref i16HeroGroup);
    }

    /// <summary>
    /// Copies every field of nrUnlockInfo into this instance. The source must be non-null, and its
    /// arrays must have at least five slots.
    /// </summary>
    public void Set(NrTableHero_Unlock_Info nrUnlockInfo)
    {
        this.i16UnlockUnique = nrUnlockInfo.i16UnlockUnique;
        this.i16ColumnIndex = nrUnlockInfo.i16ColumnIndex;
        this.i16LineIndex = nrUnlockInfo.i16LineIndex;
        this.strCharCode = nrUnlockInfo.strCharCode;
        this.i32CharKind = nrUnlockInfo.i32CharKind;
        this.i16ShowInfo = nrUnlockInfo.i16ShowInfo;

        // Arrays are copied element by element into this instance's own arrays, so the two objects
        // never share an array and a later change to one leaves the other untouched.
        for (int i = 0; i < 5; i++)
        {
            i16ConditionUnique[i] = nrUnlockInfo.i16ConditionUnique[i];
            i64ConditionValue[i] = nrUnlockInfo.i64ConditionValue[i];
        }

        for (int i = 0; i < 5; i++)
        {
            i32LinkCharKind[i] = nrUnlockInfo.i32LinkCharKind[i];
            i16LinkUnlockUnique[i] = nrUnlockInfo.i16LinkUnlockUnique[i];
        }

        this.i32NeedItemUnique = nrUnlockInfo.i32NeedItemUnique;
        this.i64NeddItemNum = nrUnlockInfo.i64NeddItemNum;
        this.i32NeedCashUnique = nrUnlockInfo.i32NeedCashUnique;
        this.i64NeedCashNum = nrUnlockInfo.i64NeedCashNum;
        this.i16IsHire = nrUnlockInfo.i16IsHire;
        for (int i = 0; i < 5; i++)
            fHeroStat[i] = nrUnlockInfo.fHeroStat[i];
        this.i32ShowOrder = nrUnlockInfo.i32ShowOrder;
        this.i16HeroGroup = nrUnlockInfo.i16HeroGroup;
    }

    /// <summary>
    /// Scans the condition slots in order and returns the target value of the first slot whose
    /// unique equals the argument. For example, with slots {3, 7, 0, 0, 0} and values {10, 2, 0, 0,
    /// 0}, asking for 7 returns 2.
    /// </summary>
    public long GetConditionValueByConditionUnique(short _i16ConditionUnique)
    {
        for (short i = 0; i < i16ConditionUnique.Length; i++)
        {
            if (i16ConditionUnique[i] != _i16ConditionUnique)
                continue;

            return i64ConditionValue[i];
        }

        // No slot matched, so the result is 0. Asking for 0 matches the first slot that still
        // holds the default 0.
        return 0;
    }

    /// <summary>
    /// Returns false only when the show flag is not 1 and the item store does not list this char
    /// kind. Either condition alone is enough for true.
    /// </summary>
    public bool IsHeroHire()
    {
        // The && short-circuits, so when i16ShowInfo is 1 the store lookup is never made.
        if (i16ShowInfo != 1 && 
            NrTSingleton<TableItem_Store>.Instance.IsStoreByHero(i32CharKind) == false)
        {
            return false;
        }

        return true;
    }
}
