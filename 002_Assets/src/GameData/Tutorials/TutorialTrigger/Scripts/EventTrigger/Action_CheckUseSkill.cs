/*
 * Waits until a hero of a given kind uses a given skill, or dies. Init looks up the hero and the
 * skill. If the hero is not there yet, Execute keeps looking it up and fetches the skill once it
 * appears. Execute then compares the hero's current skill index with that skill's list index on
 * each call, and IsNext advances after a use, a death, or an error, which it logs.
 */
using UnityEngine;
using EventTriggerSystem;

public class Action_CheckUseSkill : Action
{
	//------------------------------------------
    public int      HeroKind = 0;
	public int      CheckSkillID = 0;
    public int      HeroHP_Rate = 0;
    
    #region Process Flag
	//------------------------------------------
    private bool    _bError = false;
    private bool    _bUseSkill = false;
    #endregion
    
    #region Process Value
	//------------------------------------------
    private Actor   _targetActor = null;
    private Skill   _targetSkill = null;
    #endregion
    
    #region Process Error String
	//------------------------------------------
    private string  _strError = string.Empty;
    #endregion
    
    #region EventTrigger override
	public override void	Init()
	{
        _targetActor = ActorManager.Instance.GetActor_Kind( HeroKind);
        // _bError is left false here, so Execute keeps looking for the hero instead of ending the
        // action.
        if( _targetActor == null)
        {
            _bError = false;
            _strError = MelreLix.StringBuilder.StringFormat( "Action_CheckUseSkill - No Hero : {0}", HeroKind);
            return;
        }

        _targetSkill = _targetActor.SkillMgr.GetSkillByUnique( CheckSkillID);
        if( _targetSkill == null)
        {
            _bError = true;
            _strError = MelreLix.StringBuilder.StringFormat( "Action_CheckUseSkill - Invalid Skill In Hero : Skill({0}), Hero({1})", CheckSkillID, HeroKind);
            return;
        }
    }

    /// <summary>
    /// Returns true while it still has to wait, and false once there is an error, the skill has
    /// been used, or the hero is dead. On the call where a missing hero is first found, it returns
    /// true, so the skill check starts on the next call.
    /// </summary>
    public override bool Execute()
    {
        if (_bError == true)
            return false;

        if( _targetActor == null)
        {
            _targetActor = ActorManager.Instance.GetActor_Kind( HeroKind);
            if( _targetActor != null)
            {
                _targetSkill = _targetActor.SkillMgr.GetSkillByUnique( CheckSkillID);
                if( _targetSkill == null)
                {
                    _bError = true;
                    _strError = MelreLix.StringBuilder.StringFormat( "Action_CheckUseSkill - Invalid Skill In Hero : Skill({0}), Hero({1})", CheckSkillID, HeroKind);
                    return false;
                }
            }
            return true;
        }

        // Use is detected by comparing the controller's current skill index with the skill's
        // position in the hero's skill list, not with its unique ID.
        if( _targetActor.MonoSpuSingle.UseSkillIndex == _targetSkill.MyListIndex)
        {
            _bUseSkill = true;
            return false;
        }
        
        if( _targetActor.PlayData.isDie() == true)
        {
            return false;
        }

		return true;
	}
	
	public override bool IsNext()
	{
		if( _bError == true)
		{
			Debug.LogError( _strError);
			return true;
        }

        // A hero that has not appeared yet keeps the trigger waiting; there is no time limit.
        if( _targetActor == null)
        {
            return false;
        }
        
        if( _bUseSkill == true)
        {
            return true;
        }
		if( _targetActor.PlayData.isDie() == true)
        {
            return true;
        }
		
		return false;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat(  "영웅이 스킬을 사용하는지 체크합니다.");
    }
    #endregion
}
