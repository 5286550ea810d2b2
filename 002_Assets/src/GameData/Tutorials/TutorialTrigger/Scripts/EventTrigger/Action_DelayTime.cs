/*
 * Waits for DelayTime seconds between two actions. Execute arms the timer, and IsNext advances
 * once the timer reports that the time is up.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;

public class Action_DelayTime : Action
{
	public	float			DelayTime = 0f;
		
	private	CDelayTime		_DelayTime = new CDelayTime();

	#region EventTrigger override
	public override void		Init()
	{
	}
	
	/// <summary>
	/// Each call sets and starts the timer again, so the wait counts from the most recent Execute
	/// call.
	/// </summary>
	public override bool		Execute()
	{
		_DelayTime.Set( DelayTime);
		_DelayTime.Play();
		return false;
	}
	
	public override bool		IsNext()
	{
		if( _DelayTime.CheckTime() == true)
		{
			_DelayTime.Stop();
			return true;
		}
		return false;
	}

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat(  "액션과 액션 중간에 대기 시간 부여");
    }
	#endregion
}
