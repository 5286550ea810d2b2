// Stage IDs of the PvP, world boss, abyss and championship handlers, compared with StageSystem.GetCurrentStageID();
// none of these stages is among Stage.eSTAGELIST, so their ids never match a running stage.
public static class enSTAGE
{
    public const int STAGE_PVP_LOBBY = 200;
    public const int STAGE_PVP_LOBBY_ROOM = 201;
    public const int STAGE_WORLDBOSS = 202;
    public const int STAGE_WORLDBOSS_LOBBY = 203;
    public const int STAGE_CHAMPIONSHIP = 204;
    public const int STAGE_ABYSS_PREP = 205;
    public const int STAGE_ABYSS_LOBBY = 206;
}
