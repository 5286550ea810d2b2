/*
 * Reply to stone evolution with result codes and three item records for the needed item, the gold
 * cost and the new item. OnAcquire resets each record in place and returns the result to -1.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_STONE_EVOLUTION_ACK : IPoolable
    {
        public int i32Result = -1;		//1>Net_lib\Common\ENUM_DEFINE.h
        public int i32SubResult;		//	1>Client\Client\SQL.h
        /// <summary>
        /// Each record is created once at construction and reused across acquisitions.
        /// </summary>
        public cl_ITEM_DATA _NeedItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA _NeedGoldItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA _NewItemData = new cl_ITEM_DATA();

        public GS_STONE_EVOLUTION_ACK() {}
    
        public void OnAcquire()
        {
            _NeedItemData.OnAcquire();
            _NeedGoldItemData.OnAcquire();
            _NewItemData.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
