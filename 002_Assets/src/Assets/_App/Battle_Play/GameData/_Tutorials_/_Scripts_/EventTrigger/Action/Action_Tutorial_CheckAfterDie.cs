/*
 * Waits until TutorialManager reports the given after-die group index, then clears it and lets the
 * trigger continue. Init and Execute do no work here.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;

public class Action_CheckAfterDie : Action
{
//------------------------------------------
    public int GroupIndex = 0;

    // Process Flag
    //------------------------------------------
    private bool _bError = false;

    #region EventTrigger override
    public override void Init()
    {
    }

    public override bool Execute()
    {
        if (_bError == true)
            return false;

        return false;
    }

    public override bool IsNext()
    {
        if (_bError == true)
        {
            return true;
        }

        // A match consumes the value by setting it back to 0, so a later check waits for the index
        // to be reported again. Because 0 is the cleared value, a GroupIndex of 0 matches whenever
        // nothing is pending.
        if( TutorialManager.Instance.AterDie_GroupIndex == GroupIndex)
        {
            TutorialManager.Instance.AterDie_GroupIndex = 0;
            return true;
        }

        return false;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("생성되는 몬스터가 AfterDie 타입으로 생성되는지 확인.");
    }
    #endregion // EventTrigger override
}
