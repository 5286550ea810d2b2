using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.GAME
{
	/**
	 * <pre>
	 * 장비 이펙트 강화닙 요청
	 * PACKET - GS_ITEM_RANK_SET_REQ
	 * PROTOCOL - PROTOCOL_GS_ITEM_RANK_SET_REQ
	 * </pre>
	 */ 
	public class GS_ITEM_RANK_SET_REQ : IPoolable
	{
		// HERO UNIQUE
		public Int64 i64HeroID = 0;
        /// <summary>
        /// Dest position and slot start at -1, and OnAcquire restores -1, while the material
        /// entries reset to 0. Keep that split when adding fields.
        /// </summary>
        public Int16 i16PosType_Dest = -1;
        public Int16 i16ItemPos_Dest = -1;
        /// <summary>
        /// The four material arrays share one length of 15, and the reset loop hardcodes 15. If an
        /// array gets shorter, the loop throws IndexOutOfRangeException. If it gets longer, its
        /// extra entries keep stale values.
        /// </summary>
        public Int16[] i16PosType_Material = new Int16[15];
        public Int16[] i16ItemPos_Material = new Int16[15];
        public Int64[] i64ItemID_Material = new Int64[15];
        public Int64[] i64ItemNum_Material = new Int64[15];
        /// <summary>
        /// OnRelease does nothing, so this is the only reset a pooled instance gets. Any field not
        /// restored here keeps the value from its previous use.
        /// </summary>
        public void OnAcquire()
        {
			// HERO UNIQUE
            i64HeroID = 0;
            i16PosType_Dest = -1;
            i16ItemPos_Dest = -1;
            for (int i = 0; i < 15; ++i)
            {
                i16PosType_Material[i] = 0;
                i16ItemPos_Material[i] = 0;
                i64ItemID_Material[i] = 0;
                i64ItemNum_Material[i] = 0;
            }
        }

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 장비 이펙트 강화닙 요청결과
	 * PACKET - GS_ITEM_RANK_SET_ACK
	 * PROTOCOL - PROTOCOL_GS_ITEM_RANK_SET_ACK
	 * </pre>
	 */ 
	public class GS_ITEM_RANK_SET_ACK : IPoolable
	{
		public Int64 i64HeroID = 0;
		// ITEM UNIQUE
        public Int16 i16PosType_Dest = -1;
        public Int16 i16ItemPos_Dest = -1;
        public Int16[] i16PosType_Material = new Int16[15];
        public Int16[] i16ItemPos_Material = new Int16[15];
        public Int64[] i64ItemID_Material = new Int64[15];
        public Int64[] i64ItemNum_Material = new Int64[15];
        /// <summary>
        /// The stone arrays have 5 entries and reset to -1, unlike the material entries, which
        /// reset to 0. A freshly constructed instance still holds 0 in them until OnAcquire runs.
        /// </summary>
        public Int16[] i16PosType_Material_Stone = new Int16[5];
        public Int16[] i16ItemPos_Material_Stone = new Int16[5];
        public Int64[] i64ItemID_Material_Stone = new Int64[5];
        public Int32 i32Result = -1;
        public byte byItemSubDataType;
        public Int64 i64ItemSubDataValue;
        public byte byItemRank_After = 0;
		public Int64[] i64ItemNum_Stone_After = new Int64[5];
		public Int32 i32FightPower  = 0;
		public Int32 i32SubResult   = 0;
		public Int64 i64Money_After = 0;
        public void OnAcquire()
        {
			i64HeroID = 0;
			
            i16PosType_Dest = -1;
            i16ItemPos_Dest = -1;
            // The 15-entry material arrays reset to 0 here, while the Dest fields above reset to
            // -1, matching the request packet.
            for (int i = 0; i < 15; ++i)
            {
                i16PosType_Material[i] = 0;
                i16ItemPos_Material[i] = 0;
                i64ItemID_Material[i] = 0;
                i64ItemNum_Material[i] = 0;
            }

            // One loop bound of 5 covers the three stone arrays and i64ItemNum_Stone_After, so all
            // four must keep length 5.
            for (int i = 0; i < 5; ++i)
            {
                i16PosType_Material_Stone[i] = -1;
                i16ItemPos_Material_Stone[i] = -1;
                i64ItemID_Material_Stone[i] = -1;
                i64ItemNum_Stone_After[i] = 0;
            }
            byItemSubDataType = 0;
            i64ItemSubDataValue = 0;
			byItemRank_After = 0;
			i32FightPower = 0;
            i32Result = -1;
            i32SubResult = 0;
            i64Money_After = 0;
        }

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 보스전 드랍아이템 정보 공개
	 * PACKET - GS_SINGLE_BATTLE_DROP_ITEM_NFY
	 * PROTOCOL - PROTOCOL_GS_SINGLE_BATTLE_DROP_ITEM_NFY
	 * </pre>
	 */ 
	public class GS_SINGLE_BATTLE_DROP_ITEM_NFY : SUB_PACKET, IPoolable
	{
		public Int32   param = 0;

		public void OnAcquire()
		{
			param      = 0;
		}

		public void OnRelease()
		{
		}
	};


	// <summary>
	// 배틀 끝남을 서버에 알림
	// PROTOCOL - PROTOCOL_GS_SINGLE_BATTLE_FINISH_REQ
	// PACKET 	- GS_SINGLE_BATTLE_FINISH_REQ
	// </summary>
	public class GS_SINGLE_BATTLE_FINISH_REQ: IPoolable
	{
		/// <summary>
		/// A new instance holds 0 here, which the field comment calls failure, until OnAcquire sets
		/// -1, which it calls time over. Neither reset value is the success code 99, so the sender
		/// always has to set it.
		/// </summary>
		public Int32	iResult;				// 성공: 99, 실패: 0, 타임 오버: -1
		public Int32	TouchCount   = 0;
		public byte		LogbIsAutoBattle = 0;		// 경험치, 골드 2배 수령 체크( 자동 체크:1, 수동체크: 0)
        public Int64    i64TotalKillCount = 0;		// 적을 처치한 수
		/// <summary>
		/// UseItemUnique and i64UseItemNum both have 3 entries and are cleared by one loop of 3, so
		/// they must keep the same length.
		/// </summary>
		public Int64[]  UseItemUnique  = new Int64[3];
        public Int64[]  i64UseItemNum   = new long[3];
		public bool		bForceClose = false;
		/// <summary>
		/// DateTime ticks are 100-nanosecond units, so one second is 10,000,000 ticks. This value
		/// is neither seconds nor milliseconds.
		/// </summary>
		public Int64	i64CompleteTime = 0;	// 배틀 클리어한 시간 (전투 서버의 DateTime의 Tick)

		public void OnAcquire()
		{
			iResult   = -1;
			TouchCount = 0;

			LogbIsAutoBattle = 0;
            i64TotalKillCount = 0;

            // Both item arrays reset to 0 in the same pass, so an unused slot reads as unique 0
            // with count 0.
            for (int i = 0; i < 3; ++i)
			{
				UseItemUnique[i]  = 0;
                i64UseItemNum[i] = 0;
			}
			bForceClose = false;
			i64CompleteTime = 0;
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 배틀 끝을 게임서버에
	 * PACKET - GS_SINGLE_BATTLE_FINISH_ACK
	 * PROTOCOL - PROTOCOL_GS_SINGLE_BATTLE_FINISH_ACK
	 * </pre>
	 */ 
	public class GS_SINGLE_BATTLE_FINISH_ACK : SUB_PACKET, IPoolable
	{
		public Int32 iResult	 = -1;

		//User
		public Int16						UserLevel;
		public bool							IsUserLevelUp = false;
		public clGS_CHAR_BATTLE_FINISH_DATA[]	CharBattleFinishData = new clGS_CHAR_BATTLE_FINISH_DATA[7];


		public bool					IsEventRaid		= false;

		public int 					i32BattleResult = 0;		//퍼팩트 완료 여부

		/// <summary>
		/// Both condition arrays have 20 entries and are cleared by a single loop of 20, so they
		/// must be resized together.
		/// </summary>
		public Int16[]				i16ConditionUnique = new Int16[20];
		public long[]				i64ConditionValue = new Int64[20];

		public Agit_Work_Data[]		_Agit_Work_Data_Item_Make = new Agit_Work_Data[5];

		public Int16				i16UserSubDataType;
		public Int64				i64UserSubDataValue;

		public Int16				i16HeroConditionUnique;

		public SCENARIO_RANK_REWARD_INFO		_ScenarioRankRewardInfo = new SCENARIO_RANK_REWARD_INFO();
		public clCOMPLETEDUNGEON_DATA			_CompleteDungeonData;
		public BATTLE_REPEAT_REWARD_INFO		_BattleRepeatRewardInfo;

		public cl_GuildMakeItemData[] _GuildMakeItemData;

        public ACTIONPOWER                      _ActionPower = new ACTIONPOWER();

		/// <summary>
		/// Every nested object is allocated once here, and OnAcquire only resets them in place. As
		/// a result, reuse from the pool does not allocate, and no slot is null after construction.
		/// </summary>
		public GS_SINGLE_BATTLE_FINISH_ACK()
		{
			// The bound 7 must match the length of CharBattleFinishData, or the loop throws
			// IndexOutOfRangeException.
			for (int i=0; i < 7; ++i)
				CharBattleFinishData[i]   = new clGS_CHAR_BATTLE_FINISH_DATA();


            // The bound 5 must match the length of _Agit_Work_Data_Item_Make; the reset loop in
            // OnAcquire uses the same 5.
            for (int i = 0; i < 5; ++i)
            {
                _Agit_Work_Data_Item_Make[i] = new Agit_Work_Data();
            }

			_CompleteDungeonData = new clCOMPLETEDUNGEON_DATA();

			_BattleRepeatRewardInfo = new BATTLE_REPEAT_REWARD_INFO();

			// This array is sized here rather than at declaration, and the reset loop in OnAcquire
			// hardcodes the same 2.
			_GuildMakeItemData = new cl_GuildMakeItemData[2];
			for (byte i=0; i<2; ++i)
				_GuildMakeItemData[i] = new cl_GuildMakeItemData();
		}
		
		public void OnAcquire()
		{
			iResult   = -1;

			UserLevel 		= 0;
			IsUserLevelUp	= false;

			IsEventRaid		= false;

			// Character slots are reset with Init(), not OnAcquire(). The bound 7 must match the
			// length given at declaration.
			for (int i=0; i < 7; ++i)
				CharBattleFinishData[i].Init();

			for (int i=0; i < 20; i++)
			{
				i16ConditionUnique[i] = 0;
				i64ConditionValue[i] = 0;
			}

			i32BattleResult = 0;

            for (int i = 0; i < 5; ++i)
            {
			    _Agit_Work_Data_Item_Make[i].OnAcquire();
            }
			i16UserSubDataType 	= 0;
			i64UserSubDataValue = 0;

			_ScenarioRankRewardInfo.OnAcquire();

			_CompleteDungeonData.OnAcquire();

			_BattleRepeatRewardInfo.OnAcquire();

			for (byte i=0; i<2; ++i)
				_GuildMakeItemData[i].OnAcquire();

			i16HeroConditionUnique = 0;
		}

		public void OnRelease()
		{ }
	};

	/**
	 * <pre>
	 * 조건 퀘스트 항목 날...날이 추가 될 때
	 * PACKET - GS_GUIDE_QUEST_INFO_NFY
	 * PROTOCOL - PROTOCOL_GS_GUIDE_QUEST_INFO_NFY
	 * </pre>
	 */ 
	public class GS_GUIDE_QUEST_INFO_NFY : IPoolable
	{
		public Int16				QuestType;
		public Int32    i32Result  = -1;
		public GUIDE_QUEST_INFO		info = new GUIDE_QUEST_INFO();

		public void OnAcquire()
		{
			i32Result   = -1;
			QuestType = 0;
			info.Init();
		}

		public void OnRelease()
		{ }
	};

	/**
	 * <pre>
	 * 완료 한 퀘스트 보상 요청
	 * PACKET - GS_GUIDE_QUEST_REWARD_REQ
	 * PROTOCOL - PROTOCOL_GS_GUIDE_QUEST_REWARD_REQ
	 * </pre>
	 */ 
	public class GS_GUIDE_QUEST_REWARD_REQ : IPoolable
	{
      	public Int32   QuestNumber = 0;
	  	public Int16   QuestType = 0;
		public void OnAcquire()
		{
			QuestNumber = 0;
			QuestType = 0;
		}
		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 완료 한 퀘스트 보상
	 * PACKET - GS_GUIDE_QUEST_REWARD_ACK
	 * PROTOCOL - PROTOCOL_GS_GUIDE_QUEST_REWARD_ACK
	 * </pre>
	 */ 
	public class GS_GUIDE_QUEST_REWARD_ACK : IPoolable
	{
		public Int16				QuestType;
		public Int32    i32Result  = -1;
		public GUIDE_QUEST_INFO		info = new GUIDE_QUEST_INFO();
		public cl_ITEM_DATA[]		_RewardItem = new cl_ITEM_DATA[20];
		/// <summary>
		/// All 20 reward slots are allocated up front and reset in place on each acquire, so none
		/// is ever null.
		/// </summary>
		public GS_GUIDE_QUEST_REWARD_ACK()
		{
			for (int i=0; i<20; ++i)
				_RewardItem[i] = new cl_ITEM_DATA();
		}
		
		public void OnAcquire()
		{
			i32Result   = -1;
			QuestType = 0;
			info.Init();

			for (int i=0; i<20; ++i)
				_RewardItem[i].OnAcquire();
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 빌딩에 들어가기 요청
	 * PACKET - GS_BUILDING_IN_REQ
	 * PROTOCOL - PROTOCOL_GS_BUILDING_IN_REQ
	 * </pre>
	 */ 
	public class GS_BUILDING_IN_REQ : IPoolable
	{
		public int	BuildingID	  = 0;

		public void OnAcquire()
		{
			BuildingID	  = 0;

		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 전투 시작 퀘스트의 전투 비추기용
	 * PACKET - GS_PREVIOUS_BATTLE_USE_ITEM_REQ
	 * PROTOCOL - PROTOCOL_GS_PREVIOUS_BATTLE_USE_ITEM_REQ
	 * </pre>
	 */ 
	public class GS_PREVIOUS_BATTLE_USE_ITEM_REQ : IPoolable
	{
		//ITEM
		public Int32[]	ItemUnique		  = new Int32[3];
		public Int16[]	useIteNum		  = new Int16[3];

		public void OnAcquire()
		{
			for(int i=0; i < 3; ++i)
			{
				ItemUnique[i]   = 0;
				useIteNum[i]    = 0;
			}
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 전투 시작 퀘스트의 전투 비추기용
	 * PACKET - GS_PREVIOUS_BATTLE_USE_ITEM_ACK
	 * PROTOCOL - PROTOCOL_GS_PREVIOUS_BATTLE_USE_ITEM_ACK
	 * </pre>
	 */ 
	public class GS_PREVIOUS_BATTLE_USE_ITEM_ACK : IPoolable
	{
		public Int32		iResult;

		public void OnAcquire()
		{
			iResult = -1;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 랭크의 끝을 알림
	 * PACKET - GS_RANK_BATTLE_DATA_NFY
	 * PROTOCOL - PROTOCOL_GS_RANK_BATTLE_DATA_NFY
	 * </pre>
	 */ 
	public class GS_RANK_BATTLE_DATA_NFY : IPoolable
	{
		public Int32    RankType = 0;
		public RANK_USER_BATTLEDATA_INFO				_Info = new RANK_USER_BATTLEDATA_INFO();
		public void OnAcquire()
		{
			_Info.OnAcquire();
			RankType = 0 ;
		}

		public void OnRelease()
		{
		}
	};


	/**
	 * <pre>
	 * 전체 랭킹
	 * PACKET - GS_ALL_RANK_BATTLE_DATA_NFY
	 * PROTOCOL - PROTOCOL_GS_ALL_RANK_BATTLE_DATA_NFY
	 * </pre>
	 */ 
	public class GS_ALL_RANK_BATTLE_DATA_NFY : IPoolable
	{
		public RANK_USER_BATTLEDATA_INFO[]			_Info = new RANK_USER_BATTLEDATA_INFO[2];
		public GS_ALL_RANK_BATTLE_DATA_NFY()
		{
			// Both info entries are created once and reset in place on acquire.
			for (int i=0; i<2; ++i)
				_Info[i] = new RANK_USER_BATTLEDATA_INFO();
		}

		public void OnAcquire()
		{
			for (int i=0; i<2; ++i)
				_Info[i].OnAcquire();
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * The PVP battle matching require 
	 * PACKET - GS_AI_PVP_BATTLE_MATCHING_REQ
	 * PROTOCOL - PROTOCOL_GS_AI_PVP_BATTLE_MATCHING_REQ
	 * </pre>
	 */ 
	public class GS_AI_PVP_BATTLE_MATCHING_REQ : IPoolable
	{
		public Int32 param = 0;

		public void OnAcquire()
		{
			param = 0;
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * The PVP battle matching ack
	 * PACKET - GS_AI_PVP_BATTLE_MATCHING_ACK
	 * PROTOCOL - PROTOCOL_GS_AI_PVP_BATTLE_MATCHING_ACK
	 * </pre>
	 */ 
	public class GS_AI_PVP_BATTLE_MATCHING_ACK : IPoolable
	{
		public Int32 i32Result = -1;
		/// <summary>
		/// These arrays hold a single entry but are still created and reset through loops of 1. A
		/// new length needs both loops changed.
		/// </summary>
		public RANK_USER_BATTLEDATA_INFO[]			PVP_RANK_DATA = new RANK_USER_BATTLEDATA_INFO[1];

		public AI_HERO_DATA[]						PvP_AI_ENEMY_HERO_DATA = new AI_HERO_DATA[1];
		public clHeroInfo							_Hero_Leader = new clHeroInfo();
		public clCHAR_EQUIPITEM_DATA				_HeroEquipItem_Leader = new clCHAR_EQUIPITEM_DATA();	
		public Boolean 								IsShowCostumCap;
		public Boolean 								IsShowCostumDress;
		public GS_AI_PVP_BATTLE_MATCHING_ACK()
		{
			for(int i=0; i<1; ++i)
			{
				PVP_RANK_DATA[i] = new RANK_USER_BATTLEDATA_INFO();
			}
			for(int i=0; i<1; ++i) 
			{
				PvP_AI_ENEMY_HERO_DATA[i] = new AI_HERO_DATA();
			}
		}

		public void OnAcquire() 
		{
			i32Result = -1 ;
			// The costume flags reset to true, whereas a freshly constructed instance holds false
			// until OnAcquire runs.
			IsShowCostumCap = true ;
			IsShowCostumDress= true ;
			for(int i=0; i<1; ++i) 
				PvP_AI_ENEMY_HERO_DATA[i].OnAcquire();
			
			for(int i=0; i<1; ++i)
				PVP_RANK_DATA[i].OnAcquire();

			_Hero_Leader.OnAcquire();
			_HeroEquipItem_Leader.OnAcquire();
        }

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * 방 생성 요청
	 * PACKET - GS_AI_PVP_BATTLE_ROOM_CREATE_REQ
	 * PROTOCOL - PROTOCOL_GS_AI_PVP_BATTLE_ROOM_CREATE_REQ
	 * </pre>
	 */ 
	public class GS_AI_PVP_BATTLE_ROOM_CREATE_REQ : IPoolable
	{

	  	public Int32 		SelectIndex;
		public Int64 		ClientNowTimeTick;

		public void OnAcquire()
		{ 
			SelectIndex = 0;
			ClientNowTimeTick = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 방 생성 Ack
	 * PACKET - GS_AI_PVP_BATTLE_ROOM_CREATE_ACK
	 * PROTOCOL - PROTOCOL_GS_AI_PVP_BATTLE_ROOM_CREATE_ACK
	 * </pre>
	 */ 
	public class GS_AI_PVP_BATTLE_ROOM_CREATE_ACK : IPoolable
	{
		public Int32		i32result = -1;
		public Int64 		PvPTimeTick;
		public int 			HeroKind;
		public Int64 		i64Unique;
		public int 			BattleType;
		public int 			UserBattleTeam;
		public byte 		byPlayerNum;
		public Int64 		ClientNowTimeTick;
		public Int64 		ServerTimeTick;

		public void OnAcquire()
		{
			i32result = -1;
			PvPTimeTick = 0;
			HeroKind = 0;
            i64Unique = 0;
			BattleType = 0;
			UserBattleTeam = 0;
			byPlayerNum = 0;
			ClientNowTimeTick = 0;
			ServerTimeTick = 0;
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * 랭킹 배틀 끝을 클라에 알림
	 * PACKET - GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY
	 * PROTOCOL - PROTOCOL_GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY
	 * </pre>
	 */ 
	public class GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY : IPoolable
	{
		public Int32 Result;
		public Int32 RankType = 0;
        public Int64 ThisBattlePoint = 0;
		public RANK_SCORES_DATA_INFO			BattleData = new RANK_SCORES_DATA_INFO();
		public void OnAcquire()
		{
			Result      	      = -1;
		    RankType              = 0;
			ThisBattlePoint       = 0;
			BattleData.OnAcquire();
		}

		public void OnRelease()
		{
		}

	};

	/**
	 * <pre>
	 * 반복 던전 보상 요청
	 * PACKET - GS_BATTLE_REPEAT_REWARD_REQ
	 * PROTOCOL - PROTOCOL_GS_BATTLE_REPEAT_REWARD_REQ
	 * </pre>
	 */ 
	public class GS_BATTLE_REPEAT_REWARD_REQ : IPoolable
	{
		public Int16[] i16RepeatGroupIndex = new Int16[10];
		public void OnAcquire()
		{
			// The Int16 loop index is enough for the 10 fixed entries.
			for(Int16 i = 0 ; i < 10 ; ++i)
			{
				i16RepeatGroupIndex[i] = 0;
			}
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 반복 던전 보상 요청 결과
	 * PACKET - GS_BATTLE_REPEAT_REWARD_ACK
	 * PROTOCOL - PROTOCOL_GS_BATTLE_REPEAT_REWARD_ACK
	 * </pre>
	 */ 
	public class GS_BATTLE_REPEAT_REWARD_ACK : IPoolable
	{
		public Int32					i32Count = 0;
		public BATTLE_REPEAT_REWARD_INFO[]			_BattleRepeatRewardInfo = new BATTLE_REPEAT_REWARD_INFO[10];
		public cl_ITEM_DATA[]			_RewardItem = new cl_ITEM_DATA[20];

		public Int32 i32Result    = -1;
		public Int32 i32SubResult = 0;

		/// <summary>
		/// All 10 info slots and all 20 reward slots are created once. OnAcquire resets them in
		/// place and sets i32Count back to 0.
		/// </summary>
		public GS_BATTLE_REPEAT_REWARD_ACK()
		{
			for(int i = 0 ; i < 10 ; ++i)
			{
				_BattleRepeatRewardInfo[i]	 =	new BATTLE_REPEAT_REWARD_INFO();
			}
			for(Int16 i = 0 ; i < 20 ; ++i)
			{
				_RewardItem[i] = new cl_ITEM_DATA();
			}
		}
		public void OnAcquire()
		{
			for(int i = 0 ; i < 10 ; ++i)
			{
				_BattleRepeatRewardInfo[i].OnAcquire();
			}
			for(Int16 i = 0 ; i < 20 ; ++i)
			{
				_RewardItem[i].OnAcquire();
			}
			i32Count = 0;
			i32Result = -1;
			i32SubResult = 0;
		}
		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 시나리오 랭크 보상 요청
	 * PACKET - GS_SCENARIO_RANK_REWARD_REQ
	 * PROTOCOL - PROTOCOL_GS_SCENARIO_RANK_REWARD_REQ
	 * </pre>
	 */ 
	public class GS_SCENARIO_RANK_REWARD_REQ : IPoolable
	{
		public Int16 i16RankGroupIndex = 0;
		public void OnAcquire()
		{
			i16RankGroupIndex = 0;
		}
		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 시나리오 랭크 보상 요청 결과
	 * PACKET - GS_SCENARIO_RANK_REWARD_ACK
	 * PROTOCOL - PROTOCOL_GS_SCENARIO_RANK_REWARD_ACK
	 * </pre>
	 */ 
	public class GS_SCENARIO_RANK_REWARD_ACK : IPoolable
	{
		public SCENARIO_RANK_REWARD_INFO		_ScenarioRankRewardInfo  = new SCENARIO_RANK_REWARD_INFO();
		public cl_ITEM_DATA[]			_RewardItem = new cl_ITEM_DATA[20];
		public Int32 i32Result    = -1;
		public Int32 i32SubResult = 0;
		public GS_SCENARIO_RANK_REWARD_ACK()
		{
			for(Int16 i = 0 ; i < 20 ; ++i)
			{
				_RewardItem[i] = new cl_ITEM_DATA();
			}
		}
		public void OnAcquire()
		{
			_ScenarioRankRewardInfo.OnAcquire();
			for(Int16 i = 0 ; i < 20 ; ++i)
			{
				_RewardItem[i].OnAcquire();
			}
			i32Result = -1;
			i32SubResult = 0;
		}
		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 무한 던전 배틀 시작 요청
	 * PACKET - GS_MAZE_BATTLE_START_REQ
	 * PROTOCOL - PROTOCOL_GS_MAZE_BATTLE_START_REQ
	 * </pre>
	 */ 
	public class GS_MAZE_BATTLE_START_REQ : IPoolable
	{
		public Int32	i32FloorID = 0;

		public void OnAcquire()
		{
			i32FloorID = 0;
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 서버가 무한 던전 배틀시작 결과 보내줌
	 * PACKET - GS_MAZE_BATTLE_START_ACK
	 * PROTOCOL - PROTOCOL_GS_MAZE_BATTLE_START_ACK
	 * </pre>
	 */ 
	public class GS_MAZE_BATTLE_START_ACK : IPoolable
	{
		/// <summary>
		/// This ack carries three separate result codes: overall, money and user sub data. All
		/// three start at -1 and are reset to -1 on acquire.
		/// </summary>
		public Int32 i32Result = -1;

        //*******************
        //자원 결과
        public Int32    i32Result_Money = -1;
		public Int64	i64Money_Need   = 0;
		public Int64	i64Money_After  = 0;

        //************************
        //유저 갱신 처리 
		public Int32	   i32Result_UserSubData = -1;
		public Int16	   i16UserSubDataType = 0;
		public Int64    i64UserSubDataValue = 0;

        // ***********************
		//배틀 시작 한 던전 정보
		public Int32	i32FloorID      = 0;
		public Int64	i64StartTimeSec = 0;

		public Int32 i32SubResult = 0;	// 클라이언트 실시간 검증 정보

		public GS_MAZE_BATTLE_START_ACK()
		{

		}
		public void OnAcquire()
		{
			i32FloorID = 0;
			i64StartTimeSec = 0;
			i32Result = -1;
			i32SubResult = 0;

			i64Money_Need = 0;
			i64Money_After = 0;
			i16UserSubDataType = 0;
			i64UserSubDataValue = 0;
			i32Result_Money = -1;
			i32Result_UserSubData = -1;
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 클라가 무한 던전 배틀 끝을 보냄
	 * PACKET - GS_MAZE_BATTLE_FINISH_REQ
	 * PROTOCOL - PROTOCOL_GS_MAZE_BATTLE_FINISH_REQ
	 * </pre>
	 */ 
	public class GS_MAZE_BATTLE_FINISH_REQ : IPoolable
	{
		public Int32	i32FloorID = 0;
		public byte		byClear = 0;		// 이건 이제 1. 필요없음..
		/// <summary>
		/// Here LogbIsAutoBattle is an int, while GS_SINGLE_BATTLE_FINISH_REQ declares the same
		/// field as a byte.
		/// </summary>
		public int		LogbIsAutoBattle = 0;		// 경험치, 골드 2배 수령 체크( 자동 체크:1, 수동체크: 0)
		public byte		byGiveUp    = 0;

		public Int32[] 	i32UseItemUnique = new Int32[3];
		public Int64[]	i64UseItemNum          = new Int64[3];
		public void OnAcquire()
		{
			i32FloorID = 0;
			byClear = 0;
			LogbIsAutoBattle = 0;
			byGiveUp = 0;

			// Both item arrays hold 3 entries and are cleared together; the loop bound must follow
			// their length.
			for (int i = 0; i < 3; ++i)
			{
				i32UseItemUnique[i]  = 0;
				i64UseItemNum[i] = 0;
			}
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 클라 끝에 대한 결과를 서버가 보내줌
	 * PACKET - GS_MAZE_BATTLE_FINISH_ACK
	 * PROTOCOL - PROTOCOL_GS_MAZE_BATTLE_FINISH_ACK
	 * </pre>
	 */ 
	public class GS_MAZE_BATTLE_FINISH_ACK : IPoolable
	{
		public Int32 	i32FloorID = 0;
		public byte		byClear = 0;
		public byte		byRepeatReward = 0;
        public cl_ITEM_DATA[]  _RewardItem = new cl_ITEM_DATA[20];
		public byte		byReward = 0;
		public Int16	i16UserSubDataType = 0;
		public Int64	i64UserSubDataValue = 0;

		public byte		byGiveUp = 0;
        
		public Int32 	i32SubResult = 0;	// 클라이언트 실시간 검증 정보

        public ACTIONPOWER    _ActionPower = new ACTIONPOWER();

		public Int32 i32Result = -1;
	    // 기존 사용 아이템 정보
		public cl_ITEM_DATA[] _UserItemData = new cl_ITEM_DATA[3];

		public cl_GuildMakeItemData[] _GuildMakeItemData;

		/// <summary>
		/// The reward, used-item and guild slots are allocated once. OnAcquire resets them in
		/// place, together with _ActionPower, which is created at declaration.
		/// </summary>
		public GS_MAZE_BATTLE_FINISH_ACK()
		{
			for(int i=0;i< 20;i++)
				_RewardItem[i]		= new cl_ITEM_DATA();
			for (int i = 0; i < 3; ++i)
				_UserItemData[i]		= new cl_ITEM_DATA();

			_GuildMakeItemData = new cl_GuildMakeItemData[2];
			for (byte i=0; i<2; ++i)
				_GuildMakeItemData[i] = new cl_GuildMakeItemData();
		}

		public void OnAcquire()
		{
			i32FloorID = 0;
			byClear = 0;
            byRepeatReward = 0;
			for(int i=0;i<20;i++)
				_RewardItem[i].OnAcquire();
			byReward = 0;
			i16UserSubDataType = 0;
			i64UserSubDataValue = 0;

			byGiveUp = 0 ;

			_ActionPower.OnAcquire();

			i32Result = -1;
			i32SubResult = 0;
			for (int i = 0; i < 3; ++i)
				_UserItemData[i].OnAcquire();

			for (byte i=0; i<2; ++i)
				_GuildMakeItemData[i].OnAcquire();
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 아이템 진화/각성 요청
	 * PACKET - GS_ITEM_EVOLUTION_REQ
	 * PROTOCOL - PROTOCOL_GS_ITEM_EVOLUTION_REQ
	 * </pre>
	 */ 
	public class GS_ITEM_EVOLUTION_REQ : IPoolable
	{
		public byte	byType		= 0;
		public Int64	i64HeroID = 0;
        public Int16	i16PosType_Dest = -1;
		public Int16	i16ItemPos_Dest = -1;
		public Int64 	i64ItemID_Dest = 0;
		public Int64	i64HeroID_Material = 0;
        public Int16	i16PosType_Material = -1;
		public Int16	i16ItemPos_Material = -1;
		public Int64	i64ItemID_Material = 0;
		public Int16	i16MakeEvolutionGroup	= 0;
		/// <summary>
		/// The three keep flags are cleared on acquire; the matching ack has its own three-entry
		/// array with the same reset.
		/// </summary>
		public byte[]	byRandomOptionKeep	= new byte[3];
		public void OnAcquire()
		{
			byType = 0;
			i64HeroID = 0;
            i16PosType_Dest = -1;
            i16ItemPos_Dest = -1;
            i64ItemID_Dest = 0;
			i64HeroID_Material = 0;
            i16PosType_Material = -1;
            i16ItemPos_Material = -1;
            i64ItemID_Material = 0;
			i16MakeEvolutionGroup = 0;

			for(int i = 0; i < 3; i++)
				byRandomOptionKeep[i] = 0;
		}

		public void OnRelease()
		{
		}
	};
	/**
	 * <pre>
	 * 아이템 진화/각성 총 요청 결과 합산 패킷
	 * PACKET - GS_ITEM_EVOLUTION_ACK
	 * PROTOCOL - PROTOCOL_GS_ITEM_EVOLUTION_ACK
	 * </pre>
	 */ 
	public class GS_ITEM_EVOLUTION_ACK : IPoolable
	{
		public byte	byType = 0;
        //기존 아이네 유니크
        public Int64 i64HeroID = 0;
        public Int16 i16PosType_Dest = -1;
        public Int16 i16ItemPos_Dest = -1;
		public Int64	i64ItemID_Dest = 0;
        //소모 영웅 유니크
        public Int64 i64HeroID_Material = 0;
        public Int16 i16PosType_Material = -1;
        public Int16 i16ItemPos_Material = -1;
        public Int64 i64ItemID_Material = 0;
        //기존 아이템
        public byte byItemSubDataType = 0;
		public Int64 i64ItemSubDataValue = 0;
        //새로운 아이템
        public ITEM _NewItem = new ITEM();
		public Int32	i32FightPower = 0;
		public Int32	i32FightPower_Material = 0;
		//소모 아이템 정보
		public clDB_ITEM_DATA[]		_NeedItemData = new clDB_ITEM_DATA[4];
        public byte[] byRandomOptionKeep = new byte[3];
        public cl_ITEM_DATA _NeedItemDataHearts = new cl_ITEM_DATA();
		public Int32	i32Result	= -1;
		public Int32	i32SubResult = 0;
		public Int64	i64AfterMoney;

		/// <summary>
		/// The four _NeedItemData slots are created once. _NewItem and _NeedItemDataHearts are
		/// created at declaration, and all of them are reset in place on acquire.
		/// </summary>
		public GS_ITEM_EVOLUTION_ACK()
		{
			for(int i=0; i<4; ++i)
				_NeedItemData[i] = new clDB_ITEM_DATA();
		}

		public void OnAcquire()
		{
			byType = 0;
			i64HeroID = 0;
            i16PosType_Dest = -1;
            i16ItemPos_Dest = -1;
            i64ItemID_Dest = 0;
			i64HeroID_Material = 0;
            i16PosType_Material = -1;
            i16ItemPos_Material = -1;
            i64ItemID_Material = 0;
			byItemSubDataType = 0;
			i64ItemSubDataValue = 0;
			_NewItem.OnAcquire();
			// The bound 4 must match the four slots created in the constructor, or the loop
			// throws.
			for(int i=0; i<4; ++i)
				_NeedItemData[i].OnAcquire();
			i32FightPower = 0;
			i32FightPower_Material	= 0;
			// The loop bound 3 must match the length of byRandomOptionKeep given at declaration.
			for(int i=0; i<3; ++i)
				byRandomOptionKeep[i]	= 0;
			_NeedItemDataHearts.OnAcquire();
			i32Result = -1;
			i32SubResult = 0;
			i64AfterMoney = 0;
		}

		public void OnRelease()
		{
		}
	};

	// <summary>
	// 랭크 주간 보상 우편 발송
	// PACKET - GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ
	// PROTOCOL - PROTOCOL_GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ
	// </summary>
	public class GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ : IPoolable
	{
		public Int32		RankType;			// 랭크 타입

		public void OnAcquire()
		{
			RankType = 0;
		}

		public void OnRelease()
		{
		}
	};

	// <summary>
	// 랭크 주간 보상 우편 발송 결과
	// PACKET - GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK
	// PROTOCOL - PROTOCOL_GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK
	// </summary>
	public class GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK : SUB_PACKET, IPoolable
	{
		public Int32		Result;			// 결과
		public Int32		RankType;			// 랭크 타입
		public Int32		PreviousGrade;			// 한단계 낮은 티어
		public Int32		PreviousRank;			// 한단계 낮은 티어의 줄세우기
		public Int32		LastPreviousRank;		// 한단계 낮은 티어의 줄세우기(나의줄)

		public void OnAcquire()
		{
			Result = 0;
			RankType = 0;
			PreviousGrade = 0;
			PreviousRank = 0;
			LastPreviousRank = 0;
		}

		public void OnRelease()
		{
		}
	};

	// <summary>
	// 유저 커먼 ATB 세팅 요청
	// PACKET - GS_USER_COMMON_ATB_REQ
	// PROTOCOL - PROTOCOL_GS_USER_COMMON_ATB_REQ
	// </summary>
	public class GS_USER_COMMON_ATB_REQ : IPoolable
	{
		public bool		bFlagOn;					// flag on/off
		public Int16	i16UserCommonAtbType;		// 커먼 ATB 타입

		public void OnAcquire()
		{
			bFlagOn = false;
			i16UserCommonAtbType = 0;
		}

		public void OnRelease()
		{
		}
	};

	// <summary>
	// 유저 커먼 ATB 세팅 결과
	// PACKET - GS_USER_COMMON_ATB_ACK
	// PROTOCOL - PROTOCOL_GS_USER_COMMON_ATB_ACK
	// </summary>
	public class GS_USER_COMMON_ATB_ACK : IPoolable
	{
		public bool		bFlagOn;					// flag on/off
		public Int16	i16UserCommonAtbType;		// 커먼 ATB 타입
		public Int32	i32Result		= -1;		// i32Result - 유저가 동일한 ATB를 계속 on하려는값 보낼때 못바꾸게 체크용으로 사용
		public Int16	i16UserSubDataType = 0;
		public Int64	i64UserSubDataValue = 0;
		public Int32	i32SubResult = 0;			// 클라이언트 실시간 검증 정보

		public void OnAcquire()
		{
			bFlagOn	=	false;
			i16UserCommonAtbType	=	0;

			i16UserSubDataType = 0;
			i64UserSubDataValue	=	0;

			i32Result	=	-1;
			i32SubResult = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * User name check
	 * PACKET - GS_USER_NAME_CHECK_REQ
	 * PROTOCOL - PROTOCOL_GS_USER_NAME_CHECK_REQ
	 * </pre>
	 */ 
	public class GS_USER_NAME_CHECK_REQ : IPoolable
	{
		public char[] name = new char[21];

		public void OnAcquire()
		{
			// name is a fixed 21-char buffer kept across acquires. It is passed by ref, so
			// InItChar may either clear it in place or replace the array.
			COMMON_Type.InItChar(ref name);
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * User name check
	 * PACKET - GS_USER_NAME_CHECK_ACK
	 * PROTOCOL - PROTOCOL_GS_USER_NAME_CHECK_ACK
	 * </pre>
	 */ 
	public class GS_USER_NAME_CHECK_ACK : IPoolable
	{
		public Int32 result;
		public char[] name = new char[21];

		public void OnAcquire()
		{
			result = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 유저의 하루 보상 보상을 요청
	 * PACKET - GS_ONEDAY_REWARD_GET_REQ
	 * PROTOCOL - PROTOCOL_GS_ONEDAY_REWARD_GET_REQ
	 * </pre>
	 */
	public class GS_ONEDAY_REWARD_GET_REQ : IPoolable
	{
		public Int32 OneDayBattleType;

		public void OnAcquire()
		{
			OneDayBattleType = 0;
		}

		public void OnRelease()
		{
		}
	};


	/**
	 * <pre>
	 * 유저의 하루 보상 보상을 요청
	 * PACKET - GS_ONEDAY_REWARD_GET_ACK
	 * PROTOCOL - PROTOCOL_GS_ONEDAY_REWARD_GET_ACK
	 * </pre>
	 */
	public class GS_ONEDAY_REWARD_GET_ACK : IPoolable
	{
		public ONEDAY_BATTLE_REWARD_INFO			Info = new ONEDAY_BATTLE_REWARD_INFO();

		public void OnAcquire()
		{
			Info.init();
		}

		public void OnRelease()
		{
		}
	};


	/**
	 * <pre>
	 * 유저의 하루 보상 보상 전달
	 * PACKET - GS_ONEDAY_REWARD_INFO_NFY
	 * PROTOCOL - PROTOCOL_GS_ONEDAY_REWARD_INFO_NFY
	 * </pre>
	 */
	public class GS_ONEDAY_REWARD_INFO_NFY : IPoolable
	{
		public Int32 Result;
		public ONEDAY_BATTLE_REWARD_INFO			Info = new ONEDAY_BATTLE_REWARD_INFO();

		public void OnAcquire()
		{
			Result = 0;
			Info.init();
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 하루 보상 우편 발송
	 * PACKET - GS_ONEDAY_REWARD_SEND_MAIL_REQ
	 * PROTOCOL - PROTOCOL_GS_ONEDAY_REWARD_SEND_MAIL_REQ
	 * </pre>
	 */ 
	public class GS_ONEDAY_REWARD_SEND_MAIL_REQ : IPoolable
	{
		public Int32		OneDayBattleType;
		public Int64    OneDayRewardATB = 0;
		public void OnAcquire()
		{
			OneDayRewardATB = 0;
			OneDayBattleType = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 하루 보상 우편 발송 결과
	 * PACKET - GS_ONEDAY_REWARD_SEND_MAIL_ACK
	 * PROTOCOL - PROTOCOL_GS_ONEDAY_REWARD_SEND_MAIL_ACK
	 * </pre>
	 */
	public class GS_ONEDAY_REWARD_SEND_MAIL_ACK : SUB_PACKET, IPoolable
	{
		public Int32		Result;			// 결과
		public Int32		OneDayBattleType;
		public Int64    OneDayRewardATB = 0;
		public void OnAcquire()
		{
			Result = 0;
			OneDayRewardATB = 0;
			OneDayBattleType = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 랭크를 불러옴. 0이 최고
	 * PACKET - GS_RANK_PAGE_REQ
	 * PROTOCOL - PROTOCOL_GS_RANK_PAGE_REQ
	 * </pre>
	 */ 
	public class GS_RANK_PAGE_REQ : IPoolable
	{
	  	public Int32   Page = 0;
	  	public Int32   RankType = 0;
		public void OnAcquire()
		{
			Page = 0;
			RankType = 0;
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * 랭크를 불러옴 0이 최고
	 * PACKET - GS_RANK_PAGE_ACK
	 * PROTOCOL - PROTOCOL_GS_RANK_PAGE_ACK
	 * </pre>
	 */ 
	public class GS_RANK_PAGE_ACK : SUB_PACKET, IPoolable
	{
	  	public Int32   Page = 0;
        public Int32   MaxPageSize = 0;
        public Int32   Max_UserNum = 0;
		public Int32   RankType = 0;
		
		public void OnAcquire()
		{
			Page = 0;
            MaxPageSize = 0;
            Max_UserNum = 0;
		}

		public void OnRelease()
		{
		}
	};

	/**
	 * <pre>
	 * 유저 랭킹을 불러옴. 유저 랭적을 중심으로 앞*range개 , 뒤 *range만큼 불러옴.
	 * PACKET - GS_RANK_BY_MYRANK_REQ
	 * PROTOCOL - PROTOCOL_GS_RANK_BY_MYRANK_REQ
	 * </pre>
	 */ 
	public class GS_RANK_BY_MYRANK_REQ : IPoolable
	{
		public Int32       range = 0;
		public Int32  	   RankType = 0;
		public void OnAcquire()
		{
			range = 0;
			RankType = 0;
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * 유저 랭킹을 불러옴.
	 * PACKET - GS_RANK_BY_MYRANK_ACK
	 * PROTOCOL - PROTOCOL_GS_RANK_BY_MYRANK_ACK
	 * </pre>
	 */ 
	public class GS_RANK_BY_MYRANK_ACK : SUB_PACKET, IPoolable
	{
	  	public Int32   range = 0;
        public Int32  	Max_UserNum = 0;
		public Int32    RankType = 0;
		public void OnAcquire()
		{
			Max_UserNum = 0;
			range = 0;
			RankType = 0;
		}

		public void OnRelease()
		{
		}
	};
	
	/**
	 * <pre>
	 * Settings the camp
	 * PACKET - GS_CAMP_SET_REQ
	 * PROTOCOL - PROTOCOL_GS_CAMP_SET_REQ
	 * </pre>
	 */ 
	public class GS_CAMP_SET_REQ : IPoolable
	{
		public Int64				i64HeroID;						// 영응아이디
		public byte					byHeroPosType;					// 영웅 ArrangeIndex( 0~9 )
		public byte					bySlotIndex;					// 캠프 슬롯( 0 ~ (int)ConstDefine.MAX_CAMP_SLOT_COUNT )
		public void OnAcquire()
		{
			bySlotIndex    = 0;								
			byHeroPosType  = 0;
			i64HeroID         = 0;
		}

		public void OnRelease()
		{
		}
	};

}
