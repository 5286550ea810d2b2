/*
 * Keeps one lazily created connection to the login server and, after each ConnectAuth attempt,
 * blocks SendLoginPacket's sending when it failed and unblocks it when it succeeded.
 */
namespace PROTOCOL
{
    // Connection to the login server (address from NetSetting); packets received go to
    // NrReceiveAuth.Receive_AuthPacket.
    public class BaseNet_Auth : BaseNet
    {
        private static BaseNet_Auth _instance;

        /// <summary>
        /// Created on the first call; every later call returns the same object.
        /// </summary>
        public static BaseNet_Auth GetInstance()
        {
            if (_instance == null)
                _instance = new BaseNet_Auth();
            return _instance;
        }

        protected override string ReceiveClass { get { return "PROTOCOL.NrReceiveAuth"; } }
        protected override string ReceiveMethod { get { return "Receive_AuthPacket"; } }

        public bool ConnectAuth()
        {
            bool connected = Connect(NetSetting.LoginServerIP, NetSetting.LoginServerPort);
            SendLoginPacket.GetInstance().SetBlockSendPacket(!connected);
            return connected;
        }
    }
}
