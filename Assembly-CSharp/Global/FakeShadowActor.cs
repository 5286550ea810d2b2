using UnityEngine;

/// <summary>The round shadow put under a monster (prefab fx_shadow): it follows the monster it was given on the
/// ground, while the shadow group holds it.</summary>
public class FakeShadowActor : MonoBehaviour
{
	Transform _target = null;

	public Transform Target { get { return _target; } }

	public void SetTransform(Transform target)
	{
		_target = target;
		Follow();
	}

	void LateUpdate()
	{
		Follow();
	}

	void Follow()
	{
		if (_target == null)
			return;
		transform.position = _target.position;
	}
}
