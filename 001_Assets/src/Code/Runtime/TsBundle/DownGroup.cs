namespace TsBundle
{
    public enum DownGroup
    {
        RUNTIME = 0,        // < 런타임에 의해 다운로드 되는 그룹
        RETRY,              // < RETRY 다운로드 되는 그룹
        BGLOAD,             // < 백그라운드 다운로드 되는 그룹
        /// <summary>
        /// MAXCNT is 3 and counts only the three groups above; BACKGROUND continues at 4.
        /// </summary>
        MAXCNT
        ,
        BACKGROUND,
        Critical,
        DEFAULT,
        Default,
        FIRST,
        FOREGROUND,
        Foreground,
        High,
        LobbyContents,
        MapCreate,
        PRIORITY,
        TYPE0,
    }
}
