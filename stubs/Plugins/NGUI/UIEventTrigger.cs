// Stand-in for NGUI's UIEventTrigger: lists of EventDelegates run on an object's events.
using System.Collections.Generic;
using UnityEngine;

public partial class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnDragOver(GameObject go) { Fire(onDragOver); }
	void OnDragOut(GameObject go) { Fire(onDragOut); }
}
