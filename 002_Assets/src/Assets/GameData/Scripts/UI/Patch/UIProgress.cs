/*
 * Debug overlay that registers SetProgress with Progress so the framework pushes progress values
 * to it; OnGUI prints the latest value while Progress.isWorking is true.
 */
using UnityEngine;
using InHouse.Framework;
using InHouse.Framework.StageAid;

public class UIProgress : MonoBehaviour {
	private float progress;
	// Use this for initialization
	void Start () {
		this.progress = 0.0f;
		Progress.InitProgressValueCallback4UI(new System.Action<float>(SetProgress));
	}
	
	private void SetProgress(float prog)
	{
		this.progress = prog;
	}


	void OnGUI()
	{
		if(!Progress.isWorking)
			return;

		GUILayout.BeginHorizontal();

		GUILayout.Label("Progress : "+this.progress.ToString());

		GUILayout.EndHorizontal();
	}
}
