using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_USER_BATTLEROOM_IN_CHECK_NFY : IPoolable
    {
        public int Result;	// 메모리 풀에서 Init은 초기값으로 0, 에러 코드 진입시 에러 코드를 도로 실어줍니다. ( 0 은 전투서버에 접속 가능 , 0보다 크면 전투서버 접속 에러 )
        public char[] BSIP = new char[32];
        public int BSPort;
        public int BattleType;

        public GS_USER_BATTLEROOM_IN_CHECK_NFY() { }
    
        public void OnAcquire()
        {
            // Result resets to 0, which the field comment defines as able to connect; errors are
            // positive values.
            Result = 0;
            COMMON_Type.InItChar(ref BSIP);
            BSPort = 0;
            BattleType = 0;
        }

        public void OnRelease() { }
    }
}
