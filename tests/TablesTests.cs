/*
 * Tests the game's master-data tables against the data files under Resources, and the
 * tab-separated reader that parses those files. Each test first loads what it needs into the
 * shared table singletons. Some tests load them with LoadMasterData, which calls each table's
 * loader in turn. Others use LoadTablesAsTheGameDoes, which runs the game's own _LoadTables step.
 * The tests then check keyed lookups, and that unknown keys return null, 0 or an empty string.
 * Since every table is a process-wide singleton, loads and changes made by one test stay visible
 * to the others, and Fresh discards one table so it is rebuilt.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Teldetec.COMMON;
using ValtaNix;
using Xunit;

// The master data: the tables the client loads at the start of the game (StgInitialize), from the
// shipped files under Resources/, and the lookups by key that the other parts make.
public class TablesTests
{
	// StgInitialize loads every table from the Resources root: <root>ndt/<table>.ndt
	static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources") + "/";

	/// <summary>
	/// Fills each table singleton from its file under Root. Every call loads again on top of
	/// whatever an earlier test left in the instances.
	/// </summary>
	static void LoadMasterData()
	{
		// The loader has to be set on the shared text manager before the group list is loaded, and
		// it stays set for every later text load in the process.
		NTextManager.Instance._contextLoader = new ValtaNix.ContextLoader.AtFile();
		// The group list text comes from MonoPatchText rather than a path, so this call gets the
		// file's contents already read.
		NTextManager.Instance.LoadFromGroupListContext(MonoPatchText("ndt/textgrouplist"), Root, true, "[TextFiles]");
		TableCharInfo.Instance.LoadTXT(Root, "ndt/charinfo");
		TableCharAniInfo.Instance.LoadTXT(Root, "ndt/charaniinfo");
		TableBattle_Skill_Info.Instance.LoadTXT(Root, "ndt/battle_skill_info");
		TableBattle_Skill_Detail.Instance.LoadTXT(Root, "ndt/battle_skill_detail");
		TableHero_Detail.Instance.LoadTXT(Root, "ndt/hero_detail");
		TableBattle_Map_Info.Instance.LoadTXT(Root, "ndt/map/battle_map_info");
		// This runs only after both charinfo and charaniinfo are loaded; the _CharAniInfo read in
		// the first test depends on what this call sets up.
		TableCharInfo.Instance.LoadAniInfo();
		TablePassive_Info.Instance.LoadTXT(Root, "ndt/passive/passive_info");
		TableBattleInfo.Instance.LoadTXT(Root, "ndt/battle/battle_info");
	}

	/// <summary>
	/// Reads Root + path + ".ndt" whole, for example Resources/ndt/textgrouplist.ndt. The object
	/// initializer sets UseFileNameEncryption before GetFileString runs.
	/// </summary>
	static string MonoPatchText(string path)
	{
		return new NDataReader { UseFileNameEncryption = true }.GetFileString(Root + path + ".ndt");
	}

	[Fact]
	public void LoadsMasterDataAndFindsHeroesSkillsAndStagesByKey()
	{
		// Each fact loads for itself because xUnit does not promise any order among facts.
		LoadMasterData();

		NrTableCharInfo knight = TableCharInfo.Instance.Get(1001);
		Assert.Equal("hero_knight", knight.charKey);
		Assert.Equal(eOccupational.TANKER, knight.Occupational);
		// The seven skill slots hold 101 in slot 0 and 501 in slot 3; 501 is also the passive key
		// looked up further down.
		Assert.Equal(new short[] { 101, 0, 0, 501, 0, 0, 0 }, knight.i16SkillUnique);
		Assert.Equal(1.2f, knight._CharAniInfo.AniTime("attack1"));
		Assert.Equal(1002, TableCharInfo.Instance.GetCharKindByHeroCode("HERO_ARCHER"));
		Assert.Equal("Wizard", TableCharInfo.Instance.GetCharNameByCharKind(1003));

		Assert.Equal(1500f, TableHero_Detail.Instance.Get(knight.siUnique, 2).HP);

		NrTableBattle_Skill_Info charge = TableBattle_Skill_Info.Instance.Get(103);
		Assert.Equal(SkillUseType.HERO_COMBINATION, charge.eSkillUseType);
		Assert.True(charge.IsDashSkill());
		Assert.Equal(3, TableBattle_Skill_Detail.Instance.Get(102, 1).siMultiShot_Count);

		Assert.Equal("icon_passive_501", TablePassive_Info.Instance.Get(501).strSkillIconName);

		// Stages take four keys. The first two keys, 1 and 2, also give the map name "Dark Forest"
		// further down, and this stage's own name adds its third key, 3.
		NrTableBattleInfo stage = TableBattleInfo.Instance.Get(1, 2, 3, 1);
		Assert.Equal("Dark Forest 3", stage.strMapName);
		Assert.Equal(new long[] { 10001, 10002 }, stage.DropItemList.ToArray());
		// Scenario 1, map 1 holds three floors.
		Assert.Equal(3, TableBattleInfo.Instance.GetFloorCount_ByScenarioID_MapID(1, 1));
		Assert.Equal("Dark Forest", TableBattle_Map_Info.Instance.GetBattleMapName(1, 2));
		Assert.Equal(new[] { 301, 900 }, TableBattle_Map_Info.Instance.tableWorldMapID_List.ToArray());    // the world raid and the hard world raid
	}

	[Fact]
	public void UnknownKeysFindNothing()
	{
		LoadMasterData();

		// A miss returns null for lookups that return rows, 0 for the hero-code lookup and an
		// empty string for the name lookup. None of them throws.
		Assert.Null(TableCharInfo.Instance.Get(9999));
		Assert.Equal(0, TableCharInfo.Instance.GetCharKindByHeroCode("nobody"));
		Assert.Equal(string.Empty, TableCharInfo.Instance.GetCharNameByCharKind(9999));
		Assert.Null(TableHero_Detail.Instance.Get(1001, 9));
		Assert.Null(TableBattle_Skill_Detail.Instance.Get(101, 0));
		Assert.Null(TablePassive_Info.Instance.Get(0));
		Assert.Null(TableBattleInfo.Instance.Get(1, 9, 1, 1));
	}

	[Fact]
	public void TextsBeforeThePatchComeFromTheShippedResources()
	{
		// This table takes no root and is not part of LoadMasterData, so the test loads it
		// directly; GetLoad reports that the load has run.
		TableTextBeforePatch.Instance.LoadTextList_TXT();

		Assert.True(TableTextBeforePatch.Instance.GetLoad);
		Assert.Equal("Notice", TableTextBeforePatch.Instance.GetText("25"));
		Assert.Equal(string.Empty, TableTextBeforePatch.Instance.GetText("no such key"));

		// a block the server names (StgStart loads the restrictions with the texts)
		TableRestriction.Instance.LoadTextList_TXT();
		NrTableRestriction restriction = TableRestriction.Instance.Get(2);
		Assert.Equal(1440, restriction.TIME);
		// The restriction row stores only a text key, so its message resolves through the
		// before-patch text table, and both tables must be loaded first.
		Assert.Equal("This account is blocked.", TableTextBeforePatch.Instance.GetText(restriction.TextKey));
	}

	[Fact]
	public void RankPointsFollowTheClearTime()
	{
		LoadMasterData();
		NrTableBattleInfo stage = TableBattleInfo.Instance.Get(1, 1, 1, 1);
		// The expected points step down at the boundaries: 60 gives 3 and 61 gives 2, 120 gives 1
		// and 121 gives 0.
		Assert.Equal(3, stage.GetRankPoint(60));
		Assert.Equal(2, stage.GetRankPoint(61));
		Assert.Equal(1, stage.GetRankPoint(120));
		Assert.Equal(0, stage.GetRankPoint(121));
	}

	[Fact]
	public void ReaderTakesRowsOfOneSectionAndSkipsCommentsAndHeaders()
	{
		NDataReader dr = new NDataReader();
		// The input has a key line before any section, a header row starting with #, a // comment,
		// a blank line and two data rows in [Table], then an [Other] section. Only the rows 7 and
		// 8 should come out.
		Assert.True(dr.LoadFrom("version = 1.2.3\r\n[Table]\r\n#ID\tNAME\tTYPE\r\n// note\r\n7\tseven\tBUFF\r\n\r\n8\teight\tHEAL\r\n[Other]\r\n9\tnine\r\n"));

		string version = null;
		// The key line "version = 1.2.3" yields "1.2.3", with no spaces kept around the value.
		Assert.True(dr.ReadKeyData("version", ref version));
		Assert.Equal("1.2.3", version);

		// BeginSection positions the reader, and enumerating the reader then yields that section's
		// rows.
		Assert.True(dr.BeginSection("[Table]"));
		int count = 0;
		// Enumeration stops at [Other], which is why row 9 never appears and the count ends at 2.
		foreach (NDataReader.Row row in dr)
		{
			int id = 0;
			SkillType type = SkillType.DAMAGE;
			// Columns are zero-based. Column 2's text "BUFF" parses into the SkillType member of
			// that name.
			row.GetColumn(0, ref id);
			row.GetColumn(2, ref type);
			Assert.Equal(count == 0 ? 7 : 8, id);
			Assert.Equal(count == 0 ? SkillType.BUFF : SkillType.HEAL, type);
			++count;
		}
		Assert.Equal(2, count);
		// A section name the text lacks returns false.
		Assert.False(dr.BeginSection("[Missing]"));
	}

	[Fact]
	public void EmptyOrMissingColumnsLeaveTheDefault()
	{
		NDataReader dr = new NDataReader();
		// The row "5\t\tx" has "5" in column 0, an empty column 1 and "x" in column 2. There is no
		// column 7.
		dr.LoadFrom("[Table]\n5\t\tx\n");
		dr.BeginSection("[Table]");
		foreach (NDataReader.Row row in dr)
		{
			int a = -1;
			string s = "default";
			float f = 2.5f;
			// An empty column, a column past the end and text that does not parse as a float ("x")
			// all return false and leave the ref value as it was.
			Assert.False(row.GetColumn(1, ref a));
			Assert.False(row.GetColumn(7, ref s));
			Assert.False(row.GetColumn(2, ref f));
			Assert.Equal(-1, a);
			Assert.Equal("default", s);
			Assert.Equal(2.5f, f);
			// The out overload reads column 0 as 5.
			row.GetColumn<int>(0, out a);
			Assert.Equal(5, a);
		}
		// Load returns false for a file that does not exist instead of throwing.
		Assert.False(new NDataReader().Load(Root + "ndt/no_such_table.ndt"));
	}

	// StgInitialize loads the event, guild, element, hero list and store tables beside the others; the screens look
	// their rows up by key (guild battle by stage index, daily rewards by battle type and step, ...)
	[Fact]
	public void ContentTablesLoadAndFindRowsByKey()
	{
		// These tables are loaded here directly, because LoadMasterData does not cover them.
		TableEvent_Schedule_Info.Instance.LoadTXT(Root, "ndt/event_schedule_info");
		TableGuildBattleInfo.Instance.LoadTXT(Root, "ndt/battle/guild_battle_info");
		TableGuildContentsReward.Instance.LoadTXT(Root, "ndt/battle/guild_contents_reward");
		TableElementInfo.Instance.LoadTXT(Root, "ndt/element_info");
		TableHeroList.Instance.LoadTXT(Root, "ndt/char/hero_list");
		TableAchieve_Event_Info.Instance.LoadTXT(Root, "ndt/achieve_event_info");
		TableStore_Schedule_Info.Instance.LoadTXT(Root, "ndt/item/store_schedule_info");

		NrTableEvent_Schedule_Info guildRank = TableEvent_Schedule_Info.Instance.GetByEventName(COMMON_Type.eEVENT_REPEAT_WEEK_NAME.GUILD_RANK);
		Assert.True(guildRank.bActive);
		Assert.Equal(DayOfWeek.Sunday, guildRank.eEventRepeatWeekType);
		Assert.Equal((short)22, guildRank.i16Repeat_Hours_value);
		// The PVP AI season row comes back from the lookup with bActive false, so the entry is
		// found but inactive.
		Assert.False(TableEvent_Schedule_Info.Instance.GetByEventName(COMMON_Type.eEVENT_REPEAT_WEEK_NAME.ePVP_AI_SEASON_ID).bActive);

		NrTableGuildBattleInfo guildBattle = TableGuildBattleInfo.Instance.Get_TableGuildBattleInfo(1);
		Assert.Equal((short)101, guildBattle.i16BattleIndex);
		Assert.Equal(new long[] { 10001, 10002 }, guildBattle.DropShowItemList.ToArray());
		Assert.Null(TableGuildBattleInfo.Instance.Get_TableGuildBattleInfo(9));

		// Attacker comes first. WATER on FIRE gives 1.5, FIRE on WATER gives 0.5, and the AIR on
		// EARTH pair gives 1.0.
		Assert.Equal(1.5f, TableElementInfo.Instance.GetElementDamage(eElementType.WATER, eElementType.FIRE));
		Assert.Equal(0.5f, TableElementInfo.Instance.GetElementDamage(eElementType.FIRE, eElementType.WATER));
		Assert.Equal(1.0f, TableElementInfo.Instance.GetElementDamage(eElementType.AIR, eElementType.EARTH));

		Assert.Equal("hero_archer_join", TableHeroList.Instance.Get("HERO_ARCHER").Text_key_name);
		Assert.Null(TableHeroList.Instance.Get("HERO_NOBODY"));

		NrTableAchieve_Event_Info achieveEvent = TableAchieve_Event_Info.Instance.GetInfo(7);
		Assert.Equal(eACHIEVEMENT_TYPE.BATTLE, achieveEvent.EventType);
		Assert.Equal(new DateTime(2026, 12, 31, 23, 59, 59), achieveEvent.EndDate);
		Assert.Equal(50001, achieveEvent.CompleteRewardUnique);

		Assert.Equal((short)3, TableStore_Schedule_Info.Instance.GetMaxFreeCount(1));
		Assert.Equal(eStore_Schedule_Type.WEEK_Monday, TableStore_Schedule_Info.Instance.GetStore_Schedule_Info(2).schedule_type);
	}

	// the daily reward steps of a guild content: each step's flag is the bit of its number, the last step's
	// battle count is the day's maximum, and a type without steps has none
	[Fact]
	public void GuildDailyRewardStepsAreFlaggedByTheirNumber()
	{
		TableGuildContentsReward.Instance.LoadTXT(Root, "ndt/battle/guild_contents_reward");
		TableGuildContentsReward table = TableGuildContentsReward.Instance;

		// Guild PVP has three steps, indexed from 0.
		Assert.Equal(3, table.GetGuildOneDay_RewardCount(eONEDAY_BATTLE_TYPE.eGUILD_PVP));
		// Step index 1, the second step, maps to the REWARD_2 flag.
		eONEDAY_REWARD_INDEX second = table.GetGuildOneDay_RewardATB(eONEDAY_BATTLE_TYPE.eGUILD_PVP, 1);
		Assert.Equal(eONEDAY_REWARD_INDEX.eONEDAY_REWARD_2, second);
		// The flag cast to int is the key for the reward row, so the step index has to go through
		// GetGuildOneDay_RewardATB first.
		NrTableGuildContentsReward reward = table.GetGuildOneDay_RewardInfoByAtb(eONEDAY_BATTLE_TYPE.eGUILD_PVP, (int)second);
		Assert.Equal(3, reward.i32Chanllenge_Cnt);
		// The item uniques and counts are parallel arrays: 50002 goes with 1 and 50004 with 3.
		Assert.Equal(new[] { 50002, 50004 }, reward.i32item_unique);
		Assert.Equal(new long[] { 1, 3 }, reward.i64Item_num);
		Assert.Equal(5, table.GetMaxWinByBattleType(eONEDAY_BATTLE_TYPE.eGUILD_PVP));

		// Index 3 is past the last of the three steps and gives NONE.
		Assert.Equal(eONEDAY_REWARD_INDEX.eONEDAY_REWARD_NONE, table.GetGuildOneDay_RewardATB(eONEDAY_BATTLE_TYPE.eGUILD_PVP, 3));
		Assert.Equal(0, table.GetGuildOneDay_RewardCount(eONEDAY_BATTLE_TYPE.ePVP));
		Assert.Equal(0, table.GetMaxWinByBattleType(eONEDAY_BATTLE_TYPE.ePVP));
		Assert.Null(table.GetGuildOneDay_RewardInfoByAtb(eONEDAY_BATTLE_TYPE.eRAID, (int)eONEDAY_REWARD_INDEX.eONEDAY_REWARD_2));
	}

	// The tables as the game loads them: StgInitialize's table step, reading from the file root that the system check set
	static void LoadTablesAsTheGameDoes()
	{
		// The current FILE root is saved so the finally block can put it back, even if loading
		// throws, leaving later code with the root it had.
		string root = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
		TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, Root);
		try
		{
			// _LoadTables is private, so reflection is the only way to reach it. It is an instance
			// method on a newly built StgInitialize.
			MethodInfo loadTables = typeof(GameStage.StgInitialize).GetMethod("_LoadTables", BindingFlags.Instance | BindingFlags.NonPublic);
			IEnumerator step = (IEnumerator)loadTables.Invoke(new GameStage.StgInitialize(), null);
			// The returned enumerator is a coroutine body. Draining MoveNext runs every step at
			// once without a Unity scheduler, and the yielded values are ignored.
			while (step.MoveNext()) { }
		}
		finally
		{
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, root);
		}
	}

	// The smithy and rune screens look up strengthening, option change, evolution and rune rows that StgInitialize loads
	[Fact]
	public void SmithyAndRuneTablesLoadAtTheStartAndFindRowsByKey()
	{
		LoadTablesAsTheGameDoes();

		NrTableItem_RankUp rank = TableItem_RankUp.Instance.GetItem_RankUp(1, 2);
		Assert.Equal(300L, rank.i64Need_Enchant_TotalEXP);
		Assert.Equal(6, TableItem_RankUp.Instance.GetListItem_RankUp(2).Count);
		// With 350 EXP the result is rank 2, and the row for keys 1 and 2 above needs 300 total
		// EXP.
		Assert.Equal((byte)2, TableItem_RankUp.Instance.CalcRankUpValue(1, 1, 350));

		NrTableItem_Option_Change optionChange = TableItem_Option_Change.Instance.GetItem_Option_Change(4);
		Assert.Equal(60012, optionChange.i32ItemUnique_Need);
		Assert.Equal(new long[] { 4, 8, 12 }, optionChange.i64ItemNum_Need);

		NrTableItem_Evolution_Group_Link link = TableItem_Evolution_Group_Link.Instance.GetItem_Evolution_Group_Link(101, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
		Assert.Equal((short)102, link.i16MakeEvolutionGroup);
		// This overload takes two group keys, here 103 and 102.
		Assert.Equal((short)103, TableItem_Evolution_Group_Link.Instance.GetItem_Evolution_Group_Link(103, 102, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL).i16ShowListGroup_Max);
		Assert.Equal(4000L, TableItem_Evolution_Info.Instance.GetItem_Evolution_Info(102).i64NeedGold_Evolution);
		// The value 600 is what evolution row 102 gives for index 3.
		Assert.Equal(600L, TableItem_Evolution_Info.Instance.GetItem_Evolution_Info(102).GetFixoptionNeedArt(3));

		NrTableRune_Info rune = TableRune_Info.Instance.GetRuneInfo(7101);
		Assert.Equal((byte)2, rune.iGrade);
		Assert.Equal("Attack Rune II", TableText.Instance.GetText(rune.strTextTypeName, rune.strTextKeyName));
		// The explanation text comes back as stored, with the @param1@ placeholder not filled in.
		Assert.Equal("Attack +@param1@%", TableText.Instance.GetTextByRuneExpain(rune.strTextKeyExplain));
		NrTableRuneCompose_Info compose = TableRuneCompose_Info.Instance.GetRuneComposeInfo(rune.iGrade);
		Assert.Equal(3, compose.i32ComposeNeedNum);
		Assert.Equal(1500L, compose.i64EvolutionNeedGold);
	}

	// a key the shipped tables do not hold finds nothing (the screens check for null)
	[Fact]
	public void SmithyAndRuneTablesFindNothingForUnknownKeys()
	{
		LoadTablesAsTheGameDoes();

		Assert.Null(TableItem_RankUp.Instance.GetItem_RankUp(9, 0));
		Assert.Null(TableItem_RankUp.Instance.GetItem_RankUp(1, 9));
		Assert.Null(TableItem_RankUp.Instance.GetListItem_RankUp(9));
		// An unknown key pair yields 0 however large the EXP.
		Assert.Equal((byte)0, TableItem_RankUp.Instance.CalcRankUpValue(9, 0, 99999));
		Assert.Null(TableItem_Option_Change.Instance.GetItem_Option_Change(0));
		Assert.Null(TableItem_Evolution_Group_Link.Instance.GetItem_Evolution_Group_Link(101, TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS));
		Assert.Null(TableRune_Info.Instance.GetRuneInfo(9999));
		Assert.Null(TableRuneCompose_Info.Instance.GetRuneComposeInfo(9));
	}

	// a table the game has not made yet (the next load reads its file again)
	static void Fresh<T>() where T : class
	{
		// Clears the private static _instance that backs NrTSingleton<T>, so the next Instance
		// access builds a new table.
		typeof(foundation.NrTSingleton<T>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	// StgInitialize also loads the common constants, the guild war grades and the agit (home base) tables
	[Fact]
	public void ConstantGuildWarAndAgitTablesLoadAtTheStartAndFindRowsByKey()
	{
		// The constant table is rebuilt first so that no value set on it by an earlier test is
		// still present when the file is read.
		Fresh<TableCommon_Constant>();
		LoadTablesAsTheGameDoes();

		TableCommon_Constant constants = TableCommon_Constant.Instance;
		// The same table answers as an int here, as a float just below, and as a row whose Value
		// field is read for the raid wait time.
		Assert.Equal(12, constants.GetCommonConstantValueByType(eCommonConstantType.NAME_LENGTH_MAX));
		Assert.Equal(100000f, constants.GetCommonConstantByType(eCommonConstantType.GUILD_MAKE_GOLD));
		Assert.Equal(60f, constants.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_WAIT_TIME).Value);

		// A rating of 1500 gives GOLD and 999 gives BRONZE.
		Assert.Equal(eGUILDWAR_GRADE.GOLD, TableGuildWar_Grade_Info.Instance.GetGradeByRatingPoint(1500).eGuildWarGrade);
		Assert.Equal(eGUILDWAR_GRADE.BRONZE, TableGuildWar_Grade_Info.Instance.GetGradeByRatingPoint(999).eGuildWarGrade);

		NrTableAgit_Building_Info forge = TableAgit_Building_Info.Instance.GetAgit_Building_Info((byte)eAGIT_BUILDING_TYPE.FORGE);
		Assert.Equal((byte)10, forge.byMaxLevel);
		// The camera position is read from the row into a UnityEngine.Vector3.
		Assert.Equal(new UnityEngine.Vector3(-8, 10, -14), forge.v3UpgradeCamPos);
		Assert.Equal(5400L, TableAgit_Building_Upgrade.Instance.GetAgit_Building_Upgrade_Info((byte)eAGIT_BUILDING_TYPE.FORGE, 3).i64Upgrade_Time_Second);
		Assert.Equal(20L, TableAgit_Building_Wood.Instance.GetAgit_Building_Wood((byte)eAGIT_BUILDING_TYPE.WOOD, 2).i64ProductionNum);
		Assert.Equal(2400L, TableAgit_Building_Iron.Instance.GetAgit_Building_Iron((byte)eAGIT_BUILDING_TYPE.IRON, 3).i64MaxKeepNum);
		Assert.Equal(300, TableAgit_Building_Crystal.Instance.GetAgit_Building_Crystal((byte)eAGIT_BUILDING_TYPE.CRYSTAL, 1).i32ProductionSec);
		// The skill type and item 104 are the same in both checks: with a second argument of 3 the
		// answer is true, with 2 it is false.
		Assert.True(TableAgit_MakingSkill_Info.Instance.IsMakeItem(eMAKE_SKILL_TYPE.MAKE_HELMET, 3, 104));
		Assert.False(TableAgit_MakingSkill_Info.Instance.IsMakeItem(eMAKE_SKILL_TYPE.MAKE_HELMET, 2, 104));
		Assert.Equal(0.1f, TableAgit_Research_Info.Instance.GetAgit_Research_Info(102).fValue);
		Assert.Equal(1200L, TableAgit_Strategy_Info.Instance.GetAgit_Strategy_Info(1, 2).i64ResearchTimeSecond);
	}

	// a constant the file does not name stays 0 until the server sets it, one outside the table answers 0; a rating
	// past every grade and a building the file lacks find nothing; a table whose file is missing loads empty
	[Fact]
	public void ConstantGuildWarAndAgitTablesAnswerNothingForWhatTheyLack()
	{
		Fresh<TableCommon_Constant>();
		LoadTablesAsTheGameDoes();

		// SKILL_RESET_ART answers 0 after a fresh load, as does the NONE member.
		Assert.Equal(0, TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILL_RESET_ART));
		Assert.Equal(0, TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.eCommonConstant_NONE));
		// A value past the enum's members gives null rather than an exception.
		Assert.Null(TableCommon_Constant.Instance.Get_CommonConstantInfo((eCommonConstantType)1000));
		Assert.Null(TableGuildWar_Grade_Info.Instance.GetGradeByRatingPoint(-1));
		Assert.Null(TableAgit_Building_Info.Instance.GetAgit_Building_Info((byte)eAGIT_BUILDING_TYPE.MAX));
		Assert.Null(TableAgit_Building_Upgrade.Instance.GetAgit_Building_Upgrade_Info((byte)eAGIT_BUILDING_TYPE.FORGE, 11));

		// Creating the instance through Activator with nonPublic true gives a table outside the
		// singleton. Loading a missing file into it therefore does not empty the shared research
		// table that other tests use.
		TableAgit_Research_Info unshipped = (TableAgit_Research_Info)Activator.CreateInstance(typeof(TableAgit_Research_Info), true);
		unshipped.LoadTXT(Root, "ndt/agit/no_such_table");
		Assert.Null(unshipped.GetAgit_Research_Info(102));
	}

	// a battle effect is made on its holder by its code from the shipped effect table (a hit lasts its life time); a
	// code the table lacks makes no effect data (logged as an error)
	[Fact]
	public void EffectsAreMadeOnTheirHolderByTheirCodeFromTheShippedTable()
	{
		LoadTablesAsTheGameDoes();
		UnityEngine.GameObject holder = new UnityEngine.GameObject("hero");

		SFXEffect stun = EffectManager.Instance.CreateEffect(holder, "FX_DEBUFF_STUN", null);
		// The effect's transform is parented under the holder's transform.
		Assert.Same(holder.transform, stun.transform.parent);
		Assert.Equal(eEFFECT_POS.STATE, stun.baseData.EffectInfo.eEffectPos);
		// MakeEffectBaseData builds only the data, without creating an effect; the hit's LifeTime
		// reads 1.
		Assert.Equal(1f, EffectUtility.MakeEffectBaseData(holder, "FX_HIT_DEFAULT_RED").LifeTime);

		// An unknown code gives null here rather than an exception.
		Assert.Null(EffectUtility.MakeEffectBaseData(holder, "FX_NO_SUCH_EFFECT"));
		// The effect and its holder are removed so that neither stays in the scene for later
		// tests.
		EffectManager.Instance.RemoveEffect(stun.ID);
		UnityEngine.Object.Destroy(holder);
	}
	// a type column reads as the declared enum member of that name (helmets, boots, no fixed option, an ordinary map area,
	// a defence rune and its summoner skill, the hero detail stats), and a name no member has reads MAX instead of throwing
	[Fact]
	public void TypeColumnsReadAsTheirDeclaredEnumValues()
	{
		LoadTablesAsTheGameDoes();

		// Items are found by their unique number through ItemManager, which the game's table step
		// fills.
		ITEM_INFO helmet = ItemManager.Instance.GetItemInfo(21101);
		Assert.Equal(eItem_Type.HELMET, helmet.eItemType);
		// The first fixed option slot holds the NONE option type, stored as a byte.
		Assert.Equal((byte)eItemOption_Type.NONE, helmet._ItemFixedOption[0].byOptionType);
		Assert.Equal(eItem_Type.BOOTS, ItemManager.Instance.GetItemInfo(21201).eItemType);
		Assert.Equal(eItem_Type.HELMET, TableItem_Evolution_Info.Instance.GetItem_Evolution_Info(101).eItemType);
		Assert.Equal(eMapType.NONE, TableBattle_Map_Area.Instance.Get(1, 1, 1).Map_Type);
		NrTableRune_Info defence = TableRune_Info.Instance.GetRuneInfo(7002);
		Assert.Equal(COMMON_Type.eRUNETYPE.DEFENSE, defence.eRuneType);
		Assert.Equal(COMMON_Type.eSummonerSkillCode.DEFENCE, defence.eSkillCode);
		NrTableDetatilStat_Info hit = TableDetatilStat_Info.Instance.Get(eHERO_DETAIL_STAT.HITRATE);
		Assert.Equal(1.5f, hit.fFightPower);
		Assert.Equal("Hit Rate", hit.strText);
		// GetListAlI returns all four detail stat rows.
		Assert.Equal(4, TableDetatilStat_Info.Instance.GetListAlI().Count);

		// A name that matches no enum member gives MAX rather than throwing.
		Assert.Equal(eItem_Type.MAX, TableManager.Instance.GetItemTypeByString("EQUIP_HEADGEAR"));
		Assert.Equal(eHERO_DETAIL_STAT.MAX, TableManager.Instance.GetHeroDetailStatByString("no_such_stat"));
	}
}
