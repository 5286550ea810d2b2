/*
 * Sets the tutorial's next-event wait flag and, in tutorial mode, asks EventManager to check for
 * the next tutorial event. SetNextEventWait is called only when no loading page exists or it is
 * inactive in the hierarchy. IsNext is always true, so the step ends right after Init.
 */
using UnityEngine;

using MelreLix;

public class Action_NextEventWait : EventTriggerSystem.Action {

	private bool _bError = false;

	public Action_NextEventWait(){}

	public override void Init() {
		TutorialManager.Instance.IsNextEventWait = true;
		if (EventManager.Instance.IsTutorial) {
			EventManager.Instance.CheckTutorialNextEvent();
		}

		UILoadingPage uiLoadingPage = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
		if (uiLoadingPage == null || uiLoadingPage.gameObject.activeInHierarchy == false ) {
			TutorialManager.Instance.SetNextEventWait();
		}
	}

	public override bool Execute()
	{
		if (_bError)
			return false;

		return false;
	}

	public override bool IsNext()
	{
		if (_bError)
			return true;

		return true;
	}
}
