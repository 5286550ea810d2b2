using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply listing up to fifty event detail records. The constructor creates every record once
    /// and OnAcquire resets each in place, so the array is never null-filled.
    /// </summary>
    public class GS_EVENT_DETAIL_INFO_ACK : IPoolable
    {
        /// <summary>
        /// Fifty slots; the literal 50 also appears in both loops.
        /// </summary>
        public EVENT_DETAIL_DATA[] _EventDetailData = new EVENT_DETAIL_DATA[50];

        public GS_EVENT_DETAIL_INFO_ACK() {
            for(int i = 0; i < 50; i++)
                _EventDetailData[i] = new EVENT_DETAIL_DATA();
        }
    
        public void OnAcquire()
        {
            for (int i = 0; i < 50; i++) {
                // Delegates the reset to each record's own OnAcquire.
                _EventDetailData[i].OnAcquire();
            }
        }

        public void OnRelease() { }
    }
}
