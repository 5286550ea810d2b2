using UnityEngine;

/// <summary>A short "pop" on a UI object (an item just equipped, a point just gained): the target grows and
/// shrinks back to its size, the given number of times over the given seconds each, then the component goes.</summary>
public class CScaleObject : MonoBehaviour
{
	private const float POP_SCALE = 1.3f;

	private Transform _trTarget = null;
	private Vector3 _vBaseScale = Vector3.one;
	private int _iCount = 0;
	private float _fTime = 0f;
	private float _fElapsed = 0f;

	public void SetScale(Transform trTarget, int iCount, float fTime)
	{
		_trTarget = trTarget;
		_vBaseScale = trTarget != null ? trTarget.localScale : Vector3.one;
		_iCount = iCount;
		_fTime = fTime;
		_fElapsed = 0f;
	}

	private void Update()
	{
		if (_trTarget == null || _fTime <= 0f || _iCount <= 0)
		{
			Destroy(this);
			return;
		}

		_fElapsed += Time.deltaTime;
		float t = Mathf.Clamp01(_fElapsed / _fTime);
		float fScale = 1f + (POP_SCALE - 1f) * Mathf.Sin(t * Mathf.PI);
		_trTarget.localScale = _vBaseScale * fScale;

		if (t >= 1f)
		{
			_trTarget.localScale = _vBaseScale;
			_fElapsed = 0f;
			--_iCount;
		}
	}
}
