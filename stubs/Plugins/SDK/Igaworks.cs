// Stand-in for the Igaworks (Adbrix) Android plugin: analytics events are written to the log, nothing is sent.
namespace IgaworksUnityAOS
{
	public partial class IgaworksUnityPluginAOS
	{
		public partial class Adbrix
		{
			public static void firstTimeExperience(string activityName)
			{
				UnityEngine.Debug.Log("Adbrix.firstTimeExperience: " + activityName);
			}

			public static void buy(string productName)
			{
				UnityEngine.Debug.Log("Adbrix.buy: " + productName);
			}
		}
	}
}
