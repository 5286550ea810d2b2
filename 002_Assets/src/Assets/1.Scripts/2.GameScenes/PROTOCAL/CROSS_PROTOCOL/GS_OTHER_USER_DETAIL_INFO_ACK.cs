/*
 * Reply carrying another user's detail record plus result codes and an index value. It extends
 * SUB_PACKET and is poolable; OnAcquire resets the nested record first, then the numbers.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_OTHER_USER_DETAIL_INFO_ACK : SUB_PACKET , IPoolable
    {
        public short DBsubFitstIndx;
        public int i32Result = -1;		//0:성공, 1: DB 상태 에러
        public int i32SubResult;
        /// <summary>
        /// Allocated once and reset through its own OnAcquire.
        /// </summary>
        public OTHER_USER_DETAIL_DATA _OtherUserDetailData = new OTHER_USER_DETAIL_DATA();

        public GS_OTHER_USER_DETAIL_INFO_ACK() { }
    
        public void OnAcquire()
        {
            _OtherUserDetailData.OnAcquire();
            DBsubFitstIndx = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
