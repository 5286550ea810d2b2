/*
 * Holds a character unique, an fHP and an addHP. Here both amounts are floats, not doubles.
 * OnAcquire zeroes all three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_PVP_EPU_ADDPHYHPDRAIN_NFY : IPoolable
    {
        public Int64 CharUnique;
        public float fHP;
        public float addHP;

        public BS_PVP_EPU_ADDPHYHPDRAIN_NFY()
        {
        }


        public void OnAcquire()
        {
            CharUnique = 0;
            fHP = 0;
            addHP = 0;
        }

        public void OnRelease()
        {
        }
    }
}
