/*
 * Fills one row of a hero unlock requirement list with a tick or cross sprite, a description label
 * and a progress label such as "(2/5)". SetConditionInfo picks the sprite from a cleared flag
 * supplied by the caller, then hands off to SetConditionInfoStatus. That method chooses a text
 * template by condition type, fills its placeholders from the condition's parameter array, and
 * reads the player's current progress from User. SetNeedItemInfo and SetNeedLinkUnlockUnique fill
 * the same four controls for an item cost and for a linked unlock requirement.
 */
using UnityEngine;
using System;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using MelreLix;

public class UICondition_Case : MonoBehaviour
{
	#region CTRLs
	[SerializeField]
	UISprite m_spCheckBox_Positive;
	[SerializeField]
	UISprite m_spCheckBox_Negative;
	[SerializeField]
	UILabel m_lbCondition;
	[SerializeField]
	UILabel m_lbCondition_Status;
	#endregion

	/// <summary>
	/// Scratch buffers shared by all the setters. Each method resets or assigns them before reading
	/// them, so only the current call's content ever matters.
	/// </summary>
	string	m_strText	= string.Empty;
	string	m_strTextStatus	= string.Empty;

	/// <summary>
	/// Shows the tick when bClearCondition is true and the cross otherwise, then fills both labels.
	/// strText receives the built description, or keeps its incoming value when nothing was built.
	/// </summary>
	public void SetConditionInfo(short i16ConditionUnique, long i64ConditionValue, NrTableHero_Unlock_Condition _HeroUnlockCondition, bool bClearCondition, ref string strText)
	{
		// A null condition returns before the sprites or labels are touched, so the row keeps what
		// it showed before. Calling SetConditionInfoStatus directly with null clears both labels
		// instead.
		if(null == _HeroUnlockCondition) return;
		if(true == bClearCondition)
		{
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, true);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, false);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, true);
		}

		SetConditionInfoStatus(i16ConditionUnique, i64ConditionValue, _HeroUnlockCondition, ref strText);
	}

	/// <summary>
	/// Builds the description and the "(have/need)" progress text for one condition, without
	/// touching the check sprites. i16ConditionUnique keys User's progress lookup, and
	/// i64ConditionValue is the required amount shown as the denominator. The meaning of each
	/// i64Param slot depends on eUnlockCondition, as each case shows.
	/// </summary>
	public void SetConditionInfoStatus(short i16ConditionUnique, long i64ConditionValue, NrTableHero_Unlock_Condition _HeroUnlockCondition, ref string strText)
	{
		// Labels are cleared before the null check, so a null condition leaves an empty row rather
		// than stale text.
		m_lbCondition.text	= string.Empty;
		m_lbCondition_Status.text	= string.Empty;

		if(null == _HeroUnlockCondition) return;

		m_strText	= string.Empty;
		m_strTextStatus	= string.Empty;

		// Passed by ref to the inventory counting calls in the grade, level and enchant cases, and
		// printed only by those cases.
		long i64Have = 0;

		// Each case picks a template by key, fills named placeholders through ReplaceParam, and
		// sets the progress text. Every i64Param index a case uses must exist in the array. Values
		// are narrowed by cast to int, Int16 or byte, so table data must fit those types.
		switch(_HeroUnlockCondition.eUnlockCondition)
		{
		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition01 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("12"), "num", i64ConditionValue);

				// Progress here is the leader level rather than a stored counter. For example,
				// leader level 7 with value 10 gives "(7/10)".
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetLeaderLevel(), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition02 :
				// From here on, most cases take progress from User.GetHeroUnlockCondition keyed by
				// i16ConditionUnique. i64Param[0] is a difficulty that is turned into display
				// text.
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("17"), "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition03 :
				// The map placeholder shows i64Param[1] + 1, so a stored 0 is displayed as 1.
				// eCondition04, 07 and 08 apply the same offset to their map slot, while floor and
				// chapter values are shown as stored.
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("18"), "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "map", _HeroUnlockCondition.i64Param[1]+1, "num", i64ConditionValue);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition04 :
				// Uses all four parameter slots: 0 is difficulty, 1 is map, 2 is floor and 3 is
				// chapter.
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("19"), "chapter", (int)_HeroUnlockCondition.i64Param[3], "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[0]), "map", _HeroUnlockCondition.i64Param[1] + 1, "floor", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition05 :
				// eCondition05 to 08 put a character name, looked up by the kind in i64Param[0],
				// into the char placeholder. From eCondition06 on, difficulty moves to
				// i64Param[1].
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("13"), "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition06 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("14"), "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1]));

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition07 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("15"), "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1]), "map", _HeroUnlockCondition.i64Param[2] + 1);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition08 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("16"), "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]), "num", i64ConditionValue, "diff", TableHero_Unlock_Condition.Instance.GetStringByDifficulty((int)_HeroUnlockCondition.i64Param[1]), "map", _HeroUnlockCondition.i64Param[2] + 1, "floor", _HeroUnlockCondition.i64Param[3]);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition09 :
				// eCondition09 to 12 are ownership checks with no counter. The numerator is 1 when
				// the inventory holds a matching hero and 0 otherwise, while the denominator is
				// still i64ConditionValue, so a value of 1 shows "(1/1)" or "(0/1)".
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("1"), "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));

				if(true == User.Instance.HerosInvetory.IsHaveHeroByCharKind((int)_HeroUnlockCondition.i64Param[0]))
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 1, i64ConditionValue);
				else
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 0, i64ConditionValue);
			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition10 :
				// i64Param[1] is the level, shown in the text and narrowed to Int16 for the
				// ownership check.
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("2"), "level", _HeroUnlockCondition.i64Param[1], "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));

				if(true == User.Instance.HerosInvetory.IsHaveHeroByCharKindLevel((int)_HeroUnlockCondition.i64Param[0], (Int16)_HeroUnlockCondition.i64Param[1]))
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 1, i64ConditionValue);
				else
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 0, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition11 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("3"), "enchant", _HeroUnlockCondition.i64Param[1], "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));

				if(true == User.Instance.HerosInvetory.IsHaveHeroByCharKindEnchant((int)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1]))
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 1, i64ConditionValue);
				else
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 0, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition12 :
				// Here i64Param[1] is the level and i64Param[2] the enchant, whereas eCondition11
				// keeps its enchant in i64Param[1].
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("4"), "enchant", _HeroUnlockCondition.i64Param[2], "level", _HeroUnlockCondition.i64Param[1], "char", TableCharInfo.Instance.GetCharNameByCharKind((int)_HeroUnlockCondition.i64Param[0]));

				if(true == User.Instance.HerosInvetory.IsHaveHeroByCharKindLevelEnchant((int)_HeroUnlockCondition.i64Param[0], (Int16)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2]))
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 1, i64ConditionValue);
				else
					m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", 0, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition13 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("5"), "grade", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);

				// eCondition13 to 19 count matching heroes: the inventory call writes the count
				// into i64Have, which becomes the numerator. For example, grade 3 with value 5 and
				// two matching heroes gives "(2/5)". The required value is also passed into each
				// counting call.
				User.Instance.HerosInvetory.GetHaveHeroByGrade((byte)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition14 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("6"),  "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByGradeLevel((byte)_HeroUnlockCondition.i64Param[0], (Int16)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition15 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("7"), "grade", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1], "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByGradeEnchant((byte)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition16 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("8"), "grade", _HeroUnlockCondition.i64Param[0], "level", _HeroUnlockCondition.i64Param[1], "enchant", _HeroUnlockCondition.i64Param[2], "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByGradeLevelEnchant((byte)_HeroUnlockCondition.i64Param[0], (Int16)_HeroUnlockCondition.i64Param[1], (byte)_HeroUnlockCondition.i64Param[2], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition17 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("9"), "level", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByLevel((Int16)_HeroUnlockCondition.i64Param[0], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition18 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("10"), "level", _HeroUnlockCondition.i64Param[0], "enchant", _HeroUnlockCondition.i64Param[1],  "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByLevelEnchant((Int16)_HeroUnlockCondition.i64Param[0], (byte)_HeroUnlockCondition.i64Param[1], i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition19 :
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("11"), "enchant", _HeroUnlockCondition.i64Param[0], "num", i64ConditionValue);

				User.Instance.HerosInvetory.GetHaveHeroByEnchant((byte)_HeroUnlockCondition.i64Param[0],  i64ConditionValue, ref i64Have);
				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", i64Have, i64ConditionValue);

			break;

		case Teldetec.COMMON.COMMON_Type.eUNLOCK_CONDTION.eCondition20 :
				// Unlike the other cases, num takes i64Param[0] here and i64ConditionValue fills
				// the result placeholder.
				TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("20"), "num", _HeroUnlockCondition.i64Param[0], "result", i64ConditionValue);

				m_strTextStatus	= StringBuilder.StringFormat("({0}/{1})", User.Instance.GetHeroUnlockCondition(i16ConditionUnique), i64ConditionValue);

			break;

		// Unknown condition types leave both buffers empty, so both labels stay blank and strText
		// is left unchanged.
		default :
			break;
		}

		// Each label is written only when its text is non-empty, and the [rrggbb] prefix is NGUI
		// colour markup. strText is assigned only here, so an empty template keeps the caller's
		// value.
		if(m_strText != string.Empty)
		{
			m_lbCondition.text	= StringBuilder.StringFormat("[ffdfb6]{0}", m_strText);
			strText = m_strText;
		}
		if(m_strTextStatus != string.Empty)
		{
			m_lbCondition_Status.text	= StringBuilder.StringFormat("[f9c100]{0}", m_strTextStatus);
		}
	}

	/// <summary>
	/// Shows an item cost row. It looks the item up, ticks the box when the inventory holds at
	/// least the needed count, and writes "(have/need)". For example, 3 held of 3 needed ticks and
	/// shows "(3/3)", while 2 of 3 shows the cross and "(2/3)".
	/// </summary>
	public void SetNeedItemInfo(NrTableHero_Unlock_Info _HeroUnlockInfo, ref string strText)
	{
		Teldetec.COMMON.ITEM_INFO _ItemInfo	= ItemManager.Instance.GetItemInfo(_HeroUnlockInfo.i32NeedItemUnique);
		// An unknown item returns before any control is touched, so the row keeps its previous
		// content and strText is unchanged.
		if(null == _ItemInfo) return;

		Int64 i64Have = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(_ItemInfo.eItemType, _HeroUnlockInfo.i32NeedItemUnique);
		if(i64Have >= _HeroUnlockInfo.i64NeddItemNum)
		{
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, true);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, false);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, true);
		}

		m_strText	= string.Empty;

		TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("21"), "item", _ItemInfo.strName, "num", _HeroUnlockInfo.i64NeddItemNum);

		m_lbCondition.text			= StringBuilder.StringFormat("[ffdfb6]{0}", m_strText);
		// Unlike SetConditionInfoStatus, both labels and strText are always written here once the
		// item is found.
		m_lbCondition_Status.text	= StringBuilder.StringFormat("[f9c100]({0}/{1})", i64Have, _HeroUnlockInfo.i64NeddItemNum);
		strText = m_strText;
	}
	
	/// <summary>
	/// Shows a fixed-text row for a linked unlock whose progress is binary: "(1/1)" when
	/// bClearCondition is true and "(0/1)" otherwise. It writes no ref output.
	/// </summary>
	public void SetNeedLinkUnlockUnique(NrTableHero_Unlock_Info _HeroUnlockInfo, bool bClearCondition)
	{
		m_strText	= TableText.Instance.GetTextByUnlockCondition("22");

		int iHave		= 0;
		// The denominator is fixed at 1, so only iHave changes, following the cleared flag.
		int	iPerfection	= 1;
		
		if(true == bClearCondition)
		{
			iHave	= 1;
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, true);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_spCheckBox_Positive.gameObject, false);
			NGUITools.SetActive(m_spCheckBox_Negative.gameObject, true);
		}

		m_lbCondition.text			= StringBuilder.StringFormat("[ffdfb6]{0}", m_strText);
		m_lbCondition_Status.text	= StringBuilder.StringFormat("[f9c100]({0}/{1})", iHave, iPerfection);
	}
}
