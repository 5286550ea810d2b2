/*
 * Fade panel driven by NGUI alpha tweens. FadeOut tweens the form object up to alpha 1 and FadeIn
 * tweens it down to 0.01, and each stores a callback that the tween's finish message invokes once,
 * then clears. When a fade-in ends, the form first closes itself under "FADE_INOUT" and then runs
 * its callback.
 */
using UnityEngine;
using MelreLix;

public class UIFadeIO : UIForm
{
	private CallBack _FadeIn_callBack;
    private CallBack _FadeOut_callBack;

    /// <summary>
    /// Becomes true once the pending fade-out callback has fired, which keeps that callback from
    /// running twice.
    /// </summary>
    private bool _finishFadeOutCallback;

    public delegate void CallBack();

    public void FadeIn( float fDuration, CallBack callback )
    {
		UIRect cc = UIObject.GetComponent<UIRect>();
		if( cc != null  )
			cc.alpha = 1.0f;

		TweenAlpha ta = TweenAlpha.Begin(UIObject, fDuration, 0.01f);
		ta.ignoreTimeScale = false;
		ta.delay = 0.0f;
		ta.callWhenFinished = "_CloseFadeIOPanel";
		ta.eventReceiver = base.gameObject;
		_FadeIn_callBack = callback;	
	}

	public void FadeIn(float fDuration, float delay, CallBack callback)
	{
		TweenAlpha ta = TweenAlpha.Begin(UIObject, fDuration, 0.01f);
		ta.ignoreTimeScale = false;
		ta.delay = delay;
		ta.callWhenFinished = "_CloseFadeIOPanel";
		ta.eventReceiver = base.gameObject;
		_FadeIn_callBack = callback;

		// If a fade-out callback is still pending, it runs now, so a fade-in started before the
		// fade-out finished does not drop it.
		if( !_finishFadeOutCallback && _FadeOut_callBack != null  )
		{
			_finishFadeOutCallback = true;
			_FadeOut_callBack();
			_FadeOut_callBack = null;
		}
	}

	public void FadeOut( float fDuration, CallBack callback )
	{
		TweenAlpha ta = TweenAlpha.Begin(UIObject, fDuration, 1.0f);
		ta.ignoreTimeScale = false;
		ta.callWhenFinished = "_CallWhenFinished";
		ta.eventReceiver = base.gameObject;

		_finishFadeOutCallback = false;

		_FadeOut_callBack = callback;
	}

	private void _CloseFadeIOPanel()
	{
		UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
		
		if( _FadeIn_callBack != null )
		{
			_FadeIn_callBack();
			_FadeIn_callBack = null;
		}
	}

    private void _CallWhenFinished()
    {
		_finishFadeOutCallback = true;

        if ( _FadeOut_callBack != null )
        {
            _FadeOut_callBack();
            _FadeOut_callBack = null;
        }
    }


	public float	GetFadeValue()
	{
		// The 0.01 fallback matches the fade-in target, so a missing UIRect reads as fully faded
		// in.
		float alpha = 0.01f;
		UIRect cc = UIObject.GetComponent<UIRect>();
		if( cc != null  )
			alpha = cc.alpha;

		return alpha;
	}

}
