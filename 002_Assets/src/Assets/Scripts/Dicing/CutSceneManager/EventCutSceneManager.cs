/*
 * Keeps fixed-size slot tables of cut-scene actors (16), map entries (5) and loaded map objects
 * (5), plus one timed camera shake. Initialize must run before Update or any lookup, because those
 * methods read each slot without a null check. Registration fills the first free slot, and lookups
 * scan the slots linearly. Update ticks every actor slot, then advances the camera shake until its
 * timer expires.
 */
using UnityEngine;
using System;


/// <summary>
/// 이벤트신에서 사용되는 액터, 맵등 관리
/// </summary>
public class EventCutSceneManager
{
	private const int MAX_ACTOR = 16;
	private const int MAX_MAP = 5;

	private EventCutSceneActorInfo[]	_EventCutSceneActor		= new EventCutSceneActorInfo[ MAX_ACTOR ];
	private EventCutSceneMapInfo[]		_EventCutSceneMap		= new EventCutSceneMapInfo[ MAX_MAP ];
	private EventCutSceneMapLoadInfo[]	_EventCutSceneMapLoadInfo	= new EventCutSceneMapLoadInfo[ MAX_MAP ];

	// 카매라 쉐이킹 제어.
	private CameraShake _CameraShake = null;
	/// <summary>
	/// Sets how long the shake lasts; StartEventCameraShake restarts it and _UpdateEventCameraShake
	/// polls it.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _time_CameraShake = new MelreLix.TimesUtility.CDelayTime();

	// 초기화
	public void Initialize()
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			// Slots are created once and then reused, so calling Initialize again only resets
			// them.
			if( _EventCutSceneActor[ i ] == null )
				_EventCutSceneActor[ i ] = new EventCutSceneActorInfo();

			_EventCutSceneActor[ i ].Initialize();
		}

		for( int i = 0 ; i < MAX_MAP ; i++ )
		{
			if( _EventCutSceneMap[ i ] == null )
				_EventCutSceneMap[ i ] = new EventCutSceneMapInfo();

			_EventCutSceneMap[ i ].Initialize();

			// 전 신에서 로드한 맵이 남아 있을수도 있다.
			if( _EventCutSceneMapLoadInfo[ i ] == null )
				_EventCutSceneMapLoadInfo[ i ] = new EventCutSceneMapLoadInfo();

			_EventCutSceneMapLoadInfo[ i ].Initialize();
		}
	}	// end Initialize()

	public void Update()
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			// Runs for empty slots too, so each actor info's Update has to cope with having no
			// actor.
			_EventCutSceneActor[ i ].Update();
		}

		if( _CameraShake != null )
			_UpdateEventCameraShake();

	}	// end Update()

	// 로드한 맵 정보 얻기
	public EventCutSceneMapLoadInfo GetEventCutSceneMapLoadInfo( string mappath)
	{
		EventCutSceneMapLoadInfo  info = null;

		for( int i = 0 ; i < MAX_MAP ; i++ )
		{
			if( String.Compare( mappath, _EventCutSceneMapLoadInfo[ i ].MapPath ) == 0 )
			{
				info = _EventCutSceneMapLoadInfo[ i ];
			}
		}
		return info;
	}	// end GetEventCutSceneMapLoadInfo()

	// 로드한 맵정보 등록
	public EventCutSceneMapLoadInfo SetEventCutSceneMapLoadInfo( string mappath, GameObject mapobject )
	{
		for( int i = 0 ; i < MAX_MAP ; i++ )
		{
			// The path is not checked for an existing entry, so registering the same path twice
			// uses two slots. Once all 5 slots are filled, null is returned.
			if( string.IsNullOrEmpty( _EventCutSceneMapLoadInfo[ i ].MapPath ) )
			{
				_EventCutSceneMapLoadInfo[ i ].MapPath = mappath;
				_EventCutSceneMapLoadInfo[ i ].MapObject = mapobject;

				return _EventCutSceneMapLoadInfo[ i ];
			}
		}
		return null;
	}	// end SetEventCutSceneMapLoadInfo()

	// 이벤트신 맵 정보 등록
	public void SetEventCutSceneMapInfo( int index, int mapindex )
	{
		// An out-of-range index, for example 5, is ignored without any error.
		if( index < 0 || index >= MAX_MAP ) return ;

		if( _EventCutSceneMap[ index ] == null )
			_EventCutSceneMap[ index ] = new EventCutSceneMapInfo();

		_EventCutSceneMap[ index ].SetEventMapInfo( mapindex );
	}	// end SetEventCutSceneMapInfo()


	// 이벤트신 맵 정보 얻기. 인덱스로 얻기
	public EventCutSceneMapInfo GetEventCutSceneMapInfoByIndex( int index )
	{
		if( index < 0 || index >= MAX_MAP ) return null;

		return _EventCutSceneMap[ index ];
	}	// end GetEventCutSceneMapInfoByIndex()

	// 이벤트신 맵 정보 얻기. 맵 인덱스로 얻기
	public EventCutSceneMapInfo GetEventCutSceneMapInfoByMapIndex( int mapindex )
	{
		for( int i = 0 ; i < MAX_MAP ; i++ )
		{
			// Slots whose map info is not set are skipped, and the first slot with a matching
			// MapID is returned.
			if( _EventCutSceneMap[ i ].EventMapInfo != null &&
				_EventCutSceneMap[ i ].EventMapInfo.MapID == mapindex )
			{
				return _EventCutSceneMap[ i ];
			}
		}
		return null;
	}	// end GetEventCutSceneMapInfoByMapIndex()

	public void SetEventCutSceneActor( Actor actor )
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			// When all 16 slots are taken, the actor is not registered and nothing reports it.
			if( _EventCutSceneActor[ i ].EventActor == null )
			{
				_EventCutSceneActor[ i ].SetActor( actor );
				break;
			}
		}
	}	// end SetEventCutSceneActor()


	// 이벤트신 액터정보 얻기
	public EventCutSceneActorInfo GetEventCutSceneActor( int kind )
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			// Matches on PlayData.Kind and returns the first hit, so a second actor of the same
			// kind can't be reached through this method.
			if( _EventCutSceneActor[ i ].EventActor != null &&
				_EventCutSceneActor[ i ].EventActor.PlayData.Kind == kind )
				return _EventCutSceneActor[ i ];
		}
		return null;
	}	// end GetEventCutSceneActor()

	// 이벤트신 액터 클리어
	public void Clear_EventCutSceneActor()
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			if( _EventCutSceneActor[ i ].EventActor != null )
				ActorManager.Instance.RemoveActor( _EventCutSceneActor[ i ].EventActor.CharUnique );

			_EventCutSceneActor[ i ].Initialize();
		}
	}	// end Clear_EventCutSceneActor()

	// 이벤트신 맵 클리어
	public void Clear_EventCutSceneMapInfo()
	{
		for( int i = 0 ; i < MAX_MAP ; i++ )
		{
			if( _EventCutSceneMap[ i ] != null )
				_EventCutSceneMap[ i ].Initialize();

			if( _EventCutSceneMapLoadInfo[ i ] != null )
				_EventCutSceneMapLoadInfo[ i ].Initialize();
		}
	}	// end Clear_EventCutSceneMapInfo()

	// 이벤트신 액터 삭제
	public void RemoveCutSceneActor( Actor actor )
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			// Compares by reference and stops at the first match.
			if( _EventCutSceneActor[ i ].EventActor == actor )
			{
				ActorManager.Instance.RemoveActor( _EventCutSceneActor[ i ].EventActor.CharUnique );
				_EventCutSceneActor[ i ].Initialize();
				break;
			}
		}
	}	// end RemoveCutSceneActor()

	public void InitCutSceneActor_Position_Animation()
	{
		for( int i = 0 ; i < MAX_ACTOR ; i++ )
		{
			if( _EventCutSceneActor[ i ].EventActor != null )
			{
				// 포지션은 한번 플레이 해서 움직였기때문에 장외로 내보낸다.
				_EventCutSceneActor[ i ].EventActor.Position = new Vector3( 1, 1, 1 );
				// 애니줘 줘야만한다. 아직까지 둔한 동작 (팔을 쓱 올리거나) 같은 느낌을 주기 위함이다.
				_EventCutSceneActor[ i ].EventActor.SetAnimation( Char_Define.eCharAnimationType.Stay1, 0.04f );
			}
		}
	}	
		// 카매라 쉐이킹. 강도 , 지속시간
	public void StartEventCameraShake( CameraShake.eShakingPower eShakingPower, float duration )
	{
		// NONE and MAX are treated as "no shake", so the call returns without touching the camera
		// or the timer.
		if( eShakingPower == CameraShake.eShakingPower.NONE || eShakingPower == CameraShake.eShakingPower.MAX )
			return;

		// Reuses the main camera's CameraShake if there is one and adds one otherwise.
		_CameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
		if( _CameraShake == null )
		{
			_CameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
			if( _CameraShake == null ) return;
		}

		_CameraShake.StartShaking( eShakingPower, CameraShake.eShakeRot.Rot_X, 1, true );

		// Stopping the timer first means a new shake starts a fresh duration instead of extending
		// the old one.
		_time_CameraShake.Stop();
		_time_CameraShake.Set( duration );
		_time_CameraShake.Play();
	}	// end StartEventCameraShake()

	private void _UpdateEventCameraShake()
	{
		if( _CameraShake == null ) return;

		// If the timer isn't running, the shake is not advanced.
		if( _time_CameraShake.isPlay() == false )
			return;

		if( _time_CameraShake.CheckTime() )
		{
			// When the time runs out, the camera rotation is restored and the reference is
			// cleared, so Update stops calling this method.
			_CameraShake.StopShaking();
			_CameraShake.SetOriginRot();

			_CameraShake = null;
			return;
		}

		_CameraShake.UpdateShaking();
	}	// end _UpdateEventCameraShake()
}
