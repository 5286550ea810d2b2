namespace GameStage
{
    // Battle stage IDs as the maze/scenario handlers compare them with StageSystem.GetCurrentStageID().
    public enum GameStageID : uint
    {
        /// <summary>
        /// Each value is the stage list's own number, so the two compare directly.
        /// </summary>
        GAMESTAGE_BATTLE_SCENARIO = (uint)Stage.eSTAGELIST.Battle,
        GAMESTAGE_BATTLE_MAZE = (uint)Stage.eSTAGELIST.BattleMaze,
    }
}
