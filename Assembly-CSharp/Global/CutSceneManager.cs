using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the battle's cut scenes (the world boss's start, appearance, phase and finish). LoadCutScene takes a
/// scene's object out of Resources ahead of time (the raid stage does it while loading), StartCutScene shows it,
/// reports the seconds since it started to OnUpdate every frame and calls OnFinish once its animation, or the cinematic
/// data that the cut-scene table names for it, has run through.
/// </summary>
public class CutSceneManager : MonoBehaviour
{
	public delegate void OnFinish();
	public delegate void OnUpdate(float time);

	public const string CUTSCENE_PATH = "CutScene/";

	private static CutSceneManager _instance = null;
	public static CutSceneManager Instance
	{
		get
		{
			// The first use makes the manager's object, and the loaded scenes sit under it as
			// children.
			if (_instance == null)
			{
				_instance = new GameObject("CutSceneManager").AddComponent<CutSceneManager>();
			}
			return _instance;
		}
	}

	private Dictionary<Define.eCutScene, GameObject> _dicCutScene = new Dictionary<Define.eCutScene, GameObject>();

	private GameObject _goPlaying = null;
	private Define.eCutScene _ePlaying = Define.eCutScene.None;
	private float _fStartTime = 0f;
	private float _fLength = 0f;
	private OnFinish _onFinish = null;
	private OnUpdate _onUpdate = null;

	private bool IsPlaying { get { return _ePlaying != Define.eCutScene.None; } }

	// A world boss map has its own four scenes, numbered from the map's id in the order of the base ones
	// (Start, Appear, Phase, Finish); a map without its own scenes plays the base one.
	public Define.eCutScene GetCutSceneType(Define.eCutScene eBase, int mapID)
	{
		// Only the four world raid scenes have map versions. Any other scene is returned as given.
		if (eBase < Define.eCutScene.CutScene_WorldRaid_Start || eBase > Define.eCutScene.CutScene_WorldRaid_Finish)
			return eBase;

		// The offset keeps the base order. For map 500, Start looks for 500 and Appear for 501. A
		// number the enum lacks falls back to the base scene.
		int iMapScene = mapID + ((int)eBase - (int)Define.eCutScene.CutScene_WorldRaid_Start);
		if (Enum.IsDefined(typeof(Define.eCutScene), iMapScene))
			return (Define.eCutScene)iMapScene;
		return eBase;
	}

	private bool IsLoaded(Define.eCutScene eType)
	{
		// A scene whose object was destroyed counts as not loaded, so LoadCutScene makes it again.
		return _dicCutScene.ContainsKey(eType) && _dicCutScene[eType] != null;
	}

	// Makes the scene's object ready, hidden, under the manager.
	public bool LoadCutScene(Define.eCutScene eType)
	{
		// None is also the "nothing playing" marker and has no prefab.
		if (eType == Define.eCutScene.None)
			return false;
		if (IsLoaded(eType))
			return true;

		// The Resources path is the value's name, so renaming a value needs its prefab renamed.
		GameObject prefab = Resources.Load(CUTSCENE_PATH + eType.ToString(), typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogWarning("CutScene not found : " + eType);
			return false;
		}

		GameObject goScene = Instantiate(prefab);
		goScene.name = eType.ToString();
		goScene.transform.parent = transform;
		goScene.SetActive(false);
		_dicCutScene[eType] = goScene;
		return true;
	}

	public void StartCutScene(Define.eCutScene eType, OnFinish onFinish, OnUpdate onUpdate = null)
	{
		// A scene still running ends without its OnFinish, so only the new caller's callback runs.
		if (IsPlaying)
			_EndCutScene(false);

		if (!LoadCutScene(eType))
		{
			// A scene that can't load finishes at once, so the caller's flow still goes on.
			if (onFinish != null)
				onFinish();
			return;
		}

		_goPlaying = _dicCutScene[eType];
		_goPlaying.SetActive(true);
		_ePlaying = eType;
		_onFinish = onFinish;
		_onUpdate = onUpdate;
		_fStartTime = Time.time;
		// With no clip and no cinematic data the length stays 0, and the scene ends on the next
		// Update.
		_fLength = 0f;

		Animation anim = _goPlaying.GetComponent<Animation>();
		if (anim != null && anim.clip != null)
		{
			_fLength = anim.clip.length;
			anim.Play();
		}

		// a scene that cutscene/cutsceneinfo names runs as long as its cinematic data file (USequence XML) says
		NrTableCutSceneInfo tInfo = TableCutSceneInfo.Instance.Get_CutSceneInfo(eType);
		CutSceneInfo cinematic = new CutSceneInfo();
		// The cinematic data's duration replaces the clip length.
		if (tInfo != null && TsControlUSData_Load.Instance.ReadCutScneData(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE) + tInfo.Value, cinematic))
			_fLength = cinematic.Duration;
	}

	void Update()
	{
		if (!IsPlaying)
			return;

		float fTime = Time.time - _fStartTime;
		if (_onUpdate != null)
			_onUpdate(fTime);

		// OnUpdate also gets the final time before the scene ends.
		if (fTime >= _fLength)
			_EndCutScene(true);
	}

	private void _EndCutScene(bool bCallFinish)
	{
		// The callback is taken and the state cleared before it runs, so OnFinish can start the
		// next scene without this end undoing it.
		OnFinish onFinish = _onFinish;
		if (_goPlaying != null)
			_goPlaying.SetActive(false);
		_goPlaying = null;
		_ePlaying = Define.eCutScene.None;
		_onFinish = null;
		_onUpdate = null;

		if (bCallFinish && onFinish != null)
			onFinish();
	}
}
