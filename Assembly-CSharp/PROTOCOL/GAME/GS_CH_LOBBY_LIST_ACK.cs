/*
 * Pooled answer built on SUB_PACKET that adds the WID and CHID fields; OnAcquire sets both back to
 * zero.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_CH_LOBBY_LIST_ACK : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public int WID;
        public int CHID;

        public void OnAcquire()
        {
            WID = 0;
            CHID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
