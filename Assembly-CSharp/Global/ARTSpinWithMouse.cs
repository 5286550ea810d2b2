using UnityEngine;

// On a 3D character shown in a form: dragging turns the target about its up axis, a click calls
// OnClick_Delegate (NGUI sends OnDrag/OnClick to the object under the touch).
public class ARTSpinWithMouse : MonoBehaviour
{
	public Transform target;
	public float speed = 1f;
	public System.Action OnClick_Delegate;

	void OnDrag(Vector2 delta)
	{
		Transform trans = target != null ? target : transform;
		trans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * trans.localRotation;
	}

	void OnClick()
	{
		if (OnClick_Delegate != null)
			OnClick_Delegate();
	}
}
