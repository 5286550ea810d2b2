/*
 * Sets up and starts a fixed pre-play battle. It loads a map sub-scene bundle and fills
 * SpawnManager with map 501, floor 1, scenario 0 and difficulty 1. It then creates the Battle and
 * GroupCenter objects, aims the camera from the map area table, and waits for the allied actors to
 * load before starting the timer, wave system and battle clock. OnExit clears the actor, bullet
 * and effect managers and destroys the objects made during setup.
 */
using InHouse.Framework;
using StageAid = InHouse.Framework.StageAid;
using System.Collections;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;
using System;
using UnityEngine;


namespace GameStage
{
	public class StgPrePlay : StageBase
	{
		/// <summary>
		/// Fed to SpawnManager and to the map area lookup, so together with scenario 0 they must
		/// name an existing table row.
		/// </summary>
		private int _siFloorID = 1;
		private int _siBattleMapID = 501;

		public override int GetStageID()
		{
			return (int)global::Stage.eSTAGELIST.PrePlay;
		}

		public override void OnPrepareSceneChange()
		{
			// Advances the main loading progress by one step before the scene changes.
			StageAid.Progress.StepUpMain(1);

			Debug.Log( string.Format("{0}.OnPrepareSceneChange", GetType().Name ) );
		}

		protected override void OnUpdateAfterStagePrework()
		{
            CBattleManager.Instance.SkillUpdate();
        }

		/// <summary>
		/// Tasks run in queue order; LoadLoadingPage is called at once rather than queued.
		/// </summary>
		public override void OnEnter()
		{
			Debug.Log( string.Format("{0}.OnEnter", GetType().Name ) );

			StartTaskSerial( CommonTasks.Initializing( 3f ) );
			StartTaskSerial( CommonTasks.LoadEmptyScene() );
			StartTaskSerial( CommonTasks.MemoryCleaning( true, true ) );		
			CommonTasks.LoadLoadingPage();

			StartTaskSerial( CommonTasks.LoadLevelSubScene( "bundle/map/bg_lava_fire_rade_mobile.assetbundle", TsBundle.Option.IndependentFromStageStackName, false ) );
			StartTaskSerial( _InitSetting() );

			StartTaskSerial( PostLoadProc() );
            
			StartTaskSerial( _CreatePlayer() );
			StartTaskSerial( _WaitPlayer() );

			StartTaskSerial( CommonTasks.FinishLoading() );

			StartTaskSerial(_StartBattle());
		}

		public override void OnExit()
		{
			Debug.Log( string.Format("{0}.OnExit", GetType().Name ) );

            if(NPatch.LauncherHandler.Instance != null  && NPatch.LauncherHandler.Instance.isFinish)
            {
                GameObject.Destroy(NPatch.LauncherHandler.Instance.gameObject);
            }

            // Unparenting the listener means it is not destroyed along with its parent if that
            // parent is among the objects destroyed below.
            if (TsAudioManager.Instance.CurrentAudioListener.transform.parent != null) 
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
			}

			ActorManager.Instance.RemoveAll();
			BulletManager.Instance.RemoveAll();
			EffectManager.Instance.RemoveAll();
			GameObject.Destroy( Battle.Instance.gameObject );
            GameObject.Destroy(GroupCenter.Instance.gameObject);         
		}

        IEnumerator _InitSetting()
        {
            yield return true;

            if (TsPlatform.IsEditor)
            {
                GameObject goMap = GameObject.Find("@battlemap");
                if (goMap != null)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goMap);
                }

                goMap = GameObject.Find("@map");
                if (goMap != null)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goMap);
                }

                if (RenderSettings.skybox != null && RenderSettings.skybox.shader != null)
                {
                    RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
                }
            }

            MelreLix.ScreenUtility.FadeOut(0.1f);

        }

        IEnumerator PostLoadProc()
        {
            // Adds one loading quota before the first yield; the matching IncreaseProgress(1)
            // comes after camera setup.
            StageAid.Progress.AddLoadingQuotas(1);
            yield return true;

			User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_PRE_PLAY;
            SpawnManager.Instance.CurrentScenarioID = 0;
            SpawnManager.Instance.CurrentBattleMapID = _siBattleMapID;
            SpawnManager.Instance.CurrentFloorUnique = _siFloorID;
            SpawnManager.Instance.CurrentBattleMapDifficultLevel = 1;

			User.Instance.RandomMapIndex = 1;
            // Both objects must exist before the Battle.Instance calls that follow.
            new GameObject("_Battle", typeof(Battle));
            new GameObject("GroupCenter", typeof(GroupCenter));
			Battle.Instance.BattleInit(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel, false);


            Battle.Instance.InitWaveSystem(false, true);
            Battle.Instance.PreLoadEnemy(false);

            if (Camera.main != null)
            {
                if (CameraBattle.Instance == null)
                {
                    // CameraBattle and highlighting are added only when CameraBattle is missing.
                    Camera.main.gameObject.AddComponent<CameraBattle>();

                    MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);
                }

				NrTableBattle_Map_Area mapArea = NrTSingleton< TableBattle_Map_Area >.Instance.Get( SpawnManager.Instance.CurrentScenarioID, _siBattleMapID, _siFloorID );
				if( null == mapArea )
				{
					Debug.LogError( "mapArea is null" + _siBattleMapID + " " +   _siFloorID );
				}
				else
				{
					Core.NavMeshPlus.NavGridMain.SwitchContext( mapArea.cid );


					// Rotates world forward by the table's Euler angles; for (30, 0, 0) this gives
					// about (0, -0.5, 0.87), a camera tilted 30 degrees down.
					Vector3 v3Forward = Vector3.Normalize( Quaternion.Euler( mapArea.Camera_Rotation[ 0 ] ) * Vector3.forward );

					Camera.main.transform.forward = v3Forward;
					Camera.main.fieldOfView = mapArea.CameraFov;
				}

				// Reuses an existing CameraShake instead of adding a second one; either way it is
				// reinitialised.
				CameraShake cs = Camera.main.gameObject.GetComponent<CameraShake>();
				if( cs == null )
				{
					cs = Camera.main.gameObject.AddComponent<CameraShake>();
				}
				cs.ShakeInit();
            }            

            CameraBattle.Instance.SetAutoCameraMoveUse(true);

			StageAid.Progress.IncreaseProgress(1);
			
            // The cut scene type is chosen by the battle map ID.
            Define.eCutScene cs2 = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Start, SpawnManager.Instance.CurrentBattleMapID);
			CutSceneManager.Instance.LoadCutScene(cs2);
		}

		IEnumerator _CreatePlayer()
		{
			yield return true;
		}

		/// <summary>
		/// Waits on each allied actor, in list order, until its FinishLoad is true. An empty list
		/// costs one extra frame, and a null list costs none.
		/// </summary>
		IEnumerator _WaitPlayer()
		{
			yield return true;
			List<Actor> actorLists = ActorManager.Instance.GetActorList( User.Instance.MyAllyType );
			if(null != actorLists)
			{
                if(actorLists.Count == 0)
                {
                    yield return true;
                }
                int i32Count = actorLists.Count;
				for( int i = 0; i < i32Count; ++i )
				{
					while(false == actorLists[ i ].FinishLoad)
					{
						yield return true;
                    }
				}
			}
		}

		/// <summary>
		/// Ensures the camera carries WorldBoss_AppearAction, then starts the timer, the wave
		/// system and the battle clock in that order.
		/// </summary>
		IEnumerator _StartBattle()
		{
			yield return true;

            Battle.Instance.WorldBossPhase = false;

            WorldBoss_AppearAction action = Camera.main.gameObject.GetComponent<WorldBoss_AppearAction>();
            if (action == null)
            {
                action = Camera.main.gameObject.AddComponent<WorldBoss_AppearAction>();
            }

            BattleTimer.Instance.Play();

            Battle.Instance.StartWaveSystem();
			Battle.Instance.StartBattleTime();		
		}
	}
}
