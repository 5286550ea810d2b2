// Values of the login server's LS_USER_LOGIN_REQ.AuthType byte: which account the login names.
public static class Auth_Packet
{
	public static class AUTH_TYPE
	{
		public const byte GUEST = 0;
		public const byte GEMUSERS = 1;
	}
}
