// Stand-in for NGUI's UIEventTrigger: lists of EventDelegates run on an object's events.
using System.Collections.Generic;
using UnityEngine;

public partial class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onSelect = new List<EventDelegate>();
	public List<EventDelegate> onDeselect = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	void Fire(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(list);
		current = null;
	}

	void OnClick() { Fire(onClick); }
	void OnDoubleClick() { Fire(onDoubleClick); }
	void OnPress(bool pressed) { Fire(pressed ? onPress : onRelease); }
	void OnHover(bool isOver) { Fire(isOver ? onHoverOver : onHoverOut); }
	void OnSelect(bool selected) { Fire(selected ? onSelect : onDeselect); }
	void OnDragStart() { Fire(onDragStart); }
	void OnDragEnd() { Fire(onDragEnd); }
	void OnDragOver(GameObject go) { Fire(onDragOver); }
	void OnDragOut(GameObject go) { Fire(onDragOut); }
	void OnDrag(Vector2 delta) { Fire(onDrag); }
}
