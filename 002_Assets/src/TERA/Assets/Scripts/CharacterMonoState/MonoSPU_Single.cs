/*
 * Drives one character's crowd-control ("problem") state, its death sequence and its entry into a
 * move skill. Each is a state of a per-character state machine reached through ChangeState.
 * EnterProblem unpacks a params array of boxed values: the state type, duration, three animations,
 * positions and skill unique. It then sets up per-type movement, UI and timers. UpdateProblem
 * advances the animation phases, steers, pushes or waits each frame, and leaves when the duration
 * timer fires; ExitProblem undoes per-type changes. EnterDie runs once per actor behind a flag;
 * UpdateDie waits on its timers, plays a knockback push and a shader fade, then switches to
 * spuNone. The states share _TargetPosition, _v3KnockbackPos, _useKnockBack, _knockbackDistance
 * and several timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using Core.NavMeshPlus;
using foundation;


public partial class MonoSPU_Single : MonoBehaviour 
{

    //-----------------------------------------------------------------------------------------------
    void EnterProblem(params ValueType[] lists)
    {
        // Each slot is unboxed with a direct cast, so the caller must box exactly the type read
        // here (StateType, float, animation types, Vector3, int) or the cast throws; slots 7 and 8
        // are not read by this method.
        _eStateType = (Teldetec.COMMON.StateType)lists[0];

        // Start, continue and end animations come from slots 2 to 4; a start animation of None
        // skips the timed phase sequence at the end of this method.
        _eStateAnimation_Start = (Char_Define.eCharAnimationType)lists[2];
        _eStateAnimation_Continue = (Char_Define.eCharAnimationType)lists[3];
        _eStateAnimation_End = (Char_Define.eCharAnimationType)lists[4];
        // Slot 9 must be a boxed int; it is kept so ExitProblem can look up the same skill's end
        // effect.
        _i64ProblemSkillUnique = (int)lists[9];

        // A null skill entry skips the cleanup and overhead effect, but the per-type setup below
        // still runs.
        NrTableBattle_Skill_Info pSkillInfo = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_i64ProblemSkillUnique);
        if (pSkillInfo != null)
        {
            // An earlier problem state and its overhead effect are cleared before the new one
            // starts, except for HERO_PASSIVE skills or a skill unique of 0; _problemEffect is not
            // set to null here.
            if (pSkillInfo.eSkillUseType != SkillUseType.HERO_PASSIVE && m_actor.ProblemState != StateType.NONE && _i64ProblemSkillUnique != 0)
            {
                m_actor.InitProblemState();
                if(_problemEffect != null)
                {
                    _problemEffect.Delete();
                }               
            }

            NrTableBattle_Skill_Code codeInfo = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(pSkillInfo.siBattleSkillCodeUnique);
            if (codeInfo != null)
            {
                // The table uses the string "0" to mean no overhead effect.
                if (codeInfo.HitCharStateOverheadEffect != "0")
                {
                    // The overhead effect lives for the same duration (slot 1) as the problem
                    // state.
                    SFXEffect.BaseData effectData = EffectUtility.MakeEffectBaseData(gameObject, (float)lists[1], codeInfo.HitCharStateOverheadEffect);
                    _problemEffect = EffectManager.Instance.CreateEffect(effectData, new SFXEffect.CallBack(EffectUtility.OnCallbak));
                }
            }
        }
        //애니메이션 처리
        if (!m_actor.animator.enabled)
        {
            // Runs only when the animator is off, so the state animations set below can play.
            m_actor.animator.enabled = false;
            m_actor.animator.enabled = true;
        }
        // The duration timer that ends the state in UpdateProblem.
        _cProblemTime.Set((float)(lists[1]));
        _cProblemTime.Play();

        // Passives are notified before the per-type handling, so they run even for the types that
        // return early below.
        NrTSingleton<PassiveManager>.Instance.PassiveInProblem(m_actor);

        switch (_eStateType)
        {
            // Stun only raises the UI flag; movement and animation come from the shared code after
            // the switch.
            case StateType.Stun:
                {
                    m_actor.SetProblemState_UI(true, true);
                }
                break;

            case StateType.Provoke:
                {
                    // Provoke is also stored on the actor, and ExitProblem resets it to NONE.
                    m_actor.ProblemState = StateType.Provoke;
                    m_actor.SetProblemState_UI(true, true);               
                }
                break;

            case StateType.s_Fear:
                {
                    // Fear flees to slot 5; the current target is cleared so the agent stops
                    // chasing it and walks to that point instead.
                    _TargetPosition = (Vector3)lists[5];
                    m_actor.PlayData.TargetUnique = -1;
                    m_actor.PlayData.TargetActor = null;
                    _navGridAgent.SetMovingTarget(null);
                    _navGridAgent.SetDestination(_TargetPosition, false);
                }
                break;
            // The nav agent is stopped and the NavMeshAgent disabled while airborne; the ground
            // height is saved in _currentCharPosY so ExitProblem can put the character back at it.
            // The lift target is 2.5 units above the current position.
            case StateType.s_UpperSmash:
                {
                    m_actor.SetProblemState_UI(true, true);
                    _navGridAgent.Stop();
                    m_actor.navMeshAgent.enabled = false;
                    _currentCharPosY = transform.position.y;
                    _TargetPosition = transform.position;
                    _TargetPosition.y = _TargetPosition.y + 2.5f;
                    m_actor.StartAirborne(_TargetPosition);
                }
                break;
            case StateType.Knockback:
                {
                    m_actor.SetProblemState_UI(true, true);
                    // Slot 5 is the point to face and slot 6 the knockback position; flattening
                    // the face point to the actor's height keeps LookAt to a turn about the
                    // vertical axis.
                    _TargetPosition = (Vector3)lists[5];
                    _v3KnockbackPos = (Vector3)lists[6];
                    _TargetPosition.y = m_actor.Position.y;
                    transform.LookAt(_TargetPosition, Vector3.up);
                    _useKnockBack = true;
                    // Zeroing the stored distance makes the first UpdateProblem frame see a
                    // change, which starts the push.
                    _knockbackDistance = 0.0f;
                }
                break;
            case StateType.s_KnockbackFromObject:
                {
                    m_actor.SetProblemState_UI(true, true);
                    // Unlike Knockback, this variant neither turns the character nor resets
                    // _knockbackDistance.
                    _TargetPosition = (Vector3)lists[5];
                    _v3KnockbackPos = (Vector3)lists[6];
                    _useKnockBack = true;
                }
                break;
            // Bind adds nothing beyond the duration timer and the animations.
            case StateType.Bind:
                break;
            case StateType.Terror:
                {
                    // Terror drops the target and picks a random nearby point. For x = 10.4 the
                    // range is (int)9.4 = 9 to (int)12.4 = 12. The point goes through Math_Line1
                    // with 20.0f, then AdjustEndPosition_Dash, and the agent walks to the
                    // resulting EndPnt. _cResetTerrorPosTime repeats this every 3 seconds in
                    // UpdateProblem.
                    m_actor.PlayData.TargetUnique = -1;
                    m_actor.PlayData.TargetActor = null;
                    m_actor.SetProblemState_UI(true, true);
                    m_actor.ProblemState = StateType.Terror;
                    _cResetTerrorPosTime.Set(3.0f);
                    _cResetTerrorPosTime.Play();
                    _TargetPosition = m_actor.Position;
                    _TargetPosition.x = NrTSingleton<clRandom>.Instance.GetRandomMin_Max((int)(m_actor.Position.x - 1.0f), (int)(m_actor.Position.x + 2.0f));
                    _TargetPosition.z = NrTSingleton<clRandom>.Instance.GetRandomMin_Max((int)(m_actor.Position.z - 1.0f), (int)(m_actor.Position.z + 2.0f));

                    _TargetPosition = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z, _TargetPosition.x, _TargetPosition.z, 20.0f);

                    m_actor.navGridAgent.GridAgent.AdjustEndPosition_Dash(_TargetPosition);
                    _TargetPosition = m_actor.navGridAgent.GridAgent.EndPnt;
                    _navGridAgent.SetMovingTarget(null);
                    _navGridAgent.SetDestination(_TargetPosition, false);
                }
                break;
            case StateType.s_Paralyze:
                {
                    // Paralyze faces slot 5 at the actor's height and stops the agent. Its effect
                    // has a fixed 4-second life that does not follow the state duration, and no
                    // handle to it is kept.
                    _TargetPosition = (Vector3)lists[5];
                    _TargetPosition.y = m_actor.Position.y;
                    transform.LookAt(_TargetPosition, Vector3.up);
                    SFXEffect.BaseData paralyzeEffectData = EffectUtility.MakeEffectBaseData(m_actor.gameObject, 4.0f, "FX_DEBUFF_FRIGHT");
                    EffectManager.Instance.CreateEffect(paralyzeEffectData, new SFXEffect.CallBack(EffectUtility.OnCallbak));
                    _navGridAgent.SetMovingTarget(null);
                    _navGridAgent.Stop();
                }
                break;
            case StateType.s_Drag:
                {
                    // Drag works like UpperSmash but lifts 1 unit and uses StartFlying;
                    // ExitProblem restores the saved height for both.
                    m_actor.SetProblemState_UI(true, true);
                    _navGridAgent.Stop();
                    m_actor.navMeshAgent.enabled = false;
                    _currentCharPosY = transform.position.y;
                    _TargetPosition = transform.position;
                    _TargetPosition.y = _TargetPosition.y + 1f;
                    m_actor.StartFlying(_TargetPosition);
                }
                break;
            // These types are handed to the actor with their duration, and the machine moves
            // straight to spuStay. The return skips the animation setup below, though the duration
            // timer was already started above.
            case StateType.s_Sacrifice:
            case StateType.Silence:
            case StateType.s_AttackGuardOff:
            case StateType.s_Helpless:
            case StateType.s_Poison:
                {
                    m_actor.SetProblemState(_eStateType, (float)(lists[1]));
                    ChangeState(spuStay);
                    return;
                }
            // The first s_StandUp is handed off like the group above, but without a return, so the
            // animation setup below still runs. A repeated one keeps the problem state and shows a
            // stun effect for the duration.
            case StateType.s_StandUp:
                {
                    if (m_actor.ProblemState != StateType.s_StandUp)
                    {
                        m_actor.SetProblemState(_eStateType, (float)(lists[1]));
                        ChangeState(spuStay);
                    }
                    else
                    {                   
                        m_actor.SetProblemState_UI(true, true);
                        SFXEffect.BaseData stanTimeEffectData = EffectUtility.MakeEffectBaseData(gameObject, (float)(lists[1]), "FX_DEBUFF_STUN");
                        EffectManager.Instance.CreateEffect(stanTimeEffectData, new SFXEffect.CallBack(EffectUtility.OnCallbak));
                    }

                }
                break;
            case StateType.s_Armor:
                {
                    // Armor changes the defense type; ExitProblem resets it to eNormal for every
                    // state type.
                    m_actor.PlayData.DefenseType = Teldetec.COMMON.eDefenseType.DefenceStun;
                }
                break;
            default:
                break;
        }

        // With a start animation, _cStateAniTime first runs for that clip's length in phase Start,
        // and _fStateAniTime keeps the full duration so UpdateProblem can size the continue phase.
        if (_eStateAnimation_Start != Char_Define.eCharAnimationType.None)
        {
            float fAniSTime = 0.0f;
            // Without animation info the start length is 0, so the phase timer fires on its first
            // check.
            if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null)
            {
                fAniSTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_Start));
            }
            _cStateAniTime.Set(fAniSTime);
            _cStateAniTime.Play();
            _eStateAniType = eStateAniType.Start;
            _fStateAniTime = (float)lists[1];
            m_actor.SetAnimationAttack(_eStateAnimation_Start);
        }
        else
        {
            // Without a start animation the continue animation plays for the whole state, and
            // _cStateAniTime is not started here.
            m_actor.SetAnimationAttack(_eStateAnimation_Continue);
        }
    }
    
    //-----------------------------------------------------------------------------------------------
    bool UpdateProblem()
    {
        // Phase sequence Start, then Continue, then End. Continue runs for total minus start minus
        // end, for example 5.0 - 0.8 - 0.7 = 3.5 seconds. End runs for the end clip's length, and
        // no further switch happens after End.
        if (_cStateAniTime.isPlay() && _cStateAniTime.CheckTime())
        {
            _cStateAniTime.Stop();
            if (_eStateAniType != eStateAniType.End)
            {
                float fAniSTime = 0.0f;
                float fAniETime = 0.0f;
                if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null)
                {
                    fAniSTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_Start));
                    fAniETime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_End));
                }

                if (_eStateAniType == eStateAniType.Start)
                {
                    _eStateAniType = eStateAniType.Continue;
                    float fStateTime = _fStateAniTime - fAniSTime - fAniETime;
                    _cStateAniTime.Set(fStateTime);
                    _cStateAniTime.Play();

                    m_actor.SetAnimationAttack(_eStateAnimation_Continue);
                }
                else
                {
                    _eStateAniType = eStateAniType.End;
                    _cStateAniTime.Set(fAniETime);
                    _cStateAniTime.Play();

                    m_actor.SetAnimationAttack(_eStateAnimation_End);
                }
            }
        }

        // A dead actor leaves at once for spuDie, except in UpperSmash, which switches only after
        // _cProblemTime.DelayTime() exceeds 0.6.
        if (m_actor.PlayData.isDie())
        {
            if (_eStateType != StateType.s_UpperSmash)
            {
                _cProblemTime.Stop();
                ChangeState(spuDie);
                return (true);
            }
            else
            {
                if (_cProblemTime.DelayTime() > 0.6f)
                {
                    _cProblemTime.Stop();
                    ChangeState(spuDie);
                    return (true);
                }
            }
        }


        // On expiry, this player's own character goes straight into an attack if the attack button
        // is held: targeted when a target unique is set, non-targeted otherwise. Every other case
        // goes through _AfterProblem.
        if (_cProblemTime.CheckTime())
        {
            _cProblemTime.Stop();

            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
            {
                if (ActorManager.Instance.GetUIBattle_Main.IsPress_BtnAttack == true)
                {
                    if (m_actor.PlayData.TargetUnique != -1)
                    {
                        ChangeState(spuAttack, m_actor.PlayData.TargetUnique);
                    }
                    else
                    {
                        ChangeState(spuNonTargetAttack);
                    }
                }
                else
                {
                    _AfterProblem();
                }
            }
            else
            {
                _AfterProblem();
            }

            // _eStateType is cleared only after the state change call, so anything reading it
            // during that call still sees the ending type.
            _eStateType = StateType.NONE;
        }
        else
        {
            // Fear and Terror only turn the character here, toward the next path node on top of
            // pathStack or, with an empty stack, the final target. Heights are flattened so only
            // horizontal distance counts.
            if (_eStateType == Teldetec.COMMON.StateType.s_Fear || _eStateType == Teldetec.COMMON.StateType.Terror)
            {
                //이동한다.
                Vector3 transposition;
                if (_navGridAgent.pathStack.Count == 0)
                {
                    transposition = _TargetPosition;
                }
                else
                {
                    transposition = _navGridAgent.pathStack.Peek();
                }
                Vector3 v3dir = this.transform.position;
                transposition.y = 0;
                v3dir.y = 0;
                Vector3 direction = transposition - v3dir;
                float fSqrDis = Vector3.SqrMagnitude(transposition - v3dir);
                float fStopRange = 0.15f;
                // The turn is skipped within a squared distance of 0.15 (about 0.39 units), so the
                // character does not spin on the spot when it is nearly there.
                if (fSqrDis > fStopRange)
                {
                    direction.Normalize();
                    _CharRotate(direction);
                }
                if (_eStateType == Teldetec.COMMON.StateType.Terror)
                {
                    // Each time the 3-second timer fires, a new random destination is picked the
                    // same way as in EnterProblem, and the timer restarts.
                    if (_cResetTerrorPosTime.CheckTime())
                    {
                        _cResetTerrorPosTime.Stop();

                        _cResetTerrorPosTime.Set(3.0f);
                        _cResetTerrorPosTime.Play();
                        _TargetPosition = m_actor.Position;
                        _TargetPosition.x = NrTSingleton<clRandom>.Instance.GetRandomMin_Max((int)(m_actor.Position.x - 1.0f), (int)(m_actor.Position.x + 2.0f));
                        _TargetPosition.z = NrTSingleton<clRandom>.Instance.GetRandomMin_Max((int)(m_actor.Position.z - 1.0f), (int)(m_actor.Position.z + 2.0f));

                        _TargetPosition = COMMON_Type.Math_Line1(m_actor.Position.x, m_actor.Position.z, _TargetPosition.x, _TargetPosition.z, 20.0f);
                        m_actor.navGridAgent.GridAgent.AdjustEndPosition_Dash(_TargetPosition);
                        _TargetPosition = m_actor.navGridAgent.GridAgent.EndPnt;

                        _navGridAgent.SetMovingTarget(null);
                        _navGridAgent.SetDestination(_TargetPosition, false);
                    }
                }
            }
            else if (_eStateType == Teldetec.COMMON.StateType.Knockback || _eStateType == Teldetec.COMMON.StateType.s_KnockbackFromObject)
            {

                //일정 거리 만큼 이동
                float currentDistance = Vector3.Distance(m_actor.Position, _v3KnockbackPos);

                // The push runs only while the distance to _v3KnockbackPos changed since the last
                // frame. Each frame the actor moves toward that point by the fraction Lerp(0, d,
                // dt*10)/d = dt*10. For example, d = 2 and dt = 0.02 move 0.4 units. Lerp clamps
                // the fraction to 1, so a frame of 0.1 s or longer covers the full distance.
                if (currentDistance != _knockbackDistance && _useKnockBack)
                {
                    _knockbackDistance = currentDistance;
                    float newDistance = Mathf.Lerp(0, _knockbackDistance, Time.deltaTime * 10.0f);
                    Vector3 delDirection = m_actor.Position - _v3KnockbackPos;

                    if (delDirection != Vector3.zero)
                    {
                        delDirection = delDirection * (newDistance / _knockbackDistance);
                        delDirection.y = 0.0f;
                        Vector3 newPos = m_actor.Position - delDirection;
                        // A step onto a missing or non-navigable grid cell ends the push, and the
                        // actor stays where it is.
                        GridCell thisNode = NavGridMain.GetCell(newPos);
                        if (thisNode != null && thisNode.isNavigable)
                        {
                            m_actor.Position = newPos;
                        }
                        else
                        {
                            _useKnockBack = false;
                        }
                    }
                    else
                    {
                        // Reaching the knockback position exactly gives a zero direction, which
                        // ends the push.
                        _useKnockBack = false;
                        _knockbackDistance = 0.0f;
                    }
                }
                else
                {
                    // Once the push has stopped changing distance, an actor at 0 HP or below is
                    // sent to the die state from here.
                    if(m_actor.PlayData.HP <= 0.0f)
                    {
                        m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuDie);
                    }
                }
            }
        }

        // Returns true on every path.
        return true;

    }

    //-----------------------------------------------------------------------------------------------
    void ExitProblem()
    {
        m_actor.PlayData.DefenseType = Teldetec.COMMON.eDefenseType.eNormal;

        NrTableBattle_Skill_Info pSkillInfo = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_i64ProblemSkillUnique);
        if (pSkillInfo != null)
        {
            NrTableBattle_Skill_Code codeInfo = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(pSkillInfo.siBattleSkillCodeUnique);
            // The skill's end effect is taken from the pool and attached to the actor; "0" again
            // means none.
            if (codeInfo != null && codeInfo.HitPointEndEffect != "0")
            {
                SFXEffect effectInstance = EffectManager.Instance.GetEffectPool( codeInfo.HitPointEndEffect, 0.0f, true);
                
                if (effectInstance != null)
                {
                    effectInstance.baseData.ParentGameObject = m_actor.gameObject;
                    EffectUtility.OnCallbak(effectInstance);
                }
            }
        }

        // The UI flag is cleared for every type that raised it on entry. It is also cleared when
        // the actor's ProblemState is s_StandUp.
        if (_eStateType == StateType.Stun || _eStateType == StateType.Provoke || _eStateType == StateType.s_UpperSmash

            || _eStateType == StateType.s_Drag  || _eStateType == StateType.Knockback || _eStateType == StateType.s_KnockbackFromObject || _eStateType ==  StateType.Terror
            || m_actor.ProblemState == Teldetec.COMMON.StateType.s_StandUp)
        {
            m_actor.SetProblemState_UI(false, true);
        }

        if (_eStateType == StateType.s_UpperSmash || _eStateType == StateType.s_Drag)
        {
            // Restores the height saved on entry and turns the NavMeshAgent back on for the
            // airborne types.
            transform.position = new Vector3(transform.position.x, _currentCharPosY, transform.position.z);
            m_actor.navMeshAgent.enabled = true;
        }
        else if (_eStateType == Teldetec.COMMON.StateType.Knockback)
        {
            // Knockback resets the move speed from the actor's item abilities.
            m_actor.PlayData.SetDefaultMoveSpeed(m_actor.m_ItemAbility);
        }
        else if (_eStateType == StateType.Provoke)
        {
            m_actor.ProblemState = Teldetec.COMMON.StateType.NONE;
        }
        else if (_eStateType == StateType.Terror)
        {
            _cResetTerrorPosTime.Stop();
            m_actor.ProblemState = Teldetec.COMMON.StateType.NONE;
        }
        else if (m_actor.ProblemState == Teldetec.COMMON.StateType.s_StandUp)
        {
            m_actor.SetProblemState_ShockTime();
        }

        // The overhead effect is deleted only when no problem state remains on the actor; the
        // field keeps its reference.
        if (_problemEffect != null && m_actor.ProblemState == Teldetec.COMMON.StateType.NONE)
        {
            _problemEffect.Delete();
        }

        // For this player's own character, the get-out counter is reset and that command form is
        // closed.
        if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
        {
            _i32GetOutValue_CUR = 0;
            UIFormManager.Instance.CloseUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
        }

        if (_eStateType == StateType.s_Armor)
        {
            // Armor leaves the animator culling mode set to CullUpdateTransforms.
            m_actor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
        }
    }

    //-----------------------------------------------------------------
    public void PauseProblem(bool bPause)
    {
        // Pausing calls Stop on both timers. Resuming calls UnPause only on the timers whose
        // IsPause reports true.
        if (bPause)
        {
            _cStateAniTime.Stop();
            _cProblemTime.Stop();
        }
        else
        {
            if (_cStateAniTime.IsPause() == true)
            {
                _cStateAniTime.UnPause();
            }

            if (_cProblemTime.IsPause() == true)
            {
                _cProblemTime.UnPause();
            }
        }
    }

    //-----------------------------------------------------------------
    void EnterDie(params ValueType[] lists)
    {
        //Die는 DieRemoveActorFinish시에 2번 불리는 경우가 발생, 고로 체크
        if (m_actor.m_bCheckEnterDie)
        {
            // On a repeated call only the 1-second die timer restarts and an error is logged; none
            // of the death handling below runs again.
            _cdieTime.Set(1.0f);
            _cdieTime.Play();
            UnityEngine.Debug.LogError("it's not 1st Call EnterDie !!");
            return;
        }
        m_actor.m_bCheckEnterDie = true;
        // A boxed bool in slot 0 chooses the passive hook: true calls PassiveDieToLifeTime and
        // false calls neither. No arguments at all calls PassiveDieToEnemy. PassiveDie runs in
        // every case.
        if (0 < lists.Length)
        {
            bool isApplyPassiveType = false;
            isApplyPassiveType = (bool)lists[0];
            if (isApplyPassiveType)
            {
                NrTSingleton<PassiveManager>.Instance.PassiveDieToLifeTime(m_actor);
            }
        }
        else
        {
            NrTSingleton<PassiveManager>.Instance.PassiveDieToEnemy(m_actor);
        }

        NrTSingleton<PassiveManager>.Instance.PassiveDie(m_actor);

        // Boss-kind actors and above end the battle in PVE, RAID and Depravity Temple rooms; only
        // PVE and RAID also record the boss actor on UIBattle.
        if (m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
        {
            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVE
                || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                UIBattle.Instance.BossActor = m_actor;
                SetFinishBattle(true, m_actor.CharUnique, false, 0f);
            }
            else if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
            {
                SetFinishBattle(true, m_actor.CharUnique, false, 0f);
            }
        }


        SetLiveOrDie(false);

        //우선 모든 몬스터 반응하지 않도록 하자
        CapsuleCollider collider = m_actor.GetCapsuleCollider();

        // The collider is turned off so the corpse no longer takes part in collisions.
        if (collider != null)
        {
            collider.enabled = false;
        }

        if (m_actor.PlayData.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON ||
            m_actor.PlayData.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.ENEMY_ENCOUNTER)
        {
            m_actor.animator.enabled = true;   //소환몹 진화시 다죽는 버그가 있어서..
        }

        //Buff 이펙트 비활성화
        m_actor.PlayData.DisableAllBuffEffect();
        // Buff and provoke effects, the problem state and its overhead effect are all cleared;
        // here the field is also set to null.
        m_actor.PlayData.RemoveProvokeEffect();

        m_actor.InitProblemState();
        if(_problemEffect != null)
        {
            _problemEffect.Delete();
            _problemEffect = null;
        }
            

        // The 1-second die timer gates the removal of the nav components in UpdateDie, and during
        // it the death knockback plays.
        _cdieTime.Set(1.0f);
        _cdieTime.Play();
        if (_navGridAgent != null)
        {
			_navGridAgent.SetMovingTarget(null);
            _navGridAgent.Stop();
		}

		// For this player's own character, the target's grid display is reset and the warning is
		// turned off.
		if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
        {
			if (m_actor.PlayData.TargetActor != null)
                m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
            WarningAlramOff();
        }      

        m_actor.SetAnimation(Char_Define.eCharAnimationType.Die1, 0.04f);
        m_actor.SetShadowActive(false);
        // The die animation time is at least 2 seconds. A 2.6-second clip gives 2.6, while a
        // 1.5-second clip still gives 2.0.
        float dieAniTime = 2.0f;
        NrTableCharAniInfo aniInfo = m_actor.PlayData.CharInfo._CharAniInfo;
        if (aniInfo != null)
        {
            float eDieAniTime = aniInfo.AniTime(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Die1));
            if (eDieAniTime > dieAniTime)
            {
                dieAniTime = eDieAniTime;
            }
        }

        // For an ally in PVE or RAID, the battle ends after the die animation only if this is the
        // focused character and IsDieSubActor returns true. Otherwise _cTagDelayTime runs for the
        // die animation time, and UpdateDie then tags the next hero.
        if (m_actor.AllyType == User.Instance.MyAllyType)
        {
            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVE
                || User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)//내캐릭터가 죽었을경우 
            {
                bool bDie = true;
                if (User.Instance.FocusUnique == m_actor.CharUnique) //내가 누른 동료라면
                {
                    if (ActorManager.Instance.GetUICharacters.IsDieSubActor())//백업 대상이 살아있다면
                    {
                        bDie = false;
                    }
                    else
                    {
                        bDie = true;
                    }
                }

                if (!bDie) //백업 대상이 살아있을 경우 그대로 진행
                {
                    SetFinishBattle(false, -1, false, dieAniTime);
                }
                else
                {
                    _cTagDelayTime.Set(dieAniTime);
                    _cTagDelayTime.Play();
                }
            }
            else if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                int soldierCount = 0;

                List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);

                for (int i = 0; i < actorList.Count; i++)
                {
                    Actor actor = actorList[i];
                    if (actor == null)
                        continue;
                    if (actor.PlayData.isDie())
                        continue;
                    if (actor.PlayData.CharInfo.IsSummonType())
                        continue;

                    soldierCount++;
                }
                if (soldierCount == 0)
                {
                    SetFinishBattle(false, -1, false, dieAniTime);
                }
            }
        }

        m_actor.PlayData.ClearUIName();

        //적 이고 몬스터 몬스터 인것은 보상 할수 있도록 정보를 받아옴
        if (m_actor.AllyType != User.Instance.MyAllyType)
        {
            // Normal enemies and boss kinds and above start the drop-item delay. For bosses
            // outside RAID, UpdateDie waits on this delay before fading.
            if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal
                || m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
            {
                _cDropItemDelayTime.Set(this._fDropItemDelayTime);
                _cDropItemDelayTime.Play();
            }

            Battle.Instance.i64TotalKillCount++;
            Battle.Instance.KillMonsterInfo(m_actor.PlayData.Kind);

            // Kinds below Object turn to face the assailant, falling back to the current target.
            // Unless the death came during UpperSmash, they set up a push toward the Math_Line3
            // point with 2.5f, which UpdateDie plays during the 1-second die timer.
            if (m_actor.PlayData.CharInfo.eEnemyKind < eEnemyKind.Object)
            {
                _useKnockBack = false;

                Actor targetActor = ActorManager.Instance.GetActor(m_actor.Actor_Assailant);
                if (targetActor == null)
                {
                    targetActor = m_actor.PlayData.TargetActor;
                }
                if (targetActor != null)
                {
                    Vector3 dir = targetActor.Position - m_actor.Position;
                    dir.y = 0;
                    dir.Normalize();
                    // Normalizing a zero vector gives zero, so an attacker at the same spot leaves
                    // the rotation unchanged.
                    if (dir != Vector3.zero)
                    {
                        this.transform.rotation = Quaternion.LookRotation(dir);
                    }

                    if (_eStateType != StateType.s_UpperSmash)
                    {
                        _v3KnockbackPos = COMMON_Type.Math_Line3(m_actor.Position.x, m_actor.Position.z, targetActor.Position.x, targetActor.Position.z, 2.5f);
                        _v3KnockbackPos.y = m_actor.Position.y;
                        _useKnockBack = true;
                        _knockbackDistance = 0.0f;
                    }
                }
            }
        }

        // Boss kinds and above lose their rim light and boss aura.
        if (m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
        {
            this.RimLightOff();

            if (m_actor.PlayData.BossAura != null)
            {
                Destroy(m_actor.PlayData.BossAura);
            }
        }

        Skill skill = null;
        // Skill slots 0 to 19 are scanned; empty slots are skipped and the rest reset their
        // non-target area position.
        for (short i = 0; i < 20; i++)
        {
            skill = m_actor.SkillMgr.GetSkillByIndex(i);
            if (skill == null)
                continue;
            skill.InitNonTargetAreaPos();
        }

        // Characters with attribute 2L call SetDefenseFinish(false) when they die.
        if (m_actor.PlayData.CharInfo.IsCharAtb(2L) == true)
        {
            Battle.Instance.SetDefenseFinish(false);
        }

        if (m_actor.AllyType != User.Instance.MyAllyType)
        {
            // Enemies that are not Object, Totem or summons make ActorManager.DeleteActor run with
            // this actor's ally type.
            if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Object
                && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Totem
                && m_actor.PlayData.CREATE_TYPE != Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON
                && m_actor.PlayData.CharInfo.IsSummonType() == false)
            {
				ActorManager.Instance.DeleteActor(m_actor.AllyType);
			}

            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVE)
            {
                //궁 게이지가 올라 갈수 있는 예외 처리
                if (m_actor.PlayData.CharInfo.eEnemyKind < eEnemyKind.Boss)
                {
                    _DropEffect(eDropItemType.Drop_1); // 궁게이지 드랍
                }
            }
            else if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
            {
                // In RAID the boss HP bar is hidden, and summons under this actor are deleted
                // through DeleteSummonTreeByParentCharUnique.
                if (m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
                {
                    ActorManager.Instance.GetUIBattle_Main.HideBossHP();
                } 
                ActorManager.Instance.DeleteSummonTreeByParentCharUnique(m_actor);
            }


            //사망한 리스트를 제거 하여 자신을 가지고 있다는 트리거를 모두 풀어준다.
            List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            // The dead enemy's unique is removed from every allied actor's trigger list; allies
            // without a list are skipped.
            for (int i = 0; i < actorList.Count; i++)
            {
                if (actorList[i].listTriggerActorUnique == null)
                    continue;

                actorList[i].listTriggerActorUnique.Remove(m_actor.CharUnique);
            }
        }

    }

    //-----------------------------------------------------------------
    bool UpdateDie()
    {
        // For this player's own non-summon characters, the only death work here is the tag after
        // the delay, and the method returns before the fade. As a result, these characters never
        // reach spuNone through this method.
        if ((m_actor.AllyType == User.Instance.MyAllyType)
            && (m_actor.PlayData.CharInfo.IsSummonType() == false))
        {
            if (_cTagDelayTime.CheckTime() == true)
            {
                _cTagDelayTime.Stop();

                if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
                {
                    ActorManager.Instance.GetUIBattleRaidMainContribute.TagNextSoldier_DT(m_actor.CharUnique);
                }
                else
                {
                    ActorManager.Instance.GetUICharacters.TagMyHero(m_actor.CharUnique, false);
                }
            }

            return true;
        }

        // Boss kinds and above stay in this state every frame in RAID. Elsewhere they wait here
        // until the drop-item delay stops playing.
        if (m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
        {
            if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID))
            {
                return true;
            }
            else
            {
                if (_cDropItemDelayTime.isPlay())
                    return true;
            }
        }

        // After the 1-second die timer, the 5-second fade timer starts and both nav components are
        // destroyed immediately.
        if (_cdieTime.CheckTime())
        {
            _cdieTime.Stop();

            _cdieDownTime.Set(5.0f);
            _cdieDownTime.Play();

            if (m_actor.navGridAgent != null)
                DestroyImmediate(m_actor.navGridAgent);

            if (m_actor.navMeshAgent != null)
                DestroyImmediate(m_actor.navMeshAgent);

        }
        else if (_cdieTime.isPlay() && _useKnockBack)
        {
            float currentDistance = Vector3.Distance(m_actor.Position, _v3KnockbackPos);

            if (currentDistance != _knockbackDistance)
            {
                _knockbackDistance = currentDistance;
                float newDistance = Mathf.Lerp(0, _knockbackDistance, Time.deltaTime * 10.0f);
                Vector3 delDirection = m_actor.Position - _v3KnockbackPos;

                if (delDirection != Vector3.zero)
                {
                    delDirection = delDirection * (newDistance / _knockbackDistance);
                    delDirection.y = 0.0f;
                    Vector3 newPos = m_actor.Position - delDirection;
                    GridCell thisNode = NavGridMain.GetCell(newPos);
                    if (thisNode != null && thisNode.isNavigable)
                    {
                        m_actor.Position = newPos;
                    }
                    else
                    {
                        _useKnockBack = false;
                    }
                }
            }
            else
            {
                _useKnockBack = false;
                _knockbackDistance = 0.0f;
            }
        }

        // The first fade frame starts the cutout shader. After that the cutoff is _fTime * 0.4, so
        // starting from 0 the hit effect appears after 1.25 seconds and the state ends after 2.5
        // seconds, well inside the 5-second timer.
        if (_cdieDownTime.isPlay())
        {
            _fTime += Time.deltaTime;
            if (_bIsCoutout)
            {
                float _fDieTime = _fTime * 0.4f;    //사라지는 시간

                if(!_bIsDeadEffect && _fDieTime > 0.5f)
                {
                    _bIsDeadEffect = true;

                    SFXEffect effectInstance = EffectManager.Instance.GetEffectPool("FX_HIT_DIE", 0.0f, true);

                    if(effectInstance != null)
                    {
                        // The effect is placed on "Bone01", or else "Bone001"; with neither bone
                        // it keeps whatever position the pool gave it.
                        Transform bone01 = ScreenUtility.GetChild(m_actor.gameObject.transform, "Bone01");

                        if (bone01 != null)
                        {
                            effectInstance.baseData.Position = bone01.position;
                        }
                        else
                        {
                            bone01 = ScreenUtility.GetChild(m_actor.gameObject.transform, "Bone001");
                            if (bone01 != null)
                            {
                                effectInstance.baseData.Position = bone01.position;
                            }
                        }

                        EffectUtility.OnCallbak(effectInstance);
                    }
                }

                m_actor.SetShaderUpdateCutOff(m_actor.Root3DGameObject, _fDieTime);

                if (_fDieTime > 1.0f)
                {
                    _cdieDownTime.Stop();
                    ChangeState(spuNone);
                }
            }
            else
            {
                m_actor.SetShaderStartCutout(m_actor.Root3DGameObject);
                _bIsCoutout = true;
            }
        }

        return true;
    }

    //-----------------------------------------------------------------
    void ExitDie()
    {
        // Marks the death action as finished; only non-allied actors are deactivated, and allied
        // ones stay active.
        _cdieDownTime.Stop();
        m_actor.m_isDieActionEnd = true;
        if (m_actor.AllyType != User.Instance.MyAllyType)
        {
            m_actor.gameObject.SetActive(false);
        }
    }

    //-----------------------------------------------------------------
    void EnterMoveSKill(params ValueType[] lists)
    {
        // Slot 0 must be a boxed short skill index and slot 1 a Vector3 destination; a missing
        // skill is logged but entry continues with m_Skill null.
        i16SkillIndex = (short)lists[0];
        _TargetPosition = (Vector3)lists[1];
        m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
        if(m_Skill == null)
            UnityEngine.Debug.LogError("EnterMoveSKill == null " + i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique);

        if (_navGridAgent != null)
        {
			_navGridAgent.SetMovingTarget(null);
            _navGridAgent.SetDestination(_TargetPosition, false);
        }
        // Poses other than Normal and Move keep their current animation.
        if (m_actor.PlayData.CharPose == Pose.Normal)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
            m_actor.PlayData.EnableSTFEffectBall(true);
        }
        else if (m_actor.PlayData.CharPose == Pose.Move)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
        }

        // Records the starting position and starts _cStopMoveTime.
        _vPreCharPosition = m_actor.Position;
        _cStopMoveTime.Play();
    }

}
