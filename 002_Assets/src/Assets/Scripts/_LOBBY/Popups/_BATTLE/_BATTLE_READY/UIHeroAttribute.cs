/*
 * Fills two NGUI labels on a hero entry in the battle-ready screen: a slot label, built from the
 * slot number and the battle room type, and a fight-power label, shown as money-formatted text.
 * SetTeamInfo returns early when the leader label is not assigned, so entries without a team name
 * can reuse this component. Remove clears only the fight-power label.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.Memory;
using MelreLix;
using foundation;
using Teldetec.MasterData;

public class UIHeroAttribute : MonoBehaviour
{
	[SerializeField]
	UILabel _lbFightPower;

	[SerializeField]
	UILabel _lbLeader;

	public void SetTeamInfo( int iSlotNum, bool isMyTeam, Teldetec.COMMON.eBattleRoomType roomType, string strUserName = "" )
	{
		//팀명이 필요없는 세팅들 예외처리.
		if( _lbLeader == null )
			return;

		//1P면 뒤에 무조건 이름 붙이기
		string slotName = string.Empty;
		// The label becomes this color tag followed by the slot name; slot 1 always shows
		// strUserName and gets its own color.
		string color = "[2CEDFFFF]";
		if( roomType == Teldetec.COMMON.eBattleRoomType.BATTLE_SIEGE )
		{
			if( iSlotNum == 1 )
			{
				slotName = strUserName;
				color = "[28FF00FF]";
			}
			else
			{
				// Siege uses a fixed "th" suffix after subtracting one, so slot 3 shows "2th" and
				// slot 2 shows "1th".
				slotName = MelreLix.StringBuilder.StringFormat( "{0}th", (iSlotNum - 1) );
			}
		}
		else
		{
			switch( iSlotNum )
			{
			case 1:
				{
					slotName = strUserName;
					color = "[28FF00FF]";
				}
				break;

			case 2:
				if( roomType == Teldetec.COMMON.eBattleRoomType.GUILD_BATTLE )
				{
					slotName = "1st";
					color = "[2CEDFFFF]";
				}
				else
				{
					slotName = NrTSingleton<TableText>.Instance.GetTextByInterface( "1085" ); // 2P
					color = "[B7FF30FF]";
				}
				break;

			case 3:
				if( roomType == Teldetec.COMMON.eBattleRoomType.GUILD_BATTLE )
				{
					slotName = "2nd";
					color = "[2CEDFFFF]";
				}
				else
				{
					slotName = NrTSingleton<TableText>.Instance.GetTextByInterface( "1086" ); // 3P
				}
				break;

			case 4:
				if( roomType == Teldetec.COMMON.eBattleRoomType.GUILD_BATTLE )
				{
					slotName = "3rd";
				}
				else
				{
					slotName = NrTSingleton<TableText>.Instance.GetTextByInterface( "1087" ); // 4P
				}
				break;

			// Outside guild battle, slots above 4 keep an empty name, so the label shows only the
			// color tag.
			default:
				if( roomType == Teldetec.COMMON.eBattleRoomType.GUILD_BATTLE )
				{
					slotName = MelreLix.StringBuilder.StringFormat( "{0}th", (iSlotNum - 1) );
				}
				break;
			}
		}

		_lbLeader.text = MelreLix.StringBuilder.StringFormat( "{0}{1}", color, slotName );
	}

	public void SetAbility( Teldetec.COMMON.clCHAR_ABILITY charAbility )
	{
		_lbFightPower.text = StringUtility.ConvertStringToMoney( charAbility.GetFightPower() );
	}

	public void Remove()
	{
		_lbFightPower.text = string.Empty;
	}

	public void SetFightPower( int i32FightPower )
	{
		// The int is widened to long so it goes through the same money formatter as SetAbility.
		_lbFightPower.text = StringUtility.ConvertStringToMoney( (long)i32FightPower );
	}
}
