/// <summary>
/// Waits for the hero-mix cutscene to play and then finish. Execute fetches the form and its
/// UIPanel on each call and returns true until the panel is active; it then sets _bCheckStart and
/// returns false. IsNext waits for that flag and then for the panel to go inactive, so a cutscene
/// that never starts keeps the step waiting.
/// </summary>
public class Action_TutorialStep_Cutscene_HeroCompose : ITutorialStep
{
	private UICutScene_HeroMix _HeroCompose;
	private UIPanel _panel;
	private bool _bError;
	private bool _bCheckStart;
	public Action_TutorialStep_Cutscene_HeroCompose()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.영웅합성연출완료체크;
	}
	public void Init(string value1, string value2)
	{
		_HeroCompose = UIFormManager.Instance.GetUIForm<UICutScene_HeroMix>("Lobby_Direct_HeroMix", "UI Root (2D)", TsLoadRequest.LoadType.None);
	}
	public bool Execute()
	{
		if (_HeroCompose == null)
		{
			_HeroCompose = UIFormManager.Instance.GetUIForm<UICutScene_HeroMix>("Lobby_Direct_HeroMix", "UI Root (2D)", TsLoadRequest.LoadType.None);
			return true;
		}
		_panel = _HeroCompose.UIObject.GetComponent<UIPanel>();
		// A form without a UIPanel flags an error, which makes IsNext end the step at once.
		if (_panel == null)
		{
			_bError = true;
		}
		else if (NGUITools.GetActive(_panel.gameObject))
		{
			_bCheckStart = true;
		}
		else
		{
			return true;
		}
		return false;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}
		if (!_bCheckStart)
		{
			return false;
		}
		if (!NGUITools.GetActive(_panel.gameObject))
		{
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("영웅합성연출완료체크", new object[0]);
	}
}
