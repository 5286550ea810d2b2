/*
 * A one-shot step: Init fires the game_enter placement event and runs the package popup handling
 * for the close location, and IsNext then ends the step on its first check.
 */
using UnityEngine;

public class Action_TutorialStep_ShowAttendance : ITutorialStep
{
	public Action_TutorialStep_ShowAttendance()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.출석이벤트_UI표시;
	}

	public void Init(string value1, string value2)
	{
		//FiveRocks
		foundation.NrTSingleton<FiveRocksEventManager>.Instance.Placement("game_enter");

		// 패키지 구매창 위치 처리
		PackagePopupManager.Instance.Process_PopupView(Teldetec.COMMON.ePOPUP_VIEW_LOCATION.PVL_CLOSE, true);
	}

	public bool Execute()
	{
		return false;
	}

	public bool IsNext()
	{
		return true;
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("출석 이벤트 UI 를 화면에 띄웁니다..");
	}
}
