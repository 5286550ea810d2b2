/*
 * Reply to temple initialisation carrying result, battle index, start time and sub-result.
 * OnAcquire resets the result to -1 and the rest to 0.
 */
using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_DEPRAVITY_TEMPLE_INIT_ACK : IPoolable
    {
        public int i32Result = -1;		//enum을 int로 보내자
        public short i16BattleIndex;
        public long i64StartTime;
        public int i32SubResult;

        public GS_DEPRAVITY_TEMPLE_INIT_ACK() { }

        public void OnAcquire()
        {
            i16BattleIndex = 0;
            i64StartTime = 0;
            // Reset to -1, the same as its initializer, so 0 is never the untouched value.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
