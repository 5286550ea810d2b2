/*
 * Friend-list request carrying only the user ID. OnAcquire zeroes that ID.
 */
using System;
using Core.Memory;


namespace PROTOCOL.GAME
{
    public class GS_FRIEND_GET_LIST_REQ : IPoolable
    {
        public Int64 UserID;

        
        public void OnAcquire()
        {
            UserID = 0;
        }

        public void OnRelease()
        {
        }
    }
};
