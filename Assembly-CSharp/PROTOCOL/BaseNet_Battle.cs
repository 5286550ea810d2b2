/*
 * Keeps one lazily created connection to the battle server; ConnectBattleServer connects to the
 * address it is given and sets SendBattlePacket's send block to the opposite of the result.
 */
namespace PROTOCOL
{
    // Connection to the battle server; packets received go to NrReceiveBattle.Receive_BattlePacket.
    public class BaseNet_Battle : BaseNet
    {
        private static BaseNet_Battle _instance;

        public static BaseNet_Battle GetInstance()
        {
            if (_instance == null)
                _instance = new BaseNet_Battle();
            return _instance;
        }

        protected override string ReceiveClass { get { return "PROTOCOL.NrReceiveBattle"; } }
        protected override string ReceiveMethod { get { return "Receive_BattlePacket"; } }

        public bool ConnectBattleServer(string ip, int port)
        {
            // Connect drops any earlier battle connection before trying the new address.
            bool connected = Connect(ip, port);
            SendBattlePacket.GetInstance().SetBlockSendPacket(!connected);
            return connected;
        }
    }
}
