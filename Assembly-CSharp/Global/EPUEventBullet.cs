/*
 * Carries one ranged shot. SendPacket sends the bullet index, shooter, target and battle to the
 * battle server. Damage and hit type stay out of the request and only reach the bullet that Action
 * creates through BulletManager.
 */
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using Teldetec.COMMON;

/// <summary>A ranged character's shot (its bullet table row) flies at its target, or at the one it is fighting.</summary>
public class EPUEventBullet : EPUEvent
{
	public int BulletIndex;
	public long Unique;
	public long TargetUnique;
	public long BattleUnique;
	public double Damage;
	public HitType hitType;

	public void Set(int bulletIndex, long unique, long targetUnique, long battleUnique, double damage, HitType type)
	{
		BulletIndex = bulletIndex;
		Unique = unique;
		TargetUnique = targetUnique;
		BattleUnique = battleUnique;
		Damage = damage;
		hitType = type;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null)
			return;

		// A TargetUnique of 0 falls back to the shooter's current target. If no target is found, a
		// bullet with no target is still created rather than none at all.
		Actor target = TargetUnique != 0 ? ActorManager.Instance.GetActor(TargetUnique) : actor.PlayData.TargetActor;
		if (target != null)
			BulletManager.Instance.CreateBullet(BulletIndex, actor, target, Damage, hitType);
		else
			BulletManager.Instance.CreateBullet_NonTarget(BulletIndex, actor, Damage, hitType);
	}

	public override void SendPacket()
	{
		BS_EPU_BULLET_REQ req = Core.Memory.ObjectPools.Acquire<BS_EPU_BULLET_REQ>();
		req.Unique = Unique;
		req.TargetUnique = TargetUnique;
		req.BattleUnique = BattleUnique;
		req.BulletIndex = BulletIndex;
		SendBattlePacket.GetInstance().SendObject(eBATTLE_PACKET_ID.BS_EPU_BULLET_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
