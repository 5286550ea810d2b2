/*
 * Holds a character unique, an fHP and a ReflectDamage amount, both amounts as floats. OnAcquire
 * zeroes all three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY : IPoolable
    {
        public Int64 CharUnique;
        public float fHP;
        public float ReflectDamage;

        public BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY()
        {
        }

        public void OnAcquire()
        {
            CharUnique = 0;
            fHP = 0;
            ReflectDamage = 0;
        }

        public void OnRelease()
        {
        }
    }
}
