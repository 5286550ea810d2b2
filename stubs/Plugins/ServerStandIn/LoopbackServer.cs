// Stand-in for the game's servers (game, battle, login and auth servers): a TCP listener on this machine that
// takes what the client sends, cuts it into packets by the header, and sends back what it is handed; a client whose
// connection ended is taken back when it connects again.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ServerStandIn
{
    public abstract partial class LoopbackServer : IDisposable
    {
        private readonly TcpListener _listener;
        private TcpClient _client;
        private NetworkStream _stream;
        private Thread _thread;
        private readonly BlockingCollection<ReceivedPacket> _received = new BlockingCollection<ReceivedPacket>();
        private readonly ManualResetEventSlim _accepted = new ManualResetEventSlim(false);
        private volatile bool _stopped;

        protected abstract int HeaderSize { get; }
        protected abstract int SizeOf(byte[] header);      // whole packet size (header included) the header gives
        protected abstract int TypeOf(byte[] header);
        protected abstract byte[] MakeHeader(int type, int bodySize);

        protected LoopbackServer()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Start();
        }

        public string Address { get { return IPAddress.Loopback.ToString(); } }
        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public bool WaitClient(int timeoutMilliseconds)
        {
            return _accepted.Wait(timeoutMilliseconds);
        }

        // The next packet the client sent, or null when none came in time.
        public ReceivedPacket WaitPacket(int timeoutMilliseconds)
        {
            ReceivedPacket packet;
            return _received.TryTake(out packet, timeoutMilliseconds) ? packet : null;
        }

        public void Send(int type, byte[] body)
        {
            if (!_accepted.Wait(5000))
                throw new InvalidOperationException("no client connected");
            byte[] header = MakeHeader(type, body.Length);
            lock (_stream)
            {
                _stream.Write(header, 0, header.Length);
                _stream.Write(body, 0, body.Length);
                _stream.Flush();
            }
        }

        // Closes the client's connection (as a server going down does); what is sent next waits for the client to come back.
        public void Disconnect()
        {
            _accepted.Reset();
            if (_client != null)
                _client.Close();
        }

        private void Run()
        {
            while (!_stopped)
            {
                Serve();
                _accepted.Reset();
            }
        }

        // One client's connection, from its accept to its end.
        private void Serve()
        {
            try
            {
                _client = _listener.AcceptTcpClient();
                _client.NoDelay = true;
                _stream = _client.GetStream();
                _accepted.Set();
                while (!_stopped)
                {
                    byte[] header = ReadExactly(HeaderSize);
                    if (header == null)
                        break;
                    int bodySize = SizeOf(header) - HeaderSize;
                    byte[] body = bodySize > 0 ? ReadExactly(bodySize) : new byte[0];
                    if (body == null)
                        break;
                    ReceivedPacket packet = new ReceivedPacket();
                    packet.Type = TypeOf(header);
                    packet.Header = header;
                    packet.Body = body;
                    _received.Add(packet);
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            _stopped = true;
            if (_client != null)
                _client.Close();
            _listener.Stop();
        }
    }
}
