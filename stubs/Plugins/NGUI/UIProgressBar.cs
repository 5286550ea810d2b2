// Stand-in for NGUI's UIProgressBar: keeps a 0..1 value and runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected float mValue = 1f;
	protected float mAlpha = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	// Redraws the bar at its value (nothing is drawn here).
	public virtual void ForceUpdate() { }
}
