using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to an expedition info query: result codes, one info record, the current expedition and
    /// four stored expedition records. All sub-objects are created once and OnAcquire resets each
    /// through its own OnAcquire, ending with the result back at -1.
    /// </summary>
    public class GS_EXPEDITION_INFO_ACK 
    {
        public int i32Result = -1;		//0:성공, 1: DB 상태 에러
        public int i32SubResult;
        public EXPEDITION_INFO _ExpeditionInfo = new EXPEDITION_INFO();
        public EXPEDITION_DATA _ExpeditionData_Now = new EXPEDITION_DATA();
        /// <summary>
        /// Four slots, all created in the constructor before any OnAcquire call.
        /// </summary>
        public EXPEDITION_DATA[] _ExpeditionData = new EXPEDITION_DATA[4];		// 클라이언트일 경우 전체 인덱스 값의 0번에 해당됨

        public GS_EXPEDITION_INFO_ACK() {
            for (int i = 0; i < 4; i++)
                _ExpeditionData[i] = new EXPEDITION_DATA();
        }
    
        public void OnAcquire()
        {
            _ExpeditionInfo.OnAcquire();
            _ExpeditionData_Now.OnAcquire();
            for (int i = 0; i < 4; i++) {
                _ExpeditionData[i].OnAcquire();
            }
            // Result returns to -1 after the nested resets, matching its initializer.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
