using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Temple start request carrying area and stage, both zeroed on acquire.
    /// </summary>
    public class GS_DEPRAVITY_TEMPLE_START_REQ : IPoolable
    {
        public int Area;
        public int Stage;
        public GS_DEPRAVITY_TEMPLE_START_REQ() { }

        public void OnAcquire()
        {
            Area = 0;
            Stage = 0;
        }
        public void OnRelease() { }
    }
}
