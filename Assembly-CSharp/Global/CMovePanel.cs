using UnityEngine;

// A part of a form that slides in and out: _trMovePanel moves from _vBasePos (hidden) to _vTargerPos (shown)
// in _fMoveSpeed seconds. Forms hold one per sliding window, bind its controls through the form and call
// Show/Hide (sliding, then _Callback_MoveShow/_Callback_MoveHide) or ShowDirect/HideDirect (at once).
// A panel slid out stays active at _vBasePos (a tab on it stays in reach); one that must vanish does so in its _Callback_MoveHide.
public class CMovePanel
{
    public Transform _trMovePanel = null;

    protected Vector3 _vBasePos = Vector3.zero;
    protected Vector3 _vTargerPos = Vector3.zero;
    protected float _fMoveSpeed = 0.3f;

    protected UITweener.Method _eShowMethod = UITweener.Method.Linear;
    protected UITweener.Method _eHideMethod = UITweener.Method.Linear;

    private bool _bShow = false;

    public bool IsShow { get { return _bShow; } }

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
        _bShow = true;
        _trMovePanel.gameObject.SetActive(true);
        _Move(_vBasePos, _vTargerPos, _eShowMethod, _Callback_MoveShow);
    }

    // Slides the panel out; _Callback_MoveHide follows when it has left.
    public virtual void Hide()
    {
        if (_trMovePanel == null)
            return;
        _bShow = false;
        _Move(_trMovePanel.localPosition, _vBasePos, _eHideMethod, _Callback_MoveHide);
    }

    private void _Move(Vector3 vFrom, Vector3 vTo, UITweener.Method method, EventDelegate.Callback onArrived)
    {
        _trMovePanel.localPosition = vFrom;
        if (_fMoveSpeed <= 0f)
        {
            _trMovePanel.localPosition = vTo;
            onArrived();
            return;
        }
        TweenPosition tween = TweenPosition.Begin(_trMovePanel.gameObject, _fMoveSpeed, vTo);
        tween.method = method;
        tween.SetOnFinished(onArrived);
    }

    public virtual void ShowDirect()
    {
        if (_trMovePanel == null)
            return;
        _bShow = true;
        _trMovePanel.gameObject.SetActive(true);
        _trMovePanel.localPosition = _vTargerPos;
    }

    public virtual void HideDirect()
    {
        if (_trMovePanel == null)
            return;
        _bShow = false;
        _trMovePanel.localPosition = _vBasePos;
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
    }
}
