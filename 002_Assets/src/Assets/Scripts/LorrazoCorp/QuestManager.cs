/*
 * Converts a quest's raw string clear-term fields into integer slots, picking the conversion by
 * quest category. The lazily created singleton registers one handler per category in its
 * constructor. ConvertTermValue looks up the handler for the given category and lets it write into
 * the caller's int array in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Teldetec.COMMON;


public partial class QuestManager 
{
	private Dictionary<eQUEST_CATEGORY, DelegateConvertTermValue> _dicConvertTermValue = new Dictionary<eQUEST_CATEGORY, DelegateConvertTermValue>();

	/// <summary>
	/// Created on first read of Instance; the field is public, so it can also be set or cleared
	/// directly.
	/// </summary>
	public static QuestManager _instance = null;
	public static QuestManager Instance
	{
		get 
		{
			if(_instance != null)
			{
				return _instance;
			}
			
				_instance = new QuestManager();
			return _instance; 
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each category can be registered only once here.
	/// </summary>
	private QuestManager()
	{
		_dicConvertTermValue.Add(eQUEST_CATEGORY.BATTLE, _ConvertTermValue_BATTLE);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.RAID, _ConvertTermValue_RAID);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.PVP, _ConvertTermValue_PVP);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.MAZE, _ConvertTermValue_MAZE);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.ITEM, _ConvertTermValue_ITEM);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.MONSTER, _ConvertTermValue_MONSTER);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.HERO, _ConvertTermValue_HERO);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.QUEST, _ConvertTermValue_QUEST);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.CAMP, _ConvertTermValue_CAMP);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.FRIEND, _ConvertTermValue_FRIEND);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.SKILL, _ConvertTermValue_SKILL);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.EVENT, _ConvertTermValue_Event);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.DEPRAVITY_TEMPLE, _ConvertTermValue_DEPRAVITY_TEMPLE);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.EXPEDITION, _ConvertTermValue_EXPEDITION);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.GUILD, _ConvertTermValue_Guild);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.GUILD_RAID, _ConvertTermValue_Guild_Raid);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.GUILD_PVP, _ConvertTermValue_Guild_PVP);
		_dicConvertTermValue.Add(eQUEST_CATEGORY.ETC, _ConvertTermValue_ETC);
	}
	
	/// <summary>
	/// The indexer throws KeyNotFoundException for a category with no registered handler. The
	/// handlers shown write five int slots and read two strings, so the arrays must be at least
	/// that long.
	/// </summary>
	public void ConvertTermValue(Teldetec.COMMON.eQUEST_CATEGORY QuestCategory, ref int[] QuestClearTermValue, ref string[] _tempQuestClearTermValue)
	{
		_dicConvertTermValue[QuestCategory](ref QuestClearTermValue, ref _tempQuestClearTermValue);
	}
	
	private delegate void DelegateConvertTermValue(ref int[] QuestClearTermValue, ref string[] _tempQuestClearTermValue);

	/// <summary>
	/// Slot 0 becomes 1 only when the first string lowercases to "friend" (for example "Friend"
	/// gives 1 and "guild" gives 0). Slot 1 is parsed from the second string, and int.Parse throws
	/// on non-numeric text. Slots 2 to 4 are cleared.
	/// </summary>
	private void _ConvertTermValue_FRIEND(ref int[] QuestClearTermValue, ref string[] _tempQuestClearTermValue)
	{
		QuestClearTermValue[0] = 0;
		if (0 == string.Compare("friend", _tempQuestClearTermValue[0].ToLower()))
		{
			QuestClearTermValue[0] = 1;
		}
		QuestClearTermValue[1] = int.Parse(_tempQuestClearTermValue[1]);
		QuestClearTermValue[2] = 0;
		QuestClearTermValue[3] = 0;
		QuestClearTermValue[4] = 0;
	}
	
	/// <summary>
	/// Both strings are parsed as numbers. For example, {"3","10"} gives [3,10,0,0,0], and
	/// non-numeric text throws FormatException.
	/// </summary>
	private void _ConvertTermValue_Event(ref int[] QuestClearTermValue, ref string[] _tempQuestClearTermValue)
	{
		QuestClearTermValue[0] = int.Parse(_tempQuestClearTermValue[0]);
		QuestClearTermValue[1] = int.Parse(_tempQuestClearTermValue[1]);
		QuestClearTermValue[2] = 0;
		QuestClearTermValue[3] = 0;
		QuestClearTermValue[4] = 0;
	}
}
