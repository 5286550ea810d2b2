using System.Collections.Generic;
using UnityEngine;

/// <summary>Turns a shown character's head toward a target (the view camera): each segment's last bone looks
/// at the target, no further than its bending angle away from the way the root faces.</summary>
public class HeadLookAtController : MonoBehaviour
{
	public Transform rootNode = null;
	public List<BendingSegmentChar> segments = new List<BendingSegmentChar>();
	public Transform targetTransform = null;

	private void LateUpdate()
	{
		if (rootNode == null || targetTransform == null)
			return;

		for (int i = 0; i < segments.Count; ++i)
		{
			BendingSegmentChar segment = segments[i];
			if (segment == null || segment.lastTransform == null)
				continue;

			Vector3 vToTarget = targetTransform.position - segment.lastTransform.position;
			if (vToTarget.sqrMagnitude <= 0f)
				continue;

			Quaternion rootRot = rootNode.rotation;
			Quaternion lookRot = Quaternion.LookRotation(vToTarget);
			segment.lastTransform.rotation = Quaternion.RotateTowards(rootRot, lookRot, segment.maxBendingAngle);
		}
	}
}
