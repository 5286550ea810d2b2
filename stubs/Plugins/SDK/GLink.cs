// Stand-in for Naver's cafe SDK (GLink): keeps whether the cafe home was opened and the widget settings given.
public partial class GLink
{
	private static GLink s_Instance;

	public bool IsHomeOpen = false;
	public bool ShowWidgetWhenUnloadSDK = true;
	public bool UseWidgetVideoRecord = true;

	public static GLink sharedInstance()
	{
		if (s_Instance == null)
			s_Instance = new GLink();
		return s_Instance;
	}

	public void executeHome()
	{
		IsHomeOpen = true;
	}

	public void setShowWidgetWhenUnloadSDK(bool bShow)
	{
		ShowWidgetWhenUnloadSDK = bShow;
	}

	public void setUseWidgetVideoRecord(bool bUse)
	{
		UseWidgetVideoRecord = bUse;
	}
}
