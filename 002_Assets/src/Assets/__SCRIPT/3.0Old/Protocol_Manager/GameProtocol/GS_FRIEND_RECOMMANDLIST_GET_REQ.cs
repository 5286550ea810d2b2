/*
 * Request for the recommended friend list carrying only the user ID. OnAcquire zeroes it.
 */
using System;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_RECOMMANDLIST_GET_REQ : IPoolable
    {
        public System.Int64 UserID;


        public void OnAcquire()
        {
            this.UserID = 0;
        }

        public void OnRelease()
        {
        }
    }
};
