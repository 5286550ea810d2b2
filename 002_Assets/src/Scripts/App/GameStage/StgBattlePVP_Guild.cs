/*
 * Runs the guild PvP battle stage. OnEnter queues loading coroutines with StartTaskSerial: clear
 * memory, load the battle map, the character-view background and, unless the guild battle type is
 * Invalidation, the guild camp scene. It then sets up quality, UI objects, the camera, actors and
 * effect pools, and finally reports the user state to the battle server. Later steps read state
 * that earlier ones leave on User.Instance, such as RandomMapIndex, which _CreateUIScript sets and
 * PostLoadProc and _WaitCharLoad read. A reload path rebuilds actors from BattleReLaod data
 * instead of the normal character pack. OnExit tears this setup down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using foundation;
using InHouse.Framework;
using InHouse.Framework.StageAid;
using Core.Memory;
using Core.NavMeshPlus;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using UnityEngine;
using Progress = InHouse.Framework.StageAid.Progress;
using MelreLix;

namespace GameStage
{
	public class StgBattlePVP_Guild : StageBase
	{
		public StgBattlePVP_Guild()
		{

		}

		public override int GetStageID()
		{
			return 16;
		}

		/// <summary>
		/// Moves the main progress forward one step before the scene switch starts.
		/// </summary>
		public override void OnPrepareSceneChange()
		{
			Progress.StepUpMain(1);
			Debug.Log(String.Format("{0}.OnPrepareSceneChange", GetType().Name));
		}

		public override void OnEnter()
		{
			Debug.Log(String.Format("{0}.OnEnter", GetType().Name));

			// The tasks below are queued in order, so reordering them changes what state each
			// later coroutine finds.
			StartTaskSerial(CommonTasks.Initializing());
			StartTaskSerial(CommonTasks.LoadEmptyScene());
			
			// 데이터 로딩 전에 한번,
			StartTaskSerial(CommonTasks.MemoryCleaning(true, true));
			
			// 로딩 이미지를 보여주게 시도하고.
			CommonTasks.LoadLoadingPage();
			// LoadLoadingPage and InitMainBGM are called directly here rather than queued, so they
			// do not wait for the queued tasks.
			NrAudioClipDownloaded.InitMainBGM();

            // The map bundle path comes from the battle map table entry plus the platform suffix.
            // The same path is passed later to the battle light-probe load, so both use the same
            // map.
            NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(0, SpawnManager.Instance.CurrentBattleMapID);
            string path = string.Format("{0}{1}.assetbundle", mapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
            StartTaskSerial(CommonTasks.LoadLevelSubScene(path, TsBundle.Option.IndependentFromStageStackName, false));

			string bgpath = StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
			StartTaskSerial(CommonTasks.LoadLevelSubScene(bgpath, TsBundle.Option.IndependentFromStageStackName, true));

            // The camp scene and its light probes load only for guild battles whose type is not
            // Invalidation.
            if (User.Instance.GuildBattleType != Teldetec.COMMON.eGuildBattleType.Invalidation)
            {
                string campPath = StringBuilder.StringFormat("bundle/map/guild_camp{0}.assetbundle", TsPlatform.GetPlatformfix());
                StartTaskSerial(CommonTasks.LoadLevelSubScene(campPath, TsBundle.Option.IndependentFromStageStackName, true));

                // 길드전 캠프용 LightProbe
                StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_GuildCamp, string.Empty));
            }

			// 라이트 프로브 로딩.
			StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, path));
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View, String.Empty));

            // 환경 :: 환경설정과 씬관련 카메라 수준조치가 들어가 있다.
            StartTaskSerial(_InitSetting());

            // UI 게임 스크립트 생성
            StartTaskSerial(_CreateUIScript());

            // After one frame this only refreshes the sound settings.
            StartTaskSerial(_StartEPU());

            StartTaskSerial(PostLoadProc());

            StartTaskSerial(_CreatePlayer());

            StartTaskSerial(_CreateEffect());

            StartTaskSerial(_WaitCharLoad());

            StartTaskSerial(_WaitEffect());

            StartTaskSerial(_ChangeBGM());

            StartTaskSerial(_CheckAllReady());

            StartTaskSerial(CommonTasks.FinishLoading(_After_CloseLoadingPage));
		}

		public override void OnExit()
		{
			Debug.Log(String.Format("{0}.OnExit", GetType().Name));

			// Stops the timer and saves and pauses the EPU, leaving it in the Braille mode that
			// _CheckAllReady also selects.
			BattleTimer.Instance.Stop();

			MonoEPU.Instance.Save();
			MonoEPU.Instance.Pause();
			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Braille);

			// Destroys the UIBattlePVP and GroupCenter objects that _CreateUIScript created, so
			// the next entry can create fresh ones.
			UnityEngine.Object.Destroy(UIBattlePVP.Instance.gameObject);
			UnityEngine.Object.Destroy(GroupCenter.Instance.gameObject);

			GridGroup.Instance.DeleteChildren();

			// Restores the input and UI touch state that _CreateUIScript changed when it disabled
			// UI touch.
			InputTouch.Instance.SetEnable(true);
			InputTouch.Instance.SetInput(null);
			
			UIFormManager.Instance.EnableUITouch(true);

			// Resets the static ActorCreateAgent counters: the load count goes to zero and
			// EnemyMAX goes to the largest int value. Without this, the next stage would see this
			// battle's values.
			ActorCreateAgent.LoadEnemyCount = 0;
			ActorCreateAgent.EnemyMAX = Int32.MaxValue;
			ActorCreateAgent.PreLoadEnemy = false;

			// Pool 초기화
			EffectManager.Instance.InitEffectPool();
			// View UI Manager 초기화
			NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

			//Actor 삭제
			ActorManager.Instance.RemoveAll();
			BulletManager.Instance.RemoveAll();
			EffectManager.Instance.RemoveAll();

			// OpenUIForm is used here to get the NAMES form. Its entries are deactivated only when
			// the form is returned.
			UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uiNames != null) uiNames.DeActiveAll();

			// Clears the team and PvP user data built for this battle, so the next battle starts
			// from empty collections.
			User.Instance.MyTeamUserList.Clear();
			User.Instance.dicPvpUserData.Clear();
			TutorialManager.Instance.CloseTutorialPanel();

			EventManager.Instance.ActiveUpdate = false;

            // Removes only the battle light probe loaded in OnEnter.
            LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);
		}

		protected override void OnUpdateAfterStagePrework()
		{
		}

		/// <summary>
		/// Adds one loading quota and pays it back with IncreaseProgress at the end. Effect loading
		/// is marked unfinished until _CreateEffect sets isLodingEnd back to true.
		/// </summary>
		private IEnumerator _InitSetting()
		{
			Progress.AddLoadingQuotas(1);
			EffectManager.Instance.isLodingEnd = false;

			yield return true;
			NrTSingleton<QualityManager>.Instance.SceneQuality();

			// Removes any ImageEffect component from the low-quality camera object that
			// SceneQuality leaves in place.
			if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
			{
				ImageEffect optionImageEffect = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();

				if (optionImageEffect != null) UnityEngine.Object.Destroy(optionImageEffect);
			}

			// In the editor only, shader settings are reapplied to the tagged map renderers. The
			// skybox shader is also looked up again by its own name.
			if (TsPlatform.IsEditor)
			{
				ShaderUtility.SetShaderSettingAtRenderer("@map");
                ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
                ShaderUtility.SetShaderSettingAtRenderer("@map_char");
                ShaderUtility.SetShaderSettingAtRenderer("@map_guild_camp");

				if (RenderSettings.skybox != null)
				{
					RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
				}
			}

			User.Instance.IsCreateBattleChar = true; //Actor생성후 LightProbe적용을 하기위해 한번에 않만듦

			// Hides the lobby environment shadow and refreshes the battle one, then switches light
			// probes to the battle set.
			NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
			NrTSingleton<QualityManager>.Instance.RefreshEnvironmentShadow(QualityManager.eShadow.BATTLE);

			LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

			UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

			Progress.IncreaseProgress(1.0f);
		}

		/// <summary>
		/// RandomMapIndex is fixed to 1 here. PostLoadProc and _WaitCharLoad use it to find the map
		/// area, and PostLoadProc uses it for the camera limit area.
		/// </summary>
		private IEnumerator _CreateUIScript()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			User.Instance.RandomMapIndex = 1;

			// Creating GameObjects with these components brings up the UIBattlePVP and GroupCenter
			// instances used later by _WaitCharLoad, _After_CloseLoadingPage and OnExit.
			GameObject hBattlePvP = new GameObject("UIBattlePVP", typeof(UIBattlePVP));
			GameObject hGroupCenter = new GameObject("GroupCenter", typeof(GroupCenter));

			User.Instance.LogbIsAutoBattle_PvP = BATTLE_AUTOTYPE.NOTUSE;

			GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
			goInputBattle.transform.parent = InputTouch.Instance.transform;
						
			// UINames
			UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uiNames != null)
			{
				uiNames.Initialize();
			}
			// UICharacters
			UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
			UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
			UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
			UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");

			UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None, "UI Root (2D)");

			// UI touch stays disabled during loading. In this stage it is turned back on only in
			// _WaitCharLoad on the reload path and in OnExit.
			UIFormManager.Instance.EnableUITouch(false);

            Progress.IncreaseProgress(1.0f);
		}

		private IEnumerator _StartEPU()
		{
			yield return true;
			UIOptionControl.RefreshSoundSetting();
		}

		/// <summary>
		/// Switches the navigation grid to the map area's context. The switch is skipped when no
		/// area row matches the scenario, map and index.
		/// </summary>
		private IEnumerator PostLoadProc()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			int nMapIndex = User.Instance.RandomMapIndex;

			NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, nMapIndex);
			if (mapArea != null)
			{
				NavGridMain.SwitchContext(mapArea.cid);
			}

			if (Camera.main != null)
			{
				// The battle camera components are added only when no CameraBattle exists yet.
				// InitCameraSetting below runs either way.
				if (CameraBattle.Instance == null)
				{
					Camera.main.gameObject.AddComponent<CameraBattle>();
					Camera.main.gameObject.AddComponent<TsFadeRayCaster>();

					// 2.5 : one action 아웃라인
					MelreLix.HighlightingSystem.AddHighlightingMobile();

					// Uses integer division. With RandomMapIndex 1 this gives (1-1)/2 = 0, while
					// indices 3 and 4 would both give limit area 1.
					CameraBattle.Instance.ChangeLimitArea((nMapIndex-1) / 2);

					// Removes the lobby camera component once the battle camera is on the same
					// object.
					CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
					if (camLobby != null) UnityEngine.Object.Destroy(camLobby);
				}

				CameraBattle.Instance.InitCameraSetting();
			}

			UIBattle_Main uiAnger = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");

			// On the Battle_Main form, auto battle is turned on and auto skill is turned off.
			if (uiAnger != null)
			{
				uiAnger.SetUseAutoBattle(true);
				uiAnger.SetUseAutoSkill(false);
			}

			Progress.IncreaseProgress(1.0f);
		}

		/// <summary>
		/// Without a reload, this waits until the character pack flag is set and then builds the
		/// guild PvP characters. With a reload, it waits for HeroActor data and creates every hero
		/// and enemy from it.
		/// </summary>
		private IEnumerator _CreatePlayer()
		{
			Progress.AddLoadingQuotas(1);

			yield return true;

			if (User.Instance.BattleReLaod.IsReLoad == false)
			{
				// 데이터가 로딩되기 전까지 대기합니다.
				while (User.Instance.IsBattleCharPack == false)
				{
					yield return true;
				}

				User.Instance.CreateGuildPvPBattleChar();
			}
			else
			{
				while (User.Instance.BattleReLaod.HeroActor == null)
				{
					yield return true;
				}

				int nCount = User.Instance.BattleReLaod.HeroActor.Length;
				for (int nIndex = 0; nIndex < nCount; nIndex++)
				{
					BS_SUB_RELOAD_CHAR sInfo = User.Instance.BattleReLaod.HeroActor[nIndex];

					// Every reloaded actor gets User.Instance.Name as its name and its position
					// from the packet's x, y and z. The element is passed as NONE.
					ActorCreateAgent.CreatePlayer(sInfo.Slot, sInfo.CharUnique, sInfo.Kind, sInfo.i64uid, User.Instance.Name, sInfo.MaxHP, sInfo.HP, false, (short)sInfo.Level,
						new Vector3(sInfo.x, sInfo.y, sInfo.z), sInfo.DummyTeamID, (byte)sInfo.Grade, sInfo.Rarity, sInfo.IsFighting,
						sInfo.EquipItem, sInfo.AddSpeed, sInfo.i64ConditionAtb, 0, (eAllyType)sInfo.AllyType, sInfo.HeroConstellation,
						sInfo.IsShowCap, sInfo.IsShowDress, eElementType.NONE);
				}

				// HeroActor is cleared after use, so a later reload waits at the loop above for
				// new hero data.
				User.Instance.BattleReLaod.HeroActor = null;

				nCount = User.Instance.BattleReLaod.EnemyActor.Length;
				for (int nIndex = 0; nIndex < nCount; nIndex++)
				{
					BS_SUB_RELOAD_CHAR sInfo = User.Instance.BattleReLaod.EnemyActor[nIndex];

					ActorCreateAgent.CreatePlayer(sInfo.Slot, sInfo.CharUnique, sInfo.Kind, sInfo.i64uid, User.Instance.Name, sInfo.MaxHP, sInfo.HP, false, (short)sInfo.Level,
						new Vector3(sInfo.x, sInfo.y, sInfo.z), sInfo.DummyTeamID, (byte)sInfo.Grade, sInfo.Rarity, sInfo.IsFighting,
						sInfo.EquipItem, sInfo.AddSpeed, sInfo.i64ConditionAtb, 0, (eAllyType)sInfo.AllyType, sInfo.HeroConstellation,
						sInfo.IsShowCap, sInfo.IsShowDress, eElementType.NONE);
				}
			}
	
			Progress.IncreaseProgress(1.0f);

			yield break;
		}

		/// <summary>
		/// Waits until actors of the user's ally type and of Ally2 have finished loading. Then it
		/// turns both sides to the map area's Camera_View, or logs an error when no area row
		/// exists.
		/// </summary>
		private IEnumerator _WaitCharLoad()
		{
			Progress.AddLoadingQuotas(1);

			yield return true;

			while (!ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType))
			{
				yield return true;
			}

			while (!ActorManager.Instance.IsFinishLoad(eAllyType.eAllyType_Ally2))
			{
				yield return true;
			}

			NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
			if (mapArea != null)
			{
				ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, mapArea.Camera_View);
				ActorManager.Instance.SetCharRotate(eAllyType.eAllyType_Ally2, mapArea.Camera_View);
			}
			else
			{
				Debug.LogError("mapArea == null MapID:" + SpawnManager.Instance.CurrentBattleMapID + " RandomMapIndex : " + User.Instance.RandomMapIndex);
			}

			BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ autoPacket = ObjectPools.Acquire<BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ>();

			autoPacket.bIsAutoBattle = 2;
			autoPacket.Battleunique = User.Instance.BattleRoomUnique;

			// Each request packet is taken from ObjectPools and released right after sending, so
			// it must not be used after Release.
			SendBattlePacket.GetInstance().SendObject(268435713, autoPacket);
			ObjectPools.Release(autoPacket);

			// On reload, this requests the room's previous state and picks the focus character. It
			// takes the user's own fighting character in battle slot 1. If several match, the last
			// one in the list wins.
			if (User.Instance.BattleReLaod.IsReLoad)
			{
				BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ statePacket = ObjectPools.Acquire<BS_PVP_BATTLEROOM_PREVIOUSSTATE_REQ>();

				statePacket.BattleRoomUniq = User.Instance.BattleRoomUnique;

				SendBattlePacket.GetInstance().SendObject(268435996, statePacket);
				ObjectPools.Release(statePacket);

				List<Actor> actorLists = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				if (actorLists != null && actorLists.Count > 0)
				{
					int nCount = actorLists.Count;
					for (int nIndex = 0; nIndex < nCount; nIndex++)
					{
						Actor actor = actorLists[nIndex];
						if (!actor.PlayData.IsFighting)
						{
							continue;
						}

						if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) && actor.PlayData.BattleSlot == 1)
						{
							User.Instance.FocusUnique = actor.CharUnique;
						}
					}
				}

				GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
				UIFormManager.Instance.EnableUITouch(true);
			}

			// When no actor has FocusUnique, no fade target is enabled.
			Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
			if (focusActor != null)
			{
				focusActor.EnableFadeTarget(true);
			}

			Progress.IncreaseProgress(1.0f);
		}

		/// <summary>
		/// Builds four effect pools: five each for the red and blue hits and three each for the
		/// critical and avoid effects. Then it sets isLodingEnd, which _InitSetting cleared.
		/// </summary>
		private IEnumerator _CreateEffect()
		{
			Progress.AddLoadingQuotas(1);

			yield return true;

			SFXEffect.BaseData _baseData = null;

			_baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_DEFAULT_RED");
			EffectManager.Instance.CreateEffectPool(_baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_RED", 5, true);

			_baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_DEFAULT_BLUE");
			EffectManager.Instance.CreateEffectPool(_baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_BLUE", 5, true);

			_baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_BLOOD_CRITICAL");
			EffectManager.Instance.CreateEffectPool(_baseData, EffectUtility.OnCallbak, "FX_HIT_BLOOD_CRITICAL", 3, true);

			_baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_AVOID_COMMON01");
			EffectManager.Instance.CreateEffectPool(_baseData, EffectUtility.OnCallbak, "FX_AVOID_COMMON01", 3, true);

			Progress.IncreaseProgress(1.0f);

			EffectManager.Instance.isLodingEnd = true;
		}

		/// <summary>
		/// Unlike the other steps, this starts polling without a first yield. It checks once per
		/// frame until the effect pools report that their work is done.
		/// </summary>
		private IEnumerator _WaitEffect()
		{
			Progress.AddLoadingQuotas(1);

			while (!EffectManager.Instance.IsEffectPoolWorkingEnd())
			{
				yield return null;
			}

			Progress.IncreaseProgress(1.0f);
		}

		/// <summary>
		/// After one frame this only detaches the current audio listener from its parent, leaving
		/// it at the scene root.
		/// </summary>
		private IEnumerator _ChangeBGM()
		{
			yield return true;

			if (TsAudioManager.Instance.CurrentAudioListener != null)
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
			}
		}

		/// <summary>
		/// Clears and resumes the EPU in Braille mode and restarts the battle timer. It resets both
		/// battle-character flags so the next entry waits again in _CreatePlayer. Last, it sends
		/// the user state request for this room.
		/// </summary>
		private IEnumerator _CheckAllReady()
		{
			yield return true;

			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Braille);
			MonoEPU.Instance.Clear();
			MonoEPU.Instance.Resume();

			BattleTimer.Instance.Clear();
			BattleTimer.Instance.Play();

			User.Instance.IsBattleCharPack = false;
			User.Instance.IsCreateBattleChar = false;

			BS_PVP_BATTLE_BATTLEUSERSTATE_REQ sendPacket = ObjectPools.Acquire<BS_PVP_BATTLE_BATTLEUSERSTATE_REQ>();

			sendPacket.BattleUnique = User.Instance.BattleRoomUnique;
			sendPacket.i16userstate = 1;

			SendBattlePacket.GetInstance().SendObject(268435775, sendPacket);
			ObjectPools.Release(sendPacket);
        }

		/// <summary>
		/// Runs after the loading page closes. It opens the finish UI only when this entry was a
		/// reload of a battle that had already finished.
		/// </summary>
		private void _After_CloseLoadingPage()
		{
			if (User.Instance.BattleReLaod.IsReLoad && User.Instance.BattleReLaod.IsFinishBattle)
			{
				UIBattlePVP.Instance.OpenFinishUI();
			}
		}
	}
}
