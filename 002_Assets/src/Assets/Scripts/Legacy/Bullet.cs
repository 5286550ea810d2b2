/*
 * Runs one pooled projectile that flies a visual effect from a start point toward a target and
 * applies damage on contact. A Create method sets it up the first time and stores its effect and
 * registration number. Later shots reuse the object through the Recycle methods, which reactivate
 * it and reset the flight data. Each frame Update moves the effect along a straight line, a curved
 * arc or a constant-speed path, and it ends the flight once the computed flight time has passed.
 * OnTriggerEnter filters what the projectile touched, records the hit and calls _HitBullet to deal
 * damage. RecycleRemove deactivates the object so the next Recycle call can reuse it, and
 * OnDestroy unregisters it from the effect and bullet managers.
 */
using Core;
using Core.NavMeshPlus;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// 총알
/// </summary>
public class Bullet : MonoBehaviour
{
    /// <summary>
    /// 피격 대상 기록 최대 수
    /// </summary>
    private const int MAX_HIT_CHAR_UNIQUE = 30;

    /// <summary>
    /// 공격 타입
    /// 타게팅만 처리됨
    /// PASS          = 타게팅 하지 않음.                                                              
    /// BASE          = 타게팅 한대만                                                                  
    /// AREA_ATTACK   = 타게팅마녀 지역 공격 광역(주위캐릭)  , 타게팅된 타겟은 
    /// SUPPORT       = PASS                                                              
    /// DRAIN         = 타게팅한대만, 공격받은 대상에게 스킬 전용 데미지를 적용 ex)흡혈
    /// NON_TARGETED  = 노선
    /// 안됨 _HIT_PASS_FRIEND = PASS                                                              
    /// _HIT_PASS_ENEMY  = PASS                                                              
    /// </summary>
    private eBulletMoveType _eBulletMoveType;
    /// <summary>
    /// Set from the bullet table. HIT and SPLASH make _HitBullet remove the bullet after its first
    /// hit. Any other value lets it keep flying and hit more actors.
    /// </summary>
    private eBulletHitType _eBulletHitType;    
    /// <summary>
    /// 공격 영역(거리)
    /// </summary>
    private float _fHitArea;
    /// <summary>
    /// 날라가는 높이
    /// </summary>
    private float _fHight;
    /// <summary>
    /// 이동 속도
    /// </summary>
    private float _fSpeed;
    /// <summary>
    /// 데미지
    /// </summary>
    private double _fDamage;
    /// <summary>
    /// 타격 타입
    /// </summary>
    private HitType _eHitType;
    /// <summary>
    /// SFX 이팩트
    /// </summary>
    private SFXEffect _sfxEffect;
    /// <summary>
    /// Missile 발사한 시전자의 Actor
    /// </summary>
    private Actor _sourceActor;
    /// <summary>
    /// Missile 발사한 Actor를 타게팅하고 있는 타켓Actor
    /// </summary>
    private Actor _targetActor;
    /// <summary>
    /// 총알의 유니크번호
    /// </summary>
    public uint _uiRegistNum = 0;
    /// <summary>
    /// Where the flight ends. The targeted Create and Recycle methods derive it from direction and
    /// table distance rather than taking the target's own position.
    /// </summary>
    private Vector3 _vTargetPos;
    private Vector3 _vStartPos;
    private Vector3 _vOldPos;
    /// <summary>
    /// _fStartTime and _fEndTime bracket the flight, and _fTotalTime is their difference in
    /// seconds. Update compares elapsed time against _fTotalTime to end the flight.
    /// </summary>
    private float _fStartTime;
    private float _fEndTime;
    private float _fTotalTime;
    private bool _isUsing;
    /// <summary>
    /// Set true once and never set back, so the particle lookup in Update runs only once for the
    /// object's whole life.
    /// </summary>
    private bool _Particle_Check = false;
    private ParticleSystem _Particle;
    private TrailRenderer _Trail;
    /// <summary>
    /// The first actor hit during this flight, or 0 if none. RecycleRemove clears it so each flight
    /// records its own drain target.
    /// </summary>
    private long _drainTargetUnique;
    /// <summary>
    /// Chooses between collision-driven and movement-driven behaviour. Lock-on target types never
    /// collide, straight and lock-on bullet types vanish on contact, and the default ETT_TARGET
    /// deals damage.
    /// </summary>
    private TargetType _eNonTargetType = TargetType.ETT_TARGET;
    private bool _Trail_Check = true;
    /// <summary>
    /// Holds the trail's original length once it has been found. RecycleRemove sets the trail time
    /// to -1, and Update restores this value on the next flight.
    /// </summary>
    private float _Trail_Time = -1f;
    /// <summary>
    /// Char uniques already hit during this flight, with 0 marking an empty slot. Once all 30 slots
    /// are filled, SetHitCharUnique drops any new id, so IsHitCharUnique returns false for it.
    /// </summary>
    private long[] _PassType_hitCharUnique = new long[MAX_HIT_CHAR_UNIQUE];
    /// <summary>
    /// Starts with every hit slot empty and no drain target recorded.
    /// </summary>
    public Bullet()
    {
        for(int count = 0; count < MAX_HIT_CHAR_UNIQUE; count++)
        {
            _PassType_hitCharUnique[count] = 0;
        }
        _drainTargetUnique = 0;
    }
    public SFXEffect Effect {
		get {
			return _sfxEffect;
		}
		set {
			_sfxEffect = value;
		}
	}
	/// <summary>
	/// True from a Create or Recycle call, or from Start, until RecycleRemove clears it.
	/// OnTriggerEnter and Update do nothing while it is false.
	/// </summary>
	public bool isUsing()
    {
        return _isUsing;
    }
    /// <summary>
    /// Writes into the first free slot without checking for duplicates. OnTriggerEnter calls
    /// IsHitCharUnique first, but the close-range hit in the targeted setup methods does not.
    /// </summary>
    public void SetHitCharUnique(long CharUnique)
    {
        int n_EmptyIndex = EmptyHitCharUniqueIndex();
        if(n_EmptyIndex < 0)
        {
            return;
        }
        _PassType_hitCharUnique[n_EmptyIndex] = CharUnique;
    }
    /// <summary>
    /// Scans all 30 slots, including the empty ones.
    /// </summary>
    public bool IsHitCharUnique(long CharUnique)
    {
        for(int count = 0; count < MAX_HIT_CHAR_UNIQUE; count++)
        {
            if(_PassType_hitCharUnique[count] == CharUnique)
            {
                return true;
            }
        }
        return false;
    }
    public void RemoveAllHitCharUnique()
    {
        for(int count = 0; count < MAX_HIT_CHAR_UNIQUE; count++)
        {
            _PassType_hitCharUnique[count] = 0;
        }
    }
    /// <summary>
    /// Returns the index of the first slot holding 0, or -1 when every slot is taken.
    /// </summary>
    public int EmptyHitCharUniqueIndex()
    {
        for(int count = 0; count < MAX_HIT_CHAR_UNIQUE; count++)
        {
            if(_PassType_hitCharUnique[count] == 0)
            {
                return count;
            }
        }
        return -1;
    }
    /// <summary>
    /// Reuses a pooled bullet for a targeted shot. It reactivates the object, copies the table
    /// values, derives _vTargetPos, and may hit right away at close range. Ends by facing the
    /// effect at the target point and recomputing the flight time.
    /// </summary>
    public void RecycleBullet(NrTableBulletInfo info, Actor sourceActor, Actor targetActor, Vector3 vPos, double damage, HitType hitType)
    {
        _isUsing = true;
        _fStartTime = Time.time;

        _fDamage = damage;
        _eHitType = hitType;
        _sourceActor = sourceActor;
        _targetActor = targetActor;
        _vStartPos = vPos;
        _sfxEffect.Position = _vStartPos;
        gameObject.SetActive(true);

        _Trail_Check = true;
        if(_Particle != null)
        {
            _Particle.gameObject.SetActive(true);
        }

        _eBulletMoveType = info.eBulletMoveType;
        _eBulletHitType = info.eBulletHitType;
        _fHitArea = info.fHitArea;
        _fHight = info.fHight;
        _fSpeed = info.fSpeed;
		// With no target it flies along the shooter's facing, flattened to the horizontal plane,
		// for the table distance and at the launch height.
		if (_targetActor == null) {
			float fDis = info.fDistance;
			Vector3 vDir = _sourceActor.transform.forward;
			vDir.y = 0;
			vDir.Normalize();
			_vTargetPos = sourceActor.Position + (vDir * fDis);
			_vTargetPos.y = _vStartPos.y;
		}
        else {
			// SOULLIGHT targets supply their own aim point, chosen from the shooter's position and
			// TargetPointIndex.
			if (_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.SOULLIGHT) {
				_vTargetPos = _targetActor.GetTargetPoint(_sourceActor.Position, _sourceActor.TargetPointIndex);
				_vTargetPos.y = _vStartPos.y;
			}
			else {
				float fDis = info.fDistance;
				// Aims along the flat shooter-to-target direction for the table distance. Example:
				// shooter at (0,0,0), target at (3,0,4) and fDistance 10 give direction
				// (0.6,0,0.8) and a target point at x 6, z 8.
				Vector3 vDir = _targetActor.Position - _sourceActor.Position;
				vDir.y = 0;
				vDir.Normalize();
				_vTargetPos = _sourceActor.Position + (vDir * fDis);
				if(_targetActor.PlayData.IsFighting) {
					_vTargetPos.y = _targetActor.Position.y;
				}
				else {
					_vTargetPos.y = _vStartPos.y;
				}
				//높이 체크
				float fY = System.Math.Abs(_vStartPos.y - _sourceActor.Position.y);
				_vTargetPos.y += fY;
			}
			//20160410 가까이 있는 대상들에게 강제로 HIT 시킴
			float fActorDistance = Vector3.Distance(_sourceActor.Position, targetActor.Position);
			CapsuleCollider SRCcollider = _sourceActor.GetCapsuleCollider();
			CapsuleCollider TARCcollider = targetActor.GetCapsuleCollider();
			fActorDistance = fActorDistance - SRCcollider.radius - TARCcollider.radius;
			if(fActorDistance <= 1.0f)
			{
                if (_targetActor != null)
                {
                    _sourceActor.DrainTarget_CharUnique = _targetActor.CharUnique;
                }
                // The damage passed in is replaced by a freshly computed value. For HIT and SPLASH
                // bullets, _HitBullet then deactivates the object, yet the LookAt and timing below
                // still run.
                _fDamage = _sourceActor.MonoSpuSingle.GetDamage(ref _eHitType, _targetActor, 0, SkillUseType.Normal_Skill);
				SetHitCharUnique(targetActor.CharUnique);
                _HitBullet();
            }
		}
		_sfxEffect.transform.LookAt (_vTargetPos);
		_CalcTotalTime();
    }
    /// <summary>
    /// RecycleBullet_NonTarget
    /// 공격 타입 NONTARGET노선 공격용 
    /// </summary>
    public void RecycleBullet_NonTarget(NrTableBulletInfo info, Actor sourceActor, Vector3 vPos, double damage, HitType hitType)
    {
        _isUsing = true;
        _fStartTime = Time.time;

        _fDamage = damage;
        _eHitType = hitType;
        _sourceActor = sourceActor;
        _vStartPos = vPos;
        _sfxEffect.Position = _vStartPos;
        gameObject.SetActive(true);

        _Trail_Check = true;
        if(_Particle != null)
        {
            _Particle.gameObject.SetActive(true);
        }

        _fHight = info.fHight;
        float fDis = info.fDistance;
        Vector3 vDir = sourceActor.transform.forward;
        vDir.y = 0;
        vDir.Normalize();
        _vTargetPos = sourceActor.Position + (vDir * fDis);
        _vTargetPos.y = _vStartPos.y;
        _sfxEffect.transform.LookAt (_vTargetPos);
        _CalcTotalTime();
    }
    /// <summary>
    /// RecycleSkillBullet
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="vPos"></param>
    public void RecycleSkillBullet(Vector3 targetPos, Vector3 vPos)
    {
        _isUsing = true;
        _fStartTime = Time.time;

        _vTargetPos = targetPos;
        _vStartPos = vPos;
        _sfxEffect.Position = _vStartPos;
        gameObject.SetActive(true);

		_Trail_Check = true;
		if(_Particle != null)
		{
			_Particle.gameObject.SetActive(true);
		}
		
		_sfxEffect.transform.LookAt (_vTargetPos);
		_CalcTotalTime();
    }
	/// <summary>
	/// RecycleBullet_MultiShot_Target
	/// 타게팅된 약체들에게 날라감
	/// </summary>
	public void RecycleBullet_MultiShot_Target(Actor sourceActor, Actor targetActor, Vector3 vPos, HitType hitType)
	{
		if (targetActor == null)
		{
			return;
		}
		_isUsing = true;
		_fStartTime = Time.time;

		_eHitType = hitType;
		_sourceActor = sourceActor;
		_targetActor = targetActor;
		_vStartPos = vPos;
		_sfxEffect.Position = _vStartPos;
		gameObject.SetActive(true);

		_Trail_Check = true;
		if(_Particle != null)
		{
			_Particle.gameObject.SetActive(true);
		}

		// Forces a curved flight with a fixed 1.5 arc height, whatever the move type was before.
		_fHight = 1.5f;
		Point center = default(Point); 
		if (_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.SOULLIGHT) {
			_vTargetPos = _targetActor.GetTargetPoint(_sourceActor.Position, _sourceActor.TargetPointIndex);
			_vTargetPos.y = _vStartPos.y;
		}
		else {
			_vTargetPos = targetActor.Position;
			// If the position maps to a nav grid cell, y snaps to that cell's ground height plus
			// 1.5. Otherwise the target's raw position is used.
			if (NavGridMain.GetCridCoord (_vTargetPos, out center)) {
				_vTargetPos.y = NavGridMain.GetWorldPositionY ((int)center.x, (int)center.y);
				_vTargetPos.y += _fHight;
			}
		}
		_sfxEffect.transform.LookAt (_vTargetPos);
		_eBulletMoveType = eBulletMoveType.eBULLET_MOVE_TYPE_CURVE;
		_CalcTotalTime();
	}
    /// <summary>
    /// RecycleRemove
    /// </summary>
	public void RecycleRemove()
    {
		if (_Trail != null) {
			_Trail.time = -1;
			_Trail_Check = false;
		}
		if(_Particle != null)
		{
			_Particle.gameObject.SetActive(false);
		}
        gameObject.SetActive(false);
        RemoveAllHitCharUnique();
        _isUsing = false;

        _drainTargetUnique = 0;
    }

    /// <summary>
    /// CreateBullet_NonTarget
    /// 처음 발사체를 생성할때 최초로 한번 불러진다.이후 RecycleBullet함수 호출
    /// </summary>
    public void CreateBullet_NonTarget(SFXEffect effect, NrTableBulletInfo info, Actor sourceActor, Vector3 vPos, uint registNum, double damage, HitType hitType)
    {
        _isUsing = true;

        _fDamage = damage;
        _eHitType = hitType;
        _sfxEffect = effect;
        _sourceActor = sourceActor;
        _uiRegistNum = registNum;
        _vStartPos = vPos;
        _fHight = info.fHight;
        float fDis = info.fDistance;
        Vector3 vDir = sourceActor.transform.forward;
        vDir.y = 0;
        vDir.Normalize();
        _vTargetPos = sourceActor.Position + (vDir * fDis);
        _vTargetPos.y = _vStartPos.y;
        _eBulletMoveType = info.eBulletMoveType;
        _eBulletHitType = info.eBulletHitType;
        _fHitArea = info.fHitArea;
        _fSpeed = info.fSpeed;
        _sfxEffect.Position = _vStartPos;
    }
    /// <summary>
    /// CreateBullet
    /// </summary>
    public void CreateBullet(SFXEffect effect, NrTableBulletInfo info, Actor sourceActor, Actor targetActor, Vector3 vPos, uint registNum, double damage, HitType hitType)
    {
        _isUsing = true;
        _fDamage = damage;
        _eHitType = hitType;
        _sfxEffect = effect;
        _sourceActor = sourceActor;
        _targetActor = targetActor;
        _uiRegistNum = registNum;
        _vStartPos = vPos;
        _sfxEffect.Position = _vStartPos;

        _eBulletMoveType = info.eBulletMoveType;
        _eBulletHitType = info.eBulletHitType;
        _fHitArea = info.fHitArea;
        _fHight = info.fHight;
        _fSpeed = info.fSpeed;
		if (_targetActor == null) {
			float fDis = info.fDistance;
			Vector3 vDir = _sourceActor.transform.forward;
			vDir.y = 0;
			vDir.Normalize();
			_vTargetPos = sourceActor.Position + (vDir * fDis);
			_vTargetPos.y = _vStartPos.y;
		}
		else {
			if (_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.SOULLIGHT) {
				_vTargetPos = _targetActor.GetTargetPoint(_sourceActor.Position, _sourceActor.TargetPointIndex);
				_vTargetPos.y = _vStartPos.y;
			}
			else {
				float fDis = info.fDistance;
				Vector3 vDir = _targetActor.Position - _sourceActor.Position;
				vDir.y = 0;
				vDir.Normalize();
				_vTargetPos = _sourceActor.Position + (vDir * fDis);
				if(_targetActor.PlayData.IsFighting) {
					_vTargetPos.y = _targetActor.Position.y;
				}
				else {
					_vTargetPos.y = _vStartPos.y;
				}
				//높이 체크
				float fY = System.Math.Abs(_vStartPos.y - _sourceActor.Position.y);
				_vTargetPos.y += fY;
			}
			//20160410 가까이 있는 대상들에게 강제로 HIT 시킴
			float fActorDistance = Vector3.Distance(_sourceActor.Position, targetActor.Position);
			CapsuleCollider SRCcollider = _sourceActor.GetCapsuleCollider();
			CapsuleCollider TARCcollider = targetActor.GetCapsuleCollider();
			fActorDistance = fActorDistance - SRCcollider.radius - TARCcollider.radius;
			if(fActorDistance <= 1.0f)
			{
                if (_targetActor != null)
                {
                    _sourceActor.DrainTarget_CharUnique = _targetActor.CharUnique;
                }
                _fDamage = _sourceActor.MonoSpuSingle.GetDamage(ref _eHitType, _targetActor, 0, SkillUseType.Normal_Skill);
				SetHitCharUnique(targetActor.CharUnique);
                _HitBullet();
            }
		}
	}

    /// <summary>
    /// CreateSkillBullet
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="skillKind"></param>
    /// <param name="actorGrade"></param>
    /// <param name="targetPos"></param>
    /// <param name="vPos"></param>
    /// <param name="registNum"></param>
    public void CreateSkillBullet(SFXEffect effect, long skillKind, int actorGrade, Vector3 targetPos, Vector3 vPos, uint registNum)
    {
        _isUsing = true;
        _sfxEffect = effect;
        _vTargetPos = targetPos;
		_vStartPos = vPos;
		_sfxEffect.Position = _vStartPos;
		_uiRegistNum = registNum;

		_eNonTargetType = TableBattle_Skill_Info.Instance.Get((int)skillKind).eTargetType;
		_fSpeed = TableBattle_Skill_Detail.Instance.Get(skillKind, actorGrade).fBullet_Speed;

        Vector3 direction = targetPos - vPos;
        direction.Normalize();
        // Sets the rotation directly from the start-to-target direction instead of using LookAt.
        _sfxEffect.transform.localRotation = Quaternion.LookRotation (direction);
    }

    /// <summary>
    /// CreateBullet_MultiShot_Target
    /// </summary>
    public void CreateBullet_MultiShot_Target(SFXEffect effect, long skillKind, int actorGrade, Actor sourceActor, Actor targetActor, Vector3 vPos, uint registNum, HitType hitType)
    {
        if (targetActor == null)
        {
            return;
        }
        _isUsing = true;

        _eHitType = hitType;
        _sfxEffect = effect;
        _sourceActor = sourceActor;
        _targetActor = targetActor;
        _uiRegistNum = registNum;
        _vStartPos = vPos;
        _sfxEffect.Position = _vStartPos;

        _fHight = 1.5f;
        _eBulletMoveType = eBulletMoveType.eBULLET_MOVE_TYPE_CURVE;
		_eNonTargetType = (TargetType)TableBattle_Skill_Info.Instance.Get((int)skillKind).eTargetType;
		_fSpeed = TableBattle_Skill_Detail.Instance.Get((int)skillKind, actorGrade).fBullet_Speed;

		Point center = default(Point);
		if (_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.SOULLIGHT) {
			_vTargetPos = _targetActor.GetTargetPoint(_sourceActor.Position, _sourceActor.TargetPointIndex);
			_vTargetPos.y = _vStartPos.y;
		}
		else {
			_vTargetPos = targetActor.Position;
			if (NavGridMain.GetCridCoord (_vTargetPos, out center)) {
				_vTargetPos.y = NavGridMain.GetWorldPositionY ((int)center.x, (int)center.y);
				_vTargetPos.y += _fHight;
			}
		}
    }
	
    /// <summary>
    /// Runs once, when the object is first enabled after a Create call. Adds the trigger collider
    /// and rigidbody, then computes the flight time the same way _CalcTotalTime does.
    /// </summary>
    void Start()
    {
        _isUsing = true;
        
        // A trigger reports contacts through OnTriggerEnter without any physical push. The capsule
        // is offset 0.45 forward along z.
        CapsuleCollider myCollider = gameObject.AddComponent<CapsuleCollider>();
        myCollider.isTrigger = true;
        myCollider.radius = 1.0f;
        myCollider.height = 2.0f;
        myCollider.center = new Vector3(0, 0, 0.45f);

        // Unity sends trigger messages only when at least one object in the pair has a Rigidbody.
        // Gravity is off so the effect's scripted movement is not disturbed.
        Rigidbody myRigidBody = GetComponent<Rigidbody>();
        if(myRigidBody == null)
        {
            myRigidBody = gameObject.AddComponent<Rigidbody>();
            myRigidBody.useGravity = false;
            myRigidBody.isKinematic = false;
        }
        _fStartTime = Time.time;
        float fDistance = Vector3.Distance(_vStartPos, _vTargetPos);
        _fEndTime = _fStartTime + (fDistance / _fSpeed);
        _fTotalTime = _fEndTime - _fStartTime;
        _vOldPos = Vector3.zero;
		_sfxEffect.transform.LookAt (_vTargetPos);
    }
    private void _CalcTotalTime()
    {
        float fDistance = Vector3.Distance(_vStartPos, _vTargetPos);
        _fEndTime = _fStartTime + (fDistance / _fSpeed);
        _fTotalTime = _fEndTime - _fStartTime;
    }
    /// <summary>
    /// Checks run in this order: terrain and default layers, lock-on target types, missing Actor,
    /// dead actor, missing shooter, same ally type, straight types, already hit. Each failed check
    /// returns before any damage is dealt.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        if (!_isUsing)
        {
            return;
        }

        //지형과 닿으면 무시한다
        if (collider.gameObject != null && collider.gameObject.layer == (int)TsLayer.TERRAIN)
        {
			return;
        }
		if (collider.gameObject.layer == (int)TsLayer.DEFAULT) {
			return;
		}
		//노선은 터지지 않음
		if(_eNonTargetType == TargetType.ETT_LOCKON_TARGET || _eNonTargetType == TargetType.ETT_LOCKON_TARGET_NONE)
		{
			return;
		}
        GameObject goChar = null;
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            if (collider.gameObject != null)
            {
                goChar = collider.gameObject;
            }
        }
        else
        {            
            if (collider.gameObject != null)
            {
                goChar = collider.gameObject;
            }
        }

        if(goChar != null)
        {
            Actor tarActor = goChar.GetComponent<Actor>();
            if(tarActor == null)
            {
                return;
            }
            if(tarActor.PlayData.isDie())
            {
                return;
            }

            //총알을 쏜사람이 없으면 밖으로 나간다
            if (_sourceActor == null)
            {
                return;
            }
            //아군이면 밖으로 나간다.
            if (_sourceActor.AllyType == tarActor.AllyType)
            {
                return;
            }
			//논타게팅으로 직진할 경우는 충돌시 터짐
			if (_eNonTargetType == TargetType.ETT_STRIGHT || _eNonTargetType == TargetType.ETT_LOCKON_BULLET)
			{
                RecycleRemove();
                return;
            }
			//이미 쳤던대상
			if (IsHitCharUnique(tarActor.CharUnique)) {
				return;
			}
			SetHitCharUnique(tarActor.CharUnique);
            if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
            {
                {
					// Whoever was actually touched becomes the target. Example: a bullet aimed at
					// A that touches B first deals B's damage to B.
					if (_targetActor == null || tarActor.CharUnique != _targetActor.CharUnique) {
						_targetActor = tarActor;
					}
					// Only the first actor hit in a flight becomes the drain target, for both this
					// bullet and the shooter.
					if (_drainTargetUnique == 0) {
						_drainTargetUnique = _targetActor.CharUnique;
						_sourceActor.DrainTarget_CharUnique = _targetActor.CharUnique;
					}
					_fDamage = _sourceActor.MonoSpuSingle.GetDamage(ref _eHitType, _targetActor, 0, SkillUseType.Normal_Skill);
                }
            }
            _HitBullet();
        }
    }

    /// <summary>
    /// Applies damage only in single-battle rooms. The primary target is hit first, then SPLASH
    /// checks every other enemy. HIT and SPLASH bullets are removed afterwards, while other hit
    /// types keep flying.
    /// </summary>
    private void _HitBullet()
    {
        if(COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            if (_targetActor != null && _targetActor.PlayData.HP > 0 && _targetActor.MonoSpuSingle != null)
            {
                _targetActor.MonoSpuSingle.SetDamage(_sourceActor.CharUnique, _fDamage, _eHitType);
            }

			//범위공격
			if (_eBulletHitType == eBulletHitType.SPLASH)
			{
				//같은 팀한테 먼저 물어본다.
				System.Collections.Generic.List<Actor> tarActor = ActorManager.Instance.GetEnemyActorList(_sourceActor.AllyType);
				if(tarActor != null)
				{
					int n_TarActorCount = tarActor.Count;
					Vector3 hitPoint = _sfxEffect.Position;
					for (int i = 0; i < n_TarActorCount; i++)
					{
						Actor nextTarActor = tarActor[i];
						if(nextTarActor == null)
						{
							continue;
						}
						if(nextTarActor.PlayData.isDie())
						{
							continue;
						}
						// Skips dead and non-fighting enemies. The primary target is skipped too
						// because it was already damaged above.
						if (!nextTarActor.PlayData.IsFighting) {
							continue;
						}
						//타게팅 대상이랑 같음 넘어감
						if(nextTarActor.CharUnique == _targetActor.CharUnique)
						{
							continue;
						}
						//대상의 중심점을 타격 Y좌표로삼는다.
						hitPoint.y = nextTarActor.Position.y;
						
						//대상과 타격지점 과의 거리를 구한다.
						float fDistance = Vector3.Distance( nextTarActor.Position, hitPoint );
						// Subtracts the enemy's scaled capsule radius. Example: a gap of 3 with
						// radius 0.5 at scale 2 gives 2, which is inside a hit area of 2.5, so
						// that enemy takes damage.
						fDistance = fDistance - (nextTarActor.PlayData.CharInfo.fCapsuleRadius * nextTarActor.PlayData.CharInfo.fScale);
						//타격 범위보다 적을 경우
						if (_fHitArea >= fDistance)
						{
							nextTarActor.MonoSpuSingle.SetDamage(_sourceActor.CharUnique, _fDamage, _eHitType);
						}
					}
				}
			}
        }
		if (_eBulletHitType == eBulletHitType.HIT || _eBulletHitType == eBulletHitType.SPLASH) {
			RecycleRemove ();
		}
    }

    /// <summary>
    /// Waits for the effect to finish loading, moves it according to the move type, ends the flight
    /// after _fTotalTime, applies straight movement for the non-target types, and restores the
    /// trail and particles.
    /// </summary>
    private void Update()
    {
        if (_sfxEffect != null)
        {
            if (_sfxEffect.FinishLoad == false)
            {
                return;
            }
        }
        if (!_isUsing)
        {
            return;
        }
		{
			if (_eBulletMoveType == eBulletMoveType.eBULLET_MOVE_TYPE_LINE || _eBulletMoveType == eBulletMoveType.eBULLET_MOVE_TYPE_LINE) {
				_MoveLine ();
				_RotationLine ();
			}
			else if (_eBulletMoveType == eBulletMoveType.eBULLET_MOVE_TYPE_CURVE) {
				_MoveCurve ();
				_RotationCurve ();
			}
		}

		// Elapsed time since launch. Example: with _fTotalTime at 0.5, the bullet is removed on
		// the first frame after 0.5 s have passed.
		float fGaptime = Time.time - _fStartTime;
		//20160301 피격에셋 마다 DURATION이 달라 패스 타입 타격시간 으로 땅에닿음 30프레임나가는 문제 해결
		if (fGaptime > _fTotalTime ) {
			RecycleRemove ();
		}
		
		// These target types also step toward _vTargetPos at a constant speed. _MoveNonTarget
		// removes the bullet when the next step would overshoot.
		if (_eNonTargetType == TargetType.ETT_STRIGHT || _eNonTargetType == TargetType.ETT_LOCKON_BULLET || _eNonTargetType == TargetType.ETT_LOCKON_TARGET || _eNonTargetType == TargetType.ETT_LOCKON_TARGET_NONE) {
			_MoveNonTarget ();
		}

		//Trail 발사체는 Trail.time이 null이더라도 꺼줌
		if (_Trail_Check) {
			if (_Trail == null) {
				_Trail = _sfxEffect.gameObject.GetComponentInChildren<TrailRenderer> ();
				if (_Trail != null) {
					_Trail_Time = _Trail.time;
				}
			}
			else {
				_Trail.time = _Trail_Time;
			}
			_Trail_Check = false;
		}
		if (!_Particle_Check) {
			if (_Particle == null) {
				_Particle = _sfxEffect.gameObject.GetComponentInChildren<ParticleSystem> ();
			}
			if (_Particle != null) {
				_Particle.enableEmission = true;
			}
			_Particle_Check = true;
		}
    }

    /// <summary>
    /// Vector3.Lerp clamps the time fraction to 0..1, so the effect rests at _vTargetPos once
    /// _fTotalTime has passed. Targeted bullets wait for the timeout, while untargeted ones also
    /// end when the squared gap to the target reaches 0.
    /// </summary>
    private void _MoveLine()
    {
        float time = Time.time - _fStartTime;
        Vector3 vPos = Vector3.Lerp(_vStartPos, _vTargetPos, time / _fTotalTime);
		
        _sfxEffect.Position = vPos;

		//타켓팅으로 날라가는게 아니면 목표물에 도달하면 총알을 지우고 패스다
		if (_targetActor == null)
		{
            float sqrtGap = (_sfxEffect.Position - _vTargetPos).sqrMagnitude;
			//20160417 논타겟도 방향을 구해서 날라가게함 그래서 테러버그로 무한루프로 터짐
			//그래서 Distance 가 아니라 Sqrtgap으로 체크해야한다.
			if(sqrtGap <= 0.0f)
			{
				RecycleRemove();
			}
		}
    }
    /// <summary>
    /// Compares the squared remaining distance with the squared step of speed times deltaTime.
    /// Example: 0.3 remaining at speed 20 with dt 0.02 gives a 0.4 step, and 0.09 - 0.16 &lt; 0, so
    /// the bullet is removed instead of moved.
    /// </summary>
    private void _MoveNonTarget()
    {
        Vector3 dir = _vTargetPos - _sfxEffect.Position;
        Vector3 newDir = dir;
        newDir.Normalize();
        newDir = newDir * _fSpeed * Time.deltaTime;
        Vector3 newPos = _sfxEffect.Position + newDir;

        Vector3 gap = _sfxEffect.Position - newPos;
        float f_Len = dir.sqrMagnitude - gap.sqrMagnitude;
        if (f_Len < 0)
        {
            //도착했을 때 제거
            RecycleRemove();
        }
        else
        {
            _sfxEffect.Position = newPos;
        }
    }
	/// <summary>
	/// _MoveCurve
	/// </summary>
	private void _MoveCurve()
	{
		if (_targetActor == null)
		{
			return;
		}
		float fGaptime = Time.time - _fStartTime;
		Vector3 result;
		
		Vector3 hight = (_vStartPos + _targetActor.Position) * 0.5f;
		hight.y += _fHight;
		_Vec3CatmullRom(_vStartPos, hight, _targetActor.Position, out result, fGaptime / _fTotalTime);
		
		_sfxEffect.Position = result;
	}

    /// <summary>
    /// Only targeted bullets re-aim each frame. Untargeted ones keep the facing they had at launch.
    /// </summary>
    private void _RotationLine()
    {
        if (_targetActor == null)
        {
            return;
        }
        _sfxEffect.transform.LookAt(_vTargetPos);
    }
    /// <summary>
    /// Faces along this frame's displacement. It skips frames with no movement because LookRotation
    /// needs a nonzero direction.
    /// </summary>
    private void _RotationCurve()
    {
        Vector3 vNowPos = _sfxEffect.Position;
        if (_vOldPos != vNowPos)
        {
            Vector3 vDir = vNowPos - _vOldPos;
            Quaternion qLook = Quaternion.LookRotation(vDir);
            _sfxEffect.Rotation = qLook;

            _vOldPos = vNowPos;
        }
    }
    
    //지울때 Sfx에 있는 Particle도 지운다(Bullet.OnTriggerEnter()에서 지우는 횟수가 너무 많아)
	void OnDestroy ()
	{
		_sfxEffect = EffectManager.Instance.RemoveEffect(_sfxEffect.ID);
		BulletManager.Instance.RemoveBullet(_uiRegistNum);
		_sfxEffect = null;
		_sourceActor = null;
		_targetActor = null;
		_Particle = null;
        _Trail = null;
    }
	/// <summary>
	/// Destroying the object triggers OnDestroy, which does the manager cleanup.
	/// </summary>
	public void Delete() {
		Destroy (gameObject);
	}

	/// <summary>
	/// _Vec3CatmullRom
	/// </summary>
	/// <returns>The vec3 catmull rom.</returns>
	/// <param name="vP1">V p1.</param>
	/// <param name="vP2">V p2.</param>
	/// <param name="vP3">V p3.</param>
	/// <param name="vOut">V out.</param>
	/// <param name="fTime">F time.</param>
	private void _Vec3CatmullRom( Vector3 vP1, Vector3 vP2, Vector3 vP3, out Vector3 vOut, float fTime )
	{
		if (fTime >= 1.0f) {
			fTime = 1.0f;
		}
		
		float t1 = fTime * fTime;
		float t2 = ( 1.0f - fTime ) * ( 1.0f - fTime );
		vOut.x = vP1.x * t2 + 2.0f * vP2.x * ( 1.0f - fTime ) * fTime + vP3.x * t1;
		vOut.y = vP1.y * t2 + 2.0f * vP2.y * ( 1.0f - fTime ) * fTime + vP3.y * t1;
		vOut.z = vP1.z * t2 + 2.0f * vP2.z * ( 1.0f - fTime ) * fTime + vP3.z * t1;
	}
}
