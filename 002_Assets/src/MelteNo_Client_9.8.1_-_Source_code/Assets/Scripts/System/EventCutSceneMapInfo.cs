/*
 * Holds the event map table row for a cut scene. SetEventMapInfo fetches it by map index and
 * clears any earlier load info.
 */
using UnityEngine;

public class EventCutSceneMapInfo
{
	public NrTableEventMapInfo			EventMapInfo;

	public EventCutSceneMapLoadInfo		EventMapLoadInfo;

	public EventCutSceneMapInfo()
	{
	}

	public void Initialize()
	{
		EventMapInfo		= null;
		EventMapLoadInfo	= null;
	}

	public void SetEventMapInfo( int mapindex )
	{
		EventMapInfo		= foundation.NrTSingleton<TableEventMapInfo>.Instance.Get( mapindex );
		EventMapLoadInfo	= null;
	}
}
