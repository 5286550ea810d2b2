/// <summary>Names of the UI roots that forms are put under.</summary>
public static class UIFormLayerName
{
    public const string ROOT_FORM = UIFormManager.ROOT_2D;
}
