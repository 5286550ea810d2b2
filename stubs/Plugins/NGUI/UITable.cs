// Stand-in for NGUI's UITable: stacks its children in columns on Reposition.
using System.Collections.Generic;
using UnityEngine;

public partial class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public float cellWidth = 100f;
	public float cellHeight = 100f;
	public OnReposition onReposition;

	protected bool mReposition = false;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(x * (cellWidth + padding.x), -y * (cellHeight + padding.y), t.localPosition.z);
			if (columns > 0 && ++x >= columns) { x = 0; ++y; }
			else if (columns <= 0) ++y;
		}
		if (onReposition != null) onReposition();
	}
}
