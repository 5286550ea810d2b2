/// <summary>
/// One step of a tutorial. TutorialManager.Initialize finds every class of the assembly that implements it
/// and keeps one instance per eTutorialStep; a step is started with Init, run each frame with Execute
/// (false: it failed) until IsNext says the tutorial may go on.
/// </summary>
public interface ITutorialStep
{
	eTutorialStep GetStepID();
	void Init(string value1, string value2);
	bool Execute();
	bool IsNext();
	string GetComment();
}
