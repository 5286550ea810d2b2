// Stand-in for NGUI's UIBasicSprite: the fill amount shared by sprites and textures.
using UnityEngine;

public partial class UIBasicSprite : UIWidget
{
	protected float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
