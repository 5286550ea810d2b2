/*
 * Friend-accept request naming the user and the friend. OnAcquire zeroes both IDs so no earlier
 * values remain.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_ACCEPT_REQ : IPoolable
    {
        public Int64 UserID;
        public Int64 FriendID;

        public void OnAcquire()
        {
            this.UserID = 0;
            this.FriendID = 0;
        }

        public void OnRelease()
        {
        }
    }
};
