using foundation;
using UnityEngine;

/// <summary>The slide that tells an achievement is done ("Complete_Slide"): the title of the last one completed and,
/// when more were completed at once, how many. It slides out and hides itself after a while.</summary>
public class UIAchievementFinish_Notify : UIForm
{
	public const float SHOW_TIME = 3f;

	private UILabel _lbTitle = null;
	private UILabel _lbCount = null;
	private float _fHideTime = 0f;

	public override void BindUIControls()
	{
		BindControl(ref _lbTitle, "Label_Title");
		BindControl(ref _lbCount, "Label_Count");
	}

	public void SetCompleteInfoAndStart(NrAchieve_Detail kDetail, int i32CompleteCount)
	{
		if (kDetail == null)
			return;
		if (_lbTitle != null)
			_lbTitle.text = NrTSingleton<TableText>.Instance.GetText(kDetail.TextType, kDetail.TitleKey);
		if (_lbCount != null)
			_lbCount.text = i32CompleteCount > 1 ? "+" + (i32CompleteCount - 1) : string.Empty;
		_fHideTime = Time.time + SHOW_TIME;
	}

	// An expedition is over: the slide tells it (the interface text of an expedition waiting for its reward).
	public void SetCompleteExpedition()
	{
		if (_lbTitle != null)
			_lbTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1224");
		if (_lbCount != null)
			_lbCount.text = string.Empty;
		_fHideTime = Time.time + SHOW_TIME;
	}

	void Update()
	{
		if (_fHideTime > 0f && Time.time >= _fHideTime)
		{
			_fHideTime = 0f;
			Close();
		}
	}
}
