/*
 * Handles packets from the battle server on the client. Receive_BattlePacket looks up the packet
 * type's name in eBATTLE_PACKET_ID, finds the public static method of that exact name on
 * NrReceiveBattle by reflection, and invokes it with the buffer and start index. Each handler
 * deserializes its packet, changes shared singletons (User.Instance, ActorManager, UIBattle,
 * SpawnManager, the stage system), and returns the byte count it consumed. Replies go out through
 * SendBattlePacket with pooled objects that are acquired, filled, sent and released in that order.
 * Both single and bulk character-creation packets funnel into Battle_Create_Character, which picks
 * a summon, ally or enemy creation event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;

using PROTOCOL.GAME;
using PROTOCOL.BASE;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using Core.Memory;

namespace PROTOCOL
{
	partial class NrReceiveBattle : BaseReceive
	{
        public NrReceiveBattle() { }

        /// <summary>
        /// Per-packet-name receive statistics, filled only in the editor by Receive_BattlePacket.
        /// Entries are found by linear search on strPacket, and nothing in this class clears the
        /// list, so it grows by one entry for each distinct packet name seen.
        /// </summary>
        public static List<global::Teldetec.COMMON.RECEIVE_PACKET_INFO> m_ListReceivePacketInfo = new List<global::Teldetec.COMMON.RECEIVE_PACKET_INFO>();

        /// <summary>
        /// Counts one arrival of a packet name, keeping the first size seen. For example, if
        /// "BS_NET_CHECK_ACK" arrives with size 12 and then 16, the entry ends with i32Count 2 and
        /// i32Size 12, because later sizes are never written.
        /// </summary>
        public static void SetPacketInfo(string strPacketName, int i32Size)
        {
            int Count = m_ListReceivePacketInfo.Count;
            for (int i = 0; i < Count; i++)
            {
                if (m_ListReceivePacketInfo[i].strPacket == strPacketName)
                {
                    // The element is updated in place through the list indexer. This compiles only
                    // because RECEIVE_PACKET_INFO is a reference type; a struct field could not be
                    // incremented this way.
                    m_ListReceivePacketInfo[i].i32Count++;
                    return;
                }
            }

            RECEIVE_PACKET_INFO temp = new RECEIVE_PACKET_INFO();
            temp.strPacket = strPacketName;
            temp.i32Count = 1;

            temp.i32Size = i32Size;
            m_ListReceivePacketInfo.Add(temp);
        }

        /// <summary>
        /// Comparison for List.Sort that orders entries by ascending i32Count. For counts 3 and 7
        /// it returns -1, so the rarer packet sorts first.
        /// </summary>
        public static int SortByCount(RECEIVE_PACKET_INFO _a, RECEIVE_PACKET_INFO _b)
        {	// Sort
            return _a.i32Count.CompareTo(_b.i32Count);
        }
		/// <summary>
		/// 배틀 정보 받기.
		/// </summary>
		public static int Receive_BattlePacket( byte[] btBuffer, int index, PacketHeader header )
		{
            // Stays 0 when the type is not an enum member or no handler method exists, so the
            // caller gets a size of 0 in both cases.
            int size = 0;
            // Types missing from eBATTLE_PACKET_ID are skipped silently: they are not queued, not
            // logged and not counted.
            if (Enum.IsDefined(typeof(eBATTLE_PACKET_ID), header.type))
            {
                string strPacket = Enum.GetName(typeof(eBATTLE_PACKET_ID), header.type);
                // Every recognised packet name is queued with the inspector. Names containing the
                // case-sensitive substring "ACK" are also passed to InspectPacket.
                NrTSingleton<NrPacketInspector>.Instance.AddQueue(strPacket);
                if (strPacket.Contains("ACK"))
                {

                    NrTSingleton<NrPacketInspector>.Instance.InspectPacket(strPacket);
                }
                // The handler is found by name alone. It must be public and static, be named
                // exactly like the enum member, take (byte[], int) and return int, or the invoke
                // or the cast below fails. GetMethod(string) throws AmbiguousMatchException if a
                // handler name is overloaded.
                System.Reflection.MethodInfo method = typeof(NrReceiveBattle).GetMethod(strPacket);

                if (method != null)
                {
                    object[] parameters = { btBuffer, index };
                    // The target is null because the handlers are static. The boxed int result is
                    // unboxed, and any exception thrown inside a handler surfaces wrapped in
                    // TargetInvocationException.
                    size = (int)method.Invoke(null, parameters);
                }
                else
                {
                    Debug.LogWarning(string.Format("DONT FIND METHOD :(T){0}(F){1}(Type){2}(Size){3}", strPacket, strPacket, header.type, header.size));
                }
                // Editor-only tally. A packet with no handler is still recorded, with size 0.
                if (TsPlatform.IsEditor)
                {
                    SetPacketInfo(strPacket, size);
                }
            }

            return size;
		}
		/// <summary>
		/// 배틀 서버에 접속 했을 경우 처리.
		/// </summary>
		public static int BS_GAME_SERVER_CONNECT_NFY( byte[] btBuffer, int iIndex )
		{
			int iPacketSize = 0;
			BS_GAME_SERVER_CONNECT_NFY	packet = (BS_GAME_SERVER_CONNECT_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iPacketSize, typeof(BS_GAME_SERVER_CONNECT_NFY) );
			
			((SendPacketBase)SendBattlePacket.GetInstance()).SetEncryptKey( packet.byKey1_recv, packet.byKey2_recv, false );


            Debug.LogError(MelreLix.StringBuilder.StringFormat("BS_GAME_SERVER_CONNECT_NFY _ConnectBattleServer {0}", User.Instance._ConnectBattleServer));



            // Ping checking starts as soon as the battle server announces the connection.
            NrTSingleton<Net_BattleCheck>.Instance.PingCheckStart();


            // The branch depends on which battle server the user asked for earlier. Raid and PvP
            // each send their connect request with the room unique and the user ID. Any other
            // value quits the battle connection and asks for the lobby room instead.
            if (User.Instance._ConnectBattleServer == User.eConnectBattleServer.eRaidBattleServer)
            {
                // The pooled request is released right after SendObject, so nothing may keep a
                // reference to it past this block.
                BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ RaidConnetcBattleReq = ObjectPools.Acquire<BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ>();
                RaidConnetcBattleReq.RaidUnique = User.Instance.RaidUnique;
                RaidConnetcBattleReq.UserID = User.Instance.UserID;
                SendBattlePacket.GetInstance().SendObject((int)eBATTLE_PACKET_ID.BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ, RaidConnetcBattleReq);
                ObjectPools.Release(RaidConnetcBattleReq);
            }
            else if (User.Instance._ConnectBattleServer == User.eConnectBattleServer.ePvPBattleServer)
            {
                BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ GameServerConnetcBattlePVPReq = ObjectPools.Acquire<BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ>();
                GameServerConnetcBattlePVPReq.PVPUnique = User.Instance.PVPUnique;
                GameServerConnetcBattlePVPReq.UserID = User.Instance.UserID;
                SendBattlePacket.GetInstance().SendObject((int)eBATTLE_PACKET_ID.BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ, GameServerConnetcBattlePVPReq);
                ObjectPools.Release(GameServerConnetcBattlePVPReq);
            }
            else
            {
                BaseNet_Battle.GetInstance().Quit();//이건 접속이 끊긴 상태
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            }
            // Reset after every branch. A second connect notification that arrives without a new
            // connect request therefore takes the quit-and-return-to-lobby branch.
            User.Instance._ConnectBattleServer = User.eConnectBattleServer.eNONE;

            return iPacketSize;
		}
        /// <summary>
        /// Whatever the acknowledgement contains, this quits the battle connection, shows notify
        /// text "253" for 2.5 seconds and requests the lobby room. The packet is parsed only to
        /// obtain its size.
        /// </summary>
        public static int BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK(byte[] btBUffer, int iIndex)
        {
            Debug.LogError("BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK");
            BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK ConnectBattleServerRaidAck;
            // The out argument overwrites iIndex with the size reported by DeserializePacket, so
            // the value returned is a size, like iPacketSize in other handlers.
            ConnectBattleServerRaidAck = (BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK)ReceivePakcet.DeserializePacket(btBUffer, iIndex, out iIndex, typeof(BS_BATTLE_GAME_SERVER_CONNECT_RAID_ACK));
            
            BaseNet_Battle.GetInstance().Quit();
            #region
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("253"), 2.5f, 0);
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            #endregion
            return iIndex;
        }
        /// <summary>
        /// 핑 체크 최초 타임 받기
        /// </summary>
        public static int BS_NET_CHECK_NFY(byte[] btBUffer, int iIndex)
        {
            BS_NET_CHECK_NFY TestNFY;
            // The server's tick value is echoed back unchanged in BS_NET_CHECK_REQ, so the
            // matching ACK carries it back for the round-trip measurement below.
            TestNFY = (BS_NET_CHECK_NFY)ReceivePakcet.DeserializePacket(btBUffer, iIndex, out iIndex, typeof(BS_NET_CHECK_NFY));


            BS_NET_CHECK_REQ TestREQ = ObjectPools.Acquire<BS_NET_CHECK_REQ>();
            TestREQ.Ticks = TestNFY.ServerTicks;
            SendBattlePacket.GetInstance().SendObject((int)eBATTLE_PACKET_ID.BS_NET_CHECK_REQ, TestREQ);
            ObjectPools.Release(TestREQ);
            return iIndex;
        }
        /// <summary>
        /// 핑 체크 메세지
        /// </summary>
		public static int BS_NET_CHECK_ACK( byte[] btBuffer, int iIndex ) 
        {
            BS_NET_CHECK_ACK TestACK;

            TestACK = (BS_NET_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_NET_CHECK_ACK));

            // Round-trip time is the local tick count minus the echoed ticks. For example, a now
            // value of 1,000,500 and echoed Ticks of 1,000,000 give a ping of 500, in whatever
            // units GetNowTimeTicks uses, and that value is sent in BS_NET_PING_SET_REQ.
            long _NowTimeTicks = Teldetec.COMMON.COMMON_Type.GetNowTimeTicks() - TestACK.Ticks;

            // Set to E_PING_HIGH on every acknowledgement, regardless of the measured value.
            NrTSingleton<Net_BattleCheck>.Instance.Type = COMMON_Type.ePingResponseType.E_PING_HIGH;
            BS_NET_PING_SET_REQ TestREQ = ObjectPools.Acquire<BS_NET_PING_SET_REQ>();
            TestREQ.Ping = _NowTimeTicks;
            SendBattlePacket.GetInstance().SendObject((int)eBATTLE_PACKET_ID.BS_NET_PING_SET_REQ, TestREQ);
            ObjectPools.Release(TestREQ);
            return iIndex;
        }
        /// <summary>
        /// 스팟 예외 처리 (스파의 경우 오브젝트와 충돌 체크가 유니티 네비게이션으로 되어서 문제가 일어남) 
        /// </summary>
        public static int BS_POSITION_CHECK_NFY(byte[] btBuffer, int iIndex)
        {
            BS_POSITION_CHECK_NFY TestNFY;
            TestNFY = (BS_POSITION_CHECK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_POSITION_CHECK_NFY));

            // Position corrections for actors the client does not know are ignored.
            Actor actor = ActorManager.Instance.GetActor(TestNFY.Unique);

            if (actor != null)
            {
                // The comparison uses only the XZ plane, because y is zeroed on both sides. A
                // server position of (10,0,10) against a client position of (13,0,13) gives about
                // 4.24, which triggers a correction. A client position of (12,0,12) gives about
                // 2.83, which is left alone.
                Vector3 ServerPivotPosition = new Vector3((float)TestNFY.x, 0, (float)TestNFY.z);
                Vector3 ClientPivotPosition = new Vector3(actor.Position.x, 0, actor.Position.z);
                Vector3 PivotDistance = ServerPivotPosition - ClientPivotPosition;
                if (PivotDistance.magnitude >= 4)
                {
                    // Both navigation agents must exist, or no correction happens at all.
                    if(actor.navMeshAgent != null && actor.navGridAgent != null)
                    { 
                        // The server's full position, including y, is applied first. Warp then
                        // moves the nav mesh agent there without pathing along the way.
                        actor.Position = new Vector3(TestNFY.x, TestNFY.y, TestNFY.z);
                        actor.navMeshAgent.Warp(actor.Position);

                        Vector3 destination = new Vector3(TestNFY.TargetX, TestNFY.TargetY, TestNFY.TargetZ);

                        // Only an enabled grid agent recomputes a path to the server's target. Any
                        // moving target is cleared first, so the fixed destination is the one
                        // used.
                        if (actor.navGridAgent.enabled)
                        {
                            actor.navGridAgent.GridAgent.SetMovingTarget(null);
                            actor.navGridAgent.GridAgent.SetDestination(destination, false);
                        }

                        if (actor.MonoSPU != null)
                        {//여기서 SPU에게 push해서 보내기 
                            // The SPU's old path is discarded before the grid agent's new path is
                            // copied in.
                            actor.MonoSPU.pathStack.Clear();

                            int Count = actor.navGridAgent.GridAgent.pathStack.Count;
                            if (Count > 0)
                            {
                                // Stack.ToArray returns elements in pop order, top first. Pushing
                                // them from the last to the first rebuilds the same order. For
                                // example, a grid stack that pops A, B, C gives [A,B,C]; pushing
                                // C, B, A makes the SPU pop A first.
                                Vector3[] nodeArray = actor.navGridAgent.GridAgent.pathStack.ToArray();

                                for (int i = Count - 1; i >= 0; --i)
                                {
                                    Vector3 node = nodeArray[i];
                                    actor.MonoSPU.pathStack.Push(node);
                                }

                            }

                            // The grid path is cleared after the handover, so only the SPU holds
                            // it. This happens only when MonoSPU exists.
                            actor.navGridAgent.GridAgent.pathStack.Clear();
                            // Only the two movement states are restarted toward the new
                            // destination. In any other state the copied path stays in the stack,
                            // but no state change is made.
                            if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETO)
                            {
                                actor.MonoSPU.ChangeState(actor.MonoSPU.spuMoveTo, destination);

                            }
                            else if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETOSKILL)
                            {

                                actor.MonoSPU.ChangeState(actor.MonoSPU.spuMoveSkill, destination);

                            }
                        }
                    }
                }
            }
         
            
            return iIndex;
        }



        /// <summary>
        /// 유저 아이템 사용 - 1 : 일반
        /// </summary>
        public static int BS_BATTLE_USER_USE_ITEM_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            BS_BATTLE_USER_USE_ITEM_ACK _Recv = (BS_BATTLE_USER_USE_ITEM_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(BS_BATTLE_USER_USE_ITEM_ACK));	

			// Three result codes are handled. Any other result falls through and just returns the
			// packet size.
			if((int)eRESULT.ERROR_BATTLE_USER_ITEM_EMPTY == _Recv.i16Result)
			{
                // An empty item shows the ItemEmpty notify text for 2.5 seconds and stops here.
                UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetText( "notify", ((int)NotifyType.ItemEmpty).ToString() ), 2.5f, 0);
				return iPacketSize;
			}
			else if((int)eRESULT.ERROR_BATTLE_USER_ITEM_SUCCESS == _Recv.i16Result)
			{
                Actor pcActor = ActorManager.Instance.GetActor(_Recv.i64CharUnique);
                if (pcActor != null && pcActor.PlayData.isDie() == false && pcActor.PlayData.IsFighting == true)// 궁 1회사용후 스피드 1.0 로 계속남아 있는 부분처리
                {
                    // Plays the user-skill state with the item index and the target point from the
                    // server.
                    pcActor.MonoSPU.ChangeState(pcActor.MonoSPU.spuUserSkill, _Recv.index, _Recv.Target_x, _Recv.Target_y, _Recv.Target_z);
                    // The cooldown is reset only when the acting character is the one the local
                    // user is focused on.
                    if (User.Instance.FocusUnique == _Recv.i64CharUnique)
                    {
                        User.Instance.m_UserSkillManager.InitCoolTime(_Recv.index);
                    }
                }
			}
            else if ((int)eRESULT.ERROR_BATTLE_USER_ITEM_EXCEPT_TIME_SUCCESS == _Recv.i16Result)
            {
                // Partial success applies ExceptCoolTime as a delay on the skill, again only for
                // the focused character.
                if (_Recv.i64CharUnique == User.Instance.FocusUnique)
                {
                    User.Instance.m_UserSkillManager.SetDelayExceptUseSkill(_Recv.index, _Recv.ExceptCoolTime);
                }
            }
            return iPacketSize;
        }
		/// <summary>
		/// 유저가 몬스터 공격 했다고 처리 - 10
		/// </summary>
		public static int BS_BATTLE_USER_USE_ITEM_HIT_ACK( byte[] btBuffer, int iIndex )
		{
			int iPacketSize = 0;
			BS_BATTLE_USER_USE_ITEM_HIT_ACK _Recv = (BS_BATTLE_USER_USE_ITEM_HIT_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iPacketSize, typeof(BS_BATTLE_USER_USE_ITEM_HIT_ACK));

            Actor targetActor = ActorManager.Instance.GetActor(_Recv.charUnique);
            // Hits for unknown characters are dropped without any effect.
            if (targetActor == null)
            {
                return iPacketSize;
            }

            Vector3 TargetPoint = new Vector3(_Recv.Target_x, _Recv.Target_y, _Recv.Target_z);
            // For the local user's own character, the skill is looked up by item index to refresh
            // its icon count, play its effect and show its use notify. Other users' characters get
            // only the effect, looked up by skillUnique.
            if (targetActor.UserID == User.Instance.UserID)
            {
                UserSkill useSkill = User.Instance.m_UserSkillManager.GetUserSkill(_Recv.index);
                if (useSkill != null)
                {
                    if (useSkill._uiIcon != null)
                        useSkill._uiIcon.SetItemCount();

                    if (useSkill.ItemUnique == 500003)  // 500003 : 속도 변경 포션
                    {
                        User.Instance.m_UserSkillManager.AddUserItemCount();
                    }
                    useSkill.UseEffect(TargetPoint, false);

                    User.Instance.m_UserSkillManager.ShowUseItemNotify(useSkill.ItemUnique);
                }
            }
            else
            {
                User.Instance.m_UserSkillManager.UseEffect(_Recv.charUnique, _Recv.skillUnique, TargetPoint);
            }
				

			return iPacketSize;
		}
		/// <summary>
		/// 로비나 UI로 가는 패킷 처리.
		/// </summary>
		public static int BS_BATTLE_ROOM_OUT_ACK( byte[] btBuffer, int iIndex )
        {
            object p = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_BATTLE_ROOM_OUT_ACK));

            BS_BATTLE_ROOM_OUT_ACK recvA = (BS_BATTLE_ROOM_OUT_ACK)p;

            Debug.Log("BS_BATTLE_ROOM_OUT_ACK=" + recvA.result);
            // The time scale is restored to 1 before leaving battle, so the next scene runs at
            // normal speed.
            Time.timeScale = 1;
            // Network-check updates are switched off only when the packet names a nonzero battle.
            if (recvA.Battleunique != 0)
            {
                NrTSingleton<Net_BattleCheck>.Instance.IsNetCheckUpdate = false;
            }

            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init, null, null);

            // The next screen depends on the battle type. Scenario battles close the stage-select
            // form if it is active. Raids return to the lobby unless a re-challenge is pending, in
            // which case the raid-enter UI opens, or the guild-conquer UI opens when the user has
            // a positive guild ID. Raids with any other guild battle type open nothing here. All
            // remaining types return to the lobby.
            if (User.Instance.IsBattletypeScenario())
            {
                var uiBase = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (uiBase.UIObject.activeInHierarchy) UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

            }
            else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID)
            {
                if (UIBattle.Instance.IsReBattle_Challenge == false)
                {
                    User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                }
                else if (User.Instance.GuildBattleType == eGuildBattleType.NONE)
                {
                    UIBattle.Instance.OpenRaidEnterUI();
                }
                else if (User.Instance.GuildBattleType == eGuildBattleType.CONQUER)
                {
                    if (User.Instance.GetGuildID() <= 0)
                    {
                        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                    }
                    else
                    {
                        UIBattle.Instance.OpenGuildConqurUI(true);
                        User.Instance.ShowQuestComplete();
                    }
                }
            }
            else
            {
                Debug.Log("############################## BS_BATTLE_ROOM_OUT_ACK on pvp!!!!!!!!!!!!!!" + recvA.result);

                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            }

#region
            // For every battle type, all actors, bullets and effects are removed after the UI
            // choice. Then the net check stops and the battle connection quits.
            ActorManager.Instance.RemoveAll();
            BulletManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();

            NrTSingleton<Net_BattleCheck>.Instance.NetCheckSTOP();
            BaseNet_Battle.GetInstance().Quit();


#endregion



            return iIndex;
        }

		/// <summary>
		/// 개인 캐릭터 생성을 응답한다.
		/// </summary>
		public static int BS_BATTLE_CREATE_CHARACTER_ACK(byte[] btBuffer, int iIndex)
		{
            object p = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_BATTLE_CREATE_CHARACTER_ACK));
            
            BS_BATTLE_CREATE_CHARACTER_ACK recvA = (BS_BATTLE_CREATE_CHARACTER_ACK)p;

		    // The bool returned by Battle_Create_Character is not checked, so a rejected character
		    // still returns the full packet size.
		    Battle_Create_Character(recvA.Slot, recvA.CharUnique, recvA.Kind, recvA.Spawn, recvA.Episode, recvA.i32result, recvA.i64uid, recvA.MaxHP, recvA.x, recvA.y, recvA.z, recvA.SkillCharge, recvA.Level, recvA.DummyTeamID, recvA.Grade, recvA.Rarity, recvA.byEnemyKind, recvA.IsFighting, recvA.AddSpeed, recvA.UserName, recvA.parentKind, recvA.LifeTime, recvA.EquipItem, recvA.CharType, recvA.byElementType, recvA.IsShowCap, recvA.IsShowDress, recvA.HeroConstellation, recvA.BattleSkillCodeUnique);
			return iIndex;
		}

		/// <summary>
		/// Creates one battle character from already-parsed fields. It returns false only when the
		/// ally branch rejects the character.
		/// </summary>
		public static bool Battle_Create_Character(
			byte slot,  
			long unique,
			int kind,
			short spawn, 
			int episode,
			int result,
		    long uid, 
		    double _MaxHP, 
		    float x, 
		    float y, 
		    float z, 
			bool skillcharge,
		    int Level,
		    int DummyTeamID,
			int Grade, 
			byte rarity,
			byte byEnemyKind,
			bool isFighting,
			float AddSpeed,
            char[] _UserName, 
			long parentKind,     
		    long LifeTime,
		    ITEM[] EquipItem, 
		    byte allyType,
			byte byElementType,
			bool isShowCap,
			bool isShowDress,
			clHeroConstellation heroConstellation,
		    int skillCodeUnique = 0
		    )
		{
			// All three event-summon enemy kinds are created through the summon event, whatever
			// their ally type. This is the only path that passes parentKind, LifeTime and
			// skillCodeUnique.
			if (byEnemyKind == (int)eENEMYKIND.ENEMYKIND_EVENT_SUMMON || byEnemyKind == (int)eENEMYKIND.ENEMYKIND_COOP_EVENT_SUMMON || byEnemyKind == (int)eENEMYKIND.ENEMYKIND_PVP_EVENT_SUMMON)
		    {
				//소환 몹
				EPUEventEnemySummonCreate action = ObjectPools.Acquire<EPUEventEnemySummonCreate>();
                action.Set(uid, unique, kind, x, y, z, Level, _MaxHP, parentKind, Grade, rarity, LifeTime, allyType, byElementType, skillCodeUnique);
                action.SendEvent();
			}
			else
			{
				// A character counts as a teammate when its ally type matches the user's, and in
				// every PvP mode. So in PvP, guild PvP and PvP practice, all non-summoned
				// characters take the player-creation path, including opponents.
				if ((int)User.Instance.MyAllyType == allyType || User.Instance.IsBattlePVP() || User.Instance.IsBattleGuildPVP() || User.Instance.IsBattlePVP_Practice())
				{
					//같은 팀원이면
					Vector3 position = new Vector3(x, y, z);
					EPUEventPlayerCreate action = ObjectPools.Acquire<EPUEventPlayerCreate>();
					action.Set(slot, unique, kind, episode, uid, TKString.NEWString(_UserName), _MaxHP, skillcharge, Level, position, DummyTeamID, Grade, rarity, isFighting, EquipItem, AddSpeed, 0, allyType, byElementType, isShowCap, isShowDress, heroConstellation);
					action.ClientAction();	
					
					// BattleSlot is one-based, so slot 1 marks CharacterLoad[0]. A slot of 0 would
					// index -1.
					if(UIBattle.Instance != null)
						UIBattle.Instance.CharacterLoad[slot - 1] = true;
				}
				else if ((int)User.Instance.MyAllyType != allyType)
				{
					//적 이면
					EPUEventEnemyCreate action = ObjectPools.Acquire<EPUEventEnemyCreate>();
					// Enemies are created with the spawn index instead of a player name, equipment
					// or user ID.
					action.Set(unique, kind, spawn, episode, skillcharge, Level, x, y, z, Grade, rarity, byElementType);
					action.ClientAction();
				}
				else
				{
					UnityEngine.Debug.LogError("CharType = " + allyType);
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// 전체 캐릭터 생성을 응답한다.
		/// </summary>
		public static int BS_BATTLE_CREATE_CHARACTER_ALL_ACK( byte[] btBuffer, int iIndex )
		{
            object p = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_BATTLE_CREATE_CHARACTER_ALL_ACK));
            
            BS_BATTLE_CREATE_CHARACTER_ALL_ACK recvA = (BS_BATTLE_CREATE_CHARACTER_ALL_ACK)p;
            
			// Set before the branch, so it records that the bulk packet arrived even when no
			// character is created now.
			User.Instance.IsBattleCharPack = true;

		    if (User.Instance.IsCreateBattleChar)
		    {
				// Exactly 20 entries are read, so CreatePlayerInfo must hold at least 20. Entries
				// whose Result is not R_OK are skipped. parentKind and LifeTime are passed as 0,
				// and skillCodeUnique keeps its default of 0.
				for (int i = 0; i < 20; ++i)
				{
					if (recvA.CreatePlayerInfo[i].Result != (int)eRESULT.R_OK)
						continue;

					Battle_Create_Character(recvA.CreatePlayerInfo[i].Slot,recvA.CreatePlayerInfo[i].Unique ,recvA.CreatePlayerInfo[i].Kind,recvA.CreatePlayerInfo[i].Spawn,recvA.CreatePlayerInfo[i].Episode,recvA.CreatePlayerInfo[i].Result,recvA.CreatePlayerInfo[i].uid,recvA.CreatePlayerInfo[i].MaxHP,recvA.CreatePlayerInfo[i].x,recvA.CreatePlayerInfo[i].y,recvA.CreatePlayerInfo[i].z,recvA.CreatePlayerInfo[i].SkillCharge,recvA.CreatePlayerInfo[i].Level,recvA.CreatePlayerInfo[i].DummyTeamID,recvA.CreatePlayerInfo[i].Grade,recvA.CreatePlayerInfo[i].Rarity,recvA.CreatePlayerInfo[i].byEnemyKind,recvA.CreatePlayerInfo[i].IsFighting,recvA.CreatePlayerInfo[i].AddSpeed,recvA.CreatePlayerInfo[i].UserName,0,0,recvA.CreatePlayerInfo[i].EquipItem,recvA.CreatePlayerInfo[i].AllyType,recvA.CreatePlayerInfo[i].byElementType,recvA.CreatePlayerInfo[i].IsShowCostumeCap,recvA.CreatePlayerInfo[i].IsShowCostumeDress,recvA.CreatePlayerInfo[i].HeroConstellation);
				}
			}
			else
			{
                // While characters are not being created yet, the whole packet is handed to User
                // by battle type, and PvP practice shares the PvP setter. Other battle types are
                // ignored.
                if (recvA.BattleType == (int)eBattleRoomType.eBattleRoomType_RAID)
				{
					User.Instance.SetRaidBattleCreateCharacter(recvA);
				}
				else if (recvA.BattleType == (int)eBattleRoomType.eBattleRoomType_PVP)
				{
					User.Instance.SetPvPBattleCreateCharacter(recvA);
				}
				else if (recvA.BattleType == (int)eBattleRoomType.eBattleRoomType_PVP_GUILD)
				{
					User.Instance.SetGuildPvPBattleCreateCharacter(recvA);
				}
				else if (recvA.BattleType == (int)eBattleRoomType.eBattleRoomType_PVP_PRACTICE)
				{
					User.Instance.SetPvPBattleCreateCharacter(recvA);
				}
			}
			return iIndex;
		}

		public static int BS_BATTLE_HERO_CREATE_NFY(byte[] btBuffer, int iIndex)
		{
            int iPacketSize = 0;
			BS_BATTLE_HERO_CREATE_NFY _Recv = (BS_BATTLE_HERO_CREATE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iPacketSize, typeof(BS_BATTLE_HERO_CREATE_NFY));	

            // Sub-packets follow the header back to back. Each one is read at iIndex plus the
            // running total. With an 8-byte header and two 40-byte heroes, they are read at
            // iIndex+8 and iIndex+48, and 88 is returned so the whole span counts as consumed.
            int TotalSize = iPacketSize;
		
#region						

			for(int i = 0 ; i < _Recv.subPacketCnt; ++i)
			{
				BS_BATTLE_HERO_SUB_PACKET SubPacket = (BS_BATTLE_HERO_SUB_PACKET)ReceivePakcet.DeserializePacket(btBuffer, iIndex + TotalSize, out iPacketSize, typeof(BS_BATTLE_HERO_SUB_PACKET));
                TotalSize += iPacketSize;

                EPUEventPlayerCreate action = ObjectPools.Acquire<EPUEventPlayerCreate>();
                string PlayerName = TKString.NEWString(SubPacket.Hero.UserName);
                if (PlayerName == null)
                {
                    // A null converted name becomes empty before it is passed to the creation
                    // event.
                    PlayerName = string.Empty;
                }
                action.Set(SubPacket.Hero.BattleSlot,SubPacket.Hero.CharUnique, SubPacket.Hero.Kind, SubPacket.Hero.UserID,
                                PlayerName, SubPacket.Hero.MaxHP, SubPacket.Hero.SkillCharge, new Vector3(SubPacket.Hero.x, SubPacket.Hero.y, SubPacket.Hero.z),
                                SubPacket.Hero.Level, SubPacket.Hero.Grade, SubPacket.Hero.Rarity, SubPacket.Hero.isFighting, SubPacket.EquipItem, SubPacket.Hero.AddSpeed, SubPacket.Hero.i32DummyTeamID, SubPacket.Hero.i64ConditionAtb);
                action.ClientAction();
                if (UIBattle.Instance != null)
                {
                    // Marks the hero's one-based battle slot as loaded, as the single-character
                    // path does.
                    UIBattle.Instance.CharacterLoad[SubPacket.Hero.BattleSlot - 1] = true;
                }
			}
#endregion
			return TotalSize;
		}

		public static int BS_BATTLE_ENEMY_CREATE_NFY(byte[] btBuffer, int iIndex)
		{
            int iPacketSize = 0;
            BS_BATTLE_ENEMY_CREATE_NFY _Recv = (BS_BATTLE_ENEMY_CREATE_NFY)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iPacketSize, typeof(BS_BATTLE_ENEMY_CREATE_NFY));	

		    // A single enemy is created through a Set overload that takes ZoneIndex, and the event
		    // is dispatched with SendEvent rather than ClientAction.
		    EPUEventEnemyCreate action = ObjectPools.Acquire<EPUEventEnemyCreate>();
		    action.Set(_Recv.CharUnique, _Recv.Kind,  _Recv.Level, _Recv.x, _Recv.y, _Recv.z, _Recv.Grade, _Recv.Rarity, _Recv.ZoneIndex, _Recv.byElementType);
            action.SendEvent();
			return iPacketSize;
		}

		/// <summary>
		/// wave Monster List.
		/// </summary>
		public static int BS_BATTLE_WAVE_ENEMY_COLLECT_NFY(byte[] btBuffer, int iIndex)
		{
			int iPacketSize = 0;
			int iSize2 = 0;
			BS_BATTLE_WAVE_ENEMY_COLLECT_NFY _Recv = (BS_BATTLE_WAVE_ENEMY_COLLECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(BS_BATTLE_WAVE_ENEMY_COLLECT_NFY));

			iSize2 = iPacketSize;
			int col = _Recv.subPacketCnt;

            // If creation is deferred, User first reserves col enemy slots, and each kind is then
            // stored by index. Otherwise each enemy kind is created immediately.
            if (User.Instance.IsCreateBattleChar == false)
            {
                User.Instance.CreateBattleEnemyChar(col);
            }

            // The preload counters are reset before the loop: the expected total is col, the
            // loaded count starts at 0 and preload is on.
            ActorCreateAgent.EnemyMAX = col;
            ActorCreateAgent.LoadEnemyCount = 0;
            ActorCreateAgent.PreLoadEnemy = true;
            for (int i = 0; i < col; ++i)
			{
				SubPacket_WaveEnemyKind SubPacket = (SubPacket_WaveEnemyKind)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize2 , out iPacketSize, typeof(SubPacket_WaveEnemyKind));

                if (User.Instance.IsCreateBattleChar)
                {
                    ActorCreateAgent.CreateEnemy(SubPacket.Kind, 0);
                }
                else
                {
                    User.Instance.SetBattleEnemyChar(i, SubPacket.Kind);
                }
                // Advances past each sub-packet, with the same header-plus-entries sizing as the
                // hero handler.
                iSize2 += iPacketSize;
			}

			return iSize2;
		}

        /// <summary>
        /// 레이드 배틀 만들기.
        /// </summary>
		public static int BS_RAIDBATTLE_CREATE_NFY(byte[] btBuffer, int iIndex)
		{
			int iPacketSize = 0;
			int iSize2 = 0;
			BS_RAIDBATTLE_CREATE_NFY _Recv = (BS_RAIDBATTLE_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(BS_RAIDBATTLE_CREATE_NFY));

			iSize2 = iPacketSize;
			int col = _Recv.subPacketCnt;

			// Room identity is set before any UI or stage change, and the zone index is reset to
			// 1.
			User.Instance.BattleRoomUnique = _Recv.i64Battleunique;
			User.Instance.eRoomType = (eBattleRoomType)_Recv.BattleRoomType;
			User.Instance.GuildBattleType = (eGuildBattleType)_Recv.GuildBattleType;
			User.Instance.ZoneIndex = 1;

			ActorCreateAgent.LoadEnemyCount = 0;
			// Unlike the wave handler, enemy preloading is turned off for a raid.
			ActorCreateAgent.PreLoadEnemy = false;
			for (int i = 0; i < col; ++i)
			{
				// Each BattleRoomUser entry is deserialized to learn its size, so the returned
				// total covers the whole packet.
				BattleRoomUser SubPacket = (BattleRoomUser)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize2, out iPacketSize, typeof(BattleRoomUser));

				iSize2 += iPacketSize;
			}
            

            UIBattleTeamEdit _UI = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>(
                "Lobby_Bat_TeamEdit_Dlg",
                "UI Root (2D)", TsLoadRequest.LoadType.None);
            // An open team-edit dialog is closed, using a separate close call for event raids.
            if( _UI != null && _UI.gameObject.activeInHierarchy )
            {
                if (User.Instance.IsEventRaid)
                {
                    _UI.Temp_CloseByEventRaid();
                }
                else
                {
                    _UI.BtnClick_ClosePanel();
                }
            }

			UIFormManager.Instance.CloseUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
            UIFormManager.Instance.CloseUIForm<UIRaid_Matching>("Battle_Raid_Matching");

			NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle, null, null);

			// randomMap is stored both as the user's random map index and as the spawn manager's
			// floor unique.
			User.Instance.RandomMapIndex = _Recv.randomMap;
			SpawnManager.Instance.CurrentScenarioID = 0;
			SpawnManager.Instance.CurrentBattleMapID = _Recv.Mapindex;
			SpawnManager.Instance.CurrentFloorUnique = _Recv.randomMap;
			SpawnManager.Instance.CurrentBattleMapDifficultLevel = _Recv.i16DifficultyLevel;
			UnityEngine.Debug.LogError(string.Format("BS_RAIDBATTLE_CREATE_NFY {0}, {1}", (int)_Recv.Mapindex, _Recv.randomMap));

			User.Instance.BattleReLaod.Remove();

			// The stage transition depends on the current stage ID. Stage 8 pushes the raid stage
			// over itself (with false passed to PushStage). Stage 17 reloads the current stage.
			// Any other stage moves to the raid stage.
			if (InHouse.Framework.StageSystem.GetCurrentStageID() == 8)
			{
				InHouse.Framework.StageSystem.PushStage<GameStage.StgRaid>(false);
			}
			else if (17 != InHouse.Framework.StageSystem.GetCurrentStageID())
			{
				InHouse.Framework.StageSystem.MoveStage<GameStage.StgRaid>();
			}
			else
            {
				InHouse.Framework.StageSystem.ReloadStage();
			}

			return iSize2;

        }

        /// <summary>
        /// 배틀서버 AutoSKill 설정
        /// </summary>
        public static int BS_BATTLE_SET_AUTO_SKILL_ACK(byte[] btBuffer, int iIndex)
        {
            BS_BATTLE_SET_AUTO_SKILL_ACK Result;
            Result = (BS_BATTLE_SET_AUTO_SKILL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(BS_BATTLE_SET_AUTO_SKILL_ACK));

            // The server's auto-skill flag is forwarded to the battle UI. UIBattle.Instance is
            // used here without a null check.
            UIBattle.Instance.SetAutoSkill(Result.bIsAutoSKill);
            return iIndex;
        }
	}
}
