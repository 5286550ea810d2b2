/*
 * Billing check request carrying a serial, unique code, mall index, store type and receipt.
 * OnAcquire zeroes the numbers and hands both char buffers to COMMON_Type.InItChar.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_BILLING_CHECK_REQ : IPoolable
    {
        public long SN;	// Client	- 빌링 SN
        /// <summary>
        /// Fixed 128-character buffer; its length is set only here.
        /// </summary>
        public char[] UniqueCode = new char[128];	// Client, Billing 
        public long i64ItemMallIndex;	// Client 
        public byte byStoreType;	// Client 
        public char[] Receipt = new char[4000]; //Client, Billing 

        public GS_BILLING_CHECK_REQ() {}
    
        public void OnAcquire()
        {
            SN = 0;
            i64ItemMallIndex = 0;
            byStoreType = 0;
            // Both char buffers go through the same helper by reference, so neither array is
            // replaced on reuse.
            COMMON_Type.InItChar(ref UniqueCode);
            COMMON_Type.InItChar(ref Receipt);
        }

        public void OnRelease() { }
    }
}
