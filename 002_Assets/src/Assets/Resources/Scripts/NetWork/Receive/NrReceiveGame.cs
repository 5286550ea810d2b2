/*
 * Handles game-server replies and notifications for guild invites, guild wars, guild battles, raid
 * parties and heroes. Each static handler is given the receive buffer and the offset of its
 * packet, reads a fixed-size header with ReceivePakcet.DeserializePacket, and returns the number
 * of bytes it consumed so the caller can move to the next packet. Handlers whose header carries
 * subPacketCnt then read that many records packed right after the header, and return the header
 * plus all records. Results update shared client state held by User.Instance and NrTSingleton
 * managers, then refresh or open UI forms through UIFormManager, often only when the form already
 * exists or is active. Most state changes happen only when the result equals eRESULT.R_OK, while
 * failures show notify text, play a fail sound or write an error log.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.COMMON;
using Teldetec.Memory;
using PROTOCOL.GAME;
using foundation;

namespace PROTOCOL
{
    internal partial class NrReceiveGame : BaseReceive
    {

        /// <summary>
        /// Handles the reply to a guild invite-join request. Success changes nothing; failure may
        /// show a notify and always writes an error log. Returns only the header size.
        /// </summary>
        public static int GS_GUILD_INVITE_JOIN_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            // DeserializePacket reads from btBuffer at iIndex and writes the byte count it read
            // into iUsedSize; that count is the return value that tells the dispatcher where the
            // next packet starts.
            GS_GUILD_INVITE_JOIN_ACK send = (GS_GUILD_INVITE_JOIN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILD_INVITE_JOIN_ACK));
            if (send.i32Result == (int)eRESULT.R_OK)
            {
               
            }
            else
            {
                switch (send.i32SubResult)
                {
                    // Sub-result 10 is matched but does nothing, so it behaves like any other
                    // unlisted sub-result and only reaches the log below.
                    case 10:
                        break;
                    case 30:
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("249"));
                        break;
                }
                // Runs on every failure, after any notify, with the result cast to eRESULT so the
                // log shows the enum name instead of the raw number.
                Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_GUILD_INVITE_JOIN_ACK : Result:{0} SubResult:{1} TargetGuildID:{2}", (eRESULT)send.i32Result, send.i32SubResult, send.i64TargetGuildID));
            }

            return iUsedSize;
        }

        //길드 대항전

        //길드 대항전 그룹 참여 요청.
        public static int GS_GUILDWAR_JOIN_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            // Reply to joining a guild war group; the log below is written whatever the result.
            GS_GUILDWAR_JOIN_ACK send = (GS_GUILDWAR_JOIN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_JOIN_ACK));

            
            Debug.LogError("GS_GUILDWAR_JOIN_ACK Result : " + (eRESULT)send.i32Result +" SubResult:"+send.i32SubResult +" WarID:"+send.i16WarID);
            if (send.i32Result == (int)eRESULT.R_OK)
            {            
                // The war ID is stored only on R_OK; a failed reply leaves the guild info's war ID
                // as this handler found it.
                User.Instance.GuildInfo.SetWarID(send.i16WarID);
            }

            return iUsedSize;
        }

        //길드 대항전 상태정보
        public static int GS_GUILDWAR_STATE_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_STATE_INFO_ACK send = (GS_GUILDWAR_STATE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_STATE_INFO_ACK));

            // The enemy guild name and grade worked out here are used only in the log line below.
            string sString = TKString.NEWString(send.strGuildName_Enemy);
            // The grade stays at the out-of-range value -1 when the grade table returns no row for
            // the enemy rating point, so the log then prints the number instead of a grade name.
            eGUILDWAR_GRADE eGrade = (eGUILDWAR_GRADE)(-1);
            NrTableGuildWar_Grade_Info _info = NrTSingleton<TableGuildWar_Grade_Info>.Instance.GetGradeByRatingPoint(send.i16WarRatingPoint_Enemy);
            if(_info != null)
            {
                eGrade = _info.eGuildWarGrade;
            }

            Debug.LogError("GS_GUILDWAR_STATE_INFO_ACK Result:" + (eRESULT)send.i32Result +" SubResult:"+send.i32SubResult +" :" + sString + " WarRatingPoint_Enemy:"+send.i16WarRatingPoint_Enemy+" :"+eGrade);
                      
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                // Reads exactly five state entries, so _GuildWar_State must hold at least five
                // elements or indexing throws.
                for (int i = 0; i < 5; i++)
                {
                    // All five entries go to GuildWarManager, empty slots included; a war ID above
                    // zero only decides whether the editor log below is written.
                    NrTSingleton<GuildWarManager>.Instance.AddGuildWarState(send._GuildWar_State[i]);

                    if (TsPlatform.IsEditor && send._GuildWar_State[i].i16WarID > 0)
                    {
                        Debug.LogError("GS_GUILDWAR_STATE_INFO_ACK WarID : "+send._GuildWar_State[i].i16WarID +" State : "+(eGUILDWAR_STATE)send._GuildWar_State[i].i16State);
                    }
                }
            }           

            return iUsedSize;
        }

        //길드 대항전 방어그룹 설정 정보 보내기
        public static int GS_GUILDWAR_DEFENSE_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_DEFENSE_SET_ACK send = (GS_GUILDWAR_DEFENSE_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_DEFENSE_SET_ACK));


            // Reply to saving the defense setup. It only logs; no client state is changed.
            Debug.LogError("GS_GUILDWAR_DEFENSE_SET_ACK Result : " + (eRESULT)send.i32Result + " SubResult:" + send.i32SubResult + " WarID:" + send.i16WarID);

            return iUsedSize;
        }

        //길드 대항전 방어그룹 받아오기
        public static int GS_GUILDWAR_DEFENSE_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_DEFENSE_GET_ACK send = (GS_GUILDWAR_DEFENSE_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_DEFENSE_GET_ACK));
          
            Debug.LogError("GS_GUILDWAR_DEFENSE_GET_ACK Result : " + (eRESULT)send.i32Result + " SubResult:" + send.i32SubResult + " WarID:" + send.i16WarID);
            // A raw result of -1 is accepted along with R_OK, so either one loads the defense
            // list.
            if (send.i32Result == (int)eRESULT.R_OK || send.i32Result == -1)
            {
                // Walks a fixed 40 defense slots and passes every slot to Add_Defense_Info
                // whatever its contents; byPosIndex above zero only filters the editor trace.
                for (int i = 0; i < 40; i++)
                {
                    NrTSingleton<GuildWarManager>.Instance.Add_Defense_Info(send._GuildWar_Defense[i]);
                

                    if (TsPlatform.IsEditor && send._GuildWar_Defense[i].byPosIndex > 0)
                    {
                        // Only the first element of the slot's i32FightPower array is traced.
                        Debug.LogError("GS_GUILDWAR_DEFENSE_GET_ACK :"+send._GuildWar_Defense[i].byPosIndex +" :"+send._GuildWar_Defense[i].i64UserID +" :"+send._GuildWar_Defense[i].i32FightPower[0]);
                        
                    }
                }               
            }

            return iUsedSize;
        }

        //길드 대항전 수비변경
        public static int GS_GUILDWAR_DEFENSE_EDIT_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_DEFENSE_EDIT_ACK send = (GS_GUILDWAR_DEFENSE_EDIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_DEFENSE_EDIT_ACK));


            // Reply to editing the defense. Like the set reply, it only logs the result,
            // sub-result and war ID.
            Debug.LogError("GS_GUILDWAR_DEFENSE_EDIT_ACK Result : " + (eRESULT)send.i32Result + " SubResult:" + send.i32SubResult + " WarID:" + send.i16WarID);

            return iUsedSize;
           
        }

        //상대 길드 방어 편성 가져오기
        public static int GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK send = (GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK));

            Debug.LogError("GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK Result : " + (eRESULT)send.i32Result + " SubResult:" + send.i32SubResult+ " EnemyGuildID:"+send.i64EnemyGuildID);
            // Uses the same R_OK or -1 check as the own-defense reply, but the enemy slots are
            // only traced in the editor. Nothing is stored on the client.
            if (send.i32Result == (int)eRESULT.R_OK || send.i32Result == -1)
            {
                for (int i = 0; i < 40; i++)
                {
                    if(TsPlatform.IsEditor && send._GuildWar_Defense[i].i64UserID > 0)
                    { 
                        Debug.LogError("GS_GUILDWAR_ENEMY_DEFENSE_GET_ACK :"+send._GuildWar_Defense[i].byPosIndex +" :"+send._GuildWar_Defense[i].i64UserID );                
                    }
                }
            }
                
            return iUsedSize;
        }
        
        //전투 시작
        public static int GS_GUILDWAR_START_BATTLE_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILDWAR_START_BATTLE_ACK send = (GS_GUILDWAR_START_BATTLE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDWAR_START_BATTLE_ACK));

            // Battle start reply for guild war. Only the result and sub-result are logged.
            Debug.LogError("GS_GUILDWAR_START_BATTLE_ACK Result : " + (eRESULT)send.i32Result +" SubResult:"+send.i32SubResult);

            return iUsedSize;
        }

        /// <summary>
        /// Sends guild battle data to the UI chosen by battle type: the dragon type updates the
        /// suppression form, and the PVP type may open the guild PVP form.
        /// </summary>
        public static int GS_GUILD_BATTLE_DATA_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILD_BATTLE_DATA_GET_ACK send = (GS_GUILD_BATTLE_DATA_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILD_BATTLE_DATA_GET_ACK));

            if (send.GuildBattleData.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_WITHDRAGON)
            {
                // FindUIForm only looks up an existing form, so the dragon data is dropped if the
                // suppression form was never opened.
                UIGuild_Suppression oUI = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                if (oUI != null)
                {
                    oUI.SetBattleData(send.GuildBattleData);
                }
            }
            else if(send.GuildBattleData.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_PVP)
            {
                UILobbyUserInfo UI_UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                if (UI_UserInfo != null)
                {
                    // When the user-info form has bContentCheck set, this reply clears the flag
                    // and opens nothing. Each time the flag is set, the next PVP data reply is
                    // swallowed.
                    if (UI_UserInfo.bContentCheck)
                    {
                        UI_UserInfo.bContentCheck = false;
                    }
                    else if (UIFormManager.Instance.IsTitleData(NrTSingleton<TableText>.Instance.GetTextByInterface("1955")))
                    {
                        UIPVP_Guild oUI = UIFormManager.Instance.OpenUIForm<UIPVP_Guild>("Guild_PVP");
                        if (oUI != null)
                        {
                            oUI.SetBattleData(send.GuildBattleData);
                        }
                    }
                }
                else if (UIFormManager.Instance.IsTitleData(NrTSingleton<TableText>.Instance.GetTextByInterface("1955")))
                {
                    UIPVP_Guild oUI = UIFormManager.Instance.OpenUIForm<UIPVP_Guild>("Guild_PVP");
                    if (oUI != null)
                    {
                        oUI.SetBattleData(send.GuildBattleData);
                    }
                }
            }

            // The busy state is cleared whatever the battle type, including types neither branch
            // handles. On a device the circle progress dialog is dismissed; in the editor UI touch
            // is turned back on instead.
            if (!TsPlatform.IsEditor)
            {
                TsPlatform.Operator.DismissCircleProgreesDlg();
            }
            else
            {
                UIFormManager.Instance.EnableUITouch(true);
            }
           
            return iUsedSize;
        }

        /// <summary>
        /// Reads a header followed by subPacketCnt GUILD_BATTLE_USER_INFO records, turns them into
        /// a member list, and hands it to the active battle form.
        /// </summary>
        public static int GS_GUILD_BATTLE_MEMBER_HERO_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILD_BATTLE_MEMBER_HERO_ACK send = (GS_GUILD_BATTLE_MEMBER_HERO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILD_BATTLE_MEMBER_HERO_ACK));

            List<GUILD_BATTLE_USER_INFO> l_GuildMember = new List<GUILD_BATTLE_USER_INFO>();
            // index counts bytes from iIndex and starts just past the header. From here iUsedSize
            // is reused to hold each record's size.
            int index = iUsedSize;
            for (int i = 0; i < send.subPacketCnt; i++)
            {
                // Each record is read at iIndex + index. For example, with a 20-byte header and
                // two 50-byte records, reads happen at iIndex+20 and iIndex+70, and index ends at
                // 120.
                GUILD_BATTLE_USER_INFO temp = (GUILD_BATTLE_USER_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + index, out iUsedSize, typeof(GUILD_BATTLE_USER_INFO));
                index += iUsedSize;

                // The list holds new GUILD_BATTLE_USER_INFO instances filled by Set from each
                // deserialized record.
                GUILD_BATTLE_USER_INFO info = new GUILD_BATTLE_USER_INFO();
                info.Set(temp);
                l_GuildMember.Add(info);
            }

            // bMemberSave is false only when i32GsReqResiduumIdx is zero; the forms receive it
            // together with the member list.
            bool bMemberSave = true;
            if (send.i32GsReqResiduumIdx == 0 && send.i32GsReqResiduumIdx == 0)
            {
                bMemberSave = false;
            }
            // The progress dialog or touch lock is released before the result is checked, so it is
            // released on failure as well.
            if (!TsPlatform.IsEditor)
            {
                TsPlatform.Operator.DismissCircleProgreesDlg();
            }
            else
            {
                UIFormManager.Instance.EnableUITouch(true);
            }
           
            // The list is delivered only on R_OK, and only to a form that already exists and whose
            // GameObject is active.
            if(send.result == (int)eRESULT.R_OK)
            {
                if(send.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_WITHDRAGON)
                {
                    UIGuild_Suppression oUI = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                    if(oUI != null && oUI.gameObject.activeSelf)
                    {
                        oUI.SetGuildMemberList(l_GuildMember, bMemberSave);
                    }
                }
                else if (send.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_PVP)
                {
                    UIPVP_Guild oUI = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");
                    if(oUI != null && oUI.gameObject.activeSelf)
                    {
                        oUI.SetGuildMemberList(l_GuildMember, bMemberSave);
                    }
                }                
            }
            // On result 241 an active suppression form sends the member hero request again; no
            // other battle type reacts to this code.
            if (send.result == 241)
            {
                if (send.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_WITHDRAGON)
                {
                    UIGuild_Suppression oUI = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                    if (oUI != null && oUI.gameObject.activeSelf)
                    {
                        oUI.SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ();
                    }
                }
            }

            // Returns index, the header plus all records, rather than iUsedSize, which at this
            // point holds only the last record's size.
            return index;
        }

        /// <summary>
        /// Reads the header and then walks subPacketCnt raid party member records, so the return
        /// value covers the full packet length.
        /// </summary>
        public static int GS_RAID_GUILD_PARTY_ADD_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_RAID_GUILD_PARTY_ADD_ACK send = (GS_RAID_GUILD_PARTY_ADD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_RAID_GUILD_PARTY_ADD_ACK));

            int index = iUsedSize;
            for (int i = 0; i < send.subPacketCnt; i++)
            {
                cl_RAIDPARTY_MEMBER_DATA send2 = (cl_RAIDPARTY_MEMBER_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + index, out iUsedSize, typeof(cl_RAIDPARTY_MEMBER_DATA));
                index += iUsedSize;
            }

            return index;
        }

        //길드원 정보 싱크 노티피케이션
        public static int GS_GUILDMEMBER_SERVER_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            // Applies a member change only when it belongs to the user's own guild and the member
            // is already in the local list; all other notifications are dropped.
            int iUsedSize = 0;
            GS_GUILDMEMBER_SERVER_INFO_NFY send = (GS_GUILDMEMBER_SERVER_INFO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILDMEMBER_SERVER_INFO_NFY));

            if(User.Instance.GetGuildID() == send._GuildMemberChangeInfo.i64GuildID)
            {
                cl_GuildMemberInfo member = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(send._GuildMemberChangeInfo.i64UserID);
                if(member != null)
                {
                    // Copies server, channel, login date, leader grade, rarity, level and
                    // character kind onto the cached member object in place.
                    member.WID = send._GuildMemberChangeInfo.WID;
                    member.CHID = send._GuildMemberChangeInfo.CHID;
                    member.i64LoginDate = send._GuildMemberChangeInfo.i64LoginDate;
                    member.byLeaderGrade = send._GuildMemberChangeInfo.byLeaderGrade;
                    member.byLeaderRarity = send._GuildMemberChangeInfo.byLeaderRarity;
                    member.i16Level = send._GuildMemberChangeInfo.i16LeaderLevel;
                    member.i32CharKind = send._GuildMemberChangeInfo.i32CharKind;

                    // After the copy, an open guild info window is asked to redraw that user's
                    // row.
                    UIGuildInfo_Window oUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                    if(oUI != null)
                    {
                        oUI.ChangeGuildMmeberInfo(send._GuildMemberChangeInfo.i64UserID);
                    }
                }
             
            }

            return iUsedSize;
        }

        /// <summary>
        /// Reply to starting a guild battle. Touch is turned back on for every result, and only
        /// result 241 does more.
        /// </summary>
        public static int GS_GUILD_BATTLE_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_GUILD_BATTLE_START_ACK send = (GS_GUILD_BATTLE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_GUILD_BATTLE_START_ACK));

            UIFormManager.Instance.EnableUITouch(true);

            if (send.result == 241)
            {
                // Result 241 first shows notify text "332" and then, depending on battle type,
                // closes or moves away from the matching UI.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("332"));

                if(send.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_WITHDRAGON) // 토벌전
                {
                    UIGuild_Suppression oUI = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                    if(oUI != null && oUI.gameObject.activeSelf)
                    {
                        oUI.CallbackClose();
                    }                    
                }
                else if (send.i32GuildBattleType == (int)COMMON_Type.eGUILDBATTLETYPE.eGBT_PVP) // 서열전
                {
                    UIPVP_GuildBattleMatch oUI = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");
                    // For PVP, the following steps run only when the battle-match form is active
                    // and enabled: close it, open the guild camp, step back to the title with
                    // MoveBackTitle, then press the camp's PvP button.
                    if(oUI != null && oUI.isActiveAndEnabled)
                    {
                        oUI._onClose(true);

                        UIIndoorGuildCamp oUI2 = UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                        if (oUI2 != null)
                        {
                            UIFormManager.Instance.MoveBackTitle();
                            oUI2.BtnClick_PvP();
                        }
                    }
                }
            }            

            return iUsedSize;
        }

        //영웅 해금 조건 받아오기
        public static int GS_HERO_UNLOCK_CONDITION_GET_ACK(byte[] btBuffer, int iIndex)
        {
            // Replaces the user's hero unlock conditions with the records in this packet.
            int iUsedSize = 0;
            GS_HERO_UNLOCK_CONDITION_GET_ACK send = (GS_HERO_UNLOCK_CONDITION_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_HERO_UNLOCK_CONDITION_GET_ACK));

            // The old conditions are cleared before the records are added, so the reply replaces
            // the set instead of adding to it; with zero records the set ends up empty.
            User.Instance.ClearHeroUnlockCondition();

            int index = iUsedSize;

            // Records follow the header back to back; index adds each record's size, and the total
            // is returned.
            for (int i = 0; i < send.subPacketCnt; i++)
            {
                clHERO_UNLOCK_CONDITION send2 = (clHERO_UNLOCK_CONDITION)ReceivePakcet.DeserializePacket(btBuffer, iIndex + index, out iUsedSize, typeof(clHERO_UNLOCK_CONDITION));
                index += iUsedSize;

                User.Instance.AddHeroUnlockCondition(send2);
            }
            return index;
        }

        //영웅 해금
        public static int GS_HERO_UNLOCK_SET_ACK(byte[] btBuffer, int iIndex)
        {
            // Result of unlocking a hero. It covers evolving an owned hero and getting a new one,
            // with or without a store purchase.
            int iUsedSize = 0;
            GS_HERO_UNLOCK_SET_ACK send = (GS_HERO_UNLOCK_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_HERO_UNLOCK_SET_ACK));
            string s = string.Empty;
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                // Money is set to the server's after-value, not changed by a difference, and only
                // when the unlock cost money.
                if (send.i64NeedMoney > 0)
                {
                    User.Instance.SetMoney(send.i64AfterMoney, true);
                }

                // A negative item ID means no item was spent. Zero or above sets that slot's count
                // to the server's after-count.
                if (send.i64ItemID >= 0)
                {
                    User.Instance.ItemInventory.SetItemNum(send.i64ItemID, (eITEM_POSTYPE)send.i16PosType, send.i16ItemPos, send.i32AfterItemNum);
                }

                // prevKind keeps the hero's kind from before ChangeHeroInfo replaces the entry; it
                // stays 0 when the ID is not found in the inventory.
                int prevKind = 0;
                // A positive hero ID means an owned hero changes. SetEvolution gets the old kind
                // along with the new grade and kind, and an open team-edit list is told about the
                // evolution.
                if (send.i64HeroID > 0)
                {
                    clHeroInfo t = User.Instance.HerosInvetory.GetHeroInfoByID(send.i64HeroID);
                    if (t != null)
                        prevKind = t.Kind;

                    User.Instance.HerosInvetory.ChangeHeroInfo(send.i64HeroID, send._HeroInfo);

                    NrTSingleton<UIHeroManagement_Manager>.Instance.SetEvolution(prevKind, send._HeroInfo.iGrade, send._HeroInfo.Kind, UICutScene_HeroEmploy.eEnterPath.ePub);

                    UIHeroList_TeamEdit dlg = UIFormManager.Instance.FindUIForm<UIHeroList_TeamEdit>("HeroList_TeamEdit");

                    if (dlg != null)
                    {
                        dlg.SetHeroEvolution(send._HeroInfo);
                    }
                }
                else
                {            
                    // Hero ID 0 or below means a new hero: it is added to the inventory along with
                    // its constellation data.
                    User.Instance.HerosInvetory.SetHero(send._HeroInfo);
                    User.Instance.HerosInvetory.SetHeroConstellation(send._HeroConstellation);
                }
                
                // These steps run after either branch, so the sub-data, hero management view and
                // sort order reflect the hero that was just added or changed.
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)send.i16UserSubDataType, send.i64UserSubDataValue);
                NrTSingleton<UIHeroManagement_Manager>.Instance.RefreshHeroInfo(send);
                User.Instance.HerosInvetory.SortListHero();

                // A positive store index marks an unlock bought in the store. The shop row is
                // updated, the confirm dialog closed, and the hero-get cut scene played when the
                // unlock table has the entry.
                if (send.i16StoreIndex > 0)
                {
                    UIIndoorStore oUI = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
                    if(oUI != null)
                    {
                        oUI.ResultPurchasePrice(send.i16StoreIndex);
                    }

                    UIFormManager.Instance.CloseUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");

                    NrTableHero_Unlock_Info pTableData = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(send.i16UnlockUnique);
                    if(pTableData != null)
                    {
                        UICutScene_HeroGet oUI2 = UIFormManager.Instance.OpenUIForm<UICutScene_HeroGet>("Lobby_Direct_HeroGet");
                        if(oUI2 != null)
                        {
                            oUI2.StartDirect(pTableData.i32CharKind);
                        }
                    }
                }

                //편성 2 : 편성에서 영웅 진화시. 
                UIBattleTeamEdit2 uiTEam2 = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                // Team edit 2 is refreshed only while its GameObject is active in the hierarchy.
                if (uiTEam2 != null && uiTEam2.gameObject.activeInHierarchy) uiTEam2.RefreshHeroList();
            }
            else
            {
                // On failure the result code is cast to eHEROUNLOCKRESULT to look up the message
                // shown to the user; then the fail sound plays.
                s = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetStringByHeroResult((COMMON_Type.eHEROUNLOCKRESULT)send.i32Result);
                UIFormManager.Instance.OpenNotify(s);

                // 실패
                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }

            if (send.i32Result == (int)eRESULT.R_OK)
            {
            }
            else
            {
                // The unlock failure is logged with the hero-unlock enum name, the unlock entry,
                // the character kind and the store index.
                Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_HERO_UNLOCK_SET_ACK Result :{0} SubResult:{1} UnlockUnique:{2} CharKind:{3} StoreIndex:{4}", (COMMON_Type.eHEROUNLOCKRESULT)send.i32Result, send.i32SubResult, send.i16UnlockUnique, send._HeroInfo.Kind, send.i16StoreIndex));
            }
            return iUsedSize;
        }

        // 영웅 삭제
        public static int GS_HERO_DELETE_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_HERO_DELETE_SET_ACK send = (GS_HERO_DELETE_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_HERO_DELETE_SET_ACK));

            // On R_OK the hero slot is reset by its serial; the log after it is written whatever
            // the result.
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.HerosInvetory.InitHeroByHeroSN(send.i64HeroID);
            }
            Debug.LogError("GS_HERO_DELETE_SET_ACK Result : " + send.i32Result + " HeroSN : " + send.i64HeroID);
            return iUsedSize;
        }

        //영웅 경험치 획득
        public static int GS_HERO_EXP_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_HERO_EXP_SET_ACK send = (GS_HERO_EXP_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_HERO_EXP_SET_ACK));

            // On success the hero's exp, level and grade are set to the server's after-values.
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.HerosInvetory.SetHeroExpByID(send.i64HeroID, send.i64AfterExp, send.i16Level, send.byGrade);
                // When the hero is the leader, the lobby main form under "UI Root (2D)" redraws
                // the user info, if it is found.
                if (User.Instance.HerosInvetory.IsLeader(send.i64HeroID))
                {
                    UILobbyMain oUI = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
                    if (oUI != null)
                    {
                        oUI.SetUserInfo();
                    }
                }
            }
            else
            {
                Debug.LogError("GS_HERO_EXP_SET_ACK Result : " + send.i32Result + " HeroSN : " + send.i64HeroID + " AfterExp : " + send.i64AfterExp + " Level :" + send.i16Level + " Grade:" + send.byGrade);
            }
            return iUsedSize;
        }

        //영웅 전투력 측정 결과 
        public static int GS_HERO_FIGHTPOWER_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_HERO_FIGHTPOWER_SET_ACK send = (GS_HERO_FIGHTPOWER_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_HERO_FIGHTPOWER_SET_ACK));

            // Only R_OK stores the new fight power. Success writes a normal log, and failure
            // writes an error log with the same fields.
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.HerosInvetory.SetFightPower(send.i64HeroID, send.i32FightPower);
            }
            if (send.i32Result == (int)eRESULT.R_OK)
            {
                Debug.Log("GS_HERO_FIGHTPOWER_SET_ACK Result : " + send.i32Result + " HeroSN : " + send.i64HeroID + " FightPower : " + send.i32FightPower);
            }
            else
            {
                Debug.LogError("GS_HERO_FIGHTPOWER_SET_ACK Result : " + send.i32Result + " HeroSN : " + send.i64HeroID + " FightPower : " + send.i32FightPower);
            }
            return iUsedSize;
        }

        /// <summary>
        /// Result of creating a raid party. On success with a positive party unique, the matching
        /// dialog is opened and filled.
        /// </summary>
        public static int GS_RAID_PARTY_CREATE_ACK(byte[] btBuffer, int iIndex)
        {
            int iUsedSize = 0;
            GS_RAID_PARTY_CREATE_ACK send = (GS_RAID_PARTY_CREATE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUsedSize, typeof(GS_RAID_PARTY_CREATE_ACK));

            Debug.LogError("GS_RAID_PARTY_CREATE_ACK. Result : " + send.result);
            if (send.result == (int)eRESULT.R_OK)
            {
                if (send.Unique > 0)
                {
                    UIRaid_Matching dlg = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching", "UI Root (2D)");
                    if (dlg != null)
                    {
                        // The dialog is opened first, then given the party unique, the map, floor
                        // and difficulty, and finally the party's user data.
                        dlg.Open();
                        dlg.SetRaidPartyUnique(send.Unique);
                        dlg.SetRaidMapInfo(0, send.BattleMapID, send.FloorID, (short)send.DifficultyLevel, true, false);
                        dlg.SetRaidPartyUserInfo(send.RaidUserData, false);
                    }
                }
            }
            else
            {
                // Results 225 and 69 each show their own notify text; any other failure shows the
                // generic text "143". Every failure also plays the fail sound.
                if (send.result == 225)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "173"));
                }                
                else if (send.result == 69)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("76"));
                }
                else
                {
                    string s = NrTSingleton<TableText>.Instance.GetTextByNotify("143");
                    UIFormManager.Instance.OpenNotify(s);                    
                }
                // 실패
                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            return iUsedSize;
        }
    }
}
