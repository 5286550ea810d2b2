using UnityEngine;

/// <summary>An item dropped in battle flying to the one who picks it up (UIBattle keeps them by id).</summary>
public class SFXEffectDropItem : MonoBehaviour
{
	public uint id = 0;
	public float fSpeed = 10f;
	private Transform _targetTransform = null;

	public void ChangeTargetTransform(Transform targetTf)
	{
		_targetTransform = targetTf;
	}

	void Update()
	{
		if (_targetTransform != null)
			transform.position = transform.position + (_targetTransform.position - transform.position) * Mathf.Clamp01(fSpeed * Time.deltaTime);
	}
}
