using UnityEngine;

// The object of the patch system that lives through every stage: the resource downloader (RPUMono) sits on it.
public static class ImmortalMono
{
	static GameObject s_gameObject;

	public static GameObject gameObject
	{
		get
		{
			if (s_gameObject == null)
			{
				s_gameObject = new GameObject("_ImmortalMono");
				Object.DontDestroyOnLoad(s_gameObject);
			}
			return s_gameObject;
		}
	}
}
