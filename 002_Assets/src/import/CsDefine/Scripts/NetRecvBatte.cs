/*
 * Decodes battle messages from the server and applies them to the client. Each static handler
 * takes the receive buffer and a start offset, and `ReceivePakcet.DeserializePacket` reads one
 * message of a fixed protocol type. Through its out parameter, the handler's `iIndex` is
 * overwritten with the offset just past that message, and that offset is returned so the caller
 * can read the next message from the same buffer. Most handlers copy the message fields into an
 * event object taken from `Core.Memory.ObjectPools`, fill it with `Set` and dispatch it with
 * `SendEvent`. The rest act directly on `User.Instance`, the main camera's components, actors
 * found through `ActorManager`, or UI forms. Several handlers first look up the actor by its
 * unique id and stop early when it is missing or `PlayData.isDie()` reports it dead.
 */
using UnityEngine;
using System;
using PROTOCOL;

namespace PROTOCOL
{
internal partial class NrReceiveBattle : BaseReceive
{    
    //----------------------------------------------------------------------------------------
    //battle system
    public static int BS_BATTLE_ROOM_STATE_NFY( Byte[] btBuffer, int iIndex )
    {
        // The out argument replaces `iIndex` with the position after this message, so the value
        // returned at the end already skips the bytes just consumed.
        PROTOCOL.BATTLE.BS_BATTLE_ROOM_STATE_NFY msgAck =(PROTOCOL.BATTLE.BS_BATTLE_ROOM_STATE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_BATTLE_ROOM_STATE_NFY) );
        
        // The new room state is stored for every value, before the branches below decide whether
        // anything else needs to happen.
        User.Instance.RoomState = (Teldetec.COMMON.eBattleRoomState)msgAck.byBattleRoomState;
        // When a battle starts, the wall animation dictionary is emptied and then rebuilt from the
        // battle table row selected by the current scenario, map, floor and difficulty. Clearing
        // first keeps walls from an earlier battle from surviving into this one.
        if (msgAck.byBattleRoomState == (byte)Teldetec.COMMON.eBattleRoomState.eBattleRoomState_Start )
        {
            User.Instance.dicWallAni.Clear();
            NrTableBattleInfo table = foundation.NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID , SpawnManager.Instance.CurrentBattleMapID , SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
            
            
            // If no table row matches the current spawn settings, no walls are registered, and
            // `dicWallAni` stays empty after the clear above.
            if (table != null)
            {
                for (int i=0;i<table.Zone_Wall_list.Count;++i)
                {
                    int iWallId = table.Zone_Wall_list[i];
                    // Entries equal to -1 are skipped, so only the other ids reach `SetMapWall`.
                    // For a list such as [5, -1, 7], walls 5 and 7 are set.
                    if (iWallId == -1)
                        continue;

                    User.Instance.SetMapWall(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, iWallId);
                }
            }
        }
        else if ( msgAck.byBattleRoomState == (byte)Teldetec.COMMON.eBattleRoomState.MONSTER_DROP_ITEM)
        {
            // On `MONSTER_DROP_ITEM`, every `TweenPosition`, `TweenRotation` and `TweenFOV` on the
            // main camera is disabled. This stops any camera move, turn or zoom in progress. The
            // `NAMES` form is then closed.
            TweenPosition[] twPs = Camera.main.gameObject.GetComponents<TweenPosition>();
            if (twPs != null)
            {
                for (int i = 0; i < twPs.Length; i++)
                    twPs[i].enabled = false;
            }
            TweenRotation[] twRs = Camera.main.gameObject.GetComponents<TweenRotation>();
            if (twRs != null)
            {
                for (int i = 0; i < twRs.Length; i++)
                    twRs[i].enabled = false;
            }
            TweenFOV[] twFOVs = Camera.main.gameObject.GetComponents<TweenFOV>();
            if (twFOVs != null)
            {
                for (int i = 0; i < twFOVs.Length; i++)
                    twFOVs[i].enabled = false;
            }
            UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
        }
        else if (msgAck.byBattleRoomState == (byte)Teldetec.COMMON.eBattleRoomState.PHASE_FIELD_MESSAGE)
        {
            // On `PHASE_FIELD_MESSAGE`, a `PhaseCameraController` is added to the main camera only
            // when none is there. A repeated message therefore does not stack a second controller.
            PhaseCameraController pCam = Camera.main.gameObject.GetComponent<PhaseCameraController>();
            if (pCam == null)
            {
                Camera.main.gameObject.AddComponent<PhaseCameraController>();
            }
        }
        return iIndex;
    }

	public static int BS_BATTLE_BATTLEUSERSTATE_ACK( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_BATTLE_BATTLEUSERSTATE_ACK msgAck = (PROTOCOL.BATTLE.BS_BATTLE_BATTLEUSERSTATE_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_BATTLE_BATTLEUSERSTATE_ACK) );
		
		// The skill manager is reset before the item skills are created, so the three slots are
		// rebuilt from scratch. The loop reads `BattleRoomUserUseItem` at indexes 0, 1 and 2. The
		// message must carry at least three entries, or indexing throws.
		User.Instance.m_UserSkillManager.Init();
		for(int i = 0 ; i < 3 ; i ++)
		{
			User.Instance.m_UserSkillManager.CreateItemSkill(1,msgAck.BattleRoomUserUseItem[i].Item,i);
		}
		return iIndex;
	}

	public static int BS_RESERVATION_ANGER_ACK( Byte[] btBuffer, int iIndex )
    {
        PROTOCOL.BATTLE.BS_RESERVATION_ANGER_ACK msgAck = (PROTOCOL.BATTLE.BS_RESERVATION_ANGER_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_RESERVATION_ANGER_ACK) );

        // The battle form is looked up with load type `None`.
        UIBattle_Main battleForm = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (battleForm != null)
        {
        }

        // The anger reservation result is logged only when running in the editor.
        if (TsPlatform.IsEditor)
            Debug.Log(" BS_RESERVATION_ANGER_ACK :" + msgAck.result);

		return iIndex;
	}
	
	public static int BS_EPU_ATTACK_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_ATTACK_ACK) );
		PROTOCOL.BATTLE.BS_EPU_ATTACK_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_ATTACK_ACK)_object;

        // The attack event gets the attacker, the target, the position, the facing and the
        // animation number. It also gets a root-motion end point, built into a `Vector3` from
        // three separate floats.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventAttack>();
        epu.Set(msgAck.Unique, msgAck.TargetUnique, msgAck.x, msgAck.z, msgAck.forward_x, msgAck.forward_z, msgAck.AniNum, msgAck.rootMotion_MoveType, new UnityEngine.Vector3(msgAck.rootMotion_EndPos_x, msgAck.rootMotion_EndPos_y, msgAck.rootMotion_EndPos_z));
        epu.SendEvent();
		return iIndex;
	}
	
	public static int BS_EPU_BULLET_ACK( Byte[] btBuffer, int iIndex )
	{
        // Deserializing still advances `iIndex` past the message, which keeps the stream aligned
        // for the next handler.
        ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_BULLET_ACK));

		return iIndex;
	}
	
	// 죽을 때 처리처리
	public static int BS_EPU_DIE_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_DIE_ACK) );
		PROTOCOL.BATTLE.BS_EPU_DIE_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_DIE_ACK)_object;

        // A die event is sent only for an actor that exists, has a `MonoSPU` and is in a state
        // other than `NONE`. Its state must also not already be `DIE`, so a repeated die message
        // for the same actor sends no second event.
        Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
        if (actor != null && actor.MonoSPU != null && actor.MonoSPU.StateID != MonoSPU.eStateID.NONE)
        {
            if (actor.MonoSPU.StateID != MonoSPU.eStateID.DIE)
            {
                var epu = Core.Memory.ObjectPools.Acquire<EPUEventDie>();
                epu.Set(msgAck.Unique, msgAck.DropItemType,msgAck.DropItemNum,msgAck.ForceDie);
                epu.SendEvent();
            }            
        }
		return iIndex;
	}

	public static int BS_EPU_HIT_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_HIT_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_HIT_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_HIT_NFY) );

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventHit>();
        epu.Set(msgAck.Unique, msgAck.TargetUnique, msgAck.Damage, msgAck.HitType, msgAck.HP, msgAck.x, msgAck.z, msgAck.AniNum);
        epu.SendEvent();

		return iIndex;
	}

	public static int BS_DEFENSE_HIT_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_DEFENSE_HIT_NFY msgAck = (PROTOCOL.BATTLE.BS_DEFENSE_HIT_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_DEFENSE_HIT_NFY) );

		// Unlike most handlers, this one does not go through a pooled event. It applies the
		// defense damage and the HP change straight to the target's `MonoSPU`, in that order. Only
		// the actor is null-checked, so the target must have a `MonoSPU`.
		Actor actor = ActorManager.Instance.GetActor(msgAck.TargetUnique);
		if (actor != null)
        {            
            actor.MonoSPU.DefenseDamage(msgAck.Damage);
            actor.MonoSPU.SetHP(false, msgAck.Damage, Teldetec.COMMON.HitType.ATTACK);
        }

		return iIndex;
	}

	// 따라가기 이벤트
	public static int BS_EPU_MOVEFOLLOW_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVEFOLLOW_ACK) );
		PROTOCOL.BATTLE.BS_EPU_MOVEFOLLOW_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVEFOLLOW_ACK)_object;

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveFollow>();
        epu.Set(msgAck.Unique, msgAck.TargetUnique);
        epu.SendEvent();
		return iIndex;
	}
	
	// 좌표로 이동 처리
	public static int BS_EPU_MOVETOPOS_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_ACK) );
		PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_ACK)_object;

		// Only a live actor is affected. The `bReserve` flag decides whether the move is deferred,
		// sent now, or only recorded.
		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		if( actor != null )
        {
            if (actor.PlayData.isDie())
                return iIndex;
            
            bool bReserve = false;

			// Worked cases. With `bReserve` set and the actor in `DASH`, the target is stored in
			// `m_vPos`, `m_bReserve` becomes true, and no event is sent. With `bReserve` set and
			// any other state, a move event goes out now, and the block below still stores the
			// target with `m_bReserve` false. With `bReserve` clear, the target is only stored.
			if (msgAck.bReserve)
			{
                if (actor.MonoSPU.StateID == MonoSPU.eStateID.DASH)
                {
				    actor.m_bReserve = true;
				    actor.m_vPos.x = msgAck.x;
				    actor.m_vPos.y = msgAck.y;
				    actor.m_vPos.z = msgAck.z;
                    bReserve = true;
                }
                else
                {
                    
                    var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveToPos>();
                    epu.Set(msgAck.Unique, msgAck.x, msgAck.y, msgAck.z);
                    epu.SendEvent();
                }
			}

			// This runs in every case except the deferred dash. It leaves `m_vPos` holding the
			// latest target and clears any earlier reservation.
			if (!bReserve)
			{
				actor.m_bReserve = false;
				actor.m_vPos.x = msgAck.x;
				actor.m_vPos.y = msgAck.y;
				actor.m_vPos.z = msgAck.z;
			}
		}

		return iIndex;
	}

	/// <summary>
	/// Unlike the ACK form, this notification sends the move event at once for any live actor, with
	/// no reserve or dash handling.
	/// </summary>
	public static int BS_EPU_MOVETOPOS_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVETOPOS_NFY) );

		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		if( actor != null )
        {
            if (actor.PlayData.isDie())
                return iIndex;

            var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveToPos>();
            epu.Set(msgAck.Unique, msgAck.x, msgAck.y, msgAck.z);
            epu.SendEvent();
        }

		return iIndex;
	}

    public static int BS_EPU_FORCE_MOVETO_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_FORCE_MOVETO_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_FORCE_MOVETO_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_FORCE_MOVETO_NFY) );

		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		// The forced move is sent only for an actor that exists, is alive and has a `MonoSPU`.
		if (actor != null && !actor.PlayData.isDie())
		{
            if (actor.MonoSPU != null)
            {
                var epu = Core.Memory.ObjectPools.Acquire<EPUEventForceMoveTo>();
                epu.Set(msgAck.Unique, msgAck.x, msgAck.y, msgAck.z);
                epu.SendEvent();
            }
        }

		return iIndex;
	}

	public static int BS_EPU_MOVETO_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVETO_ACK) );
		PROTOCOL.BATTLE.BS_EPU_MOVETO_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVETO_ACK)_object;

		// This handler has no death check: any existing actor gets the back-position move event.
		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		if (actor != null)
        {            
            var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveToBackPos>();
            epu.Set(msgAck.Unique, msgAck.x, msgAck.y, msgAck.z);
            epu.SendEvent();
        }

		return iIndex;
	}

	public static int BS_EPU_MOVETO_NFY( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVETO_NFY) );
		PROTOCOL.BATTLE.BS_EPU_MOVETO_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVETO_NFY)_object;

		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		if( actor != null )
        {  
		}

		return iIndex;
	}
	
	public static int BS_EPU_NONE_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_NONE_ACK) );
		PROTOCOL.BATTLE.BS_EPU_NONE_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_NONE_ACK)_object;

        // The event carries only the actor unique.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventNone>();
        epu.Set(msgAck.Unique);
        epu.SendEvent();
		return iIndex;
	}

	
	// 서버피스에신 정지했을 때
	public static int BS_EPU_STAY_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_STAY_ACK) );
		PROTOCOL.BATTLE.BS_EPU_STAY_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_STAY_ACK)_object;

        // `IsForced` is passed through with the actor unique.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventStay>();
        epu.Set(msgAck.Unique, msgAck.IsForced);
        epu.SendEvent();
		return iIndex;
	}

	// 움직임
	public static int BS_EPU_ANI_MOTION_ACK( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_ANI_MOTION_ACK) );
		PROTOCOL.BATTLE.BS_EPU_ANI_MOTION_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_ANI_MOTION_ACK)_object;

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventAniMotion>();
        epu.Set(msgAck.Unique);
        epu.SendEvent();
		return iIndex;
	}

	public static int BS_EPU_ANI_WARP_NFY( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_ANI_WARP_NFY) );
		PROTOCOL.BATTLE.BS_EPU_ANI_WARP_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_ANI_WARP_NFY)_object;

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventAniWarp>();
        // The warp event takes a number, a target position built from x, y and z, and an animation
        // value.
        epu.Set(msgAck.Unique,msgAck.num, new Vector3(msgAck.x, msgAck.y, msgAck.z),msgAck.animation);
        epu.SendEvent();
        
		return iIndex;
	}

	// 서버 강제 공격시
	public static int BS_EPU_ATTACK_STAY_NFY( Byte[] btBuffer, int iIndex )
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_ATTACK_STAY_NFY) );
		PROTOCOL.BATTLE.BS_EPU_ATTACK_STAY_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_ATTACK_STAY_NFY)_object;

        // The animation, the end type and the end position are passed on.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventAttackStay>();
        epu.Set(msgAck.Unique, msgAck.animation, msgAck.endType , new Vector3(msgAck.endPos_x, msgAck.endPos_y, msgAck.endPos_z));
        epu.SendEvent();
        
		return iIndex;
	}
	
	// 클라 스노우볼 체크
	public static int BS_ACTOR_POS_CHECK_ACK( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_ACTOR_POS_CHECK_ACK msgAck = (PROTOCOL.BATTLE.BS_ACTOR_POS_CHECK_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_ACTOR_POS_CHECK_ACK) );

		// A live actor is moved to the checked position through the same move event used by the
		// move-to-position handlers.
		Actor actor = ActorManager.Instance.GetActor(msgAck.Unique);
		if (actor != null)
        {            
            if (actor.PlayData.isDie())
                return iIndex;
            
            var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveToPos>();
            epu.Set(msgAck.Unique, msgAck.x, msgAck.y, msgAck.z);
            epu.SendEvent();
        }

		return iIndex;
	}
	
	public static int BS_EPU_USE_SKILL_ACK(Byte[] btBuffer, int iIndex)
	{
		System.Object _object = ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_USE_SKILL_ACK) );
		PROTOCOL.BATTLE.BS_EPU_USE_SKILL_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_USE_SKILL_ACK)_object;

        // The actor stays null when the unique is not registered or when it belongs to a summon.
        // In both cases every skill-manager update below is skipped, but the skill message is
        // still shown. The unique is cast to `int` for `ExistActor` but passed uncast to
        // `GetActor`.
        Actor actor = null;
        if (ActorManager.Instance.ExistActor((int)msgAck.Unique))
        {
            // user unique id
            // 유저의 유니크 키임        
            actor = ActorManager.Instance.GetActor(msgAck.Unique);
            // `ExistActor` returned true, yet the lookup gave null. This is logged as an error,
            // and the handler carries on with no actor.
            if (actor == null)
            {
                Debug.LogError(" BS_EPU_USE_SKILL_ACK : error actor is null !!! " + msgAck.Unique);
            }

            if (actor != null && actor.IsSummon)
            {
                actor = null;
            }
        }

		// The result code picks what is reset on the actor's skill. Codes not listed here change
		// nothing in the switch.
		switch (msgAck.i16Result)
		{
			case (Int16)SKILL_ERROR_CODE.LOCAL_ITEMSKILL_COOL_TIME_INIT:                        
				{
					if (actor != null)
					{
						// If the skill is found, its item cooldown maximum is set from the message
						// first. `InitCoolTime` is then called for the index whether or not the
						// skill was found.
						Skill current_skill = actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex);
						if (current_skill != null)
						{
							current_skill.ITEM_COOL_TIMEMAX = msgAck.ItemCoolTime;
						}

						actor.SkillMgr.InitCoolTime(msgAck.i16SkillIndex);
					}
				}
				break;
			case (Int16)SKILL_ERROR_CODE.LOCAL_ITEMSKILL_INIT:
				{
					if (actor != null)
					{
						// Cooldowns are reset for every skill except the one used. The message's
						// `ExceptCoolTime` is passed along with it.
						actor.SkillMgr.InitCoolTimeExceptUseSkill(msgAck.i16SkillIndex, msgAck.ExceptCoolTime);
					}
				}
				break;
			case (Int16)SKILL_ERROR_CODE.LOCAL_PLAYING_AREA_ONLYMOVE:
				{
                    if (actor != null)
                    {
                        // In this case and the three area cases below, the skill returned by
                        // `GetSkillByIndex` is used without a null check. `i16SkillIndex` must
                        // therefore name an existing skill of the actor.
                        actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex).InitNonTargetAreaPos();
                    }                   
				}                
				break;
			// No actor-side change is made for this code; it reaches only the message form below.
			case (Int16)SKILL_ERROR_CODE.LOCAL_COOLTIME:
				break;
			case (Int16)SKILL_ERROR_CODE.OTHER_AREA_INIT:
				{
					if (actor != null)
					{
						actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex).InitNonTargetAreaPos();
					}
				}
				break;

			case (Int16)SKILL_ERROR_CODE.VOLIDITY_MANA_INIT:
				{
					if (actor != null)
					{
						actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex).InitNonTargetAreaPos();
					}
				}
				break;
			case (Int16)SKILL_ERROR_CODE.FIELD_EVENT_INIT:
				{
					if (actor != null)
					{
						actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex).InitNonTargetAreaPos();
					}
				}
				break;
			case (Int16)SKILL_ERROR_CODE.MODE3LIMITCOUNT_INIT:
				// No actor-side change is made for this code either.
				break;
		}

		// The message form receives every result code, including those handled above and those not
		// listed, after the actor updates.
		UIBattle_Skill_Message battleskilMessageForm = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");
		if (battleskilMessageForm != null)
        {
            battleskilMessageForm.InputMessageToUnique(msgAck.Unique, (eRESULT)msgAck.i16Result);
        }

        // After any result, a skill of type `MOVETOSKILL` has `_actionChange` cleared. This check
        // is skipped when the skill index finds no skill or the actor was dropped above.
        if(actor != null)
        {
            Skill current_skill = actor.SkillMgr.GetSkillByIndex(msgAck.i16SkillIndex);
            if(current_skill != null && current_skill.Skill_Info.eSkillType == Teldetec.COMMON.SkillType.MOVETOSKILL)
            {
                current_skill._actionChange = false;
            }
        }

        return iIndex;
	}

	// 스킬 사용시 연출 효과 처리
	public static int BS_EPU_SKILL_EFFECT_ACK(Byte[] btBuffer, int iIndex)
	{
		System.Object _object = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_EFFECT_ACK));
		PROTOCOL.BATTLE.BS_EPU_SKILL_EFFECT_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILL_EFFECT_ACK)_object;

        // The event gets the caster, the target, the skill unique, the skill index, the effect
        // flag and a position.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillEffect>();
        epu.Set(msgAck.Unique , msgAck.TargetUnique , msgAck.SkillUnique , msgAck.i16SkillIndex , msgAck.UseEffect, msgAck.x, msgAck.y, msgAck.z);
        epu.SendEvent();

        return iIndex;
	}

    public static int BS_EPU_USERSKILL_EFFECT_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_EPU_USERSKILL_EFFECT_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_USERSKILL_EFFECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_USERSKILL_EFFECT_NFY));
        

        // This event is keyed by `UserID` rather than by an actor unique.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventUserSkillEffect>();
        epu.Set(msgAck.UserID, msgAck.TargetUnique, msgAck.SkillUnique, msgAck.x, msgAck.y, msgAck.z);
        epu.SendEvent();

        return iIndex;
    }

    public static int BS_EPU_FIELDSKILL_CREATE_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_FIELDSKILL_CREATE_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_FIELDSKILL_CREATE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_FIELDSKILL_CREATE_NFY) );

        // Both the message's own `unique` and its `ActorUnique` are passed, together with the
        // skill kind and a position.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventFieldSkillCreate>();
        epu.Set(msgAck.unique, msgAck.ActorUnique, msgAck.skillKind , msgAck.x, msgAck.y, msgAck.z);
        epu.SendEvent();
		return iIndex;
	}

	//스킬 생성
	public static int BS_EPU_SKILLBULLET_CREATE_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_CREATE_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_CREATE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_CREATE_NFY) );

        // The start and destination points carry only x and z, with no height. The hit type and
        // target type come along as well.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillBulletCreate>();
        epu.Set(msgAck.unique ,msgAck.ActorUnique, msgAck.skillKind , msgAck.skillLevel , msgAck.DesPostoin_x, msgAck.DesPostoin_z, msgAck.StartPostoin_x, msgAck.StartPostoin_z, msgAck.hitType , msgAck.byTargetType);
        epu.SendEvent();

		return iIndex;
	}

	public static int BS_EPU_SKILLBULLET_MOVE_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_MOVE_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_MOVE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_MOVE_NFY) );

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillBulletMove>();
        // The bullet's new position is given in x and z only.
        epu.Set(msgAck.Unique, msgAck.x, msgAck.z);
        epu.SendEvent();
		return iIndex;
	}

	public static int BS_EPU_SKILLBULLET_HIT_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_HIT_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_HIT_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_HIT_NFY) );

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillBulletHit>();
        // The skill kind and both uniques are passed, together with the damage, the hit type and
        // the resulting HP.
        epu.Set(msgAck.SkillKind, msgAck.SkillBulletUnique, msgAck.ActorUnique, msgAck.TargetUnique, msgAck.Damage, msgAck.HitType, msgAck.HP);
        epu.SendEvent();
		return iIndex;
	}

	// 스킬 바운드를 제거해줌.
	public static int BS_EPU_SKILLBULLET_REMOVE_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_REMOVE_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_REMOVE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILLBULLET_REMOVE_NFY) );

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillBulletRemove>();
        // The bullet is identified by its unique alone.
        epu.Set(msgAck.Unique);
        epu.SendEvent();
		return iIndex;
	}

    public static int BS_PHASE_MAX_TOUCH_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_PHASE_MAX_TOUCH_NFY msgAck = (PROTOCOL.BATTLE.BS_PHASE_MAX_TOUCH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PHASE_MAX_TOUCH_NFY));

        // When `bMaxTouch` is set, a notice is shown for 2.5 seconds, using text looked up in the
        // `notify` table under key `239`. Nothing is done when it is clear.
        if (msgAck.bMaxTouch)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", "239"), 2.5f, 0f);
        }

        return iIndex;
    }

    public static int BS_EPU_SKILL_DAMAGE_HIT_NFY( Byte[] btBuffer, int iIndex )
	{
		PROTOCOL.BATTLE.BS_EPU_SKILL_DAMAGE_HIT_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_SKILL_DAMAGE_HIT_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_SKILL_DAMAGE_HIT_NFY) );

        // The event gets the caster, the target, the damage, the hit type, the HP, the skill
        // unique and a hit position.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventSkillDamageHit>();
        epu.Set(msgAck.Unique, msgAck.TargetUnique, msgAck.Damage, msgAck.HitType, msgAck.HP, msgAck.SkillUnique, new Vector3(msgAck.x, msgAck.y, msgAck.z));
        epu.SendEvent();
        
        return iIndex;
	}

    //////////////////////////
    //------ pvp fully -------
    //////////////////////////

    public static int BS_PVP_EPU_FIELDSKILL_CREATE_NFY(Byte[] btBuffer, int iIndex)
    {
        // The PVP handlers here deserialize their message only, which moves `iIndex` past it.
        PROTOCOL.BATTLE.BS_PVP_EPU_FIELDSKILL_CREATE_NFY msgAck = (PROTOCOL.BATTLE.BS_PVP_EPU_FIELDSKILL_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_FIELDSKILL_CREATE_NFY));

        return iIndex;
    }

    //스킬 생성
    public static int BS_PVP_EPU_SKILLBULLET_CREATE_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_CREATE_NFY msgAck = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_CREATE_NFY));

        return iIndex;
    }

    public static int BS_PVP_EPU_SKILLBULLET_MOVE_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_MOVE_NFY msgAck = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_MOVE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_MOVE_NFY));
        
        return iIndex;
    }

    public static int BS_PVP_EPU_SKILLBULLET_HIT_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_HIT_NFY msgAck = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_HIT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_HIT_NFY));

        return iIndex;
    }

    public static int BS_EPU_PVP_USERSKILL_EFFECT_NFY(Byte[] btBuffer, int iIndex)
    {
        PROTOCOL.BATTLE.BS_EPU_PVP_USERSKILL_EFFECT_NFY msgAck = (PROTOCOL.BATTLE.BS_EPU_PVP_USERSKILL_EFFECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_PVP_USERSKILL_EFFECT_NFY));

        return iIndex;
    }


    //////////////////////////
    //------ pvp fully -------
    //////////////////////////

    public static int BS_EPU_PROBLEM_ACK(Byte[] btBuffer, int iIndex)
    {
        // The fields are passed to `Set` by position, so their order must match the parameter
        // order of `EPUEventProblem.Set`.
        System.Object _object = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_PROBLEM_ACK));
        PROTOCOL.BATTLE.BS_EPU_PROBLEM_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_PROBLEM_ACK)_object;

        var epu = Core.Memory.ObjectPools.Acquire<EPUEventProblem>();
        epu.Set(msgAck.Unique,
            msgAck.byType,
            msgAck.Time,
		    msgAck.byStateAnimation_Start,
		    msgAck.byStateAnimation_Continue,
		    msgAck.byStateAnimation_End,
            msgAck.x,
            msgAck.y,
            msgAck.z,
            msgAck.actor_x,
            msgAck.actor_y,
            msgAck.actor_z,
            msgAck.byGetOutType,
            msgAck.iGetOutValue,
            msgAck.SkillUnique,
            msgAck.bInitProblemState);
        epu.SendEvent();
        return iIndex;
    }

    public static int BS_EPU_MOVETOSKILL_ACK(Byte[] btBuffer, int iIndex)
    {
        System.Object _object = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_EPU_MOVETOSKILL_ACK));
        PROTOCOL.BATTLE.BS_EPU_MOVETOSKILL_ACK msgAck = (PROTOCOL.BATTLE.BS_EPU_MOVETOSKILL_ACK)_object;

        // The move-to-skill event takes the actor unique, the skill index and the destination.
        var epu = Core.Memory.ObjectPools.Acquire<EPUEventMoveToSkill>();
        epu.Set(msgAck.Unique, msgAck.SkillIndex,msgAck.x,msgAck.y,msgAck.z);
        epu.SendEvent();

        return iIndex;
    }

}
}
