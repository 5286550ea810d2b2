/*
 * PvP battle finish reply, also derived from SUB_PACKET. It carries a result code, battle result,
 * added and current money, two 20-slot condition arrays and one item record. OnAcquire restores -1
 * and RESULT_NONE, zeroes the money and both arrays, and resets the item in place.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_PVP_BATTLE_FINISH_ACK : SUB_PACKET, IPoolable
    {
        public int iResult = -1;
        /// <summary>
        /// There is no initializer, so a new instance holds 0 here until OnAcquire sets
        /// BATTLE_RESULT.RESULT_NONE.
        /// </summary>
        public int BattleResult;
        public long AddMoney;
        public long currentMoney;
        public short[] i16ConditionUnique = new short[20];
        public long[] i64ConditionValue = new long[20];
        public cl_ITEM_DATA Itemdata = new cl_ITEM_DATA();

        public void OnAcquire()
        {
            this.iResult = -1;
            this.BattleResult = (int)BATTLE_RESULT.RESULT_NONE;
            this.AddMoney = 0;
            this.currentMoney = 0;
            // The bound 20 matches the size of both condition arrays.
            for (int i = 0; i < 20; i++)
            {
                i16ConditionUnique[i] = 0;
            }
            for (int i = 0; i < 20; i++)
            {
                i64ConditionValue[i] = 0;
            }
            Itemdata.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
