using Core.Memory;

namespace PROTOCOL.GAME {
    public class GS_BILLING_ITEM_RECODE_REQ : IPoolable
    {
        public long SN;	// Client : 빌링 SN
        public byte byType;	// Client : 
        public byte byStoreType;	// Client : 
        public int Result;				//Client: 영수증 확인 처리 결과	         -1 :DB Query 에러        0 : 성공
        public long i64ItemMallIndex;	// Client : 구매된 ItemMall 인덱스

        public GS_BILLING_ITEM_RECODE_REQ() {}
    
        public void OnAcquire()
        {
            SN = 0;
            // Starts at -1, the DB error code in the field's comment, so an unfilled request does
            // not read as success (0).
            Result = -1;
            byType = 0;
            i64ItemMallIndex = 0;
        }

        public void OnRelease() { }
    }
}
