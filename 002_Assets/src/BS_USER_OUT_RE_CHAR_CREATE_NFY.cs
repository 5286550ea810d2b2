/*
 * Holds two parallel pairs: index 0 of ActorUnique goes with index 0 of CreatePlayerInfo, and
 * index 1 with index 1. The constructor fills both arrays. OnAcquire zeroes each unique and resets
 * each info object through its own OnAcquire, keeping the same objects.
 */
using System;
using PROTOCOL;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_USER_OUT_RE_CHAR_CREATE_NFY : IPoolable
    {
        public Int64[] ActorUnique = new Int64[2];
        /// <summary>
        /// Two slots, matching ActorUnique. Both loops use the literal 2.
        /// </summary>
        public Teldetec.COMMON.CREATE_PLAYER_INFO[] CreatePlayerInfo = new Teldetec.COMMON.CREATE_PLAYER_INFO[2];

        public BS_USER_OUT_RE_CHAR_CREATE_NFY()
        {
            for( int i = 0 ; i < 2 ; ++i)
            {
                // new Int64() is simply 0, so this slot starts at the same value OnAcquire gives
                // it.
                ActorUnique[i] = new Int64();
                CreatePlayerInfo[i] = new Teldetec.COMMON.CREATE_PLAYER_INFO();
            }
        }

        public void OnAcquire()
        {
            for (int i = 0; i < 2; ++i)
            {
                ActorUnique[i] = 0;
                // This resets the info object the constructor created rather than replacing it.
                CreatePlayerInfo[i].OnAcquire();
            }
        }

        public void OnRelease()
        {
        }
    }
}
