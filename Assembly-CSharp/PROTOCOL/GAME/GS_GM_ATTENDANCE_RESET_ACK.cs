/*
 * Pooled answer with a result and a one-byte attendance type, both set back to zero by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_ATTENDANCE_RESET_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public byte byAttendanceType;

        public void OnAcquire()
        {
            i32Result = 0;
            byAttendanceType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
