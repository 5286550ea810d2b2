/*
 * Mail-send reply carrying only a result code. OnAcquire restores it to -1.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MAIL_SEND_ACK : IPoolable
    {
        public int result = -1;

        public void OnAcquire()
        {
            this.result = -1;
        }

        public void OnRelease()
        {
        }
    }
}
