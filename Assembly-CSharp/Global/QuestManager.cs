/// <summary>
/// The term converters of the quest categories: a quest's clear terms come from the table as text columns and are
/// kept as numbers (a column that names a count or an id gives that number; a word gives 0).
/// </summary>
public partial class QuestManager
{
    /// <summary>
    /// The int array decides how many slots are filled; extra texts are ignored.
    /// QuestClearTermValue must not be null, because its Length is read first. Each slot gets the
    /// trimmed text at the same index parsed as an int. Example: texts {" 12", "abc"} into an
    /// int[3] give {12, 0, 0}.
    /// </summary>
    private static void _ConvertNumbers(ref int[] QuestClearTermValue, ref string[] _tempQuestClearTermValue)
    {
        for (int i = 0; i < QuestClearTermValue.Length; ++i)
        {
            // Starts each slot at 0, so a null text array, a shorter text array or a null entry
            // leaves that slot 0 and does not keep an earlier value.
            int value = 0;
            if (_tempQuestClearTermValue != null && i < _tempQuestClearTermValue.Length && _tempQuestClearTermValue[i] != null)
                int.TryParse(_tempQuestClearTermValue[i].Trim(), out value);
            QuestClearTermValue[i] = value;
        }
    }

    /// <summary>
    /// Each of the sixteen category converters passes its arrays straight to _ConvertNumbers, so
    /// every category parses its terms the same way. To give one category its own rule, replace
    /// only that method's body.
    /// </summary>
    private void _ConvertTermValue_BATTLE(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_RAID(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_PVP(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_MAZE(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_ITEM(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_MONSTER(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_HERO(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_QUEST(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_CAMP(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_SKILL(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_DEPRAVITY_TEMPLE(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_EXPEDITION(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_Guild(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_Guild_Raid(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_Guild_PVP(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
    private void _ConvertTermValue_ETC(ref int[] v, ref string[] s) { _ConvertNumbers(ref v, ref s); }
}
