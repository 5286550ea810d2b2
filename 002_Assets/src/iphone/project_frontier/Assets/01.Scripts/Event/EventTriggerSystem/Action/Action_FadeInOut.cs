/*
 * Plays a screen fade as one trigger step. Init starts a fade-in or fade-out of FadeTime seconds,
 * and IsNext stays false until a callback sets _Finish. For FadeOutIn, the fade-out callback
 * chains a fade-in of the same length, so the step lasts about 2 × FadeTime (1.2 s by default).
 */
using System.Text;
using UnityEngine;

#pragma warning disable 0414
#pragma warning disable 0162


public class Action_FadeInOut : EventTriggerSystem.Action
{
	public enum FadeInOut
	{
		FadeIn,
		FadeOut,
		FadeOutIn,
	}


	public FadeInOut FadeType = FadeInOut.FadeOutIn;
	public float FadeTime = 0.6f;
	private bool _bError = false;
	private bool _Finish = false;


	public override void Init()
	{
		if ( FadeType == FadeInOut.FadeIn )
		{
			MelreLix.ScreenUtility.FadeIn( FadeTime, 0.0f, Callback_FadeIn );
		}
		else if ( FadeType == FadeInOut.FadeOut )
		{
			MelreLix.ScreenUtility.FadeOut( FadeTime, Callback_FadeOut );
		}
		else if ( FadeType == FadeInOut.FadeOutIn )
		{
			MelreLix.ScreenUtility.FadeOut( FadeTime, Callback_FadeOut );
		}
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		if ( _bError )
		{
			Debug.LogError( "Action_FadeInOut is Error" );
			return true;
		}

		return _Finish;
	}

	public override string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat( "Fade In / Out 동작을 합니다." );
	}


	private void Callback_FadeIn()
	{
		_Finish = true;
	}

	/// <summary>
	/// Shared by FadeOut and FadeOutIn; only FadeOutIn goes on to a fade-in, and plain FadeOut
	/// finishes here.
	/// </summary>
	private void Callback_FadeOut()
	{
		if ( FadeType == FadeInOut.FadeOutIn )
		{
			MelreLix.ScreenUtility.FadeIn( FadeTime, 0.0f, Callback_FadeIn );
		}
		else
		{
			_Finish = true;
		}
	}

}
