/*
 * Pooled request carrying WID and CHID, both set back to zero by OnAcquire before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_CH_LOBBY_LIST_REQ : global::Core.Memory.IPoolable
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
