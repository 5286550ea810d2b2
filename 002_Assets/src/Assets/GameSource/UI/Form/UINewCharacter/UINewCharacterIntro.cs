/*
 * Plays an intro effect, then fades out, starts the patch page talk and deletes the form. Init
 * blacks the screen, and Open creates the effect and mutes BGM and ambient audio. The effect
 * callback fades in and sets _cTime to the effect's lifetime, and UpdateForm fades out when that
 * time elapses. The skip button can cut the intro short, and _isSkipClick ignores any tap after a
 * skip has started.
 */
using UnityEngine;
using foundation;

using MelreLix;
using TimesUtility = MelreLix.TimesUtility;

public class UINewCharacterIntro : UIForm
{
	const float FADE_INOUT = 1.5f;

	private UIButton _btnSkip = null;

	private bool _isSkipClick = false;
	private TimesUtility.CDelayTime _cTime = new TimesUtility.CDelayTime();
	/// <summary>
	/// _cSkipTime is the 2-second window in which a second tap confirms a skip outside the editor.
	/// </summary>
	private TimesUtility.CDelayTime _cSkipTime = new TimesUtility.CDelayTime();

	public override void BindUIControls()
	{
		BindControl(ref _btnSkip, "Btn_Enter");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnSkip, BtnClick);
	}

	override public void Init()
	{
		ScreenUtility.FadeOut(0f);
	}

	override public void Open()
	{
		base.Open();

		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_INTRO_1");
		EffectManager.Instance.CreateEffect(baseData, _Callback_EffectCreate);

		_isSkipClick = false;

		// Set but stopped, so the first tap counts as outside the window.
		_cSkipTime.Set(2.0f);
		_cSkipTime.Stop();

		//bgm off
		TsAudio.SetMuteAudioType(EAudioType.BGM, true);
		TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);

		TsAudio.RefreshMuteAudio(EAudioType.BGM);
		TsAudio.RefreshMuteAudio(EAudioType.AMBIENT);
	}

	override public void UpdateForm()
	{
		if (_cTime.CheckTime())
		{
			_cTime.Stop();

			_FadeOut();
		}

		// Once the window runs out it stops, so the next tap shows the toast again instead of
		// skipping.
		if (_cSkipTime.CheckTime())
		{
			_cSkipTime.Stop();
		}
	}

	public void BtnClick()
	{
		if (_isSkipClick)
			return;

		// On devices a skip needs two taps: the first shows a toast and opens the window, and a
		// second tap while it runs dismisses the toast and skips. In the editor one tap skips.
		if (!TsPlatform.IsEditor)
		{
			if (!_cSkipTime.isPlay())
			{
				string setMessage = NrTSingleton<TableTextBeforePatch>.Instance.GetText("79");
				TsPlatform.Operator.ShowToastMessage(setMessage);
				_cSkipTime.Play();
			}
			else
			{
				_cSkipTime.Stop();
				TsPlatform.Operator.DismissToast();

				_isSkipClick = true;
				// Stopping _cTime keeps UpdateForm from starting a second fade-out later.
				_cTime.Stop();
				_FadeOut();
			}
		}
		else
		{
			_isSkipClick = true;
			_cTime.Stop();
			_FadeOut();
		}
	}

	private void _FadeOut()
	{
		ScreenUtility.FadeOut(FADE_INOUT, _FinishFadeOut);
	}

	/// <summary>
	/// Runs when the screen is fully faded out: it detaches the listener, fades back in, starts the
	/// talk and deletes this form.
	/// </summary>
	private void _FinishFadeOut()
	{
		if (null != TsAudioManager.Instance.CurrentAudioListener)
			TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;

		ScreenUtility.FadeIn(FADE_INOUT);

		NrTSingleton<PatchPage>.Instance.StartTalk();

		Delete();
	}

	private void _Callback_EffectCreate(SFXEffect effect)
	{
		Debug.LogError("_Callback_EffectCreate");

		effect.transform.parent = effect.baseData.ParentGameObject.transform;
		effect.transform.localScale = new Vector3(1f, 1f, 1f);
		effect.transform.localPosition = Vector3.zero;

		ScreenUtility.FadeIn(FADE_INOUT);
		ShaderUtility.SetRenderQueue<Renderer>(effect.gameObject, 3000);

		// The intro ends on its own after the effect's lifetime, which UpdateForm watches.
		_cTime.Set(effect.baseData.LifeTime);
		_cTime.Play();
	}
}
