/*
 * Runs one battle stage. OnEnter shows the loading page and queues a serial chain of coroutine
 * tasks: load the map and character-view sub-scenes, create hero models, build the battle objects
 * and UI, resume the EPU and timer, pool effects, spawn the player's heroes, wait for characters,
 * monsters and effects, then start waves and events before the loading page closes. Most tasks
 * pair AddLoadingQuotas with IncreaseProgress so each adds one unit to the loading bar. The tasks
 * share state through singletons and statics: PostLoadProc sets User.Instance.RandomMapIndex,
 * which later map-area lookups use, and ActorInstanceCreator.iLoadModelCount gates _CreatePlayer.
 * OnExit undoes this setup: it destroys the battle objects, resets static counters, clears the
 * managers and closes lobby and battle forms.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Protocol;
using Teldetec.COMMON;
using EPU.Plugins;
using MelreLix;
using HighlightingSystem;
using PROTOCOL;
using Teldetec;

namespace GameStage
{
    /// <summary>
    /// Framework stage for this battle. The framework calls OnPrepareSceneChange, OnEnter,
    /// OnUpdateAfterStagePrework and OnExit.
    /// </summary>
    public class StgBattle : InHouse.Framework.StageBase
    {
        /// <summary>
        /// Asset bundle path of the current map, built in OnEnter. The light-probe load uses it as
        /// its key.
        /// </summary>
        string _strMapPath = string.Empty;
        /// <summary>
        /// Defaults to sword until _CreatePlayer overwrites it with the weapon type of the hero in
        /// slot 1. _CreateEffect reads it to choose which cast-tag effect pool to create.
        /// </summary>
        Teldetec.COMMON.eWEAPON_TYPE _leaderWeaponType = eWEAPON_TYPE.WEAPON_SWORD;
        /// <summary>
        /// Defaults to sword until _CreatePlayer overwrites it with the weapon type of the hero in
        /// slot 2. Used alongside the leader type in _CreateEffect.
        /// </summary>
        Teldetec.COMMON.eWEAPON_TYPE _partnerWeaponType = eWEAPON_TYPE.WEAPON_SWORD;

        public StgBattle() { }

        /// <summary>
        /// Fixed identifier the framework uses for this stage.
        /// </summary>
        public override int GetStageID()
        {
            return 9;
        }

        /// <summary>
        /// Runs before the scene switch. It raises the main progress target by one, then clears any
        /// pending tutorial wait so it does not fire during loading.
        /// </summary>
        public override void OnPrepareSceneChange()
        {
            InHouse.Framework.StageAid.Progress.StepUpMain(1); //목표 프로그레스 증가

            //튜토리얼 초기화
            if (TutorialManager.Instance.IsNextEventWait)
            {
                TutorialManager.Instance.ClearNextEventWait();
            }

            Debug.Log(string.Format("{0}.OnPrepareSceneChange", this.GetType().Name));
        }

        /// <summary>
        /// StartTaskSerial queues each coroutine to run after the previous one, so the order below
        /// matters. _CreateModel must come before _CreatePlayer, which waits on the model count.
        /// _CreateUIScript creates Battle before PostLoadProc uses Battle.Instance. PostLoadProc
        /// sets RandomMapIndex before _CreatePlayer and _WaitCharLoad look up the map area with it.
        /// </summary>
        public override void OnEnter()
        {
            Debug.Log(string.Format("{0}.OnEnter ", this.GetType().Name));

            StartTaskSerial(CommonTasks.Initializing(3)); //다른씬 진입시 기본적으로 실행(로딩화면 프레임 깎임 방지)
            StartTaskSerial(CommonTasks.LoadEmptyScene()); //***************** 가장 마지막에 UI 가 날아가는것을 보완하기 위해 빈 씬 불러오기 *****************
            StartTaskSerial(CommonTasks.MemoryCleaning(true,true)); //메모리 정리

            // A direct call, not a queued task like the steps around it.
            CommonTasks.LoadLoadingPage(); //********** 로딩화면 켜기

            // 전투에 들어갈때마다 MainBGM 리로드
            NrAudioClipDownloaded.InitMainBGM();


            // Looks up the battle table row from the four spawn keys: scenario, map, floor and
            // difficulty. LastBattleIndex is updated only when that row exists and the user
            // already has a completion record for its index.
            NrTableBattleInfo battleInfo = TableBattleInfo.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID,
                SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);

            if(battleInfo != null)
            {
                clCOMPLETEDUNGEON_DATA completeData = User.Instance.GetCompleteDungeon(battleInfo.i16Index);

                if(completeData != null)
                    User.Instance.LastBattleIndex = battleInfo.i16Index;
            }

            //맵 불러오기
            int scenarioID = SpawnManager.Instance.CurrentScenarioID;
            int mapID = SpawnManager.Instance.CurrentBattleMapID;

            NrTableBattle_Map_Info MapInfo = TableBattle_Map_Info.Instance.Get(scenarioID, mapID);

            // Appends the platform suffix and extension to the table's bundle path. For example, a
            // Map_Bundle_Path of "bundle/map/field01" with suffix "_x" gives
            // "bundle/map/field01_x.assetbundle".
            _strMapPath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", MapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
            StartTaskSerial(CommonTasks.LoadLevelSubScene(_strMapPath, TsBundle.Option.IndependentFromStageStackName));

            // 캐릭터뷰 배경 추가
            string z_strCharView = MelreLix.StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
            // Loads the character-view backdrop as a second sub-scene with the same option, plus
            // an extra flag.
            StartTaskSerial(CommonTasks.LoadLevelSubScene(z_strCharView, TsBundle.Option.IndependentFromStageStackName, true));

            //캐릭터 모델생성
            StartTaskSerial(_CreateModel());

            //프로브 불러오기
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, _strMapPath));

            //세팅설정
            StartTaskSerial(_InitSetting());

            //UI function 스크립트 생성
            StartTaskSerial(_CreateUIScript());

            //EPU ON 후 Pause
            StartTaskSerial(_StartEPU());

            //PostLoadAfter
            StartTaskSerial(PostLoadProc());

            //이펙트 생성
            StartTaskSerial(_CreateEffect());

            //플레이어 생성
            StartTaskSerial(_CreatePlayer());

            //BGM 변경
            StartTaskSerial(_ChangeBGM());

            //캐릭터 생성 끝 기다리기
            StartTaskSerial(_WaitCharLoad());
            // Runs after _WaitCharLoad, so hero loading is confirmed before the monster count is
            // checked.
            StartTaskSerial(_WaitMonster());

            // 캐릭터뷰 배경 추가
            StartTaskSerial(_WaitEffectLoad());

            //웨이브 시작하기
            StartTaskSerial(_StartWave());

            //어떠한이유로 넘어가게되면 메뉴상태창을 강제로 열게해줌
            StartTaskSerial(_CheckOpenMenu());

            //이벤트 시작시키기
            StartTaskSerial(_EventTriggerStart());

            StartTaskSerial(_LoadEventMap());

            //마지막에 로딩화면 끄기
            StartTaskSerial(CommonTasks.FinishLoading(_After_CloseLoadingPage)); //Battle 에 진입을 모두 완료했으면 로딩화면 끄기		
        }

        /// <summary>
        /// Tears down everything the entry tasks built, mostly in reverse: timers, EPU, singleton
        /// objects, static counters, managers, UI forms and the probe.
        /// </summary>
        public override void OnExit()
        {
            Debug.Log(string.Format("{0}.OnExit", this.GetType().Name));

            // Stops the timer that _StartEPU cleared and started.
            BattleTimer.Instance.Stop();

            // Saves and pauses the EPU, then puts it back in GamePlay mode for the next stage.
            MonoEPU.Instance.Save();
            MonoEPU.Instance.Pause();
            MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.GamePlay);

            // Destroys the three objects created in _CreateUIScript.
            GameObject.Destroy(Battle.Instance.gameObject);
            GameObject.Destroy(UIBattle.Instance.gameObject);            
            GameObject.Destroy(GroupCenter.Instance.gameObject);
            InputTouch.Instance.SetEnable(true);
            InputTouch.Instance.SetInput(null);
            Net_GameCheck.Instance.StopBattleOutTime();
            // These are static, so values from this battle would otherwise carry into the next
            // stage. _WaitMonster compares LoadEnemyCount with EnemyMAX.
            ActorCreateAgent.LoadEnemyCount = 0;
            ActorCreateAgent.EnemyMAX = int.MaxValue;
            ActorCreateAgent.PreLoadEnemy = false;

            // Rebuilds the effect pool set up by _CreateEffect.
            EffectManager.Instance.InitEffectPool();
            ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

            //튜토리얼 초기화
            TutorialManager.Instance.CloseTutorialPanel();

            EventManager.Instance.SetEventCamera(false);
            EventManager.Instance.ActiveUpdate = false;

            // Same reload cleanup that _InitSetting does at entry.
            User.Instance.BattleReLaod.Remove();
            User.Instance.SaveUserItem.InitValue();

            // Clears actors, bullets and effects after the pools are reset above.
            ActorManager.Instance.RemoveAll();
            BulletManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();

            QualityManager.Instance.ClearEnvironment();
            
            // Gets the NAMES form that _CreateUIScript initialized, so its name labels can be
            // deactivated.
            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            if (uiNames != null)
            {
                uiNames.DeActiveAll(); //네임풀 없애기
            }

            // Unpauses events only when the battle did not reach its finish result.
            if (UIBattle.Instance.FinishResult == false)
            {
                EventManager.Instance.EventPause(false);
            }

            // Removes the probe set loaded in OnEnter and switched on in _InitSetting.
            LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle); //라이트프로브 제거

            // 보통 여기는 로비로 돌아가는 곳이라서 전부다 닫아준다.
            UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
            UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            UIFormManager.Instance.CloseUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
            UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");

            // 자동전송 채팅UI도 끄자.
            NrChattingManager.Instance.SetActiveAllChattingUI(false);

            // TsFadeRayCaster 제거.
            CollisionArea._ListArea.Clear();
        }

        /// <summary>
        /// Called each frame after the framework's prework. It updates skills, then checks battle
        /// time only while the Battle singleton exists.
        /// </summary>
        protected override void OnUpdateAfterStagePrework()
        {
            CBattleManager.Instance.SkillUpdate();

            if (Battle.Instance != null)
                Battle.Instance.CheckDelBattleTime();
                        
        }

        /// <summary>
        /// First setup task. It registers one loading quota, yields once, then does its work and
        /// reports one unit of progress at the end.
        /// </summary>
        IEnumerator _InitSetting()
        {                        
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            // Reset here and set back to true at the end of _CreatePlayer.
            EffectManager.Instance.isLodingEnd = false;

            yield return true;

            User.Instance.BattleReLaod.Remove();


            //그림자 설정
            QualityManager.Instance.SceneQuality();
                        
            // (pvp 효과 로딩) 을 래핑없이 넣었을경우 하드크래쉬 현상이 나서 대기
            ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();

           
            //low quality 카메라 효과 제거
            if (QualityManager.Instance._LowQualityCamObj != null)
            {
                // Removes the ImageEffect component from the low-quality camera object, if both
                // exist.
                ImageEffect _image = QualityManager.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();
                if (_image != null)
                {
                    GameObject.Destroy(_image);
                }
            }

            //에디터에서 Hot 리로드 가능하도록 처리
            if (TsPlatform.IsEditor)
            {
                // Editor only. Reapplies shader settings to renderers under these three names and
                // re-finds the skybox shader by its own name, so shaders stay usable when they are
                // reloaded in the editor.
                ShaderUtility.SetShaderSettingAtRenderer("@map");
                ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
                ShaderUtility.SetShaderSettingAtRenderer("@map_char");

                if (RenderSettings.skybox != null)
                {
                    RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
                }
            }

            // Hides the user's Map_Char object during battle.
            if (User.Instance.Map_Char != null)
            {
                User.Instance.Map_Char.SetActive(false);
            }

            //유닛갯수 초기화
            ActorCreateAgent.LoadEnemyCount = 0;

            //그림자 ON
            QualityManager.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
            QualityManager.Instance.RefreshEnvironmentShadow(QualityManager.eShadow.BATTLE);


            //프로브 전환
            LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

            UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

            InHouse.Framework.StageAid.Progress.IncreaseProgress();
        }


        /// <summary>
        /// Sets the room type, creates the battle objects and input, and opens the battle forms.
        /// </summary>
        IEnumerator _CreateUIScript()
        {            
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;

            User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_PVE;

            // Each GameObject is created with its component attached. Battle.Instance is used on
            // the next lines, so the singleton is expected to exist as soon as the component is
            // added.
            new GameObject("_Battle", typeof(Battle));
            new GameObject("UIBattle", typeof(UIBattle));
            new GameObject("GroupCenter", typeof(GroupCenter));

            // Initializes the battle from the four current spawn keys.
            Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, false);            
            User.Instance.LogbIsAutoBattle = BATTLE_AUTOTYPE.BATTLE_AUTO_NO;

            // The battle input object is parented under the InputTouch object.
            GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));									
            goInputBattle.transform.parent = InputTouch.Instance.transform;

            UIBattle.Instance.IsBattleFinish = false;

            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            if (uiNames != null)
            {
                uiNames.Initialize();
            }

            // slider info
            UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");

            // The boss HP bar starts hidden.
            UIBattle_Main tempUIBattleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
            if (tempUIBattleMain != null)
            {
                tempUIBattleMain.HideBossHP();
            }


            UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message");
            
            UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT"); // 전투 카운트.

            InHouse.Framework.StageAid.Progress.IncreaseProgress();
        }

        /// <summary>
        /// Switches the EPU to GamePlay mode and resumes it. The battle timer is cleared before
        /// Play so the count starts fresh.
        /// </summary>
        IEnumerator _StartEPU()
        {
            yield return true;

            MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.GamePlay);
            MonoEPU.Instance.Resume();

            BattleTimer.Instance.Clear();
            BattleTimer.Instance.Play();
        }

        /// <summary>
        /// Sets the map area, wave system, nav grid and camera, then builds up to three item
        /// skills.
        /// </summary>
        IEnumerator PostLoadProc()
        {
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;
            
            User.Instance.ZoneIndex = 1;
            // AreaID becomes RandomMapIndex. This task and the later _CreatePlayer and
            // _WaitCharLoad tasks use it for their map-area lookups.
            User.Instance.RandomMapIndex = TableBattleInfo.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID,
                SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel).AreaID;

            Battle.Instance.InitWaveSystem(ActorManager.Instance.IsTutorial, true);

            int raondomMapIndex = User.Instance.RandomMapIndex;

            //맵영역 정보 찾기
            NrTableBattle_Map_Area mapArea = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID
                ,SpawnManager.Instance.CurrentBattleMapID, raondomMapIndex);

			// Switches the nav grid to this area's context. This must happen before _CreatePlayer
			// turns Entry_1 into a world position through NavGridMain.
			Core.NavMeshPlus.NavGridMain.SwitchContext(mapArea.cid);

            //카메라 설정
            if (Camera.main != null)
            {
                // Battle camera components are added only when no CameraBattle exists yet, and the
                // lobby camera component is then removed, so repeat entries do not stack
                // components.
                if (CameraBattle.Instance == null)
                {
                    Camera.main.gameObject.AddComponent<CameraBattle>(); // 부모
                    Camera.main.gameObject.AddComponent<TsFadeRayCaster>();
                    MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);

                    CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
                    if (camLobby != null)
                    {
                        GameObject.Destroy(camLobby);
                    }
                }

                // Rotates world forward by the area's first camera Euler angles. For example,
                // (0,90,0) turns (0,0,1) into (1,0,0). Normalize keeps the result unit length.
                Vector3 v3Forward = Vector3.Normalize(Quaternion.Euler(mapArea.Camera_Rotation[0]) * Vector3.forward);

                Camera.main.transform.forward = v3Forward;
                Camera.main.fieldOfView = mapArea.CameraFov;
                CameraBattle.Instance.SetAutoCameraMoveUse(true);
                CameraBattle.Instance.GetCameraShake.ShakeInit();

                // 2014-08-28 epu even dark
                Camera.main.backgroundColor = Color.black;
            }

            // A single object is reused: Init resets it at the start of each accepted iteration.
            clBATTLEROOM_USER_USE_ITEM clUseItem = new clBATTLEROOM_USER_USE_ITEM();

            User.Instance.m_UserSkillManager.Init();

            ITEM[] _Item_Normal;
            _Item_Normal = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_NORMAL);

            ITEM_INFO _ItemInfo = null;
            int i32Count = 0;
            // Takes at most three items, in inventory order. An item is skipped when its unique is
            // 0 or less, when it has no item info, or when its battle skill unique is 0 or less.
            // For example, with uniques 0, 5, 7, 9 and 11 all otherwise valid, 5, 7 and 9 fill
            // slots 0, 1 and 2, and 11 is never reached.
            for (int i = 0; i < _Item_Normal.Length; ++i)
            {
                if (i32Count >= 3)
                    break;

                if (_Item_Normal[i].i32ItemUnique <= 0)
                    continue;

                _ItemInfo = ItemManager.Instance.GetItemInfo(_Item_Normal[i].i32ItemUnique);

                if (_ItemInfo == null)
                    continue;

                if (_ItemInfo.i32BattleSkillUnique <= 0)
                    continue;

                clUseItem.Init();

                // i32Count is both the skill slot passed here and the UserUseItem index used
                // below.
                User.Instance.m_UserSkillManager.CreateItemSkill((int)(eBattleSkill_ItemKindType.BATTLE_SKILL_ITEM_USE), _Item_Normal[i],
            i32Count);
                clUseItem.Item.AddItem(_Item_Normal[i]);
                clUseItem.skillIndex = User.Instance.m_UserSkillManager.GetSkillIndexByUnique(_Item_Normal[i].i32ItemUnique);
                clUseItem.i64ItemUseCount = 0;
                clUseItem.bSendDB = false;

                User.Instance.UserUseItem[i32Count].Add(clUseItem);
                i32Count++;
            }

            InHouse.Framework.StageAid.Progress.IncreaseProgress();
        }
        
        /// <summary>
        /// Polls once per frame until the loaded-enemy count exactly equals EnemyMAX, then reports
        /// one unit of progress.
        /// </summary>
        IEnumerator _WaitMonster()
        {
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;
            while (ActorCreateAgent.LoadEnemyCount != ActorCreateAgent.EnemyMAX)
            {
                yield return true;
            }
            
            InHouse.Framework.StageAid.Progress.IncreaseProgress();
            Debug.Log("_WaitMonster Clear!!!");
        }

        /// <summary>
        /// Pre-creates pools for common hit, death, emerge and coin effects, plus cast-tag and
        /// hero-unlock effects that depend on conditions.
        /// </summary>
        IEnumerator _CreateEffect()
        {            
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;

            SFXEffect.BaseData baseData = null;            

            // Each pool is built at a fixed far-off position. The count argument is 5 for the hit,
            // emerge and die effects and 3 for critical blood and the coin effects.
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_HIT_DEFAULT_RED");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_RED", 5, true);

            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "ETC_FX_MONSTER_EMERGE");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_FX_MONSTER_EMERGE", 5, true);

            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_HIT_DIE");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_DIE", 5, true);

            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_HIT_BLOOD_CRITICAL");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_HIT_BLOOD_CRITICAL", 3, true);

            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "ETC_ITEM_COIN");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_ITEM_COIN", 3, true);

            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "ETC_ITEM_COIN_MOVE");
            EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "ETC_ITEM_COIN_MOVE", 3, true);


            // 캐스팅 태그
            _CreateCastTagEffect(_leaderWeaponType);
            if (_leaderWeaponType != _partnerWeaponType)
                _CreateCastTagEffect(_partnerWeaponType);
            

            // 컨딧션 체크
            short i16ConditionUnique = 0;
            // Returns character info when this map, floor and difficulty has a hero-unlock
            // condition. Only then are the single-instance hero-get front and back pools created.
            NrTableCharInfo charInfo = TableHero_Unlock_Condition.Instance.GetCharInfoByMapIDFloorIDDifficultyLevel(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID,
                SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, ref i16ConditionUnique);

            if (charInfo != null)
            {
                baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_DIRECT_HERO_GET_BACK");
                EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_DIRECT_HERO_GET_BACK", 1, true);

                baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_DIRECT_HERO_GET_FRONT");
                EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_DIRECT_HERO_GET_FRONT", 1, true);
            }

            InHouse.Framework.StageAid.Progress.IncreaseProgress();
        }

        /// <summary>
        /// 캐스팅 라인 생성.
        /// </summary>
        void _CreateCastTagEffect(eWEAPON_TYPE weaponType)
        {
            SFXEffect.BaseData baseData = null;

            switch (weaponType)
            {
                case eWEAPON_TYPE.WEAPON_SWORD: // 근거리
                    baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_CAST_TAG_SWORD");
                    EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_SWORD", 1, true);
                    break;
                case eWEAPON_TYPE.WEAPON_SPEAR:
                    baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_CAST_TAG_SPEAR");
                    EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_SPEAR", 1, true);
                    break;
                case eWEAPON_TYPE.WEAPON_AXE:
                    baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_CAST_TAG_AXE");
                    EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_AXE", 1, true);
                    break;
                case eWEAPON_TYPE.WEAPON_BOW: // 원거리
                    baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_CAST_TAG_ARROW");
                    EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_ARROW", 1, true);
                    break;
                case eWEAPON_TYPE.WEAPON_STAFF: // 원거리
                    baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000, 10000, 10000), "FX_CAST_TAG_STAFF");
                    EffectManager.Instance.CreateEffectPool(baseData, EffectUtility.OnCallbak, "FX_CAST_TAG_STAFF", 1, true);
                    break;
            }
        }

        /// <summary>
        /// Resets the static model-load counter, then requests a model for each filled hero slot.
        /// _CreatePlayer later waits until this counter is no longer positive.
        /// </summary>
        IEnumerator _CreateModel()
        {
            yield return true;
            ActorInstanceCreator.iLoadModelCount = 0;

            cl_BATTLESTATE_HERO battleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_SingleBattle);

            // Slots 1 to 4 read i64HeroID[0] to [3]. An ID of 0 or less marks an empty slot.
            for (byte i = 1; i <= 4; ++i)
            {
                long i64HeroID = battleStateHero.i64HeroID[i - 1];

                if (i64HeroID <= 0)
                    continue;

                clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);

                //모델 생성 번들 넣기
                ActorCreateAgent.CreateModel(heroInfo.Kind);
            }
            yield return null;
        }

        /// <summary>
        /// Waits for the hero models, preloads enemies, then spawns each filled hero slot with its
        /// equipment, position and fighting flag.
        /// </summary>
        IEnumerator _CreatePlayer()
        {
            ////////////////////////////////////////////////////////////////////////////
            //캐릭터 동적 생성 부분
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;

            // Waits for the models requested in _CreateModel.
            while (ActorInstanceCreator.iLoadModelCount > 0)
            {
                yield return true;
            }

            Battle.Instance.PreLoadEnemy(ActorManager.Instance.IsTutorial);
            Battle.Instance.InitEntryArry();

            cl_BATTLESTATE_HERO battleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_SingleBattle);

            //맵영역 정보 찾기
            NrTableBattle_Map_Area mapArea = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID,
                SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

            for (byte i = 1; i <= 4; ++i)
            {
                long i64HeroID = battleStateHero.i64HeroID[i - 1];

                if (i64HeroID <= 0)
                    continue;

                clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);

                // Slot 1 sets the leader weapon type and slot 2 sets the partner's. Slots 3 and 4
                // leave both unchanged.
                if (i == 1)
                {
                    _leaderWeaponType = TableCharInfo.Instance.Get(heroInfo.Kind).eWeaponType;
                }
                else if (i == 2)
                {
                    _partnerWeaponType = TableCharInfo.Instance.Get(heroInfo.Kind).eWeaponType;
                }
                
                clCHAR_EQUIPITEM_DATA itemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroInfo.i64HeroID);

                ITEM[] equipItem;
                // When the hero has no equipment record, nine initialized empty ITEM entries are
                // passed instead.
                if (itemData != null)
                {
                    equipItem = itemData.EQUIPITEM;
                }
                else
                {
                    equipItem = new ITEM[9];
                    for (int itemIndex = 0; itemIndex < 9; ++itemIndex)
                    {
                        equipItem[itemIndex] = new ITEM();
                        equipItem[itemIndex].Init();
                    }
                }

                long charUnique = Battle.Instance.NewCharactersUnique();
                bool isFighting = false;
                Vector3 characterInstantiatePosition = Vector3.zero;

                // 진입씬 처리를하기 위해서 첫번째 캐릭터는 항상 그 자리로 보내야함
                if (i == 1)
                {
						characterInstantiatePosition =
							Core.NavMeshPlus.NavGridMain.GetWorldPosition(mapArea.Entry_1);

					isFighting = true;
                }
                else if (i == 2)
                {
                    // 어차피 2나 3의 위치는 바로 나올수 없다.
                    isFighting = false;

                    characterInstantiatePosition = Vector3.one * 500f;
                }
                else
                {
                    characterInstantiatePosition = Battle.Instance.GetEntryPosition(mapArea.Entry_1, i, true);

                    isFighting = true;

                    if (i > 2) Battle.Instance.AddAIDummyTeam();
                }

                // Every hero is created under the user's ID, name and ally type, with the battle's
                // current DummyTeamUnique.
                ActorCreateAgent.CreatePlayer(i, charUnique, heroInfo.Kind, User.Instance.UserID, User.Instance.Name,
                    0, 0,
                    true, heroInfo.GetLevel(),
                    characterInstantiatePosition, Battle.Instance.DummyTeamUnique, heroInfo.GetGrade(), heroInfo.byRarity, isFighting, equipItem, 0.0f, 0, 0,
                    User.Instance.MyAllyType, null, true, true, eElementType.MAX);
            }

            InHouse.Framework.StageAid.Progress.IncreaseProgress();

            // Marks effect loading as ended once all player creation calls have been issued. This
            // mirrors the false set in _InitSetting.
            EffectManager.Instance.isLodingEnd = true;
        }

       

        /// <summary>
        /// Polls every frame until the effect manager reports its pool work is finished.
        /// </summary>
        IEnumerator _WaitEffectLoad()
        {            
            yield return true;            
            while (!EffectManager.Instance.IsEffectPoolWorkingEnd())
            {
                yield return null;
            }            
        }

        /// <summary>
        /// Waits until all actors of the user's ally type are loaded, then rotates them, selects
        /// the focus character, refreshes the character UI and sets up the camera.
        /// </summary>
        IEnumerator _WaitCharLoad()
        {
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas();
            yield return true;
            while (!ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType))
            {
                yield return true;
            }

            //맵영역 정보 찾기
            NrTableBattle_Map_Area mapArea = TableBattle_Map_Area.Instance.Get(SpawnManager.Instance.CurrentScenarioID
                , SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);            

			// Only SetCharRotate depends on mapArea. The lines after the else run in both cases
			// despite their indentation.
			if (mapArea != null)
				//시작 캐릭터 회전 설정
				ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, mapArea.Camera_View);
			else
				Debug.LogWarning("mapArea == null MapID:" + SpawnManager.Instance.CurrentBattleMapID + " RandomMapIndex : " + User.Instance.RandomMapIndex);

				GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);

				// The fade target and camera setup run only if the focus actor exists.
				Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

				if (focusActor != null)
					focusActor.EnableFadeTarget(true);

				//UI 리레쉬 부분
				ActorManager.Instance.GetUICharacters.SetLeaderInfo();
				ActorManager.Instance.GetUICharacters.SetAllyDirection();

				if (focusActor != null)
					CameraBattle.Instance.InitCameraView(focusActor.PlayData.CharInfo.IsCloseRange());

            InHouse.Framework.StageAid.Progress.IncreaseProgress();

            Debug.Log("_WaitCharLoad Clear!!!");
        }
        

        /// <summary>
        /// Detaches the current audio listener from its parent, if there is one.
        /// </summary>
        IEnumerator _ChangeBGM()
        {            
            yield return true;

            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
            }
        }

        /// <summary>
        /// Sets up chat and the auto button, then starts the waves, the battle time and the play
        /// count.
        /// </summary>
        IEnumerator _StartWave()
        {
            yield return true;
            
            // 전투 시작전에 오픈 Multi Chatting UI 추가
            NrChattingManager.Instance.InitChattingUI();

            //오토버튼 활성화 부분
            ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.GetAutoBattle());

            //재도전 처리
            if (User.Instance.IsRepeatBattle() && User.Instance.GetAutoBattle() == BATTLE_AUTOTYPE.BATTLE_AUTO_NO)
            {
                ActorManager.Instance.GetUIBattle_Main.BtnClick_SetAutoBattle();
            }

            Battle.Instance.StartWaveSystem();
            Battle.Instance.StartBattleTime();
            UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT").StartBattle();

            Camera viewCam = ViewUIManager.Instance.ViewCamera;
            if (viewCam != null)
            {
                // The UI view camera clears only depth, so it draws over the battle camera's
                // image.
                viewCam.clearFlags = CameraClearFlags.Depth;
            }
        }

        /// <summary>
        /// Enables event updates, sets the current episode from the user's trigger, and checks for
        /// stage-in events.
        /// </summary>
        IEnumerator _EventTriggerStart()
        {
            yield return true;
            EventManager.Instance.ActiveUpdate = true;
            EventManager.Instance.NOWEPISODE = User.Instance.m_EventTrigger.Episode;
            EventManager.Instance.EventVerify(typeof(Event_StageIn));
        }

        IEnumerator _LoadEventMap()
        {
            yield return true;
            // Yields one extra step when no event is active.
            if (!EventManager.Instance.IsEventActive)
                yield return true;

            Debug.Log("_LoadEventMap");

            //Console Log
            if (PerformanceChecker._check != null)
                PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.SCENARIO);

            //UI 사운드 처리
            UIOptionControl.RefreshSoundSetting();

            // The main camera goes back to skybox clearing, and its far clip plane is raised to at
            // least 65 units.
            Camera.main.clearFlags = CameraClearFlags.Skybox;
            if (Camera.main.farClipPlane < 65)
            {
                Camera.main.farClipPlane = 65;
            }

            BlockCheckCollision.StartStage();
        }

        IEnumerator _InitEventStage()
        {

            yield return true;
        }

        /// <summary>
        /// Sets the time display, sets the tag UI from the content-limit check, and shows guild
        /// production info.
        /// </summary>
        IEnumerator _CheckOpenMenu()
        {
            yield return true;

            // 시간 세팅!!
            UIBattle_Main _UIBattle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
            if (_UIBattle_Main != null) _UIBattle_Main.SetTimeInfo();

            //Tag Active 컨텐츠 정보
            bool activeTag = (Hero_Contentlimit.Instance.CheckContentLimit(eHEROCONTENTLIMIT.Tag, (int)User.Instance.GetLeaderLevel(),
                User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, User.Instance.i16NowDifficultyLevel));

            UICharacters _UICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");
            // Receives the inverse of the content-limit result.
            _UICharacters.SetActive_Tag(!activeTag);

            // 2015.09.11 길드생산 드래곤 필드
            User.Instance.ShowGuildProduceInfo();

        }

        /// <summary>
        /// Called by FinishLoading. If a tutorial wait is pending at that point, it is set again.
        /// </summary>
        void _After_CloseLoadingPage()
        {
            if (TutorialManager.Instance.IsNextEventWait)
            {
                TutorialManager.Instance.SetNextEventWait();
            }
        }
    }
}
