/*
 * Leads the player through up to ten UI objects in order, pointing the tutorial touch point at
 * each and waiting for a click. Init collects the non-empty GuidePath fields and starts a 0.5
 * wait. While no click has happened, Execute polls through SetPointPosition every 0.1 after that
 * wait. SetPointPosition finds the current object and makes sure it has a Collider and a UIButton
 * wired to ButtonClick. ButtonClick sets _isClick, and IsNext then moves to the next path or
 * finishes after the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using static MelreLix.TimesUtility;

public class Action_GuideUITarget : EventTriggerSystem.Action
{
    #region public valuables
    public string GuidePath1 = string.Empty;

    public string GuidePath2 = string.Empty;

    public string GuidePath3 = string.Empty;

    public string GuidePath4 = string.Empty;

    public string GuidePath5 = string.Empty;

    public string GuidePath6 = string.Empty;

    public string GuidePath7 = string.Empty;

    public string GuidePath8 = string.Empty;

    public string GuidePath9 = string.Empty;

    public string GuidePath10 = string.Empty;

    public int GuideCount;
    #endregion

    #region private valuables
    /// <summary>
    /// Non-empty paths in field order, with gaps closed up. GuidePath1 and GuidePath3 alone give
    /// indices 0 and 1.
    /// </summary>
    private List<string> _listGuidePath = new List<string>();
    private int _nowGuideNumber;

    private GameObject _findUI;
    private EventDelegate _delegateClick;
    private bool _isClick;
    private bool _isFinish;
    private Collider _collider;
    private UIButton _button;
    /// <summary>
    /// These flags record components this action added itself, so that only those are destroyed
    /// afterwards.
    /// </summary>
    private bool _createCollider;
    private bool _createUIButton;
    private CDelayTime _cCheckTime = new CDelayTime();
    private bool _bError;
    #endregion

    #region EventTriggerSystem.Action
    public override void Init()
    {
        if(GuidePath1.Length > 0)
            _listGuidePath.Add(GuidePath1);
        if (GuidePath2.Length > 0)
            _listGuidePath.Add(GuidePath2);
        if (GuidePath3.Length > 0)
            _listGuidePath.Add(GuidePath3);
        if (GuidePath4.Length > 0)
            _listGuidePath.Add(GuidePath4);
        if (GuidePath5.Length > 0)
            _listGuidePath.Add(GuidePath5);
        if (GuidePath6.Length > 0)
            _listGuidePath.Add(GuidePath6);
        if (GuidePath7.Length > 0)
            _listGuidePath.Add(GuidePath7);
        if (GuidePath8.Length > 0)
            _listGuidePath.Add(GuidePath8);
        if (GuidePath9.Length > 0)
            _listGuidePath.Add(GuidePath9);
        if (GuidePath10.Length > 0)
            _listGuidePath.Add(GuidePath10);

        _delegateClick = new EventDelegate(ButtonClick);

        _cCheckTime.Set(0.5f);
        _cCheckTime.Play();
    }

    public override bool Execute()
    {
        if (_isFinish)
            return false;

        if (_cCheckTime.CheckTime())
        {
            if (!_isClick)
                SetPointPosition();

            _cCheckTime.Set(0.1f);
            _cCheckTime.Play();
        }

        return true;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            Debug.LogError("Action_GuideUITarget is Error");
            return true;
        }
        

        if (_isClick)
        {
            // A click on the last path finishes the action. Otherwise the step advances and waits
            // 0.5 again before polling.
            if (_nowGuideNumber >= _listGuidePath.Count - 1)
            {
                _isFinish = true;
                return true;
            }
            else
            {
                _isClick = false;
                ++_nowGuideNumber;

                _cCheckTime.Stop();
                _cCheckTime.Set(0.5f);
                _cCheckTime.Play();
            }
        }        

        return false;
    }

    public override string GetComment()
    {
        return StringBuilder.StringFormat("클릭을 유도");
    }
    #endregion

    #region private method
    private void SetPointPosition()
    {
        // When the object is missing, the pointer is hidden, any added components are destroyed
        // and the next path is tried, wrapping to 0. Missing targets are skipped in a loop until
        // one exists.
        _findUI = GameObject.Find(_listGuidePath[_nowGuideNumber]);
        if (_findUI == null)
        {
            TutorialManager.Instance.CloseTouchPoint();
            if (_createUIButton && _button != null)
                GameObject.Destroy(_button);
            if (_createCollider && _collider != null)
                GameObject.Destroy(_collider);

            _button = null;
            _collider = null;
            ++_nowGuideNumber;
            if (_nowGuideNumber >= _listGuidePath.Count)
                _nowGuideNumber = 0;
        }
        else
        {
            Vector3 vPos = Vector3.zero;
            vPos = _findUI.transform.position;

            if(_collider == null || _button == null)
                CreateButtonClick(_findUI);

            TutorialManager.Instance.SetPointPositionWithAnimatioin(vPos, 0.0f);

            _isClick = false;
        }
    }

    /// <summary>
    /// Reuses any existing Collider and UIButton. It adds a 150x150 BoxCollider or a UIButton only
    /// when one is missing, and records that it did so.
    /// </summary>
    private void CreateButtonClick(GameObject target)
    {
        if (_collider != null && _button != null)
            return;

        if (_collider == null)
        {
            _collider = target.GetComponent<Collider>();
            if (_collider == null)
            {
                BoxCollider coll = target.AddComponent<BoxCollider>();
                coll.center = Vector3.zero;
                coll.size = new Vector3(150.0f, 150.0f, 0.0f);
                _collider = coll;
                _createCollider = true;
            }
        }

        if (_button == null)
        {
            _button = target.GetComponent<UIButton>();
            if (_button == null)
            {
                _button = target.AddComponent<UIButton>();
                _createUIButton = true;
            }
        }

        // Skips adding the handler when a ButtonClick delegate is already registered, so one click
        // is not counted twice.
        EventDelegate.Callback callback = ButtonClick;
        for (int i = 0; i < _button.onClick.Count; i++)
        {
            EventDelegate del = _button.onClick[i];
            if (del.Equals(callback))
                return;
        }

        _button.onClick.Add(_delegateClick);
    }

    /// <summary>
    /// Removes the handler and any components this action added, then hides the pointer. IsNext
    /// reacts to _isClick on its next call.
    /// </summary>
    private void ButtonClick()
    {
        _isClick = true;

        if (_button != null)
        {
            EventDelegate.Callback callback = ButtonClick;
            EventDelegate.Remove(_button.onClick, callback);
        }

        if(_createUIButton && _button != null)
            GameObject.Destroy(_button);
        if (_createCollider && _collider != null)
            GameObject.Destroy(_collider);

        _button = null;
        _collider = null;

        TutorialManager.Instance.CloseTouchPoint();
    }
    #endregion
}
