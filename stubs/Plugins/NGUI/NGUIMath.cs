// Stand-in for NGUI's NGUIMath: bounds of widgets and keeping a rectangle inside an area.
using UnityEngine;

public static partial class NGUIMath
{
	// Bounds of the widgets under content, in the space of relativeTo (positions only; no rotation or scale).
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		if (widgets == null || widgets.Length == 0)
		{
			// With no widgets this stub centres zero-size bounds on content's offset, while NGUI's
			// gives zero bounds at the origin.
			return new Bounds(content.position - relativeTo.position, Vector3.zero);
		}

		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			Vector3 at = w.transform.position - relativeTo.position;
			Vector4 d = w.drawingDimensions;
			vMin = Vector3.Min(vMin, new Vector3(at.x + d.x, at.y + d.y, at.z));
			vMax = Vector3.Max(vMax, new Vector3(at.x + d.z, at.y + d.w, at.z));
		}
		return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
	}

	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x;
		float contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x;
		float areaY = maxArea.y - minArea.y;

		if (contentX > areaX)
		{
			float diff = contentX - areaX;
			minArea.x -= diff;
			maxArea.x += diff;
		}
		if (contentY > areaY)
		{
			float diff = contentY - areaY;
			minArea.y -= diff;
			maxArea.y += diff;
		}

		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}
