using UnityEngine;

// In a map scene: keeps the light probes that the scene started with, so that after an event scene
// has set its own the map's probes can be put back (RevertLightProbe).
public class TsLightProbeLoader : MonoBehaviour
{
	private LightProbes _originalProbes;

	void Awake()
	{
		_originalProbes = LightmapSettings.lightProbes;
	}

	public static TsLightProbeLoader Find()
	{
		return Object.FindObjectOfType<TsLightProbeLoader>();
	}

	public void RevertLightProbe()
	{
		LightmapSettings.lightProbes = _originalProbes;
	}
}
