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
		short level, byte grade, byte rarity, bool isFighting, ITEM[] equipItem, float addSpeed, int dummyTeamID, long conditionAtb)
	{
		Slot = slot;
		Unique = unique;
		Kind = kind;
		UserID = uid;
		UserName = name ?? string.Empty;
		MaxHP = maxHP;
		SkillCharge = skillCharge;
		Position = position;
		Level = level;
		Grade = grade;
		Rarity = rarity;
		IsFighting = isFighting;
		EquipItem = equipItem;
		AddSpeed = addSpeed;
		DummyTeamID = dummyTeamID;
		ConditionAtb = conditionAtb;
	}

	public override void Action()
	{
		if (ActorManager.Instance.GetActor(Unique) != null)
			return;
		ActorCreateAgent.CreatePlayer(Slot, Unique, Kind, UserID, UserName, MaxHP, MaxHP, SkillCharge, Level, Position, DummyTeamID,
			Grade, Rarity, IsFighting, EquipItem, AddSpeed, ConditionAtb, 0, User.Instance.MyAllyType, null);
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
