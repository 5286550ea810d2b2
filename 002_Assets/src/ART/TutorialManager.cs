/*
 * Drives the tutorial overlay through one lazily created manager. Initialize finds the
 * ITutorialStep classes in the game assembly by reflection and stores them by step ID. Text,
 * touch-point, arrow and next-event calls are then forwarded to a UITutorial form. Most forwarding
 * methods first run VerifyUITutorial, which reopens the form when it is missing or hidden, so
 * callers need not open it first. Two bool arrays indexed by TUTORIAL_ACTIVE record which UI parts
 * stay enabled and allow one level of backup and restore. The manager also sends the single-battle
 * slot request and runs the wave change sequence: move living allies to the exit, fade out, send
 * the warp request, then fade in.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Core;
using Teldetec.Memory;
using foundation;
using static Char_Define;
using EventTriggerSystem;

/// <summary>
/// Tutorial 관리자
/// 각 튜토리얼의 제어 Interface를 제공하며,
/// Tutorial정보를 관리한다.
/// </summary>
public class TutorialManager
{
    /// <summary>
    /// Message placements. Max follows the four placement values and is the default argument of
    /// HideText. OnlyMessage and OnlyNpc come after Max, so they lie outside the range 0 to Max.
    /// </summary>
    public enum eMessageType
    {
        Left = 0,			// 좌측 messages
        Right,				// 우측 messages
        Npc,
        Npc_Left,

        Max,
        OnlyMessage,
        OnlyNpc,
    };

    /// <summary>
    /// The open tutorial form. It is null until OpenTutorialPanel or VerifyUITutorial sets it.
    /// While it is null, the pass-through properties below return null or false and ignore writes.
    /// </summary>
    private UITutorial _tutorial = null;
    private int _usingCharKind;
    private NrTableBattle_Map_Area _mapAreaInfo = null;

    /// <summary>
    /// Filled only by Initialize, with one instance per step ID. A later class that reports an ID
    /// already stored is dropped, so the first one found is kept.
    /// </summary>
    Dictionary<eTutorialStep, ITutorialStep> _dicTutorialStep = new Dictionary<eTutorialStep, ITutorialStep>();


    /// <summary>
    /// True means the UI part at that TUTORIAL_ACTIVE index is enabled. Initialize and
    /// ClearActiveUI set every entry to true.
    /// </summary>
    private bool[] _arActiveUI = new bool[(int)TUTORIAL_ACTIVE.MAX];
    /// <summary>
    /// Backup copy of _arActiveUI. It reads as all true whenever no backup is pending, because
    /// RestoreActiveUI resets it after use.
    /// </summary>
    private bool[] _arActiveUI_prev = new bool[(int)TUTORIAL_ACTIVE.MAX];

    public int MapIndex = 1;

    public bool UsingTutorial = true;


    /// < Singleton >
    public static TutorialManager _instance = null;

    public static TutorialManager Instance
    {
        get
        {
            if (_instance != null) return _instance;

            _instance = new TutorialManager();

            return _instance;
        }
    }

    #region < Propertise >
    public GameObject TutorialParent
    {
        get
        {
            if (_tutorial == null)
                return null;
            else
                return _tutorial.gameObject;
        }
    }

    public int UsingCharKind
    {
        get { return _usingCharKind; }
        set { _usingCharKind = value; }
    }

    int _finishSkillIndex = 0;
    public int FinishSkillIndex
    {
        set { _finishSkillIndex = value; }
        get { return _finishSkillIndex; }
    }


    int _afterDie_GroupIndex = 0;
    public int AterDie_GroupIndex
    {
        get { return _afterDie_GroupIndex; }
        set { _afterDie_GroupIndex = value; }
    }

    bool _isBattleChange = false;
    public bool IsBattleChange 
    {
        get { return _isBattleChange; }
        set { _isBattleChange = value; }
    }

    bool _bUnConditionalUseItemSkill = false;
    public bool UnConditionalUseItemSkill
    {
        get { return _bUnConditionalUseItemSkill; }
        set { _bUnConditionalUseItemSkill = value; }
    }
    /// <summary>
    /// Plain flag that is reset only by Initialize here. SetNextEventWait and ClearNextEventWait
    /// change the form's state, not this property.
    /// </summary>
    public bool IsNextEventWait { get; set; }

    public Transform PointTrans
    {
        get
        {
            if (_tutorial == null)
                return null;

            return _tutorial.PointTrans;
        }
        set
        {
            if (_tutorial == null)
                return;

            _tutorial.PointTrans = value;
        }
    }

    public bool TouchPointTargetMove
    {
        get
        {
            if (_tutorial == null)
                return false;

            return _tutorial.TouchPointTargetMove;
        }
        set
        {
            if (_tutorial == null)
                return;

            _tutorial.TouchPointTargetMove = value;
        }
    }


    public UIButton TouchCollider
    {
        get
        {
            if (_tutorial == null)
                return null;

            return _tutorial.TouchCollider;
        }
    }
    #endregion

    #region < Init / Release >
    /// <summary>
    /// Must run before GetTutorialStep can return anything. It scans every loaded assembly whose
    /// manifest module is Assembly-CSharp.dll. It then resets the event trigger list, the
    /// item-skill flag, both UI flag arrays and the wait flag. Calling it again keeps the steps
    /// already stored because of the ContainsKey check.
    /// </summary>
    public void Initialize()
    {
        // 튜토리얼 Step 저장
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly assembly in assemblies)
        {
            string assemblyName = assembly.ManifestModule.Name;

            if (assemblyName == "Assembly-CSharp.dll")
            {
                Type[] types = assembly.GetTypes();

                foreach (Type t in types)
                {
                    // The interface is looked up by name and then compared with
                    // typeof(ITutorialStep), so only types implementing this exact interface
                    // qualify.
                    if (t.GetInterface("ITutorialStep") == typeof(ITutorialStep))
                    {
                        ITutorialStep cscript = assembly.CreateInstance(t.Name) as ITutorialStep;
                        eTutorialStep eStep = cscript.GetStepID();

                        if (_dicTutorialStep.ContainsKey(eStep) == false)
                        {
                            _dicTutorialStep.Add(eStep, cscript);
                        }
                    }
                }
            }
        }


        // Empties the shared event trigger list so that triggers from an earlier run are not
        // carried into this one.
        NrTSingleton<EventTriggerManager>.Instance.TriggerInfoList.Clear();
        UnConditionalUseItemSkill = false;

        for (int i = 0; i < (int)TUTORIAL_ACTIVE.MAX; i++)
        {
            _arActiveUI[i] = true;
            _arActiveUI_prev[i] = true;
        }

        IsNextEventWait = false;
    }

    /// <summary>
    /// Returns null for an ID that no class registered, and for every ID before Initialize has run.
    /// </summary>
    public ITutorialStep GetTutorialStep(eTutorialStep eStep)
    {
        if (_dicTutorialStep.ContainsKey(eStep) == false)
            return null;

        return _dicTutorialStep[eStep];
    }

    /// <summary>
    /// Re-enables every UI part and hides the touch point. CloseTouchPoint goes through
    /// VerifyUITutorial, so this call also opens the tutorial form if it is not showing.
    /// </summary>
    public void InitTutorialManager()
    {
        ClearActiveUI();
        CloseTouchPoint();
    }
    #endregion

    #region < External Method >
    /// <summary>
    /// The enum value is used as the array index, so only values below TUTORIAL_ACTIVE.MAX are
    /// valid here and in the two setters below.
    /// </summary>
    public bool IsActiveUI(TUTORIAL_ACTIVE ui)
    {
        return _arActiveUI[(int)ui];
    }

    public void SetActiveUI(TUTORIAL_ACTIVE ui)
    {
        _arActiveUI[(int)ui] = true;
    }

    public void RemoveActiveUI(TUTORIAL_ACTIVE ui)
    {
        _arActiveUI[(int)ui] = false;
    }

    /// <summary>
    /// Clearing means removing restrictions: every part is set back to enabled. The backup in
    /// _arActiveUI_prev is left untouched.
    /// </summary>
    public void ClearActiveUI()
    {
        for (int i = 0; i < (int)TUTORIAL_ACTIVE.MAX; i++)
        {
            _arActiveUI[i] = true;
        }
    }

    public void BackupActiveUI()
    {
        for (int i = 0; i < (int)TUTORIAL_ACTIVE.MAX; i++)
        {
            _arActiveUI_prev[i] = _arActiveUI[i];
        }
    }

    /// <summary>
    /// Copies the backup back, then resets the backup to all true. Example: Backup while part A is
    /// disabled, then Restore, and A is disabled again. A second Restore without a new Backup
    /// enables A, because the backup was already reset.
    /// </summary>
    public void RestoreActiveUI()
    {
        for (int i = 0; i < (int)TUTORIAL_ACTIVE.MAX; i++)
        {
            _arActiveUI[i] = _arActiveUI_prev[i];
            _arActiveUI_prev[i] = true;
        }
    }
    #endregion

    #region < External Tutorial Method >
    /// <summary>
    /// 모든 파츠 닫기.
    /// TutorialController를 닫을지 말지는 각 Tutorialstep.cs에서 재량으로 한다.
    /// </summary>
    public void CloseTutorialPanel()
    {
        // Unlike most methods here, this one does not call VerifyUITutorial, so it does nothing
        // when no form exists instead of opening one.
        if (_tutorial == null)
            return;

        _tutorial.CloseTutorialPanel();
    }

    /// <summary>
    /// 튜토리얼 패널을 열어준다
    /// </summary>
    public void OpenTutorialPanel()
    {
        // Replaces the stored reference with the form the form manager returns for TUTORIAL under
        // the 2D UI root. Hidden forms are handled the same way by VerifyUITutorial.
        _tutorial = UIFormManager.Instance.OpenUIForm<UITutorial>("TUTORIAL", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    public void SetActiveTouchCollider(bool bActive)
    {
        // Reads _tutorial without calling VerifyUITutorial, so the form must already have been
        // opened.
        if (_tutorial.TouchCollider == null)
            return;

        NGUITools.SetActive(_tutorial.TouchCollider.gameObject, bActive);
    }


    /// <summary>
    /// 다음 Event 실행을 위한 Setter
    /// </summary>
    public void SetNextEventWait()
    {
        // Opens the form if needed, then tells it to wait for the next event. ClearNextEventWait
        // below acts only when a form already exists.
        VerifyUITutorial();

        if (_tutorial != null)
            _tutorial.SetNextEvent(true);
    }

    /// <summary>
    /// 다음 Event 실행을 위한 Clear
    /// </summary>
    public void ClearNextEventWait()
    {
        if (_tutorial != null)
            _tutorial.SetNextEvent(false);
    }

    /// <summary>
    /// 텍스트 Show
    /// 자리는 Left 자리로 Show
    /// </summary>
    public void ShowText(string text)
    {
        // Shorthand that uses the left placement, the fixed speaker name and character code 0.
        ShowText(text, "Ignis", eMessageType.Left, 0);
    }

    /// <summary>
    /// 텍스트 Show
    /// </summary>
    public void ShowText(string text, eMessageType type, bool useBG = false)
    {
        ShowText(text, "Ignis", type, 0, Char_Define.ePortraitExpression.none, false, useBG);
    }

    public void ShowText(string text, string name, int charcode)
    {
        ShowText(text, name, eMessageType.Left, charcode, Char_Define.ePortraitExpression.none);
    }

    /// <summary>
    /// Every ShowText overload ends here. The expression defaults to none, and skip and background
    /// stay off unless they are passed in.
    /// </summary>
    public void ShowText(string text, string name, eMessageType type, int charcode, Char_Define.ePortraitExpression expression = Char_Define.ePortraitExpression.none, bool useSkip = false, bool useBG = false)
    {
        VerifyUITutorial();

        _tutorial.ShowText(text, name, type, charcode, expression, useSkip, useBG);
    }

    /// <summary>
    /// 텍스트 Hide (보유 자리로 Hide)
    /// </summary>
    public void HideText(eMessageType type = eMessageType.Max, bool bDirect = false)
    {
        VerifyUITutorial();

        _tutorial.HideText(type, bDirect);
    }

    public void SetTouchCollider(bool bActive)
    {
        VerifyUITutorial();
        _tutorial.SetTouchCollider(bActive);
    }

    public bool IsTextActive()
    {
        VerifyUITutorial();

        return _tutorial.IsTextActive();
    }

    /// <summary>
    /// Switches the point to the drag kind and stops any running tween. Only then does it place the
    /// point at pos with rotation 0.
    /// </summary>
    public void EnableTouchPointDrag(Vector3 pos)
    {
        VerifyUITutorial();

        _tutorial.UseTouchPoint(Define.eTouchPointType.Drag);
        DisabledTouchPointTweenPosition();
        _tutorial.SetPointPosition(pos,0);
    }

    public void EnabledTouchPointTweenPosition2(Vector3 pos)
    {
        VerifyUITutorial();

        _tutorial.EnabledTouchPointTweenPosition2(pos);
    }

    public void DisabledTouchPointTweenPosition()
    {
        VerifyUITutorial();

        _tutorial.DisabledTouchPointTweenPosition();
    }

    public Vector3 WorldToUIPos(Vector3 pos)
    {
        VerifyUITutorial();

        return _tutorial.WorldToUIPos(pos);
    }

    /// <summary>
    /// 매핑용
    /// </summary>
    public void SetPointPositionWithAnimatioin(Vector3 pos, float rot = 0)
    {
        // Cleared first so the point is no longer tied to a transform. While no form exists, the
        // PointTrans setter ignores this write.
        PointTrans = null;
        VerifyUITutorial();

        _tutorial.UseTouchPoint(Define.eTouchPointType.Click);
        DisabledTouchPointTweenPosition();
        _tutorial.SetPointPosition(pos, rot);
    }

    /// <summary>
    /// 아이템용
    /// </summary>
    public void SetPointPositionWithAnimatioin(Transform trans)
    {
        // Keeps the current touch point kind and does not clear PointTrans. It stops any tween,
        // then places the point on the given transform.
        VerifyUITutorial();

        DisabledTouchPointTweenPosition();
        _tutorial.SetPointPosition(trans);
    }

    /// <summary>
    /// The drag point starts at startpos and tweens toward a fixed vector. In contrast,
    /// SetDragPointToActor follows a transform or a list of positions.
    /// </summary>
    public void SetDragPointToUI(Vector3 startpos, Vector3 targetpos)
    {
        VerifyUITutorial();
        
        _tutorial.UseTouchPoint(Define.eTouchPointType.Drag);
        _tutorial.SetPointPosition(startpos, 0);
        _tutorial.EnabledTouchPointTweenPosition_Vector(targetpos);
    }

    public void SetDragPointToActor(Vector3 startpos, Transform targettr)
    {
        VerifyUITutorial();

        _tutorial.UseTouchPoint(Define.eTouchPointType.Drag);
        // The follow-target flag is set before the start position and the tween toward targettr
        // are applied.
        TouchPointTargetMove = true;
        _tutorial.SetPointPosition(startpos, 0);
        _tutorial.EnabledTouchPointTweenPosition(targettr);
    }

    public void SetDragPointToActor(List<Vector3> listPosition, bool bLoop = true, float fDuration = 1.5f)
    {
        VerifyUITutorial();

        _tutorial.UseTouchPoint(Define.eTouchPointType.Drag);
        TouchPointTargetMove = true;
        // The tween runs along listPosition, looping by default, with 1.5 seconds as the default
        // duration.
        _tutorial.SetTouchPointTweenPosition(listPosition, bLoop, fDuration);
    }

    public void CloseTouchPoint()
    {
        VerifyUITutorial();
        _tutorial.CloseTouchPoint();
        // PointTrans is cleared after the close, so the next placement starts without a tracked
        // transform.
        PointTrans = null;
    }

    /// <summary>
    /// This method and the two duration methods below use _tutorial directly without
    /// VerifyUITutorial, so the form must already be open.
    /// </summary>
    public void SetTouchPoint_GuideText(string title, string message)
    {
        _tutorial.UseTouchPoint_GuideMessage(title, message);
    }

    public void SetTouchPointDuration(float duration)
    {
        _tutorial.TweenMoveDuration = duration;
    }

    public float GetTouchPointDuration()
    {
        return _tutorial.TweenMoveDuration;
    }

    /// <summary>
    /// 화살표 Show
    /// </summary>
    public void SetDirectionArrow(Vector3 startpos, Vector3 targetpos)
    {
        VerifyUITutorial();
        _tutorial.SetDirectionArrow(startpos, targetpos);
    }

    public bool IsNextStep()
    {
        VerifyUITutorial();

        return _tutorial.IsNextStep();
    }
    #endregion

    #region Battle State Methods
    /// <summary>
    /// Fills the single-battle slots from the front of the hero inventory and sends them. Example:
    /// maxcount 2 puts the serial numbers of inventory positions 0 and 1 into slots 0 and 1, and 0
    /// into every later slot. A maxcount of 0 or less empties all slots. Values are written into
    /// both the record from GET_BATTLESTATE_HERO and the new request, and only the request is sent.
    /// </summary>
    public void SetBattleSlot(int maxcount)
    {
        cl_BATTLESTATE_HERO sSReq = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle);
        User.clBattleState_Info sInfo = new User.clBattleState_Info();
        sInfo.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle;

        for (int i = 0; i < (int)Teldetec.COMMON.eBattleSoltIndexType.eBattleSoltIndexType_MaxSolt; i++)
        {
            if (i < maxcount)
            {
                sSReq.i64HeroID[i] = User.Instance.HerosInvetory.GetSerialNum((short)i);
                sInfo.arrI64HeroID[i] = sSReq.i64HeroID[i];
            }
            else
            {
                sSReq.i64HeroID[i] = 0;
                sInfo.arrI64HeroID[i] = sSReq.i64HeroID[i];
            }
        }
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(sInfo);
    }
    #endregion

    #region Next BattleChange
    /// <summary>
    /// Starts a wave change. The area row is looked up by scenario, battle map and random map
    /// index. If no row exists, the method returns before IsBattleChange is set and nothing moves.
    /// </summary>
    public void BattleChange_Start()
    {
        // 구역 정보
        _mapAreaInfo = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
        if (_mapAreaInfo == null)
            return;

        IsBattleChange = true;

        Actor myActor = null;
        Actor lastLiveActor = null;
        List<Actor> myActorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        int iCount = myActorList.Count;
        // Each living ally gets a pooled move event toward the exit point. The event is sent,
        // applied locally and sent as a packet, in that order. Dead allies are skipped.
        for (int i = 0; i < iCount; ++i)
        {
            if(myActorList[i].PlayData.isDie() == true)
            {
                continue;
            }

            EPUEventMoveToPos epuEventMoveToPos = Core.Memory.ObjectPools.Acquire<EPUEventMoveToPos>();

            Vector3 vecExitPos = _mapAreaInfo.GetPosition(NrTableBattle_Map_Area.MAPPOS.EXIT);
            epuEventMoveToPos.Set(myActorList[i].CharUnique, vecExitPos.x, vecExitPos.y, vecExitPos.z);

            epuEventMoveToPos.SendEvent();
            epuEventMoveToPos.ClientAction();
            epuEventMoveToPos.SendPacket();

            if (myActorList[i].PlayData.IsSelectedChar == true)
            {
                myActor = myActorList[i];
            }

            lastLiveActor = myActorList[i];
        }

        // The selected character is preferred as the camera target. If none is selected, the last
        // living actor in the list is used.
        if (myActor == null)
        {
            myActor = lastLiveActor;
        }

        CameraBattle.Instance.SetWaveClearEvent(true, myActor.CharUnique);

        // BattleChange_End runs as the callback when this 3 second fade-out finishes.
        ScreenUtility.FadeOut(3.0f, BattleChange_End);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "BATTLE-CONTINUE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    private void _RequestWaveWarp()
    {
    }

    /// <summary>
    /// Sends the warp request with ChangeMap false and returns the pooled request object after
    /// sending. It then fades in over 2 seconds. IsBattleChange stays true until
    /// _SetBattleChangeCheck runs at the end of that fade-in.
    /// </summary>
    public void BattleChange_End()
    {
        IsBattleChange = true;

        PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_REQ reqWaveWarp = Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_REQ>();

        reqWaveWarp.BattleRoomUnique = User.Instance.BattleRoomUnique;
        reqWaveWarp.ChangeMap = false;
        PROTOCOL.SendBattlePacket.GetInstance().SendObject((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_WAVE_WARP_REQ, reqWaveWarp);
        
        Core.Memory.ObjectPools.Release(reqWaveWarp);

        ScreenUtility.FadeIn(2f, 0, _SetBattleChangeCheck);
    }

    void _SetBattleChangeCheck()
    {
        IsBattleChange = false;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// UITutorial이 튜토리얼 진행시 문제 없게끔 항상 스크린에 띄어있는지 체크.
    /// 만약 닫혀있으면 다시 열어준다.
    /// </summary>
    private void VerifyUITutorial()
    {
        // Whether no reference is held or the held form is hidden, the reference is replaced with
        // the form the manager returns.
        if (_tutorial == null)
        {
            _tutorial = UIFormManager.Instance.OpenUIForm<UITutorial>("TUTORIAL", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
        else
        {
            if (_tutorial.Visible == false)
                _tutorial = UIFormManager.Instance.OpenUIForm<UITutorial>("TUTORIAL", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
    }
    #endregion
}
