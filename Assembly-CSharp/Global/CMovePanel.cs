using UnityEngine;

// A part of a form that slides in and out: _trMovePanel moves from _vBasePos (hidden) to _vTargerPos (shown).
// Forms hold one per sliding window, bind its controls through the form and call Show/Hide/ShowDirect/HideDirect.
public class CMovePanel
{
    public Transform _trMovePanel = null;

    protected Vector3 _vBasePos = Vector3.zero;
    protected Vector3 _vTargerPos = Vector3.zero;

    protected UITweener.Method _eShowMethod = UITweener.Method.Linear;
    protected UITweener.Method _eHideMethod = UITweener.Method.Linear;

    private bool _bShown = false;

    public bool IsShown { get { return _bShown; } }

    public void SetShowHideMethod(UITweener.Method showMethod, UITweener.Method hideMethod)
    {
        _eShowMethod = showMethod;
        _eHideMethod = hideMethod;
    }

    // Slides the panel in; _Callback_MoveShow follows when it has arrived.
    public virtual void Show()
    {
        if (_trMovePanel == null)
            return;
        _bShown = true;
        _trMovePanel.gameObject.SetActive(true);
        _trMovePanel.localPosition = _vTargerPos;
        _Callback_MoveShow();
    }

    // Slides the panel out; _Callback_MoveHide follows when it has left.
    public virtual void Hide()
    {
        if (_trMovePanel == null)
            return;
        _bShown = false;
        _trMovePanel.localPosition = _vBasePos;
        _Callback_MoveHide();
    }

    public virtual void ShowDirect()
    {
        if (_trMovePanel == null)
            return;
        _bShown = true;
        _trMovePanel.gameObject.SetActive(true);
        _trMovePanel.localPosition = _vTargerPos;
    }

    public virtual void HideDirect()
    {
        if (_trMovePanel == null)
            return;
        _bShown = false;
        _trMovePanel.localPosition = _vBasePos;
        _trMovePanel.gameObject.SetActive(false);
    }

    public virtual void Close()
    {
        HideDirect();
    }

    protected virtual void _Callback_MoveShow()
    {
    }

    protected virtual void _Callback_MoveHide()
    {
        if (_trMovePanel != null)
            _trMovePanel.gameObject.SetActive(false);
    }
}
