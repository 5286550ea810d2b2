namespace GameStage
{
    // Stage IDs as the battle-room handlers compare them with StageSystem.GetCurrentStageID();
    // the stages that exist are the ids of Stage.eSTAGELIST, the others never match a running stage.
    // The lobby room is asked for at the start from StgInitialize, the stage that StgLobby expects to come from.
    public enum ID
    {
        Lobby = Stage.eSTAGELIST.Lobby,
        TutorialBattle = Stage.eSTAGELIST.Tutorial,
        ScenarioSelect = Stage.eSTAGELIST.Initialize,
        Award = 100,
        RaidTutorial,
        TutorialBattle2,
        TutorialBattle3,
        AutoBattle,
        AutoBattle2,
        AwakenTutorial,
    }
}
