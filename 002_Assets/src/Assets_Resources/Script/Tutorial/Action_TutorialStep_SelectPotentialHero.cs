/*
 * Points a marker at a hero with potential in the constellation hero list form. Execute polls the
 * form until it returns such a hero, and IsNext holds the step open until then. Init also logs the
 * step description through Debug.LogError.
 */
using UnityEngine;

public class Action_TutorialStep_SelectPotentialHero : ITutorialStep
{
	private bool _bError = false;

	private Action_ShowUITargetPoint _action_TargetPoint = null;

	private UIHeroManagement_ConstellationList _uiConstellationList = null;

	private GameObject _objSelectHero = null;

	public Action_TutorialStep_SelectPotentialHero()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.잠재력보유영웅선택;
	}

	public void Init(string value1, string value2)
	{
		UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("잠재력을 가지고 있는 영웅을 선택합니다."));

		_uiConstellationList = UIFormManager.Instance.FindUIForm<UIHeroManagement_ConstellationList>("HeroManagement_HeroList_Constellation");
		if (_uiConstellationList == null)
		{
			// A missing form ends the step at once through IsNext.
			_bError = true;
			return;
		}

		//잠재력을 가지고있는 영웅 리턴
		_objSelectHero = _uiConstellationList.Get_Tutorial_GetPotentialHero();
		// The marker is created once and reused if Init runs again; it is only aimed when a hero
		// object was returned.
		if (_action_TargetPoint == null)
		{
			_action_TargetPoint = UnityEngine.ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
		}

		if (_objSelectHero != null)
		{
			_action_TargetPoint.SetFindUI(_objSelectHero);
			_action_TargetPoint.PointRotate = 0f;
			_action_TargetPoint.Init();
		}
	}

	public bool Execute()
	{
		// While no hero is found, Execute asks the form again on each call and returns true
		// without running the marker.
		if (_objSelectHero == null)
		{
			_objSelectHero = _uiConstellationList.Get_Tutorial_GetPotentialHero();
			if (_objSelectHero != null)
			{
				_action_TargetPoint.SetFindUI(_objSelectHero);
				_action_TargetPoint.PointRotate = 0f;
				_action_TargetPoint.Init();
			}
			return true;
		}

		return _action_TargetPoint.Execute();
	}

	public bool IsNext()
	{
		if (_bError)
		{
			return true;
		}

		if (_objSelectHero == null)
		{
			return false;
		}

		return _action_TargetPoint.IsNext();
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("잠재력을 가지고 있는 영웅을 선택합니다.");
	}
}
