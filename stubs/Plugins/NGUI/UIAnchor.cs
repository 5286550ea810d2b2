// Stand-in for NGUI's UIAnchor: pins an object to a screen side; the scripts turn it on and off, and as NGUI's
// it turns itself off after its first update when it runs only once (its default).
using UnityEngine;

public partial class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = true;

	void Update()
	{
		if (runOnlyOnce)
			enabled = false;
	}
}
