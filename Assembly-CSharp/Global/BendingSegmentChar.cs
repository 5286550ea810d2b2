using UnityEngine;

/// <summary>One bending part of a character for HeadLookAtController: from the first bone (the neck) to the
/// last (the head), turned toward the target by at most maxBendingAngle degrees.</summary>
public class BendingSegmentChar
{
	public Transform firstTransform = null;
	public Transform lastTransform = null;
	public float maxBendingAngle = 0f;
}
