using UnityEngine;
using InHouse.Framework;

// The object of the first scene: creates the stage system, goes to the first stage (StgStart)
// and steps the stages each frame.
public class GameMain : MonoBehaviour
{
	static GameMain s_instance;

	StageSystem _stageSystem;

	public static GameMain Instance { get { return s_instance; } }

	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		_stageSystem = new StageSystem();
		StageSystem.MoveStage<GameStage.StgStart>();
	}

	void Update()
	{
		_stageSystem.Update();
	}

	// The "close game" button of the system message boxes.
	public void Btn_CloseGame(GameObject go)
	{
		Application.Quit();
	}
}
