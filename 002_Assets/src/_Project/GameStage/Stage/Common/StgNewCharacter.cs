/*
 * Runs the new-character stage. On entry it queues serial tasks that clear the previous scene,
 * load two background sub-scenes and their light probe maps, and set quality and the main camera.
 * The tasks then open the UINewCharacter form, spawn decorative NPCs, wait for the form to report
 * its loading done, and start effects and the camera before loading finishes. Because the tasks
 * run in order, PostUILoadProc assigns _uiNewChar before _WaitLeaderChar and _CreateEffect read
 * it. OnExit detaches the audio listener, clears the new-user flags and removes all actors.
 */
namespace GameStage
{
	using UnityEngine;
	using System.Collections;
	using Teldetec.Framework.Stage;
	using Teldetec.Memory;
	using PROTOCOL;
	using PROTOCOL.GAME;
    using InHouse;
    using InHouse.Framework;
    using StageAid = InHouse.Framework.StageAid;

    public class StgNewCharacter : StageBase
	{
		/// <summary>
		/// Assigned in PostUILoadProc; _WaitLeaderChar and _CreateEffect dereference it, so those
		/// tasks must stay queued after that one.
		/// </summary>
		UINewCharacter _uiNewChar;


		public override int  GetStageID()
		{		
			return (int)Stage.eSTAGELIST.NewCharacter;
		}		

		protected override void OnUpdateAfterStagePrework()
		{
		}

		public override void OnPrepareSceneChange()
		{
            // Advances the main loading progress by one step while the scene change is prepared.
            StageAid.Progress.StepUpMain(1);
		}

		public override void OnEnter()
		{
			Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));
			
			// 씬 시작 태스크
			this.StartTaskSerial(CommonTasks.LoadEmptyScene());
			// Queued after the empty scene load, so cleaning happens before the new bundles below
			// are loaded.
			this.StartTaskSerial(CommonTasks.MemoryCleaning(true, true));

			// The bundle path gets the suffix from TsPlatform.GetPlatformfix, so each platform
			// loads its own build of the map.
			string path = MelreLix.StringBuilder.StringFormat("bundle/map/bg_character_select_01{0}.assetbundle", TsPlatform.GetPlatformfix());
			this.StartTaskSerial(CommonTasks.LoadLevelSubScene(path, TsBundle.Option.IndependentFromStageStackName));

			path = MelreLix.StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
			this.StartTaskSerial(CommonTasks.LoadLevelSubScene(path, TsBundle.Option.IndependentFromStageStackName, true));

			// 라이트 프로브 로드 ( 캐릭터 회전 뷰, 캐릭터 선택 뷰 )
			this.StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View));
			// Both probe maps are loaded here, and _LoadLightProbeMap later makes the
			// character-select one active.
			this.StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Choose_Char));
			// Order matters: quality and camera are set, the form is opened, NPCs are spawned, and
			// only then does the chain wait on the form and create effects.
			this.StartTaskSerial(this._InitSetting());	// 공통적으로 사용함
            this.StartTaskSerial(this._LoadLightProbeMap());
            this.StartTaskSerial(this.PostUILoadProc());
			this.StartTaskSerial(this._LoadNPC());			// NPC 캐릭터 생성
			this.StartTaskSerial(this._WaitLeaderChar());	// 리더 캐릭터 생성결과 대기
			this.StartTaskSerial( this._CreateEffect() );	// 이펙트 생성

            this.StartTaskSerial(CommonTasks.FinishLoading());
        }

        public override void OnExit()
		{
            // The listener is unparented and reset to the origin before the actors are removed
            // below.
            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                TsAudioManager.Instance.CurrentAudioListener.transform.position = Vector3.zero;
            }

			// Leaving this stage ends the new-user and new-name flow, so both flags are cleared
			// here.
			User.Instance.IsNewUser = false;
			User.Instance.IsNewGameName = false;

			ActorManager.Instance.RemoveAll();
			foundation.NrTSingleton<QualityManager>.Instance.ClearEnvironment();
		}

		IEnumerator _InitSetting()
		{
            // Adds one unit of loading work, which IncreaseProgress(1.0f) at the end completes.
            // The first yield defers the setup by one frame.
            StageAid.Progress.AddLoadingQuotas(1);
			yield return true;
			{
				foundation.NrTSingleton<QualityManager>.Instance.SceneQuality();

				// Shader settings for the map and character renderers are applied only in the
				// editor.
				if( TsPlatform.IsEditor )
				{
					MelreLix.ShaderUtility.SetShaderSettingAtRenderer("Battle/@map_event");
					MelreLix.ShaderUtility.SetShaderSettingAtRenderer("Battle/@map_char");
				}
			
				// 카메라 각도
				if (Camera.main != null)
				{
					// The field of view and pose are fixed for this background, and the whole
					// block is skipped when there is no main camera.
					const float view_fovy = 35.0f;
					Camera.main.fieldOfView = view_fovy;

					Vector3 pos = new Vector3(19.489f, 102.145f, 13.121f);
					Quaternion rotate = Quaternion.Euler( new Vector3(9.5629f, 0, 0) );

					Camera.main.transform.position = pos;
					Camera.main.transform.rotation = rotate;
				}
			}
            StageAid.Progress.IncreaseProgress(1.0f);
		}

        IEnumerator _LoadLightProbeMap()
        {
            yield return true;
            // Activates the character-select probe map loaded in OnEnter and turns off environment
            // shadow for the HERO_MANAGEMENT setting.
            LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Choose_Char);
            foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.HERO_MANAGEMENT, false);

        }
        IEnumerator PostUILoadProc()
        {
            yield return true;

            // Sets the field that the later waiting and effect tasks read.
            _uiNewChar = UIFormManager.Instance.OpenUIForm<UINewCharacter>("New_Character");
        }

        IEnumerator _LoadNPC()
		{
            StageAid.Progress.AddLoadingQuotas(1);
			yield return true;
			// NPCs are spawned only when quality is not LOW, but progress still increases
			// afterwards, so the quota added above is met either way.
			if (foundation.NrTSingleton<QualityManager>.Instance.GetQuality() != QualityManager.eQuality.LOW)
			{
				//////////////////////
				// NPC
				Actor npc;
				// Each NPC gets its own id from 0 to 7, a fixed world position, the select_stay1
				// animation, a turn about the up axis, a uniform scale and a light probe power.
				// The npc variable is reused for each new actor.
				npc = ActorCreateAgent.CreateNPC( 0L, new Vector3(24.028f, 101.483f, 24.79f), "sol_apangchi04", "bundle/soldier/sol_apangchi04", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(-172.6271f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.1f;
					npc.LightProbePower = 1.0f;

				npc = ActorCreateAgent.CreateNPC( 1L, new Vector3(18.826f, 100.0061f, 22.835f), "sol_darkadriel03", "bundle/soldier/sol_darkadriel03", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(-173.7485f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.4f;
					npc.LightProbePower = 1.2f;

				npc = ActorCreateAgent.CreateNPC( 2L, new Vector3(16.506f, 100.037f, 20.831f), "sol_galahad04", "bundle/soldier/sol_galahad04", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(174.4021f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.25f;
					npc.LightProbePower = 0.9f;

				npc = ActorCreateAgent.CreateNPC( 3L, new Vector3(16.698f, 100.338f, 23.537f), "sol_rigel03", "bundle/soldier/sol_rigel03", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(252.5761f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.5f;
					npc.LightProbePower = 1.2f;

				npc = ActorCreateAgent.CreateNPC( 4L, new Vector3(22.055f, 99.98328f, 22.286f), "sol_risio04", "bundle/soldier/sol_risio04", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(-106.4987f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.35f;
					npc.LightProbePower = 1.2f;

				npc = ActorCreateAgent.CreateNPC( 5L, new Vector3(20.689f, 99.99044f, 24.479f), "sol_samuro04", "bundle/soldier/sol_samuro04", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(-144.6683f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.15f;
					npc.LightProbePower = 1.0f;

				npc = ActorCreateAgent.CreateNPC( 6L, new Vector3(14.832f, 100.536f, 24.082f), "sol_sirius04", "bundle/soldier/sol_sirius04", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(77.81827f, Vector3.up);
					npc.transform.localScale = Vector3.one * 1.3f;
					npc.LightProbePower = 1.5f;

				npc = ActorCreateAgent.CreateNPC( 7L, new Vector3(23.214f, 100.124f, 20.798f), "sol_tipharet03", "bundle/soldier/sol_tipharet03", Char_Define.eCharAnimationType.select_stay1, Teldetec.COMMON.eAllyType.eAllyType_Ally1 );
					npc.transform.localRotation = Quaternion.AngleAxis(-101.7268f, Vector3.up);
					npc.transform.localScale = Vector3.one * 0.95f;
					npc.LightProbePower = 1.0f;
			}
            StageAid.Progress.IncreaseProgress(1.0f);
		}

		IEnumerator _WaitLeaderChar()
		{
            StageAid.Progress.AddLoadingQuotas(1);
			yield return true;
			// Polls once per frame until the form reports its loading finished. There is no
			// timeout, so the rest of the chain waits until then.
			while (_uiNewChar.IsFinishLoad() == false)
			{
				yield return true;
			}
            StageAid.Progress.IncreaseProgress(1.0f);
		}

		IEnumerator _CreateEffect()
		{
            StageAid.Progress.AddLoadingQuotas(1);
			yield return true;
			{
				// CreateEffect runs before CameraStart on the same form.
				_uiNewChar.CreateEffect();
				{
					_uiNewChar.CameraStart();
				}
			}

			// ADBrix 퍼스트 경험
			if (false == TsPlatform.IsEditor)
			{
				if(TsPlatform.IsAndroid)
				{
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Open UI NewChar");
				}
			}
            StageAid.Progress.IncreaseProgress(1.0f);
		}
	}


}
