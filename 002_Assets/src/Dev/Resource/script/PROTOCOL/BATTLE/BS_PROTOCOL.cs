/*
 * Declares pooled message classes for battle traffic. Each class holds only public fields and
 * implements Core.Memory.IPoolable. OnAcquire puts every field back to a fixed starting value, so
 * a reused instance keeps nothing from its last use. OnRelease is empty in every class here.
 * Reference members (char buffers, the hero state array, the nested item data) are created once by
 * field initializers or constructors and afterwards only reset, never reallocated. Field
 * initializers affect only new instances, so reuse depends on OnAcquire repeating the same
 * defaults.
 */
using UnityEngine;
////////////////
namespace PROTOCOL.BATTLE
{
	/// <summary>
	/// Holds a battle id, a source unique, a target unique and a bullet index. The two unique
	/// fields start at -1, not 0, on construction and on every OnAcquire, so an unset unique always
	/// reads -1.
	/// </summary>
	public class BS_PVP_EPU_BULLET_REQ :  Core.Memory.IPoolable	
	{
		public long Unique		 = -1;
		public long TargetUnique = -1;
		public int BulletIndex;
		public long Battleunique;

		
		/// <summary>
		/// Empty, so a fresh instance gets its values only from the field initializers: both
		/// uniques are -1, and BulletIndex and Battleunique are 0.
		/// </summary>
		public BS_PVP_EPU_BULLET_REQ()																												
		{	
			
			
		}
		
		/// <summary>
		/// Repeats the initializer values exactly, so an acquired instance looks the same whether
		/// it is new or reused.
		/// </summary>
		public void OnAcquire()
		{
			Unique = -1;
			TargetUnique = -1;
			BulletIndex = 0;
			Battleunique = 0;
		}
		
		/// <summary>
		/// Clears nothing, so an instance sitting in the pool keeps its last field values until
		/// OnAcquire runs again.
		/// </summary>
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_BULLET_ACK	:  Core.Memory.IPoolable	
	{
		public long Unique		 = -1;
		public long TargetUnique = -1;
		public int BulletIndex;

		
		public BS_PVP_EPU_BULLET_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			TargetUnique = -1;
			BulletIndex = 0;
		}
		
		public void OnRelease()
		{
		}
	}

	////////////////
	public class BS_PVP_EPU_USE_SKILL_REQ :  Core.Memory.IPoolable																				
	{
		public long Battleunique;
		public long Unique;
		public long TargetUnique;
		public short Index;
		public float x;
		public float y;
		public float z;

		
		public BS_PVP_EPU_USE_SKILL_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			Unique = 0;
			TargetUnique = 0;
			Index = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_USE_SKILL_ACK :  Core.Memory.IPoolable																				
	{
		public short i16Result = -1;
		public long Unique;
		public short i16SkillIndex;
		public float ExceptCoolTime;
		public float ItemCoolTime;


		public BS_PVP_EPU_USE_SKILL_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i16Result = -1;
			Unique = 0;
			i16SkillIndex = 0;
			ExceptCoolTime = 0.0f;
			ItemCoolTime = 0.0f;

		}
		
		public void OnRelease()
		{
		}
	}
	
	/// <summary>
	/// Three unique fields (actor, target, skill) all reset to -1, while the skill index, the
	/// UseEffect flag and the position reset to zero or false.
	/// </summary>
	public class BS_PVP_EPU_SKILL_EFFECT_ACK : Core.Memory.IPoolable
	{
		public long Unique		 	= -1;
		public long TargetUnique 	= -1;
		public long SkillUnique		= -1;
		public short SkillIndex;
		public bool UseEffect;
		public float x;
		public float y;
		public float z;
		


		public BS_PVP_EPU_SKILL_EFFECT_ACK()
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			TargetUnique = -1;
			SkillUnique = -1;
			SkillIndex = 0;
			UseEffect = false;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}




	////////////////
	public class BS_PVP_EPU_PROBLEM_ACK	:  Core.Memory.IPoolable	
	{

		public long Unique		 = -1;
        public byte byType;
        public float Time;
        public byte byStateAnimation_Start;
        public byte byStateAnimation_Continue;
        public byte byStateAnimation_End;

        public float x;
        public float y;
        public float z;

        public float actor_x;
        public float actor_y;
        public float actor_z;

        public byte byGetOutType;
        public int iGetOutValue;
        public long SkillUnique;

        public BS_PVP_EPU_PROBLEM_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
            byType = 0;
            Time = 0.0f;
            byStateAnimation_Start = 0;
            byStateAnimation_Continue = 0;
            byStateAnimation_End = 0;

            x = 0.0f;
            y = 0.0f;
            z = 0.0f;

            actor_x = 0.0f;
            actor_y = 0.0f;
            actor_z = 0.0f;

            byGetOutType = 0;
            iGetOutValue = 0;
            SkillUnique = 0;

        }
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_MOVETOSKILL_ACK :  Core.Memory.IPoolable																				
	{
		public long Unique		 = -1;
		public short SkillIndex;
		public float x;
		public float y;
		public float z;

		
		public BS_PVP_EPU_MOVETOSKILL_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			SkillIndex = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_SKILL_CASTING_ACK :  Core.Memory.IPoolable																				
	{
		public long Unique		 = -1;
		public short SkillIndex;
		public bool LeaderSkill;
		public float x;
		public float y;
		public float z;

			
		public BS_PVP_EPU_SKILL_CASTING_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			SkillIndex = 0;
			LeaderSkill = false;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_SKILL_ACK :  Core.Memory.IPoolable																				
	{
		public long Unique		 = -1;
		public short i16SkillIndex;
		public float x;
		public float y;
		public float z;
		public long TargetUnique = -1;
		public bool LeaderSkill;
		public byte animation;
			
		public BS_PVP_EPU_SKILL_ACK()																												
		{
			
		}
		
		/// <summary>
		/// Resets TargetUnique to -1 to match its initializer; the position and the animation byte
		/// go to 0.
		/// </summary>
		public void OnAcquire()
		{
			Unique = -1;
			i16SkillIndex = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
			TargetUnique = -1;
			LeaderSkill =  false;
			animation = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_WARP_REQ :  Core.Memory.IPoolable																					
	{
		public long Battleunique;
		public long Unique		 = -1;
		public float x;
		public float y;
		public float z;
				
		public BS_PVP_EPU_WARP_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			Unique = -1;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_WARP_ACK :  Core.Memory.IPoolable																					
	{
		public long Unique		 = -1;
		public float x;
		public float y;
		public float z;
				
		public BS_PVP_EPU_WARP_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_START_BATTLE_REQ :  Core.Memory.IPoolable																					
	{
		public long Battleunique;
		
		public BS_PVP_EPU_START_BATTLE_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	
	////////////////
	public class BS_PVP_EPU_FIELDSKILL_CREATE_NFY :  Core.Memory.IPoolable																			
	{
		public long unique;
		public long ActorUnique;
		public long skillKind;
		public float x;
		public float y;
		public float z;
		public bool isEnvironment;
		
		public BS_PVP_EPU_FIELDSKILL_CREATE_NFY()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			unique = 0;
			ActorUnique = 0;
			skillKind = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
			isEnvironment = false;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_PVP_EPU_SKILLBULLET_CREATE_NFY :  Core.Memory.IPoolable																		
	{
		public long unique;
		public long ActorUnique;
		public long skillKind;
		public int skillLevel;
		public float DesPostoin_x;
		public float DesPostoin_z;
		public float StartPostoin_x;
		public float StartPostoin_z;
		public byte hitType;
		public byte byTargetTeamType;
		
		public BS_PVP_EPU_SKILLBULLET_CREATE_NFY()																												
		{	
			
			
		}
		
		/// <summary>
		/// Every field, including the unique, resets to 0 here, unlike the move message that
		/// follows, which resets its Unique to -1.
		/// </summary>
		public void OnAcquire()
		{
			unique = 0;
			ActorUnique = 0;
			skillKind = 0;
			skillLevel = 0;
			DesPostoin_x = 0.0f;
			DesPostoin_z = 0.0f;
			StartPostoin_x = 0.0f;
			StartPostoin_z = 0.0f;
			hitType = 0;
			byTargetTeamType = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_PVP_EPU_SKILLBULLET_MOVE_NFY :  Core.Memory.IPoolable																		
	{
		public long Unique		 = -1;
		public float x;
		public float z;

		public BS_PVP_EPU_SKILLBULLET_MOVE_NFY()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Unique = -1;
			x = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_EPU_SKILLBULLET_HIT_NFY :  Core.Memory.IPoolable																		
	{
		public long SkillKind;
		public long SkillBulletUnique;
		public long ActorUnique;
		public long TargetUnique;
		public float Damage;
		public byte HitType;
		public float HP;

		public BS_PVP_EPU_SKILLBULLET_HIT_NFY()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			SkillKind = 0;
			SkillBulletUnique = 0;
			ActorUnique = 0;
			TargetUnique = 0;
			Damage = 0.0f;
			HitType = 0;
			HP = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ :  Core.Memory.IPoolable																		
	{
		public long Battleunique;
		public byte bIsAutoBattle;

		public BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			bIsAutoBattle = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK :  Core.Memory.IPoolable																		
	{
		public int AutoType;

		public BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			AutoType = 0;
		}
		
		public void OnRelease()
		{
		}
	}
		
	/////////////////////////////////////////////
	public class BS_BATTLE_ROOM_USER_EVENTSCENE_REQ :  Core.Memory.IPoolable															
	{
		public long BattleRoomUnique;
		public byte byEventScene;
		
		public BS_BATTLE_ROOM_USER_EVENTSCENE_REQ()																												
		{	
			
		}
		
		public void OnAcquire()
		{
			BattleRoomUnique = 0;
			byEventScene = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	/// <summary>
	/// OnAcquire resets the fields in a different order from their declaration. Each assignment
	/// stands alone, so the order has no effect.
	/// </summary>
	public class BS_BATTLE_ROOM_USER_EVENTSCENE_ACK :  Core.Memory.IPoolable															
	{
		public long UserID;
		public byte byUserEventScene;
		public byte byBattleEventScene;
		public long StartBattleTime;

		public BS_BATTLE_ROOM_USER_EVENTSCENE_ACK()																												
		{	
			
		}
		
		public void OnAcquire()
		{
			UserID = 0;
			StartBattleTime = 0;
			byBattleEventScene = 0;
			byUserEventScene = 0;
		}
		
		public void OnRelease()
		{
		}
	}

	/// <summary>
	/// UserName is allocated once with a fixed length when the instance is built. OnAcquire hands
	/// that same array to InItChar instead of creating a new one.
	/// </summary>
	public class BS_BATTLE_ROOM_USER_EVENTSCENE_NFY :  Core.Memory.IPoolable															
	{
		public long UserID;
		public long BattleRoomUnique;
		public long StartBattleTime;		// 스테이지 시작 시간
		public byte byUserEventScene;
		public byte byBattleEventScene;
		public int ScenarioID;				// 스토리 시나리오
		public int FloorUnique;
	    public int		BattleMapID;	
		public short	DifficultyLevel;	// 보스 전일 경우 난이도 선택
		public char[] UserName = new char[21];

		public BS_BATTLE_ROOM_USER_EVENTSCENE_NFY()																												
		{	
			
		}
		
		public void OnAcquire()
		{
			UserID = 0;
			BattleRoomUnique = 0;
			StartBattleTime = 0;
			byUserEventScene = 0;
			byBattleEventScene = 0;
			FloorUnique = 0;
			BattleMapID = 0;
			DifficultyLevel = 0;
			ScenarioID = 0;
			// Because the array is passed by ref, InItChar may replace the reference itself as
			// well as its contents. After this call, UserName is whatever array InItChar leaves in
			// the field.
			Teldetec.COMMON.COMMON_Type.InItChar(ref UserName);
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_CHAT_REQ :  Core.Memory.IPoolable																							
	{
		public short ChatType;
		public long unique;
		public char[] TargetName = new char[21];
		public char[] CHAT = new char[101];
		
		public BS_CHAT_REQ()																															
		{	
			
			
		}
		
		public void OnAcquire()
		{
			ChatType = 0;
			unique = 0;
			Teldetec.COMMON.COMMON_Type.InItChar(ref TargetName);
			Teldetec.COMMON.COMMON_Type.InItChar(ref CHAT);
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_CHAT_ACK :  Core.Memory.IPoolable																							
	{
		public int result = -1;
		public char[] UserName = new char[21];
		
		public BS_CHAT_ACK()																															
		{	
			
		}
		
		public void OnAcquire()
		{
			result = -1;
			Teldetec.COMMON.COMMON_Type.InItChar(ref UserName);
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_CHAT_NFY :  Core.Memory.IPoolable																							
	{
		public long UserID;
		public short ChatType;
		public char[] UserName = new char[21];
		public char[] CHAT = new char[101];
		

		public BS_CHAT_NFY()																														
		{	
			
			
		}
		
		public void OnAcquire()
		{
			UserID = 0;
			ChatType = 0;
			Teldetec.COMMON.COMMON_Type.InItChar(ref UserName);
			Teldetec.COMMON.COMMON_Type.InItChar(ref CHAT);
		}
		
		public void OnRelease()
		{
		}
	}
		
	////////////////
	public class BS_ALLBATTLESTATE_HERO_NFY	:	 Core.Memory.IPoolable																			
	{
		public long UserID;
		public global::cl_BATTLESTATE_HERO[] BattleStateHero	= new global::cl_BATTLESTATE_HERO[7];
		
		public BS_ALLBATTLESTATE_HERO_NFY()																										
		{	
			// Fills every slot of the array. The literal 7 here and in OnAcquire must match the
			// array length: a larger bound throws IndexOutOfRangeException, and a smaller one
			// leaves null slots.
			for (int i = 0; i < 7; ++i)
			{
				BattleStateHero[i] = new global::cl_BATTLESTATE_HERO();
			}
		}
		
		public void OnAcquire()
		{
			UserID = 0;
			// Calls Init on each existing element instead of replacing it, so this relies on the
			// constructor having filled all seven slots. A null slot would throw
			// NullReferenceException here.
			for(int i =0;i < 7;++i)
			{
				BattleStateHero[i].Init();
			}
			
		}
		
		public void OnRelease()
		{
		}
	}
	/////////////////
	public class BS_PvP_BATTLE_FINISH_NFY :		 Core.Memory.IPoolable																			
	{
		public long DieUnique;
		public int BattleResult 	= -1;
		
		public BS_PvP_BATTLE_FINISH_NFY()																										
		{	
			
		}
		
		public void OnAcquire()
		{
			BattleResult = -1;
			DieUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	/////////////////
	public class BS_PVP_BATTLE_FINISH_ACK :	SUB_PACKET, Core.Memory.IPoolable																			
	{
		public int iResult 				= -1;
		public int BattleResult;
		public int i32Result_UserSubData= -1;
		public short i16UserSubDataType;
		public long i64UserSubDataValue;
		public short[] i16ConditionUnique = new short[20];
		public long[] i64ConditionValue = new long[20];

		public Teldetec.COMMON.cl_ITEM_DATA _ItemData = new Teldetec.COMMON.cl_ITEM_DATA();

		
		public BS_PVP_BATTLE_FINISH_ACK()																													
		{	
			
			
		}
		
		public void OnAcquire()
		{
			iResult = -1;
			BattleResult = -1;
			i16UserSubDataType = 0;
			i64UserSubDataValue = 0;
			i32Result_UserSubData = -1;
			// One loop clears both condition arrays, which relies on both having the same length
			// of 20 that the loop bound uses.
			for(int i = 0;i < 20;++i)
			{
				i16ConditionUnique[i] = 0;
				i64ConditionValue[i] = 0;
			}
			// Resets the owned item data through its own OnAcquire. Acquiring this message
			// therefore also resets the cl_ITEM_DATA object created together with it.
			_ItemData.OnAcquire();
		}
		
		public void OnRelease()
		{
		}
	}

	////////////////
	public class BS_PVP_BATTLE_LOST_ENEMY_REQ :  Core.Memory.IPoolable																		
	{
		public long i64BattleUnique;
		public long i64CharUnique;
		
		public BS_PVP_BATTLE_LOST_ENEMY_REQ()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64BattleUnique = 0;
			i64CharUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_RESPAWN_NFY :  Core.Memory.IPoolable																		
	{
		public long i64CharUnique;
		public long i64WaitCharUnique;
		public float fCharHP;
		public float fWaitCharHP;
		
		public BS_PVP_BATTLE_RESPAWN_NFY()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64CharUnique = 0;
			i64WaitCharUnique = 0;
			fCharHP = 0.0f;
			fWaitCharHP = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVE_MANA_POOL_NFY :  Core.Memory.IPoolable																		
	{
		public long BattleUnique;
		public long UserID;
		public float ManaPoint;

		public BS_PVE_MANA_POOL_NFY()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleUnique = 0;
			UserID = 0;
			ManaPoint = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_MANA_POOL_NFY :  Core.Memory.IPoolable																		
	{
		public long BattleUnique;
		public long UserID;
		public float ManaPoint;

		public BS_PVP_MANA_POOL_NFY()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleUnique = 0;
			UserID = 0;
			ManaPoint = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RESERVATION_ANGER_REQ :  Core.Memory.IPoolable																		
	{
		public long Battleunique;
		public long CharUnique;
		public short SkillIndex;
		
		public BS_RESERVATION_ANGER_REQ()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
			SkillIndex = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RESERVATION_ANGER_ACK :  Core.Memory.IPoolable																		
	{
		public int result 		 = -1;
		public float UseAnger;
		
		public BS_RESERVATION_ANGER_ACK()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			result = -1;
			UseAnger = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}

	////////////////
	public class BS_CANCEL_RESERVATION_ANGER_REQ :  Core.Memory.IPoolable																	
	{
		public long Battleunique;
		public long CharUnique;
		public short SkillIndex;
		
		public BS_CANCEL_RESERVATION_ANGER_REQ()																									
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
			SkillIndex = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_USE_DASH_REQ :  Core.Memory.IPoolable																				
	{
		public long Battleunique;
		public long CharUnique;
		public float x;
		public float y;
		public float z;
		
		public BS_BATTLE_USE_DASH_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_USE_DASH_ACK	:  Core.Memory.IPoolable																			
	{
		public int i32result 		 = -1;
		public long i64CharUnique;
		public float x;
		public float y;
		public float z;
		
		public BS_BATTLE_USE_DASH_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i32result = -1;
			i64CharUnique = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_USE_DASH_REQ :  Core.Memory.IPoolable																				
	{
		public long Battleunique;
		public long CharUnique;
		public float x;
		public float y;
		public float z;
		
		public BS_PVP_BATTLE_USE_DASH_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_USE_DASH_ACK	:  Core.Memory.IPoolable																			
	{
		public int i32result 		 = -1;
		public float x;
		public float y;
		public float z;
		
		public BS_PVP_BATTLE_USE_DASH_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i32result = -1;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_AWAKE_REQ :  Core.Memory.IPoolable																					
	{
		public long Battleunique;
		public long CharUnique;
		
		public BS_BATTLE_AWAKE_REQ()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class	BS_CONTRIBUTION_NFY	:	SUB_PACKET, Core.Memory.IPoolable																			
	{
		public long BattleUnique;
		public long i64BossTargetUnique;


		public BS_CONTRIBUTION_NFY()																															
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleUnique = 0;
			i64BossTargetUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RADIO_CHAT_REQ :  Core.Memory.IPoolable																						
	{
		public byte BattleRoomType;
		public long RoomUnique;
		public long i64CharUnique;
		public byte RadioType;
		
		public BS_RADIO_CHAT_REQ()																													
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleRoomType = 0;
			RoomUnique = 0;
			i64CharUnique = 0;
			RadioType = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RADIO_CHAT_ACK :  Core.Memory.IPoolable																					
	{
		public long UserID;
		public long i64CharUnique;
		public byte RadioType;
		public char[] SEND_NAME	= new char[21];
		
		public BS_RADIO_CHAT_ACK()																													
		{	
			
			
		}
		
		public void OnAcquire()
		{
			UserID = 0;
			i64CharUnique = 0;
			RadioType = 0;
			Teldetec.COMMON.COMMON_Type.InItChar(ref SEND_NAME);
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_USESKILL_REQ :  Core.Memory.IPoolable												   
	{
		public long Battleunique;
		public long CharUnique;
		public int SkillUnique;
		public float x;
		public float y;
		public float z;
		
		public BS_USESKILL_REQ()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			CharUnique = 0;
			SkillUnique = 0;
			x = 0.0f;
			y = 0.0f;
			z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_USESKILL_ACK :  Core.Memory.IPoolable																						
	{
		public int i32result 		 = -1;
		
		public BS_USESKILL_ACK()																													
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i32result = -1;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RAIDBOSS_ACTIVE_REQ :  Core.Memory.IPoolable																					
	{
		public long Battleunique;
		public long BossUnique;
		public bool ActivePattern;
		
		public BS_RAIDBOSS_ACTIVE_REQ()																												
		{	
		}
		
		public void OnAcquire()
		{
			Battleunique = 0;
			BossUnique = 0;
			ActivePattern = false;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_RAIDBOSS_ACTIVE_ACK :  Core.Memory.IPoolable																					
	{
		public int i32result 		 = -1;
		
		public BS_RAIDBOSS_ACTIVE_ACK()																												
		{	
		
		}
		
		public void OnAcquire()
		{
			i32result = -1;
			
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_USER_USE_ITEM_REQ :  Core.Memory.IPoolable																		
	{
		public long BattleRoomUnique;
		public long i64CharUnique;
		public long ItemUnique;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		public long TargetUnique;
		public short _skillIndex;
		
		public BS_BATTLE_USER_USE_ITEM_REQ()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleRoomUnique = 0;
			i64CharUnique = 0;
			ItemUnique = 0;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
			TargetUnique = 0;
			_skillIndex = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_USER_USE_ITEM_ACK :  Core.Memory.IPoolable																			
	{
		public short i16Result 		 = -1;
		public long i64CharUnique;
		public short index 		 = -1;
		public long UseCount;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		public float ExceptCoolTime;
		
		public BS_BATTLE_USER_USE_ITEM_ACK()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i16Result = -1;
			i64CharUnique = 0;
			index = -1;
			UseCount = 0;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
			ExceptCoolTime = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_USER_USE_ITEM_HIT_ACK :  Core.Memory.IPoolable																		
	{
		public long charUnique 	 = -1;
		public long skillUnique 	 = -1;
		public short index 		 = -1;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		
		public BS_BATTLE_USER_USE_ITEM_HIT_ACK()																									
		{	
			
			
		}
		
		public void OnAcquire()
		{
			charUnique = -1;
			skillUnique = -1;
			index = -1;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_USER_USE_ITEM_REQ :  Core.Memory.IPoolable																	
	{
		public long BattleRoomUnique;
		public long i64CharUnique;
		public long ItemUnique;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		public long TargetUnique;
		public short _skillIndex;
		
		public BS_PVP_BATTLE_USER_USE_ITEM_REQ()																									
		{	
			
			
		}
		
		public void OnAcquire()
		{
			BattleRoomUnique = 0;
			i64CharUnique = 0;
			ItemUnique = 0;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
			TargetUnique = 0;
			_skillIndex = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_USER_USE_ITEM_ACK :  Core.Memory.IPoolable																		
	{
		public short i16Result 		 = -1;
		public long i64CharUnique;
		public short index 		 = -1;
		public long i64UseCount;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		
		public BS_PVP_BATTLE_USER_USE_ITEM_ACK()																									
		{	
			
		}
		
		public void OnAcquire()
		{
			i16Result = -1;
			i64CharUnique = 0;
			index = -1;
			i64UseCount = 0;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK :  Core.Memory.IPoolable																	
	{
		public long charUnique 	 = -1;
		public long skillUnique 	 = -1;
		public short index 		 = -1;
		public float Target_x;
		public float Target_y;
		public float Target_z;
		
		public BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK()																								
		{	
			
			
		}
		
		public void OnAcquire()
		{
			charUnique = -1;
			skillUnique = -1;
			index = -1;
			Target_x = 0.0f;
			Target_y = 0.0f;
			Target_z = 0.0f;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_BATTLE_CHANGE_CHAR_REQ :  Core.Memory.IPoolable																			
	{
		public long	i64RoomUnique;
		public long	i64CharUnique;
		public bool	bIsTouched;
		
		public BS_BATTLE_CHANGE_CHAR_REQ()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64RoomUnique = 0;
			i64CharUnique = 0;
			bIsTouched = false;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_CHANGE_CHAR_ACK :  Core.Memory.IPoolable																			
	{
		public short i16Result = -1;
		public long i64UserID;
		public long i64ChangeCharUnique;
		public long i64CharUnique;
		public double fCharHP;
		
		public BS_BATTLE_CHANGE_CHAR_ACK()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i16Result = -1;
			i64UserID = 0;
			i64ChangeCharUnique = 0;
			i64CharUnique = 0;
			fCharHP = 0.0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_CHANGE_CHAR_REQ :  Core.Memory.IPoolable																		
	{
		public long i64RoomUnique;
		public long i64CharUnique;
		public bool bIsTouched;
		
		public BS_PVP_BATTLE_CHANGE_CHAR_REQ()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64RoomUnique = 0;
			i64CharUnique = 0;
			bIsTouched = false;
			
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_CHANGE_CHAR_ACK :  Core.Memory.IPoolable																		
	{
		public short i16Result = -1;
		public long i64UserID;
		public long i64FigthUnique;
		public long i64WaitUnique;
		public double fCharHP;
		
		public BS_PVP_BATTLE_CHANGE_CHAR_ACK()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i16Result = -1;
			i64UserID = 0;
			i64FigthUnique = 0;
			i64WaitUnique = 0;
			fCharHP = 0.0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_BATTLE_CALL_FRIEND_REQ :  Core.Memory.IPoolable																			
	{	
		public long i64RoomUnique;

		
		public BS_BATTLE_CALL_FRIEND_REQ()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64RoomUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_CALL_FRIEND_ACK :  Core.Memory.IPoolable																			
	{	
		public int param;

		
		public BS_BATTLE_CALL_FRIEND_ACK()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			param = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_BOSSINTRO_FINISH_REQ :  Core.Memory.IPoolable																		
	{
		public long i64RoomUnique;
		
		public BS_BATTLE_BOSSINTRO_FINISH_REQ()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64RoomUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_BATTLE_DEFENSE_INFO_ACK :  Core.Memory.IPoolable																			
	{
		public long i64RewardGold;
		public long i64AddRewardGold;
		public long i64SPPoint;
		public long i64AddSPPoint;
		
		public BS_BATTLE_DEFENSE_INFO_ACK()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			i64RewardGold = 0;
			i64AddRewardGold = 0;
			i64SPPoint = 0;
			i64AddSPPoint = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_RELOAD_NDT_ACK :  Core.Memory.IPoolable																				
	{
		public bool bReload;
		public char[] strReloadCommand	= new char[40];
		
		public BS_RELOAD_NDT_ACK()																													
		{	
			
			
		}
		
		public void OnAcquire()
		{
			Teldetec.COMMON.COMMON_Type.InItChar(ref strReloadCommand);
			bReload = false;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_CONTENTLIMIT_INFO_ACK :  SUB_PACKET, Core.Memory.IPoolable																	
	{
		public byte iReload;
		
		public BS_CONTENTLIMIT_INFO_ACK()																											
		{	
			
			
		}
		
		public void OnAcquire()
		{
			iReload = 0;
		}
		
		public void OnRelease()
		{
		}
	}

	/// <summary>
	/// i32Result starts at -1 and is reset last in OnAcquire. Since every assignment stands alone,
	/// that order has no effect. The three item counts and the ids reset to 0.
	/// </summary>
	public class BS_ITEM_USE_WILL_ACK :  Core.Memory.IPoolable																					
	{
		public int i32Result 	 = -1;
		public short ItemInvSlot;
		public short i16ActionPow;
		public byte byActionPowType;
		public long ItemSerialNumber;
		public int BeforeItemNum;
		public int UseItemNum;
		public int CurrentItemNum;
		public long ItemUnique;
		
		public BS_ITEM_USE_WILL_ACK()																												
		{	
			
			
		}
		
		public void OnAcquire()
		{
			byActionPowType = 0;
			ItemSerialNumber = 0;
			BeforeItemNum = 0;
			UseItemNum = 0;
			CurrentItemNum = 0;
			ItemUnique = 0;
			ItemInvSlot = 0;
			i16ActionPow = 0;
			i32Result = -1;
		}
		
		public void OnRelease()
		{
		}
	}
	
	////////////////
	public class BS_BATTLE_TOUCHUPCOUNT_REQ :  Core.Memory.IPoolable																	
	{
		public int TouchUpCount;
		public long BattleRoomUnique;
		
		public BS_BATTLE_TOUCHUPCOUNT_REQ()																										
		{	
			
			
		}
		
		public void OnAcquire()
		{
			TouchUpCount = 0;
			BattleRoomUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
	////////////////
	public class BS_PVP_BATTLE_TOUCHUPCOUNT_REQ :  Core.Memory.IPoolable																	
	{
		public int TouchUpCount;
		public long BattleRoomUnique;
		
		public BS_PVP_BATTLE_TOUCHUPCOUNT_REQ()																									
		{	
			
			
		}
		
		public void OnAcquire()
		{
			TouchUpCount = 0;
			BattleRoomUnique = 0;
		}
		
		public void OnRelease()
		{
		}
	}
}
