namespace PROTOCOL.GAME
{
    // Material item slots a guild technique answer carries (four, as the guild packets hold).
    public enum eCONSTELLATION
    {
        CONDITION_MAX = 4,
    }
}
