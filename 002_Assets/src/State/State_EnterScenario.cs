/// <summary>
/// Trigger condition true while the battle stage selection form exists and shows the stage for
/// MapIndex. Verify looks up the battle info for MapIndex. The form's scenario, episode, floor and
/// difficulty must equal ScenarioID, MapID, FloorID and Difficulty_level; a missing form or missing
/// info gives false.
/// </summary>
public class State_EnterScenario : EventTriggerSystem.State
{
    public int MapIndex;

    public State_EnterScenario() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    { 
        UIBattleStageSelect battleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (battleStageSelect != null)
        {
            NrTableBattleInfo battleInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex((short)MapIndex);
            if (battleInfo == null)
                return false;

            if(battleStageSelect.ScenarioNum == battleInfo.ScenarioID &&
                battleStageSelect.EpisodeNum == battleInfo.MapID &&
                    battleStageSelect.SelectFloor == battleInfo.FloorID &&
                        battleStageSelect.CurrDifficultLevel == battleInfo.Difficulty_level)
            {
                return true;
            }
        }

        return false; 
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Battle Stage {0} 을 입장중인지 체크", MapIndex); }
}
