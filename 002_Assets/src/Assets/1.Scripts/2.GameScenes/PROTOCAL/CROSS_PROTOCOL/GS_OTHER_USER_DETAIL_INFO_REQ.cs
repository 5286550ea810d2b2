using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Request naming the target user whose details are wanted; zeroed on acquire.
    /// </summary>
    public class GS_OTHER_USER_DETAIL_INFO_REQ : IPoolable {
        public long i64TargetUserID;

        public GS_OTHER_USER_DETAIL_INFO_REQ() { }
    
        public void OnAcquire()
        {
            i64TargetUserID = 0;
        }

        public void OnRelease() { }
    }
}
