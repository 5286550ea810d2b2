/// <summary>The summoner (the player's own leader) info window, opened from the lobby's hero info button
/// ("SummonerInfo_dlg"). Its controls are the prefab's; it opens and closes as any form.</summary>
public class UISummonerMain : UIForm
{
}
