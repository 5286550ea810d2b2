/*
 * Runs the world-raid boss phase cutscene, then eases the battle camera back into play. Start
 * hides the active panels except the fade, intro, loading and login types, limits the camera's far
 * clip to 500 and records the camera's forward direction and rotation. It also plays the boss's
 * phase sound when the table lists one, sets the production fog and starts the cutscene with
 * _onLastStep as its callback. _onLastStep tweens the camera over 2 s to a spot near the focused
 * or top-contributing unit. When the rotation tween finishes it calls _onFinish, which notifies
 * the server, reopens the UI, sets the frenzy fog and destroys the component; OnDestroy then
 * restores the far clip.
 */
using UnityEngine;
using Core.Memory;
using PROTOCOL.BATTLE;
using System.Collections.Generic;

public class WorldBoss_PhaseAction : MonoBehaviour
{ 
    /// <summary>
    /// Panels active at Start; most are closed there and reopened in _onFinish.
    /// </summary>
    private List<UIForm> _uiLists = new List<UIForm>();
    /// <summary>
    /// Camera forward and Euler rotation at Start, used as the direction and final angle of the
    /// return tween.
    /// </summary>
    private Vector3 _vecForward = Vector3.zero;
    private Vector3 _vecOriRot = Vector3.zero;
    private CameraShake _cameraShake;
    private StgFogControll _mFogController;

    // 컷씬이 끝나고 미리 프로텍트를 보내는 컬링을 조정하는 변수
    float _fFarClipPlan;

    void Start()
    {
        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);
        for (int i = _uiLists.Count, j = 0; j < i; j++)
        {
            if (_uiLists[j].GetType().Equals(typeof(UIFadeIO)))
                continue;
            if (_uiLists[j].GetType().Equals(typeof(UIRaid_BattleIntro)))
                continue;
            if (_uiLists[j].GetType().Equals(typeof(UILoadingPage)))
                continue;
            if (_uiLists[j].GetType().Equals(typeof(UIIntroLogin)))
                continue;

            _uiLists[j].Close();
        }

        GroupCenter.Instance.ClearGroup();
        CameraBattle.Instance.SetCameraZoomIn(false);
        CameraBattle.Instance.SetAutoCameraMoveUse(false);

        // The old far clip is saved only when a main camera exists; OnDestroy writes it back.
        if (Camera.main != null)
        {
            _fFarClipPlan = Camera.main.farClipPlane;
            Camera.main.farClipPlane = 500.0f;
        }

        _vecForward = Camera.main.transform.forward;
        _vecOriRot = Camera.main.transform.rotation.eulerAngles;
        _cameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
        if (_cameraShake != null)
        {
            _cameraShake.ShakeInit();
        }

        // The cutscene is chosen from the phase type and the current battle map; _onLastStep runs
        // when it reaches its last step.
        Define.eCutScene eCutScene = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Phase, SpawnManager.Instance.CurrentBattleMapID);
        CutSceneManager.Instance.StartCutScene(eCutScene, _onLastStep);
        MelreLix.ScreenUtility.FadeIn(1.0f);

        if (UIBattle.Instance.BossActor != null)
        {
            NrTableRaidBoss_SoundInfo pkBossSoundTable = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(UIBattle.Instance.BossActor.PlayData.Kind);
            // The table's Phase value is either NONE or '#'-separated fields. It must hold at
            // least three fields, which are passed to the audio request with a download callback.
            if (!pkBossSoundTable.Phase.Equals("NONE"))
            {
                string[] array = pkBossSoundTable.Phase.Split('#');
                TsAudioManager.Instance.AudioContainer.RequestAudioClip(array[0], array[1], array[2], true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        // 보스 페이즈 연출 나올때 포그 조정
        _mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_FRENZY_PRODUCTION);
        }
    }

    /// <summary>
    /// Picks the unit to frame: the user's focus or, when all of the user's actors are dead, the
    /// top contributor from the contribute panel. With no such actor it finishes at once without
    /// tweening.
    /// </summary>
    private void _onLastStep()
    {
        long focusUnique = User.Instance.FocusUnique;

        if (ActorManager.Instance.IsDieMyActors())
        {
            UIBattle_Raid_Main_Contribute uiBattle = UIFormManager.Instance.GetUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (uiBattle != null)
            {
                focusUnique = uiBattle.GetTopContributeCharUnique();
            }
        }

        Actor pkMyActor = ActorManager.Instance.GetActor(focusUnique);
        if (null == pkMyActor)
        {
            _onFinish();
            return;
        }

        NrTableBattle_Map_Area pkMapData = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

        // Defaults used when the map area table has no row for this scenario, map and random
        // index.
        float fCameraDistance = 25.0f;
        float fCameraFOV = 45.0f;

        if (pkMapData != null)
        {
            fCameraDistance = pkMapData.Camera_Distance;
            fCameraFOV = pkMapData.CameraFov;
        }

        // The end position is the actor's position moved along the saved forward vector by the
        // distance, then raised by the camera target offset. For example, forward (0,0,1),
        // distance 25, an actor at (10,0,0) and an offset of 2 give (10,2,25).
        Vector3 vecEndPos = _vecForward * fCameraDistance;
        vecEndPos += pkMyActor.Position;
        vecEndPos.y += CameraBattle.Instance.CameraTargetRevise;

        // FOV 조정
        if (Camera.main.fieldOfView != fCameraFOV)
        {
            // The FOV is tweened over 2 s only when it differs. An existing TweenFOV on the camera
            // is reused; otherwise one is added.
            TweenFOV tween = Camera.main.gameObject.GetComponent<TweenFOV>();
            if (tween == null)
            {
                tween = Camera.main.gameObject.AddComponent<TweenFOV>();
            }
            tween.from = Camera.main.fieldOfView;
            tween.to = fCameraFOV;
            tween.duration = 2.0f;

            tween.ResetToBeginning();
            tween.PlayForward();
        }

        // 거리 조정
        TweenPosition tweenP = Camera.main.gameObject.GetComponent<TweenPosition>();
        // The position tween runs whether or not the position changes. ResetToBeginning before
        // PlayForward restarts it from the new from value.
        if (tweenP == null)
        {
            tweenP = Camera.main.gameObject.AddComponent<TweenPosition>();
        }
        tweenP.from = Camera.main.transform.position;
        tweenP.to = vecEndPos;
        tweenP.duration = 2.0f;

        tweenP.ResetToBeginning();
        tweenP.PlayForward();

        TweenRotation rotate = Camera.main.gameObject.GetComponent<TweenRotation>();
        if (rotate == null)
        {
            rotate = Camera.main.gameObject.AddComponent<TweenRotation>();
        }
        // Angles above 180 on y and z are shifted down by 360 so the tween takes the short way.
        // For example, 350 to 10 becomes -10 to 10, a 20 degree turn instead of 340.
        rotate.from = Camera.main.transform.rotation.eulerAngles;
        if (rotate.from.y > 180.0f)
            rotate.from.y -= 360.0f;
        if (rotate.from.z > 180.0f)
            rotate.from.z -= 360.0f;

        rotate.to = _vecOriRot;
        if (rotate.to.y > 180.0f)
            rotate.to.y -= 360.0f;
        if (rotate.to.z > 180.0f)
            rotate.to.z -= 360.0f;

        rotate.duration = 2.0f;
        rotate.ResetToBeginning();
        rotate.PlayForward();

        // Only this rotation tween reports completion. The callback is given as a name string, so
        // renaming _onFinish stops the return to battle.
        rotate.eventReceiver = this.gameObject;
        rotate.callWhenFinished = "_onFinish";
    }
                          
    /// <summary>
    /// Ends the phase: sends event scene NONE to the battle server and releases the pooled packet
    /// after the send. It then reopens the battle panels, starts the play count, clears the user's
    /// event scene and returns control to the auto camera and the focused unit's group.
    /// </summary>
    void _onFinish()
    {
        BS_BATTLE_ROOM_USER_EVENTSCENE_REQ pkSendPacket = Core.Memory.ObjectPools.Acquire<BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();
        pkSendPacket.BattleRoomUnique = User.Instance.BattleRoomUnique;
        pkSendPacket.byEventScene = (int)Teldetec.COMMON.eBattleRoomEventScene.NONE;

        PROTOCOL.SendBattlePacket.GetInstance().SendObject(PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ, pkSendPacket);
        Core.Memory.ObjectPools.Release(pkSendPacket);

        UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None);
        UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None);
        UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None);
        UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None);
        UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None);

        UIPlayCount uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None);
        uiPlayCount.StartBattle();

        User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;

        CameraBattle.Instance.SetAutoCameraMoveUse(true);

        GroupCenter.Instance.ClearGroup();
        GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchEnd();

        // Reopens the saved panels except the loading and intro-login types.
        for (int i = _uiLists.Count, j = 0; j < i; j++)
        {
            if (_uiLists[j].GetType().Equals(typeof(UILoadingPage)))
                continue;
            if (_uiLists[j].GetType().Equals(typeof(UIIntroLogin)))
                continue;

            _uiLists[j].Open();
        }


        UIFadeIO pkUI = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
        if (pkUI != null && pkUI.gameObject.activeInHierarchy) UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");

        // 페이즈 연출 끝나면 포그 다시 조정
        _mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_FRENZY);
        }

        // Removes only this component, which triggers OnDestroy.
        Destroy(this);
    }

    /// <summary>
    /// Resets the camera shake only when no reference was kept from Start, then restores the far
    /// clip plane saved there.
    /// </summary>
    void OnDestroy()
    {
        if (_cameraShake == null)
        {
            _cameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
            if (_cameraShake != null)
            {
                _cameraShake.ShakeInit();
            }
        }

        if (Camera.main != null)
        {
            Camera.main.farClipPlane = _fFarClipPlan;
        }
    }
}
