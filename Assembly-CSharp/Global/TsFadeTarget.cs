using UnityEngine;

/// <summary>
/// A model that may fade out while it stands between the camera and the battle (EnableFadeTarget turns
/// the fading on and off; off shows the model fully).
/// </summary>
public class TsFadeTarget : MonoBehaviour
{
	private bool _enableFade = true;


	public void EnableFadeTarget(bool enable)
	{
		_enableFade = enable;
		if (!enable)
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; ++i)
				renderers[i].enabled = true;
		}
	}
}
