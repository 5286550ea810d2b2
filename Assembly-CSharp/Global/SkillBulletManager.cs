using System.Collections.Generic;
using UnityEngine;

/// <summary>The shots of skills (CBattleManager.SkillBulletCreate): each flies from where it was cast to its target,
/// or to the point it was cast at, at the skill's move speed, carrying the skill's bullet effect, and shows the skill's
/// hit on arrival. The battle server decides the damage; this is what the player sees of it.</summary>
public class SkillBulletManager
{
	const float DEFAULT_SPEED = 10f;
	const float ARRIVE_DISTANCE = 0.3f;

	class SkillBullet
	{
		public Skill skill;
		public Actor target;
		public Vector3 position;
		public Vector3 destination;
		public float speed;
		public SFXEffect effect;
	}

	List<SkillBullet> _listBullet = new List<SkillBullet>();

	public int Count { get { return _listBullet.Count; } }

	public void SkillBulletCreate(Actor actor, Actor targetActor, long skillunique, Vector3 DesPostoin, Vector3 StartPostoin, int skill_level, int skill_gride, bool bCreateEffect)
	{
		if (actor == null || actor.SkillMgr == null)
			return;
		Skill skill = actor.SkillMgr.GetSkillByUnique(skillunique);
		if (skill == null)
			return;

		SkillBullet bullet = new SkillBullet();
		bullet.skill = skill;
		bullet.target = targetActor;
		bullet.position = StartPostoin;
		bullet.destination = DesPostoin;
		bullet.speed = (skill.Skill_Detail != null && skill.Skill_Detail.fMoveSpeed > 0f) ? skill.Skill_Detail.fMoveSpeed : DEFAULT_SPEED;

		if (bCreateEffect && skill.Skill_Code != null && skill.Skill_Code.BulletEffect != "0" && skill.Skill_Code.BulletEffect != string.Empty)
		{
			bullet.effect = EffectManager.Instance.GetEffectPool(skill.Skill_Code.BulletEffect, 0f, true);
			if (bullet.effect != null)
				bullet.effect.Position = StartPostoin;
		}
		_listBullet.Add(bullet);
	}

	/// <summary>Moves every shot one frame on; a shot whose target died flies on to the point it last saw.</summary>
	public void MoveUpdate()
	{
		for (int i = _listBullet.Count - 1; i >= 0; i--)
		{
			SkillBullet bullet = _listBullet[i];
			if (bullet.target != null && !bullet.target.PlayData.isDie())
				bullet.destination = bullet.target.Position;

			bullet.position = Vector3.MoveTowards(bullet.position, bullet.destination, bullet.speed * Time.deltaTime);
			if (bullet.effect != null)
				bullet.effect.Position = bullet.position;

			if ((bullet.destination - bullet.position).sqrMagnitude > ARRIVE_DISTANCE * ARRIVE_DISTANCE)
				continue;

			if (bullet.target != null && !bullet.target.PlayData.isDie())
				bullet.skill.ApplyEffect(bullet.target.CharUnique, bullet.position);
			if (bullet.effect != null)
				bullet.effect.Delete();
			_listBullet.RemoveAt(i);
		}
	}
}
