/*
 * Runs the attack and move-to states of one actor's state machine, each as an Enter, Update and
 * Exit method driven through ChangeState. EnterAttack checks the target and may hand off to
 * follow, force-move or skill states. Otherwise it picks an attack clip and starts two timers: a
 * hit timer and an animation timer, both scaled by attack speed. UpdateAttack waits for the hit
 * timer to apply melee damage (single target, or line and sector areas) or to fire a bullet. When
 * the animation timer ends it picks the next state from player input or from the AI components.
 * _AttackCount, strongAttack, m_HitTime, _startPos and _AttackTargetActorLists carry state between
 * these methods and SetKnockback.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using Core.NavMeshPlus;

public partial class MonoSPU_Single : MonoBehaviour {		//1.공격
	#region [Method]
	//1.State Enter
	private void EnterAttack(params System.ValueType[] lists)
	{
		// The do/while(false) block lets each early exit use break, so no setup runs after a
		// ChangeState has already left this state.
		do {
			if (lists.Length == 0)
				Debug.LogError("EnterMoveTo() params is null!");

			// A dead attacker goes to the die state before any other check.
			if (m_actor.PlayData.isDie() == true)
			{
				ChangeState(spuDie);
				break;
			}

			// Cannon kinds never start an attack here, and UpdateAttack returns false for them as
			// well.
			if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.CANNON)
				break;

			if (m_actor.PlayData.CharPose == Pose.STF)
			{
				ChangeState(spuStay);
				break;
			}

			// ExitAttack restarts this 0.6 s timer and this line stops it again, so the timer only
			// runs in the gap between two attacks.
			_cAttackCountResetTime.Stop();

			// lists[0] must be a boxed long. Unboxing any other value type throws
			// InvalidCastException.
			long am_TargetUnique = (long)lists[0];
			Actor a_TargetActor = ActorManager.Instance.GetActor(am_TargetUnique);

			// If the target is missing or dead, the lock-on is dropped and the actor falls back to
			// stay.
			if (a_TargetActor == null || a_TargetActor.PlayData.isDie())
			{
				m_actor.PlayData.TargetActor = null;
				ChangeState(spuStay);
				break;
			}

			#region [캐릭터 LookAt]
			// Only mobile kinds turn to face the target. Cannons, fixed turrets and modules keep
			// their rotation.
			if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.CANNON &&
				m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.FIXED_TURRET &&
				m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.MODULE)
			{
				Vector3 v_LookAtPos = a_TargetActor.Position;
				// Using the actor's own height makes LookAt rotate only about the vertical axis,
				// with no pitch.
				v_LookAtPos.y = m_actor.Position.y;
				
				transform.LookAt(v_LookAtPos, Vector3.up);
			}
			#endregion

			//현재 TargetActor가 NULL이 아닌  이전 TargetActor와 다를 경우 이전 Actor의 GridUpdate상태를 초기화 시켜줘야 함
			if (m_actor.PlayData.TargetActor != null && m_actor.PlayData.TargetActor != a_TargetActor)
			{
				//Defalut Grid를 초기화 시킴
				if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
					m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
			}

			// If the target is out of AttackRange, the actor switches to following the same unique
			// and does not attack.
			float fDis = GetAttackDistance(a_TargetActor);
			
			if (fDis > m_actor.PlayData.AttackRange)
			{
				ChangeState(spuMoveFollow, am_TargetUnique);
				break;
			}			

			// 공격 모션 끝나고 공격 진행한다.(모션 출력 피로도 감축을 위해)
			// 강공격의 경우 바로 발동 되도록 하였음.

			if (!_bForceAttack)
			{
				// Records ATTACK as the stop state before a possible hand-off to the force-move
				// state.
				_eStopStateID = eStateID.ATTACK;
				Vector3 v_Point = Vector3.zero;
				Vector3 v_OriginPosition = m_actor.Position;

				// Replaces the initial value with the target's point chosen by this actor's
				// TargetPointIndex.
				v_OriginPosition = a_TargetActor.GetTargetPoint(m_actor.Position, m_actor.TargetPointIndex);
				m_actor.PlayData.TargetUnique = am_TargetUnique;

				// IsStop writes the stand point into v_Point by ref. Only when it returns true is
				// the actor sent there first.
				if (m_actor.navGridAgent.IsStop(ref v_Point, true, m_actor.PlayData.CharInfo.eWeaponType, v_OriginPosition))
				{
					// The jitter on x and z is at most 35% of a cell. With cellSize 1.0, each
					// offset lies in [-0.35, 0.35].
					float f_GridSize = NavGridMain.curGridCells.cellSize * 0.35f;
					v_Point.x += UnityEngine.Random.Range(-f_GridSize, f_GridSize);
					v_Point.z += UnityEngine.Random.Range(-f_GridSize, f_GridSize);
					Vector3 v_Packet = v_Point - m_actor.Position;				
					
					if (m_actor.PlayData.TargetActor != null)
					{
						// Squared horizontal distance from the actor to the jittered point. If
						// this is closer than the two capsule radii combined, the point is pushed
						// out along the same direction to exactly that sum. Example: radii 0.5 and
						// 0.5 give 1.0, so a point 0.6 away moves to 1.0 away.
						float f_KnockOutSQR = new Vector2(m_actor.Position.x - v_Point.x, m_actor.Position.z - v_Point.z).sqrMagnitude;
						float f_CapsuleSum = m_actor.PlayData.CharInfo.fCapsuleRadius + m_actor.PlayData.TargetActor.PlayData.CharInfo.fCapsuleRadius;
						if (f_KnockOutSQR < f_CapsuleSum * f_CapsuleSum)
						{						
							v_Point = m_actor.Position + v_Packet.normalized * f_CapsuleSum;
						}
					}

					//relative to here
					v_Packet = v_Point - m_actor.Position;
					// Height is ignored. The threshold 0.0025 is 0.05 squared, so a shift of 0.05
					// units or less is skipped and the attack goes ahead.
					v_Packet.y = 0;

					if(v_Packet.sqrMagnitude > 0.0025f)
					{
						ChangeState(spuForceMoveTo, v_Point);
						break;
					}
				}
			}
			//Target LockON
			m_actor.PlayData.TargetActor = a_TargetActor;

			//Main Character에게 Target되었음을 알림.
			if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
				m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(true);	

			// _GetAnimation also sets strongAttack, so it must run before the strongAttack branch
			// below.
			m_AniNum = _GetAnimation();

			// A strong attack becomes the last attack skill aimed at the target position. The
			// count is advanced here because this entry never reaches UpdateAttack's hit logic.
			if (strongAttack)
			{
				Vector3 v_TargetPos = a_TargetActor.Position;
				// Cannon targets are aimed at their target point instead of their root position.
				if (a_TargetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.CANNON)
				{
					v_TargetPos = a_TargetActor.GetTargetPoint(m_actor.Position, m_actor.TargetPointIndex);
				}
				ChangeState(spuSkill, m_actor.SkillMgr.GetLastAttakSkill(), v_TargetPos.x, v_TargetPos.y, v_TargetPos.z);
				_AttackCount++;
				break;
			}

			float aniTime = 0.0f;
			strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
 
			if (m_actor.PlayData.CharInfo != null)
			{
				if (m_actor.PlayData.CharInfo._CharAniInfo != null)
				{
					// Builds the name "attack{N}" and falls back to the Attack1 type name if the
					// character has no such clip.
					strAniName = StringBuilder.StringFormat("{0}{1}", "attack", m_AniNum);
					if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(strAniName) == false)
					{
						strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
					}
                    // IsHit stays false until UpdateAttack's hit timer fires.
                    IsHit = false;

                    NrTableCharAniHitTime aniHitInfo = TableCharAniHitTime.Instance.Get(m_actor.PlayData.CharInfo.charKey);
                    if(aniHitInfo != null)
                    {
                        // If there is no table row, m_HitTime keeps whatever value it held from
                        // before.
                        m_HitTime = aniHitInfo.HitTime(strAniName);
                    }

                    // A non-positive combined speed makes the hit ten times slower instead of
                    // dividing. Example: hit time 0.4 at speed 2 gives 0.2 s; a speed sum of 0
                    // gives 4 s.
                    if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
                    {
                        m_HitTime *= 10.0f;
                    }
                    else
                    {
                        m_HitTime /= m_actor.PlayData.GetAttackSpeed();
                    }

					// UpdateAttack applies the hit once this timer's CheckTime returns true.
					_cHitTime.Set(m_HitTime);
					_cHitTime.Play();

					// A lunge point is computed toward the target, using Math_Line1 with 5.0.
					// UpdateAttack moves toward it only for close-range HIT_ATTACK characters.
					if((m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true && m_actor.AllyType == User.Instance.MyAllyType) ||
						(m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_ATTACK) == true && m_actor.PlayData.CharInfo.IsCloseRange() == true))
					{
						m_AttackMovePos = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z, a_TargetActor.Position.x, a_TargetActor.Position.z, 5.0f);
						m_AttackMovePos.y = m_actor.Position.y;
					}
				}
				else
				{
					Debug.LogError("EnterAttack aniInfo==null Kind:" + m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " anikey:" + m_actor.PlayData.CharInfo.charKey);
				}
				
			}
			else if (m_actor.PlayData.CharInfo == null)
			{
				Debug.LogError("EnterAttack CharInfo==null Kind:" + m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name);
			}

            m_actor.PlayData.PlayTrailEffect(ActorManager.Instance.GetCharAniTypeByString(strAniName), m_actor.PlayData.GetAttackSpeed());
			m_actor.SetAnimationAttack(strAniName);

			// A zero length is only logged, and it leads to a zero-length animation timer.
			aniTime = m_actor.GetAnimationLength(strAniName);
			if (aniTime == 0.0f)
			{
				Debug.LogError("EnterAttack aniTime == 0 Kind:" + m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " strAniNAme:" + strAniName);
			}
			// The animation timer uses the same speed rule as the hit timer, so the hit keeps its
			// place within the swing.
			float f_Time = 1.0f;
			if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
			{
				f_Time = aniTime * 10.0f;
			}
			else 
			{
				f_Time = aniTime / m_actor.PlayData.GetAttackSpeed();
			}
			m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());

            _cAttackAniTime.Set(f_Time);
			_cAttackAniTime.Play();

			// InitRootMotion records _startPos, which SetKnockback later uses as the origin for
			// HIT_MOVE pushes.
			InitRootMotion();

			// Clearing the flag means the next entry goes through the stand-point check again.
			_bForceAttack = false;

			// While fighting, the agent is stopped and warped to the current position. The nav
			// obstacle stays off until ExitAttack re-enables it.
			if (m_actor.navGridAgent != null && m_actor.PlayData.IsFighting)
			{
				m_actor.navGridAgent.Stop();
				m_actor.navGridAgent.Warp(m_actor.Position);
			}

			if (m_actor.navGridObs != null)
				m_actor.navGridObs.EnableObstacle(false);
		} while (false);
	}
	/// <summary>
	/// Runs every frame in the attack state. It returns false only for cannons and true otherwise.
	/// </summary>
	private bool UpdateAttack()
	{
		if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.CANNON)
			return false;

		do {
			// If the target was cleared somewhere else during the swing, the actor returns to
			// stay.
			if (m_actor.PlayData.TargetActor == null)
			{
				ChangeState(spuStay);
				break;
			}

			// During the wind-up, close-range HIT_ATTACK characters step toward the lunge point
			// set in EnterAttack.
			if (_cHitTime.isPlay() == true)
			{
				if (m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_ATTACK) == true && m_actor.PlayData.CharInfo.IsCloseRange() == true)
				{
					MoveForward(m_AttackMovePos, 1.2f);
				}
			}

			// Root motion moves the actor only while the animation timer is running.
			if (_cAttackAniTime.isPlay() == true)
			{
				SetRootMotion();
			}

			// 히트 시간에 맞춰서 타격체크or탄생성
			if (_cHitTime.CheckTime() == true)
			{
				// The hit timer is stopped right after it fires, so damage is applied once per
				// swing.
				IsHit = true;

				// 일반원거리, 근거리 공격
				_cHitTime.Stop();

				// The combo count advances only for HIT_ATTACK or HIT_MOVE characters;
				// _GetAnimation reads it on the next entry.
				if (m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_ATTACK) == true || m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true)
				{
					_AttackCount++;
				}

				HitType hitType = HitType.ATTACK;
				double dmage = 0;

				if (m_actor.PlayData.CharInfo.IsCloseRange() == true)		//근거리일 때(타겟을 기준)
				{
					if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.NONE)	//단일 타격
					{
						if (m_actor.PlayData.TargetActor.PlayData.DefenseType != eDefenseType.CANT_ATTACK)
						{
							// The drain target is set before damage is computed.
							m_actor.DrainTarget_CharUnique = m_actor.PlayData.TargetActor.CharUnique;
							dmage = GetDamage(ref hitType, m_actor.PlayData.TargetActor);
							MakeEffectAndApply(m_actor, m_actor.PlayData.TargetActor, "FX_HIT_DEFAULT_RED");
							
							// Knockback is applied only to a target that is still alive, and it is
							// set before SetDamage is called.
							if (!m_actor.PlayData.TargetActor.PlayData.isDie())
							{
								SetKnockback(m_actor.PlayData.TargetActor, hitType);
							}
							m_actor.PlayData.TargetActor.MonoSpuSingle.SetDamage(m_actor.CharUnique, dmage, hitType);
						}
					}
					else
					{
						#region []
						//LINE 타격
						if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.LINE)
						{
							// Fills _AttackTargetActorLists with enemies inside a line area aimed
							// at the target.
							AttackTargetCollect_Line(m_actor.PlayData.TargetActor.Position);
						}
						else if (m_actor.PlayData.CharInfo.eProjectorType == ProjectorType.SECTOR)
						{
							AttackTargetCollect_Sector(m_actor.PlayData.TargetActor.Position);
						}

						// Each collected unique is looked up again and skipped if it is gone, has
						// no state machine, has no HP, or cannot be attacked.
						for (int i = 0; i < _AttackTargetActorLists.Count; i++)
						{
							Actor a_Target = ActorManager.Instance.GetActor(_AttackTargetActorLists[i]);
							
							if (a_Target == null)
								continue;
							if (a_Target.MonoSpuSingle == null)
								continue;
							if (a_Target.PlayData.HP <= 0)
								continue;
							if (a_Target.PlayData.DefenseType == eDefenseType.CANT_ATTACK)
								continue;

							// hitType is reset for each target because GetDamage rewrites it by
							// ref.
							hitType = HitType.ATTACK;
							dmage = GetDamage(ref hitType, a_Target);
							MakeEffectAndApply(m_actor, a_Target, "FX_HIT_DEFAULT_RED");

							if (!a_Target.PlayData.isDie())
							{
								SetKnockback(a_Target, hitType);
							}
							a_Target.MonoSpuSingle.SetDamage(m_actor.CharUnique, dmage, hitType);
						}
						#endregion
					}
				}
				else				//원거리일 때(타겟을 향함)
				{
					// Ranged characters fire a bullet at the target instead of applying damage
					// directly.
					if (m_actor.PlayData.TargetActor != null)
						m_actor.MonoSpuSingle.CreateBullet(m_actor.PlayData.TargetActor.CharUnique, 0, HitType.ATTACK);
				}
			}

			//히트가 끝나면 종료
			if (_cAttackAniTime.CheckTime() == true)
			{
				// The end of the animation picks the next state.
				_cAttackAniTime.Stop();

				// For the local player's character, the search direction comes from the joystick
				// if it is pressed and from the facing otherwise, and GetNonTargetActor picks the
				// next target.
				if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
				{
					Vector3 v_TargetActorDirection = m_actor.transform.forward;
					if (ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick() == true)
					{
						v_TargetActorDirection = ActorManager.Instance.GetUIBattle_Main.GetDirectionByJoyStick();
					}
					long am_TargetUnique = ActorManager.Instance.GetNonTargetActor(m_actor.CharUnique, v_TargetActorDirection.x, v_TargetActorDirection.z, ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick());
					Actor a_TargetActor = ActorManager.Instance.GetActor(am_TargetUnique);

					// While the attack button is held, the actor keeps attacking: a found target
					// is attacked again, and with no target it switches to a non-target attack.
					if (ActorManager.Instance.GetUIBattle_Main.IsPress_BtnAttack == true)
					{
						if (a_TargetActor != null)
							ChangeState(spuAttack, am_TargetUnique);
						else
							ChangeState(spuNonTargetAttack);
					}
					else
					{
						// With the button released, auto mode (ActionType other than eNO_USE)
						// keeps attacking a valid target. Otherwise HIT_MOVE characters wait in
						// attack-stay and all others go to stay.
						if (m_actor.MonoApu.ActionType != MonoAPU.eActionType.eNO_USE)
						{
							if (a_TargetActor != null && a_TargetActor.PlayData.DefenseType != eDefenseType.CANT_ATTACK)
								ChangeState(spuAttack, am_TargetUnique);
							else
								ChangeState(spuAttackStay);
						}
						else
						{
							if (m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true)
								ChangeState(spuAttackStay);
							else
								ChangeState(spuStay);
						}
					}


				}
				else
				{
					// For AI actors, a NORMAL character that just made a strong attack asks
					// MonoApu to move. If Move returns true, no state change is made here.
					bool b_MoveTo = false;
					if (m_actor.PlayData.CharInfo.eChartype == eCharType.NORMAL)
					{
						if (strongAttack == true)
						{
							b_MoveTo = m_actor.MonoApu.Move();
						}
					}

					if (b_MoveTo == false)
					{
						// A lost or dead target, or a finished battle, ends the chain: attack-stay
						// for HIT_MOVE characters, stay for all others.
						if (m_actor.PlayData.TargetActor == null || m_actor.PlayData.TargetActor.PlayData.isDie() == true || Battle.Instance.IsFinishBattle == true)
						{
							if (m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true)
								ChangeState(spuAttackStay);
							else
								ChangeState(spuStay);
						}
						else
						{
							if (m_actor.PlayData.TargetActor.PlayData.DefenseType != eDefenseType.CANT_ATTACK)
							{
								// The attack repeats unless the actor's AI component (MonoApu for
								// NORMAL, MonoApuBoss for Enemy) reports eNO_USE. If b_DoAttack is
								// false, no ChangeState call is made here.
								bool b_DoAttack = true;
								if (m_actor.PlayData.CharInfo.eChartype == eCharType.NORMAL && m_actor.MonoApu.ActionType == MonoAPU.eActionType.eNO_USE)
								{
									b_DoAttack = false;
								}
								else if (m_actor.PlayData.CharInfo.eChartype == eCharType.Enemy && m_actor.MonoApuBoss.ActionType == MonoAPUBoss.eActionType.eNO_USE)
									b_DoAttack = false;

								if (b_DoAttack == true)
								{
									ChangeState(spuAttack, m_actor.PlayData.TargetActor.CharUnique);
								}
							}
						}
					}
				}
			}
		} while (false);
		return true;
	}
	/// <summary>
	/// Undoes EnterAttack: resets the model offset, animation speed and nav obstacle, and starts
	/// the combo reset timer.
	/// </summary>
	private void ExitAttack()
	{
		ExitRootMotion();
		IsHit = false;
		m_actor.SetAnimationSpeed(1.0f);
		if (m_actor.navGridObs != null)
			m_actor.navGridObs.EnableObstacle(true);

		_cAttackCountResetTime.Set(0.6f);
		_cAttackCountResetTime.Play();
	}

	/// <summary>
	/// Returns the attack clip number and sets strongAttack as a side effect.
	/// </summary>
	private byte _GetAnimation()
	{
		byte by_AniNum = 1;
		strongAttack = false;

		if (m_actor.PlayData.CharInfo != null)
		{
			// mono. 몬스터
			if (m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_ATTACK) == true ||
				m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true)
			{
				// The combo length is 5 for close range and 3 otherwise. Example for ranged:
				// counts 1 and 2 are normal and 3 is strong. EnterAttack's skill branch then
				// raises the count to 4, and on the next call 4 > 3 wraps it back to 1.
				int i_count = 0;
				if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
				{
					i_count = 5;
				}
				else
				{
					i_count = 3;
				}

				if (_AttackCount == i_count)
				{
					strongAttack = true;
				}
				if (_AttackCount > i_count)
				{
					_AttackCount = 1;
				}
				by_AniNum = (byte)_AttackCount;
			}
			else
			{
				// 적군이면.
				if (m_actor.AllyType != User.Instance.MyAllyType)
				{
					// mb. 근거리 공격 몬스터
					if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
					{
						// Enemy close-range characters without those attributes cycle the counter
						// through 1, 2, 0, 1 and so on. Each value is checked against the
						// available clips below.
						attackCount++;
						if (attackCount > 2)
						{
							attackCount = 0;
						}
						by_AniNum = (byte)attackCount;
					}
				}
			}
            // Random.Range with ints excludes the maximum, so a ranged TURRET_DROID always gets 1
            // and a close-range one gets 1 or 2.
            if(m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.TURRET_DROID)
            {
                int attackAniCount = 1;
                if(m_actor.PlayData.CharInfo.IsCloseRange() == true)
                {
                    attackAniCount = 3;
                }
                by_AniNum = (byte)UnityEngine.Random.Range(1, attackAniCount);
            }
			// Any number without a matching "attack{N}" clip, or a character with no animation
			// info, falls back to 1.
			if (m_actor.PlayData.CharInfo._CharAniInfo != null)
			{
				string strAniName = StringBuilder.StringFormat("{0}{1}", "attack", by_AniNum);
				if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(strAniName) == false)
				{
					by_AniNum = 1;
				}
			}
			else
			{
				by_AniNum = 1;
			}
		}

		return (by_AniNum);
	}

	/// <summary>
	/// Records the swing's start point. Root motion is enabled only when there is no trigger
	/// contact, no map-wall contact, and the move speed is positive.
	/// </summary>
	private void InitRootMotion()
	{
		_startPos = m_actor.Position;

        if (m_actor.listTriggerActorUnique.Count == 0 && m_actor.bTriggerMapWall == false)
        {
            if (m_actor.PlayData.MoveSpeed > 0.0f)
            {
                m_actor.animator.applyRootMotion = true;
            }
            else
            {
                m_actor.animator.applyRootMotion = false;
            }
        }
        else
        {
			m_actor.animator.applyRootMotion = false;
		}
	}
	/// <summary>
	/// Copies the animator's root position onto the actor and zeroes the model's local offset, so
	/// the model stays on the actor.
	/// </summary>
	private void SetRootMotion()
	{
		if(m_actor.animator.applyRootMotion == false)
		{
			return;
		}

		m_actor.Position = m_actor.animator.rootPosition;
		m_actor.Root3DGameObject.transform.localPosition = Vector3.zero;
		
	}
	/// <summary>
	/// Puts the model back at its parent's origin with zero rotation once the swing ends.
	/// </summary>
	private void ExitRootMotion()
	{
		m_actor.Root3DGameObject.transform.localPosition = Vector3.zero;
		m_actor.Root3DGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}
	/// <summary>
	/// Returns false when the target is a boss. For close-range characters, it returns true only if
	/// the grid cell at the Math_Line3 point 0.6 from the given position is navigable.
	/// </summary>
	private bool CheckAttackMove(float x, float z)
	{
		if (m_actor.PlayData.TargetActor != null)
		{
			if (m_actor.PlayData.TargetActor.IsBoss() == true)
			{
				return false;
			}
		}

		if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
		{
			Vector3 v_Position = COMMON_Type.Math_Line3(x, z, m_actor.Position.x, m_actor.Position.z, 0.6f);
			v_Position.y = m_actor.Position.y;

			GridCell grid = NavGridMain.GetCell(v_Position);
			if(grid != null && grid.isNavigable == true)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The reach is the attack area scale plus this actor's scaled capsule radius. Example: 3 + 0.5
	/// × 2 = 4.
	/// </summary>
	public void AttackTargetCollect_Line(Vector3 target)
	{
		float f_Length = m_actor.PlayData.CharInfo.fAttackAreaScale;
		f_Length += (m_actor.PlayData.CharInfo.fCapsuleRadius * m_actor.PlayData.CharInfo.fScale);

		Vector3 v_Target = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z, target.x, target.z, f_Length);
		// Two side points are computed by Math_Line2 at ±11.5 times the aspect ratio. Dir1 points
		// from the right point to the left point, and Dir2 points the other way.
		Vector3 v_Right = COMMON_Type.Math_Line2(v_Target.x, v_Target.z, m_actor.Position.x, m_actor.Position.z, m_actor.PlayData.CharInfo.fAttackAspectRation* -11.5f);
		Vector3 v_Left = COMMON_Type.Math_Line2(v_Target.x, v_Target.z, m_actor.Position.x, m_actor.Position.z, m_actor.PlayData.CharInfo.fAttackAspectRation * 11.5f);
		Vector3 v_Dir1 = v_Left - v_Right;
		Vector3 v_Dir2 = v_Right - v_Left;
		v_Dir1.Normalize();
		v_Dir2.Normalize();

		// The list and drain target are cleared first. The drain target ends as the last actor
		// added, or 0 if none is added.
		_AttackTargetActorLists.Clear();
		m_actor.DrainTarget_CharUnique = 0;

		var msList = ActorManager.Instance.GetEnemyActorList(m_actor.AllyType);
		if (msList != null)
		{
			int i_count = msList.Count;
			Actor a_Target;
			Vector3 v_MyTarget;
			Vector3 v_Temp4;
			Vector3 v_Temp5;

			for (int i = 0; i < i_count; i++)
			{
				a_Target = msList[i];

				if (this.IsValidActor(a_Target) == false)
				{
					continue;
				}

				//반지름은 캐릭터의 크기
				v_MyTarget = a_Target.GetNearTargetPoint(m_actor.Position) - m_actor.Position;
				v_MyTarget.y = 0;
				float f_MyTarget= v_MyTarget.magnitude;
				f_MyTarget -= (a_Target.PlayData.CharInfo.fCapsuleRadius * a_Target.PlayData.CharInfo.fScale);


				if (f_Length >= f_MyTarget)
				{
					v_MyTarget = a_Target.GetNearTargetPoint(m_actor.Position);
					v_MyTarget.y = 0;

					// Both vectors are unit length, so each dot product is at most 1 and the π/2
					// bound never rejects anything; only the sign matters. Two non-negative dot
					// products mean the target projects onto the segment between v_Right and
					// v_Left.
					v_Temp4 = v_MyTarget - v_Right;
					v_Temp5 = v_MyTarget - v_Left;
					v_Temp4.Normalize();
					v_Temp5.Normalize();

					float d1 = Vector3.Dot(v_Temp4, v_Dir1);
					if(d1 <= ((Math.PI* 90)/180) && d1 >= 0)
					{
						d1 = Vector3.Dot(v_Temp5, v_Dir2);
						if (d1 <= ((Math.PI * 90) / 180) && d1 >= 0)
						{
							_AttackTargetActorLists.Add(a_Target.CharUnique);
							m_actor.DrainTarget_CharUnique = a_Target.CharUnique;
						}
					}
				}
			}
		}	
	}
	/// <summary>
	/// Range is measured from the tip point v_Target rather than from the attacker. The half-angle
	/// is the angle between the forward direction and the Math_Line2 point built from ten times the
	/// aspect ratio.
	/// </summary>
	public void AttackTargetCollect_Sector(Vector3 target)
	{
		float f_Length = m_actor.PlayData.CharInfo.fAttackAreaScale;
		float f_PlayerRadians = m_actor.PlayData.CharInfo.fAttackAspectRation * 10;

		f_Length += (m_actor.PlayData.CharInfo.fCapsuleRadius * m_actor.PlayData.CharInfo.fScale);

		Vector3 v_Target = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z, target.x, target.z, f_Length);
		Vector3 v_Line = COMMON_Type.Math_Line2(m_actor.Position.x, m_actor.Position.z, v_Target.x, v_Target.z, f_PlayerRadians);
		Vector3 v_VectorBack = v_Target - m_actor.Position;
		v_VectorBack.y = 0;
		Vector3 v_VectorCom = v_Line - m_actor.Position;
		v_VectorCom.y = 0;
		v_VectorBack.Normalize();
		v_VectorCom.Normalize();

		_AttackTargetActorLists.Clear();
		m_actor.DrainTarget_CharUnique = 0;

		var msList = ActorManager.Instance.GetEnemyActorList(m_actor.AllyType);
		{
			int i_count = msList.Count;
			for (int i = 0; i < i_count; i++)
			{
				Actor a_Target = msList[i];

				if (this.IsValidActor(a_Target) == false)
				{
					continue;
				}

				//반지름은 캐릭터의 크기
				float f_Radians = Vector3.Distance(a_Target.Position, v_Target);
				f_Radians -= (a_Target.PlayData.CharInfo.fCapsuleRadius * a_Target.PlayData.CharInfo.fScale);

				if (f_Length >= f_Radians)
				{
					Vector3 v_VectorTarget = a_Target.Position - m_actor.Position;
					v_VectorTarget.y = 0;
					v_VectorTarget.Normalize();


					// The dot product is clamped before Acos because rounding can push it just
					// past ±1, which would make Acos return NaN.
					float d1 = Mathf.Clamp(Vector3.Dot(v_VectorBack, v_VectorTarget), -1.0f, 1.0f);
					float rad1 = (float)Math.Acos(d1);

					float d2 = Vector3.Dot(v_VectorBack, v_VectorCom);
					float rad2 = (float)Math.Acos(d2);

					if (rad1 <= rad2)
					{
						_AttackTargetActorLists.Add(a_Target.CharUnique);
						m_actor.DrainTarget_CharUnique = a_Target.CharUnique;
					}

				}
			}
		}		
	}

	/// <summary>
	/// Only actors that exist, are alive and are in combat can be collected.
	/// </summary>
	private bool IsValidActor(Actor actor)
	{
		if (actor == null)
		{
			return false;
		}

		if (actor.PlayData.isDie() == true)
		{
			return false;
		}

		if (actor.PlayData.IsFighting == false)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// No knockback is applied for a miss, a target on the local player's side, KNOCKBACK_NO,
	/// CANT_ATTACK, a target already in PROBLEM unless it is Airborne, or a target that is DOWN.
	/// </summary>
	private void SetKnockback(Actor targetActor, HitType hitType)
	{
		var monoSPUSingle = targetActor.MonoSpuSingle;

		if (hitType == HitType.MISS) return;
		//Mineマインは当たっても吹き飛ばない
		if (targetActor.AllyType == User.Instance.MyAllyType) {
			return;
		}
		//Boss 무적
		if (targetActor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.KNOCKBACK_NO) == true) {
			return;
		}
		//Cant Damege 공격불가
		if (targetActor.PlayData.DefenseType == eDefenseType.CANT_ATTACK) {
			return;
		}
		
		if(monoSPUSingle.StateID == MonoSPU_Single.eStateID.PROBLEM &&
			targetActor.ProblemState != StateType.Airborne )
		{
			//風属性以外では吹き飛ばさない
			return;
		}
		//ダウン中は排除
		if(targetActor.ProblemState == StateType.DOWN) {
			return;
		}

		if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_ATTACK) == true)
		{
			targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuAniMotion);
			
			// m_HitTime is passed as the push distance, and a strong attack overwrites it with 2
			// first. This also changes the shared m_HitTime field.
			var isMinDis = m_actor.PlayData.CharInfo.IsCloseRange() || strongAttack;
			if (isMinDis)
			{
				if (strongAttack) {
					m_HitTime = 2;
				}
				Vector3 v_Position = COMMON_Type.Math_Line3(targetActor.Position.x, targetActor.Position.z, m_actor.Position.x, m_actor.Position.z, m_HitTime);
				v_Position.y = targetActor.Position.y;
				targetActor.MonoSpuSingle.ChangeState(
					targetActor.MonoSpuSingle.spuProblem, StateType.Knockback,  2.0f, 
					0, Char_Define.eCharAnimationType.Damage1, 0, m_actor.Position, v_Position, 0,0,0);
			}
		}
		else if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.HIT_MOVE) == true)
		{
			targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuAniMotion);

			if (m_actor.PlayData.CharInfo.IsCloseRange())
			{
				// UpdateAttack has already incremented _AttackCount before the hit, so subtracting
				// one names the clip that was just played. The z of the root animation's last key
				// becomes the push distance, measured from _startPos.
				string strAniName = StringBuilder.StringFormat("attack{0}", _AttackCount - 1);
				NrTableCharRootAni aniRoot = TableCharRootAni.Instance.Get(m_actor.PlayData.CharInfo.siRootAniKey, strAniName);
				if (aniRoot != null && aniRoot.Position.Count > 0)
				{
					Vector3 v_Position = COMMON_Type.Math_Line3(targetActor.Position.x, targetActor.Position.z, _startPos.x, _startPos.z, aniRoot.Position[aniRoot.Position.Count - 1].z);
					v_Position.y = targetActor.Position.y;
					targetActor.MonoSpuSingle.ChangeState(
						targetActor.MonoSpuSingle.spuProblem, StateType.Knockback,  0.5f,
						0, Char_Define.eCharAnimationType.Damage1, 0, m_actor.Position, v_Position,0,0,0);
				}
			}
		}
		else if (strongAttack) {
			Vector3 v_Position = COMMON_Type.Math_Line3(targetActor.Position.x, targetActor.Position.z, m_actor.Position.x, m_actor.Position.z, 1.0f);
			v_Position.y = targetActor.Position.y;
			targetActor.MonoSpuSingle.ChangeState(
				targetActor.MonoSpuSingle.spuProblem, StateType.Knockback,  0.5f,
				0, Char_Define.eCharAnimationType.Damage1, 0, m_actor.Position, v_Position,0,0,0);
		}
	}

	//2.State Enter
	private void EnterMoveTo(params System.ValueType[] lists)
	{
		do {
			if (lists.Length == 0)
				Debug.LogError("EnterMoveTo() params is null!");

			// lists[0] must be a boxed Vector3.
			_TargetPosition = (Vector3)lists[0];

			// If a path is found, the destination becomes the path's end point. If no path is
			// found or the agent is disabled, the actor stays where it is.
			if (_navGridAgent != null)
			{				
				if(m_actor.navGridAgent.enabled == true)
				{
					if (_navGridAgent.movingTarget != null)
						_navGridAgent.SetMovingTarget(null);

					_navGridAgent.SetDestination(_TargetPosition, false);

					if (_navGridAgent.isFindPath == true)
					{
						_TargetPosition = _navGridAgent.EndPnt;
					}
					else
					{
						_navGridAgent.Stop();
						_TargetPosition = m_actor.Position;
					}
				}
				else
				{
					_TargetPosition = m_actor.Position;
				}
			}

			//현재 TargetActor가 NULL이 아닌  이전 TargetActor와 다를 경우 이전 Actor의 GridUpdate상태를 초기화 시켜줘야 함
			if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true && m_actor.PlayData.TargetActor != null)
			{
				m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
			}

			// Move, Run Animation 지정
			if ((int)TableCharInfo.Instance.Get(m_actor.PlayData.Kind).eEnemyKind >= (int)eEnemyKind.FIXED_TURRET && m_actor.PlayData.TargetActor != null)
			{ // 이동 못하는 종류의 Enemy
				m_actor.PlayData.TargetActor.PlayData.LineEnable = false;
				MelreLix.HighlightingSystem.SetOutline(m_actor.PlayData.TargetActor.GetSkinnedMeshRenderer(), Color.red, false, 0.002f);
			}
			
			// Moving drops the lock-on, so the next attack must choose a target again.
			m_actor.PlayData.TargetActor = null;
			// The clip depends on pose: EST runs with the effect ball on, STF dash-walks, and any
			// other pose keeps its current clip.
			if (m_actor.PlayData.CharPose == Pose.EST)
			{
				m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
				m_actor.PlayData.EnableSTFEffectBall(true);
			}
			else if (m_actor.PlayData.CharPose == Pose.STF)
			{
				m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
			}

			_vPreCharPosition = m_actor.Position;
			_cStopMoveTime.Play();
		} while (false);
	}
	private bool UpdateMoveTo()
	{
		do {
			Vector3 v_TargetPosition;

			// The steering point is the top of the path stack, or the final target once the stack
			// is empty.
			if (_navGridAgent.pathStack.Count == 0)
			{
				v_TargetPosition = _TargetPosition;
			}
			else
			{
				v_TargetPosition = _navGridAgent.pathStack.Peek();
			}
			

			Vector3 v_remain = v_TargetPosition - this.transform.position;
			v_remain.y = 0;					//남은 거리의 높이는 무시함

			// This is compared with a squared length, so arrival happens within about 0.387 units.
			// Example: 0.3 remaining gives 0.09, which counts as arrived.
			float f_MinRange = 0.15f;

			if (v_remain.sqrMagnitude > f_MinRange)
			{
				v_remain.Normalize();
				// This only rotates the actor; the only change of position in this method is the
				// snap on arrival.
				_CharRotate(v_remain);
			}
			else
			{
				// When the move came from patrol, the patrol index steps in the current direction
				// and control returns to patrol.
				if (_ePreStateID == eStateID.MOVEPATROL)
				{
					if (_PatrolDirection == true)
					{
						_NowPatrol++;
					}
					else
					{
						_NowPatrol--;
					}
					ChangeState(spuMovePatrol);
				}
				else
				{
					m_actor.Position = v_TargetPosition;

					//Npc 처리 부분을 수정(길 찾기 관련, stop -> pos가 어긋나는 문제 수정)
					bool b_UpdateAgent = false;
					// If the focused character's joystick is pressed, the actor stays in this
					// state instead of switching to stay.
					if (m_actor.CharUnique == User.Instance.FocusUnique)
					{
						b_UpdateAgent = ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick();
					}
					
					if(b_UpdateAgent == false) 
					{
						ChangeState(spuStay);
					}

				}
			}
		} while (false);

		return true;
	}
	/// <summary>
	/// Leaving the move turns off any dash. The effect ball is switched off unless _eStateID is
	/// still MOVETO.
	/// </summary>
	private void ExitMoveTo()
	{
		if (m_actor.PlayData.IsDash == true)
			this._UseDash(false, 3.0f);

		if (_eStateID != eStateID.MOVETO)
			m_actor.PlayData.EnableSTFEffectBall(false);
	}	
	#endregion
}
