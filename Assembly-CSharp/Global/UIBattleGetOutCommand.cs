using Teldetec.COMMON;

/// <summary>The battle's get-out command button: shown for the unit that a problem (stun, bind...) holds,
/// so the player can free it (Battle_GetOut_Command).</summary>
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
	}
}
