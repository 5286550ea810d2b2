/*
 * Waits for the tutorial movie on the "Battle_Movie" form to stop playing. IsNext reports done
 * once IsPlayMovie is false, and Execute does nothing.
 */
using UnityEngine;

public class Action_TutorialStep_CheckFinishMovie : ITutorialStep
{
	private bool _bError;
	private UIMovie _uiMovie;
	public Action_TutorialStep_CheckFinishMovie()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.동영상재생종료확인;
	}
	public void Init(string value1, string value2)
	{
		_uiMovie = UIFormManager.Instance.FindUIForm<UIMovie>("Battle_Movie");
		if (_uiMovie == null)
		{
			Debug.LogError("Action_TutorialStep_CheckFinishMovie - UIMovie is null");
			// If the form is missing, IsNext returns true at once, so the step ends without
			// reading the null form.
			_bError = true;
			return;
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
		return !_uiMovie.IsPlayMovie;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("튜토리얼 영상 재생 중인지 확인.", new object[0]);
	}
}
