using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Expedition info request carrying one index, zeroed by OnAcquire.
    /// </summary>
    public class GS_EXPEDITION_INFO_REQ
    {
        public short i16Index;

        public GS_EXPEDITION_INFO_REQ() {}
    
        public void OnAcquire()
        {
            i16Index = 0;
        }

        public void OnRelease() { }
    }
}
