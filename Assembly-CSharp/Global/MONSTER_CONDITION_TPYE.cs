/// <summary>Condition bits that an actor is created with (Actor.SetConditionAtb).</summary>
public enum MONSTER_CONDITION_TPYE : long
{
	MCT_NONE = 0,
}
