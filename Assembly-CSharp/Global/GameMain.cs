using UnityEngine;
using InHouse.Framework;

// The object of the first scene: creates the stage system, goes to the first stage (StgStart)
// and steps the stages each frame.
public class GameMain : MonoBehaviour
{
	static GameMain s_instance;

	// The first stage, as the scene sets it.
	public string FirstStage = "GameStage.StgStart";

	StageSystem _stageSystem;

	public static GameMain Instance { get { return s_instance; } }

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		// the first scene's 3D view under the UI, kept through the stages as the UI root is: its camera shows the models of the forms
		GameObject view = new GameObject("View UI (3D)");
		DontDestroyOnLoad(view);
		new GameObject("Camera", typeof(Camera)).transform.parent = view.transform;
		foundation.NrTSingleton<QualityManager>.Instance.Initialize();
		_stageSystem = new StageSystem();
		System.Type firstStage = System.Type.GetType(FirstStage);
		if (firstStage == null)
			Debug.LogError("GameMain: the first stage " + FirstStage + " is not in the build");
		else
			StageSystem.MoveStage(firstStage);
	}

	void Update()
	{
		// what the servers sent goes to the receive handlers before the stage runs its frame
		PROTOCOL.BaseNet_Auth.GetInstance().Update();
		PROTOCOL.BaseNet_Game.GetInstance().Update();
		PROTOCOL.BaseNet_Battle.GetInstance().Update();
		foundation.NrTSingleton<NrUpdaeProcessor>.Instance.Update();
		UIFormManager.Instance.UpdateKeyDownEscape();      // the device's back key
		_stageSystem.Update();
	}

	// The "close game" button of the system message boxes.
	public void Btn_CloseGame(GameObject go)
	{
		Application.Quit();
	}
}
