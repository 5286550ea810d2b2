// Stand-in for NGUI's TweenFOV: changes a camera's field of view.
using UnityEngine;

public partial class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	public float value
	{
		get
		{
			Camera cam = GetComponent<Camera>();
			// With no camera this stub reads from and drops writes, unlike NGUI's, which assumes a
			// camera.
			return cam != null ? cam.fieldOfView : from;
		}
		set
		{
			Camera cam = GetComponent<Camera>();
			if (cam != null) cam.fieldOfView = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenFOV Begin(GameObject go, float duration, float to)
	{
		TweenFOV comp = UITweener.Begin<TweenFOV>(go, duration);
		comp.from = comp.value;
		comp.to = to;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
