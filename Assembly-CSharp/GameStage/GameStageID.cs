namespace GameStage
{
    // Battle stage IDs as the maze/scenario handlers compare them with StageSystem.GetCurrentStageID().
    public enum GameStageID : uint
    {
        GAMESTAGE_BATTLE_SCENARIO = Stage.eSTAGELIST.Battle,
        GAMESTAGE_BATTLE_MAZE = Stage.eSTAGELIST.BattleMaze,
    }
}
