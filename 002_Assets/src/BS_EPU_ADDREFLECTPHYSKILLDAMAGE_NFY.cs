/*
 * Holds a character unique, an fHP and a ReflectDamage amount, both amounts as doubles. OnAcquire
 * zeroes all three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY : IPoolable
    {
        public Int64 CharUnique;
        public double fHP;
        public Double ReflectDamage;

        public BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY()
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
