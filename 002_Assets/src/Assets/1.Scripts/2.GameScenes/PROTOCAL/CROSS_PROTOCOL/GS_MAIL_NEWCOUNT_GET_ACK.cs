/*
 * Reply holding five new-mail counts, cleared in place by OnAcquire.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_MAIL_NEWCOUNT_GET_ACK : IPoolable
    {
        /// <summary>
        /// Five byte counters, each up to 255.
        /// </summary>
        public byte[] NewMailCount = new byte[5];

        public GS_MAIL_NEWCOUNT_GET_ACK() {}
    
        public void OnAcquire()
        {
            for (int i = 0; i < 5; i++)
                NewMailCount[i] = 0;
        }

        public void OnRelease() { }
    }
}
