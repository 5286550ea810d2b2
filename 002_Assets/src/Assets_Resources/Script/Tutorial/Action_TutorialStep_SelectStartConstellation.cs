/*
 * Points a marker at the start point of the constellation form and ends when the marker is done.
 * Init needs the form to be active in the hierarchy and to return a start object; otherwise IsNext
 * ends the step at once.
 */
using UnityEngine;

public class Action_TutorialStep_SelectStartConstellation : ITutorialStep
{
	private bool _bError = false;

	private Action_ShowUITargetPoint _action_TargetPoint = null;

	public Action_TutorialStep_SelectStartConstellation()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.별자리스타트포인트선택;
	}

	public void Init(string value1, string value2)
	{
		// Writes the step name through Debug.LogError on each Init call.
		UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("별자리스타트포인트선택."));

		UIHeroManagement_Constellation uiConstellation = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
		if (uiConstellation == null || uiConstellation.gameObject.activeInHierarchy == false)
		{
			_bError = true;
			return;
		}

		GameObject objStartConstellation = uiConstellation.GetStartConstellation();
		if (objStartConstellation == null)
		{
			_bError = true;
			return;
		}


		// The marker is kept across repeated Init calls and retargeted each time.
		if (_action_TargetPoint == null)
		{
			_action_TargetPoint = UnityEngine.ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
		}

		_action_TargetPoint.SetFindUI(objStartConstellation);
		_action_TargetPoint.PointRotate = 0f;
		_action_TargetPoint.Init();
	}

	public bool Execute()
	{
		return _action_TargetPoint.Execute();
	}

	public bool IsNext()
	{
		if (_bError)
			return true;

		return _action_TargetPoint.IsNext();
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("별자리 스킬중 시작 별자리를 선택합니다.");
	}
}
