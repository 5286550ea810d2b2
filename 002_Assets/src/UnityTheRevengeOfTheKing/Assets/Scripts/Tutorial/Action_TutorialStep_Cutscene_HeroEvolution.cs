/*
 * Waits for the hero-evolution cutscene form to appear and then disappear. Execute refetches the
 * form while it is null and returns true until it is visible; it then sets _bCheckStart and
 * returns false. IsNext finishes once that flag is set and the form is hidden again.
 */
using UnityEngine;

public class Action_TutorialStep_Cutscene_HeroEvolution : ITutorialStep
{
	private UICutScene_HeroEvolution _HeroEvolution;
	private bool _bError;
	private bool _bCheckStart;
	public Action_TutorialStep_Cutscene_HeroEvolution()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.영웅진화연출완료체크;
	}
	public void Init(string value1, string value2)
	{
		_HeroEvolution = UIFormManager.Instance.GetUIForm<UICutScene_HeroEvolution>("Lobby_Direct_HeroEvolution", "UI Root (2D)", TsLoadRequest.LoadType.None);
		_bError = false;
		_bCheckStart = false;
	}
	public bool Execute()
	{
		if (_HeroEvolution == null)
		{
			_HeroEvolution = UIFormManager.Instance.GetUIForm<UICutScene_HeroEvolution>("Lobby_Direct_HeroEvolution", "UI Root (2D)", TsLoadRequest.LoadType.None);
			return true;
		}
		// While the form is not yet visible, returning here keeps _bCheckStart false, so IsNext
		// cannot finish before the cutscene has been shown.
		if (!_HeroEvolution.Visible)
		{
			return true;
		}
		_bCheckStart = true;
		return false;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			Debug.LogError("Action_TutorialStep_Cutscene_HeroEvolution - IsNext Error");
			return true;
		}
		if (!_bCheckStart)
		{
			return false;
		}
		if (!_HeroEvolution.Visible)
		{
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("영웅고용연출완료체크", new object[0]);
	}
}
