using System.Collections.Generic;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>The introduction of a dungeon's boss (event scene of a boss introduction): touch is held and the camera
/// stops following the characters and looks at the boss for the intro time; then the event scene ends, touch comes
/// back, the camera follows the focused character again and the action goes.</summary>
public class NormalBoss_IntroAction : MonoBehaviour
{
	public const float INTRO_TIME = 3.0f;

	float _fElapsed = 0f;
	bool _bFinished = false;

	public bool IsFinished { get { return _bFinished; } }

	void Start()
	{
		InputTouch.Instance.SetEnable(false);
		UIFormManager.Instance.EnableUITouch(false);
		CameraBattle.Instance.SetAutoCameraMoveUse(false);

		Actor boss = FindBoss();
		if (boss != null && Camera.main != null)
			Camera.main.transform.LookAt(boss.Position);
	}

	void Update()
	{
		if (_bFinished)
			return;
		_fElapsed += Time.deltaTime;
		if (_fElapsed >= INTRO_TIME)
			Finish();
	}

	static Actor FindBoss()
	{
		List<Actor> enemies = ActorManager.Instance.GetActorList(eAllyType.eAllyType_Ally2);
		if (enemies == null)
			return null;
		for (int i = 0; i < enemies.Count; i++)
		{
			Actor actor = enemies[i];
			if (actor != null && actor.PlayData.CharInfo != null && (int)actor.PlayData.CharInfo.eEnemyKind >= (int)eEnemyKind.Boss)
				return actor;
		}
		return null;
	}

	public void Finish()
	{
		if (_bFinished)
			return;
		_bFinished = true;

		User.Instance.EventScene = eBattleRoomEventScene.NONE;
		InputTouch.Instance.SetEnable(true);
		UIFormManager.Instance.EnableUITouch(true);

		Actor focus = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if (focus != null && !focus.PlayData.isDie())
			CameraBattle.Instance.SetAutoCameraMoveUse(true);

		Destroy(this);
	}
}
