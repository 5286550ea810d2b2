using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The battle screens as the game drives them: forms opened through UIFormManager on their blank placeholders,
// fed the way the stages and the receive path feed them, their own buttons pressed, the bound controls read back.
[Collection("network")]
public class UiBattleTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // Job: the PvP lobby and matching - a player the server announces fills the first free slot of his side with
    // his hero's portrait and name; when he leaves the slot waits again.
    [Fact]
    public void PvpMatchingFillsAndFreesTheSlotOfEachPlayer()
    {
        // The portrait's sprite name comes from charinfo, and this is the only table the matching
        // screen needs here.
        TableCharInfo.Instance.LoadTXT(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/", "ndt/charinfo");
        UIPVP_MatchingStandby standby = UIFormManager.Instance.OpenUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
        cl_PVPUSER_DATA rival = new cl_PVPUSER_DATA();
        rival.UserID = 77;
        // The second ally side starts at slot 04; slot 01 of the first side stays empty.
        rival.UserBattleAlly = (int)eAllyType.eAllyType_Ally2;
        rival.HeroKind = 1001;
        TKString.StringChar("Rival", ref rival.name);

        // true adds the player to dicPvpUserData under his UserID and fills the slot; false takes
        // both away again.
        standby.SetPlayer(true, rival);

        Assert.Equal("Rival", Control<UILabel>(standby, "Label_UserName04").text);
        Assert.Equal("portrait_hero_knight", Control<UISprite>(standby, "Sprite_HeroIcn04").spriteName);
        Assert.False(Control<Transform>(standby, "Waiting04").gameObject.activeSelf);
        Assert.Equal(string.Empty, Control<UILabel>(standby, "Label_UserName01").text);
        Assert.True(User.Instance.dicPvpUserData.ContainsKey(77));

        standby.SetPlayer(false, rival);

        Assert.Equal(string.Empty, Control<UILabel>(standby, "Label_UserName04").text);
        Assert.True(Control<Transform>(standby, "Waiting04").gameObject.activeSelf);
        Assert.False(User.Instance.dicPvpUserData.ContainsKey(77));
    }

    // Job: expeditions - the game server's user data names today's four expeditions and the one sent, whose time has run
    // out; the lobby's challenge button and the challenge screen's expedition button open the expedition screen on it, so
    // only the return button shows, and it asks the game server to complete that expedition (not at once, for a price).
    [Fact]
    public void ExpeditionScreenReturnsTheSentExpeditionWhoseTimeHasRunOut()
    {
        try
        {
            // The hook edits the user data before the lobby is built from it.
            FromStart.NextUserData = user =>
            {
                for (int i = 0; i < 4; i++)
                {
                    user._ExpeditionData[i].i16ExpditionIndex = (short)(i + 1);
                    user._ExpeditionData[i].byGroup = (byte)(i + 1);
                    user._ExpeditionInfo.i16Index[i] = (short)(i + 1);    // today's four expeditions, none done
                }
                // 3 is the third of today's expeditions, the i16Index value set for i = 2.
                user._ExpeditionInfo.i16ExpeditionIndex = 3;              // sent, and back by now
            };
            UILobbyMain lobby = FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 10));
            Assert.True(Control<UIButton>(lobby, "Btn_Start_Challange").gameObject.activeInHierarchy);
            Control<UIButton>(lobby, "Btn_Start_Challange").OnClick();
            UILobbyChallenge challenge = null;
            Assert.True(FromStart.RunUntil(() => (challenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge")) != null && challenge.Visible), FromStart.Stages());
            Assert.True(Control<UIButton>(challenge, "Btn_Expedition").gameObject.activeInHierarchy);
            Control<UIButton>(challenge, "Btn_Expedition").OnClick();
            UIExpedition_Info info = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
            // Only Btn_Return shows: the start and commit buttons are hidden for an expedition
            // already sent.
            Assert.False(Control<UIButton>(info, "Btn_StartExpedition").gameObject.activeSelf);
            Assert.False(Control<UIButton>(info, "Btn_Commit").gameObject.activeSelf);
            Assert.Contains(info.GetComponentsInChildren<UIExpedition_Quest>(true), row => row.GetQuestIndex() == 3);    // its list's rows

            Control<UIButton>(info, "Btn_Return").OnClick();

            GS_EXPEDITION_COMPLETE_REQ req = new GS_EXPEDITION_COMPLETE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_EXPEDITION_COMPLETE_REQ).Body, 0, req);
            Assert.Equal(3, req.i16ExpeditionIndex);
            // bRightNow false is the plain completion, not the instant one for a price.
            Assert.False(req.bRightNow);
            // The return button is disabled once the request has gone out, so it cannot be sent
            // twice.
            Assert.False(Control<UIButton>(info, "Btn_Return").enabled);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the battle HUD - in the story battle (entered from the game's start) the HUD's option button pauses the battle
    // under the pause popup, which stands in for the HUD; its play button closes it and the battle clock runs again.
    // The clock counts only while the battle plays, from the fight's start (the stage starts it over).
    [Fact]
    public void BattleHudPauseButtonPausesTheBattleStageUntilPlay()
    {
        // EnterFirstStage changes the room type, the scenario, the map, the floor and the random
        // map. They are saved here and restored in finally for the other tests.
        eBattleRoomType roomType = User.Instance.eRoomType;
        int scenario = SpawnManager.Instance.CurrentScenarioID, map = SpawnManager.Instance.CurrentBattleMapID, floor = SpawnManager.Instance.CurrentFloorUnique, randomMap = User.Instance.RandomMapIndex;
        try
        {
            BattleTests.EnterFirstStage();
            UIBattle_Main hud = ActorManager.Instance.GetUIBattle_Main;
            // The clock was started no earlier than the game itself, so the play time lies between
            // 0 and Time.time.
            Assert.InRange(BattleTimer.Instance.PlayTime, 0f, Time.time);

            Control<UIButton>(hud, "OptionButton").OnClick();

            UIForm pause = UIFormManager.Instance.FindUIForm<UIForm>("Pause_Popup");
            Assert.True(pause.Visible);
            Assert.False(hud.Visible);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(BattleTimer.Instance.IsPlay());
            Assert.True(Battle.Instance.StopTimer);
            float played = BattleTimer.Instance.PlayTime;
            PlayerLoop.RunFrames(30);
            // With timeScale at 0, thirty frames add no play time.
            Assert.Equal(played, BattleTimer.Instance.PlayTime);

            Control<UIButton>(pause, "Btn_Play").OnClick();

            Assert.False(pause.Visible);
            Assert.True(hud.Visible);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(BattleTimer.Instance.IsPlay());
            Assert.False(Battle.Instance.StopTimer);
            PlayerLoop.RunFrames(30);
            // Thirty frames come to about one second of play time, so the gap is kept within 0.9
            // to 1.1.
            Assert.InRange(BattleTimer.Instance.PlayTime - played, 0.9f, 1.1f);
        }
        finally
        {
            FromStart.Reset();
            User.Instance.eRoomType = roomType;
            SpawnManager.Instance.CurrentScenarioID = scenario;
            SpawnManager.Instance.CurrentBattleMapID = map;
            SpawnManager.Instance.CurrentFloorUnique = floor;
            User.Instance.RandomMapIndex = randomMap;
        }
    }
}
