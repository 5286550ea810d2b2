using UnityEngine;

/// <summary>The area form ("AREA") of the tutorial's select-by-area step: a box drawn on the screen from the point
/// where the drag starts (the rect's x, y) to where it is now (the rect's width, height), shown while the drag runs.</summary>
public class UIArea : UIForm
{
	private UISprite _spRectBox = null;
	private Rect _rectShown = new Rect();

	public override void BindUIControls()
	{
		BindControl(ref _spRectBox, "Sprite_Area");
	}

	public void SetRectBoxShow(bool bShow)
	{
		if (_spRectBox != null)
			_spRectBox.gameObject.SetActive(bShow);
	}

	/// <summary>Puts the box between the two corners (screen points), whichever way the drag goes.</summary>
	public void RenderRect(Rect rectCorners)
	{
		float xMin = Mathf.Min(rectCorners.x, rectCorners.width);
		float xMax = Mathf.Max(rectCorners.x, rectCorners.width);
		float yMin = Mathf.Min(rectCorners.y, rectCorners.height);
		float yMax = Mathf.Max(rectCorners.y, rectCorners.height);
		_rectShown = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);

		if (_spRectBox != null)
		{
			_spRectBox.transform.localPosition = new Vector3(_rectShown.center.x, _rectShown.center.y, 0f);
			_spRectBox.width = (int)_rectShown.width;
			_spRectBox.height = (int)_rectShown.height;
		}
	}
}
