/*
 * Defines pooled message classes for battle rooms. Each is a set of public fields with no logic
 * beyond resetting them. Every class implements Core.Memory.IPoolable, and its OnRelease is empty,
 * so all clean-up happens in OnAcquire. OnAcquire writes each of the class's own fields back to
 * its starting value, or asks a nested object to reset itself. Where a field starts at -1 rather
 * than 0, both its initializer and OnAcquire use -1, and the two must be changed together. Three
 * classes also derive from SUB_PACKET, and two hold nested objects that are created once and then
 * reset in place rather than replaced.
 */
using System;
using Teldetec.COMMON;


namespace PROTOCOL.BATTLE
{
    /// <summary>
    /// Holds a battle identifier and a one-byte type code. No values for the type are defined in
    /// this class, and OnAcquire clears both fields to 0.
    /// </summary>
    public class BS_PAUSE_SERVER_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public byte type;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            type = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries only the battle identifier. OnAcquire resets it to 0, so a fresh instance names no
    /// battle until a caller sets it.
    /// </summary>
    public class BS_START_SERVER_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }



    #region "BS_PVP_PAUSE_SERVER"

    /// <summary>
    /// Has the same two fields as BS_PAUSE_SERVER_REQ but is a separate type. A field added to one
    /// class is not picked up by the other, and each OnAcquire must be kept in step on its own.
    /// </summary>
    public class BS_PVP_PAUSE_SERVER_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public byte type;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            type = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Has the same layout as BS_START_SERVER_REQ, kept as its own type for the PvP side. The same
    /// rule applies: changes to one are not shared with the other.
    /// </summary>
    public class BS_PVP_START_SERVER_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }



    #endregion




    /// <summary>
    /// Carries a battle identifier and a 16-bit user state code. Its layout matches
    /// BS_BATTLE_BATTLEUSER_STATE_START_REQ and BS_PVP_BATTLE_BATTLEUSERSTATE_REQ, but the three
    /// are unrelated types.
    /// </summary>
    public class BS_BATTLE_BATTLEUSERSTATE_REQ : Core.Memory.IPoolable
    {
        public long BattleUnique;
        public short i16userstate;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleUnique = 0;
			i16userstate = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_BATTLE_BATTLEUSERSTATE_ACK : Core.Memory.IPoolable
    {
        /// <summary>
        /// Fixed at three entries. The count 3 also appears in both loops below, so all three
        /// places must agree. If the array is made smaller, a loop throws IndexOutOfRangeException;
        /// if it is made larger, the extra slots are never filled or reset.
        /// </summary>
        public clBATTLEROOM_USER_USE_ITEM[] BattleRoomUserUseItem = new clBATTLEROOM_USER_USE_ITEM[3];

        /// <summary>
        /// Allocates every slot once, when the object is built. OnAcquire only calls Init on
        /// existing entries and never allocates, so it depends on this constructor having filled
        /// all three slots first.
        /// </summary>
        public BS_BATTLE_BATTLEUSERSTATE_ACK()
        {
            for (int i2 = 0; i2 < 3; i2++)
                BattleRoomUserUseItem[i2] = new clBATTLEROOM_USER_USE_ITEM();
        }

        #region IPoolable 멤버

        public void OnAcquire()
        {
            // Resets the entries in place through their own Init rather than creating new ones, so
            // each slot keeps the same object across reuse.
            for (int i2 = 0; i2 < 3; i2++)
                BattleRoomUserUseItem[i2].Init();
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Pairs a battle room identifier with a character identifier. Both reset to 0.
    /// </summary>
    public class BS_BATTLE_CREATE_CHARACTER_OK_REQ : Core.Memory.IPoolable
    {
        public long BattleRoomUnique;
        public long CharacterUnique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleRoomUnique = 0;
            CharacterUnique = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_BATTLE_BATTLEUSER_STATE_START_REQ : Core.Memory.IPoolable
    {
        public long BattleUnique;
        public short i16userstate;

        #region IPoolable 멤버

        public void OnAcquire()
        {
			BattleUnique = 0;
			i16userstate = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries a 32-bit result code next to the battle identifier. Unlike the result fields in the
    /// PvP room classes, this one resets to 0, not -1.
    /// </summary>
    public class BS_BATTLE_BATTLEUSER_STATE_START_ACK : Core.Memory.IPoolable
    {
        public long BattleUnique;
        public int i32Result;

        #region IPoolable 멤버

        public void OnAcquire()
        {
			BattleUnique = 0;
			i32Result = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Has the same two fields as BS_BATTLE_CREATE_CHARACTER_OK_REQ but is a distinct type.
    /// </summary>
    public class BS_BATTLE_CREATE_ENEMY_OK_REQ : Core.Memory.IPoolable
    {
        public long BattleRoomUnique;
        public long CharacterUnique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleRoomUnique = 0;
            CharacterUnique = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_BATTLE_WAVE_NEXT_REQ : Core.Memory.IPoolable
    {
        public long BattleRoomUnique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleRoomUnique = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



	/// <summary>
	/// After OnAcquire, the counter flag is false, the wait time is 0 and the move type is 0. The
	/// unit of i64WaitGateTime is not stated here.
	/// </summary>
	public class BS_BATTLE_WAVE_WAIT_NFY : Core.Memory.IPoolable
	{
		public bool isCountStart;
		public long i64WaitGateTime;
		public byte WaveMoveType;

		#region IPoolable 멤버
		public void OnAcquire()
		{
			isCountStart = false;
			i64WaitGateTime = 0;
			WaveMoveType = 0;
		}

		public void OnRelease()
		{
			
		}
		#endregion
	}


	/// <summary>
	/// Holds a boss-wave flag and a move-type byte, both cleared by OnAcquire.
	/// </summary>
	public class BS_BATTLE_WAVE_FINISH_NFY : Core.Memory.IPoolable
	{
		public bool BossWave;
		public byte WaveMoveType;

		#region IPoolable 멤버
		public void OnAcquire()
		{
			BossWave = false;
			WaveMoveType = 0;
		}

		public void OnRelease()
		{
			
		}
		#endregion
	}


	public class BS_BATTLE_WAVE_WARP_REQ : Core.Memory.IPoolable
	{
		public long BattleRoomUnique;
		public bool ChangeMap;

		#region IPoolable 멤버

		public void OnAcquire()
		{
			BattleRoomUnique = 0;
			ChangeMap = false;
		}

		public void OnRelease()
		{


		}

		#endregion
	}

	/// <summary>
	/// Derives from SUB_PACKET. OnAcquire resets only the three fields declared here; anything
	/// inherited from SUB_PACKET is left as it was.
	/// </summary>
	public class BS_BATTLE_WAVE_WARP_ACK : SUB_PACKET, Core.Memory.IPoolable
	{
		public int RandomMapIndex;
		public bool BossWave;
		public int BattleType;

		#region IPoolable 멤버

		public void OnAcquire()
		{
			RandomMapIndex = 0;
			BossWave = false;
			BattleType = 0;
		}

		public void OnRelease()
		{


		}

		#endregion
	}


	/// <summary>
	/// Holds one character's position and a slot byte. After OnAcquire, x, y and z are all 0, which
	/// is also a real coordinate, so a reset instance cannot be told apart from one placed at the
	/// origin.
	/// </summary>
	public class WARP_POS : Core.Memory.IPoolable
	{
		public long CharUnique;
		public float x;
		public float y;
		public float z;
        public byte BattleSoltType;


		#region IPoolable 멤버

		public void OnAcquire()
		{
            BattleSoltType = 0;
			CharUnique = 0;
			x = 0;
			y = 0;
			z = 0;
		}

		public void OnRelease()
		{


		}

		#endregion
	}


	public class BS_BATTLE_FINISH_NFY : Core.Memory.IPoolable
	{
		/// <summary>
		/// Starts at -1, and OnAcquire restores -1. A result that was never written therefore reads
		/// -1 rather than 0.
		/// </summary>
		public int BattleResult = -1;
        public long DieUnique;


		#region IPoolable 멤버
		public void OnAcquire()
		{
            BattleResult = -1;
            DieUnique = 0;
		}

		public void OnRelease()
		{

		}
		#endregion
	}


	/// <summary>
	/// Carries a battle identifier, a play time and a boolean result. The unit of i64Playtime is
	/// not stated here. All three reset to 0 or false.
	/// </summary>
	public class BS_BATTLE_DEFENSE_FINISH_REQ : Core.Memory.IPoolable
	{
		public long i64Battleunique;
		public long i64Playtime;
		public bool bFinishResult;

		#region IPoolable 멤버
		public void OnAcquire()
		{
			i64Battleunique = 0;
			i64Playtime = 0;
			bFinishResult = false;
		}

		public void OnRelease()
		{

		}
		#endregion
	}



    /// <summary>
    /// Derives from SUB_PACKET and carries a single int. OnAcquire clears only that int.
    /// </summary>
    public class BS_BATTLE_WAVE_ENEMY_COLLECT_NFY : SUB_PACKET, Core.Memory.IPoolable
    {
        public int parms;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            parms = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    #region "BS_BATTLE_PVP"

    public class BS_PVP_BATTLE_ROOM_IN_REQ : Core.Memory.IPoolable
    {
        public byte Team;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Team = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// i32result and GuildBattleType use -1 as their reset value, while the other three fields use
    /// 0. A new field must choose one of these conventions and use it in both the initializer and
    /// OnAcquire.
    /// </summary>
    public class BS_PVP_BATTLE_ROOM_IN_ACK : Core.Memory.IPoolable
    {
        public long i64Battleunique;
        public byte ally;
        public int BattleRoomType;
        public int i32result = -1;
        public int GuildBattleType = -1;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i32result = -1;
            i64Battleunique = 0;
            ally = 0;
            BattleRoomType = 0;

            GuildBattleType = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    public class BS_PVP_BATTLE_ROOM_DESTORY_REQ : Core.Memory.IPoolable
    {
        public long i64Battleunique;

        /// <summary>
        /// This is an int, not a bool. It starts at 0 both from its initializer and after
        /// OnAcquire.
        /// </summary>
        public int LogbIsAutoBattle = 0;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i64Battleunique = 0;

            LogbIsAutoBattle = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_PVP_BATTLE_ROOM_DESTORY_ACK : Core.Memory.IPoolable
    {
        public long i64Battleunique;
        /// <summary>
        /// Resets to -1, like the result code in BS_PVP_BATTLE_ROOM_IN_ACK.
        /// </summary>
        public int i32result = -1;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i64Battleunique = 0;
            i32result = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    public class BS_PVP_BATTLE_ROOM_STATE_NFY : Core.Memory.IPoolable
    {
        public long i64Battleunique;
        public byte byBattleRoomState;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i64Battleunique = 0;
			byBattleRoomState = 0;
        }

        public void OnRelease()
        {



        }

        #endregion
    }

    /// <summary>
    /// Holds two separate scores, A and B, for one battle. Both return to 0 on reset.
    /// </summary>
    public class BS_PVP_BATTLE_SCORE_NFY : Core.Memory.IPoolable
    {

        public long i64Battleunique;
        public int i32ScoreA;
        public int i32ScoreB;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i64Battleunique = 0;
            i32ScoreA = 0;
            i32ScoreB = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Names the character that scored the kill, the character that died, and a message code. All
    /// three reset to 0.
    /// </summary>
    public class BS_PVP_BATTLE_KDINFO_NFY : Core.Memory.IPoolable
    {

        public long i64KillCharUnique;
        public long i64DeathCharUnique;
        public int i32KDMessage;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i64KillCharUnique = 0;
            i64DeathCharUnique = 0;
            i32KDMessage = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }








    // 캐릭터 생성 DATA
    public class BS_PVP_BATTLE_CREATE_CHARACTER_NFY : Core.Memory.IPoolable
    {
        /// <summary>
        /// Result starts at -1, while every other scalar field in this class starts at 0 or false.
        /// </summary>
        public int i32result = -1;
        public byte solt;		// 1 : A,  2 : B
        public long CharacterUnique;
        public int Kind;
        public byte allyType;
        public long i64Uid;

        public float MaxHP;
        public int Level;
        public int DummyTeamID;
        public float x;
        public float y;
        public float z;
        public bool SkillCharge;
        public long parentKind;
        public int Grade;
        public byte byEnemyKind;
        public long LifeTime;
        public bool IsFighting;

        /// <summary>
        /// Created once by the field initializer and never replaced. OnAcquire resets it through
        /// its own OnAcquire instead.
        /// </summary>
        public clCHAR_EQUIPITEM_DATA equipItemData = new clCHAR_EQUIPITEM_DATA();

        #region IPoolable 멤버

        public void OnAcquire()
        {
            i32result = -1;
            solt = 0;
            CharacterUnique = 0;
            Kind = 0;
            allyType = 0;
            i64Uid = 0;

            MaxHP = 0;
            Level = 0;
            DummyTeamID = 0;
            x = 0;
            y = 0;
            z = 0;
            SkillCharge = false;
            parentKind = 0;
            Grade = 0;
            byEnemyKind = 0;
            LifeTime = 0;
            IsFighting = false;

            // Resets the nested equipment data in place. If this call were removed, a reused
            // instance would keep the previous character's equipment.
            equipItemData.OnAcquire();
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    public class BS_PVP_BATTLE_CREATE_CHARACTER_OK_REQ : Core.Memory.IPoolable
    {
        public long BattleRoomUnique;
        public long CharacterUnique;
        public int Kind;		// Client에서는 안쓰니까 걍 0 으로 맞추면 된다. 

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleRoomUnique = 0;
            CharacterUnique = 0;
            Kind = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }
    #endregion


    #region '모든 대전룸 하나로'

	/// <summary>
	/// Derives from SUB_PACKET. Only the 16-bit result is reset, and it goes back to -1, not 0.
	/// </summary>
	public class BS_BATTLE_RESULT_NFY : SUB_PACKET, Core.Memory.IPoolable
	{

		public short i16BattleResult = -1;								// 대전 결과 : emBATTLE_RESULT

		#region IPoolable 멤버

		public void OnAcquire()
		{
			i16BattleResult = -1;
		}

		public void OnRelease()
		{


		}

		#endregion
	}

    /// <summary>
    /// Has the same fields as BS_BATTLE_BATTLEUSERSTATE_REQ, declared separately for the PvP side.
    /// </summary>
    public class BS_PVP_BATTLE_BATTLEUSERSTATE_REQ : Core.Memory.IPoolable
    {
        public long BattleUnique;
        public short i16userstate;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            BattleUnique = 0;
            i16userstate = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    #endregion


}
