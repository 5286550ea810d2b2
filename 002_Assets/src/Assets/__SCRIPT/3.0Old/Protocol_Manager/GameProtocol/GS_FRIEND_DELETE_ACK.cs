/*
 * Friend-delete reply with a result code, the friend ID and a daily delete count. OnAcquire sets
 * them back to -1, 0 and 0, the same values as a new instance.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_DELETE_ACK : IPoolable
    {
        public int iResult = -1;
        public Int64 FriendID;
        public Byte DailyDeleteCount;

        public void OnAcquire()
        {
            this.iResult = -1;
            this.FriendID = 0;
            this.DailyDeleteCount = 0;
        }

        public void OnRelease()
        {
        }
    }
};
