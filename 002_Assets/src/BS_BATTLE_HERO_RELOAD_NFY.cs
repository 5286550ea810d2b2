/*
 * Adds only a 16-bit SSNID to SUB_PACKET. OnAcquire zeroes it, and OnRelease does nothing.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_HERO_RELOAD_NFY : SUB_PACKET, IPoolable
    {
        public UInt16 SSNID;

        public BS_BATTLE_HERO_RELOAD_NFY()
        {
        }

        public void OnAcquire()
        {
            SSNID = 0;
        }

        public void OnRelease()
        {
        }

    }
}
