/*
 * Sets up and tears down the PVP battle stage. When the stage is entered, it queues a fixed serial
 * chain of loading tasks: sub-scene and light-probe loads, pre-UI settings, UI creation, camera
 * and navigation setup, actor creation, effect pools, waiting for loads, and a ready notice to the
 * battle server. When the stage is left, it undoes that setup. Most steps that take part in the
 * loading bar pair Progress.AddLoadingQuotas(1) with a closing Progress.IncreaseProgress(). A
 * shared flag set in OnPrepareSceneChange decides whether OnEnter shows the generic initializing
 * and loading pages, and User.Instance.RandomMapIndex changes between the first table lookup and
 * the later ones.
 */
using UnityEngine;
using System.Collections;
using MelreLix;
using GameStage;
using EPU.Plugins;
using System.Collections.Generic;
using Core.NavMeshPlus;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using InHouse.Framework;
using InHouse.Framework.StageAid;

namespace GameStage
{
public class StgBattlePVP : StageBase
{
	/// <summary>
	/// True only when the previous stage was the lobby. It is set in OnPrepareSceneChange and read
	/// in OnEnter to skip the initializing task and the loading page.
	/// </summary>
	bool _bStgInit = false;

	public override int GetStageID() { return (int)Stage.eSTAGELIST.BattlePVP; }


	/// <summary>
	/// Runs before the scene switch, so the current stage ID still belongs to the stage being left.
	/// That is why the lobby check here detects where the player came from.
	/// </summary>
	public override void OnPrepareSceneChange()
	{
		if (StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
		{
			_bStgInit = true;
		}
		else
		{
			_bStgInit = false;
		}
		
		Progress.StepUpMain(1);
		
		Debug.Log(string.Format("{0}.OnPrepareSceneChange", GetType().Name));
	}


	public override void OnEnter()
	{
		Debug.Log(string.Format("{0}.OnEnter", GetType().Name));
		
		if (_bStgInit == false)
		{
			// Only runs when the player did not arrive from the lobby. Coming from the lobby skips
			// this task and the loading page below.
			StartTaskSerial(CommonTasks.Initializing(3f));
		}
		
		StartTaskSerial(CommonTasks.LoadEmptyScene());
		StartTaskSerial(CommonTasks.MemoryCleaning(true, true));

		if (_bStgInit == false)
		{
			CommonTasks.LoadLoadingPage();
		}
		
		// 로딩을 애타게 기다리는 동안 들어댈 음악을 미리 캐쉬에 깐다
		NrAudioClipDownloaded.InitMainBGM();
		
		// 실제 씬 로딩등 맵 관련 처리
		User.Instance.RandomMapIndex = 1003;
		// Scenario 0 and battle map 1003 are the keys that PostLoadProc and _WaitCharLoad later
		// use to look up TableBattle_Map_Area.
		SpawnManager.Instance.CurrentScenarioID = 0;
		SpawnManager.Instance.CurrentBattleMapID = 1003; // 맵..정보
		SpawnManager.Instance.CurrentFloorUnique = 1;
		SpawnManager.Instance.CurrentBattleMapDifficultLevel = 1;
		
		// 이어하기 고려
		User.Instance.ZoneIndex = 1;
		
		// This lookup runs right away with RandomMapIndex 1003. _CreateUIScript later sets the
		// index to 1, so every queued task after it reads 1 instead.
		NrTableBattle_Map_Info map_info = NrTSingleton<TableBattle_Map_Info>.Instance.Get(0, User.Instance.RandomMapIndex);
		
		// ================================================================================
		// 배경지도
		string bundlePath = StringBuilder.StringFormat("{0}{1}.assetbundle", new object[] { map_info.Map_Bundle_Path, TsPlatform.GetPlatformfix() });
		// The same bundlePath is passed again below as the source for the battle light probe. The
		// probe load is queued after this sub-scene load.
		StartTaskSerial(CommonTasks.LoadLevelSubScene(bundlePath, TsBundle.Option.IndependentFromStageStackName));
		
		// ================================================================================
		// 길드캠프 배경지도
		if (User.Instance.ContentsType == Define.eContentsType.Guild)
		{
			// The guild camp sub-scene and its probe are queued only for guild content.
			// _InitSetting uses the same check to adjust the guild camp renderers in the editor.
			string guildBundlePath = StringBuilder.StringFormat("bundle/map/guild_camp{0}.assetbundle", new object[] { TsPlatform.GetPlatformfix() });
			StartTaskSerial(CommonTasks.LoadLevelSubScene(guildBundlePath, TsBundle.Option.IndependentFromStageStackName, true));

			StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_GuildCamp, string.Empty
				));
		}

		// 배경 무대 배경지도
		string bundlePath2 = StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", new object[] { TsPlatform.GetPlatformfix() });
		StartTaskSerial(CommonTasks.LoadLevelSubScene(bundlePath2, TsBundle.Option.IndependentFromStageStackName, true));

		// 배틀 광원
		StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, bundlePath));

		// 팀 편성 광원
		StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit, bundlePath2));
		// The task order below matters. UI objects must exist before PostLoadProc looks up
		// Battle_Main. Actors must be created before _WaitCharLoad polls them. The ready notice is
		// sent only after effects and characters have loaded.
		StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View, string.Empty));

		// 씬이 당겨지기전의 셋팅
		StartTaskSerial(_InitSetting());
		
		// UI 클래스 생성.. Progress 점유 및 ActorManager 에서 점유
		StartTaskSerial(_CreateUIScript());
		
		// 시스템들을 시작시키는 코드
		StartTaskSerial(_StartEPU());
		
		// 로딩후 들어갈 처리
		StartTaskSerial(PostLoadProc());
		
		// 플레이어 생성
		StartTaskSerial(_CreatePlayer());

		// 이펙트 생성
		StartTaskSerial(_CreateEffect());
		
		// 이펙트가 다 생성됬는지 기다립시다
		StartTaskSerial(_WaitEffect());

		// 캐릭터 로드 기다림.
		StartTaskSerial(_WaitCharLoad());
		
		// BGM바꿨쥬
		StartTaskSerial(_ChangeBGM());
		
		// 레디업 확인
		StartTaskSerial(_CheckAllReady());
		
		// 로딩화면 닫기
		StartTaskSerial(CommonTasks.FinishLoading(_After_CloseLoadingPage));
	}


	/// <summary>
	/// Reverses what OnEnter built. It destroys the battle UI and group objects, resets actor,
	/// bullet and effect managers, and restores touch input that _CreateUIScript disabled.
	/// </summary>
	public override void OnExit()
	{
		Debug.Log(string.Format("{0}.OnExit", GetType().Name));

		// 전투 시간 체크
		BattleTimer.Instance.Stop() ;

		// Saves, pauses and parks MonoEPU in Standby. This mirrors _CheckAllReady, which clears
		// and resumes it at the start of the battle.
		MonoEPU.Instance.Save();
		MonoEPU.Instance.Pause();
		MonoEPU.Instance.ChangeMode(global::EPU.Plugins.Mode.Standby);

		// Both objects were created by _CreateUIScript, so their Instance values are expected to
		// be present here.
		Object.Destroy(UIBattlePVP.Instance.gameObject);
		Object.Destroy(GroupCenter.Instance.gameObject);

		GridGroup.Instance.DeleteChildren();

		// 터치 활성화
		InputTouch.Instance.SetEnable(true);
		InputTouch.Instance.SetInput(null);
		UIFormManager.Instance.EnableUITouch(true);
		
		// Resets the static enemy-loading limits so the next stage starts with no enemy cap and no
		// preloading.
		ActorCreateAgent.LoadEnemyCount = 0;
		ActorCreateAgent.EnemyMAX = int.MaxValue;
		ActorCreateAgent.PreLoadEnemy = false;

		// 관리자 초기화
		EffectManager.Instance.InitEffectPool();
		NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

		// 튜토리얼
		TutorialManager.Instance.CloseTutorialPanel();

		EventManager.Instance.ActiveUpdate = false;
		User.Instance.SaveUserItem.InitValue();
		ActorManager.Instance.RemoveAll();
		BulletManager.Instance.RemoveAll();
		EffectManager.Instance.RemoveAll();

		// Uses OpenUIForm only to get the NAMES form so every name label can be deactivated. The
		// same form is initialized in _CreateUIScript.
		var uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
		if (uiNames != null)
		{
			uiNames.DeActiveAll();
		}

		// Only the battle probe is removed here. The other probe keys loaded in OnEnter are left
		// alone.
		LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

		// 배틀 종료 체크
		if (PerformanceChecker._check != null)
		{
			PerformanceChecker._check.PerformanceCheckEnd();
		}
	}


	protected override void OnUpdateAfterStagePrework()
	{
	}


	// UI 생성하기 전 셋팅
	IEnumerator _InitSetting()
	{
		// Adds one unit to the loading quota. The IncreaseProgress call at the end completes it.
		Progress.AddLoadingQuotas(1);
		// 로딩 종료 플래그 먼저 펄스로 바꿔요
		EffectManager.Instance.isLodingEnd = false;
		// Yields once before any work, so the setting steps run on a later frame than the task
		// start.
		yield return true;

		NrTSingleton<QualityManager>.Instance.SceneQuality();

		ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();

		// 피격 이펙트는 그자리에서 터지는 연유로 카메라를 h/w 처리 cpu자원을 낭비할 필요가 없음..
		if ( NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null )
		{
			// Removes the image effect from the low-quality camera if the camera has one. A camera
			// without it is left unchanged.
			ImageEffect hitEffect = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();
			if (hitEffect != null)
			{
				Object.Destroy(hitEffect);
			}
		}

		// In the editor only, reapplies shader settings to the map renderer groups. It also
		// re-resolves the skybox shader through Shader.Find by its own name.
		if(TsPlatform.IsEditor )
		{
			ShaderUtility.SetShaderSettingAtRenderer("@map");
			ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
			ShaderUtility.SetShaderSettingAtRenderer("@map_char");
			if (User.Instance.ContentsType == Define.eContentsType.Guild)
			{
				ShaderUtility.SetShaderSettingAtRenderer("@map_guild_camp");
			}
			if(RenderSettings.skybox != null)			
				RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString()) ;
		}

		// Marks battle character creation as in progress. _CheckAllReady clears this flag once the
		// battle is ready.
		User.Instance.IsCreateBattleChar = true;
		
		// ShadowMap사용하는 쉐도우 사용 오프..
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
		// Turns lobby environment shadows off before refreshing the battle shadow setting.
		NrTSingleton<QualityManager>.Instance.RefreshEnvironmentShadow(QualityManager.eShadow.BATTLE);

		// 프로브 스위칭
		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

		// 로비 를 닫는다
		UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		UIFormManager.Instance.CloseUIForm<UIFriend>("Lobby_Community_FriendsList");
		
		Progress.IncreaseProgress();
	}

	// UI 생성
	IEnumerator _CreateUIScript()
	{
		Progress.AddLoadingQuotas(1);
		yield return true;
		
		// Reads the room type from the lobby match form if it is open. A missing form or any
		// non-guild type falls back to PVP practice.
		UIPVP_LobbyBattleMatch uiPVPMatchin = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)");
		if( uiPVPMatchin != null)
		{
			if( uiPVPMatchin.BattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP_GUILD ) User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP_GUILD;
			else User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP_PRACTICE;
		}
		else 
		{
			User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP_PRACTICE;
		}
		
		// Overwrites the 1003 set in OnEnter. From here on, map-area lookups and the camera limit
		// use index 1.
		User.Instance.RandomMapIndex = 1;
		
		// UI 클래스 생성
		new GameObject("UIBattlePVP", typeof(UIBattlePVP));
		new GameObject("GroupCenter", typeof(GroupCenter));
		
		User.Instance.LogbIsAutoBattle_PvP = Teldetec.COMMON.BATTLE_AUTOTYPE.NONE;

		// The battle input object is parented under InputTouch so it lives in the touch input
		// hierarchy.
		GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
		goInputBattle.transform.parent = InputTouch.Instance.transform;
		
		var uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
		if (uiNames != null)
		{
			uiNames.Initialize();
		}
		
		UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");
		UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
		UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message");
		UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
		
		// UI touch stays off during loading. It comes back on in the reload branch of
		// _WaitCharLoad or in OnExit.
		UIFormManager.Instance.EnableUITouch(false);
		
		Progress.IncreaseProgress();
	}

	// EPU 시작 코드
	IEnumerator _StartEPU()
	{
		// Adds no loading quota and does not advance progress, so this step does not move the
		// loading bar.
		yield return true;
		
		UIOptionControl.RefreshSoundSetting();
		
		//Temp 배틀 시작 체크
		if (PerformanceChecker._check != null)
		{
			PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.HeroBattle);
		}
	}
	
	/// <summary>
	/// Switches the navigation grid to the map area's context. It then installs the battle camera
	/// if there is none, and sets up the main battle form.
	/// </summary>
	IEnumerator PostLoadProc()
	{
		Progress.AddLoadingQuotas(1);
		yield return true;

		// At this point the value is 1, set by _CreateUIScript.
		int raondomMapIndex = User.Instance.RandomMapIndex;
		NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, raondomMapIndex);
		// If no map area row matches, the navigation context is not switched and loading
		// continues.
		if (mapArea != null)
		{
			NavGridMain.SwitchContext(mapArea.cid);
		}
		
		// 카메라 조절
		if (Camera.main != null)
		{
			// Components are added only the first time. If CameraBattle already exists, this block
			// is skipped and only InitCameraSetting runs.
			if (CameraBattle.Instance == null)
			{
				Camera.main.gameObject.AddComponent<CameraBattle>();
				Camera.main.gameObject.AddComponent<TsFadeRayCaster>();  // 페이드 레이캐스팅 처리를 위한 콤포넌트
				MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);
				// With RandomMapIndex 1, the limit area is (1 - 1) / 2 = 0. With integer division,
				// indices 1 and 2 would both give 0.
				CameraBattle.Instance.ChangeLimitArea((raondomMapIndex - 1) / 2);

				CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
				if (camLobby != null)
				{
					// Removes the lobby camera component so it no longer runs on the same camera
					// as CameraBattle.
					Object.Destroy(camLobby);
				}					
			}
			
			
			CameraBattle.Instance.InitCameraSetting();
		}
		
		// Battle_Main was opened in _CreateUIScript. Here auto battle is enabled and auto skill
		// disabled.
		UIBattle_Main uiAnger = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");
		if (uiAnger != null)
		{
			uiAnger.SetUseAutoBattle(true);
			uiAnger.SetUseAutoSkill(false);
		}
		
		Progress.IncreaseProgress();
	}

	// 이펙트 생성
	IEnumerator _CreateEffect()
	{
		// Prebuilds hit and avoid effect pools before the battle starts. The effects are placed at
		// 10000 on each axis, with 5 instances each for the red and blue hits and 3 each for the
		// critical and avoid effects.
		Progress.AddLoadingQuotas(1);
		yield return true;
		
		SFXEffect.BaseData baseData = null;
		baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_DEFAULT_RED");
		EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_DEFAULT_RED", 5, true);
		
		baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_DEFAULT_BLUE");
		EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_DEFAULT_BLUE", 5, true);
		
		baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_BLOOD_CRITICAL");
		EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_BLOOD_CRITICAL", 3, true);
		
		baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_AVOID_COMMON01");
		EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_AVOID_COMMON01", 3, true);

		Progress.IncreaseProgress();
		// Clears the false value set in _InitSetting, marking effect setup as done. _WaitEffect
		// still polls the pool's own completion state.
		EffectManager.Instance.isLodingEnd = true;
	}

	// 이펙트 생성이 다 됬는지 체크하자..
	IEnumerator _WaitEffect()
	{
		yield return true;
		
		// Polls once per frame until the effect pool reports that its work has ended. There is no
		// timeout.
		while (EffectManager.Instance.IsEffectPoolWorkingEnd() == false)
		{
			yield return null;
		}
	}
	
	// 캐릭터 생성
	IEnumerator _CreatePlayer()
	{
		Progress.AddLoadingQuotas(1);
		yield return true;
		
		// On a reload, heroes and enemies are rebuilt from saved battle data with identical
		// argument mapping. Otherwise PVP characters are created only when a character pack has
		// arrived.
		if (User.Instance.BattleReLaod.IsReLoad)
		{
			if (User.Instance.BattleReLaod.HeroActor != null)
			{
				var heroCount = User.Instance.BattleReLaod.HeroActor.Length;
				for (int index = 0; index < heroCount; index++)
				{
					var reloadChar = User.Instance.BattleReLaod.HeroActor[index];
					ActorCreateAgent.CreatePlayer
						(
						reloadChar.Slot,
						reloadChar.CharUnique,
						reloadChar.Kind,
						reloadChar.i64uid,
						User.Instance.Name,
						reloadChar.MaxHP,
						reloadChar.HP,
						false,
						(short)reloadChar.Level,
						new Vector3(reloadChar.x, reloadChar.y, reloadChar.z),
						reloadChar.DummyTeamID,
						(byte)reloadChar.Grade,
						reloadChar.Rarity,
						reloadChar.IsFighting,
						reloadChar.EquipItem,
						reloadChar.AddSpeed,
						reloadChar.i64ConditionAtb,
						0,
						(eAllyType)reloadChar.AllyType,
						reloadChar.HeroConstellation,
						reloadChar.IsShowCap,
						reloadChar.IsShowDress,
						eElementType.NONE
						);
				}

				// Clears the saved hero list once it has been used. The enemy loop right after
				// runs only inside this hero check.
				User.Instance.BattleReLaod.HeroActor = null;
				
				var enemyCount = User.Instance.BattleReLaod.EnemyActor.Length;
				for (int index = 0; index < enemyCount; index++)
				{
					var reloadChar = User.Instance.BattleReLaod.EnemyActor[index];
					ActorCreateAgent.CreatePlayer
						(
						reloadChar.Slot,
						reloadChar.CharUnique,
						reloadChar.Kind,
						reloadChar.i64uid,
						User.Instance.Name,
						reloadChar.MaxHP,
						reloadChar.HP,
						false,
						(short)reloadChar.Level,
						new Vector3(reloadChar.x, reloadChar.y, reloadChar.z),
						reloadChar.DummyTeamID,
						(byte)reloadChar.Grade,
						reloadChar.Rarity,
						reloadChar.IsFighting,
						reloadChar.EquipItem,
						reloadChar.AddSpeed,
						reloadChar.i64ConditionAtb,
						0,
						(eAllyType)reloadChar.AllyType,
						reloadChar.HeroConstellation,
						reloadChar.IsShowCap,
						reloadChar.IsShowDress,
						eElementType.NONE
						);
				}
			}
		}
		else
		{
			// If no character pack is flagged, no characters are created here. _WaitCharLoad then
			// waits on whatever ActorManager reports.
			if( User.Instance.IsBattleCharPack ) User.Instance.CreatePvPBattleChar();
		}
		
		Progress.IncreaseProgress();
	}
	
	// 캐릭터 로드 기다림.
	IEnumerator _WaitCharLoad()
	{
		Progress.AddLoadingQuotas(1);
		yield return true;
		
		// Waits frame by frame for both sides: the player's own ally type first, then
		// eAllyType_Ally2.
		while (!ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType))
		{
			yield return true;
		}
		
		while (!ActorManager.Instance.IsFinishLoad(eAllyType.eAllyType_Ally2))
		{
			yield return true;
		}

		// 캐릭터 회전값 설정
		NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
		if (mapArea != null)
		{
			ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, mapArea.Camera_View);
			ActorManager.Instance.SetCharRotate(eAllyType.eAllyType_Ally2, mapArea.Camera_View);
		}
		else
		{
			// When no map area row exists, the error is logged and loading continues without
			// setting rotations.
			Debug.LogError("mapArea == null MapID:" + SpawnManager.Instance.CurrentBattleMapID + " RandomMapIndex : " + User.Instance.RandomMapIndex);
		}
		

		// 자동 전투
		{
			// 자동 선택 확정
			PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ>();
			{
				// Tells the battle server that auto battle is set to MANUAL for this room. The
				// request object goes back to the pool after sending.
				req.bIsAutoBattle = (byte)BATTLE_AUTOTYPE.MANUAL;
				req.Battleunique = User.Instance.BattleRoomUnique;
			}
			{
				PROTOCOL.SendBattlePacket.GetInstance().SendObject(
					(int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ, req);
			}

			ObjectPools.Release(req);
		}

		// 재 로그인(재 접속) 상황 처리
		if (User.Instance.BattleReLaod.IsReLoad)
		{
			// On reconnect, asks the server for the room's previous state before the ready notice
			// in _CheckAllReady is sent.
			PROTOCOL.BATTLE.BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ>();			
			{
				req.BattleRoomUniq = User.Instance.BattleRoomUnique; // 배틀 유니크

				PROTOCOL.SendBattlePacket.GetInstance().SendObject(
					(int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ, req);
			}

			ObjectPools.Release(req);

			List<Actor> actorLists = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			if (actorLists != null && actorLists.Count > 0)
			{
				var nCount = actorLists.Count;
				for (int i = 0; i < nCount; i++)
				{
					Actor actorData = actorLists[i];
					
					// Among fighting actors that COMMON_Type.IsMyChar accepts, the one in battle
					// slot 1 becomes the focus. If none matches, FocusUnique keeps its earlier
					// value.
					if (actorData.PlayData.IsFighting == false) continue;
					
					if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actorData.UserID,
					                                       User.Instance.eRoomType, actorData.PlayData.BattleSlot))
					{
						if (actorData.PlayData.BattleSlot == 1)
						{
							User.Instance.FocusUnique = actorData.CharUnique;
						}
					}
				}
			}

			GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
			// Reloads restore UI touch here. A fresh battle leaves it disabled from
			// _CreateUIScript.
			UIFormManager.Instance.EnableUITouch(true);
		}

		
		// The focus actor, if one exists, gets fade targeting enabled. A missing actor is skipped.
		Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if (focusActor != null)
		{
			focusActor.EnableFadeTarget(true);
		}

		Progress.IncreaseProgress();
	}

	// BGM 변경
	IEnumerator _ChangeBGM()
	{
		// Unparents the current audio listener's transform when one exists.
		yield return true;
		
		if( TsAudioManager.Instance.CurrentAudioListener != null )
		{
			(TsAudioManager.Instance.CurrentAudioListener).transform.parent = null ;
		}
	}

	// 레디 지정.. BattleUser 가 지금 플레이 중이므로
	IEnumerator _CheckAllReady()
	{
		yield return true;
		
		// Resets MonoEPU through Standby, Clear and Resume, and restarts the battle timer from
		// zero. OnExit later stops, saves and pauses these.
		MonoEPU.Instance.ChangeMode(global::EPU.Plugins.Mode.Standby);
		MonoEPU.Instance.Clear();
		MonoEPU.Instance.Resume();
		
		BattleTimer.Instance.Clear();
		BattleTimer.Instance.Play();
		
		// 캐릭터 생성에 필요한 정보들을 초기화
		User.Instance.IsBattleCharPack = false;
		User.Instance.IsCreateBattleChar = false;
		
		PROTOCOL.BATTLE.BS_PVP_BATTLE_BATTLEUSERSTATE_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_BATTLE_BATTLEUSERSTATE_REQ>();
		{
			req.BattleUnique = User.Instance.BattleRoomUnique;	// 배틀 룸유니크
			// State 1 marks this user as ready in the battle room.
			req.i16userstate = 1;	// 유저의 상태 >> 레디 완료
		}
		PROTOCOL.SendBattlePacket.GetInstance().SendObject(
			(int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLE_BATTLEUSERSTATE_REQ, req);

		ObjectPools.Release(req);
	}

	/// <summary>
	/// Runs as the FinishLoading callback after the loading page closes. If a reload finds the
	/// battle already finished, it opens the finish UI at once.
	/// </summary>
	void _After_CloseLoadingPage()
	{
		if (User.Instance.BattleReLaod.IsReLoad)
		{
			if (User.Instance.BattleReLaod.IsFinishBattle)
			{
				UIBattlePVP.Instance.OpenFinishUI();
			}
		}
	}
}
}
