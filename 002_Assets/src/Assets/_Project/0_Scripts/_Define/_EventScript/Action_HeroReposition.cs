/*
 * Moves a hero actor to Position during an event, then waits 0.5 before completing. HeroKind 0
 * selects the focused actor and switches it from dash to stay; any other value looks the actor up
 * by kind. When the actor has an enabled nav mesh agent and a grid agent, the grid agent is also
 * warped so its pathing matches the new spot. A missing actor completes the step at once without
 * an error.
 */
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;

public class Action_HeroReposition : EventTriggerSystem.Action
{
    public int HeroKind;

    public Vector3 Position;

    private bool _bError;

    private bool _bResult;

    private CDelayTime _timeDelay = new CDelayTime();
    public override void Init()
    {
        Actor actor = null;
        if (HeroKind == 0)
        {
            actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            if (actor != null && actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH)
                actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
        }
        else
            actor = ActorManager.Instance.GetActor_Kind(HeroKind);

        if (actor == null)
        {
            _bError = false;
            _bResult = true;
            return;
        }

        actor.Position = Position;
        if (actor.navMeshAgent != null && actor.navMeshAgent.enabled && actor.navGridAgent != null)
        {
            actor.navGridAgent.GridAgent.Warp(Position);
        }

        _timeDelay.Set(0.5f);
        _timeDelay.Play();
    }

    /// <summary>
    /// Returns true while the 0.5 delay is still running, and false once it has passed.
    /// </summary>
    public override bool Execute()
    {
        if (_timeDelay.CheckTime())
            _bResult = true;
        return !_bResult;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            Debug.LogError("Action_HeroReposition occur Error!!");
            return true;
        }

        return _bResult;
    }

    public override string GetComment()
    {
        return StringBuilder.StringFormat("맵에 생성되어 있는 영웅의 위치를 변경합니다.");
    }
}
