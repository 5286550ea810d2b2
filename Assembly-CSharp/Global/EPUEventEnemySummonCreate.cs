/*
 * Carries a summon's data from Set to Action, which creates it through
 * ActorCreateAgent.CreateSummon unless an actor with the same Unique already exists. Set packs the
 * three coordinates into Position. AllyType and ElementType stay bytes until Action casts them to
 * their enums, and Action also narrows Level to short and Grade to byte.
 */
using Teldetec.COMMON;
using UnityEngine;

/// <summary>A summoned monster enters the battle beside the one that summoned it, for its life time.</summary>
public class EPUEventEnemySummonCreate : EPUEvent
{
	public long UserID;
	public long Unique;
	public int Kind;
	public Vector3 Position;
	public int Level;
	public double MaxHP;
	public long ParentUnique;
	public int Grade;
	public byte Rarity;
	public long LifeTime;
	public byte AllyType;
	public byte ElementType;
	public int SkillCodeUnique;

	public void Set(long uid, long unique, int kind, float x, float y, float z, int level, double maxHP, long parentUnique, int grade, byte rarity,
		long lifeTime, byte allyType, byte elementType, int skillCodeUnique)
	{
		UserID = uid;
		Unique = unique;
		Kind = kind;
		Position = new Vector3(x, y, z);
		Level = level;
		MaxHP = maxHP;
		ParentUnique = parentUnique;
		Grade = grade;
		Rarity = rarity;
		LifeTime = lifeTime;
		AllyType = allyType;
		ElementType = elementType;
		SkillCodeUnique = skillCodeUnique;
	}

	public override void Action()
	{
		if (ActorManager.Instance.GetActor(Unique) != null)
			return;
		ActorCreateAgent.CreateSummon(UserID, Unique, Kind, Position, (short)Level, MaxHP, ParentUnique, (byte)Grade, Rarity, LifeTime,
			(eAllyType)AllyType, SkillCodeUnique, (eElementType)ElementType);
	}
}
