/*
 * Plays the week boss's death cutscene. Start closes most open panels, stops camera group and
 * auto-move behaviour, and switches fog to the production setting. It moves every ally far out of
 * view and attaches the main camera and audio listener to the boss's "dmaction1" child. It then
 * starts a timer as long as the boss's Die1 animation and requests the boss's death sound. Update
 * polls that timer, and when it expires _FinishAction undoes the camera, listener and fog changes
 * and opens the finish UI.
 */
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;

public class WeekBoss_FinishAction : MonoBehaviour
{
	private CDelayTime _time = new CDelayTime();

	private StgFogControll _mFogController;

	private void Start()
	{
		System.Collections.Generic.List<UIForm> uiLists = new System.Collections.Generic.List<UIForm>();
		UIFormManager.Instance.GetAllActivePanel(ref uiLists);

		// The count is read once before the loop. Panels of the fade, raid intro and loading types
		// are left open; all others are closed.
		for (int i = uiLists.Count, i2 = 0; i2 < i; ++i2)
		{
			if (uiLists[i2].GetType().Equals(typeof(UIFadeIO))) continue;
			if (uiLists[i2].GetType().Equals(typeof(UIRaid_BattleIntro))) continue;
			if (uiLists[i2].GetType().Equals(typeof(UILoadingPage))) continue;
			uiLists[i2].Close();
		}

		GroupCenter.Instance.ClearGroup();
		CameraBattle.Instance.SetCameraZoomIn(false);
		CameraBattle.Instance.SetAutoCameraMoveUse(false);
		CameraBattle.Instance.GetCameraShake.ShakeInit();

		_mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
		if (_mFogController)
			_mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_PRODUCTION);

		// The action camera is looked up by name under the boss's 3D root. If it is missing, the
		// camera and listener stay where they are.
		Transform pActionCam = ScreenUtility.GetChild(UIBattle.Instance.BossActor.Root3DGameObject.transform, "dmaction1");
		if (pActionCam != null)
		{
			pActionCam.gameObject.SetActive(true);

			if (TsAudioManager.Instance.CurrentAudioListener != null)
			{
				TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = pActionCam;
				TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.localPosition = Vector3.zero;
			}
		}

		System.Collections.Generic.List<Actor> _myAllyActorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (_myAllyActorList != null)
		{
			for (int i = _myAllyActorList.Count, i2 = 0; i2 < i; ++i2)
			{
				Actor actor = _myAllyActorList[i2];
				if (actor != null)
				{
					if (actor.MonoSPU != null)
						actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);

					// Allies are parked at (500, 500, 500) to keep them out of the shot. Warp
					// moves the navigation agent to the same spot so it does not pull the actor
					// back.
					actor.Position = new Vector3(500f, 500f, 500f);
					actor.navGridAgent.Warp(actor.Position);
				}
			}
		}

		if (pActionCam != null)
		{
			Camera.main.gameObject.transform.parent = pActionCam.transform;
			Camera.main.transform.localPosition = Vector3.zero;
			// A 180° turn about the local y axis makes the camera look opposite to the action
			// camera's forward axis.
			Camera.main.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
		}

		// This stays 0 when there is no boss, so the timer is set with a zero delay.
		float fDelayTime = 0f;

		if (UIBattle.Instance.BossActor != null)
		{
			string AnimationName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Die1);
			fDelayTime = UIBattle.Instance.BossActor.PlayData.CharInfo._CharAniInfo.AniTime(AnimationName);
		}
		_time.Set(fDelayTime);
		_time.Play();

		// CommonSound
		if (UIBattle.Instance.BossActor != null)
		{
			var info = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(UIBattle.Instance.BossActor.PlayData.Kind);
			// Die holds "NONE" or '#'-separated parts, of which the first three are passed on. For
			// example, "a#b#c" yields arg = {"a","b","c"}.
			if (!info.Die.Equals("NONE"))
			{
				string[] arg = info.Die.Split('#');
				
				
				TsAudioManager.Instance.AudioContainer.RequestAudioClip(
					arg[0], arg[1], arg[2], true,
					NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay
					);
			}
		}

	}

    private void Update()
	{
		// Stopping the timer before _FinishAction keeps the finish step from running a second
		// time.
		if (_time.CheckTime_RealTime())
		{
			_time.Stop();
			_FinishAction();
		}
	}

	void _FinishAction()
	{
		// Unparenting leaves the camera at its current world pose inside the action camera.
		Camera.main.gameObject.transform.parent = null;
		if (TsAudioManager.Instance.CurrentAudioListener != null)
		{
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = null;
		}

		if (_mFogController)
			_mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_STAGE);

		UIBattle.Instance.OpenFinishUI();
		
		// Only this component is removed; the GameObject it sits on stays.
		Destroy(this);
	}
}
