/// <summary>
/// Tracks the battle get-out command form. If it is visible at Init, or becomes visible during
/// Execute, _isProblem latches true. IsNext completes only after the form has been seen and then
/// hidden again. Execute returns true until the latch is set.
/// </summary>
public class Action_TutorialStep_CheckProblem : ITutorialStep
{
	private bool _bError;
	private UIBattleGetOutCommand _uiGetOutCommand;
	private bool _isProblem;
	public Action_TutorialStep_CheckProblem()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.상태이상체크;
	}
	public void Init(string value1, string value2)
	{
		_uiGetOutCommand = UIFormManager.Instance.GetUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (_uiGetOutCommand.Visible)
		{
			_isProblem = true;
		}
	}
	public bool Execute()
	{
		if (_isProblem)
		{
			return false;
		}
		if (_uiGetOutCommand.Visible)
		{
			_isProblem = true;
		}
		return true;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}
		if (_isProblem && !_uiGetOutCommand.Visible)
		{
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("상태이상을 벗어났는지 확인.", new object[0]);
	}
}
