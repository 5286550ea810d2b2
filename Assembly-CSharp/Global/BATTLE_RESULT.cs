// Outcome of a battle as the finish answers carry it (NONE until the server sets it).
public enum BATTLE_RESULT
{
    RESULT_NONE = 0,
    WIN = 1,
    RESULT_LOSE = 2,
}
