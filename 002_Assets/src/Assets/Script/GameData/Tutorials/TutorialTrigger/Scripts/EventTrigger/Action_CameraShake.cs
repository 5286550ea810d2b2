/*
 * Starts an event-camera shake with a preset strength and duration in Init. Execute and IsNext
 * then let the trigger continue at once without waiting for the shake to end.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;

public class Action_CameraShake : Action
{
    #region Shake PreSet Command
    public CameraShake.eShakingPower ShakePower;
    /// <summary>
    /// Passed straight to StartEventCameraShake, together with the chosen ShakePower.
    /// </summary>
    public float     Duration = 0f;
    #endregion
    
    #region Process Flag
    //------------------------------------------
    private bool    _bError = false;
    #endregion
    
    #region Process Error String
    //------------------------------------------
    private string  _strError = string.Empty;
    #endregion
    
    #region EventTrigger override
	public override void	Init()
	{
        EventManager.Instance.StartEventCameraShake(ShakePower, Duration);
	}
	
	public override bool Execute()
    {
        if (_bError == true)
            return false;

		return false;
	}
	
	/// <summary>
	/// Returns true on every path, so the trigger moves on as soon as the shake has started; the
	/// shake itself runs inside EventManager.
	/// </summary>
	public override bool IsNext()
	{
        if (_bError == true)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("Action_CameraShake - {0}", _strError));
			return true;
        }

        return true;
    }
	
	public override string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("Camera Shake 를 설정합니다.");
	}
	#endregion
}
