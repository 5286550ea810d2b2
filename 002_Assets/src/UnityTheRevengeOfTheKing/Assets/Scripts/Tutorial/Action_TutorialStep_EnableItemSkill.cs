/*
 * Lets the player use the first item skill in battle. Init opens "Battle_Main", sets
 * UnConditionalUseItemSkill on the tutorial manager, and points an Action_ShowUITargetPoint at the
 * first user skill icon's button. Execute and IsNext forward to that pointer.
 */
using UnityEngine;

public class Action_TutorialStep_EnableItemSkill : ITutorialStep
{
	private bool _bError;
	private Action_ShowUITargetPoint _action;
	private string _strError = string.Empty;
	private bool _PrevActiveBattleMove = true;
	public Action_TutorialStep_EnableItemSkill()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.전투중아이템사용가능설정;
	}
	public void Init(string value1, string value2)
	{
		UIBattle_Main battleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// If battle movement was off, it is switched on for this step, and _PrevActiveBattleMove
		// records that so IsNext removes it again only in that case.
		if (!TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE))
		{
			_PrevActiveBattleMove = false;
			TutorialManager.Instance.SetActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);
		}
		// These three checks guard the icon list, its first entry and its button. Any failure
		// stores a message that IsNext logs before ending the step.
		if (battleMain.UserSkillIcons.Count == 0)
		{
			_bError = true;
			_strError = "User Skill Icon is zero !!!!";
			return;
		}
		if (battleMain.UserSkillIcons[0] == null)
		{
			_bError = true;
			_strError = "User Skill Icon[0] is Null !!!!";
			return;
		}
		if (battleMain.UserSkillIcons[0].ButtonIcon == null)
		{
			_bError = true;
			_strError = "User Skill Icon[0].ButtonIcon is Null !!!!";
			return;
		}
		TutorialManager.Instance.UnConditionalUseItemSkill = true;
		_action = ScriptableObject.CreateInstance<Action_ShowUITargetPoint>();
		_action.SetFindUI(battleMain.UserSkillIcons[0].ButtonIcon.gameObject);
		_action.PointRotate = 0f;
		_action.Init();
	}
	public bool Execute()
	{
		bool result = _action.Execute();
		return result;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			Debug.LogError(MelreLix.StringBuilder.StringFormat("Action_TutorialStep_EnableItemSkill Error - {0}", new object[]
			{
				_strError
			}));
			return true;
		}
		if (_action.IsNext())
		{
			if (!_PrevActiveBattleMove)
			{
				TutorialManager.Instance.RemoveActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);
			}
			return true;
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("전투중 보조 아이템을 사용가능하도록 설정합니다.", new object[0]);
	}
}
