/// <summary>The damage of a skill that lies on the field or hangs on a character (the server's skill damage notice);
/// it lands as a skill hit does.</summary>
public class EPUEventSkillDamageHit : EPUEventSkillHit
{
}
