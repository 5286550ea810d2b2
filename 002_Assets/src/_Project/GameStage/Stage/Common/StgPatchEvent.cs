/*
 * Runs the patch event stage. It requests an effect map bundle in the background, waits for the
 * download callback, installs the patch input, loads text tables from the local file root and
 * spawns one NPC. Once that actor finishes loading, the stage hands it to PatchPage and starts the
 * patch page. The _bLoadEffectMap flag links the asynchronous download callback to the serial task
 * chain. Each update forwards to PatchPage.Update, and OnExit destroys a finished launcher and
 * clears the hero message box, actors and effects.
 */
namespace GameStage
{
	using UnityEngine;
	using System.Collections;
	using TsBundle;
	using MelreLix;
	using NPatch;
	using Teldetec.Framework.Stage;
    using InHouse;
    using InHouse.Framework;
    using StageAid = InHouse.Framework.StageAid;

    public class StgPatchEvent : StageBase
	{
		/// <summary>
		/// Set only in _CompleteDownloadCallback once the bundle's asset is instantiated, and
		/// _PostUILoadProc keeps waiting while it is false.
		/// </summary>
		bool _bLoadEffectMap = false;


		public override int  GetStageID()
		{		
			return (int)Stage.eSTAGELIST.PatchEvent;
		}		

		public override void OnPrepareSceneChange()
		{
			// Progress steps up only when PatchPage has reached Setp_3.
			if (foundation.NrTSingleton<PatchPage>.Instance.Step == PatchPage.eStep.Setp_3)
            {
                StageAid.Progress.StepUpMain(1);
			}
		}

		public override void OnEnter()
		{
			Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));

			this.StartTaskSerial(CommonTasks.Initializing(3.0f));

			// 씬 시작 태스크
			this.StartTaskSerial(CommonTasks.LoadEmptyScene());
			this.StartTaskSerial(CommonTasks.MemoryCleaning(true, true));

			// 현재 스테이지
			if( foundation.NrTSingleton<PatchPage>.Instance.Step == PatchPage.eStep.Setp_3 )
			{
				CommonTasks.LoadLoadingPage();
			}
			this.StartTaskSerial(_LoadEffectMap());

            this.StartTaskSerial(this._PostUILoadProc());
			this.StartTaskSerial( this._LoadNDT() );

			this.StartTaskSerial(this._LoadChar());	

			this.StartTaskSerial(this._WaitChar());

            this.StartTaskSerial(CommonTasks.FinishLoading());
        }

        public override void OnExit()
		{
			if (NPatch.LauncherHandler.Instance != null)
			{
				if (NPatch.LauncherHandler.Instance.isFinish)
				{
					// The launcher object is destroyed only once it reports isFinish.
					Object.Destroy(NPatch.LauncherHandler.Instance.gameObject);
				}
			}

			if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null)
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
			}
			UIFormManager.Instance.CloseUIForm<UIHeroMessageBox>("HeroTalkBox");
            ActorManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();
        }

		protected override void OnUpdateAfterStagePrework()
		{
			// Drives the patch page once per frame while this stage is active.
			foundation.NrTSingleton<PatchPage>.Instance.Update();
		}

		IEnumerator _LoadNDT()
		{
			yield return true;
			// Every table below is read as text from the local file root, without a protocol
			// prefix.
			string strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);

			foundation.NrTSingleton<TableText>.Instance.LoadTextList_TXT(strRootPath);
			foundation.NrTSingleton<TableEffect_Unit>.Instance.LoadTXT(strRootPath, @"ndt/effect_unit");
			foundation.NrTSingleton<TableCharInfo>.Instance.LoadTXT(strRootPath, @"ndt/charinfo");
			foundation.NrTSingleton<TableCharAniInfo>.Instance.LoadTXT(strRootPath, @"ndt/charaniinfo");
			foundation.NrTSingleton<TableLoading_Data>.Instance.LoadTXT(strRootPath, @"ndt/lodingpage");
			foundation.NrTSingleton<TableElementInfo>.Instance.LoadTXT(strRootPath, @"ndt/element_info");

            TsAudioManager.Instance.FirstInit();

			// Called after the character info and animation info tables above have been loaded.
			foundation.NrTSingleton<TableCharInfo>.Instance.LoadAniInfo();
		}

		IEnumerator _LoadEffectMap()
		{
			yield return true;

			string strPath = MelreLix.StringBuilder.StringFormat(@"bundle/effect/etc/fx_direct_library_mobile{0}.assetbundle", TsPlatform.GetPlatformfixByLeader());
			// Gets the existing bundle item for this path or creates one, and sets the callback
			// and item type before the download is requested. The path suffix comes from
			// GetPlatformfixByLeader.
			WWWItem wItem = Holder.TryGetOrCreateBundle(strPath, Option.defaultStackName);
			wItem.SetCallback(new PostProcPerItem(_CompleteDownloadCallback), null);
			wItem.SetItemType(ItemType.GAMEOBJECT);
            // The download runs in the BACKGROUND group. This coroutine returns without waiting,
            // and completion arrives through _CompleteDownloadCallback.
            TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.BACKGROUND);
		}

		private void _CompleteDownloadCallback(IDownloadedItem wItem, object obj)
		{
			// The map is instantiated and the flag is set only when the bundle can be accessed;
			// otherwise the callback does nothing.
			if (wItem.canAccessAssetBundle == true)
			{
				GameObject go = Object.Instantiate(wItem.mainAsset) as GameObject;
					_bLoadEffectMap = true;

                // 문구박스 처리
                foundation.NrTSingleton<PatchPage>.Instance.FindBooxBox();

                if (TsPlatform.IsEditor)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(go);
                }

                // 라이팅 각도
                RenderSettings.ambientLight = MelreLix.ShaderUtility.NewHSV(88, 79, 76, 255);
			}
		}

		IEnumerator _PostUILoadProc()
		{
			yield return true;
			// Waits for the effect map so that the patch input is created only after the map
			// exists.
			while (!_bLoadEffectMap)
			{
				yield return true;
			}

			//////////////////////////////////////////////////////////////////////////
			// 패치에서 사용하는 인풋 생성
			GameObject input = new GameObject("InputPatch", typeof(InputPatch));
			// The patch input object is parented under InputTouch and registered as its input.
			input.transform.parent = InputTouch.Instance.transform;
			InputTouch.Instance.SetInput(input);
			//////////////////////////////////////////////////////////////////////////
		}

		IEnumerator _LoadChar()
		{
			yield return true;
			//////////////////////
			// NPC
			ActorCreateAgent.CreateNPC (0L, new Vector3(-51f, -32, 198f), "iris_cinema_library", "bundle/npc/iris_cinema_library", Char_Define.eCharAnimationType.Stay1, Teldetec.COMMON.eAllyType.Patch_NPC );

		}

		IEnumerator _WaitChar()
		{
			yield return true;

			Actor npcActor = null;
			// Looks up actor id 0, the id _LoadChar used, once per frame until it is registered,
			// and then waits until its load finishes.
			while (npcActor == null)
			{
				npcActor = ActorManager.Instance.GetActor(0L);
				yield return true;
			}
			while(npcActor.FinishLoad == false)
			{
				yield return true;
			}
			npcActor.transform.rotation = Quaternion.AngleAxis(27, Vector3.up);

			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
			foundation.NrTSingleton<PatchPage>.Instance.SetActor(npcActor);

			if (false == TsPlatform.IsEditor)
			{
				// On device builds the stage waits for PatchPage's start movie to finish; in the
				// editor this wait is skipped.
				while (foundation.NrTSingleton<PatchPage>.Instance.FinishStartMovie == false)
				{
					yield return true;
				}
			}

			// ADBrix 퍼스트 경험
			if (false == TsPlatform.IsEditor)
			{
				if (TsPlatform.IsAndroid)
				{
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Open UI Library");
				}
			}
            // The patch page starts only after the actor has been given to PatchPage.
            foundation.NrTSingleton<PatchPage>.Instance.StartPatchPage();
        }


	}
}
