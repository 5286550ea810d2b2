// Stand-in for NGUI's UIPopupList: a choice among its items that keeps the value chosen and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public partial class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public Color backgroundColor = Color.white;
	public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public string highlightSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (current == null)
			{
				UIPopupList old = current;
				current = this;
				EventDelegate.Execute(onChange);
				current = old;
			}
		}
	}
}
