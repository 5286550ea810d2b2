/*
 * Client-side guild data: small record types for item-making slots, workload updates, history
 * entries and notice-board posts, a per-guild container cl_GuildInfo, a singleton GuildManager and
 * a flat list summary cl_GuildListInfo. cl_GuildInfo keeps fixed-size arrays whose elements are
 * created once and then reused: a slot counts as empty when its ID field (user ID, registration
 * date or board ID) is zero or less. Add methods either update a matching slot or take the first
 * empty one, and delete methods reset a slot in place through OnAcquire. GuildManager owns two
 * cl_GuildInfo instances and refills them by copying from incoming data, in some paths after
 * resetting them with Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Memory;
using Core;

/// <summary>
/// Pooled record of one user's item-making entry. A reset entry has user ID 0, which cl_GuildInfo
/// reads as an empty slot; OnRelease does nothing.
/// </summary>
public class cl_GuildMakeItemData : IPoolable
{
	public long	i64UserID;											// UserID
	/// <summary>
	/// Defaults to 1, not 0, both here and in OnAcquire.
	/// </summary>
	public byte byItemNum = 1;
	public byte	bySlotIndex;										// SlotIndex
	public int	i32ItemUnique;										// 아이템 Unique
	public long	i64WorkLoad;										// 작업치량

	public cl_GuildMakeItemData()
	{
	}

	public	void	OnAcquire()
	{
		i64UserID = 0;
		bySlotIndex = 0;
		i32ItemUnique = 0;
        byItemNum = 1;
        i64WorkLoad	= 0;
	}

	public	void	OnRelease()
	{
	}

	/// <summary>
	/// Copies every field from the source. There is no null check, so a null source throws
	/// NullReferenceException.
	/// </summary>
	public	void	Set( cl_GuildMakeItemData _GuildMakeItemData )
	{
		i64UserID				= _GuildMakeItemData.i64UserID;
		bySlotIndex				= _GuildMakeItemData.bySlotIndex;
		i32ItemUnique			= _GuildMakeItemData.i32ItemUnique;
        byItemNum               = _GuildMakeItemData.byItemNum;
		i64WorkLoad				= _GuildMakeItemData.i64WorkLoad;
	}
}

/// <summary>
/// Workload update record; cl_GuildInfo.AddGuildMakeItemWorkLoad reads only i64UserID and
/// i64AfterWorkLoad from it.
/// </summary>
public class cl_GuildMakeItemWorkLoad : IPoolable
{
	public long	i64UserID;											// UserID
	public long	i64AddWorkLoad;										// 추가된 작업치량
	public long	i64MaxWorkLoad;										// 최대 작업치량
	public long	i64AfterWorkLoad;									// 추가 후 작업치량


	public cl_GuildMakeItemWorkLoad()
	{
	}

	public	void	OnAcquire()
	{
		i64UserID		= 0;
		i64AddWorkLoad	= 0;
		i64MaxWorkLoad	= 0;
		i64AfterWorkLoad = 0;
	}

	public	void	OnRelease()
	{
	}

	public	void	Set(cl_GuildMakeItemWorkLoad _GuildMakeItemWorkLoad)
	{
		i64UserID			    = _GuildMakeItemWorkLoad.i64UserID;
		i64AddWorkLoad		    = _GuildMakeItemWorkLoad.i64AddWorkLoad;
		i64MaxWorkLoad		    = _GuildMakeItemWorkLoad.i64MaxWorkLoad;
		i64AfterWorkLoad		= _GuildMakeItemWorkLoad.i64AfterWorkLoad;
	}

}

/// <summary>
/// One guild history entry; in cl_GuildInfo's history array a slot is occupied while i64RegDate is
/// greater than zero.
/// </summary>
public class cl_GuildHistoryInfo : IPoolable
{
	public byte		byType;													// 타입( ex : 가입, 탈퇴, 추방, 직책변경 )
	public long		i64RegDate;												// 등록 날짜
	public char[]	strName = new char[ 21 ];								// 이름
	public char[]	strTargetName = new char[ 21 ];							// 타겟 이름
	public long		i64Param;												// + (플러스), - (마이너스) 파라메터

	public cl_GuildHistoryInfo()
	{
	}

	public void OnAcquire()
	{
		byType		= 0;
		i64RegDate	= 0;
		Teldetec.COMMON.COMMON_Type.InItChar( ref strName );
		Teldetec.COMMON.COMMON_Type.InItChar( ref strTargetName );
		i64Param	= 0;
	}

	public	void	OnRelease()
	{
	}

	/// <summary>
	/// A null source leaves this entry unchanged, so the array copy in cl_GuildInfo.AddInfo skips
	/// null elements instead of failing.
	/// </summary>
	public void Set( cl_GuildHistoryInfo _GuildHistoryInfo )
	{
		if( _GuildHistoryInfo == null )		return;

		byType				= _GuildHistoryInfo.byType;
		i64RegDate			= _GuildHistoryInfo.i64RegDate;
		Teldetec.COMMON.COMMON_Type.CharChar( _GuildHistoryInfo.strName, ref strName );
		Teldetec.COMMON.COMMON_Type.CharChar( _GuildHistoryInfo.strTargetName, ref strTargetName );
		i64Param			= _GuildHistoryInfo.i64Param;
	}
}

/// <summary>
/// One notice-board post; cl_GuildInfo treats a slot as occupied while i64NoticeBoardID is greater
/// than zero.
/// </summary>
public class cl_Guild_Notice_Board_Info : IPoolable
{
	public long		i64NoticeBoardID;														// 게시판 ID
	public long		i64UserID;																// 작성한 UserID
	public char[]	strText = new char[ 200 ];												// 내용
	public long		i64WirteTimeTicks;														// 작성시간
	public char[]	strName = new char[ 21 ];												// 작성자 이름

	public cl_Guild_Notice_Board_Info()
	{
	}

	public void OnAcquire()
	{
		i64NoticeBoardID	= 0;
		i64UserID			= 0;
		Teldetec.COMMON.COMMON_Type.InItChar( ref strText );
		i64WirteTimeTicks	= 0;
		Teldetec.COMMON.COMMON_Type.InItChar( ref strName );
	}

	public	void	OnRelease()
	{
	}

	public	void	Set( cl_Guild_Notice_Board_Info _GuildNoticeBoardInfo )
	{
		i64NoticeBoardID	= _GuildNoticeBoardInfo.i64NoticeBoardID;
		i64UserID			= _GuildNoticeBoardInfo.i64UserID;
		Teldetec.COMMON.COMMON_Type.CharChar( _GuildNoticeBoardInfo.strText, ref strText );
		i64WirteTimeTicks	= _GuildNoticeBoardInfo.i64WirteTimeTicks;
		Teldetec.COMMON.COMMON_Type.CharChar( _GuildNoticeBoardInfo.strName, ref strName );
	}

	/// <summary>
	/// Orders posts ascending by write ticks, oldest first, the same order as
	/// cl_GuildInfo.SortNoticeBoardTimeTicks; null arguments are not handled.
	/// </summary>
	public class Comparer : IComparer<cl_Guild_Notice_Board_Info>
	{
		public int Compare( cl_Guild_Notice_Board_Info x, cl_Guild_Notice_Board_Info y )
		{
			return	x.i64WirteTimeTicks.CompareTo( y.i64WirteTimeTicks );
		}
	}
}


/// <summary>
/// Holds one guild's full state in arrays sized 30 members, 20 applicants, 30 make-item entries, 50
/// history entries and 100 posts. Each loop repeats its capacity as a literal, so resizing an array
/// means updating every loop that walks it. Elements are never replaced after construction, so
/// references returned by getters stay valid but reflect later updates.
/// </summary>
public class cl_GuildInfo
{
	public cl_GuildBaseInfo				m_GuildBaseInfo = new cl_GuildBaseInfo();
	public cl_GuildMemberInfo[]			m_GuildMemberInfo = new cl_GuildMemberInfo[ 30 ];
	public cl_GuildApplicantInfo[]		m_GuildApplicantInfo = new cl_GuildApplicantInfo[ 20 ];
	public cl_GuildMakeItemData[]		m_GuildMakeItemData = new cl_GuildMakeItemData[ 30 ];
	public cl_GuildHistoryInfo[]		m_GuildHistoryInfo = new cl_GuildHistoryInfo[ 50 ];
	public cl_Guild_Notice_Board_Info[]	m_GuildNoticeBoardInfo = new cl_Guild_Notice_Board_Info[ 100 ];
	/// <summary>
	/// References to the occupied notice-board slots, sorted by write time; rebuilt only by
	/// SortNoticeBoard and cleared by Init and InitNoticeBoardAll.
	/// </summary>
	public List<cl_Guild_Notice_Board_Info>	m_ListGuildNoticeBoardInfo = new List<cl_Guild_Notice_Board_Info>();
	public string						m_strGuildName = string.Empty;
	public bool							m_bNewMember = false;
	/// <summary>
	/// Set to true by the two-argument AddGuildHistoryInfo; Init leaves it unchanged.
	/// </summary>
	public bool							m_bGuildHistory = false;
	
	/// <summary>
	/// Creates every slot object with new and resets only the base info, so the make-item, history
	/// and board slots start from their field initializers, which match their OnAcquire values.
	/// </summary>
	public cl_GuildInfo()
	{
		m_GuildBaseInfo.OnAcquire();

		int i;

		for( i=0; i<30; i++ )
			m_GuildMemberInfo[i] = new cl_GuildMemberInfo();

		for( i=0; i<20; i++ )
			m_GuildApplicantInfo[i] = new cl_GuildApplicantInfo();

		for( i=0; i<30; i++ )
			m_GuildMakeItemData[i] = new cl_GuildMakeItemData();

		for( i=0; i<50; i++ )
			m_GuildHistoryInfo[i] = new cl_GuildHistoryInfo();

		for( i=0; i<100; i++ )
			m_GuildNoticeBoardInfo[i] = new cl_Guild_Notice_Board_Info();
	}

	/// <summary>
	/// Resets all slots in place rather than reallocating, then clears the sorted list, the cached
	/// name and the new-member flag.
	/// </summary>
	public void	Init()
	{
		m_GuildBaseInfo.OnAcquire();

		int i;

		for( i=0; i<30; i++ )
			m_GuildMemberInfo[ i ].OnAcquire();

		for( i=0; i<20; i++ )
			m_GuildApplicantInfo[ i ].OnAcquire();

		for( i=0; i<30; i++ )
			m_GuildMakeItemData[ i ].OnAcquire();

		for( i=0; i<50; i++ )
			m_GuildHistoryInfo[ i ].OnAcquire();

		for( i=0; i<100; i++ )
			m_GuildNoticeBoardInfo[ i ].OnAcquire();

		m_ListGuildNoticeBoardInfo.Clear();

		m_strGuildName = string.Empty;
		m_bNewMember = false;
	}

	/// <summary>
	/// Empty slots are skipped, so an ID of 0 or less never matches; only the first matching slot
	/// is reset.
	/// </summary>
	public void	DeleteGuildMemberInfo( long i64UserID )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )				continue;
			if( m_GuildMemberInfo[i].i64UserID != i64UserID )		continue;

			m_GuildMemberInfo[i].OnAcquire();

			return;
		}
	}

	public void DeleteGuildApplicantInfo( long i64UserID )
	{
		for( int i=0; i<20; i++ )
		{
			if( m_GuildApplicantInfo[i].i64UserID <= 0 )			continue;
			if( m_GuildApplicantInfo[i].i64UserID != i64UserID )	continue;

			m_GuildApplicantInfo[i].OnAcquire();

			return;
		}
	}

	/// <summary>
	/// No return after a match, so every slot holding this user is reset, including duplicates left
	/// by AddGuildMakeItemData.
	/// </summary>
	public void	DeleteGuildMakeItemData( long i64UserID )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMakeItemData[i].i64UserID <= 0 )				continue;
			if( m_GuildMakeItemData[i].i64UserID != i64UserID )		continue;

			m_GuildMakeItemData[ i ].OnAcquire();
		}
	}

	/// <summary>
	/// Copies base info, then members and applicants index for index, then caches the name through
	/// TKString.NEWString. Make-item data, history, posts and flags are left as they were, and
	/// nothing is cleared first, which is why SetAgitGuildInfo calls Init before this.
	/// </summary>
	public void AddInfo( cl_GuildInfo _GuildInfo )
	{
		m_GuildBaseInfo.AddInfo( _GuildInfo.m_GuildBaseInfo );

		for( int i=0; i<30; i++ )
		{
			m_GuildMemberInfo[i].AddInfo( _GuildInfo.m_GuildMemberInfo[i] );
		}

		for( int i=0; i<20; i++ )
		{
			m_GuildApplicantInfo[i].AddInfo( _GuildInfo.m_GuildApplicantInfo[i] );
		}

		m_strGuildName = TKString.NEWString( _GuildInfo.m_GuildBaseInfo.strGuildName );
	}

	public void AddInfo( cl_GuildBaseInfo _GuildBaseInfo )
	{
		m_GuildBaseInfo.AddInfo( _GuildBaseInfo );

		m_strGuildName = TKString.NEWString( _GuildBaseInfo.strGuildName );
	}
	
	/// <summary>
	/// The member array must hold at least 30 elements, or the loop throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void AddInfo( cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[] _GuildMemberInfo )
	{
		m_GuildBaseInfo.AddInfo( _GuildBaseInfo );

		for( int i=0; i<30; i++ )
		{
			m_GuildMemberInfo[i].AddInfo( _GuildMemberInfo[i] );
		}

		m_strGuildName = TKString.NEWString( _GuildBaseInfo.strGuildName );
	}

	/// <summary>
	/// Needs source arrays of at least 30, 20, 30 and 50 elements. Make-item entries are copied
	/// with a Set that throws on null elements, while history Set skips nulls. Notice-board posts
	/// are not touched.
	/// </summary>
	public void AddInfo( cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[]	GuildMemberInfo, cl_GuildApplicantInfo[] GuildApplicantInfo, cl_GuildMakeItemData[] _GuildMakeItemData, cl_GuildHistoryInfo[] _GuildHistoryInfo )
	{
		m_GuildBaseInfo.AddInfo( _GuildBaseInfo );

		int i;

		for ( i=0; i<30; i++ )
		{
			m_GuildMemberInfo[i].AddInfo( GuildMemberInfo[i] );
		}

		for( i=0; i<20; i++ )
		{
			m_GuildApplicantInfo[i].AddInfo( GuildApplicantInfo[i] );
		}

		for( i=0; i<30; i++ )
		{
			m_GuildMakeItemData[ i ].Set( _GuildMakeItemData[ i ] );
		}
	
		for( i=0; i<50; i++ )
		{
			m_GuildHistoryInfo[ i ].Set( _GuildHistoryInfo[ i ] );
		}
        
		m_strGuildName = TKString.NEWString( _GuildBaseInfo.strGuildName );
	}

	/// <summary>
	/// The first pass updates an existing slot with the same user ID. Because it does not skip
	/// empty slots, an incoming ID of 0 lands in the first empty slot. The second pass takes the
	/// first slot whose ID is 0 or less. Example: slots 0 and 2 hold users and slot 1 is empty;
	/// user 5 finds no match, so it goes into slot 1. When all 30 slots are occupied and none
	/// match, the call does nothing.
	/// </summary>
	public void	AddGuildMemberInfo( cl_GuildMemberInfo GuildMemberInfo )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID != GuildMemberInfo.i64UserID )		continue;

			m_GuildMemberInfo[i].AddInfo( GuildMemberInfo );

			return;
		}

		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID > 0 )		continue;
		
			m_GuildMemberInfo[i].AddInfo( GuildMemberInfo );

			return;
		}
	}

	/// <summary>
	/// Same two-pass update-or-insert as AddGuildMemberInfo, over the 20 applicant slots.
	/// </summary>
	public void AddGuildApplicantInfo( cl_GuildApplicantInfo _GuildApplicantInfo )
	{
		for( int i=0; i<20; i++ )
		{
			if( m_GuildApplicantInfo[i].i64UserID != _GuildApplicantInfo.i64UserID )		continue;
			
			m_GuildApplicantInfo[i].AddInfo( _GuildApplicantInfo );

			return;
		}

		for( int i=0; i<20; i++ )
		{
			if( m_GuildApplicantInfo[i].i64UserID > 0 )		continue;
			
			m_GuildApplicantInfo[i].AddInfo( _GuildApplicantInfo );

			return;
		}
	}

	/// <summary>
	/// Does not look for an existing entry for the user. It always fills the first slot whose ID is
	/// 0 or less, so repeated adds create several entries; GetGuildMakeItemData returns the first
	/// of them. When all slots are full, the call does nothing.
	/// </summary>
	public void	AddGuildMakeItemData( cl_GuildMakeItemData _GuildMakeItemData )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMakeItemData[ i ].i64UserID > 0 )	continue;
			
			m_GuildMakeItemData[ i ].Set( _GuildMakeItemData );

			break;
		}
	}

	/// <summary>
	/// Returns null for an index outside 0 to 29 or for an empty slot.
	/// </summary>
	public cl_GuildMemberInfo	GetGuildMemberInfoByIndex( int i32Index )
	{
		if( i32Index < 0 || i32Index >= 30 )	return null;
		if( m_GuildMemberInfo[ i32Index ].i64UserID <= 0 )	return null;

		return	m_GuildMemberInfo[ i32Index ];
	}

	public cl_GuildMemberInfo	GetGuildMemberInfoByUserID( long i64UserID )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].i64UserID != i64UserID )	continue;

			return	m_GuildMemberInfo[i];
		}

		return	null;
	}

	/// <summary>
	/// Returns the occupied slot with this grade that comes first in slot order, or null.
	/// </summary>
	public cl_GuildMemberInfo	GetGuildMemberInfoByGrade( byte byGrade )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].byGrade != byGrade )	continue;

			return	m_GuildMemberInfo[i];
		}

		return	null;
	}

	/// <summary>
	/// Returns the first occupied slot whose byGrade equals 3, or null when there is none.
	/// </summary>
	public cl_GuildMemberInfo	GetGuildMasterInfo()
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].byGrade == 3 )	{
				return	m_GuildMemberInfo[i];
			}
		}

		return	null;
	}

	public cl_GuildApplicantInfo GetGuildApplicantInfo( long i64UserID )
	{
		for( int i=0; i<20; i++ )
		{
			if( m_GuildApplicantInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildApplicantInfo[i].i64UserID != i64UserID )	continue;

			return	m_GuildApplicantInfo[i];
		}

		return	null;
	}

	/// <summary>
	/// Counts occupied slots; the result is at most 30, so it fits in a short.
	/// </summary>
	public short GetGuildMemberNum()
	{
		short i16GuildMember = 0;

		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;

			i16GuildMember++;
		}

		return	i16GuildMember;
	}

	public short GetGuildApplicantMember()
	{
		short i16GuildApplicantMember = 0;

		for( int i=0; i<20; i++ )
		{
			if( m_GuildApplicantInfo[i].i64UserID <= 0 )		continue;

			i16GuildApplicantMember++;
		}

		return	i16GuildApplicantMember;
	}

	/// <summary>
	/// Returns 0 when the user is not found, the same value as a member whose grade is 0.
	/// </summary>
	public byte GetGrade( long i64UserID )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].i64UserID != i64UserID )	continue;

			return	m_GuildMemberInfo[i].byGrade;
		}

		return	0;
	}

	public cl_GuildMakeItemData GetGuildMakeItemData( long i64UserID )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMakeItemData[ i ].i64UserID <= 0 )		continue;
			if( m_GuildMakeItemData[ i ].i64UserID != i64UserID )	continue;

			return	m_GuildMakeItemData[ i ];
		}

		return	null;
	}

	/// <summary>
	/// Unlike GetGuildMemberInfoByIndex, an empty slot is still returned, so callers must check
	/// i64UserID themselves.
	/// </summary>
	public cl_GuildMakeItemData GetGuildMakeItemDataByIndex( int i32Index )
	{
		if( i32Index < 0 || i32Index >= 30 )	return null;

		return	m_GuildMakeItemData[ i32Index ];
	}

	public long	GetGuildID()
	{
		return	m_GuildBaseInfo.i64GuildID;
	}

	public void	SetGuildLevel( byte byGuildLevel )
	{
		m_GuildBaseInfo.byGuildLevel = byGuildLevel;
	}

	public byte	GetGuildLevel()
	{
		return	m_GuildBaseInfo.byGuildLevel;
	}

	public void SetGuildExp( long i64GuildExp )
    {
        m_GuildBaseInfo.i64GuildExp = i64GuildExp;
    }

	public long GetGuildExp()
    {
        return m_GuildBaseInfo.i64GuildExp;
    }

	public long	GetCreateDateTicks()
	{
		return	m_GuildBaseInfo.i64CreateDateTicks;
	}

	public long	GetGuildContribute()
	{
		return	m_GuildBaseInfo.i64GuildContribute;
	}

	public long	GetTotalGuildContribute()
	{
		return	m_GuildBaseInfo.i64TotalGuildContribute;
	}

	public short GetRanking()
	{
		return	m_GuildBaseInfo.i16Ranking;
	}

	public string GetGuildName()
	{
		return	m_strGuildName;
	}

	public void	SetWarID( short i16WarID )
	{
		m_GuildBaseInfo.i16WarID = i16WarID;
	}

	public short GetWarID()
	{
		return	m_GuildBaseInfo.i16WarID;
	}

	public void	SetWarRatingPoint( short i16WarRatingPoint )
	{
		m_GuildBaseInfo.i16WarRatingPoint = i16WarRatingPoint;
	}

	public short GetWarRatingPoint()
	{
		return	m_GuildBaseInfo.i16WarRatingPoint;
	}

	public void	SetWarMatchGuildID( long i64WarMatchGuildID )
	{
		m_GuildBaseInfo.i64WarMatchGuildID = i64WarMatchGuildID;
	}

	public long GetWarMatchGuildID()
	{
		return	m_GuildBaseInfo.i64WarMatchGuildID;
	}

	/// <summary>
	/// Both arguments replace the stored totals; they are not added to them.
	/// </summary>
	public void SetGuildContribute( long i64AfterGuildContribute, long i64AfterTotalGuildContribute )
	{
		m_GuildBaseInfo.i64GuildContribute		= i64AfterGuildContribute;
		m_GuildBaseInfo.i64TotalGuildContribute	= i64AfterTotalGuildContribute;
	}

	/// <summary>
	/// Does nothing when the user is not a current member.
	/// </summary>
	public void	SetGuildMemberContribute( long i64UserID, long i64AfterContribute, long i64AfterTotalContribute )
	{
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].i64UserID != i64UserID )	continue;

			m_GuildMemberInfo[i].i64Contribute			= i64AfterContribute;
			m_GuildMemberInfo[i].i64TotalContribute		= i64AfterTotalContribute;
			
			return;
		}
	}

	/// <summary>
	/// Overwrites the first matching entry's workload with the final value. Example: the entry
	/// holds 40 and the update carries Add 10 and After 50, so the entry becomes 50; Add and Max
	/// are ignored. Updates whose user ID is 0 or less are ignored.
	/// </summary>
	public void AddGuildMakeItemWorkLoad( cl_GuildMakeItemWorkLoad _GuildMakeItemWorkLoad )
	{
		if( _GuildMakeItemWorkLoad.i64UserID <= 0 )			return;

		for( int i=0; i<30; i++ )
		{
			if( m_GuildMakeItemData[i].i64UserID <= 0 )						continue;
			if( m_GuildMakeItemData[i].i64UserID != _GuildMakeItemWorkLoad.i64UserID )	continue;

			m_GuildMakeItemData[i].i64WorkLoad = _GuildMakeItemWorkLoad.i64AfterWorkLoad;
			
			return;
		}
	}

	public	void	InitGuildMakeItemDataAll()
	{
		for( int i=0; i<30; i++ )
		{
			m_GuildMakeItemData[ i ].OnAcquire();
		}
	}

	public void	SetGuildLevelExp( byte byGuildLevel, long i64GuildExp )
	{
		m_GuildBaseInfo.byGuildLevel	= byGuildLevel;
		m_GuildBaseInfo.i64GuildExp		= i64GuildExp;
	}

	public bool NewMember
	{
		get{ return m_bNewMember; }
		set{ m_bNewMember = value; }
	}

	public bool GuildHistory
	{
		get{ return m_bGuildHistory; }
		set{ m_bGuildHistory = value; }
	}

	public int GetGuildMemberTargeGradeNum( byte byTargetGrade )
	{
		int TargeGradeNum = 0;
		for( int i=0; i<30; i++ )
		{
			if( m_GuildMemberInfo[i].i64UserID <= 0 )		continue;
			if( m_GuildMemberInfo[i].byGrade != byTargetGrade )	continue;

			TargeGradeNum++;
		}

		return	TargeGradeNum;
	}

	public void SetGuildNotice( char[] strGuildNotice )
	{
		Teldetec.COMMON.COMMON_Type.CharChar( strGuildNotice, ref m_GuildBaseInfo.strGuildNotice );
	}

	public void SetGuildMark( byte byGuildMark, byte byGuildMarkColor, byte byGuildPattern, byte byGuildPatternColor, byte byGuildOutline, byte byGuildOutlineColor )
	{
		m_GuildBaseInfo.byGuildMark				= byGuildMark;
		m_GuildBaseInfo.byGuildMarkColor		= byGuildMarkColor;
		m_GuildBaseInfo.byGuildPattern			= byGuildPattern;
		m_GuildBaseInfo.byGuildPatternColor		= byGuildPatternColor;
		m_GuildBaseInfo.byGuildOutline			= byGuildOutline;
		m_GuildBaseInfo.byGuildOutlineColor		= byGuildOutlineColor;
	}

	/// <summary>
	/// Stores the entry in the first slot whose i64RegDate is 0 or less. When all 50 slots are
	/// occupied, the entry is dropped and no older entry is removed.
	/// </summary>
	public void AddGuildHistoryInfo( cl_GuildHistoryInfo _GuildHistoryInfo )
	{
		for( int i=0; i<50; i++ )
		{
			if( m_GuildHistoryInfo[ i ].i64RegDate > 0 )	continue;
			
			m_GuildHistoryInfo[ i ].Set( _GuildHistoryInfo );

			break;
		}
	}

	/// <summary>
	/// Removes the entry dated i64RegDate_Update, then inserts the new one into the first free
	/// slot, which can be the slot just cleared. Example: slots 0 to 3 are filled and slot 3 has
	/// date 100; an update with date 100 clears slot 3 and the new entry goes back into slot 3.
	/// </summary>
	public void AddGuildHistoryInfo( cl_GuildHistoryInfo _GuildHistoryInfo, long i64RegDate_Update )
	{
		m_bGuildHistory = true;

		InitGuildHistoryInfo( i64RegDate_Update );

		for( int i=0; i<50; i++ )
		{
			if( m_GuildHistoryInfo[ i ].i64RegDate > 0 )	continue;
			
			m_GuildHistoryInfo[ i ].Set( _GuildHistoryInfo );

			break;
		}
	}

	/// <summary>
	/// Ignores dates of 0 or less and resets only the first slot with this date.
	/// </summary>
	public void InitGuildHistoryInfo( long i64RegDate )
	{
		if( i64RegDate <= 0 )		return;

		for( int i=0; i<50; i++ )
		{
			if( m_GuildHistoryInfo[ i ].i64RegDate != i64RegDate )	continue;
			
			m_GuildHistoryInfo[ i ].OnAcquire();

			break;
		}
	}
	
	public void SetGuildAutoJoin( byte byAutoJoin, int i32JoinFightPower, short i16JoinLevel )
	{
		m_GuildBaseInfo.byGuildAutoJoin		= byAutoJoin;
		m_GuildBaseInfo.i32JoinFightPower	= i32JoinFightPower;
		m_GuildBaseInfo.i16JoinLevel		= i16JoinLevel;
	}
	
	public void SetIntroduce( char[] strIntroduce )
	{
		Teldetec.COMMON.COMMON_Type.CharChar( strIntroduce, ref m_GuildBaseInfo.strIntroduce );
	}

	public char[] GetIntroduce()
	{
		return	m_GuildBaseInfo.strIntroduce;
	}

	/// <summary>
	/// Updates the post with the same ID in place, or otherwise fills the first slot whose ID is 0
	/// or less, then re-sorts. An incoming ID of 0 matches an empty slot and is stored, but
	/// SortNoticeBoard leaves it out of the list. When all 100 slots are full, nothing is stored
	/// and the list is not re-sorted.
	/// </summary>
	public void AddNoticeBoard( cl_Guild_Notice_Board_Info _GuildNoticeBoardData )
	{
		for( int i=0; i<100; i++ )
		{
			if( m_GuildNoticeBoardInfo[ i ].i64NoticeBoardID != _GuildNoticeBoardData.i64NoticeBoardID )		continue;

			m_GuildNoticeBoardInfo[ i ].Set( _GuildNoticeBoardData );

			SortNoticeBoard();

			return;
		}

		for( int i=0; i<100; i++ )
		{
			if( m_GuildNoticeBoardInfo[ i ].i64NoticeBoardID > 0 )	continue;

			m_GuildNoticeBoardInfo[ i ].Set( _GuildNoticeBoardData );

			SortNoticeBoard();

			break;
		}
	}

	/// <summary>
	/// Rebuilds the list from occupied slots and sorts it ascending by write ticks. List.Sort is
	/// not stable, so posts with equal ticks have no fixed relative order.
	/// </summary>
	public void SortNoticeBoard()
	{
		m_ListGuildNoticeBoardInfo.Clear();

		for( int i=0; i<100; i++ )
		{
			if( m_GuildNoticeBoardInfo[ i ].i64NoticeBoardID <= 0 )		continue;
			
			m_ListGuildNoticeBoardInfo.Add( m_GuildNoticeBoardInfo[ i ] );
		}

		m_ListGuildNoticeBoardInfo.Sort( SortNoticeBoardTimeTicks );
	}

	int SortNoticeBoardTimeTicks( cl_Guild_Notice_Board_Info _A, cl_Guild_Notice_Board_Info _B )
	{
		return	_A.i64WirteTimeTicks.CompareTo( _B.i64WirteTimeTicks );
	}

	/// <summary>
	/// Returns the live list, which each SortNoticeBoard clears and refills, so a held reference
	/// always shows the latest order.
	/// </summary>
	public List<cl_Guild_Notice_Board_Info> GetNoticeBoardAll()
	{
		return	m_ListGuildNoticeBoardInfo;
	}

	/// <summary>
	/// Ignores IDs of 0 or less; resets the first matching post and re-sorts so the list no longer
	/// contains it.
	/// </summary>
	public void InitNoticeBoard( long i64NoticeBoardID )
	{
		if( i64NoticeBoardID <= 0 )		return;
		
		for( int i=0; i<100; i++ )
		{
			if( m_GuildNoticeBoardInfo[ i ].i64NoticeBoardID != i64NoticeBoardID )	continue;
			
			m_GuildNoticeBoardInfo[ i ].OnAcquire();

			SortNoticeBoard();

			break;
		}
	}

	/// <summary>
	/// The ID is not checked, so passing 0 returns the first empty slot when one exists.
	/// </summary>
	public cl_Guild_Notice_Board_Info GetNoticeBoard( long i64NoticeBoardID )
	{
		for( int i=0; i<100; i++ )
		{
			if( m_GuildNoticeBoardInfo[ i ].i64NoticeBoardID != i64NoticeBoardID )	continue;

			return	m_GuildNoticeBoardInfo[ i ];
		}

		return	null;
	}

	/// <summary>
	/// Resets all 100 slots and empties the sorted list; no re-sort is needed afterwards.
	/// </summary>
	public void	InitNoticeBoardAll()
	{
		for( int i=0; i<100; i++ )
		{
			m_GuildNoticeBoardInfo[ i ].OnAcquire();
		}

		m_ListGuildNoticeBoardInfo.Clear();
	}
}

/// <summary>
/// Singleton that holds the guild currently being viewed and the agit guild. Field initializers run
/// before the constructor body, so both instances exist when Init is called on them.
/// </summary>
public class GuildManager : foundation.NrTSingleton<GuildManager>
{
	GuildManager()
	{
		m_OtherGuildInfo.Init();
		m_AgitGuildInfo.Init();
	}

	/// <summary>
	/// Performs no work and always reports success.
	/// </summary>
	public bool Initialize()
	{
		return	true;
	}

	cl_GuildInfo				m_OtherGuildInfo = new cl_GuildInfo();
	cl_GuildInfo				m_AgitGuildInfo = new cl_GuildInfo();

	/// <summary>
	/// Copies without calling Init first, so make-item, history and board data from the previously
	/// viewed guild remain in m_OtherGuildInfo.
	/// </summary>
	public void	SetOtherGuildInfo( cl_GuildInfo _OtherGuildInfo )
	{
		m_OtherGuildInfo.AddInfo( _OtherGuildInfo );
	}

	/// <summary>
	/// Resets the whole instance first, so only base info, members and the name come from the new
	/// guild.
	/// </summary>
	public void	SetOtherGuildInfo( cl_GuildBaseInfo _GuildBaseInfo, cl_GuildMemberInfo[] _GuildMemberInfo )
	{
		m_OtherGuildInfo.Init();

		m_OtherGuildInfo.AddInfo( _GuildBaseInfo, _GuildMemberInfo );
	}

	public cl_GuildInfo GetOtherGuildInfo()
	{
		return	m_OtherGuildInfo;
	}

	/// <summary>
	/// Starts true; this class itself only exposes it through MyAgit.
	/// </summary>
	bool						m_bMyAigt = true;

	public bool MyAgit
	{
		get{ return m_bMyAigt; }
		set{ m_bMyAigt = value; }
	}

	public cl_GuildInfo	GetAgitGuildInfo()
	{
		return	m_AgitGuildInfo;
	}

	/// <summary>
	/// Resets first, so only base info, members, applicants and the name are taken from the source;
	/// all other sections end up empty.
	/// </summary>
	public void	SetAgitGuildInfo( cl_GuildInfo _AgitGuildInfo )
	{
		m_AgitGuildInfo.Init();

		m_AgitGuildInfo.AddInfo( _AgitGuildInfo );
	}
}



/// <summary>
/// Flat guild summary for list views. Level and auto-join default to 1 both here and in Init. Each
/// copy moves exactly 20 name characters index by index, so source name arrays need at least 20
/// elements.
/// </summary>
public class cl_GuildListInfo
{
	public long		i64GuildID				= 0;									// 길드ID
	public short	i16Ranking				= 0;									// 순위
	public byte		byGuildLevel			= 1;									// 길드 레벨
	public char[]	strGuildName			= new char[20];							// 길드 이름
	public short	i16GuildMember			= 0;									// 인원
	public long		i64GuildContribute		= 0;									// 현재 기여도
	public long		i64TotalGuildContribute	= 0;									// 누적 기여도
	public byte		byGuildMark				= 0;									// 길드 문양
	public byte		byGuildMarkColor		= 0;									// 길드 문양 색
	public byte		byGuildPattern			= 0;									// 길드 테두리
	public byte		byGuildPatternColor		= 0;									// 길드 테두리 색
	public byte		byGuildOutline			= 0;									// 길드 외곽 테두리
	public byte		byGuildOutlineColor		= 0;									// 길드 외곽 테두리 색
	public byte		byGuildAutoJoin			= 1;									// 길드 자동 가입 On/Off( 0:off / 1:on )

	public cl_GuildListInfo()
	{
	}

	public void Init()
	{
		i64GuildID				= 0;
		i16Ranking				= 0;
		byGuildLevel			= 1;
		// Clears the name buffer in place instead of allocating a new one.
		for( int i=0; i<20; i++ )	strGuildName[i] = '\0';
		i16GuildMember			= 0;
		i64GuildContribute		= 0;
		i64TotalGuildContribute	= 0;
		byGuildMark				= 0;
		byGuildMarkColor		= 0;
		byGuildPattern			= 0;
		byGuildPatternColor		= 0;
		byGuildOutline			= 0;
		byGuildOutlineColor		= 0;
		byGuildAutoJoin			= 1;
	}

	public void AddInfo( cl_GuildListInfo _GuildListInfo )
	{
		i64GuildID				= _GuildListInfo.i64GuildID;
		i16Ranking				= _GuildListInfo.i16Ranking;
		byGuildLevel			= _GuildListInfo.byGuildLevel;
		for( int i=0; i<20; i++ )	strGuildName[i] = _GuildListInfo.strGuildName[i];
		i16GuildMember			= _GuildListInfo.i16GuildMember;
		i64GuildContribute		= _GuildListInfo.i64GuildContribute;
		i64TotalGuildContribute	= _GuildListInfo.i64TotalGuildContribute;
		byGuildMark				= _GuildListInfo.byGuildMark;
		byGuildMarkColor		= _GuildListInfo.byGuildMarkColor;
		byGuildPattern			= _GuildListInfo.byGuildPattern;
		byGuildPatternColor		= _GuildListInfo.byGuildPatternColor;
		byGuildOutline			= _GuildListInfo.byGuildOutline;
		byGuildOutlineColor		= _GuildListInfo.byGuildOutlineColor;
		byGuildAutoJoin			= _GuildListInfo.byGuildAutoJoin;
	}

	/// <summary>
	/// Same copy as the one-argument overload, except the member count comes from the argument.
	/// </summary>
	public void AddInfo( cl_GuildListInfo _GuildListInfo, short _i16GuildMember )
	{
		i64GuildID				= _GuildListInfo.i64GuildID;
		i16Ranking				= _GuildListInfo.i16Ranking;
		byGuildLevel			= _GuildListInfo.byGuildLevel;
		for( int i=0; i<20; i++ )	strGuildName[i] = _GuildListInfo.strGuildName[i];
		i16GuildMember			= _i16GuildMember;
		i64GuildContribute		= _GuildListInfo.i64GuildContribute;
		i64TotalGuildContribute	= _GuildListInfo.i64TotalGuildContribute;
		byGuildMark				= _GuildListInfo.byGuildMark;
		byGuildMarkColor		= _GuildListInfo.byGuildMarkColor;
		byGuildPattern			= _GuildListInfo.byGuildPattern;
		byGuildPatternColor		= _GuildListInfo.byGuildPatternColor;
		byGuildOutline			= _GuildListInfo.byGuildOutline;
		byGuildOutlineColor		= _GuildListInfo.byGuildOutlineColor;
		byGuildAutoJoin			= _GuildListInfo.byGuildAutoJoin;
	}

	/// <summary>
	/// Builds a summary from full base info; the member count is passed in because base info has no
	/// count field used here, for example a value from GetGuildMemberNum.
	/// </summary>
	public void AddInfo( cl_GuildBaseInfo _GuildBaseInfo, short _i16GuildMember )
	{
		i64GuildID				= _GuildBaseInfo.i64GuildID;
		i16Ranking				= _GuildBaseInfo.i16Ranking;
		byGuildLevel			= _GuildBaseInfo.byGuildLevel;
		for( int i=0; i<20; i++ )	strGuildName[i] = _GuildBaseInfo.strGuildName[i];
		i16GuildMember			= _i16GuildMember;
		i64GuildContribute		= _GuildBaseInfo.i64GuildContribute;
		i64TotalGuildContribute	= _GuildBaseInfo.i64TotalGuildContribute;
		byGuildMark				= _GuildBaseInfo.byGuildMark;
		byGuildMarkColor		= _GuildBaseInfo.byGuildMarkColor;
		byGuildPattern			= _GuildBaseInfo.byGuildPattern;
		byGuildPatternColor		= _GuildBaseInfo.byGuildPatternColor;
		byGuildOutline			= _GuildBaseInfo.byGuildOutline;
		byGuildOutlineColor		= _GuildBaseInfo.byGuildOutlineColor;
		byGuildAutoJoin			= _GuildBaseInfo.byGuildAutoJoin;
	}
}
