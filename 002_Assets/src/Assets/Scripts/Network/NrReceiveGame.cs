/*
 * Handles server game replies and notifications. Each static method takes the received buffer and
 * start index, deserializes one packet type through ReceivePakcet.DeserializePacket, and returns
 * the size that call reports. Most handlers check i32Result against eRESULT.R_OK, then update the
 * User singleton's state. They also refresh any open UI form found by name through UIFormManager.
 * Failures are logged, and some failure codes also show a notice. The handlers do not call each
 * other; the expedition handlers are linked only through User.Instance.m_ExpeditionInfo,
 * m_ExpeditionData and m_ExpeditionData_Now, which the info reply fills and the start and complete
 * replies then change.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MelreLix;
using Core;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using foundation;

namespace PROTOCOL
{
	/// <summary>
    /// 수신받을 게정 관련 COMMAND ID
    /// </summary>
	internal partial class NrReceiveGame : BaseReceive
	{
        /// <summary>
        /// Handles the battle revive reply. On success it charges the consumed item and restores
        /// every Ally1 actor's HP, live flag, state, unbeatable time and cooldowns. It moves actors
        /// the local player does not own, then restarts the battle and refreshes the battle UI. On
        /// failure it reopens the finish UI.
        /// </summary>
        public static int GS_BATTLE_REVIVE_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            // DeserializePacket writes the consumed size into nWriteSize through its out
            // parameter, and every handler here returns that value to its caller.
            GAME.GS_BATTLE_REVIVE_ACK sPacket = (GAME.GS_BATTLE_REVIVE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_BATTLE_REVIVE_ACK));

            // The retry popup is closed before the result is checked, so it disappears on both
            // success and failure.
            UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry");
            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                // 부활에 소모한 수량 갱신
                User.Instance.SetItemAddDec(sPacket._NeedItem, true);

                // If the actor list is null, the handler logs and returns early, so the battle is
                // not restarted and the UI is not reset.
                List<Actor> refActors = ActorManager.Instance.GetActorList(eAllyType.eAllyType_Ally1);
                if (refActors != null)
                {
                    Actor refActor;
                    // vecPrePos only changes when the loop reaches a fighting character owned by
                    // the local player, so actors earlier in the list than that character still
                    // see Vector3.zero.
                    Vector3 vecPrePos = Vector3.zero;       // 이전 Actor의 Pos, 플레이어 Actor의 위치는 변경되지 않는다.
                    for (int i = 0; i < refActors.Count; ++i)
                    {
                        refActor = refActors[i];

                        // 전체 캐릭터 
                        refActor.PlayData.CreateHpAndName(refActor.Root3DGameObject.transform, refActor.UserID, false, refActor.PlayData.BattleSlot, false);
                        // Refills HP to MAX_HP before the actor is flagged alive and put back into
                        // its stay state.
                        refActor.PlayData.SetHP(refActor.PlayData.MAX_HP, HitType.ATTACK);                      // HP 초기화
                        refActor.MonoSpuSingle.SetLiveOrDie(true);                                              // 살아 있도록 한다.
                        refActor.MonoSpuSingle.ChangeState(refActor.MonoSpuSingle.spuStay);                     // 초기화

                        // 무적 타임 적용.
                        refActor.PlayData.SetUnbeatable(3.0f);
                        refActor.SkillMgr.CoolTimeCharge_AllSkill();            // 쿨타임 충전
                        // Clears the death-action flag so the revived actor no longer counts as
                        // having finished dying.
                        refActor.m_isDieActionEnd = false;

                        // IsMyChar decides ownership from the user IDs, room type and battle slot.
                        // Actors owned by the local player keep their position; every other actor
                        // is moved to an entry position.
                        if (COMMON_Type.IsMyChar(User.Instance.UserID, refActor.UserID, User.Instance.eRoomType, refActor.PlayData.BattleSlot))
                        {
                            // 플레이하는 캐릭터의 icon정보를 셋팅
                            if (refActor.PlayData.IsFighting)                 // 출전중인 캐릭터
                            {
                                vecPrePos = refActor.Position;
                                ActorManager.Instance.GetUICharacters.SetCharInfo_main(refActor.CharUnique, refActor.PlayData.Kind, refActor.PlayData.GetUIHpAmount());

                                SFXEffect.BaseData Base = EffectUtility.MakeEffectBaseData(refActor.Position, "FX_HERO_TAG");
                                EffectManager.Instance.CreateEffect(Base, new SFXEffect.CallBack(EffectUtility.OnCallbak));
                            }
                            else
                            {
                                ActorManager.Instance.GetUICharacters.SetCharInfo_sub(refActor.CharUnique, refActor.PlayData.Kind, refActor.PlayData.GetUIHpAmount());
                            }
                        }
                        else
                        {
                            // The entry point is picked from the grid cell under vecPrePos, with
                            // the loop index as the slot. For example, with the player's fighting
                            // character at list index 0 and an ally at index 2, the ally gets the
                            // entry position for that character's cell and slot 2.
                            int idx = Core.NavMeshPlus.NavGridMain.GetIndexByWorldPos(vecPrePos);
                            Vector3 vecStart = Battle.Instance.GetEntryPosition(idx, i, false);

                            // 위치는 스타트 포지션
                            refActor.Position = (vecStart == Vector3.zero) ? vecPrePos : vecStart;
                            // The nav grid agent is warped only when both agents exist and the
                            // NavMeshAgent is enabled; otherwise only Position is set.
                            if ((refActor.navMeshAgent != null) && (refActor.navMeshAgent.enabled == true) && (refActor.navGridAgent != null))
                            {
                                refActor.navGridAgent.Warp(refActor.Position);
                            }

                            SFXEffect.BaseData Base = EffectUtility.MakeEffectBaseData(refActor.Position, "FX_HERO_TAG");
                            EffectManager.Instance.CreateEffect(Base, new SFXEffect.CallBack(EffectUtility.OnCallbak));
                        }
                    }

                    // 부활시 UIBattle_Main.SkillParty_List 갱신 처리 잘못됨 수정
                    ActorManager.Instance.GetUIBattle_Main.FullComboSkillGauge();

                    ActorManager.Instance.GetUICharacters.SetRevival();             // 부활
                    
                    // Turns the grayscale screen effect back off.
                    ShaderUtility.EnabledGrayScale(false);

                    // UI관련 처리를 진행한다.
                    UIBattle.Instance.IsBattleFinish = false;
                    // IsBattleFinish is cleared before the restart, then the battle UI is set to
                    // its revived state.
                    Battle.Instance.ReStartBatte();
                    UIBattle.Instance.SetRevive();

                    // The timer is shown for scenario battles and for maze battles with a
                    // time-attack clear condition. ShowTimer is only ever called with true, so
                    // other battle types leave the timer as it was.
                    bool IsShowTime = false;

                    if (User.Instance.IsBattletypeScenario())
                        IsShowTime = true;

                    if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE) == true
                        && Battle.Instance.MazeBattleInfo.eClearCondition == Teldetec.COMMON.eCLEARCONDITION.TIMEATTACK)
                        IsShowTime = true;

                    // 시간표시
                    if ( IsShowTime )
                        ActorManager.Instance.GetUIBattle_Main.ShowTimer(IsShowTime);

                }
                else
                {
                    Debug.Log("GS_BATTLE_REVIVE_ACK - Ally1 Actors is null");
                    return nWriteSize;
                }
            }
            else
            {
                // Logs the result and sub-result; the finish UI is opened again so the player can
                // leave the battle.
                Debug.Log("GS_BATTLE_REVIVE_ACK Result " + (eRESULT)sPacket.i32Result + " SubResult:" + sPacket.i32SubResult);

                UIBattle.Instance.OpenFinishUI();
            }

            return nWriteSize;
        }

        /// <summary>
        /// Stores the server-pushed master level on User; this notification carries no result code
        /// to check.
        /// </summary>
        public static int GS_MASTER_LEVEL_NFY(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_MASTER_LEVEL_NFY sPacket = (GAME.GS_MASTER_LEVEL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_MASTER_LEVEL_NFY));
            User.Instance.MASTER_LEVEL = sPacket.Master_Level;
            return nWriteSize;
        }

        /// <summary>
        /// Handles the attendance reward reply. On success it records the attendance and refreshes
        /// the form that matches the attendance type. It applies up to 20 reward items, then picks
        /// a message from whether any reward went to mail and from the table reward item's
        /// attributes. R_FAIL_ATTENDANCE_REWARD shows a notice and re-enables the form's button;
        /// any other result closes the form.
        /// </summary>
        public static int GS_ATTENDANCE_REWARD_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_ATTENDANCE_REWARD_ACK sPacket = (GAME.GS_ATTENDANCE_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_ATTENDANCE_REWARD_ACK));

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.AddAttendanceData(sPacket._AttendanceData);
                // byType picks which attendance form to refresh; types not listed refresh no form.
                switch ((eATTENDANCE_TYPE)sPacket._AttendanceData.byType)
                {
                    case eATTENDANCE_TYPE.EVENT:
                        {
                            UIAttendance uiAttendance = UIFormManager.Instance.FindUIForm<UIAttendance>("Attendance_Reward_02");
                            if (uiAttendance != null)
                                uiAttendance.SetReward();
                        }
                        break;
                    case eATTENDANCE_TYPE.TOWER_BUY:
                    // TOWER_BUY and MARBLE_GAME_BUY share one form, which is given the attendance
                    // day.
                    case eATTENDANCE_TYPE.MARBLE_GAME_BUY: // 마블 게임 출석 타입 추가
                        {
                            UIAttendanceReward uiAttendance = UIFormManager.Instance.FindUIForm<UIAttendanceReward>("Attendance_Reward");
                            if (uiAttendance != null)
                                uiAttendance.SetReward(sPacket._AttendanceData.byDay);
                        }
                        break;
                }
                bool isSend = false;
                // itemArten uses the same slot indexes as _RewardItem, and only slots whose item
                // was applied are filled.
                ITEM[] itemArten = new ITEM[20];
                // Ends as the last applied slot, or -1 if none was applied. For example, if slots
                // 0 and 3 are applied, search_ofs is 3.
                int search_ofs = -1;

                long lOfsCount = 0;
                long lOldCount = 0;
                // The fixed count of 20 matches itemArten's size; a slot whose item unique is 0 or
                // less is empty and skipped.
                for (int i = 0; i < 20; i++)
                {
                    if (sPacket._RewardItem[i].clItem.i32ItemUnique > 0)
                    {
                        // SetItemAddDec returns lOfsCount and lOldCount by ref, and the slot is
                        // recorded only when it returns true.
                        if (User.Instance.SetItemAddDec(sPacket._RewardItem[i], ref lOfsCount, ref lOldCount) == true)
                        {

                            search_ofs = i;
                            itemArten[i] = sPacket._RewardItem[i].clItem;
                            // The recorded item's count is replaced by the lOldCount returned from
                            // SetItemAddDec.
                            itemArten[i].i64ItemNum = lOldCount;



                            // A positive i16MailType marks the reward as sent to mail; one such
                            // slot is enough to set isSend.
                            if (sPacket._RewardItem[i].i16MailType > 0)
                            {
                                isSend = true;
                            }
                        }     
                    }
                }

                // The reward table is looked up by attendance index and day to find the reward
                // item. itemInfo stays null when no table entry exists.
                ATTENDANCE_REWARD_INFO modeInfo = User.Instance.GetAttendance_Reward(sPacket._AttendanceData.i16AttendanceIndex, sPacket._AttendanceData.byDay);
                ITEM_INFO itemInfo = null;
                if (modeInfo != null)
                {
                    itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(modeInfo.i32RewardItemUnique);
                }
                // When nothing went to mail, a NOT_COLUMN_DRAW item with an applied slot opens the
                // pack popup with the last applied item, and other items get a plain notice.
                // Nothing is shown when itemInfo is null.
                if (isSend == false)
                {
                    if (itemInfo != null)
                    {
                        if (itemInfo.IsItemAtb((long)eITEM_ATB.NOT_COLUMN_DRAW) == true && search_ofs >= 0)
                        {     // 뽑기 연출이 안나오도록 처리
                            string strText = string.Empty;           // 일단 메세지 받아 오기
                            if (isSend == true)
                            {   // 조각 받을 때 기간 만료 아이템 메시지로 띄우도록.
                                strText = NrTSingleton<TableText>.Instance.GetTextByNotify("227");
                            }
                            else
                            {
                                strText = NrTSingleton<TableText>.Instance.GetTextByNotify("229");
                            }
                            // Passes the table item info and the item recorded at search_ofs,
                            // together with the chosen message.
                            User.Instance.ShowPackItemRandom(itemInfo, itemArten[search_ofs], isSend, true, strText);
                        }
                        else
                        {
                            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("229"));//출석체크 보상 완료
                        }
                    }
                }
                else
                {
                    // On the mail path, the notice key depends on the reward item's
                    // NOT_COLUMN_DRAW attribute.
                    if (itemInfo.IsItemAtb((long)eITEM_ATB.NOT_COLUMN_DRAW) == true)
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("221"));//보관함으로보냄
                    }
                    else
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("227"));//보관함으로보냄
                    }
                }
                
                
            }
            else if (sPacket.i32Result == (int)eRESULT.R_FAIL_ATTENDANCE_REWARD)
            {
                // Sub-result 25 has its own message and every other sub-result uses the general
                // failure message; both stay up for 2.5f.
                switch (sPacket.i32SubResult)
                {
                    case 25 : //ProtocolManager.cs 의 enum eERROR 를 찾아보시오.!!!!
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("274"), 2.5f);
                        break;
                    default:
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("228"), 2.5f);//출석체크 보상 실패
                        break;
                }

                UIAttendance uiAttendance = UIFormManager.Instance.FindUIForm<UIAttendance>("Attendance_Reward_02");
                if (uiAttendance != null)
                {
                    // Re-enables the attendance form's button after the failure.
                    uiAttendance.SetButtonEnable(true);
                }
            }
            else
            {
                Debug.Log("GS_ATTENDANCE_REWARD_ACK Result " + (eRESULT)sPacket.i32Result + " SubResult:" + sPacket.i32SubResult + " AttendanceType:"
                       + (eATTENDANCE_TYPE)sPacket._AttendanceData.byType);

                // For unexpected results the form is closed instead of re-enabled.
                UIFormManager.Instance.CloseUIForm<UIAttendance>("Attendance_Reward_02");
            }

            return nWriteSize;
        }

        /// <summary>
        /// Handles the leader weapon change reply. On success it updates the leader hero's kind,
        /// fight power, skill level and potential. It charges the required item, applies action
        /// power when present and updates the constellation. It then closes the popup, shows a
        /// message, resolves the new weapon path and refreshes the team editor if it is active.
        /// </summary>
        public static int GS_LEADER_WEAPON_TYPE_CHANGE_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_LEADER_WEAPON_TYPE_CHANGE_ACK sPacket = (GAME.GS_LEADER_WEAPON_TYPE_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_LEADER_WEAPON_TYPE_CHANGE_ACK));

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                clHeroInfo heroInfo = User.Instance.GetLeaderHeroInfo();
                // If there is no leader hero info, the field updates are skipped but the rest of
                // the success path still runs.
                if (heroInfo != null)
                {
                    heroInfo.Kind = sPacket.i32CharKind;
                    heroInfo.i32FightPower = sPacket.i32FightPower;
                    heroInfo.i64SkillLevel = sPacket.i64SkillLevel;
                    heroInfo.i32Potential = sPacket.i32Potential;    // 히어로 잠재력 수치 갱신
                }            

                User.Instance.SetItemAddDec(sPacket._NeedItem, true);
                // A byActionPowerType of 0 means the packet carries no action power change, so the
                // stored value is left alone.
                if (sPacket._ActionPower.byActionPowerType > 0)
                {
                    User.Instance.SetActionPower(sPacket._ActionPower);
                }

                // 히어로 잠재력 정보 갱신
                User.Instance.HerosInvetory.ChangeHeroConstellation(sPacket._HeroConstellation);

                UILeaderWeaponTypeChange uiLeaderWeaponTypeChange = UIFormManager.Instance.FindUIForm<UILeaderWeaponTypeChange>("Popup_HeroChangeWeapon");
                if (uiLeaderWeaponTypeChange != null)
                {
                    // The popup's button is re-enabled before the popup is closed.
                    uiLeaderWeaponTypeChange.SetButtonEnable(true);
                    uiLeaderWeaponTypeChange.Close();
                }

                UIFormManager.Instance.OpenMsgBox(
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1861"),    // 무기 변경
                    NrTSingleton<TableText>.Instance.GetTextByInterface("1865"),    // 무기 변경 성공!
                    null);

                // The new kind's character attribute keys the default shape table, and the kind's
                // weapon type indexes its WeaponPath array. For example, a weapon type with value
                // 2 reads WeaponPath[2].
                long lkind = NrTSingleton<TableCharInfo>.Instance.Get(sPacket.i32CharKind).i64CharAtb;
                NrTableHero_Default_Shape nrTableHero_Default_Shape = NrTSingleton<TableHero_Default_Shape>.Instance.Get(lkind);

                eWEAPON_TYPE eWeaponType = NrTSingleton<TableCharInfo>.Instance.Get(sPacket.i32CharKind).eWeaponType;
                string strPath = nrTableHero_Default_Shape.WeaponPath[(int)eWeaponType];

                // The hero management manager is given both the new kind and the resolved weapon
                // path.
                NrTSingleton<UIHeroManagement_Manager>.Instance.SetHeroInfoChange_CharKind(sPacket.i32CharKind, strPath);


                UIBattleTeamEdit2 uibattleTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                // The team editor is refreshed only when it exists and is active in the hierarchy.
                if (uibattleTeamEdit != null && uibattleTeamEdit.gameObject.activeInHierarchy == true)
                {
                    uibattleTeamEdit.OpenMyTeam();
                }
            }
            else
            {
                // The log includes the requested kind and fight power, which helps trace rejected
                // changes.
                Debug.Log("GS_LEADER_WEAPON_TYPE_CHANGE_ACK Result : " + (eRESULT)sPacket.i32Result + " SubResult:" + sPacket.i32SubResult
                        + " :" + sPacket.i32CharKind + " : " + sPacket.i32FightPower);
            }

            return nWriteSize;
        }

        /// <summary>
        /// Handles the logout reply without checking a result code: user data is reset, then the UI
        /// logs out.
        /// </summary>
        public static int GS_LOGOUT_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_LOGOUT_ACK sPacket = (GAME.GS_LOGOUT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_LOGOUT_ACK));

            // User data is cleared before YUI.Logout runs, so the logout flow sees a reset user.
            User.Instance.UserInit();

            if(TsPlatform.IsEditor)
            {
                Debug.Log("GS_LOGOUT_ACK : ");
            }


            YUI.Instance.Logout();

            return nWriteSize;
        }

        /// <summary>
        /// Hands the whole table packet to User and logs how long that took in real time, along
        /// with the packet size.
        /// </summary>
        public static int GS_TABLE_DATA_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_TABLE_DATA_ACK sPacket = (GAME.GS_TABLE_DATA_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_TABLE_DATA_ACK));

            float ProcTime = Time.realtimeSinceStartup;
            User.Instance.SetTableData(sPacket);
            Debug.Log("GS_TABLE_DATA_ACK LoadTime : " + (Time.realtimeSinceStartup - ProcTime) + " PacketSize:" + nWriteSize);

            return nWriteSize;
        }

        /// <summary>
        /// Adds the chat block entry on success; on failure only the result and block step are
        /// logged.
        /// </summary>
        public static int GS_CHAT_BLOCK_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_CHAT_BLOCK_ACK sPacket = (GAME.GS_CHAT_BLOCK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_CHAT_BLOCK_ACK));

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.AddChatBlockData(sPacket._ChatBlockData);
            }
            else
            {
                Debug.Log("GS_CHAT_BLOCK_ACK Result:" + sPacket.i32Result + " Step:" + sPacket._ChatBlockData.byStep);
            }

            return nWriteSize;
        }

        /// <summary>
        /// Replaces the event detail list with the packet's entries, then refreshes the lobby's
        /// event alert.
        /// </summary>
        public static int GS_EVENT_DETAIL_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int nWriteSize = 0;
            GAME.GS_EVENT_DETAIL_INFO_ACK sPacket = (GAME.GS_EVENT_DETAIL_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_EVENT_DETAIL_INFO_ACK));

            // Clearing first means the stored list holds only this packet's entries.
            User.Instance.InitEventDetailData();

            for (int i = 0; i < 50; i++)
            {
                // An index of 0 or less marks an empty slot among the 50. The loop uses continue
                // rather than break, so entries after a gap are still added.
                if (sPacket._EventDetailData[i].i16Event_Detail_Index <= 0)
                    continue;

                User.Instance.AddEventDetailData(sPacket._EventDetailData[i]);
            }

            UILobbyMain uiLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
            if (uiLobbyMain != null)
            {
                // 이벤트 알림 갱신
                uiLobbyMain.CheckEventDetailInfo();
            }

            return nWriteSize;
        }

        // 원정 정보 요청에 대한 응답 
        public static int GS_EXPEDITION_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            // Handles the expedition info reply by copying the expedition info, the current
            // expedition data and all 4 expedition data slots into User.
            int nWriteSize = 0;
            GAME.GS_EXPEDITION_INFO_ACK sPacket = (GAME.GS_EXPEDITION_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_EXPEDITION_INFO_ACK));

            // Touch input is re-enabled before the result check, so the UI is unlocked on failure
            // too.
            UIFormManager.Instance.EnableUITouch(true);

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.SetExpeditionInfo(sPacket._ExpeditionInfo);

                User.Instance.m_ExpeditionData_Now.Set(sPacket._ExpeditionData_Now);
                // Copies a fixed 4 data slots with Set, logging each slot's index in the editor.
                for (int i = 0; i < 4; ++i)
                {
                    User.Instance.m_ExpeditionData[i].Set(sPacket._ExpeditionData[i]);

                    if (TsPlatform.IsEditor)
                    {
                        Debug.Log(StringBuilder.StringFormat("GS_EXPEDITION_INFO_ACK Index:{0}", sPacket._ExpeditionData[i].i16ExpditionIndex));
                    }
                }
            }
            else
            {
                Debug.Log(StringBuilder.StringFormat("GS_EXPEDITION_INFO_ACK Result:{0}:{1}", (eRESULT)sPacket.i32Result, sPacket.i32SubResult));
            }

            return nWriteSize;
        }

        // 원정 떠나기(시작) 신청에 대한 응답
        public static int GS_EXPEDITION_START_ACK(byte[] btBuffer, int iIndex)
        {
            // Handles the expedition start reply: it builds updated expedition info, stores it,
            // sets the current expedition data, schedules a local push and plays the start event
            // on the open expedition form.
            int nWriteSize = 0;
            GAME.GS_EXPEDITION_START_ACK sPacket = (GAME.GS_EXPEDITION_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_EXPEDITION_START_ACK));

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                // The pooled object is seeded from the stored info, so fields the packet does not
                // carry keep their stored values. Only the expedition index, 5 hero IDs and time
                // are overwritten. It goes back to the pool right after SetExpeditionInfo returns.
                EXPEDITION_INFO newExpeditionInfo = ObjectPools.Acquire<EXPEDITION_INFO>();
                newExpeditionInfo.Set(User.Instance.m_ExpeditionInfo);     // 이전에 보관되어 있는 정보
                newExpeditionInfo.i16ExpeditionIndex = sPacket.i16ExpeditionIndex;
                for (int i = 0; i < 5; ++i)
                {
                    newExpeditionInfo.i64ExpeditionHeroID[i] = sPacket.i64ExpeditionHeroID[i];
                }
                newExpeditionInfo.i64ExpeditionTime = sPacket.i64ExpeditionTime;

                // 원정 진행 정보 변경
                User.Instance.SetExpeditionInfo(newExpeditionInfo);

                ObjectPools.Release(newExpeditionInfo);
                // 원정 진행 중인 원정 설정
                EXPEDITION_DATA expeditionData = User.Instance.GetExpeditionData(sPacket.i16ExpeditionIndex);
                if (expeditionData != null)
                {
                    User.Instance.m_ExpeditionData_Now.Set(expeditionData);
                }
                // 로컬 푸쉬 안내 등록
                NrTSingleton<LocalPushManager>.Instance.Send_Push_Expedition(User.Instance.m_ExpeditionData_Now.byGroup);

                UIExpedition_Info uiExpedition = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
                // The form is refreshed only when it is active and enabled.
                if (uiExpedition != null && uiExpedition.isActiveAndEnabled == true)
                {
                    uiExpedition.ReloadExpeditionInfo();
                    uiExpedition.PlayEvent_Start();
                }
            }
            else
            {
                Debug.Log(StringBuilder.StringFormat("GS_EXPEDITION_START_ACK Result:{0}:{1} ExpeditionIndex:{2}", (eRESULT)sPacket.i32Result, sPacket.i32SubResult, sPacket.i16ExpeditionIndex));
            }

            return nWriteSize;
        }

        // 원정 보상 요청에 대한 응답
        public static int GS_EXPEDITION_COMPLETE_ACK(byte[] btBuffer, int iIndex)
        {
            // Handles the expedition reward reply. It marks the matching slot complete and clears
            // the running expedition. It applies the time item, up to 2 reward items and the
            // required item. It then plays the end event, cancels the local push and refreshes the
            // lobby alert.
            int nWriteSize = 0;
            GAME.GS_EXPEDITION_COMPLETE_ACK sPacket = (GAME.GS_EXPEDITION_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out nWriteSize, typeof(GAME.GS_EXPEDITION_COMPLETE_ACK));

            if (sPacket.i32Result == (int)eRESULT.R_OK)
            {
                // Only the first slot whose index matches is marked complete; if none matches, no
                // slot changes.
                for (int i = 0; i < 4; ++i)
                {
                    if (User.Instance.m_ExpeditionInfo.i16Index[i] != sPacket.i16ExpeditionIndex)
                        continue;

                    User.Instance.m_ExpeditionInfo.byComplete[i] = 1;
                    break;
                }

                // The running expedition's index, 5 hero IDs and time are all reset to 0.
                User.Instance.m_ExpeditionInfo.i16ExpeditionIndex = 0;
                for (int i = 0; i < 5; ++i)
                {
                    User.Instance.m_ExpeditionInfo.i64ExpeditionHeroID[i] = 0;
                }
                User.Instance.m_ExpeditionInfo.i64ExpeditionTime = 0;

                // 받은 시간 아이템
                if (sPacket._ItemData_Default.clItem.i32ItemUnique > 0)
                {
                    // The packet's count is reduced by the count held before SetItemAddDec. For
                    // example, holding 30 with a packet count of 45 leaves 15 in the packet, and
                    // that value is passed to PlayEvent_End.
                    long lOldCount = User.Instance.GetItemNum(sPacket._ItemData_Default.clItem.i32ItemUnique);
                    User.Instance.SetItemAddDec(sPacket._ItemData_Default, true);
                    sPacket._ItemData_Default.clItem.i64ItemNum -= lOldCount;
                }
                // 받은 기타 보상 아이템
                for (int i = 0; i < 2; ++i)
                {
                    // Reward slots with an item unique of 0 or less are empty and skipped.
                    if (sPacket._ItemData_Reward[i].clItem.i32ItemUnique <= 0)
                        continue;

                    long lOldCount = User.Instance.GetItemNum(sPacket._ItemData_Reward[i].clItem.i32ItemUnique);
                    User.Instance.SetItemAddDec(sPacket._ItemData_Reward[i], true);
                    sPacket._ItemData_Reward[i].clItem.i64ItemNum -= lOldCount;
                }
                // 필요시간 아이템 빼기
                if (sPacket._ItemData_Need.clItem.i32ItemUnique > 0)
                {
                    // The required item is applied last, and its packet count is not changed.
                    User.Instance.SetItemAddDec(sPacket._ItemData_Need, true);
                }

                UIExpedition_Info uiExpedition = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
                if (uiExpedition != null && uiExpedition.isActiveAndEnabled == true)
                {
                    uiExpedition.ReloadExpeditionInfo();
                    // Receives the default and reward items with their counts reduced as above.
                    uiExpedition.PlayEvent_End(sPacket._ItemData_Default, sPacket._ItemData_Reward);
                }

                // 로컬 푸쉬 안내 등록 취소
                NrTSingleton<LocalPushManager>.Instance.Cancel_Push_Expedition();

                // 로비 원정 현황 갱신
                UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                // The lobby alert is refreshed only when that form exists and is visible.
                if (uiLobbyChallenge != null && uiLobbyChallenge.Visible == true)
                {
                    uiLobbyChallenge.UpdateNotifyAlarm();
                }
            }
            else
            {
                Debug.Log(StringBuilder.StringFormat("GS_EXPEDITION_COMPLETE_ACK Result:{0}:{1} ExpeditionIndex:{2}", (eRESULT)sPacket.i32Result, sPacket.i32SubResult, sPacket.i16ExpeditionIndex));

                // Besides the log, a not-enough-items result shows a notice for 2.5f.
                if (sPacket.i32Result == (int)eRESULT.ITEM_NOT_ENOUGH)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("211"), 2.5f);
                }
            }

            return nWriteSize;
        }
	}
}
