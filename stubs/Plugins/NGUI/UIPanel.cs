// Stand-in for NGUI's UIPanel: keeps its clipping rectangle and offset and works out how far content must move to stay inside.
using UnityEngine;

public partial class UIPanel : UIRect
{
	public int depth = 0;

	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipOffset = Vector2.zero;

	// (centre x, centre y, width, height) in the panel's space
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	// World-space corners of the clipped area: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z;
			float y0 = cr.y - 0.5f * cr.w;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Vector3 origin = transform.position;
			return new Vector3[]
			{
				origin + new Vector3(x0, y0, 0f),
				origin + new Vector3(x0, y1, 0f),
				origin + new Vector3(x1, y1, 0f),
				origin + new Vector3(x1, y0, 0f),
			};
		}
	}

	public Vector2 GetViewSize()
	{
		return new Vector2(mClipRange.z, mClipRange.w);
	}

	public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float offsetX = cr.z * 0.5f;
		float offsetY = cr.w * 0.5f;
		Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY);
		Vector2 maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}

	/// <summary>
	/// Empty here; in NGUI it forces the panel's draw calls to rebuild.
	/// </summary>
	public void Refresh() { }
}
