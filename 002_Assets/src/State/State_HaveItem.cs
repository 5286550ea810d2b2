/*
 * Trigger condition comparing how much of an item the user holds in the normal or equipment
 * inventory with ItemCount. An optional leader-weapon step, run once, rewrites ItemUnique to the
 * lowest-unique weapon matching the leader's weapon type and grade. Items are then fetched by
 * casting ItemType to eITEM_POSTYPE. They are counted by unique and rank, or by grade when
 * ItemUnique is 0 or less.
 */
using System.Collections.Generic;
using Teldetec.COMMON;

public class State_HaveItem : EventTriggerSystem.State
{
    public enum eItemPosition
    {
        NORMAL,
        EQUIPMENT,
    }

    public State_HaveItem.eItemPosition ItemType = State_HaveItem.eItemPosition.EQUIPMENT;
    public int ItemUnique;
    public int ItemRank;
    public int ItemGrade;
    public int ItemCount;

    public bool FindLeaderWeapon = false;

    public State_HaveItem() : base() { }

    public override void OnActive() { }

    public override bool Verify()
    {
        long haveCount = 0;
        if(FindLeaderWeapon)
        {
            Teldetec.COMMON.clHeroInfo leaderHero = User.Instance.GetLeaderHeroInfo();
            if (leaderHero == null)
                return false;

            int leaderCharKind = leaderHero.Kind;
            NrTableCharInfo leaderChar = foundation.NrTSingleton<TableCharInfo>.Instance.Get(leaderCharKind);
            if (leaderChar == null)
                return false;

            byte waponGrade = 1;
            Teldetec.COMMON.ITEM_INFO item_info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(ItemUnique);
            if(item_info != null)
                waponGrade = item_info.byItemGrade;

            List<ITEM_INFO> weaponInfoList = foundation.NrTSingleton<ItemManager>.Instance.GetWeaponInfo(leaderChar.eWeaponType, waponGrade);
	        if (weaponInfoList == null)
                return false;

	        int baseWeapon = 0;
            for (int i = 0; i < weaponInfoList.Count; ++i)
            {
		        if( weaponInfoList[baseWeapon].i32ItemUnique > weaponInfoList[i].i32ItemUnique )
			        baseWeapon = i;
	        }
	        ItemUnique = weaponInfoList[baseWeapon].i32ItemUnique;
            FindLeaderWeapon = false;
        }

        // The cast requires NORMAL and EQUIPMENT to line up with the matching eITEM_POSTYPE
        // values.
        Teldetec.COMMON.ITEM[] items = User.Instance.ItemInventory.GetItemsByItemPosType((eITEM_POSTYPE)ItemType);
        int itemsCount = items.Length;
        for (int j = 0; j < itemsCount; ++j)
		{
            if (ItemUnique > 0)
            {
                if(items[j].i32ItemUnique == this.ItemUnique &&
                    items[j].byItemRank == this.ItemRank)
                {
                    // Normal entries add their i64ItemNum, so entries of 5 and 3 give 8; each
                    // matching equipment entry adds one.
                    if(ItemType == eItemPosition.NORMAL)
                        haveCount +=items[j].i64ItemNum;
                    else
                        haveCount++;
                }
            }
            else
            {
                // Grade 0 never matches, so ItemGrade 0 together with ItemUnique 0 counts nothing.
                if(items[j].byItemGrade > 0 &&
                    items[j].byItemGrade == this.ItemGrade)
                {
                    haveCount++;
                }
            }
		}

        // ItemCount 0 means the user must hold none; any other value is a minimum, so ItemCount 3
        // passes with 3 or 5.
        if(ItemCount == 0)
        {
            if (ItemCount == haveCount)
                return true;
        }
        else
        {
            if (ItemCount <= haveCount)
                return true;
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"[{0}] {1} 아이템을 {2} 개 보유하고 있는지 여부", ItemType.ToString(), ItemUnique, ItemCount); }
}
