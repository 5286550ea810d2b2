using UnityEngine;

// The patch library's object that runs its downloads on the main thread; one for the whole run.
public class WWWBehaviour : MonoBehaviour
{
	static WWWBehaviour s_instance;

	public static WWWBehaviour Instance { get { return s_instance; } }

	public static void CreateInstance()
	{
		if (s_instance != null)
			return;
		GameObject go = new GameObject("@WWWBehaviour");
		Object.DontDestroyOnLoad(go);
		s_instance = go.AddComponent<WWWBehaviour>();
	}
}
