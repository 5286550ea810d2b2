/*
 * Drives the pre-download patch scene. An NPC speaks two scripted sequences of text and voice
 * lines, each ending with a highlighted book the player selects, and prologue movies play between
 * them. Once the start movie has finished, Update polls three timers: a start delay that opens the
 * current step's talk, a per-line talk timer that advances lines, and an input wait that selects
 * the book automatically. The shared _keyCount indexes the current step's line arrays. Steps run
 * Setp_1, then Setp_2 after the first movie, then Setp_3 after the second.
 */
using UnityEngine;
using MelreLix;
using GameStage;
using Teldetec.COMMON;

public class PatchPage : foundation.NrTSingleton<PatchPage>
{
	/// <summary>
	/// Setp_1 is the first talk and book1, Setp_2 the second talk and book2, and Setp_3 follows the
	/// second movie, where StartPatchPage no longer starts the talk delay.
	/// </summary>
	public enum eStep
	{
		Setp_1,
		Setp_2,
		Setp_3,
	}
	/// <summary>
	/// Serves as the portrait kind in message boxes and as the key for looking up the speaker name.
	/// </summary>
	private const int CHAR_KIND = 10016;
	/// <summary>
	/// PlayerPrefs key; a stored 1 marks that the first download was completed.
	/// </summary>
	private readonly string FIRST_DOWNLOAD = "FIRST_DOWNLOAD";
	/// <summary>
	/// The start delay is set to 2 seconds in Initialize. _cTalkTime holds the current line's
	/// duration, and when it expires Update calls _ProcessTalk.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cTalkTimeDelay = new MelreLix.TimesUtility.CDelayTime();
	private MelreLix.TimesUtility.CDelayTime _cTalkTime = new MelreLix.TimesUtility.CDelayTime();
	
	
	
	/// <summary>
	/// Text keys, voice keys and display seconds are parallel arrays indexed by _keyCount, so they
	/// must keep the same length.
	/// </summary>
	private string[] _firstTalkKey = new string[] { "61", "62"};
	private string[] _firstTalkAudioKey = new string[] { "PREDOWNLOAD-01", "PREDOWNLOAD-02" };
	private float[] _firstTaltTime = new float[] { 5.0f, 5.0f };
	
	/// <summary>
	/// Index of the next line in the current step's arrays. It goes one past the array length once
	/// the book effect is made, which stops any further advancing.
	/// </summary>
	private int _keyCount = 0;
	
	
	private string[] _secondTalkKey = new string[] { "63", "64", "65"};
	private string[] _secondTalAudiokKey = new string[] { "PREDOWNLOAD-03", "PREDOWNLOAD-04", "PREDOWNLOAD-05" };
	private float[] _secondTaltTime = new float[] { 7f, 10.5f, 10.5f };
	
	/// <summary>
	/// Only the first actor passed to SetActor is kept.
	/// </summary>
	private Actor _actorNPC = null;

	private string _charKind_Name = string.Empty;
	
	private MelreLix.TimesUtility.CDelayTime _cInputWaitTime = new MelreLix.TimesUtility.CDelayTime();
	private GameObject _bookObject1 = null;
	private GameObject _bookObject2 = null;
	private SFXEffect _bookEffect = null;
	/// <summary>
	/// Set true by EffectCallback once the book indicator exists, and cleared by BookSelect.
	/// </summary>
	private bool _bBookSelect = false;
	private eStep _eStep = eStep.Setp_1;
	private bool _bFirstDowndload = false;
	

	private PatchPage()
	{
	}
	
	public MelreLix.TimesUtility.CDelayTime TalkTime
	{
		get { return _cTalkTime; }
	}
	
	
	/// <summary>
	/// Later calls keep the existing actor but still reset the step to Setp_1 and the line index to
	/// 0.
	/// </summary>
	public void	SetActor(Actor actor)
	{
		if(null == _actorNPC)
			_actorNPC = actor;

		_eStep = eStep.Setp_1;
		_keyCount = 0;
		_charKind_Name = foundation.NrTSingleton<TableText>.Instance.GetTextByUseCharName(CHAR_KIND.ToString());
	}
	
	public bool		IsBookSelect									{ get { return _bBookSelect; } }
	public eStep	Step											{ get { return _eStep; }		set { _eStep = value; } }
	public bool		IsFirstDownload									{ get { return _bFirstDowndload; } set { _bFirstDowndload = value; } }
	
	
	public bool 	FinishStartMovie								{ get { return _bFinishStartMovie; } }
	
	
	/// <summary>
	/// In the editor the first-download flag is always false. Timer durations are set here, so this
	/// must run before StartPatchPage plays the delay.
	/// </summary>
	public bool Initialize()
	{
		_bFirstDowndload = PlayerPrefs.GetInt(FIRST_DOWNLOAD, 0) == 1 ? true : false;
		if(TsPlatform.IsEditor) { _bFirstDowndload = false; }
		
		_cTalkTime.Set(5f);
		_cTalkTimeDelay.Set(2f);
		
		return true;
	}

	
	public void	StartPatchPage()
	{
		// In Setp_3 the delay isn't started, so Update opens no talk.
		if(eStep.Setp_3 != _eStep)			_cTalkTimeDelay.Play();
		
		UINPatchLauncher p = UIFormManager.Instance.GetUIForm<UINPatchLauncher>("PREDOWNLOAD","UI Root (2D)",TsLoadRequest.LoadType.None );
		if(null != p) 						p.EnableTextureBG(false);
	}
	
	/// <summary>
	/// Writes only when the flag was read as unset; the field itself is reread later in
	/// FinishDownload.
	/// </summary>
	public void FinishFirstDownload()
	{
		if( false == _bFirstDowndload )
			PlayerPrefs.SetInt(FIRST_DOWNLOAD, 1);
	}


	/// <summary>
	/// Shows line _keyCount with its voice, restarts the talk timer with that line's duration, then
	/// advances. For index 0 that is key "61" for 5 seconds, after which _keyCount becomes 1.
	/// </summary>
	public void FirstTalk()
	{
		string text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText(_firstTalkKey[_keyCount]);

		UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None);
		msgBox.SetMessage(text,_charKind_Name, TutorialManager.eMessageType.Right, CHAR_KIND, 
						Char_Define.ePortraitExpression.none,_onClickTalk, false);
		
		TsAudioManager.Container.RequestAudioClip("TRIGGER", "PREDOWNLOAD", _firstTalkAudioKey[_keyCount], NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		_cTalkTime.Stop();
		_cTalkTime.Set(_firstTaltTime[_keyCount]);
		_cTalkTime.Play();
		_keyCount++;
	}
	
	/// <summary>
	/// Must run before a step's dialogue ends, because _ProcessTalk and BookSelect read these
	/// objects' positions.
	/// </summary>
	public void	FindBooxBox()
	{
		_bookObject1 = GameObject.Find("book1");
		_bookObject2 = GameObject.Find("book2");
	}
	
	/// <summary>
	/// After the indicator appears, the message switches to a prompt with no speaker, and the input
	/// wait starts from a table constant. When that wait expires, Update calls BookSelect even
	/// without a tap.
	/// </summary>
	private void _CreateBookEffect(Vector3 pos)
	{
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(pos, "FX_UI_BOOK_INDICATE");
		
		_bookEffect = EffectManager.Instance.CreateEffect(baseData, EffectCallback);
		
		string text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("82");
		UIHeroMessageBox msgBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox");
		msgBox.SetMessage(text, string.Empty, TutorialManager.eMessageType.OnlyMessage, 0, 
							Char_Define.ePortraitExpression.none,_onClickTalk, false);
		
		float delayTime = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.BOOK_INDICATE_IDLETIME);
		_cInputWaitTime.Set(delayTime);
		_cInputWaitTime.Play();
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "LIBRARY", "CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}
	
	/// <summary>
	/// Parents and places the effect, rescales only when the scale isn't 1, and marks the book as
	/// selectable.
	/// </summary>
	private void EffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent      = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position    = sfxEffect.baseData.Position;
		if (sfxEffect.baseData.EffectInfo.fScale != 1.0f) sfxEffect.SetScale(sfxEffect.baseData.EffectInfo.fScale);
		
		_bBookSelect = true;
	}
	public void Update()
	{
		// Nothing runs until SetFinishStartMovie opens this gate.
		if( false == _bFinishStartMovie )											return;
		
		if( _cTalkTimeDelay.CheckTime() )
		{
			// Stopped once it fires, so each Play opens the talk once.
			_cTalkTimeDelay.Stop();
			
			if (eStep.Setp_1 == _eStep)		    FirstTalk();
			else if(eStep.Setp_2 == _eStep)		SecondTalk();
		}
		if( _cTalkTime.CheckTime() )												_ProcessTalk();
		if( _cInputWaitTime.CheckTime() ) 											BookSelect();
	}
	
	/// <summary>
	/// Called after the first prologue; _keyCount was already reset to 0 by BookSelect.
	/// </summary>
	public void StartTalk()
	{
		_eStep = eStep.Setp_2;
		_cTalkTimeDelay.Play();
	}

	/// <summary>
	/// Opens the launcher and names forms, then shows a line the same way as FirstTalk but from the
	/// second arrays. Index 0 is key "63" for 7 seconds.
	/// </summary>
	public void SecondTalk()
	{
		UIFormManager.Instance.OpenUIForm<UINPatchLauncher>("PREDOWNLOAD", TsLoadRequest.LoadType.None );
		UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None);

		{
			string text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText(_secondTalkKey[_keyCount]);
		
			UIHeroMessageBox msgBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None);
			msgBox.SetMessage(text,_charKind_Name, TutorialManager.eMessageType.Right, CHAR_KIND, 
						Char_Define.ePortraitExpression.none,_onClickTalk, false);
		
		
		
			TsAudioManager.Container.RequestAudioClip("TRIGGER", "PREDOWNLOAD", _secondTalAudiokKey[_keyCount], NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
		
			_cTalkTime.Stop();
			_cTalkTime.Set(_secondTaltTime[_keyCount]);
			_cTalkTime.Play();
			_keyCount++;
		}
	}
	
	
	/// <summary>
	/// A tap on the message drops the playing voice and advances at once, as if the talk timer had
	/// expired.
	/// </summary>
	private void _onClickTalk()
	{
		BugFixAudio.RemoveAudio_Voice();
		
		_ProcessTalk();
	}
	
	private void _ProcessTalk()
	{
		if (eStep.Setp_1 == _eStep)					// 처음
		{
			if (_keyCount == _firstTalkKey.Length)
			{
				_cTalkTime.Stop();
				_CreateBookEffect(_bookObject1.transform.position);
				++_keyCount;
			}
			else if (_keyCount < _firstTalkKey.Length)
			{
				// Ignores taps while the talk timer is stopped.
				if( false == _cTalkTime.isPlay() )				return;
				
				TsAudioManager.Container.RequestAudioClip("TRIGGER", "PREDOWNLOAD", _firstTalkAudioKey[_keyCount], NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				string text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText(_firstTalkKey[_keyCount]);
				UIHeroMessageBox msgBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox");
				msgBox.SetMessage(text,_charKind_Name, TutorialManager.eMessageType.Right, CHAR_KIND, 
									Char_Define.ePortraitExpression.none,_onClickTalk, false);
									
				_cTalkTime.Stop();
				_cTalkTime.Set(_firstTaltTime[_keyCount]);
				_cTalkTime.Play();
				++_keyCount;
			}
		}
		else if(eStep.Setp_2 == _eStep)		// 두번쨰
		{
			// Step 2 has three lines, so book2 appears when _keyCount reaches 3.
			if( _keyCount == _secondTalkKey.Length )
			{
				_cTalkTime.Stop();
				_CreateBookEffect(_bookObject2.transform.position);
				++_keyCount;
			}
			else if( _keyCount < _secondTalkKey.Length)
			{
				if( false == _cTalkTime.isPlay() )				return;
				
				TsAudioManager.Container.RequestAudioClip("TRIGGER", "PREDOWNLOAD", _secondTalAudiokKey[_keyCount], NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				string text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText(_secondTalkKey[_keyCount]);
				UIHeroMessageBox msgBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox");
				msgBox.SetMessage(text,_charKind_Name, TutorialManager.eMessageType.Right, CHAR_KIND, 
									Char_Define.ePortraitExpression.none,_onClickTalk, false);
				_cTalkTime.Stop();
				_cTalkTime.Set(_secondTaltTime[_keyCount]);
				_cTalkTime.Play();
				++_keyCount;
			}
		}
	}
	
	public void FinishDownload()
	{
		// Sends an analytics event only on an Android device build.
		if( false == TsPlatform.IsEditor) {if( TsPlatform.IsAndroid){	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Click Game Start");}}
		
		UINPatchLauncher patchLauncher = UIFormManager.Instance.FindUIForm<UINPatchLauncher>("PREDOWNLOAD");
		if (null != patchLauncher)
		{
			patchLauncher.Downloading = false;
			patchLauncher.EnableTextureBG(true);
		}

		// Rereads the flag that FinishFirstDownload may have written.
		_bFirstDowndload = PlayerPrefs.GetInt(FIRST_DOWNLOAD, 0) == 1 ? true : false;
		
		UIFormManager.Instance.CloseUIForm<UINPatchLauncher>("PREDOWNLOAD");
		
		// These bundle options are set before the root path is read below, and that path feeds the
		// loading data and text loads.
		TsBundle.Option.localWWW = true;
		TsBundle.Option.SetLoadFromCacheOrDownload(false);
		TsBundle.Option.usePatchDir = false;
		
		string ndtRootPath = TsBundle.Option.GetRootPathWithoutProtocol();

		foundation.NrTSingleton<TableLoading_Data>.Instance.LoadTXT(ndtRootPath,"ndt/lodingpage");

		ValtaNix.NTextManager.Instance.LoadTextGroup("loading", "ndt/text/text_loading.ndt", ndtRootPath, true );

		Debug.LogError("--------------------------------------FinishDownload :: StageSystem.MoveStage<GameStage.StgInitialize>();"); 

		InHouse.Framework.StageSystem.MoveStage<GameStage.StgInitialize>();
	}
	

	/// <summary>
	/// Moves the NPC to a fixed point for the current step, removes the indicator, resets the line
	/// index, plays the selection effect at the book and closes the message box. In steps other
	/// than 1 and 2, the move uses the step-1 point and the effect goes to the origin.
	/// </summary>
	public void BookSelect()
	{
		_cInputWaitTime.Stop();
		
		Vector3 pos = new Vector3( 	64, 148, 531);
		if (eStep.Setp_1 == _eStep)
		{
			pos = new Vector3( 	64, 148, 531);
		}		
		else if (eStep.Setp_2 == _eStep)
		{
			pos = new Vector3( 	178, 120, 421);
		}
		
		_actorNPC.MonoSPU_LOBBY.ChangeState( _actorNPC.MonoSPU_LOBBY.spuEventMoveTo, pos );
		
		UnityEngine.Object.Destroy(_bookEffect);
		_bBookSelect = false;
		_keyCount = 0 ;
		
		Vector3 effectPos = Vector3.zero;
		if (eStep.Setp_1 == _eStep)
		{
			effectPos = _bookObject1.transform.position;
		}		
		else if (eStep.Setp_2 == _eStep)
		{
			effectPos = _bookObject2.transform.position;
		}
		
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(effectPos, "FX_UI_BOOK_INDICATE_SELECT");
		
		EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
		
		UIFormManager.Instance.CloseUIForm<UIHeroMessageBox>("HeroTalkBox");
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "LIBRARY", "CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}
	
	public void FadeOut()
	{
		// Fades out over 0.4 seconds, then runs NextScene.
		ScreenUtility.FadeOut(.4f, NextScene);
	}
	/// <summary>
	/// In the editor, or if the movie form doesn't open, the finish handler runs directly.
	/// Otherwise the movie plays with all audio muted, and the handler unmutes it.
	/// </summary>
	public void NextScene()
	{
		
		ScreenUtility.FadeIn(1f, 0, null);
		UIFormManager.Instance.CloseUIForm<UIHeroMessageBox>("HeroTalkBox");
		
		// Reads Step through the singleton, which is this same object.
		if(eStep.Setp_1 == foundation.NrTSingleton<PatchPage>.Instance.Step)
		{
			_actorNPC.Position = new Vector3(-51.0f, -32f, 198f );
			
			if (TsPlatform.IsEditor == true)
			{
				_onFinish_Prolog1();
				return;
			}

			UIMovieCtrl uiMovie = UIFormManager.Instance.OpenUIForm<UIMovieCtrl>("MovieCtrl", TsLoadRequest.LoadType.None );
			if( null == uiMovie)	_onFinish_Prolog1();										
			else
			{
				if( false == TsPlatform.IsEditor) {if( TsPlatform.IsAndroid){	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Movie Prolog1 Start");}}
				uiMovie.PlayMovie("prolog", new UIMovieCtrl.DelegateMovieFinish(_onFinish_Prolog1), true);
				TsAudio.SetMuteAllAudio(true);
				TsAudio.RefreshAllMuteAudio();
			}
		}
		else if(eStep.Setp_2 == foundation.NrTSingleton<PatchPage>.Instance.Step)
		{
			// Switched before the movie starts, so a later StartPatchPage won't restart the talk
			// delay.
			_eStep = eStep.Setp_3;
			// 영상 데이터 읽어와서 플레이 한 후 Next
			if (TsPlatform.IsEditor == true)
			{
				_onFinish_Prolog2();
				return;
			}
				
			UIMovieCtrl uiMovie = UIFormManager.Instance.OpenUIForm<UIMovieCtrl>("MovieCtrl", TsLoadRequest.LoadType.None );
			if( null == uiMovie)		_onFinish_Prolog2();										
			else
			{
				if( false == TsPlatform.IsEditor) {if( TsPlatform.IsAndroid){	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Movie Prolog2 Start");}}
				uiMovie.PlayMovie("tutorial_01", new UIMovieCtrl.DelegateMovieFinish(_onFinish_Prolog2), true);
				TsAudio.SetMuteAllAudio(true);
				TsAudio.RefreshAllMuteAudio();
				
			}
			
		}
	}
	
	private bool				_bFinishStartMovie					= false;						// 스타트 무비가 끝났는지 여부
	
	/// <summary>
	/// Opens the Update gate. On device builds it dismisses the platform's text and movie, and new
	/// users get the launcher background back.
	/// </summary>
	public void SetFinishStartMovie()
	{
		_bFinishStartMovie = true;
		
		if( false == TsPlatform.IsEditor)
		{
			TsPlatform.Operator.DismissText();
			TsPlatform.Operator.DismissMovie();
		}
		
		
		if( User.Instance.IsNewUser )
		{
			UINPatchLauncher patchLauncher = UIFormManager.Instance.FindUIForm<UINPatchLauncher>("PREDOWNLOAD");
			if( null != patchLauncher )		patchLauncher.EnableTextureBG(true);
		}
		
		UIOptionControl.RefreshSoundSetting();
	}
	
	/// <summary>
	/// Audio is only unmuted off the editor, since NextScene never mutes in the editor. Then the
	/// second talk step starts.
	/// </summary>
	private void _onFinish_Prolog1()
	{
		if( false == TsPlatform.IsEditor) {if( TsPlatform.IsAndroid){	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Movie Prolog1 Finish");}}
		if( false == TsPlatform.IsEditor)
		{
			TsAudio.SetMuteAllAudio(false);
			TsAudio.RefreshAllMuteAudio();
		}
		
		StartTalk();
	}
	/// <summary>
	/// Ends the sequence. The launcher's prolog info is shown with false while the download still
	/// runs and with true once it has finished.
	/// </summary>
	private void _onFinish_Prolog2()
	{
		if( false == TsPlatform.IsEditor) {if( TsPlatform.IsAndroid){	IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Movie Prolog2 Finish");}}
		if( false == TsPlatform.IsEditor)
		{
			TsAudio.SetMuteAllAudio(false);
			TsAudio.RefreshAllMuteAudio();
		}
		
		UINPatchLauncher patchLauncher = UIFormManager.Instance.GetUIForm<UINPatchLauncher>("PREDOWNLOAD");
		if (null != patchLauncher)
		{
			patchLauncher.EnableTextureBG(true);
			
			// start다운 끝났는지 체크 아직 안 받았으면 끝나면 보여주고
			if( patchLauncher.Downloading ) 			patchLauncher.ShowPrologInfo(false);	// 현재 다운로드 중일 경우
			else										patchLauncher.ShowPrologInfo(true);		// 다운로드가 완료된 상태
		}
	}
	
}
