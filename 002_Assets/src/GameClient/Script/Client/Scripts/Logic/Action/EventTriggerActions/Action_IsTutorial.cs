/*
 * Copies isTutorial into ActorManager.IsTutorial in Init and finishes at once, because IsNext
 * always returns true.
 */
using UnityEngine;

using MelreLix;

public class Action_IsTutorial : EventTriggerSystem.Action {

	public bool isTutorial;

	public Action_IsTutorial()
	{ }

	public override void Init()
	{
		ActorManager.Instance.IsTutorial = isTutorial;
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		return true;
	}

	public override string GetComment() { return StringBuilder.StringFormat("튜터리얼용 로딩을 할 것인가 말것인가 확인합니다."); }

}
