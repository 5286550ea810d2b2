/*
 * Poolable answer for one item grade upgrade: result and success codes, the hero and the item's
 * position type, slot and unique, then the grade, money and fight power afterwards. OnAcquire
 * zeroes all nine fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_UPGRADE_ITEM_GRADE_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int iSuccess;
        public long i64HeroID;
        public short i16PosType;
        public short i16ItemPos;
        public int i32ItemUnique;
        public byte iAfterItemGrade;
        public long i64AfterMoney;
        public int i32FightPower;

        public void OnAcquire()
        {
            i32Result = 0;
            iSuccess = 0;
            i64HeroID = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i32ItemUnique = 0;
            iAfterItemGrade = 0;
            i64AfterMoney = 0;
            i32FightPower = 0;
        }

        public void OnRelease()
        {
        }
    }
}
