// Stand-in for NGUI's UIGrid: lays its children out in cells on Reposition, in the order its sorting gives.
using System.Collections.Generic;
using UnityEngine;

public partial class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public OnReposition onReposition;

	protected bool mReposition = false;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null) list.Add(t);
		}
		return list;
	}

	public void AddChild(Transform trans) { AddChild(trans, true); }

	public void AddChild(Transform trans, bool sort)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	protected virtual void Sort(BetterList<Transform> list) { }

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> children = GetChildList();
		BetterList<Transform> list = new BetterList<Transform>();
		for (int i = 0; i < children.Count; ++i) list.Add(children[i]);

		// Only Alphabetic sorts here: Horizontal and Vertical reach the empty Sort and keep child
		// order, while NGUI sorts them by position.
		if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
		else Sort(list);

		int x = 0;
		int y = 0;
		for (int i = 0; i < list.size; ++i)
		{
			Transform t = list[i];
			float depth = t.localPosition.z;
			// The pivot is ignored here, so cells always grow from the grid's origin, while NGUI
			// shifts them by the pivot.
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (onReposition != null) onReposition();
	}
}
