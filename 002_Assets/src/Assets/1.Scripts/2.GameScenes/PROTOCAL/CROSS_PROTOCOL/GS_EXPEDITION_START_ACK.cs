using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to starting an expedition: result codes, expedition index, expedition time and five
    /// hero IDs. OnAcquire zeroes every slot in place and returns the result to -1.
    /// </summary>
    public class GS_EXPEDITION_START_ACK 
    {
        public int i32Result = -1;		//0:성공, 1: DB 상태 에러
        public int i32SubResult;		//	1>Client\Client\SQL.h
        public short i16ExpeditionIndex;
        public long i64ExpeditionTime;
        /// <summary>
        /// Five hero slots, the same count the start request sends.
        /// </summary>
        public long[] i64ExpeditionHeroID = new long[5];

        public GS_EXPEDITION_START_ACK() { }
    
        public void OnAcquire()
        {
            i16ExpeditionIndex = 0;
            // Clears each slot rather than reallocating the array.
            for (int i = 0; i < 5; i++) {
                i64ExpeditionHeroID[i] = 0;
            }
            i64ExpeditionTime = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
