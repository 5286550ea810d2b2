/*
 * Plays the world boss appearance sequence. It hides most open panels, waits until an enemy of the
 * world boss kind has finished loading, runs the appear cut scene, then eases the camera back to
 * the player's unit and restores the battle UI. Start records the camera's forward vector,
 * rotation and far clip plane so later steps can return to them. Update starts the cut scene once;
 * the cut scene then calls _onUpdate with its elapsed time and _onLastStep when it ends.
 * _onLastStep tweens the camera for two seconds, the rotation tween's finish message runs
 * _onFinish, and _onFinish reopens the UI and destroys this component.
 */
using System.Collections.Generic;

using UnityEngine;

using MelreLix;

public class WorldBoss_AppearAction : MonoBehaviour
{
    /// <summary>
    /// Intro panel opened at cut scene step 2; _CreateCallBack and AnimationEvent set and clear the
    /// boss name on it.
    /// </summary>
    private UIRaid_BattleIntro _uiIntro;

    /// <summary>
    /// Index into _fProcessTime of the next cut scene step to fire; reset to 0 when the cut scene
    /// starts.
    /// </summary>
    private int _iProcessIndex;

    /// <summary>
    /// Panels active when Start ran; most are closed there and reopened by _onFinish.
    /// </summary>
    private List<UIForm> _uiLists = new List<UIForm>();

    /// <summary>
    /// Enemy of the world boss kind that Update waits on; null until it is found.
    /// </summary>
    private Actor _Boss;

    /// <summary>
    /// Set once the cut scene has started, after which Update only advances the camera shake.
    /// </summary>
    private bool _CheckForStart;

    /// <summary>
    /// Far clip plane from before Start widened it to 500; OnDestroy puts it back.
    /// </summary>
    private float _fCameraOriFar;

    /// <summary>
    /// Times each shake; _onUpdate stops the camera shake when this reports expiry.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _timeShake = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Guards AnimationEvent so the boss name is cleared only once.
    /// </summary>
    private bool _bCheckEnd;

    /// <summary>
    /// Fog is switched to production mode for the cut scene and back to stage mode in _onFinish;
    /// may be null.
    /// </summary>
    private StgFogControll _mFogController;

    /// <summary>
    /// Cut scene times in seconds for steps 0 to 3. They must ascend, because only the step at
    /// _iProcessIndex is checked.
    /// </summary>
    private float[] _fProcessTime = new float[] { 1.7f, 3.2f, 4.0f, 6.9f };

    /// <summary>
    /// Camera forward captured in Start; _onLastStep places the camera along it from the focused
    /// unit.
    /// </summary>
    private Vector3 _vecForward = Vector3.zero;

    /// <summary>
    /// Camera Euler rotation captured in Start; it is the target of the closing rotation tween.
    /// </summary>
    private Vector3 _vecOriRot = Vector3.zero;

    void Start()
    {
        _Boss = null;

        UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");

        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);

        // Fade, intro, loading and login panels stay open; every other active panel is closed for
        // the cut scene.
        for (int n = _uiLists.Count, i = 0; i < n; i++)
        {
            if (_uiLists[i].GetType().Equals(typeof(UIFadeIO)))
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIRaid_BattleIntro)))
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UILoadingPage)))
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIIntroLogin)))
                continue;

            _uiLists[i].Close();
        }

        // Drops the current group; _onFinish rebuilds it around the focused unit.
        GroupCenter.Instance.ClearGroup();

        CameraBattle.Instance.SetCameraZoomIn(false);

        // Captured before the cut scene moves the camera, so _onLastStep can return to this view.
        _vecForward = Camera.main.transform.forward;
        _vecOriRot = Camera.main.transform.rotation.eulerAngles;

        _fCameraOriFar = Camera.main.farClipPlane;
        Camera.main.farClipPlane = 500.0f;

        // Resets the shake and its timer so no earlier shake carries into the sequence.
        CameraBattle.Instance.GetCameraShake.ShakeInit();
        _timeShake.Stop();

        _bCheckEnd = false;

        ScreenUtility.FadeOut(0.1f);

        _mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_PRODUCTION);
        }
    }

    void Update()
    {
        // Until the cut scene starts, each frame looks for the boss and checks whether it has
        // finished loading.
        if (false == _CheckForStart)
        {
            if (null == _Boss)
            {
                var tList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
                if (null == tList)
                    return;

                // There is no break, so if several world boss enemies exist, the last one in the
                // list is kept.
                for (int i = 0; i < tList.Count; i++)
                {
                    var tActor = tList[i];
                    if (null == tActor)
                        continue;

                    if (tActor.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.WorldBoss)
                    {
                        _Boss = tActor;
                    }
                }
            }

            // If the boss is missing or still loading, the return below ends this frame and the
            // check repeats next frame.
            if (null != _Boss && _Boss.FinishLoad)
            {
                CameraBattle.Instance.SetUseCutScene(true);
                CameraBattle.Instance.OnDisable();

                // Picks the map-specific variant of the appear cut scene; _onLastStep is its
                // finish callback and _onUpdate its per-frame callback.
                Define.eCutScene cutSceneType = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Appear, SpawnManager.Instance.CurrentBattleMapID);
                CutSceneManager.Instance.StartCutScene(cutSceneType, new CutSceneManager.OnFinish(this._onLastStep), new CutSceneManager.OnUpdate(this._onUpdate));
                _iProcessIndex = 0;

                ScreenUtility.FadeIn(0.7f, 0.1f);
                
                _CheckForStart = true;
                Debug.LogError("_CheckForStart = true");

                NrTableRaidBoss_SoundInfo boss_Sound_Info = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(_Boss.PlayData.Kind); 
                // An intro sound entry of NONE is skipped; any other entry must hold at least
                // three '#'-separated fields, passed in order to RequestAudioClip.
                if ( null != boss_Sound_Info && !boss_Sound_Info.Intro.Equals("NONE") )
                {
                    string [] res_Info = boss_Sound_Info.Intro.Split( '#' );
                    TsAudioManager.Instance.AudioContainer.RequestAudioClip(res_Info[0], res_Info[1], res_Info[2], true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                }                
            }

            return;
        }

        // After the start, the sequence runs from the cut scene callbacks; Update only advances
        // the shake.
        CameraBattle.Instance.GetCameraShake.UpdateShaking();
    }

    /// <summary>
    /// Fires at most one step per call. For example, with time 3.5 and index 0, step 0 fires now,
    /// and step 1 (at 3.2) fires on the next call.
    /// </summary>
    void _onUpdate(float time)
    {
        // A finished shake is stopped before the step logic, so a step in this same call can arm a
        // new one.
        if (_timeShake.CheckTime())
        {
            _timeShake.Stop();
            CameraBattle.Instance.GetCameraShake.StopShaking();
        }

        if (_iProcessIndex >= _fProcessTime.Length)
            return;

        if (_fProcessTime[_iProcessIndex] <= time)
        {
            switch (_iProcessIndex)
            {
                // Steps 0 and 1 arm a 0.5 second shake and step 3 arms a 1 second one.
                case 0:
                    _timeShake.Set(0.5f);
                    _timeShake.Play();
                    break;
                case 1:
                    _timeShake.Set(0.5f);
                    _timeShake.Play();
                    break;
                case 2:
                    {
                        // Opens the intro panel and creates the boss name effect under its name
                        // parent; the effect's callbacks fill and clear the name.
                        _uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", TsLoadRequest.LoadType.None, "UI Root (2D)");
                        if (_uiIntro != null)
                        {
                            GameObject parent = _uiIntro.GetNameParent().gameObject;
                            SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(parent, "FX_UI_BOSSNAME");
                            EffectManager.Instance.CreateEffect(data, _CreateCallBack, AnimationEvent);
                        }
                    }
                    break;
                case 3:
                    Debug.LogError("Appear Action Step - 4");
                    _timeShake.Set(1.0f);
                    _timeShake.Play();
                    break;
                // Only reached when the index is past the handled cases; returning skips the
                // increment.
                default:
                    return;
            }

            _iProcessIndex++;
        }
    }

    /// <summary>
    /// Cut scene finish callback: hands the camera back to the battle camera and eases it back to
    /// the battle view.
    /// </summary>
    void _onLastStep()
    {
        CameraBattle.Instance.SetUseCutScene(false);
        CameraBattle.Instance.OnEnable();

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        // With no focused unit, the camera tweens are skipped and the sequence finishes at once.
        if (null == actor) { _onFinish(); return; }

        NrTableBattle_Map_Area tMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

        // Without a map area row, the distance is 0, so the camera goes onto the unit plus the
        // target offset with a 45 degree field of view.
        float distance = 0.0f;
        float fov = 45.0f;
        if (tMapArea != null)
        {
            distance = tMapArea.Camera_Distance;
            fov = tMapArea.CameraFov;
        }

        // Goal = unit position + forward × distance, raised by CameraTargetRevise. Example:
        // forward (0,0,-1), distance 10, unit at (2,0,5) and offset 1.5 give (2,1.5,-5).
        Vector3 vecPos = _vecForward * distance;
        vecPos += actor.Position;
        vecPos.y += CameraBattle.Instance.CameraTargetRevise;

        // Field of view is tweened only when it differs. Each tween component is reused if the
        // camera already has one, otherwise it is added.
        if (Camera.main.fieldOfView != fov)
        {
            var fovTween = Camera.main.gameObject.GetComponent<TweenFOV>();
            if (fovTween == null)
            {
                fovTween = Camera.main.gameObject.AddComponent<TweenFOV>();
            }

            fovTween.from = Camera.main.fieldOfView;
            fovTween.to = fov;
            fovTween.duration = 2.0f;
            fovTween.ResetToBeginning();
            fovTween.PlayForward();
        }

        var posTween = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (posTween == null)
        {
            posTween = Camera.main.gameObject.AddComponent<TweenPosition>();
        }

        posTween.from = Camera.main.transform.position;
        posTween.to = vecPos;
        posTween.duration = 2.0f;
        posTween.ResetToBeginning();
        posTween.PlayForward();

        var rotTween = Camera.main.gameObject.GetComponent<TweenRotation>();
        if (rotTween == null)
        {
            rotTween = Camera.main.gameObject.AddComponent<TweenRotation>();
        }

        rotTween.from = Camera.main.transform.rotation.eulerAngles;
        // Angles above 180 become negative so the tween turns the short way: y of 350 to 10 is
        // read as -10 to 10, a 20 degree turn instead of 340. The x axis is left as is.
        if (rotTween.from.y > 180.0f) rotTween.from.y -= 360.0f;
        if (rotTween.from.z > 180.0f) rotTween.from.z -= 360.0f;

        rotTween.to = _vecOriRot;
        if (rotTween.to.y > 180.0f) rotTween.to.y -= 360.0f;
        if (rotTween.to.z > 180.0f) rotTween.to.z -= 360.0f;
        rotTween.duration = 2.0f;
        rotTween.ResetToBeginning();
        rotTween.PlayForward();
        // When the two-second rotation tween ends, it sends _onFinish to this object.
        rotTween.eventReceiver = gameObject;
        rotTween.callWhenFinished = "_onFinish";

        // Allies that are fighting turn to face the boss.
        var tList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        if (null != tList && null != _Boss)
        {
            for (int i = 0, iCount = tList.Count; i < iCount; ++i)
            {
                Actor tActor = tList[i];
                if (tActor.PlayData.IsFighting)
                {
                    tActor.transform.LookAt(_Boss.transform, Vector3.up);
                }
            }
        }
    }

    /// <summary>
    /// Tells the server no event scene is active, restores the battle UI, group and camera control,
    /// and destroys this component.
    /// </summary>
    void _onFinish()
    {
        // The packet is taken from the pool and released right after sending.
        PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ tPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();

        tPacket.BattleRoomUnique = User.Instance.BattleRoomUnique;
        tPacket.byEventScene = (byte)Teldetec.COMMON.eBattleRoomEventScene.NONE;
        PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435765, tPacket);

        Core.Memory.ObjectPools.Release(tPacket);

        UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");

        UICharacters uiCharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiCharacters != null)
        {
            uiCharacters.Show();
        }

        UIBattle_Main uiBattle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( uiBattle_Main != null )
        {
            uiBattle_Main.Show();
            uiBattle_Main.ShowBossHP();
        }

        UIBattle_Raid_Main_Contribute uiBattle_Raid_Main_Contribute = UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( uiBattle_Raid_Main_Contribute != null )
        {
            uiBattle_Raid_Main_Contribute.Show();
        }

        UIBattle_Skill_Message uiBattle_Skill_Message = UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None,  "UI Root (2D)");
        if ( uiBattle_Skill_Message != null )
        {
            uiBattle_Skill_Message.Show();
        }
        
        User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;

        CameraBattle.Instance.SetAutoCameraMoveUse(true);

        // Replaying a touch down, up and end on the focused unit rebuilds the group around it.
        GroupCenter.Instance.ClearGroup();
        GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchEnd();

        CameraBattle.Instance.GetCameraShake.StopShaking();

        // Reopens the panels recorded in Start except loading and login; this also calls Open on
        // the fade and intro panels that Start left open.
        for (int iFind = _uiLists.Count, i = 0; i < iFind; i++)
        {
            if (_uiLists[i].GetType().Equals(typeof(UILoadingPage)))
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIIntroLogin)))
                continue;

            _uiLists[i].Open();
        }

        // The fade form is closed after the reopen loop, so an active fade is not left over the
        // battle.
        var fade = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
        if (fade != null && fade.gameObject.activeInHierarchy == true)
        {
            UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
        }

        UIPlayCount tPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
        tPlayCount.StartBattle();

        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_STAGE);
        }

        // Destroying the component triggers OnDestroy, which restores the far clip plane.
        Destroy(this);
    }

    /// <summary>
    /// Runs on any destruction, so the shake reset and far clip restore happen even if the sequence
    /// did not finish.
    /// </summary>
    void OnDestroy()
    {
        CameraBattle.Instance.GetCameraShake.ShakeInit();

        if (Camera.main != null)
        {
            Camera.main.farClipPlane = _fCameraOriFar;
        }
    }

    /// <summary>
    /// Effect creation callback: attaches the name effect to the intro panel's name parent at unit
    /// scale and zero offset, on the UI layer, then sets the boss name.
    /// </summary>
    void _CreateCallBack(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;

        sfxEffect.gameObject.layer = (int)TsLayer.UI;
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 2999);

        NrTableRaid_Boss_Info tBossInfo = foundation.NrTSingleton<TableRaid_Boss_Info>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentBattleMapDifficultLevel, 1);
        if (tBossInfo != null)
        {
            // The name text comes from the raid boss row for the current map and difficulty; with
            // no row, the name is hidden.
            _uiIntro.setDungeonBossName(true, foundation.NrTSingleton<TableText>.Instance.GetText("raidboss", tBossInfo.strText_RaidBossName));
        }
        else
        {
            _uiIntro.setDungeonBossName(false, string.Empty);
        }

        // If the effect has an animation event component, its event clears the name through
        // AnimationEventFunc.
        EffectDirectAnimationEventFunction evf = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
        if (evf != null)
        {
            evf.InitFunc(AnimationEventFunc);
        }
    }

	void AnimationEventFunc(GameObject go)
	{
		AnimationEvent();
	}

    void AnimationEvent()
    {
        if (_bCheckEnd) return;
		_bCheckEnd = true;
		_uiIntro.setDungeonBossName(false, string.Empty);
    }
}
