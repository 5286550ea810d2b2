/// <summary>An observer camera of a cinematic: the camera it switches to and when.</summary>
public class ObserverInfo
{
	public float FireTime = 0f;
	public string CameraName = string.Empty;
}
