/*
 * Trigger condition checking that an item is equipped: hero equipment by unique and rank, or a
 * user item. With FindLeaderWeapon set and a nonzero ItemUnique, the first Verify replaces
 * ItemUnique with the lowest-unique weapon for the leader's weapon type at that item's grade. It
 * then clears the flag, so later calls test that weapon directly. EQUIP_ACCESSORY has no branch
 * and gives false, except through the leader branch for unique 0.
 */
using System.Collections.Generic;
using Teldetec.COMMON;

public class State_EquipItem : EventTriggerSystem.State
{
    public enum eItemPosition
    {
        EQUIP_WEAPON_ARMOR,
        EQUIP_ACCESSORY,
        EQUIP_USER_ITEM,
    }

    public State_EquipItem.eItemPosition ItemType = State_EquipItem.eItemPosition.EQUIP_WEAPON_ARMOR;
    public int ItemUnique;
    public int ItemRank;

    public bool FindLeaderWeapon = false;

    public State_EquipItem() : base() { }

    public override void OnActive() { }

    public override bool Verify()
    {
        if(FindLeaderWeapon && ItemUnique > 0)
        {
            Teldetec.COMMON.clHeroInfo leaderHero = User.Instance.GetLeaderHeroInfo();
            if (leaderHero == null)
                return false;

            int leaderCharKind = leaderHero.Kind;
            NrTableCharInfo leaderChar = foundation.NrTSingleton<TableCharInfo>.Instance.Get(leaderCharKind);
            if (leaderChar == null)
                return false;

            // Grade defaults to 1 when ItemUnique has no item info.
            byte waponGrade = 1;
            Teldetec.COMMON.ITEM_INFO item_info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(ItemUnique);
            if(item_info != null)
                waponGrade = item_info.byItemGrade;

            List<ITEM_INFO> weaponInfoList = foundation.NrTSingleton<ItemManager>.Instance.GetWeaponInfo(leaderChar.eWeaponType, waponGrade);
	        if (weaponInfoList == null)
                return false;

	        // Keeps the index of the smallest i32ItemUnique: uniques 305, 301, 310 select index 1,
	        // which is 301.
	        int baseWeapon = 0;
            for (int i = 0; i < weaponInfoList.Count; ++i)
            {
		        if( weaponInfoList[baseWeapon].i32ItemUnique > weaponInfoList[i].i32ItemUnique )
			        baseWeapon = i;
	        }
	        ItemUnique = weaponInfoList[baseWeapon].i32ItemUnique;
            // Overwriting the public ItemUnique and clearing the flag make the weapon lookup
            // happen only once per instance.
            FindLeaderWeapon = false;
        }
        else if(FindLeaderWeapon && ItemUnique == 0)
        {
            // With no unique given, the condition is met as soon as IsWeaponEquip, called with 0,
            // 0 and the leader's ID, returns false.
            long leaderID = User.Instance.GetLeaderHeroID();
            if (!User.Instance.ItemInventory.IsWeaponEquip(ItemUnique, 0, leaderID))
                return true;
        }


        // Equipment is matched on both ItemUnique and ItemRank; a user item is matched on its
        // unique only.
        if (this.ItemType == State_EquipItem.eItemPosition.EQUIP_WEAPON_ARMOR)
        {
            // 영웅 장비가 해당 아이템인지 체크한다.
            if (User.Instance.ItemInventory.IsItemEquip(ItemUnique, ItemRank))
                return true;
        }
        else if(ItemType == State_EquipItem.eItemPosition.EQUIP_USER_ITEM)
        {
            if (User.Instance.ItemInventory.IsUserItemEquip(ItemUnique))
                return true;
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Unique {0} - Rank {1} 를 장비하고 있는지 여부", ItemUnique, ItemRank); }
}
