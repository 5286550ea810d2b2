/*
 * Spawns the user's single-battle team for the tutorial and waits for it to load. Init reads the
 * single-battle hero slots. It creates the first hero at the map area's first entry point as slot
 * 1 and the second at a parked position as slot 2, each with its equipped items or nine blank
 * items. IsNext polls the ally actor list until every actor has finished loading. It then focuses
 * the leader, closes the loading page and hides the first three skill icons.
 */
using System.Collections.Generic;
using UnityEngine;

public class Action_TutorialStep_InitBattleTeam : ITutorialStep
{
	private bool _bError;
	private long _LeaderUnique;
	public Action_TutorialStep_InitBattleTeam()
	{
	}
	public eTutorialStep GetStepID()
	{
		return eTutorialStep.보유한영웅으로팀편성;
	}
	public void Init(string value1, string value2)
	{
		Teldetec.COMMON.clHeroInfo heroInfo = null;
		Teldetec.COMMON.clCHAR_EQUIPITEM_DATA equipItemData = null;
		Teldetec.COMMON.ITEM[] equipItems = null;
		cl_BATTLESTATE_HERO battleStateHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle);
		// The map area is looked up from the spawn manager's current scenario, map and floor, and
		// it supplies the leader's spawn point.
		NrTableBattle_Map_Area mapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique);
		heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(battleStateHero.i64HeroID[0]);
		// A missing hero, or one whose ID is 0 or less, is skipped and that slot is not spawned.
		if (heroInfo != null && heroInfo.i64HeroID > 0L)
		{
			equipItemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroInfo.i64HeroID);
			if (equipItemData != null)
			{
				equipItems = equipItemData.EQUIPITEM;
			}
			else
			{
				// A hero with no equip data gets nine freshly initialized ITEM entries in place of
				// equipment.
				equipItems = new Teldetec.COMMON.ITEM[9];
				for (int i = 0; i < 9; i++)
				{
					equipItems[i] = new Teldetec.COMMON.ITEM();
					equipItems[i].Init();
				}
			}
			long unique = Battle.Instance.NewCharactersUnique();
			Vector3 position = Core.NavMeshPlus.NavGridMain.GetWorldPosition(mapArea.Entry_1);
			ActorCreateAgent.CreatePlayer(1, unique, heroInfo.Kind, User.Instance.UserID, User.Instance.Name, 0.0, 0.0, true, 25, position, 0, heroInfo.GetGrade(), heroInfo.byRarity, true, equipItems, 0f, 0L, 0L, User.Instance.MyAllyType, null, true, true, Teldetec.COMMON.eElementType.NONE);
			// The leader's unique is kept so IsNext can focus it once loading ends.
			_LeaderUnique = unique;
		}
		heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(battleStateHero.i64HeroID[1]);
		if (heroInfo != null && heroInfo.i64HeroID > 0L)
		{
			equipItemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroInfo.i64HeroID);
			if (equipItemData != null)
			{
				equipItems = equipItemData.EQUIPITEM;
			}
			else
			{
				equipItems = null;
				if (equipItems == null)
				{
					equipItems = new Teldetec.COMMON.ITEM[9];
				}
				for (int j = 0; j < 9; j++)
				{
					if (equipItems[j] == null)
					{
						equipItems[j] = new Teldetec.COMMON.ITEM();
					}
					equipItems[j].Init();
				}
			}
			long subUnique = Battle.Instance.NewCharactersUnique();
			// The sub hero is placed at (500, 500, 500), away from the entry point.
			Vector3 subPosition = Vector3.one * 500f;
			ActorCreateAgent.CreatePlayer(2, subUnique, heroInfo.Kind, User.Instance.UserID, User.Instance.Name, 0.0, 0.0, true, 25, subPosition, 0, heroInfo.GetGrade(), heroInfo.byRarity, false, equipItems, 0f, 0L, 0L, User.Instance.MyAllyType, null, true, true, Teldetec.COMMON.eElementType.NONE);
		}
	}
	public bool Execute()
	{
		return false;
	}
	public bool IsNext()
	{
		if (_bError)
		{
			Debug.LogError("Character is Nothing!!!");
			return true;
		}
		int loadedCount = 0;
		List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		if (actorList != null)
		{
			int count = actorList.Count;
			for (int i = 0; i < count; i++)
			{
				// Loaded actors get their action type set to eNO_USE and are counted. Each
				// unloaded actor loses 1 HP per poll while its HP is above 1; for example, 3
				// becomes 2, then 1, and stays there.
				if (actorList[i].FinishLoad)
				{
					actorList[i].MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					loadedCount++;
				}
				else
				{
					if (actorList[i].PlayData.HP > 1.0)
					{
						actorList[i].PlayData.HP -= 1.0;
					}
					// An unloaded actor in battle slot 1 owned by this user replaces the stored
					// leader unique.
					if (actorList[i].PlayData.BattleSlot == 1 && actorList[i].UserID == User.Instance.UserID)
					{
						_LeaderUnique = actorList[i].CharUnique;
					}
				}
			}
			// Only when every listed actor is loaded: the camera's wave-clear event is set for the
			// first actor, the loading page is closed, and the stored leader receives focus and
			// selection.
			if (loadedCount == actorList.Count)
			{
				CameraBattle.Instance.SetWaveClearEvent(false, actorList[0].CharUnique);
				UIFormManager.Instance.CloseUIForm<UILoadingPage>("Loading_Renewal");
				User.Instance.FocusUnique = _LeaderUnique;
				GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);
				UIBattle_Main battleMain = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if (battleMain != null)
				{
					battleMain.SetVisibleSkillIconByIndex(0, false);
					battleMain.SetVisibleSkillIconByIndex(1, false);
					battleMain.SetVisibleSkillIconByIndex(2, false);
				}
				return true;
			}
		}
		return false;
	}
	public string GetComment()
	{
		return MelreLix.StringBuilder.StringFormat("보유한 영웅으로 팀편성을 합니다.", new object[0]);
	}
}
