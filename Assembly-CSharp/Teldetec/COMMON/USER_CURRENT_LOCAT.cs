namespace Teldetec.COMMON
{
    // Where a friend is, as the server reports it (cl_GS_FriendInfo.CurrentLocation, an ePlayerLocation):
    // in town (the lobby) or in the guild camp.
    public enum USER_CURRENT_LOCAT
    {
        MA_TOWN = (int)ePlayerLocation.Location_Lobby,
        MA_GUILD_ROOM = (int)ePlayerLocation.Location_GuildCamp,
    }
}
