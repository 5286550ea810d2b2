/*
 * Runs the lobby stage: it loads the lobby scenes and lighting, builds the lobby UI, input and
 * player character, then reopens whatever screen or message the player was sent back to.
 * OnPrepareSceneChange sets flags that OnEnter and _CheckUserInfo_Approve read later. OnEnter
 * hands a fixed list of coroutines to StartTaskSerial in the order they are listed, and later
 * tasks use objects that earlier ones create. Most tasks call AddLoadingQuotas and then
 * IncreaseProgress by the same total, so the loading progress stays balanced. The FinishLoading
 * callback starts _createTime, and OnUpdateAfterStagePrework then uses that timer to create lobby
 * actors again and again. OnExit and the OnChangePlayGameStage handler remove what OnEnter built,
 * including the audio listener, which is first moved off the player actor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Core;
using Core.NavMeshPlus;

using static Define;


using InHouse.Framework;


using StageAid = InHouse.Framework.StageAid;
using InHouse.Framework.StageAid;
using Teldetec.Memory;


using Teldetec.COMMON;


using GameStage;
using foundation;
namespace GameStage
{
    /// <summary>
    /// Lobby stage. Its per-entry state lives in the fields below, and the lifecycle overrides
    /// reset that state on each entry and exit.
    /// </summary>
    public class StgLobby : StageBase
    {
        /// <summary>
        /// When true, OnEnter skips CommonTasks.Initializing and the loading page. It is set only
        /// in OnPrepareSceneChange.
        /// </summary>
        bool _bStgInit = false;
        string _lobbyMapFileName = string.Empty;
        string _teamEditFileName = string.Empty;		//팀 에디트용 맵파일명
        string _guildCampFileName = string.Empty;
        /// <summary>
        /// Repeating timer for lobby actor creation. _After_CloseLoadingPage sets it to 2f and
        /// starts it, and OnUpdateAfterStagePrework restarts it each time it fires.
        /// </summary>
        MelreLix.TimesUtility.CDelayTime _createTime = new MelreLix.TimesUtility.CDelayTime();


        public StgLobby()
        {

        }

        /// <summary>
        /// This ID is also compared against in OnChangePlayGameStage to tell whether the stage
        /// system has come back to this stage.
        /// </summary>
        public override int GetStageID()
        {
            return 8;
        }

        protected override void OnUpdateAfterStagePrework()
        {
            // Play is called again right after CheckTime passes, so CreateLobbyActor runs once per
            // interval and not just once.
            if (_createTime.CheckTime())
            {
                _createTime.Play();
                ActorManager.Instance.CreateLobbyActor();
            }
        }


        /// <summary>
        /// Set in OnPrepareSceneChange and read by _CheckUserInfo_Approve to decide whether the
        /// consent form is shown.
        /// </summary>
        bool _bShowApprove = false;
        /// <summary>
        /// Only read in _After_CloseLoadingPage. While it is false, the quest-complete display
        /// there depends on whether an event is active.
        /// </summary>
        bool _bAttendance = false;

        public override void OnPrepareSceneChange()
        {
            // The stage ID is read before the scene change. Coming from stage 5 marks the stage as
            // already initialized, so OnEnter skips the initializing task and the loading page.
            if (StageSystem.GetCurrentStageID() == 5)
            {
                _bStgInit = true;
            }
            else
            {
                _bStgInit = false;
                // Entering from any other stage clears a pending tutorial wait.
                // _After_CloseLoadingPage only re-arms it if IsNextEventWait is still true at that
                // point.
                if (TutorialManager.Instance.IsNextEventWait)
                    TutorialManager.Instance.ClearNextEventWait();
            }

            // Reset on every preparation so that a consent prompt from an earlier entry is not
            // carried over.
            _bShowApprove = false;
            if (StageSystem.GetCurrentStageID() == 5 ||
                StageSystem.GetCurrentStageID() == 19)
            {
                // The consent form is queued only when the user has not agreed and the previous
                // stage was 5 or 19.
                if (User.Instance.byconsent == OperationConsent.NotAgree)
                {
                    _bShowApprove = true;
                }
            }


            StageAid.Progress.StepUpMain(1); //!< 진행 확인

            Debug.Log(string.Format("{0}.OnPrepareSceneChange", GetType().Name));
        }

        public override void OnEnter()
        {

            PerformanceChecker.PerformanceCheck();


            // Queued first, so the consent and terms forms are handled before any other loading
            // task in the list runs.
            StartTaskSerial(_CheckUserInfo_Approve());

            if (TsPlatform.IsEditor)
            {
                if (User.Instance.Attendance == false)
                    Debug.Log("StgLobby.OnEnter : " + (Time.realtimeSinceStartup - User.Instance.LoadTime) + " : " + User.Instance.LoadTime + " : " + Time.realtimeSinceStartup);
            }

            Debug.Log(string.Format("{0}.OnEnter", GetType().Name));
            // Initialization and the loading page are skipped when _bStgInit was set by
            // OnPrepareSceneChange. The empty scene and memory cleaning steps always run.
            if (!_bStgInit)
            {

                StartTaskSerial(CommonTasks.Initializing(3f));
            }

            StartTaskSerial(CommonTasks.LoadEmptyScene());

            StartTaskSerial(CommonTasks.MemoryCleaning());

            if (!_bStgInit)
            {
                CommonTasks.LoadLoadingPage();
            }

            NrAudioClipDownloaded.InitMainBGM();


            // Row key used to look up the lobby map in the battle map table (first argument 0).
            int nLobbyID = 80001;


            // The bundle path from the table is adjusted, then the platform suffix and extension
            // are added. For a path P and suffix S the file name becomes "PS.assetbundle".
            _lobbyMapFileName = ScreenUtility.ChangeLobbyMapFileName(NrTSingleton<TableBattle_Map_Info>.Instance.Get(0, nLobbyID).Map_Bundle_Path);
            _lobbyMapFileName = StringBuilder.StringFormat("{0}{1}.assetbundle", _lobbyMapFileName, TsPlatform.GetPlatformfix());

            // The lobby, character-view and item-upgrade maps are loaded as sub scenes with the
            // IndependentFromStageStackName option. The last two also pass true.
            StartTaskSerial(CommonTasks.LoadLevelSubScene(_lobbyMapFileName, TsBundle.Option.IndependentFromStageStackName));


            #region  캐릭터 뷰
            //캐릭터 뷰 맵파일 이름 확인
            string charViewFileName = StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());

            StartTaskSerial(CommonTasks.LoadLevelSubScene(charViewFileName, TsBundle.Option.IndependentFromStageStackName, true));
            #endregion

            #region  제작 인테리어 신
            //무기 장비 뷰어
            string upgradeItemFileName = StringBuilder.StringFormat("bundle/map/item_upgrade{0}.assetbundle", TsPlatform.GetPlatformfix());

            StartTaskSerial(CommonTasks.LoadLevelSubScene(upgradeItemFileName, TsBundle.Option.IndependentFromStageStackName, true));

            #endregion

            #region 길드 캠프
            //길드 캠프의 맵 정보 Load
            _guildCampFileName = StringBuilder.StringFormat("bundle/map/guild_camp{0}.assetbundle", TsPlatform.GetPlatformfix());
            #endregion


            //로비 라이트맵정보 SetUp                                                    
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Lobby, _lobbyMapFileName));

            // These three light probe keys are loaded without a map file name, while the lobby and
            // guild camp keys use the bundles built above.
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Item_Upgrade, string.Empty));
            StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View, string.Empty));
             StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Hero_Employment, string.Empty));
             StartTaskSerial(LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_GuildCamp, _guildCampFileName));
            





            // The tasks from here on build the stage itself. Their order matters: PostUILoadProc
            // creates UILobby before _CreatePlayer calls SetUserInfo on it, and _CreatePlayer
            // creates the actor that _WaitCharLoad looks up.
            StartTaskSerial(_InitSetting());


            StartTaskSerial(PostUILoadProc());
            StartTaskSerial(PostLoadProc());
            StartTaskSerial(LoadLightProbeMap());

            StartTaskSerial(_SetBilling());


            StartTaskSerial(_CreatePlayer());

            StartTaskSerial(ChangeStageEvent());

            StartTaskSerial(_WaitCharLoad());

            StartTaskSerial(_EventTriggerStart());

            StartTaskSerial(_LoadDialog());

            // _After_CloseLoadingPage is passed as the callback that runs when loading finishes.
            // It is what starts the actor creation timer.
            StartTaskSerial(CommonTasks.FinishLoading(_After_CloseLoadingPage));
        }

        public override void OnExit()
        {
            // GroupCenter is created in PostLoadProc, so it is destroyed here to keep the next
            // entry from holding two.
            if (GroupCenter.Instance != null)
            {
                GameObject.Destroy(GroupCenter.Instance.gameObject);
            }

            InputTouch.Instance.SetInput(null);
            // Undoes the subscription added in ChangeStageEvent, so the handler does not stay
            // attached after leaving or stack up on re-entry.
            StageSystem.ChangeStageEvent -= OnChangePlayGameStage;

            Debug.Log(string.Format("{0}.OnExit", GetType().Name));

            _CloseBuildPanel();
            _CloseLobbyPanel();
            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

            TutorialManager.Instance.CloseTutorialPanel();

            Debug.Log("StgLobby -- EventManager.Instance.ActiveUpdate = false");
            // Pairs with _EventTriggerStart, which turns event updates on once the lobby has
            // loaded.
            EventManager.Instance.ActiveUpdate = false;

            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                // _WaitCharLoad parents the listener to the player actor. It is detached and kept
                // across loads here so that removing actors below does not destroy it.
                if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
                {
                    TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                    GameObject.DontDestroyOnLoad(TsAudioManager.Instance.CurrentAudioListener);
                }
            }

            ActorManager.Instance.ClearLobbyActor();
            ActorManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();

            // Clears the player's actor ID. _CreatePlayer passes this value back into
            // CreatePlayerLobby on the next entry.
            User.Instance.LobbyCharacterUnique = -1;

            // Gets the name-label form through OpenUIForm and hides all its entries.
            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            if (uiNames != null)
            {
                uiNames.DeActiveAll();
            }

            NrTSingleton<QualityManager>.Instance.ClearEnvironment();


            UIFormManager.Instance.RemoveListUIPopupAll();

            UIRaid_Invitation uiRaid = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
            if (uiRaid != null)
                uiRaid.ClearList();
        }

        /// <summary>
        /// Closes the indoor smithy UI and its item detail form. OnExit calls it before
        /// _CloseLobbyPanel.
        /// </summary>
        void _CloseBuildPanel()
        {
#region 인도어 제작
            //무기 제작 종료
            UIFormManager.Instance.CloseUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
            UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
#endregion
        }

        /// <summary>
        /// Closes every lobby form that may still be open when the stage exits. Each close names
        /// the form's type and key.
        /// </summary>
        void _CloseLobbyPanel()
        {
#region 로비
            //아이템상세정보창 종료
            UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
            //로비맵창 종료
            UIFormManager.Instance.CloseUIForm<UILobbyMap>("Lobby_LobbyMap");
            //배틀 은신처 종료
            UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            //공통_매칭 종료
            UIFormManager.Instance.CloseUIForm<UIRaid_MatchingStandby>("Battle_Raid_Matching_StandBy_New");
            //공통_매칭 종료
            UIFormManager.Instance.CloseUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
            //배틀 팀 종료
            UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            //채팅창 종료
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
            //채팅서브 메뉴 종료
            UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
            //대장간_제련창 종료
            UIFormManager.Instance.CloseUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
            //인벤토리
            UIFormManager.Instance.CloseUIForm<UIInventoryBox>("Lobby_Inventory_Full");
            //인벤토리 - 장비 장착
            UIFormManager.Instance.CloseUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
            //인벤토리 - 상단
            UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            //유저 정보 종료
            UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            //인도어 막사
            UIFormManager.Instance.CloseUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
            //조합_길드 인도어 종료
            UIFormManager.Instance.CloseUIForm<UIPVP_Guild>("Guild_PVP");
            //조합_아지트 종료
            UIFormManager.Instance.CloseUIForm<UIMyAgitMain>("Agit_Main_MyAgit");
            //전투_시작 종료
            UIFormManager.Instance.CloseUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
            //레이드 전투시작
            UIFormManager.Instance.CloseUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
            // 타락한신전
            UIFormManager.Instance.CloseUIForm<UIDepravityTemple>("Depravity_Temple");
            UIFormManager.Instance.CloseUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");

            // 생산기관 정보창 종료.
            UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
            // 월드 보스
            UIFormManager.Instance.CloseUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
#endregion
        }

        //개인정보 동의여부 검사
        IEnumerator _CheckUserInfo_Approve()
        {
            // Waits one frame before checking the flag.
            yield return true;

            if (_bShowApprove)
            {
                UIPrivateinfo_Approve uiApprove = UIFormManager.Instance.OpenUIForm<UIPrivateinfo_Approve>("Privateinfo_Approve");

                // Polls once per frame until the consent form reports it is closing. The code
                // after this reads the consent result the form left on User.
                while (uiApprove.Closing == false)
                {
                    yield return true;
                }

                // The terms form opens only if consent was given and the "FIRST_LOGIN" preference
                // key is missing. This method reads that key but never writes it.
                if (User.Instance.byconsent != OperationConsent.NotAgree)
                {
                    if (!PlayerPrefs.HasKey("FIRST_LOGIN"))
                    {
                        UIAccessTerms uiAT = UIFormManager.Instance.OpenUIForm<UIAccessTerms>("LOGIN_ACCESSTERMS");
                        // The terms form is initialized in its create-account mode before the wait
                        // loop polls its Closing flag.
                        uiAT.Init(UIAccessTerms.eAccessTermsType.eCreateAccount);
                        while (uiAT.Closing == false)
                        {
                            yield return true;
                        }
                    }
                }
            }
        }

        IEnumerator _InitSetting()
        {
            // This task adds one quota and calls IncreaseProgress(1) at its end.
            StageAid.Progress.AddLoadingQuotas(1);                      //!< 진행 보고
            yield return true;
            
            NrTSingleton<QualityManager>.Instance.SceneQuality();
            ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();
            
            // Clears the battle reload state and the battle room type, so that nothing from a
            // battle carries into the lobby.
            User.Instance.BattleReLaod.Remove();
            User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_NONE;

            // Opens the name-label form here, so PostUILoadProc and OnExit can look it up later.
            UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
            
            if (Camera.main != null && Camera.main.gameObject != null)
            {
                // The camera's current position and a fixed rotation of Euler (30, 10, 0) are
                // stored. OnChangePlayGameStage restores both when the stage system returns to
                // this stage.
                _vInitCameraPos = Camera.main.transform.position;
                Vector3 v3Rot = new Vector3(30.0f, 10.0f, 0.0f);
                _qInitCameraRot = Quaternion.Euler(v3Rot);

                Camera.main.transform.position = _vInitCameraPos;
                Camera.main.transform.rotation = _qInitCameraRot;

                // Removes the ImageEffect from the low-quality camera object, if that object and
                // the component both exist.
                if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
                {
                    ImageEffect imgeff = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();
                    if (imgeff != null)
                    {
                        GameObject.Destroy(imgeff);
                    }
                }

                MelreLix.HighlightingSystem.AddHighlightingMobile(true, 14, 2);

            }

            // An existing listener only has its rotation reset. Otherwise one is created and
            // marked to survive scene loads, the same treatment OnExit gives it.
            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.rotation = Quaternion.identity;
            }
            else
            {
                TsAudioManager.Instance.FirstInit();
                GameObject.DontDestroyOnLoad(TsAudioManager.Instance.CurrentAudioListener);
            }


            // The shader settings pass runs only in the editor.
            if (TsPlatform.IsEditor)
                SetShaderSetting();

            // Team-edit and hero-management shadows and team-edit wind are switched off, then the
            // lobby shadows are refreshed.
            NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.TEAM_EDIT, false);
            NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.HERO_MANAGEMENT, false);
            NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.TEAM_EDIT, false);
            NrTSingleton<QualityManager>.Instance.RefreshEnvironmentShadow(QualityManager.eShadow.LOBBY);

            User.Instance.EnableRepeatBattle(false);

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }

        Vector3 _vInitCameraPos = Vector3.zero;
        Quaternion _qInitCameraRot = default(Quaternion);

        /// <summary>
        /// Applies shader settings to the renderers of each map tag listed below.
        /// </summary>
        void SetShaderSetting()
        {
            ShaderUtility.SetShaderSettingAtRenderer("@map");
            ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
            ShaderUtility.SetShaderSettingAtRenderer("@map_char");
            ShaderUtility.SetShaderSettingAtRenderer("@map_smithy");
        }
        
        IEnumerator PostUILoadProc()
        {
            yield return true;

            // UILobby.Instance is used on the next line, right after the object is created, so it
            // must be available as soon as the component is added.
            new GameObject("UILobby", typeof(UILobby));
            UILobby.Instance.OpenUI();

            // Records that the player is now in the lobby before the input handler is created.
            User.Instance.eCurrentLocation = ePlayerLocation.Location_Lobby;                                 //!< 신 진입 확인

            // The input handler is parented under InputTouch and set as the active input. OnExit
            // clears it with SetInput(null), and OnChangePlayGameStage builds a new one.
            GameObject input = new GameObject("InputLobby", typeof(InputLobby));                    //!< 입력 핸들러 생성
            input.transform.parent = InputTouch.Instance.transform;
            InputTouch.Instance.SetInput(input);

            UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
            if(uiNames != null)
            {
                uiNames.Initialize();
            }

            //신규 퀘스트 가이드
            UIFormManager.Instance.GetUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2");
            
            //메일정보 갱신용 우편 리스트 요청
            User.Instance.MailManager.Request_NewMailCount();
            int nCount = User.Instance.MailManager.GetMailCount(eMailType.MYMAIL);
            if (nCount <= 0)
            {
                User.Instance.MailManager.Request_Mail_GetList(eMailType.MYMAIL);
            }


        }

        IEnumerator PostLoadProc()
        {
            yield return true;

            // Destroyed in OnExit.
            new GameObject("GroupCenter", typeof(GroupCenter));

            CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
            // CameraLobby is added only if missing, so the main camera never gets a second one
            // when the stage is entered again.
            if (camLobby == null)
            {
                Camera.main.gameObject.AddComponent<CameraLobby>();
            }
            
        }

        /// <summary>
        /// Runs after the probe loads queued in OnEnter, and makes the lobby probes the defaults
        /// and switches to them.
        /// </summary>
        IEnumerator LoadLightProbeMap()
        {

            StageAid.Progress.AddLoadingQuotas(1);                      //!< 진행 보고
            yield return true;


            LightProbeSwitcher.Instance.SetDefaultProbes(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Lobby);
            LightProbeSwitcher.Instance.SwitchDefaultProbe();

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }
        

        /// <summary>
        /// The subscription is deferred into a queued task, so it only happens once the earlier
        /// loading tasks are done. OnExit removes it.
        /// </summary>
        IEnumerator ChangeStageEvent()
        {
            yield return true;

            StageSystem.ChangeStageEvent += OnChangePlayGameStage;
        }



        /// <summary>
        /// Prepares skills and the navigation context, fills in UILobby's user info, then spawns
        /// the player actor from the lobby data stored on User.
        /// </summary>
        IEnumerator _CreatePlayer()
        {
            StageAid.Progress.AddLoadingQuotas(1);                      //!< 진행 보고
            yield return true;

            User.Instance.m_UserSkillManager.Init();

            // The navigation context is switched to "Lobby" before the actor is created.
            NavGridMain.SwitchContext("Lobby");
            UILobby.Instance.SetUserInfo();

            ActorCreateAgent.CreatePlayerLobby(User.Instance.LobbyPosition, User.Instance.LobbyCharacterUnique
                                            , User.Instance.GetLeaderKind(), User.Instance.UserID, User.Instance.LobbyLevel, User.Instance.LobbyGrade
                                            , User.Instance.Name, true, true, null, null);

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }

        /// <summary>
        /// This task adds two quotas: one is counted right after the actor lookup and the other
        /// once loading and setup are done.
        /// </summary>
        IEnumerator _WaitCharLoad()
        {
            StageAid.Progress.AddLoadingQuotas(2);                      //!< 진행 보고
            yield return true;


            //내 캐릭터가 로딩될 때까지 기다림
            Actor myActor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림

            // Checks once per frame until the player's actor has finished loading.
            while (myActor.FinishLoad == false)
            {
                yield return true;
            }


            if (CameraLobby.Instance != null)
                CameraLobby.Instance.SetMyCharacter();


            // Rotates the actor 180 degrees about the vertical axis so that it faces the camera.
            myActor.transform.rotation = Quaternion.AngleAxis(180, Vector3.up); //케릭터 방향을 카메라방향으로

            if (TsAudioManager.Instance.CurrentAudioListener != null)
            {
                if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
                {
                    TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                }
                // Attaches the listener to the player actor at local position zero, so sounds are
                // heard from the character. OnExit and OnChangePlayGameStage detach it again.
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = myActor.transform;
                TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
            }
            // Destroys the "_LoginOST" object if it is still in the scene.
            GameObject OstListener = GameObject.Find("_LoginOST");
            if (OstListener != null)
            {
                GameObject.Destroy(OstListener);
            }


            if (User.Instance != null && myActor != null && myActor.MonoSPU_LOBBY != null)
            {
                myActor.MonoSPU_LOBBY.TurnOffEnterBuildingButton();
            }

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }

        IEnumerator _LoadDialog()
        {
            StageAid.Progress.AddLoadingQuotas(1);               //!< 진행 보고
            yield return true;

            // With no stored building, only the contents type is cleared and chat is started.
            // Otherwise the switch below reopens the screen for the stored building type.
            if (User.Instance.EnterLobbyState == eBuildingType.none)
            {
                User.Instance.ContentsType = eContentsType.None;
                //============되돌아 올때는 이미 빌드화면을 떠난 상태

                NrTSingleton<NrChattingManager>.Instance.ManualStart();
            }
            else
            {
                switch (User.Instance.EnterLobbyState)
                {
                case eBuildingType.BlackSmith:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.BlackSmith); 
                    }
                    break;

                case eBuildingType.Inventory:
                    {
                        //인벤토리 장비장착 띄우기
                        UIFormManager.Instance.OpenUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
                    }
                    break;
                    //상점
                case eBuildingType.Shop:
                    {
                        eENTERCONTENT eEnterContents = eENTERCONTENT.NONE;


                        //패키지에서 패키지탭으로
                        if (User.Instance.EnterShopTap == eSTORE_TAP.PACKAGE)
                        {
                            eEnterContents = eENTERCONTENT.PACKAGE;
                        }
                        User.Instance.EnterShopTap = eSTORE_TAP.HEARTS;

                        UILobby.Instance.OpenIndoor(eBuildingType.Shop, eEnterContents);

                    }
                    break;
                case eBuildingType.Pub_HeroEmploy:
                    {
                        // Closes the lobby main form and the achievement form, then opens the hero
                        // management menu on its hero-list view.
                        UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
                        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        NrTSingleton<UIHeroManagement_Manager>.Instance.InitManager();
                        NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST, false, true);
                    }
                    break;
                case eBuildingType.Raid:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.Raid);
                    }
                    break;
                    //비밀의 은신처
                case eBuildingType.NormalBattle:
                    {
                        // If the stage select form is already found, its enter path is set to
                        // eLobby before OpenUIForm runs.
                        UIBattleStageSelect uiCheck = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                        if(uiCheck != null)
                        {
                           uiCheck.EnterPath = UIBattleStageSelect.eEnterPath.eLobby;
                        }

                        UIBattleStageSelect ui = UIFormManager.Instance.OpenUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

                    }
                    break;
                    //아레나
                case eBuildingType.PVP:
                    {
                        
                    }
                    break;
                // The item-strength variant opens the same BlackSmith indoor as the plain
                // BlackSmith case.
                case eBuildingType.BlackSmith_ItemStrength:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.BlackSmith);
                    }
                    break;
                case eBuildingType.DepravityTemple:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.DepravityTemple);
                    }
                    break;
                case eBuildingType.Pub:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.Pub);
                    }
                    break;
                case eBuildingType.Achievement:
                    {
                        UILobby.Instance.OpenIndoor(eBuildingType.Achievement);
                    }
                    break;
                }
                // Cleared so that the next entry does not reopen the same screen.
                User.Instance.EnterLobbyState = eBuildingType.none;
            }

            // All three messages share title text "2385" and differ only in the body text ID. The
            // message is then reset to None so it shows once.
            switch (User.Instance.eLobbyEnterMsg)
            {
            case eLobbyEnterMessage.ENTER_DUNGEON:
                {
                    UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2385"), NrTSingleton<TableText>.Instance.GetTextByInterface("2389"));
                    break;
                }
            case eLobbyEnterMessage.ENTER_PVP:
                {
                    UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2385"), NrTSingleton<TableText>.Instance.GetTextByInterface("2386"));
                    break;
                }
            case eLobbyEnterMessage.ENTER_RAID:
                {
                    UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2385"), NrTSingleton<TableText>.Instance.GetTextByInterface("2390"));
                    break;
                }
            }
            User.Instance.eLobbyEnterMsg = eLobbyEnterMessage.None;

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
            // Sound settings are refreshed after the progress step, as the last action of the
            // task.
            UIOptionControl.RefreshSoundSetting();
        }

        /// <summary>
        /// Handler for StageSystem.ChangeStageEvent. The stgID is compared with GetStageID: a match
        /// rebuilds the lobby view, and any other ID removes the lobby UI and actors.
        /// </summary>
        void OnChangePlayGameStage(int stgID)
        {
            if (stgID == GetStageID())
            {
                UILobbyMain uiMain = UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3");

                if (uiMain != null)
                {
                    uiMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);
                }

                // Restores the camera pose stored by _InitSetting.
                Camera.main.transform.position = _vInitCameraPos;
                Camera.main.transform.rotation = _qInitCameraRot;

                new GameObject("UILobby", typeof(UILobby));

                GameObject input = new GameObject("InputLobby", typeof(InputLobby));                    //!< 입력 핸들러 생성
                input.transform.parent = InputTouch.Instance.transform;
                InputTouch.Instance.SetInput(input);

                // A CameraBattle component left on the main camera is removed.
                CameraBattle camBattle = Camera.main.gameObject.GetComponent<CameraBattle>();
                if (camBattle != null)
                {
                    GameObject.Destroy(camBattle);
                }
            }
            else
            {
                UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
                UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");


                // The listener is detached before RemoveAll, so it is not destroyed with the
                // player actor it was attached to.
                if (TsAudioManager.Instance.CurrentAudioListener != null)
                {
                    if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
                    {
                        TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                    }

                }
                ActorManager.Instance.RemoveAll();
            }
        }

        /// <summary>
        /// Spawns one NPC for each table row. The actor ID is 10000000 plus the row index, so row 3
        /// gets 10000003.
        /// </summary>
        IEnumerator _LoadNPC()
        {
            StageAid.Progress.AddLoadingQuotas(1);                      //!< 진행 보고
            yield return true;

            int ni32Count = NrTSingleton<TableNpcInfo>.Instance.Get_NPCMaxCount();
            for( int i = 0 ; i < ni32Count ; ++i)
            {
                NrTableNpcInfo npcInfo = NrTSingleton<TableNpcInfo>.Instance.Get(i);

                ActorCreateAgent.CreateNPC( 10000000 + i, npcInfo );
            }

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }

        /// <summary>
        /// Waits on NPC actors one at a time, for as many frames as each needs to finish loading.
        /// If the list is null, no waiting happens but the progress step is still counted.
        /// </summary>
        IEnumerator _WaitNPC()
        {
            StageAid.Progress.AddLoadingQuotas(1);                      //!< 진행 보고
            yield return true;

            List<Actor> rkListActor = ActorManager.Instance.GetActorList(eAllyType.NPC);
            if (rkListActor != null)
            {
                int ni32Count = rkListActor.Count;
                for( int i = 0 ; i < ni32Count ; ++i)
                {
                    while (rkListActor[i].FinishLoad == false)
                    {
                        yield return true;
                    }
                }
            }

            StageAid.Progress.IncreaseProgress(1);               //!< 처리 했다고 알림
        }

        IEnumerator _EventTriggerStart()
        {
            yield return true;

            //스토리 진행을 LoadingPage 이후로 변경
            UILoadingPage loading = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
            // While the loading page is active, this waits one more frame. It does not wait until
            // the page has closed.
            if (loading != null && loading.UIObject.activeInHierarchy)
                yield return true;


            // The current episode is copied from the user's event trigger before the event checks
            // below.
            EventManager.Instance.NOWEPISODE = User.Instance.m_EventTrigger.Episode;

            if (TsPlatform.IsEditor)
            {
                if (User.Instance.Attendance == false)
                    Debug.Log("LoadComplete : " + (Time.realtimeSinceStartup - User.Instance.LoadTime) + " : " + User.Instance.LoadTime + " : " + Time.realtimeSinceStartup);
            }


            // The stage-in event check, event updates and the quest-complete display run only when
            // Process_PopupView returns false for the Lobby location.
            if (PackagePopupManager.Instance.Process_PopupView(ePOPUP_VIEW_LOCATION.Lobby, false) == false)
            {
                EventManager.Instance.EventVerify(typeof(Event_StageIn));
                EventManager.Instance.ActiveUpdate = true;
                if (EventManager.Instance.IsEventActive == false)
                {
                    User.Instance.ShowQuestComplete();
                }
            }

            // Auto-equip is started whatever the popup result.
            User.Instance.StartAutoEquipHero();
        }

        /// <summary>
        /// Passed to FinishLoading in OnEnter as the callback for when loading ends.
        /// </summary>
        void _After_CloseLoadingPage()
        {
            if (_bAttendance == false)
            {
                if(EventManager.Instance.IsEventActive == false)
                    User.Instance.ShowQuestComplete();
            }

            // Sends the request for other characters' info to the server.
            User.Instance.Send_GS_LOBBYROOM_OTHER_CHAR_INFO_REQ(); // 다른 유저 여부 요청 (아지트 초대 가능 시.)

            // Starts the timer that OnUpdateAfterStagePrework checks each update.
            _createTime.Set(2f);
            _createTime.Play();

            // Re-arms the tutorial wait only if it is still flagged. OnPrepareSceneChange clears
            // it unless the previous stage was 5.
            if (TutorialManager.Instance.IsNextEventWait)
                TutorialManager.Instance.SetNextEventWait();

            UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");
        }

        /// <summary>
        /// Creates a billing manager object that survives scene loads, for Google or OneStore as
        /// set by BillingManager.eBillingType. Any other billing type creates nothing.
        /// </summary>
        IEnumerator _SetBilling()
        {
            yield return true;

            if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
            {
                // The name lookup finds the manager made on an earlier entry, since
                // DontDestroyOnLoad keeps it alive. This keeps a second one from being created.
                if (GameObject.Find("BillingManager_Google") == null)
                {
                    GameObject objBillingManager = new GameObject("BillingManager_Google");
                    BillingManager_Google pBill = objBillingManager.AddComponent<BillingManager_Google>();
                    // Item recovery is started only for the Google manager. The OneStore branch
                    // only creates the component.
                    if( pBill != null )
                    {
                        pBill.StartRecoveryItem();
                    }
                    GameObject.DontDestroyOnLoad(objBillingManager);
                    TsLog.Log("Create BillingManager_Google");
                }
            }
            else if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_OneStore)
            {
                if (GameObject.Find("BillingManager_OneStore") == null)
                {
                    GameObject objBillingManager = new GameObject("BillingManager_OneStore");
                    BillingManager_OneStore pBill = objBillingManager.AddComponent<BillingManager_OneStore>();

                    GameObject.DontDestroyOnLoad(objBillingManager);
                    TsLog.Log("Create BillingManager_OneStore");
                }

            }

        }
    }
}
