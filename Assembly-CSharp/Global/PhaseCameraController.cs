using UnityEngine;

/// <summary>The battle camera between two phases of a field (room state PHASE_FIELD_MESSAGE): the camera stops
/// following the characters while the field changes, until the wave warp has put them on the next phase's field
/// (CheckWarp); then it follows them again and the controller goes.</summary>
public class PhaseCameraController : MonoBehaviour
{
	bool _bWarped = false;

	public bool IsWarped { get { return _bWarped; } }

	void Start()
	{
		if (!_bWarped)
			CameraBattle.Instance.SetAutoCameraMoveUse(false);
	}

	public void CheckWarp()
	{
		if (_bWarped)
			return;
		_bWarped = true;
		CameraBattle.Instance.SetAutoCameraMoveUse(true);
		Destroy(this);
	}
}
