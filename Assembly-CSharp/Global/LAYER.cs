/// <summary>The names of the UI roots that forms are opened under.</summary>
public static class LAYER
{
	public const string UI_2D = UIFormManager.ROOT_2D;
}
