using System;
using System.Collections;
using UnityEngine;
using InHouse.Framework.StageAid;
using Core.NavMeshPlus;

namespace GameStage
{
	// The tasks that most stages run on entering: prepare the loading, leave the previous scene,
	// clean memory, load a map scene, and finish the loading.
	public static class CommonTasks
	{
		public static IEnumerator Initializing(float fExpectSec = 3f)
		{
			Progress.AddLoadingQuotas(1);
			yield return true;
			Progress.IncreaseProgress(1f);
		}

		// Leaves the objects of the previous stage's scene (those kept with DontDestroyOnLoad stay).
		public static IEnumerator LoadEmptyScene()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;
			Application.LoadLevel("Empty");
			yield return true;
			Progress.IncreaseProgress(1f);
		}

		public static IEnumerator MemoryCleaning(bool bUnloadUnusedAssets = true, bool bGCCollect = true)
		{
			yield return true;
			if (bUnloadUnusedAssets)
				Resources.UnloadUnusedAssets();
			if (bGCCollect)
				GC.Collect();
		}

		// Loads a map scene bundle (through the bundle service), adds its scene to the loaded ones and waits until it is there.
		public static IEnumerator LoadLevelSubScene(string path, string stackName, bool bUnloadAfterDownload = false)
		{
			Progress.AddLoadingQuotas(1);
			TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(path, stackName);
			wItem.SetItemType(TsBundle.ItemType.SCENE);
			wItem.SetSceneName(System.IO.Path.GetFileNameWithoutExtension(path));
			wItem.SetCallback(null, null);
			TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.RUNTIME, bUnloadAfterDownload);
			while (!wItem.isCompleteAsyncOp)
				yield return true;
			AsyncOperation asyncOp = Application.LoadLevelAdditiveAsync(wItem.sceneName);
			while (!asyncOp.isDone)
				yield return true;
			LoadNavGrids(System.IO.Path.GetFileNameWithoutExtension(path));
			Progress.IncreaseProgress(1f);
		}

		// The navigation grids of a map scene's areas (one GridCells each, named by the area's cid), shipped beside
		// the tables as ndt/map/grid/<map>.json: NavGridMain holds them for SwitchContext.
		static void LoadNavGrids(string sceneName)
		{
			string fix = TsPlatform.GetPlatformfix();
			if (sceneName.EndsWith(fix))
				sceneName = sceneName.Substring(0, sceneName.Length - fix.Length);
			string file = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE) + "ndt/map/grid/" + sceneName + ".json";
			if (!System.IO.File.Exists(file))
				return;
			foreach (GridCells cells in Newtonsoft.Json.JsonConvert.DeserializeObject<GridCells[]>(System.IO.File.ReadAllText(file)))
			{
				cells.InitializeGridCell(0, 4);
				cells.InitializeRuntimeData();
				NavGridMain.AddContext(cells);
				if (NavGridSearch.expectedSearchDepth < cells.cells.Length)
				{
					NavGridSearch.expectedSearchDepth = cells.cells.Length;
					NavGridSearch.InitializeStaticData();
				}
			}
		}

		public static void LoadLoadingPage()
		{
			Progress.StepUpMain(1);
		}

		public static IEnumerator FinishLoading(Action callback = null)
		{
			yield return true;
			Progress.End();
			if (callback != null)
				callback();
		}
	}
}
