/*
 * Drives the 3D view-UI camera for each game screen. EnableViewUI maps a screen kind to a private
 * Set* routine. That routine picks a stored camera pose, turns the camera on through
 * ViewUI_CameraManager, fits its viewport between two transforms when both are given, and sets
 * field of view and the scene-wide fog. The constructor finds the "View UI (3D)" object, fills the
 * 21-entry position and rotation tables, and hands the object to the camera manager, so every
 * later pose lookup reads those tables by enum value. The public SetPost* methods configure one
 * shared ImageEffect on the view camera per screen, reloading colour-curve data only when the
 * curve kind changes. The remaining public methods forward enable, viewport, FOV, pose and tween
 * requests to the camera manager and return early when it is null.
 */
using UnityEngine;
using foundation;
using MelreLix;

public class ViewUIManager : NrTSingleton<ViewUIManager>
{
	/// <summary>
	/// Screen kinds accepted by EnableViewUI; ViewType_Max has no case in the switch, so passing it
	/// changes nothing.
	/// </summary>
	public enum eViewType
	{
		ViewType_Init = 0,
		ViewType_Lobby,
		ViewType_Rune,
		ViewType_Battle,
		ViewType_TeamEdit,
		ViewType_RaidStageSelect,
		ViewType_CutScene,
		ViewType_Smithy,
		ViewType_Pub,
		ViewType_itemStrength,
		ViewType_Barracks,
		Viewtype_CharacterDetail,
		ViewType_Inventory,
		ViewType_Employ,		
		ViewType_EventStage,
		ViewType_HeroUnlock,
		ViewType_Max,
	};

	/// <summary>
	/// Root object found by name in the constructor; GameObject.Find returns null when no active
	/// object has that name at the moment the singleton is created.
	/// </summary>
	private GameObject _UIobject = null;

	/// <summary>
	/// Fetched by OnOffRotation on first use; while the camera has no RotateCamera it stays null
	/// and the lookup is repeated on each call.
	/// </summary>
	private RotateCamera		_RotateCamera = null;

	/// <summary>
	/// Post-processing component shared by every SetPost* method and EnablePostShader; Unity's
	/// overloaded null check treats a destroyed component as missing, so it is fetched or added
	/// again.
	/// </summary>
	private ImageEffect			_ImageEffect = null;


	/// <summary>
	/// Six world positions read by SetCameraMove_UseRotateAround with the integer value of
	/// UIHeroManagement_Manager.eHEROMANAGEMENT_CAMERA_POSITION; a value of 6 or more throws
	/// IndexOutOfRangeException, and CAMERA_ROTATION must keep the same length because both are
	/// read with one index.
	/// </summary>
	private readonly Vector3[] CAMERA_POSITION = new Vector3[]
	{
		new Vector3( 19336.0f,  15334.0f, -46194.01f),
		new Vector3( 19863.0f,  15334.0f, -46156.31f),
		new Vector3( 19739.0f,  15334.0f, -46156.31f),
		new Vector3( 19952.0f,  15334.0f, -46194.01f),
		new Vector3( 19975.87f,  15334.0f, -46194.01f),
		new Vector3( 19349.0f,  15334.0f, -46194.01f),
	};

	/// <summary>
	/// Euler angles paired by index with CAMERA_POSITION; index 1, for example, pairs a 1.6 degree
	/// roll about Z with position (19863, 15334, -46156.31).
	/// </summary>
	private readonly Vector3[] CAMERA_ROTATION = new Vector3[]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 0f, 1.6f),
		new Vector3(0f, 0f, 1.6f),
		new Vector3(0f, 0f, 1.3f),
		Vector3.zero,
		Vector3.zero,
	};

	/// <summary>
	/// Created by its field initializer, which runs before the constructor body, so the object
	/// exists when Initialize is called there.
	/// </summary>
	private ViewUI_CameraManager _CameraManager = new ViewUI_CameraManager();

	/// <summary>
	/// Pose tables indexed by the integer value of Define.eViewUICameraPosition; all 21 slots are
	/// filled by _SetCameraPosition, and a value outside 0..20 throws on lookup.
	/// </summary>
	Vector3[] _vecCameraPosition		= new Vector3[21];
	Vector3[] _vecCameraRotation		= new Vector3[21];

	/// <summary>
	/// Last colour-curve kind loaded into _ImageEffect; starting at eNone means the first SetPost*
	/// call with post shading on loads its curve.
	/// </summary>
	private QualityManager.eColorCurves _eColorCurves = QualityManager.eColorCurves.eNone;

	/// <summary>
	/// Private so the instance is made through NrTSingleton; the pose tables are filled before the
	/// camera manager is initialized with the found object, which may be null if the name was not
	/// found.
	/// </summary>
	private ViewUIManager()
	{
		_UIobject = GameObject.Find("View UI (3D)");

		_SetCameraPosition();

		if(_CameraManager != null)
		{
			_CameraManager.Initialize(_UIobject);
		}
	}

	/// <summary>
	/// Reads the stored position without moving the camera; it is the same table SetCamera and the
	/// enum overloads of SetTweenPosition read.
	/// </summary>
	public Vector3 GetVectorCameraPosition(Define.eViewUICameraPosition viewUICameraPosition)
	{
		return _vecCameraPosition[(int)viewUICameraPosition];
	}

	
	public Vector3 GetVectorCameraRotation(Define.eViewUICameraPosition viewUICameraPosition) 
	{
		return _vecCameraRotation[(int)viewUICameraPosition];
	}

	public Camera ViewCamera
	{
		get { return _CameraManager.ViewCamera; }
	}

	public GameObject UIObject
	{
		get { return _UIobject; }
	}	

	/// <summary>
	/// Only the kinds whose routine takes topleft and bottomright use them, and each such routine
	/// sets a viewport only when both are non-null. Init, Lobby, Rune, Battle, RaidStageSelect and
	/// EventStage ignore them.
	/// </summary>
	public void EnableViewUI(eViewType type, Transform topleft = null, Transform bottomright = null)
	{
		switch(type)
		{
			case eViewType.ViewType_Init:
				SetInit();
				break;
			
			case eViewType.ViewType_Lobby:
				SetLobby();
				break;

			case eViewType.ViewType_Rune:
				SetRuneManager();
				break;

			case eViewType.ViewType_Battle:
				SetBattle();
				break;

			case eViewType.ViewType_TeamEdit:
				SetTeamEdit(topleft, bottomright);
				break;

			case eViewType.ViewType_RaidStageSelect:
				SetRaidStageSelect();
				break;

			case eViewType.ViewType_CutScene:
				SetCutScene(topleft, bottomright);
				break;

			case eViewType.ViewType_Smithy:
				SetSmity(topleft, bottomright);
				break;

			case eViewType.ViewType_itemStrength:
				SetSmityStrength(topleft, bottomright);
				break;

			case eViewType.ViewType_Barracks:
				SetBarracks(topleft, bottomright);
				break;

			case eViewType.ViewType_Pub:
				SetPub(topleft, bottomright);
				break;

			case eViewType.Viewtype_CharacterDetail:
				SetCharacterDetail(topleft, bottomright);
				break;

			case eViewType.ViewType_Inventory:
				SetCharacterInventory(topleft, bottomright);
				break;

			case eViewType.ViewType_Employ:
				SetCharacterEmploy(topleft, bottomright);
				break;
			case eViewType.ViewType_EventStage:
				SetEventStage();
				break;

			case eViewType.ViewType_HeroUnlock:
				SetCharacterHeroUnlock(topleft, bottomright);
				break;
		}
	}

	/// <summary>
	/// Turns the view camera off by the same path as ViewType_Init; fog, FOV and post effects stay
	/// as the last screen left them.
	/// </summary>
	public void DisableViewUI()
	{
		SetInit();
	}

	/// <summary>
	/// Turns the view camera off but still writes a 25 degree field of view to it. UILobby then
	/// applies its own render settings, and fog is forced on afterwards, so fog ends on whatever
	/// UILobby set.
	/// </summary>
	private void SetLobby()
	{
		if(_CameraManager != null)
		{
			_CameraManager.SetEnable(false);
		}

		_CameraManager.ViewCamera.fieldOfView = 25.0f;

		if(UILobby.Instance != null)
		{
		       UILobby.Instance.SetRenderSettings();
		}
		RenderSettings.fog = true;
	}

	/// <summary>
	/// Battle turns the view camera off and leaves fog on.
	/// </summary>
	private void SetBattle()
	{
		SetInit();
		
		RenderSettings.fog = true;
	}

	/// <summary>
	/// LobbyStage pose with a 45 degree FOV and fog from 6 to 20 units, all inside the
	/// camera-manager check.
	/// </summary>
	private void SetCharacterInventory(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.LobbyStage);

			_CameraManager.SetEnable(true);

			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			_CameraManager.ViewCamera.fieldOfView = 45.0f;

			// RenderSettings is scene-wide, so these fog values carry into the next screen unless
			// that screen sets them again.
			RenderSettings.fog = true;
			RenderSettings.fogStartDistance = 6.0f;
			RenderSettings.fogEndDistance = 20.0f;
			RenderSettings.fogColor = (Color32)ShaderUtility.NewHSV(28, 51, 77, 255);
		}
	}

	/// <summary>
	/// Employ pose with fog off; FOV is not written here, so the previous value stays.
	/// </summary>
	private void SetCharacterEmploy(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Employ);

			_CameraManager.SetEnable(true);

			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// FOV goes through the singleton's SetFOV, which forwards to the camera manager, instead of
	/// being written to ViewCamera directly as the lobby and inventory routines do.
	/// </summary>
	private void SetSmity(Transform topleft, Transform bottomright)
	{
		if (_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Smithy);

			_CameraManager.SetEnable(true);

			if (topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			NrTSingleton<ViewUIManager>.Instance.SetFOV(45.0f);

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// Item strengthening uses the Smithy pose, the 45 degree FOV and fog off, the same as
	/// SetSmity.
	/// </summary>
	private void SetSmityStrength(Transform topleft, Transform bottomright)
	{

		if (_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Smithy);

			_CameraManager.SetEnable(true);

			if (topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			NrTSingleton<ViewUIManager>.Instance.SetFOV(45.0f);

			RenderSettings.fog = false;
		}


	}

	/// <summary>
	/// Barrack pose, 45 degree FOV, fog off.
	/// </summary>
	private void SetBarracks(Transform topleft, Transform bottomright)
	{

		if (_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Barrack);

			_CameraManager.SetEnable(true);

			if (topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			NrTSingleton<ViewUIManager>.Instance.SetFOV(45.0f);

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// Pub pose and 45 degree FOV; RenderSettings.fog is not touched, so fog stays as the previous
	/// screen set it.
	/// </summary>
	private void SetPub(Transform topleft, Transform bottomright)
	{

		if (_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Pub);

			_CameraManager.SetEnable(true);

			if (topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			NrTSingleton<ViewUIManager>.Instance.SetFOV(45.0f);
		}
	}

	private void SetRuneManager()
	{

	}

	/// <summary>
	/// CharacterDetail pose with fog off; FOV is not changed.
	/// </summary>
	private void SetCharacterDetail(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.CharacterDetail);

			_CameraManager.SetEnable(true);

			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// Uses the same Employ pose and fog-off setting as SetCharacterEmploy.
	/// </summary>
	private void SetCharacterHeroUnlock(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.Employ);

			_CameraManager.SetEnable(true);

			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// SetCamera is not called, so the camera keeps the pose it already had. FOV, fog, environment
	/// effects and post shading come from _CameraRenderSettings.
	/// </summary>
	private void SetTeamEdit(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			_CameraManager.SetEnable(true);
			
			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			_CameraRenderSettings();
		}
	}
	
	/// <summary>
	/// Moves to the LobbyStage pose without setting a viewport, then applies the same render setup
	/// as team edit.
	/// </summary>
	private void SetRaidStageSelect()
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.LobbyStage);

			_CameraManager.SetEnable(true);
			
			_CameraRenderSettings();
		}
	}

	/// <summary>
	/// Shared lobby-style setup: 40 degree FOV, fog that starts at 13 at night and 15 by day and
	/// ends at 25 in both, environment toggles, then SetPostTeamEdit.
	/// </summary>
	private void _CameraRenderSettings()
	{
		_CameraManager.ViewCamera.fieldOfView = 40.0f;

		RenderSettings.fog = true;
		// ScreenUtility.IsLobbyNight is read separately here and again inside SetPostTeamEdit.
		if ( ScreenUtility.IsLobbyNight )
		{
	 		RenderSettings.fogStartDistance = 13.0f;
	 		RenderSettings.fogEndDistance = 25.0f;
	 		RenderSettings.fogColor = ( Color32 )ShaderUtility.NewHSV( 56, 74, 99, 255 );
		}
		else
		{

	 		RenderSettings.fogStartDistance = 15.0f;
	 		RenderSettings.fogEndDistance = 25.0f;
	 		RenderSettings.fogColor = ( Color32 )ShaderUtility.NewHSV( 143, 189, 253, 255 );
		}	
		// Lobby shadow and wind are switched on and the battle and scene sets off, so of these
		// three only the lobby environment effects remain visible.
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, true);
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind( QualityManager.eWind.LOBBY, true );
	
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.BATTLE, false );
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind( QualityManager.eWind.BATTLE, false );
	
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.SCENE, false );
		NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind( QualityManager.eWind.SCENE, false );

		// Post shading is applied last, after fog and environment are set.
		SetPostTeamEdit();
	}

	/// <summary>
	/// When QualityManager reports post shading on, fetches or adds the ImageEffect and sets
	/// contrast, bloom, colour curves and, at night only, vignette. Otherwise it clears bloom,
	/// curves and vignette on an existing component and leaves contrast and the enabled flag as
	/// they were.
	/// </summary>
	public void SetPostTeamEdit()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			// Lookup chain: the component on the camera, then on its GameObject, then a new one is
			// added, so the later block runs with a component unless AddComponent fails.
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		
			if ( _ImageEffect )
			{
				// 팀구성
				_ImageEffect.enabled = true;

				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				// Night and day differ only in ContrastThreshold: 0.03 at night, 0.04 by day.
				if ( ScreenUtility.IsLobbyNight == true )
				{
					_ImageEffect.contrast_intensity = 0.35f;
					_ImageEffect.ContrastThreshold = 0.03f;
					_ImageEffect.ContrastEnhanceSpread = 0.0f;
				}
				else
				{
					_ImageEffect.contrast_intensity = 0.35f;
					_ImageEffect.ContrastThreshold = 0.04f;
					_ImageEffect.ContrastEnhanceSpread = 0.0f;
				}
				
				_ImageEffect.bloomIntensity = 1f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.35f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복

				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				// Picks the day or night team-edit curve. Curve data is fetched only when it
				// differs from the last kind loaded: two night calls load once, but a SetPostSmith
				// call in between forces a reload.
				QualityManager.eColorCurves msCurve = ScreenUtility.IsLobbyNight ? QualityManager.eColorCurves.eTeamEdit_Night : QualityManager.eColorCurves.eTeamEdit_Day;

				if ( _eColorCurves != msCurve )
				{
					_eColorCurves = msCurve;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( msCurve );
					_ImageEffect.LoadCurvesData( data );
				}
				
				// By day the vignette flag and intensity are not written, so they keep the values
				// an earlier call gave them.
				if ( ScreenUtility.IsLobbyNight == true )
				{
					_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트
					_ImageEffect.VignetteIntensity = 0.15f;
				}
				
				// Called after every toggle and value for this screen has been written.
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
				_ImageEffect.isOn[ (int)(3) ] = false; // - 비네트
			}
		}
	}

	/// <summary>
	/// Same structure as SetPostTeamEdit, but contrast is 0.2 and bloom is 0.7 above a 0.5
	/// threshold. No vignette intensity is written. When post shading is off it clears contrast,
	/// bloom and curves but not vignette.
	/// </summary>
	public void SetPostHeroManagement()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		
			if ( _ImageEffect )
			{
				_ImageEffect.enabled = true;


				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				// Both branches set identical contrast values, 0.2 intensity and 0.04 threshold.
				if ( ScreenUtility.IsLobbyNight == true )
				{
					_ImageEffect.contrast_intensity = 0.2f;
					_ImageEffect.ContrastThreshold = 0.04f;
					_ImageEffect.ContrastEnhanceSpread = 0.0f;
				}
				else
				{
					_ImageEffect.contrast_intensity = 0.2f;
					_ImageEffect.ContrastThreshold = 0.04f;
					_ImageEffect.ContrastEnhanceSpread = 0.0f;
				}
				
				_ImageEffect.bloomIntensity = 0.7f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.5f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복

				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				// Shares the team-edit curve kinds, so switching between team edit and hero
				// management at the same time of day does not reload curve data.
				QualityManager.eColorCurves msCurve = ScreenUtility.IsLobbyNight ? QualityManager.eColorCurves.eTeamEdit_Night : QualityManager.eColorCurves.eTeamEdit_Day;

				if ( _eColorCurves != msCurve )
				{
					_eColorCurves = msCurve;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( msCurve );
					_ImageEffect.LoadCurvesData( data );
				}
				
				if ( ScreenUtility.IsLobbyNight == true )
				{
					_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트
				}
				
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(0) ] = false; // - 명암계조 (밝은 환경광)
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
			}
		}
	}

	/// <summary>
	/// Fixed settings that ignore lobby night: contrast threshold 0, bloom 1.0 above 0.45, the
	/// item-upgrade curve, and vignette 0.2 with no blur.
	/// </summary>
	public void SetPostSmith()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		
			if ( _ImageEffect )
			{
				// 대장간
				_ImageEffect.enabled = true;
				
				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				// Only the threshold is written; contrast_intensity and ContrastEnhanceSpread keep
				// whatever the last SetPost* call that set them left.
				_ImageEffect.ContrastThreshold = 0.0f;

				_ImageEffect.bloomIntensity = 1.0f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.45f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복

				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				if ( _eColorCurves != QualityManager.eColorCurves.eItem_Upgrade )
				{
					_eColorCurves = QualityManager.eColorCurves.eItem_Upgrade;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( _eColorCurves );
					_ImageEffect.LoadCurvesData( data );
				}
				
				_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트

				_ImageEffect.VignetteBlur = 0.0f;
				_ImageEffect.VignetteBlurSpread = 0.0f;
				_ImageEffect.VignetteIntensity = 0.2f;
				
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
				_ImageEffect.isOn[ (int)(3) ] = false; // - 비네트
			}
		}
	}

	/// <summary>
	/// Bloom 3.17 above a 0.78 threshold, vignette 0.2 with no blur, and the pub curve; contrast
	/// intensity is not written.
	/// </summary>
	public void SetPostPub()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		
			if ( _ImageEffect )
			{
				_ImageEffect.enabled = true;

				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				_ImageEffect.ContrastThreshold = 0.0f;

				_ImageEffect.bloomIntensity = 3.17f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.78f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복
				
				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)

				_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트
				_ImageEffect.VignetteIntensity = 0.2f;
				_ImageEffect.VignetteBlur = 0.0f;
				_ImageEffect.VignetteBlurSpread = 0.0f;

				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				if ( _eColorCurves != QualityManager.eColorCurves.ePub )
				{
					_eColorCurves = QualityManager.eColorCurves.ePub;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( _eColorCurves );
					_ImageEffect.LoadCurvesData( data );
				}
				
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
				_ImageEffect.isOn[ (int)(3) ] = false; // - 비네트
			}
		}
	}

	/// <summary>
	/// Bloom 0.5 above 0.3, the inner-barrack curve, and vignette 0.15 with no blur. Here the
	/// component is enabled after the contrast flag and threshold are set.
	/// </summary>
	public void SetPostBarraqcks()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		
			if ( _ImageEffect )
			{
				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				_ImageEffect.ContrastThreshold = 0.0f;
	
				_ImageEffect.enabled = true;

				_ImageEffect.bloomIntensity = 0.5f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.3f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복

				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				if ( _eColorCurves != QualityManager.eColorCurves.eBarrack_Inner )
				{
					_eColorCurves = QualityManager.eColorCurves.eBarrack_Inner;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( _eColorCurves );
					_ImageEffect.LoadCurvesData( data );
				}

				_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트
				_ImageEffect.VignetteIntensity = 0.15f;
				_ImageEffect.VignetteBlur = 0.0f;
				_ImageEffect.VignetteBlurSpread = 0.0f;
				
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
				_ImageEffect.isOn[ (int)(3) ] = false; // - 비네트
			}
		}
	}

	/// <summary>
	/// Bloom 0.52 above 0.475, the guild-camp curve, and vignette 0.2 with no blur, in the same
	/// layout as SetPostBarraqcks.
	/// </summary>
	public void SetPostGuildCamp()
	{
		if ( NrTSingleton<QualityManager>.Instance.IsPostShader() == true )
		{
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.GetComponent<ImageEffect>();
			}
		
			if ( _ImageEffect == null )
			{
				_ImageEffect = ViewUIManager.Instance.ViewCamera.gameObject.AddComponent<ImageEffect>();
			}
		

			if ( _ImageEffect )
			{
				_ImageEffect.isOn[ (int)(0) ] = true; // - 명암계조 (밝은 환경광)
				
				_ImageEffect.ContrastThreshold = 0.0f;


				_ImageEffect.enabled = true;
				
				_ImageEffect.bloomIntensity = 0.52f; // - 블룸 강도
				_ImageEffect.bloomThreshold = 0.475f; // – 블룸 임계값
				_ImageEffect.sepBlurSpread = 0.0f; // – 블룸 블러 너비
				_ImageEffect.bloomBlurIterations = 1; // – 블룸 블러 반복
				
				_ImageEffect.isOn[ (int)(2) ] = true; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = true; // - 색보정 ;

				if ( _eColorCurves != QualityManager.eColorCurves.eGuild_Camp )
				{
					_eColorCurves = QualityManager.eColorCurves.eGuild_Camp;

					CurvesData.ExportData data = NrTSingleton<QualityManager>.Instance.GetColorCurve( _eColorCurves );
					_ImageEffect.LoadCurvesData( data );
				}
				
				_ImageEffect.isOn[ (int)(3) ] = true; // - 비네트
				_ImageEffect.VignetteIntensity = 0.2f;
				_ImageEffect.VignetteBlur = 0.0f;
				_ImageEffect.VignetteBlurSpread = 0.0f;
				
				_ImageEffect.SettingValues();
			}
		}
		else
		{
			if ( _ImageEffect != null )
			{
				_ImageEffect.isOn[ (int)(2) ] = false; // - 블룸 (밝게 빛처럼 보여지는 효과)
				_ImageEffect.isOn[ (int)(1) ] = false; // - 색보정 ;
				_ImageEffect.isOn[ (int)(3) ] = false; // - 비네트
			}
		}
	}

	/// <summary>
	/// Sets the cached ImageEffect's enabled flag to false; does nothing until a SetPost* method
	/// has fetched the component.
	/// </summary>
	public void EnablePostShader()
	{
		if ( _ImageEffect != null )
		{
			_ImageEffect.enabled = false;
		}
	}

	/// <summary>
	/// CutScene pose with fog off; FOV is not changed.
	/// </summary>
	private void SetCutScene(Transform topleft, Transform bottomright)
	{
		if(_CameraManager != null)
		{
			SetCamera(Define.eViewUICameraPosition.CutScene);

			_CameraManager.SetEnable(true);

			if(topleft != null && bottomright != null)
			{
				_CameraManager.SetViewPort(topleft, bottomright);
			}

			RenderSettings.fog = false;
		}
	}

	/// <summary>
	/// Only turns the view camera off; Init, Battle, EventStage and DisableViewUI all come here.
	/// </summary>
	private void SetInit()
	{
		if(_CameraManager != null)
		{
			_CameraManager.SetEnable(false);
		}
	}

	/// <summary>
	/// Event stage turns the view camera off and leaves fog on, the same as Battle.
	/// </summary>
	private void SetEventStage()
	{
		SetInit();

		RenderSettings.fog = true;
	}
	public void SetEnable_Light(Define.eViewUILight type, bool bEnable)
	{
	}

	public void SetEnable_Light_Back(Define.eViewUILight type, bool bEnable)
	{
	}	

	public void SetEnable_Light_Directional(Define.eViewUILight type, bool bEnable)
	{
	}	

	/// <summary>
	/// Writes a fixed world position and Euler rotation into each of the 21 slots; each index
	/// matches the integer value of a Define.eViewUICameraPosition member. For example slot 2 is
	/// (98.19, 37.55, 111.69) with yaw 173.28.
	/// </summary>
	private void _SetCameraPosition()
	{
		_vecCameraPosition[(int)( 0 )] = new Vector3( -4.986111f, -4.777778f, 0.0f );
		_vecCameraRotation[(int)( 0 )] = new Vector3( 0.0f, 0.0f, 0.0f );

		_vecCameraPosition[(int)( 1 )] = new Vector3( 0.0f, 0.0f, 0.0f );
		_vecCameraRotation[(int)( 1 )] = new Vector3( 0.0f, 0.0f, 0.0f );

		_vecCameraPosition[(int)( 2 )] = new Vector3( 98.19f, 37.55f, 111.69f );
		_vecCameraRotation[(int)( 2 )] = new Vector3( 0.0f, 173.28f, 0.0f );
		
		_vecCameraPosition[(int)( 3 )] = new Vector3( -5.0f, -5.0f, 0.0f );
		_vecCameraRotation[(int)( 3 )] = new Vector3( 0.0f, 0.0f, 0.0f );
		
		_vecCameraPosition[(int)( 4 )] = new Vector3( 95f, 37.16667f, 83.05556f );
		_vecCameraRotation[(int)( 4 )] = new Vector3( 3f, 0f, 0f );
		
		_vecCameraPosition[(int)( 5 )] = new Vector3( 99.92f, 37.55f, 111.72f );
		_vecCameraRotation[(int)( 5 )] = new Vector3( 0.5f, 164.2f, 0f );
		
		_vecCameraPosition[(int)( 6 )] = new Vector3( 99.038f, 37.55f, 111.66f );
		_vecCameraRotation[(int)( 6 )] = new Vector3( 0.5f, 175.27f, 0f );
		
		_vecCameraPosition[(int)( 7 )] = new Vector3( 101.35f, 37.55f, 108.72f );
		_vecCameraRotation[(int)( 7 )] = new Vector3( 0.5f, 149.51f, 0f );
		
		_vecCameraPosition[(int)( 8 )] = new Vector3( 97.46f, 37.557f, 108.56f );
		_vecCameraRotation[(int)( 8 )] = new Vector3( 0.5f, 189f, 0f );
		
		_vecCameraPosition[(int)( 9 )] = new Vector3( 97.46f, 37.55f, 108.56f );
		_vecCameraRotation[(int)( 9 )] = new Vector3( 0.5f, 189f, 0f );
		
		_vecCameraPosition[(int)( 10 )] = new Vector3( 96.47f, 37.55f, 108.36f );
		_vecCameraRotation[(int)( 10 )] = new Vector3( 0.5f, 201f, 0f );
		
		_vecCameraPosition[(int)( 11 )] = new Vector3( 91.76f, 44.22f, 79.95f );
		_vecCameraRotation[(int)( 11 )] = new Vector3( 34, 20.89006f, 358.28f );
		
		_vecCameraPosition[(int)( 12 )] = new Vector3( 100.086f, 37.55f, 114f );
		_vecCameraRotation[(int)( 12 )] = new Vector3( 0.5048f, 168.21f, 0f );
		
		_vecCameraPosition[(int)( 13 )] = new Vector3( 97.9f, 37.55f, 113.74f );
		_vecCameraRotation[(int)( 13 )] = new Vector3( 0.5048f, 168.21f, 0f );
		
		_vecCameraPosition[(int)( 14 )] = new Vector3( 72.3f, -756.4f, 47.3f );
		_vecCameraRotation[(int)( 14 )] = new Vector3( 2.855f, 1.8f, 0f );
		
		_vecCameraPosition[(int)( 15 )] = new Vector3( 73.66f, -754.6f, 52.3f );
		_vecCameraRotation[(int)( 15 )] = new Vector3( 2.855f, 1.8f, 0f );
		
		_vecCameraPosition[(int)( 16 )] = new Vector3( -5.0f, -5.0f, 0.0f );
		_vecCameraRotation[(int)( 16 )] = new Vector3( 0.0f, 0.0f, 0.0f );
		
		_vecCameraPosition[(int)( 17 )] = new Vector3( -16.625f, 1.97f, 3.32f );
		_vecCameraRotation[(int)( 17 )] = new Vector3( 357.7441f, 0, 0.02752666f );
		
		_vecCameraPosition[(int)( 18 )] = new Vector3( -57.88f, 2.04f, 5.771f );
		_vecCameraRotation[(int)( 18 )] = new Vector3( 3.887171f, 2.0892f, 0.02752686f );
		
		_vecCameraPosition[(int)( 19 )] = new Vector3( 148.2f, 10.96945f, 6.52f );
		_vecCameraRotation[(int)( 19 )] = new Vector3( 4.147949f, 0, 0.2f );
		
		_vecCameraPosition[(int)( 20 )] = new Vector3( 240.3f, 2.271f, 2.615f );
		_vecCameraRotation[(int)( 20 )] = new Vector3( 0.377716f, 0, 0 );
	}

	/// <summary>
	/// Forwards to the camera manager; does nothing when there is none.
	/// </summary>
	public void SetEnable_Camera(bool bEnable)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetEnable(bEnable);
	}

	/// <summary>
	/// Returns false when there is no camera manager, otherwise its enabled state.
	/// </summary>
	public bool GetEnable_Camera()
	{
		if(_CameraManager == null) return false;
		return _CameraManager.GetEnable();
	}

	/// <summary>
	/// Forwards both transforms unchanged; unlike the private Set* routines, it does not check them
	/// for null.
	/// </summary>
	public void SetViewPort(Transform topleft, Transform bottomright)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetViewPort(topleft, bottomright);
	}

	/// <summary>
	/// Converts the stored Euler angles to a quaternion and places the camera. A postype whose
	/// integer value is 4, for example, gives (95, 37.17, 83.06) with a 3 degree pitch about X.
	/// </summary>
	public void SetCamera(Define.eViewUICameraPosition postype)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetCamera(_vecCameraPosition[(int)(postype)], Quaternion.Euler(_vecCameraRotation[(int)(postype)]));
	}

	/// <summary>
	/// Disabling resets the RotateCamera to NONE. Enabling resets it to a preset view for Smithy,
	/// Barrack, Pub and GuildCamp, while any other postype enables it without a reset.
	/// </summary>
	public void OnOffRotation( Define.eViewUICameraPosition postype, bool isOn = true )
	{
		if ( null == _RotateCamera )
		{
			_RotateCamera = ViewCamera.gameObject.GetComponent< RotateCamera >();
		}

		// Uses Unity's implicit bool conversion, which is true only when the component exists and
		// has not been destroyed.
		if ( true == _RotateCamera )
		{
			_RotateCamera.enabled = isOn;
			
			if( false == _RotateCamera.enabled )
			{
				_RotateCamera.ResetValue( RotateCamera.eCameraView.NONE );
			}
			else
			{
				switch( postype )
				{
				case Define.eViewUICameraPosition.Smithy:		_RotateCamera.ResetValue( RotateCamera.eCameraView.SMITH_VIEW );	break;
				case Define.eViewUICameraPosition.Barrack:	_RotateCamera.ResetValue( RotateCamera.eCameraView.BARRACKS_VIEW ); break;
				case Define.eViewUICameraPosition.Pub:			_RotateCamera.ResetValue( RotateCamera.eCameraView.PUB_VIEW );		break;
				case Define.eViewUICameraPosition.GuildCamp:		_RotateCamera.ResetValue( RotateCamera.eCameraView.GUILD_CAMP );	break;
				}
			}
		}
	}

	/// <summary>
	/// Places the camera at an explicit position and Euler rotation, bypassing the pose tables.
	/// </summary>
	public void SetCamera(Vector3 position, Vector3 rotation)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetCamera(position, Quaternion.Euler(rotation));
	}
		

	/// <summary>
	/// Forwards the FOV to the camera manager, unlike the routines that write
	/// ViewCamera.fieldOfView directly.
	/// </summary>
	public void SetFOV(float fFOV)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetFOV(fFOV);
	}

	public void InitFOV()
	{
		if(_CameraManager == null) return;
		_CameraManager.InitFOV();
	}

	public void InitCamera()
	{
		if(_CameraManager == null) return;
		_CameraManager.InitCamera();
	}

	/// <summary>
	/// Same table and lookup as GetVectorCameraPosition.
	/// </summary>
	public Vector3 GetCameraPosition(Define.eViewUICameraPosition postype)
	{
		return _vecCameraPosition[(int)(postype)];
	}

	public Vector3 GetCameraRotation(Define.eViewUICameraPosition postype)
	{
		return _vecCameraRotation[(int)(postype)];
	}

	/// <summary>
	/// Returns null when there is no camera manager.
	/// </summary>
	public Transform GetCameraTransform()
	{
		if(_CameraManager == null) return null;
		return _CameraManager.GetCameraTransform();
	}

	/// <summary>
	/// Tweens toward the stored position for postype; position and rotation are separate calls, so
	/// each has its own duration and finish callback.
	/// </summary>
	public void SetTweenPosition(Define.eViewUICameraPosition postype, float duration, EventDelegate finish)
	{
		SetTweenPosition(_vecCameraPosition[(int)(postype)], duration, finish);
	}

	public void SetTweenRotation(Define.eViewUICameraPosition postype, float duration, EventDelegate finish)
	{
		SetTweenRotation(Quaternion.Euler(_vecCameraRotation[(int)(postype)]), duration, finish);
	}

	public void SetTweenPosition(Vector3 to, float duration, EventDelegate finish)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetTweenPosition(to, duration, finish);
	}

	public void SetTweenRotation(Quaternion to, float duration, EventDelegate finish)
	{
		if(_CameraManager == null) return;
		_CameraManager.SetTweenRotation(to, duration, finish);
	}
	
	/// <summary>
	/// Tweens position along the camera manager's rotate-around path to CAMERA_POSITION[posType],
	/// then sets the matching CAMERA_ROTATION with zero duration and no callback, so only the
	/// position tween reports finish. A posType of 3 targets (19952, 15334, -46194.01) with a 1.3
	/// degree Z roll.
	/// </summary>
	public void SetCameraMove_UseRotateAround( UIHeroManagement_Manager.eHEROMANAGEMENT_CAMERA_POSITION posType, float duration, EventDelegate finish )
	{
		if(_CameraManager == null) return;
		_CameraManager.SetTweenPosition_UseRotateAround( CAMERA_POSITION[ (int)( posType ) ], duration, finish );
		SetTweenRotation( Quaternion.Euler( CAMERA_ROTATION[ (int)( posType ) ] ), 0.0f, null );
	}
	
	/// <summary>
	/// Rotate-around tween using raw Euler angles, without a table lookup.
	/// </summary>
	public void SetCameraRotate_UseRotateAround( Vector3 RotTo, float duration, EventDelegate finish )
	{
		if(_CameraManager == null) return;	
		_CameraManager.SetTweenRotation_UseRotateAround( RotTo, duration, finish );
	}

	public void SetActiveCamera_ViewUI(bool isActive)
	{
		if (_CameraManager == null) return;
		_CameraManager.SetActiveCamera_ViewUI(isActive);
	}

	public void SetEnable_TeamEditUI(bool bEnable)
	{
		
	}
}
