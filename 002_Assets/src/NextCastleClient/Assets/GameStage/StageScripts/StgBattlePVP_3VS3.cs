/*
 * Runs a 3-vs-3 PVP battle stage. OnEnter looks up the battle map bundle right away, then queues
 * serial tasks: scene setup, battle UI and input objects, game mode, battle camera, player
 * loading, effect pools, waits for actors and effects, camera placement and the loading fade-out.
 * Several tasks pair AddLoadingQuotas(1) with IncreaseProgress(1f) so the loading bar moves as
 * each one finishes. Tasks depend on the queue order: _CreatePlayer reads UIBattlePVP made by
 * _CreateUIScript, and _SettingCamera uses CameraBattle added by PostLoadProc. OnExit stops the
 * timer, saves EPU data, destroys the battle objects and clears the per-battle user data.
 */
using EPU;
using UnityEngine;
using System;
using System.Collections;
using foundation;

namespace GameStage
{
	public class StgBattlePVP_3VS3 : InHouse.Framework.StageBase {
		
		public StgBattlePVP_3VS3() {
		}
		
		private GameObject audioGameObject;
		
		public override int GetStageID() {
			
			return 15;
		}

		/// <summary>
		/// Advances the main stage progress before the scene change.
		/// </summary>
		public override void OnPrepareSceneChange() {
			InHouse.Framework.StageAid.Progress.StepUpMain();
		}

		public override void OnEnter() {
			Debug.Log(string.Format("{0}.OnEnter", GetType().Name));
			
			base.StartTaskSerial(CommonTasks.Initializing(3.0f));
			
			base.StartTaskSerial(CommonTasks.LoadEmptyScene());
			
			base.StartTaskSerial(CommonTasks.MemoryCleaning(true, true)); //텍스쳐, 메모리 Release
			
			// Called directly rather than queued, so it runs during OnEnter itself.
			CommonTasks.LoadLoadingPage();
			
			NrAudioClipDownloaded.InitMainBGM();
			
            // 하나의 맵에서 서로 다른 곳에서 시작한다.
            NrTableBattle_Map_Info battleMapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(0, User.Instance.RandomMapIndex);

            ///BattleMapBundlePath_MapIndex
            string	 MapLoadBundlePath	= MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", battleMapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());

	        // 로드레벨 게임오브젝트
	        base.StartTaskSerial(CommonTasks.LoadLevelSubScene(MapLoadBundlePath, TsBundle.Option.IndependentFromStageStackName,false)); // false : 맵이라서 FindIndex를 사용하지 않는다.
	        
			// These tasks are queued in this order, and the later ones use objects the earlier
			// ones create.
			base.StartTaskSerial(_InitSetting());
			base.StartTaskSerial(_CreateUIScript());
			base.StartTaskSerial(_StartEPU());
			base.StartTaskSerial(PostLoadProc());
			base.StartTaskSerial(_CreatePlayer());
			base.StartTaskSerial(_CreateEffect());
			base.StartTaskSerial(_WaitCharLoad());
			base.StartTaskSerial(_WaitEffect());
			base.StartTaskSerial(_SettingCamera());
			
			base.StartTaskSerial(CommonTasks.FinishLoading()); //로딩을 페이드아웃 시킨다.
		}
		
		public override void OnExit() {
			Debug.Log(string.Format("{0}.OnExit", GetType().Name));		

			// EPU data is saved before it is paused and switched back to Game mode.
			BattleTimer.Instance.Stop();

			// 전투로비로 이동하기전 EPU 데이터를 save한다.
			MonoEPU.Instance.Save();
			
			MonoEPU.Instance.Pause();
			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Game);

			// Destroys the objects created in _CreateUIScript so the next battle can create them
			// again.
			UnityEngine.Object.Destroy( UIBattlePVP.Instance.gameObject);
			UnityEngine.Object.Destroy( GroupCenter.Instance.gameObject);
			GridGroup.Instance.DeleteChildren();
			
			InputTouch.Instance.SetInput( null);
		
			FOWSystem.instance.ClearBushList();
			
			// Per-battle team and PVP user data is cleared so the next match starts empty.
			User.Instance.MyTeamUserList.Clear();
			User.Instance.dicPvpUserData.Clear();
			
			EffectManager.Instance.InitEffectPool();
		
			TutorialManager.Instance.CloseTutorialPanel();
			
			EventManager.Instance.ActiveUpdate = false;
		}
		
		protected override void OnUpdateAfterStagePrework() {
		}
		
		/// <summary>
		/// Reserves one loading quota and fills it at the end, after applying scene quality.
		/// </summary>
		IEnumerator _InitSetting()
		{
			// 로딩 dialog 진행유무를 管理합니다. index는 Fader의 로딩Bar(0~100f)를 어느 정도 진행시킬지를 기입합니다.
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas( 1);
			
			// Stays false until _CreateEffect has built its pools.
			EffectManager.Instance.isLodingEnd = false;

			yield return true;
			
			{
				NrTSingleton<QualityManager>.Instance.SceneQuality();
			
				// In the editor only, shader settings are applied again to the map and fog-of-war
				// plane; either one is skipped if it is not found.
				if(TsPlatform.IsEditor)
				{
					GameObject goMap = GameObject.Find("@map");
					
					if(goMap != null)
					{
						MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goMap);
					}
					
					GameObject goFOWPlan = GameObject.Find("FOWPlan");
					
					if(goFOWPlan != null)
					{
						MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goFOWPlan);
					}
				}
			}

			InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
		}

		IEnumerator _CreateUIScript() {
			yield return true;

			// Fixed to 1 here; _SettingCamera later passes this value to the map-area lookup.
			User.Instance.RandomMapIndex = 1;

			GameObject	goUIBattle_PVP	= new GameObject("UIBattlePVP", typeof(UIBattlePVP));
			GameObject	goGroupCenter	= new GameObject("GroupCenter", typeof(GroupCenter));
			
			FOWSystem.instance.InitBushUnique();

			GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
			// Battle input is parented under the touch input object.
			goInputBattle.transform.parent = InputTouch.Instance.transform;
			
			// Polls once per frame until the UIBattlePVP singleton exists; the stage loading waits
			// here for as long as it stays null.
			while ( null == UIBattlePVP.Instance)
			{
				yield return true;
			}
		}
		
		IEnumerator _StartEPU() {
			yield return true;

			Debug.LogError("_StartEPU");

			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Game);

			BattleTimer.Instance.Clear();
		}
		
		/// <summary>
		/// Turns the main camera into a battle camera, but only adds CameraBattle if no instance
		/// exists. The lobby camera script is removed at the same time. Nothing is done if there is
		/// no main camera.
		/// </summary>
		IEnumerator PostLoadProc() {
			yield return true;

			if(Camera.main != null)
			{
				if(CameraBattle.Instance == null)
				{
					Camera.main.gameObject.AddComponent<CameraBattle>();
					MelreLix.HighlightingSystem.AddHighlightingMobile(false, 4, 2);
					
					// 따라다니는 LobbyCameraScript 스크립트 삭제
					CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
					if (camLobby != null) {
						UnityEngine.Object.Destroy( camLobby);	
					}
				}
				
				UIBattle_Main uiAnger = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None, null, null) as UIBattle_Main;
				if( uiAnger != null)
				{
					// Auto battle and auto skill are turned off on the battle main form, if that
					// form is returned.
					uiAnger.SetUseAutoBattle( false);
					uiAnger.SetUseAutoSkill( false);
				}
				
				// Relies on CameraBattle.Instance, which the branch above creates when it is
				// missing.
				CameraBattle.Instance.GetCameraShake.ShakeInit();   
			}
		}
		
		/// <summary>
		/// Starts the battle timer and resumes EPU, then waits frame by frame until element 3 of
		/// CharacterLoad is true.
		/// </summary>
		IEnumerator _CreatePlayer() {
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas( 1);
			
			yield return true;
			
			BattleTimer.Instance.Play();
			MonoEPU.Instance.Resume();
			
			// 캐릭터가 완전히 로딩될때까지 기다린다.
			while(UIBattlePVP.Instance.CharacterLoad[3] == false)
			{
				yield return true;
			}

			InHouse.Framework.StageAid.Progress.IncreaseProgress( 1f);
		}
		
		/// <summary>
		/// Polls each team's actor list until it is non-null, then waits for each actor's
		/// FinishLoad. Each count is read once, so actors added after that read are not waited for.
		/// </summary>
		IEnumerator _WaitCharLoad() {
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas( 1);

			yield return true;
			
			// actor, group, 정리 대상
			System.Collections.Generic.List<Actor>	actorListsTeamA = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.eAllyType_Ally1);
			System.Collections.Generic.List<Actor>	actorListsTeamB = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.eAllyType_Ally2);
			
			while(actorListsTeamA == null)
			{
				Debug.LogError("_WaitCharLoad() : actorListsA == null");
				actorListsTeamA = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.eAllyType_Ally1);
				yield return true;
			}
			
			while(actorListsTeamB == null)
			{
				Debug.LogError("_WaitCharLoad() : actorListsB == null");
				actorListsTeamB = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.eAllyType_Ally2);
				yield return true;
			}
	
			int	i32Count = actorListsTeamA.Count;
			int i = 0;
			
			// 아직 생성되지 않은 캐릭터가 있다면 기다려준다.
			for(i=0; i<i32Count; i++)
			{
				while(actorListsTeamA[i].FinishLoad == false)
				{
					yield return true;
				}
			}
			
			i32Count = actorListsTeamB.Count;

			// 아직 생성되지 않은 캐릭터가 있다면 기다려준다.
			for(i=0; i<i32Count; i++)
			{
				while(actorListsTeamB[i].FinishLoad == false)
				{
					yield return true;
				}
			}
			
			InHouse.Framework.StageAid.Progress.IncreaseProgress( 1f);
		}
		
		/// <summary>
		/// Builds three effect pools at a far-off position (10000,10000,10000): five instances each
		/// for the first two effects and three for the critical hit. It then sets isLodingEnd.
		/// </summary>
		IEnumerator _CreateEffect() {
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas( 1);
			
			yield return true;
			
			const int MAX_CREATE = 5;
			const int MAX_CREATE_MINIMUM = 3;
			
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000,10000,10000), "FX_HIT_DEFAULT_RED");
			EffectManager.Instance.CreateEffectPool( baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_DEFAULT_RED", MAX_CREATE, true);
			
			baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000,10000,10000), "ETC_FX_MONSTER_EMERGE");
			EffectManager.Instance.CreateEffectPool( baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "ETC_FX_MONSTER_EMERGE", MAX_CREATE, true);
	
			baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000,10000,10000), "FX_HIT_BLOOD_CRITICAL");
			EffectManager.Instance.CreateEffectPool( baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_BLOOD_CRITICAL", MAX_CREATE_MINIMUM, true);				
			EffectManager.Instance.isLodingEnd = true;
			InHouse.Framework.StageAid.Progress.IncreaseProgress( 1f);
		}
		
		/// <summary>
		/// The check comes before any yield, so the task finishes on its first step if the pools
		/// are already done.
		/// </summary>
		IEnumerator _WaitEffect() {
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas( 1);
			
			while(EffectManager.Instance.IsEffectPoolWorkingEnd() == false)
			{
				yield return null;
			}
			
			InHouse.Framework.StageAid.Progress.IncreaseProgress( 1f);
		}
		
		/// <summary>
		/// Places the camera 18 units behind the team's entry point, along the map-area rotation.
		/// For example, rotation (0,0,0) gives forward (0,0,1), so an entry at (5,0,5) puts the
		/// camera at (5,0,-13). Ally types other than Ally1 and Ally2 use the world origin.
		/// </summary>
		IEnumerator _SettingCamera()
		{
			yield return true;
			
            if(Camera.main != null)
            {
                NrTableBattle_Map_Area	mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(
					                    		SpawnManager.Instance.CurrentScenarioID,   
					                   			User.Instance.RandomMapIndex,
					                   			User.Instance.RandomMapIndex);
			
			    Vector3     v3CamPos;
			
                if(User.Instance.MyAllyType == Teldetec.COMMON.eAllyType.eAllyType_Ally1)
                {
                    v3CamPos = mapArea.GetPosition(NrTableBattle_Map_Area.MAPPOS.ENTRY1);
                }
                else if(User.Instance.MyAllyType == Teldetec.COMMON.eAllyType.eAllyType_Ally2)
                {
                    v3CamPos = mapArea.GetPosition(NrTableBattle_Map_Area.MAPPOS.ENTRY2);
                }else
                {
                    v3CamPos = Vector3.zero;
                }
    
	            Quaternion Camera_Rot = Quaternion.Euler(mapArea.Camera_Rotation[0]);			
			    Vector3 v3Forward = Camera_Rot * Vector3.forward;
			    v3Forward       = Vector3.Normalize(v3Forward);
    
			    Camera.main.transform.forward = v3Forward;	
		        Camera.main.transform.position = v3CamPos + (v3Forward * -18f);
    
		        Camera.main.fieldOfView = mapArea.CameraFov;
    			
		        CameraBattle.Instance.SetAutoCameraMoveUse( true);
            }
				
			//첫 조작 지점을 짐벌로 설정
			GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
			GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
			GroupCenter.Instance.TouchEnd();
		}

		IEnumerator _ChangeBGM() {
			yield return true;
		}
		
		IEnumerator _EventTriggerStart()
		{
			yield return true;
			// Event updates are enabled before the stage-in event is verified; OnExit turns them
			// off again.
			EventManager.Instance.ActiveUpdate = true;
			EventManager.Instance.EventVerify(typeof(Event_StageIn));
		}
		
		/// <summary>
		/// Handles a downloaded audio clip. It returns early, without marking the item for unload,
		/// if the main asset is null. Otherwise it builds an audio object, and if its adapter is a
		/// BGM adapter, sets Unity looping with no interval and plays it. The downloaded item is
		/// marked for immediate unload at the end.
		/// </summary>
		public void OnAudioDownload(TsBundle.IDownloadedItem wItem, object obj) {
		    if (wItem.mainAsset == null) {
		        Debug.LogWarning(string.Format("wItem.mainAsset is null -> Path = {0}", wItem.assetPath));
		        return;
		    }
		
			// The callback state is cast to audio request data.
			TsAudio.RequestData		cRequestData = obj as TsAudio.RequestData;
			AudioClip				cAudioClip = wItem.mainAsset as AudioClip;

			audioGameObject = TsAudioCreator.CreateGameObjectWithAudio( "_Audio: GENERAL_LIST", cRequestData.baseData, cAudioClip, true);

			if (null != audioGameObject) {
                TsAudioAdapterBGM cTBGM = audioGameObject.GetComponent<TsAudioAdapter>() as TsAudioAdapterBGM;
   
    			if (null != cTBGM) {
					TsAudioBGM	cBGM = cTBGM.GetAudioEx() as TsAudioBGM;
    				
					cBGM.LoopIntervalTime = 0;
					cBGM.UseUnityLoop = true;
    			
    				cTBGM.Play();
    			}
			}
			
			wItem.unloadImmediate = true;
		}
	}
}
