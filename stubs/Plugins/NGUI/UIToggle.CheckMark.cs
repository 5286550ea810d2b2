// Stand-in for NGUI's UIToggle: a toggle made from a blank placeholder gets the check mark sprite that its prefab wires in.
using UnityEngine;

public partial class UIToggle
{
	void Awake()
	{
		if (activeSprite != null) return;
		Transform mark = transform.Find("Checkmark");
		if (mark != null) activeSprite = mark.GetComponent<UISprite>();
	}
}
