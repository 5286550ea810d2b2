using UnityEngine;

// Sits on a talk label ("Label_Talk" of the hero message boxes) and shows a message on the UILabel of
// the same object; the label's own encoding draws the marks of the message.
public class ImageTextForUILabel : MonoBehaviour
{
	private UILabel _label;

	public void SetMessage(string message)
	{
		if (_label == null)
			_label = GetComponent<UILabel>();
		if (_label != null)
			_label.text = message;
	}
}
