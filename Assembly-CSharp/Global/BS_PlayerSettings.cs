/// <summary>The player settings of the build: the product name the application runs under (the patch folder's name).</summary>
public class BS_PlayerSettings
{
	public string productName = UnityEngine.Application.productName;
}
