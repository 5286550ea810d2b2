using UnityEngine;

// The game's handler of the errors that the error collector gathers.
public class ECHandler
{
	public void OnCollected(string entry, string stackTrace)
	{
		Debug.Log("[ErrorCollector] " + entry);
	}
}
