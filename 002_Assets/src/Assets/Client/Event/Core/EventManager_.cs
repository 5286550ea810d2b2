/*
 * Runs the in-game event and tutorial flow as a persistent singleton component that sits between
 * the game and EventTriggerManager. LoadEventInfo builds per-episode event counts from
 * TableEventInfo. The SetEventKIND, SetTutorialEvent, SetExpeditionEvent and LoadEventAllData
 * paths use those counts to load and activate trigger groups. Callbacks registered on
 * EventTriggerManager drive the state: a trigger start marks an event active, and a trigger end
 * leads to ProcessEventFinish, which restores the UI cameras and reports completion to the game
 * server. A coroutine updates or polls triggers once event info is loaded, and most cut-scene
 * calls are passed straight to an owned EventCutSceneManager.
 */
using UnityEngine;
using Core;
using Core.Memory;
using System.Collections;
using System.Collections.Generic;
using System;
using MelreLix;
using EventTriggerSystem;
using foundation;
using PROTOCOL;

/// <summary>
/// EventManager.cs
/// 2014. 8. 12 
/// 
/// 이벤트의 전체 시스템을 가지고 있다.
/// 이벤트 시스템에서 필요한 초기화와 관련된 것들을 모두 가지고 있음.
/// 이벤트 켓 씬등.
/// </summary>
public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Callback types for a plain click action, a movie-finish notice, and a movie-touch notice
    /// that carries the playback time as an int.
    /// </summary>
    public delegate void ActionDelegate();
    public delegate void DelMovieFinishAction();
    public delegate void DelMovieTouchAction(int currentTime);

    #region 임시
    /// <summary>
    /// Set from TableEventInfo.GetMaxEpisode and used as the number of rows LoadEventInfo walks
    /// with GetByIndex; the editor methods also treat it as the exclusive upper bound for episode
    /// numbers.
    /// </summary>
    public int m_iEpisodeCount = 0;
    /// <summary>
    /// key는 에피스도드, value는 이벤트가 몇개 존재하는 지를 판단
    /// </summary>
    public Dictionary<int, EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo> m_dicEventCountEpisode = new Dictionary<int, EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo>();

    /// <summary>
    /// Invoked through _Delegate_Action_Click; when it is null, nothing happens.
    /// </summary>
    public ActionDelegate ActionDelegate_Click;

    /// <summary>
    /// Receives the movie playback time that TouchMovie parses from a string.
    /// </summary>
    public DelMovieTouchAction CallbackTouchMovie;
    public DelMovieFinishAction CallbackFinishMovie;

    /// <summary>
    /// The target-point action whose button click EventPause clears; it is set and cleared by
    /// Set_/Clear_Action_ShowUITargetPoint.
    /// </summary>
    private Action_ShowUITargetPoint _active_Action_ShowUITargetPoint;

    /// <summary>
    /// Runtime type of the first event in the trigger last fired by ManualActivateEvent or
    /// SetTriggerActive; OnTriggerEnd resets it to null.
    /// </summary>
    private Type _ActiveEventType;

    /// <summary>
    /// Owned cut-scene helper created in _Initialize; every cut-scene wrapper below returns null or
    /// does nothing while it is null.
    /// </summary>
    private EventCutSceneManager _EventCutSceneManager;

    /// <summary>
    /// The event currently running or last set: (0,0) after ProcessEventFinish, and episode 1,
    /// event 0 after InitEventData.
    /// </summary>
    private EventKind m__EventKIND = new EventKind();

    public bool EventMap_LoadComplete;
    public int NowEventMapIndex;
    public bool EventMapFirstMove = true;

    /// <summary>
    /// 현재 튜토리얼 시스템이 활성화 된지를 판단. 
    /// </summary>
    bool m_bEventActive = false;

    /// <summary>
    /// When true, EventUpdate also updates the cut-scene manager on each pass of its loop.
    /// </summary>
    public bool ActiveEventScene { get; set; }

    /// <summary>
    /// Idle-time polling switch: when it is false and no event is active, EventUpdate makes no
    /// trigger checks.
    /// </summary>
    public bool ActiveUpdate { get; set; }

    /// <summary>
    /// 튜토리얼 이벤트인지 판단한다.
    /// </summary>
    public bool IsTutorial
    {
        get
        {
            // Event number 0 means no event, so it never counts as a tutorial even in episode 0;
            // any numbered event of episode 0 is a tutorial.
            if (m__EventKIND.EventNumber == 0)
                return false;

            if (m__EventKIND.Episode == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// 이벤트가 발생할 조건인지를 판단하여 이벤트 시스템을 Active할지 판단.
    /// </summary>
    public bool IsEventActive
    {
        get { return m_bEventActive; }
    }

    public int NOWEPISODE { get; set; } //현재 몇번째 에피소드인지를 가지고 있는 변수. 외부에서 필요하다 함 ㅇ.ㅇ

    public Type ActiveEventType
    {
        get { return _ActiveEventType; }
    }

    /// <summary>
    /// Tutorial event number the flow is waiting for; when nonzero, OnTriggerStart pauses any other
    /// episode-0 event, and 0 means no wait.
    /// </summary>
    private long _WaitNextTutorialNumber = 0; //튜토리얼의 시간을 연기 시키기 위해 만듬.

    void Start()
    {
        StartCoroutine(EventUpdate());
    }

    /// <summary>
    /// Set by LoadEventInfo; until then the EventUpdate loop only yields frames.
    /// </summary>
    bool m_bLoadEventInfo = false;

    /// <summary>
    /// Runs for the component's lifetime. While an event is active, it steps EventTriggerManager
    /// every frame until no trigger action remains. While idle with ActiveUpdate on, it asks for
    /// Event_Loop triggers in the current episode every half second.
    /// </summary>
    private IEnumerator EventUpdate()
    {
        while (true)
        {
        if (m_bLoadEventInfo == false)
        {
            yield return null;
            continue;
        }

            if (m_bEventActive == true)
            {
                if (EventTriggerSystem.EventTriggerManager.Instance.IsTriggerAction() == true)
                {
                    EventTriggerSystem.EventTriggerManager.Instance.Update();
                }
                else
                {
                    // The trigger action has finished, so the manager leaves the active state and
                    // goes back to idle polling.
                    EventEnd();
                    m_bEventActive = false;
                }
            }
            else
            {
                // With ActiveUpdate off, the loop waits one frame and skips the cut-scene update
                // as well.
                if (ActiveUpdate == false)
                {
                    yield return null;
                    continue;
                }

                EventVerify(typeof(Event_Loop));
            }

            if (ActiveEventScene == true && _EventCutSceneManager != null)
                _EventCutSceneManager.Update();

            // Idle polling repeats every 0.5 s, while an active event is stepped every frame.
            if (m_bEventActive == false)
                yield return new WaitForSeconds(0.5f);
            else
                yield return null;
        }
    }

    //인스턴스 만드는 중.
    private static EventManager _Instance = null;
    public static EventManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject _StagingTool = GameObject.Find(StringBuilder.StringFormat("@{0}", typeof(EventManager).Name));
                if (_StagingTool == null)
                {
                    _StagingTool = new GameObject(StringBuilder.StringFormat("@{0}", typeof(EventManager).Name));
                }
                _Instance = _StagingTool.GetComponent<EventManager>();
                if (_Instance == null)
                {
                    _Instance = _StagingTool.AddComponent<EventManager>();
                }
            }
            
            return _Instance; 
        }
    }
    
    private void Awake()
    {
        _Initialize();        
        DontDestroyOnLoad(gameObject);
    }

    int _EventUILayer = 0;

    /// <summary>
    /// 이벤트에서 필요한 초기화 함수를 모아둠
    /// </summary>
    private void _Initialize()
    {
        // GetMask returns 0 when no layer named EventUI exists; InitEventCamera fetches the mask
        // again while the value is still 0.
        _EventUILayer = LayerMask.GetMask("EventUI");

        // These callbacks are how triggers drive this class: a start marks the event active, an
        // end finishes it, and onTriggerEvent lets a trigger ask for activation through
        // IsTriggerActive.
        EventTriggerSystem.EventTriggerManager.Instance.onTriggerEnd = OnTriggerEnd;
        EventTriggerSystem.EventTriggerManager.Instance.onTriggerStart = OnTriggerStart;
        EventTriggerSystem.EventTriggerManager.Instance.onTriggerEvent = IsTriggerActive;

        if (_EventCutSceneManager == null)
            _EventCutSceneManager = new EventCutSceneManager();

        _EventCutSceneManager.Initialize();
    }

    //event 초기화
    public void InitEventData()
    {
        // Resets to episode 1, event 0 rather than (0,0), and clears the active, polling and
        // finish-request flags before the trigger timelines are reset.
        m__EventKIND.SetEventKind(1, 0);
        m_bEventActive = false;
        ActiveUpdate = false;
        m_bRequestEventFinish = false;
        m_iEpisodeCount = 0;
      
        //TimeLine 모두 초기화
        EventTriggerSystem.EventTriggerManager.Instance.InitEventData();
    }

    /// <summary>
    /// 매니저를 초기화
    /// </summary>
    public void InitEventManager()
    {
        // Restores the saved UI camera masks first; SetEventCamera logs an error and returns if
        // InitEventCamera has not run, and EventPause does nothing unless an event is active.
        SetEventCamera(false);
        EventPause(true);
        ActiveUpdate = false;
        Clear_EventCutSceneMapInfo();
        Clear_EventCutSceneActor();
        Clear_Action_ShowUITargetPoint();
    }

    /// <summary>
    /// 이벤트 원꼭을 사용할 아바타의 Actor들과 원경 맵 정보를 설정
    /// </summary>
    /// <param name="mappath"></param>
    /// <param name="mapobject"></param>
    public EventCutSceneMapLoadInfo SetEventCutSceneMapLoadInfo(string mappath, GameObject mapobject)
    {
        if (_EventCutSceneManager == null)
            return null;

        return _EventCutSceneManager.SetEventCutSceneMapLoadInfo(mappath, mapobject);
    }

    /// <summary>
    /// 이벤트 연출에 사용 될 섬 MAP을 가져온다.
    /// </summary>
    /// <param name="mappath"></param>
    /// <returns></returns>
    public EventCutSceneMapLoadInfo GetEventCutSceneMapLoadInfo(string mappath)
    {
        if (_EventCutSceneManager == null)
            return null;

        return _EventCutSceneManager.GetEventCutSceneMapLoadInfo(mappath);
    }


    /// <summary>
    /// 이벤트 원꼭에 사용ㅎ러 할 섬 설정
    /// </summary>
    /// <param name="index"></param>
    /// <param name="mapindex"></param>
    public void SetEventCutSceneMapInfo(int index, int mapindex)
    {
        if (_EventCutSceneManager == null)
            return;

        _EventCutSceneManager.SetEventCutSceneMapInfo(index, mapindex);
    }

    /// <summary>
    /// 맵을 인덱스로 검색 
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public EventCutSceneMapInfo GetEventCutSceneMapInfoByIndex(int index)
    {
        if (_EventCutSceneManager == null)
            return null;

        return _EventCutSceneManager.GetEventCutSceneMapInfoByIndex(index);
    }

    /// <summary>
    /// 맵을 맵 인덱스로 가져옴
    /// </summary>
    /// <param name="mapindex"></param>
    /// <returns></returns>
    public EventCutSceneMapInfo GetEventCutSceneMapInfoByMapIndex(int mapindex)
    {
        if (_EventCutSceneManager == null)
            return null;

        return _EventCutSceneManager.GetEventCutSceneMapInfoByMapIndex(mapindex);
    }
    /// <summary>
    /// 이벤트 원경 MAP을 클리어 
    /// </summary>
    public void Clear_EventCutSceneMapInfo()
    {
        if (_EventCutSceneManager == null)
            return;
        _EventCutSceneManager.Clear_EventCutSceneMapInfo();
    }

    /// <summary>
    /// 이벤트 원경 Actor 
    /// </summary>
    /// <param name="actor"></param>
    public void SetEventCutSceneActor(Actor actor)
    {
        if (_EventCutSceneManager == null)
            return;
        _EventCutSceneManager.SetEventCutSceneActor(actor);
    }

    /// <summary>
    /// 이ㅕㄴ출에 등록된 아바타를 가져옴
    /// </summary>
    /// <param name="kind"></param>
    /// <returns></returns>
    public EventCutSceneActorInfo GetEventCutSceneActor(int kind)
    {
        if (_EventCutSceneManager == null)
            return null;

        return _EventCutSceneManager.GetEventCutSceneActor(kind);
    }
    /// <summary>
    /// 원경에 사용한 아바타 정보를 클리어
    /// </summary>
    public void Clear_EventCutSceneActor()
    {
        if (_EventCutSceneManager == null)
            return;
        _EventCutSceneManager.Clear_EventCutSceneActor();
    }

    public void RemoveCutSceneActor(Actor actor)
    {
        if (_EventCutSceneManager == null)
            return;

        _EventCutSceneManager.RemoveCutSceneActor(actor);
    }

    /// <summary>
    /// 원경의 Actor Position, Rotation, Animation 정보 초기화
    /// </summary>
    public void InitCutSceneActor_Position_Animation()
    {
        if (_EventCutSceneManager == null) return;
        _EventCutSceneManager.InitCutSceneActor_Position_Animation();
    }

    /// <summary>
    /// 흔들리는 카메라
    /// </summary>
    public void StartEventCameraShake(CameraShake.eShakingPower eShakingPower, float duration)
    {
        if (_EventCutSceneManager == null)
            return;
        _EventCutSceneManager.StartEventCameraShake(eShakingPower, duration);
    }

    /// <summary>
    /// 2014-10-22 인게임의 이벤트 정보를 한번에 모두 Load
    /// </summary>
    public void LoadEventInfo()
    {
        // The flag is set before the table check, so a missing table still lets EventUpdate start,
        // and SetEventKIND will not try to load again.
        m_bLoadEventInfo = true;
        m_dicEventCountEpisode.Clear();

        TableEventInfo info = NrTSingleton<TableEventInfo>.Instance;
        if (info == null)
            return;

        m_iEpisodeCount = info.GetMaxEpisode();

        // Rows are grouped by EpisodeNumber; when several rows share an episode, the last row's
        // EventCount and Act replace the earlier values instead of adding to them.
        for (int i = 0; i < m_iEpisodeCount; ++i)
        {
            NrTableEventInfo data = info.GetByIndex(i);
            if (data != null)
            {
                if (m_dicEventCountEpisode.ContainsKey(data.EpisodeNumber) == false)
                {
                    EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo episode = new EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo();
                    episode.EpisodeCount = 0;
                    episode.ActNumber = 0;
                    m_dicEventCountEpisode.Add(data.EpisodeNumber, episode);
                }

                m_dicEventCountEpisode[data.EpisodeNumber].EpisodeCount = data.EventCount;
                m_dicEventCountEpisode[data.EpisodeNumber].ActNumber = data.Act;
            }
        }
    }

    public bool LoadEventAllData()
    {
        if (m_bLoadEventInfo == false)
            LoadEventInfo();

        // Loads and activates every event of every episode; for example, an episode with
        // EventCount 3 yields kinds (ep,1), (ep,2) and (ep,3).
        foreach (var data in m_dicEventCountEpisode)
        {
            for (int i = 1; i <= data.Value.EpisodeCount; i++)
            {
                EventKind eventkind = new EventKind();
                eventkind.SetEventKind(data.Key, i);

                EventTriggerSystem.EventTriggerManager.Instance.Load(eventkind);
                EventTriggerSystem.EventTriggerManager.Instance.SetActive(eventkind, true);
            }
        }

        return true;
    }

    #endregion

    #region Key Event
    bool EventEnd()
    {
        return true;
    }

    /// <summary>
    /// OnTrigger가 수행이 끝났을 때 콜백 함수.
    /// </summary>
    /// <param name="trigger"></param>
    void OnTriggerEnd(EventTrigger trigger)
    {
        // Cleared for every ending trigger. An always trigger is just re-enabled for another run
        // and skips ProcessEventFinish, so nothing is reported to the server for it.
        _ActiveEventType = null;

        if (trigger.TriggerAlways == true)
        {
            trigger.SetActive(true);
            return;
        }

        ProcessEventFinish(trigger.EventKind);
    }

    void OnTriggerStart(EventKind eventkind)
    {
        Debug.Log("StartEvent = " + eventkind.GetEventKind() + " Wait = " + _WaitNextTutorialNumber);

        // Tutorial gating: while a wait is set, starting any other tutorial event pauses the
        // trigger manager and returns to idle polling. For example, if the wait is 5 and event 4
        // starts, event 4 is paused; event 5 or a non-tutorial event runs normally.
        if (eventkind.Episode == 0 && eventkind.EventNumber > 0 &&  _WaitNextTutorialNumber > 0 &&  _WaitNextTutorialNumber != eventkind.EventNumber)
        {
            EventTriggerSystem.EventTriggerManager.Instance.EventPause(true);
            m_bEventActive = false;
            ActiveUpdate = true;
            return;
        }

        m__EventKIND.SetEventKind(eventkind);

        m_bEventActive = true;

        User.Instance.RemoveItemRecommendAll();
        // Once an event really starts, the wait is satisfied, so it is cleared together with
        // TutorialManager's wait state and the pending item recommendations.
        _WaitNextTutorialNumber = 0;
        TutorialManager.Instance.IsNextEventWait = false;
        TutorialManager.Instance.ClearNextEventWait();
    }

    public bool EventVerify(Type type)
    {
        // Asks the trigger manager to fire triggers of the given event type for the current
        // NOWEPISODE; the method always returns true.
        EventTriggerSystem.EventTriggerManager.Instance.OnEvent(NOWEPISODE, type);
        return true;
    }
    /// <summary>
    /// Touch or Key Event를 판별한다.
    /// </summary>
    private void _Delegate_Action_Click()
    {
        if (ActionDelegate_Click != null)
            ActionDelegate_Click();
    }

    public bool ManualActivateEvent(EventKind eventkind, string triggername = null)
    {
        // Only one trigger action runs at a time, so a manual start is refused while one is
        // running. Without a name, the group's first trigger is used.
        if (EventTriggerSystem.EventTriggerManager.Instance.IsTriggerAction() == true)
            return false;

        var _EventGroup = EventTriggerSystem.EventTriggerManager.Instance.FindInfo(eventkind);

        if (_EventGroup == null)
            return false;

        if (_EventGroup.TriggerList.Count <= 0)
            return false;

        EventTrigger trigger;
        if (string.IsNullOrEmpty(triggername) == true)
            trigger = _EventGroup.TriggerList[0];
        else
            trigger = _EventGroup.Find(triggername);

        if (trigger == null)
            return false;

        // Returns true once a trigger is found, whether or not OnTrigger actually fired; the
        // active type is recorded only when it did.
        if (trigger.OnTrigger() == true)
        {
            if (trigger.EventList.Count > 0)
                _ActiveEventType = trigger.EventList[0].GetType();
        }

        return true;
    }

    public void Set_Action_ShowUITargetPoint(Action_ShowUITargetPoint action)
    {
        _active_Action_ShowUITargetPoint = action;
    }

    public void Clear_Action_ShowUITargetPoint()
    {
        _active_Action_ShowUITargetPoint = null;
    }

    #endregion

    private List<UICamera> _UICameras = new List<UICamera>();
    private List<int> _CameraLayerMask = new List<int>();

    /// <summary>
    /// 2014-10-21. 모든 이벤트 カメラ 목록 찾기.
    /// </summary>
    public void InitEventCamera()
    {
        // Collects the UICameras once, keyed by name, and saves each camera's original event mask
        // at the same index in _CameraLayerMask; SetEventCamera relies on the two lists staying
        // parallel.
        foreach (UICamera uicamera in UICamera.list)
        {
            UICamera camera = uicamera;
            if (_UICameras.Find(x => x.name == camera.name) == null)
            {
                _UICameras.Add(camera);
                _CameraLayerMask.Add(camera.eventReceiverMask.value);
            }

        }

        if(_EventUILayer == 0)
            _EventUILayer = LayerMask.GetMask("EventUI");
    }

    /// <summary>
    /// ui Camera setting
    /// </summary>
    /// <param name="active"></param>
    public void SetEventCamera(bool active)
    {
        // Active restricts every UI camera's event mask to the EventUI layer; inactive puts back
        // the masks saved by InitEventCamera. A null camera stops the loop, and cameras earlier in
        // the list stay changed.
        if (_UICameras.Count == 0)
        {
            Debug.LogError("SetEventCamera - _UICameras.Count == 0");
            return;
        }

        for (int index = 0; index < _UICameras.Count; index++)
        {
            if (_UICameras[index] == null)
            {
                Debug.LogError("SetEventCamera - _UICameras[index] == null, " + index);
                return;
            }

            if (active)
            {   
                _UICameras[index].eventReceiverMask.value = _EventUILayer;
            }
            else
            {
                _UICameras[index].eventReceiverMask = _CameraLayerMask[index];
            }
        }
    }

    /// <summary>
    /// ui Camera Active setting
    /// </summary>
    /// <param name="active"></param>
    public void AllCloseUICamera(bool active)
    {
        if (_UICameras.Count == 0)
        {
            return;
        }

        for (int index = 0; index < _UICameras.Count; index++)
        {
            _UICameras[index].gameObject.SetActive(active);
        }
    }

    public bool GetEventCameraState()
    {
        if (_UICameras.Count == 0)
            return false;

        if (_UICameras[0] == null)
            return false;

        // Only the first camera is checked; if its mask equals the EventUI mask, event input mode
        // is treated as on.
        if (_UICameras[0].eventReceiverMask.value == _EventUILayer)
            return true;

        return false;
    }

    public bool CheckUIPress(GameObject target)
    {
        if (target == null)
        {
            return false;
        }


	    for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);

            
            UICamera.currentTouch = UICamera.GetTouch(1);
        }

        bool result = false;
        // True only when the current touch is pressing the given object, in which case the
        // tutorial touch point is closed; currentTouch is always cleared before returning.
        if (UICamera.currentTouch != null && UICamera.currentTouch.pressed == target)
        {          
            TutorialManager.Instance.CloseTouchPoint();
            result = true;
        }

        UICamera.currentTouch = null;

        return result;
    }
    #region New EventKind Setting

    /// <summary>
    /// 에피소드화 이벤트 숫자를 가지고 있는 문자열을 가지고 EventKind을 셋팅
    /// </summary>
    /// <param name="strEventkind"></param>
    /// <returns></returns>
    public bool SetEventKIND(string strEventkind)
    {
        // Borrows a pooled EventKind only for this call and returns it to the pool afterwards.
        EventKind eventkind = ObjectPools.Acquire<EventKind>();
        eventkind.SetEventKind(strEventkind);

        bool result = SetEventKIND(eventkind);

        ObjectPools.Release(eventkind);

        return result;
        
    }

    /// <summary>
    /// Episode, EventIndex, Trigger Index로 다 셋팅 하는 경우(주로 튜토리얼)에 사용 됨
    /// </summary>
    /// <param name="episode"></param>
    /// <param name="eventidx"></param>
    /// <param name="triggeridx"></param>
    /// <returns></returns>
    public bool SetEventKIND(int episode, int eventidx, int triggeridx)
    {
        EventKind eventkind = ObjectPools.Acquire<EventKind>();
        eventkind.SetEventKind(episode, eventidx);

        bool result = SetEventKIND(eventkind);

        ObjectPools.Release(eventkind);

        return result;
    }


    public bool SetEventKIND(EventKind eventkind)
    {
        // Makes sure the episode counts exist, refuses while a trigger action runs, and treats a
        // request for the current kind as already done.
        if (m_bLoadEventInfo == false)
            LoadEventInfo();

        if (EventTriggerSystem.EventTriggerManager.Instance.IsTriggerAction() == true)
            return false;

        if (m__EventKIND.Episode == eventkind.Episode && m__EventKIND.EventNumber == eventkind.EventNumber)
            return true;

        var info = NrTSingleton<TableEventInfo>.Instance.GetByEpisode(eventkind.Episode);
        if (info == null)
            return false;

        // Only events of episodes above 0 that fall within the table's count are loaded and
        // activated, but true is returned in either case. For example, with EventCount 5 in
        // episode 3, event 5 loads, while event 6 or any episode-0 event loads nothing.
        if (eventkind.Episode > 0 && info.EventCount >= eventkind.EventNumber)
        {
            EventTriggerSystem.EventTriggerManager.Instance.Load(eventkind);
            EventTriggerSystem.EventTriggerManager.Instance.SetActive(eventkind, true);
        }

        return true;
    }

    //완료하지 않은 튜토리얼 이벤트를 등록.
    public bool SetTutorialEvent()
    {
        
        // Registers every tutorial (episode 0) event the user has not completed; the dictionary
        // indexer throws if LoadEventInfo added no episode 0.
        EventKind eventkind = new EventKind();
        for (int i = 1; i <= m_dicEventCountEpisode[0].EpisodeCount; i++)
        {
            eventkind.SetEventKind(0, i);

            if (User.Instance.IsTutorialComplete(i) == false)
            {
                EventTriggerSystem.EventTriggerManager.Instance.Load(eventkind);
                EventTriggerSystem.EventTriggerManager.Instance.SetActive(eventkind, true);
            }
        }
        return true;
    }

    //2014-11-10 원정대도 무조건 삽입
    public bool SetExpeditionEvent()
    {

        // Every event of episode 999 is loaded and activated without checks; the key must already
        // exist in m_dicEventCountEpisode.
        EventKind eventkind = new EventKind();
        for (int i = 1; i <= m_dicEventCountEpisode[999].EpisodeCount; i++)
        {
            eventkind.SetEventKind(999, i);
            EventTriggerSystem.EventTriggerManager.Instance.Load(eventkind);
            EventTriggerSystem.EventTriggerManager.Instance.SetActive(eventkind, true);
        }

        return true;
    }

    /// <summary>
    /// 2014-10-24 외부에서 들어오는 튜토리얼 체크
    /// </summary>
    public void CheckTutorialNextEvent()
    {
        // Sets the wait to the event after the current tutorial one (current event 3 sets the wait
        // to 4), then drops the wait if the user has already completed that tutorial.
        if (TutorialManager.Instance.IsNextEventWait == true && IsTutorial == true)
            _WaitNextTutorialNumber = m__EventKIND.EventNumber + 1;

        if (User.Instance.IsTutorialComplete((int)_WaitNextTutorialNumber))
            _WaitNextTutorialNumber = 0;
    }

    #endregion

    #region Protocol Handler

    /// <summary>
    /// Process RequestFinishEvent call
    /// process RequestFinishEvent이 호출 되었는지를 판단.
    /// </summary>
    bool m_bRequestEventFinish = false;
    public bool ISEVENTFINISHREQUEST { get { return m_bRequestEventFinish; } }

    EventKind _checkEventKind = new EventKind();
    public void RequestFinishEvent(EventKind eventkind)
    {
        // Copied into a field because the send may be deferred until a reconnect calls
        // _Send_EVENTTRIGGER_DATA_REQ back.
        _checkEventKind.SetEventKind(eventkind);

        bool isconnect = BaseNet_Game.GetInstance().IsSocketConnected();
        // Sends at once only over a connected socket with sending not blocked; otherwise it
        // reconnects and passes the sender as the callback.
        if (isconnect == false || (isconnect == true && SendPacket.GetInstance().IsBlockSendPacket()))
        {
            NrAttemptLogin.Instance.ConnectGameServer(_Send_EVENTTRIGGER_DATA_REQ);
        }
        else
        {
            _Send_EVENTTRIGGER_DATA_REQ();
        }
    }

    public void ClearRequestFinishEvent()
    {
        _checkEventKind.OnAcquire();
    }

    void _Send_EVENTTRIGGER_DATA_REQ()
    {
        // The request comes from the pool and is released right after SendObject. Both branches
        // fill the same fields, the event number is narrowed to short, and the trigger index is
        // always 0.
        PROTOCOL.GAME.GS_EVENTTRIGGER_DATA_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_EVENTTRIGGER_DATA_REQ>();

        if (_checkEventKind.Episode == 0)
        {
            send.data.Episode = 0;
            send.data.EventIdx = (short)_checkEventKind.EventNumber;
            send.data.TriggerIdx = 0;
            send.data.TutorialStep = User.Instance.m_EventTrigger.TutorialStep;
        }
        else
        {
            send.data.Episode = _checkEventKind.Episode;
            send.data.EventIdx = (short)_checkEventKind.EventNumber;
            send.data.TriggerIdx = 0;
            send.data.TutorialStep = User.Instance.m_EventTrigger.TutorialStep;
        }
        // 패킷을 전송합니다
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENTTRIGGER_DATA_REQ, send);

        ObjectPools.Release(send);
    }

    public bool ProcessEventFinish(EventKind eventkind, bool bSendServer = true)
    {
        // Restores normal UI input and turns tags back on in the characters form before
        // deactivating the finished group.
        SetEventCamera(false);
        TutorialManager.Instance.ClearActiveUI();

        UICharacters uichr = UIFormManager.Instance.FindUIForm<UICharacters>("CHARACTERS");
        if (uichr != null)
        {
            uichr.UseTag = true;
        }

        EventTriggerSystem.EventTriggerManager.Instance.SetActive(eventkind, false);

        // Episode 999 events go only to the expedition info UI and return early: no server request
        // is made, and the current kind is left unchanged.
        if (eventkind.Episode == 999)
        {
            UIExpedition_Info exui = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
            if (exui != null && exui.isActiveAndEnabled == true)
            {
                exui.FinishEvent(eventkind);
            }
            return true;
        }

        if (bSendServer == true)
            RequestFinishEvent(eventkind);

        // Clears the flag that is set when the server's answer arrives, then resets the current
        // kind to (0,0), which makes IsTutorial false.
        m_bRequestEventFinish = false;

        m__EventKIND.SetEventKind(0, 0);

        return true;
    }

    public bool SetEventKIND(Teldetec.COMMON.clEVENTTRIGGER_DATA data)
    {
        bool result = false;

        // Handles the server's answer. The tutorial step is stored even if setting the kind fails;
        // on success, the user trigger data is saved, the finish-request flag is set and the
        // trigger manager is unpaused.
        result = SetEventKIND(data.Episode, data.EventIdx, data.TriggerIdx);
        User.Instance.m_EventTrigger.TutorialStep = data.TutorialStep;

        if (result == true)
        {
            User.Instance.SetUserEvntTrigger(data);
            m_bRequestEventFinish = true;
            EventTriggerSystem.EventTriggerManager.Instance.EventUnPause();
        }

        return result;
    }
    #endregion

    public void EventPause(bool immediately = false)
    {
        // Does nothing while no event is active; the current group is switched off around the
        // pause call and switched back on afterwards.
        if (m_bEventActive == false)
            return;

        EventTriggerSystem.EventTriggerManager.Instance.SetActive(m__EventKIND, false);
        EventTriggerSystem.EventTriggerManager.Instance.EventPause(immediately);
        EventTriggerSystem.EventTriggerManager.Instance.SetActive(m__EventKIND, true);

        if (_active_Action_ShowUITargetPoint != null)
            _active_Action_ShowUITargetPoint.ClearButtonClick();
    }

    #region 이벤트 동적 리스트 합성
    EventTrigger _requestTrigger = null;
    
    //특정 Trigger 이벤트를 실행하게 만든다.
    public void IsTriggerActive(EventTrigger eventTrigger)
    {
        if (eventTrigger == null)
            return;

        // SetTriggerActive consumes the request: it fires the trigger (recording its first event's
        // type) or disables it, then forgets it, so a second call without a new request does
        // nothing.
        _requestTrigger = eventTrigger;

        SetTriggerActive(true);
    }

    public void SetTriggerActive(bool active)
    {
        if (_requestTrigger == null)
            return;

        if (active == true)
        {
            if (_requestTrigger.OnTrigger() == true)
            {
                _ActiveEventType = _requestTrigger.EventList[0].GetType();
            }
        }
        else
        {
            _requestTrigger.SetActive(false);
        }

        _requestTrigger = null;
    }
    #endregion

    #region 에디터용 에피소드
    bool m_bEditorLoadEventInfo = false;
    public bool ISEDITOREVENTINFO { get { return m_bEditorLoadEventInfo; } }

    /// <summary>
    /// 모든 이벤트를 로드하고 에피소드 갯수를 돌려준다.
    /// </summary>
    /// <returns></returns>
    public int LoadEpisode()
    {
        // Loads and activates all events, marks the editor data as loaded, and returns
        // m_iEpisodeCount.
        LoadEventAllData();
        m_bEditorLoadEventInfo = true;

        return m_iEpisodeCount;
    }

    private bool LoadEpisode(int ep_number)
    {
        // Episode numbers are treated as 0 to m_iEpisodeCount - 1; events are loaded but, unlike
        // in LoadEventAllData, not activated.
        if (ep_number >= m_iEpisodeCount || ep_number < 0)
            return false;

        int count = m_dicEventCountEpisode[ep_number].EpisodeCount;
        for (int i = 1; i <= count; i++)
        {
            EventKind eventkind = new EventKind();
            eventkind.SetEventKind(ep_number, i);
            EventTriggerSystem.EventTriggerManager.Instance.Load(eventkind);
        }

        return true;
    }

    public int GetEventCount(int ep_number)
    {
        if (ep_number >= m_iEpisodeCount || ep_number < 0)
            return 0;

        // Episode 0 is counted from the trigger manager's TriggerInfoList rather than from the
        // table.
        if (ep_number == 0)
            return EventTriggerSystem.EventTriggerManager.Instance.TriggerInfoList.Count;

        return m_dicEventCountEpisode[ep_number].EpisodeCount;
    }

    public bool AddEventInEpisode(int iEpisode)
    {
        if (m_dicEventCountEpisode.ContainsKey(iEpisode) == false)
        {
            EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo episode = new EventTriggerSystem.EventTriggerManager.clEventEpisodeInfo();
            episode.EpisodeCount = 0;
            episode.ActNumber = 0;
            m_dicEventCountEpisode.Add(iEpisode, episode);
        }

        EventKind eventkind = new EventKind();
        // The new event takes the next number: with EpisodeCount 4 it becomes event 5, and the
        // count becomes 5 before AddTriggerGroup runs.
        eventkind.SetEventKind(iEpisode, m_dicEventCountEpisode[iEpisode].EpisodeCount + 1);
        m_dicEventCountEpisode[iEpisode].EpisodeCount++;

        bool result = EventTriggerSystem.EventTriggerManager.Instance.AddTriggerGroup(eventkind);
        return result;
    }

    public bool DeleteEventInEpisode(int iEpisode, string strEventKind)
    {
        if (m_dicEventCountEpisode.ContainsKey(iEpisode) == false)
            return false;

        // The count is lowered first; the group to delete is identified by parsing strEventKind.
        m_dicEventCountEpisode[iEpisode].EpisodeCount--;

        EventKind eventkind = new EventKind();
        eventkind.SetEventKind(strEventKind);

        bool result = EventTriggerSystem.EventTriggerManager.Instance.DeleteTriggerGroup(eventkind);
        return result;
    }
    #endregion

    #region Movie
    public void FinishMovie()
    {
        // Restarts the intro login timer if that form is showing, hides the movie button, and then
        // runs the finish callback.
        UIIntroLogin intro = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");
        if (intro != null && intro.gameObject.activeInHierarchy == true)
        {
            intro.StartTime();
        }

        TsPlatform.Operator.DismissMovieButton();

        if (CallbackFinishMovie != null)
            CallbackFinishMovie();
    }

    public void TouchMovie(string currentTime)
    {
        if (CallbackTouchMovie == null)
            return;

        // The time arrives as a string; int.Parse throws on non-numeric text.
        CallbackTouchMovie(int.Parse(currentTime));
    }
    #endregion
}
