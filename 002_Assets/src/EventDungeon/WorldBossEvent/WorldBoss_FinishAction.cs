/*
 * Plays the world boss defeat sequence as a chain of fade and cut scene callbacks. Start closes
 * most panels, saves the camera pose and fades out. _onFadeOut_Start runs the finish cut scene and
 * the boss death sound, and the cut scene's end calls _onFinish, which restores stage fog and
 * fades out again. _onFadeOut_Finish moves the boss away, restores the camera and control, and
 * fades in. _onFadeIn_Finish plays the battle result and destroys the component. Each step is
 * entered only from the previous step's callback, so the order is fixed.
 */
using System.Collections.Generic;

using UnityEngine;

using MelreLix;

public class WorldBoss_FinishAction : UnityEngine.MonoBehaviour
{
    private CameraShake _cameraShake;

    private UnityEngine.Quaternion _oriCamRotation;
    private UnityEngine.Vector3 _oriCamPosition;

    private StgFogControll _mFogController;

    private List<UIForm> _uiLists = new List<UIForm>();

    /// <summary>
    /// Without an enemy list, this returns before any other work and the sequence never starts.
    /// </summary>
    void Start()
    {
        List<Actor> tList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        if (null == tList)
            return;

        UIFormManager.Instance.GetAllActivePanel(ref _uiLists);

        //값을 유지해야하는 UI는 체크해서 따로 빼준다.
        for (int n = _uiLists.Count, i = 0; i < n; i++)
        {
            if (_uiLists[i].GetType().Equals(typeof(UIFadeIO)))
                continue;

            if (_uiLists[i].GetType().Equals(typeof(UIRaid_BattleIntro)))
                continue;

            _uiLists[i].Close();
        }

        GroupCenter.Instance.ClearGroup();

        CameraBattle.Instance.SetCameraZoomIn(false);

        // Camera pose saved before the cut scene; _onFadeOut_Finish puts it back.
        _oriCamRotation = Camera.main.transform.localRotation;
        _oriCamPosition = Camera.main.transform.position;

        _cameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
        // Expects a CameraShake on the main camera.
        _cameraShake.ShakeInit();

        UnityEngine.Debug.LogError("FadeOut - Start");

        // The cut scene starts only when this 0.5 second fade-out completes.
        ScreenUtility.FadeOut(0.5f, _onFadeOut_Start);

        _mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_PRODUCTION);
        }
    }

    void _onFadeOut_Start()
    {
        CameraBattle.Instance.SetUseCutScene(true);
        CameraBattle.Instance.OnDisable();

        Define.eCutScene cutSceneType = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Finish, SpawnManager.Instance.CurrentBattleMapID);
        // The cut scene's end continues at _onFinish.
        CutSceneManager.Instance.StartCutScene(cutSceneType, new CutSceneManager.OnFinish(_onFinish));                

        UnityEngine.Debug.LogError("FadeIn - Start");
        ScreenUtility.FadeIn(1.5f, 0.0f);

        if(UIBattle.Instance.BossActor != null)
        {
            NrTableRaidBoss_SoundInfo boss_Sound_Info = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(UIBattle.Instance.BossActor.PlayData.Kind); 
            // A death sound entry of NONE is skipped; any other entry needs at least three
            // '#'-separated fields.
            if ( null != boss_Sound_Info && !boss_Sound_Info.Die.Equals("NONE") )
            {
                string [] res_Info = boss_Sound_Info.Die.Split( '#' );
                TsAudioManager.Instance.AudioContainer.RequestAudioClip(res_Info[0], res_Info[1], res_Info[2], true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }        
    }

    void _onFinish()
    {
        if (_mFogController)
        {
            _mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_STAGE);
        }

        // The short fade-out covers the boss move and camera reset done in the next step.
        ScreenUtility.FadeOut(0.1f, _onFadeOut_Finish);
    }

    void _onFadeOut_Finish()
    {
        if (UIBattle.Instance.BossActor != null)
            UIBattle.Instance.BossActor.Position = new UnityEngine.Vector3(5000, 5000, 5000);

        Camera.main.transform.localRotation = _oriCamRotation;
        Camera.main.transform.position = _oriCamPosition;

        User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;

        CameraBattle.Instance.SetAutoCameraMoveUse(true);

        GroupCenter.Instance.ClearGroup();
        GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchEnd();

        UIFormManager.Instance.CloseUIForm<UINPatchLauncher>("PREDOWNLOAD");

        _CameraMove();

        UnityEngine.Debug.LogError("FadeIn - Finish");
        ScreenUtility.FadeIn(0.5f, 0.0f, _onFadeIn_Finish);
    }

    void _onFadeIn_Finish()
    {
        if (UIBattle.Instance != null)
        {
            UIBattle.Instance.PlayBattleResult();
            
            // The result camera controller is added only when FinishResult is true and a main
            // camera exists.
            if (UIBattle.Instance.FinishResult == true && Camera.main != null)
            {
                var Result = Camera.main.gameObject.AddComponent<ActionCameraController>();
                Result.BattleResult = UIBattle.Instance.FinishResult;
            }
        }

        Destroy(this);
    }


    /// <summary>
    /// Returns camera control from the cut scene to the battle camera and resets the shake, which
    /// again expects a CameraShake component.
    /// </summary>
    void _CameraMove()
    {
        CameraBattle.Instance.SetAutoCameraMoveUse(true);
        CameraBattle.Instance.SetUseCutScene(false);
        CameraBattle.Instance.OnEnable();

        CameraShake tCameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
        tCameraShake.ShakeInit();
    }

    /// <summary>
    /// Sets each living ally to play Victory1 if its animation info has it, otherwise Attack1, for
    /// that animation's length. An ally without animation info reuses the type and time chosen for
    /// the previous ally, or Attack1 with 0 seconds if none came before.
    /// </summary>
    void _WinAction()
    {
        List<Actor> tList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        if (null == tList)
            return;

        float fWinTime = 0.0f;
        Char_Define.eCharAnimationType eCharAniType = Char_Define.eCharAnimationType.Attack1;

        for (int n = tList.Count, i = 0; i < n; i++)
        {
            // Allies with HP of 0 or less are skipped.
            if (tList[i].PlayData.HP <= 0)
                continue;

            if (tList[i].PlayData.CharInfo != null && tList[i].PlayData.CharInfo._CharAniInfo != null)
            {
                string sAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);

                if (tList[i].PlayData.CharInfo._CharAniInfo.IsAnimation(sAniName))
                {
                    sAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
                    fWinTime = tList[i].PlayData.CharInfo._CharAniInfo.AniTime(sAniName);
                    eCharAniType = Char_Define.eCharAnimationType.Victory1;
                }
                else
                {
                    sAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
                    fWinTime = tList[i].PlayData.CharInfo._CharAniInfo.AniTime(sAniName);
                    eCharAniType = Char_Define.eCharAnimationType.Attack1;
                }
            }
            
            tList[i].MonoSPU.ChangeState(tList[i].MonoSPU.spuPlayAni, eCharAniType, fWinTime);
        }
    }
}
