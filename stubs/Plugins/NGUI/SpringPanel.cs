// Stand-in for NGUI's SpringPanel: moves a scroll panel to a target position on the next frame.
using UnityEngine;

public partial class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		// Jumps at once, while NGUI's springs toward target over frames at a strength that Begin
		// here ignores.
		transform.localPosition = target;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 offset = target - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
		}
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
