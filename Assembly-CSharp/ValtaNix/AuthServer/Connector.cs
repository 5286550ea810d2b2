/*
 * Runs the client's TCP link to an auth server through a lazily made singleton. Start builds the
 * Sender and Receiver around a handler and connects, and the owner then calls Update repeatedly to
 * send queued requests and read replies. Two stopwatches keep the timing: one counts from the last
 * connect to drive heartbeats, and the other, once started, turns a wait longer than
 * PacketRecvTimeoutSeconds into a RECVERR. Connection failures reach the handler as RECONNECTERR.
 * ReConnectToAnotherServer only moves the server index, and the next ReStart dials that server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;

namespace ValtaNix.AuthServer
{
    // The connection to the auth server: owns the socket, the Sender (queued requests) and the Receiver
    // (header/body reading and dispatch to the AuthServerHandler). Update() runs one step of both.
    public class Connector
    {
        public enum LOGTYPE
        {
            INFO,   // information
            SS,     // send success
            SF,     // send failure
            RS,     // receive success
            RF,     // receive failure
        }

        // Where the auth servers are: a setting, this machine unless configured otherwise.
        public static List<KeyValuePair<string, int>> ServerList = new List<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>("127.0.0.1", 7100),
        };

        /// <summary>
        /// In seconds: NeedHeartbeat turns true once this long has passed since StartTimeoutCheck
        /// last ran, for example 30 s after connecting.
        /// </summary>
        public static int HeartbeatSeconds = 30;
        public static int TimeoutSeconds = 60;
        /// <summary>
        /// In seconds: Update raises RECVERR once a started receive check has run longer than this,
        /// for example 10.5 s.
        /// </summary>
        public static int PacketRecvTimeoutSeconds = 10;

        private static Connector _instance;
        public static Connector Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Connector();
                return _instance;
            }
        }

        private Socket _sock;
        private Sender _sender;
        private Receiver _receiver;
        private AuthServerHandler _handle;
        private int _serverIndex = 0;
        private readonly Stopwatch _timeout = new Stopwatch();
        private readonly Stopwatch _recvCheck = new Stopwatch();
        private readonly List<string> _log = new List<string>();

        public Socket Sock { get { return _sock; } }
        public AuthServerHandler Handle { get { return _handle; } }
        public List<string> Log { get { return _log; } }

        public bool Established
        {
            get { return _sock != null && _sock.Connected; }
        }

        // Connects to the first auth server of the list; requests are queued and go out on Update().
        public void Start(string serverName, string serverType, AuthServerHandler handler)
        {
            // The connector that Start is called on becomes the one Instance returns, even if it
            // was created with new instead of through Instance.
            _instance = this;
            // A null handler is replaced by a default AuthServerHandler, so _handle is never null
            // once Start has run.
            _handle = handler ?? new AuthServerHandler();
            _sender = new Sender(this, serverName, serverType, _handle);
            _receiver = new Receiver(this);
            // Every Start begins again at the first server of the list.
            _serverIndex = 0;
            ReStart();
        }

        public void ReStart()
        {
            // Any earlier socket is shut down first, so ReStart can also reconnect a live
            // connection.
            SockClose();
            if (ServerList.Count == 0)
            {
                if (_handle != null)
                    _handle.Occur_SettingError("no auth server");
                return;
            }
            // The modulo keeps the index in range if the public list has shrunk. Example: index 1
            // with a one-entry list picks entry 0.
            KeyValuePair<string, int> server = ServerList[_serverIndex % ServerList.Count];
            try
            {
                _sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                _sock.NoDelay = true;
                // Socket.Connect blocks the calling thread until the connection succeeds or
                // throws.
                _sock.Connect(server.Key, server.Value);
                WriteLog(LOGTYPE.INFO, "connected " + server.Key + ":" + server.Value);
                // The heartbeat clock counts from the moment of connecting.
                StartTimeoutCheck();
            }
            catch (SocketException e)
            {
                WriteLog(LOGTYPE.INFO, e.Message);
                // After a failure _sock is null, so Established is false and Update skips reading
                // until a later ReStart connects.
                SockClose();
                if (_handle != null)
                    _handle.Occur_PacketError(PROTOCOL.PACKETERRORTYPE.RECONNECTERR);
            }
        }

        public bool ReConnectToAnotherServer()
        {
            // At the last server it returns false and leaves the index where it is. With three
            // servers, indexes 0 and 1 step on and 2 stays. It does not reconnect; the caller must
            // call ReStart.
            if (_serverIndex + 1 >= ServerList.Count)
                return false;
            _serverIndex++;
            return true;
        }

        // One step: send what is queued, read what has arrived.
        public void Update()
        {
            // Before Start has made the Sender, Update does nothing.
            if (_sender == null)
                return;
            _sender.Send();
            if (Established)
                _receiver.Recv();
            // Only a check started by StartPacketRecvCheck counts. It is stopped before the
            // handler is told, so each started check raises RECVERR at most once.
            if (_recvCheck.IsRunning && _recvCheck.Elapsed.TotalSeconds > PacketRecvTimeoutSeconds)
            {
                StopPacketRecvCheck();
                _handle.Occur_PacketError(PROTOCOL.PACKETERRORTYPE.RECVERR);
            }
        }

        public bool Poll(SelectMode mode, int microSeconds)
        {
            // Socket.Poll takes the wait time before the mode. With no socket the result is false.
            return _sock != null && _sock.Poll(microSeconds, mode);
        }

        public void SockClose()
        {
            if (_sock == null)
                return;
            try
            {
                // Shutdown runs only on a connected socket, and a SocketException from it is
                // swallowed so Close still runs.
                if (_sock.Connected)
                    _sock.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            _sock.Close();
            // Clearing the field makes a second call return at once.
            _sock = null;
        }

        public void Stop()
        {
            StopPacketRecvCheck();
            // Reset stops the heartbeat clock, so NeedHeartbeat stays false until the next
            // connect.
            _timeout.Reset();
            SockClose();
        }

        public void StartTimeoutCheck()
        {
            _timeout.Reset();
            _timeout.Start();
        }

        public bool NeedHeartbeat()
        {
            return Established && _timeout.IsRunning && _timeout.Elapsed.TotalSeconds >= HeartbeatSeconds;
        }

        public void StartPacketRecvCheck()
        {
            _recvCheck.Reset();
            _recvCheck.Start();
        }

        public void StopPacketRecvCheck()
        {
            // Reset stops and zeroes the stopwatch, so IsRunning turns false and Update stops
            // checking it.
            _recvCheck.Reset();
        }

        public void WriteLog(LOGTYPE type, string msg)
        {
            _log.Add(type + " " + msg);
        }

        // Requests of the auth exchange (queued on the Sender).
        public void RequestServerInfo(long userSN)
        {
            // Start must run first, since every request goes through the Sender it makes.
            _sender.send_SU_SERVERINFO_REQ(userSN);
        }

        public void RequestAutoLogin(string authkey, long userSN, int clientVersion, string extraDataSection, string extraDataColumn)
        {
            _sender.send_SU_Auto_Login_REQ(authkey, userSN, clientVersion, extraDataSection, extraDataColumn);
        }

        public void RequestManualLogin(string userID, string pw, int authPlatform, int platform, string deviceID, int clientVersion, string extraDataSection, string extraDataColumn)
        {
            _sender.send_SU_Manual_Login_REQ(userID, pw, authPlatform, platform, deviceID, clientVersion, extraDataSection, extraDataColumn);
        }
    }
}
