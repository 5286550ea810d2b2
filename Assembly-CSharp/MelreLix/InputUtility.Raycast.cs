using UnityEngine;

namespace MelreLix
{
	// Picking on the battle field: what lies under a point of the screen, seen through the main camera.
	public static partial class InputUtility
	{
		public static bool Raycast(Vector3 screenPos, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Camera camera = Camera.main;
			if (camera == null)
				return false;
			Ray ray = camera.ScreenPointToRay(screenPos);
			return Physics.Raycast(ray, out hitInfo, maxDistance, layerMask);
		}
	}
}
