/*
 * Freezes one actor by setting its animation speed to 0, then finishes at once. ActorKind 0
 * targets the focused actor; any other value uses GetActor_Kind.
 */
using UnityEngine;

using MelreLix;

public class Action_PauseTargetActor : EventTriggerSystem.Action {

	public int ActorKind;
	
	public Action_PauseTargetActor()
	{ }

	public override void Init()
	{
		Actor actor = null;
		if (ActorKind == 0) {
			actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		}
		else {
			actor = ActorManager.Instance.GetActor_Kind(ActorKind);
		}

		if (actor != null) {
			actor.SetAnimationSpeed(0);
		}
		else {
			// When no actor is found, the step only logs and still completes.
			Debug.Log("actor is null");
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

	public override string GetComment() { return StringBuilder.StringFormat("한 종류의 케릭터를 멈춘다."); }

}
