/*
 * Queues outgoing auth-protocol packets and writes them to the parent Connector's socket one at a
 * time. Each send_ method only builds a request object and enqueues it with its COMMAND. Nothing
 * reaches the wire until Send is called, and Send dequeues at most one packet per call while the
 * connection is established. __send serializes the payload into a scratch buffer, writes a
 * five-byte HEADER and then the payload, and afterwards either starts a reply check or closes the
 * socket. The _isBusy/_isFinish flags and the last command and packet are shared by Send and
 * __send, so a write that throws is repeated on the next call.
 */
using ValtaNix.AuthServer.PROTOCOL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace ValtaNix.AuthServer
{
    class Sender
    {
        /// <summary>
        /// Holds packet counters and the time of construction. Delta turns the time since
        /// construction into a rate per second.
        /// </summary>
        class StatsInfo
        {
            DateTime _last;
            public int inPackets, outPackets;
            public int dispatched;
            public int processed;

            public StatsInfo()
            {
                _last = DateTime.Now;
                inPackets = 0;
                outPackets = 0;
                dispatched = 0;
                processed = 0;
            }

            public double Delta {
                get {
                    var delta = DateTime.Now - _last;
                    // There are 10,000,000 ticks in a second, so this is the reciprocal of the
                    // elapsed seconds. For example, 2 s elapsed is 20,000,000 ticks, which gives
                    // 0.5. Zero elapsed ticks gives double infinity rather than an exception.
                    return 10000000.0 / delta.Ticks;
                }
            }
        }

        /// <summary>
        /// Pairs a command code with its payload. The payload's runtime type drives
        /// SerializePacket. The struct is boxed in the non-generic queue and unboxed by the cast in
        /// Send.
        /// </summary>
        public struct PacketQueueInstance
        {
            public COMMAND command;
            public object packet;

            public PacketQueueInstance(COMMAND _command, object _packet)
            {
                command = _command;
                packet = _packet;
            }
        }

        private Connector _parent;
        private string _serverKey;
        /// <summary>
        /// Starts true so that a disconnected Send with an empty queue has no pending work and
        /// makes no reconnect attempt. It is false only between dequeuing a packet and a successful
        /// write.
        /// </summary>
        private bool _isFinish = true;
        /// <summary>
        /// Set at the start of every __send, before the write is tried. ReSend replays it, and the
        /// give-up path logs lastSendcommand.
        /// </summary>
        private object lastSendPacket;
        private COMMAND lastSendcommand;
        private bool _isBusy = false;
        /// <summary>
        /// The synchronized wrapper makes each single Enqueue, Dequeue, Count or Clear call
        /// thread-safe on its own. Packets leave in enqueue order.
        /// </summary>
        private Queue packetQueue = Queue.Synchronized(new Queue());
        /// <summary>
        /// Counts Connector restarts while the link is down. It reaches at most retryCountMax, and
        /// is reset whenever the connection is up, after a successful write, or after giving up.
        /// </summary>
        private int retryCount = 0;
        private readonly int retryCountMax = 5;
        /// <summary>
        /// Message of the last exception thrown by a socket write. It is cleared on success and
        /// logged once the retries run out.
        /// </summary>
        string errorMessage = string.Empty;

        /// <summary>
        /// Commands that expect no reply. After one of these is sent, __send closes the socket
        /// instead of starting a receive check.
        /// </summary>
        private List<COMMAND> NotReturnPacketList = new List<COMMAND>();
        /// <summary>
        /// An elapsed time of zero means no reconnect attempt is pending, and Send's first retry
        /// branch depends on that.
        /// </summary>
        private Stopwatch _stopwatch_Restart = new Stopwatch();

        public Sender(Connector parent, string serverName, string serverType, AuthServerHandler handler)
        {
            _parent = parent;
            _serverKey = string.Empty;
            // Makes sure the elapsed time is zero, so the first disconnected Send restarts the
            // Connector at once.
            _stopwatch_Restart.Stop();
            _stopwatch_Restart.Reset();
            SetNotReturnPacketList();
        }

        public string ServerKey
        {
            get
            {
                return _serverKey;
            }
            set
            {
                _serverKey = value;
            }
        }

        private int UsedMemory
        {
            // Reports the process's peak working set in KB, not its current use. For example,
            // 52,428,800 bytes gives 51200.
            get { return ((int)(Process.GetCurrentProcess().PeakWorkingSet64 / (1024.0))); }
        }

        /// <summary>
        /// Like every send_ method here, this only fills a request and enqueues it. The packet goes
        /// out on a later Send call.
        /// </summary>
        public void send_CU_ART_Manual_Login_REQ(string id, string pwd, string pushToken, string deviceID, int platform, int authPlatform, long npSN, string npToken, string OSVersion, string deviceModel, string contryCode, string ip)
        {
            CU_ART_Manual_Login_REQ request = new CU_ART_Manual_Login_REQ();
            request.id = id;
            request.pwd = pwd;
            request.pushToken = pushToken;
            request.deviceID = deviceID;
            request.platform = platform;
            request.authPlatform = authPlatform;
            request.npSN = npSN;
            request.npToken = npToken;
            request.OSVersion = OSVersion;
            request.deviceModel = deviceModel;
            request.contryCode = contryCode;
            request.ip = ip;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Manual_Login_REQ, request));
        }

        public void send_CU_ART_Auto_Login_REQ(string authkey, string pushToken, string deviceID, int platform, string OSVersion, string deviceModel, string contryCode, string ip)
        {
            CU_ART_Auto_Login_REQ request = new CU_ART_Auto_Login_REQ();
            request.authkey = authkey;
            request.pushToken = pushToken;
            request.deviceID = deviceID;
            request.platform = platform;
            request.OSVersion = OSVersion;
            request.deviceModel = deviceModel;
            request.contryCode = contryCode;
            request.ip = ip;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Auto_Login_REQ, request));
        }

        public void send_CU_ART_Member_Create_REQ(string id, string pwd, string deviceID, int platform, int authPlatform, string OSVersion, string deviceModel)
        {
            CU_ART_Member_Create_REQ request = new CU_ART_Member_Create_REQ();
            request.id = id;
            request.pwd = pwd;
            request.deviceID = deviceID;
            request.platform = platform;
            request.authPlatform = authPlatform;
            request.OSVersion = OSVersion;
            request.deviceModel = deviceModel;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.CU_ART_Member_Create_REQ, request));
        }

        public void send_SU_ART_Logout_NFY(long userID, string name, int WID, int GID, int previousWID, int previousCHID)
        {
            SU_ART_Logout_NFY request = new SU_ART_Logout_NFY();
            request.userID = userID;
            request.name = name;
            request.WID = WID;
            request.GID = GID;
            request.previousWID = previousWID;
            request.previousCHID = previousCHID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ART_Logout_NFY, request));
        }

        public void send_SU_ART_Char_Name_Set_NFY(long userID, string name, int WID)
        {
            SU_ART_Char_Name_Set_NFY request = new SU_ART_Char_Name_Set_NFY();
            request.userID = userID;
            request.name = name;
            request.WID = WID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ART_Char_Name_Set_NFY, request));
        }

        /// <summary>
        /// The protocol field is an int, so the enum is stored by its numeric value.
        /// </summary>
        public void send_SU_Server_Type_NFY(e_SERVERTYPE type)
        {
            SU_Server_Type_NFY nfy = new SU_Server_Type_NFY();
            nfy.type = (int)type;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Server_Type_NFY, nfy));
        }

        public void send_US_ART_ServerList_ACK(long userID, string serverList, int count, int userSession)
        {
            US_ART_ServerList_ACK ack = new US_ART_ServerList_ACK();
            ack.userID = userID;
            ack.count = count;
            ack.serverList = serverList;
            ack.userSession = userSession;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.US_ART_ServerList_ACK, ack));
        }

        public void send_US_ART_ServerData_ACK(int result, long userID, string authkey, int WID, int GID, string ip, int port, int userSession)
        {
            US_ART_ServerData_ACK ack = new US_ART_ServerData_ACK();
            ack.result = result;
            ack.userID = userID;
            ack.authkey = authkey;
            ack.WID = WID;
            ack.GID = GID;
            ack.ip = ip;
            ack.port = port;
            ack.userSession = userSession;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.US_ART_ServerData_ACK, ack));
        }

        /// <summary>
        /// Meant to be called repeatedly. Each call either sends or resends one packet, or advances
        /// the reconnect state machine by one step. It then tops the queue up with a heartbeat if
        /// needed.
        /// </summary>
        public void Send()
        {
            if (_parent.Established)
            {
                // While connected, all reconnect state is cleared, so a later disconnect starts
                // with an immediate restart and a fresh budget of five attempts.
                _stopwatch_Restart.Stop();
                _stopwatch_Restart.Reset();
                retryCount = 0;
                if (!_isBusy)
                {
                    if (packetQueue.Count > 0)
                    {
                        // The flags are set before the write. If __send throws, they stay set, and
                        // the next call takes the ReSend branch.
                        _isBusy = true;
                        _isFinish = false;
                        PacketQueueInstance packetInstance = (PacketQueueInstance)packetQueue.Dequeue();
                        __send(packetInstance.command, packetInstance.packet);
                    }
                }
                else
                {
                    // Reached only after a write threw: the packet was dequeued but never
                    // confirmed, so the same command and packet are sent again.
                    if (_isBusy && !_isFinish)
                    {
                        ReSend();
                    }
                }
            }
            else
            {
                // Reconnection is attempted only when something is waiting: queued packets, or a
                // dequeued packet that failed to send.
                if (packetQueue.Count > 0 || !_isFinish)
                {
                    // First attempt: the stopwatch is at zero, so the Connector is restarted at
                    // once and timing starts. With later restarts once at least a second has
                    // passed, five attempts land at about 0, 1, 2, 3 and 4 seconds.
                    if (_stopwatch_Restart.ElapsedMilliseconds == 0 && retryCount < retryCountMax)
                    {
                        _stopwatch_Restart.Start();
                        retryCount++;
                        Connector.Instance.ReStart();
                    }
                    else if (retryCount == retryCountMax)
                    {
                        // After five attempts, the stopwatch is zeroed so that a later round can
                        // start again with an immediate restart.
                        _stopwatch_Restart.Stop();
                        _stopwatch_Restart.Reset();
                        
                        _parent.WriteLog(Connector.LOGTYPE.SF, string.Format("{0}", (ushort)lastSendcommand));
                        _parent.WriteLog(Connector.LOGTYPE.SF, errorMessage);

                        // If the Connector can switch servers, it restarts and the queue is kept.
                        // Otherwise all pending packets are dropped and the flags go back to idle,
                        // so there is no more pending work.
                        if (_parent.ReConnectToAnotherServer())
                        {
                            Connector.Instance.ReStart();
                        }
                        else
                        {
                            packetQueue.Clear();
                            _isBusy = false;
                            _isFinish = true;
                        }
                        
                        // Resetting the count here lets the next disconnected call begin a new
                        // round of five.
                        retryCount = 0;
                    }
                    else
                    {
                        // Integer division makes this true only once 1000 ms or more have passed
                        // since the previous restart.
                        if (_stopwatch_Restart.ElapsedMilliseconds / 1000 >= 1)
                        {
                            _stopwatch_Restart.Stop();
                            _stopwatch_Restart.Reset();
                            _stopwatch_Restart.Start();
                            retryCount++;
                            Connector.Instance.ReStart();
                        }
                    }
                }
            }

            // A heartbeat is queued only when nothing else is waiting. It is sent on a later call.
            if (packetQueue.Count == 0 && _parent.NeedHeartbeat())
            {
                // An unfilled default payload: only the command and the serialized struct go out.
                Heartbeat_NFY packet = default(Heartbeat_NFY);

                packetQueue.Enqueue(new PacketQueueInstance(COMMAND.Heartbeat_NFY, packet));
            }
        }

        /// <summary>
        /// The password is sent as the SHA-1 of its UTF-8 bytes, written as 40 hex characters, two
        /// per byte, and upper-cased here.
        /// </summary>
        public void send_SU_Member_Ins_REQ(string id, string pw, int platform, int authPlatform, string deviceID, long userSN)
        {
            PROTOCOL.SU_Member_Insert_REQ request = new PROTOCOL.SU_Member_Insert_REQ();

            System.Security.Cryptography.HashAlgorithm ha = System.Security.Cryptography.SHA1.Create();
            byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(pw));

            StringBuilder buf = new StringBuilder();
            foreach (byte b in hash)
            {
                buf.Append(b.ToString("x2"));
            }
            request.uid = id;
            request.pwd = buf.ToString().ToUpper();
            request.nPlatForm = platform;
            request.authPlatform = authPlatform;
            request.deviceID = deviceID;
            request.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Insert_REQ, request));
        }

        public void send_SU_Member_Auth_REQ(string id, string pw, int authPlatform, string deviceID)
        {
            PROTOCOL.SU_Member_Auth_REQ request = new PROTOCOL.SU_Member_Auth_REQ();

            System.Security.Cryptography.HashAlgorithm ha = System.Security.Cryptography.SHA1.Create();
            byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(pw));

            StringBuilder buf = new StringBuilder();
            foreach (byte b in hash)
            {
                buf.Append(b.ToString("x2"));
            }
            request.uid = id;
            request.pwd = buf.ToString().ToUpper();
            request.authPlatform = authPlatform;
            request.deviceID = deviceID;

            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Auth_REQ, request));
        }

        public void send_SU_AuthKeyCheck_REQ(string authkey, long userSN)
        {
            PROTOCOL.SU_AuthkeyCheck_REQ request = new PROTOCOL.SU_AuthkeyCheck_REQ();
            request.userSN = userSN;
            request.authkey = authkey;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_AuthkeyCheck_REQ, request));
        }

        public void send_SU_PasswordSearchSet_REQ(string id)
        {
            PROTOCOL.SU_PasswordSearchSet_REQ request = new PROTOCOL.SU_PasswordSearchSet_REQ();
            request.uid = id;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_PasswordSearchSet_REQ, request));
        }
        public void send_SU_Board_PGList_REQ()
        {
            // Default value with no fields set. The command alone carries the request.
            PROTOCOL.SU_Board_PGList_REQ request = default(PROTOCOL.SU_Board_PGList_REQ);
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Board_PGList_REQ, request));
        }
        public void send_SU_Login_Bypass_Sel_List_REQ(long userSN)
        {
            PROTOCOL.SU_Login_Bypass_Sel_List_REQ request = new SU_Login_Bypass_Sel_List_REQ();
            request.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Login_Bypass_Sel_List_REQ, request));
        }

        public void send_SU_WorldList_Get_REQ(long userSN)
        {
            PROTOCOL.SU_WorldList_Get_REQ request = new PROTOCOL.SU_WorldList_Get_REQ();
            request.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_WorldList_Get_REQ, request));
        }

        public void send_SU_ServerList_Get_REQ(short worldID)
        {
            PROTOCOL.SU_ServerList_Get_REQ request = new PROTOCOL.SU_ServerList_Get_REQ();
            request.worldID = worldID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_ServerList_Get_REQ, request));
        }

        public void send_SU_OTP_Auth_Set_REQ(string id, long userSN, int authPlatform, string worldType, OTP_EXTRATYPE ExtraType)
        {
            PROTOCOL.SU_OTP_Auth_Set_REQ request = new PROTOCOL.SU_OTP_Auth_Set_REQ();
            request.userID = id;
            request.userSN = userSN;
            request.authplatform = authPlatform;
            request.worldType = worldType;
            request.ExtraType = ExtraType;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_OTP_Auth_Set_REQ, request));
        }

        public void send_SU_Auth_End_NFY()
        {
            PROTOCOL.SU_Auth_End_NFY request = default(PROTOCOL.SU_Auth_End_NFY);
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Auth_End_NFY, request));
        }

        /// <summary>
        /// The hashID is SHA-1 hashed like the passwords, but sent as lower-case hex.
        /// </summary>
        public void send_SU_PushToken_Set_REQ(long userSN, string hashID, string pushToken)
        {
            PROTOCOL.SU_PushToken_Set_REQ request = new PROTOCOL.SU_PushToken_Set_REQ();
            System.Security.Cryptography.HashAlgorithm ha = System.Security.Cryptography.SHA1.Create();
            byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(hashID));

            StringBuilder buf = new StringBuilder();
            foreach (byte b in hash)
            {
                buf.Append(b.ToString("x2"));
            }

            request.userSN = userSN;
            request.hashID = buf.ToString().ToLower();
            request.pushToken = pushToken;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_PushToken_Set_REQ, request));
        }

        public void send_SU_OTP_Region_School_Set_REQ(long userSN, string nickName, int schoolID, int authLevel, int worldID)
        {
            PROTOCOL.SU_OTP_Region_School_Set_REQ request = new PROTOCOL.SU_OTP_Region_School_Set_REQ();
            request.userSN = userSN;
            request.nickName = nickName;
            request.schoolID = schoolID;
            request.authLevel = authLevel;
            request.worldID = worldID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_OTP_Region_School_Set_REQ, request));
        }

        public void send_SU_Member_Check_Get_REQ(string id)
        {
            PROTOCOL.SU_Member_Check_Get_REQ request = new PROTOCOL.SU_Member_Check_Get_REQ();
            request.id = id;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Check_Get_REQ, request));
        }

        public void send_SU_Member_Login_info_Change_REQ(long userSN, string id, string pw, int authPlatform)
        {
            PROTOCOL.SU_Member_Login_info_Change_REQ request = new PROTOCOL.SU_Member_Login_info_Change_REQ();

            System.Security.Cryptography.HashAlgorithm ha = System.Security.Cryptography.SHA1.Create();
            byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(pw));

            StringBuilder buf = new StringBuilder();
            foreach (byte b in hash)
            {
                buf.Append(b.ToString("x2"));
            }
            request.userSN = userSN;
            request.uid = id;
            // This request sends the password hash in lower-case hex.
            request.pwd = buf.ToString().ToLower();
            request.authplatform = authPlatform;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Member_Login_info_Change_REQ, request));
        }
        /// <summary>
        /// The APK version is sent in the clientVersion field.
        /// </summary>
        public void send_SU_Check_APK_Patch_REQ(int masterLevel, int APKVersion)
        {
            PROTOCOL.SU_Check_APK_Patch_REQ request = new SU_Check_APK_Patch_REQ();

            request.masterLevel = masterLevel;
            request.clientVersion = APKVersion;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Check_APK_Patch_REQ, request));
        }

        public void send_SU_EXTRA_DATA_REQ(string section, string column)
        {
            PROTOCOL.SU_EXTRA_DATA_REQ request = new SU_EXTRA_DATA_REQ();

            request.section = section;
            request.column = column;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_EXTRA_DATA_REQ, request));
        }

        public void send_SU_Manual_Login_REQ(string userID, string pw, int authPlatform, int platform, string deviceID, int clientVersion, string extraDataSection, string extraDataColumn)
        {
            PROTOCOL.SU_MANUAL_LOGIN_REQ request = new PROTOCOL.SU_MANUAL_LOGIN_REQ();

            System.Security.Cryptography.HashAlgorithm ha = System.Security.Cryptography.SHA1.Create();
            byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(pw));

            StringBuilder buf = new StringBuilder();
            foreach (byte b in hash)
            {
                buf.Append(b.ToString("x2"));
            }
            request.userID = userID;
            request.pwd = buf.ToString().ToUpper();
            request.authPlatform = authPlatform;
            request.platform = platform;
            request.deviceID = deviceID;
            request.clientVersion = clientVersion;
            request.extraDataSection = extraDataSection;
            request.extraDataColumn = extraDataColumn;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_MANUAL_LOGIN_REQ, request));
        }

        public void send_SU_Auto_Login_REQ(string authkey, long userSN, int clientVersion, string extraDataSection, string extraDataColumn)
        {
            PROTOCOL.SU_AUTO_LOGIN_REQ request = new PROTOCOL.SU_AUTO_LOGIN_REQ();
            request.authkey = authkey;
            request.userSN = userSN;
            request.clientVersion = clientVersion;
            request.extraDataSection = extraDataSection;
            request.extraDataColumn = extraDataColumn;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_AUTO_LOGIN_REQ, request));
        }

        public void send_SU_SERVERINFO_REQ(long userSN)
        {
            PROTOCOL.SU_SERVERINFO_REQ request = new PROTOCOL.SU_SERVERINFO_REQ();
            request.userSN = userSN;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_SERVERINFO_REQ, request));
        }

        /// <summary>
        /// Enqueued under the SU_Nation_Set_NFY command, not a REQ command.
        /// </summary>
        public void send_SU_Nation_Set_REQ(long userSN, string nationStr)
        {
            PROTOCOL.SU_Nation_Set_NFY request = new PROTOCOL.SU_Nation_Set_NFY();
            request.userSN = userSN;
            request.nation = nationStr;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Nation_Set_NFY, request));
        }

        public void Send_SU_Push_Terms_NFY(string deviceID)
        {
            PROTOCOL.SU_Push_Terms_NFY request = new PROTOCOL.SU_Push_Terms_NFY();
            request.deviceID = deviceID;
            packetQueue.Enqueue(new PacketQueueInstance(COMMAND.SU_Push_Terms_NFY, request));
        }

        /// <summary>
        /// Writes the last command and packet again. __send sets them, so calling this before any
        /// send passes a default command and a null packet.
        /// </summary>
        public void ReSend()
        {
            __send(lastSendcommand, lastSendPacket);
        }

        void SetNotReturnPacketList()
        {
            // Adds the single command that is sent without waiting for a reply.
            NotReturnPacketList.Add((COMMAND)7021);
        }

        /// <summary>
        /// Writes one packet synchronously. On success, it clears the busy state and arms the
        /// Connector's checks. On an exception, it only records the message, leaving the busy state
        /// for Send to retry.
        /// </summary>
        private void __send(COMMAND command, object packet)
        {
            lastSendPacket = packet;
            lastSendcommand = command;
            // The payload must serialize into 32,768 bytes. Its size is also sent as a ushort.
            byte[] buffer = new byte[0x8000];

            byte[] header;
            ushort size;

            // Only command values strictly between 7000 and 10000 are serialized and written. Any
            // other command returns here with nothing sent.
            if (7000 < (ushort)command && 10000 > (ushort)command)
            {
                // The header is a fixed five bytes, and its size field covers itself plus the
                // payload.
                header = new byte[5];
                size = SerializePacket(buffer, packet);
                SerializeHeader(header, size, (ushort)command);
            }
            else
            {
                return;
            }

            try
            {
                // Header and payload are two separate Send calls. A payload of zero bytes sends
                // only the header.
                _parent.Sock.Send(header);
                if (size > 0) _parent.Sock.Send(buffer, size, SocketFlags.None);
                _parent.WriteLog(Connector.LOGTYPE.SS, string.Format("{0}", (ushort)command));
                // Commands that expect a reply start the Connector's receive check.
                // Fire-and-forget commands close the socket right after the write.
                if (NeedPacketRecvCheck(command))
                {
                    _parent.StartPacketRecvCheck();
                }
                else
                {
                    _parent.SockClose();
                    _parent.WriteLog(Connector.LOGTYPE.INFO, "SC");
                }
                // Reached only if both writes succeeded. It clears the state Send uses to detect a
                // failed write.
                _isBusy = false;
                _isFinish = true;
                retryCount = 0;
                errorMessage = string.Empty;
                // Runs for both the reply and the close branch.
                _parent.StartTimeoutCheck();
            }
            catch (Exception e)
            {
                // Swallowed on purpose. The flags stay busy and unfinished, so the next Send call
                // resends or reconnects.
                errorMessage = e.Message;
            }
        }

        /// <summary>
        /// Returns true unless the command is listed in NotReturnPacketList.
        /// </summary>
        private bool NeedPacketRecvCheck(COMMAND command)
        {
            var ret = true;

            if (NotReturnPacketList.Contains(command))
            {
                ret = false;
            }

            return ret;
        }

        private void SerializeHeader(byte[] buffer, ushort size, ushort command)
        {
            int serializeSize;
            // The length field counts the header too. For example, a 20-byte payload gives 25.
            HEADER header = new HEADER((ushort)(size + 5), command);

            ValtaNix.Net.Serialization.RawSerializer serializer = new ValtaNix.Net.Serialization.RawSerializer(header.GetType(), false);

            // The stream wraps the caller's array, so serialization writes straight into header.
            MemoryStream ms = new MemoryStream(buffer);
            serializer.Serialize(header, ms, out serializeSize);
        }

        /// <summary>
        /// Places two fixed marker bytes at offsets 5 and 6 and returns their count. The buffer
        /// must be at least 7 bytes long.
        /// </summary>
        private ushort SerializeHeaderEx(byte[] buffer)
        {
            buffer[5] = (byte)'^';
            buffer[6] = (byte)'|';
            return 2;
        }

        private ushort SerializePacket(byte[] buffer, object packet)
        {
            int serializeSize;

            // The serializer is built from the payload's runtime type, so any boxed struct from
            // the queue can be passed.
            ValtaNix.Net.Serialization.RawSerializer serializer = new ValtaNix.Net.Serialization.RawSerializer(packet.GetType(), false);

            // A MemoryStream over a fixed array cannot grow, so a payload larger than the buffer
            // throws instead of resizing.
            MemoryStream ms = new MemoryStream(buffer);
            serializer.Serialize(packet, ms, out serializeSize);

            // The byte count written is narrowed to ushort. __send uses it for the payload write
            // and the header length.
            return (ushort)serializeSize;
        }
    }
}
