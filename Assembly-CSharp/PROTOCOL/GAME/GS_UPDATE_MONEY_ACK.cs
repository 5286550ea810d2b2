/*
 * Poolable answer with a result code, an update amount and the money total after it; OnAcquire
 * zeroes all three.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_UPDATE_MONEY_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public long i64UpdateMoney;
        public long i64AfterMoney;

        public void OnAcquire()
        {
            i32Result = 0;
            i64UpdateMoney = 0;
            i64AfterMoney = 0;
        }

        public void OnRelease()
        {
        }
    }
}
