using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to completing an expedition, carrying result codes, expedition index, a default item,
    /// two reward items, a right-now flag and a needed item. It declares no interface yet offers
    /// the same OnAcquire and OnRelease pair as the poolable packets. Item objects are allocated
    /// once and reset in place by OnAcquire.
    /// </summary>
    public class GS_EXPEDITION_COMPLETE_ACK 
    {
        /// <summary>
        /// Starts at -1 so an unfilled reply is not read as the 0 success code.
        /// </summary>
        public int i32Result = -1;		//0:성공, 1: DB 상태 에러
        public int i32SubResult;		//	1>Client\Client\SQL.h
        public short i16ExpeditionIndex;
        public cl_ITEM_DATA	_ItemData_Default = new cl_ITEM_DATA();
        /// <summary>
        /// Two reward slots, each created in the constructor.
        /// </summary>
        public cl_ITEM_DATA[] _ItemData_Reward = new cl_ITEM_DATA[2];
        public bool bRightNow;
        public cl_ITEM_DATA _ItemData_Need = new cl_ITEM_DATA();

        public GS_EXPEDITION_COMPLETE_ACK() {
            for (int i = 0; i < 2; i++)
                _ItemData_Reward[i] = new cl_ITEM_DATA();
        }
    
        public void OnAcquire()
        {
            i16ExpeditionIndex = 0;
            bRightNow = false;
            _ItemData_Default.OnAcquire();
            // Resets both reward items in place; the constructor must have filled them first.
            for (int i = 0; i < 2; i++) {
                _ItemData_Reward[i].OnAcquire();
            }
            _ItemData_Need.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
