/*
 * Friend-search reply holding a result code and one friend info record. OnAcquire zeroes the
 * result and resets the existing record through its own OnAcquire.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_FIND_ACK : IPoolable
    {
        public int Result;
        public cl_GS_FriendInfo Info = new cl_GS_FriendInfo();

        public void OnAcquire()
        {
            this.Result = 0;
            this.Info.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
};
