// Stand-in for NGUI's UIScrollView: a panel's content moved by drag amount, keeping its settings and scroll bars in step.
using UnityEngine;

public partial class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragFinished;

	protected float mDragX = 0f;
	protected float mDragY = 0f;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	/// <summary>
	/// Only the clamped amounts and the vertical bar change here, while NGUI also moves the panel's
	/// content to match.
	/// </summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragX = Mathf.Clamp01(x);
		mDragY = Mathf.Clamp01(y);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		UpdateScrollbars(true);
	}

	public void UpdatePosition() { }

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (verticalScrollBar != null) verticalScrollBar.value = mDragY;
	}
}
