/// <summary>
/// Plain data: domain, category and audio key strings, each empty by default.
/// </summary>
public class ShowTextAudioInfo
{
    public string Domain = string.Empty;
    public string Category = string.Empty;
    public string AudioKey = string.Empty;
}
