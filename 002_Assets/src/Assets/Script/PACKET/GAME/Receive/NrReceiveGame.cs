/*
 * Handles game-server packets for the player's base (agit): buildings, resource production,
 * research, crafting skills, item making and the base inventory. Receive_GamePacket turns the
 * header's numeric type into an ePACKET_ID name, records it with NrPacketInspector, and uses
 * reflection to call the public static method of the same name on NrReceiveGame. Each handler
 * deserializes its packet from the shared buffer, logs a non-OK result, and on R_OK writes the new
 * values into User.Instance. It then refreshes any open agit UI form and may schedule a local
 * push. Every handler returns the number of bytes it consumed, and the dispatcher passes that
 * count back to its caller.
 */
using UnityEngine;
using foundation;
using System;
using System.Reflection;

namespace PROTOCOL {
    partial class NrReceiveGame : BaseReceive
    {
        private static UIFPS _uiFps = null;
        /// <summary>
        /// Dispatches one game packet by name and returns the bytes the handler read. It returns 0
        /// when the type is not an ePACKET_ID value or no method of that name exists. A handler
        /// must be public and static, take (byte[], int) and return int, because Invoke passes
        /// exactly those two arguments and the result is cast to int. GetMethod searches the whole
        /// partial class and throws AmbiguousMatchException if two public methods share a name.
        /// </summary>
        public static int Receive_GamePacket(byte[] btBuffer, int index, PROTOCOL.BASE.PacketHeader header)
        {
            int iRead = 0;


            // Unknown type values skip inspection, dispatch and editor stats entirely and fall
            // through to return 0 without any log.
            if (Enum.IsDefined(typeof(PROTOCOL.GAME.ID.ePACKET_ID), header.type))
            {
                string funcName = Enum.GetName(typeof(PROTOCOL.GAME.ID.ePACKET_ID), header.type);

                // Every defined packet name is queued here, including requests and notifications
                // that have no handler in this class.
                NrTSingleton<NrPacketInspector>.Instance.AddQueue(funcName);

                // Only names containing "ACK" are passed on for inspection, so a non-ACK packet is
                // queued but never inspected.
                if (funcName.Contains("ACK"))
                {
                    NrTSingleton<NrPacketInspector>.Instance.InspectPacket(funcName);

                }

                // The enum name doubles as the method name. Adding a packet ID without a matching
                // public static method lands in the warning branch below.
                MethodInfo mScript = typeof(global::PROTOCOL.NrReceiveGame).GetMethod(funcName);

                if (mScript != null)
                {
                    object[] parameters = new object[2] { btBuffer, index };

                    // Invoke with a null target works only because the handlers are static. An
                    // exception thrown inside a handler reaches the caller wrapped in
                    // TargetInvocationException.
                    iRead = (int)mScript.Invoke(null, parameters);
                }
                else
                {
                    Debug.LogWarning(string.Format("DONT FIND METHOD :(T){0}(F){1}(Type){2}(Size){3}", funcName, funcName, header.type, header.size));
                }

                // Editor builds also record the per-packet byte count. A missing method is
                // recorded with 0.
                if (TsPlatform.IsEditor)
                {
                    NrReceiveBattle.SetPacketInfo(funcName, iRead);
                }
            }

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_BUILDING_GET_ACK]
        public static int GS_AGIT_BUILDING_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_BUILDING_GET_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_BUILDING_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_BUILDING_GET_ACK));

            User.Instance.InitAgit(); // Agit 데이터 초기화

            int i = 0;
            for (i = 0; i < 8; i++)
            {
                User.Instance.SetAgitBuding(pPacket._Agit_Building[i]);   // 현재 아지트에 지어진 건물 정보
            }

            User.Instance.SetAgitIron(pPacket.i64Iron, true);                   // 보유 철 수량
            User.Instance.SetAgitWood(pPacket.i64Wood, true);                   // 보유 나무 수량


            for (i = 0; i < 11; i++)
            {
                User.Instance.SetAgitMakeSkill(pPacket._Agit_Make_Skill[i]);   // 만들수있는 기술 목록
            }

            for (i = 0; i < 5; i++)
            {
                User.Instance.SetAgitItemMake(pPacket._Agit_Item_Make[i]);   // 만들수있는 아이템 목록
            }

            for (i = 0; i < 8; i++)
            {
                // Strategy entries at level 0 or below are treated as empty slots and never
                // stored.
                if (pPacket._Agit_Strategy[i].byLevel <= 0)
                    continue;
                User.Instance.SetAgitStrategyData(pPacket._Agit_Strategy[i]); // 전략 연구 목록
            }

            // 전략 연구 목록의 경우 일부 항목은 본인이 임시로 사용 가능하기 때문에 정보 쎄팅 후 계산 해남.
            User.Instance.CalcAgitStrategyOption();



            for (i = 0; i < 45; i++)
            {
                User.Instance.SetAgitWorkData(pPacket._Agit_Work_Data[i]); // 건물의 진행 상태 정보
            }

            for (i = 0; i < 60; i++)
            {
                // The slot index i is passed along with the ID, so entries keep their position
                // (0–59) rather than being appended.
                User.Instance.SetAgitWorkCommunity_UserID(i, pPacket.i64AgitWorkCommunity_UserID[i]); // 유져에게 지원요청한 건물 정보
            }

            // The three timers start only after every collection above is filled, so the first
            // refresh they trigger sees the complete snapshot.
            User.Instance.StartAgitBuildingUpdateTimer();   // 건물 정보 갱신 타이머 신청.
            User.Instance.StartAgitWorkSupportGet();        // 원정대 지원 신청. (원정대 정보 리스트와는 별도로 응원요청한 원정대 유저 응원 관련 처리 컬럼이며, 지원하는 원정대 정보는 GS_AGIT_WORK_GET 요청에 같이 날라옵니다)
            User.Instance.StartAgitWorkGet();               // 건물별 건축 진행 상태 갱신 신청.           
            return iRead;
        }

        // DEVELOP_AGIT.xlsx [GS_AGIT_PRODUCTION_CRYSTAL_ACK]
        public static int GS_AGIT_PRODUCTION_CRYSTAL_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_CRYSTAL_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_CRYSTAL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_CRYSTAL_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_PRODUCTION_CRYSTAL_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult);
            }

            UIMyAgitMain uiMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>(UIFormManager.UIType.Agit_Main_MyAgit, UIFormManager.UIRootType.UI_Root_2D);

            if (uiMyAgitMain != null)
            {
                uiMyAgitMain.CompleteMining(Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL);
            }

            return iRead;
        }

        // DEVELOP_AGIT.xlsx [GS_AGIT_PRODUCTION_IRON_ACK]
        public static int GS_AGIT_PRODUCTION_IRON_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_IRON_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_IRON_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_IRON_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_PRODUCTION_IRON_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType + " Iron_After:" + pPacket.i64Iron_After + " ProductionTime : " + pPacket.i64ProductionTime);
            }

            Int64 nAcquireResourceAmount = 0;

            Agit_Building agit_building = User.Instance.GetAgitBuilding(pPacket.byBuildingType);
            if (agit_building != null && pPacket.i32Result == (int)eRESULT.R_OK)
            {
                // The gain is taken before SetAgitIron stores the new total, so the subtraction
                // uses the amount held before this packet. For example, Iron_After 1500 with 1200
                // held gives 300.
                nAcquireResourceAmount = pPacket.i64Iron_After - User.Instance.GetCash(UILobbyUserInfo.eResourceType.Iron);
                agit_building.i64ProductionTime = pPacket.i64ProductionTime;
                User.Instance.SetAgitIron(pPacket.i64Iron_After, true);

                NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit_Production((int)Teldetec.COMMON.eAGIT_BUILDING_TYPE.IRON);
            }

            UIMyAgitMain uiMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>(UIFormManager.UIType.Agit_Main_MyAgit, UIFormManager.UIRootType.UI_Root_2D);

            if (uiMyAgitMain != null)
            {
                // Runs even on failure or when the building is unknown, in which case the amount
                // passed is 0.
                uiMyAgitMain.CompleteMining(Teldetec.COMMON.eAGIT_BUILDING_TYPE.IRON, nAcquireResourceAmount);
            }

            return iRead;
        }

        // DEVELOP_AGIT.xlsx [GS_AGIT_PRODUCTION_WOOD_ACK]
        public static int GS_AGIT_PRODUCTION_WOOD_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_WOOD_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_WOOD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_PRODUCTION_WOOD_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_PRODUCTION_WOOD_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType + " Wood_After:" + pPacket.i64Wood_After);
            }

            Int64 nAcquireResourceAmount = 0;

            Agit_Building agit_building = User.Instance.GetAgitBuilding(pPacket.byBuildingType);
            if (agit_building != null && pPacket.i32Result == (int)eRESULT.R_OK)
            {
                // For example, Wood_After 800 with 650 held gives a gain of 150. Computing it
                // after SetAgitWood would no longer compare against the held amount.
                nAcquireResourceAmount = pPacket.i64Wood_After - User.Instance.GetCash(UILobbyUserInfo.eResourceType.Wood);
                agit_building.i64ProductionTime = pPacket.i64ProductionTime;
                User.Instance.SetAgitWood(pPacket.i64Wood_After, true);

                NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit_Production((int)Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD);
            }

            UIMyAgitMain uiMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>(UIFormManager.UIType.Agit_Main_MyAgit, UIFormManager.UIRootType.UI_Root_2D);

            if (uiMyAgitMain != null)
            {
                uiMyAgitMain.CompleteMining(Teldetec.COMMON.eAGIT_BUILDING_TYPE.WOOD, nAcquireResourceAmount);
            }

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_UPGRADE_START_ACK]
        public static int GS_AGIT_UPGRADE_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_UPGRADE_START_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_UPGRADE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_UPGRADE_START_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_UPGRADE_START_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType
                                    + " Iron_After:" + pPacket.i64Iron_After + " Wood_After:" + pPacket.i64Wood_After);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                // A null message means no push is defined for this building type. The work data is
                // still stored below, only the push is skipped.
                string pstrPushMessage = NrTSingleton<LocalPushManager>.Instance.GetPushMessageByBuildingType(pPacket.byBuildingType);
                if (pstrPushMessage != null)
                {
                    NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit(pPacket._Agit_Work_Data, pstrPushMessage);
                }
                User.Instance.SetAgitWorkData(pPacket._Agit_Work_Data);

                User.Instance.SetAgitIron(pPacket.i64Iron_After, true);
                User.Instance.SetAgitWood(pPacket.i64Wood_After, true);
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("170"), 2.5f);

                // NONE is passed so no building menu stays selected after the upgrade is queued.
                NrTSingleton<UIAgit_Manager>.Instance.SetAgitMenu(Teldetec.COMMON.eAGIT_BUILDING_TYPE.NONE);

            }

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_UPGRADE_COMPLETE_ACK]
        public static int GS_AGIT_UPGRADE_COMPLETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_UPGRADE_COMPLETE_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_UPGRADE_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_UPGRADE_COMPLETE_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_UPGRADE_COMPLETE_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                // The work slot is derived from the building type, so this clears the same entry
                // that the upgrade start stored.
                byte byAgitWorkType = Teldetec.COMMON.COMMON_Type.GetAgitWorkTypeByBuildingType(pPacket.byBuildingType);
                User.Instance.InitAgitWorkData(byAgitWorkType); // 만들어진 건물의 진행 상태 정보를 갱신.


                Agit_Building tmpBuilding = User.Instance.GetAgitBuilding(pPacket.byBuildingType);
                if (tmpBuilding != null)
                {
                    
                    tmpBuilding.byLevel = pPacket.byLevel_After; //  업데이트 된 건물의 정보를 갱신
                    
                    //건물업그레이드 연출씬 실행
                    UIMyAgitMain uiMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>(UIFormManager.UIType.Agit_Main_MyAgit, UIFormManager.UIRootType.UI_Root_2D);
                    if (uiMyAgitMain != null)
                    {
                        // The scene is played only when both the stored building and the base
                        // screen exist. The level is updated even if the screen is closed.
                        uiMyAgitMain.BuildingUpgradeExpandSceneStart(tmpBuilding.byBuildingType);

                    }
                }

                NrTableAgit_Building_Info tmpInfo = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(pPacket.byBuildingType);
                string strBuildingName      = NrTSingleton<TableText>.Instance.GetText(tmpInfo.strTextGroupType, tmpInfo.strTextNameKey);
                string notifyMessage        = NrTSingleton<TableText>.Instance.GetTextByNotify("183");
                string strNotify            = notifyMessage;
                // "@BuildingName@" in the notify text is replaced by the localized building name
                // from the building info table.
                strNotify = strNotify.Replace("@BuildingName@", strBuildingName);

                UIFormManager.Instance.OpenNotify(strNotify, 2.5f);

            }

            // Runs for both success and failure, so the entrance menu is redrawn even when nothing
            // changed.
            NrTSingleton<UIAgit_Manager>.Instance.RefreshEntranceMenu();

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_INVENTORY_GET_ACK]
        public static int GS_AGIT_INVENTORY_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_INVENTORY_GET_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_INVENTORY_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_INVENTORY_GET_ACK));

            // iGetCount starts at the header size and moves forward by each item's size, so each
            // record is read at the offset right after the previous one.
            int iGetCount = iRead;

            for (int i = 0; i < pPacket.subPacketCnt; i++)
            {
                Agit_Inventory_Item tmpInventoryItem = (Agit_Inventory_Item)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iGetCount, out iRead, typeof(global::Agit_Inventory_Item));
                iGetCount += iRead;

                // Items are passed one at a time in packet order. A subPacketCnt of 0 reads only
                // the header.
                User.Instance.SetAgitInventoryItem(tmpInventoryItem);
            }

            return iGetCount;
        }


        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_INVENTORY_ADD_ACK]
        public static int GS_AGIT_INVENTORY_ADD_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_INVENTORY_ADD_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_INVENTORY_ADD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_INVENTORY_ADD_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_INVENTORY_ADD_ACK Result :" + (eRESULT)pPacket.i32Result + " ItemUnique:" + pPacket.i32ItemUnique + " ItemNum:" + pPacket.i64ItemNum + " StateAtb:" + pPacket.i64StateAtb );
            }
            Int64 nItemNum = 0;

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                switch((Teldetec.COMMON.eAGIT_INVEN_ADD_TYPE)pPacket.byAgitInvenAddType)
                {
                    case Teldetec.COMMON.eAGIT_INVEN_ADD_TYPE.PRODUCTION: // 충전소 수집 시점 갱신
                        // Production has its own result code; only when that is also OK are the
                        // production time and gain updated.
                        if(pPacket.i32Result_Production == (int)eRESULT.R_OK )
                        {
                            Agit_Building agit_building = User.Instance.GetAgitBuilding((byte)Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL);
                            if (agit_building != null)
                            {
                                agit_building.i64ProductionTime = pPacket.i64ProductionTime;
                                // The gain is the new count minus the stored count, read before
                                // SetAgitInventoryItem below overwrites it. For example, ItemNum
                                // 40 with 25 stored gives 15.
                                nItemNum = pPacket.i64ItemNum - User.Instance.GetAgitInventoryItemNum(pPacket.i32ItemUnique);

                                NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit_Production((int)Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL);
                            }
                            
                        }
                        break;
                    // Crafting additions need no extra handling here; they get only the shared
                    // inventory update below.
                    case Teldetec.COMMON.eAGIT_INVEN_ADD_TYPE.CRAFTING:   // 제작 관련 갱신
                        {

                        }
                        break;
                }


                // 보유 아이템 갱신       
                User.Instance.SetAgitInventoryItem(pPacket.i32ItemUnique, pPacket.i64ItemNum, pPacket.i64StateAtb);
            }

            // This switch sits outside the R_OK block, so a failed production still closes the
            // mining animation, with an amount of 0.
            switch ((Teldetec.COMMON.eAGIT_INVEN_ADD_TYPE)pPacket.byAgitInvenAddType)
            {
                case Teldetec.COMMON.eAGIT_INVEN_ADD_TYPE.PRODUCTION:
                    {
                        UIMyAgitMain uiMyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>(UIFormManager.UIType.Agit_Main_MyAgit, UIFormManager.UIRootType.UI_Root_2D);

                        if (uiMyAgitMain != null)
                        {
                            uiMyAgitMain.CompleteMining(Teldetec.COMMON.eAGIT_BUILDING_TYPE.CRYSTAL, nItemNum);
                        }                      
                    }
                    break;
            }

            // Only the header packet's size is returned; this packet carries no sub-records.
            return iRead;
        }


        // DEVELOP_AGIT.xlsx [GS_AGIT_RESEARCH_START_ACK]
        public static int GS_AGIT_RESEARCH_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_RESEARCH_START_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_RESEARCH_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_RESEARCH_START_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_RESEARCH_START_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType
                                                + " ResearchType:" + pPacket.byResearchType + " Research:" + pPacket.i16Research
                                                + " CompleteTime" + pPacket._Agit_Work_Data.i64CompleteTime
                                                + " Iron_After:" + pPacket.i64Iron_After + " Wood_After:" + pPacket.i64Wood_After);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                string pstrPushMessage = NrTSingleton<LocalPushManager>.Instance.GetPushMessageByResearchType(pPacket.byBuildingType, pPacket.i16Research);
                if (pstrPushMessage != null)
                {
                    NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit(pPacket._Agit_Work_Data, pstrPushMessage);
                }
                User.Instance.SetAgitWorkData(pPacket._Agit_Work_Data);     // 건물의 진행 상타 정보를 갱신
                User.Instance.SetAgitIron(pPacket.i64Iron_After, true);     // 철 보유 정보 갱신.
                User.Instance.SetAgitWood(pPacket.i64Wood_After, true);     // 나무 보유 정보 갱신.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("169"), 2.5f);

                NrTSingleton<UIAgit_Manager>.Instance.SetAgitMenu(Teldetec.COMMON.eAGIT_BUILDING_TYPE.NONE);

            }

            return iRead;
        }

        // DEVELOP_AGIT.xlsx [GS_AGIT_RESEARCH_COMPLETE_ACK]
        public static int GS_AGIT_RESEARCH_COMPLETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_RESEARCH_COMPLETE_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_RESEARCH_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_RESEARCH_COMPLETE_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_RESEARCH_COMPLETE_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResut:" + pPacket.i32SubResult + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket.byBuildingType
                                                + " ResearchType:" + pPacket.byResearchType + " Research:" + pPacket.i16Research);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                // The work slot depends on both building and research type, so the same type pair
                // must be used as when research started.
                byte byAgitWorkType = Teldetec.COMMON.COMMON_Type.GetAgitWorkTypeByResearchType(pPacket.byBuildingType, pPacket.byResearchType);
                User.Instance.InitAgitWorkData(byAgitWorkType); // 만들어진 건물의 진행 상태 정보를 갱신.


                Agit_Building tmpBuilding = User.Instance.GetAgitBuilding(pPacket.byBuildingType);

                if (tmpBuilding != null)
                {
                    // byResearchType is used directly as an array index, so it must be within the
                    // range of the building's _Research array.
                    tmpBuilding._Research[pPacket.byResearchType].i16Research = pPacket.i16Research;

                    // A cooldown of 0 lets the next request for this building be sent right away.
                    User.Instance.SetAgitBuildingSendPacketCoolTime(pPacket.byBuildingType, 0);
                }

                NrTableAgit_Building_Info tmpInfo = NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info(pPacket.byBuildingType);
          

                string strBuildingName     = NrTSingleton<TableText>.Instance.GetText(tmpInfo.strTextGroupType, tmpInfo.strTextNameKey);
                string notifyMessage        = NrTSingleton<TableText>.Instance.GetTextByNotify("182");
                string strNotify            = notifyMessage;
                strNotify = strNotify.Replace("@BuildingName@", strBuildingName);

                UIFormManager.Instance.OpenNotify(strNotify, 2.5f);
            }

            // Like the upgrade completion, the entrance menu refreshes regardless of the result.
            NrTSingleton<UIAgit_Manager>.Instance.RefreshEntranceMenu();

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_BUILDING_SET_ACK]
        public static int GS_AGIT_BUILDING_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_BUILDING_SET_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_BUILDING_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_BUILDING_SET_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_BUILDING_SET_ACK Result :" + (eRESULT)pPacket.i32Result + " buildingTpye:" + (Teldetec.COMMON.eAGIT_BUILDING_TYPE)pPacket._Agit_Building.byBuildingType + " Level:" + pPacket._Agit_Building.byLevel);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                Agit_Building tmpBuilding = User.Instance.GetAgitBuilding(pPacket._Agit_Building.byBuildingType);
                if (tmpBuilding != null)
                    tmpBuilding.Add(pPacket._Agit_Building); // 건물 1개의 정보 갱심
            }

            return iRead;
        }

        // DEVELOP_AGIT.xlsx [GS_AGIT_MAKE_SKILL_START_ACK]
        public static int GS_AGIT_MAKE_SKILL_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_START_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_START_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_MAKE_SKILL_START_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResult:" + pPacket.i32SubResult + " MakeSkillTpye:" + (Teldetec.COMMON.eMAKE_SKILL_TYPE)pPacket.byMakeSkillType
                                                + " CompleteTime" + pPacket._Agit_Work_Data.i64CompleteTime + " Iron_After:" + pPacket.i64Iron_After + " Wood_After:" + pPacket.i64Wood_After);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.SetAgitWorkData(pPacket._Agit_Work_Data);     // 건물의 진행 상타 정보를 갱신
                User.Instance.SetAgitIron(pPacket.i64Iron_After, true);     // 철 보유 정보 갱신.
                User.Instance.SetAgitWood(pPacket.i64Wood_After, true);     // 나무 보유 정보 갱신.

                UIAgit_MakeSkillUpgrade uiMakeSkillUpgrade = NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKESKILL_UPGRADE) as UIAgit_MakeSkillUpgrade;
                if (uiMakeSkillUpgrade != null && uiMakeSkillUpgrade.Visible == true)
                    uiMakeSkillUpgrade.Initialize();

                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("167"), 2.5f);

                NrTSingleton<UIAgit_Manager>.Instance.SetAgitMenu(Teldetec.COMMON.eAGIT_BUILDING_TYPE.NONE);
            }
            else
            {
                UIFormManager.Instance.ShowNotifyByReuslt((eRESULT)pPacket.i32Result);
            }

            return iRead;
        }

        // DEVELOP_AGIT_BUILDING.xlsx [GS_AGIT_MAKE_SKILL_COMPLETE_ACK]
        public static int GS_AGIT_MAKE_SKILL_COMPLETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_COMPLETE_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_MAKE_SKILL_COMPLETE_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_MAKE_SKILL_COMPLETE_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResult:" + pPacket.i32SubResult + " MakeSkillTpye:" + (Teldetec.COMMON.eMAKE_SKILL_TYPE)pPacket.byMakeSkillType + " MakeSkillLevel:" + pPacket.byMakeSkillLevel);
            }

            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                byte byAgitWorkType = Teldetec.COMMON.COMMON_Type.GetAgitWorkTypeByMakeSkillType(pPacket.byMakeSkillType);
                User.Instance.InitAgitWorkData(byAgitWorkType); // 만들어진 건물의 진행 상태 정보를 갱신.


                Agit_Make_Skill tmpSkill = User.Instance.GetAgitMakeSkill(pPacket.byMakeSkillType);
                if (tmpSkill != null)
                {
                    tmpSkill.byMakeSkillLevel = pPacket.byMakeSkillLevel;   // 제작 기술 정보 갱신
                    tmpSkill.byMakeSkillType = pPacket.byMakeSkillType;     // 제작 기술 타입 정보 갱신
                }

                UIAgit_MakeSkillUpgrade uiMakeSkillUpgrade = NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKESKILL_UPGRADE) as UIAgit_MakeSkillUpgrade;
                if (uiMakeSkillUpgrade != null && uiMakeSkillUpgrade.Visible == true)
                    uiMakeSkillUpgrade.Initialize();

                // The completion notice "178" appears only while the player is in town. Elsewhere
                // the data still updates silently.
                if( User.Instance.eCurrentLocation == Teldetec.COMMON.ePlayerLocation.TOWN )
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("178"), 2.5f);
                }

                NrTSingleton<UIAgit_Manager>.Instance.RefreshEntranceMenu();

            }

            return iRead;
        }


        // DEVELOP_AGIT.xlsx [GS_AGIT_ITEM_MAKE_START_ACK]
        public static int GS_AGIT_ITEM_MAKE_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iRead = 0;
            global::PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_START_ACK pPacket = (global::PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRead, typeof(global::PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_START_ACK));

            if (pPacket.i32Result != (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_AGIT_ITEM_MAKE_START_ACK Result :" + (eRESULT)pPacket.i32Result + " SubResult:" + pPacket.i32SubResult + " SlotIndex:" + pPacket.bySlotIndex
                                                + " ItemUnique:" + pPacket.i32ItemUnique + " ItemNum:" + pPacket.i64ItemNum);
            }

            // The forge make form is closed before the result is checked, so it closes on failure
            // as well.
            UIFormManager.Instance.CloseUIForm<UIAgit_ItemMake>(UIFormManager.UIType.Agit_Menu_Forge_Make);
            
            if (pPacket.i32Result == (int)eRESULT.R_OK)
            {
                Teldetec.COMMON.ITEM_INFO newItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)pPacket.i32ItemUnique);

                string pstrPushMessage = NrTSingleton<LocalPushManager>.Instance.GetPushMessageByItemName(newItemInfo);
                NrTSingleton<LocalPushManager>.Instance.Send_Push_Agit(pPacket._Agit_Work_Data, pstrPushMessage);
                
                User.Instance.SetAgitWorkData(pPacket._Agit_Work_Data);     // 건물의 진행 상태 정보를 갱신


                // The slot is looked up by the index from the packet; an unknown slot is skipped,
                // but materials and work data are still updated.
                Agit_Item_Make tmpItemMake = User.Instance.GetAgitItemMake(pPacket.bySlotIndex);
                if (tmpItemMake != null)
                {
                    tmpItemMake.i32ItemUnique = pPacket.i32ItemUnique;  // 제작 아이템 슬롯 정보 갱신
                    tmpItemMake.i64ItemNum = pPacket.i64ItemNum;        // 제작 아이템 슬롯 정보 갱신
                    tmpItemMake.bySlotIndex = pPacket.bySlotIndex;      // 제작 아이템 슬롯 정보 갱신
                }

                // 보유 아이템 갱신
                for (int i = 0; i < 4; i++)
                {
                    // Four material slots are read. A unique ID of 0 or less marks an unused slot,
                    // and its After count is ignored.
                    if (pPacket.i32ItemUnique_Material[i] <= 0)
                        continue;

                    // The count sent is the amount left after making, so it replaces the stored
                    // count rather than being subtracted from it.
                    User.Instance.SetAgitInventoryItemNum( pPacket.i32ItemUnique_Material[i], pPacket.i64ItemNum_After[i] );

                }

                //만드는 공정 취소 화면을 갱신 한다. 
                UIAgit_ItemMakeMain uiItemMakeMain = NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM) as UIAgit_ItemMakeMain;
                if (uiItemMakeMain != null && uiItemMakeMain.Visible == true)
                    uiItemMakeMain.Initialize();

            }

            return iRead;
        }

    }
}
