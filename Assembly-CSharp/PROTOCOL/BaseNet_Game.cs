/*
 * Keeps one lazily created connection to the game server; ConnectGameServer connects to the given
 * address and blocks SendPacket's sending exactly when the attempt fails.
 */
namespace PROTOCOL
{
    // Connection to the game server; packets received go to NrReceiveGame.Receive_GamePacket.
    public class BaseNet_Game : BaseNet
    {
        private static BaseNet_Game _instance;

        public static BaseNet_Game GetInstance()
        {
            if (_instance == null)
                _instance = new BaseNet_Game();
            return _instance;
        }

        protected override string ReceiveClass { get { return "PROTOCOL.NrReceiveGame"; } }
        protected override string ReceiveMethod { get { return "Receive_GamePacket"; } }

        public bool ConnectGameServer(string ip, int port)
        {
            // A new attempt first closes any earlier game connection.
            bool connected = Connect(ip, port);
            SendPacket.GetInstance().SetBlockSendPacket(!connected);
            return connected;
        }
    }
}
