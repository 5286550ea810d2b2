/*
 * Request carrying a single integer param. OnAcquire leaves it unchanged.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GAME_GSTAR_USER_INIT_REQ : IPoolable
    {
        public Int32 param;

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
