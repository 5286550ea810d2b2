using UnityEngine;

/// <summary>The camera move at the end of a battle: added to the main camera when the finish answer comes;
/// it closes in on the field (a win, then opens the result form) or pulls back (a loss) for a short while, then removes itself.</summary>
public class ActionCameraController : MonoBehaviour
{
	public bool BattleResult = false;   // true: the battle was won

	public float Duration = 1.5f;
	public float ZoomFOV = 10f;

	Camera _camera;
	Actor _dieActor;    // the actor that fell last: the camera turns to him
	float _fStartFOV;
	float _fTime;

	void Start()
	{
		_camera = GetComponent<Camera>();
		if (_camera != null)
			_fStartFOV = _camera.fieldOfView;
	}

	void Update()
	{
		_fTime += Time.deltaTime;
		float t = Mathf.Clamp01(_fTime / Duration);
		if (_camera != null)
			_camera.fieldOfView = _fStartFOV + (BattleResult ? -ZoomFOV : ZoomFOV) * t;
		if (_dieActor != null)
			transform.LookAt(_dieActor.transform.position);
		if (t >= 1f)
		{
			// the win shown: the battle's result form opens (a lost battle opens it with the finish answer)
			if (BattleResult && UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish)
				UIBattle.Instance.OpenFinishUI();
			else if (BattleResult && UIBattlePVP._instance != null && UIBattlePVP._instance.IsFinish)
				UIBattlePVP._instance.OpenFinishUI();
			Destroy(this);
		}
	}

	public void SetDieActor(Actor actor)
	{
		_dieActor = actor;
	}
}
