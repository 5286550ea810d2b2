/*
 * Removes from the cutscene every actor in the eAllyType_Ally1 list whose PlayData.Kind equals
 * RemoveHeroKind. All the work happens in Init, and IsNext returns true on every path, so the step
 * ends at once.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0162


public class Action_EventStage_RemoveHero : EventTriggerSystem.Action
{
	public int RemoveHeroKind;
	private bool _bError = false;


	public override void Init()
	{
		List<Actor> tCharacterList = null;

		tCharacterList = ActorManager.Instance.GetActorList( Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
		for ( int i = 0, iCount = tCharacterList.Count; i < iCount; ++i )
		{
			if ( tCharacterList[ i ].PlayData.Kind == RemoveHeroKind )
			{
				EventManager.Instance.RemoveCutSceneActor( tCharacterList[ i ] );
			}
		}
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		if ( _bError )
			return true;

		return true;
	}

	public override string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat( "연출 공간에서 지정 영웅을 삭제" );
	}
}
