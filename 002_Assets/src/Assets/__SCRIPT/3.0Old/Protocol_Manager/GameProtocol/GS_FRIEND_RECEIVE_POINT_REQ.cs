/*
 * Request to receive friendship points, naming the user and the friend, with an all-friends flag.
 * OnAcquire clears all three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_RECEIVE_POINT_REQ : IPoolable
    {
        public Int64 UserID;
        public Int64 FriendID;
        public Boolean IsAll;

        public void OnAcquire()
        {
            this.UserID = 0;
            this.FriendID = 0;
            this.IsAll = false;
        }

        public void OnRelease()
        {
        }
    }
};
