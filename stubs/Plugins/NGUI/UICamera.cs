// Stand-in for NGUI's UICamera: the event camera and the touch state that the scripts read (no input here, so no hits).
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static BetterList<UICamera> list = new BetterList<UICamera>();
	public static Camera currentCamera = null;
	public static MouseOrTouch currentTouch = null;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;

	static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

	public LayerMask eventReceiverMask = Physics.AllLayers;

	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches.Add(id, touch);
		}
		return touch;
	}

	// Nothing is drawn here, so a ray from the screen hits no widget.
	public static bool Raycast(Vector3 inPos)
	{
		hoveredObject = null;
		return false;
	}

	void Awake()
	{
		list.Add(this);
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
