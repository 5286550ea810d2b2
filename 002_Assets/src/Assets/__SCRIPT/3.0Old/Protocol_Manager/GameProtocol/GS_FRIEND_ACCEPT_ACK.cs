/*
 * Friend-accept reply holding a result code and a friend ID. OnAcquire restores -1 and 0, the same
 * values a new instance starts with.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_ACCEPT_ACK : IPoolable
    {
        public int iResult = -1;
        public Int64 FriendID;

        public void OnAcquire()
        {
            this.iResult = -1;
            this.FriendID = 0;
        }

        public void OnRelease()
        {
        }
    }
};
