/*
 * Drives one actor during an event cut scene. It plays timed one-shot animations that fall back to
 * Stay1, moves the actor along up to five waypoints at a constant speed, and turns it over a set
 * time toward target Euler angles. The Set methods compute speeds and start timers. Update, called
 * each frame, applies them in the order animation check, move, rotation, and a finished move or
 * rotation can start its closing animation. SetActor must run first, since every other method
 * dereferences EventActor.
 */
using UnityEngine;
using static MelreLix.TimesUtility;

public class EventCutSceneActorInfo
{
	public Actor								EventActor;
	public Char_Define.eCharAnimationType		PlayAni = Char_Define.eCharAnimationType.Stay1;
	
	private CDelayTime							_tAniTime = new CDelayTime();
	private Vector3[]							_MovePosition = new Vector3[5];
	private bool								_bMoveActor = false;
	private float								_fMoveForSecond = 0.0f;
	private int									_MoveIndex = 0;
	private Char_Define.eCharAnimationType		_MoveFinishAni = Char_Define.eCharAnimationType.None;
	private Vector3								_TargetRotate = Vector3.zero;
	private bool								_bRotateActor = false;
	private Vector3								_vecRotateForSecond = Vector3.zero;
	private GameObject							_objTargetRotate = null;
		
	private CDelayTime							_tRotateTime = new CDelayTime();
	private Char_Define.eCharAnimationType		_RotateFinishAni = Char_Define.eCharAnimationType.None;

	public EventCutSceneActorInfo()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		EventActor					= null;
		
		PlayAni						= Char_Define.eCharAnimationType.Stay1;
		_tAniTime.Stop();

		for ( int i = 0; i < 5; ++i )
		{
			_MovePosition[i] = Vector3.zero;
		}
		_bMoveActor					= false;
		_tRotateTime.Stop();
	}

	public void Update()
	{
		CheckAni();

		if ( _bMoveActor )
			_MoveActor();
		if ( _bRotateActor )
			_RotateActor();
	}

	public void SetActor( Actor actor )
	{
		EventActor					= actor;
	}

	/// <summary>
	/// Looping animations stop the return timer. Any other animation the actor's animation info
	/// knows arms the timer with its length, so CheckAni restores Stay1 when the timer runs out.
	/// Unknown animations play without a timer.
	/// </summary>
	public void SetAnimation( Char_Define.eCharAnimationType ani )
	{
		float tTime					= 0.0f;
		if ( null != EventActor.PlayData.CharInfo._CharAniInfo )
		{
			string strANI			= ani.ToString();
			if( ani == Char_Define.eCharAnimationType.Stay1
				|| ani == Char_Define.eCharAnimationType.Run1
				|| ani == Char_Define.eCharAnimationType.BRun1
				|| ani == Char_Define.eCharAnimationType.Tired1
				)
			{
				_tAniTime.Stop();
			}
			else if ( EventActor.PlayData.CharInfo._CharAniInfo.IsAnimation( strANI ) )
			{
				tTime				= EventActor.PlayData.CharInfo._CharAniInfo.AniTime( strANI );
				_tAniTime.Set( tTime );
				_tAniTime.Play();
			}		
		}

		EventActor.SetAnimation( ani );
	}

	public bool CheckAni()
	{
		if ( _tAniTime.CheckTime() )			
		{
			_tAniTime.Stop();
			EventActor.SetAnimation( Char_Define.eCharAnimationType.Stay1 );
		}

		return true;
	}

	/// <summary>
	/// Positions beyond five are ignored, and _MoveActor stops at the first zero vector. Speed is
	/// the summed path length over movetime: an actor at the origin with points (3,0,4) and
	/// (3,0,10) gives 5 + 6 = 11, and movetime 2 gives 5.5 per second. A movetime of zero or below
	/// places the actor on the last waypoint at once.
	/// </summary>
	public void SetMovePosition( ref Vector3[] positions, float movetime, Char_Define.eCharAnimationType finishani = Char_Define.eCharAnimationType.None )
	{
		float fdistance			= 0.0f;
		int	realIndex			= 0;
		for ( int idx = 0; idx < 5; ++idx )
		{
			if ( positions.Length <= idx )
			{
				_MovePosition[idx] = Vector3.zero;
				continue;
			}

            _MovePosition[idx] = positions[idx];
			if ( _MovePosition[idx] == Vector3.zero )
				continue;

			if ( idx == 0 )
				fdistance		= Vector3.Distance( _MovePosition[0], EventActor.Position );
			else
				fdistance		+= Vector3.Distance( _MovePosition[idx-1], _MovePosition[idx] );

			realIndex			= idx;
		}

        _bMoveActor             = true;
        _MoveIndex              = 0;

		if ( movetime > 0.0f )
		{
			_fMoveForSecond		= fdistance / movetime;
			_MoveFinishAni		= finishani;
			realIndex			= 0;
		}
		else
		{
			_fMoveForSecond		= fdistance;
			EventActor.Position = _MovePosition[realIndex];

			_bMoveActor			= false;
			if ( finishani != Char_Define.eCharAnimationType.None )
				SetAnimation( finishani );
		}

		// A timed move faces the first waypoint; an instant move faces the last one.
		Vector3 vTarget			= _MovePosition[realIndex] - EventActor.transform.position; 
		Quaternion targetRotate = Quaternion.LookRotation( vTarget );
		EventActor.transform.rotation = targetRotate;
	}

	/// <summary>
	/// Steps toward the current waypoint by speed times frame time. When the step would pass the
	/// waypoint, the actor snaps onto it and moves on to the next. The index test comes first, so
	/// index 5 is never read.
	/// </summary>
	void _MoveActor()
	{
		Vector3 vTarget			= _MovePosition[_MoveIndex] - EventActor.Position;

		Vector3 vMove			= vTarget;
		vMove.Normalize();
		vMove					*= _fMoveForSecond * Time.deltaTime;

		Vector3 vNextPosition	= EventActor.Position + vMove;

		Vector3 vDirection		= EventActor.Position - vNextPosition;

		float fdiff				= vTarget.sqrMagnitude - vDirection.sqrMagnitude;
		if ( fdiff < 0.0f )
		{
			EventActor.Position = _MovePosition[_MoveIndex];

			_MoveIndex++;
			if ( _MoveIndex >= 5 || _MovePosition[_MoveIndex] == Vector3.zero )
			{
				_bMoveActor		= false;
				if ( _MoveFinishAni != Char_Define.eCharAnimationType.None )
					SetAnimation( _MoveFinishAni );
			}
		}
		else
		{
			EventActor.Position = vNextPosition;
		}
	}

	/// <summary>
	/// Negative target angles gain 360 to match localEulerAngles, which Unity reports in 0 to 360.
	/// The difference current minus target is wrapped into -180 to 180 so the turn takes the short
	/// way, then divided by rotatetime. Example: current y 350 and target y 10 give 340, wrapped to
	/// -20, which over 2 seconds is -10 per second. _RotateActor subtracts that each frame, so y
	/// climbs through 360 to 10.
	/// </summary>
	public void SetRotation( Vector3 rotate, float rotatetime, Char_Define.eCharAnimationType finishAni )
	{
		_TargetRotate = rotate;
		if ( rotatetime > 0.0f )
		{
			_bRotateActor = true;

			if ( rotate.x < 0 )
				rotate.x += 360;
			if ( rotate.y < 0 )
				rotate.y += 360;
			if ( rotate.z < 0 )
				rotate.z += 360;

			_vecRotateForSecond = EventActor.gameObject.transform.localEulerAngles - rotate;

			if ( _vecRotateForSecond.x > 0 && _vecRotateForSecond.x >= 180.0f )
				_vecRotateForSecond.x -= 360.0f;
			else if ( _vecRotateForSecond.x < 0 && _vecRotateForSecond.x <= -180.0f )
				_vecRotateForSecond.x += 360.0f;

			if ( _vecRotateForSecond.y > 0 && _vecRotateForSecond.y >= 180.0f )
				_vecRotateForSecond.y -= 360.0f;
			else if ( _vecRotateForSecond.y < 0 && _vecRotateForSecond.y <= -180.0f )
				_vecRotateForSecond.y += 360.0f;

			if ( _vecRotateForSecond.z > 0 && _vecRotateForSecond.z >= 180.0f )
				_vecRotateForSecond.z -= 360.0f;
			else if ( _vecRotateForSecond.z < 0 && _vecRotateForSecond.z <= -180.0f )
				_vecRotateForSecond.z += 360.0f;

			_vecRotateForSecond = _vecRotateForSecond / rotatetime;

            _tRotateTime.Stop();
			_tRotateTime.Set( rotatetime );
            _tRotateTime.Play();
		}
		else
		{
			EventActor.gameObject.transform.localEulerAngles = rotate;
			_bRotateActor = false;
			if ( finishAni != Char_Define.eCharAnimationType.None )
				SetAnimation( finishAni );
			return;
		}

		_RotateFinishAni = finishAni;
	}

	/// <summary>
	/// When the timer runs out, the exact target is set so that no error from the per-frame steps
	/// remains.
	/// </summary>
	void _RotateActor()
	{
		if ( _tRotateTime.CheckTime() )
		{
			_bRotateActor		= false;		
			EventActor.gameObject.transform.localEulerAngles = _TargetRotate;
			
			if ( _RotateFinishAni != Char_Define.eCharAnimationType.None )
				SetAnimation( _RotateFinishAni );

			Object.Destroy( _objTargetRotate );
			_objTargetRotate	= null;
		}
		else
		{
			Vector3 newAngle	= EventActor.gameObject.transform.localEulerAngles - ( _vecRotateForSecond * Time.deltaTime );
			EventActor.gameObject.transform.localEulerAngles = newAngle;
		}
	}
}
