/*
 * Pooled answer with result and sub-result codes, i32Unique, and the i64AfterMoney and
 * i64AfterHearts totals; OnAcquire zeroes all five so a reused object starts empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_BUY_GOLD_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int i32SubResult;
        public int i32Unique;
        public long i64AfterMoney;
        public long i64AfterHearts;

        public void OnAcquire()
        {
            i32Result = 0;
            i32SubResult = 0;
            i32Unique = 0;
            i64AfterMoney = 0;
            i64AfterHearts = 0;
        }

        public void OnRelease()
        {
        }
    }
}
