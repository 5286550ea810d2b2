/*
 * Ends the world boss intro in the same frame it starts. Start closes the battle main panel, hides
 * its boss HP bar and calls _onFinish. _onFinish tells the server no event scene is active, resets
 * control and the group, fades in, opens the battle UI and destroys the component. OnDestroy
 * resets the camera shake and re-enables UI touch. _onLastStep holds a two-second camera tween
 * toward the focused unit whose rotation tween ends in _onFinish, and _CreateCallBack holds a boss
 * name effect setup that writes to _uiIntro.
 */
using System.Collections.Generic;

using MelreLix;

class WorldBoss_IntroAction : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Intro panel that _CreateCallBack and AnimationEvent write the boss name to.
    /// </summary>
    private UIRaid_BattleIntro _uiIntro;

    /// <summary>
    /// Panels that _onFinish reopens.
    /// </summary>
    private List<UIForm> _uiLists = new List<UIForm>();

    void Start()
    {
        // CloseUIForm returns the closed form; when one is returned, its boss HP bar is hidden as
        // well.
        var uiBattleMain = UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
        if ( null != uiBattleMain)
        {
            uiBattleMain.HideBossHP();
        }

        // No cut scene or tween runs before _onFinish here.
        _onFinish();
    }

    /// <summary>
    /// Tweens the camera over two seconds to the focused unit's position plus _vecForward times the
    /// map area distance, raised by CameraTargetRevise, and to rotation _vecOriRot. It returns
    /// without tweening when no unit has focus.
    /// </summary>
    void _onLastStep()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (null == actor) return;

        NrTableBattle_Map_Area tMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

        float distance = 0.0f;
        // Used when there is no map area row, along with a distance of 0.
        float fov = 45.0f;
        if (tMapArea != null)
        {
            distance = tMapArea.Camera_Distance;
            fov = tMapArea.CameraFov;
        }

        UnityEngine.Vector3 vecPos = _vecForward * distance;
        vecPos += actor.Position;
        vecPos.y += CameraBattle.Instance.CameraTargetRevise;

        if (UnityEngine.Camera.main.fieldOfView != fov)
        {
            var fovTween = UnityEngine.Camera.main.gameObject.GetComponent<TweenFOV>();
            if (fovTween == null)
            {
                fovTween = UnityEngine.Camera.main.gameObject.AddComponent<TweenFOV>();
            }

            fovTween.from = UnityEngine.Camera.main.fieldOfView;
            fovTween.to = fov;
            fovTween.duration = 2.0f;
            fovTween.ResetToBeginning();
            fovTween.PlayForward();
        }

        var posTween = UnityEngine.Camera.main.gameObject.GetComponent<TweenPosition>();
        if (posTween == null)
        {
            posTween = UnityEngine.Camera.main.gameObject.AddComponent<TweenPosition>();
        }

        posTween.from = UnityEngine.Camera.main.transform.position;
        posTween.to = vecPos;
        posTween.duration = 2.0f;
        posTween.ResetToBeginning();
        posTween.PlayForward();

        var rotTween = UnityEngine.Camera.main.gameObject.GetComponent<TweenRotation>();
        if (rotTween == null)
        {
            rotTween = UnityEngine.Camera.main.gameObject.AddComponent<TweenRotation>();
        }

        rotTween.from = UnityEngine.Camera.main.transform.rotation.eulerAngles;
        // Angles over 180 are shifted down by 360 so the tween turns the short way; for example,
        // 350 becomes -10.
        if (rotTween.from.y > 180.0f) rotTween.from.y -= 360.0f;
        if (rotTween.from.z > 180.0f) rotTween.from.z -= 360.0f;

        rotTween.to = _vecOriRot;
        if (rotTween.to.y > 180.0f) rotTween.to.y -= 360.0f;
        if (rotTween.to.z > 180.0f) rotTween.to.z -= 360.0f;
        rotTween.duration = 2.0f;
        rotTween.ResetToBeginning();
        rotTween.PlayForward();
        rotTween.eventReceiver = gameObject;
        // When the rotation tween ends, it sends _onFinish to this object.
        rotTween.callWhenFinished = "_onFinish";
    }

    /// <summary>
    /// Sends the event scene reset first, using a pooled packet released after sending, then
    /// restores control and UI.
    /// </summary>
    void _onFinish()
    {
        PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ tPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();

        tPacket.BattleRoomUnique = User.Instance.BattleRoomUnique;
        tPacket.byEventScene = (byte)Teldetec.COMMON.eBattleRoomEventScene.NONE;
        PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435765, tPacket);

        Core.Memory.ObjectPools.Release(tPacket);

        User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;
        CameraBattle.Instance.SetAutoCameraMoveUse(true);

        // Replaying a touch down, up and end on the focused unit rebuilds the group around it.
        GroupCenter.Instance.ClearGroup();
        GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
        GroupCenter.Instance.TouchEnd();

        ScreenUtility.FadeIn(1.0f);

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
        }

        UIBattle_Raid_Main_Contribute uiBattle_Raid_Main_Contribute = UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( uiBattle_Raid_Main_Contribute != null )
        {
            uiBattle_Raid_Main_Contribute.Show();
        }

        UIBattle_Skill_Message uiBattle_Skill_Message = UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( uiBattle_Skill_Message != null )
        {
            uiBattle_Skill_Message.Show();
        }

        // Used without a null check, unlike the forms opened above.
        UIPlayCount tPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
        tPlayCount.StartBattle();

        // Reopens every panel held in _uiLists.
        for (int iFind = _uiLists.Count, i = 0; i < iFind; i++)
        {
            _uiLists[i].Open();                        
        }

        // The fade form is closed last, so it does not stay over the restored UI.
        var fade = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
        if (fade != null && fade.gameObject.activeInHierarchy == true)
        {
            UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
        }

        // Triggers OnDestroy.
        Destroy(this);
    }


    /// <summary>
    /// Resets the shake only when a main camera exists and then expects a CameraShake on it; UI
    /// touch is re-enabled in every case.
    /// </summary>
    void OnDestroy()
    {
        if (UnityEngine.Camera.main != null)
        {
            var iShake = UnityEngine.Camera.main.gameObject.GetComponent<CameraShake>();
            iShake.ShakeInit();
        }

        UIFormManager.Instance.EnableUITouch(true);
    }

    /// <summary>
    /// Parents the effect and resets its scale, then sets its world position to the origin, which
    /// overrides the zero local position set just before. It then moves the effect to the UI layer,
    /// fades the intro label over one second and shows the boss name.
    /// </summary>
    void _CreateCallBack(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = UnityEngine.Vector3.one;
        sfxEffect.transform.localPosition = UnityEngine.Vector3.zero;
        sfxEffect.transform.position = UnityEngine.Vector3.zero;

        sfxEffect.gameObject.layer = (int)UnityEngine.TsLayer.UI;

        MelreLix.ShaderUtility.SetRenderQueue<UnityEngine.Renderer>(sfxEffect.gameObject, 2999);

        _uiIntro.FadeOut_Label(1.0f);

        NrTableRaid_Boss_Info tBossInfo = foundation.NrTSingleton<TableRaid_Boss_Info>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentBattleMapDifficultLevel, 1);
        if (tBossInfo != null)
        {
            // Whenever a boss row exists, the shown name is the fixed raid boss text "101", not a
            // field of that row.
            _uiIntro.setDungeonBossName(true, foundation.NrTSingleton<TableText>.Instance.GetText("raidboss", "101"));
        }
        else
        {
            _uiIntro.setDungeonBossName(false, string.Empty);
        }

        EffectDirectAnimationEventFunction evf = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
        if (evf != null)
        {
            evf.InitFunc(AnimationEventFunc);
        }
    }

	void AnimationEventFunc(UnityEngine.GameObject go)
	{
		AnimationEvent();
	}

    /// <summary>
    /// Clears the boss name only on the first call.
    /// </summary>
    void AnimationEvent()
    {
        if (_bCheckEnd) return;
		_bCheckEnd = true;
		_uiIntro.setDungeonBossName(false, string.Empty);
    }

    /// <summary>
    /// Camera forward and Euler rotation used by _onLastStep; both start at zero.
    /// </summary>
    private UnityEngine.Vector3 _vecForward = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 _vecOriRot = UnityEngine.Vector3.zero;
    private bool _bCheckEnd;
}
