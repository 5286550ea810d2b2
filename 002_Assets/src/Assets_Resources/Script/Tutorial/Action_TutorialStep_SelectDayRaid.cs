/*
 * Guides the player to the raid button that the day select form reports as active, by pointing a
 * marker at it. Init checks that the form is found and visible and that it has an active button.
 * Any failure records a message that IsNext logs before ending the step. Otherwise Execute
 * forwards to the marker and IsNext ends the step once the marker is done.
 */
using UnityEngine;

public class Action_TutorialStep_SelectDayRaid : ITutorialStep
{
    private bool _bError = false;

    private Action_ShowUITargetPoint _action = null;

    private GameObject _selectRaid = null;

    /// <summary>
    /// Reason for the failure, logged by IsNext.
    /// </summary>
    private string _strError = string.Empty;

    public Action_TutorialStep_SelectDayRaid()
    {
    }

    public eTutorialStep GetStepID()
    {
        return eTutorialStep.요일레이드선택;
    }

    public void Init(string value1, string value2)
    {
        UIRaid_DaySelect uiDaySelect = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
        if (uiDaySelect == null || uiDaySelect.Visible == false)
        {
            _bError = true;
            _strError = "UIRaid_DaySelect is Null or Disable";
            return;
        }

        UIButton uiButton = uiDaySelect.GetActiveRaidButton();
        if (uiButton == null || uiButton.gameObject == null)
        {
            _bError = true;
            _strError = "Raid Enter Button is Null";
            return;
        }
        _selectRaid = uiButton.gameObject;

        if (_action == null)
        {
            _action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
        }

        _action.SetFindUI(_selectRaid);
        _action.PointRotate = 0f;
        _action.Init();
    }

    public bool Execute()
    {
        bool bNext = true;

        // On error the marker is skipped; with no marker at all, Execute returns true.
        if (_bError)
        {
            return false;
        }

        if (_action != null)
        {
            bNext = _action.Execute();
        }

        return bNext;
    }

    public bool IsNext()
    {
        if (_bError)
        {
            UnityEngine.Debug.LogError(_strError);
            return true;
        }

        if (_action == null)
        {
            return false;
        }

        // The marker is dropped once it finishes, so any later IsNext call returns false.
        if (_action.IsNext())
        {
            _action = null;
            return true;
        }

        return false;
    }

    public string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("요일레이드중 선택가능한 레이드를 선택유도");
    }
}
