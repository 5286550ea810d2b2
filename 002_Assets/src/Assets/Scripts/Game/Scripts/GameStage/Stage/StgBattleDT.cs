/*
 * Builds and tears down a battle stage for the Depravity Temple room type. OnEnter queues a long
 * chain of coroutine tasks: memory cleanup, the battle map and a shadow sub-scene, hero models,
 * the Battle, UIBattle and GroupCenter objects and battle UI, the wave system and camera, player
 * and friend actors, and effect pools. It then waits for characters, monsters and effects before
 * it starts waves and event triggers. The tasks pass data to each other only through shared
 * singletons and static counters (SpawnManager ids, User.RandomMapIndex,
 * ActorInstanceCreator.iLoadModelCount, ActorCreateAgent counters), so the order they are queued
 * in matters. OnExit resets that state, and the per-frame update drives skills and battle time.
 */
using System;
using UnityEngine;
using System.Collections;
using InHouse.Framework.StageAid;
using foundation;
using MelreLix;
using PROTOCOL;

namespace GameStage
{
    public class StgBattleDT : InHouse.Framework.StageBase
    {
        /// <summary>
        /// Map bundle path built once in OnEnter from the current scenario and map. The same string
        /// names the sub-scene to load and is passed to the light-probe switcher along with the
        /// battle key.
        /// </summary>
        string _strMapPath = string.Empty;

        public StgBattleDT()
        {
        }

        public override int GetStageID()
        {
            return 11;
        }

        public override void OnPrepareSceneChange()
        {
            // Advances the main progress step by one before the scene switch begins.
            Progress.StepUpMain(1);
            Debug.Log(string.Format("{0}.OnPrepareSceneChange", GetType().Name));
        }

        public override void OnEnter()
        {
            Debug.Log(string.Format("{0}.OnEnter ", GetType().Name));

            // The StartTaskSerial calls below are queued in this order, and later tasks use
            // objects or values that earlier ones set up. For example, PostLoadProc uses the
            // Battle object from _CreateUIScript, and _CreatePlayer waits on the model count that
            // _CreateModel resets.
            StartTaskSerial(CommonTasks.Initializing(3.0f));
            StartTaskSerial(CommonTasks.LoadEmptyScene());	//! 씬이동하기때문에(이전 씬 보기 싫어서 먼저 로딩씬 로드)
            StartTaskSerial(CommonTasks.MemoryCleaning(true, true));    // 액터 생성전에 메모리 정리
            // These two calls are made directly rather than queued, so they run as part of OnEnter
            // itself, ahead of the queued task bodies.
            CommonTasks.LoadLoadingPage(); // 스테이지 로딩진행 전에 프로그래스 바 표시하고 막음
            NrAudioClipDownloaded.InitMainBGM();
                        
            // The scenario and battle map ids are read here, synchronously, to build the map path.
            // Later tasks read the same SpawnManager values again, so they must not change while
            // the stage loads.
            int iScenarioID = SpawnManager.Instance.CurrentScenarioID;
            int iBattleMapID = SpawnManager.Instance.CurrentBattleMapID;
            NrTableBattle_Map_Info sBattleMapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(iScenarioID, iBattleMapID);
            // The path is the table's bundle path, then the platform suffix, then the .assetbundle
            // extension. With bundle path P and suffix S the result is "PS.assetbundle".
            _strMapPath = StringBuilder.StringFormat("{0}{1}.assetbundle", sBattleMapInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
            StartTaskSerial(CommonTasks.LoadLevelSubScene(_strMapPath, TsBundle.Option.IndependentFromStageStackName));   //전투맵 로드

            string strShadowPath = StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
            // The character-view sub-scene uses a fixed bundle path with the same platform suffix,
            // and it is the only load here given the extra true argument.
            StartTaskSerial(CommonTasks.LoadLevelSubScene(strShadowPath, TsBundle.Option.IndependentFromStageStackName, true));
            StartTaskSerial(_CreateModel());
            // Probe loading is queued after both sub-scenes and before _InitSetting, which
            // switches to the same battle key, so this task must stay ahead of that one.
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, _strMapPath));

            StartTaskSerial(_InitSetting());
            StartTaskSerial(_CreateUIScript());
            StartTaskSerial(_StartEPU()); //EPU 업데이트 초기화
            StartTaskSerial(PostLoadProc());
            StartTaskSerial(_CreatePlayer());
            StartTaskSerial(_CreateEffect());
            StartTaskSerial(_ChangeBGM());
            // The three waits are queued after player creation and the effect pools. Characters
            // are awaited first, then monsters, then effect pool work, and waves and events start
            // only after all three.
            StartTaskSerial(_WaitCharLoad());	// 생성된액터들의 로딩이 들어~
            StartTaskSerial(_WaitMonster()); // 몬스터가 다 로딩될때까지 기다림!
            StartTaskSerial(_WaitEffectLoad());	// 이펙트 로딩 캐릭터 로딩된 이후에 이펙트풀 세팅 작업해야지!

            StartTaskSerial(_StartWave());
            StartTaskSerial(_CheckOpenMenu());
            StartTaskSerial(_EventTriggerStart());//이벤트 시동
            StartTaskSerial(_LoadEventMap());

            StartTaskSerial(CommonTasks.FinishLoading());
        }


        public override void OnExit()
        {
            Debug.Log(string.Format("{0}.OnExit", GetType().Name));

            // Teardown order: the battle timer and EPU stop first, then the three objects
            // _CreateUIScript created are destroyed, and then statics and managers are reset.
            BattleTimer.Instance.Stop();

            MonoEPU.Instance.Save();
            MonoEPU.Instance.Pause();
            MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Stop);	//EPU 정지
            GameObject.Destroy(Battle.Instance.gameObject);
            GameObject.Destroy(UIBattle.Instance.gameObject);
            GameObject.Destroy(GroupCenter.Instance.gameObject);
            // Touch input is switched back on with its input handler cleared.
            InputTouch.Instance.SetEnable(true);
            InputTouch.Instance.SetInput(null);

            NrTSingleton<Net_GameCheck>.Instance.StopBattleOutTime();
           
            // These statics change during loading and are reset here for the next stage. With
            // LoadEnemyCount at 0 and EnemyMAX at int.MaxValue, _WaitMonster's loop keeps waiting
            // until other code sets a real enemy maximum.
            ActorCreateAgent.LoadEnemyCount = 0;
            ActorCreateAgent.EnemyMAX = int.MaxValue;
            ActorCreateAgent.PreLoadEnemy = false;

            // The effect pools built in _CreateEffect are reset here, and the remaining effects
            // are removed further down.
            EffectManager.Instance.InitEffectPool();
            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init, null);
            
            TutorialManager.Instance.CloseTutorialPanel();
            EventManager.Instance.SetEventCamera(false);
            EventManager.Instance.ActiveUpdate = false;

            User.Instance.BattleReLaod.Remove(); // ReLoad한 BattleInfo Data 정리
            User.Instance.SaveUserItem.InitValue();

            ActorManager.Instance.RemoveAll();
            BulletManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();

            NrTSingleton<QualityManager>.Instance.ClearEnvironment();

            // OpenUIForm is used to get the names form so all its entries can be deactivated; a
            // null result is skipped.
            UINames names = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            if (names != null)
                names.DeActiveAll();

            //메인스테이지(로비)로 바로 넘어갈때 예외처리!
            if(InHouse.Framework.StageSystem.GetNextStageID( ) != 18 )
                EventManager.Instance.EventPause(false);

            // Removes the battle probe entry that OnEnter loaded under the same key.
            LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

            // Closes the lobby, scenario entry, temple and chatting forms by form name so none
            // stay open after the battle.
            UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
            UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            UIFormManager.Instance.CloseUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");                  
            UIFormManager.Instance.CloseUIForm<UIDepravityTemple>("Depravity_Temple");
            UIFormManager.Instance.CloseUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");            
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");

            // Collision areas are held in a static list, which outlives the stage unless it is
            // cleared here.
            CollisionArea._ListArea.Clear();
        }

        protected override void OnUpdateAfterStagePrework()
        {
            // Runs on each update after the stage prework. Skill updates always run. Battle-time
            // checks run only while Battle exists, which is from _CreateUIScript until OnExit
            // destroys it.
            CBattleManager.Instance.SkillUpdate();

            if(Battle.Instance != null)
            {
                Battle.Instance.CheckDelBattleTime();
            }
        }

        /// <summary>
        /// Loading-bar tasks add one quota unit at the start and report 1.0 progress at the end.
        /// Keeping each pair balanced keeps the bar's total equal to the progress reported.
        /// </summary>
        IEnumerator _InitSetting()
        {
            Progress.AddLoadingQuotas(1);
            // Cleared here and set back to true at the end of _CreatePlayer, so the flag stays
            // false from this setup until players are created.
            EffectManager.Instance.isLodingEnd = false;

            yield return true;
            User.Instance.BattleReLaod.Remove(); // ReLoad한 BattleInfo Data를 정리
            NrTSingleton<QualityManager>.Instance.SceneQuality();

            ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();

            if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
            {
                // Removes the ImageEffect from the low-quality camera object when both exist.
                ImageEffect imgEffect = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.GetComponent<ImageEffect>();
                if (imgEffect != null)
                    GameObject.Destroy(imgEffect);
            }

            if (TsPlatform.IsEditor)
            {
                // Editor only: reapplies shader settings to renderers under the two named objects
                // and re-finds the skybox shader by its own name.
                ShaderUtility.SetShaderSettingAtRenderer("@map");
                ShaderUtility.SetShaderSettingAtRenderer("@map_char");

                if (RenderSettings.skybox != null)
                    RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
            }

            if (User.Instance.Map_Char != null)
                User.Instance.Map_Char.SetActive(false);

            // Reset to zero before enemies load; _WaitMonster compares this count with
            // ActorCreateAgent.EnemyMAX.
            ActorCreateAgent.LoadEnemyCount = 0;

            NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);

            // Relies on the probe set that the task queued before _CreateModel loaded under this
            // key.
            LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);            

            UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _CreateUIScript()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Marks the user's room as Depravity Temple with no guild battle, before Battle is
            // created.
            User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE;
            User.Instance.GuildBattleType = Teldetec.COMMON.eGuildBattleType._NONE_GUILD_BATTLE_ID;

            // Each constructor call creates a GameObject carrying that component. Battle.Instance
            // is used a few lines down, so Battle must be created first. OnExit destroys all three
            // objects.
            new GameObject("_Battle", typeof(Battle));
            new GameObject("UIBattle", typeof(UIBattle));
            new GameObject("GroupCenter", typeof(GroupCenter));
            // Initializes the battle from SpawnManager's current scenario, map, floor and
            // difficulty, with false as the last flag.
            Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, false);			
            User.Instance.LogbIsAutoBattle = Teldetec.COMMON.BATTLE_AUTOTYPE.MANUAL;
            // The new InputBattle object is parented under InputTouch's transform.
            GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
            goInputBattle.transform.parent = InputTouch.Instance.transform;
            UIBattle.Instance.IsBattleFinish = false;
            
            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES") as UINames;
            if (uiNames != null)
                uiNames.Initialize();

            UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");	

            UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
            // The Battle_Main form returned here is cast so the boss HP bar can be hidden; a null
            // result is skipped.
            UIBattle_Main UIBattleMain = (UIBattle_Main)UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
            if(UIBattleMain != null )
                UIBattleMain.HideBossHP();
            
            UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message");
            UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");

            // The raid contribution panel is opened and shown when the form exists.
            UIBattle_Raid_Main_Contribute uiContribute = (UIBattle_Raid_Main_Contribute)UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
            if (uiContribute != null)
                uiContribute.Show();

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _StartEPU()
        {
            yield return true;
            // EPU is put in Stop mode and then resumed. The battle timer is cleared before it
            // plays, so it counts from a reset state.
            MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Stop);
            MonoEPU.Instance.Resume();
            BattleTimer.Instance.Clear();
            BattleTimer.Instance.Play();
        }

        IEnumerator _CreateModel()
        {
            yield return true;
            // Reset before the loop so that _CreatePlayer, which waits until this count drops to
            // zero, counts only the models requested here.
            ActorInstanceCreator.iLoadModelCount = 0;
            cl_BATTLESTATE_HERO battleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple);
            // The loop runs over slots 1 to 3 and reads the hero array at i-1, so entries 0 to 2
            // are read. Ids of zero or less are empty slots, and the error log reports the 1-based
            // slot. Example: ids {5, 0, 9} request models for heroes 5 and 9 only.
            for (byte i = 1; i <= 3; i++)
            {
                Int64 i64HeroID = battleStateHero.i64HeroID[i - 1];
                if (i64HeroID <= 0)
                    continue;

                Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);
                if (heroInfo != null)
                {
                    ActorCreateAgent.CreateModel(heroInfo.Kind);
                }
                else
                {
                    UnityEngine.Debug.LogError(StringBuilder.StringFormat("_CreateModel StgBattleDT heroinfo ==null:{0} :{1}", i64HeroID, i));
                }
            }

            yield return null;
        }

        IEnumerator PostLoadProc()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;
            // The area id comes from the battle info row for the current scenario, map, floor and
            // difficulty. It becomes RandomMapIndex, which picks the map area here and again in
            // _CreateActor and _WaitCharLoad.
            User.Instance.ZoneIndex = 1;
            User.Instance.RandomMapIndex = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel).AreaID;
            Battle.Instance.InitWaveSystem(ActorManager.Instance.IsTutorial, true);

            int raondomMapIndex = User.Instance.RandomMapIndex;
            NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, raondomMapIndex);
            // Switches the navigation grid to the chosen area's context id.
            Core.NavMeshPlus.NavGridMain.SwitchContext(mapArea.cid);

            if (Camera.main != null)
            {
                // Battle camera components are added to the main camera only when no CameraBattle
                // instance exists yet. In that case any CameraLobby on the same object is
                // destroyed.
                if (CameraBattle.Instance == null)
                {
                    Camera.main.gameObject.AddComponent<CameraBattle>();
                    Camera.main.gameObject.AddComponent<TsFadeRayCaster>();
                    MelreLix.HighlightingSystem.AddHighlightingMobile();

                    CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
                    if(camLobby != null )
                    {
                        GameObject.Destroy(camLobby);
                    }
                }

                // The area's first camera rotation is read as Euler angles and applied to the
                // forward axis. For (30, 0, 0) the camera looks 30 degrees down, with forward (0,
                // -0.5, 0.866).
                Vector3 v3Forward = Vector3.Normalize(Quaternion.Euler(mapArea.Camera_Rotation[0]) * Vector3.forward);
                Camera.main.transform.forward = v3Forward;
                Camera.main.fieldOfView = mapArea.CameraFov;
                CameraBattle.Instance.SetAutoCameraMoveUse(true);
                CameraBattle.Instance.GetCameraShake.ShakeInit();
                CameraBattle.Instance.InitCameraSetting();
                Camera.main.backgroundColor = Color.black;
            }
           
            Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM clUseItem = new Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM();

            User.Instance.m_UserSkillManager.Init();
            // Normal inventory items that have a battle skill become usable battle items. Entries
            // with a unique of zero or less, no item info, or no battle skill unique are skipped.
            Teldetec.COMMON.ITEM[] _Item_Normal = User.Instance.ItemInventory.GetItemsByItemPosType(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL);

            Teldetec.COMMON.ITEM_INFO _ItemInfo = null;
            int i32Count = 0;
            for (int i = 0; i < _Item_Normal.Length; i++)
            {
                // Once three items are taken, the remaining entries are skipped. i32Count serves
                // as both the skill creation index and the UserUseItem slot. Example: items A (no
                // skill), then B, C, D and E (each with a skill) put B, C and D in slots 0, 1 and
                // 2 and skip E.
                if (i32Count >= 3)
                    continue;

                if (_Item_Normal[i].i32ItemUnique <= 0)
                    continue;

                _ItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item_Normal[i].i32ItemUnique);
                if (_ItemInfo == null)
                    continue;

                if (_ItemInfo.i32BattleSkillUnique <= 0)
                    continue;

                clUseItem.Init();

                User.Instance.m_UserSkillManager.CreateItemSkill(1, _Item_Normal[i], i32Count); // 아이템 기반 이미지가 보내지는 구조가 아니여서 ( 서버에서 내려주지 않는다 ) 이렇게 아이템에 맞는 스킬 이미지를 찾아서 넣는다 

                clUseItem.Item.AddItem(_Item_Normal[i]);
                // The skill index is looked up after CreateItemSkill, so it finds the skill just
                // created. The use count of 0 and bSendDB of false start the entry unused.
                clUseItem.skillIndex = User.Instance.m_UserSkillManager.GetSkillIndexByUnique(_Item_Normal[i].i32ItemUnique); // 이건 스킬 인덱스가 증가함에 따라서 늘어난다 
                clUseItem.i64ItemUseCount = 0;
                clUseItem.bSendDB = false;
                User.Instance.UserUseItem[i32Count].Add(clUseItem);

                i32Count++;
            }

            Progress.IncreaseProgress(1.0f);
        }

        IEnumerator _WaitMonster()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Waits one step at a time until the loaded enemy count equals the maximum exactly;
            // the loop ends only on equality.
            while (ActorCreateAgent.LoadEnemyCount != ActorCreateAgent.EnemyMAX)
            {
                yield return true;
            }

            Progress.IncreaseProgress(1.0f);

            Debug.LogError("_WaitMonster Clear!!!");
        }

        IEnumerator _CreateEffect()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Each pool is built from base data at (10000, 10000, 10000) with the shared callback.
            // The size argument is 5 for the red hit, emerge and die effects and 3 for the
            // critical blood and both coin effects.
            SFXEffect.BaseData baseData = null;

            //블러드 이펙트 생성!
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "FX_HIT_DEFAULT_RED");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_DEFAULT_RED", 5, true);

            //	이그라데이션
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "ETC_FX_MONSTER_EMERGE");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "ETC_FX_MONSTER_EMERGE", 5, true);

            //히트 다운
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "FX_HIT_DIE");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_DIE", 5, true);

            //블러드 이펙트 생성!
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "FX_HIT_BLOOD_CRITICAL");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "FX_HIT_BLOOD_CRITICAL", 3, true);

            //골드이펙트 떨어질때 코인이펙트
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "ETC_ITEM_COIN");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "ETC_ITEM_COIN", 3, true);

            //골드이펙트 먹으러 캐릭터한테 이동하는 이펙트
            baseData = EffectUtility.MakeEffectBaseData(new Vector3(10000f, 10000f, 10000f), "ETC_ITEM_COIN_MOVE");
            EffectManager.Instance.CreateEffectPool(baseData, new SFXEffect.CallBack(EffectUtility.OnCallbak), "ETC_ITEM_COIN_MOVE", 3, true);

            Progress.IncreaseProgress(1.0f);
        }
        IEnumerator _CreatePlayer()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Waits until the models requested by _CreateModel have loaded, before enemy preload
            // and actor creation.
            while (ActorInstanceCreator.iLoadModelCount > 0)
                yield return true;

            Battle.Instance.PreLoadEnemy(ActorManager.Instance.IsTutorial);
            Battle.Instance.InitEntryArry();	//엔트리 포지션 중복 확인을 위해 배열 초기화(Player만 배치)
                                   
            cl_BATTLESTATE_HERO battleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple);
            // Array entries 0 to 2 become slots 1 to 3 (i + 1), the same slots _CreateModel
            // logged, and empty ids are skipped.
            for (byte i = 0; i < 3; i++)
            {
                Int64 i64HeroID = battleStateHero.i64HeroID[i];
                if (i64HeroID <= 0)
                    continue;

                _CreatePlayerActor(i64HeroID, (byte)(i + 1));
            }

            //디프레버티 템플 : 선택한 친구 캐릭터 스폰
            if (User.Instance.m_NewDepravityTempleManager.GetSelectFriendUserID() > 0)
            {
                // A friend is spawned only when a friend user id is set. Its hero, gear and
                // constellation come from the temple manager, and the SUPPORT hire type value is
                // passed in as its slot.
                Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroInfo();
                Teldetec.COMMON.clCHAR_EQUIPITEM_DATA itemData = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroEquipItemData();
                Teldetec.COMMON.clHeroConstellation heroConstellation = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroConstellation();

                _CreateActor(heroInfo, itemData, heroConstellation, (byte)Teldetec.COMMON.eCHAR_HIRE_TYPE.SUPPORT);
            }
            

            Progress.IncreaseProgress(1.0f);
            // Set only after every actor is created, ending the span that began in _InitSetting.
            EffectManager.Instance.isLodingEnd = true;
        }

        /// <summary>
        /// Looks up the user's own hero and its equipment, then creates the actor with no
        /// constellation. Ids of zero or less and unknown heroes create nothing.
        /// </summary>
        void _CreatePlayerActor(Int64 i64HeroID, byte slot)
        {
            if (i64HeroID <= 0)
                return;

            Teldetec.COMMON.clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);
            if (heroInfo == null)
                return;
            Teldetec.COMMON.clCHAR_EQUIPITEM_DATA itemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroInfo.i64HeroID);
            _CreateActor(heroInfo, itemData, null, slot);
        }

        void _CreateActor(Teldetec.COMMON.clHeroInfo heroInfo, Teldetec.COMMON.clCHAR_EQUIPITEM_DATA itemData, Teldetec.COMMON.clHeroConstellation heroConstellation, byte slot)
        {
            // Reads RandomMapIndex, so PostLoadProc must have run before any actor is created.
            NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

            Teldetec.COMMON.ITEM[] item;
            if (itemData != null)
            {
                item = itemData.EQUIPITEM;
            }
            else
            {
                // When there is no equipment data, the actor gets nine freshly initialized items,
                // so CreatePlayer always receives an item array.
                item = new Teldetec.COMMON.ITEM[9];
                for (int i = 0; i < 9; i++)
                {
                    item[i] = new Teldetec.COMMON.ITEM();
                    item[i].Init();
                }
            }

            // Each actor gets a new unique id from Battle. Its entry position comes from the
            // area's first entry point and the slot number.
            Int64 i64UniqueID = Battle.Instance.NewCharactersUnique();
            Vector3 v3EntryPos = Battle.Instance.GetEntryPosition(mapArea.Entry_1, (int)slot);
           	
            // Player actors carry the local user's id and name, the dummy team unique and the
            // user's ally type. Kind, level, grade, rarity and skill level come from heroInfo.
            ActorCreateAgent.CreatePlayer(slot, i64UniqueID, heroInfo.Kind, User.Instance.UserID, User.Instance.Name,
                                                0, 0, true, heroInfo.GetLevel(), v3EntryPos, Battle.Instance.DummyTeamUnique, heroInfo.GetGrade(), heroInfo.byRarity,
                                                true, item, 0, 0, heroInfo.i64SkillLevel, User.Instance.MyAllyType, heroConstellation);
                        
        }

        IEnumerator _WaitEffectLoad()
        {
            yield return true;
            // Polls each frame until the effect manager reports that its pool work is finished.
            while (EffectManager.Instance.IsEffectPoolWorkingEnd() == false)
            {
                yield return null;
            }
        }

        IEnumerator _WaitCharLoad()
        {
            Progress.AddLoadingQuotas(1);
            yield return true;

            // Waits until every actor of the user's ally type has loaded before rotating them or
            // using the focus actor.
            while (!ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType))
            {
                yield return true;
            }

            NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
            // Characters are turned to the area's camera view. A missing area is only logged, and
            // the rest of the method still runs.
            if (mapArea != null)
                ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, mapArea.Camera_View);
            else
                UnityEngine.Debug.LogError("mapArea == null MapID:" + SpawnManager.Instance.CurrentBattleMapID + " RandomMapIndex : " + User.Instance.RandomMapIndex);


            // Selects the focused character. Fade targeting and the initial camera view run only
            // when that actor is found, and the camera view depends on whether its character is
            // close range.
            GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
            Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            if (focusActor != null)
                focusActor.EnableFadeTarget(true);

            ActorManager.Instance.GetUICharacters.SetLeaderInfo();
            ActorManager.Instance.GetUICharacters.SetAllyDirection();

            if (focusActor != null)
                CameraBattle.Instance.InitCameraView(focusActor.PlayData.CharInfo.IsCloseRange());

            Progress.IncreaseProgress(1.0f);
            Debug.LogError("_WaitCharLoad Clear!!!");
        }

        IEnumerator _ChangeBGM()
        {
            yield return true;
            // Only detaches the current audio listener from its parent, when a listener exists.
            if (TsAudioManager.Instance.CurrentAudioListener != null)
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
        }

        IEnumerator _StartWave()
        {
            yield return true;

            // Chat UI is hidden and the chat window closed again right before waves start.
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");

            // The main UI's auto-battle setting is taken from the user; then waves start, followed
            // by battle time.
            ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.GetAutoBattle());
            Battle.Instance.StartWaveSystem();
            Battle.Instance.StartBattleTime();
        }
        IEnumerator _EventTriggerStart()
        {
            yield return true;

            // Turns event updates on, sets the current episode from the user's event trigger, then
            // checks stage-in events.
            EventManager.Instance.ActiveUpdate = true;
            EventManager.Instance.NOWEPISODE = User.Instance.m_EventTrigger.Episode;
            EventManager.Instance.EventVerify(typeof(Event_StageIn));
        }
        //이벤트에 사용될 각종 맵들을 재점검하여 초기 셋팅을 하자
        IEnumerator _LoadEventMap()
        {
            yield return true;
            // When no event is active, one extra step passes first; the code below runs in either
            // case.
            if (EventManager.Instance.IsEventActive == false)
                yield return true;

            Debug.LogError("_LoadEventMap");

            // Performance checking starts only when a checker instance exists.
            if (PerformanceChecker._check != null)
            {
                PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.SCENARIO);
            }


            UIOptionControl.RefreshSoundSetting();
            //배경카메라의 환경에 따라 배경음, 스카이박스를 설정하자
            {
                // The main camera clears to the skybox, and its far clip plane is raised to at
                // least 65: 40 becomes 65, while 100 stays 100.
                Camera.main.clearFlags = CameraClearFlags.Skybox;
                if (Camera.main.farClipPlane < 65.0f)
                    Camera.main.farClipPlane = 65.0f;
            }

            // Collision blocking checks start last, after the camera and sound setup.
            BlockCheckCollision.StartStage();
        }

        IEnumerator _InitEventStage()
        {
            yield return true;

            if (TsPlatform.IsEditor)
            {
            }

        }
        //잡다한 설정을 재점검한다.   - 이벤트 액터 표정, 옵션설정 등등
        IEnumerator _CheckOpenMenu()
        {
            yield return true;

            // Opening Battle_Main returns the form so its time info can be filled in. The
            // characters form then has both tag flags set to false.
            UIBattle_Main _UIBattle_Main = (UIBattle_Main)UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");

            if (_UIBattle_Main != null)
            {
                _UIBattle_Main.SetTimeInfo();
            }


            UICharacters _UICharacters = (UICharacters)UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");	//캐릭터
            _UICharacters.SetActive_Tag(false, false);
        }
    }
}
