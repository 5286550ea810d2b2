/*
 * Shows a loading screen whose percent label, gauge fill and sliding glow effect follow a progress
 * value in the 0 to 1 range. Progress comes either from the stage progress callback registered in
 * Init or from the fake-loading timer polled in UpdateForm. Open resets the gauge, loads a
 * background bundle texture, lifts the frame-rate cap and may start rotating tips; Close restores
 * the saved frame rate and ends the stage progress.
 */
using UnityEngine;
using System.Collections;
using foundation;

public class UILoadingPage : UIForm {
	private UILabel _uiLabelPercent;
	private UILabel _uiLabelcomment;
	private UITexture _uiTextureBG;
	private UISprite _uiSprite;
	private Transform _effect;
	private Transform _toolTip;
	private float _effectPos;
	private int _iPercent;
	private int _iFrameRate;
	EventDelegate.Callback _finishFakeLoading;
	MelreLix.TimesUtility.CDelayTime _fakeTime = new MelreLix.TimesUtility.CDelayTime();
	
	public override void BindUIControls() {
		BindControl(ref _uiLabelPercent, "Parcent");
		BindControl(ref _effect, "fx_ui_gaugeglow");
		BindControl(ref _uiSprite, "Sprite_Gauge");
		BindControl(ref _uiLabelcomment, "Label");
		BindControl(ref _uiTextureBG, "BG");
		BindControl(ref _toolTip, "ToolTip");
		// The absolute x is negated, so _effectPos is zero or negative and marks the left end of
		// the glow's travel.
		_effectPos = Mathf.Abs(_uiSprite.drawingDimensions.x)*-1;
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(_effect.gameObject, 3600);
	}

	public override void BindUIEvents() {
	}

	public override void Init() {
		base.Init();
		InHouse.Framework.StageAid.Progress.InitProgressValueCallback4UI (_SetProgress);
	}

	public override void Open() {
		base.Open();
		// The frame rate is saved only while _iFrameRate is not positive, normally on the first
		// Open, so later opens keep the value Close restores.
		if(_iFrameRate <= 0){
			_iFrameRate = Application.targetFrameRate;
		}
		Application.targetFrameRate = -1;
		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
		_uiLabelPercent.text = "0%";
		_uiSprite.fillAmount = 0;
		_effect.localPosition = new Vector3(_effectPos, _effect.localPosition.y, 0);
		bool isText = true;
		string strTexture = NrTSingleton<TableLoading_Data>.Instance.GetBGTextureName(ref isText);
		string strUrl = MelreLix.StringBuilder.StringFormat("{0}{1}{2}.assetbundle","bundle/ui_image/bg/", strTexture, TsPlatform.GetPlatformPostfix());
		Texture2D tempTexture2D = MelreLix.ScreenUtility.GetTextureAtFile(strUrl,_uiTextureBG);
		if(tempTexture2D != null) {
			_uiTextureBG.mainTexture = null;
			_uiTextureBG.mainTexture = tempTexture2D;
		}
		
		if(NrAttemptLogin.IsIntroTexture)
		{
			NrAttemptLogin.IsIntroTexture = false;
			UIIntroLogin uiLogin = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");
			if(uiLogin != null && uiLogin.gameObject.activeInHierarchy)
			{
				UIFormManager.Instance.CloseUIForm<UIIntroLogin>("Intro_Login");
			}
		}

		// The tooltip is toggled only when its active state differs from isText.
		if(_toolTip.gameObject.activeInHierarchy == !isText){
			_toolTip.gameObject.SetActive(isText);
		}
		if(isText)
		{
			SetTooltip();
			// SetTooltip and ChangeToolTip start each other, so the tip text changes again after
			// each 5-second delay.
			StartCoroutine("ChangeToolTip", 5f);
		}
	}

	public void StartFakeLoading(float fTime, EventDelegate.Callback callback)
	{		
		_fakeTime.Set(fTime);
		_fakeTime.Play();
		_finishFakeLoading = callback;
		
		GameStage.CommonTasks.MemoryCleaning(true, true);
	}

	public override void UpdateForm() {	
		//인위적으로 로딩구현
		if(_fakeTime.CheckTime())
		{
			_fakeTime.Stop();
			if(_finishFakeLoading != null)
			{
				_finishFakeLoading();
				_finishFakeLoading = null;
				this.Close();
			}
		}
		else if(_fakeTime.isPlay())
		{
			_SetProgress(_fakeTime.ProgressRate());
		}
	}

	private void _SetProgress(float prog)
	{
		if (prog > 1.0f) prog = 1.0f;
		// Truncates to a whole percent, e.g. 0.456 gives 45; the label and fill update only when
		// this number changes.
		int iDivisor = (int)(prog*100);
		if(_iPercent != iDivisor){
			_iPercent = iDivisor;
			_uiLabelPercent.text = MelreLix.StringBuilder.StringFormat("{0}%", _iPercent);
			_uiSprite.fillAmount = prog;
		}
		// The glow moves from _effectPos to its mirror, e.g. with _effectPos -200, progress 0.5
		// gives 0 and 1 gives 200.
		float pos = _effectPos + (_effectPos*-1.0f*prog*2.0f);
		_effect.localPosition = new Vector3(pos, _effect.localPosition.y, 0);
	}
		
	public override void Close() 
	{
		base.Close ();
		Application.targetFrameRate = _iFrameRate;
		UIIntroLogin uiLogin = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");
		if(uiLogin != null && uiLogin.gameObject.activeInHierarchy)
		{
			UIFormManager.Instance.CloseUIForm<UIIntroLogin>("Intro_Login");
		}

		InHouse.Framework.StageAid.Progress.End();
	}

	public void SetTooltip()
	{
		string Data = NrTSingleton<TableLoading_Data>.Instance.GetTip();
		_uiLabelcomment.text = MelreLix.StringBuilder.StringFormat("Tip.{0}", Data);

		StartCoroutine("ChangeToolTip", 5f);
	}

	IEnumerator ChangeToolTip(float fDelayTime)
	{
		yield return new WaitForSeconds( fDelayTime );
		SetTooltip();
	}
}
