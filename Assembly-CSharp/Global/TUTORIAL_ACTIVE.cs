/// <summary>Parts of the game that a tutorial can switch off (TutorialManager.IsActiveUI / SetActiveUI / RemoveActiveUI).</summary>
public enum TUTORIAL_ACTIVE
{
	ACTIVE_UI = 0,
	ACTIVE_BATTLE_MOVE,
	ACTIVE_LOBBY_MOVE,
	MAX,
}
