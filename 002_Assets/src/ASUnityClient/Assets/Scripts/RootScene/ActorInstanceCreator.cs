/*
 * Builds a battle actor's visual model and runtime components once the actor object exists.
 * CreateModel only preloads a bundle into ActorManager's cache and tracks pending downloads in a
 * static count. CreateCharacter reaches a root model one of three ways (a cached prefab, part
 * assembly for leaders, or a bundle download), and each way ends in _CallbackAsync. From there
 * _AddComponentAsync attaches controller, AI, collider, physics and animation-event components by
 * room type and side, and _FinshAsync sets facing, shadows and rim light, removes this creator and
 * raises OnCallback. The file name set by Init or CreateModel picks the bundle path, and without
 * an OnCallback subscriber setup stops once the model is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using TsBundle;
using Core.NavMeshPlus;
using MelreLix;

public class ActorInstanceCreator : MonoBehaviour
{
	/// <summary>
	/// Loaded model root; _CallbackAsync does nothing while it is null, and every later setup step
	/// reads it.
	/// </summary>
	private GameObject _root3DGameObject;
	private string _fileName = string.Empty;
	private bool _useEventCutScene;
	private bool _isShowCap = true;
	private bool _isShowDress = true;
	/// <summary>
	/// Created on the first SetCharEquipItemData call and reused after that; it stays null if that
	/// method is never called, and is passed as it is to the leader part loader.
	/// </summary>
	private clCHAR_EQUIPITEM_DATA _charEquipItem;

	/// <summary>
	/// Shared by all instances: it rises for each bundle download started in _LoadModel and falls
	/// for each accessible result, and reaching zero destroys the shared creator object.
	/// </summary>
	public static int iLoadModelCount = 0;
	
	private Actor _actor;

	public Action<GameObject> OnCallback;

	public void Init(string fileName, Char_Define.eCharAnimationType charAniType, bool bUseEvent = false)
	{
		_fileName = fileName;
		_useEventCutScene = bUseEvent;
	}

	public void SetCharEquipItemData(clCHAR_EQUIPITEM_DATA charEquipItem, bool isShowCap, bool isShowDress)
	{
		if (_charEquipItem == null)
			_charEquipItem = new clCHAR_EQUIPITEM_DATA();

		// OnAcquire runs on every call, before the optional copy; a null argument skips the copy
		// but still updates both visibility flags.
		_charEquipItem.OnAcquire();

		if (charEquipItem != null)
		{
			_charEquipItem.Set(charEquipItem);
		}
		_isShowCap = isShowCap;
		_isShowDress = isShowDress;
	}

	public void CreateModel(string fileName, long iChar)
	{
		_fileName = fileName;

		// Returns without preloading when either of two attribute bits is set in iChar.
		if (IsCharAtb(4398046511104L, iChar) || IsCharAtb(2199023255552L, iChar))
			return;

		StartCoroutine(_LoadModel());
	}

	public bool IsCharAtb(long _i64CharAtb, long iChar)
	{
		// True when any bit of the mask is set in iChar; mask 16 against 48 gives 48 & 16 = 16, so
		// true, while against 32 it gives 0, so false.
		return (0 != (iChar & _i64CharAtb));
	}

	IEnumerator _LoadModel()
	{
		string strFullPath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", _fileName, TsPlatform.GetPlatformfix());

		GameObject goRes = ActorManager.Instance.GetResource(strFullPath);
		// A null entry is stored before downloading, so a later request for the same path sees
		// ContainsCheck as true and does not start a second download while this one is pending.
		if (goRes == null && !ActorManager.Instance.ContainsCheck(strFullPath))
		{
			ActorManager.Instance.AddResource(strFullPath, null);

			var wItem = Holder.TryGetOrCreateBundle(strFullPath, Option.defaultStackName);
			wItem.SetCallback(this._CompleteModelCallback, null);
			wItem.SetItemType(ItemType.GAMEOBJECT);
			TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.Default, true);
			iLoadModelCount++;
		}
		yield return null;
	}

	private void _CompleteModelCallback(IDownloadedItem wItem, object obj)
	{
		// Only an accessible bundle replaces the null placeholder and lowers the shared pending
		// count; when the count reaches 0 the shared creator object is destroyed and its reference
		// cleared.
		if (wItem.canAccessAssetBundle)
		{
			ActorManager.Instance.AddResource(wItem.assetPath, (GameObject)wItem.mainAsset);
			iLoadModelCount--;
			if (iLoadModelCount == 0)
			{
				Destroy(ActorCreateAgent._ActorCreaterObj);
				ActorCreateAgent._ActorCreaterObj = null;
			}
		}
	}

	public void CreateCharacter()
	{
		StartCoroutine(_LoadAsync());
	}

	IEnumerator _LoadAsync()
	{
		// Waits one frame before reading the Actor component, so the actor data below is read only
		// after the frame in which CreateCharacter was called.
		yield return true;

		_actor = GetComponent<Actor>();
		string strFullPath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", _fileName, TsPlatform.GetPlatformfix());

		GameObject goRes = ActorManager.Instance.GetResource(strFullPath);
		// A cached prefab is instantiated at once, a leader is assembled from parts by
		// ActorPartLoad, and any other actor downloads its bundle; all three end in
		// _CallbackAsync.
		if (goRes == null)
		{
			if (_actor.PlayData.CharInfo.IsLeader())
			{
				ActorPartLoad loadParthChar = gameObject.AddComponent<ActorPartLoad>();
				loadParthChar.OnCallback += (GameObject root, object obj) =>
				{
					_root3DGameObject = root;
					_root3DGameObject.transform.localPosition = Vector3.zero;
					_CallbackAsync();
				};
				bool isMyChar = (User.Instance.UserID == _actor.UserID);
				loadParthChar.LoadLobbyChar(_actor.PlayData.Kind, isMyChar, isMyChar, _isShowCap, _isShowDress, _charEquipItem);
			}
			else
			{
				var wItem = Holder.TryGetOrCreateBundle(strFullPath, Option.defaultStackName);
				wItem.SetCallback(this._CompleteDownloadCallback, null);
				wItem.SetItemType(ItemType.GAMEOBJECT);
				TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.Default, true);
			}
		}
		else
		{
			_root3DGameObject = (GameObject)Instantiate(goRes);
			_root3DGameObject.transform.parent = transform;
			_root3DGameObject.transform.localPosition = Vector3.zero;
			_CallbackAsync();
		}

		// Runs right after the load request, so on the two asynchronous paths the model and its
		// components may not exist yet. In single battles only the own side gets a nav agent;
		// elsewhere every actor whose enemy kind is not raid does.
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			if (_actor.AllyType == User.Instance.MyAllyType)
			{
				_AddNavGridAgent();
			}
		}
		else if (_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eEnemyKind_Raid)
		{
			_AddNavGridAgent();
		}
	}

	private void _AddNavGridAgent()
	{
		// The current position is saved here and restored after setup, so the move to the map
		// entry point only affects agent initialization.
		Vector3 vec = gameObject.transform.position;
		// NavGridAgentMono는 로드시간이 오래 걸려서 특정 지점을 미리 넣어줌, 넣지않았을 경우에 중간쯤 깨지는 문제점이 있는지라 추가
		NrTableBattle_Map_Area map = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
		if (map != null)
			gameObject.transform.position = NavGridMain.GetWorldPosition(map.Entry_1);

		NavMeshAgent agent = gameObject.AddComponent<NavMeshAgent>();
		NavGridAgentMono navgrid = gameObject.AddComponent<NavGridAgentMono>();
		navgrid.Init();

		// May be null when this runs before the model has loaded and _AddComponentAsync has
		// attached the single-battle component.
		if (_actor.MonoSpuSingle != null)
			_actor.MonoSpuSingle.InitNavGrid();

		gameObject.transform.position = vec;

		// The agent stays disabled for actors that are not fighting or are preloaded.
		if (!_actor.PlayData.IsFighting || _actor.IsPreLoad)
		{
			agent.enabled = false;
		}
	}

	private void _CompleteDownloadCallback(IDownloadedItem wItem, object obj)
	{
		if (wItem.canAccessAssetBundle)
		{
			// The 'as GameObject' cast gives null when the main asset is not a GameObject, and
			// that case is logged instead of used.
			_root3DGameObject = Instantiate(wItem.mainAsset) as GameObject;

			if (_root3DGameObject != null)
			{
				_root3DGameObject.transform.parent = transform;
				_root3DGameObject.transform.localPosition = Vector3.zero;
				_CallbackAsync();
			}
			else
				Debug.LogError("_root3DGameObject is null");
		}
	}

	private void _CallbackAsync()
	{
		// Without an OnCallback subscriber the model is kept, but no components are added and the
		// finish steps never run.
		if (_root3DGameObject != null && OnCallback != null)
		{
			_actor.SetRoot3DGameObject(_root3DGameObject);
			_AddComponentAsync();
		}
	}

	private void _AddComponentAsync()
	{
		// Later steps reach _actor.MonoApu, MonoApuBoss, MonoSpuSingle or MonoSPU, so this branch
		// fixes which of them exist. Single battles give the opposing side boss AI and the own
		// side player AI, plus obstacle and single-state components; other rooms get only MonoSPU.
		gameObject.AddComponent<Actor_Controller>();
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			if (_actor.AllyType != User.Instance.MyAllyType)
			{
				gameObject.AddComponent<MonoAPUBoss>();
			}
			else
			{
				gameObject.AddComponent<MonoAPU>();
			}
			gameObject.AddComponent<NavGridWideObstacle>();
			gameObject.AddComponent<MonoSPU_Single>();
		}
		else
		{
			gameObject.AddComponent<MonoSPU>();
		}
		// Multiplies the existing scale: a model at scale 1 with fScale 1.5 ends at 1.5, and one
		// at scale 2 ends at 3.
		_root3DGameObject.transform.localScale = _root3DGameObject.transform.localScale * _actor.PlayData.CharInfo.fScale;

		// 내 케릭인지 판단
		bool isMyChar = COMMON_Type.IsMyChar(User.Instance.UserID, _actor.UserID, User.Instance.eRoomType, _actor.PlayData.BattleSlot);
		
		if(isMyChar)
		{
			TsFadeTarget fadeTarget = _root3DGameObject.AddComponent<TsFadeTarget>();
			if(fadeTarget != null) {
				fadeTarget.EnableFadeTarget(false);
			}
		}

		// Non-enemy sides get an HP and name bar, and in PVP it is marked as a player bar only
		// when UserID is nonzero. Enemies get one only when enemies are not preloaded or the actor
		// is a summon.
		if (_actor.AllyType != eAllyType.eAllyType_Ally2 && _actor.AllyType != eAllyType.eAllyType_Ally2 && _actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eEnemyKind_Burprup)
		{
			bool isPlayer = false;
			if(User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
			{
				if(_actor.UserID != 0)
					isPlayer = true;
				else
					isPlayer = false;
			}

			_actor.PlayData.CreateHpAndName(_root3DGameObject.transform, _actor.UserID, false, _actor.PlayData.BattleSlot, isPlayer);
		}
		else if (_actor.AllyType == eAllyType.eAllyType_Ally2)
		{
			if (!ActorCreateAgent.PreLoadEnemy || _actor.IsSummon)
				_actor.PlayData.CreateHpAndName(_root3DGameObject.transform, _actor.UserID, false, _actor.PlayData.BattleSlot, false);
		}

		if (_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_TalkMonster)
			_actor.PlayData.CreateTalkText(_root3DGameObject.transform, eAllyType.eAllyType_Ally2);

		// In single battles, non-summon enemies other than talk monsters start hidden unless their
		// die action has already ended.
		if (_actor.AllyType == eAllyType.eAllyType_Ally2 &&
			_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eEnemyKind_TalkMonster &&
			COMMON_Type.IsBattleSingle(User.Instance.eRoomType) && !_actor.m_isDieActionEnd && !_actor.IsSummon)
		{
			_actor.gameObject.SetActive(false);
		}

		// The model's capsule is replaced by a trigger capsule on the actor root, which copies its
		// tag, material and direction.
		CapsuleCollider mayaCollider = _root3DGameObject.GetComponent<CapsuleCollider>();
		if (mayaCollider != null)
		{
			// tag를 교체함
			mayaCollider.gameObject.tag = _actor.AllyType.ToString();

			// 자신의 캐릭이면 화살표 커서를, 아니면 네모 커서를...
			if (_actor.AllyType == User.Instance.MyAllyType)
				_actor.PlayData.CreateCursorPlayer(isMyChar);
			else
			{
				// Kinds at or above TalkMonster in enum order get one enemy cursor style, PVP
				// rooms get another, and everything else gets the shared enemy cursor.
				if(_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.eEnemyKind_TalkMonster)
					_actor.PlayData.CreateCursorEnemy(false);
				else if(COMMON_Type.IsBattlePVP(User.Instance.eRoomType))
					_actor.PlayData.CreateCursorEnemy(true);
				else
					_actor.PlayData.CreateSharedCursorEnemy();
			}

			// PVP의 Player의 콜라이더 반지름을 리지드파워보다 2.5배 크게만듬
			if (COMMON_Type.IsBattlePVP(User.Instance.eRoomType))
				mayaCollider.radius *= 2.5f;
			float fscale = mayaCollider.transform.localScale.x;
			CapsuleCollider clientCollider = gameObject.AddComponent<CapsuleCollider>();
			clientCollider.gameObject.tag = mayaCollider.gameObject.tag;
			clientCollider.material = mayaCollider.material;
			Vector3 vCenter = mayaCollider.center;
			// Center y and z and the height are scaled by the model's local x scale: with center y
			// 1, height 2 and scale 1.5, the new center y is 1.5 and the height is 3. The radius
			// comes from CharInfo instead.
			vCenter.y *= fscale;
			vCenter.z *= fscale;
			clientCollider.center = vCenter;
			// 콜라이더의 크기도 커지는지라... 무조건 키워놓으면(또한 충돌용으로 만들어서 필요없는거같다.)
			clientCollider.radius = _actor.PlayData.CharInfo.fCapsuleRadius;
			clientCollider.height = mayaCollider.height * fscale;
			clientCollider.direction = mayaCollider.direction;
			clientCollider.isTrigger = true;
			// The model capsule is disabled at once and destroyed later in the frame, leaving the
			// root capsule as the only one.
			mayaCollider.enabled = false;

			// 죽은놈들은 Animator도 꺼줌
			if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType) &&
				_actor.AllyType == eAllyType.eAllyType_Ally2 &&
				!_actor.IsSummon)
				_actor.animator.enabled = false;

			Destroy(mayaCollider);
		}

		// Unity reports trigger contacts only when a Rigidbody is involved; turning gravity off
		// and freezing all axes keeps physics from moving the actor.
		Rigidbody rb = gameObject.AddComponent<Rigidbody>();
		if (rb != null)
		{
			rb.useGravity = false;
			rb.isKinematic = false;
			rb.constraints = RigidbodyConstraints.FreezeAll;
		}

		Animator animatorRoot = _root3DGameObject.GetComponent<Animator>();
		if (animatorRoot != null)
		{
			// Attribute bit 16 keeps the animator updating while off screen; otherwise transform
			// updates are skipped when the model is culled.
			if (_actor.PlayData.CharInfo.IsCharAtb(16L))
				animatorRoot.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			else
				animatorRoot.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		}

		NmAnimationEventFunction TempEventFunc = _root3DGameObject.GetComponent<NmAnimationEventFunction>();
		if (TempEventFunc == null)
			TempEventFunc = _root3DGameObject.AddComponent<NmAnimationEventFunction>();

		// The first child box collider is turned off together with its object. The reference is
		// kept, and later its size and center are copied onto the root for Burprup and Antlion.
		BoxCollider boxCollider = _root3DGameObject.GetComponentInChildren<BoxCollider>();
		if(boxCollider != null)
		{
			boxCollider.enabled = false;
			boxCollider.gameObject.SetActive(false);
		}
			
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			_actor.MonoSpuSingle.AnimationEventFunction = TempEventFunc;
			TempEventFunc.InitFunc(new AnimationEventFunc(_actor.MonoSpuSingle.AnimationEventFunc));

			// BattleSingle 광폭화시
			if (_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.eEnemyKind_TalkMonster)
			{
				// In single battles, kinds at or above TalkMonster start idle and use the shot
				// search.
				_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
				_actor.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_SHOT;

				if(_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid)
				{
					NrTableRaidAttackPoint raidPoint = NrTSingleton<TableRaidAttackPoint>.Instance.Get_RaidAttackPointInfo(SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex, 0);
					// Fills all 20 target slots: with 3 raid points, slots 0 to 2 get world
					// positions from grid indexes and slots 3 to 19 are zero.
					for(int i=0; i<20; i++)
					{
						if(i >= raidPoint.GetCount())
							_actor.TargetPoint[i] = Vector3.zero;
						else
						{
							int index = raidPoint.GetPoint(i);
							_actor.TargetPoint[i] = NavGridMain.GetWorldPosition(index);
						}
					}
				}
			}

			if (_actor.AllyType == User.Instance.MyAllyType)
			{
				// SetActionType gives a default that the branches below overwrite; an auto setting
				// other than the three listed leaves the default in place.
				_actor.MonoApu.SetActionType();

				if(COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
				{
					_actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					_actor.MonoApu.SaveActionType = MonoAPU.eActionType.eATTACKnSKILL;
				}
				else if (_actor.PlayData.BattleSlot == 3 || _actor.PlayData.BattleSlot == 4)
				{
					_actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					_actor.MonoApu.SearchConditionType = MonoAPU.eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO;
				}
				// Battle Single에서는 MonoAPUBoss를 안달아서.. 수정
				else if(User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
				{
					if (User.Instance.GetAutoBattle_Maze() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_OFF)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					else if (User.Instance.GetAutoBattle_Maze() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_ATK)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACK;
					else if (User.Instance.GetAutoBattle_Maze() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_SKILL)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACKnSKILL;
				}
				else
				{
					if (User.Instance.GetAutoBattle() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_OFF)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					else if (User.Instance.GetAutoBattle() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_ATK)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACK;
					else if (User.Instance.GetAutoBattle() == BATTLE_AUTOTYPE.BATTLE_AUTOTYPE_SKILL)
						_actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACKnSKILL;
				}

				// Attribute bit 2 is checked last, so it forces no action over every earlier
				// choice.
				if (_actor.PlayData.CharInfo.IsCharAtb(2L))
					_actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
			}
			else
			{
				if(_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eEnemyKind_TalkMonster)
				{
					// Non-summon enemies start idle and summons attack at once; talk monsters keep
					// their earlier action type.
					if(!_actor.IsSummon)
						_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
					else
						_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eATTACK;
				}

				if (_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Burprup || _actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Antlion)
				{
					_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
					_actor.MonoApuBoss.SaveActionType = _actor.MonoApuBoss.ActionType;
					BoxCollider bc = _actor.gameObject.AddComponent<BoxCollider>();
					bc.size = boxCollider.size;
					bc.center = boxCollider.center;
				}

				// PVP TEST는 빠르게 반응할 필요가 있다..
				if (User.Instance.IsBattlePVP() || User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE || User.Instance.IsBattlePVP_Practice())
				{
					_actor.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
				}

				if (ActorCreateAgent.PreLoadEnemy)
				{
					if (animatorRoot != null)
					{
						// With preloading, enemies are put in the BStay1 pose and the wait state
						// instead of acting.
						int hashStay = ActorManager.Instance.GetCharAniHash(Char_Define.eCharAnimationType.BStay1);
						animatorRoot.Play(hashStay);
					}
					_actor.MonoSpuSingle.ChangeState(_actor.MonoSpuSingle.spuWait);
				}

				if(User.Instance.eRoomType == eBattleRoomType.TOWER)
				{
					// TOWER is checked after the search type above, so its guard search wins over
					// the aggressive one.
					_actor.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_GUARD;
				}
			}
		}
		else
		{
			_actor.MonoSPU.AnimationEventFunction = TempEventFunc;
			TempEventFunc.InitFunc(new AnimationEventFunc(_actor.MonoSPU.AnimationEventFunc));
			User.Instance.GetCheck_MonoSPU_NullDamage(_actor);
		}
		TsAnimationEventConnector connector = _root3DGameObject.GetComponent<TsAnimationEventConnector>();
		if (connector == null)
		{
			_root3DGameObject.AddComponent<TsAnimationEventConnector>();
		}

		// 적군은 위치 중앙을 보게...
		if (_actor.AllyType != User.Instance.MyAllyType && !ActorCreateAgent.PreLoadEnemy)
		{
			if (_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal || _actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_TalkMonster)
			{
				NrTableBattle_Map_Area map = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
				if (map != null)
				{
					// The vector toward Camera_View is flattened so that only yaw changes: an
					// actor at (0,0,0) and a view at (10,5,0) give (10,0,0), facing along +x.
					Vector3 _vec = map.Camera_View - _actor.transform.position;
					_vec.y = 0.0f;
					_actor.transform.localRotation = Quaternion.LookRotation(_vec);
				}
			}

		}

		_root3DGameObject.AddComponent<NrCharInfoAdaptor>();

		SkinnedMeshRenderer[] skinnedMesh = _root3DGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (null != skinnedMesh)
		{
			int length = skinnedMesh.Length;
			// Only the first skinned mesh without a FakeShadowMesh gets light probes and is stored
			// on the actor; the loop stops there.
			for (int index = 0; index < length; index++)
			{
				if (skinnedMesh[index].GetComponent<FakeShadowMesh>() == null)
				{
					skinnedMesh[index].useLightProbes = true;
					_actor.SkinnedMesh = skinnedMesh[index];
					break;
				}
			}
		}

		// 스킬 연출용 카메라
		_actor.PlayData.SetSkillActionCamera(_root3DGameObject.transform);

		if (_actor.PlayData.CharInfo.IsLeader() && _actor.PlayData.CharInfo.eWeaponType == eWEAPON_TYPE.STAR)
			_actor.PlayData.CreateSTFEffectBall();

		if (TsPlatform.IsEditor)
			ShaderUtility.SetShaderSetting<Renderer>(_root3DGameObject);

		_FinshAsync();
	}

	private void _FinshAsync()
	{
		// With cut-scene use set, this returns before removing the creator, so neither OnCallback
		// nor SetFinishLoad is called from here.
		if (_useEventCutScene)
			return;

		// PVP_TEST는 스킵(위치 강제조정)
		if (User.Instance.eRoomType != eBattleRoomType.BlanktypeBattle)
		{
			if (_actor.AllyType == User.Instance.MyAllyType)
			{
				// 플레이어 보스전이 끝나고 로비전으로 돌아갔을시 회전시켜주는 부분
				if (_actor.PlayData.IsFighting)
				{
					// 모든 캐릭터를 5개의 NrTableBattle_Map_Area(살려야할 Character의 Entry와 Util_village의 Camera_View를 가지고 회전시킴) 
					NrTableBattle_Map_Area map = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
					if (map != null)
					{
						Vector3 _vec = map.Camera_View - transform.position;
						_vec.y = 0.0f;
						transform.localRotation = Quaternion.LookRotation(_vec);
					}
				}

				// 그림자 만들기
				if (NrTSingleton<QualityManager>.Instance.GetQuality() == QualityManager.eQuality.LOW)
					_MakeFakeShadow();
			}
			else
			{
				// 정예몹, 소환수, 보스 탈 경우 그림자 만들기, 그 외 일반몹은 안만든다.
				if (_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.Normal || _actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.eEnemyKind_Elite)
				{
					// Non-enemy sides at quality MEDIUM or below get a fake shadow, which is
					// created and then hidden along with the model's FakeShadowMesh object.
					if (_actor.AllyType != eAllyType.eAllyType_Ally2 && NrTSingleton<QualityManager>.Instance.GetQuality() <= QualityManager.eQuality.MEDIUM)
					{
						_MakeFakeShadow();

						_actor.PlayData.MonsterShadow.SetActive(false);
						FakeShadowMesh fakeShadowMesh = ResourcesUtility.GetChildComponent<FakeShadowMesh>(_root3DGameObject);
						if (fakeShadowMesh != null)
							fakeShadowMesh.gameObject.SetActive(false);
					}
				}

				// 적에게 하이라이트 셋팅
				if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
				{
					// PVP rooms give enemies an alert rim. Burprup, Antlion and raid use
					// CharInfo's default rim, and raid also takes its first phase rotation.
					_actor.SetRimLight(true, ShaderUtility.RIM_COLOR_ARLET, ShaderUtility.RIM_POWER_PVP);
				}
				else if (_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Burprup || _actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Antlion)
				{
					ShaderUtility.SetShaderPropertySelectColor(_root3DGameObject, _actor.PlayData.CharInfo.colorDefaultRim, _actor.PlayData.CharInfo.fDefaultRimPower, true);
				}
				else if(_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid)
				{
					ShaderUtility.SetShaderPropertySelectColor(_root3DGameObject, _actor.PlayData.CharInfo.colorDefaultRim, _actor.PlayData.CharInfo.fDefaultRimPower, true);
					// 난동은 Phase1_Rotation의 값만큼 돌려준다.
					_actor.transform.localRotation = Quaternion.Euler(NrTSingleton<TableRaid_Boss_Pos>.Instance.Get(_actor.PlayData.Kind).Phase1_Rotation[0]);
				}
			}
		}

		// Battle 아닌것들은 Die일때 Die상태로 만들어줌
		if (!COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			// Outside single battles, an actor loaded with HP at or below 0 is moved into the die
			// state unless it is already there. In single battles the battle is told that this
			// kind has finished loading.
			if (_actor.PlayData.HP <= 0)
			{
				if (_actor.MonoSPU.StateID != MonoSPU.eStateID.DIE || _actor.MonoSPU.StateID != MonoSPU.eStateID.DIE)
					_actor.MonoSPU.ChangeState(_actor.MonoSPU.spuDie);
			}
		}
		else
		{
			Battle.Instance.CreateEnemyFinishLoad(_actor.PlayData.Kind);
		}
		// Destroy takes effect at the end of the frame, so the callback and SetFinishLoad below
		// still run on this component.
		Destroy(this);
		OnCallback(_root3DGameObject);
		_actor.SetFinishLoad();
	}

	/// <summary>
	/// 그림자 만들기
	/// </summary>
	void _MakeFakeShadow()
	{
		// The shadow prefab is added under the actor and scaled by fScale, then registered with
		// the shadow group so it follows the actor transform.
		_actor.PlayData.MonsterShadow = ResourcesUtility.AddChildPrefab("Mobile/Prefabs/cshadow/fx_shadow", transform, true);
		_actor.PlayData.MonsterShadow.transform.localScale *= _actor.PlayData.CharInfo.fScale;
		FakeShadowActor actor = _actor.PlayData.MonsterShadow.GetComponent<FakeShadowActor>();
		if (actor != null)
		{
			actor.SetTransform(_actor.transform);
			FakeShadowActorGroup.Instance.AddFakeShadow(actor, false);
		}
	}
}
