// Stand-in for NGUI's UIButtonColor: the colours of a button's states, kept as given.
using UnityEngine;

public partial class UIButtonColor : UIWidgetContainer
{
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mDefaultColor = Color.white;

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set { mDefaultColor = value; }
	}

	protected bool mEnabled = true;

	public virtual bool isEnabled
	{
		// A flag in this stub; NGUI's version reads the collider.
		get { return enabled && mEnabled; }
		set { mEnabled = value; }
	}
}
