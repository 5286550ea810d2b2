/*
 * Reads framed packets from the parent Connector's socket and passes each decoded packet to the
 * parent's handler. Recv is polled repeatedly and runs a two-state machine: it first reads a
 * 5-byte header, then waits until the whole body named by the header's Size has arrived. The body
 * goes to OnDispatch, which looks up the command in a table that the constructor fills once. Each
 * bound method deserializes the bytes into a fresh packet object and calls the matching virtual
 * method on _parent.Handle. Receive errors are reported through Handle.Occur_PacketError.
 */
using System; 
using System.Collections.Generic;

using System.Net.Sockets;  

using ValtaNix.Net.Serialization;
using ValtaNix.AuthServer.PROTOCOL;  


namespace ValtaNix.AuthServer
{
    class Receiver
    {
		//사용할 델리게이트 선언
		private delegate void Func(byte[] packet);

		//맵핑 딕셔너리
		private Dictionary<COMMAND, Func> packetMappingDic = new Dictionary<COMMAND, Func>();

		//헤더 (패킷 연걸 가지고 있기에. 선언)
		private HEADER _recvheader = new HEADER();

		//RecvState
		enum RecvState { Recv_Header, Recv_Body,};

		/// <summary>
		/// The owning connection, which supplies the socket, polling, the receive and timeout
		/// checks, logging, and the handler that gets the decoded packets.
		/// </summary>
		Connector _parent = null;

		/// <summary>
		/// Kept between Recv calls, so a body that arrives later than its header is read on a later
		/// call, with the header already stored in _recvheader.
		/// </summary>
		RecvState _eRecvState = RecvState.Recv_Header;

		public Receiver(Connector parent)
		{
			_parent = parent;

			// Each command may be bound only once, because Dictionary.Add throws on a duplicate
			// key and that would make the constructor fail.
			BIND(COMMAND.SU_LOGIN_ACK, OnRecv_SU_LOGIN_ACK);
			BIND(COMMAND.SU_SERVERINFO_ACK, OnRecv_SU_SERVERINFO_ACK);
            BIND(COMMAND.SU_Board_PGList_ACK, OnRecv_SU_Board_PGList_ACK);
            BIND(COMMAND.SU_PushToken_Set_ACK, OnRecv_SU_PushToken_Set_ACK);
            BIND(COMMAND.SU_OTP_Region_School_Set_ACK, OnRecv_SU_OTP_Region_School_Set_ACK);

            BIND(COMMAND.SU_OTP_Auth_Set_ACK, OnRecv_SU_OTP_Auth_Set_ACK);
            BIND(COMMAND.SU_EXTRA_DATA_ACK, OnRecv_SU_EXTRA_DATA_ACK);

            BIND(COMMAND.SU_Member_Login_info_Change_ACK, OnRecv_SU_Member_Login_info_Change_ACK);


            // The ART commands are bound the same way, including the REQ packets, which are
            // received and forwarded to the handler just like the ACKs.
            BIND(COMMAND.CU_ART_Manual_Login_ACK, OnRecv_CU_ART_Manual_Login_ACK);
            BIND(COMMAND.CU_ART_Auto_Login_ACK, OnRecv_CU_ART_Auto_Login_ACK);
            BIND(COMMAND.UC_ART_ServerData_NFY, OnRecv_UC_ART_ServerData_NFY);
            BIND(COMMAND.UC_ART_ServerList_NFY, OnRecv_UC_ART_ServerList_NFY);
            BIND(COMMAND.CU_ART_Member_Create_ACK, OnRecv_CU_ART_Member_Create_ACK);
            BIND(COMMAND.US_ART_ServerData_REQ, OnRecv_US_ART_ServerData_REQ);
            BIND(COMMAND.US_ART_ServerList_REQ, OnRecv_US_ART_ServerList_REQ);
            BIND(COMMAND.UL_ART_Log_ServerData_NFY, OnRecv_UL_ART_Log_ServerData_NFY);

		} 
        //패킷 맵핑
        private void BIND(COMMAND command, Func method)
		{
			packetMappingDic.Add(command, method);
		}

        //수신
		public void Recv()
		{
			//여기서 패킷 확인.
			try
			{
                // Nothing is read unless the socket reports readable data; otherwise the call
                // returns and the current state is kept for the next call.
                if (_parent.Poll(SelectMode.SelectRead, 10))
                {
                    // The header is 5 bytes (UInt16 Size, Byte CheckSum, UInt16 Command), so it is
                    // read only once all 5 bytes are available.
                    if (_eRecvState == RecvState.Recv_Header && _parent.Sock.Available >= 5)
                    {
                        RecvHeader(ref _recvheader);
                        _eRecvState = RecvState.Recv_Body;

                    }

                     
                    if (_eRecvState == RecvState.Recv_Body)
                    {
                        // A Size of zero or a Command outside 7000 to 10000 inclusive is reported
                        // as a receive error, and nothing more is read on this call.
                        if (_recvheader.Size == 0 || _recvheader.Command < 7000||_recvheader.Command>10000)
                        {
                            _parent.Handle.Occur_PacketError(PACKETERRORTYPE.RECVERR);
                            return;
                        }


                        // Size counts the header as well, so the body length is Size minus 5; for
                        // example, Size 25 gives a 20-byte body. A Size below 5 makes the length
                        // negative, and allocating the array then throws into the catch below.
                        int size = _recvheader.Size - 5;

                        // The body is read only after all of it has arrived; until then the state
                        // stays Recv_Body and later calls try again.
                        if (_parent.Sock.Available >= size)
                        {
                            byte[] RecvBuf = new byte[size];

                            int len = _parent.Sock.Receive(RecvBuf);
                            // The Connector's receive and timeout checks are updated after a full
                            // body arrives and before the handler runs.
                            _parent.StopPacketRecvCheck();
                            _parent.StartTimeoutCheck();
                            OnDispatch((COMMAND)_recvheader.Command, RecvBuf);

                            // The state returns to Recv_Header only after dispatch, so the next
                            // packet starts with a fresh header read.
                            _eRecvState = RecvState.Recv_Header; 
                        }

                        

                    }
                }

                
			}catch(Exception)
			{
                // Any exception resets the state to header reading, so the next call starts on a
                // new header, and the error is passed to the handler.
                _eRecvState = RecvState.Recv_Header;
                _parent.Handle.Occur_PacketError(PACKETERRORTYPE.RECVERR);
            }

		}


        //헤더 수신

		private int RecvHeader(ref HEADER header)
		{
			try
			{

				byte[] headerBuf = new byte[5];

                int len = _parent.Sock.Receive(headerBuf);
                
                // HEADER is a struct, so it is passed by ref; this way the deserialized values
                // land in _recvheader and not in a copy.
                RawSerializer rs = new RawSerializer(header.GetType(), false);
                System.IO.MemoryStream stream = new System.IO.MemoryStream(headerBuf);
                rs.Deserialize(ref header, stream);
				
                return len;
						
                
			}
			catch(Exception)
			{
			}
			// Any exception while reading the header is swallowed here and 0 is returned; Recv
			// still switches to the body state.
			return 0;
			
		}

     
        //역직렬화
		object DeserializePacket(byte[] buffer, object packet )
		{

            // The caller passes a new packet instance, which is filled from the body bytes and
            // returned so the caller can cast it to its own type.
            RawSerializer rs = new RawSerializer(packet.GetType(), false);
			System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer);

            rs.Deserialize(packet, stream);

			return packet;
		}
	

		int OnDispatch(COMMAND command, byte[] packet)
		{
			Func func = null;
			// A command with no bound method returns -1 and its body is dropped. A bound command
			// is logged by name before its method runs, and then 0 is returned.
			if(packetMappingDic.TryGetValue(command, out func)==true)
			{
				_parent.WriteLog(Connector.LOGTYPE.RS,string.Format("{0}",command));
				func(packet);
			}
			else
			{
				return -1;
			}
			return 0;
		}


		/// <summary>
		/// Every OnRecv_ method works the same way: it deserializes the body into a fresh instance
		/// of its packet type and forwards it to one virtual method of _parent.Handle. Board list
		/// ACKs go to OnWebViewCheckGet.
		/// </summary>
		void OnRecv_SU_Board_PGList_ACK(byte[] packet)
		{
			SU_Board_PGList_ACK recvPacket = (SU_Board_PGList_ACK)DeserializePacket(packet, new SU_Board_PGList_ACK());

			_parent.Handle.OnWebViewCheckGet(recvPacket);
		} 

		void OnRecv_SU_OTP_Auth_Set_ACK(byte[] packet)
		{
			SU_OTP_Auth_Set_ACK recvPacket = (SU_OTP_Auth_Set_ACK)DeserializePacket(packet, new SU_OTP_Auth_Set_ACK());

			_parent.Handle.OnOTP_AuthKey(recvPacket);
		}
		void OnRecv_SU_PushToken_Set_ACK(byte[] packet)
		{
			SU_PushToken_Set_ACK recvPacket = (SU_PushToken_Set_ACK)DeserializePacket(packet, new SU_PushToken_Set_ACK());

			_parent.Handle.OnPushTokenSet(recvPacket);
		}

		void OnRecv_SU_OTP_Region_School_Set_ACK(byte[] packet)
		{
			SU_OTP_Region_School_Set_ACK recvPacket = (SU_OTP_Region_School_Set_ACK)DeserializePacket(packet, new SU_OTP_Region_School_Set_ACK());
			
            _parent.Handle.OnOTP_RegionSchool(recvPacket);
		}
		void OnRecv_SU_Member_Login_info_Change_ACK(byte[] packet)
		{
			SU_Member_Login_info_Change_ACK recvPacket = (SU_Member_Login_info_Change_ACK)DeserializePacket(packet, new SU_Member_Login_info_Change_ACK());
			
            _parent.Handle.OnMember_LoginInfo_Change(recvPacket);
		}

		void OnRecv_SU_EXTRA_DATA_ACK(byte[] packet)
		{
			SU_EXTRA_DATA_ACK recvPacket = (SU_EXTRA_DATA_ACK)DeserializePacket(packet, new SU_EXTRA_DATA_ACK());
            _parent.Handle.OnGetExtraData(recvPacket);
		}

        void OnRecv_SU_LOGIN_ACK(byte[] packet)
        {
            SU_LOGIN_ACK recvPacket = (SU_LOGIN_ACK)DeserializePacket(packet, new SU_LOGIN_ACK());
            _parent.Handle.OnLogin(recvPacket); 
        }
        void OnRecv_SU_SERVERINFO_ACK(byte[] packet)
        {
            SU_SERVERINFO_ACK recvPacket = (SU_SERVERINFO_ACK)DeserializePacket(packet, new SU_SERVERINFO_ACK());
            _parent.Handle.OnServerInfo(recvPacket); 
        }

        #region ART(안드로이드 런쳐)
        /// <summary>
        /// Manual login ACKs go to OnUser_Login_ART, and auto login ACKs go to OnAuthkey_Login_ART.
        /// </summary>
        void OnRecv_CU_ART_Manual_Login_ACK(byte[] packet)
        {
            CU_ART_Manual_Login_ACK recvPacket = (CU_ART_Manual_Login_ACK)DeserializePacket(packet, new CU_ART_Manual_Login_ACK());
            _parent.Handle.OnUser_Login_ART(recvPacket);
        }
        void OnRecv_CU_ART_Auto_Login_ACK(byte[] packet)
        {
            CU_ART_Auto_Login_ACK recvPacket = (CU_ART_Auto_Login_ACK)DeserializePacket(packet, new CU_ART_Auto_Login_ACK());
            _parent.Handle.OnAuthkey_Login_ART(recvPacket);
        }
        void OnRecv_UC_ART_ServerData_NFY(byte[] packet)
        {
            UC_ART_ServerData_NFY recvPacket = (UC_ART_ServerData_NFY)DeserializePacket(packet, new UC_ART_ServerData_NFY());
            _parent.Handle.OnServerData_Get_ART(recvPacket);
        }
        void OnRecv_UC_ART_ServerList_NFY(byte[] packet)
        {
            UC_ART_ServerList_NFY recvPacket = (UC_ART_ServerList_NFY)DeserializePacket(packet, new UC_ART_ServerList_NFY());
            _parent.Handle.OnServerList_Get_ART(recvPacket);
        }
        void OnRecv_CU_ART_Member_Create_ACK(byte[] packet)
        {
            CU_ART_Member_Create_ACK recvPacket = (CU_ART_Member_Create_ACK)DeserializePacket(packet, new CU_ART_Member_Create_ACK());
            _parent.Handle.OnCreate_User_ART(recvPacket);
        }
        void OnRecv_US_ART_ServerData_REQ(byte[] packet)
        {
            US_ART_ServerData_REQ recvPacket = (US_ART_ServerData_REQ)DeserializePacket(packet, new US_ART_ServerData_REQ());
            _parent.Handle.OnServerData_REQ_ART(recvPacket);
        }
        void OnRecv_US_ART_ServerList_REQ(byte[] packet)
        {
            US_ART_ServerList_REQ recvPacket = (US_ART_ServerList_REQ)DeserializePacket(packet, new US_ART_ServerList_REQ());
            _parent.Handle.OnServerList_REQ_ART(recvPacket);
        }
        /// <summary>
        /// Log server data notifications are forwarded to OnLog_ART.
        /// </summary>
        void OnRecv_UL_ART_Log_ServerData_NFY(byte[] packet)
        {
            UL_ART_Log_ServerData_NFY recvPacket = (UL_ART_Log_ServerData_NFY)DeserializePacket(packet, new UL_ART_Log_ServerData_NFY());
            _parent.Handle.OnLog_ART(recvPacket);
        }
        #endregion//ART(안드로이드 런쳐)

     
    }
}
