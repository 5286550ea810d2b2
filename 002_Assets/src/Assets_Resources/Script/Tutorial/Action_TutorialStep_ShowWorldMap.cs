/// <summary>
/// Gets the lobby map form under the 2D UI root in Init and ends once that form's exit button is
/// active, switching the event camera on at that moment. A missing form ends the step at once.
/// </summary>
public class Action_TutorialStep_ShowWorldMap : ITutorialStep
{
	private UILobbyMap _uiLobbyMap = null;

	private bool _bError = false;

	public Action_TutorialStep_ShowWorldMap()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.로비에서전체맵을본다;
	}

	public void Init(string value1, string value2)
	{
		_uiLobbyMap = UIFormManager.Instance.GetUIForm<UILobbyMap>("Lobby_LobbyMap", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (_uiLobbyMap == null)
		{
			_bError = true;
		}
	}

	public bool Execute()
	{
		return false;
	}

	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}

		// Polled on each check; the step stays open while the exit button is inactive.
		if (NGUITools.GetActive(_uiLobbyMap.ButtonExit.gameObject))
		{
			EventManager.Instance.SetEventCamera(true);
			return true;
		}

		return false;
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("로비에서전체맵을본다");
	}
}
