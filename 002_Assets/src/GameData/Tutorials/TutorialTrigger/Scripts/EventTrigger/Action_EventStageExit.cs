/*
 * Leaves the cut-scene event stage, either for a scenario battle or for the lobby. Init starts a
 * three-second fade out, and its callback clears the event map and actor state, starts the move,
 * restores light probes and fades back in. IsNext waits for the flag that the callback sets.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using Teldetec.Memory;
using foundation;

public class Action_EventStageExit : Action
{
    public bool GoToScenarioBattle = false;
    /// <summary>
    /// Used only when GoToScenarioBattle is true. A value of 0 or less, or one with no battle info,
    /// sends the player to the lobby instead.
    /// </summary>
    public int  MapIndex = 0;   // 시나리오 전투인 경우 필요한 맵 번호

    // Process Flag
    //------------------------------------------
    private bool _bMoveFinish = false;

    #region EventTrigger override
    public override void Init()
    {
        MelreLix.ScreenUtility.FadeOut(3.0f, new UIFadeIO.CallBack(_MoveStage));
    }

    public override bool Execute()
    {
        return false;
    }

    public override bool IsNext()
    {
        return _bMoveFinish;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("연출 공간에서 마을/시나리오전투 로 이동");
    }
    #endregion // EventTrigger override

    #region Move Stage
    /// <summary>
    /// Runs only as the fade-out callback, so the move starts when the screen is fully dark.
    /// _bMoveFinish is set before the two-second fade in starts, so the trigger can move on while
    /// the fade in is still running.
    /// </summary>
    private void _MoveStage()
    {
        EventManager.Instance.NowEventMapIndex = 0;

        EventManager.Instance.Clear_EventCutSceneMapInfo();
        EventManager.Instance.Clear_EventCutSceneActor();
        
        if (GoToScenarioBattle)
        {
            _MoveBattleStage();
        }
        else
        {
            _MoveLobbyStage();
        }

        TsLightProbeLoader lightProbe = TsLightProbeLoader.Find();
        if (lightProbe != null)
        {
            lightProbe.RevertLightProbe();
        }
        
        _bMoveFinish = true;

        MelreLix.ScreenUtility.FadeIn(2.0f, 0.0f, new UIFadeIO.CallBack(_MoveFinish));
    }
    
    private void _MoveFinish()
    {
        
    }

    /// <summary>
    /// If the scenario entry form is not open, nothing is started: neither a battle nor the lobby
    /// move.
    /// </summary>
    private void _MoveBattleStage()
    {
        if (UIBattle.Instance != null)
            UIBattle.Instance.VisibleBattleUI(true);

        UIEnterBattle_Scenario scenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
        if (scenario != null)
        {
            NrTableBattleInfo battleInfo = null;
            if (MapIndex > 0)
            {
                // MapIndex is cast to short for this lookup, so it has to fit in that range to
                // reach the intended entry.
                battleInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex((short)MapIndex);
            }

            if (battleInfo == null)
            {
                _MoveLobbyStage();
                return;
            }

            scenario.StartBattleByEvent(battleInfo.ScenarioID, battleInfo.MapID, battleInfo.FloorID, battleInfo.Difficulty_level, true);
        }
    }

    private void _MoveLobbyStage()
    {
        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
    }
    #endregion
}
