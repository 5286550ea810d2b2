using System;
using UnityEngine;
using PROTOCOL;
using MelreLix;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using foundation;

#if UNITY_ANDROID
using NDJSON;
using static DocumentHelper;
#endif
using ID = PROTOCOL.GAME.ID;


/// <summary>
/// 캐릭터별 개인 데이터
/// </summary>
/// <remarks>
/// 개인데이터 중에서 서버에서 관리하지 않고(혹은 서버에서는 관리하지만 거의 업데이트 되지 않는 데이터) 클라이언트 상에서만 설정
/// 유지시키는 정보들과 관련된 메서드 관리.
/// </remarks>
public partial class User : MonoBehaviour
{
    public CAchievementManager AchievementManager = new CAchievementManager();
    public CGuideQuestManager GuideQuestManager = new CGuideQuestManager();
    public bool Send_GS_ATTENDANCE_REWARD_REQ( byte byAttendanceType )
    {
        GS_ATTENDANCE_REWARD_REQ packet = Core.Memory.ObjectPools.Acquire<GS_ATTENDANCE_REWARD_REQ>();

        packet.byAttendanceType = byAttendanceType;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_ATTENDANCE_REWARD_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_ATTENDANCE_REWARD_REQ, 1.0f );

        return true;
    }

    public bool Send_GS_RAIDMAPOPEN_REQ(RaidMapOpenType openRaidType)
    {
        PROTOCOL.GAME.GS_RAIDMAPOPEN_REQ RaidMapOpenReq = Core.Memory.ObjectPools.Acquire<GS_RAIDMAPOPEN_REQ>();

        RaidMapOpenReq.RaidMapType = (byte)openRaidType;

        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAIDMAPOPEN_REQ, RaidMapOpenReq);

        Core.Memory.ObjectPools.Release(RaidMapOpenReq);
        return true;
    }

    public bool IsAttendanceRewardShow()
    {
        if (Instance.m_EventTrigger.Episode < 2)
        {
            return false;
        }

        return true;
    }

    public bool IsAttendanceSchedule( byte byType )
    {
        return m_AttendanceReward.IsAttendanceSchedule( byType, GetLeaderLevel() );
    }

    public bool ChangeAttendanceSchedule( short i16AttendanceIndex, long i64NowTimeTicks, byte byAttendanceType, byte byAttendanceDay, short i16Level )
    {

        if( i16AttendanceIndex <= 0 ) return true;

        switch( (eATTENDANCE_TYPE)byAttendanceType )
        {
            case eATTENDANCE_TYPE.NORMAL:
            case eATTENDANCE_TYPE.LEVEL:
                if( byAttendanceDay > GetAttendance_MaxRewardDayByType( byAttendanceType, i64NowTimeTicks, i16Level ) )
                {
                    return true;
                }
                break;
            case eATTENDANCE_TYPE.SPECIAL:
                {
                    NrTableAttendance_Schedule_Info _Schedule_Info = m_AttendanceReward.GetAttendanceScheduleInfo( i16AttendanceIndex, i16Level );
                    if( _Schedule_Info != null && _Schedule_Info.i64EndTime < i64NowTimeTicks )
                    {
                        return true;
                    }
                }
                break;
        }

        return false;
    }

    //------------------------------------------------------------------------------------------
    // 캐릭터별 출석관련 함수
    // ref byAttendanceType : 넘겨준 출석타입이 달성된 날짜보다 클경우
    // ref byAttendanceDay : 이전 수령한 최신날짜 + 1로 보정된다
    // ref i16AttendanceIndex : 출석 스케쥴
    // 반환값 true : 수령할 보상이 있음
    // 반환값 false : 수령할 보상이 없음
    //------------------------------------------------------------------------------------------
    public bool IsAttendanceReward( ref byte byAttendanceType, ref byte byAttendanceDay, ref short i16AttendanceIndex )
    {
        byAttendanceDay = 0;
        i16AttendanceIndex = 0;


        ATTENDANCE_DATA _Attendance_Data = GetAttendanceDataByType( byAttendanceType );
        if( _Attendance_Data != null )
        {
            byAttendanceDay = _Attendance_Data.byDay;
            i16AttendanceIndex = _Attendance_Data.i16AttendanceIndex;
        }

        if( byAttendanceType == (byte)eATTENDANCE_TYPE.NORMAL &&
            byAttendanceDay >= m_AttendanceReward.GetAttendance_MaxRewardDayByType( byAttendanceType, GetLeaderLevel() ) &&
            IsAttendanceRewardSub( (byte)eATTENDANCE_TYPE.NORMAL ) )
        {

            byAttendanceType = (byte)eATTENDANCE_TYPE.LEVEL;
            byAttendanceDay = 1;
        }

        if( IsAttendanceSchedule( byAttendanceType ) == false )
        {
            return false;
        }

        switch( (eATTENDANCE_TYPE)byAttendanceType )
        {
            case eATTENDANCE_TYPE.NORMAL:
                if( IsAttendanceReward_Normal( ref byAttendanceType, ref byAttendanceDay, ref i16AttendanceIndex ) == false ) return false;
                break;
            case eATTENDANCE_TYPE.LEVEL:
                if( IsAttendanceReward_Level( ref byAttendanceType, ref byAttendanceDay, ref i16AttendanceIndex ) == false ) return false;
                break;
            case eATTENDANCE_TYPE.SPECIAL:
                if( IsAttendanceReward_Special( ref byAttendanceType, ref byAttendanceDay, ref i16AttendanceIndex ) == false ) return false;
                break;
        }

        ATTENDANCE_REWARD_INFO _AttendanceRewardInfo = Instance.GetAttendance_Reward( i16AttendanceIndex, byAttendanceDay );
        if( _AttendanceRewardInfo == null ) return false;

        return true;
    }

    bool IsAttendanceReward_Normal( ref byte byAttendanceType, ref byte byAttendanceDay, ref short i16AttendanceIndex )
    {
        if( IsAttendanceRewardSub( byAttendanceType ) == false )
        {
            return false;
        }

        ++byAttendanceDay;

        NrTableAttendance_Schedule_Info _Schedule_Info = null;
        long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

        if( ChangeAttendanceSchedule( i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) )
        {
            _Schedule_Info = GetNextAttendanceScheduleInfo( byAttendanceType );
            byAttendanceDay = 1;
        }
        else
        {
            _Schedule_Info = GetAttendanceScheduleInfo( i16AttendanceIndex );
        }

        if( _Schedule_Info == null )
        {
            Debug.LogError( StringBuilder.StringFormat( "IsAttendanceReward_Normal() SetAttendanceInfo :{0} :{1} :{2} :{3} :{4}", i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) );
            return false;
        }

        i16AttendanceIndex = _Schedule_Info.i16AttendanceIndex;

        return true;
    }

    bool IsAttendanceReward_Level( ref byte byAttendanceType, ref byte byAttendanceDay, ref short i16AttendanceIndex )
    {
        byte byNormalAttendanceDay = 0;

        ATTENDANCE_DATA _Attendance_Data = GetAttendanceDataByType( (byte)eATTENDANCE_TYPE.NORMAL );
        if( _Attendance_Data != null )
        {
            byNormalAttendanceDay = _Attendance_Data.byDay;
        }

        if( byNormalAttendanceDay < GetAttendance_MaxRewardDayByType( (byte)eATTENDANCE_TYPE.NORMAL ) )
        {
            return false;
        }

        if( IsAttendanceRewardSub( (byte)eATTENDANCE_TYPE.NORMAL ) == false )
        {
            return false;
        }

        if( IsAttendanceRewardSub( byAttendanceType ) == false )
        {
            return false;
        }

        ++byAttendanceDay;

        NrTableAttendance_Schedule_Info _Schedule_Info = null;
        long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

        if( ChangeAttendanceSchedule( i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) )
        {
            _Schedule_Info = GetNextAttendanceScheduleInfo( byAttendanceType );
            byAttendanceDay = 1;
        }
        else
        {
            _Schedule_Info = GetAttendanceScheduleInfo( i16AttendanceIndex );
        }

        if( _Schedule_Info == null )
        {
            Debug.LogError( StringBuilder.StringFormat( "IsAttendanceReward_Level() SetAttendanceInfo :{0} :{1} :{2} :{3} :{4}", i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) );
            return false;
        }

        i16AttendanceIndex = _Schedule_Info.i16AttendanceIndex;

        return true;
    }

    bool IsAttendanceReward_Special( ref byte byAttendanceType, ref byte byAttendanceDay, ref short i16AttendanceIndex )
    {
        // 우선 지체/신선/사차별 동일 이벤트는 마지막날 지급받고 다음날 출석체크로 조건 체크함
        if( IsAttendanceRewardSub( byAttendanceType ) == false && byAttendanceDay + 1 != Instance.GetAttendance_MaxRewardDayByType( byAttendanceType ) )
        {
            return false;
        }

        ++byAttendanceDay;

        NrTableAttendance_Schedule_Info _Schedule_Info = null;
        long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

        if( ChangeAttendanceSchedule( i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) )
        {
            _Schedule_Info = GetNextAttendanceScheduleInfo( byAttendanceType );
            byAttendanceDay = 1;
        }
        else
        {
            _Schedule_Info = GetAttendanceScheduleInfo( i16AttendanceIndex );
        }

        if( _Schedule_Info == null )
        {
            Debug.LogError( StringBuilder.StringFormat( "IsAttendanceReward_Special() SetAttendanceInfo :{0} :{1} :{2} :{3} :{4}", i16AttendanceIndex, i64NowTimeTicks, byAttendanceType, byAttendanceDay, GetLeaderLevel() ) );
            return false;
        }

        i16AttendanceIndex = _Schedule_Info.i16AttendanceIndex;

        return true;
    }

    bool IsAttendanceRewardSub( byte byAttendanceType )
    {
        ATTENDANCE_DATA _Attendance_Data = GetAttendanceDataByType( byAttendanceType );

        if( _Attendance_Data != null )
        {
            long i64AttendanceTime = _Attendance_Data.i64AttendaceTime;
            if( i64AttendanceTime > 0 )
            {
                long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

                if( i64NowTimeTicks > i64AttendanceTime )
                {
                    DateTime _DateTime = new DateTime( i64NowTimeTicks );
                    if( COMMON_Type.IsSameDay( _DateTime, i64AttendanceTime ) == true )
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool IsRouletteDataReset()
    {
        long i64LastTime = m_RouletteData.i64LastTime;
        if(i64LastTime > 0)
        {
            long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();
            long i64TimeTicks = i64NowTimeTicks - i64LastTime;
            if( i64TimeTicks < 0 )
            {
                return false;
            }

            DateTime _NowDateTime = new DateTime( i64NowTimeTicks );
            DateTime _LastDateTime = new DateTime( i64LastTime );
            TimeSpan _span = new TimeSpan( i64TimeTicks );

            if( _span.Days > 0 )
            {
                return true;
            }

            int i32ResetHour = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType( eCommonConstantType.ROULETTE_USE_COOLTIME );

            if(i64NowTimeTicks > i64LastTime
            && _NowDateTime.Day != _LastDateTime.Day
            && _NowDateTime.Hour >= i32ResetHour )
            {
                return true;
            }

            if( _NowDateTime.Day == _LastDateTime.Day
            && _NowDateTime.Hour >= i32ResetHour
            && _LastDateTime.Hour < i32ResetHour )
            {
                return true;
            }

            return false;
        }

        return true;
    }

    public void MazeBattleDataReset(int i32FloorID)
    {
        if( i32FloorID <= 0 )
        {
            for( int i = 0 ; i < 100 ; ++i )
            {
                m_MazeBattleData[ i ].OnAcquire();
            }
        }
        else
        {
            for( int i = 0 ; i < 100 ; ++i )
            {
                if( i32FloorID - 1 > i ) continue;

                m_MazeBattleData[ i ].OnAcquire();
            }
        }
    }



    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 리더 계열
    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------

    // 리더무기변경 타입
    public bool Send_GS_LEADER_WEAPON_TYPE_CHANGE_REQ( int i32CharKind )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_LEADER_WEAPON_TYPE_CHANGE_REQ, true ) == false ) return false;

        GS_LEADER_WEAPON_TYPE_CHANGE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_LEADER_WEAPON_TYPE_CHANGE_REQ>();

        packet.i32CharKind = i32CharKind;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_LEADER_WEAPON_TYPE_CHANGE_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_LEADER_WEAPON_TYPE_CHANGE_REQ, 1.0f );

        return true;
    }

    public bool Send_GS_SKILL_POINT_RESET_REQ( long i64HeroID )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_SKILL_POINT_RESET_REQ, true ) == false ) return false;

        GS_SKILL_POINT_RESET_REQ packet = Core.Memory.ObjectPools.Acquire<GS_SKILL_POINT_RESET_REQ>();

        packet.i64HeroID = i64HeroID;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_SKILL_POINT_RESET_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_SKILL_POINT_RESET_REQ, 1.0f );

        return true;
    }


    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 퀘스트 완료 시 반환값
    public bool ShowQuestComplete()
    {
        if( EventManager.Instance.IsEventActive ) return false;


        UILoadingPage _UILoadingPage = UIFormManager.Instance.FindUIForm<UILoadingPage>( "Loading_Renewal" );
        if( _UILoadingPage != null )
        {
            if( _UILoadingPage.Visible == true )
            {
                return false;
            }
        }

        bool bSueccess = false;

        // 업적 완료 알림
        AchievementManager.ShowCompleteNotify( );

        // 가이드퀘스트 보상
        bSueccess = GuideQuestManager.Process_RewardGuideQuest( eQUEST_TYPE.QUEST_GUIDE_GUILD );

        // 메인가이드퀘스트 보상
        if( bSueccess == false )
        {
            bSueccess = GuideQuestManager.Process_RewardGuideQuest( eQUEST_TYPE.QUEST_GUIDE );
        }
        return bSueccess;
    }

    public void ShowQuestComplete_NoResult()
    {
        ShowQuestComplete();
    }



    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 클랜 제작
    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    //
    // 클랜 제작 시작
    //
    public bool Send_GS_GUILD_MAKE_ITEM_START_REQ( ITEM _Item )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_START_REQ, true ) == false )
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "63" ), 2.5f, 0.0f );
            return false;
        }

        GS_GUILD_MAKE_ITEM_START_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MAKE_ITEM_START_REQ>();

        packet.i16PosType = _Item.i16PosType;
        packet.i16ItemPos = _Item.i16ItemPos;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_START_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_START_REQ, 1.0f );

        return true;
    }

    //
    // 클랜 제작 취소
    //
    public bool Send_GS_GUILD_MAKE_ITEM_CANCEL_REQ( byte bySlotIndex )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_CANCEL_REQ, true ) == false )
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "63" ), 2.5f, 0.0f );
            return false;
        }

        GS_GUILD_MAKE_ITEM_CANCEL_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MAKE_ITEM_CANCEL_REQ>();

        packet.bySlotIndex = bySlotIndex;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_CANCEL_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_CANCEL_REQ, 1.0f );

        return true;
    }

    //
    // 클랜 제작 완료
    //
    public bool Send_GS_GUILD_MAKE_ITEM_COMPLETE_REQ( byte bySlotIndex, int i32ItemUnique )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_COMPLETE_REQ, true ) == false )
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "63" ), 2.5f, 0.0f );
            return false;
        }

        GS_GUILD_MAKE_ITEM_COMPLETE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MAKE_ITEM_COMPLETE_REQ>();

        packet.bySlotIndex = bySlotIndex;
        packet.i32ItemUnique = i32ItemUnique;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_COMPLETE_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MAKE_ITEM_COMPLETE_REQ, 1.0f );

        return true;
    }


    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 클랜 리스트
    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    //
    //클랜 리스트
    //
    public bool Send_GS_GUILD_LIST_REQ( int i32PageIndex, string strGuildName = "", eGUILD_SEARCH_TPYE eGuildSearchType = eGUILD_SEARCH_TPYE.NAME )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_LIST_REQ, true ) == false ) return false;

        GS_GUILD_LIST_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_LIST_REQ>();

        packet.i32PageIndex = i32PageIndex;
        if( strGuildName.Equals( string.Empty ) == false )
        {
            TKMarshal.StringChar( strGuildName, ref packet.strGuildName );
        }

        packet.i16GuildSeartchType = (short)eGuildSearchType;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_LIST_REQ, packet );

        Core.Memory.ObjectPools.Release(packet);
        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_LIST_REQ, 2.0f );

        return true;
    }

    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    // 클랜원 퇴출
    //-------------------------------------------------------------------------------------------------------
    //-------------------------------------------------------------------------------------------------------
    public bool Send_GS_GUILD_MEMBER_DELETE_REQ( long i64UserID )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ, true ) == false ) return false;

        GS_GUILD_MEMBER_DELETE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MEMBER_DELETE_REQ>();

        packet.i64TargetUserID = i64UserID;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    public void SetTableData( PROTOCOL.GAME.GS_TABLE_DATA_ACK ack )
    {
        // 기획팀 관리
        int i32Count = 0;
        // 0번은 의미없는 데이터

        for(i32Count = 1; i32Count < 143; ++i32Count)
        {
            NrTSingleton<TableCommon_Constant>.Instance.AddData( ack._Common_Constant[i32Count] );
        }


        // 전투 상수(Balance_ConstantInfo) 설정 수정시 Client/Assets/Resources/TBin/Balance_ConstantInfo 클리어에 Reset Data를 해주어야 합니다.
        for( i32Count = 1 ; i32Count < 121 ; ++i32Count )
        {
            NrTSingleton<TableBattle_ConstantInfo>.Instance.AddData( ack._Battle_ConstantInfo[ i32Count ] );
        }

        NrTSingleton<ItemManager>.Instance.GetConstantInfo();
    }

    public void AddStoreData( STORE_DATA _StoreData )
    {
        if(_StoreData.i16StoreIndex <= 0 ) return;

        for(int i = 0 ; i < 100; ++i )
        {
            if( m_StoreData[i].i16StoreIndex <= 0 ) continue;
            
            if( m_StoreData[i].i16StoreIndex != _StoreData.i16StoreIndex ) continue;

            m_StoreData[i].AddData( _StoreData );
            return;
        }

        // 최대 갯수만큼 구매하고 새로운 물품을 구매해야 하는 경우 

        for(int i = 0 ; i < 100; ++i )
        {    
            if( m_StoreData[i].i16StoreIndex > 0 ) continue;

            m_StoreData[i].AddData( _StoreData );
            return;
        }
    }

    public STORE_DATA GetStoreDataByIndex( int i32Index )
    {
        if( i32Index < 0 || i32Index >= 100 ) return null;

        return m_StoreData[i32Index];
    }

    public STORE_DATA GetStoreDataByStoreIndex( Int16 i16StoreIndex )
    {
        for( int i = 0 ; i < 100; ++i )
        {
            if( m_StoreData[i].i16StoreIndex <= 0 ) continue;
            
            if( m_StoreData[i].i16StoreIndex != i16StoreIndex ) continue;

            return m_StoreData[i];
        }

        return null;
    }

    public void InitStoreData( Int16 i16StoreIndex )
    {
        for( int i = 0 ; i < 100; ++i )
        {
            if( m_StoreData[i].i16StoreIndex <= 0 ) continue;
            
            if( m_StoreData[i].i16StoreIndex != i16StoreIndex ) continue;

            m_StoreData[i].Init();

            return;
        }
    }

    public void InitStoreDataAll()
    {
        for( int i = 0 ; i < 100; ++i )
        {
            if( m_StoreData[i].i16StoreIndex <= 0 ) continue;
            
            m_StoreData[i].Init();
        }
    }
    //------------------------------------------------------------------------------------------
    // 네이버카페 열기
    //------------------------------------------------------------------------------------------
    public void OpenNaverCafe()
    {
        if ( TsPlatform.IsEditor ) //에디터
        {
            return;
        }
        else
        {
            GLink.sharedInstance().executeHome();
            GLink.sharedInstance().setShowWidgetWhenUnloadSDK(false);
            GLink.sharedInstance().setUseWidgetVideoRecord(false);
        }
    }

    // 채팅 차단 리스트
    public void AddChatBlockData( CHAT_BLOCK_DATA _CharBlockData )
    {
        m_ChatBlockData.AddChatBlockData( _CharBlockData );
    }

    public bool IsBlockCheck()
    {
        if( m_ChatBlockData.IsBlocking() == true ) return true;
        if( m_ChatBlockData.IsBlockCheck() == true ) return true;

        return false;
    }

    public int GetBlockMinute()
    {
        int i32Result = 0;

        if( m_ChatBlockData.IsBlocking() == true )
        {
            TimeSpan _TmpTimeSpan = m_ChatBlockData.GetBlockingRemainingTime();
            i32Result = _TmpTimeSpan.Minutes;
            if( _TmpTimeSpan.Seconds > 0 )
            {
                ++i32Result;
            }
        }

        return i32Result;
    }

    public bool IsFreeBuyStoreItem( NrTableStore_Schedule_Info _Store_Schedule_Info, Int16 i16StoreIndex )
    {
        long i64CurTimeTicks = COMMON_Type.GetCorrectTimeTicks();

        long i64PurchaseTimeTicks = 0;
        byte byPurchaseCount = 0;

        STORE_DATA _Store_Data = GetStoreDataByStoreIndex( i16StoreIndex );
        if( _Store_Data != null )
        {
            i64PurchaseTimeTicks = _Store_Data.i64PurchaseTimeTicks;
            byPurchaseCount = _Store_Data.byCount;
        }

        if( _Store_Schedule_Info.byMax_Buy_Count <= 0 ) return false;

        if( _Store_Schedule_Info.schedule_type != eStore_Schedule_Type.FREEBUY &&
            _Store_Schedule_Info.byMax_Buy_Count <= byPurchaseCount )
        {
            return false;
        }

        if( i64PurchaseTimeTicks > 0 )
        {
            i64PurchaseTimeTicks += _Store_Schedule_Info.i64UseCoolTime;

            if( i64PurchaseTimeTicks > i64CurTimeTicks )
            {
                return false;
            }
        }

        return true;
    }

    // 클랜 추천 클랜 정보 전송
    public bool Send_GS_GUILD_RECOMMAND_INFO_REQ( int i32PageIndex )
    {
        if( i32PageIndex < 0 )
        {
            return false;
        }

        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ, true ) == false ) return false;

        GS_GUILD_RECOMMAND_INFO_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_RECOMMAND_INFO_REQ>();

        packet.i32PageIndex     = i32PageIndex;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ, packet );

        Core.Memory.ObjectPools.Release( packet );
        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ, 1.0f );

        return true;
    }

    // 클랜 가입신청
    public bool Send_GS_GUILD_MEMBER_APPLICANT_REQ( long i64GuildID )
    {
        if( i64GuildID <= 0 )
        {
            return false;
        }

        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ, true ) == false )
        {
            return false;
        }

        long i64DelayTime = 864000000000L;
        i64DelayTime += Instance.GetUserSubDataValue( eUSERSUBDATA_TYPE.GUILD_JOIN_DELAY );
        if( i64DelayTime > COMMON_Type.GetNowTimeTicks() )
        {
            UIFormManager.Instance.OpenNotify( GetGuildJoinDelayText(i64DelayTime) , 2.5f, 0.0f );
            return false;
        }

        GS_GUILD_MEMBER_APPLICANT_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MEMBER_APPLICANT_REQ>();

        packet.i64GuildID = i64GuildID;
        packet.byForce = 0;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    public bool Send_GS_GUILD_CREATE_REQ(string strGuildName)
    {
        TsAudioManager.Container.RequestAudioClip(
                                    "UI_COMMON", "BUTTON", "BIG", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if ( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_CREATE_REQ, true ) == false )
        {
            return false;
        }

        GS_GUILD_CREATE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_CREATE_REQ>();

        // 클랜 이름
        TKMarshal.StringChar( strGuildName, ref packet.strGuildName );

        // 클랜 문양 세팅
        UIGuild_SelectSymbol _UIGuild_SelectSymbol = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>( "Guild_Select_Pattern" );
        if( _UIGuild_SelectSymbol != null )
        {
            _UIGuild_SelectSymbol.GetSelectIdx(
                                        out packet.byGuildMark, out packet.byGuildMarkColor,
                                        out packet.byGuildOutline, out packet.byGuildOutlineColor,
                                        out packet.byGuildPattern, out packet.byGuildPatternColor );
        }

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_CREATE_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_CREATE_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    // 클랜장, 장로가 신청자를 클랜에 접수
    public bool Send_GS_GUILD_MEMBER_JOIN_REQ( long i64UserID )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_JOIN_REQ, true ) == false )
        {
            return false;
        }

        if( Instance.GuildInfo.GetGuildMemberNum() >= NrTSingleton<TableGuild_Level_Exp>.Instance.GetGuildMemberByLevel( Instance.GuildInfo.GetGuildLevel() ) )
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "122" ), 2.5f, 0.0f );
            return false;
        }

        GS_GUILD_MEMBER_JOIN_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MEMBER_JOIN_REQ>();

        packet.i64TargetUserID = i64UserID  ;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MEMBER_JOIN_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_JOIN_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    // 클랜 가입 거절

    
    public bool Send_GS_GUILD_MEMBER_REFUSE_REQ( long i64UserID )
    {
        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_REFUSE_REQ, true ) == false )
        {
            return false;
        }

        GS_GUILD_MEMBER_REFUSE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MEMBER_REFUSE_REQ>();

        packet.i64TargetUserID = i64UserID;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MEMBER_REFUSE_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_REFUSE_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    // 클랜원 등급 변경
    public bool Send_GS_GUILD_MEMBER_GRADE_CHANGE_REQ( long i64UserID, byte byChangeGrade )
    {
        if( byChangeGrade == (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_SUBMASTER )
        {
            int i32MaxChageGradeNum = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType( eCommonConstantType.GUILD_SUB_MASTER_MAX );
            if( Instance.GuildInfo.GetGuildMemberTargeGradeNum( byChangeGrade ) >= i32MaxChageGradeNum )
            {
                string strText = StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByNotify( "289" ), "@count@", i32MaxChageGradeNum.ToString() );
                UIFormManager.Instance.OpenNotify( strText , 2.5f, 0.0f );

                return false;
            }
        }

        if( Instance.IsSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, true ) == false )
        {
            return false;
        }

        GS_GUILD_MEMBER_GRADE_CHANGE_REQ packet = Core.Memory.ObjectPools.Acquire<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>();

        packet.i64TargetUserID = i64UserID;
        packet.byChangeGrade = byChangeGrade;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, packet );

        Instance.SetSendPacket( ID.ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, 1.0f );

        Core.Memory.ObjectPools.Release(packet);

        return true;
    }

    public string GetGuildJoinDelayText( long i64GuildJoinDelay )
    {
        TimeSpan _TimeSpan = TimeSpan.FromTicks( i64GuildJoinDelay - COMMON_Type.GetNowTimeTicks() );

        string strTemp = string.Empty;

        if( _TimeSpan.TotalDays >= 1 )
        {
            strTemp = StringBuilder.StringFormat( "{0}{1} ", _TimeSpan.Days, NrTSingleton<TableText>.Instance.GetTextByInterface( "535" ) );
        }

        if( _TimeSpan.TotalHours >= 1 )
        {
            strTemp = StringBuilder.StringFormat( "{0}{1}{2} ", strTemp, _TimeSpan.Hours, NrTSingleton<TableText>.Instance.GetTextByInterface( "536" ) );
        }

        if( _TimeSpan.TotalMinutes >= 1 )
        {
            strTemp = StringBuilder.StringFormat( "{0}{1}{2} ", strTemp, _TimeSpan.Minutes, NrTSingleton<TableText>.Instance.GetTextByInterface( "537" ) );
        }

        if( _TimeSpan.TotalSeconds >= 1 )
        {
            strTemp = StringBuilder.StringFormat( "{0}{1}{2} ", strTemp, _TimeSpan.Seconds, NrTSingleton<TableText>.Instance.GetTextByInterface( "538" ) );
        }

        string strText = NrTSingleton<TableText>.Instance.GetTextByNotify( "247" );

        strText = strText.Replace( "@Time@", strTemp );

        return strText;
    }
}
