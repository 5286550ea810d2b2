/*
 * Handles a raid invitation notice: OnRaidEnter checks the player's raid battle team, then either
 * asks the server to join the invited raid or shows a message box when the team check fails, and
 * afterwards removes the notice from the notifications form. The join request differs by raid
 * type. A friend raid sends a room-add request carrying map, floor, difficulty and the client's
 * current tick count, and raises the user's IsEventRaid flag. Any other type sends a party-add
 * request with only the raid unique and map.
 */
using UnityEngine;
using Teldetec.COMMON;
using System;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;
using Core.Memory;

public class ContentView_Raid
{
	GameObject			_objViewInfo;

	bool				_bInitialize;

	//==========================================
	public ContentView_Raid( UIForm form, ContentsNotificationData notificationData, UnityEngine.Transform parent )
	{
		if ( null != _objViewInfo )
			return;

		_bInitialize	= false;

		_bInitialize	= true;

		BindControls( form );
		BindEvents( form );

		_setInfo( notificationData );
	}

	//==========================================
	public GameObject ObjViewInfo
	{
		get { return _objViewInfo; }
	}

	//==========================================
	/// <summary>
	/// 필요한 컨트롤 가져올때 사용
	/// </summary>
	/// <param name="form"></param>
	public void BindControls( UIForm form )
	{
		if( false == _bInitialize )
			return;
	}

	//==========================================
	/// <summary>
	/// 이벤트 셋팅
	/// </summary>
	/// <param name="form"></param>
	public void BindEvents( UIForm form )
	{
		if( false == _bInitialize )
			return;
	}

	//==========================================
	/// <summary>
	/// 데이타 초기화 
	/// </summary>
	public void Init()
	{
		if( false == _bInitialize )
			return;
	}

	//==========================================
	private void _setInfo( ContentsNotificationData notificationData )
	{
	}

	//==========================================
	/// <summary>
	/// 팀원을 모두 초대해 두었을경우 레이드 참가 취소
	/// </summary>
	private bool _checkTeamMember()
	{
		// Returns true only when both of the first two hero slots of the raid battle state hold
		// positive IDs; for example IDs 12 and 0 give false, and a missing battle state also gives
		// false.
		cl_BATTLESTATE_HERO BattleState	= User.Instance.HerosInvetory.GET_BATTLESTATE_HERO( eBattleStateType.eBattleStateType_RaidBattle );
		if ( null != BattleState )
		{
			if ( BattleState.i64HeroID[0] > 0 && BattleState.i64HeroID[1] > 0 )
			{
				return true;
			}
			else if( BattleState.i64HeroID[0] == 0 ||
					 BattleState.i64HeroID[1] == 0 )
			{
				return false;
			}
		}

		return false;
	}

	//==========================================
	public void OnRaidEnter( ContentsNotificationData contentsNotificationData )
	{
		// 팀원이 찼는지 검사
		if ( true == _checkTeamMember() )
		{
			if( contentsNotificationData.m_RaidInviteInfo.RaidType == eRaidPartyType.RaidPartyType_FriendRaid )// 친구 공대
            {
				// Packets come from the object pool and are released right after SendObject, so
				// the request object is not held once the send call returns.
				GS_ADDRAIDBATTLEROOM_REQ sendSyn				= ObjectPools			.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
				sendSyn.BattleMapID								= contentsNotificationData.m_RaidInviteInfo.MapID;
				sendSyn.FloorID									= contentsNotificationData.m_RaidInviteInfo.FloorID;
				sendSyn.DifficultyLevel							= contentsNotificationData.m_RaidInviteInfo.DifficultID;
				sendSyn.ClientNowTimeTick						= System.DateTime.Now.Ticks;
				sendSyn.byRaidPartyType							= ( byte )eRaidPartyType.RaidPartyType_FriendRaid;
				sendSyn.RaidUnique								= contentsNotificationData.m_RaidInviteInfo.RaidUnique;
				PROTOCOL.SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, sendSyn );
				ObjectPools.Release( sendSyn );

                // 초대방에 접속했을때 Play로 넘어가도록 설정
				User.Instance.IsEventRaid = true;
            }
			else
            {
				GS_RAID_PARTY_ADD_REQ sendSyn			= ObjectPools.Acquire< GS_RAID_PARTY_ADD_REQ >();
				sendSyn.Unique							= contentsNotificationData.m_RaidInviteInfo.RaidUnique;
				sendSyn.BattleMapID						= contentsNotificationData.m_RaidInviteInfo.MapID;
				PROTOCOL.SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_RAID_PARTY_ADD_REQ, sendSyn );
				ObjectPools.Release( sendSyn );
			}
		}
		else
		{
			// Shown when the team check fails; no request is sent in that case.
			UIFormManager.Instance.OpenMsgBox( foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("892"), foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("985"), null );
		}

		// 일단 삭제	
		UIContentsNotification notification = UIFormManager.Instance.FindUIForm<UIContentsNotification>( "ContentsNotification" );
		// The notice is removed whether or not a request was sent, but only if the notifications
		// form exists and is visible.
		if( notification != null && notification.Visible == true )
			notification.RemoveNotice(contentsNotificationData);
	}

}
