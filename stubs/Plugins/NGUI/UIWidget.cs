// Stand-in for NGUI's UIWidget: size, pivot, depth and colour of a drawn element, kept as given.
using UnityEngine;

public partial class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;
	protected Material mMat;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; mAlpha = value.a; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; mAlpha = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		// This only stores the pivot, while NGUI's setter also shifts the widget so it stays where
		// it was on screen.
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	Vector2 pivotOffset
	{
		get
		{
			float x = 0.5f, y = 0.5f;
			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) x = 0f;
			else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) x = 1f;
			if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) y = 1f;
			else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) y = 0f;
			return new Vector2(x, y);
		}
	}

	// Local rectangle of the widget as (left, bottom, right, top).
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// Empty here, while NGUI's snaps the widget's position and size to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}
