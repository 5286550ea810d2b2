/*
 * Runs the login stage. On entry it points the loader at the local file root with asset-bundle
 * loading and clears the scene. It then sets up the title music and shared UI, tries auto-login
 * from a stored auth key on devices, waits for TsPlatform.CheckAutoLogin, and opens the login form
 * when no user ID is set. AutoLogin_REQ and WaitCheckAuthKey share that flag: it is set true at
 * once when there is no key, and set false when there is one, so the wait lasts until other code
 * sets it. OnExit deletes the login form if it is open.
 */
namespace GameStage
{
  using UnityEngine;
  using System.Collections;
  using InHouse;
  using InHouse.Framework;
  using ValtaNix;


  public class StgLogin : StageBase
  {
      public override int GetStageID()
      {
          return (int)Stage.eSTAGELIST.Login;
      }

      protected override void OnUpdateAfterStagePrework()
      {
      }

      public override void OnPrepareSceneChange()
      {
          Debug.Log(string.Format("{0}.OnPrepareSceneChange", this.GetType().Name));
      }
      public override void OnEnter()
      {
          Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));

          TsLoader.localRoot = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
          TsLoaderManager.Instance.ObjectLoadType = TsLoadRequest.LoadType.AssetBundleLoad;

          // 씬 시작 태스크
          this.StartTaskSerial(CommonTasks.LoadEmptyScene());
          this.StartTaskSerial(CommonTasks.MemoryCleaning(true, true));


          this.StartTaskSerial(this.PostLoadProc());

          this.StartTaskSerial(this.AutoLogin_REQ());
          this.StartTaskSerial(this.WaitCheckAuthKey());

          this.StartTaskSerial(this.OpenUILogin());


          this.StartTaskSerial(CommonTasks.FinishLoading());
      }

      IEnumerator AutoLogin_REQ()
      {
          yield return true;
          if (!TsPlatform.IsEditor)
          {
              // The login type is read from PlayerPrefs with 0 as the default, and here it is only
              // logged.
              int iLoginType = PlayerPrefs.GetInt("ToyLogin", 0);

              Debug.LogError("iLoginType=" + iLoginType);

              string strAuthKey = AuthKey.GetAuthKey();

              Debug.LogError("strAuthKey=" + (string.IsNullOrEmpty(strAuthKey) ? "(empty)" : "(set)"));

              if (strAuthKey != string.Empty && strAuthKey != string.Empty)
              {
                  // A stored key starts auto-login. CheckAutoLogin is cleared so that
                  // WaitCheckAuthKey holds the chain, the auth, game and battle connections are
                  // quit, and the auth connection is reopened.
                  User.Instance.IsAutoLogin = true;
                  TsPlatform.CheckAutoLogin = false;

                  PROTOCOL.BaseNet_Auth.GetInstance().Quit();
                  PROTOCOL.BaseNet_Game.GetInstance().Quit();
                  PROTOCOL.BaseNet_Battle.GetInstance().Quit();

                  PROTOCOL.BaseNet_Auth.GetInstance().ConnectAuth();
              }
              else
              {
                  // With no key, the following wait step passes at once.
                  TsPlatform.CheckAutoLogin = true;
              }
          }
      }

      IEnumerator WaitCheckAuthKey()
      {
          yield return true;
          if (!TsPlatform.IsEditor)
          {
              // Devices only; in the editor this step never waits.
              while (!TsPlatform.CheckAutoLogin)
              {
                  yield return true;
              }
          }
      }

      IEnumerator PostLoadProc()
      {
          yield return true;

          // BGM 설정이 없으면 Sound on
          if (TsPlatform.IsEditor && PlayerPrefs.GetInt("BgmSetting", 0) == 0)
          {
              // Runs in the editor only when BgmSetting is 0 or unset. The music object is created
              // just once and reused if it already exists.
              GameObject OstListener = GameObject.Find("_LoginOST");
              if (OstListener == null)
              {
                  OstListener = new GameObject("_LoginOST");

                  // A new AudioListener is added only when none exists; otherwise the current
                  // listener is detached and enabled.
                  if (GameObject.FindObjectOfType<AudioListener>() == null)
                  {
                      OstListener.AddComponent<AudioListener>();
                  }
                  else
                  {
                      // 신엔진 에디터에서 돌리면 AudioListener가 파편으로 날라다니면서 붙음. 이를 청소
                      if (TsAudioManager.Instance.CurrentAudioListener != null)
                      {
                          TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                          TsAudioManager.Instance.CurrentAudioListener.enabled = true;
                      }
                  }

                  // Stage하나를 유지하기 위함
                  if (OstListener.GetComponent<LoginOST>() == null)
                  {
                      OstListener.AddComponent<LoginOST>();
                  }

                  // 이게 중요
                  GameObject.DontDestroyOnLoad(OstListener);

                  // Music plays looped at 0.7 volume on the object kept by DontDestroyOnLoad
                  // above, so it lasts until StgNPatchLauncher fades it out.
                  AudioSource audio = OstListener.AddComponent<AudioSource>();
                  audio.clip = (AudioClip)Resources.Load("sound/ost/ART-TITLE-BGM");
                  audio.volume = 0.7f;
                  audio.loop = true;
                  audio.Play();
              }
          }

          // 명칭
          if (UIFormManager.Instance.OpenUIForm<UINames>("NAMES") == null)
          {
              Debug.LogError("NAMES Form Open Fail");
          }

          UINoticeMessageManager.Instance.SetNotifyMessage();
          EventManager.Instance.InitEventData();

          // 배속설정을 처음으로 초기화 해줌
          Time.timeScale = 1.0f;
      }

      IEnumerator OpenUILogin()
      {
          yield return true;

          // The form opens only when no user ID is set. A logged-in user also skips the auto-login
          // reset, the scissor change and the ambient lighting change.
          if (User.Instance.UserID == 0)
          {
              UILogin login = UIFormManager.Instance.OpenUIForm<UILogin>("LOGIN");
              if (login != null)
              {
                  // The room type is reset only if the form actually opened.
                  User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE;
              }

              if (false == TsPlatform.IsEditor)
              {
                  if (TsPlatform.IsAndroid)
                  {
                      IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Open UI Login");
                  }
              }
              User.Instance.IsAutoLogin = false;

              foundation.NrTSingleton<QualityManager>.Instance.SetCameraScissor(false);

              RenderSettings.ambientLight = MelreLix.ShaderUtility.NewHSV(78, 89, 103, 255);
              RenderSettings.ambientIntensity = 1.2f;
          }
      }
      public override void OnExit()
      {
          UILogin login = UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
          if (login != null)
          {
              // Deletes the login form only if it is still open.
              login.Delete();
          }
      }

      #region delegate
      void OnChangePreDownloadStage(int stgID)
      {

      }
      #endregion
  }



}
