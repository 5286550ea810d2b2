/// <summary>A camera shake of a cinematic: when it fires, how long and how hard the camera shakes.</summary>
public class CutSceneEvent_CameraShake
{
	public float FireTime = 0f;
	public float Duration = 0f;
	public CameraShake.eShakingPower Power = CameraShake.eShakingPower.NONE;

	public void SetData(float fDuration, CameraShake.eShakingPower ePower)
	{
		Duration = fDuration;
		Power = ePower;
	}
}
