using foundation;
using UnityEngine;

/// <summary>The game's 5Rocks (Tapjoy) events: a placement names the screen the player opened, so the event
/// service may show its popup there; the game trend reports who plays at what level.
/// No event service is reached here: each event is written to the log and the last placement is kept.</summary>
public class FiveRocksEventManager : NrTSingleton<FiveRocksEventManager>
{
	private string _strLastPlacement = string.Empty;

	private FiveRocksEventManager()
	{
	}

	public string LastPlacement
	{
		get { return _strLastPlacement; }
	}

	public void Placement(string strPlacementName)
	{
		_strLastPlacement = strPlacementName;
		Debug.Log("FiveRocks placement: " + strPlacementName);
	}

	public void GameTrand(string strUserName, int i32Level)
	{
		Debug.Log("FiveRocks game trend: " + strUserName + " level " + i32Level);
	}
}
