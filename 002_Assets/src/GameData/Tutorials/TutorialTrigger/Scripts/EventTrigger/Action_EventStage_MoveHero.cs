/*
 * Moves a cut-scene actor along up to five positions over MoveTime, with an optional moving
 * animation and a finishing animation. Init resolves the actor, using the leader when MoveHeroKind
 * is 0, and hands the path to that actor. IsNext then lets the trigger continue at once, logging
 * any error, while the movement runs inside the cut-scene actor.
 */
using UnityEngine;
using EventTriggerSystem;

public class Action_EventStage_MoveHero : Action
{
    //------------------------------------------
    public	int					MoveHeroKind = 0;
    public  float               MoveTime = 3f;
    public  Vector3             MovePosition_0 = Vector3.zero;
    public  Vector3             MovePosition_1 = Vector3.zero;
    public Vector3 MovePosition_2 = Vector3.zero;
    public Vector3 MovePosition_3 = Vector3.zero;
    public Vector3 MovePosition_4 = Vector3.zero;
    public Char_Define.eCharAnimationType    MoveAni;
    public Char_Define.eCharAnimationType    FinishAni;
    
    // Process Flag
    //------------------------------------------
    private bool _bError = false;
    
    // Process Value
    //------------------------------------------
    private EventCutSceneActorInfo _EventActor = null;

    /// <summary>
    /// Filled from the five public positions in Init, and all five are passed to SetMovePosition
    /// whatever their values.
    /// </summary>
    private Vector3[] MovePosition = new Vector3[5];

    // Process Error String
    //------------------------------------------
    private string _strError = string.Empty;

    #region EventTrigger override
    public override void Init()
    {
        MovePosition[0] = MovePosition_0;
        MovePosition[1] = MovePosition_1;
        MovePosition[2] = MovePosition_2;
        MovePosition[3] = MovePosition_3;
        MovePosition[4] = MovePosition_4;
       
        if( MoveHeroKind == 0)
        {
            // This overwrites the public field, so later Init calls on the same instance keep
            // using this leader kind.
            MoveHeroKind = User.Instance.GetLeaderKind();
            if( MoveHeroKind <= 0)
            {
                _strError = "Leader Hero is Wrong !!!";
                _bError = true;
                return;
            }
        }
        
        _EventActor = EventManager.Instance.GetEventCutSceneActor( MoveHeroKind);
        if( _EventActor.EventActor == null)
        {
            _strError = "MoveActor is Null!!!";
            _bError = true;
            return;
        }

        // An animation value of 0 leaves the current animation as it is during the move.
        if( MoveAni != 0)
            _EventActor.SetAnimation( MoveAni);

        _EventActor.SetMovePosition( ref MovePosition, MoveTime, FinishAni);
    }

    public override bool Execute()
    {
        if( _bError == true)
            return false;
        return false;
    }
    
    public override bool IsNext()
    {
        if( _bError == true)
        {
            Debug.LogError( MelreLix.StringBuilder.StringFormat( "Action_EventStage_MoveHero - {0}", _strError));
            return true;
        }

        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat( "연출 공간에서 지정 영웅을 이동");
    }
    #endregion
}
