using UnityEngine;

/// <summary>
/// Very simple script that activates the target game object when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// With state false the click deactivates target; a null target is ignored.
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
