/// <summary>
/// Waits for the item-evolution cutscene to play and finish. Execute looks up the form and its
/// UIPanel and returns true until the panel is active; it then sets _bCheckStart and returns false.
/// IsNext waits for that flag and then for the panel to become inactive. A missing UIPanel flags an
/// error that ends the step.
/// </summary>
public class Action_TutorialStep_Cutscene_ItemStrength : ITutorialStep
{
	private UICutScene_ItemEvolution _ItemEvolution;
	private UIPanel _panel;
	private bool _bError;
	private bool _bCheckStart;
	public Action_TutorialStep_Cutscene_ItemStrength()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.아이템강화연출완료체크;
	}
	public void Init(string value1, string value2)
	{
		_ItemEvolution = UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution", "UI Root (2D)", TsLoadRequest.LoadType.None);
	}
	public bool Execute()
	{
		if (_ItemEvolution == null)
		{
			_ItemEvolution = UIFormManager.Instance.GetUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution", "UI Root (2D)", TsLoadRequest.LoadType.None);
			return true;
		}
		// The panel is fetched again on every call, and IsNext checks the one fetched last.
		_panel = _ItemEvolution.UIObject.GetComponent<UIPanel>();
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
		return MelreLix.StringBuilder.StringFormat("아이템강화연출완료체크", new object[0]);
	}
}
