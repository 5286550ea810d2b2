/*
 * Holds a character unique, an HP value as a double, and a position given only by x and z.
 * OnAcquire zeroes all four fields.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_RAID_AI_REVIVE_NFY : IPoolable
    {
        public Int64 CharUnique;
        public double HP;
        /// <summary>
        /// There is no y field; only x and z are stored for this position.
        /// </summary>
        public float x;        // 생성위치
        public float z;

        public BS_RAID_AI_REVIVE_NFY()
        {
        }

        public void OnAcquire()
        {
            CharUnique = 0;
            HP = 0;
            x = 0.0f;        // 생성위치
            z = 0.0f;
        }

        public void OnRelease()
        {
        }
    }
}
