/*
 * Applies the server's replies to rune, inventory, shop, schedule, GM-command and action-power
 * requests to the local client state. Each static handler decodes its packet from btBuffer at
 * iIndex with ReceivePakcet.DeserializePacket. Most then branch on a zero i32Result and update the
 * shared User singleton (money, hearts, rune and item inventories, sub-data). They then refresh
 * the rune manager form or other open forms and show a timed notify. Each handler returns the byte
 * count it consumed. For list packets that count is the header plus every sub-record read after
 * it.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using PROTOCOL.GAME;
using Teldetec.COMMON;

namespace PROTOCOL
{
	internal partial class NrReceiveGame : BaseReceive
	{
        /// <summary>
        /// Applies a rune evolution reply. On success it sets the server's money, lowers the
        /// consumed rune's count, and adds the new rune to the inventory. It then shows the result
        /// in the rune form if that form exists. On failure it only shows the form's error text.
        /// </summary>
        public static int GS_RUNE_EVOLUTION_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            // iPacketSize is filled by the out parameter with the size of this packet and is what
            // the method returns.
            GS_RUNE_EVOLUTION_ACK kRuneEvolutionAck = (GS_RUNE_EVOLUTION_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RUNE_EVOLUTION_ACK));

            // The form may be absent (null), so every use below is guarded; inventory updates
            // still happen without it.
            UIRuneManager kUIRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");

            // Zero is the only result treated as success; any other value goes to the error-notify
            // branch.
            if (kRuneEvolutionAck.i32Result == 0)
            {
                // 재화 세팅
                User.Instance.SetMoney(kRuneEvolutionAck.i64AfterMoney);

                // 연금 대상 룬 개수 처리
                if (kRuneEvolutionAck.i32RuneUnique > 0)
                {
                    // Skipped when the unique is zero or negative, so a reply without a source
                    // rune still adds the new rune.
                    User.Instance.RuneInventory.DecRuneInveNum(kRuneEvolutionAck.i32RuneUnique, kRuneEvolutionAck.i64AfterRuneNum, kRuneEvolutionAck.i64StateAtb);
                }

                // 생성된 룬 처리
                Teldetec.COMMON.clRUNE_INFO newRUNE_INFO = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clRUNE_INFO>();
                // The object comes from a shared pool, so each of these four fields is written
                // from the reply rather than relying on the pooled instance's previous contents.
                newRUNE_INFO.eRuneType = kRuneEvolutionAck.eNewRuneType;
                newRUNE_INFO.i32RuneUnique = kRuneEvolutionAck.i32NewRuneUnique;
                newRUNE_INFO.i64RuneNum = kRuneEvolutionAck.i64AfterNewRuneNum;
                newRUNE_INFO.i64StateAtb = kRuneEvolutionAck.i64NewStateAtb;

                // The new rune is added before the form is told about it, so the form sees the
                // updated inventory.
                User.Instance.RuneInventory.AddRuneInvenInfo(newRUNE_INFO);

                if (kUIRuneManager != null)
                {
                    // Opens the form's evolve view with the new rune, then plays the evolution
                    // animation and hides the rest of the form's UI, in that order.
                    kUIRuneManager.OpenInEvolve(newRUNE_INFO);
                    kUIRuneManager.SetRuneAnimation(Char_Define.eRuneAnimationType.EVOLUTION_3);
                    kUIRuneManager.SetActiveUI(false);
                }

                // The help page is closed on success whether or not the rune form was open.
                UIFormManager.Instance.CloseUIForm<UIHelpPage>("UIHelpPage");

                // Release comes after every call that reads newRUNE_INFO; moving it above them
                // would hand those calls an object the pool may give out again.
                Core.Memory.ObjectPools.Release(newRUNE_INFO);
            }
            else
            {
                if (kUIRuneManager != null)
                {
                    // The error text is looked up through the rune form, so when that form is not
                    // open a failure shows no notify at all.
                    string strMessage = kUIRuneManager.GetErrorNotify(kRuneEvolutionAck.i32Result);
                    UIFormManager.Instance.OpenNotify(strMessage, 2.5f);
                }
            }

            // Logged for both outcomes; on failure the new-rune fields are whatever the server
            // sent.
            Debug.Log("GS_RUNE_EVOLUTION_ACK Result : " + kRuneEvolutionAck.i32Result
                + " NewRuneUnqiue : " + kRuneEvolutionAck.i32NewRuneUnique
                + " NewRuneNum : " + kRuneEvolutionAck.i64AfterNewRuneNum);

            return iPacketSize;
        }

        /// <summary>
        /// Applies a rune sale reply: stores the new money and rune count, closes the sell dialog,
        /// refreshes the rune form, and shows how many runes were sold for how much gold.
        /// </summary>
        public static int GS_RUNE_SELL_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_RUNE_SELL_ACK kRuneSellAck = (GS_RUNE_SELL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RUNE_SELL_ACK));

            if (kRuneSellAck.i32Result == 0)
            {
                // 보유한 골드 증가량
                long lAddGold = 0;

                // Must run before SetMoney below, because after it Money() already equals
                // i64AfterMoney and the gain would read as zero. Example: holding 1000, reply says
                // 1300, so lAddGold is 300.
                lAddGold = kRuneSellAck.i64AfterMoney - User.Instance.Money();

                // 판매된 룬 개수
                long lSellNum = 0;

                // Likewise taken before DecRuneInveNum changes the stored count. Example: 5 held,
                // reply says 2 remain, so lSellNum is 3.
                lSellNum = User.Instance.RuneInventory.GetRuneInvenNum(kRuneSellAck.i32RuneUnique) - kRuneSellAck.i64AfterRuneNum;

                // 재화 세팅
                User.Instance.SetMoney(kRuneSellAck.i64AfterMoney);

                // 룬 판매 처리
                User.Instance.RuneInventory.DecRuneInveNum(kRuneSellAck.i32RuneUnique, kRuneSellAck.i64AfterRuneNum);

                // 룬 판매 팝업 해제
                UIFormManager.Instance.CloseUIForm<UIRune_Sell>("RuneSell_dlg");

                // 룬 관리창 업데이트
                UIRuneManager kRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");
                // The rune form may be closed; its inventory list is only rebuilt when it exists.
                if (kRuneManager != null)
                {
                    // Rebuilds the form's inventory view from the counts just stored.
                    kRuneManager.InitRuneInfoInInventory();
                }

                // 판매 안내 노티
                NrTableRune_Info kRuneInfo = TableRune_Info.Instance.GetRuneInfo(kRuneSellAck.i32RuneUnique);
                // With no table row for the unique, no notify is shown, though money and counts
                // are already updated.
                if (kRuneInfo != null)
                {
                    string strRuneName = TableText.Instance.GetText(kRuneInfo.strTextTypeName, kRuneInfo.strTextKeyName);
                    // The notify template is fetched by key and its @name@, @num@ and @gold@
                    // placeholders are filled in turn.
                    string strSellNotify = TableText.Instance.GetTextByNotify("56");

                    // A missing template skips the notify without affecting the sale state already
                    // applied.
                    if (strSellNotify != null)
                    {
                        strSellNotify = strSellNotify.Replace("@name@", strRuneName);
                        strSellNotify = strSellNotify.Replace("@num@", lSellNum.ToString());
                        strSellNotify = strSellNotify.Replace("@gold@", lAddGold.ToString());
                        UIFormManager.Instance.OpenNotify(strSellNotify, 2.5f);
                    }
                }
            }

            // Logged whatever the result; a failed reply changes no state above.
            Debug.Log("GS_RUNE_SELL_ACK Result : " + kRuneSellAck.i32Result
                + " RuneUnique : " + kRuneSellAck.i32RuneUnique
                +" AfterRuneNum : " + kRuneSellAck.i64AfterRuneNum
                +" AfterMoney : " + kRuneSellAck.i64AfterMoney);

            return iPacketSize;
        }

        /// <summary>
        /// Applies a reply to adding runes to the inventory, storing the server's resulting count
        /// and state attribute on success.
        /// </summary>
        public static int GS_RUNE_INVEN_ADD_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_RUNE_INVEN_ADD_ACK kRuneInvenAddack = (GS_RUNE_INVEN_ADD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RUNE_INVEN_ADD_ACK));

            // Runs before the result check, so it happens for failed replies as well as successful
            // ones.
            User.Instance.RuneInventory.InitReserveRuneInven((int)kRuneInvenAddack.i32RuneUnique);

            if (kRuneInvenAddack.i32Result == 0)
            {
                // The count stored is the server's after-value, not a local sum, so the client
                // matches the server even if earlier replies were missed.
                User.Instance.RuneInventory.AddRuneInveNum((int)kRuneInvenAddack.i32RuneUnique, kRuneInvenAddack.eRuneType, kRuneInvenAddack.i64AfterRuneNum, kRuneInvenAddack.i64StateAtb);
            }

            // Logging here is limited to editor builds; both branches write the same fields.
            if (TsPlatform.IsEditor == true)
            {
                if (kRuneInvenAddack.i32Result == 0)
                {
                    UnityEngine.Debug.Log("GS_RUNE_INVEN_ADD_ACK Result : " + kRuneInvenAddack.i32Result
                        + " RuneUnique : " + kRuneInvenAddack.i32RuneUnique
                        + " AddRuneNum : " + kRuneInvenAddack.i64AddRuneNum
                        + " AfterNum : " + kRuneInvenAddack.i64AfterRuneNum);
                }
                else
                {
                    UnityEngine.Debug.Log("GS_RUNE_INVEN_ADD_ACK Result : " + kRuneInvenAddack.i32Result
                        + " RuneUnique : " + kRuneInvenAddack.i32RuneUnique
                        + " AddRuneNum : " + kRuneInvenAddack.i64AddRuneNum
                        + " AfterNum : " + kRuneInvenAddack.i64AfterRuneNum);
                }
            }

            return iPacketSize;
        }

        /// <summary>
        /// Applies a reply to equipping or unequipping one rune. iEquip of 1 takes the equip path
        /// and any other value the unequip path. Both paths then close the cancel dialog, refresh
        /// the rune form and show a notify.
        /// </summary>
        public static int GS_RUNE_ONE_EQUIP_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_RUNE_ONE_EQUIP_ACK kRuneOneEquipAck = (GS_RUNE_ONE_EQUIP_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RUNE_ONE_EQUIP_ACK));

            // The rune form may be null; each use below is guarded, but inventory and equip state
            // are updated without it.
            UIRuneManager kUIRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");

            // Stays empty unless a branch below fills it; the notify at the end is opened with
            // whatever it holds.
            string notifyMessage = string.Empty;

            if (kRuneOneEquipAck.i32Result == 0)
            {
                Debug.Log("GS_RUNE_ONE_EQUIP_ACK Result : " + kRuneOneEquipAck.i32Result
                    + " SubResult:" + kRuneOneEquipAck.i32SubResult
                    + " Equip:" + kRuneOneEquipAck.iEquip
                    + " RuneUnique:" + kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique
                    + " AfterNum : " + kRuneOneEquipAck.i64AfterRuneNum);

                // Equip moves a rune out of the inventory count and into the equip info; the
                // unequip branch does the reverse.
                if (kRuneOneEquipAck.iEquip == 1)
                {
                    // 착용 처리
                    User.Instance.RuneInventory.DecRuneInveNum(kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique, kRuneOneEquipAck.i64AfterRuneNum, kRuneOneEquipAck.i64StateAtb);
                    // Records the equipped rune's info after the inventory count is lowered.
                    User.Instance.RuneInventory.AddRuneEquipInfo(kRuneOneEquipAck.RuneEquipInfo);

                    if (kUIRuneManager != null)
                    {
                        // Points the form's current selection at the rune just equipped.
                        kUIRuneManager.SetCurrentEquipedRune(kRuneOneEquipAck.RuneEquipInfo);
                    }

                    // 노티 문구 세팅
                    notifyMessage = TableText.Instance.GetTextByNotify("93");
                    // The rune table row is read for its text type and key so the rune's display
                    // name can replace @name@ in the template.
                    NrTableRune_Info kRuneInfo = TableRune_Info.Instance.GetRuneInfo(kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique);
                    string runeName = string.Empty;
                    runeName = TableText.Instance.GetText(kRuneInfo.strTextTypeName, kRuneInfo.strTextKeyName);
                    notifyMessage = notifyMessage.Replace("@name@", runeName);
                }
                else
                {
                    // 해제 처리
                    User.Instance.RuneInventory.AddRuneInveNum(kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique,
                        kRuneOneEquipAck.RuneEquipInfo.eRuneType,
                        kRuneOneEquipAck.i64AfterRuneNum,
                        kRuneOneEquipAck.i64StateAtb);

                    // Resets the equip slot described by RuneEquipInfo after the rune's count has
                    // been returned to the inventory.
                    User.Instance.RuneInventory.InitRuneEquipInfo(kRuneOneEquipAck.RuneEquipInfo);

                    // 노티 문구 세팅
                    notifyMessage = TableText.Instance.GetTextByNotify("94");
                    // Same name lookup as the equip branch, filling @name@ in the unequip
                    // template.
                    NrTableRune_Info kRuneInfo = TableRune_Info.Instance.GetRuneInfo(kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique);
                    string runeName = string.Empty;
                    runeName = TableText.Instance.GetText(kRuneInfo.strTextTypeName, kRuneInfo.strTextKeyName);
                    notifyMessage = notifyMessage.Replace("@name@", runeName);

                    // 골드 세팅
                    if (kRuneOneEquipAck.i64AfterMoney >= 0)
                    {
                        // A negative i64AfterMoney leaves money unchanged; zero or more is stored
                        // as the new amount.
                        User.Instance.SetMoney(kRuneOneEquipAck.i64AfterMoney);
                    }
                }

                // The cancel dialog is closed on every success, for both equip and unequip.
                UIFormManager.Instance.CloseUIForm<UIRune_EquipCancel>("RuneEquipCancel");

                if (kUIRuneManager != null)
                {
                    // Reopens the form's equip view and clears its pending-packet flag so another
                    // change can be sent.
                    kUIRuneManager.OpenInEquip();
                    // This flag is also cleared after the notify below, so it is reset on failure
                    // too.
                    kUIRuneManager.IsSendedChangeEquipPacket = false;
                }
            }
            else
            {
                // The failure log reads RuneEquipInfo the same way as the success log.
                Debug.Log("GS_RUNE_ONE_EQUIP_ACK Result : " + kRuneOneEquipAck.i32Result
                    + " SubResult:" + kRuneOneEquipAck.i32SubResult
                    + " Equip:" + kRuneOneEquipAck.iEquip
                    + " RuneUnique:" + kRuneOneEquipAck.RuneEquipInfo.i32RuneUnique
                    + " AfterNum : " + kRuneOneEquipAck.i64AfterRuneNum);

                if (kUIRuneManager != null)
                {
                    // Only filled when the form exists; without it the notify below gets an empty
                    // string.
                    notifyMessage = kUIRuneManager.GetErrorNotify(kRuneOneEquipAck.i32Result);
                }
            }

            // Called on every path, with the equip text, unequip text, error text, or empty
            // string.
            UIFormManager.Instance.OpenNotify(notifyMessage, 2.5f);

            if (kUIRuneManager != null)
            {
                // Clears the flag for every result, including failures that skipped the success
                // branch.
                kUIRuneManager.IsSendedChangeEquipPacket = false;
            }

            return iPacketSize;
        }
        /// <summary>
        /// Applies a reply that removes a state attribute from all runes in the inventory. Failures
        /// show the rune form's error text.
        /// </summary>
        public static int GS_RUNE_STATEATB_DEL_NEW_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_RUNE_STATEATB_DEL_NEW_ACK kRuneStateAtbDelNewAck = (GS_RUNE_STATEATB_DEL_NEW_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RUNE_STATEATB_DEL_NEW_ACK));

            // The rune form is only used for failure text, so a failure with the form closed shows
            // nothing.
            UIRuneManager kUIRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");

            string notifyMessage = string.Empty;

            if (kRuneStateAtbDelNewAck.i32Result == 0)
            {
                Debug.Log("GS_RUNE_STATEATB_DEL_NEW_ACK Result : " + kRuneStateAtbDelNewAck.i32Result
                    + " DelStateAtb:" + kRuneStateAtbDelNewAck.i64DelStateAtb);

                // The removal is applied to all runes in the inventory at once, with the value
                // sent by the server.
                User.Instance.RuneInventory.AllRuneDelStateAtb(kRuneStateAtbDelNewAck.i64DelStateAtb);
            }
            else
            {
                Debug.Log("GS_RUNE_STATEATB_DEL_NEW_ACK Result : " + kRuneStateAtbDelNewAck.i32Result
                    + " DelStateAtb:" + kRuneStateAtbDelNewAck.i64DelStateAtb);

                if (kUIRuneManager != null)
                {
                    notifyMessage = kUIRuneManager.GetErrorNotify(kRuneStateAtbDelNewAck.i32Result);
                }
            }

            // Success leaves notifyMessage empty, so this notify only appears for failures whose
            // error text is non-empty.
            if (notifyMessage != string.Empty)
            {
                UIFormManager.Instance.OpenNotify(notifyMessage, 2.5f);
            }

            return iPacketSize;
        }

        /// <summary>
        /// Applies a reply that stores one user sub-data value. For the rune page use it also
        /// rebuilds summoner skills from rune equipment and clears the team edit form's pending
        /// flag.
        /// </summary>
        public static int GS_USER_SUBDATA_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_USER_SUBDATA_SET_ACK kRuneUserSetRunePageAck = (GS_USER_SUBDATA_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_USER_SUBDATA_SET_ACK));

            if (kRuneUserSetRunePageAck.i32Result == 0)
            {
                // The packet's short type code is cast straight to the sub-data enum; the value is
                // stored before any use-specific work.
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kRuneUserSetRunePageAck.i16SubDataType, kRuneUserSetRunePageAck.i64SubDataValue);

                // Use values not listed in the switch fall through with only the store above done.
                switch (kRuneUserSetRunePageAck.eUserSubData_UseContents)
                {
                   // No extra work for this use; the stored sub-data value is the whole effect.
                   case Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS.eUSERSUBDATA_USECONTENTS_RUNESUMMONERATB:
                        break;
                    // The current rune page has changed, so summoner skills are recomputed from
                    // rune equipment after the sub-data is stored.
                    case Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS.eUSERSUBDATA_USECONTENTS_RUNEPAGE:
                        {
                            // 유져 서브데이터 룬정보 값 갱신
                            User.Instance.SetSummonerSkillByRuneEquipInfo();

                            // FindUIForm may return null when the team edit form is not open; then
                            // nothing else is done.
                            var teamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
                            if(teamEdit != null)
                            {
                                // Clearing this flag lets the team edit form send another page
                                // change.
                                teamEdit.SendChangeCurUseRunePage = false;
                            }
                        }
                        break;
                }
            }
            else
            {
                // On failure nothing is stored, but the same flag is still cleared so the team
                // edit form does not stay marked as waiting.
                switch (kRuneUserSetRunePageAck.eUserSubData_UseContents)
                {
                    case Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS.eUSERSUBDATA_USECONTENTS_RUNESUMMONERATB:
                        break;
                    case Teldetec.COMMON.COMMON_Type.eUSERSUBDATA_USECONTENTS.eUSERSUBDATA_USECONTENTS_RUNEPAGE:
                        {
                            // Same lookup as the success path; absent form means no action.
                            var teamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
                            if (teamEdit != null)
                            {
                                teamEdit.SendChangeCurUseRunePage = false;
                            }
                        }
                        break;
                }
            }

            return iPacketSize;
        }

        /// <summary>
        /// Acts on a GM command reply. The command text is converted to a string and matched
        /// exactly. On success, known commands toggle a local feature or dump send-packet counts,
        /// and every successful command shows a success notify.
        /// </summary>
        public static int GS_GMCOMMAND_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_GMCOMMAND_ACK GMCOMMAND_ACK = (GS_GMCOMMAND_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_GMCOMMAND_ACK));

            // Only exact matches of the whole string reach a case; any other text, such as one
            // with trailing arguments, skips the switch.
            string ss = TKString.NEWString(GMCOMMAND_ACK.strGMCommand);

            if (GMCOMMAND_ACK.bSuccess)
            {
                switch (ss)
                {
                     case "/high": //하이라이팅
                        // Toggles the flag first, then adds or removes highlighting based on the
                        // new value, so two successive commands return to the starting state.
                        MelreLix.HighlightingSystem.UseHighlightingSystem = !MelreLix.HighlightingSystem.UseHighlightingSystem;

                        if (MelreLix.HighlightingSystem.UseHighlightingSystem)
                            MelreLix.HighlightingSystem.AddHighlightingMobile(true);
                        else
                            MelreLix.HighlightingSystem.DelHighlightingMobile();
                        break;
                    case "/fps": //fps 보이기
                        // Flips the FPS display flag on User; nothing else is refreshed here.
                        User.Instance.ShowFPS = !User.Instance.ShowFPS;
                        break;
                    case "/showsendpacket":

	                    // Each of the three send-packet lists is reordered with its own
	                    // SortByCount comparison before its entries are logged, so the log follows
	                    // that order.
	                    SendLoginPacket.GetInstance().m_SendPacketInfo.Sort(SendLoginPacket.GetInstance().SortByCount);
						
						// Logs each entry's packet name and count; an empty list logs nothing but
						// the separator.
						for(int i = 0; i < SendLoginPacket.GetInstance().m_SendPacketInfo.Count; ++i)
						{ 
							UnityEngine.Debug.Log("SendLoginPacket : " + SendLoginPacket.GetInstance().m_SendPacketInfo[i].strPacket + " Count :" + SendLoginPacket.GetInstance().m_SendPacketInfo[i].i32Count );
						}
						
						UnityEngine.Debug.Log("-------------------------------------------------------");
	
	                    // Same sort-then-log pass for the general send-packet statistics.
	                    SendPacket.GetInstance().m_SendPacketInfo.Sort(SendPacket.GetInstance().SortByCount);
	
	
						for(int i = 0; i < SendPacket.GetInstance().m_SendPacketInfo.Count; ++i)
						{
							UnityEngine.Debug.Log("SendPacket : " + SendPacket.GetInstance().m_SendPacketInfo[i].strPacket + " Count :" + SendPacket.GetInstance().m_SendPacketInfo[i].i32Count );
						}
					
						UnityEngine.Debug.Log("-------------------------------------------------------");
	
	
	                    // Same pass for the battle send-packet statistics; this case ends without
	                    // a trailing separator.
	                    SendBattlePacket.GetInstance().m_SendPacketInfo.Sort(SendBattlePacket.GetInstance().SortByCount);
	                    for (int i = 0; i < SendBattlePacket.GetInstance().m_SendPacketInfo.Count; ++i)
	                    {
							UnityEngine.Debug.Log("SendBattlePacket : " + SendBattlePacket.GetInstance().m_SendPacketInfo[i].strPacket + " Count :" + SendBattlePacket.GetInstance().m_SendPacketInfo[i].i32Count );
	                    }
	                    break;
                }
                // Shown for every successful command, including ones no case matched.
                UIFormManager.Instance.OpenNotify(MelreLix.StringBuilder.StringFormat("GMCOMMAND SUCCESS {0}", new object[] {ss}));
            }
            else
            {
                switch (ss)
                {
                    // A failed /fps command shows nothing; every other failed command reaches the
                    // failure notify.
                    case "/fps":
                        break;
                    default:
                        // The failure notify carries a markup prefix before the text, unlike the
                        // success notify.
                        UIFormManager.Instance.OpenNotify(MelreLix.StringBuilder.StringFormat("[ff381d] GMCOMMAND FAIL {0}", new object[] { ss }));
                        break;
                }
            }

            return iPacketSize;
        }

        /// <summary>
        /// Replaces the shop list with the entries carried by the packet and returns the total
        /// bytes read.
        /// </summary>
        public static int GS_SHOP_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_SHOP_INFO_ACK GS_SHOP_INFO_ACK = (GS_SHOP_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize,typeof(GS_SHOP_INFO_ACK));
            // The old shop data is cleared before any entry is read, so even a packet with zero
            // entries leaves the list empty.
            ItemManager.Instance.ClearShopInfo();
            // iSubIndex starts at the header size and advances past each entry; iPacketSize is
            // reused as the out value for each entry.
            int iSubIndex = iPacketSize;
            for (int i = 0; i < GS_SHOP_INFO_ACK.subPacketCnt; ++i)
            {
                // Entries sit back to back after the header, each read at iIndex plus the bytes
                // consumed so far.
                Teldetec.COMMON.clSHOPDATA shopdata = (Teldetec.COMMON.clSHOPDATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iPacketSize, typeof(Teldetec.COMMON.clSHOPDATA));
                iSubIndex += iPacketSize;
                ItemManager.Instance.AddShopInfo(shopdata);

                if (TsPlatform.IsEditor == true)
                {
                    UnityEngine.Debug.Log("GS_SHOP_INFO_ACK i64ItemUnique : " + shopdata.i64ItemUnique);
                }
            }

            // Returns header plus all entries. Example: 8-byte header and three 20-byte entries
            // give 8, 28, 48, 68, so 68 is returned.
            return iSubIndex;
        }

        /// <summary>
        /// Replaces the hero unlock list with the packet's entries, opens the employ menu, and
        /// returns the total bytes read.
        /// </summary>
        public static int GS_HEROUNLOCK_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_HEROUNLOCK_INFO_ACK GS_HEROUNLOCK_INFO_ACK = (GS_HEROUNLOCK_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_HEROUNLOCK_INFO_ACK));
            // Cleared before reading, so a zero-count packet empties the stored list.
            foundation.NrTSingleton<UIHeroUnlockManager>.Instance.ClearHeroUnlockInfo();
            int iSubIndex = iPacketSize;
            for (int i = 0; i < GS_HEROUNLOCK_INFO_ACK.subPacketCnt; ++i)
            {
                // Read at the running offset, same layout as the shop list: header then
                // back-to-back entries.
                Teldetec.COMMON.clHEROUNLOCKDATA HEROUNLOCKDATA = (Teldetec.COMMON.clHEROUNLOCKDATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iPacketSize, typeof(Teldetec.COMMON.clHEROUNLOCKDATA));
                iSubIndex += iPacketSize;
                foundation.NrTSingleton<UIHeroUnlockManager>.Instance.AddHeroUnlockInfo(HEROUNLOCKDATA);

                if (TsPlatform.IsEditor == true)
                {
                    UnityEngine.Debug.Log("GS_HEROUNLOCK_INFO_ACK i16UnlockUnique : " + HEROUNLOCKDATA.i16UnlockUnique);
                }
            }

            // Opened only after all entries are stored, so the menu is built from the complete
            // list.
            foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenEmployMenu();
            return iSubIndex;
        }

        /// <summary>
        /// Reports each open-schedule entry as a normal chat line under the user's own name and
        /// returns header plus entry bytes. No stored data is cleared or kept here.
        /// </summary>
        public static int GS_OPENSCHEDULE_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_OPENSCHEDULE_INFO_ACK GS_OPENSCHEDULE_INFO_ACK = (GS_OPENSCHEDULE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_OPENSCHEDULE_INFO_ACK));

            int iSubIndex = iPacketSize;
            string Text = string.Empty;
            // Reassigned for every entry from bOpen, so the initial value never carries over.
            string Open = "Open";
            for (int i = 0; i < GS_OPENSCHEDULE_INFO_ACK.subPacketCnt; ++i)
            {
                Teldetec.COMMON.clOPENSCHEDULEDATA data = (Teldetec.COMMON.clOPENSCHEDULEDATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iPacketSize, typeof(Teldetec.COMMON.clOPENSCHEDULEDATA));
                iSubIndex += iPacketSize;
                if (data.bOpen == true)
                {
                    Open = "Open";
                }
                else
                {
                    Open = "Close";
                }
                // The two 64-bit values are treated as DateTime ticks; ToString formats them with
                // the current culture.
                DateTime StartDE = new DateTime(data.i64StartTimeTicks);
                DateTime EndDE = new DateTime(data.i64EndTimeTicks);
                // Each line holds the index, schedule type, unique, start and end times, and the
                // open or closed word.
                Text = string.Format("{0} {1} {2} StartTime {3} EndTime {4} {5}", data.i16OpenIndex, data.eOpenScheduleType, data.i64Unique, StartDE.ToString(), EndDE.ToString(), Open);

                // One chat line is added per entry, so a count of N adds N lines.
                User.Instance.AddChattingData(Define.eChat_Type.eNOMAL_CHAT, User.Instance.Name, Text, UIChattingBox.eSYSTEM_CHAT_TYPE.NONE);

            }

            if (TsPlatform.IsEditor == true)
            {
                UnityEngine.Debug.Log("GS_OPENSCHEDULE_INFO_ACK Count : " + GS_OPENSCHEDULE_INFO_ACK.subPacketCnt);
            }

            // Same offset rule as the shop list: header size plus the size of every entry read.
            return iSubIndex;
        }

		
		/// <summary>
		/// Applies a reply to adding a rune page. On success it charges each cost the server
		/// reports, stores the new page count sub-data, notifies the new maximum, and refreshes the
		/// form's page count. On failure it shows error text only when the form is open.
		/// </summary>
		public static int GS_ADD_RUNE_PAGE_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_ADD_RUNE_PAGE_ACK kAddRunePageAck = (GS_ADD_RUNE_PAGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_ADD_RUNE_PAGE_ACK));

            UIRuneManager kUIRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");

            if (kAddRunePageAck.i32Result == 0)
            {
                // 페이지 등록 비용 - 아이템
                if (kAddRunePageAck.i64NeedItemNum > 0)
                {
                    // The item count is set to the server's after-value at the given position type
                    // and slot, only when an item cost was needed.
                    User.Instance.ItemInventory.SetItemNum(kAddRunePageAck.i64ItemID, (Teldetec.COMMON.eITEM_POSTYPE)kAddRunePageAck.i16ItemPosType, kAddRunePageAck.i16InvIndex, kAddRunePageAck.i64AfterItemNum);
                }

                // 페이지 등록 비용 - 골드
                if (kAddRunePageAck.i64NeedMoney > 0)
                {
                    // Money and hearts are each set only when their need value is above zero, so a
                    // zero cost leaves that currency untouched.
                    User.Instance.SetMoney(kAddRunePageAck.i64AfterMoney);
                }

                // 페이지 등록 비용 - 하트
                if (kAddRunePageAck.i64NeedHearts > 0)
                {
                    User.Instance.SetHearts(kAddRunePageAck.i64AfterHearts);
                }

                // 갱신된 룬페이지 개수 유저 서브데이터로 세팅
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kAddRunePageAck.i16UserSubDataType, kAddRunePageAck.i64UserSubDataValue);

                // Read after the sub-data update above, so it is taken once the new page count is
                // stored.
                short maxPageCount = User.Instance.GetMaxRunePageCount();

                string message = string.Empty;
                // The template fetched by key is handed with the parameter name "num" and
                // maxPageCount; the filled text is written back into message through ref.
                TextParser.Instance.ReplaceParam(ref message, new object[]{
                                        TableText.Instance.GetTextByNotify("81"),
                                        "num",
                                        maxPageCount});

                UIFormManager.Instance.OpenNotify(message, 2.5f);

                // 페이지 등록 비용 UI 변경될 수 있도록 함수 호출
                if (kUIRuneManager != null)
                {
                    // Lets the form redraw the page count and its add cost, which may change with
                    // the new count.
                    kUIRuneManager.InitRunePageCount();
                }
            }
            else
            {
                if (kUIRuneManager != null)
                {
                    // The error notify needs the form; with it closed a failure is silent apart
                    // from the log.
                    string strMessage = kUIRuneManager.GetErrorNotify(kAddRunePageAck.i32Result);
                    UIFormManager.Instance.OpenNotify(strMessage, 2.5f);
                }
            }

            if (kAddRunePageAck.i32Result == 0)
            {
                // Both branches log the same fields.
                Debug.Log("GS_ADD_RUNE_PAGE_ACK Result:" +kAddRunePageAck.i32Result
                    +" AddPageIndex:"+kAddRunePageAck.i16AddPageIndex);
            }
            else
            {
                Debug.Log("GS_ADD_RUNE_PAGE_ACK Result:" + kAddRunePageAck.i32Result
                    + " AddPageIndex:" + kAddRunePageAck.i16AddPageIndex);
            }

            return iPacketSize;
        }         

        /// <summary>
        /// On success, removes one completed-dungeon record by the index in the reply's data;
        /// failures change nothing.
        /// </summary>
        public static int GS_COMPLETEDUNGEON_DEL_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_COMPLETEDUNGEON_DEL_ACK GS_COMPLETEDUNGEON_DEL_ACK = (GS_COMPLETEDUNGEON_DEL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_COMPLETEDUNGEON_DEL_ACK));

            if (GS_COMPLETEDUNGEON_DEL_ACK.i32Result == 0)
            {
                User.Instance.DelCompleteDungeon(GS_COMPLETEDUNGEON_DEL_ACK.data.i16Index);
            }

            return iPacketSize;
        }

        /// <summary>
        /// On success, sets the item at the reply's position type and slot to the server's
        /// remaining count; the result is logged either way.
        /// </summary>
        public static int GS_DEL_ITEM_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_DEL_ITEM_ACK GS_DEL_ITEM_ACK = (GS_DEL_ITEM_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEL_ITEM_ACK));

            if (GS_DEL_ITEM_ACK.i32Result == 0)
            {
                // The server's after-value is stored rather than subtracting locally, so the slot
                // ends at exactly the server's count.
                User.Instance.ItemInventory.SetItemNum(GS_DEL_ITEM_ACK.i64ItemID, (Teldetec.COMMON.eITEM_POSTYPE)GS_DEL_ITEM_ACK.i16PosType, GS_DEL_ITEM_ACK.i16ItemPos, GS_DEL_ITEM_ACK.i64AfterItemNum);
            }

            if (GS_DEL_ITEM_ACK.i32Result == 0)
            {
                Debug.Log("GS_DEL_ITEM_ACK Result:" + GS_DEL_ITEM_ACK.i32Result
                    + " ItemUnique:" + GS_DEL_ITEM_ACK.i32ItemUnique
                    + " AfterItemNum:" + GS_DEL_ITEM_ACK.i64AfterItemNum);
            }
            else
            {
                Debug.Log("GS_DEL_ITEM_ACK Result:" + GS_DEL_ITEM_ACK.i32Result
                    + " ItemUnique:" + GS_DEL_ITEM_ACK.i32ItemUnique
                    + " AfterItemNum:" + GS_DEL_ITEM_ACK.i64AfterItemNum);
            }

            return iPacketSize;
        }

        /// <summary>
        /// On success, resets the item inventory tab; failures only log.
        /// </summary>
        public static int GS_DEL_ITEM_ALL_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_DEL_ITEM_ALL_ACK GS_DEL_ITEM_ALL_ACK = (GS_DEL_ITEM_ALL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEL_ITEM_ALL_ACK));

            if (GS_DEL_ITEM_ALL_ACK.i32Result == 0)
            {
                User.Instance.ItemInventory.InitInvenTap();
            }

            if (GS_DEL_ITEM_ALL_ACK.i32Result == 0)
            {
                Debug.Log("GS_DEL_ITEM_ALL_ACK Result:" + GS_DEL_ITEM_ALL_ACK.i32Result);
            }
            else
            {
                Debug.Log("GS_DEL_ITEM_ALL_ACK Result:" + GS_DEL_ITEM_ALL_ACK.i32Result);
            }

            return iPacketSize;
        }

        /// <summary>
        /// On success, sets a rune's count to the server's remaining value. The rune form's equip
        /// view is refreshed if visible, whatever the result.
        /// </summary>
        public static int GS_DEL_RUNE_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_DEL_RUNE_ACK GS_DEL_RUNE_ACK = (GS_DEL_RUNE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEL_RUNE_ACK));

            if (GS_DEL_RUNE_ACK.i32Result == 0)
            {
                // The unique is cast to int before the count update; the stored count becomes
                // i64AfterRuneNum.
                User.Instance.RuneInventory.DecRuneInveNum((int)GS_DEL_RUNE_ACK.i32RuneUnique, GS_DEL_RUNE_ACK.i64AfterRuneNum);
            }

            UIRuneManager kRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");
            // The refresh runs only when the form exists and is visible, and runs even after a
            // failed reply.
            if (kRuneManager != null && kRuneManager.Visible == true)
            {
                kRuneManager.OpenInEquip();
            }

            if (GS_DEL_RUNE_ACK.i32Result == 0)
            {
                Debug.Log("GS_DEL_RUNE_ACK Result:" + GS_DEL_RUNE_ACK.i32Result
                    + " RuneUnique:" + GS_DEL_RUNE_ACK.i32RuneUnique
                    + " AfterRuneNum:" + GS_DEL_RUNE_ACK.i64AfterRuneNum);
            }
            else
            {
                Debug.Log("GS_DEL_RUNE_ACK Result:" + GS_DEL_RUNE_ACK.i32Result
                    + " RuneUnique:" + GS_DEL_RUNE_ACK.i32RuneUnique
                    + " AfterRuneNum:" + GS_DEL_RUNE_ACK.i64AfterRuneNum);
            }

            return iPacketSize;
        }

        /// <summary>
        /// On success, clears the whole rune inventory. The form's inventory view is rebuilt if
        /// visible, whatever the result.
        /// </summary>
        public static int GS_DEL_RUNE_ALL_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_DEL_RUNE_ALL_ACK GS_DEL_RUNE_ALL_ACK = (GS_DEL_RUNE_ALL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEL_RUNE_ALL_ACK));

            if (GS_DEL_RUNE_ALL_ACK.i32Result == 0)
            {
                // Clears every stored rune entry; failures leave the inventory as it was.
                User.Instance.RuneInventory.ClearRuneInvenInfo();
            }

            UIRuneManager kRuneManager = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg");
            if (kRuneManager != null && kRuneManager.Visible == true)
            {
                // Rebuilt after the clear so the visible list matches the now-empty inventory.
                kRuneManager.InitRuneInfoInInventory();
            }

            if (GS_DEL_RUNE_ALL_ACK.i32Result == 0)
            {
                Debug.Log("GS_DEL_RUNE_ALL_ACK Result:" + GS_DEL_RUNE_ALL_ACK.i32Result);
            }
            else
            {
                Debug.Log("GS_DEL_RUNE_ALL_ACK Result:" + GS_DEL_RUNE_ALL_ACK.i32Result);
            }

            return iPacketSize;
        }

        /// <summary>
        /// Applies a reply to adding action power. It stores the new action power and any spent
        /// hearts or money, then shows a notify naming the item used when its info is found.
        /// Failures are only logged.
        /// </summary>
        public static int GS_ACTIONPOWER_ADD_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            GS_ACTIONPOWER_ADD_ACK GS_ACTIONPOWER_ADD_ACK = (GS_ACTIONPOWER_ADD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_ACTIONPOWER_ADD_ACK));

            if (GS_ACTIONPOWER_ADD_ACK.i32Result == 0)
            {
                // Hearts and money are each stored only when the matching Dec value is above zero;
                // action power is stored on every success.
                if (GS_ACTIONPOWER_ADD_ACK.i64DecHearts > 0)
                {
                    User.Instance.SetHearts(GS_ACTIONPOWER_ADD_ACK.i64AfterHearts);
                }
                User.Instance.SetActionPower(GS_ACTIONPOWER_ADD_ACK._ActionPower);

                if (GS_ACTIONPOWER_ADD_ACK.i64DecMoney > 0)
                {
                    User.Instance.SetMoney(GS_ACTIONPOWER_ADD_ACK.i64AfterMoney);
                }

                // The item unique is looked up in the item table; a missing entry skips the notify
                // but not the state updates above.
                Teldetec.COMMON.ITEM_INFO kITEM_INFO = ItemManager.Instance.GetItemInfo((int)GS_ACTIONPOWER_ADD_ACK.i32ItemUnique);

                if (kITEM_INFO != null)
                {
                    // The notify template's @item@ placeholder is replaced with the item's name.
                    string notifyMessage = TableText.Instance.GetTextByNotify("191");
                    notifyMessage = notifyMessage.Replace("@item@", kITEM_INFO.strName);
                    UIFormManager.Instance.OpenNotify(notifyMessage, 2.5f);
                }
            }

            if (GS_ACTIONPOWER_ADD_ACK.i32Result == 0)
            {
            }
            else
            {
                // The action power type byte is cast to its enum so the log shows the type name
                // rather than a number.
                Debug.Log("GS_ACTIONPOWER_ADD_ACK Result:" + GS_ACTIONPOWER_ADD_ACK.i32Result
                    + " DecHearts:" + GS_ACTIONPOWER_ADD_ACK.i64DecHearts
                    + " AfterHearts:" + GS_ACTIONPOWER_ADD_ACK.i64AfterHearts
                    + " AddActionPower:" + GS_ACTIONPOWER_ADD_ACK._ActionPower.i32ActionPower
                    + " ActionPowerType:" + (eACTIONPOWER_TYPE)GS_ACTIONPOWER_ADD_ACK._ActionPower.byActionPowerType);
            }



            // Returns the size reported by DeserializePacket for this packet.
            return iPacketSize;
        }
	}
}
