/*
 * Carries out a chosen skill pattern for an actor. Each Pattern_* method routes to a Use* method.
 * That method has the skill collect its targets by its shape, such as a point, line, sector,
 * pierce, single target or self, and then switches the actor's state machine to the skill state.
 * Some patterns only enter the skill state when target collection reports a target. The raid
 * methods move a boss, fill its 20 attack points, and set its invulnerability on or off around
 * warps.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class APUPattern
{
	/// <summary>
	/// Returns the length of the Skill1 animation, looked up by the enum name in lower case. It
	/// returns 0 when the character info or its animation info is missing.
	/// </summary>
	public float GetAniTime(Actor actor)
	{
		float aniTime = 0.0f;

		if (actor.PlayData.CharInfo != null)
		{
			string aniKey = Char_Define.eCharAnimationType.Skill1.ToString().ToLower(); // ani key
			
			if (actor.PlayData.CharInfo._CharAniInfo != null)
				aniTime = actor.PlayData.CharInfo._CharAniInfo.AniTime(aniKey);
		}
		return aniTime;
	}
	
	// use skill
	void ChangeState_Skill(Actor actor, Vector3 target_pos, short index)
	{
		// The skill index and the target coordinates are passed separately to the skill state.
		actor.MonoSpuSingle.ChangeState( actor.MonoSpuSingle.spuSkill, index, target_pos.x, target_pos.y, target_pos.z);
	}
	
	// 단일 대상
	public void UseSkill(Actor actor, Vector3 target_pos, short index)
	{
		actor.SkillMgr.GetSkillByIndex(index).TargetCollect_Client(target_pos);
		
		ChangeState_Skill(actor, target_pos, index);
	}
	
	// 단일 다중 대상
	public void UseMultiDamage(Actor actor, Vector3 target_pos, short index)
	{
		ChangeState_Skill(actor, target_pos, index);
	}
	
	public void UseLine(Actor actor, Vector3 target_pos, short index)
	{
		actor.SkillMgr.GetSkillByIndex(index).TargetCollect_Line_Client(actor.Position, target_pos);
		
		ChangeState_Skill(actor, target_pos, index);
	}
	
	// 소환수 소환
	public void UseSummon(Actor actor, Vector3 target_pos, short index)
	{
		ChangeState_Skill(actor, target_pos, index);
	}
	
	// 부채꼴 모양 스킬
	public void UseSector(Actor actor, Vector3 target_pos, short index)
	{
		actor.SkillMgr.GetSkillByIndex(index).TargetCollect_UseSector_Client(actor.Position, target_pos);
		
		ChangeState_Skill(actor, target_pos, index);
	}
	
	// 관통형 스킬
	public void UsePierce(Actor actor, Vector3 target_pos, short index)
	{
		actor.SkillMgr.GetSkillByIndex(index).TargetCollect_Pierce_Client(actor.Position);
		
		ChangeState_Skill(actor, target_pos, index);
	}

	// 다중타입 : 라인스킬
	public void UseMuliType(Actor actor, Vector3 target_pos, short index)
	{
		Skill skill = actor.SkillMgr.GetSkillByIndex(index);
		
		if (skill.Skill_Info.eProjectorType == ProjectorType.TrangleLine)
		{
			skill.TargetCollect_Line_Client(actor.Position, target_pos);
		}
		else
		{
			skill.TargetCollect_Client(target_pos);
		}
		
		ChangeState_Skill(actor, target_pos, index);
		
	}
	
	// 단일타입
	public void UseSingleType(Actor actor, Vector3 target_pos, short index)
	{
		if (actor.PlayData.TargetActor != null)
		{
			// Nothing happens without a current target, or when that target is not inside the
			// skill's range.
			bool bTargetIn = actor.SkillMgr.GetSkillByIndex(index).TargetCollect_Single_Client(actor.PlayData.TargetActor.CharUnique);
			if (bTargetIn)
			{
				ChangeState_Skill(actor, target_pos, index);
			}
		}
	}
	
	// 일회 터치타입
	public void UseOneTouchType(Actor actor, Vector3 target_pos, short index)
	{
		bool bTargetIn = true;

		Skill skill = actor.SkillMgr.GetSkillByIndex(index);
		
		// A skill with an area scale of 0 or less affects only the caster. Otherwise targets are
		// collected around the caster, and the state change always follows.
		if (skill.Skill_Detail.fAreaScale <= 0f)
		{
			bTargetIn = skill.TargetCollect_Single_Client(actor.CharUnique);
		}
		else
		{
			skill.TargetCollect_Client(actor.Position);
		}

		if (bTargetIn)
		{
			// The skill state is centred on the caster, not on target_pos.
			ChangeState_Skill(actor, actor.Position, index);
		}
	}
	
	// 자신버프 터치타입
	public void UseSelfTouchType(Actor actor, Vector3 target_pos, short index)
	{
		// The state change depends on whether the caster itself is collected as the target.
		bool bTargetIn = actor.SkillMgr.GetSkillByIndex(index).TargetCollect_Single_Client(actor.CharUnique);
		if (bTargetIn)
		{
			ChangeState_Skill(actor, target_pos, index);
		}
	}
	
	// 기타 스킬1
	public void UseSkillETC(Actor actor, Vector3 target_pos, short index)
	{
		ChangeState_Skill(actor, target_pos, index);
	}

	public void Pattern_Skill(Actor actor, Vector3 target_pos, short index)
	{
		UseSkill(actor, target_pos, index);
	}
	
	public void Pattern_Skill_MultiDamage(Actor actor, Vector3 target_pos, short index)
	{
		UseMultiDamage(actor, target_pos, index);
	}
	
	public void Pattern_Skill_Line(Actor actor, Vector3 target_pos, short index)
	{
		UseLine(actor, target_pos, index);
	}
	
	public void Pattern_Skill_Summon(Actor actor, Vector3 target_pos, short index)
	{	
		UseSummon(actor, target_pos, index);
	}
	
	public bool Pattern_Skill_AfterMove(Actor actor, Vector3 target_pos, short index, int scenarioID, int mapID, int areaUnique)
	{
		NrTableBattle_Map_Area stMapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(scenarioID, mapID, areaUnique);
		if (stMapArea != null)
		{
			// Random.Range with integers excludes the upper bound, so 0–2 picks one of the three
			// enemy positions.
			int ranNum = UnityEngine.Random.Range(0,3);
			switch ( ranNum )
			{
				case 0 : actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition( stMapArea.EnemyPos_1 ); break;
				case 1 : actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition( stMapArea.EnemyPos_2 ); break;
				case 2 : actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition( stMapArea.EnemyPos_3 ); break;
			}
		}
		
		// The skill is used even when no map area row was found, and the method always returns
		// true.
		UseSkill(actor, target_pos, index);

		
		return true;
	}
	
	public void Pattern_SKILL_Sector(Actor actor, Vector3 target_pos, short index)
	{
		UseSector(actor, target_pos, index);
	}
	
	public void Pattern_Skill_Pierce(Actor actor, Vector3 target_pos, short index)
	{
		UsePierce(actor, target_pos, index);
	}
	
	public void Pattern_MySelf_Groggy( Actor actor, int skillUnique )
	{
		NrTableBattle_Skill_Code stSkillCode = NrTSingleton<TableBattle_Skill_Code>.Instance.Get( NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique).siBattleSkillCodeUnique );
		
		actor.MonoSpuSingle.ChangeState( actor.MonoSpuSingle.spuProblem, 
		                                 stSkillCode.GetOutValue, stSkillCode.HitCharStateTime, 0, stSkillCode.HitAnimation, 0,
		                                 actor.Position, Vector3.zero, 
		                                 stSkillCode.GetOutType, stSkillCode.GetOutValue, skillUnique);
	}
	
	// 레이드 시나리오 액터 패턴 처리
	
	// 보스가 스폰위치로 이동
	public void Pattern_Animation_Warp( Actor actor, int skillUnique, int posNum )
	{
		// A posNum of -1 parks the boss at the origin and makes it unbeatable until
		// Pattern_Warp_Attack sets it back to normal.
		if (posNum == -1)
		{
			actor.Position = Vector3.zero;
			actor.PlayData.DefenseType = eDefenseType.eUnbeatable;
		}
		else
		{
			// The spawn cell comes from the position list of the current raid phase. In other room
			// states the position is left unchanged.
			if (User.Instance.RoomState == eBattleRoomState.eBattleRoomState_Start_Phase1)
			{
				actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition( NrTSingleton<TableRaid_Boss_Pos>.Instance.Get( actor.PlayData.Kind ).Phase1_PosCell[posNum] );
			}
			else if (User.Instance.RoomState == eBattleRoomState.eBattleRoomState_Start_Phase2)
			{
				actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition( NrTSingleton<TableRaid_Boss_Pos>.Instance.Get( actor.PlayData.Kind ).Phase2_PosCell[posNum] );
			}
			
			NrTableRaidAttackPoint findData = NrTSingleton<TableRaidAttackPoint>.Instance.Get_RaidAttackPointInfo(SpawnManager.Instance.CurrentBattleMapID, 
				User.Instance.RandomMapIndex, 
				posNum);
			
			// All 20 attack point slots are written. Slots past the table's count are set to
			// Vector3.zero, so values from an earlier warp do not remain.
			for( int i = 0;i<20;++i)
			{
				if (i >= findData.GetCount())
				{
					actor.TargetPoint[i] = Vector3.zero;
					continue;
				}
				
				int pointCell = findData.GetPoint(i);
				
				actor.TargetPoint[i] = Core.NavMeshPlus.NavGridMain.GetWorldPosition( pointCell );
			}
		}

		NrTableBattle_Skill_Info skillInfo = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique);
		NrTableBattle_Skill_Code skillCode = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(skillInfo.siBattleSkillCodeUnique);

		// The warp state plays the skill code's casting animation at the boss's final position.
		sbyte aniIndex = (sbyte)skillCode.CastingAnimation;
		
		actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuAniWarp, aniIndex, actor.Position, posNum);
	}

	// 순간이동 공격
	public void Pattern_Warp_Attack(Actor actor, Vector3 target_pos, short index)
	{
		actor.PlayData.DefenseType = eDefenseType.eNormal;
		UseSkill(actor, target_pos, index);
	}

	// 돌진기
	public void Pattern_Skill_Dash(Actor actor, Vector3 target_pos, short index)
	{
		Skill skill = actor.SkillMgr.GetSkillByIndex(index);

		// Math_Line1 is given the XZ positions of the actor and the target and the skill's bullet
		// range. The result's height is then set to the actor's own height, so the dash end point
		// is level with the actor.
		Vector3 Line_End = Teldetec.COMMON.COMMON_Type.Math_Line1(actor.Position.x, actor.Position.z, target_pos.x, target_pos.z, skill.Skill_Detail.fBullet_Range);
		Line_End.y = actor.Position.y;
		
		actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuDash, Line_End);
	}
}
