/*
 * Lowers the chosen hero's HP to a set share of its maximum by dealing damage through the hero's
 * controller. Init looks the hero up once and, if it is not there yet, starts a one-second retry
 * timer. Execute repeats the lookup each time that timer runs out until a hero is found. IsNext
 * applies the damage once and always lets the trigger move on, even when no hero was found.
 */
using UnityEngine;
using EventTriggerSystem;
using Teldetec.COMMON;
using Teldetec.Memory;
using static MelreLix.TimesUtility;

public class Action_Actor_SetDamage : Action
{
	//------------------------------------------
    public int          ActorKind = 0;
    /// <summary>
    /// Target HP as a percent of MAX_HP; 100 asks for no loss at all.
    /// </summary>
    public float        HP_Rate = 100f;
	
	// Process Flag
	//------------------------------------------
	private bool        _bError =               false;
    
    // Process Value
    //------------------------------------------
	private Actor       _actor =                null;
    
    // Process Check
    //------------------------------------------
	private CDelayTime  _checkTime =            new CDelayTime();

	private string      _errorMessage =         string.Empty;

    #region EventTrigger override
    public override void Init()
    {
        _FindActor();
        if( _actor == null)
        {
            _checkTime.Set(1.0f);
            _checkTime.Play();
        }
    }

    /// <summary>
    /// Returns true while the hero is still missing and false once it is held. Each time the
    /// one-second timer reports it has run out, the lookup runs again and the timer restarts. The
    /// lookup keeps going every second until it succeeds.
    /// </summary>
    public override bool Execute()
    {
        if (_actor == null)
        {
            if (_checkTime.CheckTime() == false)
            {
                return true;
            }

            _FindActor();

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
            // The amount passed on is the gap between current HP and HP_Rate percent of MAX_HP.
            // For example, MAX_HP 1000, HP_Rate 30 and HP 800 give 300, so 500 is passed. If HP is
            // already below that level, for example HP 200, only 1 is passed.
            double dDamage = _actor.PlayData.MAX_HP * (double)HP_Rate * 0.01f;    // 0.01f

            if( dDamage > _actor.PlayData.HP)
            {
                dDamage = 1;
            }
            else
            {
                dDamage = _actor.PlayData.HP - dDamage;
            }

            if (_actor.MonoSpuSingle != null)
                _actor.MonoSpuSingle.SetDamageByEvent(dDamage, Teldetec.COMMON.HitType.ATTACK);
        }

        return true;
    }

    public override string GetComment()
    {
        if (_actor == null) { return MelreLix.StringBuilder.StringFormat("지정한 영웅의 체력을 {0}%로 Damage 를 주어 낮춥니다.", HP_Rate); }

        return MelreLix.StringBuilder.StringFormat("{0} 의 체력을 {1}%로 Damage 를 주어 낮춥니다.", _actor.PlayData.name, HP_Rate);
    }
    #endregion // EventTrigger override

    /// <summary>
    /// ActorKind 0 selects the actor the user is focused on; any other value looks up an actor by
    /// its kind.
    /// </summary>
    private void _FindActor()
    {
        if (ActorKind == 0)
        {
            _actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        }
        else
        {
            _actor = ActorManager.Instance.GetActor_Kind(ActorKind);
        }
    }
}
