/*
 * Holds a cut scene map's asset path and its loaded GameObject.
 */
using UnityEngine;

public class EventCutSceneMapLoadInfo
{
	public string				MapPath;
	public GameObject			MapObject;

	public EventCutSceneMapLoadInfo()
	{
	}

	public void Initialize()
	{
		MapPath			= string.Empty;
		MapObject		= null;
	}
}
