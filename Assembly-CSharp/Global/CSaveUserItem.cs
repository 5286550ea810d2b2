using System;
using UnityEngine;
using Teldetec.COMMON;

/// <summary>
/// How many of each battle item the player used in the battle he is in, kept on the device so that a battle cut
/// short (the client closed, the connection lost) still tells the server on the next login what was used.
/// </summary>
public class CSaveUserItem
{
    public const int USE_ITEM_SLOT_COUNT = (int)eITEM_LOWSORT.USE_ITEM_MAX_SLOT;

    private const string KEY_UNIQUE = "SaveUserItem_Unique_";
    private const string KEY_NUM = "SaveUserItem_Num_";

    /// <summary>Forgets what was kept (a battle starts or the server took the numbers).</summary>
    public void InitValue()
    {
        for (int i = 0; i < USE_ITEM_SLOT_COUNT; ++i)
        {
            PlayerPrefs.DeleteKey(KEY_UNIQUE + i);
            PlayerPrefs.DeleteKey(KEY_NUM + i);
        }
        PlayerPrefs.Save();
    }

    /// <summary>Keeps how many of the item in that use slot were used so far.</summary>
    public void SaveUseUserItemNum(COMMON_Type.eUser_EquipItem_Pos eSlot, long i64UseNum)
    {
        int i32Slot = (int)eSlot;
        if (i32Slot < 0 || i32Slot >= USE_ITEM_SLOT_COUNT)
        {
            return;
        }
        PlayerPrefs.SetInt(KEY_UNIQUE + i32Slot, User.Instance.UserUseItem[i32Slot].Item.i32ItemUnique);
        PlayerPrefs.SetInt(KEY_NUM + i32Slot, (int)i64UseNum);
        PlayerPrefs.Save();
    }

    /// <summary>True when a used item is kept that the server has not been told of.</summary>
    public bool IsSaveUserItem()
    {
        for (int i = 0; i < USE_ITEM_SLOT_COUNT; ++i)
        {
            if (PlayerPrefs.GetInt(KEY_UNIQUE + i, 0) > 0 && PlayerPrefs.GetInt(KEY_NUM + i, 0) > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void GetUseUserItemUnique(ref int[] arrItemUnique)
    {
        for (int i = 0; i < USE_ITEM_SLOT_COUNT && i < arrItemUnique.Length; ++i)
        {
            arrItemUnique[i] = PlayerPrefs.GetInt(KEY_UNIQUE + i, 0);
        }
    }

    public void GetUseUserItemNum(ref short[] arrUseNum)
    {
        for (int i = 0; i < USE_ITEM_SLOT_COUNT && i < arrUseNum.Length; ++i)
        {
            arrUseNum[i] = (short)PlayerPrefs.GetInt(KEY_NUM + i, 0);
        }
    }
}
