/*
 * Loads an event cut-scene stage made of up to five maps. OnEnter queues a load task and a setup
 * task for each index 0–4. Index 0 loads without the additive flag and the rest load additively. A
 * bundle path already registered with EventManager is not loaded again. Each new map root is
 * renamed and deactivated. Tutorial event verification, an event-active wait and the map-complete
 * flag follow. OnExit removes actors, clears the active-scene flag and drops the five light
 * probes.
 */
using System;
using System.Collections;

using UnityEngine;
using MelreLix;

using InHouse.Framework;
using InHouse.Framework.StageAid;

using Teldetec.COMMON;
using Teldetec.Framework.Stage;

using PROTOCOL;
using PROTOCOL.GAME;

using foundation;
using Core.NavMeshPlus;

namespace GameStage
{
	public class StgEvent : StageBase
	{
		/// <summary>
		/// Holds the load info for the map index processed most recently. It is reset in OnEnter
		/// and reassigned by both _LoadMap and _SetMapData.
		/// </summary>
		private EventCutSceneMapLoadInfo _LoadedMap;
		
		public StgEvent()
		{
		}

		public override int GetStageID()
		{
			return (int)global::Stage.eSTAGELIST.Event;
		}

		protected override void OnUpdateAfterStagePrework()
		{
		}

		public override void OnPrepareSceneChange()
		{
			UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

			Progress.StepUpMain(2);
		}

		public override void OnEnter()
		{
			_LoadedMap = null;

			EventManager.Instance.ActiveEventScene = true;

			Debug.Log(string.Format("{0}.OnEnter", this.GetType().Name));

			StartTaskSerial(CommonTasks.Initializing(3f));
			StartTaskSerial(CommonTasks.MemoryCleaning(true, true));
			UIFormManager.Instance.OpenUIForm<UILoading_Event>("Loading_Direction", TsLoadRequest.LoadType.None, "UI Root (2D)"); 

			NrAudioClipDownloaded.InitMainBGM();

			StartTaskSerial(_LoadMap(0, false));
			StartTaskSerial(_SetMapData(0));

			StartTaskSerial(_LoadMap(1, true));
			StartTaskSerial(_SetMapData(1));

			StartTaskSerial(_LoadMap(2, true));
			StartTaskSerial(_SetMapData(2));

			StartTaskSerial(_LoadMap(3, true));
			StartTaskSerial(_SetMapData(3));

			StartTaskSerial(_LoadMap(4, true));
			StartTaskSerial(_SetMapData(4));

			StartTaskSerial(_EventTriggerStart());

			StartTaskSerial(_WaitEventActive());
			StartTaskSerial(_InitEventStage());
		}

		public override void OnExit()
		{
			ActorManager.Instance.RemoveAll();
			
			EventManager.Instance.ActiveEventScene = false;

			// Removes probe keys CUTSCENE_MAP0 through CUTSCENE_MAP0+4, the same keys that
			// _LoadMap derives for indexes 0–4.
			for (int i = 0; i < 5; ++i)
			{
				LightProbeSwitcher.Instance.RemoveProbe((LightProbeSwitcher.LightProbeMapKey)((int)LightProbeSwitcher.LightProbeMapKey.CUTSCENE_MAP0 + i));
			}
		}

		private IEnumerator _LoadMap(int index, bool additive)
		{
			EventCutSceneMapInfo info = EventManager.Instance.GetEventCutSceneMapInfoByIndex(index);
			
			// An index with no event map is skipped, so fewer than five maps is allowed.
			if (info.EventMapInfo == null)
			{
				yield break;
			}

			_LoadedMap = EventManager.Instance.GetEventCutSceneMapLoadInfo(info.EventMapInfo.MapBundlePath);
			// A bundle path is loaded only when EventManager has no entry for it. The new entry is
			// registered with a null map object, which _SetMapData fills in later.
			if (_LoadedMap == null)
			{
				string eventMapPath = StringBuilder.StringFormat("{0}{1}.assetbundle", info.EventMapInfo.MapBundlePath, TsPlatform.GetPlatformfix());
				 
				StartTaskSerial(CommonTasks.LoadLevelSubScene(eventMapPath, TsBundle.Option.IndependentFromStageStackName, additive));

				StartTaskSerial(LightProbeSwitcher.Instance.Load((LightProbeSwitcher.LightProbeMapKey)((int)LightProbeSwitcher.LightProbeMapKey.CUTSCENE_MAP0 + index), eventMapPath));

				_LoadedMap = EventManager.Instance.SetEventCutSceneMapLoadInfo(info.EventMapInfo.MapBundlePath , null);
			}			

			yield return true;

		}

		private IEnumerator _SetMapData(int index)
		{
			yield return true;

			EventCutSceneMapInfo info = EventManager.Instance.GetEventCutSceneMapInfoByIndex(index);

			if (info.EventMapInfo == null)
			{
				yield break;
			}
			_LoadedMap = EventManager.Instance.GetEventCutSceneMapLoadInfo(info.EventMapInfo.MapBundlePath);

			GameObject mapObject = null;
			// The loaded map root is found by the name "Battle". Renaming it to CUTSCENE_{MapID}
			// keeps the next index's search from finding the same object again.
			if (_LoadedMap.MapObject == null)
			{
				mapObject = GameObject.Find("Battle");
				if (mapObject != null)
				{
					mapObject.name = StringBuilder.StringFormat("CUTSCENE_{0}", info.EventMapInfo.MapID);
					if (TsPlatform.IsEditor == true)
					{
						ShaderUtility.SetShaderSetting<Renderer>(mapObject);
					}
				}

				_LoadedMap.MapObject = mapObject;
				if (_LoadedMap.MapObject != null)
				{
					_LoadedMap.MapObject.SetActive(false);
				}
			}

			// Links the cached load info back to this index's map info entry.
			info.EventMapLoadInfo = _LoadedMap;
		}

		private IEnumerator _EventTriggerStart()
		{

			yield return true;

			// Also closes the achievement form again here, after OnPrepareSceneChange has already
			// closed it.
			EventManager.Instance.EventVerify(typeof(Event_Tutorial));
			UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		}

		private IEnumerator _WaitEventActive()
		{
			yield return true;

			if (EventManager.Instance.IsEventActive == false)
			{
				yield return true;
			}
		}

		private IEnumerator _InitEventStage()
		{
			yield return true;

			// This flag is set only after every map task queued ahead of this one has finished.
			EventManager.Instance.EventMap_LoadComplete = true;

			BlockCheckCollision.StartStage();
		}
	}
}
