/*
 * Static lookup helpers for item and hero data. They map item types to an inventory category and
 * an equipment slot, and map a slot back to a representative item type. They also turn weapon
 * types into text from the singleton TableText and hero rarity values into frame sprite names.
 * GetPointHeroRarity scales a point value by constants read from TableCommon_Constant. The class
 * holds no state of its own, so the methods can be called in any order.
 */
using UnityEngine;

public static class Define_Item
{   
    public enum eCOMPARE
    {
        eITEMLIST,
        eEQUIPLIST,
    }

    public const int MAX_ITEMRANK = 6;

    public const string strEmptySprite = "Win_T_Empty";

    public const string strEmptyItem = "EmptyItem";

    /// <summary>
    /// Sorts an item type into an inventory category: the listed weapon, armor and accessory types
    /// go to INVEN_EQUIPMENT, and everything else goes to INVEN_NORMAL.
    /// </summary>
    public static Teldetec.COMMON.eITEM_POSTYPE GetItemPosTypeByItemType(Teldetec.COMMON.eItem_Type itemtype)
    {
        // INVALID is never returned, because every path through the switch, the default included,
        // overwrites it.
        Teldetec.COMMON.eITEM_POSTYPE reIndex = Teldetec.COMMON.eITEM_POSTYPE.INVALID;

        switch (itemtype)
        {

            case Teldetec.COMMON.eItem_Type.SWORD:
            case Teldetec.COMMON.eItem_Type.SPEAR:
            case Teldetec.COMMON.eItem_Type.AXE:
            case Teldetec.COMMON.eItem_Type.BOW:
            case Teldetec.COMMON.eItem_Type.STAFF:
            case Teldetec.COMMON.eItem_Type.WEAPON_GUN_DEFAULT:
            case Teldetec.COMMON.eItem_Type.HELMET:
            case Teldetec.COMMON.eItem_Type.ARMOR:
            case Teldetec.COMMON.eItem_Type.GLOVE:
            case Teldetec.COMMON.eItem_Type.BOOTS:
            case Teldetec.COMMON.eItem_Type.ARMOR_SHEILD:
                reIndex = Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT;
                break;

            // Rings and bracelets have their own case labels but land in the same category as the
            // group above.
            case Teldetec.COMMON.eItem_Type.RING:
            case Teldetec.COMMON.eItem_Type.BRACELET:
                reIndex = Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT;
                break;

            // Every type not named above falls through here, WEAPON_DEFAULT included, so the
            // result is INVEN_NORMAL.
            default:
                reIndex = Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL;
                break;
        }

        return reIndex;
    }

    /// <summary>
    /// Picks the equipment slot for an item type. Most weapon types share WEAPON, while armor
    /// pieces and accessories each get their own slot.
    /// </summary>
    public static Teldetec.COMMON.eEQUIPITEM_POSTYPE GetEquipPosTypeByItemType(Teldetec.COMMON.eItem_Type itemtype)
    {
        // WEAPON is the starting value and is also what the default branch leaves in place, so a
        // WEAPON result does not prove that the type was recognised.
        Teldetec.COMMON.eEQUIPITEM_POSTYPE eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;

        switch (itemtype)
        {
            case Teldetec.COMMON.eItem_Type.WEAPON_DEFAULT:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
                break;
            case Teldetec.COMMON.eItem_Type.SWORD:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
                break;
            case Teldetec.COMMON.eItem_Type.AXE:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
                break;
            case Teldetec.COMMON.eItem_Type.BOW:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
                break;
            case Teldetec.COMMON.eItem_Type.STAFF:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
                break;
            // The gun type is the only input mapped to SUBWEAPON.
            case Teldetec.COMMON.eItem_Type.WEAPON_GUN_DEFAULT:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.SUBWEAPON;
                break;
            case Teldetec.COMMON.eItem_Type.HELMET:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.HELMET;
                break;
            case Teldetec.COMMON.eItem_Type.GLOVE:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.GLOVE;
                break;
            case Teldetec.COMMON.eItem_Type.ARMOR:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.ARMOR;
                break;
            case Teldetec.COMMON.eItem_Type.BOOTS:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.BOOTS;
                break;
            case Teldetec.COMMON.eItem_Type.ARMOR_SHEILD:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.SHIELD;
                break;           
            case Teldetec.COMMON.eItem_Type.RING:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING;
                break;
            case Teldetec.COMMON.eItem_Type.BRACELET:
                eEquipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.BRACELET;
                break;
            // For an unhandled type, an error naming that type is logged, and the method still
            // returns WEAPON rather than throwing.
            default: 
                Debug.LogError(MelreLix.StringBuilder.StringFormat("GetEquipPosTypeByItemType NO ITEMTYPE {0}", itemtype));
                break;
        }

        return eEquipItemPosType;
    }

    /// <summary>
    /// Goes the other way, from a slot back to one representative item type. Several weapon types
    /// share WEAPON, so SWORD becomes WEAPON and then WEAPON_DEFAULT, and the round trip does not
    /// give back the starting type.
    /// </summary>
    public static Teldetec.COMMON.eItem_Type GetItemTypeByEquipPosType(Teldetec.COMMON.eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        switch (eEquipItemPosType)
        {
            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON:
                return Teldetec.COMMON.eItem_Type.WEAPON_DEFAULT;                

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.SUBWEAPON:
                return Teldetec.COMMON.eItem_Type.WEAPON_GUN_DEFAULT;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING:
                return Teldetec.COMMON.eItem_Type.RING;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.BRACELET:
                return Teldetec.COMMON.eItem_Type.BRACELET;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.GLOVE:
                return Teldetec.COMMON.eItem_Type.GLOVE;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.BOOTS:
                return Teldetec.COMMON.eItem_Type.BOOTS;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.ARMOR:
                return Teldetec.COMMON.eItem_Type.ARMOR;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.HELMET:
                return Teldetec.COMMON.eItem_Type.HELMET;

            case Teldetec.COMMON.eEQUIPITEM_POSTYPE.SHIELD:
                return Teldetec.COMMON.eItem_Type.ARMOR_SHEILD;

            default:
                break;
        }

        // eItem_Type.MAX is the result when the slot has no case above, so callers can check for
        // it.
        return Teldetec.COMMON.eItem_Type.MAX;
    }

    /// <summary>
    /// Looks up the display text for a weapon type in the "interface" section of TableText, using a
    /// fixed key for each case.
    /// </summary>
    public static string GetWeaponTypeToString(Teldetec.COMMON.eWEAPON_TYPE weaponType)
    {
        string strIndex = string.Empty;

        // A weapon type with no case keeps string.Empty, so callers get an empty string and no
        // lookup is made.
        switch (weaponType)
        {
            case Teldetec.COMMON.eWEAPON_TYPE.WEAPON_STAFF:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1030");
                }
                break;

            case Teldetec.COMMON.eWEAPON_TYPE.GUN:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1032");
                }
                break;

            case Teldetec.COMMON.eWEAPON_TYPE.WEAPON_SWORD:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1035");
                }
                break;

            case Teldetec.COMMON.eWEAPON_TYPE.WEAPON_BOW:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1039");
                }
                break;

            case Teldetec.COMMON.eWEAPON_TYPE.WEAPON_SPEAR:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1040");
                }
                break;

            case Teldetec.COMMON.eWEAPON_TYPE.WEAPON_AXE:
                {
                    strIndex = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1041");
                }
                break;
        }

        return strIndex;
    }

    /// <summary>
    /// Chooses the portrait frame sprite name for a hero rarity of 0, 1 or 2.
    /// </summary>
    public static string GetPortraitBGNameByHeroRarity(byte heroRarity)
    {
        string returnStr = string.Empty;

        // A rarity above 2 matches no case and returns string.Empty.
        switch (heroRarity)
        {
            case 0://브론즈
                returnStr = "HeroFrame2";      
                break;
            case 1://실버
                returnStr = "Hero_Frame_Silver";  
                break;
            case 2://골드
                returnStr = "Hero_Frame_Gold";               
                break;
        }
        return returnStr;
    }

    /// <summary>
    /// Scales PotentialPoint down by one rarity constant for each rarity step the hero has gained
    /// above BaseRarity. Only silver and gold heroes with a matching step count are divided; every
    /// other input returns PotentialPoint unchanged.
    /// </summary>
    public static long GetPointHeroRarity(byte heroRarity, int BaseRarity, int PotentialPoint)
    {
        long rePoint = 0;

        // The difference is clamped at zero, so a BaseRarity above heroRarity counts as no steps
        // gained.
        int nTmpRarity = heroRarity - BaseRarity;
        if (nTmpRarity < 0) nTmpRarity = 0;

        rePoint = PotentialPoint;

        switch (heroRarity)
        {
            case 1://실버
                // A silver hero is divided only when exactly one step was gained. Any other count,
                // such as a silver base, leaves the value as it is.
                if (nTmpRarity == 1)
                    rePoint = (long)(rePoint / foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.SILVER_HERO_POINT));
                break;

            case 2://골드
                // A gold hero from bronze, two steps, is divided by the silver constant and then
                // by the gold one. A gold hero from silver, one step, is divided by the gold
                // constant only. A gold base leaves the value unchanged.
                if (nTmpRarity == 2)
                {
                    // Each division is cast to long right away, so the result is truncated after
                    // every step. With both constants at 3, for example, 100 becomes 33 and then
                    // 11.
                    rePoint = (long)(rePoint / foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.SILVER_HERO_POINT));
                    rePoint = (long)(rePoint / foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.GOLD_HERO_POINT));
                }
                else if (nTmpRarity == 1)
                    rePoint = (long)(rePoint / foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(Teldetec.COMMON.eCommonConstantType.GOLD_HERO_POINT));
                break;
          }
        // Any other rarity, bronze included, returns PotentialPoint unchanged, converted to long.
        return rePoint;
    }
}
