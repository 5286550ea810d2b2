namespace PROTOCOL.GAME
{
    // The device platform the login request reports (SendPacket.PlatformType).
    public enum PlatformType
    {
        AND = 0,
        IOS,
    }
}
