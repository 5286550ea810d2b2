/*
 * Turns touch, mouse-drag or editor arrow-key input into a movement direction for the player's
 * character and sends it to lobby, single-player or networked battle movement code. Awake builds
 * two tables keyed by the current stage ID, which route each move and each stop to a lobby, single
 * or battle handler. Press and drag update a shared touch position, and Update re-reads it every
 * frame through UpdateJoyStick. _v3DirControl, _v3Destination and one send timer are shared by all
 * the handlers. Each stop handler stops the timer, so the next throttled send goes through at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL.BATTLE;
using PROTOCOL;
using InHouse.Framework;

public class UIJoyStick : MonoBehaviour {

    // fields
    private const float fControl_Alpha = 1.0f;
    private const float fDefault_Alpha = 0.3f;
    private const float fRevertDuration = 0.05f;
    /// <summary>
    /// World-space target most recently handed to the character's movement; set to the actor's own
    /// position when movement is refused or stopped.
    /// </summary>
    private Vector3 _v3Destination = Vector3.zero;
    private Vector3 _v3TouchPos = Vector3.zero;
    /// <summary>
    /// Last direction the stick produced, in world space after camera correction;
    /// GetDirectionByJoyStick returns it while the stick is held.
    /// </summary>
    private Vector3 _v3DirControl = Vector3.zero;

    private delegate void UpdateMoveTypeDelegate( Vector3 dirMove );

    private Vector3 _v3OriginPosition = Vector3.zero;

    [SerializeField]
	private UISprite _uiSpriteJoystick = null;
    [SerializeField]
    private UISprite _uiSpriteJoystick_BG = null;

    // declaration of fields
    private bool _isKeyUp_Editor = false;
    private bool _isPress = false;
    private bool _isLobbyJoyStickMove = false;

    /// <summary>
    /// Stage-to-handler table used by UpdateMove; a stage with no entry makes the stick do nothing
    /// there.
    /// </summary>
    private Dictionary<global::Stage.eSTAGELIST, UpdateMoveTypeDelegate> DyUpdateMoveTypeFuns = null;

    /// <summary>
    /// Throttle shared by move and direction packets; see CheckSendPacketTime.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cSendPacketTime = new MelreLix.TimesUtility.CDelayTime();

    private delegate void StopMoveTypeDelegate();

    private Dictionary<global::Stage.eSTAGELIST, StopMoveTypeDelegate> DyStopMoveTypeFuns = null;
    private SFXEffect _FX_JoyStick = null;
    /// <summary>
    /// False from effect creation until its load callback runs.
    /// </summary>
    private bool _isLoadEffect = false;

    /// ////////// Unity Methods ///////////

    //////////////////////////////////////////
    // start call
    private void Awake()
    {
        // initialize
        _InitUpdateMoveTypeFunc();
        // The stop table must list the same stages as the move table, or a stage could start
        // moving with no way to stop.
        _InitStopMoveTypeFunc();

        // The listener is attached to the background sprite, so press and drag events come from
        // the whole pad, not just the knob.
        _InitJoyStickEventListener();

        _CreateEffect();

        // 0.2 is the interval the send throttle uses.
        _cSendPacketTime.Set(0.2f);
        _v3Destination = Vector3.zero;
        // Captured before any repositioning, so a release can snap the pad back to where it was
        // placed in the scene.
        _v3OriginPosition = gameObject.transform.localPosition;
        InitJoyStickPosition();
    }

    //////////////////////////////////////////
    // initialize : auto as stage is changed
    private void _InitUpdateMoveTypeFunc()
    {
        DyUpdateMoveTypeFuns = new Dictionary<global::Stage.eSTAGELIST, UpdateMoveTypeDelegate>();
        // Battle, BattleMaze, BattleDT and Tutorial drive the focused actor locally through
        // Single_UpdateMove.
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.Battle, new UpdateMoveTypeDelegate(Single_UpdateMove));

        // battle for dungeon
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattleMaze, new UpdateMoveTypeDelegate(Single_UpdateMove));

        // dimension battle
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattleDT, new UpdateMoveTypeDelegate(Single_UpdateMove));

        // tutorial
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.Tutorial, new UpdateMoveTypeDelegate(Single_UpdateMove));

        // BattlePVP, Raid and BattlePVP_3VS3 go through Battle_UpdateMove, which moves through
        // GroupCenter and sends packets.
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP, new UpdateMoveTypeDelegate(Battle_UpdateMove));
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.Raid, new UpdateMoveTypeDelegate(Battle_UpdateMove));

        // 3대3 대전
        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP_3VS3, new UpdateMoveTypeDelegate(Battle_UpdateMove));

        DyUpdateMoveTypeFuns.Add(global::Stage.eSTAGELIST.Lobby, new UpdateMoveTypeDelegate(Lobby_UpdateMove));
    }

    //////////////////////////////////////////
    // initialize : auto as stage is changed
    private void _InitStopMoveTypeFunc()
    {
        DyStopMoveTypeFuns = new Dictionary<global::Stage.eSTAGELIST, StopMoveTypeDelegate>();
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.Battle, new StopMoveTypeDelegate(Single_StopMove));

        // battle for dungeon
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattleMaze, new StopMoveTypeDelegate(Single_StopMove));

        // dimension battle
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattleDT, new StopMoveTypeDelegate(Single_StopMove));

        // tutorial
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.Tutorial, new StopMoveTypeDelegate(Single_StopMove));

        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP, new StopMoveTypeDelegate(Battle_StopMove));
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.Raid, new StopMoveTypeDelegate(Battle_StopMove));

        // 3대3 대전
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP_3VS3, new StopMoveTypeDelegate(Battle_StopMove));
        DyStopMoveTypeFuns.Add(global::Stage.eSTAGELIST.Lobby, new StopMoveTypeDelegate(Lobby_StopMove));
    }

    private void _InitJoyStickEventListener()
    {
        // UIEventListener.Get adds a listener component if the object has none.
        UIEventListener uiEventListener = UIEventListener.Get(_uiSpriteJoystick_BG.gameObject);

        if (uiEventListener != null)
        {
            uiEventListener.onPress += OnPressJoyStick;
            uiEventListener.onDrag += OnDragJoyStick;
        }
    }

    //////////////////////////////////////////
    private void Update()
    {
        // keyboard input in editor
        if (TsPlatform.IsEditor == true)
        {
            // Arrow keys add unit steps on x and z; opposite keys cancel, so Up+Down gives zero
            // and counts as released.
            Vector3 v3Move = Vector3.zero;

			if (Input.GetKey(KeyCode.UpArrow))
			{
				v3Move.z++;
			}
			if (Input.GetKey(KeyCode.LeftArrow))
			{
				v3Move.x--;
			}
			if (Input.GetKey(KeyCode.DownArrow))
			{
				v3Move.z--;
			}
			if (Input.GetKey(KeyCode.RightArrow))
			{
				v3Move.x++;
			}

            if (v3Move != Vector3.zero)
            {
                // Normalizing keeps diagonals at unit length: Up+Right (1,0,1) becomes about
                // (0.707,0,0.707).
                v3Move.Normalize();
                UpdateMove(v3Move, (global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID());
                _isKeyUp_Editor = true;
            }
            else
            {
                if (_isKeyUp_Editor)
                {
                    _isKeyUp_Editor = false;
                    // stop
                    StopMove((global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID());
                }
            }

        }

        // move
        if (_isPress)
        {
            // The touch position is only changed by drag events, but the move is re-sent every
            // frame so a held stick keeps the character walking.
            UpdateJoyStick(_v3TouchPos);
        }
    }

    private void _CreateEffect()
    {
        if (_FX_JoyStick == null)
        {
            // The effect is parented to the knob sprite, so it follows the knob as it moves.
            SFXEffect.BaseData tempBaseData = EffectUtility.MakeEffectBaseData(_uiSpriteJoystick.gameObject, Vector3.zero, "FX_UI_VIRUALBUTTON");
            _FX_JoyStick = EffectManager.Instance.CreateEffect(tempBaseData, _JoyStickEffectCallback);
            // Cleared here and set by _JoyStickEffectCallback once the effect has loaded.
            _isLoadEffect = false;
        }
    }

    //////////////////////////////////////////////////////////////////////////

    private void _JoyStickEffectCallback(SFXEffect sfxEffect)
    {
        _isLoadEffect = true;

        sfxEffect.name = "FX_UI_VIRUALBUTTON";
        // Parents the loaded effect under the object given in the base data (the knob) at the
        // stored local offset, then hides it until the stick is pressed.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.SetActive(false);

        if (_FX_JoyStick != null)
        {
            // The effect is dropped from EffectManager's list by ID; OnDestroy deletes it through
            // _FX_JoyStick.
            EffectManager.Instance.RemoveFromList(_FX_JoyStick.ID);
        }
    }

    // methods
    public bool IsPressJoyStick()
    {
        // Editor arrow keys count as a press, so keyboard movement also suppresses the auto
        // direction below.
        if (_isPress == true || _isKeyUp_Editor == true)
        {
            return true;
        }
        return false;
    }

    public Vector3 GetDirectionByJoyStick()
    {
        // While the stick is held this is the last control direction; otherwise the focused
        // actor's facing is used, and zero is returned if that actor is not found.
        Vector3 v3Dir = _v3DirControl;

        // shot auto direction
        if (IsPressJoyStick() == false)
        {
            Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            if (actor != null)
            {
                v3Dir = actor.transform.forward;
            }
        }

        return v3Dir;
    }

    public void InitJoyStickPosition()
    {
        _v3TouchPos = Vector3.zero;

        if (_uiSpriteJoystick != null)
        {
            // Tweens the knob back to the pad's centre over 0.05 s; _changePos does nothing if it
            // is already there.
            _changePos(_uiSpriteJoystick.gameObject, _uiSpriteJoystick.transform.localPosition, _v3TouchPos, fRevertDuration);
        }

        // Clears both press flags, so any press or release starts from a released, dimmed stick.
        _isKeyUp_Editor = false;
        _isPress = false;
        _SetAlphaToSprite(fDefault_Alpha);
    }

    // object : this
    public void OnPressJoyStick(GameObject obj, bool isPress)
    {
        // init
        InitJoyStickPosition();

        float fAlpha = fControl_Alpha; 
        if (isPress == true)
        {
            if (TsPlatform.IsEditor == true)
            {
                // The editor uses the mouse; devices search touches for one that hits the pad.
                _v3TouchPos = Input.mousePosition;
            }
            else
            {
                _v3TouchPos = _GetTouchPositionOnJoyStick();
            }

            // A zero position means no touch hit the pad (and is always zero in the editor via
            // that lookup), so the stick stays unpressed.
            if (_v3TouchPos != Vector3.zero)
            {
                _isPress = true;
            }

            // The whole pad jumps to the touch point, making the press point the stick's centre.
            gameObject.transform.position = _ConvertLinePos(_v3TouchPos);
        }
        else
        {
            // stop
            StopMove((global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID());
            fAlpha = fDefault_Alpha;
            // On release the pad returns to its scene position, after the stage's stop handler has
            // run.
            gameObject.transform.localPosition = this._v3OriginPosition;
        }

        if (_FX_JoyStick == null)
        {
            _CreateEffect();
        }

        if (_FX_JoyStick != null)
        {
            if (_isLoadEffect == false)
            {
                isPress = true;
            }

            _FX_JoyStick.SetActive(isPress);
        }

        _SetAlphaToSprite(fAlpha);

        // The battle camera is told about the press only in stages driven by Single_UpdateMove.
        switch ((global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID())
        {
            case global::Stage.eSTAGELIST.Battle:
            case global::Stage.eSTAGELIST.BattleMaze:
            case global::Stage.eSTAGELIST.BattleDT:
            case global::Stage.eSTAGELIST.Tutorial:
                if (CameraBattle.Instance != null)
                {
                    CameraBattle.Instance.IsPressedJoyStick = _isPress;
                }
                break;
        }
    }

    // object : this
    public void OnDragJoyStick(GameObject obj, Vector2 delta)
    {
        if (_isPress == true)
        {
            // Drag deltas build up on the touch position in screen pixels; drags before a
            // successful press are ignored.
            _v3TouchPos.x += delta.x;
            _v3TouchPos.y += delta.y;
        }
    }

    // util
    private void _SetAlphaToSprite(float a)
    {
        float fDuration = 0f;
        float fFrom = fDefault_Alpha;
        float fTo = fControl_Alpha;
        // Only the default alpha fades (from 1.0 to 0.3 over 0.05 s); any other value is shown at
        // once, since the tween from 0.3 to 1.0 has zero duration.
        if (a == fDefault_Alpha)
        {
            fFrom = fControl_Alpha;
            fTo = fDefault_Alpha;
            fDuration = fRevertDuration;
        }
        _changeAlpha(_uiSpriteJoystick.gameObject, fFrom, fTo, fDuration);
        _changeAlpha(_uiSpriteJoystick_BG.gameObject, fFrom, fTo, fDuration);
    }

    private void _changeAlpha(GameObject obj, float from, float to, float duration)
    {
        // no changes
        if (from == to)
        {
            return;
        }

        TweenAlpha tweenAlpha = obj.GetComponent<TweenAlpha>();
        // no has
        if (tweenAlpha == null)
        {
            tweenAlpha = obj.AddComponent<TweenAlpha>();
        }

        tweenAlpha.from = from;
        tweenAlpha.to = to;
        tweenAlpha.duration = duration;

        // Restarting from the beginning lets a new tween replace one still running on the same
        // component.
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    private void _changePos(GameObject obj, Vector3 from, Vector3 to, float duration)
    {
        // no changes
        if (from == to)
        {
            return;
        }

        TweenPosition tweenPos = obj.GetComponent<TweenPosition>();
        // no has
        if (tweenPos == null)
        {
            tweenPos = obj.AddComponent<TweenPosition>();
        }

        tweenPos.from = from;
        tweenPos.to = to;
        tweenPos.duration = duration;

        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
    }

    private Vector3 _GetTouchPositionOnJoyStick()
    {
        if (TsPlatform.IsEditor == true)
        {
            return Vector3.zero;
        }

        for (int i = 0; i < Input.touches.Length; ++i)
        {
            // Returns the first touch whose UI raycast hit an object with the same name as the pad
            // background; touches on other widgets are skipped.
            if (UICamera.Raycast(Input.touches[i].position) == true)
            {
                if (UICamera.lastHit.collider.gameObject.name == _uiSpriteJoystick_BG.gameObject.name)
                {
                    return Input.touches[i].position;
                }
            }
        }

        return Vector3.zero;
    }

    public void UpdateJoyStick(Vector3 touchPos)
    {
        // update joystick
        Vector3 v3LinePos = _ConvertLinePos(touchPos);
        // The knob is first placed exactly under the finger in world space, then read back in the
        // pad's local space to measure how far it is from the centre.
        _uiSpriteJoystick.transform.position = v3LinePos;

        Vector3 v3Pos = _uiSpriteJoystick.transform.localPosition;
        // Depth is discarded so the clamp and direction are purely on the pad's plane.
        v3Pos.z = 0f;

        Vector3 v3Forward = v3Pos;
        v3Forward.Normalize();

        float fCircle = 110f;

        // The knob is kept within radius 110 of the centre: local (220,0) has squared length 48400
        // > 12100, so it becomes (110,0).
        if (v3Pos.sqrMagnitude > (fCircle * fCircle))
        {
            v3Pos = v3Forward * fCircle;
        }

        _uiSpriteJoystick.transform.localPosition = v3Pos;

        // Screen up maps to world forward: a knob direction (0,1,0) becomes (0,0,1) before camera
        // correction; the direction stays unit length however far the knob is dragged.
        v3Forward.z = v3Forward.y;
        v3Forward.y = 0;
        UpdateMove(v3Forward, (global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID());
    }

    private bool IsMoveState(Actor actor)
    {
        // Checks whether the actor is in a movement state, reading the single-battle state machine
        // or the networked one depending on battle type.
        if (User.Instance.IsBattleSingle() == true)
        {
            if(actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW ||
                actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO ||
                actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK ||
                actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL ||
			    actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE) // 유인박스
            {
                return true;
            }
        }
        else
        {
            if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVEFOLLOW ||
                actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETO ||
                actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETOBACK ||
                actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETOSKILL ||
                actor.MonoSPU.StateID == MonoSPU.eStateID.FORCEMOVE) // 유인박스
            {
                return true;
            }
        }
        return false;
    }

    private bool IsPossibleMoveState(Actor actor)
    {
        // Starts from the rotation check, then later tests override it in order: MOVEFOLLOW
        // allows, ATTACK or NONTARGET_ATTACK blocks, SKILL or PROBLEM blocks, otherwise auto
        // battle allows, and DASH blocks last. So in auto battle an attacking actor may move
        // (ATTACK sets false, auto sets true), but a dashing one never can.
        bool bResult = true;

        if (IsPossibleRotateState(actor) == false)
        {
            bResult = false;
        }

        if (User.Instance.IsBattleSingle() == true)
        {
            {
                if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW)
                {
                    bResult = true;
                }
                else if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK || 
                    actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONTARGET_ATTACK)
                {
                    bResult = false;
                }

                if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL ||
                    actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
                {
                    bResult = false;
                }
                else if (User.Instance.IsAutoTypeBattle() == true)
                {
                    bResult = true;
                }

                if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH)
                {
                    bResult = false;
                }
            }
        }
        else
        {
            // 오류로 null 인 경우가 있어서 해당 체크로직 추가
            if(actor.MonoSPU == null)
            {
                // A networked actor without a state machine is never allowed to move.
                bResult = false;
            }
            else
            {
                if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVEFOLLOW)
                {
                    bResult = true;
                }
                else if (actor.MonoSPU.StateID == MonoSPU.eStateID.ATTACK ||
                    actor.MonoSPU.StateID == MonoSPU.eStateID.NONTARGET_ATTACK)
                {
                    bResult = false;
                }

                if (actor.MonoSPU.StateID == MonoSPU.eStateID.SKILL ||
                    actor.MonoSPU.StateID == MonoSPU.eStateID.PROBLEM)
                {
                    bResult = false;
                }
                else if (User.Instance.IsAutoTypeBattle() == true)
                {
                    bResult = true;
                }

                if (actor.MonoSPU.StateID == MonoSPU.eStateID.DASH)
                {
                    bResult = false;
                }
            }
        }

        return bResult;
    }

    private bool IsPossibleRotateState(Actor actor)
    {
        // A null actor, or a networked actor with no state machine, cannot rotate.
        if (actor == null)
        {
            return false;
        }

        if (User.Instance.IsBattleSingle() == true)
        {
            // 회전 불가능 상태 체크
            return actor.MonoSpuSingle.IsPossibleRotateState();
        }
        else if (actor.MonoSPU != null)
        {
            // 회전 불가능 상태 체크
            return actor.MonoSPU.IsPossibleRotateState();
        }

        return false;
    }

    public Vector3 _ConvertLinePos(Vector3 pos)
    {
        // Screen position goes through viewport space to a world point on the UI camera; z is then
        // fixed to 1 for every result.
        Vector3 result = UICamera.currentCamera.ScreenToViewportPoint(pos);
        result = UICamera.currentCamera.ViewportToWorldPoint(result);
        result.z = 1.0f;
        return result;
    }

    //////////////////////////////////////////////////////////////////////////
    // position update

    private void _SendHeroDirection(long charUnique, Vector3 dir, bool isTouch)
    {
        // Throttled like move packets; a skipped call sends nothing at all.
        if (CheckSendPacketTime() == false)
        {
            return;
        }

        // PVP and PVP practice use their own direction packet; other non-single battles use the
        // general one; single battles send no direction.
        if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
        {
            // Packet objects come from a shared pool and go back to it right after sending.
            var pak = Core.Memory.ObjectPools.Acquire<BS_PVP_ATTACK_DIRECTION_REQ>();
            pak.Battleunique = User.Instance.BattleRoomUnique;
            pak.Unique = charUnique;
            pak.x = dir.x;
            pak.z = dir.z;
            pak.isTouch = isTouch;
            SendBattlePacket.GetInstance().SendObject(268435678, pak);
            Core.Memory.ObjectPools.Release(pak);
        }
        else if (User.Instance.IsBattleSingle() == false)
        {
            // 월드보스는 공격중 전/후 이동 가능으로 인하여 기존 Send 값 유지
            var pak = Core.Memory.ObjectPools.Acquire<BS_ATTACK_DIRECTION_REQ>();
            pak.Battleunique = User.Instance.BattleRoomUnique;
            pak.Unique = charUnique;
            pak.x = dir.x;
            pak.z = dir.z;
            pak.isTouch = isTouch;
            SendBattlePacket.GetInstance().SendObject(268435582, pak);
            Core.Memory.ObjectPools.Release(pak);
        }
    }

    // declare public

    public bool CheckSendPacketTime()
    {
        // Passes when the timer is not running or its CheckTime returns true, restarting the timer
        // each time it passes; calls in between return false.
        if (_cSendPacketTime.isPlay() == false || _cSendPacketTime.CheckTime() == true)
        {
            _cSendPacketTime.Play();
            return true;
        }
        return false;
    }

    public GameObject GetJoyStickObject()
    {
        if (_uiSpriteJoystick == null)
        {
            return null;
        }

        return _uiSpriteJoystick.gameObject;
    }

    ////////////////////////////////////////////////////////
    // stage
    private void UpdateMove(Vector3 dirMove, global::Stage.eSTAGELIST id)
    {
        // When the UI blocks touch, an active stick is turned into a stop instead of a move.
        if (UIFormManager.Instance.IsEnableUITouch() == false)
        {
            StopMove((global::Stage.eSTAGELIST)StageSystem.GetCurrentStageID());

            return;
        }

        if (DyUpdateMoveTypeFuns != null && DyUpdateMoveTypeFuns.ContainsKey(id))
        {
            UpdateMoveTypeDelegate upDel = DyUpdateMoveTypeFuns[id];
            upDel(dirMove);
        }
    }

    private void Lobby_UpdateMove(Vector3 dirMove)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
        if (actor == null)
        {
            return;
        }

        if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_LOBBY_MOVE) == false)
        {
            return;
        }

        UILobbyMap uILobbyMap = UIFormManager.Instance.GetUIForm<UILobbyMap>("Lobby_LobbyMap", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if ((uILobbyMap != null) && uILobbyMap.gameObject.activeInHierarchy)
        {
            return;
        }

        // The lobby compares the new direction with the previous control direction, not with the
        // actor's facing.
        Vector3 v3DirControl = _v3DirControl;
        Vector3 v3Dir = GroupCenter.Instance.GetDirectionFromCamAngle(dirMove);

        if (v3Dir == Vector3.zero)
        {
            return;
        }

        // 뒤로 이동하는 것 방지
        bool bMove = true;

        float fDot = Vector3.Dot(v3DirControl, v3Dir);

        // The lobby character turns to face the stick direction before the move decision, even
        // when no new move is issued.
        actor.transform.forward = v3Dir;

        // For unit vectors a dot of 1 or more means the same direction as last time; then if the
        // path end is over 2 units away (squared distance 4) the move in progress is left alone
        // instead of reissued.
        if (fDot >= 1f)
        {
            if (actor.navGridAgent == null)
            {
                return;
            }
            Vector3 v3End = actor.navGridAgent.GridAgent.EndPnt;
            Vector3 v3Pos = actor.Position;

            v3End.y = 0f;
            v3Pos.y = 0f;

            float fDist = (v3End - v3Pos).sqrMagnitude;

            if (fDist > 4f)
            {
                bMove = false;
            }    
        }

        if (bMove == true)
        {
            _v3DirControl = v3Dir;

            v3Dir *= 5f;
            // Target is 5 units ahead: from (0,0,0) with direction (1,0,0) it is (5,0,0).
            _v3Destination = actor.Position + v3Dir;
            actor.m_bReserve = false;

            if (actor.MonoSPU_LOBBY != null)
            {
                actor.MonoSPU_LOBBY.ReservationEnterBuilding = false;
                // Marks the move as joystick-driven so Lobby_StopMove knows to stop it.
                _isLobbyJoyStickMove = true;
                actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuMoveTo, _v3Destination, false);
            }
        }
    }

    private void Battle_UpdateMove(Vector3 dirMove)
    {
        Vector3 v3Dir = GroupCenter.Instance.GetDirectionFromCamAngle(dirMove);
        if (v3Dir == Vector3.zero)
        {
            return;
        }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        if (actor.PlayData.isDie() == true)
        {
            return;
        }

        if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) == false)
        {
            return;
        }

        Vector3 v3DirActor = actor.transform.forward;

        // The control direction updates even if the actor ends up not moving, so
        // GetDirectionByJoyStick follows the stick.
        _v3DirControl = v3Dir;

        // 뒤로 이동하는 것 방지
        bool bMove = true;

        float fDot = Vector3.Dot(v3DirActor, v3Dir);
        if (fDot >= 1f)
        {
            if (actor.navGridAgent == null)
            {
                return;
            }

            Vector3 v3End = actor.navGridAgent.GridAgent.EndPnt;
            Vector3 v3Pos = actor.Position;

            v3End.y = 0f;
            v3Pos.y = 0f;

            float fDist = (v3End - v3Pos).sqrMagnitude;

            // An actor in STAY is always re-sent a move, even when already facing the stick
            // direction.
            if (fDist > 4f && actor.MonoSPU.StateID != MonoSPU.eStateID.STAY)
            {
                bMove = false;
            }
        }

        // 회전은 항상
        if (IsPossibleRotateState(actor) == true)
        {
            actor.transform.forward = v3Dir;
        }
        
        if (IsPossibleMoveState(actor) == false)
        {
            _v3Destination = actor.Position;
        }
        else
        {
            // 공격 버튼 누르고 있으면 이동 불가
            UIBattle_Main battle_main = ActorManager.Instance.GetUIBattle_Main;
            if (battle_main != null && battle_main.IsPress_BtnAttack == true)
            {
                _v3Destination = actor.Position;
            }
            else if (bMove == true)
            {
                // Target is 5 units ahead. The throttle decides only whether GroupCenter also
                // sends a packet; the local move is issued each call.
                _v3Destination = actor.Position + (v3Dir * 5f);
                actor.m_bReserve = false;
                bool isSendPacket = CheckSendPacketTime();
                GroupCenter.Instance.SendToMove(actor.CharUnique, _v3Destination, isSendPacket);
                // A successful move returns here, so the direction packet below goes out only when
                // the actor could not or did not need to move.
                return;
            }
        }

        // Sent with isTouch true while the stick is held; Battle_StopMove sends the final one with
        // false.
        _SendHeroDirection(actor.CharUnique, v3Dir, true);;
    }

    private void Single_UpdateMove(Vector3 dirMove)
    {
        if (UIBattle.Instance.IsBattleFinish == true)
        {
            return;
        }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        if (actor.PlayData.isDie() == true)
        {
            return;
        }

        // UI battle main check
        UIBattle_Main battle_main = ActorManager.Instance.GetUIBattle_Main;
        if (battle_main == null)
        {
            return;
        }

        if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) == false)
        {
            return;
        }

        Vector3 v3DirActor = actor.transform.forward;
        Vector3 v3Dir = GroupCenter.Instance.GetDirectionFromCamAngle(dirMove);
        if (v3Dir == Vector3.zero)
        {
            return;
        }

        _v3DirControl = v3Dir;

        // 뒤로 이동하는 것 방지
        bool bMove = true;

        float fDot = Vector3.Dot(v3DirActor, v3Dir);
        if (fDot >= 1f)
        {
            if (actor.navGridAgent == null)
            {
                return;
            }

            Vector3 v3End = actor.navGridAgent.GridAgent.EndPnt;
            Vector3 v3Pos = actor.Position;

            v3End.y = 0f;
            v3Pos.y = 0f;

            float fDist = (v3End - v3Pos).sqrMagnitude;

            // Same skip as the other handlers, with STAY exempt; here the threshold is again a
            // squared distance of 4.
            if (fDist > 4f && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.STAY)
            {
                bMove = false;
            }
        }

        // 회전은 항상
        if (IsPossibleRotateState(actor) == true)
        {
            actor.transform.forward = v3Dir;
        }

        // Holding attack or being in a blocked state keeps the actor where it is; it may still
        // turn above.
        if (battle_main.IsPress_BtnAttack == true || IsPossibleMoveState(actor) == false)
        {
            // 공격 버튼 누르고 있으면 이동 불가
            _v3Destination = actor.Position;
            bMove = false;
        }

        if (bMove == true && actor.MonoSpuSingle != null)
        {
            // SKILL, DASH, USERSKILL and PROBLEM keep their current action even when a move was
            // allowed.
            if(actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL)
            {
                return;
            }
            else if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH)
            {
                return;
            }
            else if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.USERSKILL)
            {
                return;
            }
            else if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
            {
                return;
            }
            // Single battles use a 2-unit step ahead rather than the 5 units used in the lobby and
            // networked battles.
            v3Dir *= 2f;
            _v3Destination = actor.Position + v3Dir;
            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuMoveTo, _v3Destination);
            // camera
            CameraBattle.Instance.JoyStickDir = dirMove;
        }
    }

    private void StopMove(global::Stage.eSTAGELIST id)
    {
        if (DyStopMoveTypeFuns != null && DyStopMoveTypeFuns.ContainsKey(id))
        {
            StopMoveTypeDelegate stopMove = DyStopMoveTypeFuns[id];
            stopMove();
        }
    }

    private void Lobby_StopMove()
    {
        // Stopping the timer first lets the next move or direction packet through the throttle at
        // once.
        _cSendPacketTime.Stop();

        // Only stops movement that this joystick started, so lobby moves from other sources are
        // not cancelled.
        if (_isLobbyJoyStickMove == false)
        {
            return;
        }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
        if (actor == null)
        {
            return;
        }

        _v3Destination = actor.Position;
        _v3DirControl = actor.transform.forward;
        actor.m_bReserve = false;
        actor.transform.LookAt(_v3Destination, Vector3.up);

        if (actor.MonoSPU_LOBBY != null)
        {
            actor.MonoSPU_LOBBY.ReservationEnterBuilding = false;
            actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuStay);
        }
        else
        {
            Debug.LogError("Lobby_StopMove actor == null : " + actor.name + " : " + User.Instance.LobbyCharacterUnique);
        }

        _isLobbyJoyStickMove = false;
    }

    private void Battle_StopMove()
    {
        _cSendPacketTime.Stop();

        // After a finished match there is nothing to stop and no packets are sent.
        if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
        {
            if (UIBattlePVP.Instance != null && UIBattlePVP.Instance.IsFinish == true)
            {
                return;
            }
        }
        else
        {
            if (UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish == true)
            {
                return;
            }
        }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        if (actor.PlayData.isDie() == true)
        {
            return;
        }

        if (IsPossibleMoveState(actor) == true)
        {
            // UI battle main check
            UIBattle_Main battle_main = ActorManager.Instance.GetUIBattle_Main;
            // Movement is halted by moving to the current position with the packet forced; if
            // attack is held the current action is left running.
            if (battle_main != null && battle_main.IsPress_BtnAttack == false)
            {
                _v3Destination = actor.Position;
                _v3DirControl = actor.transform.forward;
                GroupCenter.Instance.SendToMove(actor.CharUnique, _v3Destination, true);
            }
        }

        // Always reports the final facing with isTouch false; the timer was stopped above, so this
        // send passes the throttle.
        _SendHeroDirection(actor.CharUnique, actor.transform.forward, false);
    }

    private void Single_StopMove()
    {
        _cSendPacketTime.Stop();

        if (UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish == true)
        {
            return;
        }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        if (actor.PlayData.isDie() == true)
        {
            return;
        }

        _v3Destination = actor.Position;
        _v3DirControl = actor.transform.forward;
        actor.m_bReserve = false;
        // The destination was just set to the actor's own position, so this keeps the actor where
        // it stands.
        actor.transform.LookAt(_v3Destination, Vector3.up);

        if (IsPossibleMoveState(actor) == true)
        {
            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
            // The navigation agent is stopped only on an active object, after the state machine is
            // set to stay.
            if(actor.gameObject.activeInHierarchy == true && actor.navGridAgent != null)
            {
                actor.navGridAgent.GridAgent.Stop();
            }
        }
    }

    private void OnDestroy()
    {
        // The effect was dropped from EffectManager's list on load, so it is deleted here.
        if (_FX_JoyStick != null)
        {
            _FX_JoyStick.Delete();
            _FX_JoyStick = null;
        }
    }
} // end of UIJoyStick
