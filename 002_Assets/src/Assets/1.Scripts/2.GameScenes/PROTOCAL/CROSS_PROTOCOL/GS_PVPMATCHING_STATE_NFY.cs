using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_PVPMATCHING_STATE_NFY : IPoolable {
        public long Unique;
        public int state;		//에러코드는 ENUM_DEFINE.h 의 SERVER_INFO_RESULT_TYPE 를 확인(레이드는 0,1만 봄 매칭서버에서는 1,어빌리티방은 0)

        public GS_PVPMATCHING_STATE_NFY() { }
    
        /// <summary>
        /// Both Unique and state restart at 0 whenever a pooled notice is reused.
        /// </summary>
        public void OnAcquire()
        {
            Unique = 0;
            state = 0;
        }

        public void OnRelease() { }
    }
}
