// Stand-in for NGUI's SpringPosition: moves an object to a target position on the next frame.
using UnityEngine;

public partial class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public bool worldSpace = false;

	void Update()
	{
		// Jumps at once; NGUI's version eases over frames.
		if (worldSpace) transform.position = target;
		else transform.localPosition = target;
		enabled = false;
	}
}
