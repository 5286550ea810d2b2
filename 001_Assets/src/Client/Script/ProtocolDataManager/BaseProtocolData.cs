/*
 * Defines small data records plus one lookup service for attendance events. Most records implement
 * IPoolable: OnAcquire puts every field back to its default, OnRelease is empty, and Set (or Add)
 * copies field by field from another instance of the same type. Fixed-size char arrays for names
 * and keys are reset with COMMON_Type.InItChar and filled with COMMON_Type.CharChar, never by
 * assigning the source array. ATTENDANCE_REWARD holds up to 20 schedule slots, schedule groups
 * keyed by attendance type, and reward groups keyed by attendance index. It answers which schedule
 * applies now for a given type and player level, and which reward belongs to a given day, using
 * COMMON_Type.GetCorrectTimeTicks as its clock.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic; 

using Core.Memory;

namespace Teldetec.COMMON
{
    // 다른사람의 유저 상세 정보
    public class OTHER_USER_DETAIL_DATA : IPoolable
    {
        /// <summary>
        /// Pooled record for another player's profile. OnAcquire and Set must cover the same
        /// fields, so a field added here must also be reset there and copied there, or a recycled
        /// instance keeps a previous player's value.
        /// </summary>
        public long i64TargetUserID = 0;
        /// <summary>
        /// Sized to 21 chars, and strGuildName below to 20. Both arrays are allocated once per
        /// instance and then passed by ref to the COMMON_Type helpers, not replaced by plain
        /// assignment.
        /// </summary>
        public char[] strName = new char[21];
        public long i64LeaderHeroID = 0;
        public long i64GuildID = 0;
        public byte byGuildLevel = 0;
        public byte byGuildMemberGrade = 0;
        public long i64GuildContribute = 0;
        public long i64LastWeekGuildContribute = 0;
        public char[] strGuildName = new char[20];
        public int i32MazeClearFloor = 0;
        public long i64PVPPoint = 0;
        public long i64RaidPoint = 0;
        public byte byGuildClass = 0;

        /// <summary>
        /// Called when the pool hands out an instance. It zeroes every scalar and clears both char
        /// buffers, so a reused object starts out the same as a new one.
        /// </summary>
        public void OnAcquire()
        {
            i64TargetUserID = 0;
            COMMON_Type.InItChar(ref strName);
            i64LeaderHeroID = 0;
            i64GuildID = 0;
            byGuildLevel = 0;
            byGuildMemberGrade = 0;
            i64GuildContribute = 0;
            i64LastWeekGuildContribute = 0;
            COMMON_Type.InItChar(ref strGuildName);
            i32MazeClearFloor = 0;
            i64PVPPoint = 0;
            i64RaidPoint = 0;
            byGuildClass = 0;
        }
        public void OnRelease() { }


        /// <summary>
        /// Overwrites this instance with the argument's values. Scalars are assigned directly. The
        /// two name buffers go through COMMON_Type.CharChar into this object's own arrays, so the
        /// source array itself is not assigned. A null argument throws on the first field access.
        /// </summary>
        public void Set( OTHER_USER_DETAIL_DATA _OtherUserDetailData )
        {
            i64TargetUserID = _OtherUserDetailData.i64TargetUserID;
            COMMON_Type.CharChar( _OtherUserDetailData.strName, ref strName );
            i64LeaderHeroID = _OtherUserDetailData.i64LeaderHeroID;
            i64GuildID = _OtherUserDetailData.i64GuildID;
            byGuildLevel = _OtherUserDetailData.byGuildLevel;
            byGuildMemberGrade = _OtherUserDetailData.byGuildMemberGrade;
            i64GuildContribute = _OtherUserDetailData.i64GuildContribute;
            i64LastWeekGuildContribute = _OtherUserDetailData.i64LastWeekGuildContribute;
            COMMON_Type.CharChar( _OtherUserDetailData.strGuildName, ref strGuildName );
            i32MazeClearFloor = _OtherUserDetailData.i32MazeClearFloor;
            i64PVPPoint = _OtherUserDetailData.i64PVPPoint;
            i64RaidPoint = _OtherUserDetailData.i64RaidPoint;
            byGuildClass = _OtherUserDetailData.byGuildClass;
        }
    }

    // 타락의사원 보상 정보
    public class DEPRAVITY_TEMPLE_DATA : IPoolable
    {        
        /// <summary>
        /// i64StartTime is compared with COMMON_Type.GetCorrectTimeTicks in IsPlay, so it is stored
        /// in the same tick units.
        /// </summary>
        public short i16LastBattleIndex = 0;
        public long i64StartTime = 0;

        public void OnAcquire()
        {
            i16LastBattleIndex = 0;
            i64StartTime = 0;
        }
        public void OnRelease() { }

        /// <summary>
        /// Copies both fields from another instance, in place of the pooled defaults.
        /// </summary>
        public void Set( DEPRAVITY_TEMPLE_DATA _DepravityTempleData )
        {
            i16LastBattleIndex = _DepravityTempleData.i16LastBattleIndex;
            i64StartTime = _DepravityTempleData.i64StartTime;
        }

        // 하루가 지나면 True를 리턴 한다
        public bool IsPlay()
        {
            // Two conditions must both hold for true. The start must lie strictly before the
            // current corrected tick, and it must fall on a different day from the corrected
            // current time. A start later today gives false because it is the same day, and a
            // start in the future gives false at the first check. A start on an earlier day gives
            // true.
            long currentTime = COMMON_Type.GetCorrectTimeTicks();
            if ( i64StartTime < currentTime )
            {
                // 하루가 지났나
                if ( !COMMON_Type.IsSameDay( COMMON_Type.GetCorrectTime(), i64StartTime ) )
                {
                    return true;
                }
            }

            return false;
        }
    }

    // 내가 참여한 채팅방 정보
    public class CHATTING_DATA
    {
        /// <summary>
        /// Unlike most types here, this one is not pooled. It is built with new and holds managed
        /// strings, not char buffers.
        /// </summary>
        public string strName = string.Empty; // 유저 이름
        public string strMessage = string.Empty; // 내용

        public CHATTING_DATA()
        {
            // Repeats the field initializers, so after construction both strings are empty and
            // never null.
            strName = string.Empty;
            strMessage = string.Empty;
        }
    }

    // 출석 보상 가능한 일정 정보
    public class NrTableAttendance_Schedule_Info
    {
        /// <summary>
        /// A value of 0 or less means the slot is unused: ATTENDANCE_REWARD skips such slots and
        /// fills the first of them on insert.
        /// </summary>
        public short i16AttendanceIndex = 0; // 인덱스
        public byte byAttendanceType = 0; // 출석인지 누적 출석인지
        public long i64StartTime = 0; // 출석 시작 일자
        public long i64EndTime = 0; // 출석 종료 일자        
        /// <summary>
        /// Only a value of exactly 1 counts as active in the lookups. Any other value hides the
        /// schedule.
        /// </summary>
        public byte byActive = 0; // 보상이 현재 제공되는 일정인지
        public byte byRepeat = 0; // 반복인지
        /// <summary>
        /// The level range is inclusive at both ends. Level 10 matches min 1 and max 10 but not min
        /// 11.
        /// </summary>
        public short i16MinLevel = 0; // 레벨 제한 최소        
        public short i16MaxLevel = 0; // 레벨 제한 최대

        public NrTableAttendance_Schedule_Info() { }

        /// <summary>
        /// Resets the slot to its unused state, because i16AttendanceIndex drops back to 0.
        /// </summary>
        public void Init()
        {
            i16AttendanceIndex = 0; // 인덱스
            byAttendanceType = 0; // 출석인지 누적 출석인지
            i64StartTime = 0; // 출석 시작 일자
            i64EndTime = 0; // 출석 종료 일자        
            byActive = 0; // 보상이 현재 제공되는 일정인지
            byRepeat = 0; // 반복인지
            i16MinLevel = 0; // 레벨 제한 최소        
            i16MaxLevel = 0; // 레벨 제한 최대
        }

        /// <summary>
        /// Turns text of the form Year&amp;Month&amp;Day&amp;Hour&amp;Minute into DateTime ticks,
        /// with seconds fixed at 0. The literal NONE gives 0. Parts after the fifth are ignored.
        /// Fewer than five parts throws IndexOutOfRangeException, a non-numeric part throws
        /// FormatException, an out-of-range date throws ArgumentOutOfRangeException, and null text
        /// throws before the NONE test.
        /// </summary>
        public long GetDateTimeTicksByString( string strText )
        {
            long i64Ticks = 0;

            if ( strText.Equals( "NONE" ) == false )
            {
                string[] arrstrText = strText.Split( '&' );

                int i32Year = int.Parse( arrstrText[ 0 ] );
                int i32Month = int.Parse( arrstrText[ 1 ] );
                int i32Day = int.Parse( arrstrText[ 2 ] );
                int i32Hour = int.Parse( arrstrText[ 3 ] );
                int i32Minute = int.Parse( arrstrText[ 4 ] );

                System.DateTime dateTime = new System.DateTime( i32Year, i32Month, i32Day, i32Hour, i32Minute, 0 );

                i64Ticks = dateTime.Ticks;
            }

            return i64Ticks;
        }

        /// <summary>
        /// Despite the name, this overwrites all eight fields with the argument's values. It is how
        /// ATTENDANCE_REWARD copies a schedule into one of its preallocated slots.
        /// </summary>
        public void Add( NrTableAttendance_Schedule_Info _AttendanceScheduleInfo )
        {
            i16AttendanceIndex = _AttendanceScheduleInfo.i16AttendanceIndex;
            byAttendanceType = _AttendanceScheduleInfo.byAttendanceType;
            i64StartTime = _AttendanceScheduleInfo.i64StartTime;
            i64EndTime = _AttendanceScheduleInfo.i64EndTime;
            byActive = _AttendanceScheduleInfo.byActive;
            byRepeat = _AttendanceScheduleInfo.byRepeat;
            i16MinLevel = _AttendanceScheduleInfo.i16MinLevel;
            i16MaxLevel = _AttendanceScheduleInfo.i16MaxLevel;
        }
        
    }
    
    // 길드 생성 기여 정보
    public class GUILD_MAKE_SUPPORT_INFO
    {
        /// <summary>
        /// Not pooled. Init and Set are called explicitly, and strName is a managed string that Set
        /// shares with the source by reference.
        /// </summary>
        public string strName = string.Empty;
        public long i64WorkLoad;
        public long i64UserID;

        public GUILD_MAKE_SUPPORT_INFO() { }

        public void Init()
        {
            strName = string.Empty;
            i64WorkLoad = 0;
            i64UserID = 0;
        }

        public void Set( GUILD_MAKE_SUPPORT_INFO _GuildMakeSupportInfo )
        {
            strName = _GuildMakeSupportInfo.strName;
            i64WorkLoad = _GuildMakeSupportInfo.i64WorkLoad;
            i64UserID = _GuildMakeSupportInfo.i64UserID;
        }
    }

    // 패키지 구매 정보
    public class PACKAGE_BUY_INFO : IPoolable
    {
        /// <summary>
        /// Pooled purchase record. OnAcquire zeroes both fields and Set copies both.
        /// </summary>
        public int i32Package_SellGroupID;
        public short i16BuyCount;

        public PACKAGE_BUY_INFO() { }

        public void OnAcquire()
        {
            i32Package_SellGroupID = 0;
            i16BuyCount = 0;
        }
        public void OnRelease() { }

        public void Set( PACKAGE_BUY_INFO info )
        {
            i32Package_SellGroupID = info.i32Package_SellGroupID;
            i16BuyCount = info.i16BuyCount;
        }
    }

    // 패키 정보
    public class PACKAGE_TYPE_INFO : IPoolable
    {
        /// <summary>
        /// OnAcquire resets this type field to 3 rather than 0. Code that tests for a fresh or
        /// empty instance must expect 3 here.
        /// </summary>
        public short i16PackageType;
        public int i32NowPackageID;
        public int i32NextPackageID;
        public long i64StartDate;
        public long i64EndDate;
        public long i64LastGetInfo;
        public PACKAGE_TYPE_INFO() { }

        #region IPoolable Members
        /// <summary>
        /// Every other field returns to 0. The package type is set to 3 as described on the field.
        /// </summary>
        public void OnAcquire()
        {
            i16PackageType = 3;
            i32NowPackageID = 0;
            i32NextPackageID = 0;
            i64StartDate = 0;
            i64EndDate = 0;
            i64LastGetInfo = 0;
        }
        public void OnRelease() { }
        #endregion

        /// <summary>
        /// Copies all six fields, including i64LastGetInfo, from the given instance.
        /// </summary>
        public void Set( PACKAGE_TYPE_INFO info )
        {
            i16PackageType = info.i16PackageType;
            i32NowPackageID = info.i32NowPackageID;
            i32NextPackageID = info.i32NextPackageID;
            i64StartDate = info.i64StartDate;
            i64EndDate = info.i64EndDate;
            i64LastGetInfo = info.i64LastGetInfo;
        }
    }

    // 길드 기여도 정보 ( 길드 )
    public class GUILD_BASE_CONTRIBUTE_INFO : IPoolable
    {
        /// <summary>
        /// Pooled per-guild contribution totals. Set copies all three values.
        /// </summary>
        public long GuildID;
        public long GuildContribute;
        public long TotalContribute;

        public GUILD_BASE_CONTRIBUTE_INFO() { }

        #region IPoolable Members
        public void OnAcquire()
        {
            GuildID = 0;
            GuildContribute = 0;
            TotalContribute = 0;
        }
        public void OnRelease() { }
        #endregion

        public void Set( GUILD_BASE_CONTRIBUTE_INFO data )
        {
            GuildID = data.GuildID;
            GuildContribute = data.GuildContribute;
            TotalContribute = data.TotalContribute;
        }
    }

    // 길드 기여도 정보 ( 유저 )
    public class GUILD_MEMBER_CONTRIBUTE_INFO : IPoolable
    {
        /// <summary>
        /// Pooled per-member contribution record. It has the same reset/copy pattern as the
        /// guild-level version, with the user and member class added.
        /// </summary>
        public long GuildID;
        public long UserID;
        public long GuildContribute;
        public long TotalContribute;
        public long LastWeekContribute;
        public byte MemberClass;
        public GUILD_MEMBER_CONTRIBUTE_INFO() { }

        #region IPoolable Members
        public void OnAcquire()
        {
            GuildID = 0;
            UserID = 0;
            GuildContribute = 0;
            TotalContribute = 0;
            LastWeekContribute = 0;
            MemberClass = 0;
        }
        public void OnRelease() { }
        #endregion

        public void Set( GUILD_MEMBER_CONTRIBUTE_INFO data )
        {
            GuildID = data.GuildID;
            UserID = data.UserID;
            GuildContribute = data.GuildContribute;
            TotalContribute = data.TotalContribute;
            LastWeekContribute = data.LastWeekContribute;
            MemberClass = data.MemberClass;
        }
    }

	// server Group 정보
	public class SERVER_GROUP : IPoolable
	{
		/// <summary>
		/// ServerName is a 31-char buffer. It is cleared on acquire and filled through CharChar in
		/// Set.
		/// </summary>
		public short ServerGROUPID;
		public char GroupType;
		public char[] ServerName = new char[31];
		public SERVER_GROUP() { }

		#region IPoolable Members
		public void OnAcquire()
		{
			ServerGROUPID = 0;
			// GroupType is a char, so its reset value is the null character and not a digit.
			GroupType = '\0';
			COMMON_Type.InItChar( ref ServerName );
		}
		public void OnRelease() { }
		#endregion

		public void Set( SERVER_GROUP data )
		{
			ServerGROUPID = data.ServerGROUPID;
			GroupType = data.GroupType;
			COMMON_Type.CharChar( data.ServerName, ref ServerName );
		}
	}
    
    // APK 스토어 키 정보
    public class APK_KEY_DATA : IPoolable
    {
        /// <summary>
        /// Pooled record with a 128-char key buffer. Set copies the type, the version float and the
        /// buffer contents.
        /// </summary>
        public int Type;
        public float fVersion;
        public char[] APK_KEY = new char[128];
        public APK_KEY_DATA() { }

        public void OnAcquire()
        {
            Type = 0;
            fVersion = 0f;
            COMMON_Type.InItChar( ref APK_KEY );
        }
        public void OnRelease() { }

        public void Set( APK_KEY_DATA data )
        {
            Type = data.Type;
            fVersion = data.fVersion;
            COMMON_Type.CharChar( data.APK_KEY, ref APK_KEY );
        }
    }

    // 길드 멤버 체인지 정보
    public class GUILD_MEMBER_CHANGE_INFO : IPoolable
    {
        /// <summary>
        /// WID and CHID are copied as they stand by Set and reset to 0 by OnAcquire.
        /// </summary>
        public long i64GuildID;
        public long i64UserID;
        public int WID;
        public int CHID;
        public long i64LoginDate;

        /// <summary>
        /// These three default to 1 and byLeaderRarity to 0. OnAcquire restores the same values, so
        /// a freshly constructed instance and a recycled one agree.
        /// </summary>
        public byte byLeaderGrade = 1;
        public short i16LeaderLevel = 1;
        public int i32CharKind = 1;

        public byte byLeaderRarity = 0;

        public GUILD_MEMBER_CHANGE_INFO()
        {
        }

        public void OnAcquire()
        {
            WID = 0;
            CHID = 0;
            i64GuildID = 0;
            i64UserID = 0;
            i64LoginDate = 0;

            byLeaderGrade = 1;
            i16LeaderLevel = 1;
            i32CharKind = 1;

            byLeaderRarity = 0;
        }
        public void OnRelease()
        {
        }

        /// <summary>
        /// Copies all nine fields. The assignment order has no effect because the fields do not
        /// depend on each other.
        /// </summary>
        public void Set( GUILD_MEMBER_CHANGE_INFO _GuildMemberChangeInfo )
        {
            WID = _GuildMemberChangeInfo.WID;
            CHID = _GuildMemberChangeInfo.CHID;
            i64GuildID = _GuildMemberChangeInfo.i64GuildID;
            i64UserID = _GuildMemberChangeInfo.i64UserID;
            i64LoginDate = _GuildMemberChangeInfo.i64LoginDate;

            byLeaderGrade = _GuildMemberChangeInfo.byLeaderGrade;
            byLeaderRarity = _GuildMemberChangeInfo.byLeaderRarity;
            i16LeaderLevel = _GuildMemberChangeInfo.i16LeaderLevel;
            i32CharKind = _GuildMemberChangeInfo.i32CharKind;
        }
    }

    // 출석체크 이벤트에 대한 보상 정보   
    public class ATTENDANCE_REWARD_INFO : IPoolable
    {
        /// <summary>
        /// Rewards for one schedule share this index. ATTENDANCE_REWARD_INFO_GROUP collects them
        /// and looks them up by byDay.
        /// </summary>
        public short i16AttendanceIndex;  // 출석체크 테이블 일련번호
        public byte byAttendanceType;     // 출석 종류 ( 0 : 기간별 출석 / 1 : 일별 출석 ) 
        public byte byDay;        // 일차
        public int i32RewardItemUnique;
        public long i64RewardItemNum;
        public char[] strIconName = new char[20];

        public byte byRewardType;   //보상 타입 (0.아이템, 1.환장, 2.골드)
        public int i32RewardExplain;   //보상설명

        public int i32RewardHeroUnique;   // 보상 용병     

        public ATTENDANCE_REWARD_INFO() { }

        #region IPoolable Members
        /// <summary>
        /// This type has no Set, so callers fill the fields directly after acquiring an instance.
        /// OnAcquire zeroes everything and clears the icon buffer.
        /// </summary>
        public void OnAcquire()
        {
            i16AttendanceIndex = 0;
            byAttendanceType = 0;
            byDay = 0;
            i32RewardItemUnique = 0;
            i64RewardItemNum = 0;
            COMMON_Type.InItChar( ref strIconName );
            byRewardType = 0;
            i32RewardExplain = 0;
            i32RewardHeroUnique = 0;
        }
        public void OnRelease() { }
        #endregion
    }

    // 일자 정보 그룹
    public class ATTENDANCE_REWARD_INFO_GROUP
    {
        /// <summary>
        /// Holds the rewards of one attendance index in insertion order. Duplicates are not
        /// filtered out.
        /// </summary>
        List<ATTENDANCE_REWARD_INFO> m_ListAttendance_Reward = new List<ATTENDANCE_REWARD_INFO>();
        
        public ATTENDANCE_REWARD_INFO_GROUP() { }

        public void Add( ATTENDANCE_REWARD_INFO _Attendance_Reward )
        {
            m_ListAttendance_Reward.Add( _Attendance_Reward );
        }

        /// <summary>
        /// Linear search that returns the first entry whose byDay equals the argument, or null if
        /// none matches. If two entries share a day, the one added earlier wins.
        /// </summary>
        public ATTENDANCE_REWARD_INFO GetAttendance_Reward( byte byDay )
        {
            for ( int i = 0 ; i < m_ListAttendance_Reward.Count ; i++ )
            {
                if ( m_ListAttendance_Reward[ i ].byDay != byDay )
                {
                    continue;
                }

                return m_ListAttendance_Reward[ i ];
            }

            return null;
        }

        /// <summary>
        /// Returns the number of stored entries, not the largest byDay value. This equals the last
        /// day only when each day from 1 upward appears exactly once. The byte cast wraps above
        /// 255, so 256 entries would give 0.
        /// </summary>
        public byte GetAttendance_MaxRewardDay()
        {
            return ( byte )m_ListAttendance_Reward.Count;
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by the caller show up in later
        /// lookups.
        /// </summary>
        public List<ATTENDANCE_REWARD_INFO> GetListAttendance_Reward()
        {
            return m_ListAttendance_Reward;
        }
    }

    // 출석체크 이벤트에 보상가능한 출석체크 일정 정보
    public class Attendance_Schedule_Info_Group
    {
        /// <summary>
        /// Holds the schedules of one attendance type in the order they were added. Entries are the
        /// caller's instances, not copies.
        /// </summary>
        List<NrTableAttendance_Schedule_Info> m_ListAttendanceScheduleInfo = new List<NrTableAttendance_Schedule_Info>();

        public Attendance_Schedule_Info_Group() { }

        public void Add( NrTableAttendance_Schedule_Info _Attendance_Schedule_Info )
        {
            m_ListAttendanceScheduleInfo.Add( _Attendance_Schedule_Info );
        }

        /// <summary>
        /// Returns the first schedule that is active, whose window contains the given tick, and
        /// whose level range contains the level. Both bounds are inclusive: with start 100 and end
        /// 200, the ticks 100 and 200 match but 201 does not. Unlike the slot scans in
        /// ATTENDANCE_REWARD, this does not require a positive index. Returns null when nothing
        /// matches.
        /// </summary>
        public NrTableAttendance_Schedule_Info GetNextAttendanceScheduleInfo( long i64NowTimeTicks, short i16Level )
        {
            for ( int i = 0 ; i < m_ListAttendanceScheduleInfo.Count ; i++ )
            {
                if ( m_ListAttendanceScheduleInfo[ i ].byActive != 1 )
                {
                    continue;
                }

                if ( m_ListAttendanceScheduleInfo[ i ].i64StartTime > i64NowTimeTicks || m_ListAttendanceScheduleInfo[ i ].i64EndTime < i64NowTimeTicks )
                {
                    continue;
                }

                if ( m_ListAttendanceScheduleInfo[ i ].i16MinLevel > i16Level || m_ListAttendanceScheduleInfo[ i ].i16MaxLevel < i16Level )
                {
                    continue;
                }

                return m_ListAttendanceScheduleInfo[ i ];
            }

            return null;
        }
    }

    // 출석체크 이벤트에 대한 것
    public class ATTENDANCE_REWARD
    {
        /// <summary>
        /// Fixed pool of 20 schedule slots. They are allocated once in the constructor and later
        /// reset or overwritten, never replaced.
        /// </summary>
        private NrTableAttendance_Schedule_Info[] m_Attendance_Schedule_Info = new NrTableAttendance_Schedule_Info[ 20 ];
        /// <summary>
        /// Groups schedules by byAttendanceType for GetNextAttendanceScheduleInfo. These entries
        /// are the objects passed to AddAttendanceScheduleInfo, whereas the slot array holds
        /// copies.
        /// </summary>
        private Dictionary<byte, Attendance_Schedule_Info_Group> m_DicAttendanceScheduleInfoGroup = new Dictionary<byte, Attendance_Schedule_Info_Group>();

        /// <summary>
        /// Every reward ever added, in insertion order. It is cleared by Init alongside the keyed
        /// groups.
        /// </summary>
        private List<ATTENDANCE_REWARD_INFO> m_ListAttendanceRewardInfo = new List<ATTENDANCE_REWARD_INFO>();
        /// <summary>
        /// Reward groups keyed by attendance index. It is filled by AddAttendanceRewardInfo and
        /// read by the reward and max-day getters.
        /// </summary>
        private Dictionary<short, ATTENDANCE_REWARD_INFO_GROUP> m_DicAttendance_Reward = new Dictionary<short, ATTENDANCE_REWARD_INFO_GROUP>();

        public ATTENDANCE_REWARD()
        {
            // Each slot must be non-null because every scan reads fields from all 20 slots without
            // a null check.
            for ( int i = 0 ; i < 20 ; i++ )
            {
                m_Attendance_Schedule_Info[ i ] = new NrTableAttendance_Schedule_Info();
            }
        }

        // 초기화
        public void Init()
        {
            // Resets the existing slot objects in place instead of allocating new ones, then
            // clears the three collections. Afterwards every lookup returns null, false or 0 until
            // data is added again.
            for ( int i = 0 ; i < 20 ; i++ )
            {
                m_Attendance_Schedule_Info[ i ].Init();
            }
            m_DicAttendanceScheduleInfoGroup.Clear();

            m_ListAttendanceRewardInfo.Clear();
            m_DicAttendance_Reward.Clear();
        }

        // 출석 일정인지 여부 확인
        public bool IsAttendanceSchedule( byte byType, short i16Level )
        {
            // Reads the corrected clock once, so all 20 slots are tested against the same instant.
            long i64CurruentTime = COMMON_Type.GetCorrectTimeTicks();

            // A slot counts only if it is in use, active, of the requested type, inside its time
            // window (inclusive) and inside its level range (inclusive). The first slot passing
            // all five checks gives true.
            for ( int i = 0 ; i < 20 ; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex <= 0 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byActive != 1 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byAttendanceType != byType )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i64StartTime > i64CurruentTime || m_Attendance_Schedule_Info[ i ].i64EndTime < i64CurruentTime )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16MinLevel > i16Level || m_Attendance_Schedule_Info[ i ].i16MaxLevel < i16Level )
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        // 출석 일정 추가
        public void AddAttendanceScheduleInfo( NrTableAttendance_Schedule_Info _AttendanceScheduleInfo )
        {
            // Copies the schedule into the first slot whose index is 0 or less. The copy marks the
            // slot as taken only if the incoming index is positive. When all 20 slots are taken,
            // nothing is written to the array, but the schedule is still added to its type group
            // below.
            for ( int i = 0 ; i < 20 ; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex > 0 )
                {
                    continue;
                }

                m_Attendance_Schedule_Info[ i ].Add( _AttendanceScheduleInfo );
                break;
            }

            // The group for a type is created on first use, so later schedules of the same type
            // share one group.
            if ( !m_DicAttendanceScheduleInfoGroup.ContainsKey( _AttendanceScheduleInfo.byAttendanceType ) )
            {
                Attendance_Schedule_Info_Group attendanceScheduleInfoGroup = new Attendance_Schedule_Info_Group();
                m_DicAttendanceScheduleInfoGroup.Add( _AttendanceScheduleInfo.byAttendanceType, attendanceScheduleInfoGroup );
            }

            m_DicAttendanceScheduleInfoGroup[ _AttendanceScheduleInfo.byAttendanceType ].Add( _AttendanceScheduleInfo );
        }

        // 출석체크 일정 추가
        public void AddAttendanceRewardInfo( ATTENDANCE_REWARD_INFO _AttendanceRewardInfo )
        {            
            // Same lazy creation by attendance index. The reward is then appended to its group and
            // to the flat list, so both collections receive the same instance.
            if ( !m_DicAttendance_Reward.ContainsKey( _AttendanceRewardInfo.i16AttendanceIndex ) )
            {
                ATTENDANCE_REWARD_INFO_GROUP Attendance_Reward_Group = new ATTENDANCE_REWARD_INFO_GROUP();
                m_DicAttendance_Reward.Add( _AttendanceRewardInfo.i16AttendanceIndex, Attendance_Reward_Group );
            }
            m_DicAttendance_Reward[ _AttendanceRewardInfo.i16AttendanceIndex ].Add( _AttendanceRewardInfo );

            m_ListAttendanceRewardInfo.Add( _AttendanceRewardInfo );
        }

        // 출석 일정 정보 얻어오기
        public NrTableAttendance_Schedule_Info GetAttendanceSchedule( byte byType, short i16Level )
        {
            // Uses the same filter as IsAttendanceSchedule but returns the matching slot, which is
            // the stored copy, or null.
            long i64CurruentTime = COMMON_Type.GetCorrectTimeTicks();

            for ( int i = 0 ; i < 20 ; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex <= 0 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byActive != 1 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byAttendanceType != byType )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i64StartTime > i64CurruentTime || m_Attendance_Schedule_Info[ i ].i64EndTime < i64CurruentTime )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16MinLevel > i16Level || m_Attendance_Schedule_Info[ i ].i16MaxLevel < i16Level )
                {
                    continue;
                }

                return m_Attendance_Schedule_Info[ i ];
            }

            return null;
        }

        // 출석 일정 정보 얻어오기
        public NrTableAttendance_Schedule_Info GetNextAttendanceScheduleInfo( byte byAttendanceType, long i64NowTimeTicks, short i16Level )
        {
            // Looks up the type group and delegates to it. An unknown type gives null instead of
            // throwing KeyNotFoundException. The result comes from the group's caller-owned
            // objects, not from the slot array.
            if ( !m_DicAttendanceScheduleInfoGroup.ContainsKey( byAttendanceType ) )
            {
                return null;
            }

            return m_DicAttendanceScheduleInfoGroup[ byAttendanceType ].GetNextAttendanceScheduleInfo( i64NowTimeTicks, i16Level );
        }

        /// <summary>
        /// Returns the live reward list for the index, or null if no reward was ever added under
        /// it.
        /// </summary>
        public List<ATTENDANCE_REWARD_INFO> GetListAttendance_Reward( short i16AttendanceIndex )
        {
            if ( !m_DicAttendance_Reward.ContainsKey( i16AttendanceIndex ) )
            {
                return null;
            }

            return m_DicAttendance_Reward[ i16AttendanceIndex ].GetListAttendance_Reward();
        }

        /// <summary>
        /// Returns the reward for the index and day. A missing index and a missing day both give
        /// null.
        /// </summary>
        public ATTENDANCE_REWARD_INFO GetAttendance_Reward( short i16AttendanceIndex, byte byDay )
        {
            if ( !m_DicAttendance_Reward.ContainsKey( i16AttendanceIndex ) )
            {
                return null;
            }

            return m_DicAttendance_Reward[ i16AttendanceIndex ].GetAttendance_Reward( byDay );
        }

        /// <summary>
        /// Gives 0 for an unknown index. Otherwise it returns the group's entry count, as described
        /// on ATTENDANCE_REWARD_INFO_GROUP.
        /// </summary>
        public byte GetAttendance_MaxRewardDay( short i16AttendanceIndex )
        {
            if ( !m_DicAttendance_Reward.ContainsKey( i16AttendanceIndex ) )
            {
                return 0;
            }

            return m_DicAttendance_Reward[ i16AttendanceIndex ].GetAttendance_MaxRewardDay();
        }

        public byte GetAttendance_MaxRewardDayByType( byte byAttendanceType, short i16Level )
        {
            // Finds the schedule that applies now for this type and level, then counts its
            // rewards. It returns 0 when no schedule applies or none of its rewards were added.
            long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

            NrTableAttendance_Schedule_Info NowScheduleInfo = GetNextAttendanceScheduleInfo( byAttendanceType, i64NowTimeTicks, i16Level );

            if ( NowScheduleInfo == null )
            {
                return 0;
            }

            return GetAttendance_MaxRewardDay( NowScheduleInfo.i16AttendanceIndex );
        }

        public bool IsLastDay( byte byAttendanceType, byte byDay, short i16Level )
        {
            // True only when byDay equals the reward count of the schedule that applies now. For
            // example, with 7 rewards, day 7 gives true and day 6 gives false. No applicable
            // schedule, or a count of 0, gives false.
            long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

            NrTableAttendance_Schedule_Info NowScheduleInfo = GetNextAttendanceScheduleInfo( byAttendanceType, i64NowTimeTicks, i16Level );

            if ( NowScheduleInfo == null )
            {
                return false;
            }

            int i32MaxRewardDay = GetAttendance_MaxRewardDay( NowScheduleInfo.i16AttendanceIndex );
            if ( i32MaxRewardDay <= 0 )
            {
                return false;
            }
            
            if ( byDay == i32MaxRewardDay )
            {
                return true;
            }

            
            return false;
        }

        /// <summary>
        /// Slot scan for one specific index that also checks active, time window and level range.
        /// The other two overloads below drop the time check, and then the level check.
        /// </summary>
        public NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo( short i16AttendanceIndex, long i64NowTimeTicks, short i16Level )
        {
            for ( int i = 0 ; i < 20 ; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex <= 0 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex != i16AttendanceIndex )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byActive != 1 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i64StartTime > i64NowTimeTicks || m_Attendance_Schedule_Info[ i ].i64EndTime < i64NowTimeTicks )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16MinLevel > i16Level || m_Attendance_Schedule_Info[ i ].i16MaxLevel < i16Level )
                {
                    continue;
                }

                return m_Attendance_Schedule_Info[ i ];
            }

            return null;
        }

        // AttendanceScheduleInfo얻어오기
        public NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo( short i16AttendanceIndex, short i16Level )
        {
            // Like the overload above, but ignores the time window, so a schedule that has ended
            // or not yet started is still returned if it is active and the level fits.
            for ( int i = 0; i < 20; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex <= 0 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex != i16AttendanceIndex )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byActive != 1 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16MinLevel > i16Level || m_Attendance_Schedule_Info[ i ].i16MaxLevel < i16Level )
                {
                    continue;
                }

                return m_Attendance_Schedule_Info[ i ];
            }

            return null;
        }

        // AttendanceScheduleInfo얻어오기
        public NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo(short i16AttendanceIndex )
        {
            // Loosest lookup: any active slot holding this index, whatever the current time or the
            // player's level.
            for ( int i = 0 ; i < 20 ; i++ )
            {
                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex <= 0 )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].i16AttendanceIndex != i16AttendanceIndex )
                {
                    continue;
                }

                if ( m_Attendance_Schedule_Info[ i ].byActive != 1 )
                {
                    continue;
                }

                return m_Attendance_Schedule_Info[ i ];
            }

            return null;
        }


    }

    // 상자 열기 아이템 쇼를 위한 구조체
    public class PACK_ITEM_SHOW_DATA_INFO : IPoolable
    {
        /// <summary>
        /// Pooled item entry. It can be filled from separate values through Add or from another
        /// instance through Set.
        /// </summary>
        public int i32ItemUnique;
        public long i64ItemNum;
        public byte byItemRank;
        public byte byItemGrade;

        /// <summary>
        /// The constructor sets the same zero values that OnAcquire sets, so construction and pool
        /// reuse start from the same state.
        /// </summary>
        public PACK_ITEM_SHOW_DATA_INFO()
        {
            i32ItemUnique = 0;
            i64ItemNum = 0;
            byItemRank = 0;
            byItemGrade = 0;
        }

        /// <summary>
        /// Overwrites all four fields with the given values, in spite of the name.
        /// </summary>
        public void Add( int _i32ItemUnique, long _i64ItemNum, byte _byItemRank, byte _byItemGrade )
        {
            i32ItemUnique = _i32ItemUnique;
            i64ItemNum = _i64ItemNum;
            byItemRank = _byItemRank;
            byItemGrade = _byItemGrade;
        }

        public void Set( PACK_ITEM_SHOW_DATA_INFO _PackItemShowDataInfo )
        {
            i32ItemUnique = _PackItemShowDataInfo.i32ItemUnique;
            i64ItemNum = _PackItemShowDataInfo.i64ItemNum;
            byItemRank = _PackItemShowDataInfo.byItemRank;
            byItemGrade = _PackItemShowDataInfo.byItemGrade;
        }

        #region IPoolable Members

        public void OnAcquire()
        {
            i32ItemUnique = 0;
            i64ItemNum = 0;
            byItemRank = 0;
            byItemGrade = 0;
        }

        public void OnRelease()
        {
        }

        #endregion
    }

    // 비밀 상점 아이템 정보
    public class USER_SECRET_STORE_ITEM : IPoolable
    {
        /// <summary>
        /// ListIndex and StoreCostType reset to -1 rather than 0. The other four fields reset to 0,
        /// with byIsBuy at 0 for not bought.
        /// </summary>
        public int ListIndex = -1; // 아이템 인덱스
        public int StoreIndex; // 비밀아이템 인덱스 
        public int StoreDisIndex; // 할인목록 인덱스 
        public int StoreCostType = -1; // 비밀비용 - 자스민, 진주
        public int StoreDis; // 할인비율 
        public byte byIsBuy; // 구매 여부 - 0:미구매 1:구매 

        #region COMMON
        public void OnAcquire()
        {
            ListIndex = -1;
            StoreIndex = 0;
            StoreDisIndex =  0;
            StoreCostType = -1;
            StoreDis = 0;
            byIsBuy = 0;
        }
        public void OnRelease() { }
        #endregion

        /// <summary>
        /// Copies all six fields, including the -1 defaults if the source still holds them.
        /// </summary>
        public void Set( USER_SECRET_STORE_ITEM _DATA )
        {
            ListIndex = _DATA.ListIndex;
            StoreIndex = _DATA.StoreIndex;
            StoreDisIndex = _DATA.StoreDisIndex;
            StoreCostType = _DATA.StoreCostType;
            StoreDis = _DATA.StoreDis;
            byIsBuy = _DATA.byIsBuy;
        }
    }
    
    // 비밀 상점
    public class USER_SECRET_STORE : IPoolable
    {
        /// <summary>
        /// Eight item slots are allocated in the constructor and reused. OnAcquire and Set touch
        /// them in place and never replace the array or its elements.
        /// </summary>
        public USER_SECRET_STORE_ITEM[] STORE_ITEM_DATA = new USER_SECRET_STORE_ITEM[ 8 ]; // 아이템 리스트
        public int RenewalCount; // 갱신 가능 수
        public long CntRenewalTimeTick; // 갱신(카운트) 시간 - 앱서버 초기화때 갱신용
        public long ItemListRenewalTime; // 리스트 갱신 시간 - 리셋타임 넘으면 자동리스트 갱신

        /// <summary>
        /// The fixed count of 8 appears here and in OnAcquire and Set. Changing the array size
        /// means changing all three loops.
        /// </summary>
        public USER_SECRET_STORE()
        {
            for ( int i = 0; i < 8; i++ )
            {
                STORE_ITEM_DATA[ i ] = new USER_SECRET_STORE_ITEM();
            }
        }

        #region COMMON
        /// <summary>
        /// Resets the three counters and then each of the eight items through its own OnAcquire, so
        /// every item returns to ListIndex -1 and StoreCostType -1.
        /// </summary>
        public void OnAcquire()
        {
            RenewalCount = 0;
            CntRenewalTimeTick = 0;
            ItemListRenewalTime = 0;
            for ( int i = 0; i < 8; i++ )
            {
                STORE_ITEM_DATA[ i ].OnAcquire();
            }
        }
        public void OnRelease() { }
        #endregion

        /// <summary>
        /// Copies the counters, then copies each source item into the matching local item. The
        /// source must hold eight non-null items, otherwise this throws partway through and leaves
        /// this object partly updated.
        /// </summary>
        public void Set( USER_SECRET_STORE _DATA )
        {
            RenewalCount = _DATA.RenewalCount;
            CntRenewalTimeTick = _DATA.CntRenewalTimeTick;
            ItemListRenewalTime = _DATA.ItemListRenewalTime;

            for ( int i = 0; i < 8; i++ )
            {
                STORE_ITEM_DATA[ i ].Set( _DATA.STORE_ITEM_DATA[i] );
            }
        }
    }

    // 길드 초대 한 유저의 정보
    public class GUILD_INVITE_USER_DATA
    {
        /// <summary>
        /// Not pooled. Init clears it and Set copies from another instance, including the 21-char
        /// name buffer.
        /// </summary>
        public long i64UserID;
        public long i64LastConndecTime;
        public short i16Level;
        public int i32CharKind;
        public int i32FightPower;
        public byte byLeaderGrade;
        public byte byLeaderRarity;
        public long i64GuildID;
        public char[] strName = new char[21];

        public GUILD_INVITE_USER_DATA() { }
        /// <summary>
        /// Resets every field, including byLeaderRarity, which is assigned after i64GuildID here.
        /// The order does not matter.
        /// </summary>
        public void Init()
        {
            i64UserID = 0;
            i64LastConndecTime = 0;
            i16Level = 0;
            i32CharKind = 0;
            i32FightPower = 0;
            byLeaderGrade = 0;
            i64GuildID = 0;
            byLeaderRarity = 0;
            COMMON_Type.InItChar( ref strName );
        }

        /// <summary>
        /// Copies all nine fields. The name goes through CharChar into this instance's own buffer.
        /// </summary>
        public void Set( GUILD_INVITE_USER_DATA _GuildInviteUserData )
        {
            i64UserID = _GuildInviteUserData.i64UserID;
            i64LastConndecTime = _GuildInviteUserData.i64LastConndecTime;
            i16Level = _GuildInviteUserData.i16Level;
            i32CharKind = _GuildInviteUserData.i32CharKind;
            i32FightPower = _GuildInviteUserData.i32FightPower;
            byLeaderGrade = _GuildInviteUserData.byLeaderGrade;
            byLeaderRarity = _GuildInviteUserData.byLeaderRarity;
            i64GuildID = _GuildInviteUserData.i64GuildID;
            COMMON_Type.CharChar( _GuildInviteUserData.strName, ref strName );
        }
    }
    
    // 레이드 횟수 정보
    public class UserDayRaidData : IPoolable
    {
        /// <summary>
        /// Pooled raid counter record. All three fields reset to 0 and Set copies them as they are.
        /// </summary>
        public int DayRaidNum;
        public long DayRaidUpdateTime;
        public int AddChargeCnt;

        public UserDayRaidData() { }

        public void Set( UserDayRaidData Data )
        {
            DayRaidNum = Data.DayRaidNum;
            DayRaidUpdateTime = Data.DayRaidUpdateTime;
            AddChargeCnt = Data.AddChargeCnt;
        }


        #region IPoolable Members

        public void OnAcquire()
        {
            DayRaidNum = 0;
            DayRaidUpdateTime = 0;
            AddChargeCnt = 0;
        }

        public void OnRelease()
        {
        }

        #endregion
    }

    // 챌린지 친구 초대패킷에 사용할 버퍼
    public class INVITE_USER_INFO
    {
        /// <summary>
        /// Not pooled. Its level defaults to 1 both at construction and in Init, while the other
        /// fields go to 0 and the name buffer is cleared.
        /// </summary>
        public long i64UserID = 0;
        public char[] strName = new char[21];
        public short i16Level = 1;
        public int i32CharKind = 0;
        public short i16CommunityType;

        public INVITE_USER_INFO() { }

        /// <summary>
        /// i16CommunityType has no initializer, so it is 0 after construction as well as after
        /// Init.
        /// </summary>
        public void Init()
        {
            i64UserID = 0;
            COMMON_Type.InItChar( ref strName );
            i16Level = 1;
            i32CharKind = 0;
            i16CommunityType = 0;
        }
    }

    // 용병 획득 노티를 위한 구조체
    public class HERO_GET_SHOW_DATA
    {
        /// <summary>
        /// Level defaults to 1 and i64LogIndex to -1, both at construction and in Init. Code
        /// reading this record should treat -1 as the unset log index.
        /// </summary>
        public int i32CharKind;
        public short i16Level = 1;
        public int i32Potential;
        public long i64LogIndex = -1;

        public HERO_GET_SHOW_DATA() { }

        public void Init()
        {
            i32CharKind = 0;
            i16Level = 1;
            i32Potential = 0;
            i64LogIndex = -1;
        }

        /// <summary>
        /// Copies all four fields from another instance, including a -1 log index.
        /// </summary>
        public void Set( HERO_GET_SHOW_DATA _HeroGetShowData )
        {
            i32CharKind = _HeroGetShowData.i32CharKind;
            i16Level = _HeroGetShowData.i16Level;
            i32Potential = _HeroGetShowData.i32Potential;
            i64LogIndex = _HeroGetShowData.i64LogIndex;
        }
    }

    // 타락의 사원 기본 정보
    public class NEW_DEPRAVITY_TEMPLE_BASE : IPoolable
    {
        /// <summary>
        /// Pooled record whose defaults all live in Init. OnAcquire simply calls Init, so adding a
        /// field requires resetting it only there.
        /// </summary>
        public int LastArea;
        public int LastStage;
        public long WeekReSetTime;
        public long DayReSetTime;
        public byte byIsDayRewardCheck;
        public byte byIsWeekRewardCheck;
        public short DayReSetCnt;
        public NEW_DEPRAVITY_TEMPLE_BASE() { }
        /// <summary>
        /// byIsDayRewardCheck starts at 2 while the other flag and counters start at 0. This
        /// differs from the field's implicit value of 0 before Init runs.
        /// </summary>
        public void Init()
        {
            LastArea = 0;
            LastStage = 0;
            WeekReSetTime = 0;
            DayReSetTime = 0;
            byIsDayRewardCheck = 2;
            byIsWeekRewardCheck = 0;
            DayReSetCnt = 0;
        }

        #region IPoolable Members

        public void OnAcquire()
        {
            Init();
        }

        public void OnRelease()
        {

        }

        #endregion

        /// <summary>
        /// Overwrites all seven fields from the given instance, like Set in the other types.
        /// </summary>
        public void Add(NEW_DEPRAVITY_TEMPLE_BASE Data)
        {
            LastArea = Data.LastArea;
            LastStage = Data.LastStage;
            WeekReSetTime = Data.WeekReSetTime;
            DayReSetTime = Data.DayReSetTime;
            byIsDayRewardCheck = Data.byIsDayRewardCheck;
            byIsWeekRewardCheck = Data.byIsWeekRewardCheck;
            DayReSetCnt = Data.DayReSetCnt;
        }
    }

}
