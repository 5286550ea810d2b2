/// <summary>
/// Empty form that relies entirely on UIForm's default behaviour.
/// </summary>
public class UIRaid_WatchingGame : UIForm
{
} // public class UIRaid_WatchingGame : UIForm
