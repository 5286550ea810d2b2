/*
 * Plays a movie file and waits until it ends and a 1 second fade-in has finished. Init fades out
 * instantly; in the editor it marks the movie finished and skips playback. Execute returns true
 * while the loading page is visible. Otherwise Execute registers the finish callback, starts the
 * movie from persistentDataPath and mutes all audio. The callback chain then fades in, sets
 * _bFinishMovie and refreshes the sound settings.
 */
using UnityEngine;

using MelreLix;
using foundation;

public class Action_PlayMovie : EventTriggerSystem.Action {

	public string MovieName = string.Empty;

	private bool _bError = false;
	private bool _bFinishMovie = false;

	private string _strError = string.Empty;

	public Action_PlayMovie()
	{ }

	public override void Init()
	{
		if (TsPlatform.IsEditor) {
			_bFinishMovie = true;
			return;
		}

		ScreenUtility.FadeOut(0.0f, null);
	}

	public override bool Execute()
	{
		if (_bError)
			return false;

		if(TsPlatform.IsEditor)
		{
			return false;
		}
		
		UILoadingPage uiLoadingPage = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
		if (uiLoadingPage != null && uiLoadingPage.Visible) {
			return true;
		}
		
		EventManager.Instance.CallbackFinishMovie = _onFinish_Movie;

		// For example, MovieName "intro" gives <persistentDataPath>/Movie/intro.mp4.
		string strMoviePath = StringBuilder.StringFormat("{0}/Movie/{1}.mp4", Application.persistentDataPath, MovieName);
		
		TsPlatform.Operator.PlayNextMovieURL(strMoviePath, false, string.Empty);

		// Cleared after the movie is started, so IsNext waits for the fade-in callback.
		_bFinishMovie = false;

		TsAudio.SetMuteAllAudio(true);
		TsAudio.RefreshAllMuteAudio();

        return false;
	}

	public override bool IsNext()
	{
		if (_bError) {
			Debug.LogError(_strError);
			return true;
		}

		return _bFinishMovie;
	}

	public override string GetComment() { return StringBuilder.StringFormat("지정한 영상[ {0} ]을 재생", MovieName); }

	private void _onFinish_Movie()
	{
		ScreenUtility.FadeIn(1.0f, 0, _onFinish_FadeIn);
	}

	private void _onFinish_FadeIn()
	{
		_bFinishMovie = true;
		// Restores the sound settings after the mute applied in Execute.
		UIOptionControl.RefreshSoundSetting();
	}
}
