using foundation;
using UnityEngine;

/// <summary>The game's link to the FiveRocks (Tapjoy) event service: the screens report a placement when they open
/// ("post_open", "store_open", ...) and the game server's login answer reports the user's progress. The service is
/// outside the game; here the events go to the log only.</summary>
public class FiveRocksEventManager : NrTSingleton<FiveRocksEventManager>
{
	private FiveRocksEventManager()
	{
	}

	public void Placement(string strPlacement)
	{
		Debug.Log("FiveRocks placement: " + strPlacement);
	}

	public void GameTrand(string strName, int iLevel)
	{
		Debug.Log("FiveRocks user: " + strName + " level " + iLevel);
	}
}
