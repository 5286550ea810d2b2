/*
 * Spawns up to five enemies for a tutorial battle, waits for them to load, then turns each enemy
 * to face the focused leader. Init records the enemy count before spawning. It reads each numbered
 * field triple (kind, level, spawn point) by reflection and creates an enemy for every nonzero
 * kind at its nav grid cell in the current zone. IsNext waits until the enemy list has at least
 * the old count plus the number spawned and every enemy has finished loading. It then rotates each
 * enemy toward the leader, switches off its action AI while keeping search on, and sets
 * PreLoadEnemy back to true.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using MelreLix;
using Core.NavMeshPlus;

public class Action_MonsterCreate : EventTriggerSystem.Action {
	/// <summary>
	/// A kind of 0 skips that group; Level is cast to short and Spawnpoint is a nav grid cell
	/// index.
	/// </summary>
	public int MonsterKind_1;
	public int Level_1;
	public int Spawnpoint_1;

	public int MonsterKind_2;
	public int Level_2;
	public int Spawnpoint_2;

	public int MonsterKind_3;
	public int Level_3;
	public int Spawnpoint_3;

	public int MonsterKind_4;
	public int Level_4;
	public int Spawnpoint_4;

	public int MonsterKind_5;
	public int Level_5;
	public int Spawnpoint_5;

	private int _CreateCount;
	private int _iCheckCount;

	private Actor _leader;

	public string editarea_start1 = "BeginHorizontal";
	public string editarea_end1 = "EndHorizontal";
	public string editarea_start2 = "BeginHorizontal";
	public string editarea_end2 = "EndHorizontal";
	public string editarea_start3 = "BeginHorizontal";
	public string editarea_end3 = "EndHorizontal";
	public string editarea_start4 = "BeginHorizontal";
	public string editarea_end4 = "EndHorizontal";
	public string editarea_start5 = "BeginHorizontal";
	public string editarea_end5 = "EndHorizontal";

	/// <summary>
	/// Every Level_n and Spawnpoint_n field up to this count must exist, because their FieldInfo is
	/// used without a null check.
	/// </summary>
	private int _MaxCount = 5;

	public Action_MonsterCreate()
	{ }

	public override void Init()
	{
		// Baseline enemy count. For example, with 2 enemies present and 3 spawned, IsNext waits
		// for at least 5.
		_iCheckCount = ActorManager.Instance.ActorGroup.EnemyCount;

		System.Type typeData = GetType();
		string strName = string.Empty;
		int nKind = 0;
		int Level = 0;
		int spawnIndex = 0;
		Vector3 spawnPosition = Vector3.one;

		for (int idx = 1; idx <= _MaxCount; idx++)
		{
			strName = StringBuilder.StringFormat("MonsterKind_{0}", idx);

			// GetField finds only public fields by exact name, such as MonsterKind_1.
			FieldInfo info = typeData.GetField(strName);
			if (info != null)
			{
				nKind = (int)info.GetValue(this);
				if (nKind == 0) {
					continue;
				}
			}

			strName = StringBuilder.StringFormat("Level_{0}", idx);
			info = typeData.GetField(strName);
			Level = (int)info.GetValue(this);

			strName = StringBuilder.StringFormat("Spawnpoint_{0}", idx);
			info = typeData.GetField(strName);
			spawnIndex = (int)info.GetValue(this);

			spawnPosition = NavGridMain.GetWorldPosition(spawnIndex);

			long nCharUnique = Battle.Instance.NewCharactersUnique();
			// Stays false until IsNext sets it back to true after every enemy has loaded.
			ActorCreateAgent.PreLoadEnemy = false;
			// The zone defaults to 1 and is taken from Battle when an instance exists.
			int nZoneIndex = 1;

			if (Battle.Instance != null) {
				nZoneIndex = Battle.Instance.GetCurrentZoneIndex();
			}

			Actor actor = ActorCreateAgent.CreateEnemy(nCharUnique, nKind, (short)Level, spawnPosition.x, spawnPosition.y, spawnPosition.z, (byte)eCreatureStateType.CST_LIFE, (byte)0, nZoneIndex, 0);
			if (actor != null)
			{
				// The new enemy is activated at once rather than waiting for loading.
				actor.m_isDieActionEnd = true;
				actor.gameObject.SetActive(true);
			}
			// Counts every nonzero kind, including one for which CreateEnemy returned null.
			_CreateCount++;
		}

		// Taken after spawning. If no actor has FocusUnique, IsNext skips rotation and AI changes
		// but still finishes.
		_leader = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
	}

	public override bool Execute()
	{
		return false;
	}

	public override bool IsNext()
	{
		List<Actor> EnemyActorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
		if (EnemyActorList == null) {
			return false;
		}

		if (EnemyActorList.Count >= _iCheckCount + _CreateCount)
		{
			if (_leader != null)
			{
				for (int idx = EnemyActorList.Count, i = 0; i < idx; i++)
				{
					// One unloaded enemy returns false; enemies earlier in the list are rotated
					// again on the next poll.
					if (!EnemyActorList[i].FinishLoad) { return false; }

					Vector3 direction = _leader.Position - EnemyActorList[i].Position;
					// Zeroing y keeps the turn horizontal, so enemies do not tilt toward a leader
					// above or below them.
					direction.y = 0;
					direction.Normalize();
					EnemyActorList[i].transform.rotation = Quaternion.LookRotation(direction);

					// Regular enemies use MonoApu and bosses use MonoApuBoss; only one of the two
					// is changed.
					if (EnemyActorList[i].MonoApu != null) {
						EnemyActorList[i].MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
						EnemyActorList[i].MonoApu.SearchActionType = MonoAPU.eSearchActionType.eUSE;
					}
					else if (EnemyActorList[i].MonoApuBoss != null) {
						EnemyActorList[i].MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
						EnemyActorList[i].MonoApuBoss.SearchActionType = MonoAPUBoss.eSearchActionType.eUSE;
					}
				}
			}

			ActorCreateAgent.PreLoadEnemy = true;
			return true;
		}
		return false;
	}

	public override string GetComment() { return StringBuilder.StringFormat("튜토리얼용 몬스터를 생성 한다."); }

}
