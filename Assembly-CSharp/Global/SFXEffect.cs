using UnityEngine;

/// <summary>An effect shown in the world or on a form: made by EffectManager from a row of effect_unit,
/// it holds the effect's 3D model under it, plays for the row's life time and then goes back to its pool
/// or is deleted.</summary>
public class SFXEffect : MonoBehaviour
{
	public delegate void CallBack(SFXEffect sfxEffect);
	public delegate void DeleteCallBack();

	/// <summary>Where and how long an effect plays (made by EffectUtility.MakeEffectBaseData).</summary>
	public class BaseData
	{
		public GameObject ParentGameObject = null;
		public NrTableEffect_Unit EffectInfo = null;
		public Vector3 Position = Vector3.zero;
		public Vector3 Rotation = Vector3.zero;
		public Vector3 Forward = Vector3.zero;
		public float LifeTime = 0f;
	}

	public uint ID = 0;
	public BaseData baseData = null;
	public GameObject Root3DGameObject = null;
	public CallBack CreateCallback = null;
	public DeleteCallBack DeleteCallback = null;
	public bool IsPlay = false;
	public bool IsPreLoad = false;
	public bool UsePool = false;
	public bool ParticleCheck = false;
	public bool FinishLoad = false;
	public SFXEffect EffectInstant = null;

	private float _fPlayTime = 0f;
	private bool _bPause = false;
	private string _strWeapon = string.Empty;
	private GameObject _resData = null;

	public Animator Animator
	{
		// Searched on every get. Null until the model has loaded.
		get { return Root3DGameObject == null ? null : Root3DGameObject.GetComponentInChildren<Animator>(); }
	}

	public Vector3 Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Quaternion Rotation
	{
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	public static SFXEffect CreateEffect(uint id, BaseData baseData, GameObject resData, CallBack callback, DeleteCallBack delCallback)
	{
		SFXEffect effect = _Create(id, baseData, callback);
		effect.DeleteCallback = delCallback;
		effect._Load(resData);
		return effect;
	}

	public static SFXEffect CreateEffect_UsePool(uint id, BaseData baseData, GameObject resData, CallBack callback, bool bPreLoad)
	{
		SFXEffect effect = _Create(id, baseData, callback);
		effect.UsePool = true;
		effect.IsPreLoad = bPreLoad;
		effect._Load(resData);
		return effect;
	}

	static SFXEffect _Create(uint id, BaseData baseData, CallBack callback)
	{
		// The object's name is the effect code, and Start loads Effect/ plus that name.
		string code = (baseData != null && baseData.EffectInfo != null) ? baseData.EffectInfo.EffectCode : string.Empty;
		GameObject go = new GameObject(code);
		if (baseData != null && baseData.ParentGameObject != null)
			go.transform.parent = baseData.ParentGameObject.transform;
		SFXEffect effect = go.AddComponent<SFXEffect>();
		effect.ID = id;
		effect.baseData = baseData;
		effect.CreateCallback = callback;
		// IsPlay starts true, so the life time counts from creation, even while the model is
		// loading.
		effect.IsPlay = true;
		return effect;
	}

	/// <summary>The model is the resource that EffectManager hands in, else the effect's prefab under Effect/. It loads
	/// as an asset request does, by the next frame: the maker has stored the effect and EffectManager has registered it
	/// before the loaded callback runs. A prefab loaded here ends through EffectManager.FinalizeLoad3DModel, which keeps
	/// it for the next effects of its code.</summary>
	void _Load(GameObject resData)
	{
		_resData = resData;
		// made under a hidden holder (a result form that shows itself once its effect loaded): it loads all the same
		if (!gameObject.activeInHierarchy)
			TsImmortal.bundleService.StartCoroutine(_LoadHidden());
	}

	System.Collections.IEnumerator _LoadHidden()
	{
		yield return null;
		// The effect may have been destroyed by then, and the Unity null check skips it.
		if (this != null)
			Start();
	}

	void Start()
	{
		// Start can run twice (the hidden coroutine's run, then Unity's once the object is shown).
		// FinishLoad makes the second run do nothing.
		if (FinishLoad)
			return;
		string code = gameObject.name;
		if (_resData != null)
		{
			// A resource that was handed in is used as it is, not instantiated.
			FinalizeLoad3DModel(code, ID, _resData);
			return;
		}
		GameObject prefab = Resources.Load("Effect/" + code) as GameObject;
		if (prefab != null)
			EffectManager.Instance.FinalizeLoad3DModel(code, ID, prefab);
		// If that call did not finish this effect, it finishes here with its own copy. A missing
		// prefab still finishes, with no model.
		if (!FinishLoad)
			FinalizeLoad3DModel(code, ID, prefab != null ? Instantiate(prefab) : null);
	}

	public void FinalizeLoad3DModel(string effectCode, uint id, GameObject res)
	{
		// A finished effect ignores later loads, and the id check drops a load meant for another
		// id.
		if (FinishLoad || id != ID)
			return;
		if (res != null)
		{
			Root3DGameObject = res;
			res.transform.parent = transform;
			res.transform.localPosition = Vector3.zero;
		}
		FinishLoad = true;
		EffectInstant = this;
		// A weapon set before the model loaded is applied now.
		if (!string.IsNullOrEmpty(_strWeapon))
			SetWeapon(_strWeapon);
		if (CreateCallback != null)
			CreateCallback(this);
		// The table's scale is applied here only when there is no create callback. Values of 0 and
		// 1 leave the scale as it is.
		if (baseData != null && baseData.EffectInfo != null && baseData.EffectInfo.fScale != 1f && baseData.EffectInfo.fScale != 0f && CreateCallback == null)
			SetScale(baseData.EffectInfo.fScale);
	}

	public void SetPlay()
	{
		IsPlay = true;
		// Each play restarts the life time, and a loaded effect runs its create callback again.
		_fPlayTime = 0f;
		SetActive(true);
		if (FinishLoad && CreateCallback != null)
			CreateCallback(this);
	}

	public void SetPause(bool bPause)
	{
		_bPause = bPause;
		Animator animator = Animator;
		if (animator != null)
			animator.speed = bPause ? 0f : 1f;
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetScale(float fScale)
	{
		transform.localScale = new Vector3(fScale, fScale, fScale);
	}

	/// <summary>Shows only the child of the model named after the weapon (effects made per weapon type).</summary>
	public void SetWeapon(string strWeapon)
	{
		_strWeapon = strWeapon;
		if (Root3DGameObject == null)
			return;
		foreach (Transform child in Root3DGameObject.transform)
			child.gameObject.SetActive(child.name == strWeapon);
	}

	public void PlayAnimation(string strAnimation)
	{
		Animator animator = Animator;
		if (animator == null)
			return;
		if (string.IsNullOrEmpty(strAnimation))
			animator.Play(0, -1, 0f);
		else
			animator.Play(strAnimation, -1, 0f);
	}

	public void Delete()
	{
		IsPlay = false;
		// The callback runs before the object is destroyed.
		if (DeleteCallback != null)
			DeleteCallback();
		Destroy(gameObject);
	}

	void Update()
	{
		// A life time of 0 or less means the effect plays until it is deleted.
		if (!IsPlay || _bPause || baseData == null || baseData.LifeTime <= 0f)
			return;
		_fPlayTime += Time.deltaTime;
		if (_fPlayTime >= baseData.LifeTime)
		{
			// a pooled effect waits hidden for its next use; any other is deleted
			if (UsePool)
			{
				IsPlay = false;
				SetActive(false);
			}
			else
				Delete();
		}
	}
}
