/// <summary>The trigger action of a tutorial: runs the tutorial step named in the trigger file (the ITutorialStep
/// that TutorialManager keeps for it) with the step's two values, until the step lets the trigger go on.</summary>
public class Action_TutorialStep : EventTriggerSystem.Action
{
	public eTutorialStep Step;
	public string Value1 = string.Empty;
	public string Value2 = string.Empty;

	ITutorialStep _step;

	public override void Init()
	{
		_step = TutorialManager.Instance.GetTutorialStep(Step);
		if (_step != null)
			_step.Init(Value1, Value2);
	}

	public override bool Execute()
	{
		return _step != null && _step.Execute();
	}

	public override bool IsNext()
	{
		return _step == null || _step.IsNext();
	}

	public override string GetComment()
	{
		return _step != null ? _step.GetComment() : Step.ToString();
	}
}
