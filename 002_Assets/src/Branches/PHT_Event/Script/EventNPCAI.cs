/*
 * Two event-side helpers for character animation. EventNPCAI switches an NPC between an idle pose
 * and other animations on timers. Aciton_SetActorAni is a trigger action that sets one animation
 * on a chosen actor and finishes at once.
 */
using UnityEngine;

public class EventNPCAI : MonoBehaviour {

	Actor Actor_NPC;
	Char_Define.eCharAnimationType NowAniType = Char_Define.eCharAnimationType.BStay1;
    int _chrKind = 0;

	NrTableCharAniInfo _AniInfo;
    MelreLix.TimesUtility.CDelayTime _AniTime = new MelreLix.TimesUtility.CDelayTime();

	void Start () {

    }
	


	void Update () {
        // Update only polls the delay timer; SetInfo must run first, which starts a 0.1 s delay
        // before the first change.
        if (_AniTime.CheckTime())
        {
            _SetNextAnimation();
        }
    }

    public void SetInfo(Actor actor, Char_Define.eCharAnimationType ani, int kind) 
    {
        Actor_NPC = actor;
        NowAniType = ani;
        _chrKind = kind;

        _AniTime.Set(0.1f);
        _AniTime.Play();
    }

    void _SetNextAnimation() 
    {
        if (Actor_NPC == null)
            return;


        // Animation lengths for this character kind are read once from TableCharInfo and cached.
        if (_AniInfo == null)
        {
            var char_info = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_chrKind);
            _AniInfo = char_info._CharAniInfo;
        }    

        // For any animation type other than the two handled below, the timer is stopped without
        // being restarted, so the NPC keeps that animation.
        _AniTime.Stop();
        float time = 0.0f;

        if (NowAniType == Char_Define.eCharAnimationType.BStay1)
        {
            NowAniType = (Char_Define.eCharAnimationType)(UnityEngine.Random.Range(0, 1) + (int)Char_Define.eCharAnimationType.BStay1);

            // From idle, the timer is set to the chosen clip's length, so the next switch comes
            // when the clip ends.
            time = _AniInfo.AniTime(ActorManager.Instance.GetCharAniType(NowAniType));
            _AniTime.Set(time);
            _AniTime.Play();
        }
        else if (NowAniType == Char_Define.eCharAnimationType.Attack1 || NowAniType == Char_Define.eCharAnimationType.Attack2) 
        {
            NowAniType = Char_Define.eCharAnimationType.BStay1;
            // Random.Range with ints excludes the upper bound, so the idle lasts 0.1 to 0.9 s.
            time = UnityEngine.Random.Range(1, 10) * 0.1f;
            _AniTime.Set(time);
            _AniTime.Play();
        }

        Actor_NPC.SetAnimation(NowAniType, 0.04f);
    }// end of _SetNextAnimation

}// end of class EventNPCAI

public class Aciton_SetActorAni : EventTriggerSystem.Action
{
    public int ActorKind = 0;
    public Char_Define.eCharAnimationType ActorAni = Char_Define.eCharAnimationType.Stay1;

    public override void Init()
    {
        // In stage 18 the actor comes from the cut-scene registry, and ActorKind 0 is replaced by
        // the leader kind, which is written back to the field.
        if (InHouse.Framework.StageSystem.GetCurrentStageID() == 18)
        {
            if (ActorKind == 0)
                ActorKind = User.Instance.GetLeaderKind();

            var touch = EventManager.Instance.GetEventCutSceneActor(ActorKind);
            if (touch != null)
            {
                touch.SetAnimation(ActorAni);
            }
            else
            {
                Debug.LogError("Aciton_SetActorAni - Actor is Null !!!! ");
            }

            return;
        }

        Actor _Actor = null;

        // Outside that stage, kind 0 means the currently focused actor.
        if (ActorKind == 0)
        {
            _Actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        }
        else
        {
            _Actor = ActorManager.Instance.GetActor_Kind(ActorKind);
        }

        if (_Actor != null)
        {
            if (ActorAni == Char_Define.eCharAnimationType.revivedown1)
            {
                //부활시 컬링을 제거함.
                _Actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
            _Actor.SetAnimation(ActorAni, 0.04f);
        }
    }
    public override bool Execute()
    {
        return false;
    }

    /// <summary>
    /// Always true, so the step ends right after Init.
    /// </summary>
    public override bool IsNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("Actor {0}의 Ani를 {1}로 변경.", ActorKind, ActorAni.ToString());
    }
}
