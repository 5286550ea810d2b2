namespace PROTOCOL
{
    // Where the client's servers are. The game and battle server addresses come from the server's own
    // answers (login data, battle room data); the login server address is this setting (this machine).
    public static class NetSetting
    {
        public static string LoginServerIP = "127.0.0.1";
        public static int LoginServerPort = 7000;
        public static int ConnectTimeoutMilliseconds = 5000;
    }
}
