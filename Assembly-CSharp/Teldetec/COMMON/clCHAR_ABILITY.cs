using System;

namespace Teldetec.COMMON
{
    /// <summary>A hero's own abilities for its level, grade and rarity (the hero inventory fills them from the tables).</summary>
    public class clCHAR_ABILITY : Core.Memory.IPoolable
    {
        public int MaxHP = 0;
        public int MAX_ATTACK = 0;
        public int MIN_ATTACK = 0;
        public int DEFENSE = 0;
        public int MAG_DEFENSE = 0;
        public int ATTACKRANGE = 0;
        public float MOVE_SPEED = 0f;
        public float ATTACK_SPEED = 0f;
        public float P_Critical = 0f;
        public float M_Critical = 0f;
        public float P_EvadeRate = 0f;
        public float P_HitRate = 0f;

        public void Initialize()
        {
            MaxHP = 0;
            MAX_ATTACK = 0;
            MIN_ATTACK = 0;
            DEFENSE = 0;
            MAG_DEFENSE = 0;
            ATTACKRANGE = 0;
            MOVE_SPEED = 0f;
            ATTACK_SPEED = 0f;
            P_Critical = 0f;
            M_Critical = 0f;
            P_EvadeRate = 0f;
            P_HitRate = 0f;
        }

        public int GetAttackValue()
        {
            return (MAX_ATTACK + MIN_ATTACK) / 2;
        }

        /// <summary>The plain sum of the main stats (the battle manager weighs them by the tables where it has them).</summary>
        public long GetFightPower()
        {
            return (long)GetAttackValue() + DEFENSE + MAG_DEFENSE + MaxHP;
        }

        public void OnAcquire()
        {
            Initialize();
        }

        public void OnRelease()
        {
        }
    }
}
