/*
 * Exposes a fixed relative text-data folder path through a component found by scene object name.
 * The static GetStrNdtFilePathStatic goes through GetStartup and returns an empty string, with a
 * warning, when that component can't be found.
 */
using System;
using System.Text;

using UnityEngine;

using MelreLix;


public class Startup : MonoBehaviour
{
	public bool USE_LOCALTXTNDTFILE;
	private String NDT_FILE_PATH = "../Mobile/ndt/text/";
	public string GetNdtFilePath() { return NDT_FILE_PATH; }
	
	public static string GetStrNdtFilePathStatic()
	{
		Startup _startup= GetStartup();
		if (null == _startup)
		{
			Debug.LogWarning( MelreLix.StringBuilder.StringFormat("KKIComment2014/1/3/MonoPatch/Helper_TxtToGameData/ _startup == null") );
			return string.Empty;
		}
		return _startup.GetNdtFilePath();
	}
	
	void Awake()
	{
		
	}
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void LoadVersion()
	{
	}
	
	void LoadUserInfo()
	{
	}	
	

	void LoadNDT()
	{	
	}

	
	public static Startup GetStartup()
	{
		GameObject _goStartupObj = GameObject.Find("@Startup");
		if (null == _goStartupObj)
		{
			Debug.Log("mianObj is null.");
			return null;
		}
		
		Startup _startup= _goStartupObj.GetComponent<Startup>();
		if (null == _startup)
		{
			Debug.Log("main framework is null.");
			return null;
		}	
		
		return _startup;
	}	
}
