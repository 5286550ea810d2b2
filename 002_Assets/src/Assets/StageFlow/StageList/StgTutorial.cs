/*
 * Builds and tears down the tutorial battle stage. OnEnter fixes the scenario, map and floor on
 * SpawnManager, builds the map bundle path, and queues a chain of tasks: empty scene,
 * initialization, memory cleaning, map sub-scene, battle UI, scene settings, battle and camera
 * setup, two NPC steps, the battle movie and the tutorial events. Most steps reserve one loading
 * quota before their first yield and add 1.0 progress at their end, so the loading bar counts one
 * unit per step. OnExit stops the battle systems, clears bullets, effects and actors, and destroys
 * the UIBattle, GroupCenter and Battle objects that the queued tasks created.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using foundation;
using InHouse.Framework;
using InHouse.Framework.StageAid;
using EPU.Plugins;

namespace GameStage
{
    public class StgTutorial : StageBase
    {
        public override int GetStageID() { return (int)Stage.eSTAGELIST.Tutorial; }
        /// <summary>
        /// Advances the main progress counter by one step each time a scene change is prepared for
        /// this stage.
        /// </summary>
        public override void OnPrepareSceneChange() { Debug.Log(string.Format("{0}.OnPrepareSceneChange", GetType().Name)); Progress.StepUpMain(1); }

        public override void OnEnter()
        {
            Debug.Log(string.Format("{0}.OnEnter", GetType().Name));

            StartTaskSerial(CommonTasks.LoadEmptyScene());
            StartTaskSerial(CommonTasks.Initializing(3f));
            StartTaskSerial(CommonTasks.MemoryCleaning(true, true));
			// Called directly rather than queued with StartTaskSerial.
			CommonTasks.LoadLoadingPage();

			NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle, null, null);

            // The tutorial always uses scenario 0, battle map 10000 and floor 1; the map-info
            // lookup below, BattleInit and both map-area lookups read these values back from
            // SpawnManager.
            SpawnManager.Instance.CurrentScenarioID = 0;
            SpawnManager.Instance.CurrentBattleMapID = 10000;
            SpawnManager.Instance.CurrentFloorUnique = 1;

            NrTableBattle_Map_Info rInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID);
            // The bundle path joins the map's bundle path, the platform suffix and ".assetbundle",
            // so a path "A" and a suffix "B" give "AB.assetbundle".
            string path = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", rInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());

            StartTaskSerial(CommonTasks.LoadLevelSubScene(path, TsBundle.Option.IndependentFromStageStackName));

            StartTaskSerial(_CreateUIScript());
			
			// Set directly in OnEnter, not inside a queued task.
			User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_TUTORIAL;

            StartTaskSerial(_InitSetting());
            StartTaskSerial(PostLoadProc());

            StartTaskSerial(_LoadNPC());
            StartTaskSerial(_WaitNPC());
            StartTaskSerial(_StartBattle());
            StartTaskSerial(_EventTriggerStart());
        }

        public override void OnExit()
        {
            Debug.Log(string.Format("{0}.OnExit", GetType().Name));

            // The timer, MonoEPU and touch input are shut down first; bullets, effects and actors
            // are removed only after that.
            BattleTimer.Instance.Stop();
            MonoEPU.Instance.Save();
            MonoEPU.Instance.Pause();
            MonoEPU.Instance.ChangeMode(Mode.Default);
            InputTouch.Instance.SetInput(null);

            // Detaching the listener keeps it alive when the objects it may be parented to are
            // destroyed; a missing listener is only logged.
            if (TsAudioManager.Instance.CurrentAudioListener == null)
            {
                Debug.LogError("TsAudioManager.Instance.CurrentAudioListener == null");
            }
            else if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
            }

            UIFormManager.Instance.CloseUIForm<UIMovie>("Battle_Movie");

            EventManager.Instance.ActiveUpdate = false;

            BulletManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();
            ActorManager.Instance.RemoveAll();

            // The NAMES form is fetched through OpenUIForm so its entries can be deactivated; a
            // null result is skipped.
            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiNames != null)
            {
                uiNames.DeActiveAll();
            }

            User.Instance.Attendance = false;

            // These three objects are created by _CreateUIScript and PostLoadProc, so they are
            // destroyed through their Instance properties.
            GameObject.Destroy(UIBattle.Instance.gameObject);
            GameObject.Destroy(GroupCenter.Instance.gameObject);
            GameObject.Destroy(Battle.Instance.gameObject);
        }

        protected override void OnUpdateAfterStagePrework()
        {
            // Runs the battle skill update on each stage update once the stage prework is done.
            CBattleManager.Instance.SkillUpdate();
        }

        IEnumerator _InitSetting()
        {
            // Reserves one loading unit before the first yield; the IncreaseProgress(1.0f) at the
            // end fills it.
            Progress.AddLoadingQuotas(1);
            yield return true;

            NrTSingleton<QualityManager>.Instance.SceneQuality();

            // In the editor only, shader settings are applied again to the "@map" object, and for
            // a raid tutorial the skybox shader is replaced by whatever Shader.Find returns for
            // the same name.
            if (TsPlatform.IsEditor)
            {
                GameObject goMap = GameObject.Find("@map");

                if (goMap != null)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goMap);
                }

                if (User.Instance.IsRaidTutorial())
                {
                    if (RenderSettings.skybox != null && RenderSettings.skybox.shader != null)
                    {
                        RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
                    }
                }
            }

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _CreateUIScript()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // UIBattle is created here and destroyed in OnExit; InputBattle is parented under the
            // InputTouch object.
            GameObject goUIBattle = new GameObject("UIBattle", typeof(UIBattle));
            GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
            goInputBattle.transform.parent = InputTouch.Instance.transform;

            // An existing listener is detached and its rotation reset. Otherwise FirstInit is
            // called and the listener is marked DontDestroyOnLoad so that later scene loads keep
            // it.
            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                TsAudioManager.Instance.CurrentAudioListener.transform.rotation = Quaternion.identity;
            }
            else
            {
                TsAudioManager.Instance.FirstInit();
                GameObject.DontDestroyOnLoad(TsAudioManager.Instance.CurrentAudioListener);
            }

            // The NAMES form is initialized here and its entries are deactivated again in OnExit.
            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiNames != null)
            {
                uiNames.Initialize();
            }
            
            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator PostLoadProc()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Battle and GroupCenter are created before BattleInit, which takes the scenario, map
            // and floor set in OnEnter plus the current difficulty level.
            GameObject goBattle = new GameObject("_Battle", typeof(Battle));
            GameObject goGroupCenter = new GameObject("GroupCenter", typeof(GroupCenter));

            Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID,
                      SpawnManager.Instance.CurrentFloorUnique , SpawnManager.Instance.CurrentBattleMapDifficultLevel,
                      false);

            //battle main camera set
            if (Camera.main != null)
            {
                // CameraBattle is added only once. Any CameraLobby on the main camera is then
                // destroyed, so only the battle camera component remains.
                if (CameraBattle.Instance == null)
                {
                    Camera.main.gameObject.AddComponent<CameraBattle>();
                    MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);

                    CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();

                    if (camLobby != null)
                    {
                        GameObject.Destroy(camLobby);
                    }
                }

                NrTableBattle_Map_Area rData = NrTSingleton<TableBattle_Map_Area>.Instance.Get(0, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);

                // With no map area for this map and floor, the coroutine ends here: the nav grid
                // switch, the camera setup, SetAutoCameraMoveUse and the progress increase are all
                // skipped.
                if (rData == null)
                {
                    Debug.LogError(string.Format("StgTutorial - mapArea is null {0}, {1}", SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique));
                    yield break;
                }

                Core.NavMeshPlus.NavGridMain.SwitchContext(rData.cid);

                // The first Camera_Rotation entry holds Euler angles; for example (30, 0, 0) turns
                // the forward vector into about (0, -0.5, 0.866), which tilts the camera 30
                // degrees down.
                Vector3 v3Forward = Vector3.Normalize(Quaternion.Euler(rData.Camera_Rotation[0]) * Vector3.forward);
                Camera.main.transform.forward = v3Forward;

                Camera.main.fieldOfView = rData.CameraFov;

                // An existing CameraShake is reused and one is added only if it is missing, so
                // ShakeInit always has a component to act on.
                CameraShake cs = Camera.main.gameObject.GetComponent<CameraShake>();

                if (cs == null)
                {
                    cs = Camera.main.gameObject.AddComponent<CameraShake>();
                }

                cs.ShakeInit();


                //강제로 Load를 위해 강제로 카메라 백그라운드 변경
                Camera.main.backgroundColor = Color.black;
            }

            CameraBattle.Instance.SetAutoCameraMoveUse(true);
            UIBattle.Instance.SetUseOption(false);

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _LoadNPC()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            Progress.IncreaseProgress(1.0f);
        }
        IEnumerator _WaitNPC()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _CreatePlayer()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Spawn position comes from the map area's Entry_1 converted to a world position by
            // the nav grid.
            NrTableBattle_Map_Area rMapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(0, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);
            Vector3 v3Pos = Core.NavMeshPlus.NavGridMain.GetWorldPosition(rMapArea.Entry_1);

            // 캐릭터 생성
            cl_BATTLESTATE_HERO BattleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle);

            // Hero slots 0 and 1 of the single-battle state are spawned. A missing hero in a slot
            // is skipped.
            Teldetec.COMMON.clHeroInfo Data = User.Instance.HerosInvetory.GetHeroInfoByID(BattleStateHero.i64HeroID[0]);

            if (Data != null)
            {
                long i64Unique = Battle.Instance.NewCharactersUnique();
                // The first hero is placed at the entry position and becomes the focused
                // character.
                ActorCreateAgent.CreatePlayerDefense(0, i64Unique, Data.Kind, 0, 25, v3Pos, 1);
                User.Instance.FocusUnique = i64Unique;
            }

            Data = User.Instance.HerosInvetory.GetHeroInfoByID(BattleStateHero.i64HeroID[1]);

            if (Data != null)
            {
                long i64Unique = Battle.Instance.NewCharactersUnique();
                // The second hero is created at Vector3.zero with slot index 1.
                ActorCreateAgent.CreatePlayerDefense(1, i64Unique, Data.Kind, 0, 25, Vector3.zero, 1);
            }

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _WaitCharLoad()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Waits for each ally actor in turn, yielding one frame while its FinishLoad is false.
            List<Actor> myList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);

            if (myList != null)
            {
                int count = myList.Count;
                for (int i = 0; i < count; ++i)
                {
                    while (myList[i].FinishLoad == false) yield return true;
                }
            }

            Progress.IncreaseProgress(1.0f);

            // Selection and camera focus run only after every ally has loaded and progress has
            // been added.
            GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
            CameraBattle.Instance.SetAutoCameraMoveUse(true);
            CameraBattle.Instance.SingleAutoCameraMove(User.Instance.FocusUnique);
        }

        IEnumerator LoadQuest()
        {
            yield return true;
        }

        IEnumerator _EventTriggerStart()
        {
            yield return true;


            // If the loading page is visible, this waits only one extra frame, not until the page
            // is hidden.
            if (UIFormManager.Instance.GetUIForm<UILoadingPage>("Loading_Renewal", "UI Root (2D)", TsLoadRequest.LoadType.None).Visible)
            {
                yield return true;
            }

            // Event data, the event camera and the tutorial events are set up before the event
            // kind from the user's trigger is applied. Attendance is set here and reset in OnExit.
            EventManager.Instance.LoadEventInfo();
            EventManager.Instance.InitEventCamera();
            EventManager.Instance.SetTutorialEvent();// - 튜토리얼 이벤트 설정
            
            EventManager.Instance.SetEventKIND(User.Instance.m_EventTrigger);
            User.Instance.Attendance = true;

            // Updates are switched off before Event_StageIn is verified; OnExit also sets
            // ActiveUpdate to false.
            EventManager.Instance.ActiveUpdate = false;
            EventManager.Instance.EventVerify(typeof(Event_StageIn));
        }

        IEnumerator _StartBattle()
        {
            yield return true;

            // The Battle_Movie form opened here is closed by name in OnExit. A null form is only
            // logged.
            UIMovie movie = UIFormManager.Instance.OpenUIForm<UIMovie>("Battle_Movie", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (movie == null)
            {
                UnityEngine.Debug.LogError("UIMovie is null");
            }
        }

        IEnumerator _CheckOpenMenu()
        {
            yield return true;
            // 전투액션 버튼 사용안함
            UIBattle.Instance.SetUseAutoBattle(false);
            // 반복스킬 버튼 사용안함
            UIBattle.Instance.SetUseAutoSkill(false);
            // 캐릭터 정보 사용안함 
            UICharacters _UICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
            // Calls SetActive_Tag(false, false) on the CHARACTERS form once the auto-battle and
            // auto-skill buttons are switched off.
            _UICharacters.SetActive_Tag(false, false);
        }
    }
}
