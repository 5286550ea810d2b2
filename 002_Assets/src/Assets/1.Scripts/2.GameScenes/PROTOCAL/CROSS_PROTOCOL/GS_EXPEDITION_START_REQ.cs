using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Expedition start request sending an index and five hero IDs, all zeroed on acquire.
    /// </summary>
    public class GS_EXPEDITION_START_REQ 
    {
        public short i16ExpeditionIndex;
        public long[] i64ExpeditionHeroID = new long[5];

        public GS_EXPEDITION_START_REQ() {}
    
        public void OnAcquire()
        {
            i16ExpeditionIndex = 0;
            // Array stays length 5; only its contents are cleared.
            for (int i = 0; i < 5; i++) {
                i64ExpeditionHeroID[i] = 0;
            }
        }

        public void OnRelease() { }
    }
}
