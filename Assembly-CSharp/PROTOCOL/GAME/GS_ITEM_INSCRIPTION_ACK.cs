/*
 * Poolable answer for one item inscription: result codes, the hero and item involved (ID, unique,
 * position type and slot), the skill and inscription level, fight power, and a material item with
 * its remaining count. OnAcquire zeroes all fourteen fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_ITEM_INSCRIPTION_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int i32SubResult;
        public long i64HeroID;
        public long i64ItemID;
        public int i32ItemUnique;
        public short i16PosType;
        public short i16ItemPos;
        public int i32SkillUnique;
        public byte iInscriptionLevel;
        public int i32FightPower;
        /// <summary>
        /// The material item is located by its own position type and slot, separate from i16PosType
        /// and i16ItemPos above.
        /// </summary>
        public long i64NeedItemID;
        public short i16NeedItemPosType;
        public short i16NeedItemItemPos;
        public long i64AfterNeedItemNum;

        public void OnAcquire()
        {
            i32Result = 0;
            i32SubResult = 0;
            i64HeroID = 0;
            i64ItemID = 0;
            i32ItemUnique = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i32SkillUnique = 0;
            iInscriptionLevel = 0;
            i32FightPower = 0;
            i64NeedItemID = 0;
            i16NeedItemPosType = 0;
            i16NeedItemItemPos = 0;
            i64AfterNeedItemNum = 0;
        }

        public void OnRelease()
        {
        }
    }
}
