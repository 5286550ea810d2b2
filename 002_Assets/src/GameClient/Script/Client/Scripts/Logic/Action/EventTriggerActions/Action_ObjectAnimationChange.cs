/*
 * Finds the object named ParentObjectName and plays AnimationClipName on the Animator of each
 * direct child, then finishes at once. When the object is missing, nothing is played.
 */
using UnityEngine;

using MelreLix;

public class Action_ObjectAnimationChange : EventTriggerSystem.Action {

	public string ParentObjectName = string.Empty;
	public string AnimationClipName = string.Empty;

	public Action_ObjectAnimationChange()
	{ }

	public override void Init()
	{
		GameObject go = GameObject.Find(ParentObjectName);
		if (go == null)
			return;
		Transform tParent = go.transform;

		var childCount = tParent.childCount;
		for (int i = 0; i < childCount; i++)
		{
			// Children without an Animator are skipped, and grandchildren are never searched.
			Animator animator = tParent.GetChild(i).gameObject.GetComponent<Animator>();
			if (animator)
			{
				animator.Play(AnimationClipName);
			}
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

	public override string GetComment() { return StringBuilder.StringFormat("게임 오브젝트를 찾아서 에니메이션을 변경합니다."); }

}
