/*
 * Points the tutorial touch marker at a UI object or a world object and waits for the player to
 * click it. The target comes from SetFindUI or is looked up by UITargetPath. SetPointPosition
 * converts its position into UI space, places the marker and, through CreateButtonClick, attaches
 * a click delegate, adding a collider or UIButton when absent and moving the object to the EventUI
 * layer. A click, or the JustShowTime timer when JustShow is set, makes ClearButtonClick restore
 * the layer, the listeners and any added components, and IsNext then closes the marker. While the
 * level-up or guide-quest reward form is visible, the marker is held back.
 */
using static MelreLix.TimesUtility;
using EventTriggerSystem;
using InHouse.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 지정된 UI에 유도 터치 포인트를 보여줍니다.
/// </summary>
public class Action_ShowUITargetPoint : EventTriggerSystem.Action
{
    public enum eTargetType : int
    {
        UI = 0,
        Other
    }

    /// <summary>
    /// 포인터 방향을 지정합니다.
    /// </summary>
    public float PointRotate = 0f;

    /// <summary>
    /// 찾으려는 UI의 루트경로.
    /// </summary>
    public string UITargetPath = string.Empty;

    /// <summary>
    /// GuildText Title.
    /// </summary>
    public string Text_Title = string.Empty;

    /// <summary>
    /// GuildText Message.
    /// </summary>
    public string Text_Message = string.Empty;

    /// <summary>
    /// UI uses the target's own transform position with pivot or fixed offsets; Other maps a world
    /// position into UI space before hooking the click.
    /// </summary>
    public eTargetType TargetType = eTargetType.UI;

    /// <summary>
    /// Point가 보이고 넘어갈 시간.
    /// </summary>
    public int JustShowTime = 10;

    /// <summary>
    /// With JustShow set, the step also ends JustShowTime seconds after Init even without a click.
    /// </summary>
    public bool JustShow = false;

    private bool _bError = false;

    private GameObject _findUI = null;
    /// <summary>
    /// The layer the target had before it was moved to EventUI; ClearButtonClick puts it back.
    /// </summary>
    private int _findUILayer = 0;
    private int _EventUILayer = 0;

    /// <summary>
    /// The one delegate instance added to the button or toggle, kept so that it can be removed by
    /// reference.
    /// </summary>
    private EventDelegate _delegateClick = null;
    private bool _isClick = false;

    private GameObject _ClickTargetForActor = null;
    private Collider _collider = null;
    private UIButton _button = null;
    private UIToggle _toggle = null;

    private bool _createCollider = false;
    /// <summary>
    /// These flags record which components this action added, so that cleanup destroys only those
    /// and leaves the target's own components in place.
    /// </summary>
    private bool _createEventListener = false;

    private UIUserLevelUP _checkShow_UserLevelUP = null; // 유저 레벨업 체크
    private UIGuideQuest_Finish _checkShow_GuideQuestFinish = null; // 가이드 퀘스트 보상 체크

    /// <summary>
    /// A five-second watch that runs while the target is missing; when it expires, Execute sets
    /// _bError and IsNext then ends the step.
    /// </summary>
    private CDelayTime _cCheckTime = new CDelayTime();
    private CDelayTime _cShowTime = new CDelayTime();
    /// <summary>
    /// Holds the existing onClick or onChange entries, which are used to rebuild the list during
    /// cleanup instead of only removing the delegate.
    /// </summary>
    private List<EventDelegate> _backup = new List<EventDelegate>(); // 초기화시 백업본 저장

    public override void Init()
    {
        // Per-run state is reset here, but _findUI is not, so a target passed to SetFindUI before
        // Init is kept.
        _bError = false;
        _isClick = false;

        _collider = null;
        _button = null;
        _toggle = null;

        _findUILayer = 0;
        _EventUILayer = 0;

        _createCollider = false;
        _createEventListener = false;

        _backup.Clear();

        //PointEffect의 잔상이 남아 있을 경우.
        UIBattle_Main tempMain = ActorManager.Instance.GetUIBattle_Main;
        if (tempMain != null && tempMain.Visible == true)
        {
            tempMain.JoyStick.InitJoyStickPosition();
            tempMain.IsPress_BtnAttack = false;
        }

        // Init needs either a path or a target set by SetFindUI; with neither, IsNext ends the
        // step at once.
        if (UITargetPath.Length == 0 && _findUI == null)
        {
            _bError = true;
            return;
        }

        _isClick = false;
        _delegateClick = new EventDelegate(_ButtonClick);

        _EventUILayer = LayerMask.NameToLayer("EventUI");

        // The first placement also looks the target up by path and hooks the click; if the target
        // is still missing, SetPointPosition starts the five-second watch.
        SetPointPosition();

        if (_findUI == null)
        {
            if (_CheckShowPoint() == true)
            {
                // This restarts the watch even if SetPointPosition has just started it.
                _cCheckTime.Set(5f);
                _cCheckTime.Play();
            }
        }

        if (JustShow == true)
        {
            _cShowTime.Set(JustShowTime);
            _cShowTime.Play();
        }

        // Registers this instance with EventManager; IsNext clears the registration once the step
        // ends.
        EventManager.Instance.Set_Action_ShowUITargetPoint(this);
    }

    public override bool Execute()
    {
        // Execute works only while the target is missing: it retries the lookup on each call and
        // returns false once a target exists.
        if (_findUI == null)
        {
            // A visible blocking form stops the watch; SetPointPosition starts it again once the
            // form is gone and the target is still missing.
            if (_CheckShowPoint() == false)
            {
                if (_cCheckTime.isPlay() == true)
                {
                    _cCheckTime.Stop();
                }

                return true;
            }

            if (_cCheckTime.CheckTime() == true)
            {
                _cCheckTime.Stop();

                // Five seconds without a target set the error flag, which ends the step in IsNext.
                _bError = true;
                return false;
            }

            SetPointPosition();

            return true;
        }

        return false;
    }

    public override bool IsNext()
    {
        if (_bError)
        {
            return true;
        }

        // Without a target the step keeps waiting, while Execute handles the lookup and the
        // timeout.
        if (_findUI == null)
        {
            return false;
        }

        bool showPoint = false;

        // Until the click, the marker is repositioned on each check so that it follows a moving
        // target.
        if (_isClick == false)
        {
            SetPointPosition();
        }
        // When the JustShow timer expires, the hooks are removed as if the target had been
        // clicked, and the step ends.
        if (JustShow && _cShowTime.CheckTime())
        {
            showPoint = true;
            ClearButtonClick();
        }

        if (_isClick == true)
        {
            showPoint = true;
        }

        if (showPoint == true)
        {
            // Both timers stop, the marker closes and EventManager drops its reference to this
            // action.
            _cCheckTime.Stop();
            _cShowTime.Stop();
            TutorialManager.Instance.CloseTouchPoint();
            EventManager.Instance.Clear_Action_ShowUITargetPoint();
        }

        return showPoint;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("지정된 UI에 클릭 유도");
    }

    /// <summary>
    /// FindUI.
    /// </summary>
    /// <param name="obj"></param>
    public void SetFindUI(GameObject obj)
    {
        // Call this before Init: Init keeps this field and skips the path check when it is set.
        _findUI = obj;
    }

    /// <summary>
    /// Point 위치 보정.
    /// </summary>
    private void SetPointPosition()
    {
        // The path lookup runs only while no target is stored, so a found target is reused on
        // later calls.
        if (_findUI == null)
        {
            _findUI = GameObject.Find(UITargetPath);
        }

        if (_findUI != null)
        {
            Vector3 pos = Vector3.zero;

            if (TargetType != eTargetType.UI)
            {
                bool is3DUI = false;
                // When ViewUIManager's camera is enabled, the position goes from world to viewport
                // in that camera and then from viewport to world in the UI camera, with z set to
                // 0; otherwise TutorialManager converts it.
                if (foundation.NrTSingleton<ViewUIManager>.Instance.GetEnable_Camera())
                {
                    pos = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.WorldToViewportPoint(_findUI.transform.position);
                    pos = UICamera.currentCamera.ViewportToWorldPoint(pos);
                    pos.z = 0.0f;
                    is3DUI = true;
                }

                if (!is3DUI)
                {
                    pos = TutorialManager.Instance.WorldToUIPos(_findUI.transform.position);
                }

                // Once a collider and a button or toggle are held, this guard stops further hooks;
                // a second pass would save EventUI as the layer to restore.
                if (_collider == null || (_button == null && _toggle == null))
                {
                    if (TargetType == eTargetType.Other)
                    {
                        CreateButtonClick(_findUI);
                        _findUILayer = _findUI.layer;
                        _findUI.layer = _EventUILayer;
                    }
                }

            }
            else
            {
                pos = _findUI.transform.position;

                // The name is checked against both the path and the object's name, so a target
                // passed by SetFindUI also matches; here the marker moves 0.18 right and 0.2 up,
                // and for SubCharInfo 0.15 left.
                if (UITargetPath.Contains("Battle_ChaInfo 0") == true || _findUI.name.Contains("Battle_ChaInfo 0") == true)
                {
                    pos.x += 0.18f;
                    pos.y += 0.2f;
                }
                else if (UITargetPath.Contains("SubCharInfo") == true || _findUI.name.Contains("SubCharInfo") == true)
                {
                    pos.x -= 0.15f;
                }
                else
                {
                    _AdjustPivot(_findUI, ref pos);
                }

                if (_collider == null || (_button == null && _toggle == null))
                {
                    CreateButtonClick(_findUI);
                    _findUILayer = _findUI.layer;
                    _findUI.layer = _EventUILayer;
                }
            }

            //Pause 상태로 진행 하는 경우.
            if (_CheckShowPoint() == false)
            {
                // The click hook is already in place at this point; only the marker is held back
                // while a blocking form is visible.
                return;
            }

            TutorialManager.Instance.SetPointPositionWithAnimatioin(pos, PointRotate);
            // Guide text appears only when both the title key and the message key are set; each is
            // resolved through TableText.GetTextByInterface.
            if (string.IsNullOrEmpty(Text_Title) == false && string.IsNullOrEmpty(Text_Message) == false)
            {
                string title_Text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(Text_Title);
                string message_Text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(Text_Message);

                TutorialManager.Instance.SetTouchPoint_GuideText(title_Text, message_Text);
            }
        }
        else
        {
            // Starts the watch only if it is not already running, so repeated calls do not push
            // the five-second deadline back.
            if (_cCheckTime.isPlay() == false)
            {
                _cCheckTime.Set(5f);
                _cCheckTime.Play();
            }
        }
    }

    private void GoToLogin(GameObject obj)
    {
        foundation.NrTSingleton<PROTOCOL.Net_GameCheck>.Instance.GoToStgLogin(obj);
    }

    /// <summary>
    /// Button Setting.
    /// </summary>
    private void CreateButtonClick(GameObject target)
    {
        // Returns early when a collider and a button or toggle are already held, so the delegate
        // is not added twice.
        if (_collider != null)
        {
            if (_button != null || _toggle != null)
            {
                return;
            }
        }

        if (_collider == null)
        {
            _collider = target.GetComponent<Collider>();
            if (_collider == null)
            {
                // A missing collider is replaced by a 150 by 150 box of zero depth centred on the
                // target, and the box is flagged for removal later.
                BoxCollider col = target.AddComponent<BoxCollider>();
                col.center = Vector3.zero;
                col.size = new Vector3(150.0f, 150.0f, 0.0f);
                _collider = col;
                _createCollider = true;
            }
        }

        if (_button == null)
        {
            // An existing UIButton is preferred, then an existing UIToggle; a UIButton is added
            // and flagged only when the target has neither.
            _button = target.GetComponent<UIButton>();
            if (_button == null)
            {
                _toggle = target.GetComponent<UIToggle>();
                if (_toggle == null)
                {
                    _button = target.AddComponent<UIButton>();
                    _createEventListener = true;
                }
            }

            // The current onClick entries are copied to _backup before the delegate is appended,
            // so that ClearButtonClick can rebuild the list.
            if (_button != null && _button.enabled == true)
            {
                if (_button.onClick.Count > 0)
                {
                    for (int i = 0; i < _button.onClick.Count; ++i)
                    {
                        _backup.Add(_button.onClick[i]);
                    }
                }

                _button.onClick.Add(_delegateClick);
            }
            else
            {
                // A disabled button falls through to the toggle path, which looks for a UIToggle
                // on the same object.
                if (_toggle == null)
                {
                    _toggle = target.GetComponent<UIToggle>();
                }

                if (_toggle != null)
                {
                    if (_toggle.onChange.Count > 0)
                    {
                        for (int i = 0; i < _toggle.onChange.Count; ++i)
                        {
                            _backup.Add(_toggle.onChange[i]);
                        }
                    }

                    _toggle.onChange.Add(_delegateClick);
                }
            }
        }
    }

    private void _ButtonClick()
    {
        // For a toggle, only a change to true counts as the click; switching it off is ignored.
        if (_toggle != null)
        {
            if (_toggle.value == false)
            {
                return;
            }
        }

        // Marks the click for IsNext and unhooks at once.
        _isClick = true;

        ClearButtonClick();
    }

    public void ClearButtonClick()
    {
        if (_findUI != null)
        {
            _findUI.gameObject.layer = _findUILayer;
        }

        // When _ClickTargetForActor is set, destroying it is the whole cleanup: the return skips
        // the listener and collider restore and the reset of EventManager's delegate.
        if (_ClickTargetForActor != null)
        {
            GameObject.Destroy(_ClickTargetForActor);
            _ClickTargetForActor = null;
            return;
        }
        else
        {
            // A UIButton added by this action is destroyed outright; an existing button gets its
            // list rebuilt from _backup, or only loses the delegate when there was nothing to back
            // up.
            if (_createEventListener == true)
            {
                if (_button != null)
                {
                    GameObject.Destroy(_button);
                }
            }
            else
            {
                if (_button != null)
                {
                    if (_backup.Count > 0)
                    {
                        _button.onClick.Clear();
                        for (int i = 0; i < _backup.Count; ++i)
                        {
                            _button.onClick.Add(_backup[i]);
                        }
                    }
                    else
                    {
                        _button.onClick.Remove(_delegateClick);
                    }
                }

                if (_toggle != null)
                {
                    if (_backup.Count > 0)
                    {
                        _toggle.onChange.Clear();
                        for (int i = 0; i < _backup.Count; ++i)
                        {
                            _toggle.onChange.Add(_backup[i]);
                        }
                    }
                    else
                    {
                        _toggle.onChange.Remove(_delegateClick);
                    }
                }
            }
        }

        // Only a collider that this action added is destroyed.
        if (_createCollider == true)
        {
            if (_collider != null)
            {
                UnityEngine.Object.Destroy(_collider);
            }
        }

        EventManager.Instance.ActionDelegate_Click = null;
    }

    /// <summary>
    /// Moves the point from the sprite's pivot to its centre. Half the width or height is added
    /// toward the centre in local space, using integer halves, and then mapped through the target's
    /// local-to-world matrix. For example, a Left-pivot sprite 101 wide gives local x 50, while a
    /// pivot on the centre line leaves that axis at 0. Only the x and y of pos are replaced.
    /// </summary>
    private void _AdjustPivot(GameObject target, ref Vector3 pos)
    {
        UISprite sprite = target.GetComponentInChildren<UISprite>();
        if (sprite == null)
        {
            return;
        }

        Vector3 adjustPos = Vector3.zero;

        if (sprite.pivot == UIWidget.Pivot.Left || sprite.pivot == UIWidget.Pivot.TopLeft || sprite.pivot == UIWidget.Pivot.BottomLeft)
        {
            adjustPos.x = sprite.width / 2;
        }
        else if (sprite.pivot == UIWidget.Pivot.Right || sprite.pivot == UIWidget.Pivot.TopRight || sprite.pivot == UIWidget.Pivot.BottomRight)
        {
            adjustPos.x = (sprite.width / 2) * -1;
        }

        if (sprite.pivot == UIWidget.Pivot.Top || sprite.pivot == UIWidget.Pivot.TopLeft || sprite.pivot == UIWidget.Pivot.TopRight)
        {
            adjustPos.y = (sprite.height / 2) * -1;
        }
        else if (sprite.pivot == UIWidget.Pivot.Bottom || sprite.pivot == UIWidget.Pivot.BottomLeft || sprite.pivot == UIWidget.Pivot.BottomRight)
        {
            adjustPos.y = sprite.height / 2;
        }

        adjustPos = target.transform.localToWorldMatrix.MultiplyPoint(adjustPos);

        pos.x = adjustPos.x;
        pos.y = adjustPos.y;
    }

    /// <summary>
    /// Returns false while the level-up dialog or the guide-quest reward form is visible, and in
    /// that case also closes the TUTORIAL form. Each form is looked up until it is found and then
    /// cached.
    /// </summary>
    private bool _CheckShowPoint()
    {
        bool result = true;

        if (_checkShow_UserLevelUP == null)
        {
            _checkShow_UserLevelUP = UIFormManager.Instance.FindUIForm<UIUserLevelUP>("User_LevelUP_dlg");
        }

        if (_checkShow_UserLevelUP != null && _checkShow_UserLevelUP.Visible)
        {
            result = false;
        }

        if (_checkShow_GuideQuestFinish == null)
        {
            _checkShow_GuideQuestFinish = UIFormManager.Instance.FindUIForm<UIGuideQuest_Finish>("GuideQuest_Finish");
        }

        if (_checkShow_GuideQuestFinish != null && _checkShow_GuideQuestFinish.Visible)
        {
            result = false;
        }

        if (result == false)
        {
            UIFormManager.Instance.CloseUIForm<UITutorial>("TUTORIAL");
        }

        return result;
    }
}
