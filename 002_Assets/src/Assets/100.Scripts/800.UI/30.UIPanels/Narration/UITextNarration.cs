/*
 * Shows a narration message that fades in over 1.5 seconds and, given a positive duration, fades
 * out over 0.5 seconds and closes once that time has passed after the fade-in. The timer starts
 * only when the fade-in finishes, and UpdateForm polls it. A duration of 0 leaves the message up
 * until CloseNarration is called.
 */
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;

public class UITextNarration : UIForm
{
  UILabel _labelMessage = null;
  UISprite _spriteBG = null;

  CDelayTime _CheckTime = new CDelayTime();

  float _Duration = 0;

  public override void BindUIControls()
  {
    this.BindControl(ref  _labelMessage, "Text_Narration");
    this.BindControl(ref _spriteBG, "MessageBG");
  }

  public override void BindUIEvents()
  {
  }

  public override void Init()
  {
  }

  public override void Open()
  {
    base.Open();
  }

  public override void Close()
  {
    base.Close();
  }

  public override void UpdateForm()
  {
    if(_Duration > 0)
    {
      if(_CheckTime.CheckTime())
      {
        _CheckTime.Stop();

        CloseNarration();
      }
    }
  }

  public void SetNarration(string message, float duration = 0)
  {
    Debug.LogError("Duration = " + duration);
    if (_labelMessage == null)
      return;

    float fFadeValue = 0;
    UIFadeIO fadeEventUIForm = UIFormManager.Instance.GetUIForm<UIFadeIO>("FADE_INOUT", "UI Root (2D)", TsLoadRequest.LoadType.None);
    if (fadeEventUIForm != null)
    {
      if (fadeEventUIForm.Visible == true)
      {
        fFadeValue = fadeEventUIForm.GetFadeValue();
      }
    }

    // The background is hidden while the fade overlay is visible at 0.1 or more.
    if (fFadeValue < 0.1f)
    {
      _spriteBG.gameObject.SetActive(true);
    }
    else
    {
      _spriteBG.gameObject.SetActive(false);
    }

    _Duration = duration;
    _labelMessage.text = message;

    TweenAlpha tween = TweenAlpha.Begin(this.UIObject, 1.5f, 1);
    // Callbacks are looked up by method name on this object, so renaming _callbackStart or
    // _callbackFinish breaks them.
    tween.callWhenFinished = "_callbackStart";
    tween.eventReceiver = this.gameObject;
  }

  public void CloseNarration()
  {
    TweenAlpha tween = TweenAlpha.Begin(this.UIObject, 0.5f, 0);
    tween.callWhenFinished = "_callbackFinish";
    tween.eventReceiver = this.gameObject;
  }

  void _callbackStart()
  {
    if(_Duration > 0)
    {
      _CheckTime.Stop();
      _CheckTime.Set(_Duration);
      _CheckTime.Play();
    }
  }

  void _callbackFinish()
  {
    Close();
  }
}
