/*
 * Holds one enemy's creation data, fills it through one of two Set overloads, and creates the
 * actor when Action runs. The spawn-point overload clears ZoneIndex and InZone. The zone overload
 * clears Spawn, Episode and SkillCharge and sets InZone, and InZone decides which
 * ActorCreateAgent.CreateEnemy overload Action calls. Action does nothing when an actor with the
 * same Unique already exists, so a repeated event never creates a second enemy.
 */
using Teldetec.COMMON;

/// <summary>An enemy enters the battle: at a spawn point of the map (the character create answer), or in a zone
/// (the server's enemy create notice).</summary>
public class EPUEventEnemyCreate : EPUEvent
{
	public long Unique;
	public int Kind;
	public short Spawn;
	public int Episode;
	public bool SkillCharge;
	public int Level;
	public float x;
	public float y;
	public float z;
	public int Grade;
	public byte Rarity;
	public int ZoneIndex;
	public byte ElementType;
	public bool InZone;

	public void Set(long unique, int kind, short spawn, int episode, bool skillCharge, int level, float posX, float posY, float posZ, int grade, byte rarity, byte elementType)
	{
		Unique = unique;
		Kind = kind;
		Spawn = spawn;
		Episode = episode;
		SkillCharge = skillCharge;
		Level = level;
		x = posX;
		y = posY;
		z = posZ;
		Grade = grade;
		Rarity = rarity;
		ZoneIndex = 0;
		ElementType = elementType;
		InZone = false;
	}

	public void Set(long unique, int kind, int level, float posX, float posY, float posZ, int grade, byte rarity, int zoneIndex, byte elementType)
	{
		Unique = unique;
		Kind = kind;
		Spawn = 0;
		Episode = 0;
		SkillCharge = false;
		Level = level;
		x = posX;
		y = posY;
		z = posZ;
		Grade = grade;
		Rarity = rarity;
		ZoneIndex = zoneIndex;
		ElementType = elementType;
		InZone = true;
	}

	public override void Action()
	{
		if (ActorManager.Instance.GetActor(Unique) != null)
			return;
		if (InZone)
		{
			// Level and Grade are narrowed to short and byte here, so a value outside those ranges
			// wraps instead of failing.
			Actor actor = ActorCreateAgent.CreateEnemy(Unique, Kind, (short)Level, x, y, z, (byte)Grade, Rarity, ZoneIndex, 0.0);
			// This CreateEnemy overload takes no element, so the element is set on the created
			// actor afterwards; a failed create (null) skips that step.
			if (actor != null)
				actor.PlayData.ElementType = (eElementType)ElementType;
		}
		else
		{
			ActorCreateAgent.CreateEnemy(Unique, Kind, Episode, Spawn, (short)Level, x, y, z, (byte)Grade, Rarity, ElementType);
		}
	}
}
