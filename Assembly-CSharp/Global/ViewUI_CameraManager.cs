using UnityEngine;

/// <summary>The camera of the 3D view under the UI ("View UI (3D)"): turns it on and off, places it, tweens it,
/// sets its field of view and fits its viewport to the rectangle between two UI corners.</summary>
public class ViewUI_CameraManager
{
	/// <summary>
	/// InitFOV and InitCamera restore this value, not the field of view the scene gave the camera.
	/// </summary>
	const float DEFAULT_FOV = 25.0f;

	Camera _ViewCamera = null;
	Vector3 _vecInitPosition = Vector3.zero;
	Quaternion _InitRotation = Quaternion.identity;

	public Camera ViewCamera
	{
		get { return _Camera; }
	}

	/// <summary>The camera under the scene's "View UI (3D)"; looked for again while there is none (the manager may be
	/// made before the scene that holds the view is loaded, or that scene may have been left).</summary>
	Camera _Camera
	{
		get
		{
			// Unity's == also treats a destroyed camera as null, so a camera from a scene that was
			// left is replaced.
			if (_ViewCamera == null)
				Initialize(GameObject.Find("View UI (3D)"));
			return _ViewCamera;
		}
	}

	public void Initialize(GameObject uiObject)
	{
		if (uiObject == null)
			return;

		// true: the camera is found even while it or its object is inactive.
		_ViewCamera = uiObject.GetComponentInChildren<Camera>(true);
		if (_ViewCamera == null)
			return;

		// Taken from each camera found; InitCamera returns to them.
		_vecInitPosition = _ViewCamera.transform.position;
		_InitRotation = _ViewCamera.transform.rotation;
	}

	public void SetEnable(bool bEnable)
	{
		if (_Camera == null)
			return;
		_Camera.enabled = bEnable;
	}

	public bool GetEnable()
	{
		return _Camera != null && _Camera.enabled;
	}

	public void SetActiveCamera_ViewUI(bool isActive)
	{
		if (_Camera == null)
			return;
		_Camera.gameObject.SetActive(isActive);
	}

	/// <summary>Fits the viewport to the screen rectangle between the two UI corners (as the UI camera sees them).</summary>
	public void SetViewPort(Transform topleft, Transform bottomright)
	{
		if (_Camera == null || topleft == null || bottomright == null)
			return;

		// The corners' own UI camera is tried first, then the current event camera.
		Camera uiCamera = NGUITools.FindInParents<Camera>(topleft);
		if (uiCamera == null)
			uiCamera = UICamera.currentCamera;
		if (uiCamera == null)
			return;

		Vector3 tl = uiCamera.WorldToViewportPoint(topleft.position);
		Vector3 br = uiCamera.WorldToViewportPoint(bottomright.position);
		// Min and Max make the corner order free, and Clamp01 keeps the rect on screen: corners at
		// (0.2, 0.9) and (0.7, 0.3) give x 0.2, y 0.3, w 0.5, h 0.6.
		float x = Mathf.Clamp01(Mathf.Min(tl.x, br.x));
		float y = Mathf.Clamp01(Mathf.Min(tl.y, br.y));
		float w = Mathf.Clamp01(Mathf.Max(tl.x, br.x)) - x;
		float h = Mathf.Clamp01(Mathf.Max(tl.y, br.y)) - y;
		_Camera.rect = new Rect(x, y, w, h);
	}

	public void SetCamera(Vector3 position, Quaternion rotation)
	{
		if (_Camera == null)
			return;
		_Camera.transform.position = position;
		_Camera.transform.rotation = rotation;
	}

	public void InitCamera()
	{
		SetCamera(_vecInitPosition, _InitRotation);
		InitFOV();
	}

	public void SetFOV(float fFOV)
	{
		if (_Camera == null)
			return;
		_Camera.fieldOfView = fFOV;
	}

	public void InitFOV()
	{
		SetFOV(DEFAULT_FOV);
	}

	public Transform GetCameraTransform()
	{
		return (_Camera != null) ? _Camera.transform : null;
	}

	public void SetTweenPosition(Vector3 to, float duration, EventDelegate finish)
	{
		if (_Camera == null)
			return;
		_SetFinish(TweenPosition.Begin(_Camera.gameObject, duration, to, true), finish);
	}

	public void SetTweenRotation(Quaternion to, float duration, EventDelegate finish)
	{
		if (_Camera == null)
			return;
		_SetFinish(TweenRotation.Begin(_Camera.gameObject, duration, to), finish);
	}

	/// <summary>Moves the camera to the point (the hero view's camera places turn around the hero).</summary>
	public void SetTweenPosition_UseRotateAround(Vector3 to, float duration, EventDelegate finish)
	{
		SetTweenPosition(to, duration, finish);
	}

	public void SetTweenRotation_UseRotateAround(Vector3 rotTo, float duration, EventDelegate finish)
	{
		SetTweenRotation(Quaternion.Euler(rotTo), duration, finish);
	}

	static void _SetFinish(UITweener tween, EventDelegate finish)
	{
		if (tween == null)
			return;
		// This replaces the tween's finish list; null clears callbacks that a reused tween still
		// holds from an earlier call.
		if (finish != null)
			tween.SetOnFinished(finish);
		else
			tween.onFinished.Clear();
		// With zero duration, Begin has already finished the tween before finish was set, so
		// finish is run here by hand.
		if (tween.duration <= 0f && finish != null)
			finish.Execute();
	}
}
