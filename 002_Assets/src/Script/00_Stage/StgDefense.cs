/*
 * Builds and tears down a defense battle stage. OnEnter queues a chain of serial tasks: common
 * initialization and memory cleanup, loading the map bundle chosen by SpawnManager's current
 * scenario and map IDs, creating the battle singletons and UI, sending the room-create request,
 * and setting up waves, the nav grid and the camera. The chain then spawns the guard and up to
 * four heroes, pools effects, waits for loads and starts the waves. Most loading tasks add quota
 * to Progress before their first yield and raise progress when they finish, which drives the
 * loading bar. OnExit stops the timer and destroys the objects that _CreateUIScript created.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using InHouse.Framework;
using InHouse.Framework.StageAid;
using Core.NavMeshPlus;
using foundation;

using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

using MelreLix;
using Core.Memory;

namespace GameStage
{
	public class StgDefense : StageBase
	{
		public StgDefense()
		{
		}

		public override int GetStageID()
		{
			return (int)global::Stage.eSTAGELIST.Defense;
		}

		public override void OnPrepareSceneChange()
		{       
			Progress.StepUpMain(1);

			Debug.Log(string.Format("{0}.OnPrepareSceneChange", this.GetType().Name));
		}

		public override void OnEnter()
		{        		
			Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));
			
			// The queue order matters. _CreateBattleRoom and PostLoadProc use Battle.Instance and
			// UIBattle.Instance, which _CreateUIScript creates. _StartWave needs the players and
			// effects that are queued ahead of it.
			StartTaskSerial(CommonTasks.Initializing(11f));

			StartTaskSerial(CommonTasks.LoadEmptyScene());

			StartTaskSerial(CommonTasks.MemoryCleaning(true, true));

			// This call is made directly rather than passed to StartTaskSerial.
			CommonTasks.LoadLoadingPage();

			NrAudioClipDownloaded.InitMainBGM();

			int scenarioID = SpawnManager.Instance.CurrentScenarioID;
			int battleMapId = SpawnManager.Instance.CurrentBattleMapID;
			// The bundle name is built from Map_Bundle_Path, then the platform suffix, then
			// ".assetbundle".
			NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(scenarioID, battleMapId);
			string strMapBundleName = StringBuilder.StringFormat("{0}{1}.assetbundle", mapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
			
			// The final argument is the additive flag, as in StgEvent._LoadMap. Passing false
			// loads the map without stacking it on the current scene.
			StartTaskSerial(CommonTasks.LoadLevelSubScene(strMapBundleName, TsBundle.Option.IndependentFromStageStackName, false));

			// 배틀 초기화
			StartTaskSerial(_InitSetting());
			StartTaskSerial(_CreateUIScript());
			StartTaskSerial(_CreateBattleRoom());

			StartTaskSerial(PostLoadProc());

			// 캐릭터 생성
			StartTaskSerial(_CreatePlayer());
			
			// 미리 생성해야 되는 이펙트들
			StartTaskSerial(_CreateEffect());

			StartTaskSerial(_WaitCharLoad());

			StartTaskSerial(_WaitEffect());
			StartTaskSerial(_StartWave());
			StartTaskSerial(CommonTasks.FinishLoading(null));
		}

		public override void OnExit()
		{
			// Destroys the three singletons that _CreateUIScript built, so the next entry can
			// create fresh ones.
			BattleTimer.Instance.Stop();

			GameObject.Destroy(Battle.Instance.gameObject);
			GameObject.Destroy(UIBattle.Instance.gameObject);
			GameObject.Destroy(GroupCenter.Instance.gameObject);

			// Opens the names form only to get hold of it and hide its entries; the null check
			// handles a form that could not be opened.
			var uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uiNames != null)
			{
				uiNames.DeActiveAll();
			}
			EffectManager.Instance.InitEffectPool();
			Debug.Log(string.Format("{0}.OnExit", this.GetType().Name));
		}

		protected override void OnUpdateAfterStagePrework()
		{
		}

		IEnumerator _InitSetting()
		{
			// Reserves one loading unit before yielding, and pays it back with
			// IncreaseProgress(1f) at the end.
			Progress.AddLoadingQuotas(1);
			yield return true;

			// Shader settings are applied only in the editor, and only to whichever of "@map" or
			// "@map_edit" exists.
			if (TsPlatform.IsEditor == true)
			{
				GameObject goMap = GameObject.Find("@map");
				if (goMap != null)
				{
					ShaderUtility.SetShaderSetting<Renderer>(goMap);
				}

				goMap = null;
				goMap = GameObject.Find("@map_edit");
				if (goMap != null)
				{
					ShaderUtility.SetShaderSetting<Renderer>(goMap);
				}
			}

			// Physics.gravity is global, and this sets it to about twice Unity's default of -9.81.
			// OnExit does not restore it.
			Physics.gravity = new Vector3(0f, -19f, 0f);

			Progress.IncreaseProgress(1f);
		}

		IEnumerator _CreateUIScript()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_DEFENSE;
			new GameObject("_Battle", typeof(Battle));
						
			new GameObject("UIBattle", typeof(UIBattle));

			GameObject goGroupCenter = new GameObject("GroupCenter", typeof(GroupCenter));

			GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
			// Parents the InputBattle object under InputTouch's transform.
			goInputBattle.transform.parent = InputTouch.Instance.transform;

			// Casting to bool uses Unity's object check, so the loop yields each frame while the
			// instance is null or destroyed.
			while (!(bool)UIBattle.Instance)
			{
				yield return true;
			}
			
			UIBattle.Instance.IsBattleFinish = false;

			BattleTimer.Instance.Play();

			UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)"); 
			if (uiNames != null)
			{
				uiNames.Initialize();				
			}

			Progress.IncreaseProgress(1f);

			yield break;
		}

		IEnumerator _CreateBattleRoom()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;
			
			// The request is taken from a pool, filled from SpawnManager, sent, and released
			// immediately. This means SendObject must have finished with it before it returns.
			GS_DEFENSE_BATTLE_ROOM_CREATE_REQ req = ObjectPools.Acquire<GS_DEFENSE_BATTLE_ROOM_CREATE_REQ>();
			req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
			req.FloorUnique = SpawnManager.Instance.CurrentFloorUnique;
			req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
			req.i32DefenseStageUnique = SpawnManager.Instance.DefenseStageUnique;

			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_DEFENSE_BATTLE_ROOM_CREATE_REQ, req);

			ObjectPools.Release(req);
			
			// The battle is initialized locally right after sending, without waiting for a reply.
			Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, false);
			Battle.Instance.SetDefenseStageUnique(SpawnManager.Instance.DefenseStageUnique);			


			Progress.IncreaseProgress(1f);

			yield break;
		}

		IEnumerator PostLoadProc()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			Battle.Instance.InitWaveSystem(false);
			// PreLoadEnemy runs only after every pending model load counted by
			// ActorInstanceCreator has finished.
			while (ActorInstanceCreator.iLoadModelCount > 0)
			{
				yield return true;
			}
			Battle.Instance.PreLoadEnemy(false);

			int raondomMapIndex = User.Instance.RandomMapIndex;
			// The area is looked up again in _CreatePlayer with the same keys, so both tasks
			// depend on RandomMapIndex staying the same between them.
			NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, raondomMapIndex);

			NavGridMain.SwitchContext(mapArea.cid);

			UIBattle.Instance.SetUseAutoBattle(false);
			UIBattle.Instance.SetUseAutoSkill(false);

			if (Camera.main != null)
			{
				// Camera components are added only on the first setup; later entries reuse the
				// existing CameraBattle.
				if (CameraBattle.Instance == null)
				{
					// 카메라 컴포넌트 붙이기
					Camera.main.gameObject.AddComponent<CameraBattle>();
					MelreLix.HighlightingSystem.AddHighlightingMobile(true //모바일사용여부 
						, 4
						, 2
						);

					// Integer division maps random indexes 1 and 2 to limit area 0, 3 and 4 to
					// area 1, and 5 to area 2.
					CameraBattle.Instance.ChangeLimitArea((raondomMapIndex - 1) / 2);

					CameraLobby uiCamera = Camera.main.gameObject.GetComponent<CameraLobby>();
					if (uiCamera != null)
					{
						GameObject.Destroy(uiCamera);
					}
				}

				// The forward vector is the first Camera_Rotation Euler angle applied to world
				// forward, and the camera sits at Camera_View plus forward times Camera_Distance.
				// For example, rotation (0,0,0) gives forward (0,0,1), so a view of (0,5,0) and a
				// distance of 10 place the camera at (0,5,10).
				Vector3 v3Forward = Vector3.Normalize(Quaternion.Euler(mapArea.Camera_Rotation[0]) * Vector3.forward);
				Camera.main.transform.forward = v3Forward;
				Vector3 v3CamPos = mapArea.Camera_View + v3Forward * mapArea.Camera_Distance;
				Camera.main.transform.position = v3CamPos;
				Camera.main.fieldOfView = mapArea.CameraFov;

				// This code is outside the null branch, so it relies on CameraBattle already
				// existing or having just been added above.
				CameraBattle.Instance.SetAutoCameraMoveUse(false);
				CameraBattle.Instance.GetCameraShake.ShakeInit();
			}

			MonoEPU.Instance.Resume();

			Progress.IncreaseProgress(1f);

			yield break;
		}

		IEnumerator _CreatePlayer()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// These level and grade values start at 1 for the guard and are overwritten for each
			// hero.
			Int16 DummyCharLevel = 1;
			byte DummyCharGrade = 1;
			
			cl_BATTLESTATE_HERO DefenseBattleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_DefenseBattle);
			int kind = 9501;
			int i32Count = 0;
			long i64HeroID = 0;
			clHeroInfo _HeroInfo = null;
			
			// The guard is spawned first, in slot 1 at defense position 1, with hero ID 0. Its
			// unique is stored as GuardCharUnique.
			long charUnique = Battle.Instance.NewCharactersUnique();
			
			Vector3 position = Vector3.zero;

			int raondomMapIndex = User.Instance.RandomMapIndex;
			NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID,raondomMapIndex);

			position = NavGridMain.GetWorldPosition(mapArea.GetDefensePosition(1));

			ActorCreateAgent.CreatePlayerDefense(1, charUnique, kind, 0, DummyCharLevel, position, DummyCharGrade, false);
			
			Battle.Instance.GuardCharUnique = charUnique;

			// Empty slots (ID of 0 or less) and unknown heroes are skipped without using up a
			// slot. For example, slot IDs [5,0,7,0] spawn hero 5 in slot 2 at position 2 and hero
			// 7 in slot 3 at position 3.
			for (byte i = 0; i < 4; ++i)
			{
				i64HeroID = DefenseBattleStateHero.i64HeroID[i];
				if (i64HeroID <= 0)
				{
					continue;
				}

				_HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);

				if (_HeroInfo == null)
				{
					continue;
				};

				kind = _HeroInfo.Kind;
				DummyCharLevel = _HeroInfo.GetLevel();
				DummyCharGrade = _HeroInfo.GetGrade();
				
				i32Count++;
				position = NavGridMain.GetWorldPosition(mapArea.GetDefensePosition(i32Count + 1));
				ActorCreateAgent.CreatePlayerDefense((byte)(i32Count + 1), Battle.Instance.NewCharactersUnique(), kind, i64HeroID, DummyCharLevel, position, DummyCharGrade, true);
			}

			Progress.IncreaseProgress(1f);

			yield break;
		}


		IEnumerator _WaitCharLoad()
		{
			// Reserves five units. Progress rises by one as each allied actor finishes loading,
			// and by one more when effect pool work ends.
			Progress.AddLoadingQuotas(4);
			Progress.AddLoadingQuotas(1);
			yield return true;

			List<Actor> actorLists = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			if (actorLists != null)
			{
				if (actorLists.Count == 0)
				{
					yield return true;
				}

				int i32Count = actorLists.Count;
				for (int i = 0; i < i32Count; ++i)
				{
					// Actors are awaited in list order; an actor that is already loaded adds its
					// progress without waiting.
					while (!actorLists[i].FinishLoad)
					{
						yield return true;
					}

					Progress.IncreaseProgress(1f);
				}
			}

			while (!EffectManager.Instance.IsEffectPoolWorkingEnd())
			{
				yield return true;
			}
			Progress.IncreaseProgress(1f);
			yield break;
		}

		IEnumerator _CreateEffect()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// Each pool is created at a distant fixed point. The pool sizes are 5, 5 and 3.
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "FX_HIT_DEFAULT_RED");
			EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_RED", 5, true);

			baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "ETC_FX_MONSTER_EMERGE");
			EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_FX_MONSTER_EMERGE", 5, true);

			baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "FX_HIT_BLOOD_CRITICAL");
			EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_BLOOD_CRITICAL", 3, true);

			Progress.IncreaseProgress(1f);

			yield break;
		}

		IEnumerator _WaitEffect()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;
			if (!EffectManager.Instance.IsCompletePreLoad) // 이펙트 로딩이 끝나야 하는 경우
			{
				yield return true;
			}

			Progress.IncreaseProgress(1f);
			yield break;

		}

		IEnumerator _StartWave()
		{
			yield return true;

			// This task adds no loading quota. It opens the play-count form, then starts the wave
			// system before starting the battle.
			UIPlayCount uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
			uiPlayCount.StartBattle();

			Battle.Instance.StartWaveSystem();
			Battle.Instance.StartBattle();
		}		
	}
}
