/*
 * Animates a drag rectangle over one hero or over all player allies, then selects them. Init finds
 * the AREA form and the ally list, works out a start and an end corner in UI space from actor
 * positions, pads them, and starts a timer set from their distance. Each Execute moves the current
 * point along the start-to-end vector by the timer value, draws the rectangle from the fixed start
 * corner to that point and moves the tutorial pointer there. Reaching the end sets _bDrag, after
 * which IsNext selects the heroes through GroupCenter and closes the touch point and the AREA
 * form.
 */
using static MelreLix.TimesUtility;
using EventTriggerSystem;
using System;
using System.Collections.Generic;
using UnityEngine;


public class Action_SelectHeroByArea : EventTriggerSystem.Action
{
    /// <summary>
    /// When true, every ally is framed and selected; otherwise the ally whose PlayData.Kind equals
    /// SelectHeroUnique is used, and a SelectHeroUnique of 0 counts as an error.
    /// </summary>
    public bool SelectAllHero = false;

    public int SelectHeroUnique = 0;

    private UIArea _uiArea = null;
    private List<Actor> _playerActors = null;
    private Actor _selectHero = null;
    private Vector3 _startPos = Vector3.zero;
    private Vector3 _endPos = Vector3.zero;
    private Vector3 _move = Vector3.zero;
    private Vector3 _nowPos = Vector3.zero;
    private Rect _rectArea = new Rect();
    private CDelayTime _moveTime = new CDelayTime();
    private bool _bDrag = false;
    /// <summary>
    /// Set when the ally list or the chosen hero is not found; Execute then does nothing and IsNext
    /// ends the action at once.
    /// </summary>
    private bool _bError = false;

    public override void Init()
    {
        _uiArea = UIFormManager.Instance.GetUIForm<UIArea>("AREA", "UI Root (2D)");
        if (_uiArea == null)
        {
            _bError = true;
        }

        _playerActors = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        if (_playerActors == null)
        {
            _bError = true;
            return;
        }

        // Both corners start at the first ally's UI position, and the loop below widens them from
        // there.
        _startPos = MelreLix.ScreenUtility.WorldToUIPos(_playerActors[0].Position);
        _endPos = _startPos;

        int nCount = _playerActors.Count;
        Vector3 tempPos = Vector3.zero;
        if (SelectAllHero)
        {
            for (int i = 0; i < nCount; ++i)
            {
                tempPos = MelreLix.ScreenUtility.WorldToUIPos(_playerActors[i].Position);
                if (tempPos.x < _startPos.x)
                {
                    _startPos.x = tempPos.x;
                }
                if (tempPos.x >= _endPos.x)
                {
                    _endPos.x = tempPos.x;
                }
                // Across all allies, start keeps the smallest x and the largest z, and end keeps
                // the largest x and the smallest z; y stays at the first ally's value.
                if (tempPos.z > _startPos.z)
                {
                    _startPos.z = tempPos.z;
                }
                if (tempPos.z <= _endPos.z)
                {
                    _endPos.z = tempPos.z;
                }
            }
        }
        else
        {
            if (SelectHeroUnique == 0)
            {
                _bError = true;
                return;
            }

            for (int i = 0; i < nCount; ++i)
            {
                if (_playerActors[i].PlayData.Kind == SelectHeroUnique)
                {
                    _selectHero = _playerActors[i];
                    _startPos = MelreLix.ScreenUtility.WorldToUIPos(_selectHero.Position);
                    _endPos = _startPos;
                    break;
                }
            }

            if (_selectHero == null)
            {
                _bError = true;
                return;
            }
        }


        // Pads the box: start moves 0.2 left and 0.3 up, end 0.2 right and 0.1 down. A single hero
        // at UI (1, 1) gives start (0.8, 1.3) and end (1.2, 0.9).
        _startPos.x += -0.2f;
        _startPos.y += +0.3f;

        _endPos.x += 0.2f;
        _endPos.y += -0.1f;

        _nowPos = _startPos;

        _move = _endPos - _startPos;

        float fDistance = Vector3.Distance(_startPos, _endPos);
        Debug.LogError("MoveDistance = " + fDistance);

        // The sweep timer is set from the distance between the padded corners.
        _moveTime.Set(fDistance);
        _moveTime.Play();

        // The rectangle's x and y hold the start corner in screen space. Execute later writes the
        // moving corner into width and height, so those two fields carry a second point rather
        // than a size.
        Vector3 screenPos = UICamera.currentCamera.WorldToScreenPoint(_nowPos);
        this._rectArea.x = screenPos.x;
        this._rectArea.y = screenPos.y;
    }

    public override bool Execute()
    {
        if (_bError == true)
        {
            return false;
        }

        if (_bDrag == true)
        {
            return false;
        }

        _nowPos = _startPos + _move * _moveTime.DelayTime();

        Vector3 screenPos = UICamera.currentCamera.WorldToScreenPoint(_nowPos);
        this._rectArea.width = screenPos.x;
        this._rectArea.height = screenPos.y;

        _uiArea.SetRectBoxShow(true);
        _uiArea.RenderRect(this._rectArea);

        // The sweep is done once the point is at or past the end in x and at or below it in y.
        // Execute returns true on each call up to that one, and false on later calls because
        // _bDrag is set.
        if (_nowPos.x >= _endPos.x && _nowPos.y <= _endPos.y)
        {
            _uiArea.SetRectBoxShow(false);
            _moveTime.Stop();

            _bDrag = true;
        }

        TutorialManager.Instance.SetPointPositionWithAnimatioin(_nowPos);

        return true;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            return true;
        }

        if (_bDrag == false)
        {
            return false;
        }

        if (SelectAllHero)
        {
            GroupCenter.Instance.AllPlayerisSelect();
        }
        else
        {
            GroupCenter.Instance.TouchDown(_selectHero.CharUnique);
        }

        TutorialManager.Instance.CloseTouchPoint();
        _uiArea = UIFormManager.Instance.CloseUIForm<UIArea>("AREA");

        return true;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("영역지정을 이용해 영웅 선택 유도");
    }
}
