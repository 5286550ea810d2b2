// Counts of the scenario quest data: rank reward groups a player holds (User keeps ten).
public static class QuestValue
{
    public const int MaxLevelGrade = 10;
}
