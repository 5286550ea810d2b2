/*
 * Runs the boss-appearance cutscene of a battle as a component that destroys itself when done.
 * Start freezes the battle (input, UI touch, ally colliders, battle timer) and picks the boss.
 * Update waits until the boss has loaded, turns the allies toward it and schedules _StartAction,
 * which tweens the camera toward the boss while the fog darkens. The FOV tween's finish callback
 * opens the boss name banner, and the banner effect's animation event either plays the boss speech
 * lines on a 3-second timer or zooms back out. The zoom-out callback arms a 0.5-second delay,
 * after which _Finish restores battle state and destroys the component, and OnDestroy reopens the
 * UI and input; _cDelayTime serves both the speech timer and that final delay, with
 * _bBossMessaging choosing how Update reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using static MelreLix.TimesUtility;
using Core.NavMeshPlus;
using foundation;
using Teldetec.COMMON;

public class NormalBoss_AppearAction : MonoBehaviour
{
    /// <summary>
    /// Banner opened in _IntroduceBoss; _CreateCallBack and AnimationEvent check it for null before
    /// touching it.
    /// </summary>
    private UIRaid_BattleIntro _uiIntro;
    /// <summary>
    /// Camera FOV, position and Euler rotation captured before the zoom-in; _ZoomOut uses them as
    /// the return targets.
    /// </summary>
    private float _fOriFOV;
    private Vector3 _vOriPos;
    private Vector3 _vOriRot;

    private TweenFOV _tweenFOV;
    /// <summary>
    /// Target FOV of the zoom-in, set to 25 in _CameraControl and used as the starting FOV of the
    /// zoom-out.
    /// </summary>
    private float _fZoomVal;

    /// <summary>
    /// Fog end distance saved before the cutscene; Update moves RenderSettings toward
    /// _fDestLinearFogEnd, which is 30 on the way in and this saved value on the way out.
    /// </summary>
    private float _fOriLinearFogEnd;
    private float _fDestLinearFogEnd;

    /// <summary>
    /// Shared timer: 3 seconds per speech line while _bBossMessaging is true, then 0.5 seconds
    /// after the zoom-out before _Finish runs.
    /// </summary>
    CDelayTime _cDelayTime = new CDelayTime();
    /// <summary>
    /// Panels closed in _StartAction; OnDestroy calls Open on every entry, including the fade and
    /// intro panels that were skipped when closing.
    /// </summary>
    List<UIForm> _uiLists = new List<UIForm>();

    /// <summary>
    /// Helper object whose transform is pointed at the boss only to derive the target camera
    /// rotation; destroyed in _Finish.
    /// </summary>
    GameObject _goDestination;

    Actor _bossActor;

    /// <summary>
    /// Set once the intro has been scheduled, so Update starts it on a single frame only.
    /// </summary>
    bool _bStartIntro = false;

    /// <summary>
    /// Runs for _fTime while Update moves the fog toward the destination values.
    /// </summary>
    CDelayTime _cRenerSettingTime = new CDelayTime();
    Color _OriFogColor = Color.black;
    Color _DestFogColor = Color.black;

    /// <summary>
    /// Duration in seconds of every camera tween and of each fog transition.
    /// </summary>
    float _fTime = 1.5f;

    // 보스 스피치
    bool _bBossMessaging = false;
    int _BossMessage_Count = 0;
    /// <summary>
    /// Speech chunks filled by SplitString; starts with 4 slots and grows one slot at a time for
    /// longer text.
    /// </summary>
    string[] _BossMessage = new string[4];
    /// <summary>
    /// Makes AnimationEvent act only on its first call.
    /// </summary>
    bool _bCheckEnd = false;
    private SFXEffect _bossNameEffect;
    /// <summary>
    /// Runs before the boss may be loaded: it pauses input and the battle, looks for a living enemy
    /// whose kind equals Boss, and prepares speech text keyed by the current map ID and floor.
    /// </summary>
    void Start()
    {
        // Engage zoom is switched off here and back on in _Finish, in both places only outside the
        // long view.
        if (CameraBattle.Instance.CameraViewType != CameraBattle.CameraView.LongView)
        {
            CameraBattle.Instance.SetUseEngageZoom(false);
        }

        // 채팅창이 활성화 상태이면
        NrChattingManager chatMng = foundation.NrTSingleton<NrChattingManager>.Instance;
        if (chatMng.IsShowChattiBox())
        {
            UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            UIFormManager.Instance.RemoveAllTitleData();

            ShaderUtility.EnabledBlur(false);
        }

        List<Actor> enemyList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        if (enemyList != null)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                Actor actor = enemyList[i];
                if (actor == null)
                    continue;

                if (actor.PlayData.isDie())
                    continue;


                if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Boss)
                {
                    _bossActor = actor;
                    break;
                }
            }
        }

        _bBossMessaging = false;
        // With no speech row, _bBossMessaging stays false and AnimationEvent goes straight to
        // _ZoomOut.
        NrTableBoss_Speech bossSpeech = foundation.NrTSingleton<TableBoss_Speech>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);
        if (bossSpeech != null)
        {
            string msgBoss = foundation.NrTSingleton<TableText>.Instance.GetText(bossSpeech.TextGroup, bossSpeech.TextIdx);

            SplitString(msgBoss);

            _BossMessage_Count = 0;
            _bBossMessaging = true;
        }

        _goDestination = new GameObject();

        // 터치 일단 막고.
        InputTouch.Instance.SetEnable(false);
        UIFormManager.Instance.EnableUITouch(false);

        // Maze and single knockout-leader rooms skip this first facing; all rooms still face the
        // boss once Update starts the intro.
        if(User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_MAZE && User.Instance.eRoomType != eBattleRoomType.ePVPSingleKnockOutLeader)
        {
            NrTableBattle_Map_Area MapScaleData = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
            _LookAtMyAlly(MapScaleData.Camera_View);
        }

        GroupCenter.Instance.ClearGroup();
        _bStartIntro = false;

        _bCheckEnd = false;

        List<Actor> AllyNameActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < AllyNameActor.Count; i++)
        {
            Actor actor = AllyNameActor[i];
            // Only living, fighting allies are set to stay, but the collider below is disabled for
            // every entry, and _Finish re-enables it for every entry.
            if (IsValidActor(actor))
            {
                actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);                
            }

            CapsuleCollider cc = actor.GetComponent<CapsuleCollider>();
            if ( cc )
            {
                cc.enabled = false;
            }
        }

        if (Battle.Instance != null)
        {
            Battle.Instance.StopTimer = true;
        }

        // 배틀 메인 UI 닫기.
        UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
    }

    /// <summary>
    /// True only for a non-null actor that is alive and flagged as fighting.
    /// </summary>
    bool IsValidActor(Actor actor)
    {
        if (actor == null)
            return false;

        if (actor.PlayData.isDie())
            return false;

        if (actor.PlayData.IsFighting == false)
            return false;

        return true;
    }

    /// <summary>
    /// Plays the provocation effect for 4 seconds on each valid ally; called once, when the intro
    /// starts.
    /// </summary>
    void _ShowFxCognition()
    {
        List<Actor> AllyCognitionActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < AllyCognitionActor.Count; i++)
        {
            Actor actor = AllyCognitionActor[i];

            if (IsValidActor(actor) == false)
                continue;

            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(actor.gameObject, 4.0f, "FX_DEBUFF_PROVOCATION");
            EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
        }
    }
    /// <summary>
    /// Turns each valid ally toward lookPos with world up; outside single battles it also sets the
    /// MonoSPU stay state, while Start sets MonoSpuSingle instead.
    /// </summary>
    void _LookAtMyAlly(Vector3 lookPos)
    {
        // 내 Actor들이 지정 위치를 바라보게 함
        List<Actor> AllyCognitionActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < AllyCognitionActor.Count; i++)
        {
            Actor actor = AllyCognitionActor[i];

            if (IsValidActor(actor) == false)
                continue;

            actor.gameObject.transform.LookAt(lookPos ,Vector3.up);

            if(false == Teldetec.COMMON.COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
                actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
        }
    }
    /// <summary>
    /// Invoked one second after the intro begins; it returns without acting if the boss is missing
    /// or not loaded, and nothing in this class schedules it again.
    /// </summary>
    void _StartAction()
    {
        if (_bossActor == null)
            return;

        if (_bossActor.FinishLoad == false)
            return;

        //-------------------------------------
        // 모든 UI 껏다가 나중에 킴.
        // 배틀 타이틀 UI는 껏다켯다하면 이상해서 제외.
        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);
        for (int i = _uiLists.Count, j = 0; j < i; j++)
        {
            if (_uiLists[j].GetType().Equals(typeof(UIFadeIO))) continue;
            if (_uiLists[j].GetType().Equals(typeof(UIRaid_BattleIntro))) continue;
            _uiLists[j].Close();
        }

        // 채팅용 UI 끄기.
        foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        //-------------------------------------
        //카메라 화면 드래그 멈춤
        _fOriFOV = CameraBattle.Instance.GetFov();

        // Snaps to the focused character, then turns off auto camera movement so the tweens below
        // control the camera; OnDestroy turns it back on only if that character is alive.
        CameraBattle.Instance.SingleAutoCameraMove(User.Instance.FocusUnique);
        CameraBattle.Instance.SetAutoCameraMoveUse(false);

        //카메라 흔들림 멈춤
        CameraBattle.Instance.GetCameraShake.StopShaking();

        //카메라 제어
        _CameraControl();
    }
    /// <summary>
    /// Places the camera 18 units from the boss's raised centre and 6.5 units above it, on the
    /// horizontal side facing the map's Entry_1 point. It then starts 1.5-second position, rotation
    /// and FOV tweens plus the fog fade; when the FOV tween finishes it calls _IntroduceBoss.
    /// </summary>
    void _CameraControl()
    {

        //카메라 보스와 적1 방향의 위치에 놓기
        NrTableBattle_Map_Area MapScaleData = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

        Vector3 enemy1Pos = NavGridMain.GetWorldPosition(MapScaleData.Entry_1);
        Vector3 bossPos = _bossActor.Position;

        if (_bossActor.Root3DGameObject != null)
        {
            CapsuleCollider bossColider = _bossActor.GetCapsuleCollider();
            // The aim point is raised by half the collider height times the Y scale, e.g. scale
            // 1.2 and height 4 give +2.4; without a collider it is raised by the Y scale alone.
            float fBossHeight = _bossActor.transform.localScale.y;
            if (bossColider != null)
                fBossHeight = fBossHeight * bossColider.height * 0.5f;
            bossPos.y += fBossHeight;
        }
        else
        {
            Debug.LogError("NormalBoss_AppearAction - _bossActor.Root3DGameObject == null");
        }

        float fFar = 18.0f;                                                         //보스와 카메라 거리
        float fHeight = 6.5f;                                                       //보스 기준으로 카메라가 올라간 높이

        // With 18 and 6.5 this is sqrt(324 - 42.25) ≈ 16.79, so this horizontal offset plus the
        // 6.5 rise puts the camera exactly 18 from the boss.
        float fBaseFar = Mathf.Sqrt(Mathf.Pow(fFar, 2) - Mathf.Pow(fHeight, 2));    //보스와 카메라를 지나는 선분과 바닥 사이의 거리
                
        Vector3 vDir = enemy1Pos - bossPos;                                         //보스 -> Point 방향
        vDir.y = 0;                                                                 //높이값 삭제
        // If Entry_1 lies straight above or below the boss, the flattened vector is zero and
        // Normalize returns zero, so the camera ends 18 units straight above the boss, looking
        // down.
        vDir = Vector3.Normalize(vDir);                                             //방향

        enemy1Pos = bossPos + vDir * fBaseFar;                                      //카메라 Point 위치 조정
        enemy1Pos.y += fHeight;                                                     //높이 조정

        // Recomputing along the new direction lands on the same point within float error; the
        // normalized vDir is also reused for the facing below.
        vDir = enemy1Pos - bossPos;                                                 //보스 -> 카메라 Point 방향 재설정
        vDir = Vector3.Normalize(vDir);                                             //방향
        Vector3 cameraPos = bossPos + vDir * fFar;                                  //카메라 Point 위치 재설정
                        

        _goDestination.transform.position = cameraPos;


        //보스를 바라보게 한다.
        _goDestination.transform.forward = vDir * -1;

        // The helper's Euler angles, after its forward is set toward the boss, become the rotation
        // tween target.
        Vector3 vTargetRot = _goDestination.transform.rotation.eulerAngles;

        // 카메라에 튜닝 컴포넌트 붙임
        TweenPosition oTweenPC = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (oTweenPC == null)
        {
            oTweenPC = Camera.main.gameObject.AddComponent<TweenPosition>();
        }

        _vOriPos = Camera.main.transform.position;

        oTweenPC.from = _vOriPos;
        oTweenPC.to = cameraPos;
        oTweenPC.duration = _fTime;
        oTweenPC.ResetToBeginning();
        oTweenPC.PlayForward();

        TweenRotation oTweenRC = Camera.main.gameObject.GetComponent<TweenRotation>();
        if (oTweenRC == null)
        {
            oTweenRC = Camera.main.gameObject.AddComponent<TweenRotation>();
        }

        _vOriRot = Camera.main.transform.rotation.eulerAngles;

        oTweenRC.from = _vOriRot;
        // Y and Z above 180 are shifted into the negative range so the tween crosses the 0/360
        // seam, e.g. 350 to 10 becomes -10 to 10, a 20 degree turn instead of 340; X is left as
        // is.
        if (oTweenRC.from.y > 180.0f)
            oTweenRC.from.y -= 360.0f;
        if (oTweenRC.from.z > 180.0f)
            oTweenRC.from.z -= 360.0f;

        oTweenRC.to = vTargetRot;
        if (oTweenRC.to.y > 180.0f)
            oTweenRC.to.y -= 360.0f;
        if (oTweenRC.to.z > 180.0f)
            oTweenRC.to.z -= 360.0f;

        oTweenRC.duration = _fTime;
        oTweenRC.ResetToBeginning();
        oTweenRC.PlayForward();

        _tweenFOV = Camera.main.gameObject.GetComponent<TweenFOV>();
        if (_tweenFOV == null)
        {
            _tweenFOV = Camera.main.gameObject.AddComponent<TweenFOV>();
        }

        _tweenFOV.from = _fOriFOV;

        _fZoomVal = 25.0f;

        _tweenFOV.to = _fZoomVal;
        _tweenFOV.duration = _fTime;
        _tweenFOV.ResetToBeginning();
        _tweenFOV.PlayForward();

        // TweenFOV calls _IntroduceBoss by name on this GameObject when it finishes; OnDestroy
        // clears that name.
        _tweenFOV.eventReceiver = this.gameObject;
        _tweenFOV.callWhenFinished = "_IntroduceBoss";

        // 카메라 fog 조절
        _OriFogColor = RenderSettings.fogColor;
        _fOriLinearFogEnd = RenderSettings.fogEndDistance;

        // Fog goes to black with an end distance of 30 over _fTime, stepped in Update.
        _DestFogColor = Color.black;

        _fDestLinearFogEnd = 30.0f;

        _cRenerSettingTime.Set(_fTime);
        _cRenerSettingTime.Play();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "BOSS-NAME", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }
    /// <summary>
    /// Opens the intro banner and spawns the boss-name effect under its name parent, and
    /// _CreateCallBack continues once the effect exists. If the effect cannot be created the
    /// cutscene ends at once through _Finish; if the banner cannot open, the speech is dropped and
    /// the camera zooms out.
    /// </summary>
    void _IntroduceBoss()
    {
        // 멈춤 FX 두들겨 맞기 등으로 멈춰있는 경우 대비
        Time.timeScale = 1.0f;

        // Boss Intro 배너
        _uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_uiIntro != null)
        {
            GameObject goCandidates = _uiIntro.GetNameParent().gameObject;

            SFXEffect.BaseData sFXbaseData = EffectUtility.MakeEffectBaseData(goCandidates, "FX_UI_BOSSNAME");
            SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(sFXbaseData, _CreateCallBack);
            if(sfxEffect == null)
            {
                Debug.LogError("NormalBoss_AppearAction _IntroduceBoss sfxEffect is null");
                UIFormManager.Instance.CloseUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
                _Finish();

            } 
        }
        else
        {
            Debug.LogError("AppearAction Error!!!!");
            _bBossMessaging = false;
            _ZoomOut();
        }
    }
    /// <summary>
    /// Receives the boss-name effect, attaches it at the banner's name anchor on the UI layer,
    /// shows the boss name and plays the boss Attack1 animation for its Attack1 length. The
    /// effect's animation event drives AnimationEvent; an effect without that event component ends
    /// the cutscene immediately.
    /// </summary>
    void _CreateCallBack(SFXEffect sfxEffect)
    {
        _bossNameEffect = sfxEffect;

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;

        sfxEffect.gameObject.layer = (int)TsLayer.UI;

        // NewUI 상위 랜더큐 맞추기
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 2999 );
        
        if (_uiIntro != null)
        {
            string strBossName = _bossActor.PlayData.CharInfo.strName;

            _uiIntro.setDungeonBossName(true, strBossName);
        }

        EffectDirectAnimationEventFunction eventFunction = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
        if (eventFunction != null)
        {
            eventFunction.InitFunc(AnimationEventFunc);
        }
        else 
        {
            // Destroy inside _Finish takes effect at the end of the frame, so the boss animation
            // below still starts.
            _Finish();
        }

        if (_bossActor.PlayData.CharInfo._CharAniInfo != null)
        {
            if (Teldetec.COMMON.COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
                _bossActor.MonoSpuSingle.ChangeState(_bossActor.MonoSpuSingle.spuPlayAni, Char_Define.eCharAnimationType.Attack1, _bossActor.PlayData.CharInfo._CharAniInfo.AniTime("Attack1"));
            else
                _bossActor.MonoSPU.ChangeState(_bossActor.MonoSPU.spuPlayAni, Char_Define.eCharAnimationType.Attack1, _bossActor.PlayData.CharInfo._CharAniInfo.AniTime("Attack1"));
        }
    }

    void AnimationEventFunc( GameObject go )
    {
        AnimationEvent();
    }
    /// <summary>
    /// The _bCheckEnd guard ignores any repeated animation event after the first.
    /// </summary>
    void AnimationEvent()
    {
        if (_bCheckEnd)
            return;

        _bCheckEnd = true;

        if (_uiIntro != null)
        {
            _uiIntro.setDungeonBossName(false, string.Empty);
        }


        // 보스 메세지 있을때.
        if (_bBossMessaging) 
        {

            _BossMessaging();
        }
        else
        {
            _ZoomOut();
        }
    }

    /// <summary>
    /// Reverses the zoom-in: FOV from 25 back to the saved value, camera position and rotation
    /// toward the saved ones, and fog toward the saved colour and distance, each over _fTime. When
    /// the FOV tween finishes it calls _Delete.
    /// </summary>
    void _ZoomOut()
    {
        _tweenFOV.from = _fZoomVal;
        _tweenFOV.to = _fOriFOV;
        _tweenFOV.duration = _fTime;
        _tweenFOV.ResetToBeginning();
        _tweenFOV.PlayForward();

        _tweenFOV.eventReceiver = this.gameObject;
        _tweenFOV.callWhenFinished = "_Delete";

        TweenPosition oTweenPC = Camera.main.gameObject.GetComponent<TweenPosition>();
        oTweenPC.from = transform.position;
        oTweenPC.to = _vOriPos;
        oTweenPC.duration = _fTime;
        oTweenPC.ResetToBeginning();
        oTweenPC.PlayForward();

        TweenRotation oTweenRC = Camera.main.gameObject.GetComponent<TweenRotation>();
        oTweenRC.from = transform.rotation.eulerAngles;
        if (oTweenRC.from.y > 180.0f)
            oTweenRC.from.y -= 360.0f;
        if (oTweenRC.from.z > 180.0f)
            oTweenRC.from.z -= 360.0f; ;

        oTweenRC.to = _vOriRot;
        if (oTweenRC.to.y > 180.0f)
            oTweenRC.to.y -= 360.0f;
        if (oTweenRC.to.z > 180.0f)
            oTweenRC.to.z -= 360.0f;
        oTweenRC.duration = _fTime;
        oTweenRC.ResetToBeginning();
        oTweenRC.PlayForward();

        // 카메라 fog 원상 복귀.
        _DestFogColor = _OriFogColor;
        _fDestLinearFogEnd = _fOriLinearFogEnd;

        _cRenerSettingTime.Set(_fTime);
        _cRenerSettingTime.Play();

        Time.timeScale = 1.0f;

        CameraBattle.Instance.CameraMoveView = false;
    }

    /// <summary>
    /// Arms _cDelayTime for 0.5 seconds; Update's non-speech branch then restores the fog and calls
    /// _Finish. _bBossMessaging is already false by the time this runs, because every path into
    /// _ZoomOut clears it or never set it.
    /// </summary>
    void _Delete()
    {
        // 보스 버튼 이벤트는 몇프레임 지나고 삭제
        _cDelayTime.Set(0.5f);
        _cDelayTime.Play();
    }

    /// <summary>
    /// Finds the boss if Start did not, starts the intro once the boss has loaded, then on later
    /// frames either advances the speech lines or steps the fog and waits for the final delay.
    /// </summary>
    void Update()
    {

        if(_bossActor == null)
        {
            List<Actor> enemyList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
            if (enemyList == null)
            { return; }


            for (int i = 0; i < enemyList.Count; i++)
            {
                Actor actor = enemyList[i];
                if (actor == null)
                    continue;

                if (actor.PlayData.isDie())
                    continue;


                // Uses >= Boss here, unlike the equality test in Start, so any kind ordered after
                // Boss also qualifies.
                if (actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
                {
                    _bossActor = actor;
                    break;
                }
            }

            return;
        }

        if (_bossActor != null && _bStartIntro == false && _bossActor.FinishLoad)
        {
            _bStartIntro = true;

            // The 1-second Invoke runs on scaled time and lets the provocation effect show before
            // the camera moves.
            _LookAtMyAlly(_bossActor.Position);
            _ShowFxCognition();
            Invoke("_StartAction", 1.0f);

            return;
        }

        // 보스 메세지 관련
        if (_bBossMessaging)
        {
            if (_cDelayTime.CheckTime())
            {
                // 다음 문장 있나?
                if (_BossMessage_Count < _BossMessage.Length && !string.IsNullOrEmpty(_BossMessage[_BossMessage_Count]))
                {
                        _BossMessaging();
                }
                else 
                {
                    _cDelayTime.Stop();
                    _ZoomOut();
                    // Clearing the flag hands Update over to the fog and final-delay branch.
                    _bBossMessaging = false;
                }
            }
        }
        // 카메라 조작.
        else 
        {
            if (_cDelayTime.CheckTime())
            {
                _cDelayTime.Stop();

                RenderSettings.fogColor = _OriFogColor;
                RenderSettings.fogEndDistance = _fOriLinearFogEnd;
                _Finish();
            }
            else if (!_cRenerSettingTime.isPlay())
            {
                return;
            }

            if (_cRenerSettingTime.isPlay())
            {
                // Lerp clamps t to 1, so at 60 fps (deltaTime ≈ 0.0167, t ≈ 1.67) the fog reaches
                // its destination in one frame, and only above 100 fps is a step partial, e.g. t =
                // 0.5 at 200 fps. The fog is stepped only in this branch, so it does not move
                // while speech is active.
                RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, _DestFogColor, Time.deltaTime * 100.0f);
                RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, _fDestLinearFogEnd, Time.deltaTime * 100.0f);
                if (_cRenerSettingTime.CheckTime())
                {
                    _cRenerSettingTime.Stop();
                    RenderSettings.fogColor = _DestFogColor;
                    RenderSettings.fogEndDistance = _fDestLinearFogEnd;
                }
            }

        }
    }

    /// <summary>
    /// Restores the battle state that Start changed: engage zoom, ally colliders and the battle
    /// timer, and in a boss-kill maze it opens the play-count UI and starts the battle. It then
    /// destroys the name effect, the helper object and this component, and that last destroy
    /// triggers OnDestroy.
    /// </summary>
    void _Finish()
    {
        if (CameraBattle.Instance.CameraViewType != CameraBattle.CameraView.LongView)
        {
            CameraBattle.Instance.SetUseEngageZoom(true);
        }

        List<Actor> AllyNameActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < AllyNameActor.Count; i++)
        {
            Actor actor = AllyNameActor[i];
            
            CapsuleCollider cc = actor.GetComponent<CapsuleCollider>();
            if ( cc )
            {
                cc.enabled = true;
            }
        }

        if (Battle.Instance != null)
        {
            Battle.Instance.StopTimer = false;

            // 미로 전투 일 경우에만 tap to start 
            if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
            {
                if(Battle.Instance.MazeBattleInfo.eClearCondition == eCLEARCONDITION.BOSSKILL )
                {
                    UIPlayCount ui = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    ui.StartBattle();
                }
            }
        }

        if (_bossNameEffect != null)
        {
            Destroy(_bossNameEffect);
            _bossNameEffect = null;
        }


        if (_goDestination != null)
        {
            Destroy(_goDestination);
            _goDestination = null;
        }

        Destroy(this);        
    }

    void _BossMessaging()
    {
        UIForm ui = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");


        _bossActor.PlayData.uiTalkText.SetText(_BossMessage[_BossMessage_Count], Define.eChattingTabType.eSystem_Tab);

        _BossMessage_Count++;
        _cDelayTime.Set(3.0f);
        _cDelayTime.Play();
    }

    /// <summary>
    /// Undoes the rest of Start and _StartAction: reopens the saved panels, restores input, UI
    /// touch, camera auto-move and time scale, and reopens the battle main UI with the boss HP. It
    /// runs whenever this component is destroyed, including through _Finish.
    /// </summary>
    void OnDestroy()
    {
        User.Instance.EventScene = eBattleRoomEventScene.NONE;

        if (_uiLists != null)
        {
            for (int i = _uiLists.Count, j = 0; j < i; j++)
            {
                _uiLists[j].Open();
            }
        }

        // Prologue 일 경우 채팅 UI 초기화 요청
        if( User.Instance.eRoomType == eBattleRoomType.eNewPlayerHelper )
        {
            foundation.NrTSingleton<NrChattingManager>.Instance.InitChattingUI();
        }

        // 시나리오 전투나 제한시간 미로 전투일 경우 타이머 표시
        bool bShowTimer = false;

        if (User.Instance.IsBattletypeScenario())
        {
            bShowTimer = true;
        }
        
        if(User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
        {
            if( Battle.Instance.MazeBattleInfo.eClearCondition == eCLEARCONDITION.TIMEATTACK )
            {
                bShowTimer = true;
            }
        }

        if ( bShowTimer )
        {
            ActorManager.Instance.GetUIBattle_Main.ShowTimer(bShowTimer);
        }
        
        

        UIFadeIO ui = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
        if (ui != null && ui.gameObject.activeInHierarchy)
        {
            UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
        }

        // Keeps a running FOV tween from calling a method by name on this destroyed component.
        if ( _tweenFOV != null )
            _tweenFOV.callWhenFinished = string.Empty;

        // 터치 풀어주고.
        InputTouch.Instance.SetEnable(true);
        UIFormManager.Instance.EnableUITouch(true);

        GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);


        Actor FocusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if( FocusActor != null &&  FocusActor.PlayData.isDie() == false )
        {
            CameraBattle.Instance.SetAutoCameraMoveUse(true);
        }

        if (User.Instance.eRoomType == eBattleRoomType.eNewPlayerHelper || User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
        {
            Battle.Instance.SetEventScene(eBattleRoomEventScene.NONE);
        }

        Time.timeScale = 1.0f;       

        UIBattle_Main ui_main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if( ui_main != null )
        {
            ui_main.Show();
            ui_main.ShowBossHP();
        }
    }
    /// <summary>
    /// Breaks text into chunks holding at most 3 line breaks and a width of at most 142, where a
    /// code of 128 or more counts 2 and any other counts 1. For example, 71 Korean characters reach
    /// 142 and fit, and the 72nd makes 144 and closes the chunk; each chunk is trimmed before it is
    /// stored.
    /// </summary>
    void SplitString(string strValue)
    {
        for (int i = 0; i < 4; i++)
        {
            _BossMessage[i] = string.Empty;
        }
        _BossMessage_Count = 0;

        // \n 갯수
        int iSlash = 0;
        int iSave = 0;
        string strText = string.Empty;

        // Null or empty input leaves every slot empty.
        if (strValue != null && strValue != string.Empty)
        {
            int iChar = 0;
            int iCount = 0;

            char[] charValues = new char[strValue.Length];
            TKMarshal.StringChar(strValue, ref charValues);
            for (int i = 0; i < charValues.Length; i++)
            {
                iChar = System.Convert.ToInt32(charValues[i]);

                if (iChar < 0 || iChar >= 128)
                {
                    iCount += 2;
                }
                else
                {
                    iCount++;
                }

                // 줄바꿈 갯수 세기
                if (iChar == '\n')
                {
                    iSlash++;
                }

                // When a limit is crossed, the current character closes the chunk without being
                // added to it, e.g. the fourth '\n' itself is dropped.
                if (iSlash < 4 && iCount <= 142)
                {
                    // Appends from strValue by index, assuming charValues lines up with it
                    // position by position.
                    strText += strValue.Substring(i, 1);
                }
                else
                {
                    strText = strText.Trim();
                    
                    // Grows the array by one slot when the text needs more than 4 chunks.
                    if (iSave >= _BossMessage.Length)
                        System.Array.Resize(ref _BossMessage, iSave + 1);
                    _BossMessage[iSave] = strText;
                    iSave++;

                    strText = string.Empty;

                    iCount = 0;
                    iSlash = 0;
                }
            }

            // Stores the trailing text that never crossed a limit.
            if (strText.Length > 0)
            {
                strText = strText.Trim();
                
                if (iSave >= _BossMessage.Length)
                    System.Array.Resize(ref _BossMessage, iSave + 1);
                _BossMessage[iSave] = strText;
                iSave++;
            }
        }
    }
}
