/// <summary>Where the notice grid of the notification work stands: pulled in (HIDE) or slid out (SHOW).</summary>
public enum eNoticePositionState
{
    HIDE = 0,
    SHOW,
}
