/*
 * Finds shared materials whose names contain "Instance" and destroys them a few at a time, then
 * unloads unused assets and forces a garbage collection. CheckMemory fills the list and sets the
 * check flag. StartMemoryClean then runs the coroutine through that list, and StopCleaning empties
 * the list and clears the flag. The instance is created on first access on a GameObject that
 * survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class MemoryCleaner: MonoBehaviour
{
	// singletone
	private static MemoryCleaner _instance = null;
	public static MemoryCleaner instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject ("@MemoryCleaner");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<MemoryCleaner>();
			}
			
			return _instance;
		}
	}
	List<Material> _listMat = new List<Material>();

	bool _bisCheckEnd = false;
	public void CheckMemory()
	{
		CheckMaterials();
	}

	public void StartMemoryClean()
	{
		StartCoroutine("CleaningMemory");
	}

	public void StopCleaning()
	{
		// The coroutine is stopped by name only when the check flag is set. The list and the flag
		// are reset either way.
		if (_bisCheckEnd)
			StopCoroutine("CleaningMemory");

		_listMat.Clear();
		_bisCheckEnd = false;
	}

	void CheckMaterials()
	{
		var mats = Resources.FindObjectsOfTypeAll<Renderer>();
		for (int i = 0, count = mats.Length ; i < count ; i++)
		{
			Material material;
			material = mats[i].sharedMaterial;

			if (material == null) continue;
			// Every renderer is scanned, including inactive ones and assets, so one material can
			// be added more than once.
			if (material.name.Contains("Instance"))
				_listMat.Add (material);
		}

		_bisCheckEnd = true;
	}

	IEnumerator CleaningMemory()
	{
		if (_bisCheckEnd == false)
			yield return true;


		int iCount = _listMat.Count;
		int iCheckCnt = 0;
		Material tempMat = null;
		for (int i = 0 ; i < iCount ; i++)
		{
			iCheckCnt++;

			if(_listMat[i] != null)
			{
				tempMat = _listMat[i];
				// The slot is nulled before the material is destroyed, so a later pass skips it.
				_listMat[i] = null;
				
				Destroy(tempMat);
			}

			// 다이나믹 한 사용에 따라서 시간값 변경
			if ( iCheckCnt > 4 ) 
			{
				iCheckCnt = 0;
				yield return new WaitForSeconds(2.0f);
			}
		}

		Resources.UnloadUnusedAssets();
		GC.Collect();
		GC.WaitForPendingFinalizers();
	
		_listMat.Clear();
	}
}
