/*
 * Moves the cutscene to another event stage and places up to 16 actors in it as one trigger step.
 * Init turns the per-slot inspector fields into the _AddHeroInfo array. On the first move it calls
 * _MoveEventStage at once; otherwise it calls it after a 3-second fade-out. _MoveEventStage hides
 * the current map, places the actors, activates the target map and applies camera and quality
 * settings. It then records EventStageIndex in EventManager.Instance.NowEventMapIndex and fades
 * in. IsNext stays false until that fade-in's callback sets _bFinish or an error sets _bError.
 */
using System.Text;
using UnityEngine;
using foundation;

#pragma warning disable 0414
#pragma warning disable 0162


public class Action_EventStage_MoveStage : EventTriggerSystem.Action
{
	/// <summary>
	/// One actor placement: the actor kind to look up (0 marks an empty slot), a world position and
	/// a yaw angle in degrees.
	/// </summary>
	private class AddHeroInfo
	{
		public int Kind;
		public Vector3 Pos;
		public float Rotate;

		public AddHeroInfo( int kind, Vector3 pos, float rotate )
		{
			this.Kind = kind;
			this.Pos = pos;
			this.Rotate = rotate;
		}
	}


	/// <summary>
	/// Map index of the target stage; it is also stored as NowEventMapIndex after a successful move
	/// and offsets the light probe key.
	/// </summary>
	public int EventStageIndex;
	/// <summary>
	/// When true, Init overwrites the CharacterKind_1 field itself with
	/// User.Instance.GetLeaderKind(), so the value set for slot 1 is replaced on this object.
	/// </summary>
	public bool ShowLeader = false;
	/// <summary>
	/// Each CharacterKind_N pairs by number with CharacterRotation_N and CharacterPos_N; a kind of
	/// 0 leaves that slot unused.
	/// </summary>
	public int CharacterKind_1;
	public float CharacterRotation_1;
	public int CharacterKind_2;
	public float CharacterRotation_2;
	public int CharacterKind_3;
	public float CharacterRotation_3;
	public int CharacterKind_4;
	public float CharacterRotation_4;
	public int CharacterKind_5;
	public float CharacterRotation_5;
	public int CharacterKind_6;
	public float CharacterRotation_6;
	public int CharacterKind_7;
	public float CharacterRotation_7;
	public int CharacterKind_8;
	public float CharacterRotation_8;
	public int CharacterKind_9;
	public float CharacterRotation_9;
	public int CharacterKind_10;
	public float CharacterRotation_10;
	public int CharacterKind_11;
	public float CharacterRotation_11;
	public int CharacterKind_12;
	public float CharacterRotation_12;
	public int CharacterKind_13;
	public float CharacterRotation_13;
	public int CharacterKind_14;
	public float CharacterRotation_14;
	public int CharacterKind_15;
	public float CharacterRotation_15;
	public int CharacterKind_16;
	public float CharacterRotation_16;


	private bool _bError = false;
	private bool _bFinish = false;

	public string editarea_start1 = "BeginHorizontal";
	public Vector3 CharacterPos_1 = Vector3.one;
	public string editarea_end1 = "EndHorizontal";	
	public string editarea_start2 = "BeginHorizontal";
	public Vector3 CharacterPos_2 = Vector3.one;
	public string editarea_end2 = "EndHorizontal";	
	public string editarea_start3 = "BeginHorizontal";
	public Vector3 CharacterPos_3 = Vector3.one;
	public string editarea_end3 = "EndHorizontal";	
	public string editarea_start4 = "BeginHorizontal";
	public Vector3 CharacterPos_4 = Vector3.one;
	public string editarea_end4 = "EndHorizontal";	
	public string editarea_start5 = "BeginHorizontal";
	public Vector3 CharacterPos_5 = Vector3.one;
	public string editarea_end5 = "EndHorizontal";	
	public string editarea_start6 = "BeginHorizontal";
	public Vector3 CharacterPos_6 = Vector3.one;
	public string editarea_end6 = "EndHorizontal";	
	public string editarea_start7 = "BeginHorizontal";
	public Vector3 CharacterPos_7 = Vector3.one;
	public string editarea_end7 = "EndHorizontal";	
	public string editarea_start8 = "BeginHorizontal";
	public Vector3 CharacterPos_8 = Vector3.one;
	public string editarea_end8 = "EndHorizontal";	
	public string editarea_start9 = "BeginHorizontal";
	public Vector3 CharacterPos_9 = Vector3.one;
	public string editarea_end9 = "EndHorizontal";	
	public string editarea_start10 = "BeginHorizontal";
	public Vector3 CharacterPos_10 = Vector3.one;
	public string editarea_end10 = "EndHorizontal";
	public string editarea_start11 = "BeginHorizontal";
	public Vector3 CharacterPos_11 = Vector3.one;
	public string editarea_end11 = "EndHorizontal";	
	public string editarea_start12 = "BeginHorizontal";
	public Vector3 CharacterPos_12 = Vector3.one;
	public string editarea_end12 = "EndHorizontal";	
	public string editarea_start13 = "BeginHorizontal";
	public Vector3 CharacterPos_13 = Vector3.one;
	public string editarea_end13 = "EndHorizontal";	
	public string editarea_start14 = "BeginHorizontal";
	public Vector3 CharacterPos_14 = Vector3.one;
	public string editarea_end14 = "EndHorizontal";	
	public string editarea_start15 = "BeginHorizontal";
	public Vector3 CharacterPos_15 = Vector3.one;
	public string editarea_end15 = "EndHorizontal";	
	public string editarea_start16 = "BeginHorizontal";
	public Vector3 CharacterPos_16 = Vector3.one;
	public string editarea_end16 = "EndHorizontal";

	/// <summary>
	/// Always 16 entries, all filled by Init; the loop in _MoveEventStage reads every entry without
	/// a null check, so Init must run before it.
	/// </summary>
	private AddHeroInfo[] _AddHeroInfo = new AddHeroInfo[ 16 ];

	public override void Init()
	{
		_bFinish = false;


		// 리더가 되어 있으면 유저 리더로 설정 시킴. 
		if ( true == ShowLeader )
			CharacterKind_1 = User.Instance.GetLeaderKind();

		_AddHeroInfo[ 0 ] = new AddHeroInfo( CharacterKind_1, CharacterPos_1, CharacterRotation_1 );
		_AddHeroInfo[ 1 ] = new AddHeroInfo( CharacterKind_2, CharacterPos_2, CharacterRotation_2 );
		_AddHeroInfo[ 2 ] = new AddHeroInfo( CharacterKind_3, CharacterPos_3, CharacterRotation_3 );
		_AddHeroInfo[ 3 ] = new AddHeroInfo( CharacterKind_4, CharacterPos_4, CharacterRotation_4 );
		_AddHeroInfo[ 4 ] = new AddHeroInfo( CharacterKind_5, CharacterPos_5, CharacterRotation_5 );
		_AddHeroInfo[ 5 ] = new AddHeroInfo( CharacterKind_6, CharacterPos_6, CharacterRotation_6 );
		_AddHeroInfo[ 6 ] = new AddHeroInfo( CharacterKind_7, CharacterPos_7, CharacterRotation_7 );
		_AddHeroInfo[ 7 ] = new AddHeroInfo( CharacterKind_8, CharacterPos_8, CharacterRotation_8 );
		_AddHeroInfo[ 8 ] = new AddHeroInfo( CharacterKind_9, CharacterPos_9, CharacterRotation_9 );
		_AddHeroInfo[ 9 ] = new AddHeroInfo( CharacterKind_10, CharacterPos_10, CharacterRotation_10 );
		_AddHeroInfo[ 10 ] = new AddHeroInfo( CharacterKind_11, CharacterPos_11, CharacterRotation_11 );
		_AddHeroInfo[ 11 ] = new AddHeroInfo( CharacterKind_12, CharacterPos_12, CharacterRotation_12 );
		_AddHeroInfo[ 12 ] = new AddHeroInfo( CharacterKind_13, CharacterPos_13, CharacterRotation_13 );
		_AddHeroInfo[ 13 ] = new AddHeroInfo( CharacterKind_14, CharacterPos_14, CharacterRotation_14 );
		_AddHeroInfo[ 14 ] = new AddHeroInfo( CharacterKind_15, CharacterPos_15, CharacterRotation_15 );
		_AddHeroInfo[ 15 ] = new AddHeroInfo( CharacterKind_16, CharacterPos_16, CharacterRotation_16 );


		// On the first move the stage switch runs synchronously with no fade-out, and the flag is
		// cleared so later moves go through the fade-out path.
		if ( true == EventManager.Instance.EventMapFirstMove )
		{
			EventManager.Instance.EventMapFirstMove = false;
			_MoveEventStage();
		}
		else
		{
			MelreLix.ScreenUtility.FadeOut( 3f, _MoveEventStage );
		}
	}

	/// <summary>
	/// Always false; progress is reported only through IsNext.
	/// </summary>
	public override bool Execute()
	{
		return false;
	}

	/// <summary>
	/// Either flag ends the step, so an error lets the trigger chain continue even though the stage
	/// change did not finish.
	/// </summary>
	public override bool IsNext()
	{
		if ( _bError )
			return true;

		return _bFinish;
	}

	public override string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat( "지정된 연출 공간으로 이동" );
	}

	private void _MoveEventStage()
	{
		TsLog.Log( "_MoveEventStage()" );

		// An index of 0 or less means no cutscene map is shown yet, so there is nothing to hide.
		// Otherwise the old map is deactivated and renamed CUTSCENE_<MapID>, dropping the "Battle"
		// name it was given when activated.
		if ( EventManager.Instance.NowEventMapIndex > 0 )
		{
			EventCutSceneMapInfo tInfo = EventManager.Instance.GetEventCutSceneMapInfoByMapIndex( EventManager.Instance.NowEventMapIndex );

			if ( null == tInfo || null == tInfo.EventMapLoadInfo )
			{
				// Returns with _bError set and no fade-in started, so IsNext returns true.
				_bError = true;
				return;
			}


			tInfo.EventMapLoadInfo.MapObject.SetActive( false );
			tInfo.EventMapLoadInfo.MapObject.name = MelreLix.StringBuilder.StringFormat( "CUTSCENE_{0}", tInfo.EventMapInfo.MapID );
		}



		// Runs before the placement loop, so the positions and rotations written in the loop are
		// the last ones set here.
		EventManager.Instance.InitCutSceneActor_Position_Animation();

		Transform tTransform = null;
		for ( int i = 0; i < 16; i++ )
		{
			// Empty slots are skipped, and so are kinds with no matching actor, without any error.
			if ( 0 == _AddHeroInfo[ i ].Kind )
			{
				continue;
			}


			EventCutSceneActorInfo tInfo = EventManager.Instance.GetEventCutSceneActor( _AddHeroInfo[ i ].Kind );

			if ( null == tInfo || null == tInfo.EventActor )
			{
				continue;
			}

			tTransform = tInfo.EventActor.gameObject.transform;

			tTransform.position = _AddHeroInfo[ i ].Pos;
			// Yaw only: a Rotate of 90 turns the actor to face +X.
			tTransform.rotation = Quaternion.Euler( 0, _AddHeroInfo[ i ].Rotate, 0 );
		}


		EventCutSceneMapInfo tNewInfo = EventManager.Instance.GetEventCutSceneMapInfoByMapIndex( EventStageIndex );

		if ( null == tNewInfo || null == tNewInfo.EventMapLoadInfo || null == tNewInfo.EventMapLoadInfo.MapObject )
		{
			_bError = true;
			// Fades in with no callback, so _bFinish stays false and _bError alone ends the step.
			MelreLix.ScreenUtility.FadeIn( 2.0f, 0, null );

			TsLog.LogError( "_MoveEventStage() - error 1" );
			return;
		}


		NrTSingleton<QualityManager>.Instance.InitializeSceneCamera();

		tNewInfo.EventMapLoadInfo.MapObject.SetActive( true );
		tNewInfo.EventMapLoadInfo.MapObject.name = "Battle"; // CutScene 에서 진행되는 Map 은 항상 Battle 로 이름 강제.


		NrTSingleton<QualityManager>.Instance.SceneQuality();

		// The enum value is shifted by EventStageIndex, so index 3 selects the key three values
		// past Event_CutScene.
		LightProbeSwitcher.Instance.SwitchProbe( LightProbeSwitcher.LightProbeMapKey.Event_CutScene + EventStageIndex );

		// 메인 카메라 설정으로 교체.
		if ( null != Camera.main )
		{
			// A zero position, an identity rotation or a 0 FOV count as "not set", and the camera
			// keeps its current value for that setting.
			if ( tNewInfo.EventMapInfo.Camera_Position != Vector3.zero )
				Camera.main.transform.localPosition = tNewInfo.EventMapInfo.Camera_Position;

			if ( tNewInfo.EventMapInfo.Camera_Rotation != Quaternion.identity )
			{
				// Only the view direction is taken from the stored rotation: Euler(0, 90, 0) *
				// forward gives (1, 0, 0), so the camera looks along +X.
				Vector3 eyePt = Vector3.Normalize( tNewInfo.EventMapInfo.Camera_Rotation * Vector3.forward );
				Camera.main.transform.forward = eyePt;
			}

			if ( 0f != tNewInfo.EventMapInfo.Camera_FOV )
				Camera.main.fieldOfView = tNewInfo.EventMapInfo.Camera_FOV;
		}

		// Recorded only on success, so the next move hides this map.
		EventManager.Instance.NowEventMapIndex = EventStageIndex;

		NrTSingleton<QualityManager>.Instance.EndLoading();
		// _MoveFinish runs only when this 2-second fade-in completes; IsNext stays false until
		// then.
		MelreLix.ScreenUtility.FadeIn( 2.0f, 0, _MoveFinish );
	}


	private void _MoveFinish()
	{
		_bFinish = true;
	}

}
