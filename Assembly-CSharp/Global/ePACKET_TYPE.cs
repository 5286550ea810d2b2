// Values that the account creation form puts in LS_CREATE_USER_REQ: the account kind (AuthType) and the
// device platform (PlatformType), as the login form sends them in LS_USER_LOGIN_REQ.
public enum ePACKET_TYPE
{
	PACKET_TYPE_ACCOUNT = Auth_Packet.AUTH_TYPE.GEMUSERS,
	PACKET_TYPE_ANDROID = 2,
	PACKET_TYPE_IOS = 3,
}
