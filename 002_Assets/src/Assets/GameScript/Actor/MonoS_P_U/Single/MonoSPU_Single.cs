/*
 * Runs the character's movement, follow, skill and casting states as Enter, Update and Exit
 * handlers, which ChangeState switches between and passes a params array of boxed values.
 * ForceMove walks to a fixed point and then goes to attack, stay or a new point from the grid
 * agent. MoveFollow chases a target, with an optional close-range dash, until it is in range and
 * switches to attack. Skill either fires at once or first goes to Casting, which sets bUseCasting
 * and re-enters Skill with the same index. The handlers share state such as m_Skill,
 * i16SkillIndex, skillTargetPos and the _cPlayAniTime, _cCastTime and _cBFCastingTime timers.
 */
using UnityEngine;
using System.Collections.Generic;
using static MelreLix.TimesUtility;

using ValtaNix;

using Teldetec.COMMON;

using Core.NavMeshPlus;

using foundation;

using System.Xml.Serialization;
using System;

public partial class MonoSPU_Single : MonoBehaviour {
	
	/// <summary>
	/// Expects a Vector3 destination in lists[0].
	/// </summary>
	void EnterForceMove(params System.ValueType[] lists)
	{
		if(lists.Length == 0) {
			Debug.LogError("EnterForceMove() params is null!");
		}	
		_TargetPosition = (Vector3)lists[0];
		
		_navGridAgent.SetDestination(_TargetPosition);
		
		// BRun1 stays only when the pose is neither Back nor Front, because the branch below
		// replaces it for those two poses.
		m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);     		
		
		// Cleared on entry. UpdateForceMove sets it again only when the agent can stop at the
		// destination.
		_bForceAttack = false;
		
		if (m_actor.PlayData.CharPose == Pose.Back) 
		{			
			m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);		
		}
		else if (m_actor.PlayData.CharPose == Pose.Front) 
		{			
			m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);		
		}

		m_actor.PlayData.EnableSTFEffectBall(true);
        // Stores the start position and restarts the stop-move timer.
        _vPreCharPosition = m_actor.Position;
		_cStopMoveTime.Play();
	}
	
	bool UpdateForceMove()
	{
		// The vertical offset is dropped, so arrival is judged on the ground plane only.
		Vector3 difference = _TargetPosition - m_actor.Position;
		difference.y = 0f;
		
		float sqrDistance = difference.sqrMagnitude;
		// The check compares squared lengths to avoid a square root. For example, 0.15 units away
		// gives 0.0225, which is below 0.04, so the character has arrived.
		const float delta = 0.2f * 0.2f;	
		
		if (sqrDistance < delta)
		{
            Vector3 Position = Vector3.zero;
            // _eStopStateID picks what happens after arrival. The grid agent also uses it when
            // choosing a stop point.
            bool isAttackState = _eStopStateID == eStateID.ATTACK ? true : false;

            // Falls back to the actor's own position when there is no target.
            Vector3 targetPoint = m_actor.Position;
            if (m_actor.PlayData.TargetActor != null) {
                targetPoint = m_actor.PlayData.TargetActor.GetTargetPoint(m_actor.Position, m_actor.TargetPointIndex);
            }
			// When IsStop returns true, it writes a replacement point into Position, and force
			// move restarts toward that point.
			if (m_actor.navGridAgent.IsStop(ref Position, isAttackState, m_actor.PlayData.CharInfo.eWeaponType, targetPoint))
			{
				ChangeState(spuForceMoveTo, Position);
			}
			else
            {
                _bForceAttack = true;
				// Only ATTACK and STAY lead to a state change. Any other stop state leaves the
				// actor in force move.
				if (_eStopStateID == eStateID.ATTACK) 
				{
					ChangeState(spuAttack, m_actor.PlayData.TargetUnique);
				}
				else if (_eStopStateID == eStateID.STAY) 
				{
					ChangeState(spuStay);
				}
				
			}
		}
		else
		{		
			if(difference != Vector3.zero)
				_CharRotate(difference);
		}
		
		return (true);
	}
	
	
	/// <summary>
	/// Turns off the effect ball that EnterForceMove turned on.
	/// </summary>
	void ExitForceMove()
	{		
        m_actor.PlayData.EnableSTFEffectBall(false);
	}
	
	/// <summary>
	/// Expects the target's unique id as a long in lists[0].
	/// </summary>
	void EnterMoveFollow(params System.ValueType[] lists)
	{
		
		if(lists.Length == 0) {
			Debug.LogError("EnterMoveFollow() params is null!");
		}
		
		var _TargetUnique = (long)lists[0];
		var actor = ActorManager.Instance.GetActor(_TargetUnique);
		// When the target changes, the old target's default-grid flag is cleared, but only for the
		// user's own character. This mirrors the set a few lines below.
		if (m_actor.PlayData.TargetActor != null)
		{
			if (m_actor.PlayData.TargetActor != actor)
			{
                if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
                {
				    m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
                }
			}
		}
		
		// An unknown id clears both target fields together, using -1 and null, and falls back to
		// stay.
		if (actor == null)
		{
            m_actor.PlayData.TargetUnique = -1;
			m_actor.PlayData.TargetActor = null;			
			ChangeState(spuStay);
		}
		else
		{
            m_actor.PlayData.TargetActor = actor;
            m_actor.PlayData.TargetUnique = actor.CharUnique;
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))                
            {
                    actor.PlayData.SetDefaultGrid(true);
            }            

			transform.LookAt(actor.transform, Vector3.up);
			if (_navGridAgent != null)
			{				
				// A Crystal gets a fixed destination at its target point. Every other kind is
				// tracked as a moving transform.
				if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Crystal) 
				{					
					Vector3 TargetPosition = actor.GetTargetPoint(m_actor.Position, m_actor.TargetPointIndex);
					_navGridAgent.SetDestination(TargetPosition, false);					
				}
				else
				{
					_navGridAgent.SetMovingTarget(actor.transform);
				}
			}		
			
			// Unlike force move, the effect ball is turned on here only in the Back pose.
			// ExitMoveFollow turns it off in every case.
			if (m_actor.PlayData.CharPose == Pose.Back) 
			{			
				m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);  
				m_actor.PlayData.EnableSTFEffectBall(true);
			}
			else if (m_actor.PlayData.CharPose == Pose.Front) 
			{			
				m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
			}

            _vPreCharPosition = m_actor.Position;
			_cStopMoveTime.Play();
		}
	}

	bool UpdateMoveFollow()
	{
		// A target that is gone, dead or no longer fighting is dropped, and any dash in progress
		// is ended.
		if (m_actor.PlayData.TargetActor == null || m_actor.PlayData.TargetActor.PlayData.isDie() || m_actor.PlayData.TargetActor.PlayData.IsFighting == false)
		{
			m_actor.PlayData.TargetUnique = -1;
			m_actor.PlayData.TargetActor = null;			
			ChangeState(spuStay);

			if (m_actor.PlayData.IsDash)
				_UseDash(false, 3f);
			return (true);
		}
		
		float dist = GetAttackDistance(m_actor.PlayData.TargetActor);

		// The reach adds both capsule radii to the attack range. For example, a range of 2 with
		// radii of 0.5 and 0.5 gives 3.
		var attackRange = m_actor.PlayData.AttackRange + m_actor.PlayData.CharInfo.fCapsuleRadius + m_actor.PlayData.TargetActor.PlayData.CharInfo.fCapsuleRadius;

		// 접근 체크
		if (dist > attackRange)
		{
			// Turns the character toward the next path node before it moves there, with height
			// flattened.
			if (_navGridAgent.pathStack.Count > 0) {
				var nextGrid = _navGridAgent.pathStack.Peek();
				Vector3 preRotate = nextGrid - m_actor.Position;
				preRotate.y = 0f;
				_CharRotate(preRotate);
			}

			//자기 캐릭터 근거리 돌진
			if (m_actor.AllyType == User.Instance.MyAllyType && m_actor.PlayData.CharInfo.IsCloseRange() && _cCloseRangeDashDelayTime.CheckTime()) {

				// Squared distance travelled since the dash began. It is compared with limitDash
				// squared below.
				float curDelta = (_DashStartPoint - m_actor.Position).sqrMagnitude;
				float limitDash = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.MAX_APPROACH_DASH_DISTANCE).Value;

				//돌진 시작
				float delta = m_actor.PlayData.AttackRange * foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.BattleDashAttackRangePersent).Value;
				// A dash starts only in the band between delta and limitDash. For example, with
				// AttackRange 2, a percent constant of 1.5 and a limit of 8, delta is 3, so a
				// distance of 5 starts a dash.
				if (m_actor.PlayData.IsDash == false && dist < limitDash && dist > delta) {
					_cCloseRangeDashDelayTime.Play();
					_DashStartPoint = m_actor.Position;
					_UseDash(true, 3f);
				}
				//돌진 끝
				else if(curDelta > (limitDash * limitDash)) {
					_UseDash(false, 3f);
				}
			}
		}
		else if (dist < attackRange && m_actor.PlayData.IsDash)
		{
			_UseDash(false, 3f);
		}
		else
		{			
			ChangeState(spuAttack, m_actor.PlayData.TargetUnique);
		}

		return (true);
	}
	
	/// <summary>
	/// Clears the moving target and stops the agent, so the next state starts still.
	/// </summary>
	void ExitMoveFollow()
	{
		if (m_actor.PlayData.IsDash)
			_UseDash(false, 3f);
		
		m_actor.PlayData.EnableSTFEffectBall(false);
		
		if (_navGridAgent != null)
		{
			_navGridAgent.SetMovingTarget(null);
			_navGridAgent.Stop();
		}
	}
	
	/// <summary>
	/// Expects a short skill index followed by the x, y and z floats of the target position, which
	/// is the layout UpdateCasting sends.
	/// </summary>
	void EnterSkill(params System.ValueType[] lists)
	{
		i16SkillIndex = (short)lists[0];
		skillTargetPos = new Vector3((float)lists[1], (float)lists[2], (float)lists[3]);
		m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
		// An unknown skill index logs an error and falls back to stay.
		if(m_Skill == null)
		{
			Debug.LogError("EnterSkill == null "+i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique);
			ChangeState( spuStay );
			return;
		}

		//몬스터가 버프 사용시 방향바꾸지 않음
		if(m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Crystal &&
			m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Stone && 
			m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Gem && 
			m_Skill.Skill_Info.eTargetType != TargetType.Ally2 && 
			m_Skill.Skill_Info.eTargetType != TargetType.Ally3 )
		{
			// Crystal, Stone and Gem kinds, and Ally2 or Ally3 targets, keep their current facing.
			transform.LookAt(skillTargetPos, Vector3.up);
		}		

		if (m_Skill.Skill_Info.eSkillUseType != SkillUseType.HERO_PASSIVE)
		{
			float sqrDistance = Vector3.Distance(m_actor.Position, skillTargetPos);
			// The distance is reduced by the scaled capsule radius. For example, 6 - 2 * 0.5 = 5,
			// which is then checked against fRange.
			sqrDistance -= m_actor.PlayData.CharInfo.fScale*m_actor.PlayData.CharInfo.fCapsuleRadius;

			if (m_Skill.Skill_Info.IsCheckRange() || m_Skill.Skill_Info.eSkillType == SkillType.Latent1)
			{
				if (sqrDistance > m_Skill.Skill_Detail.fRange)
				{
					// Out of range but under 100 with a nonzero move speed, the actor walks in
					// range through spuMoveSkill. Otherwise it stays. Both paths return without
					// using the skill.
					if (sqrDistance < 100f && m_actor.PlayData.MoveSpeed > 0)
					{
						ChangeState(spuMoveSkill, i16SkillIndex, skillTargetPos);
					}
					else
					{						
						ChangeState(spuStay);
					}
					
					return;
				}
			}	
		}	
		
		Point Pos = new Point();
		// The skill fires now if it has no cast time or if Casting has just finished. Otherwise
		// the else branch sends it to Casting.
		if ( m_Skill.Skill_Detail.fCastingTime == 0 || bUseCasting ) 
		{
			if(m_Skill.Skill_Info.eTargetType != TargetType.Ally2 && m_Skill.Skill_Info.eSkillUseType != SkillUseType.HERO_PASSIVE)
			{
				// Snaps the target height to the grid cell when a cell is found.
				if (NavGridMain.GetCridCoord(skillTargetPos, out Pos) )
				{
					skillTargetPos.y = NavGridMain.GetWorldPositionY((int)Pos.x, (int)Pos.y);
				}
				
				// When arriving from Casting, the area is not redrawn here, because EnterCasting
				// may already have drawn it.
				if(_ePreStateID != eStateID.CASTING)
				{
					m_Skill.DrawNonTargetArea(skillTargetPos);	
				}
			}
			
			if (m_Skill.Skill_Info.eSkillType == SkillType.FixedBullet1 ) 
			{
				// FixedBullet1 clamps the target onto the bullet line at the bullet range. The
				// actor then dashes there at bullet speed, and ExitSkill restores the default
				// speed.
				skillTargetPos = COMMON_Type.Math_Line1 (m_actor.Position.x, m_actor.Position.z, skillTargetPos.x, skillTargetPos.z, m_Skill.GetSkillBulletRange());
				skillTargetPos.y = transform.position.y;
				
				m_actor.PlayData.MoveSpeed = m_Skill.Skill_Detail.fBullet_Speed;
				m_actor.navGridAgent.GridAgent.AdjustEndPosition_Dash(skillTargetPos);
				skillTargetPos = m_actor.navGridAgent.GridAgent.EndPnt;
				
				_navGridAgent.useDash = true;
				_navGridAgent.SetMovingTarget(null);
				_navGridAgent.SetDestination(skillTargetPos);		
			}
			
			m_Skill.Use(skillTargetPos);
			
			Char_Define.eCharAnimationType eSkillCastNAni = m_Skill.Skill_Code.CastingAnimation;
            
			float fAnimationSpeed = 1f;
			
			// Close-range characters play the casting clip through the attack path with root
			// motion. Others use the normal animation at speed 1.
			if(m_actor.PlayData.CharInfo.IsCharAtb((long)Char_Define.eCharATB.CloseRange))
			{			
				strAniName = ActorManager.Instance.GetCharAniType(eSkillCastNAni);
				
				if(m_Skill.Skill_Info.eSkillUseType == SkillUseType.Ally)
				{
				//자기 자신 어텍안에 있는지 확인
					float fAniTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(strAniName);
					// An Ally skill with no clip time falls back to BStay1 and fires the hit event
					// immediately.
					if( fAniTime <= 0)
					{
						strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.BStay1);
						m_actor.MonoSpuSingle.AnimationEventFunc(Char_Define.eCharAnimationEventType.USE_ACTOR_HIT4, null);
					}
				}
			
				m_actor.SetAnimationAttack( strAniName );
				
				if(m_Skill.Skill_Info.eSkillUseType == SkillUseType.Attack)
				{
					// Attack skills scale the animation by attack speed. fAnimationSpeed also
					// feeds the trail effect.
					fAnimationSpeed = m_actor.PlayData.GetAttackSpeed();
					m_actor.SetAnimationSpeed( m_actor.PlayData.GetAttackSpeed() );
				}				
				
				InitRootMotion();
			}
			else
			{
				m_actor.SetAnimationSpeed(1);
				m_actor.SetAnimation(eSkillCastNAni, 0.04f);
			}
			
			m_actor.PlayData.PlayTrailEffect(eSkillCastNAni, fAnimationSpeed);
			
			if (m_Skill.Skill_Info.strSkillAiType == AIPatternType.Warp_Attack) 
			{
				m_actor.Position = skillTargetPos;
			}
			
			//발도술 방어는 항상 사용
			if (m_actor.AllyType == eAllyType.eAllyType_Ally1 && m_Skill.Skill_Info.eSkillUseType != SkillUseType.Attack) 
			{				
				m_actor.PlayData.DefenseType = eDefenseType.DefenseFront;				
			}
			
			if(m_Skill.Skill_Info.eSkillType == SkillType.Body4 || m_Skill.Skill_Info.eSkillUseType == SkillUseType.HERO_PASSIVE) 
			{
				m_actor.PlayData.DefenseType = eDefenseType.DefenseFront;				
			}
			
			//********************** 이펙트 처리 ************************	
			
			var sCasting = m_Skill.Skill_Code.CastingEffect;
			// Skipped when the effect code is the literal "0" or the pool returns nothing. CHAR
			// placement parents the effect to the actor.
			if(sCasting != "0")
			{
				var ef = EffectManager.Instance.GetEffectPool(sCasting, 0);
				if(ef != null)
				{					
					if(m_Skill.Skill_Code.CastingEffect_Pos == CastingEffectPos.CHAR)
					{
						ef.baseData.ParentGameObject = m_actor.gameObject;						
					}
					ef.baseData.Position = m_actor.Position;
					ef.baseData.Rotation = transform.rotation.eulerAngles;
					EffectUtility.OnCallbak(ef);
				}
			}
							
			// Stays true until ExitSkill clears it.
			IsHit = true;		
			
			float hitTime = 0f;
			
			NrTableCharAniHitTime charAniHit = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(m_actor.PlayData.CharInfo.charKey);
			if (charAniHit != null)
			{
				hitTime = charAniHit.HitTime( ActorManager.Instance.GetCharAniType( eSkillCastNAni ) );
			}
			
			float aniPlayTime = 0f;
			
			if ( mAnimation_Legacy != null )
			{		
				aniPlayTime = mAnimation_Legacy.GetClip(CurAnimationType_String).length;		
			}
			else
			{
				// With an Animator, the length comes from the first clip playing on layer 0.
				aniPlayTime = mAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
			} 
			
			// Each timing falls back to the other when it is zero or less. For example, a clip of
			// 1.2 with attack speed 1.5 becomes 0.8 seconds for Attack skills.
			if(aniPlayTime <= 0)
			{
				aniPlayTime = hitTime;
			}
			
			if(hitTime <= 0)
			{
				hitTime = aniPlayTime;
			}
			
			if(m_Skill.Skill_Info.eSkillUseType == SkillUseType.Attack)
			{
				hitTime /= m_actor.PlayData.GetAttackSpeed();
				aniPlayTime /= m_actor.PlayData.GetAttackSpeed();
			}
			
			if (m_Skill.Skill_Info.eSkillUseType == SkillUseType.Ally) 
			{
				aniPlayTime += ActorManager.Instance.GetUICharacters.fSceneCamLifeTime;
			}
			
			// This timer ends the skill in UpdateSkill.
			_cPlayAniTime.Set(aniPlayTime);
			_cPlayAniTime.Play();

			// The camera action runs only for the focused character, only for non-Ally and
			// non-passive skills, and only when skill production quality is enabled.
			if ( m_actor.CharUnique == User.Instance.FocusUnique && 
				m_Skill.Skill_Info.eSkillUseType != SkillUseType.Ally && 
				m_Skill.Skill_Info.eSkillUseType != SkillUseType.HERO_PASSIVE &&
				foundation.NrTSingleton<QualityManager>.Instance.IsSkillProduction == true)
			{
				if (m_Skill.CheckSkillCameraAction())
				{
					CameraBattle.Instance.EnableMapByUsingSkill(false);
					m_actor.PlayData.SkillActionCamera.SetActive(true);
				}
				else
				{
					NrTableBattle_SkillCamera_Info infoSkillCameraAction = foundation.NrTSingleton<TableBattle_SkillCamera_Info>.Instance.Get(m_actor.PlayData.CharInfo.siUnique, i16SkillIndex);
					CameraBattle.Instance.SetSkillCameraAction(0, infoSkillCameraAction);
				}
			}
			
			// Reset so the next entry with a cast time goes through Casting again.
			bUseCasting = false;
			
			m_actor.SkillMgr.InitCoolTime(i16SkillIndex);			
			m_actor.SkillMgr.SetDelayExceptUseSkill(i16SkillIndex, aniPlayTime);
            // The user-level delay with -1 applies only when this is not the last attack skill.
            if (m_actor.SkillMgr.GetLastAttakSkill() != i16SkillIndex && m_actor.CharUnique == User.Instance.FocusUnique)
            {
                User.Instance.m_UserSkillManager.SetDelayExceptUseSkill(-1, aniPlayTime);
            }
			// FixedBullet1 keeps the agent running toward the dash end point.
			if (_navGridAgent != null && m_Skill.Skill_Info.eSkillType != SkillType.FixedBullet1)
			{					
				_navGridAgent.Stop();
			}
			
			// Shows the notify text for 2.5 seconds unless its type is "none" or its key is "0".
			if(m_Skill.Skill_Info.strNotifySkill_Type.ToLower() != "none" && m_Skill.Skill_Info.strNotifySkill_Key != "0")
			{
				string string_notify = NTextManager.Instance.GetText(m_Skill.Skill_Info.strNotifySkill_Type, m_Skill.Skill_Info.strNotifySkill_Key, string.Empty);
				UIFormManager.Instance.OpenNotify(string_notify, 2.5f, 0.0f);
			}
		}	
		else 
		{
			// EnterCasting reads lists[2] as the target position, so index 1 carries only false.
			ChangeState(spuCasting, i16SkillIndex, false, skillTargetPos);
		}	
	}
	
	bool UpdateSkill()
	{ 
		if( _cPlayAniTime.isPlay() == true )
		{
			//정해진 시간동안 루트모션 적용
			if(strAniName == "attack5" || strAniName == "attack3")
			{
				// Root motion is applied only to these two animation names while the skill timer
				// runs.
				SetRootMotion();
			}
		}
		
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			
			if ( m_Skill.IsSkillType_UseAlly() )
			{
				m_actor.PlayData.TargetActor = null;
				m_actor.PlayData.TargetUnique = -1;
			}
			
			// The user's own character picks its next target from the joystick direction, or from
			// its facing when the joystick is not held. The attack button and the action type then
			// choose between attack, non-target attack, attack-stay and stay.
			if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot)) 
			{
				Vector3 Direction = m_actor.transform.forward;
				if(ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick())
				{
					Direction = ActorManager.Instance.GetUIBattle_Main.GetDirectionByJoyStick();
				}
				long nTargetUnique = ActorManager.Instance.GetNonTargetActor(m_actor.CharUnique, Direction.x, Direction.z, ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick());
				var actor = ActorManager.Instance.GetActor(nTargetUnique);
				if (ActorManager.Instance.GetUIBattle_Main.IsPress_BtnAttack)
				{
					if(actor != null)
					{
						ChangeState(spuAttack, nTargetUnique);
					}
					else
					{
						ChangeState(spuNonTargetAttack);
					}
				}
				else if (m_actor.MonoApu.ActionType != MonoAPU.eActionType.eATTACKnSKILL)
				{
					if (actor != null)
					{
						ChangeState(spuAttack, nTargetUnique);
					}
					else
					{
						ChangeState(spuAttackStay);
					}
				}
				else if (m_actor.PlayData.CharInfo.IsCharAtb((long)Char_Define.eCharATB.CloseRange))
				{
					ChangeState(spuAttackStay);
				}
				else
				{
					ChangeState(spuStay);
				}
			}
			else
			{
				// For other actors, enemies first try their own movement. Otherwise they attack a
				// live target or fall back by range type.
				bool bIsMove = false;				
				
				if (m_actor.PlayData.CharInfo.eChartype == eCharType.Enemy && m_actor.MonoApu != null) 
				{
					bIsMove = m_actor.MonoApu.Move();
				}
				
				if (bIsMove == false)
				{
					if (m_actor.PlayData.TargetActor == null || m_actor.PlayData.TargetActor.PlayData.isDie())
					{
						if (m_actor.PlayData.CharInfo.IsCharAtb( (long)Char_Define.eCharATB.CloseRange) )
						{						
							ChangeState(spuAttackStay);
						}
						else
						{
							ChangeState(spuStay);
						}
					}
					else
					{
						ChangeState(spuAttack, m_actor.PlayData.TargetActor.CharUnique);
					}
				}
			}
		}
		
		// 적 아군 상관없이 추적 스킬(무인포)
		if (foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(m_Skill.Skill_Unique).eSkillType == SkillType.Latent2)
		{
			// This runs every update, even after a state change this frame. It retargets Latent2
			// skills to a random living, fighting enemy. For example, if only indices 1 and 3 of
			// five enemies qualify, aliveIndex is [1, 3].
			var targetActor = m_actor.PlayData.TargetActor;
			
			if (targetActor == null || targetActor.PlayData.isDie() || targetActor.PlayData.IsFighting == false)
			{
				List<Actor> ActorList = ActorManager.Instance.GetEnemyActorList(m_actor.AllyType);
				
				List<int> aliveIndex = new List<int>();
				for (int i=0; i<ActorList.Count; ++i)
				{
					var actor = ActorList[i];
					
					if (actor.PlayData.isDie())
						continue;
					
					if (actor.PlayData.IsFighting == false)
						continue;
					
					aliveIndex.Add(i);
					
				}
				
				if (aliveIndex.Count > 0)
				{
					int nRandIndex = foundation.NrTSingleton<clRandom>.Instance.GetRandomMin_Max(0, aliveIndex.Count);
					int ActorIndex = aliveIndex[nRandIndex];
					
					m_actor.PlayData.TargetUnique = ActorList[ActorIndex].CharUnique;
					m_actor.PlayData.TargetActor = ActorList[ActorIndex];
					// The skill's move speed replaces the normal speed here. ExitSkill restores
					// it.
					m_actor.PlayData.MoveSpeed = m_Skill.Skill_Detail.fMoveSpeed;
					_navGridAgent.SetMovingTarget(m_actor.PlayData.TargetActor.transform);
				}
			}
		}		

		return (true);
	}
	
	
	
	/// <summary>
	/// Undoes the skill's side effects on root motion, hit flag, dash, defense, target area and
	/// movement speed.
	/// </summary>
	void ExitSkill()
	{
		ExitRootMotion();
		
		IsHit = false;
		
		_navGridAgent.useDash = false;
		
		m_actor.PlayData.DefenseType = eDefenseType.eNormal;
		
		m_Skill.InitNonTargetAreaPos();
		
		_animationEventFunction.CheckHitData();
		
		// Zooms the camera back from the casting zoom-out, except for observers.
		if(m_Skill.SKill_Position != null && m_Skill.SKill_Position.Camera_ChangePosition != Vector3.zero && User.Instance.RoomState != eBattleRoomState.Observer)
		{
			ZoomIn_CameraPos(m_Skill.SKill_Position.Camera_ChangePosition, m_Skill.SKill_Position.Camera_ChangeDuration);
		}
		
		if(m_Skill.Skill_Info.eSkillType == SkillType.Latent2 || m_Skill.Skill_Info.eSkillType == SkillType.FixedBullet1)
		{
			m_actor.PlayData.SetDefaultMoveSpeed(m_actor.m_ItemAbility);
		}

		if (m_actor.CharUnique == User.Instance.FocusUnique)
		{	
			if(EventManager.Instance.IsEventActive)
			{
				// Records the finished skill for the tutorial while an event is active.
				TutorialManager.Instance.FinishSkillIndex = i16SkillIndex;
			}
			
			if (m_Skill.UseSkillCameraAction && m_actor.PlayData.SkillActionCamera != null)
			{
				CameraBattle.Instance.EnableMapByUsingSkill(true);
				m_actor.PlayData.SkillActionCamera.SetActive(false);
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Reads the skill index from lists[0] and the target position from lists[2].
	/// </summary>
	void EnterCasting(params System.ValueType[] lists)
	{
		i16SkillIndex = (short)lists[0];
		Vector3 vecDir = (Vector3)lists[2];
		
		m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
		
		if(m_Skill == null)
		{
			Debug.LogError("EnterCasting == null "+i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique);
			ChangeState(spuStay);
			return;
		}
		
		var skillInfo = m_Skill.Skill_Info;
		
		if (_navGridAgent != null)
		{				
			_navGridAgent.SetMovingTarget(null);
			_navGridAgent.Stop();
		}
		
		//발도술 방어는 항상 사용
		if (m_actor.AllyType == eAllyType.eAllyType_Ally1 && m_Skill.Skill_Info.eSkillUseType != SkillUseType.Attack) 
		{			
			m_actor.PlayData.DefenseType = eDefenseType.DefenseFront;		
		}
		
		// For actors not on the user's side, the cooldown starts here unless the target type is
		// Ally2. The actor also faces the target, and the area is drawn before the cast.
		if(m_actor.AllyType != User.Instance.MyAllyType)		
		{
			if(skillInfo.eTargetType != TargetType.Ally2)
			{
				m_actor.SkillMgr.InitCoolTime(i16SkillIndex);
				
				if(m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Crystal && 
					m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Stone && 
					m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Gem)
				{
					Vector3 vecDirection = vecDir - m_actor.Position;
					vecDirection.y = 0;
					vecDirection.Normalize();
					
					if (vecDirection != Vector3.zero)
						m_actor.transform.rotation = Quaternion.LookRotation(vecDirection);
				} 				
			}
			
			if (skillInfo.eSkillType == SkillType.Destroy1 || skillInfo.eTargetType == TargetType.Zone1)
			{
                m_Skill.SetPreDraw(m_Skill.SKill_Position.RaidBossDrawPos[0], m_Skill.Skill_Detail.fInterval);
			}
			else if (skillInfo.eProjectorType == ProjectorType.RECT0_HALF || skillInfo.eProjectorType == ProjectorType.FAN0_HALF || 
					 skillInfo.eProjectorType == ProjectorType.FAN1_HALF || skillInfo.eProjectorType == ProjectorType.DONUT_HALF || 
					 skillInfo.eProjectorType == ProjectorType.DONUT_SPREAD_HALF)
			{
				Vector3 vecPos = m_actor.Position;
				// Half-shaped projectors are drawn at the midpoint. For example, an actor at (0,0)
				// and a target at (4,6) draw at (2,3).
				vecPos.x = (vecPos.x + vecDir.x) / 2;
				vecPos.z = (vecPos.z + vecDir.z) / 2;
                m_Skill.DrawNonTargetArea(vecPos);
			}
			else
			{
				m_Skill.DrawNonTargetArea(vecDir);
			}
		} 
		
		// 멀티 타겟 데미지 미리 구하기
		if (m_Skill.IsMultiDamage() && skillInfo.eTargetType == TargetType.EnemeyArea)
		{
			// Collects the damage for several targets before the cast resolves.
			m_Skill.MultiTargetCollect();
		}
		
		Char_Define.eCharAnimationType type = Char_Define.eCharAnimationType.BStay1;
		
		if(m_actor.PlayData.CharInfo._CharAniInfo != null && 
			m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation( ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.bfcasting1) ) == true)
		{
			// When a bfcasting1 clip exists, it plays first. UpdateCasting switches to casting1
			// when its timer ends.
			type = Char_Define.eCharAnimationType.bfcasting1;
			
			var fTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime( ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.bfcasting1) );
			
			_cBFCastingTime.Set(fTime);
			_cBFCastingTime.Play();
		}
		
		m_actor.SetAnimation(type, 0.04f);
	
		float castTime = m_Skill.Skill_Detail.fCastingTime;
		
		_cCastTime.Set(castTime);
		_cCastTime.Play();
		
		// ExitSkill zooms back with ZoomIn_CameraPos when the same change position is set.
		if(m_Skill.SKill_Position.Camera_ChangePosition != Vector3.zero)
		{
			ZoomOut_CameraPos(m_Skill.SKill_Position.Camera_ChangePosition, m_Skill.SKill_Position.Camera_ChangeDuration);			
		}
	}
	
	/// <summary>
	/// Turns off the automatic camera and saves the current camera position in _vOriCameraPos
	/// before tweening to pos. The speed value is used as the tween duration.
	/// </summary>
	void ZoomOut_CameraPos(Vector3 pos, float speed)
	{
		CameraBattle.Instance.SetCameraUse(false);
		
		TweenPosition tp = Camera.main.gameObject.GetComponent<TweenPosition>();
		
		if ( tp == null)
		{
			tp = Camera.main.gameObject.AddComponent<TweenPosition>();
		}			
		
		_vOriCameraPos = Camera.main.transform.position;
		
		tp.from = _vOriCameraPos;
		tp.to = pos;
		tp.duration = speed;
		tp.ResetToBeginning();
		tp.PlayForward();			
	}
	
	/// <summary>
	/// Tweens from pos to the automatic camera position worked out from the saved origin. The
	/// camera is handed back when _SetCameraUse is called by name as the finish callback.
	/// </summary>
	void ZoomIn_CameraPos(Vector3 pos, float speed)
	{
		TweenPosition tp = Camera.main.gameObject.GetComponent<TweenPosition>();
		
		if ( tp == null)
		{
			tp = Camera.main.gameObject.AddComponent<TweenPosition>();
		}
		
		tp.from = pos;
		tp.to = CameraBattle.Instance.GetSingleAutoCameraPos(_vOriCameraPos, User.Instance.FocusUnique);
		tp.duration = speed;
		
		tp.ResetToBeginning();
		tp.PlayForward();
		tp.eventReceiver = this.gameObject;
		tp.callWhenFinished = "_SetCameraUse";
		
	}
	
	/// <summary>
	/// Turns the automatic camera back on and detaches this receiver so later tweens do not call it
	/// again.
	/// </summary>
	void _SetCameraUse()
	{
		CameraBattle.Instance.SetCameraUse(true);
		
		TweenPosition tp = Camera.main.gameObject.GetComponent<TweenPosition>();
		
		if ( tp != null)
		{
			tp.eventReceiver = null;
		}			
	}

	bool UpdateCasting()
	{				
		if(_cBFCastingTime.CheckTime())
		{
			_cBFCastingTime.Stop();
			
			m_actor.SetAnimation(Char_Define.eCharAnimationType.casting1, 0.04f);
		}
		
		if(_cCastTime.CheckTime())
		{
			_cCastTime.Stop();
			
			bUseCasting = true;
		    // Setting bUseCasting makes EnterSkill skip the cast branch. This sends the
		    // skillTargetPos field, which EnterCasting itself does not update.
		    ChangeState(spuSkill, i16SkillIndex, skillTargetPos.x, skillTargetPos.y, skillTargetPos.z);            
		}	
		
		return(true);
	}

	/// <summary>
	/// Clears the front defense set on entry. EnterSkill may set it again right after.
	/// </summary>
	void ExitCasting()
	{		
		m_actor.PlayData.DefenseType = eDefenseType.eNormal;
	}
}
