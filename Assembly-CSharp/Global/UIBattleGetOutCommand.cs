using Teldetec.COMMON;
using UnityEngine;

/// <summary>The battle's get-out command button: shown for the unit that a problem (stun, bind...) holds,
/// so the player can free it (Battle_GetOut_Command): pressing it and shaking the finger over it goes to
/// GroupCenter, whose every shake raises the held unit's get-out value toward the one the battle server set.</summary>
public class UIBattleGetOutCommand : UIForm
{
	private long _i64CommandActorUnique = 0;
	private SkillGetOutType _eGetOutType = SkillGetOutType.NONE;

	public long CommandActorUnique { get { return _i64CommandActorUnique; } }
	public SkillGetOutType GetOutType { get { return _eGetOutType; } }

	public void SetCommandActor(long i64CharUnique)
	{
		_i64CommandActorUnique = i64CharUnique;
		Show();
	}

	public void UpdateGetOutValue(SkillGetOutType eGetOutType)
	{
		_eGetOutType = eGetOutType;
		Actor actor = ActorManager.Instance.GetActor(_i64CommandActorUnique);
		if (eGetOutType == SkillGetOutType.SkillGetOutType_HitClose && actor != null && actor.MonoSPU != null)
		{
			actor.MonoSPU.i32GetOutValue_CUR++;
		}
	}

	// NGUI's press and drag on the button.
	void OnPress(bool isPressed)
	{
		if (isPressed)
			GroupCenter.Instance.TouchDownUI(UICamera.lastTouchPosition);
		else
			GroupCenter.Instance.TouchUpUI(UICamera.lastTouchPosition);
	}

	void OnDrag(Vector2 delta)
	{
		GroupCenter.Instance.TouchMoveUI(UICamera.lastTouchPosition);
	}
}
