using System;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

/// <summary>
/// The skills of the battle items the player took into battle (one a use-item slot, with its icon on the battle UI),
/// their cool times, and how many speed potions he used.
/// </summary>
public class CUserSkillManager
{
    public const int MAX_USER_SKILL = CSaveUserItem.USE_ITEM_SLOT_COUNT;
    /// <summary>The speed potion: it may be used only as often as the player holds it.</summary>
    public const int SPEED_POTION_ITEM_UNIQUE = 500003;

    private UserSkill[] m_UserSkill = new UserSkill[MAX_USER_SKILL];
    private int m_i32UseItemCount = 0;

    /// <summary>Forgets the skills of the last battle.</summary>
    public void Init()
    {
        for (int i = 0; i < m_UserSkill.Length; ++i)
        {
            if (m_UserSkill[i] != null)
            {
                m_UserSkill[i].Clear();
                m_UserSkill[i] = null;
            }
        }
        m_i32UseItemCount = 0;
    }

    /// <summary>Makes the skill of a battle item in its slot, with its icon.</summary>
    public bool CreateItemSkill(int i32ItemKindType, ITEM _Item, int i32Index)
    {
        if (_Item == null || i32Index < 0 || i32Index >= m_UserSkill.Length)
        {
            return false;
        }
        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        if (itemInfo == null || itemInfo.i32BattleSkillUnique <= 0)
        {
            return false;
        }

        UserSkill userSkill = new UserSkill();
        if (!userSkill.SetAbillity(itemInfo.i32BattleSkillUnique, 1))
        {
            return false;
        }
        userSkill.ItemUnique = _Item.i32ItemUnique;
        m_UserSkill[i32Index] = userSkill;
        userSkill.CreateIcon_Supplies(i32Index, _Item);
        return true;
    }

    public UserSkill GetUserSkill(int i32Index)
    {
        if (i32Index < 0 || i32Index >= m_UserSkill.Length)
        {
            return null;
        }
        return m_UserSkill[i32Index];
    }

    public short GetSkillIndexByUnique(int i32ItemUnique)
    {
        for (short i = 0; i < m_UserSkill.Length; ++i)
        {
            if (m_UserSkill[i] != null && m_UserSkill[i].ItemUnique == i32ItemUnique)
            {
                return i;
            }
        }
        return -1;
    }

    public int GetSkillIndexByItemType(Skill.eItemSkill eItemSkill)
    {
        for (int i = 0; i < m_UserSkill.Length; ++i)
        {
            if (m_UserSkill[i] != null && m_UserSkill[i].ItemSkill == eItemSkill)
            {
                return i;
            }
        }
        return -1;
    }

    public void InitCoolTime(int i32Index)
    {
        UserSkill userSkill = GetUserSkill(i32Index);
        if (userSkill != null)
        {
            userSkill.InitCoolTIme();
        }
    }

    /// <summary>Using one skill holds the others back for the global cool time.</summary>
    public void SetDelayExceptUseSkill(int i32Index, float fGlobalCoolTime)
    {
        for (int i = 0; i < m_UserSkill.Length; ++i)
        {
            if (i == i32Index || m_UserSkill[i] == null)
            {
                continue;
            }
            m_UserSkill[i].InitLossCoolTimeExceptUseSkill(fGlobalCoolTime);
        }
    }

    /// <summary>Another player's battle item hit: its effect is shown where it hit.</summary>
    public void UseEffect(long i64CharUnique, long i64SkillUnique, Vector3 v3TargetPoint)
    {
        UserSkill userSkill = new UserSkill();
        if (userSkill.SetAbillity(i64SkillUnique, 1))
        {
            userSkill.UseEffect(v3TargetPoint, false);
        }
    }

    public void AddUserItemCount()
    {
        ++m_i32UseItemCount;
    }

    public void InitUseItemCount()
    {
        m_i32UseItemCount = 0;
    }

    /// <summary>True while the player still holds a speed potion he has not used.</summary>
    public bool IsUseUserItem()
    {
        clBATTLEROOM_USER_USE_ITEM[] useItems = User.Instance.UserUseItem;
        for (int i = 0; i < useItems.Length; ++i)
        {
            if (useItems[i].Item.i32ItemUnique == SPEED_POTION_ITEM_UNIQUE)
            {
                return m_i32UseItemCount < useItems[i].Item.i64ItemNum;
            }
        }
        return false;
    }

    /// <summary>Tells the player which battle item he used.</summary>
    public void ShowUseItemNotify(int i32ItemUnique)
    {
        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
        if (itemInfo == null)
        {
            return;
        }
        UIFormManager.Instance.OpenNotify(itemInfo.strName, 2.5f);
    }
}
