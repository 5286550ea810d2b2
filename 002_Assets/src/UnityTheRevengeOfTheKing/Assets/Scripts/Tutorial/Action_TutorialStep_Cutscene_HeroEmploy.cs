/*
 * Waits for the hero-hire cutscene form to become visible and then hidden. Execute refetches the
 * form while it is null and returns true until the form is visible; it then sets _bCheckStart and
 * returns false. IsNext returns true only after that flag is set and the form is no longer
 * visible.
 */
using UnityEngine;

public class Action_TutorialStep_Cutscene_HeroEmploy : ITutorialStep
{
	private UICutScene_HeroHire _HeroEmploy;
	private bool _bError;
	private bool _bCheckStart;
	public Action_TutorialStep_Cutscene_HeroEmploy()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.영웅고용연출완료체크;
	}
	public void Init(string value1, string value2)
	{
		_HeroEmploy = UIFormManager.Instance.GetUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire", "UI Root (2D)", TsLoadRequest.LoadType.None);
		// Both flags are reset so a reused instance starts a fresh wait.
		_bError = false;
		_bCheckStart = false;
	}
	public bool Execute()
	{
		if (_HeroEmploy == null)
		{
			_HeroEmploy = UIFormManager.Instance.GetUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire", "UI Root (2D)", TsLoadRequest.LoadType.None);
			return true;
		}
		if (!_HeroEmploy.Visible)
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
			Debug.LogError("Action_TutorialStep_Cutscene_HeroEmploy - IsNext Error");
			return true;
		}
		if (!_bCheckStart)
		{
			return false;
		}
		if (!_HeroEmploy.Visible)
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
