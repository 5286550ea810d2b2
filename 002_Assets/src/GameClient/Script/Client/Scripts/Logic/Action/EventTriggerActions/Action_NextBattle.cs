/*
 * Starts or ends a tutorial battle change in Init, depending on IsStart. IsNext returns false
 * while TutorialManager.IsBattleChange is still true.
 */
using UnityEngine;

using MelreLix;

public class Action_NextBattle : EventTriggerSystem.Action {

	public bool IsStart = true;

	public Action_NextBattle()
	{ }

	public override void Init()
	{
		if (IsStart)
		{
			TutorialManager.Instance.BattleChange_Start();
		}
		else
		{
			TutorialManager.Instance.BattleChange_End();
		}
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		if (TutorialManager.Instance.IsBattleChange) {
			return false;
		}

		return true;
	}

	public override string GetComment() { return StringBuilder.StringFormat("다음 Wave 로 이동(Tutorial)"); }

}
