/*
 * Spawns bullet effects and pools them so they can be reused. Each creation method first works out
 * a spawn point from the source actor and then looks in a pool keyed by bullet unique or skill
 * kind. If it finds a bullet whose isUsing() is false, it reinitialises and returns it. Otherwise
 * it creates an effect under one shared parent object, attaches a Bullet component, gives it a new
 * registration number, records it in the registry and adds it to the pool. RemoveAll tears all of
 * this down and restarts numbering at zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;

public class BulletManager
{

    private const string DUMMY_SHOT = "dmshot";

    /// <summary>
    /// Parent object for every newly created bullet effect, passed to MakeEffectBaseData; it is
    /// created once per manager and kept across scene loads.
    /// </summary>
    private GameObject _goBulletGroup;

    /// <summary>
    /// Next registration number to hand out. It starts at 0 and goes back to 0 only in RemoveAll,
    /// so numbers are unique until then.
    /// </summary>
    private uint _nCurrentRegistNum = 0;
    /// <summary>
    /// Registry from registration number to bullet. RemoveBullet nulls a slot instead of deleting
    /// the key, and AddBullet refills only null slots.
    /// </summary>
    private Dictionary<uint, Bullet> _dicBullet = new Dictionary<uint, Bullet>();
    /// <summary>
    /// Pools for table-driven bullets, keyed by the bullet unique used in CreateBullet_NonTarget
    /// and the targeted CreateBullet.
    /// </summary>
    private Dictionary<int, List<Bullet>> _dicPool = new Dictionary<int, List<Bullet>>();
	/// <summary>
	/// Pools for skill bullets, keyed by skill kind. The hero-skill CreateBullet and
	/// CreateBullet_MultiShot_Target both use this dictionary, so for the same kind either path may
	/// reuse a bullet the other created.
	/// </summary>
	private Dictionary<long, List<Bullet>> _dicSkillPool = new Dictionary<long, List<Bullet>>();

    public static BulletManager _instance = null;
    /// <summary>
    /// Lazily built singleton: the first read constructs the manager, which also creates the bullet
    /// group GameObject.
    /// </summary>
    public static BulletManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BulletManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the current number and then advances it, so the first call after start or RemoveAll
    /// yields 0, the next 1, and so on.
    /// </summary>
    private uint _GetNextRegistNum()
    {
        if (_nCurrentRegistNum < 0)
        {
            _nCurrentRegistNum = 0;
        }
        uint num = _nCurrentRegistNum;
        _nCurrentRegistNum++;
        return num;
    }


	/// <summary>
	/// Creating the group here means bullets made later all share one persistent parent.
	/// </summary>
	public BulletManager()
    {
        _goBulletGroup = new GameObject("@_BulletGroup");
        GameObject.DontDestroyOnLoad(_goBulletGroup);
    }

    /// <summary>
    /// Spawns or reuses a table bullet of unique siUnique fired by SourceActor with no target
    /// actor. It returns null if the table entry is missing, its bundle path is "0" or empty, or
    /// the effect cannot be created.
    /// </summary>
    public Bullet CreateBullet_NonTarget(int siUnique, Actor SourceActor ,double damage, Teldetec.COMMON.HitType hitType)
    {
        NrTableBulletInfo _BulletInfo = foundation.NrTSingleton<TableBulletInfo>.Instance.Get(siUnique);
        if (_BulletInfo == null || _BulletInfo.strBundlePath == "0" || _BulletInfo.strBundlePath == string.Empty)
        {
            // SourceActor is read for the log message, so it must be non-null even on this failure
            // path.
            Debug.LogError(string.Format("BulletInfo is NULL - CharUnique:{0}, BulletUnique:{1}", SourceActor.PlayData.CharInfo.siUnique, siUnique));
            return null;
        }

        // Leaders fire from their DummyShot transform when present. Other actors fire from
        // mid-height, pushed forward by one collider diameter. Both fall back to 1.5 units above
        // the position.
        Vector3 vec = SourceActor.Position;
        if (SourceActor.PlayData.CharInfo.IsLeader())
        {
            if (SourceActor.DummyShot != null)
            {
                vec = SourceActor.DummyShot.position;
            }
            else
            {
                vec.y += 1.5f;
            }
        }
        else
        {
            CapsuleCollider capsuleCollider = SourceActor.GetCapsuleCollider();
            if (capsuleCollider != null)
            {
                // Example: collider height 2 and scale y 1.5 lift the point by 2 * 0.5 * 1.5 =
                // 1.5. Radius 0.5 then pushes it 1.0 unit along forward in X and Z only, so a
                // tilted forward does not change the height.
                float acotrHalfHeight = capsuleCollider.height * 0.5f * SourceActor.transform.localScale.y;
                vec.y += acotrHalfHeight;
                Vector3 distance = SourceActor.transform.forward * (capsuleCollider.radius * 2);
                vec.x += distance.x;
                vec.z += distance.z;
            }
            else
            {
                vec.y += 1.5f;
            }
        }

        // The pool list for a unique is created on first use and kept until RemoveAll.
        if (_dicPool.ContainsKey(siUnique) == false)
        {
            List<Bullet> list = new List<Bullet>();
            _dicPool.Add(siUnique, list);
        }

        List<Bullet> pool = _dicPool[siUnique];

        Bullet bullet = null;
        int count = pool.Count;
        // Null entries are skipped. The first idle bullet found is recycled with the new info,
        // position, damage and hit type, and keeps its original registration number.
        for (int i = 0; i < count; i++)
        {
            bullet = pool[i];
            if (bullet == null)
            {
                continue;
            }

            if (bullet.isUsing() == false)
            {
				bullet.RecycleBullet_NonTarget(_BulletInfo,SourceActor,vec,damage, hitType);
                return bullet;
            }
        }


        // No idle bullet was found, so a new effect is built from the table's bundle path at the
        // spawn point.
        SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(_goBulletGroup, vec, _BulletInfo.strBundlePath);
        SFXEffect bulletEffect = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

        if (bulletEffect != null)
        {
            // A number is taken only once the effect exists, so a failed creation uses no number.
            uint uiRegistNum = _GetNextRegistNum();
            Bullet newBullet = bulletEffect.gameObject.AddComponent<Bullet>();
			newBullet.CreateBullet_NonTarget(bulletEffect, _BulletInfo,
									   SourceActor, 
									   vec,
									   uiRegistNum ,
									   damage, hitType);

            // New bullets go into both the registry, by number, and the pool, so later calls can
            // reuse them.
            AddBullet(uiRegistNum, newBullet);

            pool.Add(newBullet);

            return newBullet;
        }
        return null;
    }

    /// <summary>
    /// Same flow as CreateBullet_NonTarget, and it shares the same pools, but it also passes
    /// targetActor to the bullet on creation and recycle.
    /// </summary>
    public Bullet CreateBullet(int siUnique, Actor SourceActor, Actor targetActor, double damage, Teldetec.COMMON.HitType hitType)
    {
        NrTableBulletInfo _BulletInfo = foundation.NrTSingleton<TableBulletInfo>.Instance.Get(siUnique);
        if (_BulletInfo == null || _BulletInfo.strBundlePath == "0" || _BulletInfo.strBundlePath == string.Empty)
        {
            Debug.LogError(string.Format("BulletInfo is NULL - CharUnique:{0}, BulletUnique:{1}", SourceActor.PlayData.CharInfo.siUnique, siUnique));
            return null;
        }

        Vector3 vec = SourceActor.Position;
        if (SourceActor.PlayData.CharInfo.IsLeader())
        {
            if (SourceActor.DummyShot != null)
            {
                vec = SourceActor.DummyShot.position;
            }
            else
            {
                vec.y += 1.5f;
            }
        }
        else
        {
            CapsuleCollider capsuleCollider = SourceActor.GetCapsuleCollider();
            if (capsuleCollider != null)
            {
                float acotrHalfHeight = capsuleCollider.height * 0.5f * SourceActor.transform.localScale.y;
                vec.y += acotrHalfHeight;
                Vector3 distance = SourceActor.transform.forward * (capsuleCollider.radius * 2);
                vec.x += distance.x;
                vec.z += distance.z;
            }
            else
            {
                vec.y += 1.5f;
            }
        }

        if (_dicPool.ContainsKey(siUnique) == false)
        {
            List<Bullet> list = new List<Bullet>();
            _dicPool.Add(siUnique, list);
        }

        List<Bullet> pool = _dicPool[siUnique];

        Bullet bullet = null;
        int count = pool.Count;
        for (int i = 0; i < count; i++)
        {
            bullet = pool[i];
            if (bullet == null)
            {
                continue;
            }

            if (bullet.isUsing() == false)
            {
                bullet.RecycleBullet(_BulletInfo,
                                     SourceActor, targetActor,
                                     vec,
                                     damage, hitType);
                return bullet;
            }
        }


        SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(_goBulletGroup, vec, _BulletInfo.strBundlePath);
        SFXEffect bulletEffect = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

        if (bulletEffect != null)
        {
            uint uiRegistNum = _GetNextRegistNum();
            Bullet newBullet = bulletEffect.gameObject.AddComponent<Bullet>();
            newBullet.CreateBullet(bulletEffect, _BulletInfo,
                                   SourceActor, targetActor,
                                   vec, uiRegistNum ,
                                   damage, hitType);

            AddBullet(uiRegistNum, newBullet);

            pool.Add(newBullet);

            return newBullet;
        }
        return null;
    }

    //Hero Skill
    public Bullet CreateBullet(long siSkillKind ,int actorGrade , Actor SourceActor , Vector3 vEndPos)
    {
        NrTableBattle_Skill_Info _tableSkillInfo = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(siSkillKind);
        int _siSkillPatternCodeUnique = _tableSkillInfo.siBattleSkillCodeUnique;

        Vector3 vec = SourceActor.Position;


        // ALL_TARGET skills use the leader/non-leader rule. Here the non-leader case scales by
        // Root3DGameObject and adds no forward offset. Other skill use types always try DummyShot
        // first, whether or not the actor is a leader.
        if (_tableSkillInfo.eSkillUseType == Teldetec.COMMON.SkillUseType.ALL_TARGET )
        {
            if (SourceActor.PlayData.CharInfo.IsLeader())
            {
                if (SourceActor.DummyShot != null)
                {
                    vec = SourceActor.DummyShot.position;
                }
                else
                {
                    vec.y += 1.5f;
                }
            }
            else
            {
                CapsuleCollider capsuleCollider = SourceActor.GetCapsuleCollider();
                if (capsuleCollider != null)
                {
                    float acotrHalfHeight = capsuleCollider.height * 0.5f * SourceActor.Root3DGameObject.transform.localScale.y;
                    vec.y += acotrHalfHeight;
                }
                else
                {
                    vec.y += 1.5f;
                }
            }
        }
        else
        {
            if (SourceActor.DummyShot != null)
            {
                vec = SourceActor.DummyShot.position;
            }
            else
            {
                vec.y += 1.5f;
            }
        }

        // Pooled by skill kind in the skill pool, not by bullet unique.
        if (_dicSkillPool.ContainsKey(siSkillKind) == false)
        {
            List<Bullet> list = new List<Bullet>();
			_dicSkillPool.Add(siSkillKind, list);
        }

		List<Bullet> pool = _dicSkillPool[siSkillKind];

        Bullet bullet = null;
        int count = pool.Count;
        for (int i = 0; i < count; i++)
        {
            bullet = pool[i];
            if (bullet == null)
            {
                continue;
            }

            if (bullet.isUsing() == false)
            {
                // The end point is set to the spawn height, so the bullet travels level. This is
                // done on the reuse path and again before a new bullet is created.
                vEndPos.y = vec.y;
                bullet.RecycleSkillBullet(vEndPos, vec);
                return bullet;
            }
        }


        // HERO_EFFECT skills can still reuse an idle pooled bullet above, but never create a new
        // one. With no idle bullet they return null.
        if ( _tableSkillInfo.eSkillType == Teldetec.COMMON.SkillType.HERO_EFFECT )	//Hero Skill
        {
            return null;
        }

        // The effect path comes from the skill code row named by the skill info's
        // siBattleSkillCodeUnique.
        SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(_goBulletGroup, vec, foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get(_siSkillPatternCodeUnique).BulletEffect);
        SFXEffect bulletEffect = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

        if (bulletEffect != null)
        {
            uint uiRegistNum = _GetNextRegistNum();
            Bullet newBullet = bulletEffect.gameObject.AddComponent<Bullet>();
            vEndPos.y = vec.y;
            newBullet.CreateSkillBullet(bulletEffect,
                                        siSkillKind,
                                        actorGrade,
                                        vEndPos, vec,
                                        uiRegistNum);

            AddBullet(uiRegistNum, newBullet);

            pool.Add(newBullet);

            return newBullet;
        }
        return null;
    }

    // CreateBullet for MultiShot_Target
    public Bullet CreateBullet_MultiShot_Target(long siSkillKind , int actorGrade , long siBulletUnique , Actor SourceActor, Actor targetActor, Teldetec.COMMON.HitType hitType)
    {
        int _siSkillPatternCodeUnique = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get( siSkillKind ).siBattleSkillCodeUnique;

        Vector3 vec = SourceActor.Position;
        if (SourceActor.DummyShot != null)
        {
            vec = SourceActor.DummyShot.position;
        }
        else
        {
            vec.y += 1.5f;
        }

        // Each axis is jittered by a random value in [-1.2, 1.2]. Example: a DummyShot at (0, 2,
        // 0) could become (0.7, 1.1, -1.2), spreading shots in the same volley apart.
        vec.x += UnityEngine.Random.Range( -1.2f , 1.2f );
        vec.y += UnityEngine.Random.Range( -1.2f , 1.2f );
        vec.z += UnityEngine.Random.Range( -1.2f , 1.2f );

		if (_dicSkillPool.ContainsKey(siSkillKind) == false)
        {
            List<Bullet> list = new List<Bullet>();
			_dicSkillPool.Add(siSkillKind, list);
        }

		List<Bullet> pool = _dicSkillPool[siSkillKind];

        Bullet bullet = null;
        int count = pool.Count;
        for (int i = 0; i < count; i++)
        {
            bullet = pool[i];
            if (bullet == null)
            {
                continue;
            }

            if (bullet.isUsing() == false)
            {
                // A recycled bullet gets only the actors, position and hit type. The skill kind
                // and grade are passed only when a new bullet is created.
                bullet.RecycleBullet_MultiShot_Target(SourceActor, targetActor, vec , hitType);
                return bullet;
            }
        }


        SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(_goBulletGroup, vec , foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get(_siSkillPatternCodeUnique).BulletEffect);
        SFXEffect bulletEffect = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

        if (bulletEffect != null)
        {
            uint uiRegistNum = _GetNextRegistNum();
            Bullet newBullet = bulletEffect.gameObject.AddComponent<Bullet>();
            newBullet.CreateBullet_MultiShot_Target(bulletEffect,
                                                    siSkillKind,
                                                    actorGrade,
                                                    SourceActor, targetActor,
                                                    vec,
                                                    uiRegistNum,
                                                    hitType);

            AddBullet(uiRegistNum, newBullet);

            pool.Add(newBullet);

            return newBullet;
        }
        return null;
    }

    /// <summary>
    /// A registered number is never overwritten while its slot holds a live bullet. It is filled
    /// only when the key is new or its slot was nulled by RemoveBullet.
    /// </summary>
    public void AddBullet(uint id, Bullet bullet)
    {
        if (_dicBullet.ContainsKey(id))
        {
            if (_dicBullet[id] == null)
            {
                _dicBullet[id] = bullet;
            }
        }
        else
        {
            _dicBullet.Add(id, bullet);
        }
    }

    /// <summary>
    /// Unknown ids are ignored. The key stays in place with a null value, so the bullet itself is
    /// not deleted or taken out of any pool.
    /// </summary>
    public void RemoveBullet(uint id)
    {
        if (_dicBullet.ContainsKey(id))
        {
            _dicBullet[id] = null;
        }
    }

    /// <summary>
    /// Searches only the skill pool for siSkillKind and calls RecycleRemove on the first bullet
    /// whose _uiRegistNum matches. If the kind or id is absent, nothing happens.
    /// </summary>
    public void RecycleRemoveBullet(uint id, long siSkillKind)
    {
        if (_dicSkillPool.ContainsKey(siSkillKind))
        {
			List<Bullet> pool = _dicSkillPool[siSkillKind];

            Bullet bullet = null;
            int count = pool.Count;
            for (int i = 0; i < count; i++)
            {
                bullet = pool[i];
                if (bullet == null)
                {
                    continue;
                }

                if (bullet._uiRegistNum == id)
                {
                    bullet.RecycleRemove();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Calls Delete on every non-null registered bullet, then empties the registry and both pool
    /// dictionaries and resets numbering. Pooled bullets are reached through the registry, since
    /// each new bullet is added to both.
    /// </summary>
    public void RemoveAll()
    {
        foreach (KeyValuePair<uint, Bullet> argument in _dicBullet)
        {
            Bullet bullet = argument.Value;
            if (bullet != null)
            {
                bullet.Delete();
            }
            bullet = null;
        }
        _dicBullet.Clear();

        // These loops only assign locals, so the pools are emptied by the Clear calls that follow.
        int count = 0;
		foreach (KeyValuePair<int, List<Bullet>> argument in _dicPool)
        {
			count = argument.Value.Count;
            for (int i = 0; i < count; i++)
            {
                Bullet bullet = argument.Value[i];
                bullet = null;
            }
        }


		foreach (KeyValuePair<long, List<Bullet>> argument in _dicSkillPool)
        {
			count = argument.Value.Count;
            for (int i = 0; i < count; i++)
            {
                Bullet bullet = argument.Value[i];
                bullet = null;
            }
        }

		_dicPool.Clear();
		_dicSkillPool.Clear();

        // Numbering restarts at 0 because the registry was cleared above, so no old key can clash.
        _nCurrentRegistNum = 0;
    }
}
