/*
 * Holds the trigger until the user's ally actor of a given kind dies. Init finds that actor once,
 * and IsNext polls whether it has died. If there is no ally list or no matching actor, the action
 * is marked as an error and the trigger moves on at once.
 */
using UnityEngine;
using System.Collections.Generic;
using EventTriggerSystem;

public class Action_CheckPlayerDie : Action
{
	//------------------------------------------
	public int  CheckPlayer = 0;
    
    #region Process Flag
    //------------------------------------------
    private bool    _bError = false;
    #endregion
    
    #region Process Value
    //------------------------------------------
    private Actor   _player = null;
    #endregion
	#region EventTrigger override
	public override void Init()
	{
		List<Actor> actork = ActorManager.Instance.GetActorList( User.Instance.MyAllyType);
		if( actork == null)
		{
			_bError = true;
			return;
		}

		// The loop does not stop at the first match, so if several allies share the kind, the last
		// one in the list is the one watched.
		for( int i = 0, iCount = actork.Count; i < iCount; ++i)
		{
			if( actork[i].PlayData.Kind == CheckPlayer)
            {
                _player = actork[i];
            }
		}
		
		if( _player == null)
		{
			_bError = true;
			return;
		}
	}
	
	public override bool Execute()
	{
		return false;
	}
	
	/// <summary>
	/// The error is checked first, which also covers the case where _player stayed null.
	/// </summary>
	public override bool IsNext()
	{
		if( _bError == true)
			return true;

		if( _player.PlayData.isDie() == false)
			return false;
		
		return true;
	}

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat(  "Player가 죽었는지 체크합니다");
    }
	#endregion
}
