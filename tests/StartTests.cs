using System.Collections.Generic;
using foundation;
using InHouse.Framework;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using UnityEngine;
using Xunit;

// The start: the first scene's GameMain creates the stage system and the stages move on from StgStart;
// the login screen's own button then takes the game through the login and game servers into the lobby.
[Collection("Engine")]
public class StartTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // Job: the first scene's object enters the stages from StgStart in the order the code moves them,
    // each reading its data, and settles on the login screen without an exception on the way.
    [Fact]
    public void FirstSceneEntersTheStagesFromStgStartInTheOrderTheCodeMovesThem()
    {
        try
        {
            UILogin login = FromStart.ToLogin();
            PlayerLoop.RunFrames(120);

            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin" }, FromStart.Entered.ToArray());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            // StgStart read the texts shown before the patch from their data file; the login screen shows them.
            Assert.True(TableTextBeforePatch.Instance.GetLoad);
            Assert.True(login.Visible);
            Assert.Equal("Password", Control<UIInput>(login, "Input_PW").label.text);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a new account: the game server's data check finds no game name yet, so the game goes through the
    // patch launcher to StgInitialize, which reads its tables without waiting for user data and moves on to
    // the character creation stage.
    [Fact]
    public void NewAccountWithoutGameNameLoadsOnToCharacterCreation()
    {
        try
        {
            FromStart.ToLogin();
            FromStart.LogIn("rika", "", 0, 1);

            Assert.True(FromStart.RunUntil(() => FromStart.Entered.Contains("StgNewCharacter"), 3000), FromStart.Stages());
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgInitialize", "StgNewCharacter" }, FromStart.Entered.ToArray());
            Assert.True(User.Instance.IsNewGameName);
            Assert.True(User.Instance.IsTableLoadComplete);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: an existing account: the login screen's own button logs in through the login server, connects to the
    // game server that it names with the key it hands out; with the user's data in, the game loads its tables in
    // StgInitialize, enters the lobby room and shows the lobby's main form with the player's name and gold.
    [Fact]
    public void ExistingAccountGoesFromTheLoginButtonIntoTheLobby()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 12345);

            Assert.Equal(1001L, User.Instance.UserID);
            Assert.Null(UIFormManager.Instance.FindUIForm<UILogin>("LOGIN"));
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgInitialize", "StgLobby" }, FromStart.Entered.ToArray());
            Assert.Equal("[f5ce89]Rika", Control<UILabel>(main, "Label_UserName").text);
            Assert.Equal("[fff4da]12,345", Control<UILabel>(UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo"), "Label_GoldNum").text);
            PlayerLoop.RunFrames(900);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }
}
