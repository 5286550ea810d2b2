/*
 * Declares plain message data classes, each implementing Core.Memory.IPoolable so a pool can hand
 * out an existing instance again: OnAcquire writes default values back into the fields, OnRelease
 * is empty, and any nested object or array element is created once and then reset in place through
 * its own Init or OnAcquire. Several classes also derive from SUB_PACKET while keeping the same
 * reset pattern. Many result fields default to RES.INVALID, identifier fields to 0, and some type
 * or parameter fields to -1 or a COMMON_CONSTANT value, so a field the receiver never writes keeps
 * a recognisable default. Array sizes are literals repeated in constructors and reset loops.
 */
using System;
using System.Xml.Serialization;


using Teldetec.COMMON;

namespace PROTOCOL
{
	namespace GAME
	{
		/// <summary>
		/// MailType resets to COMMON_CONSTANT.MAIL_TYPE_NONE here, while the receive-all request
		/// further down resets it to MAIL_TYPE_NORMAL, so each message carries its own default mail
		/// type.
		/// </summary>
		public class GS_MAIL_DELETE_ALL_REQ : Core.Memory.IPoolable
		{
			public Int64								UserID;
			public Int16								MailType;

			public void OnAcquire()
			{
				UserID									= 0L;
				MailType								= COMMON_CONSTANT.MAIL_TYPE_NONE;
			}

			public void OnRelease()
			{
			}
		}
		/// <summary>
		/// The whole payload is one i16UserSubDataType/i64UserSubDataValue pair, the same pair
		/// several acknowledgements in this file also carry; both reset to 0.
		/// </summary>
		public class GS_RAID_USER_SUB_DATA_NFY : Core.Memory.IPoolable
		{
			public Int16	i16UserSubDataType;
			public Int64	i64UserSubDataValue;

			public void OnAcquire()
			{
				i16UserSubDataType	= 0;
				i64UserSubDataValue	= 0;
			}

			public void OnRelease()
			{
			}
		}


		/// <summary>
		/// Result starts without an initializer, so it is 0 until OnAcquire first sets RES.INVALID.
		/// </summary>
		public class GS_MAIL_DELETE_ALL_ACK : Core.Memory.IPoolable
		{
			public Int32 								Result;
			public Int16								MailType;

			public void OnAcquire()
			{
				Result								= RES.INVALID;
				MailType							= COMMON_CONSTANT.MAIL_TYPE_NONE;
			}

			public void OnRelease()
			{
			}
		}
		
		
		/// <summary>
		/// Unlike the delete-all request, the default mail type after reuse is MAIL_TYPE_NORMAL.
		/// </summary>
		public class GS_MAIL_RECEIVE_REWARD_ALL_REQ : Core.Memory.IPoolable
		{
			public Int64								UserID;
			public Int16								MailType;

			public void OnAcquire()
			{
				UserID								= 0;
				MailType							= COMMON_CONSTANT.MAIL_TYPE_NORMAL;
			}

			public void OnRelease()
			{
			}
		}
		
		public class GS_MAIL_RECEIVE_REWARD_ALL_ACK : Core.Memory.IPoolable
		{
			public Int32 								Result;

			public void OnAcquire()
			{
				Result								= RES.INVALID;
			}

			public void OnRelease()
			{
			}
		}

		public class GS_BATTLE_REVIVE_REQ : Core.Memory.IPoolable
		{
			public Int32								i32MapID;
			public Int32								i32FloorUnique;
			public Int16								i16DifficultyLeve;

			public void OnAcquire()
			{
				i32MapID								= 0;
				i32FloorUnique							= 0;
				i16DifficultyLeve						= 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// _NeedItem is allocated once and reset through its own OnAcquire, so the same instance is
		/// kept across reuse.
		/// </summary>
		public class GS_BATTLE_REVIVE_ACK : Core.Memory.IPoolable
		{
			public Int32								i32SubResult;
			public cl_ITEM_DATA							_NeedItem			= new cl_ITEM_DATA();
			public Int32								i32Result = RES.INVALID;

			public void OnAcquire()
			{
				_NeedItem.OnAcquire();
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
			}

			public void OnRelease()
			{
			}
		}

		// 로그 저장용 2011.07.29
		public class GS_ABUSE_LOG_REQ : Core.Memory.IPoolable
		{
			public Byte         AbuseType;			// 로그 타입
			public float        FinalDistance;		// 마지막으로 움직인 거리
			/// <summary>
			/// Fixed 128-character buffer allocated once per instance; OnAcquire passes it by ref
			/// to COMMON_Type.InItChar rather than allocating a new array.
			/// </summary>
			public char[]		LogMsg = new char[128];

			public void OnAcquire()
			{
				AbuseType = 0;
				FinalDistance = 0;
				COMMON_Type.InItChar( ref LogMsg );
			}

			public void OnRelease()
			{
			}
		}

		public class GS_ATTENDANCE_REWARD_REQ : Core.Memory.IPoolable
		{
			public byte             byAttendanceType;

			public void OnAcquire()
			{
				byAttendanceType = 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// Holds attendance data, twenty reward items and two sub-data type/value pairs; the reward
		/// array is filled in the constructor so OnAcquire can reset each element in place.
		/// </summary>
		public class GS_ATTENDANCE_REWARD_ACK : Core.Memory.IPoolable
		{
			public ATTENDANCE_DATA							_AttendanceData 	= new ATTENDANCE_DATA();
			public cl_ITEM_DATA[]							_RewardItem 		= new cl_ITEM_DATA[20];
			public Int16									i16UserSubDataType;
			public Int64									i64UserSubDataValue;
			/// <summary>
			/// A second type/value pair, kept separate from the first and reset to 0 alongside it.
			/// </summary>
			public Int16									i16UserSubDataType_Time;
			public Int64									i64UserSubDataValue_Time;
			public Int32									i32SubResult;
			public Int32									i32Result = RES.INVALID;

			public GS_ATTENDANCE_REWARD_ACK()
			{
				// Loop bound 20 must match the _RewardItem allocation; the same bound is repeated
				// in OnAcquire.
				for( int i = 0; i < 20; ++i )	_RewardItem[i] = new cl_ITEM_DATA();
			}

			public void OnAcquire()
			{
				// _AttendanceData is reset with Init while the reward items use OnAcquire, each
				// nested type providing its own reset method.
				_AttendanceData.Init();
				for( int i = 0; i < 20; ++i )	_RewardItem[i].OnAcquire();
				i16UserSubDataType						= 0;
				i64UserSubDataValue						= 0;
				i16UserSubDataType_Time					= 0;
				i64UserSubDataValue_Time				= 0;
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
			}

			public void OnRelease()
			{
			}
		}

		public class GS_LEADER_WEAPON_TYPE_CHANGE_REQ : Core.Memory.IPoolable
		{
			public Int32 i32CharKind;
			public void OnAcquire()
			{
				i32CharKind = 0;
			}
			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// Carries three nested objects (_NeedItem, _ActionPower, _HeroConstellation); OnAcquire
		/// resets each in place, so none of the references changes across reuse.
		/// </summary>
		public class GS_LEADER_WEAPON_TYPE_CHANGE_ACK : Core.Memory.IPoolable
		{
			public Int32						i32CharKind;
			public cl_ITEM_DATA					_NeedItem = new cl_ITEM_DATA();
			public ACTIONPOWER					_ActionPower = new ACTIONPOWER();
			public Int32						i32FightPower;

			public Int32						i32Potential;
			public Int64						i64SkillLevel;
			public clHeroConstellation			_HeroConstellation = new clHeroConstellation();
			public Int32 i32Result = RES.INVALID;
			public Int32						i32SubResult;
			public void OnAcquire()
			{
				i32CharKind							= 0;
				i32FightPower						= 0;
				i32Potential						= 0;
				_NeedItem.OnAcquire();
				i64SkillLevel						= 0;
				_ActionPower.OnAcquire();
				_HeroConstellation.OnAcquire();
				i32Result							= RES.INVALID;
				i32SubResult						= 0;
			}

			public void OnRelease()
			{
			}
		}

		public class GS_SKILL_POINT_RESET_REQ : Core.Memory.IPoolable
		{
			public Int64						i64HeroID;
			public void OnAcquire()
			{
				i64HeroID							= 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// i64Hearts_After and the other values are reset to 0, with only i32Result set to
		/// RES.INVALID.
		/// </summary>
		public class GS_SKILL_POINT_RESET_ACK : Core.Memory.IPoolable
		{
			public Int64						i64HeroID;
			public Int64						i64SkillLevel;
			public ACTIONPOWER					_ActionPower = new ACTIONPOWER();
			public Int64						i64Hearts_After;
			public Int32						i32FightPower;
			public Int32 i32Result = RES.INVALID;
			public Int32 i32SubResult;
			public void OnAcquire()
			{
				i64HeroID							= 0;
				i64SkillLevel						= 0;
				_ActionPower.OnAcquire();
				i64Hearts_After						= 0;
				i32FightPower						= 0;
				i32Result							= RES.INVALID;
				i32SubResult						= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_ACHIEVEMENT_LIST_REQ : Core.Memory.IPoolable
		{
			public Byte						AchievementType;
			public void OnAcquire()
			{
				// The COMMON_CONSTANT.ACHIEVEMENT_TYPE.NONE enum value is cast to byte, so the
				// value stored in AchievementType is that enum value truncated to one byte.
				AchievementType		= (byte)COMMON_CONSTANT.ACHIEVEMENT_TYPE.NONE;
			}
			public void OnRelease()
			{
			}
		}
		
		/// <summary>
		/// i32Result has no field initializer here, so it is 0 on a new instance until OnAcquire
		/// first sets RES.INVALID; the two flags reset to false.
		/// </summary>
		public class GS_ACHIEVEMENT_LIST_ACK : SUB_PACKET, Core.Memory.IPoolable
		{
			public Int32							i32Result;
			public bool								IsMission;
			public bool								IsAll;

			public void OnAcquire()
			{
				i32Result	= RES.INVALID;
				IsMission	= false;
				IsAll		= false;
			}
			public void OnRelease()
			{
			}
		}
		
		public class GS_ACHIEVEMENT_REWARD_REQ : Core.Memory.IPoolable
		{
			public Byte						AchievementType;
			public Int32					AchievementIndex;

			public void OnAcquire()
			{
				AchievementType		= (byte)COMMON_CONSTANT.ACHIEVEMENT_TYPE.NONE;
				AchievementIndex	= 0;
			}
			public void OnRelease()
			{
			}
		}
		
		public class GS_ACHIEVEMENT_REWARD_ACK : Core.Memory.IPoolable
		{
			public Int32					i32Result;
			public Int32					i32RewardItemUnique;
			public Int16					CompleteDailyQuestCount;
			/// <summary>
			/// Twenty reward entries, created once in the constructor below and reset one by one in
			/// OnAcquire with the same bound of 20.
			/// </summary>
			public cl_ITEM_DATA[]			_RewardItem = new cl_ITEM_DATA[20];
			public ACHIEVEMENT_QUEST_INFO	AchievementInfo = new ACHIEVEMENT_QUEST_INFO();

			public GS_ACHIEVEMENT_REWARD_ACK()
			{
				for( int i = 0; i < 20; ++i )	_RewardItem[i] = new cl_ITEM_DATA();
			}

			/// <summary>
			/// AchievementInfo is reset through its own OnAcquire, and the reward loop must use the
			/// same bound as the array allocation.
			/// </summary>
			public void OnAcquire()
			{
				i32Result	= RES.INVALID;
				for( int i = 0; i < 20; ++i )	_RewardItem[i].OnAcquire();
				AchievementInfo.OnAcquire();
				i32RewardItemUnique = 0;
				CompleteDailyQuestCount = 0;
			}
			public void OnRelease()
			{
			}
		}		
			
		/// <summary>
		/// Declares no fields of its own, so OnAcquire has nothing to reset; whatever it carries
		/// comes from SUB_PACKET.
		/// </summary>
		public class GS_ACHIEVEMENT_COMPLETE_NFY : SUB_PACKET, Core.Memory.IPoolable
		{
			public void OnAcquire()
			{
			}
			public void OnRelease()
			{
			}
		}


		public class GS_AI_PVP_BATTLE_RE_MATCHING_REQ : Core.Memory.IPoolable
		{
			public int						param;
			public void OnAcquire()
			{
				param = 0;
			}
			public void OnRelease()
			{
			}
		}
		/// <summary>
		/// Both currency values and Free_Cnt reset to 0 and the result to RES.INVALID on each
		/// reuse.
		/// </summary>
		public class GS_AI_PVP_BATTLE_RE_MATCHING_ACK : Core.Memory.IPoolable
		{
			public Int32					i32Result;
			public Int32					Free_Cnt;
			public Int64					CurHearts;
			public Int64					CurGold;

			public void OnAcquire()
			{
				i32Result		= RES.INVALID;
				Free_Cnt		= 0;
				CurGold			= 0;
				CurHearts		= 0;
			}
			public void OnRelease()
			{
			}
		}
		/// <summary>
		/// UserInfo is allocated once and reset through its own Init on reuse.
		/// </summary>
		public class GS_FRIEND_USERINFO_NFY : Core.Memory.IPoolable
		{
			public FRIEND_USERINFO					UserInfo = new FRIEND_USERINFO();

			public void OnAcquire()
			{
				UserInfo.Init();
			}
			public void OnRelease()
			{
			}
		}
		public class GS_MASTER_LEVEL_NFY : Core.Memory.IPoolable
		{
			public Int32 Master_Level;

			public void OnAcquire()
			{
				Master_Level = 0;
			}
			public void OnRelease()
			{
			}
		}

		public class GS_ROULETTE_PLAY_REQ : Core.Memory.IPoolable
		{
			public Int64							i64UserID;
			public void OnAcquire()
			{
				i64UserID = 0;
			}
			public void OnRelease()
			{
			}
		}
		/// <summary>
		/// clRouletteData and clItemData are allocated once and reset through their own OnAcquire;
		/// the scalar fields reset to 0 and the result to RES.INVALID.
		/// </summary>
		public class GS_ROULETTE_PLAY_ACK : Core.Memory.IPoolable
		{
			public Int32							i32Result;
			public Int16							i16FriendshipPoint_Result;
			public clROULETTE_DATA					clRouletteData  = new clROULETTE_DATA();
			public cl_ITEM_DATA						clItemData  = new cl_ITEM_DATA();
			public Int16							i16SlotIdx;
			public Int64							i64UserID;

			public void OnAcquire()
			{
				i32Result				= RES.INVALID;
				i16FriendshipPoint_Result = 0;
				clRouletteData.OnAcquire();
				clItemData.OnAcquire();
				i16SlotIdx				= 0;
				i64UserID				= 0;
			}
			public void OnRelease()
			{
			}
		}
			
		/// <summary>
		/// Has the same three fields and reset values as GS_ROULETTE_COUNT_SET_ACK below, including
		/// an i32Result that starts at RES.INVALID.
		/// </summary>
		public class GS_ROULETTE_COUNT_SET_REQ : Core.Memory.IPoolable
		{
			public Int32 							i32Result;
			public Int64							i64UserID;
			public clROULETTE_DATA					clRouletteData  = new clROULETTE_DATA();

			public void OnAcquire()
			{
				i32Result	= RES.INVALID;
				i64UserID	= 0;
				clRouletteData.OnAcquire();
			}
			public void OnRelease()
			{
			}
		}
		public class GS_ROULETTE_COUNT_SET_ACK : Core.Memory.IPoolable
		{
			public Int32							i32Result;
			public Int64							i64UserID;
			public clROULETTE_DATA					clRouletteData  = new clROULETTE_DATA();

			public void OnAcquire()
			{
				i32Result = RES.INVALID;
				i64UserID	= 0;
				clRouletteData.OnAcquire();
			}
			public void OnRelease()
			{
			}
		}
		/// <summary>
		/// Holds two short friendship-point values, current and update, both reset to 0 with the
		/// user ID.
		/// </summary>
		public class GS_GM_FRIENDSHIPPOINT_SET_REQ : Core.Memory.IPoolable
		{
			public Int32							i32Result;
			public Int64							i64UserID;
			public short							i16FriendshipPoint_Current;
			public short							i16FriendshipPoint_Update;
			public void OnAcquire()
			{
				i32Result					= RES.INVALID;
				i64UserID					= 0;
				i16FriendshipPoint_Current	= 0;
				i16FriendshipPoint_Update	= 0;
			}
			public void OnRelease()
			{
			}
		}
		public class GS_GM_FRIENDSHIPPOINT_SET_ACK : Core.Memory.IPoolable
		{
			public Int32 i32Result;
			public Int64							i64UserID;
			public short							i16FriendshipPoint_Update;
			public void OnAcquire()
			{
				i32Result					= RES.INVALID;
				i64UserID					= 0;
				i16FriendshipPoint_Update	= 0;
			}
			public void OnRelease()
			{
			}
		}



		public class GS_SINGLE_BATTLE_INIT_REQ : Core.Memory.IPoolable
		{
			public Int32							Param;
			/// <summary>
			/// Written on one line; Param resets to 0.
			/// </summary>
			public void OnAcquire()	{	Param = 0;	}
			public void OnRelease()	{}
		}


		public class GS_SINGLE_BATTLE_INIT_ACK : Core.Memory.IPoolable
		{
			public Int32 i32Result;
			public Int32							i32BattleType;

			public void OnAcquire()
			{
				i32Result							= RES.INVALID;
				i32BattleType						= 0;
			}
			public void OnRelease() {}
		}


		/// <summary>
		/// Resets i32GuildBattleType to -1, the same value the member-hero, guild battle start and
		/// guild party battle start requests in this file use.
		/// </summary>
		public class GS_GUILD_BATTLE_DATA_GET_REQ : Core.Memory.IPoolable
		{
			public Int32						i32GuildBattleType;

			public void OnAcquire()
			{
				i32GuildBattleType			= -1;
			}
			public void OnRelease()	{}
		}

		public class GS_GUILD_BATTLE_DATA_GET_ACK : Core.Memory.IPoolable
		{
			/// <summary>
			/// Declared with the fully qualified Teldetec.COMMON type but created with the short
			/// name, both resolving through the using directive; reset through its own OnAcquire.
			/// </summary>
			public Teldetec.COMMON.GUILD_BATTLE_DATA GuildBattleData = new GUILD_BATTLE_DATA();

			public void OnAcquire()
			{
				GuildBattleData.OnAcquire();
			}

			public void OnRelease()	{}
		}
		public class GS_GUILD_BATTLE_MEMBER_HERO_REQ : Core.Memory.IPoolable
		{
			public Int32						i32GuildBattleType;

			public void OnAcquire()
			{
				i32GuildBattleType			= -1;
			}
			public void OnRelease()	{}
		}
		/// <summary>
		/// This acknowledgement resets i32GuildBattleType to 0 while its request resets it to -1,
		/// so a check for an unset battle type has to use the value of the class in hand.
		/// </summary>
		public class GS_GUILD_BATTLE_MEMBER_HERO_ACK : SUB_PACKET, Core.Memory.IPoolable
		{
			public int result = RES.INVALID;
			public Int32						i32GuildBattleType;
			public Int32						DBPacketResiduumCnt;
			public Int32						i32GsReqResiduumIdx;

			public void OnAcquire()
			{
				result						= RES.INVALID;
				i32GuildBattleType			= 0;
				DBPacketResiduumCnt			= 0;
				i32GsReqResiduumIdx			= 0;
			}
			public void OnRelease() {}
		}

		public class GS_GUILD_BATTLE_START_REQ : Core.Memory.IPoolable
		{
			public Int64						GuildID;
			public Int32						i32GuildBattleType;
			public Int32						BattleIndex;
			public Int64						ClientNowTimeTick;
			/// <summary>
			/// Five user IDs, cleared by a loop whose bound of 5 must match this allocation.
			/// </summary>
			public	Int64[]	MatchUserID			= new Int64[5];

			public void OnAcquire()
			{
				GuildID							= 0;
				BattleIndex						= 0;
				i32GuildBattleType				= -1;
				// ClientNowTimeTick resets to 0 together with the IDs; only the battle type uses
				// -1.
				ClientNowTimeTick				= 0;
				for(int i = 0; i < 5; ++i )	MatchUserID[i] = 0;
			}
			public void OnRelease() {}
		}

		public class GS_GUILD_BATTLE_START_ACK : Core.Memory.IPoolable
		{
			public Int64						GuildID;
			public Int32						i32GuildBattleType;
			public int result = RES.INVALID;

			public void OnAcquire()
			{
				GuildID							= 0;
				i32GuildBattleType				= 0;
				result							= RES.INVALID;
			}
			public void OnRelease() {}
		}

		public class GS_RAID_START_VOTE_REQ : Core.Memory.IPoolable
		{
			public Int64						raidPartyUnique;

			public void OnAcquire()
			{
				raidPartyUnique					= 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// Derives from SUB_PACKET; result, user ID and end time are reset, the result to
		/// RES.INVALID.
		/// </summary>
		public class GS_RAID_START_VOTE_ACK : SUB_PACKET, Core.Memory.IPoolable
		{
			public int result = RES.INVALID;
			public Int64                        userID;
			public Int64						i64EndTime;

			public void OnAcquire()
			{
				result							= RES.INVALID;
				userID							= 0;
				i64EndTime						= 0;
			}

			public void OnRelease()
			{
			}
		}

		public class GS_RAID_VOTE_RESULT_REQ : Core.Memory.IPoolable
		{
			public Byte							byVote;
			public Int64						Unique;

			public void OnAcquire()
			{
				byVote							= 0;
				Unique							= 0;
			}

			public void OnRelease()
			{
			}
		}

		public class GS_RAID_VOTE_RESULT_ACK : SUB_PACKET, Core.Memory.IPoolable
		{
			public Int32						result;

			public void OnAcquire()
			{
				result							= 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// result starts at RES.INVALID by initializer and is set back to it in OnAcquire, so new
		/// and reused instances begin alike.
		/// </summary>
		public class GR_RAID_VOTE_END_REQ : Core.Memory.IPoolable
		{
			public int result = RES.INVALID;
			public Int64						Unique;

			public void OnAcquire()
			{
				result							= RES.INVALID;
				Unique							= 0;
			}

			public void OnRelease()
			{
			}
		}


		/// <summary>
		/// Holds two fixed tables of 143 and 121 entries; all 143 + 121 = 264 objects are created
		/// once in the constructor and later only reset with Init, so reuse does not recreate them.
		/// </summary>
		public class GS_TABLE_DATA_ACK : Core.Memory.IPoolable
		{
			public COMMON_CONSTANT_DATA[]		_Common_Constant		= new COMMON_CONSTANT_DATA[ 143 ];
			public BATTLE_CONSTANT_DATA[]		_Battle_ConstantInfo	= new BATTLE_CONSTANT_DATA[ 121 ];

			public GS_TABLE_DATA_ACK()
			{
				// One counter serves both loops; each loop bound must equal the matching array
				// length.
				int i = 0;

				for( i = 0; i < 143; ++i )		_Common_Constant[i]		= new COMMON_CONSTANT_DATA();
				for( i = 0; i < 121; ++i )		_Battle_ConstantInfo[i]		= new BATTLE_CONSTANT_DATA();
			}

			public void OnAcquire()
			{
				int i = 0;

				for( i = 0; i < 143; ++i )		_Common_Constant[i].Init();
				for( i = 0; i < 121; ++i )		_Battle_ConstantInfo[i].Init();
			}

			public void OnRelease()
			{

			}
		}


		public class GS_CHAT_BLOCK_ACK : Core.Memory.IPoolable
		{
			/// <summary>
			/// _ChatBlockData is allocated once and reset through its own Init; i32Result returns
			/// to RES.INVALID.
			/// </summary>
			public CHAT_BLOCK_DATA				_ChatBlockData	= new CHAT_BLOCK_DATA();
			public int							i32Result		= RES.INVALID;

			public void OnAcquire()
			{
				_ChatBlockData.Init();
				i32Result		= RES.INVALID;
			}

			public void OnRelease()
			{

			}
		}


		public class GS_CHAT_NEXT_BLOCK_REQ : Core.Memory.IPoolable
		{
			/// <summary>
			/// Set to -1 both at construction and in OnAcquire, so a new instance and a reused one
			/// start with the same value.
			/// </summary>
			public int				param = -1;

			public void OnAcquire()
			{
				param = -1;
			}
			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// Same fields as GS_GUILD_BATTLE_START_REQ without the MatchUserID array, with
		/// i32GuildBattleType again reset to -1.
		/// </summary>
		public class GS_GUILD_PARTY_BATTLE_START_REQ : Core.Memory.IPoolable
		{
			public Int64						GuildID;
			public Int32						i32GuildBattleType;
			public Int32						BattleIndex;
			public Int64						ClientNowTimeTick;

			public void OnAcquire()
			{
				GuildID							= 0;
				BattleIndex						= 0;
				i32GuildBattleType				= -1;
				ClientNowTimeTick				= 0;
			}
			public void OnRelease() {}
		}
		
		/// <summary>
		/// RaidUserData is a single nested member record created once and reset through its own
		/// OnAcquire; the numeric fields reset to 0 and Result to RES.INVALID.
		/// </summary>
		public class GS_GUILD_PARTY_BATTLE_START_ACK : Core.Memory.IPoolable
		{
			public int Result;
			public Int32 BattleMapID;
			public Int32 FloorID;
			public Int32 DifficultyLevel;
			public byte byMaxUserNum;
			public Int64 Unique;
			public cl_RAIDPARTY_MEMBER_DATA RaidUserData = new cl_RAIDPARTY_MEMBER_DATA();

			public void OnAcquire()
			{
				Result						= RES.INVALID;
				BattleMapID					= 0;
				FloorID						= 0;
				DifficultyLevel				= 0;
				byMaxUserNum				= 0;
				Unique						= 0;
				RaidUserData.OnAcquire();
			}

			public void OnRelease() {}
		}
		
		public class GS_RAID_GUILD_PARTY_ADD_REQ : Core.Memory.IPoolable
		{
			public Int64						Unique;
			public Int32						BattleIndex;
			/// <summary>
			/// This guild battle type starts and resets at RES.INVALID, where the guild battle
			/// requests above use -1.
			/// </summary>
			public Int32 i32GuildBattleType = RES.INVALID;

			public void OnAcquire()
			{
				Unique						= 0;
				i32GuildBattleType			= RES.INVALID;
				BattleIndex					= 0;
			}		
			
			public void OnRelease()
			{
			}
		}
		
		public class GS_RAID_GUILD_PARTY_ADD_ACK : SUB_PACKET, Core.Memory.IPoolable
		{
			public int result = RES.INVALID;
			public Int32						BattleMapID;
			public Int32						FloorID;
			public byte							byMaxUserNum;
			public Int64						Unique;
			/// <summary>
			/// Five flags, reset to false by a loop whose bound of 5 must match this length.
			/// </summary>
			public bool[]						IsAi = new bool[5];

			public void OnAcquire()
			{
				result							= RES.INVALID;
				BattleMapID						= 0;
				FloorID							= 0;
				byMaxUserNum					= 0;
				Unique							= 0;
				for(int i = 0; i < 5; ++i) IsAi[i]		= false;
			}		
			
			public void OnRelease()
			{
			}
		}
		
		/// <summary>
		/// MemberData is allocated once and reset in place through its own OnAcquire, together with
		/// Unique.
		/// </summary>
		public class GS_RAID_GUILD_PARTY_ADD_NFY : Core.Memory.IPoolable
		{
			public Int64						Unique;
			public cl_RAIDPARTY_MEMBER_DATA		MemberData = new cl_RAIDPARTY_MEMBER_DATA();

			public void OnAcquire()
			{
				Unique							= 0;
				MemberData.OnAcquire();
			}
			

			public void OnRelease()
			{
			}
		}

		public class GS_GUILDMEMBER_SERVER_INFO_NFY : Core.Memory.IPoolable
		{
			/// <summary>
			/// Declared with the fully qualified type and created with the short name; reset
			/// through its own OnAcquire.
			/// </summary>
			public Teldetec.COMMON.GUILD_MEMBER_CHANGE_INFO _GuildMemberChangeInfo = new GUILD_MEMBER_CHANGE_INFO();

			public void OnAcquire()
			{
				_GuildMemberChangeInfo.OnAcquire();
			}
			

			public void OnRelease()
			{
			}
		}

		// 《연맹경쟁-학원진화》 2014-1-8 AM
		public class GS_LEADER_EVOLUTION_REQ : Core.Memory.IPoolable
		{
			public Byte							byGrade;

			public void OnAcquire()
			{
				byGrade					= 0;
			}

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// _NeedItemData is kept across reuse and reset through its own OnAcquire; i32Result
		/// returns to RES.INVALID.
		/// </summary>
		public class GS_LEADER_EVOLUTION_ACK : Core.Memory.IPoolable
		{
			public Int64						i64HeroID;
			public Byte							byGrade;
			public cl_ITEM_DATA					_NeedItemData			= new cl_ITEM_DATA();
			public Int32						i32FightPower;
			public int							i32Result = RES.INVALID;
			public Int32 i32SubResult;

			public void OnAcquire()
			{
				i64HeroID						= 0;
				byGrade							= 0;
				_NeedItemData.OnAcquire();
				i32FightPower					= 0;
				i32Result						= RES.INVALID;
				i32SubResult					= 0;
			}
			

			public void OnRelease()
			{

			}
		}

		/// <summary>
		/// Both settings are bytes that reset to 0.
		/// </summary>
		public class GS_PUSH_OFF_SET_REQ : Core.Memory.IPoolable
		{
			public Byte							byIsPushOff;
			public Byte							byNightPushOff;

			public void OnAcquire()
			{
				byIsPushOff			= 0;
				byNightPushOff		= 0;
			}
			

			public void OnRelease()
			{
			}
		}

		/// <summary>
		/// Echoes the two push settings of the request together with a result; all three reset to
		/// 0.
		/// </summary>
		public class GS_PUSH_OFF_SET_ACK : Core.Memory.IPoolable
		{
			public Int32						i32Result;
			public Byte							byIsPushOff;
			public Byte							byNightPushOff;

			public void OnAcquire()
			{
				byIsPushOff			= 0;
				i32Result			= 0;
				byNightPushOff		= 0;
			}
			

			public void OnRelease()
			{
			}
		}
	}
}
