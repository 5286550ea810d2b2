/*
 * Shows a stage title that slides in with a TweenPosition, stays for two seconds, then slides back
 * out. ShowTitle plays the tween forward, and the tween's finish callback starts the delay timer.
 * UpdateForm polls that timer on each update and plays the tween in reverse once the time has
 * passed.
 */
using UnityEngine;
using MelreLix;

public class UIEventStageName : UIForm
{
    UILabel _labelTitle = null;
    Transform _trTitle = null;
    TimesUtility.CDelayTime _ViewTime = new TimesUtility.CDelayTime();
    TweenPosition _tweenPosition = null;

    public override void BindUIControls()
    {
        BindControl(ref _trTitle, "Title");
        BindControl(ref _labelTitle, "Label_Title");
        // The tween must be on the Title object, because ShowTitle and UpdateForm use it without a
        // null check.
        _tweenPosition = _trTitle.gameObject.GetComponent<TweenPosition>();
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

    public override void UpdateForm()
    {
        if (_ViewTime.CheckTime() == true)
        {
            // The finish callback is swapped before the reverse play, so the hide does not restart
            // the timer through _onShowFinished.
            _tweenPosition.SetOnFinished(_onHideFinished);
            _tweenPosition.PlayReverse();
        }
    }

    public void ShowTitle(string title)
    {
        _labelTitle.text = title;

        _tweenPosition.SetOnFinished(_onShowFinished);
        _tweenPosition.PlayForward();
    }

    void _onShowFinished()
    {
        _ViewTime.Set(2f);
        _ViewTime.Play();
    }

    void _onHideFinished()
    {
        
    }
}
