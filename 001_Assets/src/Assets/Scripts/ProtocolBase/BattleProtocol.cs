namespace PROTOCOL
{
    namespace BATTLE
    {
        namespace ID
        {
            /// <summary>
            /// Packet IDs for the battle server. Each member without an explicit value is the
            /// previous value plus one. Inserting, removing or reordering a member renumbers
            /// everything after it, up to the next explicit anchor. Both ends of the connection
            /// must be built from the same list.
            /// </summary>
            public enum eBATTLE_PACKET_ID
            {
			/// <summary>
			/// 1 &lt;&lt; 28 = 268435456, so BS_NET_CHECK_REQ is 268435457. The highest value,
			/// BATTLE_PACKET_END at BEGIN + 551, still fits in int.
			/// </summary>
			BATTLE_PACKET_BEGIN = (1<<28),
			BS_NET_CHECK_REQ, // 현재 시간 체크                             //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, NET_CHECK_REQ, req)                                       ack = PACKET_List_VALUE_NAME(BS, NET_CHECK_ACK, ack)
			BS_NET_CHECK_ACK, // 현재 시간 체크                             //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, NET_CHECK_REQ, req)                                       ack = PACKET_List_VALUE_NAME(BS, NET_CHECK_ACK, ack)
			BS_NET_CHECK_NFY, // 최대10초마다 수행 , 지연체크 알림
			BS_NET_PING_SET_REQ,
			BS_GAME_SERVER_CONNECT_NFY, // 게임 서버 연결 됨 (이유 : 로그 , 유지보수 )                  //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, GAME_SERVER_CONNECT_NFY, req)                             nfy = PACKET_List_VALUE_NAME(GS, GAME_SERVER_CONNECT_NFY, nfy)
			BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ, // 게임 서버 연결 됨 (이유 : 로그 , 유지보수 )                  //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, GAME_SERVER_CONNECT_NFY, req)                             nfy = PACKET_List_VALUE_NAME(GS, GAME_SERVER_CONNECT_NFY, nfy)
			BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK, // 게임 서버 연결 됨 (이유 : 로그 , 유지보수 )                  //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, GAME_SERVER_CONNECT_NFY, req)                             nfy = PACKET_List_VALUE_NAME(GS, GAME_SERVER_CONNECT_NFY, nfy)
			BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ, // 게임 서버 연결 됨 (이유 : 로그 , 유지보수 )                  //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, GAME_SERVER_CONNECT_NFY, req)                             nfy = PACKET_List_VALUE_NAME(GS, GAME_SERVER_CONNECT_NFY, nfy)
			BS_BATTLE_GAME_SERVER_CONNECT_PVP_ACK, // 게임 서버 연결 됨 (이유 : 로그 , 유지보수 )                  //< BatteUserRef> -> <BatteServer>  req = PACKET_List_VALUE_NAME(BS, GAME_SERVER_CONNECT_NFY, req)                             nfy = PACKET_List_VALUE_NAME(GS, GAME_SERVER_CONNECT_NFY, nfy)



			// GameRoom State Server ->BallteState , GameState , EPUState , WaveState , UseSkillState
			BS_GAME_BEGION = BATTLE_PACKET_BEGIN + 100,
			/// <summary>
			/// BS_GAME_BEGION anchors this block at BEGIN + 100, so this member is +101. The block
			/// runs to BS_EPU_SKILLBULLET_HIT_NFY at +172. C# accepts duplicate enum values without
			/// error, so growing this block past +199 would silently collide with BS_EPU_WARP_REQ.
			/// </summary>
			BS_BATTLE_ROOM_OUT_REQ,
			BS_BATTLE_ROOM_OUT_ACK,
			BS_BATTLE_HERO_CREATE_NFY, // 유져 캐릭터 생성 Control
			BS_BATTLE_ENEMY_CREATE_NFY, // 몬스터 생성 Control
			BS_BATTLE_CREATE_CHARACTER_OK_REQ, // 유져 캐릭터 생성 완료 알림
			BS_BATTLE_CREATE_ENEMY_OK_REQ, // 몬스터 Wave 생성 완료 알림
			BS_BATTLE_WAVE_NEXT_REQ, // Wave 상태 변경 Control    <Clientref> - > <BS>  req = PACKET_List_VALUE_NAME(BS, BATTLE_WAVE_NEXT_REQ, req)
			BS_BATTLE_WAVE_WAIT_NFY, // Wave 대기        <BS> - > <Clientref>  nfy = PACKET_List_VALUE_NAME(BS, BATTLE_WAVE_WAIT_NFY, nfy)
			BS_BATTLE_WAVE_FINISH_NFY, // Wave 결과    <BS> - > <Clientref>  nfy =PACKET_List_VALUE_NAME(BS, BATTLE_WAVE_FINISH_NFY, nfy)
			BS_BATTLE_WAVE_WARP_REQ, // Wave 이동 상태 Control
			BS_BATTLE_WAVE_WARP_ACK, // Wave 이동 상태 Control
			BS_BATTLE_FINISH_NFY, // 전투 종료
			BS_BATTLE_DEFENSE_FINISH_REQ, // 전투 종료

			// 캐릭터 생성.
			BS_BATTLE_CREATE_CHARACTER_REQ,
			/// <summary>
			/// This ACK is declared right after its REQ, so its value is REQ + 1 (+115 after +114).
			/// Moving either member breaks that pairing.
			/// </summary>
			BS_BATTLE_CREATE_CHARACTER_ACK,
			BS_BATTLE_CREATE_CHARACTER_ALL_ACK,
			BS_BATTLE_SET_AUTO_SKILL_REQ,
			BS_BATTLE_SET_AUTO_SKILL_ACK,

			BS_BATTLE_INCREASE_AGGRO_REQ, // 어그로 증가
			BS_BATTLE_ROOM_STATE_NFY, // 배틀룸 상태 NFY
			BS_RAIDBATTLE_CREATE_NFY, // 유저 캐릭터 생성 Control
			BS_BATTLE_BATTLEUSERSTATE_REQ, // 배틀룸 상태 요청 ,배틀룸에 유저가 재입장 할대 상태 정보를 요청 한다. 배틀룸 ID 필요.
			BS_BATTLE_BATTLEUSERSTATE_ACK, // 배틀룸 상태 요청 ,배틀룸에 유저가 재입장 할대 상태 정보를 요청 한다. 배틀룸 ID 필요.

			BS_BATTLE_BATTLEUSER_STATE_START_REQ, // 배틀룸 시작 요청 , 배틀룸 정보에 포함되어 있다.
			BS_BATTLE_BATTLEUSER_STATE_START_ACK, // 배틀룸 시작 요청 , 배틀룸 정보에 포함되어 있다.

			BS_ATTACK_DIRECTION_REQ, // Attack 방향 Lock-On Begin
			BS_ATTACK_RESERVATION_REQ, // Attack 방향 Lock-On Begin
			BS_EPU_ATTACK_REQ, // < EPU > -> BS
			BS_EPU_ATTACK_ACK, // < EPU > -> BS
			BS_EPU_BULLET_REQ, // < EPU > -> BS
			BS_EPU_BULLET_ACK, // < EPU > -> BS
			BS_EPU_DIE_REQ, // < EPU > -> BS
			BS_EPU_DIE_ACK, // < EPU > -> BS
			BS_EPU_HIT_NFY, // < BS > -> EPU
			BS_DEFENSE_HIT_NFY, // < BS > -> DEFENSE_GATE
			BS_EPU_MOVEFOLLOW_REQ, // 지정 Epu Follow
			BS_EPU_MOVEFOLLOW_ACK, // 지정 Epu Follow
			BS_EPU_MOVETOPOS_REQ, //지정한 좌표로 이동 
			BS_EPU_MOVETOPOS_ACK, //지정한 좌표로 이동 
			BS_EPU_MOVETOPOS_NFY, //지정한 좌표로 이동 
			BS_EPU_MOVETO_REQ, //Epu Move
			BS_EPU_MOVETO_ACK, //Epu Move
			BS_EPU_MOVETO_NFY, //Epu Move
			BS_EPU_FORCE_MOVETO_NFY, // 강제 이동
			BS_ACTOR_POS_CHECK_REQ, // Debug 용 응답서버에 캐릭터 좌표 체크 .
			BS_ACTOR_POS_CHECK_ACK, // Debug 용 응답서버에 캐릭터 좌표 체크 .

			BS_EPU_NONE_REQ, //NONE 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_EPU_NONE_ACK, //NONE 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_EPU_STAY_REQ, // STAY 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_EPU_STAY_ACK, // STAY 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_EPU_ANI_MOTION_ACK,
			BS_EPU_ANI_WARP_NFY,
			BS_EPU_ATTACK_STAY_NFY,
			BS_EPU_USE_SKILL_REQ,
			BS_EPU_USE_SKILL_ACK,
			BS_USE_USERSKILL_REQ,
			BS_USE_USERSKILL_ACK,
			BS_EPU_SKILL_EFFECT_ACK,
			BS_EPU_PROBLEM_ACK,
			BS_EPU_MOVETOSKILL_ACK,
			BS_EPU_SKILL_CASTING_ACK, // 스킬 캐스팅
			BS_EPU_SKILL_ACK, // 스킬 사용
			BS_EPU_SKILL_HIT_ACK, // 스킬 타격 , Reset Point (과거의 기록에서 요청을 할수 있는 항목)

			BS_EPU_SKILL_DAMAGE_HIT_NFY,
			BS_EPU_MOVESPEED_NFY, // Epu MoveSpeed 변경 
			BS_EPU_SKILL_SHOW_RANGE_NFY, // 스킬의 범위 
			BS_EPU_SKILL_HIT_BUFF_ACK, // 스킬 적중시 BUFF 목표 Range , Reset Point (과거의 기록에서 요청을 할수 있는 항목)    
			BS_EPU_SKILL_HIT_PASSIVE_BUFF_ACK, // 스킬 적중시 BUFF 목표 Range , Reset Point (과거의 기록에서 요청을 할수 있는 항목)      

			BS_EPU_FIELDSKILL_CREATE_NFY, // 필드 스킬 타격 
			BS_EPU_SKILLBULLET_CREATE_NFY, // 스킬 Bullet 생성 알림 
			BS_EPU_SKILLBULLET_MOVE_NFY, // 스킬 Bullet move 알림 
			BS_EPU_SKILLBULLET_HIT_NFY, // 스킬 Bullet hit 알림 
			/// <summary>
			/// Re-anchored at +200. The members through BS_PVP_BATTLE_ROOM_RE_LOAD_NFY reach +270,
			/// which leaves +271..+299 free before the next anchor.
			/// </summary>
			BS_EPU_WARP_REQ = BATTLE_PACKET_BEGIN + 200,
			BS_EPU_WARP_ACK,
			BS_EPU_MOVEPATH_NFY,
			BS_EPU_SKILLBULLET_REMOVE_NFY, // 스킬 REMOVE bullet 알림 

			BS_BATTLE_SET_AUTO_BATTLE_REQ,// 자동 Attack 실행 
			BS_BATTLE_SET_AUTO_BATTLE_ACK,
			BS_BATTLE_PROBLEM_WARP_NFY, // Actor 가 갇혀 있으면 문제 해결 워프 .
			BS_EPU_SPAWN_NFY, // 몬스터 소환  10% 일정 Gague 충전 완료된 후에 소환.

			BS_LOGOUT_REQ,
			BS_LOGOUT_ACK,
			BS_BATTLE_WAVE_ENEMY_COLLECT_NFY,
			BS_PHASE_MAX_TOUCH_NFY,

			// Pvp
			BS_PVP_BATTLE_ROOM_CREATE_REQ,
			BS_PVP_BATTLE_ROOM_CREATE_ACK,
			BS_PVP_BATTLE_ROOM_IN_REQ,
			BS_PVP_BATTLE_ROOM_IN_ACK,
			BS_PVP_BATTLE_ROOM_DESTORY_REQ,
			BS_PVP_BATTLE_ROOM_DESTORY_ACK,

			BS_PVP_BATTLE_CREATE_CHARACTER_NFY, // 유저 캐릭터 생성 Control
			BS_PVP_BATTLE_ENEMY_CREATE_NFY, // 적 생성 Control
			BS_PVP_BATTLE_ROOM_STATE_NFY, // 배틀룸 상태 NFY

			BS_PVP_BATTLE_CREATE_CHARACTER_OK_REQ, // 유져 캐릭터 생성 완료 알림


			//공격관련

			BS_PVP_ATTACK_DIRECTION_REQ, // Attack 방향 Lock-On Begin
			BS_PVP_ATTACK_RESERVATION_REQ, // Attack 방향 Lock-On Begin

			//기본 공격

			BS_PVP_EPU_ATTACK_REQ, // < EPU > -> BS
			BS_PVP_EPU_ATTACK_ACK, // < EPU > -> BS
			BS_PVP_EPU_BULLET_REQ, // < EPU > -> BS
			BS_PVP_EPU_BULLET_ACK, // < EPU > -> BS
			BS_PVP_EPU_DIE_REQ, // < EPU > -> BS
			BS_PVP_EPU_DIE_ACK, // < EPU > -> BS
			BS_PVP_EPU_HIT_NFY, // < BS > -> EPU

			// 이동.
			BS_PVP_EPU_MOVEFOLLOW_REQ, // 지정 Epu Follow
			BS_PVP_EPU_MOVEFOLLOW_ACK, // 지정 Epu Follow
			BS_PVP_EPU_MOVETOPOS_REQ, //지정한 좌표로 이동 
			BS_PVP_EPU_MOVETOPOS_ACK, //지정한 좌표로 이동 
			BS_PVP_EPU_MOVETOPOS_NFY, //지정한 좌표로 이동 
			BS_PVP_EPU_MOVETO_REQ, //Epu Move
			BS_PVP_EPU_MOVETO_ACK, //Epu Move

			// 상태.
			BS_PVP_EPU_NONE_REQ, //NONE 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_PVP_EPU_NONE_ACK, //NONE 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_PVP_EPU_STAY_REQ, // STAY 상태  서버 ->Client -> Server  주기적으로 Checking
			BS_PVP_EPU_STAY_ACK, // STAY 상태  서버 ->Client -> Server  주기적으로 Checking

			BS_PVP_ACTOR_POS_CHECK_REQ, // Debug 용 응답서버에 캐릭터 좌표 체크 .
			BS_PVP_ACTOR_POS_CHECK_ACK, // Debug 용 응답서버에 캐릭터 좌표 체크 .

			BS_PVP_EPU_ANI_MOTION_ACK,

			BS_PVP_EPU_ATTACK_STAY_NFY, // 기본 공격 중 멈춤
			BS_PVP_EPU_USE_SKILL_REQ,
			BS_PVP_EPU_USE_SKILL_ACK, // 스킬 사용
			BS_PVP_EPU_SKILL_EFFECT_ACK,
			BS_PVP_EPU_PROBLEM_ACK,

			BS_PVP_EPU_MOVETOSKILL_ACK,

			BS_PVP_EPU_SKILL_CASTING_ACK, // 스킬 캐스팅
			BS_PVP_EPU_SKILL_ACK, // 스킬 사용
			BS_PVP_EPU_SKILL_HIT_ACK, // 스킬 타격 , Reset Point (과거의 기록에서 요청을 할수 있는 항목)

			BS_PVP_EPU_SKILL_DAMAGE_HIT_NFY,
			BS_PVP_EPU_SKILL_HIT_BUFF_ACK, // 스킬 적중시 BUFF 목표 Range , Reset Point (과거의 기록에서 요청을 할수 있는 항목)      
			BS_PVP_EPU_SKILLBULLET_REMOVE_NFY, // 스킬 Bullet 삭제 

			BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ, // 자동 Attack 실행 
			BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK,

			// 스킬.
			BS_PVP_EPU_FIELDSKILL_CREATE_NFY, // 필드 스킬 타격 
			BS_PVP_EPU_SKILLBULLET_CREATE_NFY, // 스킬 Bullet 생성 알림 
			BS_PVP_EPU_SKILLBULLET_MOVE_NFY, // 스킬 Bullet move 알림 
			BS_PVP_EPU_SKILLBULLET_HIT_NFY, // 스킬 Bullet hit 알림 

			BS_PVP_EPU_WARP_REQ,
			BS_PVP_EPU_WARP_ACK,

			BS_PVP_EPU_START_BATTLE_REQ,
			BS_EPU_USE_SKILL_HIT_REQ,

			BS_PVP_EPU_USE_SKILL_HIT_REQ,

			BS_WAVE_SWITCH_CONTEXT_REQ,
			BS_COMPLETE_MOVE_BACK_REQ, // 킬포인트 이동 후 움직임 감지 
			BS_PVP_BATTLE_ROOM_RE_LOAD_NFY, // batteroom reload
			/// <summary>
			/// Re-anchored at +300. This block ends at BS_PVP_MANA_POOL_NFY, +325, so members can
			/// be added up to +399 before they collide with the next anchor.
			/// </summary>
			BS_PAUSE_SERVER_REQ = BATTLE_PACKET_BEGIN+300, //정지 명령
			BS_START_SERVER_REQ, // 동작 명령
			BS_PVP_PAUSE_SERVER_REQ, //pvp정지 명령
			BS_PVP_START_SERVER_REQ, // pvp동작 명령
			BS_BATTLE_RESULT_NFY,
			BS_BATTLE_FINISH_RAID_ACK,
			BS_POSITION_CHECK_NFY,
			BS_EPU_MOVETO_BACK_REQ, // <Client > ->BattleSerber    킬포인트 이동 
			BS_APU_ACTIONTYPE_CHANGE_REQ,

			BS_BATTLE_ROOM_USER_EVENTSCENE_REQ, // <Clientref> - > <BS> req  이벤트 씬 .
			BS_BATTLE_ROOM_USER_EVENTSCENE_ACK, // <Clientref> - > <BS> ack  이벤트 씬 
			BS_BATTLE_ROOM_USER_EVENTSCENE_NFY, // <BS> - > <Clientref>  nfy 이벤트 씬 

			BS_CHAT_REQ,
			BS_CHAT_ACK,
			BS_CHAT_NFY,

			BS_ALLBATTLESTATE_HERO_NFY,

			BS_PVP_BATTLE_CREATE_NFY,
			BS_PvP_BATTLE_FINISH_NFY,
			BS_PVP_BATTLE_FINISH_ACK,
			BS_PVP_BATTLE_BATTLEUSERSTATE_REQ,

			BS_PVP_BATTLE_LOST_ENEMY_REQ, // 적 놓침.
			BS_PVP_BATTLE_RESPAWN_NFY,
			BS_PVP_BATTLE_SCORE_NFY,
			BS_PVP_BATTLE_KDINFO_NFY,

			BS_PVE_MANA_POOL_NFY, // Pve Mana 회복
			BS_PVP_MANA_POOL_NFY, // Pvp Mana 회복

			// Hero 스킬.
			BS_EPU_USERSKILL_EFFECT_NFY = BATTLE_PACKET_BEGIN+400,
			/// <summary>
			/// This member follows BS_EPU_USERSKILL_EFFECT_NFY at +400, so it is +401. The block
			/// ends at BS_POSITION_KNOCKBACK_NFY, +434, and must stay below +500.
			/// </summary>
			BS_EPU_PVP_USERSKILL_EFFECT_NFY,

			//EPU Anger
			BS_RESERVATION_ANGER_REQ, //예약분노요청
			BS_RESERVATION_ANGER_ACK, //예약분노응답
			BS_CANCEL_RESERVATION_ANGER_REQ, //예약분노취소요청

			//dash
			BS_BATTLE_USE_DASH_REQ, //dash 요청
			BS_BATTLE_USE_DASH_ACK, //dash 응답

			BS_PVP_BATTLE_USE_DASH_REQ, //pvp에서 dash 요청
			BS_PVP_BATTLE_USE_DASH_ACK, //pvp에서 dash 응답

			BS_BATTLE_AWAKE_REQ, // 각성 요청..
			BS_CONTRIBUTION_NFY, // barrier dmg 공헌도.

			BS_RADIO_CHAT_REQ, //raid, defense 채팅
			BS_RADIO_CHAT_ACK,

			BS_USESKILL_REQ, // EPU 스킬 사용 요청..
			BS_USESKILL_ACK,

			BS_RAIDBOSS_ACTIVE_REQ, //레이드 보스가 활성화 되어 있는가? 요청
			BS_RAIDBOSS_ACTIVE_ACK,

			BS_BATTLE_USER_USE_ITEM_REQ,
			BS_BATTLE_USER_USE_ITEM_ACK,
			BS_BATTLE_USER_USE_ITEM_HIT_ACK,
			BS_PVP_BATTLE_USER_USE_ITEM_REQ,
			BS_PVP_BATTLE_USER_USE_ITEM_ACK,
			BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK,

			BS_BATTLE_CHANGE_CHAR_REQ, // requeste_ to server.   
			BS_BATTLE_CHANGE_CHAR_ACK, // [60000] battleserver receive request_ query from requestor.   

			BS_PVP_BATTLE_CHANGE_CHAR_REQ, // [60000] battleserver receive request_ query from requestor.     
			BS_PVP_BATTLE_CHANGE_CHAR_ACK, // [60000] battleserver receive request_ query from requestor.   

			BS_BATTLE_CALL_FRIEND_REQ,
			BS_BATTLE_CALL_FRIEND_ACK,

			BS_BATTLE_BOSSINTRO_FINISH_REQ,
			BS_BATTLE_DEFENSE_TOUCH_ATTACK_REQ, // 방어전, 몬스터 막기 이후 방어벽 터치 
			BS_BATTLE_DEFENSE_INFO_ACK, // 방어전 정보

			BS_BATTLE_TOUCHUPCOUNT_REQ, //방어펀 관문터치 카운트

				BS_PVP_BATTLE_TOUCHUPCOUNT_REQ, // pvp 터치 카운트

			BS_POSITION_KNOCKBACK_NFY, //서버로부터의 강제 넉백
				
			//게임서버로부터 오는 응답 패킷
			BS_RELOAD_NDT_ACK = BATTLE_PACKET_BEGIN+500, // 적 데이터 리로드 .
			/// <summary>
			/// This member follows BS_RELOAD_NDT_ACK at +500, so it is +501. No anchor comes after
			/// this block, so members added here only move BATTLE_PACKET_END.
			/// </summary>
			BS_CONTENTLIMIT_INFO_ACK,
			BS_ITEM_USE_WILL_ACK,
			BS_HERO_UNLOCK_CONDITION_GET_ACK,
			BS_HERO_UNLOCK_SET_REQ,
			BS_HERO_UNLOCK_SET_ACK,

			BS_GMCOMMAND_ACK,
			BS_HERO_DELETE_SET_REQ,
			BS_HERO_DELETE_SET_ACK,
			BS_HERO_EXP_SET_REQ,
			BS_HERO_EXP_SET_ACK,

			BS_OPENSCHEDULE_INFO_ACK,
			BS_HERO_FIGHTPOWER_SET_ACK,
			BS_USER_WEALTH_NFY, //유저 현금성 재화 변경시 메시지

			BS_BATTLE_CREATE_AI_CHARACTER_REQ,
			BS_BATTLE_SYNCHRO_HP_NFY,

			BS_UPDATE_MONEY_ACK, //백섭 유저 랭킹 보상 획득시 CP 동기화
			BS_MOVINGATTACK_NFY,
			BS_BATTLE_WALLPOS_STATE_NFY, // 벽 이동
			BS_BATTLE_ROOM_RE_LOAD_NFY, // batteroom reload

			BS_BATTLE_HERO_RELOAD_NFY, //배틀룸 리로드시 히어로 리로드 NFY
			BS_BATTLE_ENEMY_RELOAD_NFY, //배틀룸 리로드시 적 리로드 NFY

			BS_FIELDSKILL_FINSH_DEL_NFY,
			BS_BATTLEROOM_PREVIOUSSTATE_REQ,
			BS_BATTLE_PROBLEM_TAG_NFY, // 길들여진 상황에서 킬포인트가 꼬였을때 

			BS_PVP_BATTLE_PROBLEM_TAG_NFY, // 길들여진 상황에서 킬포인트가 꼬였을때 

			BS_BATTLE_ALL_WALLPOS_STATE_NFY, //전체 벽 상태 변경 내용을 내림.
			BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY, //전체 벽 상태 변경 내용을 내림. 40wave이후는 다음 목표벽도 변경됨.

			BS_REMAIN_SKILL_NFY, //몬스터와 유저의 남은 스킬 목록 전송 (서버->클라)

			BS_RE_BATTLE_ROOM_ACTOR_CHECK_REQ, //BS_BATTLE_ROOM_RE_LOAD_NFY 이후 ack -> actor생성 완료될 때까지 AU FALES (클라->서버)
			BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK, //actor생성 완료시 TRUE (서버->클라)

			BS_EPU_ADDPHYHPDRAIN_NFY, //기본타격시 자동흡혈
			BS_PVP_EPU_ADDPHYHPDRAIN_NFY,

			BS_EPU_ADDREFLECTPHYDAMAGE_NFY, //기본타격시 반격
			BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY,

			BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY, //기본타격시 스킬반격
			BS_PVP_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY,

			BS_EPU_ADDPHYSKILLHPDRAIN_NFY, //스킬타격시 흡혈
			BS_PVP_EPU_ADDPHYSKILLHPDRAIN_NFY,

			BS_ALL_REMAIN_SKILL_NFY, //모든 러너의 남은 스킬 목록 전송 (서버->클라)

			BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ,

			BS_BATTLE_CREATE_FAIL_NFY, //처음 캐릭터 생성시 실패될때 보내짐 (서버->클라)

			BS_USER_OUT_RE_CHAR_CREATE_NFY, //서버전투에서 workingcharacterindex가 잡음 아직 애니가 출현안한 러너는 이탈을 하였지만
			//잡음캐릭터는 적으로 파홀을내고있음, 이탈캐릭터를 새로운 캐릭터 위치에 표현

			BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY, //유저가 11분동안 전투시작을 유발하지 않을때 보내짐. 게임종료

			BS_BATTLE_USER_STATE_NFY, // 유저의 grade 상태 nfy 

			BS_BATTLE_ADDHP_REGEN_NFY, //addhp regen 버프 발동할 때

			BS_SKILL_IMMUNE_NFY, //임무면역 발동할 때

			BS_RAID_AI_REVIVE_NFY, //레이드 모드에서 ai부활 (클->서)

			BS_WARP_WAIT_TIME_NFY, //워프 3초 알림

			BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY, //ACTION_OWNER_TYPE없이 POW를 사용하려할때의 ERROR NFY, 서버->클라

			BS_BATTLEROOMUSER_STATE_NFY, //BS_BATTLEROOM_PREVIOUSSTATE_REQ의 ack

			/// <summary>
			/// Keep this member last. Its value is one past the highest ID (BEGIN + 551), so any
			/// member placed after it would fall outside the BEGIN..END span.
			/// </summary>
			BATTLE_PACKET_END

            }
        }
    }
}
