/*
 * Defines the pooled data carried by a content notification and the raid invitation it may hold.
 * Both classes reset themselves in OnAcquire through Init, so an object taken from the pool starts
 * blank. Set copies another instance field by field into this one rather than sharing it.
 * ContentsNotificationData nests one RaidInviteInfo and one guide quest info and resets or copies
 * them along with its own fields.
 */
using UnityEngine;
using Teldetec.COMMON;

using Core.Memory;

public class RaidInviteInfo : IPoolable
{
	public long RaidUnique							= 0;								// 레이드 유니크
	public long	InviteUserID						= 0;								// 파티 초대한 유저
	public eRaidPartyType RaidType;														// 레이드 타입
	public int	MapID								= 0;
	public int	FloorID								= 0;
	public int	DifficultID							= 0;
	/// <summary>
	/// Fixed buffer of 21 characters; Init and Set work on this existing array through ref calls.
	/// </summary>
	public char[] Name								= new char[21];					// 파티 유저 이름

	//===============================================
	public void OnAcquire()
	{
		Init();
	}

	//===============================================
	public void OnRelease()
	{
	}

	//===============================================
	public void Init()
	{
		RaidUnique			= 0;
		InviteUserID		= 0;
		RaidType			= eRaidPartyType.RaidPartyType_;
		MapID				= 0;
		FloorID				= 0;
		DifficultID			= 0;
		DifficultID			= 0;
		COMMON_Type.InItChar( ref Name );
	}

	//===============================================
	public void Set( RaidInviteInfo info )
	{
		RaidUnique			= info.RaidUnique;
		InviteUserID		= info.InviteUserID;
		RaidType			= info.RaidType;
		MapID				= info.MapID;
		FloorID				= info.FloorID;
		DifficultID			= info.DifficultID;
		COMMON_Type.CharChar( info.Name, ref Name );
	}

}


public class ContentsNotificationData : IPoolable
{
	//===============================================
	// 데이터
	//===============================================
    /// <summary>
    /// <para> 컨텐츠 타입</para>
    /// </summary>
	public COMMON_Type.eCONTENTNOTICE ContentNotice;
    
    /// <summary>
    /// <para> 컨텐츠 ON/OFF</para>
    /// </summary>
	public COMMON_Type.eCONTENTNOTICESTATE ContentNoticeState;
    
    /// <summary>
    /// <para> 표시할 Text</para>
    /// </summary>
	public string Text;
	
	//===============================================
	public RaidInviteInfo m_RaidInviteInfo				= new RaidInviteInfo();
    
    /// <summary>
    /// <para> 안내 퀘스트 정보</para>
    /// </summary>
	public GUIDE_QUEST_INFO m_GuideQuestInfo			= new GUIDE_QUEST_INFO();

	//===============================================
	public void OnAcquire()
	{
		Init();
	}

	//===============================================
	public void OnRelease()
	{
	}

	//===============================================
	public void Init()
	{
		// MAX matches no case in UIContentViewInfo_Normal's state switch or ContentView_Normal's
		// notice switch, so a freshly reset notice leaves the view's sprites and text untouched
		// and does nothing on click.
		ContentNotice		= COMMON_Type.eCONTENTNOTICE.MAX;
		ContentNoticeState	= COMMON_Type.eCONTENTNOTICESTATE.MAX;

		m_RaidInviteInfo.Init();
		m_GuideQuestInfo.Init();
		Text				= string.Empty;
	}

	//===============================================
	public void Set( ref ContentsNotificationData contentsNotificationData )
	{
		ContentNotice		= contentsNotificationData.ContentNotice;
		ContentNoticeState	= contentsNotificationData.ContentNoticeState;
		Text				= contentsNotificationData.Text;

		// Nested objects are copied into, keeping this instance's own RaidInviteInfo and guide
		// quest objects.
		m_RaidInviteInfo.Set( contentsNotificationData.m_RaidInviteInfo );
		m_GuideQuestInfo.Update( contentsNotificationData.m_GuideQuestInfo );
    }
}
