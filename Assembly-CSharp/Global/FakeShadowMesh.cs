using UnityEngine;

/// <summary>A character's flat shadow mesh: it lies on the ground under its pivot (the character's root),
/// lifted by the height offset so that it does not sink into the floor of the view.</summary>
public class FakeShadowMesh : MonoBehaviour
{
	public Transform pivotObject = null;

	private float _fShadowHeightOffset = 0f;

	public float ShadowHeightOffset
	{
		get { return _fShadowHeightOffset; }
	}

	public void SetShadowHeightOffset(float fOffset)
	{
		_fShadowHeightOffset = fOffset;
	}

	private void LateUpdate()
	{
		if (pivotObject == null)
			return;

		Vector3 vPos = pivotObject.position;
		transform.position = new Vector3(vPos.x, vPos.y + _fShadowHeightOffset, vPos.z);
	}
}
