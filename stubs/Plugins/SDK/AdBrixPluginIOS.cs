// Stand-in for the Adbrix iOS plugin: analytics events are written to the log, nothing is sent.
public partial class AdBrixPluginIOS
{
    public static void Buy(string productName)
    {
        UnityEngine.Debug.Log("AdBrixPluginIOS.Buy: " + productName);
    }
}
