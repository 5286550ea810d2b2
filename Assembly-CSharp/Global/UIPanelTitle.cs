using UnityEngine;

// The title bar over the lobby screens: the current screen's title, a back button and a notice line.
// UIFormManager keeps the stack of titles (OpenNewTitle / MoveBackTitle) and shows the top one here.
public class UIPanelTitle : UIForm
{
    public delegate void ClickDelegateBack();

    public enum eNotifyTransformePosition
    {
        eLeft,
        eRight,
    }

    private UILabel _labelTitle = null;
    private UIButton _buttonBack = null;
    private UILabel _labelNotify = null;

    private ClickDelegateBack _clickBack = null;

    // While false the back button does nothing.
    public bool BackClick = true;

    public string Title { get { return _labelTitle != null ? _labelTitle.text : string.Empty; } }

    public override void BindUIControls()
    {
        BindControl<UILabel>(ref _labelTitle, "Label_Title");
        BindControl<UIButton>(ref _buttonBack, "Btn_Back");
        BindControl<UILabel>(ref _labelNotify, "Label_Notify");
    }

    public override void BindUIEvents()
    {
        BindEvent(_buttonBack, BtnClick_Back);
    }

    public void SetTitle(string title, ClickDelegateBack clickBack)
    {
        if (_labelTitle != null)
            _labelTitle.text = title;
        _clickBack = clickBack;
        BackClick = true;
    }

    public void SetNotifyMessage(string message, eNotifyTransformePosition position)
    {
        if (_labelNotify == null)
            return;
        _labelNotify.text = message;
        _labelNotify.gameObject.SetActive(string.IsNullOrEmpty(message) == false);
    }

    // A notice of the named form (the team edit shows its hint so); a second line goes under the first.
    public void SetNotifyMessage(string message, string formName)
    {
        SetNotifyMessage(message, formName, string.Empty, eNotifyTransformePosition.eLeft);
    }

    public void SetNotifyMessage(string message, string formName, string subMessage, eNotifyTransformePosition position)
    {
        SetNotifyMessage(string.IsNullOrEmpty(subMessage) ? message : message + "\n" + subMessage, position);
    }

    public void BtnClick_Back()
    {
        if (BackClick == false)
            return;
        if (_clickBack != null)
            _clickBack();
        else
            UIFormManager.Instance.MoveBackTitle();
    }
}
