using System.Collections.Generic;
using UnityEngine;

// Shows short notices (server notices, warnings) on the notice lines of the notify form,
// each for a while; the newest replaces the oldest when all lines are busy.
public class UINoticeMessageManager
{
	public const float DefaultShowTime = 2.5f;

	static UINoticeMessageManager s_instance;

	List<UINoticeMessage> _lines = new List<UINoticeMessage>();
	int _next;
	string _lastNotice = string.Empty;

	public static UINoticeMessageManager Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new UINoticeMessageManager();
			return s_instance;
		}
	}

	public string LastNotice { get { return _lastNotice; } }

	// Takes the notice lines of the notify form ("NotifyMessage1" to "NotifyMessage3").
	public void SetNotifyMessage()
	{
		_lines.Clear();
		_next = 0;
		for (int i = 1; i <= 3; ++i)
		{
			GameObject go = GameObject.Find("NotifyMessage" + i);
			UINoticeMessage line = go == null ? null : go.GetComponent<UINoticeMessage>();
			if (line != null)
				_lines.Add(line);
		}
	}

	public void SetNotify(string text, float showTime = DefaultShowTime, float fPosY = 0f)
	{
		_lastNotice = text;
		Debug.Log("[Notice] " + text);
		if (_lines.Count == 0)
			return;

		UINoticeMessage line = null;
		for (int i = 0; i < _lines.Count; ++i)
		{
			if (!_lines[i].gameObject.activeSelf)
			{
				line = _lines[i];
				break;
			}
		}
		if (line == null)
		{
			line = _lines[_next];
			_next = (_next + 1) % _lines.Count;
		}
		line.SetNotice(text, showTime, fPosY);
	}
}
