/*
 * Teaches the leader's dash skill. Init turns on the battle movement UI if it is off and finds the
 * allied actor whose kind matches the leader hero. It then clears the dash skill's use flag and
 * shows a drag hint from the leader's screen position, with a shorter touch point duration. IsNext
 * waits until a dash use sets the flag, then closes the hint and restores the duration and the
 * movement UI state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_TutorialStep_UseDash : ITutorialStep
{
	private bool _bError = false;

	private Actor _Leader;

	private string _stringError = string.Empty;

	private Skill _Dash;

	/// <summary>
	/// True only when this step turned on the battle movement UI, so the UI is removed again only
	/// in that case.
	/// </summary>
	private bool _activeMove;

	/// <summary>
	/// Touch point duration from before this step, restored once the dash is used.
	/// </summary>
	private float _baseDuration;

	public Action_TutorialStep_UseDash()
	{
	}

	public eTutorialStep GetStepID()
	{
		return eTutorialStep.대쉬스킬사용;
	}

	public void Init(string value1, string value2)
	{
		if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) == false)
		{
			_activeMove = true;
			TutorialManager.Instance.SetActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);
		}

		_stringError = MelreLix.StringBuilder.StringFormat("{0} - {1}", ToString(), "Test StringBuilder");
		Teldetec.COMMON.clHeroInfo info = User.Instance.GetLeaderHeroInfo();
		if (info == null || info.Kind == 0)
		{
			_bError = true;
			_stringError = MelreLix.StringBuilder.StringFormat("{0} - {1}", ToString(), "LeaderHeroInfo is Nothing in BattleSlot !!!");
			return;
		}
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList == null)
		{
			_bError = true;
			_stringError = MelreLix.StringBuilder.StringFormat("{0} - {1}", ToString(), "PlayerActor is Null !!!");
			return;
		}

		for (int i = 0, count = actorList.Count ; i < count ; ++i)
		{
			if (actorList[i].PlayData.Kind == info.Kind)
			{
				_Leader = actorList[i];
				break;
			}
		}

		if (_Leader == null)
		{
			_bError = true;
			_stringError = MelreLix.StringBuilder.StringFormat("{0} - {1}", ToString(), "LeaderActor is Null !!!");
			return;
		}
		_Dash = _Leader.SkillMgr.GetDashSkill ();
		if (_Dash == null) {
			_bError = true;
			_stringError = MelreLix.StringBuilder.StringFormat("{0} - {1}", ToString(), "Leader Don't Have Dash Skill !!!");
			return;
		}

		// Cleared so that a later true value shows a dash use made during this step.
		_Dash.CheckSkillUse = false;
        // A temporary object under the touch collider's parent places the leader's world position
        // in UI space. The drag runs from its world position to its local position shifted 200
        // units on x, and the object is destroyed once the drag is set.
        UnityEngine.GameObject objBattlePos = new UnityEngine.GameObject();
        objBattlePos.transform.parent = TutorialManager.Instance.TouchCollider.transform.parent;
        objBattlePos.transform.localScale = UnityEngine.Vector3.one;
        objBattlePos.transform.position = MelreLix.ScreenUtility.WorldToUIPos(_Leader.Position);

        UnityEngine.Vector3 pos = objBattlePos.transform.localPosition;
        pos.x += 200f;

        _baseDuration = TutorialManager.Instance.GetTouchPointDuration();
        TutorialManager.Instance.SetTouchPointDuration(0.5f);
        TutorialManager.Instance.SetDragPointToUI(objBattlePos.transform.position, pos);
		UnityEngine.GameObject.Destroy(objBattlePos);
	}
		
	public bool Execute()
	{
		return false;
	}

	public bool IsNext()
	{
		if (_bError)
		{
			UnityEngine.Debug.LogError(_stringError);
			return true;
		}

		// A set flag means the dash was used, so the hint and the settings made in Init are
		// undone.
		if (_Dash.CheckSkillUse)
		{
			TutorialManager.Instance.CloseTouchPoint();
			TutorialManager.Instance.SetTouchPointDuration(_baseDuration);
			if (_activeMove)
			{
				TutorialManager.Instance.RemoveActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE);
			}

			UnityEngine.Debug.LogError(_stringError);
			return true;
		}

		return false;
	}

	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("리더대쉬스킬사용");
	}
}
