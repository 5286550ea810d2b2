/*
 * Runs an NPC guide made of several steps: a picture that fades and scales in, plus NPC lines
 * shown in the shared "HeroTalkBox" message box. SetNpcGuide picks the steps for a guide type and
 * sub-type, skips guides the user has already completed, and shows step 1. A click on the message
 * box calls BtnClick_Next, which moves _ProcessIndex through the step dictionary. When no next
 * step exists, or on Skip or CallbackClose, _OnClose tweens the picture out, and the tween's
 * finish callback reports the guide's event as finished and closes the form.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;

using foundation;

public class UINpcGuide : UIForm
{
    #region Bind UI Control
    private UITexture _textureGuide = null;
    private UITexture _textureBackground = null;
    private UIButton _buttonSkip = null;

    #endregion

    /// <summary>
    /// Tween endpoints: the picture is shown at full scale and alpha and hidden at 0.8 scale and
    /// zero alpha, and each transition lasts _fDuration seconds.
    /// </summary>
    private Vector3 _vecViewScale = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 _vecHideScale = new Vector3(0.8f, 0.8f, 0.8f);
    private float _fViewAlpha = 1.0f;
    private float _fHideAlpha = 0.0f;
    
    private float _fDuration = 0.3f;

    private UIHeroMessageBox _HeroMessage = null;

    /// <summary>
    /// Current step key into _dicGuideInfo. Steps start at 1 and continue while the next key
    /// exists; 0 means no guide is running.
    /// </summary>
    private int _ProcessIndex = 0;

    private int _GuideIndex = 0;

    /// <summary>
    /// Path of the last loaded picture, so consecutive steps that share a picture skip the reload
    /// and the show tween.
    /// </summary>
    private string _PrevImagePath = string.Empty;

    private Dictionary<int, NrTableNpcGuide> _dicGuideInfo = null;

    #region Bind UI Control

    public override void BindUIControls()
    {
        base.BindUIControls();

        BindControl(ref _textureGuide, "textureGuide");
        BindControl(ref _textureBackground, "Texture_Background");
        BindControl(ref _buttonSkip, "Btn_Skip");

        // The background is loaded once, at bind time, from a platform-specific asset bundle, and
        // is assigned only when loading returns a texture.
        if(_textureBackground != null)
        {
            string filename = StringBuilder.StringFormat("bundle/ui_image/bg/npc_helppage_bg{0}.assetbundle", TsPlatform.GetPlatformPostfix());

            Texture texture = ScreenUtility.GetTextureAtFile(filename, _textureBackground, null);
            if (texture != null)
                _textureBackground.mainTexture = texture;
        }

    }

	/// <summary>
	/// BindUIEvents : override
	/// </summary>
	public override void BindUIEvents()
	{
		base.BindUIEvents();

		// Button.
        BindEvent(_buttonSkip, new EventDelegate.Callback(BtnClick_Skip));
	}

	#endregion
	public override void Init()
	{
		base.Init();

        _HeroMessage = UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox");
	}

    public override void Open()
    {
        base.Open();       
    }


    public void SetNpcGuide(TableNpcGuide.eNpcGuide_Type guidetype, int type)
    {
        // Each guide type gets a block of 15 ids offset by 15. For example, type value 0 with
        // sub-type 2 gives (1 * 15) + 15 + 2 = 32, and type value 1 with sub-type 0 gives 45. The
        // id stays unique per pair only while the sub-type is within 0 to 14. It serves both as
        // the completion key checked next and as the event id reported in _Callback_Tween.
        _GuideIndex = (((int)guidetype + 1) * 15) + 15 + type;

        if (User.Instance.IsTutorialComplete(_GuideIndex) == true)
            return;

        _dicGuideInfo = NrTSingleton<TableNpcGuide>.Instance.Get(guidetype, type);

        if (_dicGuideInfo == null)
            return;

        // Steps are looked up from key 1, so a dictionary without that key shows no picture or
        // message but still opens the form.
        _ProcessIndex = 1;
        
        _SetGuideTexture();

        _SetGuideMessage();

        // Begin sets the target value and the following from assignment forces the start value, so
        // the picture fades up from alpha 0 and grows from 0.8 scale.
        TweenAlpha twalpha = TweenAlpha.Begin(_textureGuide.gameObject, _fDuration, _fViewAlpha);
        twalpha.from = _fHideAlpha;

        TweenScale twscale = TweenScale.Begin(_textureGuide.gameObject, _fDuration, _vecViewScale);
        twscale.from = _vecHideScale;

        Open();
    }
    
    private void BtnClick_Skip()
    {
        _OnClose();
    }

    private void BtnClick_Next()
    {
        // _SetGuideMessage passes this method to the message box as its click delegate, so each
        // click advances exactly one step.
        _ProcessIndex++;

        if (_dicGuideInfo.ContainsKey(_ProcessIndex) == false)
        {
            _OnClose();
        }
        else
        {
            // The new picture tweens in only when its path differs from the previous step's;
            // otherwise the current picture stays as it is.
            _ChangeGuideTexture_Callback();
            _SetGuideMessage();
        }
    }

    private void _OnClose()
    {
        if (_HeroMessage != null)
            _HeroMessage.HideMessage(TutorialManager.eMessageType.Max, false);

        TweenAlpha twalpha = TweenAlpha.Begin(_textureGuide.gameObject, _fDuration, _fHideAlpha);
        twalpha.from = _fViewAlpha;
        // NGUI calls the finish method by this name on the eventReceiver object, so renaming
        // _Callback_Tween would leave the form open.
        twalpha.callWhenFinished = "_Callback_Tween";
        twalpha.eventReceiver = UIObject;

        TweenScale twscale = TweenScale.Begin(_textureGuide.gameObject, _fDuration, _vecHideScale);
        twscale.from = _vecViewScale;
    }
    
    private bool _SetGuideTexture()
    {
        if (_dicGuideInfo.ContainsKey(_ProcessIndex) == false)
            return false;
        
        // 이전 이미지 체크.
         if (string.Compare(_PrevImagePath, _dicGuideInfo[_ProcessIndex].ImagePath) == 0)
            return false;

        string strPath = StringBuilder.StringFormat("{0}{1}.assetbundle", _dicGuideInfo[_ProcessIndex].ImagePath , TsPlatform.GetPlatformPostfix());
        Texture texture = ScreenUtility.GetTextureAtFile(strPath, _textureGuide, null);
        if(texture != null)
            _textureGuide.mainTexture = texture;

        _PrevImagePath = _dicGuideInfo[_ProcessIndex].ImagePath;

        return true;
    }

    private void _SetGuideMessage()
    {
        if (_dicGuideInfo.ContainsKey(_ProcessIndex) == false)
            return;

        if (_HeroMessage == null)
        {
            _HeroMessage = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }

        // Name.
        NrTableCharInfo charinfo = NrTSingleton<TableCharInfo>.Instance.Get(_dicGuideInfo[_ProcessIndex].NpcKind);
        // If a step's NpcKind has no character entry, no new message is shown and the previous
        // line stays on screen.
        if (charinfo == null)
            return;

        NrTableNpcGuide descinfo = _dicGuideInfo[_ProcessIndex];
        
        // Description. 
        string strDescription = NrTSingleton<TableText>.Instance.GetText(descinfo.TextType, descinfo.TextIndex);
        string strName = NrTSingleton<TableText>.Instance.GetText(charinfo.szTypeName, charinfo.szCharNameKey);

        _HeroMessage.SetMessage(strDescription, strName, TutorialManager.eMessageType.Right, (int)_dicGuideInfo[_ProcessIndex].NpcKind, Char_Define.ePortraitExpression.none, delegateClick: BtnClick_Next);
    }

    // Callback //////////////////////////////////////////////////////////////

    private void _ChangeGuideTexture()
    {
        TweenAlpha twalpha = TweenAlpha.Begin(_textureGuide.gameObject, _fDuration, _fHideAlpha);
        twalpha.from = _fViewAlpha;
        twalpha.callWhenFinished = "_ChangeGuideTexture_Callback";
        twalpha.eventReceiver = UIObject;

        TweenScale twscale = TweenScale.Begin(_textureGuide.gameObject, _fDuration, _vecHideScale);
        twscale.from = _vecViewScale;
    }

    private void _ChangeGuideTexture_Callback()
    {
        bool isChange = _SetGuideTexture();
        if(isChange)
        {
            TweenAlpha twalpha = TweenAlpha.Begin(_textureGuide.gameObject, _fDuration, _fViewAlpha);
            twalpha.from = _fHideAlpha;

            TweenScale twscale = TweenScale.Begin(_textureGuide.gameObject, _fDuration, _vecViewScale);
            twscale.from = _vecHideScale;
        }
    }

    private void _Callback_Tween()
    {
        EventKind ek = new EventKind();
        ek.SetEventKind(0, _GuideIndex);
        EventManager.Instance.RequestFinishEvent(ek);

        // Clears the texture, the step dictionary and the step index before closing, so a later
        // SetNpcGuide starts again from step 1.
        _textureGuide.mainTexture = null;
        _dicGuideInfo = null;
        _ProcessIndex = 0;
        Close();
    }

    public override void CallbackClose()
    {
        _OnClose();
    }

}
