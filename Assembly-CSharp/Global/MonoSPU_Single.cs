using UnityEngine;

/// <summary>The states of a battle unit's state machine (the parts of MonoSPU_Single hold the states themselves).</summary>
public partial class MonoSPU_Single : MonoBehaviour
{
	public enum eStateID
	{
		NONE,
		STAY,
		ATTACK_STAY,
		NONTARGET_ATTACK,
		ATTACK,
		MOVETO,
		FORCEMOVE,
		MOVEFOLLOW,
		CASTING,
		SKILL,
		PROBLEM,
		MOVETOSKILL,
		DIE,
		MOVETOBACK,
		PLAYANIMATION,
		ANI_MOTION,
		DASH,
		ANI_WARP,
		MOVEPATROL,
		USERSKILL,
		WAIT,
	}

	private enum eStateAniType
	{
		Start,
		Continue,
		End,
	}
}
