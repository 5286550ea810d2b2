/*
 * Stone evolution request: position pair and item count. Positions default and reset to 0 here,
 * unlike the -1 used by the item packets.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_STONE_EVOLUTION_REQ : IPoolable
    {
        public short i16PosType;
        public short i16ItemPos;
        public long i64ItemNum;

        public GS_STONE_EVOLUTION_REQ() {}
    
        public void OnAcquire()
        {
            i16PosType = 0;
            i16ItemPos = 0;
            i64ItemNum = 0;
        }

        public void OnRelease() { }
    }
}
