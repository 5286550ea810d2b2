/*
 * Holds i64UpdateMoney, i64AfterMoney and an i32Result. OnAcquire zeroes the two money values and
 * puts the result back at -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_UPDATE_MONEY_ACK : IPoolable
    {
        public long i64UpdateMoney;
        public long i64AfterMoney;
        public int i32Result = -1;

        public BS_UPDATE_MONEY_ACK()
        {
        }

        public void OnAcquire()
        {
            i64AfterMoney = 0;
            i32Result = -1;
            i64UpdateMoney = 0;
        }

        public void OnRelease()
        {
        }
    }
}
