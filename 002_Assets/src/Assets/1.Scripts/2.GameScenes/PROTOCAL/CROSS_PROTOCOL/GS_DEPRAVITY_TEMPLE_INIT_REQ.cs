/*
 * Temple init request carrying only a battle index, zeroed by OnAcquire.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_DEPRAVITY_TEMPLE_INIT_REQ : IPoolable
    {
        public short i16BattleIndex;

        public GS_DEPRAVITY_TEMPLE_INIT_REQ() { }

        public void OnAcquire()
        {
            i16BattleIndex = 0;
        }
        public void OnRelease() { }
    }
}
