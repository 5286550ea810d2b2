/*
 * Loads the hero unlock condition table and answers lookups on it. Load, LoadTXT and LoadAsset
 * each produce an NDataReader from a different source (a Resources text asset, a text file through
 * MonoPatch, or an asset bundle) and hand it to CommonParse. CommonParse fills two dictionaries:
 * one keyed by condition unique, and one keyed by condition type that groups rows into
 * CHeroUnlockCondition lists. The GetHero_Unlock_Condition overloads pick a group by type and pass
 * their parameters to it. GetHeroUnlockConditionInfoText builds the localized description and the
 * "current/target" progress string for one condition, reading the player's progress from User.
 */
using Teldetec.COMMON;
using static Teldetec.COMMON.COMMON_Type;
using ValtaNix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using MelreLix;

/// <summary>
/// Singleton table built on NrTSingleton; callers reach it through Instance, and the dictionaries
/// stay empty until one of the load methods has run.
/// </summary>
public class TableHero_Unlock_Condition : NrTSingleton<TableHero_Unlock_Condition>
{
    /// <summary>
    /// Set by LoadTXT after its first call, whether parsing succeeded or not, so later LoadTXT
    /// calls return at once. Only LoadTXT reads this flag.
    /// </summary>
    bool _isLoaded = false;

    /// <summary>
    /// Condition unique to row. When two rows share a unique, the first one parsed is kept.
    /// </summary>
    Dictionary<int, NrTableHero_Unlock_Condition> m_DicHeroUnlockCondition;
    /// <summary>
    /// Condition type, cast to int, to the group holding every row of that type, in parse order.
    /// </summary>
    Dictionary<int, CHeroUnlockCondition> m_DicListHeroUnlockCondition;

    /// <summary>
    /// Scratch buffer that GetHeroUnlockConditionInfoText resets and refills on each call. It is
    /// shared across calls, so the method is not re-entrant.
    /// </summary>
    string m_strText;

    /// <summary>
    /// Private constructor, so code outside the class gets the table through Instance. Both
    /// dictionaries exist from the start, so lookups before loading return null instead of
    /// throwing.
    /// </summary>
    TableHero_Unlock_Condition()
    {
        m_DicHeroUnlockCondition = new Dictionary<int, NrTableHero_Unlock_Condition>();
        m_DicListHeroUnlockCondition = new Dictionary<int, CHeroUnlockCondition>();
        m_strText = string.Empty;
    }

    /// <summary>
    /// Does no setup work and always reports success.
    /// </summary>
    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// Builds the Resources path under the Mobile/ndt/Rune folder from filename and returns the
    /// text of the TextAsset found there.
    /// </summary>
    public string LoadFromResource(string filename)
    {
        string resName = MelreLix.StringBuilder.StringFormat("Mobile/ndt/Rune/{0}", filename);
        TextAsset TextData = Resources.Load(resName) as TextAsset;
        return TextData.text;
    }

    /// <summary>
    /// Reads only the "[Table]" section. If the reader has no such section, nothing is added.
    /// </summary>
    void CommonParse(ValtaNix.NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (ValtaNix.NDataReader.Row row in dr)
        {
            // Each row gets a new condition object, so dictionary entries never share one
            // instance.
            NrTableHero_Unlock_Condition sdata = new NrTableHero_Unlock_Condition();
            sdata.SetData(row);

            // Duplicate uniques are skipped here but not below: a second row with unique 5 does
            // not replace the first in m_DicHeroUnlockCondition, yet it is still appended to its
            // type group.
            if (!m_DicHeroUnlockCondition.ContainsKey(sdata.i16ConditionUnique))
                m_DicHeroUnlockCondition.Add(sdata.i16ConditionUnique, sdata);

            // A group list is created the first time a condition type appears, so every type seen
            // in the data has exactly one list.
            if (!m_DicListHeroUnlockCondition.ContainsKey((int)sdata.eUnlockCondition))
            {
                CHeroUnlockCondition listHeroUnlockCondition = new CHeroUnlockCondition();
                m_DicListHeroUnlockCondition.Add((int)sdata.eUnlockCondition, listHeroUnlockCondition);
            }

            m_DicListHeroUnlockCondition[(int)sdata.eUnlockCondition].Add(sdata);
        }
    }

    /// <summary>
    /// Loads from Resources and parses. If the reader cannot load the text, the method returns and
    /// the tables stay as they were.
    /// </summary>
    public void Load(string filename)
    {
        ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
        string strData = LoadFromResource(filename);
        if (!dr.LoadFrom(strData))
        {
            return;
        }

        CommonParse(dr);
    }

    /// <summary>
    /// Reads a text file under strRootPath through MonoPatch and parses it when the conversion
    /// succeeds.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
        {
            return;
        }

        ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        // Marked loaded even when the helper returned false, so a failed read is not retried
        // through LoadTXT.
        _isLoaded = true;
    }

    /// <summary>
    /// Coroutine form of loading, run once the WWW request has finished. The caller passes error
    /// when the download failed, and the routine then ends without touching the tables.
    /// </summary>
    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
        {
            yield break;
        }

        ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

        // The bundle's main asset is expected to be a GameObject carrying the table data;
        // MonoPatch converts it into the reader.
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
        if (_convertResult == false)
        {
            yield break;
        }

        CommonParse(dr);

        // Unload(false) frees the bundle's own data but keeps the objects already loaded from it,
        // after parsing has copied what it needs.
        www.assetBundle.Unload(false);
        yield return true;
    }

    /// <summary>
    /// Returns the single row for a condition unique, or null when no row has that unique.
    /// </summary>
    public NrTableHero_Unlock_Condition GetHeroUnlockConditionInfo(short i16ConditionUnique)
    {
        if (!m_DicHeroUnlockCondition.ContainsKey(i16ConditionUnique))
            return null;

        return m_DicHeroUnlockCondition[i16ConditionUnique];
    }

    /// <summary>
    /// Returns the group list for a condition type, or null when the loaded data had no row of that
    /// type.
    /// </summary>
    public CHeroUnlockCondition GetHeroUnlockCondtionInfoByUnlockCondition(eUNLOCK_CONDTION eUnlockCondition)
    {
        if (!m_DicListHeroUnlockCondition.ContainsKey((int)eUnlockCondition))
            return null;

        return m_DicListHeroUnlockCondition[(int)eUnlockCondition];
    }

    /// <summary>
    /// These overloads differ only in how many parameters they pass on. Each one resolves the type
    /// group first and returns null when the type is unknown; the match inside the group is made by
    /// CHeroUnlockCondition with the given parameters.
    /// </summary>
    public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(eUNLOCK_CONDTION eUnlockCondition, long i64Param1)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUnlockCondition);
        if (nrHeroUnlockCondition == null)
            return null;

        return nrHeroUnlockCondition.GetHero_Unlock_Condition(i64Param1);
    }

    public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(eUNLOCK_CONDTION eUnlockCondition, long i64Param1, long i64Param2)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUnlockCondition);
        if (nrHeroUnlockCondition == null)
            return null;

        return nrHeroUnlockCondition.GetHero_Unlock_Condition(i64Param1, i64Param2);
    }

    public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(eUNLOCK_CONDTION eUnlockCondition, long i64Param1, long i64Param2, long i64Param3)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUnlockCondition);
        if (nrHeroUnlockCondition == null)
            return null;

        return nrHeroUnlockCondition.GetHero_Unlock_Condition(i64Param1, i64Param2, i64Param3);
    }

    public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(eUNLOCK_CONDTION eUnlockCondition, long i64Param1, long i64Param2, long i64Param3, long i64Param4)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUnlockCondition);
        if (nrHeroUnlockCondition == null)
            return null;

        return nrHeroUnlockCondition.GetHero_Unlock_Condition(i64Param1, i64Param2, i64Param3, i64Param4);
    }

    public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(eUNLOCK_CONDTION eUnlockCondition, long i64Param1, long i64Param2, long i64Param3, long i64Param4, long i64Param5)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUnlockCondition);
        if (nrHeroUnlockCondition == null)
            return null;

        return nrHeroUnlockCondition.GetHero_Unlock_Condition(i64Param1, i64Param2, i64Param3, i64Param4, i64Param5);
    }

    /// <summary>
    /// Maps the three difficulty levels to their interface text entries. Any other value gives an
    /// empty string, which then appears as blank text where the "diff" parameter is substituted.
    /// </summary>
    public string GetStringByDifficulty(int i32Difficulty)
    {
        switch (i32Difficulty)
        {
            case (int)eBATTLE_DIFFICULTYLEVEL.NORMAL:   return NrTSingleton<TableText>.Instance.GetTextByInterface("1499"); 
            case (int)eBATTLE_DIFFICULTYLEVEL.HARD:     return NrTSingleton<TableText>.Instance.GetTextByInterface("1500");
            case (int)eBATTLE_DIFFICULTYLEVEL.VERYHARD:     return NrTSingleton<TableText>.Instance.GetTextByInterface("1501");
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps an unlock result to a notify text entry. Several results share an entry: the no-hero,
    /// no-character and character-plus results share one, and each min/max level pair shares one.
    /// Results not listed give an empty string.
    /// </summary>
    public string GetStringByHeroResult(eHEROUNLOCKRESULT eHeroUnlockResult)
    {
        switch (eHeroUnlockResult)
        {
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_LIMITLEVEL: return NrTSingleton<TableText>.Instance.GetTextByNotify("64");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVEHERO: return NrTSingleton<TableText>.Instance.GetTextByNotify("63");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHAR: return NrTSingleton<TableText>.Instance.GetTextByNotify("63");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHARMINLEVEL: return NrTSingleton<TableText>.Instance.GetTextByNotify("67");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHARMAXLEVEL: return NrTSingleton<TableText>.Instance.GetTextByNotify("67");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHARPLUS: return NrTSingleton<TableText>.Instance.GetTextByNotify("63");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHARGRADE: return NrTSingleton<TableText>.Instance.GetTextByNotify("68");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVEHEROMINLEVEL: return NrTSingleton<TableText>.Instance.GetTextByNotify("66");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVEHEROMAXLEVEL: return NrTSingleton<TableText>.Instance.GetTextByNotify("66");
            case eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVEHEROPLUS: return NrTSingleton<TableText>.Instance.GetTextByNotify("65");
        }

        return string.Empty;
    }

    /// <summary>
    /// Fills strCondition with the condition's description and strConditionValue with
    /// "current/target" progress. i64ConditionValue is the target and is substituted as "num" (as
    /// "result" for the tutorial case). Both outputs are cleared first, so a null condition leaves
    /// them empty.
    /// </summary>
    public void GetHeroUnlockConditionInfoText(short i16ConditionUnique, long i64ConditionValue, NrTableHero_Unlock_Condition _HeroUnlockCondition, bool bClearCondition, ref string strCondition, ref string strConditionValue)
    {
        strCondition = string.Empty;
        strConditionValue = string.Empty;
        if (_HeroUnlockCondition == null)
            return;

        // Cleared so that a condition type without a case below leaves strCondition empty;
        // progress is still written, using a current value of 0.
        m_strText = string.Empty;
        long i64CurValue = 0;
        switch (_HeroUnlockCondition.eUnlockCondition)
        {
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_LEVEL:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("12"), "num", i64ConditionValue);
                    // The level case uses the leader level as current progress. The chapter,
                    // difficulty, hero-start and tutorial cases use the progress User stores for
                    // this condition unique.
                    i64CurValue = User.Instance.GetLeaderLevel();
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_MAXDIFFICULTY:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("17"), "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue);
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_CURDIFFICULTY:
                {
                    // Map parameters are shown one higher than stored, so i64Param[1] = 0 is
                    // displayed as map 1. The same +1 is applied wherever "map" is substituted.
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("18"), "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "map", _HeroUnlockCondition.i64Param[1] + 1, "num", i64ConditionValue);
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_MAXFLOORBYCHAPTER:
                {
                    // Parameter layout for this type: [0] difficulty, [1] map, [2] floor, [3]
                    // chapter. GetCharInfoByMapIDFloorIDDifficultyLevel passes its arguments to
                    // the group lookup in this same order.
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("19"), "chapter", (int)_HeroUnlockCondition.i64Param[3], "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "map", _HeroUnlockCondition.i64Param[1] + 1, "floor", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue);
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HEROSTARTLEVEL:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("13"), "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue);
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HEROSTARTDIFF:
                {
                    // For the hero-start cases, i64Param[0] is the char kind whose name fills
                    // "char". The difficulty, map and floor follow in slots 1, 2 and 3.
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("14"), "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1])); ;
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HEROSTARTMAP:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("15"), "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1]), "map", _HeroUnlockCondition.i64Param[2] + 1); ;
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HEROSTARTFLOOR:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("16"), "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1]), "map", _HeroUnlockCondition.i64Param[2] + 1, "floor", _HeroUnlockCondition.i64Param[3]); ;
                    i64CurValue = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVECHARACTER:
                {
                    // The have-character cases are yes/no: the current value is 1 when the
                    // inventory check passes and 0 otherwise, so the progress shows 1 or 0 against
                    // the target.
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("1"), "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));
                    if (User.Instance.HerosInvetory.IsHaveHeroByCharKind((int)_HeroUnlockCondition.i64Param[0]))
                        i64CurValue = 1;
                    else
                        i64CurValue = 0;
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVECHARLEVEL:
                {
                    // The level goes to the inventory check narrowed to short, and the enchant
                    // cases narrow their enchant parameter to byte.
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("2"), "level", _HeroUnlockCondition.i64Param[1], "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));
                    if (User.Instance.HerosInvetory.IsHaveHeroByCharKindLevel((int)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1]))
                        i64CurValue = 1;
                    else
                        i64CurValue = 0;
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVECHARENCHANT:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("3"), "enchant", _HeroUnlockCondition.i64Param[1], "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));
                    if (User.Instance.HerosInvetory.IsHaveHeroByCharKindEnchant((int)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1]))
                        i64CurValue = 1;
                    else
                        i64CurValue = 0;
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVECHARLEVELENCHANT:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("4"), "enchant", _HeroUnlockCondition.i64Param[2], "level", _HeroUnlockCondition.i64Param[1], "char", NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));
                    if (User.Instance.HerosInvetory.IsHaveHeroByCharKindLevelEnchant((int)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2]))
                        i64CurValue = 1;
                    else
                        i64CurValue = 0;
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEHEROGRADE:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("5"), "grade", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);
                    // The grade and count-based cases let the inventory fill i64CurValue by ref.
                    // The target is passed in as well, and the count it reports becomes the
                    // current progress.
                    User.Instance.HerosInvetory.GetHaveHeroByGrade((byte)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEHEROLEVEL:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("6"), "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue);
                    User.Instance.HerosInvetory.GetHaveHeroByGradeLevel((byte)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEHEROENCHANT:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("7"), "grade", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue);
                    User.Instance.HerosInvetory.GetHaveHeroByGradeEnchant((byte)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEHEROLEVELENCHANT:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("8"), "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "enchant", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue);
                    User.Instance.HerosInvetory.GetHaveHeroByGradeLevelEnchant((byte)_HeroUnlockCondition.i64Param[0], (short)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEALLHEROLEVEL:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("9"), "level", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);
                    // For the all-hero cases, i64Param[0] is a level or an enchant, not a grade.
                    // The parameter layout differs by type, so each case reads its own slots.
                    User.Instance.HerosInvetory.GetHaveHeroByLevel((short)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEALLHEROENCHANTLEVEL:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("10"), "level", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue);
                    User.Instance.HerosInvetory.GetHaveHeroByLevelEnchant((short)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_HAVEALLHEROENCHANT:
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("11"), "enchant", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);
                    User.Instance.HerosInvetory.GetHaveHeroByEnchant((byte)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref i64CurValue);
                }
                break;
            case eUNLOCK_CONDTION.UNLOCK_NEEDTUTORIAL:
                {
                    // The tutorial text substitutes i64Param[0] as "num" and the target as
                    // "result", unlike the other cases where the target is "num".
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref m_strText, NrTSingleton<TableText>.Instance.GetTextByUnlockCondition("20"), "num", _HeroUnlockCondition.i64Param[0], "result", i64ConditionValue);
                    i64CurValue  = User.Instance.GetHeroUnlockCondition(i16ConditionUnique);
                }
                break;
        }

        // Copies the filled template out only when a case produced text.
        if (m_strText != string.Empty)
            strCondition = MelreLix.StringBuilder.StringFormat("{0}", m_strText);

        // Cleared conditions wrap the whole "current/target" pair in a single markup tag.
        // Uncleared ones tag the current value differently from the rest. With current 3 and
        // target 5, both show 3/5 and only the tags differ.
        if (bClearCondition)
            strConditionValue = MelreLix.StringBuilder.StringFormat("[ffffff]{0}/{1}", i64CurValue, i64ConditionValue);
        else
            strConditionValue = MelreLix.StringBuilder.StringFormat("[ff381d]{0}[ffffff]/{1}", i64CurValue, i64ConditionValue);
    }

    /// <summary>
    /// Finds the character unlocked by the chapter/floor condition that matches the given
    /// difficulty, map, floor and scenario. Returns null at any step with no match, and in that
    /// case the ref argument keeps its value.
    /// </summary>
    public NrTableCharInfo GetCharInfoByMapIDFloorIDDifficultyLevel(int i32ScenarioID, int i32MapID, int i32FloorID, short i16DifficultyLevel, ref short i16ConditionUnique)
    {
        CHeroUnlockCondition nrHeroUnlockCondition = GetHeroUnlockCondtionInfoByUnlockCondition(eUNLOCK_CONDTION.UNLOCK_HERO_CONDITION_MAXFLOORBYCHAPTER);
        if (nrHeroUnlockCondition == null)
            return null;

        // The arguments are passed as difficulty, map, floor, scenario, to match the [0] to [3]
        // parameter layout of this condition type.
        NrTableHero_Unlock_Condition NrHeroUnlockCondition = nrHeroUnlockCondition.GetHero_Unlock_Condition(i16DifficultyLevel, i32MapID, i32FloorID, i32ScenarioID);
        if (NrHeroUnlockCondition == null)
            return null;

        NrTableHero_Unlock_Info nrHeroUnlockInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByCondition(NrHeroUnlockCondition.i16ConditionUnique, 0);
        if (nrHeroUnlockInfo == null)
            return null;

        // On success, the ref argument receives the unlock row's i16UnlockUnique, and the method
        // returns the char info of that row's char kind.
        i16ConditionUnique = nrHeroUnlockInfo.i16UnlockUnique;

        return NrTSingleton<TableCharInfo>.Instance.Get(nrHeroUnlockInfo.i32CharKind);
    }
}
