/*
 * Pauses battle play and sets up the tutorial UI and event camera for a scripted pause. The
 * current active-UI state is backed up so Action_BattleResume can put it back.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;

public class Action_BattlePause : Action
{
    #region EventTrigger override
    public override void Init()
    {
        ActorManager.Instance.PauseGame();
        TutorialManager.Instance.BackupActiveUI();
        TutorialManager.Instance.RemoveActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);

        // If the event camera was already on, the ACTIVE_UI flag is set. This records that the
        // pause did not switch the camera on itself, and Action_BattleResume reads that flag
        // before it decides whether to turn the camera off.
        if( EventManager.Instance.GetEventCameraState() == false)
        {
            EventManager.Instance.SetEventCamera(true);
        }
        else
        {
            TutorialManager.Instance.SetActiveUI(TUTORIAL_ACTIVE.ACTIVE_UI);
        }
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
        return MelreLix.StringBuilder.StringFormat("전투 플레이를 일시 정지 한다.");
    }
    #endregion


}
