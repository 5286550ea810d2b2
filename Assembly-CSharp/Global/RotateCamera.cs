using UnityEngine;

/// <summary>Sits on the view UI camera: while on, a horizontal drag turns the camera around the building's view
/// (smithy, barracks, pub, guild camp), within a limit either side of where the view put it.</summary>
public class RotateCamera : MonoBehaviour
{
	public enum eCameraView
	{
		NONE = 0,
		SMITH_VIEW,
		BARRACKS_VIEW,
		PUB_VIEW,
		GUILD_CAMP,
	}

	public float fRotateSpeed = 5.0f;
	public float fMaxAngle = 30.0f;

	eCameraView _eCameraView = eCameraView.NONE;
	Quaternion _StartRotation = Quaternion.identity;
	float _fAngle = 0f;

	public eCameraView CameraView
	{
		get { return _eCameraView; }
	}

	/// <summary>Starts from the view's place again (NONE: back to where the view put the camera, nothing to turn).</summary>
	public void ResetValue(eCameraView eView)
	{
		if (_eCameraView != eCameraView.NONE)
			transform.rotation = _StartRotation;
		_eCameraView = eView;
		_StartRotation = transform.rotation;
		_fAngle = 0f;
	}

	void Update()
	{
		if (_eCameraView == eCameraView.NONE || !Input.GetMouseButton(0))
			return;

		float fDelta = Input.GetAxis("Mouse X") * fRotateSpeed;
		float fAngle = Mathf.Clamp(_fAngle + fDelta, -fMaxAngle, fMaxAngle);
		if (fAngle == _fAngle)
			return;

		_fAngle = fAngle;
		transform.rotation = Quaternion.Euler(0f, _fAngle, 0f) * _StartRotation;
	}
}
