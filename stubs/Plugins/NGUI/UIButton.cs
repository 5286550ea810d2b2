// Stand-in for NGUI's UIButton: keeps its sprites and enabled state; OnClick runs its onClick list.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public override bool isEnabled
	{
		get { return base.isEnabled; }
		set
		{
			base.isEnabled = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(normalSprite) && !string.IsNullOrEmpty(disabledSprite))
				sprite.spriteName = value ? normalSprite : disabledSprite;
		}
	}

	// What NGUI's event camera calls when the button is tapped.
	public void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
