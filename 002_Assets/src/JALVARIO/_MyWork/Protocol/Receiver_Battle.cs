/*
 * Static handlers that decode battle packets from a shared byte buffer and apply them to the
 * client. Each handler calls DeserializePacket at iIndex to read a fixed header. Some handlers
 * then read a run of sub-records that follow the header, each at iIndex plus the bytes consumed so
 * far, and return that running total. Simple handlers hand the decoded fields to a pooled event
 * object through Acquire, Set and SendEvent. Others change shared singletons (ActorManager actors,
 * UIBattle, User, CameraBattle and the main camera) directly.
 */
using System;
using Core;
using Core.Memory;
using Core.NavMeshPlus;
using Teldetec.COMMON;
using UnityEngine;

namespace PROTOCOL
{
	partial class NrReceiveBattle : BaseReceive
	{
		public static int BS_EPU_SKILL_ACK(byte[] btBuffer, int iIndex)
		{
			// DeserializePacket writes back through the out argument into iIndex, and that value
			// is what this handler returns; the same pattern is used by every handler that reads
			// only a fixed header.
			PROTOCOL.BATTLE.BS_EPU_SKILL_ACK ack = (PROTOCOL.BATTLE.BS_EPU_SKILL_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_ACK));

			// Takes an event object from the pool rather than allocating one; Set loads the cast
			// data (caster, skill index, cast position, target, root-motion type and end point)
			// before SendEvent dispatches it.
			EPUEventSkill epuEventSkill = ObjectPools.Acquire<EPUEventSkill>();
			epuEventSkill.Set(ack.Unique, ack.i16SkillIndex, new Vector3(ack.x, ack.y, ack.z), ack.TargetUnique, ack.LeaderSkill, ack.animation,
				ack.rootMotion_MoveType, new Vector3(ack.rootMotion_EndPos_x, ack.rootMotion_EndPos_y, ack.rootMotion_EndPos_z));
			epuEventSkill.SendEvent();

			return iIndex;
		}

		public static int BS_USE_USERSKILL_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_USE_USERSKILL_ACK ack = (PROTOCOL.BATTLE.BS_USE_USERSKILL_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_USE_USERSKILL_ACK));

			// Only three result codes get a reaction here; any other result code passes through
			// without changing the UI.
			if (ack.i16Result == (short)RESULTCODE.LIMIT_USESKILL)
			{
				// The skill-use limit turns off the revival-skill flag on the battle UI, so the
				// client stops treating revival as available.
				UIBattle.Instance.UseRevivalSkill = false;
			}
			else if(ack.i16Result == (short)RESULTCODE.ALLY_USE_SKILL)
			{
				// Both refusals show a notify text from the "notify" table with the same 2.5
				// value; only the text key differs ("7" when an ally already used the skill, "8"
				// when it was already used).
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("notify", "7"), 2.5f);
			}
			else if(ack.i16Result == (short)RESULTCODE.ALREADY_USE_SKILL)
			{
				UIFormManager.Instance.OpenNotify( TableText.Instance.GetText("notify", "8"), 2.5f);
			}

			return iIndex;
		}

		public static int BS_EPU_SKILL_HIT_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_ACK ack = (PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_ACK));

			// Hit results go through the same pool-and-dispatch route as casts; HP carries the
			// target's value after the hit, next to the damage amount and hit type.
			EPUEventSkillHit epuEventSkillHit = ObjectPools.Acquire<EPUEventSkillHit>();
			epuEventSkillHit.Set(ack.Unique, ack.TargetUnique, ack.Damage, ack.byHitType, ack.HP, ack.SkillUnique, new Vector3(ack.x, ack.y, ack.z));
			epuEventSkillHit.SendEvent();

			return iIndex;
		}

		public static int BS_EPU_MOVESPEED_NFY(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_MOVESPEED_NFY nfy = (PROTOCOL.BATTLE.BS_EPU_MOVESPEED_NFY)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVESPEED_NFY));

			// Notifications for an actor the client does not know are read and dropped, but iIndex
			// still moves past the packet.
			Actor actor = ActorManager.Instance.GetActor(nfy.Unique);

			if (actor != null)
			{
				// Any nonzero value clears IsDash; for example, 0 sets it true and both 1 and 2
				// set it false.
				if (nfy.DashOnOff == 0)// 1이 대쉬 아닌거
				{
					actor.PlayData.IsDash = true;
				}
				else
				{
					actor.PlayData.IsDash = false;
				}

				actor.PlayData.MoveSpeed = nfy.MoveSpeed;

				// The avoid effect plays on every speed change, dash on or off, attached to the
				// actor and facing its current forward.
				SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(actor.gameObject, actor.Position, "FX_AVOID_COMMON01");
				baseData.Forward = actor.transform.forward;
				EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
			}

			return iIndex;
		}

		public static int BS_EPU_SKILL_SHOW_RANGE_NFY(byte[] btBuffer, int iIndex)
		{
			int recvBytes = 0;
			// This handler tracks the bytes read in recvBytes instead of overwriting iIndex,
			// because iIndex has to stay at the packet start to locate the sub-records after the
			// header.
			PROTOCOL.BATTLE.BS_EPU_SKILL_SHOW_RANGE_NFY nfy = DeserializePacket(btBuffer, iIndex, out recvBytes, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_SHOW_RANGE_NFY)) as PROTOCOL.BATTLE.BS_EPU_SKILL_SHOW_RANGE_NFY;
			int remainTotalDataSize = recvBytes; // 전체 데이타사이즈

			Actor actor = ActorManager.Instance.GetActor(nfy.Unique);

			// With no actor, or no skill at the given index, the handler returns only the header
			// size and does not read the sub-records.
			if (actor == null)
			{
				return remainTotalDataSize;
			}

			// The null check runs before IsMultiDamage; a multi-damage skill resets its stored
			// positions and its raid-boss projector count before the new positions arrive.
			if (actor.SkillMgr.GetSkillByIndex(nfy.i16SkillIndex) != null && actor.SkillMgr.GetSkillByIndex(nfy.i16SkillIndex).IsMultiDamage())
			{
				actor.SkillMgr.GetSkillByIndex(nfy.i16SkillIndex).InitMultiDamagePos();
				actor.SkillMgr.GetSkillByIndex(nfy.i16SkillIndex).InitRaidBossProjector_Count();
			}

			Skill forward = actor.SkillMgr.GetSkillByIndex(nfy.i16SkillIndex);
			if (forward == null)
			{
				return remainTotalDataSize;
			}

			// Each SKILL_SHOW_RANGE record starts right after the previous one. For example, with
			// a 20-byte header and two 12-byte records, the reads happen at iIndex+20 and
			// iIndex+32, and the handler returns 44.
			for (int i = 0; i < nfy.subPacketCnt; ++i)
			{
				PROTOCOL.BATTLE.SKILL_SHOW_RANGE ack = DeserializePacket(btBuffer, iIndex + remainTotalDataSize, out recvBytes, typeof(PROTOCOL.BATTLE.SKILL_SHOW_RANGE)) as PROTOCOL.BATTLE.SKILL_SHOW_RANGE;
				remainTotalDataSize += recvBytes;

				Vector3 vPos = new Vector3(ack.x, ack.y, ack.z);

				// A multi-damage skill stores every position by its record order and draws once
				// after the loop; any other skill calls SetPreDraw once per position, so the last
				// call wins if it replaces the earlier ones.
				if (forward.IsMultiDamage() == true)
				{
					forward.MultiDamagePos[i] = vPos;
				}
				else
				{
					forward.SetPreDraw(vPos, nfy.fInterval);
				}
			}

			if (forward.IsMultiDamage() == true)
			{
				// Vector3.zero is passed here because the positions were already stored in
				// MultiDamagePos; this call only starts the pre-draw with the packet's interval.
				forward.SetPreDraw(Vector3.zero, nfy.fInterval);
			}

			return remainTotalDataSize;
		}

		// 버프 타입 데미지 정보변경
		public static int BS_EPU_SKILL_HIT_BUFF_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_BUFF_ACK ack =
					(PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_BUFF_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_BUFF_ACK));

			EPUEventSkillHit_BUFF epuEventSkillHit =
					ObjectPools.Acquire<EPUEventSkillHit_BUFF>();

			// A new Skill.Base is built for each packet and filled field by field from the
			// packet's stat values, then passed to the pooled event together with the hit type,
			// HP, effect progress and pose.
			Skill.Base _base = new Skill.Base();
			_base._fApplyTime = ack.ApplyTime;
			_base._fAttack_Min = ack.Attack_Min;
			_base._fAttack_Max = ack.Attack_Max;
			_base._fAttackSpeed = ack.AttackSpeed;
			_base._fP_Defense = ack.P_Defense;
			_base._fM_Defense = ack.M_Defense;
			_base._fMoveSpeed = ack.MoveSpeed;
			_base._fP_Critical = ack.P_Critical;
			_base._fM_Critical = ack.M_Critical;
			_base._fP_EvadeRate = ack.P_EvadeRate;
			_base._fP_HitRate = ack.P_HitRate;
			_base._fAggro = ack.Aggro;
			_base._fDotDamage = ack.dotDamage;
            _base._fModelSize = ack.ModelSize;
			epuEventSkillHit.Set(ack.Unique, ack.AttackUnique, ack.SkillUnique, _base, ack.hitType, ack.HP, ack.effectProgress, ack.pose, ack.bApplyBnD);
			epuEventSkillHit.SendEvent();

			return iIndex;
		}

		public static int BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK ack =
					(PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK));

			// Passive buffs carry only source, target, skill and apply time, so no stat block is
			// built.
			EPUEventSkillHit_PassiveBUFF epuEventSkillHit =
					ObjectPools.Acquire<EPUEventSkillHit_PassiveBUFF>();

			epuEventSkillHit.Set(ack.SourceUnique, ack.TargetUnique, ack.SkillUnique, ack.ApplyTime);
			epuEventSkillHit.SendEvent();

			return iIndex;
		}

		public static int BS_BATTLE_PROBLEM_WARP_NFY(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_BATTLE_PROBLEM_WARP_NFY nfy = (PROTOCOL.BATTLE.BS_BATTLE_PROBLEM_WARP_NFY)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_BATTLE_PROBLEM_WARP_NFY));

			Actor actor = ActorManager.Instance.GetActor(nfy.CharUnique);

			if (actor != null)
			{
				// Only x and z come from the packet; the actor keeps its current height, so this
				// correction never moves it vertically.
				Vector3 _hitPos = new Vector3(nfy.x, actor.Position.y, nfy.z);
				
				actor.Position = _hitPos;

				// The grid agent is warped only when both agents exist; otherwise only the
				// transform position changes.
				if (actor.navMeshAgent != null && actor.navGridAgent != null)
				{
					actor.navGridAgent.Warp(_hitPos);
				}

				// The notice is shown only when the warped actor belongs to the local user.
				if (actor.UserID == User.Instance.UserID)
				{
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("383"), 2.5f);
				}
			}

			return iIndex;
		}

		public static int BS_EPU_WARP_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_WARP_ACK ack = (PROTOCOL.BATTLE.BS_EPU_WARP_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_WARP_ACK));

			Actor actor = ActorManager.Instance.GetActor(ack.Unique);

			if (actor != null)
			{
				Vector3 vPos = new Vector3(ack.x, ack.y, ack.z);

				// A plain WARP starts the dash state toward the packet position for every actor
				// except the one the local user focuses, which this packet does not move.
				if(ack.changeState == (int)ActionState.WARP)
				{
					if (actor.CharUnique != User.Instance.FocusUnique)
					{
						Char_Define.eCharAnimationType dashAniType = (Char_Define.eCharAnimationType)ack.animation;
						actor.MonoSPU.ChangeState(actor.MonoSPU.spuDash, dashAniType, vPos, ack.isFoundPath);
					}
				}
				else if (ack.changeState == (int)ActionState.PrincipalWarpUseSkillTarget)
				{
					// The appearance effect plays at the actor's position before it moves, even
					// when the target actor cannot be found.
					SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(actor.Position, "FX_APPEARNACE");
					EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);

					Actor actorTarget = ActorManager.Instance.GetActor(ack.i64TagUnique);
					if (actorTarget != null)
					{
						if (actor.MonoSPU != null && actorTarget.MonoSPU != null)
						{
							// The actor first copies the target's rotation, so after a tag warp it
							// faces the same way as the actor it swaps with.
							actor.MonoSPU.SetRotate(actorTarget.MonoSPU.GetRotate());
							// A positive tag unique equal to the actor's own unique means the
							// actor targets itself. It clears its path, moves to the packet
							// position with the navmesh agent turned off, and goes idle, so no
							// navmesh movement follows.
							if(ack.Unique == ack.i64TagUnique && ack.i64TagUnique > 0)
							{
								//나의 상태는 정지상태야
								// navMesh 가 꼬인게 문제유
								actor.MonoSPU.TargetPosition = actor.Position;
								actor.MonoSPU.pathStack.Clear();

								actor.Position = vPos;

								if (actor.navMeshAgent != null)
								{
									actor.navMeshAgent.enabled = false;
								}

								actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
							}
							else
							{
								actor.Position = vPos;

								if (actor.navMeshAgent != null && actor.navGridAgent != null)
								{
									// Any other target turns the navmesh agent back on and warps
									// the grid agent, so path following resumes from the new
									// position.
									actor.navMeshAgent.enabled = true;
									actor.navGridAgent.Warp(vPos);
								}

								Char_Define.eCharAnimationType changeAniType = Char_Define.eCharAnimationType.tag1;

								// The delay is the length of the tag1 animation in this
								// character's data. If that length is 0 or less, the actor plays
								// BStay1 for 0.5 instead, so the animation state always gets a
								// positive time.
								float aniDelayTime = actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(changeAniType));
								if(aniDelayTime <= 0.0f)
								{
									changeAniType = Char_Define.eCharAnimationType.BStay1;
									aniDelayTime = 0.5f;
								}

								if(aniDelayTime == 0.0f)
									actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
								else
									actor.MonoSPU.ChangeState(actor.MonoSPU.spuPlayAni, changeAniType, aniDelayTime);
							}
						}
					}
					else
					{
						if (actor.MonoSPU != null)
						{
							actor.Position = vPos;

							// With no target actor, isFoundPath decides movement. True turns the
							// navmesh agent on and warps it to the new position. False clears the
							// queued path and turns the agent off, so the actor stays where it was
							// placed.
							if (ack.isFoundPath == true)
							{
								if (actor.navMeshAgent != null && actor.navGridAgent != null)
								{
									actor.navMeshAgent.enabled = true;
									actor.navGridAgent.Warp(vPos);
								}
							}
							else
							{
								actor.MonoSPU.pathStack.Clear();

								if (actor.navMeshAgent != null)
								{
									actor.navMeshAgent.enabled = false;
								}
							}

							actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
						}
					}
				}
			}

			return iIndex;
		}

		public static int BS_EPU_SPAWN_NFY(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_SPAWN_NFY nfy = (PROTOCOL.BATTLE.BS_EPU_SPAWN_NFY)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SPAWN_NFY));

			// ExistActor takes the unique cast to int, while GetActor takes it unchanged; both
			// have to find the actor before its position changes.
			if (ActorManager.Instance.ExistActor((int)nfy.Unique))
			{
				Actor actor = ActorManager.Instance.GetActor(nfy.Unique);//케릭터 find 해서
				if (actor != null)
				{
					actor.Position = new Vector3(nfy.x, nfy.y, nfy.z);
					if (actor.navGridAgent != null)
					{
						// The grid agent is warped to the same position so its internal location
						// matches the transform.
						actor.navGridAgent.Warp(actor.Position);
					}
				}
			}

			return iIndex;
		}

		public static int BS_EPU_SKILL_CASTING_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_SKILL_CASTING_ACK ack = (PROTOCOL.BATTLE.BS_EPU_SKILL_CASTING_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_CASTING_ACK));

			EPUEventCasting epuEvnetCasting = ObjectPools.Acquire<EPUEventCasting>();
			epuEvnetCasting.Set(ack.Unique, ack.SkillIndex, ack.LeaderSkill, ack.x, ack.y, ack.z);
			epuEvnetCasting.SendEvent();

			return iIndex;
		}

		public static int BS_EPU_MOVEPATH_NFY(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_EPU_MOVEPATH_NFY nfy = (PROTOCOL.BATTLE.BS_EPU_MOVEPATH_NFY)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVEPATH_NFY));

			Actor char_actor = ActorManager.Instance.GetActor(nfy.Unique);

			if (char_actor != null && char_actor.MonoSPU != null)
			{
				// A new path replaces any queued one instead of being added to it.
				char_actor.MonoSPU.pathStack.Clear();

				// Points are pushed from last to first, so point 0 ends on top of the stack. For
				// example, with PathCount 3 the pushes are 2, 1, 0, and the first Pop returns
				// point 0.
				for(int i = nfy.PathCount - 1; i >= 0; i--)
				{
					Vector3 nextPos = new Vector3(nfy.x[i], nfy.y[i], nfy.z[i]);

					char_actor.MonoSPU.pathStack.Push(nextPos);
				}
			}

			return iIndex;
		}

		public static int BS_BATTLE_SET_AUTO_BATTLE_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_ACK ack = (PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_ACK)DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_ACK));

			// When the battle UI exists, it applies the auto mode; otherwise the mode is stored on
			// User only.
			if (UIBattle.Instance != null)
			{
				UIBattle.Instance.SetAutoBattle((BATTLE_AUTOTYPE)ack.AutoType);
			}
			else
			{
				User.Instance.IsAutoBattle = (BATTLE_AUTOTYPE)ack.AutoType;
			}

			return iIndex;
		}

		/// <summary>
		/// 전투 종료패킷
		/// </summary>
		public static int BS_BATTLE_FINISH_RAID_ACK(byte[] btBuffer, int iIndex)
		{
			int nRecvBytes = 0;
			PROTOCOL.BATTLE.BS_BATTLE_FINISH_RAID_ACK ack =
					(PROTOCOL.BATTLE.BS_BATTLE_FINISH_RAID_ACK)DeserializePacket(btBuffer, iIndex, out nRecvBytes, typeof(PROTOCOL.BATTLE.BS_BATTLE_FINISH_RAID_ACK));

            // The battle result is logged at error level on every finish packet.
            UnityEngine.Debug.LogError("BS_BATTLE_FINISH_RAID_ACK=" + ack.BattleResult);
			// An iResult of 0 is the only case that updates heroes, unlock conditions, sub data
			// and rewards; any other value skips straight to the result display.
			if (ack.iResult == 0)
			{
				// Seven hero slots are read; a slot with hero ID 0 is empty and skipped, and fight
				// power is written only when it is positive.
				for (int i = 0; i < 7; ++i)
				{
					clGS_CHAR_BATTLE_FINISH_DATA _heroBattleFinishData = ack.CharBattleFinishData[i];

					if (_heroBattleFinishData.i64HeroID == 0)
						continue;

					User.Instance.HerosInvetory.SetExp(_heroBattleFinishData.i64HeroID,
						_heroBattleFinishData.currentExp, (short)_heroBattleFinishData.currentLevel);

					if(_heroBattleFinishData.i32FightPower > 0)
						User.Instance.HerosInvetory.SetFightPower(_heroBattleFinishData.i64HeroID, _heroBattleFinishData.i32FightPower);

					// The slot index i is passed so the battle UI fills the result row that
					// matches the hero's slot.
					UIBattle.Instance.SetBattleFinishData(_heroBattleFinishData, i);
				}

				// Twenty condition slots are read; a unique of 0 or less marks an unused slot.
				for (int i = 0; i < 20; i++)
				{
					if (ack.i16ConditionUnique[i] <= 0)
						continue;

					User.Instance.SetHeroUnlockCondition(ack.i16ConditionUnique[i], ack.i64ConditionValue[i]);

					if (TsPlatform.IsEditor && ack.i16ConditionUnique[i] > 0)
					{
						Debug.LogError("BS_BATTLE_FINISH_RAID_ACK ConditionUnique : " + ack.i16ConditionUnique[i] + " ConditionValue : " + ack.i64ConditionValue[i]);
					}
				}

				if (ack.i16UserSubDataType > 0)
				{
					User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)ack.i16UserSubDataType, ack.i64UserSubDataValue);
				}
			}

			int remainTotalDataSize = nRecvBytes;
			long nAddMoney = 0;
			long nAddJewel = 0;

			// Every item record is deserialized, even on failure, so that remainTotalDataSize
			// still covers the whole packet; only the reward handling is skipped when iResult is
			// not 0.
			for (int i = 0; i < ack.subPacketCnt; i++)
			{
				cl_ITEM_DATA ItemData = (cl_ITEM_DATA)DeserializePacket(btBuffer, iIndex + remainTotalDataSize, out nRecvBytes, typeof(cl_ITEM_DATA));
				remainTotalDataSize += nRecvBytes;

				if (ItemData == null)
				{
					Debug.LogError("BattleItem == null");
					continue;
				}

				if (ack.iResult != 0)
					continue;

				// Both totals are reset for each item, so SetItemAddDec reports the amount added
				// by this item alone.
				nAddMoney = 0;
				nAddJewel = 0;

				User.Instance.SetItemAddDec(ItemData, ref nAddMoney, ref nAddJewel);

				// Items that add no jewel amount are logged and left out of the battle UI, so only
				// items with a positive amount reach SetItem.
				if (nAddJewel <= 0)
				{
					Debug.LogError("BS_BATTLE_FINISH_RAID_ACK ItemUnique:" + ItemData.clItem.i32ItemUnique + " ItemID:"
						   + ItemData.clItem.i64ItemID + " Addnum:" + nAddJewel);

					continue;
				}

				UIBattle.Instance.SetItem(ItemData.clItem, nAddJewel);
			}

			if (ack.iResult == 0)
			{
				UIBattle.Instance.SortMoney();
			}

			// FinishResult is true only for RESULT_LOSE; every other result, win included, stores
			// false.
			UIBattle.Instance.FinishResult = ((BATTLE_RESULT)ack.BattleResult == BATTLE_RESULT.RESULT_LOSE) ? true : false;
			UIBattle.Instance.IsBattleFinish = true;
			User.Instance.BattleReLaod.IsFinishBattle = true;

			// 연출 세팅
			if(UIBattle.Instance.FinishResult == false)
			{
				UIBattle.Instance.PlayBattleResult();
			}
			else
			{
				Actor dieActor = ActorManager.Instance.GetActor(UIBattle.Instance.DieActorUnique);
				if (dieActor != null)
				{
					if(dieActor.PlayData.CharInfo != null)
					{
						if (dieActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
						{
							WorldBoss_FinishAction action = Camera.main.gameObject.GetComponent<WorldBoss_FinishAction>();
							if (action == null)
							{
								action = Camera.main.gameObject.AddComponent<WorldBoss_FinishAction>();
							}
						}
						else if(dieActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Group_Boss)
						{
							//내부 처리에서 웨이브 보스 인지 확인처리
							if(UIBattle.Instance.BossActor != null)
							{
								WeekBoss_FinishAction action = Camera.main.gameObject.GetComponent<WeekBoss_FinishAction>();
								if(action == null)
								{
									action = Camera.main.gameObject.AddComponent<WeekBoss_FinishAction>();
								}
							}
						}

						// The three battle forms close only when the dead actor has character
						// info; without a dead actor the battle UI closes and the finish UI opens
						// instead.
						UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
						UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
						UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
					}
				}
				else
				{
					UIBattle.Instance.CloseUI();
					UIBattle.Instance.OpenFinishUI();
				}
			}

			//로딩 또는 로그인 화면이 떠 있는 동안 종료 패킷이 들어오면
			//연출이 진행되지 않으므로 바로 결과 UI를 연다.
			bool checkLoadingForm = false;
			// Both the loading page and the login page count only while their objects are active
			// in the hierarchy.
			UILoadingPage loadingForm = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
			if (loadingForm != null && loadingForm.gameObject.activeInHierarchy == true)
			{
				checkLoadingForm = true;
			}
			
			UIIntroLogin loginForm = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");
			if (loginForm != null && loginForm.gameObject.activeInHierarchy == true)
			{
				checkLoadingForm = true;
			}
			
			if (checkLoadingForm == true)
			{
				// When one of these pages is up, a true FinishResult also plays the result here,
				// and the finish UI opens in every case.
				if(UIBattle.Instance.FinishResult == true)
				{
					UIBattle.Instance.PlayBattleResult();
				}
				
				UIBattle.Instance.CloseUI();
				UIBattle.Instance.OpenFinishUI();
			}

			return remainTotalDataSize;
		}

		/// <summary>
		/// 웨이브 완료 패킷
		/// </summary>
		public static int BS_BATTLE_WAVE_FINISH_NFY(byte[] btBuffer, int iIndex)
		{
			int nRecvBytes = 0;
			PROTOCOL.BATTLE.BS_BATTLE_WAVE_FINISH_NFY nfy =
					(PROTOCOL.BATTLE.BS_BATTLE_WAVE_FINISH_NFY)DeserializePacket(btBuffer, iIndex, out nRecvBytes, typeof(PROTOCOL.BATTLE.BS_BATTLE_WAVE_FINISH_NFY));

			// OpenUIForm returns the play-count form under the 2D UI root, and the null check
			// covers the case where it is not returned.
			UIPlayCount uiPlayCount =
					UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");

			if (uiPlayCount != null)
			{
				uiPlayCount.FinishWave(nfy.BossWave, (eWaveMoveType)nfy.WaveMoveType);
			}

			return nRecvBytes;
		}

		/// <summary>
		/// 다음 웨이브 대기 패킷
		/// </summary>
		public static int BS_BATTLE_WAVE_WAIT_NFY(byte[] btBuffer, int iIndex)
		{
			int nRecvBytes = 0;
			PROTOCOL.BATTLE.BS_BATTLE_WAVE_WAIT_NFY nfy =
					(PROTOCOL.BATTLE.BS_BATTLE_WAVE_WAIT_NFY)DeserializePacket(btBuffer, iIndex, out nRecvBytes, typeof(PROTOCOL.BATTLE.BS_BATTLE_WAVE_WAIT_NFY));

			UIPlayCount uiPlayCount =
					UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");

			// Only WaveMoveType 1 reacts. isCountStart false shows the exit gate at the area
			// table's Exit cell, turned into a world position. True starts the gate countdown with
			// the given wait time.
			if (uiPlayCount != null && nfy.WaveMoveType == 1)
			{
				if(nfy.isCountStart == false)
				{
					//출구 위치 연출용
					NrTableBattle_Map_Area tableData = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
					Vector3 vEixtPos = NavGridMain.GetWorldPosition(tableData.Exit);
					uiPlayCount.OpenNextWaveGate(vEixtPos);
				}
				else
				{
					uiPlayCount.StartNextGateCount(nfy.i64WaitGateTime);
				}
			}

			return nRecvBytes;
		}

		/// <summary>
		/// 다음 웨이브 이동 패킷
		/// </summary>
		public static int BS_BATTLE_WAVE_WARP_ACK(byte[] btBuffer, int iIndex)
		{
			int nRecvBytes = 0;
			int remainTotalDataSize;
			// Every wave warp packet is logged at error level.
			Debug.LogError("BS_BATTLE_WAVE_WARP_ACK");
			PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_ACK ack =
					(PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_ACK)DeserializePacket(btBuffer, iIndex, out nRecvBytes, typeof(PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_ACK));

			// 입구 설정
			User.Instance.RandomMapIndex = ack.RandomMapIndex;
			NrTableBattle_Map_Area tableData = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, ack.RandomMapIndex);

			remainTotalDataSize = nRecvBytes;
			// Each WARP_POS record follows the previous one; actors that are not found are
			// skipped, but their record is still counted in the returned size.
			for (int i = 0; i < ack.subPacketCnt; ++i)
			{
				PROTOCOL.BATTLE.WARP_POS warpPos =
						(PROTOCOL.BATTLE.WARP_POS)DeserializePacket(
						btBuffer, iIndex + remainTotalDataSize, out nRecvBytes, typeof(PROTOCOL.BATTLE.WARP_POS));
				remainTotalDataSize += nRecvBytes;

				Actor actor = ActorManager.Instance.GetActor(warpPos.CharUnique);
				if (actor == null)
				{
					continue;
				}
				actor.Position = new Vector3(warpPos.x, warpPos.y, warpPos.z);

				if (actor.navGridAgent != null && actor.navMeshAgent != null )
				{
					// Turning the navmesh agent back on before the grid warp lets actors whose
					// agent was turned off by an earlier warp move again.
					actor.navMeshAgent.enabled = true; // navMesh 움직임 복구
					actor.navGridAgent.Warp(actor.Position);
				}
				// 바라보는 위치 방향 조정
				if (tableData != null)
				{
					// The actor turns toward the area's Camera_View point. Setting y to 0 keeps
					// the turn horizontal, so actors at different heights do not tilt.
					Vector3 dir = (tableData.Camera_View) - actor.gameObject.transform.position;
					dir.y = 0.0f;
					actor.gameObject.transform.localRotation = Quaternion.LookRotation(dir);
				}
				// A world boss then takes its fixed phase-2 rotation from the raid boss table,
				// which replaces the look rotation set just before.
				if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
				{
					actor.transform.localRotation = Quaternion.Euler(TableRaid_Boss_Pos.Instance.Get(actor.PlayData.Kind).Phase2_Rotation[0]);
				}
			}

			if (ack.BossWave)
			{
				Debug.LogWarning("BS_BATTLE_WAVE_WARP_ACK ack.BossWave : " + ack.BossWave);
				// A boss wave marks the camera for world-boss handling on worldraid maps, turns
				// off touch input in scenario battles, and shows the camera change button in raid
				// rooms.
				if (TableBattle_Map_Info.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID).eMapType == eBATTLE_MAPTYPE.worldraid)
				{
					CameraBattle.Instance.IsWorldBoss = true;
				}
                if (User.Instance.IsBattletypeScenario())
                {
                    //터치제어
                    InputTouch.Instance.SetEnable(false);
                }
				if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID)
				{
					UIBattle_Main uiBattleMain = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
					if (uiBattleMain != null)
					{
						uiBattleMain.ShowBtnCameraChage();
					}
				}
			}

			// The navigation grid switches to the new area's context before the camera is rebuilt
			// for that area.
			NavGridMain.SwitchContext(tableData.cid);

			// The table rotation is turned into a forward vector by rotating Vector3.forward, so
			// only the camera's direction is set here and its roll is not.
			Vector3 camRot =
					Vector3.Normalize(Quaternion.Euler(tableData.Camera_Rotation[0]) * Vector3.forward);
			Camera.main.transform.forward = camRot;
			Camera.main.fieldOfView = tableData.CameraFov;
			CameraBattle.Instance.StopZoom();

			// PVP and PVP practice look up the distance with RandomMapIndex as both the map ID and
			// the area index; other battles use the current battle map ID.
			if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
			{
				CameraBattle.Instance.ZoomDistance = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID, User.Instance.RandomMapIndex, User.Instance.RandomMapIndex).Camera_Distance;
			}
			else
			{
				CameraBattle.Instance.ZoomDistance = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;
			}

			// 카메라 이동 영역 제한
			CameraBattle.Instance.ChangeLimitArea((ack.RandomMapIndex - 1) / 2);
			CameraBattle.Instance.SingleAutoCameraMove(User.Instance.FocusUnique);
			CameraBattle.Instance.GetCameraShake.ShakeInit();//카메라 흔들림 초기화

			// PhaseCameraController is optional on the main camera; CheckWarp runs only when the
			// component is present.
			PhaseCameraController action = Camera.main.gameObject.GetComponent<PhaseCameraController>();
			if (action != null)
			{
				action.CheckWarp();
			}

			// The total covers the header and every WARP_POS record, including records for actors
			// that were skipped.
			return remainTotalDataSize;
		}
	}
}
