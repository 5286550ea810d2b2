/*
 * Reply to a billing check, holding serial, result, use count, mall index, billing ID and a
 * receipt text buffer. OnAcquire zeroes the numbers and clears the receipt.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_BILLING_CHECK_ACK : IPoolable
    {
        public long SN;	// Client	- 빌링 SN
        public int Result;
        public int UseCount;
        public long i64ItemMallIndex;  //구매된 ItemMall 인덱스
        public long i64BillingID;  // 구매한 Element의 ID
        /// <summary>
        /// Fixed 4000-character buffer allocated once per object.
        /// </summary>
        public char[] Receipt = new char[4000];//Client- 구매한영수증(QA Log 용도)

        public GS_BILLING_CHECK_ACK() {}
    
        public void OnAcquire()
        {
            SN = 0;
            Result = 0;
            UseCount = 0;
            i64ItemMallIndex = 0;
            i64BillingID = 0;
            // Passed by reference to the shared COMMON_Type helper rather than reallocated, so the
            // 4000-char buffer is reused across acquisitions.
            COMMON_Type.InItChar(ref Receipt);
        }

        public void OnRelease() { }
    }
}
