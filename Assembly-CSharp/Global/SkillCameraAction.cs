using UnityEngine;
using Teldetec.COMMON;

/// <summary>The battle camera's move while a skill is used: steps up, full down and restore in turn, each moving the
/// camera distance toward the step's distance at the step's speed for the step's time; the camera takes the distance
/// each frame while the move is active.</summary>
public class SkillCameraAction
{
	public bool IsActive = false;

	NrTableBattle_SkillCamera_Info _info;
	eSkillCameraActionStep _step = eSkillCameraActionStep.Up;
	float _fStepTime = 0f;
	float _fDistance = 0f;

	public void Start_SkillCameraAction(eSkillCameraActionStep step, NrTableBattle_SkillCamera_Info info)
	{
		if (info == null)
			return;

		_info = info;
		if (!IsActive)
			_fDistance = info.MoveDistance[(int)eSkillCameraActionStep.Restore];
		_SetStep(step);
		IsActive = true;
	}

	/// <summary>Moves to the restore step (the camera view changed under the move).</summary>
	public void Step_Restore()
	{
		if (!IsActive)
			return;
		_SetStep(eSkillCameraActionStep.Restore);
	}

	public float UpdateCameraDistance()
	{
		if (!IsActive || _info == null)
			return _fDistance;

		int i = (int)_step;
		float target = _info.MoveDistance[i];
		float delta = _info.MoveSpeed[i] * Time.deltaTime;
		if (Mathf.Abs(target - _fDistance) <= delta)
			_fDistance = target;
		else
			_fDistance += Mathf.Sign(target - _fDistance) * delta;
		_fStepTime += Time.deltaTime;
		if (_fStepTime >= _info.MoveTime[i])
		{
			if (_step == eSkillCameraActionStep.Restore)
			{
				_fDistance = _info.MoveDistance[i];
				IsActive = false;
			}
			else
			{
				_SetStep(_step + 1);
			}
		}
		return _fDistance;
	}

	void _SetStep(eSkillCameraActionStep step)
	{
		_step = step;
		_fStepTime = 0f;
	}
}
