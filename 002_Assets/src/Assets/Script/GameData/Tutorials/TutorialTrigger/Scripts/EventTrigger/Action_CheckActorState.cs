/*
 * Holds the trigger until the actor of a given kind has dropped below a target HP percentage. Init
 * looks the actor up by kind and, if it is missing, starts a one-second retry timer that Execute
 * uses to look again. IsNext returns false until the actor exists and its HP rate is under
 * HP_Rate.
 */
using UnityEngine;
using EventTriggerSystem;
using Teldetec.COMMON;
using Teldetec.Memory;
using static MelreLix.TimesUtility;

public class Action_CheckActorState : Action
{
    //------------------------------------------
    public int ActorKind = 0;
    public float HP_Rate = 100f;

    // Process Flag
    //------------------------------------------
    private bool _bError = false;

    // Process Value
    //------------------------------------------
    private Actor _actor = null;

    // Process Check
    //------------------------------------------
    private CDelayTime _checkTime = new CDelayTime();

    private string _errorMessage = string.Empty;

    #region EventTrigger override
    public override void Init()
    {
        _actor = ActorManager.Instance.GetActor_Kind(ActorKind);

        if (_actor == null)
        {
            _checkTime.Set(1.0f);
            _checkTime.Play();
        }
    }

    /// <summary>
    /// Returns true while the actor is missing, and looks it up again each time the one-second
    /// timer runs out. Once the actor is found it returns false.
    /// </summary>
    public override bool Execute()
    {
        if (_actor == null)
        {
            if (_checkTime.CheckTime() == false)
            {
                return true;
            }

            _actor = ActorManager.Instance.GetActor_Kind(ActorKind);

            _checkTime.Stop();
            _checkTime.Set(1.0f);
            _checkTime.Play();
            return true;
        }
        return false;
    }

    public override bool IsNext()
    {
        if (_bError == true)
        {
            Debug.LogError(_errorMessage);
            return true;
        }

        if (_actor != null)
        {
            // Current HP as a percent of MAX_HP. The check is strict, so with the default HP_Rate
            // of 100 the trigger advances as soon as HP is below MAX_HP, and never at full HP.
            double dRate = (_actor.PlayData.HP / _actor.PlayData.MAX_HP) * 100;

            if (dRate < HP_Rate)
            {
                return true;
            }
        }
        
        // Also reached while the actor has not been found, so a missing actor keeps the trigger
        // waiting.
        return false;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("지정한 영웅의 상태를 체크합니다.");
    }
    #endregion // EventTrigger override
}
