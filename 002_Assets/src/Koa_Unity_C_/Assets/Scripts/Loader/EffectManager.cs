/*
 * Creates, tracks and recycles effect instances, and caches the loaded prefab for each effect code
 * so that new instances are clones of it. Every effect gets a sequential id in a shared registry.
 * Pools are filled in two stages: CreateEffectPool or IncreaseEffectPool builds one placeholder
 * right away when the prefab is not cached yet and records the remaining count in _dicPoolCheck.
 * Once FinalizeLoad3DModel caches the prefab, IsEffectPoolWorkingEnd clones the pending copies.
 * GetEffectPool hands out idle pooled effects, DisableEffectPool returns them to the group object,
 * and RemoveAll deletes everything and resets ids and counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager {
    /// <summary>
    /// Next id handed out by _GetNextRegistNum; RemoveAll sets it back to 0.
    /// </summary>
    private uint _nCurrentRegistNum = 0;
    /// <summary>
    /// Removal sets an entry to null rather than removing the key, so ContainsKey stays true for
    /// retired ids.
    /// </summary>
    private Dictionary<uint, SFXEffect> _DicEffect = new Dictionary<uint, SFXEffect>();
	/// <summary>
	/// Holds effects whose id was already present in _DicEffect; only RemoveAll deletes them.
	/// </summary>
	private List<SFXEffect> _listEffect = new List<SFXEffect>();
	/// <summary>
	/// AddResource ignores repeated codes, so the first prefab stored for a code is kept;
	/// GetResource returns clones of it.
	/// </summary>
	private	Dictionary<string, GameObject> _resourceContainer = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Parent for idle or unparented effects; it is kept across scene loads.
	/// </summary>
	public GameObject _goEffectGroup = null;	
  
    // 검색 최적화용
    private Dictionary<string, EffectPool> _dicEffectPool = new Dictionary<string, EffectPool>();
    /// <summary>
    /// Counts pooled effects flagged as preload; within this class CompletePreloadCount is only
    /// reset, never incremented.
    /// </summary>
    private int _CreateeffectPoolCount = 0;
    public int CompletePreloadCount = 0;
    private bool m_bShowEffect = true;
    public bool isLodingEnd = true;

    public EffectManager()
    {
        _goEffectGroup = new GameObject("@_EffectGroup");
        GameObject.DontDestroyOnLoad(_goEffectGroup);
    }
    private static EffectManager _instance = null;

    public static EffectManager Instance
    {
        get
        {
            // Created lazily on first access; the constructor creates a GameObject, so this must
            // first run where Unity allows object creation.
            if (_instance != null) return _instance;

            // 생성해서 return
            _instance = new EffectManager();
            return _instance;
        }
    }

    public GameObject EffectGroup
    {
       get 
       {
		   // Unity's overloaded == makes a destroyed object compare equal to null, so a destroyed
		   // group is recreated here.
		   if( _goEffectGroup == null )
		   {
	           _goEffectGroup = new GameObject("@_EffectGroup");
	           GameObject.DontDestroyOnLoad(_goEffectGroup);
		   }
           return _goEffectGroup;
       }
    }
    public bool IsCompletePreLoad
    {
        get
        {
            // With three preload effects created and CompletePreloadCount at 3 this is true; with
            // both at 0 it is also true.
            if (_CreateeffectPoolCount == CompletePreloadCount) return true;

            return false;
        }
    }
    public bool ShowEffect
    {
        set
        {
            m_bShowEffect = value;
        }
        get
        {
            return m_bShowEffect;
        }
    }
    private uint _GetNextRegistNum ()
    {
        if (_nCurrentRegistNum < 0) _nCurrentRegistNum = 0;
        // Post-increment: successive calls return 0, 1, 2 and so on; a uint wraps to 0 after its
        // maximum.
        uint num = _nCurrentRegistNum;
        _nCurrentRegistNum++;
        return num;
    }
	
	/// 컬백을 받을수 잇는 생성
    public SFXEffect CreateEffect(SFXEffect.BaseData baseData, SFXEffect.CallBack callback)
    {
        // Returns null when effects are hidden or the data is incomplete, so every caller must
        // null-check the result.
        if (!ShowEffect) return null;
        if (baseData == null) return null;
        if (baseData.EffectInfo == null) return null;

		// GetResource yields a fresh clone, or null when the code is not cached yet; null is
		// passed on to SFXEffect.CreateEffect.
		GameObject resData = GetResource(baseData.EffectInfo.EffectCode);
        SFXEffect newEffect = null;
        newEffect = SFXEffect.CreateEffect(_GetNextRegistNum(), baseData, resData, callback, null);
        AddEffect(newEffect, newEffect.ID);
        return newEffect;
    }	

    /// 컬백을 받을수 잇는 생성
    public SFXEffect CreateEffect(SFXEffect.BaseData baseData, SFXEffect.CallBack callback,SFXEffect.DeleteCallBack delCallback)
    {
        if (!ShowEffect) return null;

        if (baseData == null) return null;
        if (baseData.EffectInfo == null) return null;

        GameObject resData = GetResource(baseData.EffectInfo.EffectCode);
        SFXEffect newEffect = null;
        newEffect = SFXEffect.CreateEffect(_GetNextRegistNum(), baseData, resData, callback, delCallback);

        AddEffect(newEffect, newEffect.ID);
        return newEffect;
    }
    /// <summary>
    /// MakeEffectBaseData returns null for a code missing from the table, and the overload called
    /// below then returns null.
    /// </summary>
    public SFXEffect CreateEffect(GameObject go,string strEffectCode,SFXEffect.CallBack callback)
    {
        if (!ShowEffect) return null;
        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(go, strEffectCode);
        SFXEffect newEffect = Instance.CreateEffect(baseData,callback);
        return newEffect;
    }
	/// 3D 모델을 로딩후 리소스에 담음
	public void FinalizeLoad3DModel(string effectCode, uint id, GameObject root3DGameObject)
	{
		// Caches the loaded model unless the code already has one, then takes a clone of the
		// cached entry for the waiting effect.
		AddResource(effectCode, root3DGameObject);
		GameObject res = GetResource(effectCode);
		
		// effect 로딩, effectpool로딩
		SFXEffect sfxEffect = GetEffect(id);
		
		if (sfxEffect == null) sfxEffect = GetEffectPool(id);
		
		// Only the effect registered under this id receives the clone; if none is found, the clone
		// is left unused.
		if (sfxEffect != null)
		{
			sfxEffect.FinalizeLoad3DModel(effectCode, id, res);
		}
		return;
	}


	//리소스를 불려올때 사용
	public void AddResource(string effectCode, GameObject res)
	{
        if (!_resourceContainer.ContainsKey(effectCode))
            _resourceContainer.Add(effectCode, res);
    }
	//해당 리소스를 넘겨줄때 사용
	public GameObject GetResource(string effectCode)
	{
		if(_resourceContainer.ContainsKey(effectCode))
		{
			// A code whose cached value is null yields null instead of a clone.
			if(_resourceContainer[effectCode] == null) return null;
			GameObject go = GameObject.Instantiate(_resourceContainer[effectCode]) as GameObject;
			return go;
		}
		return null;
	}

    public SFXEffect GetEffect(uint id)
    {
        if (_DicEffect.ContainsKey(id)) return _DicEffect[id];

        return null;
    }

    /// <summary>
    /// A duplicate id goes to _listEffect instead of replacing the registered effect, so RemoveAll
    /// still deletes both.
    /// </summary>
    public void AddEffect(SFXEffect effect, uint id)
    {
        if (!_DicEffect.ContainsKey(id))
            _DicEffect.Add(id, effect);
        else
            _listEffect.Add(effect);
    }

    /// <summary>
    /// Per-code pool; entries can become null after InitEffectPool.
    /// </summary>
    public class EffectPool
    {
        public List<SFXEffect> effect;
    }

    /// <summary>
    /// 전체 이펙트에 대한 처리 완료 확인
    /// </summary>
    public bool IsEffectPoolWorkingEnd()
    {
        // For each pending code whose prefab is cached, clones the pending number of copies, using
        // the first non-null pooled effect as the template for baseData and callback. Clones start
        // inactive and idle. Codes without a cached prefab stay pending. Returns false while
        // anything is pending, otherwise isLodingEnd.
        List<string> removeList = new List<string>();

        foreach (KeyValuePair<string, int> value in _dicPoolCheck)
        {
            GameObject go = null;

            if (_resourceContainer.ContainsKey(value.Key))
                go = _resourceContainer[value.Key];

            if (go == null) continue; //아직 에셋이 로드가 안되었다.

            List<SFXEffect> effectList = _dicEffectPool[value.Key].effect;
            // An empty pool has no template, so its pending count is dropped without creating
            // anything.
            if (effectList.Count < 1)
            {
                removeList.Add(value.Key);
                continue;
            }

            // If every entry is null, tempEffect ends as null and the loop below creates nothing.
            SFXEffect tempEffect = effectList[0];
            for (int i = 0, maxi = effectList.Count; i < maxi; ++i)
            {
                tempEffect = effectList[i];
                if (tempEffect != null) break;
            }

            // For example, a pending count of 4 adds four inactive clones to the pool and to the
            // registry.
            for (int i = 0; i < value.Value; ++i)
            {
                if (tempEffect == null) break;
                GameObject resData = GameObject.Instantiate(go) as GameObject;
                SFXEffect newEffect = SFXEffect.CreateEffect_UsePool(_GetNextRegistNum(), tempEffect.baseData, resData, tempEffect.CreateCallback, false);
                if (newEffect != null)
                {
                    newEffect.IsPlay = false;
                    newEffect.gameObject.SetActive(false);
                }
                AddEffect(newEffect, newEffect.ID);
                effectList.Add(newEffect);
            }

            // Keys are collected and removed after the loop because a Dictionary cannot be
            // modified while it is being enumerated.
            removeList.Add(value.Key);
        }

        int removeMaxi = removeList.Count;
        for (int i = 0; i < removeMaxi; ++i)
            _dicPoolCheck.Remove(removeList[i]);

        if (_dicPoolCheck.Count > 0) return false;
        return isLodingEnd;
    }

    /// <summary>
    /// Number of clones still to be made for each effect code.
    /// </summary>
    private Dictionary<string, int> _dicPoolCheck = new Dictionary<string, int>();
    /// <summary>
    /// Without a cached prefab, creates one effect now with a null resource and queues poolCnt - 1;
    /// with a cached prefab, queues all poolCnt. For example, poolCnt 5 with no prefab gives 1
    /// effect now and 4 pending. Nothing is cloned here; IsEffectPoolWorkingEnd must run
    /// afterwards.
    /// </summary>
    public void CreateEffectPool(SFXEffect.BaseData baseData, SFXEffect.CallBack callback, string strKey, int poolCnt, bool bPreLoad = false)
    {
        if (!_dicEffectPool.ContainsKey(strKey))
        {
            EffectPool emp = new EffectPool();
            emp.effect = new List<SFXEffect>();
            _dicEffectPool.Add(strKey, emp);
        }
        List<SFXEffect> list = _dicEffectPool[strKey].effect;

        GameObject resData = null;

        if (_resourceContainer.ContainsKey(strKey) && _resourceContainer[strKey] != null)
            resData = _resourceContainer[strKey];

        if (resData == null)
        {
            SFXEffect newEffect = SFXEffect.CreateEffect_UsePool(_GetNextRegistNum(), baseData, resData, callback, bPreLoad);
            AddEffect(newEffect, newEffect.ID);
            if (newEffect != null) list.Add(newEffect);
            // Only effects flagged as preload count toward IsCompletePreLoad.
            if (newEffect.IsPreLoad) _CreateeffectPoolCount++;

            if (poolCnt - 1 > 0)
            {
                if (_dicPoolCheck.ContainsKey(strKey)) _dicPoolCheck[strKey] += poolCnt - 1;
                else _dicPoolCheck.Add(strKey, poolCnt - 1);
            }
        }
        else
        {
            if (poolCnt > 0)
            {
                if (_dicPoolCheck.ContainsKey(strKey)) _dicPoolCheck[strKey] += poolCnt;
                else _dicPoolCheck.Add(strKey, poolCnt);
            }
        }
    }

    /// <summary>
    /// Like CreateEffectPool, but with a cached prefab it queues poolCnt minus the current pool
    /// size: a pool of 2 with poolCnt 5 queues 3. When the code already has a pending count,
    /// poolCnt itself is added. When flag is set, pending work is processed at once.
    /// </summary>
    public void IncreaseEffectPool(SFXEffect.BaseData baseData, SFXEffect.CallBack callback, string strKey, int poolCnt, bool bPreLoad = false)
    {
        bool flag = false;
        if (!_dicEffectPool.ContainsKey(strKey))
        {
            EffectPool emp = new EffectPool();
            emp.effect = new List<SFXEffect>();
            _dicEffectPool.Add(strKey, emp);
        }

        GameObject resData = null;

        if (_resourceContainer.ContainsKey(strKey) && _resourceContainer[strKey] != null)
            resData = _resourceContainer[strKey];

        if (resData == null)
        {
            SFXEffect newEffect = SFXEffect.CreateEffect_UsePool(_GetNextRegistNum(), baseData, resData, callback, bPreLoad);
            AddEffect(newEffect, newEffect.ID);

            if (newEffect != null)
            {
                List<SFXEffect> list = _dicEffectPool[strKey].effect;
                list.Add(newEffect);
            }
            if (newEffect.IsPreLoad) _CreateeffectPoolCount++;

            if (poolCnt - 1 > 0)
            {
                if (_dicPoolCheck.ContainsKey(strKey))
                {
                    _dicPoolCheck[strKey] += poolCnt - 1;
                    flag = true;
                }
                else
                    _dicPoolCheck.Add(strKey, poolCnt - 1);
            }
        }
        else
        {
            if (poolCnt > 0)
            {
                List<SFXEffect> effectList = _dicEffectPool[strKey].effect;

                int diff = poolCnt - effectList.Count;
                if (diff > 0)
                {
                    flag = true;
                    if (_dicPoolCheck.ContainsKey(strKey)) _dicPoolCheck[strKey] += poolCnt;
                    else _dicPoolCheck.Add(strKey, diff);
                }
            }
        }

        // Processes the pending counts of every code, not only strKey.
        if (flag) IsEffectPoolWorkingEnd();
    }

    /// <summary>
    /// Creates poolCnt effects immediately, each from its own GetResource clone, which is null when
    /// the prefab is not cached. A pool of 2 with poolCnt 3 runs i from 2 to 4, adding three.
    /// baseData.EffectInfo must be non-null.
    /// </summary>
    public void CreateSkillEffectPool(SFXEffect.BaseData baseData, SFXEffect.CallBack callback, string strKey, int poolCnt, bool bPreLoad = false)
    {
        if (!_dicEffectPool.ContainsKey(strKey))
        {
            EffectPool emp = new EffectPool();
            emp.effect = new List<SFXEffect>();
            _dicEffectPool.Add(strKey, emp);
        }

        List<SFXEffect> list = _dicEffectPool[strKey].effect;

        for (int i = list.Count, iMax = list.Count + poolCnt; i < iMax; ++i)
        {
            GameObject resData = GetResource(baseData.EffectInfo.EffectCode);
            SFXEffect newEffect = null;

            newEffect = SFXEffect.CreateEffect_UsePool(_GetNextRegistNum(), baseData, resData, callback, bPreLoad);

            AddEffect(newEffect, newEffect.ID);
            if (newEffect == null) continue;
            list.Add(newEffect);
            if (newEffect.IsPreLoad) _CreateeffectPoolCount++;
        }
    }

    /// <summary>
    /// lifeTime 0값
    /// - 이펙트에 정의된 lifeTime으로 세팅.
    /// lifeTime 0 이상 값
    /// - 세팅된 lifTie으로 세팅.
    /// </summary>
    public SFXEffect GetEffectPool(string effectCode, float lifeTime = 0f, bool createEffect = true)
    {
        // Starts and returns the first non-null effect whose IsPlay is false. If every effect is
        // playing it returns null and does not grow the pool. An unknown code with createEffect
        // set builds a pool of one and returns its last entry.
        SFXEffect se = null;
        if (_dicEffectPool.ContainsKey(effectCode))
        {
            EffectPool emp = _dicEffectPool[effectCode];

            if (emp != null && emp.effect != null)
            {
                for (int i = 0, iMax = emp.effect.Count; i < iMax; ++i)
                {
                    se = emp.effect[i];
                    if (se == null) continue;
                    if (se.IsPlay == false)
                    {
						// The overwrite stays on the pooled effect's baseData, so later reuses
						// with lifeTime 0 keep this value.
						if(lifeTime != 0f) se.baseData.LifeTime = lifeTime;
						se.SetPlay();
                        return se;
                    }
                }
                se = null;
            }
        }
        else if (createEffect)
        {
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(effectCode);
            IncreaseEffectPool(baseData, EffectUtility.OnCallbak, effectCode, 1, false);
            List<SFXEffect> list = _dicEffectPool[effectCode].effect;
            // An effect returned on this path is not started with SetPlay, unlike a reused one.
            if (list.Count > 0) se = list[list.Count - 1];
        }
        return se;
    }
    public SFXEffect GetEffectPool(uint id)
    {
        if (_DicEffect.ContainsKey(id)) return _DicEffect[id];

        return null;
    }

    /// <summary>
    /// Recycles only effects with UsePool set: it runs the delete callback, reparents to the group,
    /// resets scale and animator speed, and marks the effect inactive and idle. It returns false
    /// otherwise, which tells RemoveEffect to delete the effect.
    /// </summary>
    public bool DisableEffectPool(uint id)
    {
        if (_DicEffect == null) return false;

        if (_DicEffect.ContainsKey(id))
        {
            SFXEffect se = _DicEffect[id];
            if (se == null || Instance.EffectGroup == null ||se.UsePool == false) return false;

            if (se.DeleteCallback != null)
                se.DeleteCallback();

            se.transform.parent = Instance.EffectGroup.transform;
            se.baseData.ParentGameObject = Instance.EffectGroup;

            se.transform.localScale = Vector3.one;

            if (se.Animator != null) se.Animator.speed = 1f;
			
            se.SetActive(false);

            se.IsPlay = false;
			
            return true;

        }

        return false;
    }

    /// <summary>
    /// Nulls every pool entry without deleting the objects, keeping the pool keys and list lengths.
    /// After this GetEffectPool skips those entries and returns null for existing codes. Also
    /// clears the prefab cache and both preload counters.
    /// </summary>
    public void InitEffectPool()
    {
        if (_dicEffectPool != null)
        {
            foreach (KeyValuePair<string, EffectPool> value in _dicEffectPool)
            {
                List<SFXEffect> effectList = value.Value.effect;
                for (int i = 0, iMax = effectList.Count; i < iMax; ++i)
                    effectList[i] = null;
            }
        }

        _resourceContainer.Clear();

        CompletePreloadCount = 0;
        _CreateeffectPoolCount = 0;
    }
	
	/// <summary>
	/// Recycles a pooled effect; otherwise deletes it and nulls its entry. The result is null in
	/// every case.
	/// </summary>
	public SFXEffect RemoveEffect( uint id )
	{
        if (!DisableEffectPool(id))
        {
            if (_DicEffect.ContainsKey(id))
            {
                if (_DicEffect[id] != null)
                {
                    _DicEffect[id].Delete();
                    _DicEffect[id] = null;
                    return null;
                }
            }
        }
        return null;
	}		
	/// <summary>
	/// Forgets the effect without deleting it; the id key stays in the registry.
	/// </summary>
	public void RemoveFromList( uint id )
	{
		if( _DicEffect.ContainsKey(id) )
		{
			if( _DicEffect[id] != null )
			{
				_DicEffect[id] = null;
			}
		}
	}		

    /// <summary>
    /// Clears the cache, deletes duplicate-id effects and then registered effects, and resets ids
    /// only after the registry is empty. Pools and pending counts are cleared last.
    /// </summary>
    public void RemoveAll()
    {
        foreach (KeyValuePair<string, GameObject> value in _resourceContainer)
        {
            GameObject go = null;
            go = value.Value;
            go = null;
        }

        _resourceContainer.Clear();

        for (int i = 0, imax = _listEffect.Count; i < imax; ++i)
        {
            if (_listEffect[i] != null)
            {
                _listEffect[i].Delete();
                _listEffect[i] = null;
            }
        }

        _listEffect.Clear();

        foreach (KeyValuePair<uint, SFXEffect> value in _DicEffect)
        {
            SFXEffect se = value.Value;
            if (se != null) se.Delete();
            se = null;
        }
        _DicEffect.Clear();

        _nCurrentRegistNum = 0;
		
        InitEffectPool();
        _dicPoolCheck.Clear();
		
		MelreLix.ResourcesUtility.ClearInstantiateObject();
    }
}
