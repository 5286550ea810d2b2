// The values of Define that the battle screens read: how many battle slots the player's units and the sub
// players fill, and the contents whose use a limit (TableSystem) may hold back.
public static partial class Define
{
    public enum eBattlePlayerSlotType : byte
    {
        SUB_PLAYER_MAX_COUNT = 2,
        COMMAND_UNIT_MAX_COUNT = 7,
    }

    public enum LHC
    {
        AUTOPLAY,
    }
}
