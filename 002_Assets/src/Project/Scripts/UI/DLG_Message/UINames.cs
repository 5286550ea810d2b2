/*
 * Keeps fixed-size pools of prebuilt UI objects for battle: name plates in three kinds (normal,
 * summon, defence), floating texts, and critical-hit sprites that can be attached to a floating
 * text. Initialize must run after BindUIControls, because it parents new objects under the "name"
 * and "floatingtext" transforms found there. Callers then borrow entries through GetNameObject and
 * GetFloationText. A floating text returns itself to its pool when its finish callback fires, and
 * it hands back any attached critical sprite at the same time. DeActiveAll resets every pool at
 * once.
 */
using UnityEngine;

public class UINames : UIForm
{
	/// <summary>
	/// The pools are plain arrays sized by these constants and never grow, so demand beyond these
	/// counts cannot be met; GetFloationText and GetCriticalImg return null once every slot is
	/// active.
	/// </summary>
	private const int 	MaxNameCount_Normal = 30;
	private const int 	MaxNameCount_Summon = 15;
	private const int 	MaxNameCount_Defence = 1;
	private const int 	MaxFloationTextCount = 20;
	private const int 	MaxCriticalImgCount = 20;
	
	private Transform		_Parent_Name;
	private Transform		_Parent_FloatingText;
	
	public Transform 		Parent_Name{get{ return _Parent_Name; }}
	public Transform 		Parent_FloatingText{get{ return _Parent_FloatingText; }}
	
	private UIName[] _Name_Normal = new UIName[MaxNameCount_Normal];
	private UIName[] _Name_Summon = new UIName[MaxNameCount_Summon];
	private UIName[] _Name_Defence = new UIName[MaxNameCount_Defence];
	
	private FloatingText_Info[] _FloatingText = new FloatingText_Info[MaxFloationTextCount];
	
	private CriticalImg_Info[] _CriticalImg = new CriticalImg_Info[MaxCriticalImgCount];
	
	// Bind UI CONTROLS
	public override void BindUIControls ()
	{
		BindControl<Transform>( ref _Parent_Name, "name" );
		BindControl<Transform>( ref _Parent_FloatingText, "floatingtext" );
	}
	
	// Bind UI Events
	public override void BindUIEvents ()
	{
	}

	public override void Open ()
	{
		base.Open ();
	}
	
	/// <summary>
	/// Only null slots get a new instance, so calling this again reuses the existing objects and
	/// just re-runs UIName.Initialize on every name plate; new name plates start hidden. The
	/// floating-text and critical prefabs are loaded once per call and cloned into each empty slot.
	/// </summary>
	public void Initialize()
	{
		GameObject obj = null;
		
		// 일반 이름들
		for( int i = 0; i < MaxNameCount_Normal; i++ )
		{
			if( _Name_Normal[i] == null )
			{
				obj = _CreateName(NameType.Normal);
				
				if( obj != null )
					_Name_Normal[i] = obj.GetComponent<UIName>();
				
				obj.SetActive( false );
			}
			
			_Name_Normal[i].Initialize();
		}

		// 소환형 이름들
		for( int i = 0; i < MaxNameCount_Summon; i++ )
		{
			if( _Name_Summon[i] == null )
			{
				obj = _CreateName(NameType.Summon);
				
				if( obj != null )
					_Name_Summon[i] = obj.GetComponent<UIName>();
				
				obj.SetActive( false );
			}
			
			_Name_Summon[i].Initialize();
		}

		// 수비형 이름들
		for( int i = 0; i < MaxNameCount_Defence; i ++ )
		{
			if( _Name_Defence[i] == null )
			{
				obj = _CreateName(NameType.Defence);
				
				if( obj != null )
					_Name_Defence[i] = obj.GetComponent<UIName>();
				
				obj.SetActive( false );
			}
			
			_Name_Defence[i].Initialize();
		}
        
		// 플로팅 텍스트
		GameObject loadObj = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Prefabs/Floating") as GameObject;
		for( int i = 0; i < MaxFloationTextCount; i ++ )
		{
			if( _FloatingText[i] == null )
			{
				_FloatingText[i] = new FloatingText_Info(loadObj, _Parent_FloatingText);
                // Stores the slot number on the text so each FloatingText knows its own pool
                // position (0 to 19).
                _FloatingText[i].TEXT.Index = i;
            }
		}

		// 크리티컬 이미지
		GameObject load2Obj = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Prefabs/Sprite_Critical") as GameObject;
		for( int i = 0; i < MaxCriticalImgCount; i ++ )
		{
			if( _CriticalImg[i] == null )
				_CriticalImg[i] = new CriticalImg_Info(load2Obj, _Parent_FloatingText);
		}
	}
	
	/// <summary>
	/// Name plates are re-initialised and hidden. Floating texts are released, which also returns
	/// any critical sprite attached to them; critical sprites that are not attached to a text are
	/// not touched here.
	/// </summary>
	public void DeActiveAll()
	{
		for( int i = 0; i < MaxNameCount_Normal; i++ )
		{
			if( _Name_Normal[i] != null )
			{
				_Name_Normal[i].Initialize();
				_Name_Normal[i].gameObject.SetActive( false );
			}
		}
		
		for( int i = 0; i < MaxNameCount_Summon; i++ )
		{
			if( _Name_Summon[i] != null )
			{
				_Name_Summon[i].Initialize();
				_Name_Summon[i].gameObject.SetActive( false );
			}
		}
		
		for( int i = 0; i < MaxNameCount_Defence; i ++ )
		{
			if( _Name_Defence[i] != null )
			{
				_Name_Defence[i].Initialize();
				_Name_Defence[i].gameObject.SetActive( false );
			}
		}
		
		for( int i = 0; i < MaxFloationTextCount; i ++ )
		{
			if( _FloatingText[i] != null )
			{
				_FloatingText[i].Release();
			}
		}
	}
	
	/// <summary>
	/// Picks the array for the given kind and scans it from index 0, skipping null slots, and stops
	/// at the first plate whose Active is false. If no plate is inactive, the loop ends holding the
	/// last slot's value, so the caller gets a plate that is already in use. For example, with all
	/// 15 summon plates active it returns index 14.
	/// </summary>
	public UIName GetNameObject( bool isbattle, NameType type )
	{
		UIName	result = null;
		UIName[]	names = null;
		
		if( type == NameType.Normal ) names = _Name_Normal;
		else if( type == NameType.Summon ) names = _Name_Summon;
		else if( type == NameType.Defence ) names = _Name_Defence;

		for( int i = 0; i < names.Length; i++ )
		{
			result = names[i];
			
			if( result == null )
				continue;
			
			if( result.Active==false )
				break;
			else
				continue;
		}
		
		return result;
	}
	
	/// <summary>
	/// Claims the first inactive slot by setting Active before returning its text. With
	/// includeCritical, it also tries to claim a critical sprite; if that pool is exhausted, the
	/// text is still returned without one. Every slot must already exist, so Initialize has to run
	/// first.
	/// </summary>
	public FloatingText GetFloationText(bool includeCritical)
	{
		FloatingText result = null;
		
		for( int i = 0; i < MaxFloationTextCount; i ++ )
		{
			if( _FloatingText[i].Active == true )
				continue;
			
			_FloatingText[i].Active = true;
			result = _FloatingText[i].TEXT;
			
			if( includeCritical == true )
			{
				CriticalImg_Info	info = GetCriticalImg();
				if( info != null ) _FloatingText[i].SetCriticalImg(info);
			}
			
			break;
		}
		
		return result;
	}

	/// <summary>
	/// Active is cleared only by CriticalImg_Info.Release, and that is called from
	/// FloatingText_Info.Release, so a sprite claimed here without being attached to a text stays
	/// claimed.
	/// </summary>
	public CriticalImg_Info GetCriticalImg()
	{
		CriticalImg_Info result = null;

		for( int i = 0; i < MaxCriticalImgCount; i ++ )
		{
			if( _CriticalImg[i].Active == true )
				continue;
			
			_CriticalImg[i].Active = true;
			result = _CriticalImg[i];
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Any type other than Defence or Summon gets the normal prefab. Each new plate is parented
	/// under the name root at unit scale with its local position at the origin.
	/// </summary>
	private GameObject _CreateName(NameType type)
	{
		GameObject obj = null;
		
		if( type == NameType.Defence )
			obj = MelreLix.ResourcesUtility.CreatePrefab( "Mobile/UI/Prefabs/Name_defense", true );
		else if( type == NameType.Summon )
			obj = MelreLix.ResourcesUtility.CreatePrefab( "Mobile/UI/Prefabs/Name_Summon", true );
		else obj = MelreLix.ResourcesUtility.CreatePrefab( "Mobile/UI/Prefabs/Name", true );
		
		obj.transform.parent = _Parent_Name;
		obj.transform.localScale = new Vector3( 1f, 1f, 1f );
		obj.transform.localPosition = Vector3.zero;
		
		return obj;
	}
	
	/// <summary>
	/// Toggles the whole name root, so every plate is hidden or shown together without changing its
	/// own active state.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if( _Parent_Name == null )
			return;
		
		_Parent_Name.gameObject.SetActive( visible );
	}
	
	/// <summary>
	/// Pool slot wrapping one FloatingText instance, the parent it is returned to, and the critical
	/// sprite it currently holds, if any.
	/// </summary>
	public class FloatingText_Info
	{
		public bool					Active;
		public FloatingText			TEXT;
		private Transform			_parent;
		private CriticalImg_Info	_criticalImg;
		
		public FloatingText_Info(GameObject prefab, Transform parent)
		{
			GameObject loadObj = UnityEngine.Object.Instantiate( prefab ) as GameObject;
            if ( loadObj != null )
			{
				_parent = parent;
				TEXT = loadObj.GetComponent<FloatingText>();
				TEXT.transform.parent = _parent;
				TEXT.transform.localScale = Vector3.one;
				// When the text finishes, it hands itself back to the pool through Release, so
				// callers do not release it themselves.
				TEXT.CallbackFinish = Release;
			}
		}
		
		/// <summary>
		/// Moves the critical sprite under the text so they move together: 21 units above the
		/// text's origin, at 0.4 scale, with depth 60. The text also gets the sprite's alpha tween.
		/// </summary>
		public void SetCriticalImg(CriticalImg_Info info)
		{
			_criticalImg = info;
			TEXT._criticalSprite = _criticalImg.CriticalImg;
			TEXT._criticalSprite.transform.parent = TEXT.transform;
			TEXT._criticalSprite.transform.position = TEXT.transform.localPosition;
			TEXT._criticalSprite.transform.localPosition = new Vector3(0, 21f, 0f);
			TEXT._criticalSprite.transform.localScale = Vector3.one * 0.4f;
			
			TEXT._criticalSprite.depth = 60;
			TEXT._criticalTweenAlpha = _criticalImg.CriTweenAlpha;
		}
		
		/// <summary>
		/// Clears Active and puts the text back under its pool parent at the origin. If a critical
		/// sprite was attached, it is detached from the text and released to its own pool.
		/// </summary>
		public void Release()
		{
			Active = false;
			TEXT.transform.parent = _parent;
			TEXT.transform.localPosition = Vector3.zero;
			
			if( _criticalImg != null )
			{
				TEXT._criticalSprite = null;
				_criticalImg.Release();
				_criticalImg = null;
			}
		}
	}
	
	/// <summary>
	/// Pool slot holding one critical-hit sprite and its alpha tween. It stays under the
	/// floating-text root whenever it is not attached to a text.
	/// </summary>
	public class CriticalImg_Info
	{
		public bool					Active;
		public UISprite				CriticalImg;
		public TweenAlpha			CriTweenAlpha;
		private Transform			_parent;
		
		public CriticalImg_Info(GameObject prefab, Transform parent)
		{
			GameObject loadObj = UnityEngine.Object.Instantiate( prefab ) as GameObject;
            if ( loadObj != null )
			{
				CriticalImg = loadObj.GetComponent<UISprite>();
				CriTweenAlpha = loadObj.GetComponent<TweenAlpha>();
				CriticalImg.transform.parent = parent;
				_parent = parent;
				CriticalImg.transform.localPosition = Vector3.zero;
				CriticalImg.transform.localScale = Vector3.one;
			}
		}
		
		/// <summary>
		/// Returns the sprite to its pool by clearing Active and moving it back to the pool root at
		/// the origin.
		/// </summary>
		public void Release()
		{
			Active = false;
			CriticalImg.transform.parent = _parent;
			CriticalImg.transform.localPosition = Vector3.zero;
		}
	}
	
	public enum NameType
	{
		Normal=0,
		Summon,
		Defence,
	}
}
