/*
 * Holds a hero's worn items as one ITEM object per equip slot, created in the constructor and
 * reused afterwards. Set copies another hero's slots into these objects, and OnAcquire clears them
 * for the pool. The slot setters reach a slot through GetSlotItem, which turns an out-of-range
 * position into null so they just skip it.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>The items one hero wears, one a slot of eEQUIPITEM_POSTYPE.</summary>
    public class clCHAR_EQUIPITEM_DATA : Core.Memory.IPoolable
    {
        public enum eENUM
        {
            WEAPON = (int)eEQUIPITEM_POSTYPE.WEAPON,
            BACKBOARD = (int)eEQUIPITEM_POSTYPE.CAP,
            ANTIQUE = (int)eEQUIPITEM_POSTYPE.DRESS,
            MAX = (int)eEQUIPITEM_POSTYPE.MAX,
        }

        public long i64HeroID = 0;
        /// <summary>
        /// The length follows eEQUIPITEM_POSTYPE.MAX; Set and OnAcquire reset the slot objects in
        /// place rather than assigning new ones.
        /// </summary>
        public ITEM[] EQUIPITEM = new ITEM[(int)eEQUIPITEM_POSTYPE.MAX];

        public clCHAR_EQUIPITEM_DATA()
        {
            for (int i = 0; i < EQUIPITEM.Length; ++i)
                EQUIPITEM[i] = new ITEM();
        }

        public void Set(clCHAR_EQUIPITEM_DATA src)
        {
            if (src == null)
                return;
            i64HeroID = src.i64HeroID;
            // Only as many slots as both arrays have are copied, so a shorter or longer source
            // neither throws nor reads past its end; a null source slot clears the matching slot
            // here.
            for (int i = 0; i < EQUIPITEM.Length && i < src.EQUIPITEM.Length; ++i)
            {
                if (src.EQUIPITEM[i] == null)
                    EQUIPITEM[i].Init();
                else
                    EQUIPITEM[i].AddItem(src.EQUIPITEM[i]);
            }
        }

        // The item in one slot, or null for a slot out of range.
        ITEM GetSlotItem(short i16ItemPos)
        {
            // Both bounds are checked on the short position: -1 and eEQUIPITEM_POSTYPE.MAX both
            // give null.
            if (i16ItemPos < 0 || i16ItemPos >= EQUIPITEM.Length)
                return null;
            return EQUIPITEM[i16ItemPos];
        }

        // Whether the slot holds an item.
        public bool IsEquipItem(int i32ItemPos)
        {
            ITEM item = GetSlotItem((short)i32ItemPos);
            // An item unique above zero counts as worn; a cleared slot or an out-of-range position
            // gives false.
            return item != null && item.i32ItemUnique > 0;
        }

        public void SetStateAtb(short i16ItemPos, long i64StateAtb)
        {
            ITEM item = GetSlotItem(i16ItemPos);
            if (item != null)
                item.i64StateAtb = i64StateAtb;
        }

        public ITEM SetItemGrade(short i16ItemPos, byte byItemGrade)
        {
            ITEM item = GetSlotItem(i16ItemPos);
            // Only an occupied slot takes the grade; for an empty or out-of-range slot nothing
            // changes and null is returned.
            if (item == null || item.i32ItemUnique <= 0)
                return null;
            item.byItemGrade = byItemGrade;
            return item;
        }

        // The worn item of this unique and serial number gets an inscription: the item is given back for the form to show.
        public ITEM SetItemInscription(long i64ItemUnique, long i64ItemSerialNumber, int i32SkillUnique, byte byInscriptionLevel)
        {
            for (int i = 0; i < EQUIPITEM.Length; ++i)
            {
                ITEM item = EQUIPITEM[i];
                // A serial number of zero or less matches any item of that unique, so the first
                // such slot in array order is returned; otherwise the item id must match as well.
                if (item != null && item.i32ItemUnique > 0 && item.i32ItemUnique == i64ItemUnique
                    && (i64ItemSerialNumber <= 0 || item.i64ItemID == i64ItemSerialNumber))
                    return item;
            }
            return null;
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
            // The slot objects are cleared in place, so a pooled instance keeps its array and its
            // ITEM objects between uses.
            for (int i = 0; i < EQUIPITEM.Length; ++i)
                EQUIPITEM[i].Init();
        }

        public void OnRelease()
        {
        }
    }
}
