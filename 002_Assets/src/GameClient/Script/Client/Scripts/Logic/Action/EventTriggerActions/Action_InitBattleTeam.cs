/*
 * Spawns up to four player heroes for a scripted battle and waits until they have loaded before
 * handing control to the player. Init looks up the map area for the current scenario, map and
 * floor. It then creates each slot that holds a positive character kind, with a new unique id, a
 * grade and rarity from TableCharInfo, and a shared set of empty equipment. Any failed lookup
 * stores an error message and stops creating later slots; IsNext then logs the message and returns
 * true so the sequence moves on. Otherwise IsNext polls the ally actor list until every actor is
 * loaded, then focuses the leader and hides the attack buttons.
 */
using System.Collections.Generic;
using UnityEngine;

using MelreLix;
using Teldetec.COMMON;

public class Action_InitBattleTeam : EventTriggerSystem.Action {
	/// <summary>
	/// Each TeamSlot holds a character kind; a slot with zero or a negative value is skipped.
	/// </summary>
	public int TeamSlot_1;
	public int TeamSlot_2;
	public int TeamSlot_3;
	public int TeamSlot_4;

	private bool _bError = false;
	/// <summary>
	/// Set from slot 1 in Init. IsNext may replace it with the actor in BattleSlot 1 owned by this
	/// user while that actor is still loading.
	/// </summary>
	private long _LeaderUnique = 0;
	private string _errorMessage = string.Empty;

	public Action_InitBattleTeam()
	{ }

	public override void Init()
	{
		// Nine initialised ITEM entries; the same array is passed to every CreatePlayer call.
		ITEM[] equipItem = new ITEM[9];
		for (int idx = 0; idx < 9; idx++)
		{
			equipItem[idx] = new ITEM();
			equipItem[idx].Init();
		}

		NrTableBattle_Map_Area mapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);
		// With no map area, no hero is created, and IsNext finishes on its first call.
		if (mapArea == null)
		{
			_bError = true;
			_errorMessage = StringBuilder.StringFormat("Action_InitBattleTeam - MapArea[ MapID={0}, Floor={1} ] is Null!!!!", SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);
			return;
		}

		Vector3 spawnPosition;
		long nHeroUnique;
		byte usGrade = 0;
		byte byRarity = 0;
		if (TeamSlot_1 > 0)
		{
			usGrade = foundation.NrTSingleton<TableCharInfo>.Instance.GetGradeByCharKind(TeamSlot_1);
			// A grade of 0 is treated as an invalid kind. Heroes already created stay; for
			// example, a bad kind in slot 2 leaves slot 1 spawned and slots 3 and 4 not created.
			if (usGrade == 0)
			{
				_bError = true;
				_errorMessage = StringBuilder.StringFormat("Action_InitBattleTeam - HeroGrade(kind={0}) is Zero !!!!", TeamSlot_1);
				return;
			}

            byRarity = (byte)foundation.NrTSingleton<TableCharInfo>.Instance.Get(TeamSlot_1).i32HeroRarity;
			nHeroUnique = Battle.Instance.NewCharactersUnique();

			// Slot 1 spawns at the world position of the map area's Entry_1 grid cell.
			spawnPosition = Core.NavMeshPlus.NavGridMain.GetWorldPosition(mapArea.Entry_1);
			ActorCreateAgent.CreatePlayer(1, nHeroUnique, TeamSlot_1, User.Instance.UserID, User.Instance.Name, 0, 0, true, 25, spawnPosition, 0, usGrade, byRarity, true, equipItem, 0, 0, 0, User.Instance.MyAllyType, null, true);
			// The hero in slot 1 becomes the default leader that is focused once loading ends.
			_LeaderUnique = nHeroUnique;
		}

		if (TeamSlot_2 > 0)
		{
			usGrade = foundation.NrTSingleton<TableCharInfo>.Instance.GetGradeByCharKind(TeamSlot_2);
			if (usGrade == 0)
			{
				_bError = true;
				_errorMessage = StringBuilder.StringFormat("Action_InitBattleTeam - HeroGrade(kind={0}) is Zero !!!!", TeamSlot_2);
				return;
			}

			byRarity = (byte)foundation.NrTSingleton<TableCharInfo>.Instance.Get(TeamSlot_2).i32HeroRarity;
			nHeroUnique = Battle.Instance.NewCharactersUnique();

			// Slot 2 is placed at (500, 500, 500) instead of at Entry_1, and it is the only
			// CreatePlayer call that passes false after rarity.
			spawnPosition = Vector3.one * 500;
			ActorCreateAgent.CreatePlayer(2, nHeroUnique, TeamSlot_2, User.Instance.UserID, User.Instance.Name, 0, 0, true, 25, spawnPosition, 0, usGrade, byRarity, false, equipItem, 0, 0, 0, User.Instance.MyAllyType, null, true);
		}

		if (TeamSlot_3 > 0)
		{
			usGrade = foundation.NrTSingleton<TableCharInfo>.Instance.GetGradeByCharKind(TeamSlot_3);
			if (usGrade == 0)
			{
				_bError = true;
				_errorMessage = StringBuilder.StringFormat("Action_InitBattleTeam - HeroGrade(kind={0}) is Zero !!!!", TeamSlot_3);
				return;
			}

            byRarity = (byte)foundation.NrTSingleton<TableCharInfo>.Instance.Get(TeamSlot_3).i32HeroRarity;
			nHeroUnique = Battle.Instance.NewCharactersUnique();

			// Slots 3 and 4 use the same Entry_1 cell as slot 1.
			spawnPosition = Core.NavMeshPlus.NavGridMain.GetWorldPosition(mapArea.Entry_1);
			ActorCreateAgent.CreatePlayer(3, nHeroUnique, TeamSlot_3, User.Instance.UserID, User.Instance.Name, 0, 0, true, 25, spawnPosition, 0, usGrade, byRarity, true, equipItem, 0, 0, 0, User.Instance.MyAllyType, null, true);
		}

		if (TeamSlot_4 > 0)
		{
			usGrade = foundation.NrTSingleton<TableCharInfo>.Instance.GetGradeByCharKind(TeamSlot_4);
			if (usGrade == 0)
			{
				_bError = true;
				_errorMessage = StringBuilder.StringFormat("Action_InitBattleTeam - HeroGrade(kind={0}) is Zero !!!!", TeamSlot_4);
				return;
			}

			byRarity = (byte)foundation.NrTSingleton<TableCharInfo>.Instance.Get(TeamSlot_4).i32HeroRarity;
			nHeroUnique = Battle.Instance.NewCharactersUnique();

            spawnPosition = Core.NavMeshPlus.NavGridMain.GetWorldPosition(mapArea.Entry_1);
            ActorCreateAgent.CreatePlayer(4, nHeroUnique, TeamSlot_4, User.Instance.UserID, User.Instance.Name, 0, 0, true, 25, spawnPosition, 0, usGrade, byRarity, true, equipItem, 0, 0, 0, User.Instance.MyAllyType, null, true);
		}
	}

	public override bool Execute()
	{
		// Does nothing; all the work is split between Init and IsNext.
		return false;
	}

	public override bool IsNext()
	{
		// Logs the stored message and returns true so the trigger does not wait on a team that was
		// never fully built.
		if (_bError) {
			Debug.LogError(_errorMessage);
			return true;
		}

		int iCount = 0;

		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		// A null or empty ally list returns false and keeps waiting.
		if (actorList != null && actorList.Count > 0 )
		{
			int iLength = actorList.Count;
			for (int idx = 0; idx < iLength; idx++)
			{
				if (actorList[idx].FinishLoad)
				{
					// Loaded actors get eNO_USE as their action type.
					actorList[idx].MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					iCount++;
				}
				else
				{
					// Each poll while an actor is still loading lowers its HP by 1, but never
					// below 1; for example, 3 goes to 2, then to 1, and then stays at 1.
					if (actorList[idx].PlayData.HP > 1) {
						actorList[idx].PlayData.HP--;
					}
					
					if (actorList[idx].PlayData.BattleSlot == 1 && actorList[idx].UserID == User.Instance.UserID) {
						_LeaderUnique = actorList[idx].CharUnique;
					}
				}
			}

			// Counts every ally actor, not only the ones created here. For example, with 3 allies
			// of which 2 are loaded, it returns false; once all 3 are loaded, it finishes.
			if (iCount == actorList.Count)
			{
				// The camera event is aimed at the first actor in the list.
				CameraBattle.Instance.SetWaveClearEvent(false, actorList[0].CharUnique);
				UIFormManager.Instance.CloseUIForm<UILoadingPage>("Loading_Renewal");
				User.Instance.FocusUnique = _LeaderUnique;
				GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);

				UIBattle_Main ui = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");
				if (ui != null) {
					// Skill icons 0 to 2 and the normal attack button are hidden.
					ui.SetVisibleSkillIconByIndex(0, false);
					ui.SetVisibleSkillIconByIndex(1, false);
					ui.SetVisibleSkillIconByIndex(2, false);
					ui.NormalAttack.gameObject.SetActive(false);
				}
				return true;
			}
		}
		return false;
	}

	public override string GetComment() { return StringBuilder.StringFormat("지정된 영웅들로 팀편성하여 전투에 배치합니다."); }

}
