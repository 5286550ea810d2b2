using System;
using UnityEngine;

/// <summary>The states of a battle unit that its state machine registers besides the fight states: moving to use a
/// skill, being pushed back, playing an animation, the hit motion, the dash and warp of a skill, the patrol of a
/// monster, the user's skill and waiting. They move the unit on the navigation grid like its other move states.</summary>
public partial class MonoSPU_Single
{
	// The unit's animation components and the name of the animation it plays now: a model plays either by its
	// Animator or by the legacy Animation on the model itself (effects under the unit carry Animations of their own).
	Animation mAnimation_Legacy { get { return m_actor.Root3DGameObject == null || m_actor.animator != null ? null : m_actor.Root3DGameObject.GetComponent<Animation>(); } }
	Animator mAnimator { get { return m_actor.animator; } }
	string CurAnimationType_String { get { return ActorManager.Instance.GetCharAniType(m_actor.CurrentAniType); } }


	// ---------------------------------------------------------------- move to use a skill
	bool UpdateMoveSkill()
	{
		Vector3 difference = _TargetPosition - m_actor.Position;
		difference.y = 0f;
		if (difference.sqrMagnitude > 0.04f)
		{
			difference.Normalize();
			_CharRotate(difference);
		}
		return true;
	}

	void ExitMoveSKill()
	{
		m_actor.PlayData.EnableSTFEffectBall(false);
	}

	// ---------------------------------------------------------------- pushed back
	void EnterBackMoveTo(params ValueType[] lists)
	{
		if (lists.Length == 0)
		{
			Debug.LogError("EnterBackMoveTo() params is null!");
			return;
		}
		_TargetPosition = (Vector3)lists[0];
		if (_eStateID != eStateID.SKILL)
			m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
	}

	bool UpdateBackMoveTo()
	{
		Vector3 vMoveto = new Vector3(_TargetPosition.x, m_actor.Position.y, _TargetPosition.z);
		Vector3 vDirection = vMoveto - m_actor.Position;
		vDirection.y = 0f;
		if (vDirection.sqrMagnitude > 0.25f)
		{
			vDirection.Normalize();
			_CharRotate(vDirection);
			MoveForward(vMoveto, m_actor.PlayData.GetTotalMoveSpeed());
		}
		else
		{
			ChangeState(spuStay);
		}
		return true;
	}

	void ExitBackMoveTo()
	{
	}

	// ---------------------------------------------------------------- play an animation for a time
	void EnterPlayAni(params ValueType[] lists)
	{
		Char_Define.eCharAnimationType eAniType = (Char_Define.eCharAnimationType)(int)lists[0];
		m_actor.SetAnimationAttack(eAniType);
		_cPlayAniTime.Set(lists.Length > 1 ? Convert.ToSingle(lists[1]) : 0f);
		_cPlayAniTime.Play();
	}

	bool UpdatePlayAni()
	{
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);
		}
		return true;
	}

	// ---------------------------------------------------------------- hit motion (as long as the unit's hit animation, then back to stay)
	void EnterAniMotion(params ValueType[] lists)
	{
		if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null
			&& m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Damage1)))
			m_actor.SetAnimationAttack(Char_Define.eCharAnimationType.Damage1);
		_cAniMotionTime.Set(m_actor.GetAnimationLength(Char_Define.eCharAnimationType.Damage1));
		_cAniMotionTime.Play();

		if (_eStateID == eStateID.SKILL)
		{
			m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
			if (m_Skill != null)
				m_Skill.InitNonTargetAreaPos();
		}
	}

	bool UpdateAniMotion()
	{
		if (_cAniMotionTime.CheckTime())
			ChangeState(spuStay);
		return true;
	}

	void ExitAniMotion()
	{
		_cAniMotionTime.Stop();
	}

	// ---------------------------------------------------------------- dash of a skill
	void EnterDash(params ValueType[] lists)
	{
		int posIndex = 0;
		if (lists.Length > 1)
		{
			m_actor.SetAnimation((Char_Define.eCharAnimationType)(int)lists[0], 0.04f);
			posIndex = 1;
		}
		_warpPos = (Vector3)lists[posIndex];

		if (_warpPos != m_actor.Position)
			transform.LookAt(_warpPos, Vector3.up);

		Skill skill = m_actor.SkillMgr.GetDashSkill();
		_cPlayAniTime.Set(skill != null ? skill.Skill_Detail.fApplyTime : 0f);
		_cPlayAniTime.Play();
	}

	bool UpdateDash()
	{
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);
			return true;
		}

		Vector3 target = _warpPos - m_actor.Position;
		target.y = 0f;
		Skill skill = m_actor.SkillMgr.GetDashSkill();
		if (target.sqrMagnitude > 0f && skill != null)
			MoveForward(_warpPos, skill.Skill_Detail.fMoveSpeed);
		return true;
	}

	void ExitDash()
	{
		_cPlayAniTime.Stop();
	}

	// ---------------------------------------------------------------- warp at the end of an animation
	void EnterAniWarp(params ValueType[] lists)
	{
		m_actor.SetAnimationAttack((Char_Define.eCharAnimationType)Convert.ToInt32(lists[0]));
		_warpPos = (Vector3)lists[1];
	}

	bool UpdateAniWarp()
	{
		return true;
	}

	void ExitAniWarp()
	{
		m_actor.Position = _warpPos;
	}

	// ---------------------------------------------------------------- patrol of a monster
	/// <summary>Walks to the next patrol point of the map area (Play_Data._Patrol_Index), turning back at either end;
	/// the move state comes back here on arrival.</summary>
	void EnterMovePatrol(params ValueType[] lists)
	{
		int count = m_actor.PlayData._Patrol_Index.Length;
		if (_NowPatrol >= count || (_NowPatrol < count && m_actor.PlayData._Patrol_Index[_NowPatrol] <= 0))
		{
			_PatrolDirection = false;
			_NowPatrol -= 2;
		}
		if (_NowPatrol < 0)
		{
			_PatrolDirection = true;
			_NowPatrol = 1;
		}
		if (_NowPatrol >= count || m_actor.PlayData._Patrol_Index[_NowPatrol] <= 0)
		{
			ChangeState(spuStay);
			return;
		}

		NrTableBattle_Map_Area mapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID,
			SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
		if (mapArea == null)
		{
			ChangeState(spuStay);
			return;
		}
		ChangeState(spuMoveTo, mapArea.GetPosition((NrTableBattle_Map_Area.MAPPOS)m_actor.PlayData._Patrol_Index[_NowPatrol]));
	}

	bool UpdateMovePatrol()
	{
		return true;
	}

	void ExitMovePatrol()
	{
	}

	// ---------------------------------------------------------------- the user's skill
	void EnterUserSkill(params ValueType[] lists)
	{
		i16SkillIndex = (short)lists[0];
		skillTargetPos = new Vector3((float)lists[1], (float)lists[2], (float)lists[3]);

		float millisec = 0f;
		UserSkill userSkill = User.Instance.m_UserSkillManager.GetUserSkill(i16SkillIndex);
		if (userSkill != null && userSkill.Skill_Code != null)
		{
			Char_Define.eCharAnimationType eAniType = userSkill.Skill_Code.CastingAnimation;
			m_actor.SetAnimation(eAniType, 0.04f);
			if (m_actor.PlayData.CharInfo._CharAniInfo != null)
				millisec = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(eAniType));
			userSkill.DrawNonTargetArea(skillTargetPos);
		}
		_cPlayAniTime.Set(millisec);
		_cPlayAniTime.Play();
	}

	bool UpdateUserSkill()
	{
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);
		}
		return true;
	}

	void ExitUserSkill()
	{
	}

	// ---------------------------------------------------------------- waiting (the unit stands still until a stage lets it go)
	// (a preloaded enemy waits so in the pool; a fallen one back in it waits to come on again alive)
	void EnterWait(params ValueType[] lists)
	{
		m_actor.m_bCheckEnterDie = false;
		if (_navGridAgent != null)
			_navGridAgent.Stop();
		m_actor.SetAnimation(Char_Define.eCharAnimationType.BStay1, 0.04f);
	}

	void ExitWait()
	{
	}
}
