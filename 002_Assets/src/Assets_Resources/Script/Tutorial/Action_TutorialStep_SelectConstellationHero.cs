/*
 * Points a tutorial marker at the hero that the constellation hero list form offers and waits for
 * the marker action to finish. Init finds the form and asks it for the hero. If none is there yet,
 * Execute keeps asking on each call and sets up the marker once a hero appears, while IsNext holds
 * the step open until then.
 */
using UnityEngine;

public class Action_TutorialStep_SelectConstellationHero : ITutorialStep
{
    /// <summary>
    /// Set only when the list form is missing; IsNext then ends the step at once.
    /// </summary>
    private bool _bError = false;

    private Action_ShowUITargetPoint _action_TargetPoint = null;

    private UIHeroManagement_ConstellationList _uiConstellationList = null;

    private GameObject _objSelectHero = null;

    public Action_TutorialStep_SelectConstellationHero()
    {
    }

    public eTutorialStep GetStepID()
    {
        return eTutorialStep.별자리4성영웅선택;
    }

    public void Init(string value1, string value2)
    {
        _uiConstellationList = UIFormManager.Instance.FindUIForm<UIHeroManagement_ConstellationList>("HeroManagement_HeroList_Constellation");
        if (_uiConstellationList == null)
        {
            _bError = true;
            return;
        }

        _objSelectHero = _uiConstellationList.Get_Tutorial_GetConstellationHero();
        // The marker is created once and reused if Init runs again.
        if (_action_TargetPoint == null)
        {
            _action_TargetPoint = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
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
        // Until a hero object exists, Execute polls the form again on each call and returns true
        // without running the marker.
        if (_objSelectHero == null)
        {
            _objSelectHero = _uiConstellationList.Get_Tutorial_GetConstellationHero();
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
        return MelreLix.StringBuilder.StringFormat("별자리 사용이 가능한 영웅중 하나를 선택합니다.");
    }
}
