/*
 * Holds the trigger until enemies counted by a chosen rule are dead. IsNext scans every enemy of
 * the user's ally type, and _IsCheckDie decides for each one whether it still blocks. There are
 * three rules: all enemies, enemies of one kind, or enemies with one creation index. The
 * _bFindEnemy flag, reset only in Init, records whether any enemy counted by the rule was ever
 * seen.
 */
using UnityEngine;
using System.Collections.Generic;
using EventTriggerSystem;

public class Action_CheckEnemyDie : Action
{
	//------------------------------------------
    public enum eCheckType
    {
        CheckType_All = 0,  // All
        CheckType_Target,   // Target Monster All
        Checktype_Group,  // Target Encounter group
    }
    
    public eCheckType   Checktype = eCheckType.CheckType_All;
    /// <summary>
    /// The enemy kind for CheckType_Target, or the creation index for Checktype_Group;
    /// CheckType_All does not use it.
    /// </summary>
    public int      CheckEnemy = 0;
    
    #region Process Flag
    //------------------------------------------
	private bool    _bFindEnemy = false;
    #endregion

	#region EventTrigger override
	public override void Init()
	{
		_bFindEnemy = false;
	}
	
	public override bool Execute()
	{
		return false;
	}
	
	/// <summary>
	/// A null list advances at once. An empty list waits, so the check never passes before any
	/// enemy has spawned. For the target rule, at least one enemy of that kind must have been seen.
	/// For example, with CheckEnemy 3001, a dead 3001 and a living 3002, it advances, because the
	/// 3002 is not counted.
	/// </summary>
	public override bool IsNext()
	{
		List<Actor> enemyList = ActorManager.Instance.GetEnemyActorList( User.Instance.MyAllyType);
		if( enemyList == null)
			return true;

		if( enemyList.Count == 0)
			return false;

		for( int i = 0, iCount = enemyList.Count; i < iCount; ++i)
		{
			if( _IsCheckDie( enemyList[i]) == false)
				return false;
		}

		if( Checktype == eCheckType.CheckType_Target && _bFindEnemy == false)
			return false;

		return true;
	}

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat(  "Enemy가 죽었는지 체크합니다");
    }
    #endregion
    /// <summary>
    /// Returns true when this enemy does not block the check. Enemies outside the target kind or
    /// the group pass at once. The group rule tests HP at or below 0 and never sets _bFindEnemy,
    /// while the all rule and the target rule use isDie and mark an enemy as found.
    /// </summary>
    private bool _IsCheckDie( Actor enemy)
	{
		if( Checktype == eCheckType.CheckType_All)
		{
		}
		else if( Checktype == eCheckType.CheckType_Target)
		{
			if( enemy.PlayData.Kind != CheckEnemy)
				return true;
		}
        else if( this.Checktype == eCheckType.Checktype_Group)
        {
            if( enemy.Create_Index == CheckEnemy)
            {
                if (enemy.PlayData.HP <= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
		_bFindEnemy = true;

		return enemy.PlayData.isDie();
	}
}
