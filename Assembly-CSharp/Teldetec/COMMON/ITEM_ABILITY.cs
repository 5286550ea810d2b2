/*
 * Adds up the attack and defense of a hero's worn items. Set_ABILITY zeroes the totals and adds
 * each slot through Add_ABILITY. The subtraction operator gives the field-by-field difference of
 * two totals, and OnAcquire zeroes a pooled instance.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>The attack and defense that the items a hero wears add up to.</summary>
    public class ITEM_ABILITY : Core.Memory.IPoolable
    {
        public int MAX_ATTACK = 0;
        public int MIN_ATTACK = 0;
        public int PHY_DEFENSE = 0;
        public int MAG_DEFENSE = 0;

        public void Initialize()
        {
            MAX_ATTACK = 0;
            MIN_ATTACK = 0;
            PHY_DEFENSE = 0;
            MAG_DEFENSE = 0;
        }

        public void Add_ABILITY(ITEM item)
        {
            // A null item adds nothing and leaves the totals as they are.
            if (item == null)
                return;
            MAX_ATTACK += item.MaxAttack;
            MIN_ATTACK += item.MinAttack;
            PHY_DEFENSE += item.PHY_Defense;
            MAG_DEFENSE += item.MAG_Defense;
        }

        /// <summary>The ability of all the items a hero wears.</summary>
        public void Set_ABILITY(clCHAR_EQUIPITEM_DATA equipItemData)
        {
            // The totals are reset first so a repeated call does not add the same items twice;
            // with null data they stay all zero.
            Initialize();
            if (equipItemData == null)
                return;
            for (int i = 0; i < equipItemData.EQUIPITEM.Length; ++i)
                Add_ABILITY(equipItemData.EQUIPITEM[i]);
        }

        public int GetAttackValue()
        {
            // Integer mean that rounds toward zero: 15 and 10 give 25 / 2 = 12.
            return (MAX_ATTACK + MIN_ATTACK) / 2;
        }

        public static ITEM_ABILITY operator -(ITEM_ABILITY a, ITEM_ABILITY b)
        {
            // The result is a new instance, not one taken from the pool. A field is negative where
            // b holds more than a: 30 - 45 gives -15.
            ITEM_ABILITY r = new ITEM_ABILITY();
            r.MAX_ATTACK = a.MAX_ATTACK - b.MAX_ATTACK;
            r.MIN_ATTACK = a.MIN_ATTACK - b.MIN_ATTACK;
            r.PHY_DEFENSE = a.PHY_DEFENSE - b.PHY_DEFENSE;
            r.MAG_DEFENSE = a.MAG_DEFENSE - b.MAG_DEFENSE;
            return r;
        }

        public void OnAcquire()
        {
            Initialize();
        }

        public void OnRelease()
        {
        }
    }
}
