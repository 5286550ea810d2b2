/*
 * Declares plain data-carrying classes whose public fields, fixed-length arrays and nested objects
 * are kept for reuse by an object pool through Core.Memory.IPoolable. Arrays of reference types
 * are filled once in the constructor, and OnAcquire then writes default values back into fields
 * and calls Init or OnAcquire on each nested object, so a reused instance keeps the same inner
 * objects. OnRelease does nothing in any of these classes. Result fields start at RES.INVALID both
 * at construction and on each reuse. Array lengths are literal numbers repeated in the allocations
 * and the reset loops, so a size change must touch both places.
 */
using System;
using System.Xml.Serialization;


using Teldetec.COMMON;

namespace PROTOCOL
{
	namespace GAME
	{

		/// <summary>
		/// The three eight-entry arrays and the three-entry item array are sized by literals that
		/// the constructor and OnAcquire loops repeat; the loop bounds must stay equal to these
		/// lengths or indexing throws.
		/// </summary>
		public class GS_CAMP_SET_ACK : Core.Memory.IPoolable
		{
			public Byte									bySlotIndex;
			public Byte									byHeroPosType;
			public Int64								i64StartTimeSec;
			public Int64								i64HeroID;
			public Int64								i64AddMoney;
			public Int32								i32SubResult;
			public Int64								i64AfterMoney;
			public Int64								i64AfterExp;
			public Int32								i32FightPower;
			public Int16								i16Level;
			public Byte									byGrade;
			public bool[]								bBattleStateHero = new bool[ 8 ];
			public cl_BATTLESTATE_HERO[]				BattleStateHero = new cl_BATTLESTATE_HERO[ 8 ];
			public Int32[]								i32Result_battleStateHero = new Int32[ 8 ];
			public Int32								i32Result = RES.INVALID;
			public ITEM[]								_Item			= new ITEM[ 3 ];

			/// <summary>
			/// New arrays of reference types hold null entries, so every element is created here
			/// once; without this the Init and OnAcquire calls in OnAcquire would throw
			/// NullReferenceException.
			/// </summary>
			public GS_CAMP_SET_ACK()
			{
				for( int i = 0; i < 3; ++i )	_Item[i]		= new ITEM();
				for( int i = 0; i < 8; ++i )
				{
					BattleStateHero[i]					= new cl_BATTLESTATE_HERO();
					bBattleStateHero[i]					= false;
					i32Result_battleStateHero[i]		= RES.INVALID;
				}
			}

			/// <summary>
			/// Reinitialises the existing nested objects in place instead of allocating new ones,
			/// so reuse allocates nothing here; the per-hero flag and result arrays are reset in
			/// the same loop as the hero objects.
			/// </summary>
			public void OnAcquire()
			{
				bySlotIndex								= 0;
				byHeroPosType							= 0;
				i64StartTimeSec							= 0;
				i64HeroID								= 0;
				for( int i = 0; i < 8; ++i )
				{
					BattleStateHero[i].Init();
					bBattleStateHero[i]					= false;
					i32Result_battleStateHero[i]		= RES.INVALID;
				}
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
				i64AfterMoney							= 0;
				i64AfterExp								= 0;
				i32FightPower							= 0;
				for( int i = 0; i < 3; ++i )	_Item[i].OnAcquire();

				i16Level								= 0;
				byGrade									= 0;
			}

			public void OnRelease()
			{
			}
		}



		public class GS_CAMP_UPGRADE_REQ : Core.Memory.IPoolable
		{
			public Byte									byGrade;

			public void OnAcquire()
			{
				byGrade									= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_CAMP_UPGRADE_ACK : Core.Memory.IPoolable
		{
			public Byte									byGrade;
			public Int16								i16UserSubDataType;
			public Int64								i64UserSubDataValue;
			public Int32								i32SubResult;
			/// <summary>
			/// Created once by its field initializer and only reset in OnAcquire, so the reference
			/// stays the same across pooled reuse.
			/// </summary>
			public cl_ITEM_DATA							_clItem				= new cl_ITEM_DATA();
			public Int32								i32Result = RES.INVALID;

			public void OnAcquire()
			{
				byGrade									= 0;
				i16UserSubDataType						= 0;
				i64UserSubDataValue						= 0;
				_clItem.OnAcquire();
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_CAMP_SLOT_OPEN_REQ : Core.Memory.IPoolable
		{
			public Byte									bySlotIndex;

			public void OnAcquire()
			{
				bySlotIndex								= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_CAMP_SLOT_OPEN_ACK : Core.Memory.IPoolable
		{
			public Byte									bySlotIndex;
			public Int16								i16UserSubDataType;
			public Int64								i64UserSubDataValue;
			public Int32								i32SubResult;
			public cl_ITEM_DATA							_clItem				= new cl_ITEM_DATA();
			public Int32								i32Result = RES.INVALID;

			public void OnAcquire()
			{
				bySlotIndex								= 0;
				i16UserSubDataType						= 0;
				i64UserSubDataValue						= 0;
				_clItem.OnAcquire();
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_SKILL_LEVEL_UP_REQ : Core.Memory.IPoolable
		{
			public Int64								i64HeroID;
			public Int16								i16SkillIndex;

			public void OnAcquire()
			{
				i64HeroID								= 0;
				i16SkillIndex							= 0;
			}

			public void OnRelease()
			{
			}
		}


		public class GS_SKILL_LEVEL_UP_ACK : Core.Memory.IPoolable
		{
			public Int64								i64HeroID;
			public Int16								i16SkillIndex;
			public Int64								i64SkillLevel;
			public cl_ITEM_DATA							_clItem				= new cl_ITEM_DATA();
			public ACTIONPOWER							_ActionPower		= new ACTIONPOWER();
			public Int32								i32FightPower;
			/// <summary>
			/// Cleared by a loop whose bound of 5 must match this array length.
			/// </summary>
			public Int64[]								i64LeaderSkill		= new Int64[5];
			public Int32								i32Result = RES.INVALID;
			public Int32								i32SubResult;

			public void OnAcquire()
			{
				i64HeroID								= 0;
				i16SkillIndex							= 0;
				i64SkillLevel							= 0;
				_clItem.OnAcquire();
				_ActionPower.OnAcquire();
				i32FightPower							= 0;
				for( int i = 0; i < 5; i++ ) i64LeaderSkill[i]	= 0;
				i32Result								= RES.INVALID;
				i32SubResult							= 0;
			}

			public void OnRelease()
			{
			}
		}

		// 《联机境界-装备优选》 2014-2-19 PM
		public class GS_HERO_AUTO_EQUIP_REQ : Core.Memory.IPoolable
		{
			public Int64			i64HeroID;
			public Int64[]			i64ItemID	= new Int64[9];
			public Int16[]			i16PosType	= new Int16[9];
			public Int16[]			i16ItemPos	= new Int16[9];

			/// <summary>
			/// IDs reset to 0 but both position arrays reset to -1, so after reuse -1, not 0, is
			/// the unset value for positions; all three arrays are reset in one loop bounded by 9.
			/// </summary>
			public void OnAcquire()
			{
				i64HeroID = 0;
				for(short i= 0; i< 9; ++i)
				{
					i64ItemID[i] = 0;
					i16PosType[i] = -1;
					i16ItemPos[i] = -1;
				}
			}

			public void OnRelease()
			{
			}
		}

	}
}
