using System;
using System.IO;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The hero screens as the game drives them: the hero tables loaded from the shipped files as StgInitialize
// loads them, forms opened through UIFormManager, their buttons pressed, requests read at the game server.
[Collection("network")]
public class UiHeroesTests
{
	const int Wait = 5000;
	static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources") + "/";

	static void LoadHeroTables()
	{
		TableCharInfo.Instance.LoadTXT(Root, "ndt/charinfo");
		TableLevel_Exp.Instance.LoadTXT(Root, "ndt/level_exp");
		TableHero_Level_Limit.Instance.LoadTXT(Root, "ndt/char/hero_level_limit");
		TableEffect_Unit.Instance.LoadTXT(Root, "ndt/effect_unit");
	}

	static clHeroInfo Hero(short level, byte grade, long exp)
	{
		clHeroInfo hero = new clHeroInfo();
		hero.SetLevel(level);
		hero.SetGrade(grade);
		hero.Exp = exp;
		return hero;
	}

	static T Control<T>(UIForm form, string name) where T : Component
	{
		return UIForm.FindControl(form.transform, name).GetComponent<T>();
	}

	// A shown button of the form pressed, as a player presses it.
	static void Press(UIForm form, string name)
	{
		UIButton button = Control<UIButton>(form, name);
		Assert.True(button.gameObject.activeInHierarchy, name + " not shown");
		button.OnClick();
	}

	// The server's answer through the receive path: header, packet, then its sub packets, handed to NrReceiveGame.
	static void Receive(ePACKET_ID id, params object[] parts)
	{
		MemoryStream ms = new MemoryStream();
		ms.Write(new byte[BaseNet.HEADER_SIZE], 0, BaseNet.HEADER_SIZE);
		foreach (object part in parts)
		{
			byte[] bytes = TKMarshal.Serialize(part);
			ms.Write(bytes, 0, bytes.Length);
		}
		PROTOCOL.BASE.PacketHeader header = new PROTOCOL.BASE.PacketHeader((int)id);
		header.size = (ushort)ms.Length;
		BaseNet_Game.GetInstance().Receive(ms.ToArray(), BaseNet.HEADER_SIZE, header);
	}

	static clHeroInfo Owned(long id, int kind, short level)
	{
		clHeroInfo hero = Hero(level, 1, 0);
		hero.i64HeroID = id;
		hero.Kind = kind;
		return hero;
	}

	// The server's answer to unlock 3: archer 21 is promoted to the wizard (1003), grade 2.
	static GS_HERO_UNLOCK_SET_ACK WizardUnlocked()
	{
		GS_HERO_UNLOCK_SET_ACK ack = new GS_HERO_UNLOCK_SET_ACK();
		ack.i32Result = (int)eRESULT.R_OK;
		ack.i16UnlockUnique = 3;
		ack.i64ItemID = -1;
		ack.i64HeroID = 21;
		ack._HeroInfo = Owned(21, 1003, 5);
		ack._HeroInfo.SetGrade(2);
		return ack;
	}

	// The user's heroes as the game server sends them after login (GS_USER_HEROS_INFO_NFY); the first is the leader.
	static void ReceiveHeroes(params clHeroInfo[] heroes)
	{
		GS_USER_HEROS_INFO_NFY nfy = new GS_USER_HEROS_INFO_NFY();
		nfy.subPacketCnt = heroes.Length;
		object[] parts = new object[heroes.Length + 1];
		parts[0] = nfy;
		heroes.CopyTo(parts, 1);
		Receive(ePACKET_ID.GS_USER_HEROS_INFO_NFY, parts);
	}

	// Job: levelling a hero. The exp a hero has gives its level, held under the level limit of its grade
	// until it is promoted; the exp bar shows how far it is to the next level.
	[Fact]
	public void HeroLevelComesFromItsExpUnderTheLimitOfItsGrade()
	{
		LoadHeroTables();
		TableLevel_Exp levels = TableLevel_Exp.Instance;

		long expOfLevel5 = levels.Get(5).EXP;
		Assert.Equal(5, levels.GetLevelByExp(expOfLevel5, 2));
		Assert.Equal(4, levels.GetLevelByExp(expOfLevel5 - 1, 2));

		// a grade 1 hero stops at its limit however much exp it has; promoted to grade 2 it goes on
		long lots = levels.Get(30).EXP;
		Assert.Equal(TableHero_Level_Limit.Instance.GetHero_Level_Limit(1), levels.GetLevelByExp(lots, 1));
		Assert.True(levels.GetLevelByExp(lots, 2) > levels.GetLevelByExp(lots, 1));

		// the hero's char kind gives its grade (charinfo): the knight is grade 3
		Assert.Equal(levels.GetLevelByExp(lots, 3), levels.GetLevelByKindExp(1001, lots));

		long halfWay = (levels.Get(5).EXP + levels.Get(6).EXP) / 2;
		Assert.Equal(0.5f, levels.GetExpRate(Hero(5, 2, halfWay)), 2);
	}

	// A hero at the limit of its grade is at its max level: the exp bar is full and it levels no further.
	[Fact]
	public void HeroAtTheLimitOfItsGradeIsAtMaxLevel()
	{
		LoadHeroTables();
		short limit = TableHero_Level_Limit.Instance.GetHero_Level_Limit(1);
		clHeroInfo hero = Hero(limit, 1, TableLevel_Exp.Instance.Get(limit).EXP);

		Assert.True(TableHero_Level_Limit.Instance.IsMaxLevel(hero));
		Assert.Equal(1f, TableLevel_Exp.Instance.GetExpRate(hero));
		Assert.False(TableHero_Level_Limit.Instance.IsMaxLevel(Hero((short)(limit - 1), 1, 0)));
		Assert.Equal(0, TableHero_Level_Limit.Instance.GetHero_Level_Limit(99));
	}

	// Job: a hero's skills. The skill screen's reset button opens "Popup_Skill_Reset" for the hero; its OK
	// sends the reset request for that hero to the game server and holds the button until the answer.
	[Fact]
	public void SkillResetPopupSendsTheResetRequestForTheHero()
	{
		LoadHeroTables();
		clHeroInfo archer = Owned(7001, 1002, 5);
		archer.i64SkillLevel = 3;
		ReceiveHeroes(Owned(11, 1001, 5), archer);
		using (GameServer server = new GameServer())
		{
			Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
			UIHeroManagement_HeroSkill_Reset popup = UIFormManager.Instance.OpenUIForm<UIHeroManagement_HeroSkill_Reset>("Popup_Skill_Reset", TsLoadRequest.LoadType.None, "UI Root (2D)");
			popup.SetHeroID(7001);
			UIButton ok = Control<UIButton>(popup, "Btn_OK");

			ok.OnClick();

			ReceivedPacket got = server.WaitPacket(Wait);
			Assert.NotNull(got);
			Assert.Equal((int)ePACKET_ID.GS_SKILL_POINT_RESET_REQ, got.Type);
			GS_SKILL_POINT_RESET_REQ decoded = new GS_SKILL_POINT_RESET_REQ();
			TKMarshal.DeSerialize(got.Body, 0, decoded);
			Assert.Equal(7001L, decoded.i64HeroID);
			Assert.False(ok.isEnabled);

			// the answer (GS_SKILL_POINT_RESET_ACK) keeps the hero's reset skill levels, frees the button and closes the popup
			GS_SKILL_POINT_RESET_ACK ack = new GS_SKILL_POINT_RESET_ACK();
			ack.i32Result = (int)eRESULT.R_OK;
			ack.i64HeroID = 7001;
			ack.i64SkillLevel = 1;
			Receive(ePACKET_ID.GS_SKILL_POINT_RESET_ACK, ack);
			Assert.Equal(1L, User.Instance.HerosInvetory.GetHeroInfoByID(7001).i64SkillLevel);
			Assert.True(ok.isEnabled);
			Assert.False(popup.Visible);
			BaseNet_Game.GetInstance().Quit();
		}
	}

	// The cancel button closes the popup without a request.
	[Fact]
	public void SkillResetPopupCancelClosesWithoutRequest()
	{
		BaseNet_Game.GetInstance().Quit();
		UIHeroManagement_HeroSkill_Reset popup = UIFormManager.Instance.OpenUIForm<UIHeroManagement_HeroSkill_Reset>("Popup_Skill_Reset", TsLoadRequest.LoadType.None, "UI Root (2D)");
		popup.SetHeroID(7002);

		Control<UIButton>(popup, "Btn_Cancel").OnClick();

		Assert.False(popup.Visible);
		Assert.True(Control<UIButton>(popup, "Btn_OK").isEnabled);
	}

	static void LoadUnlockTables()
	{
		LoadHeroTables();
		TableHero_Unlock_Info.Instance.LoadTXT(Root, "ndt/char/hero_unlock_info");
		TableHero_Unlock_Condition.Instance.LoadTXT(Root, "ndt/char/hero_unlock_condition");
	}

	// The unlock progress the game server keeps for the user (GS_HERO_UNLOCK_CONDITION_GET_ACK).
	static void SendUnlockProgress(short condition, long value)
	{
		GS_HERO_UNLOCK_CONDITION_GET_ACK ack = new GS_HERO_UNLOCK_CONDITION_GET_ACK();
		ack.subPacketCnt = 1;
		clHERO_UNLOCK_CONDITION progress = new clHERO_UNLOCK_CONDITION();
		progress.i16ConditionUnique = condition;
		progress.i64Value = value;
		FromStart.Send(ePACKET_ID.GS_HERO_UNLOCK_CONDITION_GET_ACK, ack, progress);
		Assert.True(FromStart.RunUntil(() => User.Instance.GetHeroUnlockCondition(condition) == value));
	}

	// Job: employing (unlocking) a hero. From the start with an archer for leader, hero management's employ button asks
	// the game server for the unlocks and its answer lists the heroes to hire; the knight's card (unlock 1) opens its
	// employ info, whose hire button shows only once the server's unlock progress meets the condition. Hiring asks the
	// server to unlock it; a refusal adds no hero and the notice says why on one line (here the level of the character it needs);
	// an accepted hire puts the new hero in the inventory, and the knight then shows as employed, without the hire button;
	// a hero ticket's use that the server refuses (the most heroes held) is told by its notice;
	// no effect the screens make is missing from the effect table.
	[Fact]
	public void HiringAHeroSendsItsUnlockAndTheAnswerAddsTheHero()
	{
		try
		{
			FromStart.ToLobby("Rika", 0, Owned(21, 1002, 5));
			SendUnlockProgress(1, 0);
			Press(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero");
			Press(UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main"), "DLG_HeroManage_EntranceMenu/Button_HeroEmploy");
			FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_HEROUNLOCK_INFO_REQ);
			FromStart.Send(ePACKET_ID.GS_HEROUNLOCK_INFO_ACK, new GS_HEROUNLOCK_INFO_ACK());
			UIHeroManagement_HeroHire list = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroHire>("HeroManagement_HeroHire");
			UIHeroManagement_HeroHireCard knight = null;
			Assert.True(FromStart.RunUntil(() => list.GetCenterObjectInScroll() != null && (knight = list.GetCenterObjectInScroll().GetComponent<UIHeroManagement_HeroHireCard>()).UnlockUnique == 1));
			Assert.True(knight.BtnHeroDetail.activeInHierarchy);
			knight.BtnHeroDetail.GetComponent<UIButton>().OnClick();
			UIHeroManagement_HeroEmployInfo_Renew info = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroEmployInfo_Renew>("HeroManagement_EmployInfo_Renew");
			UIButton hire = Control<UIButton>(info, "DLG_HeroDetail/Button_Set/Btn_Hire");
			Assert.Equal("Knight", Control<UILabel>(info, "DLG_HeroDetail/Label_HeroName").text);
			Assert.False(hire.gameObject.activeSelf);
			Assert.True(Control<UIButton>(info, "DLG_HeroDetail/Button_Set/Btn_CannotHire").gameObject.activeSelf);

			SendUnlockProgress(1, 1);
			Press(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE), "Btn_Back");
			knight.BtnHeroDetail.GetComponent<UIButton>().OnClick();
			Assert.True(hire.gameObject.activeInHierarchy);

			GS_HERO_UNLOCK_SET_ACK ack = new GS_HERO_UNLOCK_SET_ACK();
			ack.i32Result = (int)COMMON_Type.eHEROUNLOCKRESULT.eHEROUNLOCKRESULT_NOHAVECHARMINLEVEL;
			ack.i16UnlockUnique = 1;
			ack.i64ItemID = -1;
			ack._HeroInfo = Owned(22, 1001, 1);
			foreach (int answer in new[] { ack.i32Result, (int)eRESULT.R_OK })
			{
				PlayerLoop.Step(1.1f);    // the hire button sends again after its timer
				hire.OnClick();
				GS_HERO_UNLOCK_SET_REQ req = new GS_HERO_UNLOCK_SET_REQ();
				TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_HERO_UNLOCK_SET_REQ).Body, 0, req);
				Assert.Equal((short)1, req.i16UnlockUnique);
				Assert.Equal(0L, req.i64HeroID);
				ack.i32Result = answer;
				FromStart.Send(ePACKET_ID.GS_HERO_UNLOCK_SET_ACK, ack);
				if (answer != (int)eRESULT.R_OK)
				{
					Assert.True(FromStart.RunUntil(() => Notified("The character level is too low.")));
					Assert.Single(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY).GetComponentsInChildren<UINoticeMessage>());    // one notice, one line
					Assert.False(User.Instance.HerosInvetory.IsHaveHeroByCharKind(1001));
					Assert.True(hire.gameObject.activeInHierarchy);
				}
			}
			Assert.True(FromStart.RunUntil(() => User.Instance.HerosInvetory.IsHaveHeroByCharKind(1001)));

			Press(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE), "Btn_Back");
			knight.BtnHeroDetail.GetComponent<UIButton>().OnClick();
			Assert.False(hire.gameObject.activeSelf);
			Assert.True(Control<UISprite>(info, "DLG_HeroDetail/Sprite_UnlockResult").gameObject.activeSelf);
			FromStart.Send(ePACKET_ID.GS_ITEM_USE_ACK, new GS_ITEM_USE_ACK { result = (int)eRESULT.R_FAIL_ITEM_USE });
			Assert.True(FromStart.RunUntil(() => Notified("You cannot hold any more heroes.")));
			Assert.DoesNotContain(FromStart.Errors, e => e.Contains("EffectInfo is NULL"));    // the hire cards' stamp, the hire button's glow
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// Job: promoting a hero. The hero info's promotion button opens the promotion screen of the archer: it shows what
	// it becomes (the wizard, whose unlock links the archer) and the soul stones it takes (item soul stone table), held
	// in the bag; its button asks the server to unlock that for this hero, the answer turns the hero into the wizard
	// in the inventory and plays the promotion cut-scene, which closes on its background.
	[Fact]
	public void PromotingAHeroSendsItsNextUnlockAndTheAnswerChangesTheHero()
	{
		LoadUnlockTables();
		ValtaNix.NTextManager.Instance._contextLoader = new ValtaNix.ContextLoader.AtFile();
		ValtaNix.NTextManager.Instance.LoadFromGroupListContext(new ValtaNix.NDataReader().GetFileString(Root + "ndt/textgrouplist.ndt"), Root, true, "[TextFiles]");
		TableItem_SoulStone.Instance.LoadTXT(Root, "ndt/item/item_soulstone");
		try
		{
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 5));
			User.Instance.ItemInventory.InitInvenInfo();
			GS_USER_ITEMS_INFO_NFY items = new GS_USER_ITEMS_INFO_NFY();
			items.subPacketCnt = 1;
			clClient_Item_Info stones = new clClient_Item_Info();
			stones.Item.i64ItemID = 901;
			stones.Item.i32ItemUnique = 20001;
			stones.Item.i64ItemNum = 20;
			stones.Item.i16PosType = (short)eITEM_POSTYPE.INVEN_NORMAL;
			Receive(ePACKET_ID.GS_USER_ITEMS_INFO_NFY, items, stones);
			SendUnlockProgress(3, 1);    // the wizard's unlock condition met (the promotion needs it besides the stones)
			using (GameServer server = new GameServer())
			{
				Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
				User.Instance.SetSendPacket(ePACKET_ID.GS_HERO_UNLOCK_SET_REQ, 0f);
				TableHeroList.Instance.LoadTXT(Root, "ndt/char/hero_list");
				Control<UIButton>(OpenHeroInfo(21), "Btn_Promotion").OnClick();
				UIHeroManagement_Evolve evolve = UIFormManager.Instance.FindUIForm<UIHeroManagement_Evolve>("HeroManagement_Evolve");
				Assert.Equal("Wizard", Control<UILabel>(evolve, "DLG_HeroDetail/Label_HeroName").text);
				Assert.Equal("[ffffff]Have 20 Hero Soul Stone", Control<UILabel>(evolve, "DLG_HeroDetail/DLG_Evolve_Conditions/Condition_name02").text);
				Assert.Equal("[ffffff]20/20", Control<UILabel>(evolve, "DLG_HeroDetail/DLG_Evolve_Conditions/Condition_numbers02").text);

				Control<UIButton>(evolve, "DLG_HeroDetail/Btn_Hire").OnClick();

				ReceivedPacket got = FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_UNLOCK_SET_REQ);
				Assert.Equal((int)ePACKET_ID.GS_HERO_UNLOCK_SET_REQ, got.Type);
				GS_HERO_UNLOCK_SET_REQ req = new GS_HERO_UNLOCK_SET_REQ();
				TKMarshal.DeSerialize(got.Body, 0, req);
				Assert.Equal((short)3, req.i16UnlockUnique);
				Assert.Equal(21L, req.i64HeroID);

				Receive(ePACKET_ID.GS_HERO_UNLOCK_SET_ACK, WizardUnlocked());

				Assert.Equal(1003, User.Instance.HerosInvetory.GetHeroInfoByID(21).Kind);
				Assert.Equal(2, User.Instance.HerosInvetory.GetHeroInfoByID(21).GetGrade());

				// the accepted promotion plays its cut-scene: the new hero says its line, and the background closes it
				UICutScene_HeroEvolution scene = UIFormManager.Instance.FindUIForm<UICutScene_HeroEvolution>("Lobby_Direct_HeroEvolution");
				Assert.True(scene.Visible);
				PlayerLoop.Step(3.5f);
				PlayerLoop.Step(0.5f);
				PlayerLoop.Step(1.1f);    // the promotion button back after its timer
				Assert.True(UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox").Visible);
				Control<UIButton>(scene, "Btn_BG").OnClick();
				Assert.False(scene.Visible);

				// the leader's promotion shows the grade it rises to and the stones it takes (LeaderHeroGrade)
				Control<UIButton>(OpenHeroInfo(11), "Btn_Promotion").OnClick();
				Assert.Equal("Win_I_WorrGradeS2", Control<UISprite>(evolve, "DLG_HeroDetail/Sprite_Grade").spriteName);
				Assert.Equal("[ffffff]Have 10 Hero Soul Stone", Control<UILabel>(evolve, "DLG_HeroDetail/DLG_Evolve_Conditions/Condition_name01").text);
				Assert.Equal("[ffffff]20/10", Control<UILabel>(evolve, "DLG_HeroDetail/DLG_Evolve_Conditions/Condition_numbers01").text);
				BaseNet_Game.GetInstance().Quit();
			}
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// The notices that are showing (the notify form shows the last three).
	static bool Notified(string text)
	{
		UIForm notify = UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY);
		for (int i = 1; notify != null && i <= 3; i++)
		{
			UINoticeMessage notice = UIForm.FindControl(notify.transform, "NotifyMessage" + i).GetComponent<UINoticeMessage>();
			if (notice != null && notice.gameObject.activeSelf && notice.Text == text)
				return true;
		}
		return false;
	}

	static long[] TeamSent(GameServer server)
	{
		GS_BATTLESTATE_HERO_REQ req = new GS_BATTLESTATE_HERO_REQ();
		TKMarshal.DeSerialize(FromStart.Wait(server, (int)ePACKET_ID.GS_BATTLESTATE_HERO_REQ).Body, 0, req);
		Assert.Equal((int)eBattleStateType.eBattleStateType_SingleBattle, req.BattleStateHero.BattlestateType);
		return req.BattleStateHero.i64HeroID;
	}

	// Job: editing the battle team. From the start, hero management's team edit menu opens the story's team edit on
	// the team the game server gave at login; a hero dropped on a slot asks the server for the new team: a hero from
	// outside takes the slot, and the server's answer shows its card there; a member dropped on another member's slot
	// swaps places with it; a hero promoted while the edit is open shows its new grade on its card.
	[Fact]
	public void HeroDroppedOnATeamSlotAsksTheServerForTheNewTeam()
	{
		try
		{
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 5), Owned(31, 1003, 5));
			GameServer server = FromStart.Server;
			Press(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero");
			Press(UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main"), "DLG_HeroManage_EntranceMenu/Button_TeamEdit");
			Press(UIFormManager.Instance.FindUIForm<UIHeroManagement_TeamEdit>("HeroManagement_TeamEdit"), "DLG_HeroManage_TeamEdit/Button_Scenario");
			UIBattleTeamEdit2 edit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
			Assert.True(edit.Visible);

			edit.DragDropEnd(UIForm.FindControl(edit.transform, "4_Suporter1/Sprite_SolIcnSlot").gameObject, 31);
			Assert.Equal(new long[] { 11, 21, 31, 0, 0, 0, 0 }, TeamSent(server));

			// the server's answer keeps the new team and the slot shows the hero's card
			GS_BATTLESTATE_HERO_ACK team = new GS_BATTLESTATE_HERO_ACK();
			team.iResult = (int)eRESULT.R_OK;
			team.BattleStateHero.i64HeroID[0] = 11;
			team.BattleStateHero.i64HeroID[1] = 21;
			team.BattleStateHero.i64HeroID[2] = 31;
			FromStart.Send(ePACKET_ID.GS_BATTLESTATE_HERO_ACK, team);
			Assert.True(FromStart.RunUntil(() => User.Instance.HerosInvetory.IsBattleStateHero(eBattleStateType.eBattleStateType_SingleBattle, 31)));
			Assert.Equal(31L, Control<Transform>(edit, "4_Suporter1").GetComponentInChildren<UISoldierCard>().HeroSerialNumber);

			edit.DragDropEnd(UIForm.FindControl(edit.transform, "4_Leader/Sprite_SolIcnSlot").gameObject, 21);
			Assert.Equal(new long[] { 21, 11, 31, 0, 0, 0, 0 }, TeamSent(server));

			// the archer promoted while the team edit is open (the server's answer to its unlock): its card in the list is
			// drawn again with the wizard's grade
			Assert.Equal(1, Card(edit, "Grid_Sol", 21).HeroGrade);
			FromStart.Send(ePACKET_ID.GS_HERO_UNLOCK_SET_ACK, WizardUnlocked());
			Assert.True(FromStart.RunUntil(() => User.Instance.HerosInvetory.GetHeroInfoByID(21).GetGrade() == 2));
			Assert.Equal(2, Card(edit, "Grid_Sol", 21).HeroGrade);
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	static System.Collections.Generic.List<object> Cards(UIForm form, string grid)
	{
		return Control<ScrollGrid.CustomGrid>(form, grid)._dataManager._TotalDataList;
	}

	static UISoldierCard Card(UIForm form, string grid, long heroId)
	{
		foreach (UISoldierCard card in Control<ScrollGrid.CustomGrid>(form, grid).GetComponentsInChildren<UISoldierCard>(true))
			if (card.HeroSerialNumber == heroId)
				return card;
		return null;
	}

	// Job: the hero list and a hero's info. The lobby's hero button opens hero management on the list of the user's
	// heroes; a hero's card opens its info: name, level and the stats of its level and grade (hero_detail). Its
	// accessory tab lists the held ring and bracelet, its costume tab the costumes of the costume bag. The
	// leader's info changes its weapon on the hero select menu, whose help button shows that menu's help.
	[Fact]
	public void HeroListShowsTheHeroesAndACardOpensTheHerosInfo()
	{
		LoadHeroTables();
		TableHero_Detail.Instance.LoadTXT(Root, "ndt/hero_detail");
		try
		{
			FromStart.NextItems = new[] { ItemsTests.Held(510, 21501, 0, 1), ItemsTests.Held(511, 21601, 1, 1), ItemsTests.Costume(512, 21701, 0), ItemsTests.Costume(513, 21801, 1) };
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 7));

			Control<UIButton>(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero").OnClick();

			UIHeroManagement_HeroList list = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroList>("HeroManagement_HeroList");
			Assert.True(list.Visible);
			Assert.Equal(2, Cards(list, "DLG_SolList/Grid_Sol").Count);

			Card(list, "DLG_SolList/Grid_Sol", 21).SendMessage("OnClick");

			UIHeroManagement_HeroInfo info = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
			Assert.True(info.Visible);
			Assert.EndsWith("Archer", Control<UILabel>(info, "DLG_HeroInfo/Label_SolName").text);
			Assert.EndsWith("Lv.[e3e8ff]7", Control<UILabel>(info, "Label_Lv").text);
			Assert.Equal("192", Control<UILabel>(info, "Label_Stat_Attack_num").text);     // 120 at level 1, 12 a level
			Assert.Equal("1440", Control<UILabel>(info, "Label_Stat_HP_num").text);
			foreach ((string tab, long[] ids) in new[] { ("Btn_Accessory", new long[] { 510, 511 }), ("Btn_Costume", new long[] { 512, 513 }) })
			{
				Press(info, tab);
				Assert.Equal(ids, Cards(info, "Grid_ItemList").ConvertAll(item => ((UIHeroManagement_WearableItem.WearableItemInfo)item).clItem.i64ItemID).ToArray());
			}

			Card(list, "DLG_SolList/Grid_Sol", 11).SendMessage("OnClick");
			Press(info, "Btn_ChangeWeapon");
			UiLobbyTests.HelpShows(UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu").transform, "Btn_HelpInfo", 603);
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// The hero info of a hero, opened from the hero list as the lobby opens it.
	static UIHeroManagement_HeroInfo OpenHeroInfo(long heroId)
	{
		Control<UIButton>(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero").OnClick();
		UIHeroManagement_HeroList list = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroList>("HeroManagement_HeroList");
		Card(list, "DLG_SolList/Grid_Sol", heroId).SendMessage("OnClick");
		return UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
	}

	// The game server's answer to the item move asked next: the hero's item put on its slot from the bag's slot, or off to it.
	static void ItemMoved(long itemId, eEQUIPITEM_POSTYPE slot, short bag, bool on)
	{
		GS_ITEM_MOVE_REQ req = new GS_ITEM_MOVE_REQ();
		TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ITEM_MOVE_REQ).Body, 0, req);
		Assert.Equal(new long[] { 21, itemId, (short)slot }, new long[] { req.i64HeroID, req.i64ItemID_src, req.i16ItemPos_src });
		if (on)
			Assert.Equal((short)eITEM_POSTYPE.HEROEQUIPPED, req.i16PosType_src);    // put on the hero's slot
		GS_ITEM_MOVE_ACK ack = new GS_ITEM_MOVE_ACK();
		ack.i32Result = 0;
		ack.i64HeroID_src = ack.i64HeroID_Origin = 21;
		ack.i64ItemID_src = itemId;
		ack.i16PosType_src = (short)(on ? eITEM_POSTYPE.HEROEQUIPPED : eITEM_POSTYPE.INVEN_EQUIPMENT);
		ack.i16ItemPos_src = on ? (short)slot : bag;
		ack.i16PosType_Origin = (short)(on ? eITEM_POSTYPE.INVEN_EQUIPMENT : eITEM_POSTYPE.HEROEQUIPPED);
		ack.i16ItemPos_Origin = on ? bag : (short)slot;
		ack.i16ItemMoveContent = req.i16ItemMoveContent;
		FromStart.Send(ePACKET_ID.GS_ITEM_MOVE_ACK, ack);
	}

	// Job: equipping items on a hero. The inventory's equip on a helmet lists the heroes who can wear it; the card of a
	// hero whose helmet slot is empty asks the game server to put the helmet on that hero's slot, and the answer does.
	[Fact]
	public void InventoryEquipOnAHeroWithAnEmptySlotPutsTheItemOnTheHero()
	{
		try
		{
			FromStart.NextItems = new[] { ItemsTests.Held(602, 21101, 5, 1) };
			Press(FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 7)), "Btn_OpenInventory");
			UIInventoryBox box = null;
			Assert.True(FromStart.RunUntil(() => (box = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full")) != null && box.Visible), FromStart.Stages());
			UIInventory_Inven inven = (UIInventory_Inven)typeof(UIInventoryBox).GetField("_tInven", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
			inven.BtnClick_EquipItem(User.Instance.ItemInventory.GetItemByPosTypeItemPos((short)eITEM_POSTYPE.INVEN_EQUIPMENT, 5));

			UIWearableSoldierList list = UIFormManager.Instance.FindUIForm<UIWearableSoldierList>("Sol_Item_dlg");
			Assert.True(list.Visible);
			foreach (UIWearableSolCard card in list.GetComponentsInChildren<UIWearableSolCard>(true))
				if (card.IsHero(1002))
					card.SendMessage("BtnClick_WearableSolCard");
			ItemMoved(602, eEQUIPITEM_POSTYPE.HELMET, 5, true);
			Assert.True(FromStart.RunUntil(() => User.Instance.ItemInventory.GetHeroEquipItemByItemPos(21, (short)eEQUIPITEM_POSTYPE.HELMET)?.i64ItemID == 602L));
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// Job: equipping items on a hero. The hero info's auto-equip button asks the game server to put the best item of the
	// equipment bag on the hero, and each answer moves it from the bag to the hero and asks for the next slot (the helmet,
	// then the armour), which the hero info's slots show; the un-equip button takes them off to the bag in the same way.
	[Fact]
	public void AutoEquipPutsOnEachBetterItemAnswerAfterAnswerAndUnequipTakesEachOff()
	{
		try
		{
			FromStart.NextItems = new[] { ItemsTests.Held(601, 21301, 4, 1), ItemsTests.Held(602, 21101, 5, 1) };
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 7));
			UIHeroManagement_HeroInfo info = OpenHeroInfo(21);
			UIInventory_Item armour = Control<UIInventory_Item>(info, "DLG_HeroInfo/InventoryItem3/InventoryItem(Clone)");

			Press(info, "Btn_Auto_Equip");
			ItemMoved(602, eEQUIPITEM_POSTYPE.HELMET, 5, true);
			ItemMoved(601, eEQUIPITEM_POSTYPE.ARMOR, 4, true);
			Assert.True(FromStart.RunUntil(() => armour.ItemID == 601L));
			Assert.Equal(602L, Control<UIInventory_Item>(info, "DLG_HeroInfo/InventoryItem2/InventoryItem(Clone)").ItemID);

			Press(info, "Btn_Unequip");
			ItemMoved(602, eEQUIPITEM_POSTYPE.HELMET, 5, false);
			ItemMoved(601, eEQUIPITEM_POSTYPE.ARMOR, 4, false);
			Assert.True(FromStart.RunUntil(() => User.Instance.ItemInventory.GetItemByPosTypeItemPos((short)eITEM_POSTYPE.INVEN_EQUIPMENT, 4).i64ItemID == 601L));
			Assert.Equal(0L, armour.ItemID);
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// Job: hero skills. Hero management's skill button opens the skill tab's hero list with the user's heroes; a hero's
	// card there opens that hero's skills from charinfo (the leader's with a tab for its weapon's combination skill); a
	// chosen skill shows its explanation with its numbers at the next level (skill detail table); one below the highest
	// level of the hero's grade (skill upgrade table) shows its upgrade button, which asks the game server to raise it;
	// the answer keeps the new levels in the hero inventory and the skill shows its new level.
	[Fact]
	public void SkillUpgradeAsksTheServerAndTheAnswerShowsTheNewLevel()
	{
		try
		{
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5), Owned(21, 1002, 7));
			Press(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero");
			UIHeroManagement_Main main = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");

			Press(main, "DLG_HeroManage_EntranceMenu/Button_HeroSkill");

			UIHeroManagement_HeroSkillList list = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkillList>("HeroManagement_HeroList_Skill");
			Assert.True(list.Visible);
			Assert.Equal(2, Cards(list, "DLG_SolList/Grid_Sol").Count);

			Card(list, "DLG_SolList/Grid_Sol", 11).SendMessage("OnClick");
			UIHeroManagement_HeroSkill skill = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill>("HeroManagement_HeroSkill");
			Press(skill, "DLG_HeroSkill/Btn_Combo_Skill");
			Assert.Equal("Charge[FF7C00]Lv.1", Control<UILabel>(skill, "SkillInfo_Before/Label_Skill_Title_Before").text);
			Press(skill, "DLG_HeroSkill/Btn_Battle_Skill");
			Assert.Equal("Shield Bash[FF7C00]Lv.0", Control<UILabel>(skill, "SkillInfo_Before/Label_Skill_Title_Before").text);

			Card(list, "DLG_SolList/Grid_Sol", 21).SendMessage("OnClick");
			Assert.True(skill.Visible);
			Assert.EndsWith("Archer", Control<UILabel>(skill, "DLG_HeroSkill/Label_HeroName").text);

			Press(skill, "Sprite_Skill01/Btn_BG");
			Assert.Equal("Shoots three arrows for [FF7C00]1.10[-] damage each.", Control<UILabel>(skill, "DLG_HeroSkill/SkillComplete/Label_Skill_DESC").text);
			Assert.True(UIForm.FindControl(skill.transform, "DLG_HeroSkill/SkillComplete").gameObject.activeInHierarchy);
			Assert.Equal("0/5", Control<UILabel>(skill, "Sprite_Skill01/Label_SubTitle_UseSkill (2)").text);
			Press(skill, "DLG_HeroSkill/SkillComplete/Btn_Go");

			GS_SKILL_LEVEL_UP_REQ req = new GS_SKILL_LEVEL_UP_REQ();
			TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_SKILL_LEVEL_UP_REQ).Body, 0, req);
			Assert.Equal(21L, req.i64HeroID);
			Assert.Equal((short)0, req.i16SkillIndex);

			GS_SKILL_LEVEL_UP_ACK ack = new GS_SKILL_LEVEL_UP_ACK();
			ack.i32Result = (int)eRESULT.R_OK;
			ack.i64HeroID = 21;
			ack.i64SkillLevel = 2;
			FromStart.Send(ePACKET_ID.GS_SKILL_LEVEL_UP_ACK, ack);

			Assert.True(FromStart.RunUntil(() => User.Instance.HerosInvetory.GetHeroInfoByID(21).i64SkillLevel == 2L));
			Assert.Equal("2/5", Control<UILabel>(skill, "Sprite_Skill01/Label_SubTitle_UseSkill (2)").text);
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// Job: experience books. Hero management's experience book button opens the book screen on the leader, listing the
	// experience books (item soul stone table) with the number held; a held book chosen, the count buttons raise and
	// lower how many to use, and OK asks the game server to use that many of the book's bag slot on the hero.
	[Fact]
	public void ExpBookScreenListsTheBooksAndItsOkAsksToUseTheChosenCount()
	{
		try
		{
			FromStart.NextItems = new[] { ItemsTests.Normal(701, 20101, 0, 3), ItemsTests.Normal(702, 20102, 1, 1) };
			FromStart.ToLobby("Rika", 0, Owned(11, 1001, 5));
			Press(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero");
			Press(UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main"), "DLG_HeroManage_EntranceMenu/Button_EXPBook");
			UIHeroManagement_ExpBook form = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>("HeroManagement_EXPBook");
			Assert.Equal(new[] { "Small Experience Book", "Experience Book", "Large Experience Book" }, Cards(form, "Select_Book/Grid_ItemList").ConvertAll(book => ((ITEM_INFO)book).strName));

			foreach (UIHeroManagement_ExpBookList row in Control<ScrollGrid.CustomGrid>(form, "Select_Book/Grid_ItemList").GetComponentsInChildren<UIHeroManagement_ExpBookList>(true))
				if (row.ItemUnique == 20101)
					row.GetComponentInChildren<UIButton>(true).OnClick();
			Press(form, "Btn_CountUp");
			Press(form, "Btn_CountUp");
			Press(form, "Btn_CountDown");
			Assert.Equal("1", Control<UIInput>(form, "Input").value);
			Press(form, "Btn_OK");

			GS_ITEM_USE_EXP_BOOK_REQ req = new GS_ITEM_USE_EXP_BOOK_REQ();
			TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ITEM_USE_EXP_BOOK_REQ).Body, 0, req);
			Assert.Equal(new long[] { 11, (short)eITEM_POSTYPE.INVEN_NORMAL, 0, 1 }, new long[] { req.i64HeroID, req.i16PosType, req.i16ItemPos, req.i64ItemNum });
			Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
		}
		finally
		{
			FromStart.Reset();
		}
	}

	// Job: constellations. From the hero management's constellation menu a hero's card opens its constellation;
	// a star opens its popup, whose rise button asks the game server to raise the star; the answer keeps the
	// star's count and the hero's potential, and the popup shows the new count. A skill star (one that changes a skill
	// of the hero's) opens the skill popup instead, whose button asks to raise it.
	[Fact]
	public void ConstellationStarRiseAsksTheServerAndTheAnswerShowsTheNewCount()
	{
		clHeroInfo knight = Owned(11, 1001, 5);
		knight.i32Potential = 30;
		try
		{
			FromStart.ToLobby("Rika", 0, knight, Owned(21, 1002, 5));
			GS_USER_HEROS_CONSTELLATION_NFY stars = new GS_USER_HEROS_CONSTELLATION_NFY();
			stars.subPacketCnt = 1;
			clHeroConstellation knightStars = new clHeroConstellation();
			knightStars.i64HeroID = 11;
			knightStars.byTierCount[17] = 5;    // the star before the knight's passive skill star risen to its top
			Receive(ePACKET_ID.GS_USER_HEROS_CONSTELLATION_NFY, stars, knightStars);
			using (GameServer server = new GameServer())
			{
				Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
				Control<UIButton>(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_Hero").OnClick();
				UIHeroManagement_Main main = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
				Control<UIButton>(main, "DLG_HeroManage_EntranceMenu/Button_Constellation").OnClick();
				UIHeroManagement_ConstellationList list = UIFormManager.Instance.FindUIForm<UIHeroManagement_ConstellationList>("HeroManagement_HeroList_Constellation");
				foreach (UIHeroManagement_ConstellationCard card in list.GetComponentsInChildren<UIHeroManagement_ConstellationCard>(true))
					if (card.CardInfo != null && card.CardInfo._HeroSortData.i64HeroID == 11)
						card.SendMessage("OnClick");
				UIHeroManagement_Constellation constellation = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
				Assert.True(constellation.Visible);
				UIConstellation_StarPoint first = null;
				foreach (UIConstellation_StarPoint star in constellation.GetComponentsInChildren<UIConstellation_StarPoint>(true))
					if (star.GetTierIndex() == 0) first = star;
				first.StarButton.GetComponent<UIButton>().OnClick();
				UIConstellation_Popup popup = UIFormManager.Instance.FindUIForm<UIConstellation_Popup>("HeroManagement_Constellation_Popup");
				Assert.True(popup.Visible);
				UILabel count = Control<UILabel>(popup, "Label_Grade");
				Assert.Equal("0/5", count.text);

				Control<UIButton>(popup, "Btn_Up").OnClick();

				ReceivedPacket got = FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_REQ);
				Assert.Equal((int)ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_REQ, got.Type);
				GS_HERO_CONSTELLATION_TIER_UP_REQ req = new GS_HERO_CONSTELLATION_TIER_UP_REQ();
				TKMarshal.DeSerialize(got.Body, 0, req);
				Assert.Equal(11L, req.HeroID);
				Assert.Equal((short)0, req.TierIndex);

				GS_HERO_CONSTELLATION_TIER_UP_ACK ack = new GS_HERO_CONSTELLATION_TIER_UP_ACK();
				ack.Result = (int)eRESULT.R_OK;
				ack.HeroID = 11;
				ack.TierIndex = 0;
				ack.TierCount = 1;
				ack.ConstellationLv = 1;
				ack.TotalUsePotential = 10;
				ack.CurPotential = 20;
				Receive(ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_ACK, ack);

				Assert.Equal("1/5", count.text);
				Assert.Equal("Attack +[FF7C00]2[-]%", Control<UILabel>(popup, "Grade_Info/Label_Before").text);    // the tier's bonus now and at the next star
				Assert.Equal("Attack +[FF7C00]3[-]%", Control<UILabel>(popup, "Grade_Info/Label_Afrer").text);
				byte lastStar = 0;
				Assert.Equal(1, User.Instance.HerosInvetory.GetHeroStarCountbyHeroID(11, 0, ref lastStar));
				Assert.Equal(20, User.Instance.HerosInvetory.GetHeroInfoByID(11).i32Potential);

				foreach (UIConstellation_StarPoint star in constellation.GetComponentsInChildren<UIConstellation_StarPoint>(true))
					if (star.GetTierIndex() == 18) star.StarButton.GetComponent<UIButton>().OnClick();
				UIForm skillPopup = UIFormManager.Instance.FindUIForm<UIConstellation_SkillPopup>("HeroManagement_Constellation_SkillPopup");
				Assert.True(skillPopup != null && skillPopup.Visible);
				Assert.Equal("icon_passive_501", Control<UISprite>(skillPopup, "Skill_Grade_Info/Sprite_Icn_SkillBefore").spriteName);    // the skill it raises
				Control<UIButton>(skillPopup, "Btn_SkillUp").OnClick();
				TKMarshal.DeSerialize(FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_REQ).Body, 0, req);
				Assert.Equal((short)18, req.TierIndex);
				Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());

				// the constellation's reset, potential and awakening requests, each under its own packet id
				Control<UIButton>(constellation, "Button_Reset").OnClick();
				Control<UIButton>(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.MESSAGEBOX), "ButtonOK").OnClick();
				FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_INIT_REQ);
				Control<UIButton>(constellation, "Btn_Make").OnClick();
				Control<UIButton>(UIFormManager.Instance.FindUIForm<UIForm>("HeroManagement_Constellation_Process"), "Btn_Process").OnClick();
				FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_CONSTELLATION_POTENTIAL_REQ);
				ack.ConstellationLv = 95;    // all its stars risen, the knight awakens
				Receive(ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_ACK, ack);
				Control<UIButton>(constellation, "Btn_Hero_Promotion").OnClick();
				Control<UIButton>(UIFormManager.Instance.FindUIForm<UIForm>("HeroManagement_Constellation_Awake"), "Btn_Awake").OnClick();
				Control<UIButton>(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.SYSTEMMESSAGEBOX), "Button").OnClick();
				FromStart.Wait(server, (int)ePACKET_ID.GS_HERO_RARITY_UP_REQ);
				BaseNet_Game.GetInstance().Quit();
			}
		}
		finally
		{
			FromStart.Reset();
		}
	}
}
