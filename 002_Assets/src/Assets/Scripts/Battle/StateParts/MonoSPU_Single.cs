/*
 * Handles how a battle actor's state controller reacts to combat: it takes incoming damage, works
 * out outgoing physical damage, changes HP and responds with state changes, camera shakes,
 * rim-light flashes and hit effects. SetDamageByEvent and SetSKillHit record incoming hits.
 * GetDamage turns attacker and target stats into a final number, and along the way it heals the
 * attacker through drain and hurts it with reflected damage. SetHP clamps and writes the new HP,
 * then resolves the die and airborne states. Timed visual feedback (hit-effect lock, rim light,
 * low-HP screen warning, drop-item tint) pairs MonoBehaviour Invoke or CancelInvoke with a boolean
 * flag, so a repeat request while one is pending does not stack.
 */
using System;
using UnityEngine;
using MelreLix;
using System.Collections.Generic;
using foundation;

using Teldetec.COMMON;

public partial class MonoSPU_Single : MonoBehaviour {
    #region OnResponse
    // 데미지 처리
    public void SetDamageByEvent(double fDamage, HitType type)
    {
        // Event-driven damage is dropped completely unless an event is active, so neither the HP
        // change nor any effect below runs otherwise.
        if (!EventManager.Instance.IsEventActive)
        {
            return;
        }
        // The world boss phase change fires once: this actor must be a world boss at or below half
        // its max HP while the phase flag is still false. Example: MAX_HP 1000 triggers at HP 500
        // but not at 501. The flag is set first so later hits skip this block.
        if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss && m_actor.PlayData.HP <= (m_actor.PlayData.MAX_HP * 0.5) && !Battle.Instance.WorldBossPhase)
        {
            Battle.Instance.WorldBossPhase = true;
            // The screen fades out over one second, and RaidWarp is passed as the fade callback,
            // so the warp runs after the fade.
            ScreenUtility.FadeOut(1f, RaidWarp);
            // Every living actor on the user's side has its AI action turned off and is put into
            // the stay state.
            List<Actor> listActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);//가디언진영에 있는애들은 멈춘다
            int iActor = listActor.Count;
            for (int nIndex = 0; nIndex < iActor; nIndex++)
            {
                Actor actorSingle = listActor[nIndex];
                // Dead actors are skipped so their die state is not replaced by stay.
                if (actorSingle.PlayData.isDie())
                {
                    continue;
                }
                actorSingle.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                actorSingle.MonoSpuSingle.ChangeState(actorSingle.MonoSpuSingle.spuStay);
            }
            listActor = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);//적진영에 있는애들은 멈춘다
            iActor = listActor.Count;
            for (int nIndex = 0; nIndex < iActor; nIndex++)
            {
                Actor actorSingle = listActor[nIndex];
                if (actorSingle.PlayData.isDie())
                {
                    continue;
                }
                // World bosses are driven by MonoApuBoss rather than MonoApu, so the matching AI
                // component is the one switched off.
                if (actorSingle.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
                {
                    actorSingle.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
                }
                else
                {
                    actorSingle.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                }
                actorSingle.MonoSpuSingle.ChangeState(actorSingle.MonoSpuSingle.spuStay);
            }
            // After both sides are frozen, the battle is told to play the PHASE event scene. The
            // current hit still goes on to be applied below.
            Battle.Instance.SetEventScene(eBattleRoomEventScene.PHASE);//워프하라고 알려줌
        }
        _BlinkEffect();
        // The hit is recorded through PlayData.SetDamage, and then SetHP subtracts the same amount
        // from HP, which may switch this actor to the die state.
        m_actor.PlayData.SetDamage(fDamage, type);

        SetHP(fDamage);

        // Being hit switches an actor in cognition search mode to aggressive-big search. Actors
        // without MonoApu are left alone.
        if (m_actor.MonoApu != null && m_actor.MonoApu.SearchConditionType == MonoAPU.eSearchConditionType.eSEARCH_COGNITION)
        {
            m_actor.MonoApu.SearchConditionType = MonoAPU.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
        }

        // Critical and strong hits also spawn a blood hit effect at this actor. In both branches
        // the camera shakes only when this actor is the local user's character.
        if (type == HitType.CRITICAL || type == HitType.STRONG)
        {
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
            {
                CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.LOW, false, CameraShake.eShakeRot.Rot_X);                   //카메라 쉐이킹
            }

            SFXEffect hitEffect = EffectManager.Instance.GetEffectPool("FX_HIT_BLOOD_CRITICAL", 0f);
            if (hitEffect != null)
            {
                hitEffect.baseData.Position = m_actor.Position;
                EffectUtility.OnCallbak(hitEffect);

                // The effect's weapon key comes from the character's weapon type. Leader
                // characters get "_HERO" appended, so a key K becomes K_HERO. CreateBullet and
                // MakeEffectAndApply build the key the same way.
                string kWeaponKey = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);
                if (m_actor.PlayData.CharInfo.IsLeader())
                {
                    kWeaponKey = StringBuilder.StringFormat("{0}{1}", kWeaponKey, "_HERO");
                }
                hitEffect.SetWeapon(kWeaponKey);
            }
        }
        else
        {
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
            {
                CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.LOW, false, CameraShake.eShakeRot.Rot_X);                   //카메라 쉐이킹
            }
        }

        // Only a critical hit that leaves the actor with HP above zero plays the damage motion.
        if (m_actor.PlayData.HP > 0 && type == HitType.CRITICAL)
        {
            DamageMotion();
        }
    }

    /// <summary>
    /// This is the fade-out callback from SetDamageByEvent: it warps the characters, fades back in
    /// over 1.3 seconds, and adds WorldBoss_PhaseAction to the main camera only if the camera does
    /// not have one yet.
    /// </summary>
    public void RaidWarp()
    {
        Battle.Instance.RaidWaveWarpChar();
        ScreenUtility.FadeIn(1.3f, 0f);
        WorldBoss_PhaseAction phaseAction = Camera.main.gameObject.GetComponent<WorldBoss_PhaseAction>();
        if (phaseAction == null)
        {
            phaseAction = Camera.main.gameObject.AddComponent<WorldBoss_PhaseAction>();
        }
    }

    /// <summary>
    /// 다운상태 시작
    /// </summary>
    public void StartBossGroogy()
    {
        // Only logs a warning; no state is changed here.
        Debug.LogWarning("StartBossGroogy()");
    }

    /// <summary>
    /// 데미지 입을 때 모션 처리
    /// </summary>
    public void DamageMotion()
    {
        // Outside PvE rooms this returns at once, so no hit motion is played.
        if (COMMON_Type.IsBattlePVE(User.Instance.eRoomType) == false)
            return;     //PVP에서 PVE에서 쓰는 몬스터 그룹이 돌지 않도록

        //적 일 때 처리
        if (m_actor.AllyType != User.Instance.MyAllyType)
        {
            // An enemy plays the hit motion unless its character has attribute 1099511627776L set,
            // or it is already in the ANI_MOTION or PROBLEM state.
            if (m_actor.PlayData.CharInfo.IsCharAtb(1099511627776L) == false &&
                StateID != MonoSPU_Single.eStateID.ANI_MOTION &&
                StateID != MonoSPU_Single.eStateID.PROBLEM)
            {
                ChangeState(this.spuAniMotion);
            }
        }
        else//아군일때 처리
        {
            // An ally is never interrupted while in ANI_MOTION, CASTING, PROBLEM or DASH. SKILL,
            // ATTACK and USERSKILL block the motion only while IsHit is false; once IsHit is true,
            // those states can be cut by the hit motion.
            if (StateID != MonoSPU_Single.eStateID.ANI_MOTION &&
                StateID != MonoSPU_Single.eStateID.CASTING &&
                StateID != MonoSPU_Single.eStateID.PROBLEM &&
                !((StateID == MonoSPU_Single.eStateID.SKILL || StateID == MonoSPU_Single.eStateID.ATTACK || StateID == MonoSPU_Single.eStateID.USERSKILL) && IsHit == false) &&
                StateID != MonoSPU_Single.eStateID.DASH)
            {
                ChangeState(this.spuAniMotion);
            }
        }
    }

    // 현재 무기 공격력 가져오기
    public double GetDamage(ref HitType hitType, Actor targetActor, float damage_p_atk = 0.0f, SkillUseType skill_useType = SkillUseType.AI)
    {
        // A null, dead, non-fighting or unbeatable target returns 0 before the passive attack buff
        // is applied, so these cases have no side effects.
        if (targetActor == null)
            return 0;

        if (targetActor.PlayData.isDie())
            return 0;

        if (targetActor.PlayData.IsFighting == false)
            return 0;

        if (targetActor.PlayData.DefenseType == eDefenseType.eUnbeatable)
            return 0;

        //SC-6641 버프 높은 확률로 대미지
        NrTSingleton<PassiveManager>.Instance.PassiveAttackBuffApply(m_actor);

        // Physical defense is the base value plus the buff value. The skill tree's penetration
        // amount is then worked out from that total and subtracted from it.
        float def_phy = targetActor.PlayData.P_Defense + targetActor.PlayData.BUFF_P_Defense;
        def_phy -= NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreePhyDefPenetrateApply(m_actor, def_phy);
        // The roll range uses the current min and max attack plus buffs. The median uses the
        // unbuffed original min and max, and it feeds the item damage option.
        float minAtk = m_actor.PlayData.MinAttack + m_actor.PlayData.BUFF_MinAttack;
        float maxAtk = m_actor.PlayData.MaxAttack + m_actor.PlayData.BUFF_MaxAttack;
        float medianAtk = (m_actor.PlayData._OriginalAbilities.MinAttack + m_actor.PlayData._OriginalAbilities.MaxAttack) * 0.5f;

        // For player skill-tree skills, damage_p_atk is a percentage. With 150, min 100 becomes
        // 150 and max 200 becomes 300.
        if (skill_useType == SkillUseType.SKILL_TREE_PLAYER_USER)
        {
            minAtk = (minAtk * damage_p_atk) * 0.01f;
            maxAtk = (maxAtk * damage_p_atk) * 0.01f;
            medianAtk = (medianAtk * damage_p_atk) * 0.01f;
        }

        // Negative bounds are raised to zero so the random roll never starts below zero.
        if (minAtk < 0) minAtk = 0;
        if (maxAtk < 0) maxAtk = 0;

        // power keeps the amount before defense (the roll plus the item bonus) for the reflect
        // step at the end. uniform_random is then replaced by the defense-reduced amount from
        // GetBattleDamage.
        float uniform_random = NrTSingleton<clRandom>.Instance.GetRandomMin_Max(minAtk, maxAtk);
        double power = uniform_random + NrTSingleton<ItemManager>.Instance.GetBattleDamageItemOptionApply(m_actor, targetActor, medianAtk);
        uniform_random = CBattleManager.Instance.GetBattleDamage(uniform_random + NrTSingleton<ItemManager>.Instance.GetBattleDamageItemOptionApply(m_actor, targetActor, medianAtk), def_phy);
        double final_damage = uniform_random;

        // HT_DEFENSE_END skips the hit, critical and bonus steps, so only defense-reduced damage
        // goes on to the common adjustments below.
        if (hitType != HitType.HT_DEFENSE_END)
        {
            float combo_critical = 0f;
            // A combo critical bonus, taken from the current combo count on the battle UI, applies
            // only when the attacker is the local user's character.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
            {
                Int16 combo = ActorManager.Instance.GetUIBattle_Main.GetCurCombo();
                combo_critical = COMMON_Type.GetComboPhyCritical((int)combo);
            }

            // Hit or miss is decided from hit rate against evade rate before any critical roll. A
            // miss sets damage to 0 and clears strongAttack, so the hit cannot become STRONG
            // later.
            if (!CBattleManager.Instance.IsHit(m_actor.PlayData.P_HitRate + m_actor.PlayData.BUFF_P_HitRate,
                                              targetActor.PlayData.P_EvadeRate + targetActor.PlayData.BUFF_P_EvadeRate)) //공격크기에 관계없이 Hit, Wiff를 결정하니 주의하세요, 버프, 아이템도 마찬가지
            {
                // 빗나감
                final_damage = 0.0f;
                hitType = HitType.MISS;
                strongAttack = false;
            }
            else
            {
                // The critical rate is first reduced by the target's item option. Then the
                // target's current and original reduce-critical chances are subtracted, and the
                // result is floored at 0.
                float crit_rate = NrTSingleton<ItemManager>.Instance.ActorRateReduceCriApply(targetActor, m_actor.PlayData.P_Critical + m_actor.PlayData.BUFF_P_Critical);
                crit_rate -= targetActor.PlayData.ReducePhyCriHitChance;
                crit_rate -= targetActor.PlayData._OriginalAbilities.ReducePhyCriHitChance;
                crit_rate = Math.Max(crit_rate, 0.0f);

                if (CBattleManager.Instance.IsCritiCal(crit_rate, combo_critical)) //크리티컬시
                {
                    // 치명타
                    hitType = HitType.CRITICAL;
                    NrTSingleton<PassiveManager>.Instance.PassiveAttackCriticalApply(m_actor);        //PASSIVE_POWER_UP
                    NrTSingleton<PassiveManager>.Instance.PassiveDefenseCriticalApply(targetActor);   //PASSIVE_DEFENCE_UP

                    // The item and skill-tree critical bonuses are worked out from the
                    // defense-reduced base, not from the 150% amount.
                    float item = NrTSingleton<ItemManager>.Instance.ActorAttackCriItemOptionApply(m_actor, targetActor, hitType, uniform_random);
                    float tree = NrTSingleton<SkillTreeManager>.Instance.ActorAttackCriDamageSkillTreeApply(m_actor, hitType, uniform_random);

                    // Current ability values are used as fractions, while _OriginalAbilities
                    // values are percentages scaled by 0.01. The same split is used for AddDamage,
                    // ReduceHitDamage, drain and reflect. Example: on a base of 100, a current
                    // value of 0.2 and an original value of 20 each add 20.
                    float actor_other_cri = uniform_random * m_actor.PlayData.AddPhyCriDamage;
                    float actor_other_cri_origin = 0.01f * uniform_random * m_actor.PlayData._OriginalAbilities.AddPhyCriDamage;

                    // With no bonuses, a base of 100 becomes a critical of 150.
                    final_damage = actor_other_cri_origin + (final_damage * 1.5) + item + actor_other_cri + tree; // 치명타시 공격력의 : 150%
                }
                // 크리티컬 분기 문 끝
                // 크리티컬 적용 

                double item_attack = final_damage;
                // Every additive bonus is worked out from the snapshot item_attack, so the bonuses
                // do not compound. Example: 150 with AddDamage 0.1 and original AddDamage 10 gives
                // 150 + 15 + 15 = 180, before the item option.
                final_damage += NrTSingleton<ItemManager>.Instance.ActorAttackItemOptionApply(m_actor, targetActor, hitType, item_attack);
                final_damage += item_attack * m_actor.PlayData.AddDamage;
                final_damage += item_attack * 0.01f * m_actor.PlayData._OriginalAbilities.AddDamage;
                NrTSingleton<PassiveManager>.Instance.PassiveDefenseApply(targetActor);
                // item_reduce_damage starts as the item defense adjustment. The target's reduction
                // fractions of the current damage are then subtracted, and the total is added
                // back, so a negative total lowers the damage.
                double item_reduce_damage = NrTSingleton<ItemManager>.Instance.ActorDefenseItemOptionApply(targetActor, final_damage);
                item_reduce_damage -= final_damage * targetActor.PlayData.ReduceHitDamage;
                item_reduce_damage -= final_damage * 0.01f * targetActor.PlayData._OriginalAbilities.ReduceHitDamage;
                final_damage += item_reduce_damage;

                // Flat extra damage from items, the skill tree and defense-ignore stats is added
                // after every reduction.
                float item_under_attack = NrTSingleton<ItemManager>.Instance.ActorAddAttackItemOptionApply(m_actor, targetActor);
                item_under_attack += m_actor.PlayData.IgnorePhyDefDamage;
                item_under_attack += NrTSingleton<SkillTreeManager>.Instance.ActorAddAttackSkillTreeApply(m_actor);
                item_under_attack += m_actor.PlayData._OriginalAbilities.IgnorePhyDefDamage;
                final_damage += item_under_attack;
            }
        }

        // When the target has condition attribute 1L, damage becomes exactly 1. The steps that
        // follow can still change it.
        if (targetActor.IsConditionAtb(1L))
        {
            final_damage = 1;
        }

        // strongAttack upgrades only a plain ATTACK to STRONG. Critical and miss results keep
        // their type.
        if (strongAttack && hitType == HitType.ATTACK)
        {
            hitType = HitType.STRONG;
        }

        // The skill-tree reduction is subtracted first, and then the elemental scaling is applied
        // to what remains.
        final_damage -= NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeReduceDamageApply(targetActor, m_actor, final_damage);

        // 속성대미지 적용
        final_damage = CBattleManager.Instance.GetElementDamage(final_damage, m_actor, targetActor);

        //갈림길 적용(특성 무기 : 활 -> 전사 갈림길 추가, 전체 추가 대미지 피해량 감소)
        if (targetActor.PlayData.CharInfo.eChartype == eCharType.Player)
        {
            //갈림길(특성 무기)
            eBattleConstantType battle_constant = COMMON_Type.GetWeaponTypeByBattleConstantType(targetActor.PlayData.CharInfo.eWeaponType);
            // A player target whose weapon type maps to a battle constant has the damage
            // multiplied by that constant's value.
            if (battle_constant != eBattleConstantType.eBattleConstant_NONE)
            {
                final_damage *= NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(battle_constant).Value;
            }
        }

        //폭탄 중 already run away 상태일 때 무적 상태임
        if (m_actor.ProblemState == StateType.Already_RunAway)
        {
            // While the attacker is in the Already_RunAway problem state, its damage is forced to
            // 1.
            final_damage = 1;
        }

        // Drain and reflect apply only to hits. A miss goes straight to the final adjustment.
        if (hitType != HitType.MISS)
        {
            // 흡혈대미지 체크
            if (m_actor.DrainTarget_CharUnique == targetActor.CharUnique)
            {
                double drain = 0f;
                double item_drain = NrTSingleton<ItemManager>.Instance.ActorItemOptionPhyHPDrainApply(m_actor, final_damage);
                double abilityOption = final_damage * m_actor.PlayData.AddPhyHPDrain;
                double skilltree_drain = NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreePhyHPDrainApply(m_actor, final_damage);
                
                drain = item_drain + abilityOption + skilltree_drain;
                drain += final_damage * 0.01f * m_actor.PlayData._OriginalAbilities.AddPhyHPDrain;

                //흡혈 대미지 한계치 적용
                float skill_skill_id_btlct_name_drain = NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.HP_DRAIN_LIMIT_ATTACK);
                // Drain is capped at a percentage of the attacker's max HP. Example: MAX_HP 2000
                // and a constant of 5 give a cap of 100.
                double stack_max = (m_actor.PlayData.MAX_HP * 0.01f) * skill_skill_id_btlct_name_drain;
                if (drain > stack_max)
                {
                    drain = stack_max;
                }

                //흡혈대미지 == 0 일 경우 HP 변경이 없기 때문에 UIState도 처리하지 않음
                if (drain > 0)
                {
                   
                    // The heal is limited to the missing HP. Example: MAX_HP 2000, HP 1950 and
                    // drain 100 heal 50, passed as negative damage to SetHP. The amount recorded
                    // by SetDamage is the capped drain, raised to at least 1.
                    double sethp_drain = Math.Min((m_actor.PlayData.MAX_HP - m_actor.PlayData.HP), drain);   //HP의 절대값을 넘지 않도록 체크한다.

                    m_actor.MonoSpuSingle.SetHP(-sethp_drain, HitType.HT_HP_DRAIN);

                    drain = Math.Max(1, drain);
                    m_actor.PlayData.SetDamage(-drain, HitType.HT_HP_DRAIN, false);
                }
            }

            // The reflect base is the pre-defense power minus the final damage, with a floor of 1.
            // Example: power 300 and final 180 give 120.
            power -= final_damage;

            if (power < 1)
                power = 1;

            double reflect = 0.0f;
            double item_dam = NrTSingleton<ItemManager>.Instance.ActorDefenseETCItemOptionApply(targetActor, m_actor, power);
            double abilityDamg = power * targetActor.PlayData.ReflectPhyDamage;
            double eTCSkill = NrTSingleton<SkillTreeManager>.Instance.ActorDefenseETCSkillTreeApply(targetActor, m_actor, power);
            
            reflect = item_dam + abilityDamg + eTCSkill;
            reflect += power * 0.01f * targetActor.PlayData._OriginalAbilities.ReflectPhyDamage;

            //반사대미지 == 0 일 경우 HP 변경이 없기 때문에 UIState도 처리하지 않음
            if (reflect > 0)
            {
                // Reflected damage is at least 1 and goes through SetDamage and SetHP on the
                // attacker, so it can kill the attacker.
                reflect = Math.Max(1, reflect);
                m_actor.PlayData.SetDamage(reflect, HitType.ATTACK, false);
                m_actor.MonoSpuSingle.SetHP(reflect);
            }
        }

        // After the battle-power adjustment, any hit is raised to at least 1, while a miss can
        // stay at 0.
        final_damage = Battle.Instance.Recommend_BattlePower(m_actor, final_damage);
        if (final_damage < 1 && hitType != HitType.MISS)
        {
            final_damage = 1;
        }


        return final_damage;
    }

    public void DefenseDamage(double damage)
    {
        // Only records the damage and shakes the camera harder than a normal hit; HP is not
        // changed through SetHP here.
        m_actor.PlayData.SetDamage(damage, HitType.ATTACK);

        //카메라 쉐이킹
        CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, false, CameraShake.eShakeRot.Rot_X);
    }

    // HP 변경 OnResponse
    public void SetHP(double damage, HitType hitType = HitType.ATTACK, StateType stateType = StateType.NONE)
    {
        //라운드 패배시 HP 변경이 없도록 먼저 리턴 처리
        if (UIBattle.Instance.IsBattleFinish)
            return;

        // 음수는 회복, 양수는 감소
        // 데미지 처리하는 곳
        double finalhp = m_actor.PlayData.HP - damage;
        // Negative damage heals, and the result is capped at MAX_HP. There is no lower clamp, so
        // HP can be written below zero.
        if (finalhp >= m_actor.PlayData.MAX_HP)
            finalhp = m_actor.PlayData.MAX_HP;

        // 포커스 캐릭터는 HP 10% 미만으로 내려가지 않음
        if (User.Instance.eRoomType == eBattleRoomType.eBATTLE_SCRIPT_NETWORK ||
            EventManager.Instance.IsEventActive)
        {
            // In script network rooms or during active events, the focus character cannot drop
            // below 10% of MAX_HP. Example: MAX_HP 1000 and a result of 50 become 100.
            if ((m_actor.CharUnique == User.Instance.FocusUnique) && (finalhp <= m_actor.PlayData.MAX_HP * 0.1f))
            {
                finalhp = m_actor.PlayData.MAX_HP * 0.1f;
            }
        }

        // HP is written before the checks below, so they see the new value.
        m_actor.PlayData.SetHP(finalhp, hitType);

        // HP at or below zero switches to the die state unless the change came with EscapeRegion,
        // Knockback or Provoke. In those cases HP can be zero or less while the state stays as it
        // is.
        if (stateType != StateType.EscapeRegion && stateType != StateType.Knockback && stateType != StateType.Provoke &&
            m_actor.PlayData.HP <= 0)
        {
            // 데미지에 의한 죽었을 때
            ChangeState(spuDie);
        }

        // Any HP change that does not come with Airborne ends an airborne problem state by
        // returning to stay.
        if (stateType != StateType.Airborne && m_actor.ProblemState == StateType.Airborne)
        {
            ChangeState(spuStay);
        }

        //121257
        /////HP 20% 이하시 화면 깜빡임
        if (m_actor.AllyType == User.Instance.MyAllyType)
        {
            // For the local user's fighting character, WarningAlramHP starts the repeating screen
            // warning at 20% HP or below. When it returns false, the warning is cancelled here.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
            {
                if (m_actor.PlayData.IsFighting && WarningAlramHP() == false)
                {
                    if (_bIsWarningAlramOn == true)
                    {
                        this.CancelInvoke("WarningAlramOn");
                        _bIsWarningAlramOn = false;
                    }
                }
            }
        }
    }

    public void SetDie()
    {
        // HP is set to -1, and the die state is entered unless the actor is already in DIE or in
        // NONE.
        m_actor.PlayData.SetHP(-1);

        if (m_actor.PlayData.HP <= 0)
        {
            if (_eStateID != eStateID.DIE && _eStateID != eStateID.NONE)
            {
                ChangeState(this.spuDie);
            }
        }
    }

    public void SetSKillHit(long srcActorID, long skillUnique, double fDamage, HitType type)
    {
        // The source actor may not be found; the damage is recorded anyway, and only the feedback
        // below needs the source.
        Actor srcActor = ActorManager.Instance.GetActor(srcActorID);
        m_actor.PlayData.SetDamage(fDamage, type, false);

        // 있을수도 없을수도 오브젝드
        if (srcActor != null)
        {
            // The blink plays only when an enemy is hit by the local user's own character.
            if (m_actor.AllyType != User.Instance.MyAllyType && 
                COMMON_Type.IsMyChar(User.Instance.UserID, srcActor.UserID, User.Instance.eRoomType, srcActor.PlayData.BattleSlot))
            {
                _BlinkEffect();
            }

            if (COMMON_Type.IsMyChar(User.Instance.UserID, srcActor.UserID, User.Instance.eRoomType, srcActor.PlayData.BattleSlot))
            {
                //콤보_대미지(스킬, 무기 수정)
                if (type != HitType.HT_HP_DRAIN &&
                    type != HitType.MISS)
                {
                    ActorManager.Instance.GetUIBattle_Main.AddComboNum();
                }

                NrTableBattle_Skill_Info skill_info = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique);

                // The shake strength and axis come from the skill table. A missing skill or a NONE
                // power means no shake.
                if (skill_info != null && skill_info.eCameraShakePower != CameraShake.eShakingPower.NONE)
                {
                    CameraShake.eShakingPower shake_power = CameraShake.eShakingPower.LOW;
                    CameraShake.eShakeRot shake_rot = CameraShake.eShakeRot.Rot_X;

                    shake_power = skill_info.eCameraShakePower;
                    shake_rot = skill_info.eCameraShakeRot;

                    CameraBattle.Instance.GetCameraShake.Shaking(shake_power, false, shake_rot);
                }
            }
        }
    }

    public void CreateBullet(long nTargetID, double damage, HitType hitType)
    {
        // A bullet is created only if the target is found. A null bullet returns before the weapon
        // key is set.
        Actor targetActor = ActorManager.Instance.GetActor(nTargetID);
        if (targetActor != null)
        {
            Bullet bullet = BulletManager.Instance.CreateBullet(m_actor.PlayData.CharInfo.siBulletUnique, m_actor, targetActor, damage, hitType);

            if (bullet == null)
                return;

            string kWeaponKey = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);
            if (m_actor.PlayData.CharInfo.IsLeader())
            {
                kWeaponKey = StringBuilder.StringFormat("{0}{1}", kWeaponKey, "_HERO");
            }
            bullet.Effect.SetWeapon(kWeaponKey);
        }
    }

    public void CreateBullet_NonTarget(double damage, HitType hitType)
    {
        // Same as CreateBullet, but the bullet is not given a target actor.
        Bullet bullet = BulletManager.Instance.CreateBullet_NonTarget(m_actor.PlayData.CharInfo.siBulletUnique, m_actor, damage, hitType);

        if (bullet == null)
            return;

        string kWeaponKey = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);
        if (m_actor.PlayData.CharInfo.IsLeader())
        {
            kWeaponKey = StringBuilder.StringFormat("{0}{1}", kWeaponKey, "_HERO");
        }
        bullet.Effect.SetWeapon(kWeaponKey);
    }

    /// <summary>
    /// 현재 HP 값을 얻음 (인던)
    /// </summary>
    /// <returns></returns>
    public double GetHP()
    {
        return m_actor.PlayData.GetHP();
    }

    private void SetCallbackBlock(NavGridAgent navAgent)
    {
        // The block callback turns on the actor's nav obstacle. The detour-start and fail
        // callbacks do nothing.
        m_actor.navGridObs.EnableObstacle(true);
    }

    private void SetCallbackDetourStart(NavGridAgent navAgent)
    {
    }

    private void SetCallbackFail(NavGridAgent navAgent)
    {
    }
    #endregion

    #region for effect
    public void HitEffect(float fTime)
    {
        // IsHitEffect stays true for fTime seconds. MakeEffectAndApply skips new effects on this
        // actor until _InvokeHitEffect clears the flag.
        IsHitEffect = true;
        this.Invoke("_InvokeHitEffect", fTime);
    }

    private void _InvokeHitEffect()
    {
        IsHitEffect = false;
    }

    private void MakeEffectAndApply(Actor sourceActor, Actor targetActor, string effectCode)
    {

        // While the target's previous hit effect is still locked, no new effect is spawned.
        if (targetActor.MonoSpuSingle.IsHitEffect == true)
        {
            return;
        }
        SFXEffect hit = EffectManager.Instance.GetEffectPool(effectCode, 0f);
        float scale = 1f;
        // Enemy kinds at or above Boss in the enum order use SCALE_BOSS; all others use scale 1.
        if (targetActor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
        {
            scale = SCALE_BOSS;
        }
        if (hit != null)
        {
            if (targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
            {
                // A world boss places the effect at the target point chosen by the source's
                // TargetPointIndex, the index that GetAttackDistance updates.
                hit.baseData.Position = targetActor.GetTargetPoint(sourceActor.Position, sourceActor.TargetPointIndex);
            }
            else
            {
                hit.baseData.Position = targetActor.Position;
            }
            hit.baseData.EffectInfo.fScale = scale;
            EffectUtility.OnCallbak(hit);
            string kWeaponKey = ActorManager.Instance.GetWeaponType(sourceActor.PlayData.CharInfo.eWeaponType);
            if (sourceActor.PlayData.CharInfo.IsLeader())
            {
                kWeaponKey = StringBuilder.StringFormat("{0}{1}", kWeaponKey, "_HERO");
            }
            hit.SetWeapon(kWeaponKey);

            if (targetActor.PlayData.CharInfo.eChartype == eCharType.Player)
            {
                // Only player targets get the effect lock, and it lasts as long as the effect's
                // lifetime.
                targetActor.MonoSpuSingle.HitEffect(hit.baseData.EffectInfo.fLifeTime);
            }

        }
    }
    #endregion

    #region Simple Method

    private void MoveForward(Vector3 targetPos, float speed)
    {
        // A speed of zero or less leaves the actor where it is.
        if (speed <= 0)
        {
            return;
        }

        // 목표 지정방향으로. 오로지 지정방향으로만.
        Vector3 targetDistance = targetPos - m_actor.Position;

        // The actor takes one frame's step toward the target. If the step is longer than the
        // remaining distance, it snaps to the target. Example: distance 0.1, speed 5 and deltaTime
        // 0.033 give a step of 0.165, so it snaps.
        Vector3 dirVector = targetDistance;
        dirVector.Normalize();

        dirVector = dirVector * speed * Time.deltaTime;

        Vector3 moveExpectDistance = m_actor.Position + dirVector;

        Vector3 tempMoveExpect = m_actor.Position - moveExpectDistance;
        // Squared lengths are compared, so no square root is needed for the overshoot test.
        float tempSqrMagnitude = targetDistance.sqrMagnitude - tempMoveExpect.sqrMagnitude;

        if (tempSqrMagnitude < 0)
        {
            m_actor.Position = targetPos;
            return;
        }
        m_actor.Position = moveExpectDistance;
    }

    // 가속도
    private void MoveForward(Vector3 targetPos, float speed, float fAcceleration, Vector3 vDistance)
    {
        if (speed <= 0)
        {
            return;
        }

        // 목표 지정방향으로. 오로지 지정방향으로만.
        Vector3 targetDistance = targetPos - m_actor.Position;

        // The extra speed is the remaining fraction of vDistance times 1.5 times fAcceleration.
        // Example: 4 left of 8 with acceleration 2 adds 1.5, so the actor slows toward the base
        // speed as it nears the target.
        float Ratioacceleration = ((Mathf.Abs(targetDistance.magnitude) / Mathf.Abs(vDistance.magnitude)));
        Ratioacceleration *= (fAcceleration * 1.5f);

        speed += Ratioacceleration;

        Vector3 dirVector = targetDistance;
        dirVector.Normalize();

        dirVector = dirVector * speed * Time.deltaTime;

        Vector3 moveExpectDistance = m_actor.Position + dirVector;

        Vector3 tempMoveExpect = m_actor.Position - moveExpectDistance;
        float tempSqrMagnitude = targetDistance.sqrMagnitude - tempMoveExpect.sqrMagnitude;

        if (tempSqrMagnitude < 0)
        {
            m_actor.Position = targetPos;
            return;
        }
        m_actor.Position = moveExpectDistance;
    }

    // 림라이트 OnResponse
    void _BlinkEffect()
    {
        // The flag blocks a second flash while the rim light is on, and RimLightOff runs 0.25
        // seconds later.
        if (!_bIsRimlightOn)
        {
            _bIsRimlightOn = true;

            RimLightOn();
            this.Invoke("RimLightOff", 0.25f);
        }
    }

    /// <summary>
    /// RimLight 켜줌.
    /// </summary>
    void RimLightOn()
    {
        Color color = m_actor.PlayData.CharInfo.colorShotRim;
        float fValue = ShaderUtility.RIM_POWER_HIT;
        m_actor.SetRimLight(true, color, fValue);
    }

    void RimLightOff()
    {
        if (_bIsRimlightOn)
        {
            // The flag is cleared, and the character's default rim color and power are restored.
            _bIsRimlightOn = false;
            m_actor.SetRimLight(false, m_actor.PlayData.CharInfo.colorDefaultRim, m_actor.PlayData.CharInfo.fDefaultRimPower); //원래대로 돌려줌.
        }
    }

    #endregion

    #region 피관련 알찾기
    /// <summary>
    ///  HP 20% 이하일 때 화면 깜빡거림 On
    /// </summary>
    public void WarningAlramOn()
    {
        ScreenUtility.SetWarningAlramInvoking();
    }

    /// <summary>
    /// HP 20% 이하일 때 화면 깜빡거림 Off
    /// </summary>
    public void WarningAlramOff()
    {
        // The repeating invoke is cancelled only if it is running, but the flag is cleared either
        // way.
        if (_bIsWarningAlramOn)
        {
            this.CancelInvoke("WarningAlramOn");
        }

        _bIsWarningAlramOn = false;
    }

    public void WarningAlramInvokeStart()
    {
        if (_bIsWarningAlramOn == false)
        {
            // The warning first fires after 0.01 seconds and then every 2 seconds. The flag stops
            // a second InvokeRepeating from stacking.
            this.InvokeRepeating("WarningAlramOn", 0.01f, 2f); //도는속도,반복주기
            _bIsWarningAlramOn = true;
        }

    }

    public bool WarningAlramHP()
    {
        // Example: HP 190 of MAX_HP 1000 is 0.19, which starts the warning while the battle is not
        // finished.
        if (m_actor.PlayData.HP / m_actor.PlayData.MAX_HP <= 0.2f && Battle.Instance.IsFinishBattle == false)
        {
            WarningAlramInvokeStart();
            return true;
        }

        return false;
    }
    #endregion

    #region 드랍 아이템 획득 알림

    public void TakeDropItemAlram()
    {
        // The model is tinted with the given color, and 0.03 seconds later the default rim light
        // is restored.
        Color color = ShaderUtility.NewHSV(255, 164, 00, 255);     //Color : 노란색
        ShaderUtility.SetShaderPropertySelectColor(m_actor.Root3DGameObject, color, -1, false);
        this.Invoke("_OffTakeDropItemAlram", 0.03f);
    }

    void _OffTakeDropItemAlram()
    {
        m_actor.SetRimLight(false, m_actor.PlayData.CharInfo.colorDefaultRim, m_actor.PlayData.CharInfo.fDefaultRimPower);   //원래상태로 돌려줌.
    }
    #endregion

    public void SetLiveOrDie(bool bLive)
    {
        // m_bCheckEnterDie is always set to the opposite of bLive.
        m_actor.m_bCheckEnterDie = !bLive;
        m_actor.PlayData.SetLiveOrDie(bLive);

        Skill cSkill = null;
        // Skill slots 0 to 19 are updated, and empty slots are skipped.
        for (Int16 i = 0; i < 20; ++i)
        {
            cSkill = m_actor.SkillMgr.GetSkillByIndex(i);
            if (cSkill == null)
                continue;

            cSkill.SetLiveOrDie(bLive);
        }

        //UserState(User에만 있는 상태)도 함께 처리
        if ((User.Instance.FocusUnique == m_actor.CharUnique) && (ActorManager.Instance.GetUICharacters.IsDieSubActor()))
        {
            // For the focus character, when IsDieSubActor is true, user skills 0 to 2 are updated
            // too; slots with a negative Skill_Unique are skipped.
            UserSkill cUserSkill = null;
            for (Int16 i = 0; i < 3; ++i)
            {
                cUserSkill = User.Instance.m_UserSkillManager.GetUserSkill(i);
                if (cUserSkill == null)
                    continue;

                if (cUserSkill.Skill_Unique < 0)
                    continue;

                cUserSkill.SetLiveOrDie(bLive);
            }
        }

        // The capsule collider is enabled only while the actor is alive.
        m_actor.GetCapsuleCollider().enabled = bLive;

        if (m_actor.PlayData.uiName != null)
        {
            // The name UI is only shown again on revival; dying does not hide it here.
            if (bLive)
                NGUITools.SetActive(m_actor.PlayData.uiName.gameObject, bLive);
        }

        if (bLive)
        {
            // When the user's own character revives, the group portrait switches to it.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
                GroupCenter.Instance.ChangePortraitActor(m_actor.CharUnique);
        }
    }

    /// 현재 에이전트인 유닛이 공격하려는 유닛과의 거리를 구하는 함수
    /// 공격하려는 유닛의 콜리더 크기를 제외
    public float GetAttackDistance(Actor targetActor)
    {
        // A null target returns float.MaxValue, which is farther than any attack range.
        float attack_distance = float.MaxValue;
        if (targetActor == null)
            return attack_distance;

        bool bIsCloseRange = m_actor.PlayData.CharInfo.IsCloseRange();
        // The nearest target point is measured on the horizontal plane only. The call also writes
        // the chosen point's index into m_actor.TargetPointIndex.
        Vector3 targetDir = targetActor.GetNearTargetPoint(m_actor.Position, bIsCloseRange, ref m_actor.TargetPointIndex) - m_actor.Position;
        targetDir.y = 0f;
        attack_distance = targetDir.magnitude;
        // Scaled capsule radii are subtracted for each actor that is not a world boss. Example:
        // distance 3 with scaled radii 0.5 and 0.5 gives 2, and overlapping actors can give a
        // negative value.
        if (targetActor.PlayData.CharInfo.eEnemyKind != eEnemyKind.WorldBoss)
        {
            //보스를 뺀 이유 : 보스는 콜리더에서 원거리의 포인터를 가지고 있는것이 아니라 지형잡고 있다고 함.
            attack_distance -= targetActor.PlayData.CharInfo.fCapsuleRadius * targetActor.PlayData.CharInfo.fScale;
        }
        //공격자의 콜리더 만큼 차감
        if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.WorldBoss)
        {
            attack_distance -= m_actor.PlayData.CharInfo.fCapsuleRadius * m_actor.PlayData.CharInfo.fScale;
        }
        return attack_distance;
    }

    public bool IsTouchSkill()
    {
        // Returns true only when the skill at i16SkillIndex exists and targets TOUCH_ALLY or
        // TOUCH_ENEMY.
        bool bIsTouch = false;
        Skill pSkill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
        if (pSkill != null)
        {
            if ((pSkill.Skill_Info.eTargetType == Teldetec.COMMON.TargetType.TOUCH_ALLY) || (pSkill.Skill_Info.eTargetType == Teldetec.COMMON.TargetType.TOUCH_ENEMY))
            {
                bIsTouch = true;
            }
        }
        return bIsTouch;
    }

    /// <summary>
    /// 순찰 정보 설정
    /// </summary>
    /// <param name="patrolindex"></param>
    /// <param name="invokeindex"></param>
    /// <param name="invoketime"></param>
    public void SetPatrolInfo(ref int[] patrolindex, int invokeindex, int invoketime)
    {
        // Arrays shorter than five are ignored, and only the first five entries are copied.
        if (patrolindex.Length < 5)
            return;
            
        for(int i = 0; i < 5; ++i)
        {
            m_actor.PlayData._Patrol_Index[i] = patrolindex[i];
        }

        m_actor.PlayData._Invoke_Index = invokeindex;
        m_actor.PlayData._Invoke_Time = invoketime;

        // Patrol starts at position 1 moving forward, once a one-second start delay has passed.
        _NowPatrol = 1;
        _PatrolDirection = true;

        _cPatrolStartDelayTime.Set(1f);
        _cPatrolStartDelayTime.Play();                  //순찰 시작 시간까지만 기다림
    }

    /// <summary>
    /// Repeat calls are ignored once the battle is already finishing. Otherwise the finish is
    /// passed to the UI, the device vibrates when ShakeSetting is 0 (its default) during auto
    /// battle, and any running performance check ends.
    /// </summary>
    public void SetFinishBattle(bool win, long dieUnique, bool bForceClose, float fDelayTime)
	{
		// 연속처리 Not Permission
		if (UIBattle.Instance.IsBattleFinish)
			return;

		// 전투 끝
		UIBattle.Instance.CheckFinish(win, dieUnique, bForceClose, fDelayTime);

		if (PlayerPrefs.GetInt("ShakeSetting", 0) == 0 && User.Instance.IsAutoTypeBattle())
			Handheld.Vibrate();

        // 성능 테스트
        if (PerformanceChecker._check != null)
        {
            PerformanceChecker._check.PerformanceCheckEnd();
        }
	}

    #region Dash
    private void _UseDash(bool bUseDash, float fMovespeed = 3f)
    {
        // The move speed is reset to its default first. The default fMovespeed of 3 multiplies
        // that speed, while any other value replaces it. Example: with a default of 2, passing 3
        // gives 6 and passing 4 gives 4.
        m_actor.PlayData.IsDash = bUseDash;
        m_actor.PlayData.SetDefaultMoveSpeed(m_actor.m_ItemAbility);
        if (bUseDash)
        {
            if (fMovespeed != 3f)
                m_actor.PlayData.MoveSpeed = fMovespeed;
            else
                m_actor.PlayData.MoveSpeed = m_actor.PlayData.MoveSpeed * fMovespeed;

            // 회피 이펙트
            SFXEffect effect = EffectManager.Instance.GetEffectPool("FX_AVOID_COMMON01", 0f);
            if (effect != null)
            {
                // The avoid effect is parented to the actor and faces the actor's forward
                // direction.
                effect.baseData.ParentGameObject = m_actor.gameObject;
                effect.baseData.Forward = m_actor.transform.forward;
                effect.transform.position = m_actor.Position;
                EffectUtility.OnCallbak(effect);
            }
        }
    }
    #endregion

    public void SetMonsterInfo(CSingle_BattleMon_Item itemDrop)
    {
        // Each call adds the entry to _itemDropInfo, and IsDropItemInfo then reports true when
        // iItemUnique is above 0.
        _itemDropInfo.Add(itemDrop);
    }

    public void SetMonterDropItem(CSingle_BattleMon_Item itemDrop)
    {
        _itemDropInfo.Add(itemDrop);
    }

    public bool IsDropItemInfo()
    {
        if(_itemDropInfo.iItemUnique > 0)
        {
            return true;
        }

        return false;
    }
}
