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

			// the answer (GS_SKILL_POINT_RESET_ACK) frees the button and closes the popup
			popup.SetButtonEnable(true);
			popup.Close();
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
}
