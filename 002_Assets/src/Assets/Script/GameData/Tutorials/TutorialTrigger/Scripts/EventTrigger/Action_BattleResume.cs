/*
 * Undoes Action_BattlePause: resumes battle play, turns the event camera off when the pause had
 * switched it on, and restores the backed-up tutorial UI state.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;

public class Action_BattleResume : Action
{
    #region EventTrigger override
    public override void Init()
    {
        ActorManager.Instance.ResumeGame();

        // This check must come before RestoreActiveUI. The ACTIVE_UI flag set during the pause is
        // still visible here, and the restore could replace it.
        if( TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_UI) == false)
        {
            EventManager.Instance.SetEventCamera(false);
        }

        TutorialManager.Instance.RestoreActiveUI();
    }

    public override bool Execute()
    {
        return false;
    }
	
	public override bool IsNext()
	{
		return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("전투 플레이를 다시 한다.");
    }
    #endregion
}
