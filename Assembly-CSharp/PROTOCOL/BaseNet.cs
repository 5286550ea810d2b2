/*
 * Keeps one TCP socket per instance. Connect opens it with a timeout, Send writes whole buffers,
 * and each Update drains arrived bytes into a growing buffer, cuts complete packets out by the
 * header's size field, and passes each to a static function. That function is looked up by
 * reflection from the subclass's ReceiveClass and ReceiveMethod names. Connect calls Quit first,
 * so a new connection drops the old socket and any partial bytes. Socket errors and a server close
 * go through OnDisconnect, which closes the socket and raises the flag that IsSocketConnected, and
 * through it Send and Update, check.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using PROTOCOL.BASE;

namespace PROTOCOL
{
    // One TCP connection of the client (login, game or battle server). Packets are a PacketHeader
    // (size including the header, checksum, type, param) and the body; Update() reads what has arrived
    // and hands every whole packet to the receive function of the connection (NrReceiveAuth/Game/Battle).
    public abstract class BaseNet
    {
        /// <summary>
        /// Bytes of a header on the wire: Dispatch needs at least this many to read a header,
        /// rejects a size below it, and hands the body to the receive function at this offset.
        /// </summary>
        public const int HEADER_SIZE = 9;

        private Socket _socket;
        /// <summary>
        /// Holds received bytes from index 0 up to _recvLength; it starts at 65536 bytes (0x10000),
        /// doubles in Update when full and never shrinks.
        /// </summary>
        private byte[] _recvBuffer = new byte[0x10000];
        private int _recvLength = 0;
        private bool _bNotifyMsg = true;
        /// <summary>
        /// Set by a failed Connect and by OnDisconnect, cleared only by a successful Connect; Quit
        /// alone leaves it as it was.
        /// </summary>
        private bool _bDisconnected = false;
        private string _ip = string.Empty;
        private int _port = 0;
        /// <summary>
        /// Resolved on the first Receive and cached; while the names find no method it stays null
        /// and is looked up again.
        /// </summary>
        private MethodInfo _receive;

        // receive function: static int F(byte[] buffer, int bodyIndex, PacketHeader header), found by name on
        // the handler class that the many partial files make up.
        protected abstract string ReceiveClass { get; }
        protected abstract string ReceiveMethod { get; }

        public string IP { get { return _ip; } }
        public int Port { get { return _port; } }

        protected bool Connect(string ip, int port)
        {
            Quit();
            _ip = ip;
            _port = port;
            try
            {
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.NoDelay = true;
                IAsyncResult ar = socket.BeginConnect(ip, port, null, null);
                // Blocks the caller for up to NetSetting.ConnectTimeoutMilliseconds; a timeout and
                // a refused connection both end here with false and the flag set.
                if (!ar.AsyncWaitHandle.WaitOne(NetSetting.ConnectTimeoutMilliseconds) || !socket.Connected)
                {
                    socket.Close();
                    _bDisconnected = true;
                    UnityEngine.Debug.LogWarning("connect failed " + ip + ":" + port);
                    return false;
                }
                socket.EndConnect(ar);
                _socket = socket;
                // Drops any count left from an earlier connection so its bytes are not parsed as
                // new packets.
                _recvLength = 0;
                _bDisconnected = false;
                return true;
            }
            catch (Exception e) when (e is SocketException || e is ArgumentException)
            {
                _bDisconnected = true;
                UnityEngine.Debug.LogWarning("connect failed " + ip + ":" + port + " " + e.Message);
                return false;
            }
        }

        public bool IsSocketConnected()
        {
            return _socket != null && _socket.Connected && !_bDisconnected;
        }

        public bool IsDisConect()
        {
            return _bDisconnected;
        }

        public void SetNotifyMsg(bool bNotify)
        {
            _bNotifyMsg = bNotify;
        }

        public bool IsNotifyMsg()
        {
            return _bNotifyMsg;
        }

        public void Quit()
        {
            if (_socket == null)
                return;
            try
            {
                if (_socket.Connected)
                    _socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            _socket.Close();
            _socket = null;
            _recvLength = 0;
        }

        public bool Send(byte[] data, int size)
        {
            if (!IsSocketConnected())
                return false;
            try
            {
                int sent = 0;
                // Socket.Send may write fewer bytes than asked: with size 100 and 60 sent first,
                // the next call writes the last 40 from offset 60.
                while (sent < size)
                    sent += _socket.Send(data, sent, size - sent, SocketFlags.None);
                return true;
            }
            catch (SocketException e)
            {
                OnDisconnect(e.Message);
                return false;
            }
        }

        // Reads what has arrived and dispatches every whole packet; returns the number dispatched.
        public int Update()
        {
            if (!IsSocketConnected())
                return 0;
            try
            {
                while (_socket.Available > 0)
                {
                    if (_recvLength == _recvBuffer.Length)
                        Array.Resize(ref _recvBuffer, _recvBuffer.Length * 2);
                    int n = _socket.Receive(_recvBuffer, _recvLength, _recvBuffer.Length - _recvLength, SocketFlags.None);
                    if (n <= 0)
                        break;
                    _recvLength += n;
                }
                // A readable socket with nothing to read means the server closed the stream;
                // packets already complete are dispatched before the disconnect.
                if (_socket.Poll(0, SelectMode.SelectRead) && _socket.Available == 0)
                {
                    int count = Dispatch();
                    OnDisconnect("closed by server");
                    return count;
                }
            }
            catch (SocketException e)
            {
                OnDisconnect(e.Message);
                return 0;
            }
            return Dispatch();
        }

        private int Dispatch()
        {
            int count = 0;
            int index = 0;
            while (_recvLength - index >= HEADER_SIZE)
            {
                int headerSize;
                PacketHeader header = (PacketHeader)TKMarshal.DeSerializeType(_recvBuffer, index, out headerSize, typeof(PacketHeader));
                // A size below the header would never advance index, so the stream is treated as
                // broken and closed.
                if (header.size < HEADER_SIZE)
                {
                    OnDisconnect("bad packet size " + header.size);
                    return count;
                }
                // An incomplete packet waits for more bytes: with 30 bytes held and header.size
                // 40, the loop stops and all 30 are kept.
                if (_recvLength - index < header.size)
                    break;
                byte[] packet = new byte[header.size];
                Buffer.BlockCopy(_recvBuffer, index, packet, 0, header.size);
                index += header.size;
                Receive(packet, HEADER_SIZE, header);
                count++;
                if (_recvLength < index)        // the handler closed the connection: what was left went with it
                    return count;
            }
            // Moves the unread tail to the front: with 50 bytes held and two 20-byte packets read,
            // index is 40 and 10 bytes move to offset 0.
            Buffer.BlockCopy(_recvBuffer, index, _recvBuffer, 0, _recvLength - index);
            _recvLength -= index;
            return count;
        }

        // Hands one packet (body at bodyIndex) to the receive function; returns what it read.
        public int Receive(byte[] packet, int bodyIndex, PacketHeader header)
        {
            if (_receive == null)
            {
                // ReceiveClass must be a full type name in BaseNet's assembly and the method must
                // be static; a miss logs and drops the packet.
                Type type = typeof(BaseNet).Assembly.GetType(ReceiveClass);
                if (type != null)
                    _receive = type.GetMethod(ReceiveMethod, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (_receive == null)
                {
                    UnityEngine.Debug.LogError("no receive function " + ReceiveClass + "." + ReceiveMethod);
                    return 0;
                }
            }
            try
            {
                return (int)_receive.Invoke(null, new object[] { packet, bodyIndex, header });
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogError("the handler of packet " + header.type + " failed");
                UnityEngine.Debug.LogException(e.InnerException);
                return 0;
            }
        }

        protected virtual void OnDisconnect(string reason)
        {
            UnityEngine.Debug.LogWarning(GetType().Name + " disconnected: " + reason);
            // Quit does not set the flag, so it is set after, letting IsDisConect report the drop.
            Quit();
            _bDisconnected = true;
        }
    }
}
