/*
 * Lists asset cache groups; MAX_COUNT equals None (4), so IGNORE is 5 and Max is 6.
 */
namespace RPU
{
    public enum AssetCacheGroup
    {
        DontDestroy,
        DestroyLoadLevel,
        UserControl,
        Temporal,

        None,

        MAX_COUNT = None
        ,
        IGNORE,
        Max,
    }
}
