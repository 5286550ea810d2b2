/*
 * Shaking stores the panel's resting rotation and sets how far and how often to tilt it. Update
 * then tilts it one way and then the other, one step every 0.05 s, and restores the resting
 * rotation at the end.
 */
using UnityEngine;

// Shakes a UI panel (a hero portrait or message box) for a number of swings around one axis, then puts it back.
public class UIShake : MonoBehaviour
{
	public enum eSHAKING_POWER
	{
		LOW = 0,
		MIDDLE,
		HIGH,
	}

	public enum eSHAKE_ROT
	{
		Rot_X = 0,
		Rot_Y,
		Rot_Z,
	}

	private const float SWING_TIME = 0.05f;

	private Quaternion _baseRotation;
	private float _fAngle = 0f;
	private eSHAKE_ROT _eRot = eSHAKE_ROT.Rot_X;
	private int _iSwingsLeft = 0;
	private float _fNextSwing = 0f;

	public bool IsShaking { get { return _iSwingsLeft > 0; } }

	public void Shaking(eSHAKING_POWER power, eSHAKE_ROT rot, int count)
	{
		// A shake started during another keeps the first resting rotation, so a tilted pose never
		// becomes the base.
		if (!IsShaking)
			_baseRotation = transform.localRotation;
		// For example, MIDDLE gives 5 * 2 = 10 degrees and count 3 gives 6 steps: 5 tilts, then
		// the reset. A count of 0 or less does nothing.
		_fAngle = 5f * ((int)power + 1);
		_eRot = rot;
		_iSwingsLeft = count * 2;
		_fNextSwing = 0f;
	}

	private void Update()
	{
		if (!IsShaking || Time.time < _fNextSwing)
			return;
		_fNextSwing = Time.time + SWING_TIME;
		_iSwingsLeft--;
		if (_iSwingsLeft == 0)
		{
			transform.localRotation = _baseRotation;
			return;
		}
		float angle = (_iSwingsLeft % 2 == 0) ? _fAngle : -_fAngle;
		Vector3 axis = (_eRot == eSHAKE_ROT.Rot_X) ? Vector3.right : ((_eRot == eSHAKE_ROT.Rot_Y) ? Vector3.up : Vector3.forward);
		transform.localRotation = _baseRotation * Quaternion.AngleAxis(angle, axis);
	}
}
