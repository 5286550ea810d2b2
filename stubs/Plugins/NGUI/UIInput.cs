// Stand-in for NGUI's UIInput: a text field that keeps its value, shows it on its label and runs onChange/onSubmit.
using System.Collections.Generic;
using UnityEngine;

public partial class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	public static UIInput current;

	UILabel mLabel;
	// As NGUI's UIInput.Init does: with none set, the input shows its text on the label under it.
	public UILabel label
	{
		get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(); return mLabel; }
		set { mLabel = value; }
	}
	public KeyboardType keyboardType = KeyboardType.Default;
	public int characterLimit = 0;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";
	bool mSelected = false;

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			if (string.IsNullOrEmpty(mValue) && label != null) label.text = value;
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? "";
			if (characterLimit > 0 && text.Length > characterLimit) text = text.Substring(0, characterLimit);
			if (mValue == text) return;
			mValue = text;
			if (label != null) label.text = string.IsNullOrEmpty(text) ? mDefaultText : text;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public bool isSelected
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	public void Submit()
	{
		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onSubmit);
			current = null;
		}
	}
}
