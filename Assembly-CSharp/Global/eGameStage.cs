// Stage IDs as the event-stage trigger compares them with StageSystem.GetCurrentStageID(): from a stage that is
// itself an event scene it moves on to StgEvent, from any other it pushes StgEvent over it. The stages that exist
// are the ids of Stage.eSTAGELIST, the others never match a running stage.
public enum eGameStage
{
	GameStage_Event = Stage.eSTAGELIST.Event,
	GameStage_Gacha = 100,
	GameStage_Shop,
	GameStage_Tbest,
	GameStage_Tips,
}
