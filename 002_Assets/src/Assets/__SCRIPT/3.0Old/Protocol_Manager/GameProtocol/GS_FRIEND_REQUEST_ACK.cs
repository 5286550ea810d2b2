/*
 * Friend-request reply with a result code and one friend info record. OnAcquire restores -1 and
 * calls Init on the existing record.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_REQUEST_ACK : IPoolable
    {
        public int iResult = -1;
        public cl_GS_FriendInfo Info = new cl_GS_FriendInfo();

        public void OnAcquire()
        {
            this.iResult = -1;
            this.Info.Init();
        }

        public void OnRelease()
        {
        }
    }
}
