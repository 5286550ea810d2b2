namespace PROTOCOL.GAME
{
    // How the account signs in (SendPacket.AuthType, kept in PlayerPrefs "AuthType").
    public enum AuthType
    {
        MOBILEDEVICE = 0,
        FACEBOOK,
        GOOGLE,
    }
}
