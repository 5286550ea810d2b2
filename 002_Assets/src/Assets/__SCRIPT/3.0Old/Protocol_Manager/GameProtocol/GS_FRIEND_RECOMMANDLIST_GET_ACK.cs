/*
 * Recommended-friend-list reply, also derived from SUB_PACKET, adding only a result code.
 * OnAcquire restores it to -1.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_FRIEND_RECOMMANDLIST_GET_ACK : SUB_PACKET, IPoolable
    {
        public int iResult = -1;

        public void OnAcquire()
        {
            this.iResult = -1;
        }

        public void OnRelease()
        {
        }
    }
};
