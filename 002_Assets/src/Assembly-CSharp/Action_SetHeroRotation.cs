/*
 * Turns a hero to a given rotation and then waits half a second. In stage 18 it works on the event
 * cut-scene actor for HeroKind: it sets RotateAni unless that is FlyingIdle and hands Rotation,
 * RotateTime and FinishAni to SetRotation. In other stages it writes Rotation straight into the
 * actor's local Euler angles. Execute polls the 0.5-second timer and returns true while waiting,
 * and IsNext returns true once the timer has run out.
 */
using EventTriggerSystem;
using UnityEngine;
using static MelreLix.TimesUtility;
using InHouse.Framework;

public class Action_SetHeroRotation : EventTriggerSystem.Action
{
    /// <summary>
    /// If Target is Leader, then the value must be 0.
    /// </summary>
    public int HeroKind = 0;
    public Vector3 Rotation = Vector3.zero;
    public Char_Define.eCharAnimationType RotateAni = Char_Define.eCharAnimationType.BRun1;
    public Char_Define.eCharAnimationType FinishAni = Char_Define.eCharAnimationType.BStay1;
    public float RotateTime = 0.0f;
    private CDelayTime _timeDelay = new CDelayTime();
    private bool _bError = false;
    private bool _bResult = false;

    public override void Init()
    {
        Actor target = null;

        if (StageSystem.GetCurrentStageID() == 18)
        {
            if (HeroKind == 0)
            {
                // A HeroKind of 0 is replaced by the leader's kind in the field itself, not in a
                // local copy.
                HeroKind = User.Instance.GetLeaderKind();
            }
            EventCutSceneActorInfo actorInfo = EventManager.Instance.GetEventCutSceneActor(HeroKind);
            target = actorInfo.EventActor;

            if (RotateAni != Char_Define.eCharAnimationType.FlyingIdle)
            {
                actorInfo.SetAnimation(RotateAni);
            }
            actorInfo.SetRotation(Rotation, RotateTime, FinishAni);
        }
        else
        {
            if (HeroKind == 0)
            {
                // Outside stage 18, a HeroKind of 0 means the actor with the user's focus unique
                // rather than the leader.
                target = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            }
            else
            {
                target = ActorManager.Instance.GetActor_Kind(HeroKind);
            }

            if (target != null)
            {
                target.gameObject.transform.localEulerAngles = Rotation;
            }
        }

        // With no target, the result is set at once, so IsNext returns true without the
        // half-second wait.
        if (target == null)
        {
            _bError = false;
            _bResult = true;
            return;
        }

        _timeDelay.Set(0.5f);
        _timeDelay.Play();
    }

    public override bool Execute()
    {
        if (_timeDelay.CheckTime())
        {
            _bResult = true;
        }

        return (_bResult == false);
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
        return MelreLix.StringBuilder.StringFormat("맵에 생성되어 있는 영웅의 Rotation을 변경합니다.");
    }
}
