using UnityEngine;

/// <summary>The flat copy of a character mesh that draws its shadow on the ground (quality without real shadows):
/// it keeps to the ground under its pivot (the character's root), raised by a small height offset.</summary>
public class FakeShadowMesh : MonoBehaviour
{
	public Transform pivotObject = null;
	float _fHeightOffset = 0f;

	public float HeightOffset { get { return _fHeightOffset; } }

	public void SetShadowHeightOffset(float fOffset)
	{
		_fHeightOffset = fOffset;
	}

	void LateUpdate()
	{
		if (pivotObject == null)
			return;
		Vector3 pos = transform.position;
		pos.y = pivotObject.position.y + _fHeightOffset;
		transform.position = pos;
	}
}
