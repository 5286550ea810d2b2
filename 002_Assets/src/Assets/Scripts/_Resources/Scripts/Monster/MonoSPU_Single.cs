/*
 * Drives one battle unit's behaviour through Enter/Update/Exit handlers for the None, Stay,
 * NonTargetAttack and AttackStay states, plus helpers for drop effects, rotation permission, a
 * timed rim-light "wake" sequence, stalled-movement detection and pausing of every state timer.
 * Handlers switch state by calling ChangeState with the spu* state objects, and every Update
 * handler shown returns true. Fields such as _TargetPosition, strAniName, m_HitTime, IsHit and the
 * _c*Time timers carry data from an Enter handler to its Update and Exit. For example,
 * EnterNonTargetAttack stores the attack clip name that EnterAttackStay later extends with
 * "_bstay1".
 */
using System;
using Teldetec.COMMON;
using foundation;
using UnityEngine;
using MelreLix;
using InHouse.Framework;

/** Monobehavior Script Class - Allowed **/
public partial class MonoSPU_Single : MonoBehaviour
{
	/// <summary>
	/// Takes a pooled coin effect, places it at the actor facing opposite this object's forward,
	/// and plays the coin sound only for eMONEY drops. If the pool returns null, neither the effect
	/// nor the sound happens, so the item type only decides the sound.
	/// </summary>
	void _DropEffect(Teldetec.COMMON.eDropItemType item)
	{
		string strEffect = "ETC_ITEM_COIN";
		SFXEffect tmpEffect = EffectManager.Instance.GetEffectPool(strEffect, 0f, true);
		if (tmpEffect != null)
		{
			tmpEffect.transform.position = m_actor.Position;
			tmpEffect.transform.forward = this.transform.forward * (-1f);
			tmpEffect.transform.localScale = Vector3.one;

			if (item == Teldetec.COMMON.eDropItemType.eMONEY)
			{
				TsAudioManager.Container.RequestAudioClip("UI_ITEM", "COIN", "OCCUR", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			}
		}
	}

	/// <summary>
	/// Same placement as _DropEffect, but the position comes from the effect's own baseData rather
	/// than from the actor.
	/// </summary>
	void _DropEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.position = sfxEffect.baseData.Position;
		sfxEffect.transform.forward = this.transform.forward * (-1f);
		sfxEffect.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 방향 전환 가능한 상태인지 확인
	/// </summary>
	/// <returns></returns>
	public bool IsPossibleRotateState()
	{
		// PROBLEM blocks turning unless the state type is ForceAttack or ForceMove. In that case
		// the second check runs, and since PROBLEM is not in its list the result is true. Attack
		// and NonTargetAttack block turning only once IsHit is set at the hit frame, so the unit
		// can still turn during the wind-up.
		if (StateID == MonoSPU_Single.eStateID.PROBLEM &&
			_eStateType != StateType.ForceAttack &&
			_eStateType != StateType.ForceMove)
		{
			return false;
		}
		else if (StateID == MonoSPU_Single.eStateID.SKILL ||
			(StateID == MonoSPU_Single.eStateID.ATTACK && IsHit == true) ||
			(StateID == MonoSPU_Single.eStateID.NONTARGET_ATTACK && IsHit == true) ||
			StateID == MonoSPU_Single.eStateID.PLAYANIMATION ||
			StateID == MonoSPU_Single.eStateID.DASH ||
			StateID == MonoSPU_Single.eStateID.MOVEFOLLOW)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Freezes the unit by stopping updates, disabling the animator and setting the boss action to
	/// eNO_USE, then tints the skinned mesh. _RimRightPower is scheduled every 0.01 s after fTime
	/// seconds, but it cancels itself on its first call, so it effectively runs once.
	/// m_actor.MonoApuBoss is dereferenced without a check.
	/// </summary>
	public void ActionMonster(float fTime = 0f) 
	{
		_isUpdate = false;
		m_actor.animator.enabled = false;
		m_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;

		ShaderUtility.SetShaderPropertySelectColor(m_actor.GetSkinnedMeshRenderer(), ShaderUtility.NewHSV(180, 180, 180, 255), 1.5f, true);		
		InvokeRepeating("_RimRightPower", fTime, 0.01f);
	}

	/// <summary>
	/// Undoes ActionMonster by restoring updates, the animator and the boss action saved in
	/// SaveActionType, and clearing the tint with black at power 0.
	/// </summary>
	void _RimRightPower()
	{
		_isUpdate = true;
		m_actor.animator.enabled = true;
		m_actor.MonoApuBoss.ActionType = m_actor.MonoApuBoss.SaveActionType;
		Color aColor = ShaderUtility.NewHSV(0f, 0f, 0f, 255f);
		ShaderUtility.SetShaderPropertySelectColor(m_actor.GetSkinnedMeshRenderer(), aColor, 0f, false); 
		CancelInvoke("_RimRightPower");
	}

	/// <summary>
	/// 이동 중 움직임이 멈춘 상태인지 확인
	/// </summary>
	void CheckStopMove()
	{
		// Runs only in the four movement states. Each time _cStopMoveTime elapses, it restarts the
		// timer and compares the current position with the one stored at the previous check. A
		// squared distance under 0.0001, meaning less than 0.01 units moved, drops the unit to
		// Stay.
		if (_eStateID == MonoSPU_Single.eStateID.FORCEMOVE ||
			_eStateID == MonoSPU_Single.eStateID.MOVETO ||
			_eStateID == MonoSPU_Single.eStateID.MOVEFOLLOW ||
			_eStateID == MonoSPU_Single.eStateID.MOVETOSKILL)
		{
			if (_cStopMoveTime.CheckTime())
			{
				_cStopMoveTime.Play();
				float sqlength = (_vPreCharPosition - m_actor.Position).sqrMagnitude;
				if (sqlength < 0.0001f)
				{
					ChangeState(spuStay);
				}
				// Stored after the comparison so the next interval measures movement from this
				// point.
				_vPreCharPosition = m_actor.Position;
			}
		}
	}

	/// <summary>
	/// Resumes attacking the stored TargetUnique only if MonoApu exists, its action is not eNO_USE,
	/// and the target is not -1. Every other combination ends in Stay.
	/// </summary>
	void _AfterProblem()
	{
		if (m_actor.MonoApu != null)
		{
			if (m_actor.MonoApu.ActionType != MonoAPU.eActionType.eNO_USE)
			{
				if (m_actor.PlayData.TargetUnique != -1L)
				{
					ChangeState(spuAttack, m_actor.PlayData.TargetUnique);
				}
				else
				{
					ChangeState(spuStay);
				}
			}
			else
			{
				ChangeState(spuStay);
			}
		}
		else
		{
			ChangeState(spuStay);
		}
	}

	void OnDestroy() 
	{
		m_actor = null;
		_navGridAgent = null;
		m_Skill = null;
		_problemEffect = null;
		_itemDropInfo = null;
	}

	/// <summary>
	/// Pausing calls Stop on each timer. Resuming calls UnPause only on timers whose IsPause
	/// reports true.
	/// </summary>
	public void TimerPause(bool bPause) 
	{
		if (bPause == true)
		{
			_cStateAniTime.Stop();
			_cAttackAniTime.Stop();
			_cdieTime.Stop();
			_cdieDownTime.Stop();
			_cCastTime.Stop();
			_cPlayAniTime.Stop();
			_cBFCastingTime.Stop();
			_cHitTime.Stop();
			_cAniMotionTime.Stop();
			_cProblemTime.Stop();
			_cAttackCountResetTime.Stop();
			_cAttackStayTime.Stop();
			_cPatrolStartDelayTime.Stop();
			_cDropItemDelayTime.Stop();
			_cCloseRangeDashDelayTime.Stop();
			_cStopMoveTime.Stop();
			_cTagDelayTime.Stop();
			_cResetTerrorPosTime.Stop();
		} else {
			if (_cStateAniTime.IsPause() == true)
			   _cStateAniTime.UnPause();
			if (_cAttackAniTime.IsPause() == true)
			   _cAttackAniTime.UnPause();
			if (_cdieTime.IsPause() == true)
			   _cdieTime.UnPause();
			if (_cdieDownTime.IsPause() == true)
			   _cdieDownTime.UnPause();
			if (_cCastTime.IsPause() == true)
			   _cCastTime.UnPause();
			if (_cPlayAniTime.IsPause() == true)
			   _cPlayAniTime.UnPause();
			if (_cBFCastingTime.IsPause() == true)
			   _cBFCastingTime.UnPause();
			if (_cHitTime.IsPause() == true)
			   _cHitTime.UnPause();
			if (_cAniMotionTime.IsPause() == true)
			   _cAniMotionTime.UnPause();
			if (_cProblemTime.IsPause() == true)
			   _cProblemTime.UnPause();
			if (_cAttackCountResetTime.IsPause() == true)
			   _cAttackCountResetTime.UnPause();
			if (_cAttackStayTime.IsPause() == true)
			   _cAttackStayTime.UnPause();
			if (_cPatrolStartDelayTime.IsPause() == true)
				_cPatrolStartDelayTime.UnPause();
			if (_cDropItemDelayTime.IsPause() == true)
				_cDropItemDelayTime.UnPause();
			if (_cCloseRangeDashDelayTime.IsPause() == true)
				_cCloseRangeDashDelayTime.UnPause();
			if (_cStopMoveTime.IsPause() == true)
				_cStopMoveTime.UnPause();
			if (_cPatrolStartDelayTime.IsPause() == true)
				_cPatrolStartDelayTime.UnPause();
			if (_cTagDelayTime.IsPause() == true)
				_cTagDelayTime.UnPause();
			if (_cResetTerrorPosTime.IsPause() == true)
				_cResetTerrorPosTime.UnPause();
		}
	}

	/// <summary>
	/// Parks the actor far off the field at (10000, 20000, 10000) and ends fighting. Summons and
	/// VITALIZE spawns are detached from their parent's summon tree and refreshed. Other units are
	/// queued for removal, except in repeat battles or defense rooms, where they are refreshed
	/// instead, and then their MonoAPU invokes are ended.
	/// </summary>
	void EnterNone(params System.ValueType[] lists) 
	{ 
		m_actor.Position = new Vector3(10000, 20000, 10000);
		m_actor.PlayData.IsFighting = false;

		if (m_actor.PlayData.CharInfo.IsSummonType()
			|| m_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.VITALIZE)
		{
			ActorManager.Instance.DeleteSummonTreeByChildUnique(m_actor.ParentUnique, m_actor.CharUnique);	
			ActorManager.Instance.RefreshSummonActor(m_actor.CharUnique);
		}
		else
		{
			if (User.Instance.IsRepeatBattle() == false && User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_DEFENSE)
				ActorManager.Instance.AddRemoveActorUpdate(m_actor.CharUnique);
			else
				ActorManager.Instance.RefreshSummonActor(m_actor.CharUnique);
			m_actor.EndInvoke_MonoAPU();
		}
	}

	bool UpdateNone() 
	{ 
		return true; 
	}

	void ExitNone() 
	{
	}

	/// <summary>
	/// A dead unit in an unfinished battle goes straight to Die instead of idling.
	/// </summary>
	void EnterStay(params System.ValueType[] lists) 
	{
		if (m_actor.PlayData.isDie() == true && Battle.Instance.IsFinishBattle == false)
		{
			ChangeState(spuDie);
		} 
		else 
		{
			// The idle clip defaults to BStay1, becomes Dash1 in Dash pose, and is replaced by
			// Stay1 when the battle UI has finished and Victory1 is playing, or when the current
			// stage ID is 18.
			Char_Define.eCharAnimationType ani = Char_Define.eCharAnimationType.BStay1;
			int stageID = StageSystem.GetCurrentStageID();

			if (m_actor.PlayData.CharPose == Teldetec.COMMON.Pose.Battle)
			{
				ani = Char_Define.eCharAnimationType.BStay1;
			}
			else if (m_actor.PlayData.CharPose == Teldetec.COMMON.Pose.Dash)
			{
				ani = Char_Define.eCharAnimationType.Dash1;
			}

			// A missing animation info is only logged; the state still proceeds.
			if (m_actor.PlayData.CharInfo._CharAniInfo == null)
			{
				Debug.LogError("aniInfo is null!!!! - " + m_actor.PlayData.Kind);
			}
			if (UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish == true)
			{
				string ani_name = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
				if (m_actor.animator.GetCurrentAnimatorStateInfo(0).IsName(ani_name) == true)
					ani = Char_Define.eCharAnimationType.Stay1;
			}
			else if (stageID == 18)
			{
				ani = Char_Define.eCharAnimationType.Stay1;
			}

			m_actor.SetAnimation(ani, 0.04f);

			// Only the battle idle shows the STF effect ball; ExitStay turns it off again.
			if (ani == Char_Define.eCharAnimationType.BStay1)
			{
				m_actor.PlayData.EnableSTFEffectBall(true);
			}

			_bForceAttack = false;
			// While fighting, the grid agent is stopped and warped onto the current position so no
			// leftover path keeps moving the unit.
			if (m_actor.PlayData.IsFighting == true &&
				m_actor.navMeshAgent != null &&
				m_actor.navMeshAgent.enabled == true &&
				m_actor.navGridAgent != null)
			{
				m_actor.navGridAgent.Stop();
				m_actor.navGridAgent.Warp(m_actor.Position);
			}

			// The obstacle is disabled while idling; ExitStay re-enables it.
			if (m_actor.navGridObs != null)
			{
				m_actor.navGridObs.EnableObstacle(false);
			}
		}
	}

	bool UpdateStay()
	{ 
		// Only the local player's own fighting unit with the attack button held leaves Stay here.
		// A target found along its facing starts a targeted Attack; otherwise it attacks without a
		// target.
		if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) &&
			m_actor.PlayData.IsFighting == true &&
			ActorManager.Instance.GetUIBattle_Main.IsPress_BtnAttack == true)
		{
			Vector3 direct = m_actor.transform.forward;
			long targetUnique = ActorManager.Instance.GetNonTargetActor(m_actor.CharUnique, direct.x, direct.z, ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick());
			Actor tmpTarget = ActorManager.Instance.GetActor(targetUnique);
			if (tmpTarget != null)
			{
				ChangeState(spuAttack, targetUnique);
			}
			else
			{
				ChangeState(spuNonTargetAttack);
			}
		}
		return true; 
	}

	void ExitStay()
	{
		if (m_actor.navGridObs != null)
		{
			m_actor.navGridObs.EnableObstacle(true);
		}

		m_actor.PlayData.EnableSTFEffectBall(false);
	}

	/// <summary>
	/// Leaves for Die, returns for ATTACK_STAND before any animation or timer is set up, and drops
	/// Dash pose to Stay.
	/// </summary>
	void EnterNonTargetAttack(params System.ValueType[] lists) 
	{
		if (m_actor.PlayData.isDie() == true)
		{
			ChangeState(spuDie);
			return;
		}

		if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.ATTACK_STAND) 
		{			
			return;
		}

		if (m_actor.PlayData.CharPose == Pose.Dash)
		{
			ChangeState(spuStay);
			return;
		}

		// Stopping the reset timer keeps _AttackCount when this attack follows another within the
		// 0.6 s window set by ExitNonTargetAttack.
		_cAttackCountResetTime.Stop();
		_TargetPosition = m_actor.transform.forward;
		// The aim point is a step along the facing: AttackRange for close range, otherwise 5
		// units. For example, at (0,0,0) facing (0,0,1) with AttackRange 2, it is (0,0,2).
		if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
		{
			_TargetPosition = m_actor.Position + (_TargetPosition * m_actor.PlayData.AttackRange);
		}
		else 
		{
			_TargetPosition = m_actor.Position + (_TargetPosition * 5f);
		}

		// ATTACK_STAND, ATTACK_ROAMINGLONG and ATTACK_ROAMINGLAND keep their current rotation.
		if (m_actor.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.ATTACK_STAND &&
			m_actor.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.ATTACK_ROAMINGLONG &&
			m_actor.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.ATTACK_ROAMINGLAND)
		{
			transform.LookAt(_TargetPosition, Vector3.up);
		}

		// A non-target attack drops any current target; for the player's own unit, the target's
		// grid is reset first.
		if (m_actor.PlayData.TargetActor != null)
		{
			if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
			{
				m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
			}

			m_actor.PlayData.TargetActor = null;
		}
		m_AniNum = _GetAnimation();

		// A strong attack is handed to the Skill state with the last attack skill and the aim
		// point, counting as one attack.
		if (strongAttack == true)
		{
			ChangeState(spuSkill, m_actor.SkillMgr.GetLastAttakSkill(), _TargetPosition.x, _TargetPosition.y, _TargetPosition.z);
			_AttackCount++;
			return;
		}

		// After the skill branch, ranged units aim at their own position, so the forward point
		// served only LookAt and the skill.
		if (m_actor.PlayData.CharInfo.IsCloseRange() == false)
		{
			_TargetPosition = m_actor.Position;
		}
		float aniTime = 0f;
		strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);

		if (m_actor.PlayData.CharInfo != null)
		{
			if (m_actor.PlayData.CharInfo._CharAniInfo != null)
			{
				// Builds the clip name from m_AniNum, such as "attack2", and falls back to Attack1
				// when the character lacks that clip.
				strAniName = string.Format("{0}{1}", "attack", m_AniNum );

				if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(strAniName) == false)
				{
					strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
				}

				IsHit = false;

				// If the table has no entry, m_HitTime keeps its previous value.
				NrTableCharAniHitTime tmpCharAniHitTime = NrTSingleton<TableCharAniHitTime>.Instance.Get(m_actor.PlayData.CharInfo.charKey);

				if(tmpCharAniHitTime != null)
				{
					m_HitTime = tmpCharAniHitTime.HitTime(strAniName);
				}

				// A total attack speed of zero or less makes the hit ten times slower instead of
				// dividing by it. Otherwise hit time 0.3 with GetAttackSpeed 1.5 gives 0.2 s.
				if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0)
				{
					m_HitTime = m_HitTime * 10f;
				}
				else
				{
					m_HitTime = m_HitTime / m_actor.PlayData.GetAttackSpeed();
				}
				_cHitTime.Set(m_HitTime);
				_cHitTime.Play();

				// For attribute 8 units on the local ally side, m_AttackMovePos is derived by
				// Math_Line1 from the position, the facing and 5, at the actor's height.
				if (m_actor.PlayData.CharInfo.IsCharAtb(8L) &&
					m_actor.AllyType == User.Instance.MyAllyType)
				{
					Vector3 forward = m_actor.transform.forward * 1f;
					m_AttackMovePos = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z,
																		forward.x, forward.z,
																		5f);
					m_AttackMovePos.y = this.m_actor.Position.y;
				}
			}
			else
			{
				Debug.LogError("EnterAttack aniInfo==null Kind:" + m_actor.PlayData.Kind
					+ " name:" + m_actor.PlayData.name
					+ " anikey:" + m_actor.PlayData.CharInfo.charKey);
			}
		}
		else if (m_actor.PlayData.CharInfo == null)
		{
			Debug.LogError("EnterAttack CharInfo==null Kind:" + m_actor.PlayData.Kind
				+ " name:" + m_actor.PlayData.name);
		}

		m_actor.PlayData.PlayTrailEffect (ActorManager.Instance.GetCharAniTypeByString (strAniName), m_actor.PlayData.GetAttackSpeed ());

		m_actor.SetAnimationAttack(strAniName);
		aniTime = m_actor.GetAnimationLength(strAniName);

		if (aniTime == 0)
		{
			Debug.LogError("EnterAttack aniTime == 0 Kind:" + m_actor.PlayData.Kind
				+ " name:" + m_actor.PlayData.name
				+ " strAniNAme:" + strAniName);
		}

		// The clip length is scaled like the hit time, so the end timer and the animation speed
		// set next stay in step.
		float adjustTime = 0f;
		if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0)
		{
			adjustTime = aniTime * 10f;
		}
		else
		{
			adjustTime = aniTime / m_actor.PlayData.GetAttackSpeed();
		}

		m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());
		_cAttackAniTime.Set(adjustTime);
		_cAttackAniTime.Play();
		InitRootMotion();

		_bForceAttack = false;
		if (m_actor.navGridAgent != null &&
			m_actor.PlayData.IsFighting == true)
		{
			m_actor.navGridAgent.Stop();
			m_actor.navGridAgent.Warp(m_actor.Position);
		}

		if (m_actor.navGridObs != null)
		{
			m_actor.navGridObs.EnableObstacle(false);
		}
	}

	bool UpdateNonTargetAttack() 
	{
		
		// Before the hit frame, close-range attribute 4 units move toward m_AttackMovePos.
		if (_cHitTime.isPlay() == true &&
			m_actor.PlayData.CharInfo.IsCharAtb(4L) &&
			m_actor.PlayData.CharInfo.IsCloseRange() == true)
		{
			MoveForward(m_AttackMovePos, 1.2f);
		}

		if (_cAttackAniTime.isPlay() == true)
		{
			SetRootMotion();
		}
		
		// Stopping the hit timer at once makes the damage below run a single time per attack.
		if (_cHitTime.CheckTime() == true)
		{
			IsHit = true;
			_cHitTime.Stop();


			HitType eResultHitType = 0;

			if (m_actor.PlayData.CharInfo.IsCharAtb(4L) ||
				m_actor.PlayData.CharInfo.IsCharAtb(8L))
			{
				_AttackCount++;
			}

			double fDamage = 0;
			// FORWARD hits only the current target, while RECT and SECTOR collect every actor in
			// the shape into _AttackTargetActorLists. Ranged units fire a bullet carrying damage
			// computed against the current target.
			if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
			{
				if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.FORWARD)
				{
					if (m_actor.PlayData.TargetActor != null && 
						m_actor.PlayData.TargetActor.PlayData.DefenseType != eDefenseType.PROTECTED)
					{
						m_actor.DrainTarget_CharUnique = m_actor.PlayData.TargetActor.CharUnique;
						fDamage = GetDamage(ref eResultHitType, m_actor.PlayData.TargetActor);
                        MakeEffectAndApply(m_actor, m_actor.PlayData.TargetActor, "FX_HIT_DEFAULT_RED");
						// isDie is checked before SetDamage applies this hit, so a target still
						// alive at that moment gets knocked back.
						if (m_actor.PlayData.TargetActor.PlayData.isDie() == false)
						{
							SetKnockback(m_actor.PlayData.TargetActor, eResultHitType);
						}
						m_actor.PlayData.TargetActor.MonoSpuSingle.SetDamage(m_actor.CharUnique, fDamage, eResultHitType);
					}
				}
				else
				{
					if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.RECT)
					{
						AttackTargetCollect_Line(_TargetPosition);
					}
					else if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.SECTOR)
					{
						AttackTargetCollect_Sector(_TargetPosition);
					}

					for (int i = 0; i < _AttackTargetActorLists.Count; ++i)
					{
						Actor tmpTarget = ActorManager.Instance.GetActor(_AttackTargetActorLists[i]);
						if (tmpTarget == null)
						{
							continue;
						}

						if (tmpTarget.MonoSpuSingle == null)
						{
							continue;
						}

						// Targets that are gone, lack the component, have no HP or are PROTECTED
						// are skipped.
						if (tmpTarget.PlayData.HP <= 0)
						{
							continue;
						}

						if (tmpTarget.PlayData.DefenseType == eDefenseType.PROTECTED)
						{
							continue;
						}

						// Reset per target so one target's critical or miss result cannot carry
						// over to the next.
						eResultHitType = 0;
						fDamage = GetDamage(ref eResultHitType, tmpTarget);
                        MakeEffectAndApply(m_actor, tmpTarget, "FX_HIT_DEFAULT_RED");
						if (tmpTarget.PlayData.isDie() == false)
						{
							SetKnockback(tmpTarget, eResultHitType);
						}
						tmpTarget.MonoSpuSingle.SetDamage(m_actor.CharUnique, fDamage, eResultHitType);
					}
				}
			}
			else
			{
				fDamage = GetDamage(ref eResultHitType, m_actor.PlayData.TargetActor);
				m_actor.MonoSpuSingle.CreateBullet_NonTarget(fDamage, eResultHitType);
			}
		}

		if (_cAttackAniTime.CheckTime() == true)
		{
			_cAttackAniTime.Stop();
			// At the end of the clip, the player's unit chains another attack while the button is
			// held, aimed by the joystick if pressed. Without the button, attribute 8 units go to
			// AttackStay and others to Stay. Other units change state here only when their target
			// is missing or dead.
			if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
			{
				if (ActorManager.Instance.GetUIBattle_Main.IsPress_BtnAttack)
				{
					Vector3 direct = m_actor.transform.forward;
					if (ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick() == true)
					{
						direct = ActorManager.Instance.GetUIBattle_Main.GetDirectionByJoyStick();
					}

					long targetUnique = ActorManager.Instance.GetNonTargetActor(m_actor.CharUnique, direct.x, direct.z, ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick());
					Actor tmpTarget = ActorManager.Instance.GetActor(targetUnique);
					if (tmpTarget != null)
					{
						ChangeState(spuAttack, targetUnique);
					}
					else
					{
						ChangeState(spuNonTargetAttack);
					}
				}
				else if (m_actor.PlayData.CharInfo.IsCharAtb(8L))
				{
					ChangeState(spuAttackStay);
				}
				else
				{
					ChangeState(spuStay);
				}
			}
			else if (m_actor.PlayData.TargetActor == null || m_actor.PlayData.TargetActor.PlayData.isDie())
			{
				if (m_actor.PlayData.CharInfo.IsCharAtb(8L))
					ChangeState(spuAttackStay);
				else 
					ChangeState(spuStay);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Restores normal animation speed and the obstacle. It starts the 0.6 s window within which a
	/// following EnterNonTargetAttack keeps the attack count.
	/// </summary>
	void ExitNonTargetAttack() 
	{
		ExitRootMotion();

		IsHit = false;
		m_actor.SetAnimationSpeed(1f);
		if (m_actor.navGridObs != null)
		{
			m_actor.navGridObs.EnableObstacle(true);
		}

		_cAttackCountResetTime.Set(0.6f);
		_cAttackCountResetTime.Play();
	}

	/// <summary>
	/// Without animation info it returns without changing state.
	/// </summary>
	void EnterAttackStay(params System.ValueType[] lists)
	{
		if (m_actor.PlayData.CharInfo._CharAniInfo == null)
		{
			return;
		}

		// Extends the last attack clip, for example "attack2" becomes "attack2_bstay1". Characters
		// without that clip go straight to Stay.
		string stayAni = string.Format("{0}_bstay1", strAniName);

		if (!m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(stayAni))
		{
			ChangeState(spuStay);		
			return;
		}
		m_actor.SetAnimationAttack(stayAni);
		InitRootMotion();
		float adjustTime = 0f;
		// Scaled by attack speed exactly as in EnterNonTargetAttack.
		if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0)
		{
			adjustTime = m_actor.GetAnimationLength(stayAni) * 10f;
		}
		else
		{
			adjustTime = m_actor.GetAnimationLength(stayAni) / m_actor.PlayData.GetAttackSpeed();
		}

		m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());
		_cAttackStayTime.Set(adjustTime);
		_cAttackStayTime.Play();
	}

	bool UpdateAttackStay()
	{
		// When the timer ends, it returns to Stay unless the battle has finished.
		if (_cAttackStayTime.CheckTime() == true)
		{
			_cAttackStayTime.Stop();
			if (!Battle.Instance.IsFinishBattle)
				ChangeState(spuStay);
		}

		if (_cAttackStayTime.isPlay() == true)
		{
			SetRootMotion();
		}
		return true;
	}

	void ExitAttackStay()
	{
		ExitRootMotion();
		m_actor.SetAnimationSpeed(1f);
	}
}
