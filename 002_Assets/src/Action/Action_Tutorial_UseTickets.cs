/*
 * Drives a tutorial step that makes the player press one ticket's button in the pub employ UI and
 * then plays a hero-employ cutscene step to its end. Init finds the UIPub_Employ in the scene.
 * Execute is called repeatedly and moves through eWorkState: while waiting, it finds the ticket's
 * button once, moves it onto the EventUI layer, hooks OnUseTicket onto its onClick and keeps the
 * tutorial pointer on it. The click runs OnUseTicket, which restores the layer, unhooks itself,
 * hides the pointer and creates the cutscene action. Execute then polls that action until it
 * returns false, and IsNext reports completion once the cutscene action also does. Any failed
 * lookup sets _bError; after that Execute returns false and IsNext returns true, so the step ends
 * without running.
 */
using UnityEngine;

/// <summary>
/// Action_Tutorial_UseTickets - 영웅티켓을 사용하도록 합니다.
/// </summary>
public class Action_Tutorial_UseTickets : EventTriggerSystem.Action
{
    /// <summary>
    /// Unique of the ticket looked up through GetTicketItemInfo; it is also written into the error
    /// logs and GetComment.
    /// </summary>
    public int TicketUnique;

    private enum eWorkState
    {
        TicketUseGuide,
        EmployCutScene,
        EmployFinishCheck,
    };
    /// <summary>
    /// Only created in OnUseTicket, so the EmployCutScene and EmployFinishCheck states depend on
    /// the click having happened first.
    /// </summary>
    Action_TutorialStep_Cutscene_HeroEmploy _checkEmploy = null;

    UIPub_Employ _uiPubEmploy = null;
    UIPub_Employ_TicketItem _useTicketInfo = null;
    UIButton _buttonTicketUse = null;

    /// <summary>
    /// The button's own layer, saved before the button moves to EventUI and put back when the
    /// button is clicked.
    /// </summary>
    int _ticketUILayer = 0;
    int _EventUILayer = 0;

    EventDelegate _delegateClick = null;

    eWorkState _workState = 0;
    bool _bError = false;

    public Action_Tutorial_UseTickets()
        : base()
    {
    }

    public override void Init()
    {
        if (_uiPubEmploy == null)
            _uiPubEmploy = Object.FindObjectOfType<UIPub_Employ>();

        if (_uiPubEmploy == null)
        {
            Debug.LogError("Action_Tutorial_UseTickets - Error 0 " + TicketUnique + " ");

            _bError = true;
            return;
        }

        // The EventUI layer index is looked up once here and applied to the button in Execute.
        _EventUILayer = LayerMask.NameToLayer("EventUI");

        _workState = eWorkState.TicketUseGuide;
    }

    public override bool Execute()
    {
        if (_bError == true) return false;

        if (_workState == eWorkState.TicketUseGuide)
        {
            // The lookup runs only on the first Execute in this state; later calls reuse the
            // cached button and only move the pointer.
            if (_useTicketInfo == null)
            {
                _useTicketInfo = _uiPubEmploy.GetTicketItemInfo(TicketUnique);
                if (_useTicketInfo == null)
                {
                    Debug.LogError("Action_Tutorial_UseTickets - Error 1 " + TicketUnique + " ");

                    _bError = true;
                    return false;
                }

                _buttonTicketUse = _useTicketInfo.gameObject.GetComponentInChildren<UIButton>();
                if (_buttonTicketUse == null)
                {
                    Debug.LogError("Action_Tutorial_UseTickets - Error 2 " + TicketUnique + " ");

                    _bError = true;
                    return false;
                }

                _ticketUILayer = _buttonTicketUse.gameObject.layer;
                _buttonTicketUse.gameObject.layer = _EventUILayer;

                EventDelegate.Callback callDel = new EventDelegate.Callback(OnUseTicket);
                // Scans onClick for an entry equal to a callback for OnUseTicket, so the handler
                // is not added twice when the button already carries it.
                bool bExist = false;
                for (int i = 0; i < _buttonTicketUse.onClick.Count; i++)
                {
                    EventDelegate ed = _buttonTicketUse.onClick[i];

                    if (ed.Equals(callDel))
                    {
                        bExist = true;
                        break;
                    }
                }

                if (bExist == false)
                {
                    _delegateClick = new EventDelegate(OnUseTicket);
                    _buttonTicketUse.onClick.Add(_delegateClick);
                }
            }

            // Runs on every Execute while waiting, so the pointer follows the button's current
            // position.
            TutorialManager.Instance.SetPointPositionWithAnimatioin(_buttonTicketUse.transform.position);
        }
        else if (_workState == eWorkState.EmployCutScene)
        {
            // The cutscene action returning false marks it finished; until then Execute keeps
            // returning true.
            if (_checkEmploy.Execute() == false)
            {
                _workState = eWorkState.EmployFinishCheck;
            }
        }
        else if (_workState == eWorkState.EmployFinishCheck)
        {
            return false;
        }

        return true;
    }

    public override bool IsNext() 
    { 
        if (_bError == true)
        {
            Debug.LogError("Action_Tutorial_UseTickets - IsNext Error " + TicketUnique + " ");

            
            // Returning true on error lets the trigger move on instead of stopping at this step.
            return true;
        }

        if (_workState == eWorkState.EmployFinishCheck &&
            _checkEmploy.IsNext() == true)
        {
            _uiPubEmploy = null;
            _useTicketInfo = null;
            _buttonTicketUse = null;
            _checkEmploy = null;
            _delegateClick= null;

            // Turns the event camera back on, undoing the SetEventCamera(false) call made in
            // OnUseTicket.
            EventManager.Instance.SetEventCamera(true);
            return true;
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"{0} 티켓을 사용합니다.", TicketUnique); }

    #region delegate method
    private void OnUseTicket()
    {
        _workState = eWorkState.EmployCutScene;
        _buttonTicketUse.gameObject.layer = _ticketUILayer;

        if(_buttonTicketUse != null)
        {
            EventDelegate.Callback callDel = new EventDelegate.Callback(OnUseTicket);
            // Removal matches by an equal callback, so an OnUseTicket entry that was already on
            // the button is removed as well.
            EventDelegate.Remove(_buttonTicketUse.onClick, callDel);
        }

        TutorialManager.Instance.CloseTouchPoint();
        EventManager.Instance.SetEventCamera(false);

        // Starts the employ cutscene step with two empty strings; Execute polls it in the
        // EmployCutScene state.
        _checkEmploy = new Action_TutorialStep_Cutscene_HeroEmploy();
        _checkEmploy.Init(string.Empty, string.Empty);
    }
    #endregion
}
