using UnityEngine;

/// <summary>
/// Shakes the camera it sits on (hits, skills, boss entrances, cut-scenes): the camera turns a little
/// around the chosen axis and swings back, fading out over the shake time, count times.
/// ShakeInit keeps the camera's current turn as the one to come back to.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public enum eShakingPower
	{
		NONE = 0,
		LOW,
		MIDDLE,
		HIGH,
		ULTRA,
		TAG,
		MAX,
	}

	// same order as the names in the skill table (Z_AXIS, X_AXIS, Y_AXIS, ALL_AXIS)
	public enum eShakeRot
	{
		Rot_Z = 0,
		Rot_X,
		Rot_Y,
		Rot_All,
		MAX,
	}

	private static readonly float[] SHAKE_ANGLE = { 0f, 0.3f, 0.6f, 1.0f, 1.5f, 0.5f };
	private const float SHAKE_TIME = 0.25f;

	private Quaternion _originRot = Quaternion.identity;
	private Vector3 _originPos = Vector3.zero;
	private bool _shaking = false;
	private bool _setRotation = true;
	private eShakingPower _power = eShakingPower.NONE;
	private eShakeRot _rot = eShakeRot.Rot_X;
	private int _count = 1;
	private float _time = 0f;

	/// <summary>True while a shake started by a hit of the player's own character runs.</summary>
	public bool HitMyChar { get; private set; }

	private void Awake()
	{
		ShakeInit();
	}

	private void Update()
	{
		UpdateShaking();
	}

	public void ShakeInit()
	{
		_shaking = false;
		HitMyChar = false;
		_power = eShakingPower.NONE;
		_originRot = transform.localRotation;
		_originPos = transform.localPosition;
	}

	public void IsSetRotation(bool bSetRotation)
	{
		_setRotation = bSetRotation;
	}

	public void Shaking(eShakingPower power, bool isForce, eShakeRot rot = eShakeRot.Rot_X, int count = 1)
	{
		if (power <= eShakingPower.NONE || power >= eShakingPower.MAX)
			return;

		// a weaker shake does not cut a stronger one short unless the player's own hit asks for it
		if (_shaking && !isForce && SHAKE_ANGLE[(int)power] < SHAKE_ANGLE[(int)_power])
			return;

		StartShaking(power, rot, count, isForce);
	}

	public void StartShaking(eShakingPower power, eShakeRot rot, int count, bool isForce)
	{
		if (!_shaking)
		{
			_originRot = transform.localRotation;
			_originPos = transform.localPosition;
		}
		_power = power;
		_rot = rot;
		_count = count < 1 ? 1 : count;
		_time = 0f;
		_shaking = true;
		HitMyChar = isForce;
	}

	public void UpdateShaking()
	{
		if (!_shaking)
			return;

		_time += Time.deltaTime;
		float total = SHAKE_TIME * _count;
		if (_time >= total)
		{
			StopShaking();
			return;
		}

		float fade = 1f - _time / total;
		float swing = Mathf.Sin(_time / SHAKE_TIME * Mathf.PI * 2f) * SHAKE_ANGLE[(int)_power] * fade;
		Vector3 axis = GetAxis(_rot);

		if (_setRotation)
			transform.localRotation = _originRot * Quaternion.Euler(axis * swing);
		else
			transform.localPosition = _originPos + axis * (swing * 0.05f);
	}

	public void StopShaking()
	{
		if (_shaking)
		{
			if (_setRotation)
				transform.localRotation = _originRot;
			else
				transform.localPosition = _originPos;
		}
		_shaking = false;
		HitMyChar = false;
		_power = eShakingPower.NONE;
	}

	public void SetOriginRot()
	{
		transform.localRotation = _originRot;
	}

	private static Vector3 GetAxis(eShakeRot rot)
	{
		switch (rot)
		{
			case eShakeRot.Rot_Z: return new Vector3(0f, 0f, 1f);
			case eShakeRot.Rot_Y: return new Vector3(0f, 1f, 0f);
			case eShakeRot.Rot_All: return new Vector3(1f, 1f, 1f);
			default: return new Vector3(1f, 0f, 0f);
		}
	}
}
