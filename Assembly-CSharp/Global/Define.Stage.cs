// Stage numbers of Define that the event triggers compare with StageSystem.GetCurrentStageID(): the merged
// loading stage, which this client does not hold.
public static partial class Define
{
    public enum eStageIndex
    {
        MergedLoadingStageV2 = 26,
    }
}
