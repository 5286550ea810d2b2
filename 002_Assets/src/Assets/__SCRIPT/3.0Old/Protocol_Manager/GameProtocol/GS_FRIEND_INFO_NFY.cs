/*
 * Friend-info notification that also derives from SUB_PACKET and adds a user ID. OnAcquire zeroes
 * that ID.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_INFO_NFY : SUB_PACKET, IPoolable
    {
        public Int64 UserID;

        public void OnAcquire()
        {
            this.UserID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
