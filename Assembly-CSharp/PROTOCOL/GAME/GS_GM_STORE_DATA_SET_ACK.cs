/*
 * Poolable answer with a result code and one STORE_DATA object; OnAcquire zeroes only the code, so
 * the STORE_DATA instance created with the packet stays with it across reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_STORE_DATA_SET_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public STORE_DATA _StoreData = new STORE_DATA();

        public void OnAcquire()
        {
            i32Result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
