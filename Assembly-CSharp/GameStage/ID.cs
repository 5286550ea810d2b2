namespace GameStage
{
    // Stage IDs as the battle-room handlers compare them with StageSystem.GetCurrentStageID();
    // the stages that exist are the ids of Stage.eSTAGELIST, the others never match a running stage.
    public enum ID
    {
        Lobby = Stage.eSTAGELIST.Lobby,
        TutorialBattle = Stage.eSTAGELIST.Tutorial,
        ScenarioSelect = 100,
        Award,
        RaidTutorial,
        TutorialBattle2,
        TutorialBattle3,
        AutoBattle,
        AutoBattle2,
        AwakenTutorial,
    }
}
