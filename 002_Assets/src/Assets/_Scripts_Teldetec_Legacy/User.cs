/*
 * Lobby-side helpers for the user object. They decide when the guild production panel may be shown
 * or hidden, build display strings from text-table lookups, and send server requests that
 * IsSendPacket can refuse. They also pick equipment to equip or unequip one slot per call, and
 * keep attendance records in the first ten entries of m_AttendanceData, matched by type.
 * ContentLoading downloads and loads an indoor lobby scene only the first time, tracked in
 * _bIsLoaded, and then opens its UI through SetMainCamera and SetUILobbyMain with false. The guild
 * Is* checks are combined by IsGuildTotalNotify.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MelreLix;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using ID = PROTOCOL.GAME.ID;

public partial class User : MonoBehaviour
{
    /// <summary>
    /// Created together with the component and reached through User.Instance in SendHeroAutoEquip,
    /// where it decides whether an equipped item counts as disabled in temple mode.
    /// </summary>
    public NewDepravityTempleManager m_NewDepravityTempleManager = new NewDepravityTempleManager();
    /// <summary>
    /// Opens the guild production panel only when none of the blocking screens is up, the user is
    /// in a guild, and GuildInfo holds make-item data for this user; otherwise it returns without
    /// opening anything.
    /// </summary>
    public void ShowGuildProduceInfo()
    {
        UIIndoorStore uiindoorStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");

        // The store check uses activeInHierarchy, which is also false when a parent object is
        // inactive. The stage-select and team-edit checks below use activeSelf, which looks only
        // at the object's own flag.
        if (uiindoorStore != null && uiindoorStore.gameObject.activeInHierarchy)
        {
            return;
        }

        if (UILobby.Instance != null && UILobby.Instance.IsContentsTypeHeroManagerMent())
        {
            return;
        }

        UIBattleStageSelect uibattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

        if (uibattleStageSelect != null && uibattleStageSelect.gameObject.activeSelf)
        {
            return;
        }

        UIBattleTeamEdit2 uibattleTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");

        if (uibattleTeamEdit != null && uibattleTeamEdit.gameObject.activeSelf)
        {
            return;
        }

        // A guild id of 0 or below is treated as not being in a guild.
        if (User.Instance.GetGuildID() > 0L)
        {
            cl_GuildMakeItemData item_info = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);

            if (item_info != null)
            {
                UIGuild_Produce_Info uiguild_Produce_Info = UIFormManager.Instance.FindUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");

                // An already-loaded but inactive form is reopened with Open(). When the form is
                // missing or already active, the else branch goes through OpenUIForm instead.
                if (uiguild_Produce_Info != null && !uiguild_Produce_Info.gameObject.gameObject.activeSelf)
                {
                    uiguild_Produce_Info.Open();
                }
                else
                {
                    uiguild_Produce_Info = UIFormManager.Instance.OpenUIForm<UIGuild_Produce_Info>("Guild_Produce_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
                }
            }
        }
    }

    /// <summary>
    /// Leaves the production panel open while the guild camp form is active. In every other case it
    /// closes the panel.
    /// </summary>
    public void HideGuildProduceInfo()
    {
        UIIndoorGuildCamp uiindoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

        if (uiindoorGuildCamp != null && uiindoorGuildCamp.gameObject.activeSelf)
        {
            return;
        }

        UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
    }

    /// <summary>
    /// Formats the level number as plain text, for example 3 becomes "Lv. 3".
    /// </summary>
    public string GetStringByDifficultyLevel(short i16DifficultyLevel)
    {
        return StringBuilder.StringFormat("Lv. {0}", new object[1]
        {
            i16DifficultyLevel
        });
    }

    /// <summary>
    /// Only levels 1, 2 and 3 map to text-table entries. Any other value returns an empty string,
    /// so callers get no label for it.
    /// </summary>
    public string GetStringByDifficultyLevel_Scenario(short i16DifficultyLevel)
    {
        string empty = string.Empty;

        switch (i16DifficultyLevel)
        {
            case 1:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("1170");
                return empty;
            case 2:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("1171");
                return empty;
            case 3:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("1172");
                return empty;
            default:
                return empty;
        }
    }

    /// <summary>
    /// Returns false without sending when IsSendPacket refuses this packet id. On success it
    /// records the send through SetSendPacket with 1f and returns true.
    /// </summary>
    public bool Send_GS_LEADER_EVOLUTION_REQ()
    {
        if (!User.Instance.IsSendPacket(ID.ePACKET_ID.GS_LEADER_EVOLUTION_REQ, true))
        {
            return false;
        }

        // The request is taken from the pool, sent, and released only after SendObject has
        // returned. It must not be touched after Release.
        GS_LEADER_EVOLUTION_REQ val = ObjectPools.Acquire<GS_LEADER_EVOLUTION_REQ>();
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_LEADER_EVOLUTION_REQ, (object)val);
        User.Instance.SetSendPacket(ID.ePACKET_ID.GS_LEADER_EVOLUTION_REQ, 1f);
        ObjectPools.Release((object)val);
        return true;
    }

    /// <summary>
    /// Uses the same gate-send-record pattern as the leader evolution request, and fills in the
    /// current guild id from GuildInfo before sending.
    /// </summary>
    public bool Send_GS_GUILD_DELETE_REQ()
    {
        if (!User.Instance.IsSendPacket(ID.ePACKET_ID.GS_GUILD_DELETE_REQ, true))
        {
            return false;
        }

        GS_GUILD_DELETE_REQ val = ObjectPools.Acquire<GS_GUILD_DELETE_REQ>();
        val.i64GuildId = User.Instance.GuildInfo.GetGuildID();
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILD_DELETE_REQ, (object)val);
        User.Instance.SetSendPacket(ID.ePACKET_ID.GS_GUILD_DELETE_REQ, 1f);
        ObjectPools.Release((object)val);
        return true;
    }

    /// <summary>
    /// Plays the hero-get cut scene for an unlock condition. The battle UI's own condition is used
    /// first; this object's i16HeroGetConditionUnique is checked only when the battle one is 0 or
    /// below.
    /// </summary>
    public void ShowHeroGet()
    {
        if (UIBattle.Instance != null && UIBattle.Instance.i16HeroConditionUnique > (short)0)
        {
            NrTableHero_Unlock_Info heroUnlockInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(UIBattle.Instance.i16HeroConditionUnique);

            if (heroUnlockInfo != null)
            {
                UICutScene_HeroGet uicutSceneHeroGet = UIFormManager.Instance.OpenUIForm<UICutScene_HeroGet>("Lobby_Direct_HeroGet", TsLoadRequest.LoadType.None, "UI Root (2D)");

                if (uicutSceneHeroGet != null)
                {
                    uicutSceneHeroGet.StartDirect(heroUnlockInfo.i32CharKind);
                }
            }
        }
        else if (UIBattle.Instance != null && this.i16HeroGetConditionUnique > (short)0)
        {
            NrTableHero_Unlock_Info heroUnlockInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(this.i16HeroGetConditionUnique);

            if (heroUnlockInfo != null)
            {
                // The cut scene is started with the char kind from the unlock table, not with the
                // condition id itself.
                UICutScene_HeroGet uicutSceneHeroGet = UIFormManager.Instance.OpenUIForm<UICutScene_HeroGet>("Lobby_Direct_HeroGet", TsLoadRequest.LoadType.None, "UI Root (2D)");

                if (uicutSceneHeroGet != null)
                {
                    uicutSceneHeroGet.StartDirect(heroUnlockInfo.i32CharKind);
                }
            }
        }
    }

    /// <summary>
    /// Grades 1, 2 and 3 map to text-table entries. Any other byte, including 0, yields "-".
    /// </summary>
    public string GetGuildGradeName(byte byGrade)
    {
        string empty = string.Empty;

        switch ((COMMON_Type.eGUILD_MEMBER_GRADE)byGrade)
        {
            case (COMMON_Type.eGUILD_MEMBER_GRADE)1:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("478");
                return empty;
            case (COMMON_Type.eGUILD_MEMBER_GRADE)2:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("477");
                return empty;
            case (COMMON_Type.eGUILD_MEMBER_GRADE)3:
                empty = NrTSingleton<TableText>.Instance.GetTextByInterface("476");
                return empty;
            default:
                empty = "-";
                return empty;
        }
    }

    /// <summary>
    /// Returns true as soon as one scheduled store entry has a free item that can be bought. A null
    /// or empty schedule list returns false.
    /// </summary>
    public bool CheckNoticeShop()
    {
        List<NrTableItem_Store> listStoreScheduleInfo = NrTSingleton<TableItem_Store>.Instance.GetListStoreScheduleInfo();
        if (listStoreScheduleInfo == null || listStoreScheduleInfo.Count <= 0)
        {
            return false;
        }

        NrTableStore_Schedule_Info storeScheduleInfo = null;

        for (int index = 0; index < listStoreScheduleInfo.Count; ++index)
        {
            // Each store entry points to its schedule through i16Schedule_Index. Entries whose
            // schedule is not found are skipped.
            storeScheduleInfo = NrTSingleton<TableStore_Schedule_Info>.Instance.GetStore_Schedule_Info(listStoreScheduleInfo[index].i16Schedule_Index);
            if (storeScheduleInfo != null)
            {
                // Entries on store tab 10 are never checked for free items.
                if (listStoreScheduleInfo[index].i16StoreTap != (short)10)
                {
                    if (this.IsFreeBuyStoreItem(storeScheduleInfo, listStoreScheduleInfo[index].i16Index))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Fills eSetItemFontColor, indexed by equip slot, with a colour for each slot that shares a
    /// set with another equipped slot. Both arrays need at least nine entries. On null data the
    /// array is left untouched.
    /// </summary>
    public void CheckSetItemFontColor(clCHAR_EQUIPITEM_DATA _CharEquipItemData, COMMON_Type.eFONT_COLOR[] eSetItemFontColor)
    {
        if (_CharEquipItemData == null)
        {
            return;
        }

        // Every slot starts as NUM, which the loops below treat as "not yet coloured". Slots that
        // stay NUM have no set partner.
        for (int index = 0; index < 9; ++index)
        {
            eSetItemFontColor[index] = COMMON_Type.eFONT_COLOR.NUM;
        }

        NrTableItem_Set_Option itemSetOption1 = (NrTableItem_Set_Option)null;
        bool flag = false;
        // Holds the set index of the first matching pair found. Later pairs in slots 0–4 that
        // belong to a different set are coloured RED instead of ORANGE.
        int num1 = -1;

        for (int index1 = 0; index1 < 9; ++index1)
        {
            if (_CharEquipItemData.EQUIPITEM[index1].i32ItemUnique > 0)
            {
                // A slot already coloured as the partner of an earlier slot is not used again to
                // start a search.
                if (eSetItemFontColor[index1] == COMMON_Type.eFONT_COLOR.NUM)
                {
                    // The set is looked up from this slot's item only. Partners are matched
                    // against that set's item lists.
                    itemSetOption1 = NrTSingleton<TableItem_Set_Option>.Instance.GetItem_Set_Option(_CharEquipItemData.EQUIPITEM[index1].i32ItemUnique);

                    if (itemSetOption1 != null)
                    {
                        // Only later, still-uncoloured slots are tried as partners, so one slot
                        // can pair with several later slots in the same pass.
                        for (int index2 = index1 + 1; index2 < 9; ++index2)
                        {
                            if (_CharEquipItemData.EQUIPITEM[index2].i32ItemUnique > 0)
                            {
                                if (eSetItemFontColor[index2] == COMMON_Type.eFONT_COLOR.NUM)
                                {
                                    // The flag is cleared for every candidate partner so a match
                                    // from an earlier candidate does not carry over.
                                    flag = false;
                                    int index3 = 0;

                                    // The set's weapon list holds five entries; the general item
                                    // list below holds nine. Entries of 0 or less never match.
                                    while (index3 < 5)
                                    {
                                        if (itemSetOption1.i32ItemUnique_Weapon[index3] > 0 && itemSetOption1.i32ItemUnique_Weapon[index3] == _CharEquipItemData.EQUIPITEM[index2].i32ItemUnique)
                                        {
                                            flag = true;
                                            break;
                                        }

                                        ++index3;
                                    }

                                    if (!flag)
                                    {
                                        for (int index4 = 0; index4 < 9; ++index4)
                                        {
                                            if (itemSetOption1.i32ItemUnique[index4] > 0 && itemSetOption1.i32ItemUnique[index4] == _CharEquipItemData.EQUIPITEM[index2].i32ItemUnique)
                                            {
                                                flag = true;
                                            }
                                        }
                                    }

                                    if (flag)
                                    {
                                        // Pairs whose first slot is 5 or higher are always GREEN.
                                        // Example: slots 0 and 2 in set A become ORANGE and num1
                                        // becomes A; slots 1 and 3 in set B then become RED; slots
                                        // 5 and 6 in any set become GREEN.
                                        if (index1 >= 5)
                                        {
                                            eSetItemFontColor[index1] = COMMON_Type.eFONT_COLOR.GREEN;
                                            eSetItemFontColor[index2] = COMMON_Type.eFONT_COLOR.GREEN;
                                        }
                                        else if (num1 < 0 || num1 == itemSetOption1.i32Index)
                                        {
                                            eSetItemFontColor[index1] = COMMON_Type.eFONT_COLOR.ORANGE;
                                            eSetItemFontColor[index2] = COMMON_Type.eFONT_COLOR.ORANGE;
                                        }
                                        else
                                        {
                                            eSetItemFontColor[index1] = COMMON_Type.eFONT_COLOR.RED;
                                            eSetItemFontColor[index2] = COMMON_Type.eFONT_COLOR.RED;
                                        }

                                        // num1 is set by whichever pair matches first, including a
                                        // GREEN pair.
                                        if (num1 < 0)
                                        {
                                            num1 = itemSetOption1.i32Index;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Equips at most one item per call. From eStartEquipItemPosType upward it finds the first slot
    /// where the best inventory item beats what is equipped, sends one move request, and returns
    /// true. It returns false when no slot qualifies.
    /// </summary>
    public bool SendHeroAutoEquip(long i64HeroID, eEQUIPITEM_POSTYPE eStartEquipItemPosType, bool bNotify, bool isDepravityTemple = false)
    {
        clCHAR_EQUIPITEM_DATA equipItemDataByHeroId = this.ItemInventory.GetHeroEquipItemDataByHeroID(i64HeroID);
        clHeroInfo heroInfoById = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);

        // Without hero info or char-table info no weapon type can be chosen, so the call logs an
        // error and returns false.
        if (heroInfoById == null)
        {
            UnityEngine.Debug.LogError(StringBuilder.StringFormat("SendHeroAutoEquip _HeroInfo == null : {0}", new object[1]
            {
                (object)i64HeroID
            }));
            return false;
        }

        NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfoById.Kind);

        if (nrTableCharInfo == null)
        {
            UnityEngine.Debug.LogError(StringBuilder.StringFormat("SendHeroAutoEquip _CharInfo == null : {0}", new object[1]
            {
                (object)heroInfoById.Kind
            }));
            return false;
        }

        eWEAPON_TYPE weaponType = default(eWEAPON_TYPE);

        for (int index = (int)eStartEquipItemPosType; index < 9; ++index)
        {
            // Slots 7 and 8 are never auto-equipped.
            if (index != 7 && index != 8)
            {
                // Only slot 0 is searched with the hero's weapon type; every other slot uses the
                // default weapon type.
                if (index == 0)
                {
                    weaponType = nrTableCharInfo.eWeaponType;
                }
                else
                {
                    weaponType = default(eWEAPON_TYPE);
                }

                // isDepravityTemple is passed through so the inventory search can apply temple
                // rules to the candidate items.
                ITEM bestItemFightPower = this.ItemInventory.GetBestItemFightPower(weaponType, eITEM_POSTYPE.INVEN_EQUIPMENT, (eEQUIPITEM_POSTYPE)index, i64HeroID, isDepravityTemple);

                if (bestItemFightPower != null)
                {
                    // A slot is replaced when there is no equip data, the slot is empty (id 0 or
                    // below), the current item is disabled in temple mode, or the candidate has
                    // strictly higher fight power. Equal fight power keeps the current item.
                    if (equipItemDataByHeroId == null || equipItemDataByHeroId.EQUIPITEM[index].i64ItemID <= 0L
                        || (isDepravityTemple && User.Instance.m_NewDepravityTempleManager.IsDisableItem(equipItemDataByHeroId.EQUIPITEM[index].i64ItemID))
                        || bestItemFightPower.i32FightPower > (int)equipItemDataByHeroId.EQUIPITEM[index].i32FightPower)
                    {
                        // If the move request is refused, the loop goes on to the next slot rather
                        // than returning.
                        if (User.Instance.Send_GS_ITEM_MOVE_REQ(i64HeroID, 20, (short)index, bestItemFightPower, eITEM_MOVE_CONTENT.HERO_EQUIP))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        // The notice appears only when nothing was sent and the caller asked for it.
        if (bNotify)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("1108"), 2.5f, 0.0f);
        }

        return false;
    }

    /// <summary>
    /// Removes at most one item per call, from the first occupied slot at or after
    /// eStartEquipItemPosType, skipping slots 7 and 8. It stops early with a notice when the
    /// inventory check reports no room for one more equipment item.
    /// </summary>
    public bool SendHeroAutoUnEquip(long i64HeroID, eEQUIPITEM_POSTYPE eStartEquipItemPosType, bool bNotify)
    {
        if (User.Instance.ItemInventory.IsItenvetoryFullByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT, 1))
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("1107"), 2.5f, 0.0f);
            return false;
        }

        clCHAR_EQUIPITEM_DATA equipItemDataByHeroId = this.ItemInventory.GetHeroEquipItemDataByHeroID(i64HeroID);

        for (int index = (int)eStartEquipItemPosType; index < 9; ++index)
        {
            // The move request targets -1, unlike the 20 used when equipping. A refused request
            // moves on to the next slot.
            if (equipItemDataByHeroId != null && equipItemDataByHeroId.EQUIPITEM[index].i64ItemID > 0L && index != 7 && index != 8 && User.Instance.Send_GS_ITEM_MOVE_REQ(i64HeroID, -1, (short)index, equipItemDataByHeroId.EQUIPITEM[index], eITEM_MOVE_CONTENT.HERO_UNEQUIP))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Merges the record into the entry that already has the same non-zero type. Otherwise it
    /// stores the record in the first entry whose type is 0. If all ten entries hold other types,
    /// the record is dropped.
    /// </summary>
    public void AddAttendanceData(ATTENDANCE_DATA _AttendanceData)
    {
        // A record with type 0 never merges here and always takes the first free entry.
        for (int index = 0; index < 10; ++index)
        {
            if (this.m_AttendanceData[index].byType > (byte)0 && (int)this.m_AttendanceData[index].byType == (int)_AttendanceData.byType)
            {
                this.m_AttendanceData[index].AddData(_AttendanceData);
                return;
            }
        }

        for (int index = 0; index < 10; ++index)
        {
            if (this.m_AttendanceData[index].byType <= (byte)0)
            {
                this.m_AttendanceData[index].AddData(_AttendanceData);
                break;
            }
        }
    }

    /// <summary>
    /// Returns null outside 0–9. An index inside the range returns the entry even when it is empty
    /// (type 0).
    /// </summary>
    public ATTENDANCE_DATA GetAttendanceDataByIndex(int i32Index)
    {
        if (i32Index < 0 || i32Index >= 10)
        {
            return (ATTENDANCE_DATA)null;
        }

        return this.m_AttendanceData[i32Index];
    }

    /// <summary>
    /// Searches only entries with a non-zero type, so asking for type 0 always returns null.
    /// </summary>
    public ATTENDANCE_DATA GetAttendanceDataByType(byte byType)
    {
        for (int index = 0; index < 10; ++index)
        {
            if (this.m_AttendanceData[index].byType > (byte)0 && (int)this.m_AttendanceData[index].byType == (int)byType)
            {
                return this.m_AttendanceData[index];
            }
        }

        return (ATTENDANCE_DATA)null;
    }

    /// <summary>
    /// Builds the bundle path for the single-weapon box image. The platform postfix goes between
    /// the base name and ".assetbundle". Unknown values return an empty string.
    /// </summary>
    public string GetSelectWeapon1Bundle(eSTORE_SELECT_WEAPON eStoreSelectWeapon)
    {
        switch (eStoreSelectWeapon)
        {
            case eSTORE_SELECT_WEAPON.SWORD:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_sword{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.SPEAR:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_spear{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.AXE:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_ax{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.BOW:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_bow{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.STAFF:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_wand{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.RANDOM:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_random{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Same mapping as GetSelectWeapon1Bundle, but with the base names of the second box image
    /// (sword becomes swords, and so on).
    /// </summary>
    public string GetSelectWeapon2Bundle(eSTORE_SELECT_WEAPON eStoreSelectWeapon)
    {
        switch (eStoreSelectWeapon)
        {
            case eSTORE_SELECT_WEAPON.SWORD:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_swords{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.SPEAR:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_spears{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.AXE:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_axs{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.BOW:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_bows{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.STAFF:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_wands{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            case eSTORE_SELECT_WEAPON.RANDOM:
                return StringBuilder.StringFormat("bundle/ui_image/bg/texture_box_randoms{0}.assetbundle", new object[1]
                {
                    (object)TsPlatform.GetPlatformPostfix()
                });
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Clears entries 0–2 of _bIsLoaded, which ContentLoading indexes by the eLobbyContent value.
    /// After this the next ContentLoading call downloads and loads the scene again.
    /// </summary>
    public void Init3DLoadContent()
    {
        for (int index = 0; index < 3; ++index)
        {
            this._bIsLoaded[index] = false;
        }
    }

    /// <summary>
    /// Coroutine that opens an indoor lobby content. The first time, it downloads the scene bundle,
    /// loads the scene additively or as a replacement, and resets light probes before opening the
    /// UI. Once the flag is set, only the UI is opened.
    /// </summary>
    public IEnumerator ContentLoading(string path, string stackName, eLobbyContent eContent, bool additive, eENTERCONTENT eEnterContent = default(eENTERCONTENT))
    {
        // Fast path: the scene is assumed to be present already, so only the content UI is opened.
        // UI touch is re-enabled as on the full path.
        if (this._bIsLoaded[(int)eContent])
        {
            switch (eContent)
            {
                case eLobbyContent.eBarrack:
                    {
                        UIFormManager.Instance.OpenUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks", TsLoadRequest.LoadType.None, "UI Root (2D)");
                        ScreenUtility.FadeIn(0.3f, 0.0f, null);
                        break;
                    }

                case eLobbyContent.eInn:
                    {
                        UIIndoorInn uiIndoorInn =
                            UIFormManager.Instance.OpenUIForm<UIIndoorInn>("Lobby_InDoor_Inn",
                                TsLoadRequest.LoadType.None, "UI Root (2D)");

                        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                        // The lobby camera and the lobby main UI are turned off while the indoor
                        // content is shown.
                        this.SetMainCamera(false);
                        this.SetUILobbyMain(false);
                        uiIndoorInn.OnRoulette_Direct();

                        ScreenUtility.FadeIn(0.3f, 0.0f, null);
                        break;
                    }

                case eLobbyContent.eGuildCamp:
                    {
                        UIIndoorGuildCamp uiGuildCamp =
                            UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp",
                                TsLoadRequest.LoadType.None, "UI Root (2D)");

                        // Entering with GUILD_MAKEITEM presses the camp's make button straight
                        // away.
                        if (eEnterContent == eENTERCONTENT.GUILD_MAKEITEM)
                        {
                            uiGuildCamp.BtnClick_Make();
                        }

                        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                        this.SetMainCamera(false);
                        this.SetUILobbyMain(false);

                        ScreenUtility.FadeIn(0.3f, 0.0f, null);
                        break;
                    }
            }

            UIFormManager.Instance.EnableUITouch(true);
            yield break;
        }

        // With no path, the coroutine ends before setting the loaded flag, so a later call with a
        // valid path still does the full load.
        if (string.IsNullOrEmpty(path))
        {
            yield break;
        }

        // The flag is set before the download starts, so a second call made while loading takes
        // the fast path.
        this._bIsLoaded[(int)eContent] = true;
        // The scene name is the file name without its extension. For example,
        // "a/b/camp.assetbundle" gives PathIndex 4, ExtIndex 8 and Len 4, which is "camp". A path
        // with no '.' after the last '/' makes Len negative, and Substring then throws.
        int PathIndex = path.LastIndexOf("/") + 1;
        int ExtIndex = path.LastIndexOf(".");
        int Len = ExtIndex - PathIndex;
        string sceneName = path.Substring(PathIndex, Len);

        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(path, stackName);
        wItem.SetSceneName(sceneName);
        wItem.SetItemType(TsBundle.ItemType.SCENE);

        // Waits one frame after setting up the bundle item and before requesting the download.
        yield return true;
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.PRIORITY, false);
        // The bundle is polled once per frame until its async operation completes. The scene is
        // loaded only after that, by the bundle's asset name.
        while (!wItem.isCompleteAsyncOp)
        {
            yield return true;
        }

        AsyncOperation asyncOp = null;
        if (additive)
        {
            asyncOp = Application.LoadLevelAdditiveAsync(wItem.assetName);
        }
        else
        {
            asyncOp = Application.LoadLevelAsync(wItem.assetName);
        }

        // A null async operation skips the wait and carries on with setup.
        if (asyncOp != null)
        {
            while (!asyncOp.isDone)
            {
                yield return null;
            }
        }

        // Shader settings for the scene's renderers are applied only in the editor.
        if (TsPlatform.IsEditor)
        {
            switch (eContent)
            {
                case eLobbyContent.eBarrack:
                    MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_barracks");
                    break;

                case eLobbyContent.eInn:
                    MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_hero");
                    break;

                case eLobbyContent.eGuildCamp:
                    MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_guild_camp");
                    break;
            }

            yield return null;
        }

        // The lobby probe set is made the default before the UI opens.
        LightProbeSwitcher.Instance.SetDefaultProbes(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Lobby);
        LightProbeSwitcher.Instance.SwitchDefaultProbe();

        switch (eContent)
        {
            case eLobbyContent.eBarrack:
                {
                    UIFormManager.Instance.OpenUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    ScreenUtility.FadeIn(0.3f, 0.0f, null);
                    break;
                }

            case eLobbyContent.eInn:
                {
                    UIIndoorInn uiIndoorInn = UIFormManager.Instance.OpenUIForm<UIIndoorInn>("Lobby_InDoor_Inn", TsLoadRequest.LoadType.None, "UI Root (2D)");

                    NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                    this.SetMainCamera(false);
                    this.SetUILobbyMain(false);
                    uiIndoorInn.OnRoulette_Direct();

                    ScreenUtility.FadeIn(0.3f, 0.0f, null);
                    break;
                }

            case eLobbyContent.eGuildCamp:
                {
                    UIIndoorGuildCamp uiGuildCamp = UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp", TsLoadRequest.LoadType.None, "UI Root (2D)");

                    if (eEnterContent == eENTERCONTENT.GUILD_MAKEITEM)
                    {
                        uiGuildCamp.BtnClick_Make();
                    }

                    NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                    this.SetMainCamera(false);
                    this.SetUILobbyMain(false);

                    ScreenUtility.FadeIn(0.3f, 0.0f, null);
                    break;
                }
        }

        // Touch is re-enabled only once the UI is open.
        UIFormManager.Instance.EnableUITouch(true);
        yield break;
    }

    /// <summary>
    /// Shows or hides the cached main camera and opens or closes the UINames form to match. If no
    /// camera can be found, it returns without changing either.
    /// </summary>
    public void SetMainCamera(bool bactive)
    {
        // The camera is cached because Camera.main only finds enabled cameras. Once this camera is
        // switched off, a later call to turn it back on could not find it again.
        if (this._mainCamera == null)
        {
            this._mainCamera = Camera.main;
            if (this._mainCamera == null)
            {
                // Fallback lookup by hierarchy path for when no camera is tagged as main.
                GameObject mainCameraTrans = GameObject.Find("Battle/MainCamera");
                if (mainCameraTrans == null)
                {
                    return;
                }

                this._mainCamera = mainCameraTrans.GetComponent<Camera>();
                if (this._mainCamera == null)
                {
                    return;
                }
            }
        }

        this._mainCamera.gameObject.SetActive(bactive);

        if (bactive)
        {
            UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
        else
        {
            UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
        }
    }

    /// <summary>
    /// With true, it reopens the lobby main, user info and notification forms. With false, it
    /// closes user info and hides notifications, unless no UILobby object exists, in which case it
    /// does nothing.
    /// </summary>
    public void SetUILobbyMain(bool isOpen)
    {
        if (isOpen)
        {
            UILobbyMain uiLobbyMain = UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)");

            if (uiLobbyMain != null)
            {
                UIBattleStageSelect uiStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

                // The lobby location switch and the quest-complete display are skipped while the
                // stage-select form is visible.
                if (uiStageSelect == null || !uiStageSelect.Visible)
                {
                    uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);
                    User.Instance.ShowQuestComplete();
                }
            }

            UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
            UIFormManager.Instance.ShowUIForm<UIContentsNotification>("ContentsNotification");
        }
        else
        {
            UILobby uiLobby = UnityEngine.Object.FindObjectOfType<UILobby>();

            if (uiLobby == null)
            {
                return;
            }

            if (uiLobby.BuildingInfo != null)
            {
                // When the current building's iUnique is 3, the user info form stays open; any
                // other building, or none, closes it.
                if (uiLobby.BuildingInfo.iUnique != 3)
                {
                    UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                }
            }
            else
            {
                UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            }

            UIFormManager.Instance.HideUIForm<UIContentsNotification>("ContentsNotification");
        }
    }

    /// <summary>
    /// Users with no guild (id 0 or below) never get the guild notice. Otherwise the checks run in
    /// order and the first true one decides.
    /// </summary>
    public bool IsGuildTotalNotify()
    {
        if (this.GetGuildID() <= 0L)
            return false;

        if (this.IsGuildNewMeber())
            return true;

        if (this.IsGuildApplicant())
            return true;

        if(this.IsGuildMakeComplete())
            return true;

        if (this.IsGuildHistory())
            return true;

        return false;
    }

    public bool IsGuildNewMeber()
    {
        return User.Instance.GuildInfo.NewMember;
    }

    /// <summary>
    /// Only members whose grade is 3 or 2 are told about applicants. Other grades always get false.
    /// </summary>
    public bool IsGuildApplicant()
    {
        if (User.Instance.GuildInfo.GetGrade(User.Instance.UserID) != (byte)3 &&
                        User.Instance.GuildInfo.GetGrade(User.Instance.UserID) != (byte)2)
            return false;

        if (this.GuildInfo.GetGuildApplicantMember() > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when this user's guild make-item has gathered at least the work load its design needs.
    /// For example, 500 of 500 is complete and 499 is not. A missing item or design gives false.
    /// </summary>
    public bool IsGuildMakeComplete()
    {
        cl_GuildMakeItemData item_info = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
        if (item_info == null)
            return false;

        NrTableItem_Design item_design = NrTSingleton<TableItem_Design>.Instance.GetItem_Design(item_info.i32ItemUnique);
        if (item_design == null)
            return false;

        if (item_info.i64WorkLoad < item_design.i64WorkLoad)
            return false;

        return true;
    }
    public bool IsGuildHistory()
    {
        return User.Instance.GuildInfo.GuildHistory;
    }
}
