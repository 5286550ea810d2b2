/*
 * Reply carrying a single integer param. OnAcquire zeroes that param.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GAME_GSTAR_USER_INIT_ACK : IPoolable
    {
        public Int32 param;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {
        }
    }
}
