/*
 * Defines more pooled battle message classes: warps and position corrections, movement paths,
 * skill bullets and field skills, auto-battle settings and map switching. Each implements
 * Core.Memory.IPoolable with an OnAcquire that resets every field and an empty OnRelease.
 * BS_EPU_MOVEPATH_NFY is the only class with arrays. It holds ten points per axis, allocated once
 * and zeroed slot by slot rather than reallocated.
 */
using System;

namespace PROTOCOL.BATTLE
{
    /// <summary>
    /// Holds a character identifier and an x, z position, with no y. All three reset to 0.
    /// </summary>
    public class BS_BATTLE_PROBLEM_WARP_NFY : Core.Memory.IPoolable
    {
        public long CharUnique;
        public float x;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            CharUnique = 0;
            x = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Both identifiers start at -1 and are set back to -1 by OnAcquire. Everything else returns to
    /// 0 or false.
    /// </summary>
    public class BS_EPU_WARP_ACK : Core.Memory.IPoolable
    {

        public long Unique = -1;
        public long i64TagUnique = -1;
        public float x;
        public float y;
        public float z;
        public byte changeState;  				// 0:None 1:Stage 2. Wave
        public bool isFoundPath = false;		    // path를 찾았는지에 대한 여부
        public byte effect;
        public sbyte animation;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
            changeState = 0;
            isFoundPath = false;
            effect = 0;
            animation = 0;
            i64TagUnique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_EPU_MOVEPATH_NFY : Core.Memory.IPoolable
    {

        public long Unique = -1;
        public float TargetPosX;
        public float TargetPosY;
        public float TargetPosZ;
        /// <summary>
        /// A separate count with no check against the arrays. Nothing in this class keeps it within
        /// the ten slots each array holds.
        /// </summary>
        public int PathCount;
        /// <summary>
        /// All three arrays are fixed at 10 elements, and the loop in OnAcquire also uses 10. If
        /// the arrays are resized, that loop must change with them.
        /// </summary>
        public float[] x = new float[10];
        public float[] y = new float[10];
        public float[] z = new float[10];


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetPosX = 0;
            TargetPosY = 0;
            TargetPosZ = 0;
            PathCount = 0;

            // Clears every slot of each array, not just the first PathCount. An instance with
            // PathCount set to 3 therefore leaves no old points in slots 3 to 9 after reset.
            for (int i = 0; i < 10; i++)
            {
                x[i] = 0;
                y[i] = 0;
                z[i] = 0;
            }
        }

        public void OnRelease()
        {

        }

        #endregion
    }

    /// <summary>
    /// Unique resets to 0, unlike the -1 used by the warp and path classes here.
    /// </summary>
    public class BS_EPU_SKILLBULLET_REMOVE_NFY : Core.Memory.IPoolable
    {
        public long Unique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }


	public class BS_PHASE_MAX_TOUCH_NFY : Core.Memory.IPoolable
	{
		public bool bMaxTouch;

		#region IPoolable 멤버
		public void OnAcquire()
		{
			bMaxTouch = false;
		}

		public void OnRelease()
		{
			
		}
		#endregion
	}


    /// <summary>
    /// MapIndex is a 16-bit value and MapUnique a 32-bit one. Both reset to 0 along with the battle
    /// identifier.
    /// </summary>
    public class BS_WAVE_SWITCH_CONTEXT_REQ : Core.Memory.IPoolable
    {

        public long Battleunique;
        public short MapIndex;
        public int MapUnique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            MapIndex = 0;
            MapUnique = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries a battle identifier and an actor identifier, both resetting to 0.
    /// </summary>
    public class BS_COMPLETE_MOVE_BACK_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
        }


        public void OnRelease()
        {

        }

        #endregion
    }


	public class BS_BATTLE_SET_AUTO_BATTLE_REQ : Core.Memory.IPoolable
	{
		public long Battleunique;
		/// <summary>
		/// This is a byte, not a bool, so values other than 0 and 1 fit. It resets to 0.
		/// </summary>
		public byte bIsAutoBattle;

		#region IPoolable 멤버


		public void OnAcquire()
		{
			Battleunique = 0;
			bIsAutoBattle = 0;
		}

		public void OnRelease()
		{
			
		}

		#endregion
	}

	/// <summary>
	/// Returns a byte AutoType. Its values are not defined here.
	/// </summary>
	public class BS_BATTLE_SET_AUTO_BATTLE_ACK : Core.Memory.IPoolable
	{
		public byte AutoType;

		#region IPoolable 멤버


		public void OnAcquire()
		{
			AutoType = 0;
		}

		public void OnRelease()
		{
			
		}

		#endregion
	}


    #region "EPU"

    #region "EPU_SPAWN_NFY"
    /// <summary>
    /// Unique starts at -1, and the position starts at 0 on all three axes.
    /// </summary>
    public class BS_EPU_SPAWN_NFY : Core.Memory.IPoolable
    {

        public long Unique = -1;
        public float x;
        public float y;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }
    #endregion
    #region "EPU_FIELDSKILL_CREATE_NFY"
    /// <summary>
    /// The lowercase unique and ActorUnique reset to 0, not -1.
    /// </summary>
    public class BS_EPU_FIELDSKILL_CREATE_NFY : Core.Memory.IPoolable
    {
        public long unique;
        public long ActorUnique;
        public long skillKind;
        public float x;
        public float y;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            unique = 0;
            ActorUnique = 0;
            skillKind = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }
    #endregion


    #region "EPU_SKILLBULLET_CREATE_NFY"
    /// <summary>
    /// Holds start and destination points on x and z only. The spelling DesPostoin and StartPostoin
    /// is part of the field names.
    /// </summary>
    public class BS_EPU_SKILLBULLET_CREATE_NFY : Core.Memory.IPoolable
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
        public byte byTargetType;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            unique = 0;
            ActorUnique = 0;
            skillKind = 0;
            skillLevel = 0;

            DesPostoin_x = 0;
            DesPostoin_z = 0;
            StartPostoin_x = 0;
            StartPostoin_z = 0;

            hitType = 0;
            byTargetType = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }
    #endregion

    #region "EPU_SKILLBULLET_MOVE_NFY"
    public class BS_EPU_SKILLBULLET_MOVE_NFY : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public float x;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }
    #endregion

    #region "EPU_SKILLBULLET_HIT_NFY"
    /// <summary>
    /// Damage and HP are double here, while the PvP hit classes use float. Every field, identifiers
    /// included, resets to 0.
    /// </summary>
    public class BS_EPU_SKILLBULLET_HIT_NFY : Core.Memory.IPoolable
    {

        public long SkillKind;
        public long SkillBulletUnique;
        public long ActorUnique;
        public long TargetUnique;
        public double Damage;
        public byte HitType;
        public double HP;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            SkillKind = 0;
            SkillBulletUnique = 0;
            ActorUnique = 0;
            TargetUnique = 0;
            Damage = 0;
            HitType = 0;
            HP = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }
    #endregion


    #endregion
}
