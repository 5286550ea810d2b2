using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

[Collection("network")]
public class ScratchUiBattle
{
    static readonly string Root = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/";
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }
    static void Answer(GameServer server, ePACKET_ID id, object packet)
    {
        server.Send((int)id, TKMarshal.Serialize(packet));
        for (int i = 0; i < 400 && BaseNet_Game.GetInstance().Update() == 0; i++)
            System.Threading.Thread.Sleep(5);
    }

    // The lobby scene's 3D view under the UI, with its camera, as the lobby stage's scene holds it.
    static void LoadLobbyView()
    {
        if (GameObject.Find("View UI (3D)") == null)
            new GameObject("Camera", typeof(Camera)).transform.parent = new GameObject("View UI (3D)").transform;
        if (ViewUIManager.Instance.ViewCamera == null)
            typeof(foundation.NrTSingleton<ViewUIManager>).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    [Fact]
    public void PvpLobby()
    {
        LoadLobbyView();
        foundation.NrTSingleton<QualityManager>.Instance.Initialize();
        TableCharInfo.Instance.LoadTXT(Root, "ndt/charinfo");
        TableEffect_Unit.Instance.LoadTXT(Root, "ndt/effect_unit");
        foundation.NrTSingleton<TableCommon_Constant>.Instance.Initialize();
        User.Instance.SetActionPower(eACTIONPOWER_TYPE.PVP, 2);
        if (User.Instance.GetLeaderKind() == 0)
        {
            clHeroInfo leader = new clHeroInfo();
            leader.Kind = 1001;
            leader.i64HeroID = 11;
            leader.iGrade = 1;
            User.Instance.HerosInvetory.SetHero(leader);
        }
        cl_BATTLESTATE_HERO team = new cl_BATTLESTATE_HERO();
        team.BattlestateType = (int)eBattleStateType.eBattleStateType_PvPBattle;
        team.i64HeroID[0] = 11; team.i64HeroID[1] = 12;
        User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(team);
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            UIPVP_LobbyMain lobby = UIFormManager.Instance.OpenUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            Control<UIButton>(lobby, "Btn_StartBattle").OnClick();
            ReceivedPacket got = null;
            while ((got = server.WaitPacket(2000)) != null && got.Type != (int)ePACKET_ID.GS_AI_PVP_BATTLE_MATCHING_REQ) System.Console.WriteLine("pkt " + (ePACKET_ID)got.Type);
            Assert.NotNull(got);
            UIPVP_LobbyBattleMatch match = UIFormManager.Instance.FindUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
            Assert.True(match.Visible);
            Assert.False(lobby.Visible);
            GS_AI_PVP_BATTLE_MATCHING_ACK ack = new GS_AI_PVP_BATTLE_MATCHING_ACK();
            ack.i32Result = 0;
            ack.PVP_RANK_DATA[0].UserID = 77;
            TKString.StringChar("Rival", ref ack.PVP_RANK_DATA[0].name);
            ack._Hero_Leader.Kind = 1001;
            ack.PvP_AI_ENEMY_HERO_DATA[0]._Hero[0].Kind = 1001;
            Answer(server, ePACKET_ID.GS_AI_PVP_BATTLE_MATCHING_ACK, ack);
            Assert.Equal("Rival", Control<UILabel>(match, "Label_UserName02").text);
            BaseNet_Game.GetInstance().Quit();
        }
    }
}
