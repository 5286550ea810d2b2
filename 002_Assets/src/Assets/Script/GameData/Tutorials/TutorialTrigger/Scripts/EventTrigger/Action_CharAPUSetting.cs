/*
 * Sets one AI action type on every living actor that is in a fight. Enemies have it set on their
 * boss controller, and all others on their regular controller. All the work is done in Init.
 */
using UnityEngine;
using System.Collections.Generic;
using EventTriggerSystem;

public class Action_CharAPUSetting : Action
{
    /// <summary>
    /// No shown code changes this, so every run applies eATTACK.
    /// </summary>
    private Char_Define.eActionType _eActionType = Char_Define.eActionType.eATTACK;

    #region EventTrigger override
    public override void Init()
    {
        List<Actor> actors = ActorManager.Instance.GetAllActorList( );
        for (int i = 0, iCount = actors.Count; i < iCount; ++i)
        {
            Actor targetActor = actors[i];
            // Dead actors and actors that are not fighting keep their current action type.
            if( targetActor.PlayData.isDie() == true)
            {
                continue;
            }

            if (targetActor.PlayData.IsFighting == false)
            {
                continue;
            }

            // Enemies are changed only through MonoApuBoss, and non-enemies only through MonoApu.
            // The cast between the two enums only gives the same meaning where their underlying
            // values line up.
            if( targetActor.PlayData.CharInfo.eChartype == Teldetec.COMMON.eCharType.Enemy)
            {
                if( targetActor.MonoApuBoss != null)
                {
                    targetActor.MonoApuBoss.ActionType = (MonoAPUBoss.eActionType)_eActionType;
                }
            }
            else if( targetActor.MonoApu != null)
            {
                targetActor.MonoApu.ActionType = (MonoAPU.eActionType)_eActionType;
            }
        }
    }

    public override bool Execute()
    {
        return false;
	}
	
	public override bool IsNext()
	{
		return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("생성된 캐릭터들 APU 상태 컨트롤 - 상태값을 입력하세요.");
    }
    #endregion
}
