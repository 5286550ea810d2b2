/*
 * Applies the server's replies to three item requests: moving an item (equip and unequip), setting
 * an item's rank, and evolving an item. Each handler deserializes its packet from the buffer at
 * the given index. A zero result updates the local user's items, money and hero fight power, then
 * refreshes each related UI form that can be found. A non-zero result shows a notification and
 * logs the packet. Every handler returns the deserialization error code on both paths. The move
 * and evolution handlers also re-dress the lobby leader character, and the move handler keeps
 * auto-equip and auto-unequip going by sending the next request.
 */
using PROTOCOL.GAME;
using UnityEngine;

namespace PROTOCOL
{
    internal partial class NrReceiveGame : BaseReceive
    {
        /// <summary>
        /// Handles the item-move reply. On success it applies the move to the inventory and
        /// refreshes fight power and battle team forms. It then refreshes the forms for the source
        /// position type: user-equipped sources take one path and every other type takes the equip
        /// path. Last, it branches on the move content, which may send the next auto-equip or
        /// auto-unequip request.
        /// </summary>
        public static int GS_ITEM_MOVE_ACK(byte[] btBuffer, int iIndex)
        {
            int err;
            // DeserializePacket returns an object that is cast to the reply type. Its error code
            // goes into err, and the method returns err whether or not the server result was a
            // success.
            var aPacket = (PROTOCOL.GAME.GS_ITEM_MOVE_ACK) DeserializePacket(btBuffer, iIndex, out err, typeof(PROTOCOL.GAME.GS_ITEM_MOVE_ACK));
            // This runs before the result check, so the send record for GS_ITEM_MOVE_REQ is reset
            // with 0f on success and on failure alike.
            User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_MOVE_REQ, 0f);
            // Only a result of 0 counts as success. Any other value, positive or negative, goes to
            // the notification branch at the end.
            if (aPacket.i32Result == 0)
            {
                Teldetec.COMMON.ITEM _destItem = null;
                // The pooled ITEM is handed to SetItemMove and released at the end of the success
                // branch. No path in between returns early, so every success path reaches that
                // release.
                var _outItem   = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();

                // _destItem is passed as null. A non-zero result from the local inventory update
                // is only logged, and all the UI refreshes below still run.
                int _result = User.Instance.ItemInventory.SetItemMove(aPacket, _destItem, _outItem);
                if (_result != 0)
                {
                    UnityEngine.Debug.LogError($"GS_ITEM_MOVE_ACK ServerResult : {_result}");
                }

                // Fight power and the battle team forms are refreshed only when both values are
                // positive. A hero ID of 0 or a fight power of 0 skips this whole block.
                if (aPacket.i32FightPower > 0 && aPacket.i64HeroID_Origin > 0)
                {
                    User.Instance.HerosInvetory.SetFightPower(aPacket.i64HeroID_Origin, aPacket.i32FightPower);
                    
                    // Each battle state is tested on its own, and each passing test refreshes only
                    // its own form if that form exists. A hero found in several states therefore
                    // refreshes several forms.
                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle, aPacket.i64HeroID_Origin))
                    {
                        var battleReady = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
                        if (battleReady != null)
                            battleReady._setBattleMemberInfo();
                    }

                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle, aPacket.i64HeroID_Origin))
                    {
                        var battleReady = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
                        if (battleReady != null)
                            battleReady._setTeamInfo();
                    }

                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle, aPacket.i64HeroID_Origin))
                    {
                        var battleReady = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                        if (battleReady != null)
                        {
                            battleReady.SetRaidTeamInfo();
                            
                            // Team info is refreshed even when the raid form is hidden, but the
                            // required entry power is recalculated only while the component is
                            // active and enabled.
                            if ( battleReady.isActiveAndEnabled )
                                battleReady.SetEnterNeedPower();
                        }
                        var _raiedInfo = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                        if (_raiedInfo != null)
                        {
                            _raiedInfo.UpdateMyTeamState();
                        }
                    }

                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_PvPBattle, aPacket.i64HeroID_Origin))
                    {
                        var _pvpLobbyMainUIForm = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                        if( _pvpLobbyMainUIForm != null)
                            _pvpLobbyMainUIForm.SetPVPTeamInfo();
                    }
                    
                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple, aPacket.i64HeroID_Origin ))
                    {
                        var depravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                        // The temple popup is refreshed only while it is active in the hierarchy.
                        // A loaded but hidden popup is left unchanged.
                        if( depravityTemplePopup != null && depravityTemplePopup.gameObject.activeInHierarchy == true)
                            depravityTemplePopup.SetSoldierInfo();
                    }

                    if (User.Instance.HerosInvetory.IsBattleStateHero(Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle, aPacket.i64HeroID_Origin ))
                    {
                        // Unlike the other lookups, this one goes through GetUIForm with the root
                        // name and LoadType.None.
                        var _pvpguild = UIFormManager.Instance.GetUIForm<UIPVP_Guild>( "Guild_PVP" , "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if( _pvpguild != null  )
                            _pvpguild.SetSoldierInfo();
                    }
                }

                // The smithy selection form is updated after every successful move, whatever the
                // content, but only while it is Visible.
                var _composeUIForm = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                if( _composeUIForm != null && _composeUIForm.Visible)
                {
                    _composeUIForm.UpdateWindow();
                }

                // A move out of USEREQUIPPED only shows a notification and resorts the inventory.
                // Every other source position type, including HEROEQUIPPED, takes the longer equip
                // path below.
                if (aPacket.i16PosType_src == (int)Teldetec.COMMON.eITEM_POSTYPE.USEREQUIPPED)
                {
                    UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("115"), 2.5f, 0.0f);

                    var _inventoryUIForm = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                    if (_inventoryUIForm != null && _inventoryUIForm.Visible)
                    {
                        _inventoryUIForm.SortInventoryItem();
                    }
                }
                else
                {
                    var _teamEditUIForm = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                    if (_teamEditUIForm != null)
                    {
                        _teamEditUIForm.OpenMyTeam();
                    }

                    // This flag decides whether the lobby leader model changes its parts further
                    // down. It is set by the wearable-list check or the later leader check, and
                    // cleared when the hero management main form takes over the display.
                    bool _isNowLeader = false;
                    var _wearableItemListForm = UIFormManager.Instance.FindUIForm<UIWearableSoldierList>("Sol_Item_dlg");
                    if (_wearableItemListForm != null && NGUITools.GetActive(_wearableItemListForm.UIObject))
                    {
                        // The wearable soldier list is closed, and the equipment notification
                        // shown, only when that list was active.
                        UIFormManager.Instance.CloseUIForm<UIWearableSoldierList>("Sol_Item_dlg");
                        UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", ((int)Teldetec.COMMON.eTableTextNotify.EQUIPMENT).ToString()), 2.5f, 0.0f);
                        if (User.Instance.HerosInvetory.IsLeader(aPacket.i64HeroID_Origin))
                        {
                            _isNowLeader = true;
                        }
                    }

                    var invenForm = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                    if (invenForm != null && NGUITools.GetActive(invenForm.UIObject))
                    {
                        invenForm.SortInventoryItem();
                    }

                    var itemForm = UIFormManager.Instance.FindUIForm<UIWearableItemList>("WearableItemList_dlg");
                    if (itemForm != null && NGUITools.GetActive(itemForm.UIObject))
                    {
                        // Hiding the open item list also shows the same equipment notification. If
                        // both lists were open, the notification appears twice.
                        itemForm.Hide();
                        UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", ((int)Teldetec.COMMON.eTableTextNotify.EQUIPMENT).ToString()), 2.5f, 0.0f);
                    }

                    TsAudioManager.Container.RequestAudioClip("UI_SFX", "EQUIPMENT", "PUT-ON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

                    // This check does not depend on any dialog. A leader hero sets the flag even
                    // when the wearable soldier list was never open.
                    if (User.Instance.HerosInvetory.IsLeader(aPacket.i64HeroID_Origin))
                    {
                        _isNowLeader = true;
                    }

                    UIHeroManagement_Main mainForm = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
                    if (mainForm != null && mainForm.gameObject.activeInHierarchy)
                    {
                        // When the source is HEROEQUIPPED, the item came off a hero, so the
                        // changed slot is the source position. Otherwise it is the origin
                        // position. For example, an unequip from slot 3 gives _isBan true and _pos
                        // 3.
                        bool _isBan = (aPacket.i16PosType_src == (int)Teldetec.COMMON.eITEM_POSTYPE.HEROEQUIPPED);
                        short _pos = _isBan == true? aPacket.i16ItemPos_src: aPacket.i16ItemPos_Origin;
                        foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.SetHeroInfoChange_HeroInfo( aPacket.i64HeroID_Origin, _isBan, _pos);
                        // The main form handles the hero change itself, so the flag is cleared and
                        // the lobby model is not re-dressed here.
                        _isNowLeader = false;
                    }
                    else
                    {
                        // The detail popup is updated only when the main form is not active. The
                        // slot is chosen by the same source-type rule as above.
                        UIHeroManagement_HeroInfo _equipInfoPopup = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                        if (_equipInfoPopup != null && _equipInfoPopup.gameObject.activeInHierarchy)
                        {
                            bool _isBan = (aPacket.i16PosType_src == (int)Teldetec.COMMON.eITEM_POSTYPE.HEROEQUIPPED);
                            short _pos = _isBan == true? aPacket.i16ItemPos_src: aPacket.i16ItemPos_Origin;
                            _equipInfoPopup.SetChangeEquipItemInfo(_pos);
                        }
                    }

                    // Manual moves refresh the popup inventory here. The auto-equip and
                    // auto-unequip cases refresh it in the switch below, and only when the next
                    // send reports false.
                    if (aPacket.i16ItemMoveContent != (int)Teldetec.COMMON.eITEM_MOVE_CONTENT.AUTO_EQUIP && aPacket.i16ItemMoveContent != (int)Teldetec.COMMON.eITEM_MOVE_CONTENT.AUTO_UNEQUIP)
                    {
                        var _infoPopup = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                        if (_infoPopup != null)
                        {
                            _infoPopup.RefreshInventory();
                        }
                    }

                    // The hero-management wearable list is closed on every non-USEREQUIPPED
                    // success, whether it was open or not.
                    UIFormManager.Instance.CloseUIForm<UIHeroManagement_WearableItemList>("UIHeroManagement_WearableItemList");
                    if (_isNowLeader)
                    {
                        // The actor comes from GetLeaderActor here, while _LeaderItemChange looks
                        // it up through LobbyCharacterUnique.
                        Actor _lobbyCharacter = ActorManager.Instance.GetLeaderActor();
                        if (_lobbyCharacter != null)
                        {
                            bool _isBan = (aPacket.i16PosType_src == (int)Teldetec.COMMON.eITEM_POSTYPE.HEROEQUIPPED);
                            short _pos = _isBan == true? aPacket.i16ItemPos_src: aPacket.i16ItemPos_Origin;
                            // Only slots at or below POSTYPE_PROTECT, plus AMULET and RING, change
                            // the lobby model. For any other slot, ChangePart is skipped.
                            if (_pos <= (int) Teldetec.COMMON.eEQUIPITEM_POSTYPE.POSTYPE_PROTECT
                                || _pos == (int) Teldetec.COMMON.eEQUIPITEM_POSTYPE.POSTYPE_AMULET
                                || _pos == (int) Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING
                                )
                            {
                                // The hero's full equipment data is read after SetItemMove has
                                // already applied the move, so ChangePart sees the new layout.
                                Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _equipItemData = User.Instance.ItemInventory
                                    .GetHeroEquipItemDataByHeroID(aPacket.i64HeroID_Origin);
                                // This passes false as the third argument, where _LeaderItemChange
                                // passes true, and it passes _isBan as the fourth.
                                _lobbyCharacter.partLoad.ChangePart(_equipItemData, _pos, false, _isBan, null);
                            }
                        }
                    }
                    
                    switch ((Teldetec.COMMON.eITEM_MOVE_CONTENT)aPacket.i16ItemMoveContent)
                    {
                        case Teldetec.COMMON.eITEM_MOVE_CONTENT.EQUIP:
                        {
                            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("51"), 2.5f, 0.0f);
                            // A manual equip shows its notification and starts the item
                            // recommendation with 0f.
                            User.Instance.StartItemRecommend(0f);
                        }
                            break;
                        case Teldetec.COMMON.eITEM_MOVE_CONTENT.CHANGE:
                        {
                            // The weapon-change popup is obtained through OpenUIForm, not looked
                            // up. A non-null form is told to ChangeWeapon.
                            var changeWeaponPopup = UIFormManager.Instance.OpenUIForm<UILeaderWeaponTypeChange>("Popup_HeroChangeWeapon", TsLoadRequest.LoadType.None, "UI Root (2D)");
                            if (changeWeaponPopup != null)
                                changeWeaponPopup.ChangeWeapon();
                        }
                            break;
                        case Teldetec.COMMON.eITEM_MOVE_CONTENT.AUTO_EQUIP:
                        {
                            // Auto-equip looks up the item now held at the source hero's source
                            // slot. Its item type picks the equip slot for the next request to the
                            // origin hero. A missing item or item info ends the chain silently.
                            Teldetec.COMMON.ITEM equipItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(aPacket.i64HeroID_src, aPacket.i16ItemPos_src);
                            if (equipItem != null)
                            {
                                var equipItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(equipItem.i32ItemUnique);
                                if (equipItemInfo != null)
                                {
                                    bool bInDepravityHeroIDEquip = false;
                                    var depravityTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                                    // The depravity-temple flag is true only when the team edit
                                    // form is active and set to the DEPRAVITY_TEMPLE room type.
                                    if (depravityTeamEdit != null && depravityTeamEdit.gameObject.activeSelf &&
                                        depravityTeamEdit.BattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
                                    {
                                        bInDepravityHeroIDEquip = true;
                                    }

                                    // The value from GetEquipPosTypeByItemType is raised by one
                                    // before the cast to eEQUIPITEM_POSTYPE. For example, a
                                    // returned 2 is sent as 3.
                                    short _posType = (short)Define_Item.GetEquipPosTypeByItemType(equipItemInfo.eItemType);
                                    _posType += 1; //1~9

                                    // If SendHeroAutoEquip returns false, the info popup's stop
                                    // button is re-enabled and its inventory refreshed. If it
                                    // returns true, the popup is left untouched.
                                    if (false == User.Instance.SendHeroAutoEquip(aPacket.i64HeroID_Origin, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)_posType, false, bInDepravityHeroIDEquip))
                                    {
                                        var _infoPopup = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                                        if(_infoPopup != null)
                                        {
                                            _infoPopup.SetStopButtonEnable();
                                            _infoPopup.RefreshInventory();
                                        }
                                    }
                                }
                            }
                        }
                            break;
                        case Teldetec.COMMON.eITEM_MOVE_CONTENT.AUTO_UNEQUIP:
                        {
                            // Auto-unequip looks up the item by the source position type and
                            // position, not by hero, then derives the slot from its item type the
                            // same way as auto-equip.
                            Teldetec.COMMON.ITEM inventoryItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(aPacket.i16PosType_src, aPacket.i16ItemPos_src);
                            if (inventoryItem != null)
                            {
                                var inventoryItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(inventoryItem.i32ItemUnique);
                                if (inventoryItemInfo != null)
                                {
                                    short _posType = (short)Define_Item.GetEquipPosTypeByItemType(inventoryItemInfo.eItemType);
                                    _posType += 1; //1~9

                                    // As with auto-equip, only a false return from the send
                                    // touches the info popup.
                                    if (false == User.Instance.SendHeroAutoUnEquip(aPacket.i64HeroID_Origin, (Teldetec.COMMON.eEQUIPITEM_POSTYPE)_posType, false))
                                    {
                                        var _infoPopup = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                                        if(_infoPopup != null)
                                        {
                                            _infoPopup.SetStopButtonEnable();
                                            _infoPopup.RefreshInventory();
                                        }
                                    }
                                }
                            }
                        }
                            break;
                        default:
                        {
                        }
                            break;
                    }
                }

                // The pooled item goes back to the pool here, after every branch of the success
                // path has finished with it.
                Core.Memory.ObjectPools.Release(_outItem);
            }
            else
            {
                // On failure the notification comes from the result code. Inventory, money and
                // forms are left unchanged, apart from the CHANGE case below.
                UIFormManager.Instance.OpenNotifyByResult(aPacket.i32Result, 2.5f);
                var content = (Teldetec.COMMON.eITEM_MOVE_CONTENT)aPacket.i16ItemMoveContent;
                switch (content)
                {
                    case Teldetec.COMMON.eITEM_MOVE_CONTENT.CHANGE:
                    {
                        // On a failed weapon change, the popup obtained through OpenUIForm has its
                        // buttons re-enabled.
                        var _popupUIForm = UIFormManager.Instance.OpenUIForm<UILeaderWeaponTypeChange>("Popup_HeroChangeWeapon", TsLoadRequest.LoadType.None, "UI Root (2D)");
                        if (_popupUIForm != null)
                            _popupUIForm.SetButtonEnable(true);
                    }
                        break;
                }

                // The full packet fields are logged only when running in the editor.
                if (TsPlatform.IsEditor)
                    UnityEngine.Debug.LogError($"GS_ITEM_MOVE_ACK Result : {(eRESULT)aPacket.i32Result} SubResult:{aPacket.i32SubResult} HeroID:{aPacket.i64HeroID_Origin} FightPower:{aPacket.i32FightPower} :{aPacket.i16PosType_src} :{aPacket.i16PosType_dst} :{aPacket.i16ItemPos_src} :{aPacket.i16ItemPos_dst} :{aPacket.i64ItemID_src} :{aPacket.i64ItemID_dst}");
            }

            return err;
        }
        
        /// <summary>
        /// Handles the item-rank reply. On success it updates money, the target item's rank and
        /// sub-data, and the consumed materials and stones, then updates the strength popup. It
        /// also adds a recommendation or refreshes the weapon effect when the rank went up.
        /// </summary>
        public static int GS_ITEM_RANK_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int err;
            var aPacket = (PROTOCOL.GAME.GS_ITEM_RANK_SET_ACK) DeserializePacket(btBuffer, iIndex, out err, typeof(PROTOCOL.GAME.GS_ITEM_RANK_SET_ACK));
            
            // The strength popup is fetched before the result check so that its held button can be
            // cancelled at the end on both paths.
            var _strengthPopup = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (aPacket.i32Result == 0)
            {
                User.Instance.SetMoney(aPacket.i64Money_After, true);

                Teldetec.COMMON.ITEM _workItem = null;
                // A hero ID of 0 means the item sits in the user inventory at the destination
                // position type and position. Any other ID means the item is in that hero's equip
                // slot at the destination position.
                if (aPacket.i64HeroID == 0)
                {
                    _workItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(aPacket.i16PosType_Dest, aPacket.i16ItemPos_Dest);
                }
                else
                {
                    _workItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(aPacket.i64HeroID, aPacket.i16ItemPos_Dest);
                    // Fight power is updated only in the hero case, and only when it is positive.
                    if (aPacket.i32FightPower > 0)
                        User.Instance.HerosInvetory.SetFightPower(aPacket.i64HeroID, aPacket.i32FightPower);
                }

                bool _changeItemRankUp = false;
                if (_workItem != null && _workItem.i32ItemUnique > 0)
                {
                    // The rank is compared before it is overwritten. Rank 3 becoming 4 sets the
                    // flag, while an unchanged rank leaves it false.
                    if (_workItem.byItemRank < aPacket.byItemRank_After)
                    {
                        _changeItemRankUp = true;
                    }

                    _workItem.byItemRank = aPacket.byItemRank_After;
                    // The item is rebuilt after the rank changes. It is passed by ref, so
                    // _workItem may be reassigned before the sub-data is set.
                    foundation.NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(ref _workItem);
                    _workItem.SetSubDataValue((Teldetec.COMMON.eITEMSUBDATA_TYPE)aPacket.byItemSubDataType, aPacket.i64ItemSubDataValue);
                }

                // Each normal material with a positive ID has its count set to 0. Empty entries,
                // with an ID of 0 or less, are skipped.
                for (int i = 0; i < (int)Teldetec.COMMON.eITEM_STRENGTH_STUFF.STUFF_END; ++i)
                {
                    if (aPacket.i64ItemID_Material[i] <= 0)
                        continue;
                    
                    User.Instance.ItemInventory.SetItemNum(aPacket.i64ItemID_Material[i], (Teldetec.COMMON.eITEM_POSTYPE)aPacket.i16PosType_Material[i],  aPacket.i16ItemPos_Material[i], 0);
                }

                // Stones are not zeroed. Each one takes the after-count the server sent, so a
                // stack of 10 that used 2 is set to the reported 8.
                for (int i = 0; i < (int) Teldetec.COMMON.eITEM_STRENGTH_STONE_STUFF.STONE_STUFF_END; ++i)
                {
                    if (aPacket.i64ItemID_Material_Stone[i] <= 0)
                        continue;

                    User.Instance.ItemInventory.SetItemNum(aPacket.i64ItemID_Material_Stone[i], (Teldetec.COMMON.eITEM_POSTYPE)aPacket.i16PosType_Material_Stone[i], aPacket.i16ItemPos_Material_Stone[i], aPacket.i64ItemNum_Stone_After[i]);
                }
 
                // The item info is looked up from the possibly rebuilt item's unique.
                Teldetec.COMMON.ITEM_INFO _rankUpItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_workItem.i32ItemUnique);
                
                if( _strengthPopup != null && _rankUpItemInfo != null )
                {
                    // The success result needs both the popup and the item info. Re-initializing
                    // the popup only needs the popup.
                    _strengthPopup.SucceeResult(_workItem, (short) _rankUpItemInfo.eItemType, aPacket.i64HeroID);
                }
                 
                if( _strengthPopup != null )
                {
                    _strengthPopup.InitializeInStrength(_workItem);
                    _strengthPopup.TurnOffMaterialUI();
                }

                // A recommendation is added only for an inventory item whose rank went up and
                // whose info marks it as equipment.
                if (aPacket.i64HeroID == 0 && _changeItemRankUp == true && _rankUpItemInfo.IsEquipItem())
                {
                    User.Instance.AddItemRecommend(_workItem, _rankUpItemInfo);
                }
                
                // The weapon effect is refreshed only when the leader hero's equipped WEAPON slot
                // item went up in rank. It uses the item's new grade and rank.
                if ((aPacket.i64HeroID == User.Instance.GetLeaderHeroID()) && (_changeItemRankUp == true) && _workItem != null &&
                    _workItem.i16ItemPos == (int) Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON && 
                    _workItem.i16PosType == (int) Teldetec.COMMON.eITEM_POSTYPE.HEROEQUIPPED)
                {
                    Actor _lobbyCharacter = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
                    if (_lobbyCharacter != null)
                    {
                        _lobbyCharacter.partLoad.RefreshWeaponEffect(_workItem.byItemGrade, _workItem.byItemRank);
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError($"GS_ITEM_RANK_SET_ACK :{(eRESULT)aPacket.i32Result} SubResult:{aPacket.i32SubResult} : {(Teldetec.COMMON.eITEM_POSTYPE)aPacket.i16PosType_Dest} ItemPos:{aPacket.i16ItemPos_Dest}");
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"), 2.5f, 0.0f);
            }

            // The held strength button is cancelled on success and on failure alike.
            if( _strengthPopup != null )
                _strengthPopup.SetStrengthButtonHoldCalcel();

            return err;
        }
        
        /// <summary>
        /// Handles the item-evolution reply. On success it closes the compose and evolution windows
        /// and updates money and fight power. It merges the new item into the destination, consumes
        /// the material and the needed items, plays the smithy cut scene, and re-dresses the leader
        /// for each changed slot.
        /// </summary>
        public static int GS_ITEM_EVOLUTION_ACK(byte[] btBuffer, int iIndex)
        {
            int err;
            var aPacket = (PROTOCOL.GAME.GS_ITEM_EVOLUTION_ACK) DeserializePacket(btBuffer, iIndex, out err, typeof(PROTOCOL.GAME.GS_ITEM_EVOLUTION_ACK));
            if (aPacket.i32Result == 0)
            {
                // 합성창 완료창 닫기
                UIFormManager.Instance.CloseUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose");// 결과창 종료
                UIFormManager.Instance.CloseUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution");// 결과창 종료
                
                User.Instance.SetMoney(aPacket.i64AfterMoney, true);

                Teldetec.COMMON.ITEM _destItem = null;
                // The destination is found the same way as in the rank reply: hero ID 0 means the
                // user inventory, any other ID means that hero's equip slot.
                if (aPacket.i64HeroID == 0)
                {
                    _destItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(aPacket.i16PosType_Dest, aPacket.i16ItemPos_Dest);
                }
                else
                {
                    _destItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(aPacket.i64HeroID, aPacket.i16ItemPos_Dest);
                }

                // The destination hero's fight power and the material hero's fight power are each
                // updated only when the reported value is positive.
                if (aPacket.i32FightPower > 0)
                {
                    User.Instance.HerosInvetory.SetFightPower(aPacket.i64HeroID, aPacket.i32FightPower);
                }

                if (aPacket.i32FightPower_Material > 0)
                {
                    User.Instance.HerosInvetory.SetFightPower(aPacket.i64HeroID_Material, aPacket.i32FightPower_Material);
                }


                if (_destItem != null && _destItem.i32ItemUnique > 0)
                {
                    // The new item data is merged into the existing destination item only when one
                    // exists with a positive unique.
                    _destItem.AddItem(aPacket._NewItem);
                }

                // The material item is consumed only for the EVOLUTION_ITEM type. A material hero
                // ID of 0 zeroes an inventory slot, and any other ID zeroes that hero's equip
                // slot.
                if (aPacket.byType == (int)Teldetec.COMMON.eEVOLUTION_TYPE.EVOLUTION_ITEM)
                {
                    if(aPacket.i64HeroID_Material == 0)
                    {
                        User.Instance.ItemInventory.SetItemNum(aPacket.i64ItemID_Material, (Teldetec.COMMON.eITEM_POSTYPE)aPacket.i16PosType_Material, aPacket.i16ItemPos_Material, 0);
                    }
                    else
                    {
                        User.Instance.ItemInventory.SetEquipItemNum(aPacket.i64HeroID_Material, aPacket.i16ItemPos_Material, 0);
                    }
                }
                

                // Each needed item with a positive ID takes the count the server sent. Entries
                // with an ID of 0 or less are skipped.
                for (int i = 0; i < (int)Teldetec.COMMON.eITEM_COMPOSE_STUFF.MATERIAL; ++i)
                {
                    if (aPacket._NeedItemData[i].i64ItemID <= 0)
                    {
                        continue;
                    }

                    User.Instance.ItemInventory.SetItemNum(aPacket._NeedItemData[i].i64ItemID,
                        (Teldetec.COMMON.eITEM_POSTYPE)aPacket._NeedItemData[i].i16PosType, aPacket._NeedItemData[i].i16ItemPos,
                        aPacket._NeedItemData[i].i64ItemNum);
                }

                // The hearts entry is applied only when its item unique is positive.
                if (aPacket._NeedItemDataHearts.clItem.i32ItemUnique > 0)
                {
                    User.Instance.SetItemAddDec(aPacket._NeedItemDataHearts, true);
                }


                // The recommendation and the cut scene use the info of the new item, not of the
                // old destination item.
                Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(aPacket._NewItem.i32ItemUnique);
                if ( aPacket.i64HeroID == 0 && itemInfo.IsEquipItem() )
                {
                    User.Instance.AddItemRecommend(aPacket._NewItem, itemInfo);
                }

                var _smithyForm = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (_smithyForm != null)
                {
                    _smithyForm.StartCutScene(aPacket._NewItem, (short) itemInfo.eItemType, aPacket.i64HeroID, true, Teldetec.COMMON.COMMON_Type.eSmithyItemType.EVOLUTION);
                }

                // The destination hero and the material hero are each checked, so one evolution
                // can re-dress the leader twice.
                if (User.Instance.IsLeader(aPacket.i64HeroID))
                {
                    _LeaderItemChange(aPacket.i64HeroID, aPacket.i16ItemPos_Dest);
                }
                
                if (User.Instance.IsLeader(aPacket.i64HeroID_Material))
                {
                    _LeaderItemChange(aPacket.i64HeroID_Material, aPacket.i16ItemPos_Material);
                }
            }
            else
            {
                UnityEngine.Debug.LogError($"GS_ITEM_EVOLUTION_ACK :{(eRESULT)aPacket.i32Result} SubResult:{aPacket.i32SubResult} PosType:{(Teldetec.COMMON.eITEM_POSTYPE)aPacket.i16PosType_Dest} ItemPos:{aPacket.i16ItemPos_Dest}");
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"), 2.5f, 0.0f);
            }
            
            return err;
        }

        /// <summary>
        /// Re-dresses the lobby character for one changed slot of the given hero. Only slots at or
        /// below POSTYPE_PROTECT are applied, so amulets and rings are skipped here, unlike in the
        /// move handler. ChangePart is passed true and false as its third and fourth arguments.
        /// </summary>
        static void _LeaderItemChange( long heroID, short itemPos)
        {
            Actor _lobbyCharacter = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
            if (_lobbyCharacter != null && itemPos <= (int) Teldetec.COMMON.eEQUIPITEM_POSTYPE.POSTYPE_PROTECT)
            {
                Teldetec.COMMON.clCHAR_EQUIPITEM_DATA _equipItemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroID);
                _lobbyCharacter.partLoad.ChangePart(_equipItemData, itemPos, true, false, null);
            }
        }
    }
}
