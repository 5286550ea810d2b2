// Stage IDs as the PvP reload handler compares them with StageSystem.GetCurrentStageID(); the battle result
// is no stage of Stage.eSTAGELIST, so its id never matches a running stage.
public enum Stages
{
    BattleResult = 300,
}
