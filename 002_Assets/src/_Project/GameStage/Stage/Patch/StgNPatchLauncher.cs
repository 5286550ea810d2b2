/*
 * Runs the launcher stage that applies patches before the game proper. On entry it records the
 * load start time, clears the scene, opens the pre-download UI and loads the loading-page table.
 * For new users on devices it also plays an intro movie whose completion calls
 * PatchPage.SetFinishStartMovie. In the editor, if the local bundle root exists, it skips patching
 * and moves to StgPatchEvent for new users or StgInitialize otherwise. Elsewhere it starts the
 * patch launcher unless one already exists. OnExit fades out the login music or unparents a
 * listener, then turns off usePatchDir.
 */
namespace GameStage
{
    using UnityEngine;
    using System.Collections;
    using TsBundle;
    using System.IO;
    using NPatch;
    using InHouse;
    using InHouse.Framework;

    public class StgNPatchLauncher : StageBase
    {
        public override int GetStageID()
        {
            return (int)Stage.eSTAGELIST.NPatchLauncher;
        }
        public override void OnPrepareSceneChange()
        {
        }

        public override void OnEnter()
        {
            // 로딩타임 체크 하기 위해 설정
            User.Instance.LoadTime = Time.realtimeSinceStartup;
            Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));

            this.StartTaskSerial(CommonTasks.Initializing(3.0f));

            this.StartTaskSerial(CommonTasks.LoadEmptyScene());
            this.StartTaskSerial(CommonTasks.MemoryCleaning(true, true));

            this.StartTaskSerial(this._InitSetting()); // 공통적으로 사용함
            this.StartTaskSerial(this._StartNPatchLancher());
        }

        protected override void OnUpdateAfterStagePrework()
        {
        }

        public override void OnExit()
        {
            // The login music object is created by StgLogin and kept across scene loads, so it is
            // found here by name.
            GameObject OstListener = GameObject.Find("_LoginOST");
            if (OstListener != null)
            {
                var login = OstListener.GetComponent<LoginOST>();
                if (login != null)
                {
                    login.FadeOut();
                    Debug.Log("_LoginOST is clear!!");
                }
            }
            else
            {
                Debug.LogWarning("_LoginOST is nothing");
                // When the music object is missing, any AudioListener found is unparented instead.
                AudioListener cur = GameObject.FindObjectOfType<AudioListener>();
                if (cur != null)
                {
                    Debug.LogWarning(string.Format("_LoginOST is {0}", cur.name));
                    cur.transform.parent = null;
                }
            }

            // Bundle loading stops using the patch directory once this stage is left.
            TsBundle.Option.usePatchDir = false;
            Debug.Log(string.Format("{0}.OnExit", this.GetType().Name));
        }

        IEnumerator _CheckPermission()
        {
            yield return true;
        }

        IEnumerator _InitMapSetting()
        {
            yield return true;

            //////////////////////////////////////////////////////////////////////////
            // 맵, 캐릭터 세팅
            if (TsPlatform.IsEditor)
            {
                // In the editor only, shader settings are applied to the scene object named
                // @map_event, if one exists.
                GameObject goMap = GameObject.Find("@map_event");
                if (goMap != null)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goMap);
                }
            }
            //////////////////////////////////////////////////////////////////////////
        }

        IEnumerator _InitSetting()
        {
            yield return true;
            //////////////////////////////////////////////////////////////////////////

            // Load NDT
            string strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
            foundation.NrTSingleton<TableLoading_Data>.Instance.LoadTXT(strRootPath, @"ndt/lodingpage");

            // NPage Launcher
            UINPatchLauncher npatch = UIFormManager.Instance.OpenUIForm<UINPatchLauncher>("PREDOWNLOAD");

            {
                if (User.Instance.IsNewUser)
                {
                    if (TsPlatform.IsEditor)
                    {
                        npatch.EnableTextureBG(true);
                    }
                    else
                    {
                        npatch.EnableTextureBG(false);

                        UIMovieCtrl _movie = UIFormManager.Instance.OpenUIForm<UIMovieCtrl>("MovieCtrl");
                        if (_movie != null)
                        {
                            _movie.PlayMovie(
                                            "login_160620.mp4"
                                            ,foundation.NrTSingleton<PatchPage>.Instance.SetFinishStartMovie
                                            , false);
                        }
                    }
                }
            }

            TsBundle.Option.SetLoadFromCacheOrDownload(true);
            TsBundle.Option.localWWW = true;
        }

        IEnumerator _StartNPatchLancher()
        {
            yield return true;

            if (TsPlatform.IsEditor)
            {
                string root_local = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);

                // In the editor, an existing local bundle root means patching is skipped: the
                // launcher UI closes, bundles load straight from local files, and the loading
                // tables and text are read before the stage moves.
                if (Directory.Exists(root_local))
                {
                    UIFormManager.Instance.CloseUIForm<UINPatchLauncher>("PREDOWNLOAD");

                    TsBundle.Option.localWWW = true;
                    TsBundle.Option.SetLoadFromCacheOrDownload(false);

                    string strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);

                    foundation.NrTSingleton<TableLoading_Data>.Instance.LoadTXT(strRootPath, @"ndt/lodingpage");

                    ValtaNix.NTextManager.Instance.LoadTextGroup("loading", "ndt/text/text_loading.ndt", strRootPath, true);

                    if (User.Instance.IsNewUser)
                    {
                        StageSystem.MoveStage<StgPatchEvent>();
                    }
                    else
                    {
                        StageSystem.MoveStage<StgInitialize>();
                    }
                    // Stops here so that the patch launcher below is not started after the stage
                    // move.
                    yield break;
                }
            }

            // Patch 시작
            if (LauncherHandler.Instance == null)
            {
                if (false == TsPlatform.IsEditor)
                {
                    if (TsPlatform.IsAndroid)
                    {
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Patch Start");
                    }
                }


                string root_local = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
                string root_url = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.HTTP);

                // Passes the local file root, the HTTP root and the product name from the build
                // settings.
                NPatchLauncherBehaviour.PatchStart(
                    root_local
                    , root_url
                    , NBuildSettings.Instance.GetApplier<BS_PlayerSettings>().productName
                    , false
                );

            }
            Debug.LogError("NPatchLauncherBehaviour.PatchStart");
        }

        IEnumerator CheckNPatchLauncherBehaviour()
        {
            // Polls each frame while a launcher exists and has not finished, and returns at once
            // when there is none.
            while (LauncherHandler.Instance != null && !LauncherHandler.Instance.IsFinish)
            {
                yield return 0;
            }
        }
    }
}
