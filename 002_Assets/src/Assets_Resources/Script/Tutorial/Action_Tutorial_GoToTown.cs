/*
 * Records the current stage name in Init and finishes once the stage name differs from it, closing
 * the tutorial touch point at that moment.
 */
using System;
using UnityEngine;
using InHouse.Framework;

public class Action_Tutorial_GoToTown : EventTriggerSystem.Action
{
    private bool _bError = false;

    private string _strCurrentStage = string.Empty;

    public Action_Tutorial_GoToTown()
    {
    }

    public override void Init()
    {
        _strCurrentStage = StageSystem.GetCurrentStageName();
    }

    public override bool Execute()
    {
        return false;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            return true;
        }

        string strStage = StageSystem.GetCurrentStageName();
        // Any change of stage counts, whichever stage is entered.
        if (strStage == _strCurrentStage)
        {
            return false;
        }

        // The touch point is closed on the poll that first sees the change.
        TutorialManager.Instance.CloseTouchPoint();
        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("튜토리얼 GoToTown - 마을이동 버튼 클릭");
    }
}
