/*
 * Moves the game to the stage chosen by MoveState, or refreshes the lobby with a fade when it is
 * already there. Init compares the current stage name with the enum name; if they differ, it
 * pushes the matching stage and sets the data that stage needs. When the current stage already
 * matches and it is the lobby, it clears _Finish and starts a fade out. The fade-out callback
 * resets the lobby content, then fades back in, and the fade-in callback sets _Finish again.
 * IsNext returns _Finish, and when ContinueAction is set it also waits for the loading page to
 * close.
 */
using UnityEngine;

using MelreLix;
using foundation;
using Teldetec.Memory;

public class Action_MoveStage : EventTriggerSystem.Action {
	public enum MOVESTAGE { Empty = 0, StgTutorial = 1, StgLobby = 2, StgBattle = 3, StgRaid = 4, StgPrePlay = 5 }

	/// <summary>
	/// Cast to Define.eBuildingType, so each value must match that enum's number; for example,
	/// BlackSmith_ItemStrength is 5*500+1 = 2501.
	/// </summary>
	public enum LobbyBuilding
	{
		None = 200 + 3,

		BlackSmith = 5,
		BlackSmith_ItemStrength = 5 * 500 + 1,
		Inventory = 6,

		Pub = 4,
		Pub_Employ = 4 * 500 + 1,
		Pub_Compose = 4 * 500 + 2,

		NormalBattle = 0,
		Raid = 2,
		PVP = 1
	}

	public MOVESTAGE MoveState;
	public bool ContinueAction = false;
	/// <summary>
	/// Used only for StgTutorial, as the battle map id.
	/// </summary>
	public int TutorialMapIndex = 10000;
	public LobbyBuilding DefaultLobbyBuilding = LobbyBuilding.None;

	private float FadeTime = 0.6f;

	/// <summary>
	/// Starts true, so only the lobby-to-lobby fade path makes IsNext wait.
	/// </summary>
	private bool _Finish = true;

	public Action_MoveStage()
	{ }

	public override void Init()
	{
		string strStageName = InHouse.Framework.StageSystem.GetCurrentStageName();
		// This only works while the enum names match the stage names, such as StgLobby.
		if (strStageName != MoveState.ToString())
		{
			switch (MoveState)
			{
				case MOVESTAGE.StgTutorial:
					InHouse.Framework.StageSystem.PushStage<GameStage.StgTutorial>();
					SpawnManager.Instance.CurrentBattleMapID = TutorialMapIndex;
					SpawnManager.Instance.CurrentFloorUnique = 1;
					User.Instance.RandomMapIndex = 1;
					break;

				case MOVESTAGE.StgLobby:
                    User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                    User.Instance.EnterLobbyState = (Define.eBuildingType)DefaultLobbyBuilding;
					break;

				case MOVESTAGE.StgBattle:
					foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle);
					InHouse.Framework.StageSystem.PushStage<GameStage.StgBattle>();
					break;

				case MOVESTAGE.StgRaid:
					foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle);
					InHouse.Framework.StageSystem.PushStage<GameStage.StgRaid>();
					break;

				case MOVESTAGE.StgPrePlay:
					foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle);
					InHouse.Framework.StageSystem.PushStage<GameStage.StgPrePlay>();
					break;

				default:
					break;
			}
		}
		else {
            if (MoveState == MOVESTAGE.StgLobby)
            {
                _Finish = false;
                ScreenUtility.FadeOut(FadeTime, Callback_FadeOut);
            }
		}

		// Actors, bullets and effects are cleared whenever the current stage id is Battle, on
		// every path above.
		int iStageIndex = InHouse.Framework.StageSystem.GetCurrentStageID();
		if (iStageIndex == (int)global::Stage.eSTAGELIST.Battle)
		{
			ActorManager.Instance.RemoveAll();
			BulletManager.Instance.RemoveAll();
			EffectManager.Instance.RemoveAll();
		}
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		if (ContinueAction)
		{
			// With ContinueAction set, IsNext keeps returning false while the loading page is
			// visible.
			UILoadingPage contentLoadingPage = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
			if( contentLoadingPage != null && contentLoadingPage.Visible )
			{
				return false;
			}
		}

		return _Finish;
	}

	public override string GetComment() { return StringBuilder.StringFormat("지정된 Stage 로 이동"); }

	/// <summary>
	/// Last step of the fade chain: fade out (0.6 s), reset, fade in (0.6 s), then this callback
	/// marks the action finished.
	/// </summary>
	private void Callback_FadeIn() { _Finish = true; }
	private void Callback_FadeOut()
	{
        // Clears the content type and the lobby's building info before fading back in.
        NrTableBuildInfo buildInfo = null;
		User.Instance.ContentsType = Define.eContentsType.None;
		UILobby.Instance.BuildingInfo = buildInfo;

		ScreenUtility.FadeIn(FadeTime, 0, Callback_FadeIn);
	}


}
