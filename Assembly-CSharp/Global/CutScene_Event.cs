using System.Collections.Generic;

/// <summary>The events of a cinematic (camera shakes), in file order.</summary>
public class CutScene_Event
{
	public List<CutSceneEvent_CameraShake> Events = new List<CutSceneEvent_CameraShake>();
}
