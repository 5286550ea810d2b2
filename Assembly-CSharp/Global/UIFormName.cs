/// <summary>Names of the form prefabs that the rune forms open one another by.</summary>
public static class UIFormName
{
    public const string UIRUNEMANAGER = "Summoner_RuneInfo_dlg";
    public const string UI_RUNE_GET_INFO = "Summoner_RuneGetInfo_dlg";
}
