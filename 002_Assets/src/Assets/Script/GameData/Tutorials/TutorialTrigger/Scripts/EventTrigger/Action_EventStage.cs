/*
 * Moves play into the cut-scene event stage and spawns up to sixteen heroes there, with the user's
 * leader as an option. Init switches stage, registers five event map indices, clears the
 * map-loaded flag and starts a short fade out. Execute waits for EventManager to report that the
 * map has loaded, creates each hero once through Action_EventStage_AddHero helpers, and then waits
 * until every one has finished loading. After that it closes the loading screens and sets
 * _bMoveFinish, which IsNext returns as the signal to continue.
 */
using UnityEngine;
using EventTriggerSystem;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using Teldetec.Memory;
using foundation;

public class Action_EventStage : Action
{
    //------------------------------------------
    public int EventStageIndex_1;
    public int EventStageIndex_2;
    public int EventStageIndex_3;
    public int EventStageIndex_4;
    public int EventStageIndex_5;
    /// <summary>
    /// When true, slot 0 spawns the leader from User.Instance.GetLeaderKind, and CharacterKind_1 is
    /// ignored.
    /// </summary>
    public bool ShowLeader = false;
    /// <summary>
    /// Kind 0 leaves a slot empty; only nonzero kinds are spawned.
    /// </summary>
    public int CharacterKind_1 = 0;
    public int CharacterKind_2 = 0;
    public int CharacterKind_3 = 0;
    public int CharacterKind_4 = 0;
    public int CharacterKind_5 = 0;
    public int CharacterKind_6 = 0;
    public int CharacterKind_7 = 0;
    public int CharacterKind_8 = 0;
    public int CharacterKind_9 = 0;
    public int CharacterKind_10 = 0;
    public int CharacterKind_11 = 0;
    public int CharacterKind_12 = 0;
    public int CharacterKind_13 = 0;
    public int CharacterKind_14 = 0;
    public int CharacterKind_15 = 0;
    public int CharacterKind_16 = 0;

    // Process Flag
    //------------------------------------------
    private bool _bError = false;
    private bool _bMoveFinish = false;
    private bool _bCreateCharacer = false;
    private int _currentStage = 0;

    // Character kind
    private int[] _CharacterKind = new int[16];

    /// <summary>
    /// One helper per slot, filled only for slots that spawn a character. Empty slots stay null,
    /// and the loop in Execute skips them because their kind is 0.
    /// </summary>
    private Action_EventStage_AddHero[] _AddHero = new Action_EventStage_AddHero[16];
    #region EventTrigger override
    public override void Init()
    {
        _currentStage = InHouse.Framework.StageSystem.GetCurrentStageID();
        // From these stages the game switches straight to the event stage; from any other stage
        // the event stage is pushed on top, using PushStage with false.
        if (_currentStage == (int)eGameStage.GameStage_Event ||
            _currentStage == (int)eGameStage.GameStage_Gacha ||
            _currentStage == (int)eGameStage.GameStage_Shop ||
            _currentStage == (int)eGameStage.GameStage_Tbest ||
            _currentStage == (int)eGameStage.GameStage_Tips 
            )
        {
            InHouse.Framework.StageSystem.MoveStage<GameStage.StgEvent>();
        }
        else
        {
            InHouse.Framework.StageSystem.PushStage<GameStage.StgEvent>(false);
        }

        // 맵 정보 추가
        EventManager.Instance.SetEventCutSceneMapInfo(0, EventStageIndex_1);
        EventManager.Instance.SetEventCutSceneMapInfo(1, EventStageIndex_2);
        EventManager.Instance.SetEventCutSceneMapInfo(2, EventStageIndex_3);
        EventManager.Instance.SetEventCutSceneMapInfo(3, EventStageIndex_4);
        EventManager.Instance.SetEventCutSceneMapInfo(4, EventStageIndex_5);
        
        // The flag is cleared before Execute first checks it. This makes Execute wait for a new
        // map load instead of acting on a completed flag left over from an earlier run.
        EventManager.Instance.EventMap_LoadComplete = false;
        EventManager.Instance.EventMapFirstMove = true;

        _CharacterKind[0] = CharacterKind_1;
        _CharacterKind[1] = CharacterKind_2;
        _CharacterKind[2] = CharacterKind_3;
        _CharacterKind[3] = CharacterKind_4;
        _CharacterKind[4] = CharacterKind_5;
        _CharacterKind[5] = CharacterKind_6;
        _CharacterKind[6] = CharacterKind_7;
        _CharacterKind[7] = CharacterKind_8;
        _CharacterKind[8] = CharacterKind_9;
        _CharacterKind[9] = CharacterKind_10;
        _CharacterKind[10] = CharacterKind_11;
        _CharacterKind[11] = CharacterKind_12;
        _CharacterKind[12] = CharacterKind_13;
        _CharacterKind[13] = CharacterKind_14;
        _CharacterKind[14] = CharacterKind_15;
        _CharacterKind[15] = CharacterKind_16;

        MelreLix.ScreenUtility.FadeOut(0.1f, null);        // 페이드 아웃-.-
    }

    /// <summary>
    /// Returns true while anything is still loading: first the map, then any hero that has not
    /// finished. It returns false after the loading pages are closed. The hero spawn runs only
    /// once, the first time the map is reported loaded.
    /// </summary>
    public override bool Execute()
    {
        if (_bCreateCharacer == false)
        {
            if (EventManager.Instance.EventMap_LoadComplete == true)
            {
                _CreateCharacter();
            }
            else
            {
                return true;
            }
        }

        for( int i = 0; i < 16; i++)
        {
            // Skips empty slots, and also slot 0 unless ShowLeader is set. For example, ShowLeader
            // true with only CharacterKind_3 set checks slots 0 and 2.
            if ((i != 0 || ShowLeader == false) && _CharacterKind[i] == 0)
                continue;

            if (_AddHero[i].GetHeroCreateFinish() == true)
            {
                _AddHero[i].SetLightProbeOn();
                // Clearing the kind after a hero has loaded makes later calls skip that slot. Slot
                // 0 with ShowLeader is still checked on every call, because its test does not
                // depend on the kind.
                _CharacterKind[i] = 0;
            }
            else
            {
                // Leaves on the first hero still loading, so the later slots are checked again on
                // the next call.
                return true;
            }
        }

        _MoveEventStage();
        _MoveFinish();

        return false;
    }

    public override bool IsNext()
    {
        if (_bError == true)
            return true;

        return _bMoveFinish;
    }

    public override string GetComment()
    {
        return MelreLix.StringBuilder.StringFormat("연출 공간으로 이동");
    }
    #endregion // EventTrigger override

    #region Event Stage
    private void _MoveEventStage()
    {
        UIFormManager.Instance.CloseUIForm<UILoadingPage>("Loading_Renewal");
    }
    #endregion

    /// <summary>
    /// Creates a helper for each slot that is used and starts loading its character; the helpers
    /// are not run as trigger actions themselves. The event-stage character view UI is then turned
    /// on, and the created flag stops this from running again.
    /// </summary>
    private void _CreateCharacter()
    {
        for (int i = 0; i < 16; i++)
        {
            if (i == 0 && ShowLeader == true)
            {
                _AddHero[i] = ScriptableObject.CreateInstance<Action_EventStage_AddHero>();
                _AddHero[i].CreateCharacter(User.Instance.GetLeaderKind(), true);
            }
            else
            {
                if (_CharacterKind[i] == 0)
                    continue;

                _AddHero[i] = ScriptableObject.CreateInstance<Action_EventStage_AddHero>();
                _AddHero[i].CreateCharacter(_CharacterKind[i]);
            }
        }
        
        // 캐릭터뷰 Enable
        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_EventStage);

        _bCreateCharacer = true;
    }

    /// <summary>
    /// Setting _bMoveFinish is what lets IsNext advance. The direction loading form is closed only
    /// if it is open.
    /// </summary>
    private void _MoveFinish()
    {
        _bMoveFinish = true;

        UILoading_Event uiloadingEvent = UIFormManager.Instance.FindUIForm<UILoading_Event>("Loading_Direction");
        if (uiloadingEvent != null)
            UIFormManager.Instance.CloseUIForm<UILoading_Event>("Loading_Direction");
    }
}
