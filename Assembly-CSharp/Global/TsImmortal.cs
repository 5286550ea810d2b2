using UnityEngine;

// The object that lives through every stage and holds the services of the whole run
// (the bundle service).
public static class TsImmortal
{
	static GameObject s_gameObject;
	static TsBundleService s_bundleService;

	public static GameObject gameObject { get { return s_gameObject; } }

	public static TsBundleService bundleService
	{
		get
		{
			if (s_bundleService == null)
				WakeUpBundleService();
			return s_bundleService;
		}
	}

	public static void WakeUpBundleService()
	{
		if (s_bundleService != null)
			return;
		if (s_gameObject == null)
		{
			s_gameObject = new GameObject("_TsImmortal");
			Object.DontDestroyOnLoad(s_gameObject);
		}
		s_bundleService = s_gameObject.AddComponent<TsBundleService>();
	}
}
