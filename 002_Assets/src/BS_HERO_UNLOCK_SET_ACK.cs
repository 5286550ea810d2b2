/*
 * Holds the full outcome of an unlock: IDs, slot and item positions, money values, a sub-result
 * and a nested clHeroInfo. OnAcquire zeroes every scalar, sets i32Result back to -1 and calls Init
 * on the clHeroInfo object created with the instance. It never replaces that object, so a
 * reference to _HeroInfo stays valid across reuse.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_UNLOCK_SET_ACK : IPoolable
    {
        /// <summary>
        /// -1 both before and after a reset. i32SubResult, by contrast, resets to 0.
        /// </summary>
        public int i32Result = -1;
        public long i64HeroID;
        public short i16UnlockUnique;
        public short i16UserSubDataType;
        public long i64UserSubDataValue;
        public short i16HeroSlot;
        public long i64ItemID;
        public short i16PosType;
        public short i16ItemPos;
        public long i64NeedMoney;
        public int i32SubResult;
        public long i64AfterMoney;
        public int i32AfterItemNum;
        /// <summary>
        /// Created once here; OnAcquire only calls Init on it.
        /// </summary>
        public clHeroInfo _HeroInfo = new clHeroInfo();

        public BS_HERO_UNLOCK_SET_ACK()
        {
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
            i16UnlockUnique = 0;
            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            i16HeroSlot = 0;
            i64ItemID = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i64NeedMoney = 0;
            i32Result = -1;
            i32SubResult = 0;
            i64AfterMoney = 0;
            i32AfterItemNum = 0;
            _HeroInfo.Init();
        }

        public void OnRelease()
        {
        }
    }
}
