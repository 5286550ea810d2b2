using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Expedition completion request with index and right-now flag; OnAcquire clears both.
    /// </summary>
    public class GS_EXPEDITION_COMPLETE_REQ 
    {
        public short i16ExpeditionIndex;
        public bool bRightNow;

        public GS_EXPEDITION_COMPLETE_REQ() {}
    
        public void OnAcquire()
        {
            i16ExpeditionIndex = 0;
            bRightNow = false;
        }

        public void OnRelease() { }
    }
}
