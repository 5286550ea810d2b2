// Stages that an event scene replaces (MoveStage) instead of stacking over (PushStage): the event stage
// itself and the gacha, shop, best-team and tips scenes, which this client does not hold.
public enum eGameStage
{
	GameStage_Event = (int)Stage.eSTAGELIST.Event,
	GameStage_Gacha = 22,
	GameStage_Shop = 23,
	GameStage_Tbest = 24,
	GameStage_Tips = 25,
}
