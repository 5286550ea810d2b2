using System.Collections.Generic;

/// <summary>One cinematic as its data file (USequence XML, read by TsControlUSData_Load) holds it: how long it runs,
/// the actors that play in it, its cameras in the order they fire, the observer cameras and the events (shakes).</summary>
public class CutSceneInfo
{
	public float Duration = 0f;
	public List<CutScene_Actor> Actors = new List<CutScene_Actor>();
	public List<CutScene_Camera> Cameras = new List<CutScene_Camera>();
	public List<ObserverInfo> Observers = new List<ObserverInfo>();
	public CutScene_Event Events = new CutScene_Event();

	/// <summary>Puts the cameras in the order they fire.</summary>
	public void SortCameraTimeLine()
	{
		Cameras.Sort((a, b) => a._fFireTime.CompareTo(b._fFireTime));
	}
}
