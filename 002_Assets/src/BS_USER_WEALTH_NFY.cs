/*
 * Holds CurrentMoney and CurrentCash as 64-bit values. OnAcquire sets both to 0.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_USER_WEALTH_NFY : IPoolable
    {
        public Int64 CurrentMoney;
        public Int64 CurrentCash;

        public BS_USER_WEALTH_NFY()
        {

        }

        public void OnAcquire()
        {
            CurrentMoney = 0;
            CurrentCash = 0;
        }

        public void OnRelease()
        {
        }
    }
}
