/*
 * Points a marker at the UI element whose path is the leader hero's char key from the char table.
 * If the leader info or its table entry is missing, IsNext ends the step at once.
 */
using UnityEngine;

public class Action_TutorialStep_SelectLeader : ITutorialStep
{
	private bool _bError = false;

	private Action_ShowUITargetPoint action_TargetPoint;

	public Action_TutorialStep_SelectLeader()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.리더선택유도;
	}
	
	public void Init(string value1, string value2)
	{
		Teldetec.COMMON.clHeroInfo info = User.Instance.GetLeaderHeroInfo();
		if (info == null || info.Kind == 0)
		{
			_bError = true;
			return;
		}
		NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(info.Kind);
		if (charInfo == null)
		{
			_bError = true;
			return;
		}

		// A new marker is created on every Init call, targeted through the path instead of a found
		// object.
		action_TargetPoint = UnityEngine.ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
		action_TargetPoint.UITargetPath = charInfo.charKey;
		action_TargetPoint.Init();
	}

	public bool Execute()
	{
		return action_TargetPoint.Execute();
	}

	public bool IsNext()
	{
		if (_bError)
			return true;

		return action_TargetPoint.IsNext();
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("리더영웅을 선택하도록 유도합니다.");
	}
}
