/*
 * Plays a scripted world-boss intro camera sequence, then hands the battle back to normal play.
 * Start hides the active UI panels except the fade panel, remembers the camera pose and sets seven
 * fixed camera waypoints. Update waits until a world-boss enemy exists, then steps through the
 * state machine in _eStep, moving this object along the waypoints by a time fraction _fTime that
 * _ReSetTimer restarts for each leg. Partway through it shows a boss-name effect, plays a boss
 * attack animation and slows global time until that animation's length has passed. The last step
 * notifies the battle server, reopens the battle and saved panels and destroys the component, and
 * OnDestroy restores the remembered pose.
 */
using UnityEngine;
using Core.Memory;
using PROTOCOL.BATTLE;
using System.Collections.Generic;

class WorldBoss_MainAction : MonoBehaviour
{
    /// <summary>
    /// Waypoint positions, filled in Start. The legs run 1→2, 2→(3)→4, 4→(5)→6 and 6→7, where the
    /// middle point of a three-point leg only bends the path.
    /// </summary>
    private Vector3 _vCameraPos1;
    private Vector3 _vCameraPos2;
    private Vector3 _vCameraPos3;
    private Vector3 _vCameraPos4;
    private Vector3 _vCameraPos5;
    private Vector3 _vCameraPos6;
    private Vector3 _vCameraPos7;

    /// <summary>
    /// Euler angles in degrees, paired with the waypoint of the same number. They are interpolated
    /// per component, so a leg from y 351.2 to 347.8 turns through 3.4 degrees with no wraparound
    /// handling.
    /// </summary>
    private Vector3 _vCameraRot1;
    private Vector3 _vCameraRot2;
    private Vector3 _vCameraRot3;
    private Vector3 _vCameraRot4;
    private Vector3 _vCameraRot5;
    private Vector3 _vCameraRot6;
    private Vector3 _vCameraRot7;

    /// <summary>
    /// Pose read from the main camera in Start and written back onto this object in OnDestroy.
    /// </summary>
    private Vector3 _vPreCameraPos;
    private Quaternion _qPreCameraRot;

    /// <summary>
    /// Null until Update finds an enemy whose kind is WorldBoss; the whole sequence waits on it.
    /// </summary>
    private Actor _bossActor;

    // 시간 관련 변수
    private float   _fStartTime;
    private float   _fEndTime;
    /// <summary>
    /// Leg duration in seconds, set by _ReSetTimer; Update divides the elapsed time by it to get
    /// _fTime.
    /// </summary>
    private float _fTotalTime;

    private float   fDeltaTime;
    /// <summary>
    /// Fraction of the current leg completed, clamped to at most 1 so the movers end exactly on the
    /// leg's last waypoint.
    /// </summary>
    private float   _fTime;
    /// <summary>
    /// Counts out the boss attack animation's length from step FOUR; step SIX polls it to end the
    /// slow motion.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cAniTime = new MelreLix.TimesUtility.CDelayTime();

    private enum eSTEP
    {
        START = 0,
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
        EIGHT,
        NINE,
        TEN,
        END
    }

    private UIRaid_BattleIntro _uiIntro;
    /// <summary>
    /// Panels that were active when Start ran. Start closes all of them but the fade panel, and
    /// step END reopens every entry.
    /// </summary>
    private List<UIForm> _uiLists = new List<UIForm>();
    /// <summary>
    /// Guards AnimationEvent so the boss name is hidden only once.
    /// </summary>
    private bool _bCheckEnd;
    private eSTEP _eStep;

    /// <summary>
    /// Must run before Update drives the camera: it fills the waypoints, places this object on
    /// waypoint 1 and sets the first step. The loop bound is the list count taken once, and
    /// UIFadeIO panels are left open.
    /// </summary>
    void Start()
    {
        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);
        for (int i = _uiLists.Count, j = 0; j < i; j++)
        {
            if (_uiLists[j].GetType().Equals(typeof(UIFadeIO)))
                continue;

            _uiLists[j].Close();
        }

        GroupCenter.Instance.ClearGroup();
        CameraBattle.Instance.SetCameraZoomIn(false);

        _vPreCameraPos = Camera.main.transform.position;
        _qPreCameraRot = Camera.main.transform.rotation;

        _vCameraPos1 = new Vector3(236.0f, 119.8f, 146.9f);
        _vCameraRot1 = new Vector3(-15.2f, 351.2f, 0.0f);

        _vCameraPos2 = new Vector3(236.0f, 119.8f, 152.2f);
        _vCameraRot2 = new Vector3(-23.9f, 347.8f, 0.0f);

        // 몹 중앙 봄
        _vCameraPos3 = new Vector3(236.9f, 122.3f, 155.4f);
        _vCameraRot3 = new Vector3(-27.0f, 337.3f, 0.0f);

        // 몹 바라 봄
        _vCameraPos4 = new Vector3(236.9f, 127.7f, 157.9f);
        _vCameraRot4 = new Vector3(3.6f, 329.6f, 0.0f);

        // 센서리, 딜란, 파워, 로빈
        _vCameraPos5 = new Vector3(236.9f, 135.0f, 150.6f);
        _vCameraRot5 = new Vector3(33.2f, 335.6f, 0.0f);

        // 몹 바라 봄
        _vCameraPos6 = new Vector3(239.4f, 132.1f, 143.2f);
        _vCameraRot6 = new Vector3(24f, 339.5f, 0.0f);

        // 몹 파워 바라 봄
        _vCameraPos7 = new Vector3(236.9f, 127.2f, 155.0f);
        _vCameraRot7 = new Vector3(24.2f, 339.5f, 0.0f);

        CameraShake shake = Camera.main.gameObject.GetComponent<CameraShake>();
        shake.ShakeInit();

        // Starts the object at waypoint 1, so the first leg begins without a jump.
        this.gameObject.transform.position = _vCameraPos1;
        this.gameObject.transform.rotation = Quaternion.Euler(_vCameraRot1);

        _eStep = eSTEP.ONE;
        _bCheckEnd = false;

        // Fetched here and again in step FOUR; _CreateCallBack and AnimationEvent use this
        // reference.
        _uiIntro = UIFormManager.Instance.GetUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", "UI Root (2D)", TsLoadRequest.LoadType.None);
    }

    /// <summary>
    /// Before the boss is known, each frame only searches for it. Afterwards each frame computes
    /// _fTime and runs one step branch, where a leg returns early until its mover reports arrival.
    /// </summary>
    void Update()
    {
        if (_bossActor == null)
        {
            List<Actor> actorlist = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
            if (actorlist == null)
                return;

            // The loop does not stop at a match, so if several WorldBoss actors exist the last one
            // in the list is kept. Motion begins on the next frame.
            for (int i = 0; i < actorlist.Count; i++)
            {
                if (actorlist[i].PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.WorldBoss)
                    continue;

                _bossActor = actorlist[i];
                // Example: waypoints 1 and 2 differ only in z, by 5.3, so at speed 10 this leg
                // lasts 0.53 s.
                _ReSetTimer(_vCameraPos1, _vCameraPos2, 10);
            }
            return;
        }

        // _fTime is elapsed time divided by duration; for example, 0.265 s into a 0.53 s leg gives
        // 0.5.
        fDeltaTime = Time.time - _fStartTime;
        _fTime = fDeltaTime / _fTotalTime;
        if (_fTime > 1f) { _fTime = 1f; }
        if (_eStep == eSTEP.ONE)
        {
            if (_MoveCamera(_vCameraPos1, _vCameraPos2, _vCameraRot1, _vCameraRot2) == false)
                return;

            // Leg 2→4 bends toward waypoint 3. The distance from 2 to 4 is about 9.78, so at speed
            // 10 it takes about 0.98 s.
            _ReSetTimer(_vCameraPos2, _vCameraPos4, 10);
            _eStep = eSTEP.TWO;
        }
        else if (_eStep == eSTEP.TWO)
        {
            if (_MoveCamera(_vCameraPos2, _vCameraPos3, _vCameraPos4, _vCameraRot2, _vCameraRot3, _vCameraRot4) == false)
                return;

            // Timer for leg 4→6, which bends toward waypoint 5.
            _ReSetTimer(_vCameraPos4, _vCameraPos6, 10);
            _eStep = eSTEP.THREE;
        }
        else if (_eStep == eSTEP.THREE)
        {
            if (_MoveCamera(_vCameraPos4, _vCameraPos5, _vCameraPos6, _vCameraRot4, _vCameraRot5, _vCameraRot6) == false)
                return;

            // No timer reset here, because step FOUR runs on the next frame and starts its own
            // leg.
            _eStep = eSTEP.FOUR;
        }
        else if (_eStep == eSTEP.FOUR)
        {
            // The boss-name effect is created only when the intro panel exists; its callbacks show
            // the name and later hide it.
            _uiIntro = UIFormManager.Instance.GetUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (_uiIntro != null)
            {
                GameObject pkNameParent = _uiIntro.GetNameParent().gameObject;
                SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(pkNameParent, "FX_UI_BOSSNAME");
                EffectManager.Instance.CreateEffect(data, _CreateCallBack, AnimationEvent);
            }

            // fTime is the length of the boss's breath_mid_attack1 animation. The timer is set
            // with it even when MonoSPU is null and the animation is not started.
            float fTime = _bossActor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.breath_mid_attack1));
            if (_bossActor.MonoSPU != null)
                _bossActor.MonoSPU.ChangeState(_bossActor.MonoSPU.spuPlayAni, Char_Define.eCharAnimationType.breath_mid_attack1, fTime);

            _cAniTime.Set(fTime);
            _cAniTime.Play();

            // Speed 100 keeps leg 6→7 short: the distance is about 13.02, so it lasts about 0.13
            // s.
            _ReSetTimer(_vCameraPos6, _vCameraPos7, 100);
            _eStep = eSTEP.FIVE;
        }
        else if (_eStep == eSTEP.FIVE)
        {
            if (_MoveCamera(_vCameraPos6, _vCameraPos7, _vCameraRot6, _vCameraRot7) == false)
                return;

            // Slows the whole game to a tenth of normal speed. timeScale is global, so step SIX
            // must restore it to 1.
            Time.timeScale = 0.1f;
            _eStep = eSTEP.SIX;
        }
        else if (_eStep == eSTEP.SIX)
        {
            // Stays in this step until _cAniTime reports that the animation length set in FOUR has
            // passed.
            if (_cAniTime.CheckTime())
            {
                Time.timeScale = 1.0f;
                _eStep = eSTEP.END;
            }
        }        
        else if (_eStep == eSTEP.END)
        {
            // Tells the battle server that this user's event scene is NONE. The packet comes from
            // an object pool and is returned to it after sending.
            BS_BATTLE_ROOM_USER_EVENTSCENE_REQ pkSendPacket = Core.Memory.ObjectPools.Acquire<BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();
            pkSendPacket.BattleRoomUnique = User.Instance.BattleRoomUnique;
            pkSendPacket.byEventScene = (int)Teldetec.COMMON.eBattleRoomEventScene.NONE;
            PROTOCOL.SendBattlePacket.GetInstance().SendObject(PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ, pkSendPacket);

            Core.Memory.ObjectPools.Release(pkSendPacket);
            User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;


            // Hands camera control back to the automatic battle camera.
            CameraBattle.Instance.SetAutoCameraMoveUse(true);

            _eStep = eSTEP.END;
            // Regroups around the user's focused unit with a down, up and end touch sequence on
            // it.
            GroupCenter.Instance.ClearGroup();
            GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
            GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
            GroupCenter.Instance.TouchEnd();

            MelreLix.ScreenUtility.FadeIn(1.0f);

            UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None);
            UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None);
            UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None);
            UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None);
            UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None);

            // The boss HP display is created only at the end of the intro, after the battle panels
            // are opened.
            _bossActor.PlayData.CreateBossHP();

            // Reopens every panel saved in Start, including any UIFadeIO entries that were never
            // closed.
            for (int i = _uiLists.Count, j = 0; j < i; j++)
            {
                _uiLists[j].Open();
            }

            // Closes the fade panel if it is still showing.
            UIFadeIO pkUI = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
            if (pkUI != null && pkUI.gameObject.activeInHierarchy) UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");

            // Removes only this component, not its GameObject; this triggers OnDestroy.
            Destroy(this);
        }
    }

    /// <summary>
    /// Puts the object back at the camera pose saved in Start and resets the camera shake, as Start
    /// did.
    /// </summary>
    void OnDestroy()
    {
        this.gameObject.transform.position = _vPreCameraPos;
        this.gameObject.transform.rotation = _qPreCameraRot;

        CameraShake shake = Camera.main.gameObject.GetComponent<CameraShake>();
        shake.ShakeInit();
    }

    /// <summary>
    /// Restarts the leg clock. The duration is the straight-line distance between the two points
    /// divided by speed, so a longer leg or a lower speed takes longer. Only positions are
    /// measured; rotations ride on the same fraction.
    /// </summary>
    private void _ReSetTimer(Vector3 pos1, Vector3 pos2, int speed)
    {
        _fStartTime = Time.time;
        _fEndTime = _fStartTime + (Vector3.Distance(pos1, pos2) / speed);
        _fTotalTime = _fEndTime - _fStartTime;
    }

    /// <summary>
    /// Two-point leg: position and each Euler component are interpolated linearly by _fTime. It
    /// returns true once within 0.1 units of pos2 (squared distance 0.01). Because _fTime clamps at
    /// 1, this happens at the latest when the leg's time is up.
    /// </summary>
    private bool _MoveCamera(Vector3 pos1, Vector3 pos2, Vector3 rot1, Vector3 rot2)
    {
        // 이동
        this.gameObject.transform.position = Vector3.Lerp(pos1, pos2, _fTime);

        // 회전
        Vector3 vlerp = Vector3.Lerp(rot1, rot2, _fTime);
        this.gameObject.transform.rotation = Quaternion.Euler(vlerp.x, vlerp.y, vlerp.z);

        if ((this.gameObject.transform.position - pos2).sqrMagnitude > 0.01f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Three-point leg along the curve from _Vec3CatmullRom. Arrival is checked against pos3, which
    /// is where that curve ends.
    /// </summary>
    private bool _MoveCamera(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 rot1, Vector3 rot2, Vector3 rot3)
    {
        // 이동
        this.gameObject.transform.position = _Vec3CatmullRom(pos1, pos2, pos3, _fTime);

        // 회전
        this.gameObject.transform.rotation = Quaternion.Euler(_Vec3CatmullRom(rot1, rot2, rot3, _fTime));

        if ((this.gameObject.transform.position - pos3).sqrMagnitude > 0.01f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Four-point leg: the curve from _Vec4CatmullRom runs from pos2 to pos3, so arrival is checked
    /// against pos3, while pos1 and pos4 only shape its direction.
    /// </summary>
    private bool _MoveCamera(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4, Vector3 rot1, Vector3 rot2, Vector3 rot3, Vector3 rot4)
    {
        // 이동
        this.gameObject.transform.position = _Vec4CatmullRom(pos1, pos2, pos3, pos4, _fTime);

        // 회전
        this.gameObject.transform.rotation = Quaternion.Euler(_Vec4CatmullRom(rot1, rot2, rot3, rot4, _fTime));

        if ((this.gameObject.transform.position - pos3).sqrMagnitude > 0.01f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Weights the points by (1-t)², 2t(1-t) and t². The result therefore starts at vP1, ends at
    /// vP3 and is pulled toward vP2 without generally passing through it; at t = 0.5 the weights
    /// are 0.25, 0.5 and 0.25.
    /// </summary>
    private Vector3 _Vec3CatmullRom(Vector3 vP1, Vector3 vP2, Vector3 vP3, float fTime)
    {
        if (fTime >= 1.0f) { fTime = 1.0f; }
        float t2 = fTime * fTime;
        float t3 = 1.0f - fTime;
        float t4 = t3 * t3;

        Vector3 vPos;
        vPos.x = vP1.x * t4 + 2 * vP2.x * t3 * fTime + vP3.x * t2;
        vPos.y = vP1.y * t4 + 2 * vP2.y * t3 * fTime + vP3.y * t2;
        vPos.z = vP1.z * t4 + 2 * vP2.z * t3 * fTime + vP3.z * t2;

        return vPos;
    }

    /// <summary>
    /// Segment between vP2 and vP3: at t = 0 the weights are 0, 2, 0, 0 and at t = 1 they are 0, 0,
    /// 2, 0. The final factor of 0.5 brings each endpoint weight to 1.
    /// </summary>
    private Vector3 _Vec4CatmullRom(Vector3 vP1, Vector3 vP2, Vector3 vP3, Vector3 vP4, float fTime)
    {
        if (fTime >= 1.0f) { fTime = 1.0f; }
        float sq = fTime * fTime;
        float cb = fTime * sq;


        float f1 = -cb + (2.0f * sq) - fTime;
        float f2 = (3.0f * cb) - (5.0f * sq) + 2.0f;
        float f3 = (-3.0f * cb) + (4.0f * sq) + fTime;
        float f4 = cb - sq;

        Vector3 vPos;
        vPos.x = (f1 * vP1.x + f2 * vP2.x + f3 * vP3.x + f4 * vP4.x) * 0.5f;
        vPos.y = (f1 * vP1.y + f2 * vP2.y + f3 * vP3.y + f4 * vP4.y) * 0.5f;
        vPos.z = (f1 * vP1.z + f2 * vP2.z + f3 * vP3.z + f4 * vP4.z) * 0.5f;

        return vPos;
    }

    /// <summary>
    /// Runs when the boss-name effect is created. It attaches the effect under the intro panel's
    /// name anchor given as the effect parent, resets its local transform, moves it to the UI layer
    /// and sets render queue 2999, just below 3000.
    /// </summary>
    private void _CreateCallBack(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.gameObject.layer = (int)TsLayer.UI;
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3000 - 1);

        // Shows the boss name, taking its text from the text table.
        _uiIntro.setDungeonBossName(true, foundation.NrTSingleton<TableText>.Instance.GetText("interface", "1200"));

        // Hooks the effect's animation-event component, if it has one, to AnimationEventFunc.
        EffectDirectAnimationEventFunction function = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
        if (function != null)
        {
            function.InitFunc(AnimationEventFunc);
        }
    }

    private void AnimationEventFunc(GameObject go)
    {
    }

    /// <summary>
    /// Passed to CreateEffect in step FOUR. It hides the boss name the first time it runs and
    /// ignores later calls.
    /// </summary>
    private void AnimationEvent()
    {
        if (_bCheckEnd)
            return;

        _bCheckEnd = true;
        _uiIntro.setDungeonBossName(false, "");
    }

}
