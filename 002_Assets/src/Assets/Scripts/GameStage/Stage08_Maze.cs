/*
 * Loads and runs one maze battle as a stage. OnEnter reads the current maze floor, copies its
 * battle scenario, map, floor and difficulty into SpawnManager, and queues a long chain of
 * coroutines with StartTaskSerial. Most of these coroutines reserve a loading quota with
 * Progress.AddLoadingQuotas(1) and close it with IncreaseProgress. Later tasks read state that
 * earlier ones set: _CreatePlayer waits on the model counter reset by _CreateModel, and it uses
 * the room index and navigation context set in PostLoadProc, so the queue order matters.
 * OnUpdateAfterStagePrework drives skills and battle time each frame, and OnExit tears down what
 * the tasks created.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetec.COMMON;
using Teldetec.Memory;
using MelreLix;
using TapjoyUnity;
using EPU;
using EPU.Plugins;
using foundation;
using InHouse.Framework;
using StageAid = InHouse.Framework.StageAid;
using InHouse.Framework.StageAid;
using Core;
using Core.NavMeshPlus;

namespace GameStage
{
    public class StgBattleMaze : StageBase
    {
        /// <summary>
        /// Bundle path of the battle map, built in OnEnter. It is reused as the key for the battle
        /// light probe so the probe matches the loaded map. It stays empty until OnEnter runs.
        /// </summary>
        private string _strMapPath = string.Empty;

        /// <summary>
        /// ĂŁâĂŹÂ¤ĂŹÂ§ĂŹâąĂŹâĄ ĂŹâĂśÂšâ(Ă­__ĂŹâĂŹâģĂŹâÂŹ). StageBase.SearchStageStackDoor() Â°Ëâ ĂŹËĂŹĆĂŹâĂŹÂ¤
        /// </summary>
        /// <returns></returns>
        public override int GetStageID()
        {
            // Fixed identifier for this stage. Any caller that matches stages by number must use
            // this same value.
            return 10;
        }

        /// <summary>
        /// ĂŹÂ¤ĂŹâÂŹĂŹâ ĂŹââÂ´ĂŹâ°ĂŹâÂ´ĂŹÂ¤. ĂŹÂ¤ĂŹâÂŹĂŹâ ÂŹÂłĂŹââÂŹâÂ¤ĂŹâÂľĂŹâĂŹâ ÂŹËĂŹÂ¤Â¨ĂŹâĂŹÂ¤ ĂŹâÂ´Ă­Ëâ°ĂŹÂ¤Ă­ËÂ©ĂŹÂ¤ĂŹâÂŹ ĂŹÂ¤âĂŹÂ°â¤ĂŹÂ¤ĂŹÂ¤Â¸ĂŹÂ¤Ă­ËÂ¨ Ă­Â¨ĂŹââ¤ĂŹËĂŹËĂŹÂ¤ĂŹÂ¤Ă­â¤ÂŹ.
        /// Ă­ËĂŹâ¤Â¤ĂŹÂ¤ĂŹÂ¤ Ă­Â¨ĂŹââ¤ĂŹËĂŹËĂŹÂ¤ĂŹÂ¤ ĂŹâ ĂŹâĂ­â FadeOut ĂŹâ ĂŹâÂ§ĂŹÂ¤ËĂ­ËÂ°Ă­ËÂ©ĂŹÂ¤ĂŹÂ¤ĂŹâ¤ ÂŹÂ¤ĂŹâÂŹĂŹâ ĂŹââÂ´ĂŹâ°ĂŹâÂ´ĂŹÂ¤.
        /// </summary>
        public override void OnPrepareSceneChange()
        {
            // ĂŹâĂŹâÂ˜ĂŹË´Ă­ËĂŹâ°Ă­Â¨Ă­Ëâ°ĂŹâ°ĂŹÂ¤ĂŹÂ¤ĂŹÂ¤ĂŹâĂŹâ 
            StageAid.Progress.StepUpMain(1);
            // Logged after StageAid.Progress.StepUpMain(1) has advanced the main progress by one
            // step; the log only records the runtime type name.
            Debug.Log(string.Format("{0}.OnPrepareSceneChange", this.GetType().Name));
        }

        /// <summary>
        /// ĂŹÂ¤ĂŹâÂŹĂŹâĂŹâ°ĂŹâ ĂŹâÂ§ĂŹÂ¤ËĂ­ËÂ°Ă­ËÂ©ĂŹÂ¤ĂŹÂ¤Ă­â¤ÂŹ. StageBase.OnStageEntered(object param) Â°Ëâ ĂŹËĂŹĆĂŹâĂŹÂ¤
        /// </summary>
        public override void OnEnter()
        {
            Debug.Log(string.Format("{0}.OnEnter ", this.GetType().Name));
            // Closes the lobby UI form before any loading task is queued, so the lobby form is
            // shut before the battle scene loads.
            UILobby.Instance.CloseUIForm();
            // When a battle is being reloaded, the initialization task and the loading page are
            // skipped here and below. _WaitMonster checks the same flag to skip its enemy wait.
            if (User.Instance.BattleReLaod.IsReLoad == false)
            {
                StartTaskSerial(CommonTasks.Initializing());
            }

            // The empty scene load and the memory cleaning are queued on every entry, including
            // reloads, so the previous scene is released before the map bundle loads.
            StartTaskSerial(CommonTasks.LoadEmptyScene());
            StartTaskSerial(CommonTasks.MemoryCleaning());
            if (User.Instance.BattleReLaod.IsReLoad == false)
            {
                CommonTasks.LoadLoadingPage();
            }

            NrAudioClipDownloaded.InitMainBGM();


            // Reads the user's current maze floor ID, gets that floor's battle index, then gets
            // the battle info for that index. The four values copied into SpawnManager are read
            // later by BattleInit, PostLoadProc, _CreatePlayer and _WaitCharLoad.
            NrTableMazeBattle_Info tMazeBattle_Info = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(User.Instance.GetMazeBattleInfo().i32FloorID);
            var tBattle_Info = foundation.NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(tMazeBattle_Info.i16BattleIndex);
            SpawnManager.Instance.CurrentScenarioID = tBattle_Info.ScenarioID;
            SpawnManager.Instance.CurrentBattleMapID = tBattle_Info.MapID;
            SpawnManager.Instance.CurrentFloorUnique = tBattle_Info.FloorID;
            SpawnManager.Instance.CurrentBattleMapDifficultLevel = tBattle_Info.Difficulty_level;

            // Local copies of the scenario and map just stored, used for the map-info lookup.
            int iScenarioID = SpawnManager.Instance.CurrentScenarioID;
            int iMapID = SpawnManager.Instance.CurrentBattleMapID;

            var tMapInfo = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(iScenarioID, iMapID);
            // The path is the table's bundle path, then the platform suffix, then ".assetbundle".
            // For example, with a bundle path of "bundle/map/m1" and a suffix of "_x", the result
            // is "bundle/map/m1_x.assetbundle".
            _strMapPath = StringBuilder.StringFormat("{0}{1}.assetbundle", tMapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
            // The map and the background character-view bundles are loaded with the same option
            // but opposite final flags.
            StartTaskSerial(CommonTasks.LoadLevelSubScene(_strMapPath, TsBundle.Option.IndependentFromStageStackName, false));

            string strBGViewPath = StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
            StartTaskSerial(CommonTasks.LoadLevelSubScene(strBGViewPath, TsBundle.Option.IndependentFromStageStackName, true));


            // Model loading is queued ahead of player creation; _CreatePlayer waits on the counter
            // this task resets.
            StartTaskSerial(_CreateModel());

            // ĂŹÂŹ Ă­ÂĂŹâÂ´ Ă­â ĂŹÂ¤Ă­ËÂ°ĂŹÂ¤ĂŹËĂŹÂ¤ĂŹÂ¤ ĂŹÂ¤ĂŹâÂĄĂŹâĂŹÂ¤
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View));
            // The battle probe is keyed to the same map path. _InitSetting later switches to it,
            // and OnExit removes it.
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, _strMapPath));

            // ĂŹÂ¤ĂŹâÂŹĂŹâ ĂŹâÂ¤ĂŹÂ¤
            StartTaskSerial(_InitSetting());

            // ĂŹâĂŹÂšÂ¤ ĂŹâĂłĂŹËĂŹâ°Ă­Ëâ°ĂŹâÂ¤ ĂŹâĂŹâÂąĂŹËĂŹËĂŹÂ¤ĂŹÂ¤
            StartTaskSerial(_CreateUIScript());

            // Ă­â ĂŹËĂŹÂ¤ĂŹÂ¤Ă­â ĂŹâÂ¤
            StartTaskSerial(_EventTriggerStart());

            // ĂŹÂ´ĂŹËĂŹÂŹĂŹÂ¤Ă­ĂŹË¤ ĂŹËÂ¤Ă­ÂĂŹËĂŹÂ¤
            StartTaskSerial(_LoadEventMap());

            // ĂŹÂĄĂŹÂ¤ĂŹâÂŹĂŹÂ¤
            StartTaskSerial(_StartEPU());
            // PostLoadProc must come before _CreatePlayer because it sets RandomMapIndex and
            // switches the navigation grid context that player placement relies on.
            StartTaskSerial(PostLoadProc());
            StartTaskSerial(_CreatePlayer());
            StartTaskSerial(_CreateEffect());
            StartTaskSerial(_ChangeBGM());

            // The wait tasks are queued after all creation tasks. As a result, loading finishes
            // only once the characters, enemies and effect pools report that they are ready.
            StartTaskSerial(_WaitCharLoad());

            StartTaskSerial(_WaitMonster());
            StartTaskSerial(_WaitEffect());

            // The wave, battle time and battle itself start only after everything above has
            // loaded; menu limits are applied after that.
            StartTaskSerial(_StartWave());

            StartTaskSerial(_CheckOpenMenu());

            ////////////////////////////////////////////////
            //ĂŹâĂŹâĂŹÂ¤Â˜ ĂŹÂ¨âĂŹÂ¨ĂŹâ Ă­ÂłÂ´ĂŹÂ¤. ĂŹÂ­ĂŹÂ­Â¦ ÂŹÂ´Ă­â ĂŹÂ¤Ă­ËÂ°ĂŹÂ¤ĂŹËĂŹÂ¤ĂŹÂ¤ ĂŹâĂłĂŹËĂŹâ°Ă­ËĂŹâ°Ă­ËÂłĂŹÂ¤ ĂŹâ¤ĂŹÂ¤Â§ĂŹÂ¤. ĂŹÂ°â¤Ă­Ëìşì ÂŹÂĄĂŹÂ¤ĂŹâÂŹĂŹÂ¤ĂŹËĂŹÂ¤ĂŹââ¤ĂŹÂ¤ ĂŹâÂĄĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Â¸ĂŹÂ¤ĂŹâ°ĂŹÂ¤Â¤ĂŹÂ¤Ă­ËÂ¨ĂŹÂ¤ĂŹâÂŹĂŹÂ¤ ĂŹâÂŹĂŹÂ¤Â´ĂŹâ 
            ////////////////////////////////////////////////
            StartTaskSerial(CommonTasks.FinishLoading());
        }

        /// <summary>
        /// ÂŹËÂŹÂłĂŹËĂŹâÂ°ĂŹâ¤ĂŹËĂŹÂ¤ĂŹââ¤ĂŹÂ¤Ă­â¤ÂŹ. StageBase.OnStageExited(object param) Â°Ëâ ĂŹËĂŹĆĂŹâĂŹÂ¤
        /// </summary>
        public override void OnExit()
        {
            // Stops the battle timer, then saves the EPU state before pausing it and returning it
            // to time mode.
            Debug.Log(string.Format("{0}.OnExit", this.GetType().Name));
            BattleTimer.Instance.Stop();
            MonoEPU.Instance.Save();
            MonoEPU.Instance.Pause();
            MonoEPU.Instance.ChangeMode(Mode.Time);
            // Destroys the three objects created in _CreateUIScript.
            UnityEngine.Object.Destroy(Battle.Instance.gameObject);
            UnityEngine.Object.Destroy(UIBattle.Instance.gameObject);
            UnityEngine.Object.Destroy(GroupCenter.Instance.gameObject);
            GridGroup.Instance.DeleteChildren();
            // Re-enables touch input and clears its handler, which the battle had taken over
            // through InputBattle.
            InputTouch.Instance.SetEnable(true);
            InputTouch.Instance.SetInput(null);
            foundation.NrTSingleton<PROTOCOL.Net_GameCheck>.Instance.StopBattleOutTime();
            // Restores the static enemy counters. With EnemyMAX back at int.MaxValue, a later wait
            // like the one in _WaitMonster cannot finish until loading code sets EnemyMAX again.
            ActorCreateAgent.LoadEnemyCount = 0;
            ActorCreateAgent.EnemyMAX = int.MaxValue;
            ActorCreateAgent.PreLoadEnemy = false;
            // Re-initializes the effect pools that _CreateEffect filled.
            EffectManager.Instance.InitEffectPool();

            // Ă­Â¨ĂŹâÂŹĂŹÂ° UIĂŹâ ÂŹÂ¨Ă­â¤ĂŹâl(ViewUI.cs ĂŹâ ĂŹË´Ă­Ë ĂŹËĂŹâÂ°ĂŹÂ¤ĂŹÂ¤)
            foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

            // Removes the battle light probe loaded in OnEnter.
            LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

            // Ă­Ë¤ĂŹËĂŹâ°Ă­Ëâ°ĂŹâ°ĂŹÂ¤ĂŹÂ¤ĂŹÂ¤ ĂŹââÂ ĂŹâÂ¨ĂŹÂĄÂĂŹât
            TutorialManager.Instance.CloseTutorialPanel();

            // Stops the event updates that _EventTriggerStart turned on.
            EventManager.Instance.ActiveUpdate = false;

            // Clears any battle reload record so that a later entry starts as a normal battle.
            User.Instance.BattleReLaod.Remove();

            User.Instance.SaveUserItem.InitValue();
            // Removes all actors, bullets and effects, then clears the quality environment.
            ActorManager.Instance.RemoveAll();
            BulletManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();
            foundation.NrTSingleton<QualityManager>.Instance.ClearEnvironment();

            // ĂŹâĂŹÂ¤ĂŹÂ¤ĂŹÂ¤ĂŹËĂŹÂ¤Ă­Ëìť Ă­ËÂŹĂŹÂ¤ĂŹÂ¤Ă­Ë
            var names = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
            // OpenUIForm is used here only to get the NAMES form initialized in _CreateUIScript;
            // its entries are deactivated when the form is found.
            if (names != null)
            {
                names.DeActiveAll();
            }


            // Ends the performance check started in _LoadEventMap, if a checker exists.
            if (PerformanceChecker._check != null)
            {
                PerformanceChecker._check.PerformanceCheckEnd();
            }
        }

        protected override void OnUpdateAfterStagePrework()
        {
            // Runs every frame after the stage prework. Skills update first; the battle time check
            // runs only while a Battle instance exists, which is not the case before
            // _CreateUIScript creates it.
            CBattleManager.Instance.SkillUpdate();
            if (Battle.Instance != null)
            {
                Battle.Instance.CheckDelBattleTime();
            }
        }

        private IEnumerator _InitSetting()
        {
            // ĂŹâĂŹÂ¤â ÂŹĆÂ¡ Ă­â ĂŹÂ¤Ă­ËÂ°ĂŹâĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Ă­â ĂŹÂ¤Ă­ĂŹË Ă­âĂŹÂ¤ĂŹÂ°â¤ĂŹÂ¤ĂŹÂ¤ĂŹâĂŹâ 
            Progress.AddLoadingQuotas(1);

            // EffectManagerĂŹâ Ă­ÂĂŹâÂ´ ĂŹâĂŹâÂąĂŹâÂ¤ ĂŹâÂĄĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Ă­ËÂ°ĂŹÂ¤ Ă­â ĂŹÂ¤Ă­ĂŹË Ă­ËÂ¨Ă­â¤ĂŹâĂĽĂŹÂ¤Ă­â ĂŹÂ¤
            EffectManager.Instance.isLodingEnd = false;
            // Yields once after reserving the quota and clearing isLodingEnd. isLodingEnd stays
            // false until _CreateEffect has requested all of its pools.
            yield return true;

            // The reload record is cleared here, after OnEnter has already used IsReLoad to choose
            // its tasks. _WaitMonster reads IsReLoad again after this call.
            User.Instance.BattleReLaod.Remove();


            // Ă­â ĂŹÂ¤Ă­â¤ĂŹâÂ¤ ĂŹËÂŹĂ­â¤
            
            foundation.NrTSingleton<QualityManager>.Instance.SceneQuality();

            // ĂŹÂłâĂŹÂŹĂ­â¤Ă­ÂĂŹâÂł ĂŹâ ĂŹÂ¤ĂŹËĂŹÂ¤ĂŹâÂ˛
            ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();
            
            // QualityManager.Low ĂŹÂ¸ĂŹË ĂŹâ Ă­ÂĂŹâÂ´ Ă­ËÂą ĂŹÂ¤Ă­â ĂŹÂ¤ĂŹÂ¤ĂŹÂ¸ĂŹâ°ĂŹÂ¤Â Low QualityĂŹâ ĂŹÂ¤Ă­ĂŹâĂŹÂ¨ _LowQualityCam ĂŹâĂ­â¤Ă­ËĂŹÂ¤Ă­â¤ÂŹ
            if (foundation.NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
            {
                // If the low-quality camera object exists, its ImageEffect component is destroyed
                // when present; both null checks guard this.
                var imageEffect = foundation.NrTSingleton<QualityManager>.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();
                if (imageEffect != null)
                {
                    UnityEngine.Object.Destroy(imageEffect);
                }
            }
            // Shader settings for the three named renderers are applied only when running in the
            // editor.
            if (TsPlatform.IsEditor)
            {
                /// <summary>
                /// Ă­ËÂ¨Ă­â¤Ă­ĂŹË¤Ă­ËÂ©Ă­â¤ĂŹâ ĂŹâĂłĂŹËĂŹâ°ĂŹÂ¤Ă­⤠ÂŹâĂŹâÂ¤ Ă­ˇŮâÎ­í ĂŹÂ¨â ŃÍ­.
                /// </summary>
                ShaderUtility.SetShaderSettingAtRenderer("Battle");
                ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
                ShaderUtility.SetShaderSettingAtRenderer("@map_char");
            }



            // Hides the lobby shadow and refreshes the battle shadow, so that only the battle
            // environment shadow is shown.
            foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
            foundation.NrTSingleton<QualityManager>.Instance.RefreshEnvironmentShadow(QualityManager.eShadow.BATTLE);

            // ĂŹââÂ ĂŹâÂ˛ Ă­ËâĂŹâ°ĂŹÂ¤Ă­Ë¤ ĂŹâĂ­ÂĂŹâ°ĂŹÂ¤ ĂŹÂ¤ĂŹâÂŹĂŹÂ¤ Ă­ËÂ¨Ă­â¤Â°ĂŹâ 
            LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

            // Closes the lobby achievement form in case it is still open.
            UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

            // ÂŹÂ¤ĂŹÂ¤â ÂŹĆÂ¡ Ă­â ĂŹÂ¤Ă­ËÂ°ĂŹâĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Ă­â ĂŹÂ¤Ă­ĂŹË Ă­âĂŹÂ¤ĂŹÂ°â¤
            ActorCreateAgent.LoadEnemyCount = 0;
            // The enemy load counter is zeroed before enemies start loading; _WaitMonster compares
            // it against EnemyMAX.
            StageAid.Progress.IncreaseProgress();
        }

        private IEnumerator _CreateUIScript()
        {

            // ĂŹâĂŹâÂ¤â ÂŹĆÂ¡ Ă­â ĂŹÂ¤Ă­ËÂ°ĂŹâĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Ă­â ĂŹÂ¤Ă­ĂŹË Ă­âĂŹÂ¤ĂŹÂ°â¤ĂŹÂ¤ĂŹÂ¤ĂŹâĂŹâ 
            Progress.AddLoadingQuotas(1);

            // Yields once before building the battle objects.
            yield return true;

            // Marks the room as a maze battle before Battle is initialized.
            User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_MAZE;

            // These objects carry the Battle, UIBattle and GroupCenter components. BattleInit is
            // called through Battle.Instance in the same frame the object is created.
            new GameObject("_Battle", typeof(Battle));
            new GameObject("UIBattle", typeof(UIBattle));
            new GameObject("GroupCenter", typeof(GroupCenter));
            // Passes the SpawnManager values set in OnEnter, with false as the final flag.
            Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, false);

            // Resets the logged auto-battle type to none for this maze run.
            User.Instance.LogbIsAutoBattle_Maze = BATTLE_AUTOTYPE.eAUTONONE;

            // InputBattle is parented under InputTouch, so OnExit's GridGroup and InputTouch
            // cleanup does not cover it directly.
            var goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
            goInputBattle.transform.parent = InputTouch.Instance.transform;
            // Waits frame by frame until UIBattle.Instance converts to true, that is, until it
            // exists and has not been destroyed.
            while (!UIBattle.Instance)
            {
                yield return true;
            }

            // Clears the finished flag so that the new battle starts as unfinished.
            UIBattle.Instance.IsBattleFinish = false;

            // The NAMES form is initialized when found; OnExit deactivates all its entries.
            var names = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (names != null)
            {
                names.Initialize();
            }

            UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");

            // The boss HP bar starts hidden.
            var tempUIBattleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (tempUIBattleMain != null)
            {
                tempUIBattleMain.HideBossHP();
            }

            UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
            UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");

            // Closes this task's loading quota.
            StageAid.Progress.IncreaseProgress();
        }

        private IEnumerator _StartEPU()
        {
            yield return true;
            // Puts the EPU in time mode and resumes it; OnExit pauses it and sets the same mode
            // again. The battle timer is cleared before it starts playing.
            MonoEPU.Instance.ChangeMode(Mode.Time);
            MonoEPU.Instance.Resume();
            BattleTimer.Instance.Clear();
            BattleTimer.Instance.Play();
        }

        private IEnumerator PostLoadProc()
        {
            // ĂŹâĂŹâĂŹÂ¤Â˜ ÂŹÂ¨âĂŹÂ¨
            Progress.AddLoadingQuotas(1);

            yield return true;
            // Zone and room are both fixed to 1 here. RandomMapIndex is read again by
            // _CreatePlayer and _WaitCharLoad for the same map-area row.
            User.Instance.ZoneIndex = 1;
            User.Instance.RandomMapIndex = 1;
            // Sets up the wave system with false; _StartWave starts it later.
            Battle.Instance.InitWaveSystem(false);
            int iRoomIdx = User.Instance.RandomMapIndex;

            // Looks up the map area by scenario, map and room. Its cid selects the navigation grid
            // context that _CreatePlayer later uses through NavGridMain.GetWorldPosition.
            var tMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, iRoomIdx);
            Core.NavMeshPlus.NavGridMain.SwitchContext(tMapArea.cid);

            // Camera setup runs only when a main camera exists.
            if (Camera.main != null)
            {
                // The battle camera components are added only once. If a CameraBattle already
                // exists, it is reused and only the settings below are reapplied.
                if (CameraBattle.Instance == null)
                {
                    Camera.main.gameObject.AddComponent<CameraBattle>();
                    Camera.main.gameObject.AddComponent<TsFadeRayCaster>();
                    MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);
                    // Integer division turns the room index into a limit-area index. Room 1 gives
                    // (1-1)/2 = 0, room 3 gives 1, and room 4 also gives 1.
                    CameraBattle.Instance.ChangeLimitArea((iRoomIdx - 1) / 2);

                    // Removes the lobby camera component so it does not run alongside
                    // CameraBattle.
                    var camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
                    if (camLobby != null)
                    {
                        UnityEngine.Object.Destroy(camLobby);
                    }
                }


                // Treats the first Camera_Rotation entry as Euler angles and rotates +Z by them.
                // For example, (0, 90, 0) gives a forward vector of (1, 0, 0).
                Vector3 v3Forward = (Quaternion.Euler(tMapArea.Camera_Rotation[0]) * Vector3.forward).normalized;
                Camera.main.transform.forward = v3Forward;

                // Applies the table field of view, turns on automatic camera movement and resets
                // the shake state.
                Camera.main.fieldOfView = tMapArea.CameraFov;
                CameraBattle.Instance.SetAutoCameraMoveUse(true);
                CameraBattle.Instance.GetCameraShake.ShakeInit();

                // Fills the camera background with black.
                Camera.main.backgroundColor = Color.black;

            }

            // ĂŹČĂŹâĂŹËĂŹâ°Ă­ËĂŹâĂŹÂ¤ Ă­âĂŹâ°Ă­ËÂłĂŹÂ¤ ĂŹâÂ¤
            clBATTLEROOM_USER_USE_ITEM clUseItem = new clBATTLEROOM_USER_USE_ITEM();
            // The skill manager is initialized before item skills are created.
            User.Instance.m_UserSkillManager.Init();

            // At most three normal-inventory items become item skills, in slots 0 to 2. An item
            // qualifies when its unique is positive, its item info exists and it has a positive
            // battle skill unique. For example, with the items empty, A(skill), B(no skill),
            // C(skill), D(skill), E(skill), the slots go A→0, C→1, D→2; E is skipped because the
            // count has reached 3.
            ITEM[] _Item_Normal = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_NORMAL);
            ITEM_INFO _ItemInfo = null;
            int i32Count = 0;
            for (int i = 0; i < _Item_Normal.Length; i++)
            {
                if (i32Count >= 3)
                    continue;
                if (_Item_Normal[i].i32ItemUnique <= 0)
                    continue;

                _ItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item_Normal[i].i32ItemUnique);
                if (_ItemInfo == null)
                    continue;

                if (_ItemInfo.i32BattleSkillUnique <= 0)
                    continue;

                clUseItem.Init();

                // Creates the item's skill in slot i32Count, passing 1 as the first argument. The
                // skill index is then looked up by the item's unique.
                User.Instance.m_UserSkillManager.CreateItemSkill(1, _Item_Normal[i], i32Count);
                clUseItem.Item.AddItem(_Item_Normal[i]);
                clUseItem.skillIndex = User.Instance.m_UserSkillManager.GetSkillIndexByUnique(_Item_Normal[i].i32ItemUnique);
                clUseItem.i64ItemUseCount = 0;
                clUseItem.bSendDB = false;

                // UserUseItem is indexed by the same slot number as the skill.
                User.Instance.UserUseItem[i32Count].Add(clUseItem);

                i32Count++;
            }

            Progress.IncreaseProgress();
        }

        private IEnumerator _WaitMonster()
        {
            // ĂŹËĂŹÂ¤ÂŹĆÂ¡ ĂŹÂ¤Ă­ËÂ°ĂŹâĂĽĂŹÂ¤ĂŹ:d ĂŹÂ¤ĂŹÂ°â¤ĂŹÂ¤ĂŹÂ¤
            Progress.AddLoadingQuotas(1);

            yield return true;

            // On a normal entry, the wait ends only when LoadEnemyCount equals EnemyMAX. On a
            // reload the wait is skipped.
            if (User.Instance.BattleReLaod.IsReLoad == false)
            {
                while (ActorCreateAgent.LoadEnemyCount != ActorCreateAgent.EnemyMAX)
                {
                    yield return true;
                }
            }

            Progress.IncreaseProgress();
        }

        private IEnumerator _CreateEffect()
        {

            // ĂŹÂŹÂ¤ĂŹËĂŹÂ¤Ă­ĂŹË¤ ĂŹÂ¤Ă­ËÂ°ĂŹâĂŹÂ¤ ĂŹÂ¤ĂŹÂ°â¤
            Progress.AddLoadingQuotas(1);

            yield return true;
            // Every pool's base data is placed at (10000, 10000, 10000), away from the play area.
            // Pool sizes are 5 for the first two effects, 3 for the next three, and 1 for each of
            // the four cast-tag effects.
            SFXEffect.BaseData baseData = null;

            /// <summary>
            /// Ă­âĂŹâÂ¤Ă­ĂŹż ĂŹÂ Ă­ËĂŹÂ¤Ă­ĂŹË¤. (ÂŹĆÂ¡)
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_DEFAULT_RED");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_RED", 5, true);

            /// <summary>
            /// ĂŹÂ¤Ă­ÂĂŹÂ¤ĂŹÂ¸ĂŹÂ¤Ă­ĂŹż  Ă­âĂŹâÂ¤Ă­ĂŹż Ă­ËĂŹÂ¤Ă­ĂŹË¤
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "ETC_FX_MONSTER_EMERGE");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_FX_MONSTER_EMERGE", 5, true);

            /// <summary>
            /// Ă­â¤ĂŹËĂŹËĂŹÂ¤Ă­ĂŹż Ă­âĂŹâÂ¤Ă­ĂŹż Ă­ËĂŹÂ¤Ă­ĂŹË¤
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_HIT_BLOOD_CRITICAL");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_BLOOD_CRITICAL", 3, true);

            /// <summary>
            /// ĂŹÂ¤Ă­ÂĂŹÂ¤ĂŹÂ Ă­ËĂŹÂ¤Ă­ĂŹË¤. (ĂŹâÂźĂŹÂ­Ăb¤ĂŹÂ­âÂšĂŹÂ­ĂŹâ¤ /¤ĂŹÂ­ĂŹâĂŹâ Æđâ°ĂŹÂ­ĂŹâĂŹÂ­âÂŹĂŹâÂˇĂŹÂ­Â§ ĂŹÂ¤ĂŹÂ°ĂŹâÂ He_Add1)
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "ETC_ITEM_COIN");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_ITEM_COIN", 3, true);

            /// <summary>
            /// ĂŹË¤ĂŹÂ°ĂŹÂ¤ĂŹ:ĂŹÂ¤  Ă­âĂŹâÂ¤Ă­ĂŹż Ă­ËĂŹÂ¤Ă­ĂŹË¤
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_AVOID_COMMON01");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_AVOID_COMMON01", 3, true);

            /// <summary>
            /// ĂŹÂŹ Ă­â¤Ă­¸ ĂŹÂ¸ĂŹÂ¸
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_CAST_TAG_STAFF");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_STAFF", 1, true);

            /// <summary>
            /// ĂŹÂ˘Ă­Ëâ¤Ă­ĂŹË ĂŹÂ¸ĂŹÂ¸
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_CAST_TAG_SPEAR");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_SPEAR", 1, true);

            /// <summary>
            /// Ă­Ëâ¤Ă­ĂŹËÂ¤Ă­â ÂŹÂ¸ĂŹÂ¸
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_CAST_TAG_SWORD");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_SWORD", 1, true);

            /// <summary>
            /// ĂŹË¤Ă­Ëĺšë¨ Ă­ËĂŹÂ¸ĂŹÂ¸
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_CAST_TAG_ARROW");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_ARROW", 1, true);

            /// <summary>
            /// ĂŹż Ă­ËĂŹÂ¸ĂŹÂ¸
            /// </summary>
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000.0f, 10000.0f, 10000.0f), "FX_CAST_TAG_AXE");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_AXE", 1, true);

            Progress.IncreaseProgress();
            // isLodingEnd is set only after every pool has been requested and the quota has been
            // closed.
            EffectManager.Instance.isLodingEnd = true;
        }

        private IEnumerator _WaitEffect()
        {
            // ÂŹÂŹ¨Ă­ĂŹż ĂŹÂ¤Ă­ËÂ°ĂŹâĂŹÂ¤ĂŹÂ¤ĂŹÂ¤Ă­â
            Progress.AddLoadingQuotas(1);

            // Unlike the other tasks, this one checks before its first yield. It then polls once
            // per frame until the effect manager reports that its pool work has finished.
            while (!EffectManager.Instance.IsEffectPoolWorkingEnd())
            {
                yield return null;
            }

            Progress.IncreaseProgress();
        }

        private IEnumerator _CreateModel()
        {
            // ÂšĆÂ¡Ă­ĂŹ¨ _CreatePlayer ĂŹÂąĂŹÂ¤ĂŹËĂŹâÂ˘ĂŹÂąĂŹÂ¤ĂŹËĂŹâÂ˘ ĂŹÂğÂ´Â°ĂŹÂ¤Ă­ËÂ¨ Ă­â  2ĂŹâÂąĂŹÂ¤ ÂšĆÂ¡Ă­ĂŹ¨ new(Ă­. UTbattle.Ă­âĂŹÂ¤ĂŹÂ¤ Ă­âĂŹâ ĂŹâÂ¤ĂŹâ ĂŹË¤)
            yield return true;

            // Resets the model load counter before requesting models; _CreatePlayer waits while
            // this counter is above zero.
            ActorInstanceCreator.iLoadModelCount = 0;
            cl_BATTLESTATE_HERO tBattleHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_MazeBattle);

            // Slots 1 to 4 map to hero ID indices 0 to 3. A slot with an ID of zero or less is
            // skipped.
            for (byte bySlot = 1; bySlot <= 4; ++bySlot)
            {
                Int64 i64HeroID = tBattleHero.i64HeroID[bySlot - 1];

                if (i64HeroID <= 0)
                {
                    continue;
                }

                clHeroInfo HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);
                if (HeroInfo != null)
                {
                    ActorCreateAgent.CreateModel(HeroInfo.Kind);
                }
                else
                {
                    // A hero ID with no hero info is logged with its slot, and no model is
                    // requested for it.
                    Debug.LogError(StringBuilder.StringFormat("_CreateModel StgBattleMaze heroinfo ==null:{0} :{1}", i64HeroID, bySlot));
                }
            }

            yield return null;
        }

        #region ĂŹÂĄĂŹÂ¤ĂŹâÂŹĂŹâ ĂŹÂğÂ´Â°

        private IEnumerator _CreatePlayer()
        {
            // ĂŹÂĄĂŹÂ¤ĂŹâÂŹĂŹï§¾ ĂŹÂğÂ´Â°ĂŹË¤Ă­ËÂ¨Ă­â¤ 
            Progress.AddLoadingQuotas(1);

            // After this yield, the task waits frame by frame until every model requested by
            // _CreateModel has loaded and the counter has returned to 0.
            yield return true;

            // ÂŹÂŹÂ¨ÂŹâÂ¨ĂŹÂ¤ ÂŹâĂŹÂ¨
            while (ActorInstanceCreator.iLoadModelCount > 0)
            {
                yield return true;
            }

            // Enemy preloading and the entry array are set up before any entry position is
            // computed below.
            Battle.Instance.PreLoadEnemy(false);

            Battle.Instance.InitEntryArry();

            cl_BATTLESTATE_HERO tBattleHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_MazeBattle);
            // Uses the same map-area row as PostLoadProc, because RandomMapIndex is still 1.
            var tMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

            for (byte bySlot = 1; bySlot <= 4; ++bySlot)
            {
                Int64 i64HeroID = tBattleHero.i64HeroID[bySlot - 1];

                if (i64HeroID <= 0)
                {
                    continue;
                }

                var HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);
                if (HeroInfo == null)
                {
                    continue;
                }

                // Uses the hero's equipped items when equipment data exists; otherwise nine
                // freshly initialized empty items.
                var itemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(HeroInfo.i64HeroID);
                ITEM[] tItems;
                if (itemData != null)
                {
                    tItems = itemData.EQUIPITEM;
                }
                else
                {
                    tItems = new ITEM[9];

                    for (int i = 0; i < tItems.Length; i++)
                    {
                        tItems[i] = new ITEM();
                        tItems[i].Init();
                    }
                }

                // Each created character gets a new unique from Battle.
                Int64 i64CharUnique = Battle.Instance.NewCharactersUnique();
                bool isFighting = false;
                Vector3 v3StartPos;
                // Placement by slot: slot 1 stands at the world position of Entry_1 and fights.
                // Slot 2 is placed at (500, 500, 500) and does not fight. Slots 3 and 4 take entry
                // positions from GetEntryPosition and fight, and each first adds an AI dummy team.
                // DummyTeamUnique is read in the CreatePlayer call after that addition.
                if (bySlot == 2)
                {
                    isFighting = false;
                    v3StartPos = Vector3.one * 500;
                }
                else if (bySlot == 1)
                {
                    v3StartPos = Core.NavMeshPlus.NavGridMain.GetWorldPosition(tMapArea.Entry_1);
                    isFighting = true;
                }
                else
                {
                    v3StartPos = Battle.Instance.GetEntryPosition(tMapArea.Entry_1, bySlot);
                    isFighting = true;
                    if (bySlot > 2)
                    {
                        Battle.Instance.AddAIDummyTeam();
                    }
                }


                // Level, grade, rarity, equipment and ally type come from the hero and the user;
                // the other numeric arguments are passed as zero.
                ActorCreateAgent.CreatePlayer(bySlot, i64CharUnique, HeroInfo.Kind, User.Instance.UserID, User.Instance.Name, 0.0f, 0.0f, true,
                    HeroInfo.GetLevel(), v3StartPos, Battle.Instance.DummyTeamUnique, HeroInfo.GetGrade(), HeroInfo.byRarity, isFighting, tItems, 0, 0, 0, User.Instance.MyAllyType, null);
            }

            Progress.IncreaseProgress();
        }

        private IEnumerator _WaitCharLoad()
        {
            // ĂŹË¤Ă­Ëĺšë¨ĂŹâĂŹËĂŹâ˝ ÂľĆÂ¡
            Progress.AddLoadingQuotas(1);

            yield return true;

            // Waits until every actor of the user's ally type has finished loading.
            while (!ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType))
                yield return true;

            var tMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
            // Rotates the allies by the map area's Camera_View. If the row is missing, an error
            // naming the map and room is logged instead.
            if (tMapArea != null) ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, tMapArea.Camera_View);
            else Debug.LogError("mapArea == null MapID:" + SpawnManager.Instance.CurrentBattleMapID + " RandomMapIndex : " + User.Instance.RandomMapIndex);

            // ĂŹâĂŹ ĂŹâÂĄĂŹÂ¤ĂŹÂ¤ ÂšĆÂ¡
            GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
            // After the group selects the focus character, that actor's fade-target behaviour is
            // enabled when the actor is found.
            Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            if (focusActor != null)
            {
                focusActor.EnableFadeTarget(true);
            }

            // ĂŹËĂŹâ˘ĂŹÂ¤ ĂŹâÂŹĂŹÂ¤Â´ĂŹâ 
            ActorManager.Instance.GetUICharacters.SetLeaderInfo();

            // Sets the leader info and the ally directions on the characters UI.
            ActorManager.Instance.GetUICharacters.SetAllyDirection();

            Progress.IncreaseProgress();
        }
        #endregion

        private IEnumerator _ChangeBGM()
        {
            yield return true;
            // Detaches the current audio listener from its parent, so it is no longer moved with
            // that parent or destroyed along with it.
            if (TsAudioManager.Instance.CurrentAudioListener)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
            }
        }

        private IEnumerator _StartWave()
        {
            yield return true;
            // Gets the battle main form opened in _CreateUIScript and sets its time info.
            var _UIBattle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (_UIBattle_Main != null)
            {
                _UIBattle_Main.SetTimeInfo();
            }

            // Ă­ŮâĂŹâ ĂŹâĂ­ÂĂŹâ°
            foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

            // Turns off all chatting UI and closes both lobby chatting forms during the battle.
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
            UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");

            // Applies the saved maze auto-battle state. In repeat battles with that state at none,
            // the auto-battle button is clicked once.
            ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.GetAutoBattle_Maze());
            if (User.Instance.IsRepeatBattle() && User.Instance.GetAutoBattle_Maze() == BATTLE_AUTOTYPE.eAUTONONE)
                ActorManager.Instance.GetUIBattle_Main.BtnClick_SetAutoBattle();


            // The wave system starts first, then the battle time, then the battle.
            Battle.Instance.StartWaveSystem();
            Battle.Instance.StartBattleTime();
            Battle.Instance.StartBattle();
        }

        #region Ă­â ĂŹÂ¤Ă­Ë Ă­ËÂĄĂŹÂ¤Ă­Ë. Ă­âĂŹâÂ¤ ĂŹÂ°â¤Ă­ĂŹË. ĂŹÂ Ă­ËĂŹÂ¤Ă­ĂŹË¤ ĂŹÂ¤ĂŹÂźĂŹÂ¤ĂŹÂ¤
        private IEnumerator _EventTriggerStart()
        {
            yield return true;
            // Turns on event updates, sets the current episode and verifies Event_StageIn; OnExit
            // turns the updates off again.
            EventManager.Instance.ActiveUpdate = true;
            EventManager.Instance.NOWEPISODE = User.Instance.m_EventTrigger.Episode;
            EventManager.Instance.EventVerify(typeof(Event_StageIn));
        }

        private IEnumerator _LoadEventMap()
        {
            yield return true;
            // Yields one extra time only when no event is active; either way the task then
            // refreshes sound settings.
            if (EventManager.Instance.IsEventActive == false)
            {
                yield return true;
            }

            // ĂŹËÂŹÂŹ Ă­ŕŻŤĂŹÂ¤ĂŹâ ĂŹËÂŹÂ¸ĂŹâÂĄĂŹÂ¤
            UIOptionControl.RefreshSoundSetting();

            // Starts the maze performance check, if a checker exists; OnExit ends it.
            if (PerformanceChecker._check != null)
            {
                PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.Maze);
            }
        }

        private IEnumerator _InitEventStage()
        {
            yield return true;
        }

        private IEnumerator _CheckOpenMenu()
        {
            yield return true;
            // Auto battle is turned off when its content limit check returns true. Auto skill is
            // always turned off.
            var iseContentsLimit = false;

            // ĂŹË¤Ă­ĂŹ¨ĂŹË¤ĂŹâĂŹËĂŹâ ĂŹâË¤Ă­ËÂ˘
            iseContentsLimit = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.AutoBattle);
            if (iseContentsLimit == true)
            {
                UIBattle.Instance.SetUseAutoBattle(false);
            }

            UIBattle.Instance.SetUseAutoSkill(false);

            // ĂŹص¸ĂŹâ¤ĂŹÂ¤ Ă­âĂŹâ¤Ă­Ë ĂŹâË¤Ă­ËÂ˘
            iseContentsLimit = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.Tag);
            if (iseContentsLimit == true)
            {
                // When the tag feature's limit check returns true, the CHARACTERS form opened
                // earlier is fetched and its tag control is turned off.
                var _UICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
                _UICharacters.SetActive_Tag(false);
            }
        }
        #endregion
    }
}
