namespace foundation
{
    /// <summary>Keys of the text table that the raid forms name: TEXT_ID for interface texts
    /// (TableText.GetTextByInterface), NOTIFY_ID for notices (TableText.GetTextByNotify).</summary>
    public static class ConstString
    {
        public static class TEXT_ID
        {
            public const string DAY_RAID = "2566";
            public const string WORLD_RAID = "2561";
            public const string TODAY_REMAIN_CHALLENGE_COUNT = "2562";
            public const string DAY_CHALLENGE_BUY_MAX_COUNT = "2563";
            public const string DAY_CHALLENGE_BUY_INFO = "2564";
            public const string DAY_CHALLENGE_BUY_CONFIRM = "2565";
        }

        public static class NOTIFY_ID
        {
            public const string DAY_NOT_BUY = "460";
            public const string DAY_NOT_BUY_MAX_COUNT = "461";
        }
    }
}
