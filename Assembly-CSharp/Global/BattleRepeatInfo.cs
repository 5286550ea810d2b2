// Counts of the battle repeat data: repeat reward groups a player holds (the battle finish answer carries ten).
public static class BattleRepeatInfo
{
    public const int MaxBattleRepeat = 10;
}
