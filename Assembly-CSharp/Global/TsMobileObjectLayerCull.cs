using UnityEngine;

// On the camera: the distance past which the small (M_SMALL) and medium (M_MEDIUM) map objects are not
// drawn. Refresh hands the distances to the camera's layer cull distances.
public class TsMobileObjectLayerCull : MonoBehaviour
{
	public float smallDist = 30f;
	public float mediumDist = 60f;

	void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null)
			return;

		float[] distances = cam.layerCullDistances;
		distances[(int)TsLayer.M_SMALL] = smallDist;
		distances[(int)TsLayer.M_MEDIUM] = mediumDist;
		cam.layerCullDistances = distances;
	}
}
