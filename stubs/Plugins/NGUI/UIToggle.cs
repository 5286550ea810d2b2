// Stand-in for NGUI's UIToggle: keeps its checked state, unchecks the others of its group, and runs onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public partial class UIToggle : UIWidgetContainer
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		// A toggle in a group can be unchecked directly here, while NGUI allows that only when
		// optionCanBeNone is set.
		set { Set(value); }
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Set(bool state)
	{
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			for (int i = 0; i < list.size; ++i)
			{
				UIToggle other = list[i];
				if (other != this && other.group == group) other.Set(false);
			}
		}

		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
