using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>A hero of the user's team enters the battle: the client asks the battle server to create it in a
/// slot (SendPacket), and the server's hero data creates the actor (Action).</summary>
public class EPUEventPlayerCreate : EPUEvent
{
	public byte Slot;
	public long Unique;
	public int Kind;
	public short Spawn;
	public long UserID;
	public string UserName = string.Empty;
	public double MaxHP;
	public bool SkillCharge;
	public Vector3 Position;
	public short Level;
	public byte Grade;
	public byte Rarity;
	public bool IsFighting;
	public ITEM[] EquipItem;
	public float AddSpeed;
	public int DummyTeamID;
	public long ConditionAtb;
	public int Episode;
	public eAllyType AllyType = eAllyType.None;
	public eElementType ElementType = eElementType.MAX;
	public bool IsShowCap = true;
	public bool IsShowDress = true;
	public clHeroConstellation HeroConstellation;

	/// <summary>The request side: put the hero of the kind in the slot, at the spawn point of the map.</summary>
	public void Set(byte slot, int kind, short spawn, bool skillCharge)
	{
		Slot = slot;
		Kind = kind;
		Spawn = spawn;
		SkillCharge = skillCharge;
	}

	/// <summary>The server side: the hero as the battle server created it.</summary>
	public void Set(byte slot, long unique, int kind, long uid, string name, double maxHP, bool skillCharge, Vector3 position,
		int level, int grade, byte rarity, bool isFighting, ITEM[] equipItem, float addSpeed, int dummyTeamID, long conditionAtb)
	{
		Episode = 0;
		AllyType = eAllyType.None;
		ElementType = eElementType.MAX;
		IsShowCap = true;
		IsShowDress = true;
		HeroConstellation = null;
		Slot = slot;
		Unique = unique;
		Kind = kind;
		UserID = uid;
		UserName = name ?? string.Empty;
		MaxHP = maxHP;
		SkillCharge = skillCharge;
		Position = position;
		Level = (short)level;
		Grade = (byte)grade;
		Rarity = rarity;
		IsFighting = isFighting;
		EquipItem = equipItem;
		AddSpeed = addSpeed;
		DummyTeamID = dummyTeamID;
		ConditionAtb = conditionAtb;
	}

	/// <summary>The server side with the team, element, costume and constellation of the hero (the character create answer).</summary>
	public void Set(byte slot, long unique, int kind, int episode, long uid, string name, double maxHP, bool skillCharge, int level, Vector3 position,
		int dummyTeamID, int grade, byte rarity, bool isFighting, ITEM[] equipItem, float addSpeed, long conditionAtb, byte allyType, byte elementType,
		bool isShowCap, bool isShowDress, clHeroConstellation heroConstellation)
	{
		Set(slot, unique, kind, uid, name, maxHP, skillCharge, position, level, grade, rarity, isFighting, equipItem, addSpeed, dummyTeamID, conditionAtb);
		Episode = episode;
		AllyType = (eAllyType)allyType;
		ElementType = (eElementType)elementType;
		IsShowCap = isShowCap;
		IsShowDress = isShowDress;
		HeroConstellation = heroConstellation;
	}

	public override void Action()
	{
		if (ActorManager.Instance.GetActor(Unique) != null)
			return;
		ActorCreateAgent.CreatePlayer(Slot, Unique, Kind, UserID, UserName, MaxHP, MaxHP, SkillCharge, Level, Position, DummyTeamID,
			Grade, Rarity, IsFighting, EquipItem, AddSpeed, ConditionAtb, 0, AllyType != eAllyType.None ? AllyType : User.Instance.MyAllyType,
			HeroConstellation, IsShowCap, IsShowDress, ElementType);
	}

	public override void SendPacket()
	{
		BS_BATTLE_CREATE_CHARACTER_REQ req = Core.Memory.ObjectPools.Acquire<BS_BATTLE_CREATE_CHARACTER_REQ>();
		req.Battleunique = User.Instance.BattleRoomUnique;
		req.Slot = Slot;
		req.Kind = Kind;
		req.Spawn = Spawn;
		req.SkillCharge = SkillCharge;
		req.allyType = (byte)User.Instance.MyAllyType;
		SendBattlePacket.GetInstance().SendObject(eBATTLE_PACKET_ID.BS_BATTLE_CREATE_CHARACTER_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
