/*
 * Runs the client's startup stage. On entry it queues a chain of coroutine tasks that wait for
 * user info, prepare the loading screen, load the game's data tables from the local file root, set
 * up events and finally pick where to go next. Loading progress goes to StageAid.Progress by
 * registering quotas and then increasing progress by the same number of units: 1 for user info and
 * 6 for tables. The tasks share state through the User and EventManager singletons, so their queue
 * order matters. OnExit clears the attendance flag set during event setup and turns off event
 * updates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PROTOCOL;
using InHouse.Framework;

namespace GameStage
{
	/// <summary>
	/// Stage with no per-frame logic of its own; all of its work runs through the serial tasks
	/// queued in OnEnter.
	/// </summary>
	public class StgInitialize : StageBase
	{
		public override int GetStageID() { return 5; }

		public StgInitialize() : base()
		{
		}
		
		
		/// <summary>
		/// Hook called on this stage before the scene change; here it only advances the main
		/// progress step.
		/// </summary>
		public override void OnPrepareSceneChange()
		{
			InHouse.Framework.StageAid.Progress.StepUpMain(2);
		}
		
		
		/// <summary>
		/// Queues the startup tasks in the order they must run. _LoadTables must come before
		/// _InitEvent, which checks User.Instance.IsTableLoadComplete. _InitEvent in turn comes
		/// before _Finish, which branches on EventManager.Instance.IsEventActive. Moving a
		/// StartTaskSerial call changes what each later task sees.
		/// </summary>
		public override void OnEnter()
		{
			Debug.Log(string.Format("{0}.OnEnter", GetType().Name));
				
			// 유저 정보 받기
			StartTaskSerial(UserInfo_REQ());
	        // --------------------------------------
	        // 로딩 준비
	        // --------------------------------------
	        StartTaskSerial(CommonTasks.Initializing(11f));	        
	        StartTaskSerial(CommonTasks.LoadEmptyScene());
	        StartTaskSerial(CommonTasks.MemoryCleaning(true, true));
	        // Unlike the neighbouring steps, this is invoked directly rather than passed to
	        // StartTaskSerial.
	        CommonTasks.LoadLoadingPage();
	        
			// 테이블 로딩
			StartTaskSerial(_LoadTables());
	        StartTaskSerial(_InitEvent());
			// 끝
	        StartTaskSerial(_Finish());
	    }
	    
	    
	    /// <summary>
	    /// Left empty on purpose: this stage does nothing after the base prework.
	    /// </summary>
	    protected override void OnUpdateAfterStagePrework()
		{

		}
	
	    
	    /// <summary>
	    /// Undoes the flags this stage's tasks depend on: attendance was set true in _InitEvent,
	    /// and event updates are switched off when the stage is left.
	    /// </summary>
	    public override void OnExit()
		{
			EventManager.Instance.ActiveUpdate = false;
			User.Instance.Attendance = false;
		}  
		
		
		/// <summary>
		/// Holds the task chain until the server's user info has arrived, and counts as one loading
		/// unit.
		/// </summary>
		IEnumerator UserInfo_REQ()
		{
			// Registers one progress unit, which IncreaseProgress(1f) at the end fills. The bar
			// therefore counts the wait for user info.
			InHouse.Framework.StageAid.Progress.AddLoadingQuotas(1);
			yield return true;
			
			// Users flagged with IsNewGameName skip the wait entirely, as do users whose info is
			// already present. Otherwise the loop yields each step until IsUserInfo turns true,
			// and the coroutine does not finish before that.
			if( ! User.Instance.IsUserInfo && ! User.Instance.IsNewGameName )
			{
				while( ! User.Instance.IsUserInfo )
				{
					yield return true;			
				}
			}
			InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
		}
		
		
		/// <summary>
		/// Loads the static data tables from local files in fixed groups, advances progress after
		/// each group, then runs setup that needs the loaded data.
		/// </summary>
		IEnumerator _LoadTables()
		{
            // Six quotas match the six IncreaseProgress(1f) calls in this method, one after each
            // group of tables. Adding or removing a tick without changing this number leaves the
            // bar short of full or past it.
            InHouse.Framework.StageAid.Progress.AddLoadingQuotas(6);
	        // This is the only yield in the method. Everything after it, including all six
	        // progress ticks, runs within a single step of the coroutine with no frame in between.
	        yield return true;            
			// Base directory for the FILE protocol with its protocol prefix removed. It is passed
			// to each loader below, and the table names are relative paths under it, e.g.
			// "ndt/charinfo".
			var strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
			
            TableText.Instance.LoadTextList_TXT(strRootPath);
			TableBuildInfo.Instance.LoadTXT(strRootPath, "ndt/buildinfo");
			TableCharInfo.Instance.LoadTXT(strRootPath, "ndt/charinfo");
			TableHero_Get_ShortCut.Instance.LoadTXT(strRootPath, "ndt/hero_get_shortcut");
			TableBulletInfo.Instance.LoadTXT(strRootPath, "ndt/bulletinfo");
			TableItem_Equipment.Instance.LoadTXT(strRootPath, "ndt/item/item_equipment");
			TableItem_UseItem.Instance.LoadTXT(strRootPath, "ndt/item/item_use");
			TableRaid_Boss_Info.Instance.LoadTXT(strRootPath, "ndt/map/raid_boss_info");
			TableRaid_Boss_Pos.Instance.LoadTXT(strRootPath, "ndt/map/raid_boss_pos");
			TableNpcInfo.Instance.LoadTXT(strRootPath, "ndt/npcinfo");
			TableHero_Detail_Correction.Instance.LoadTXT(strRootPath, "ndt/hero_detail_correction");
			
			// First of the six progress ticks; the groups between ticks are not equal in size.
			InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
			TableEffect_Unit.Instance.LoadTXT(strRootPath, "ndt/effect_unit");
			TableCharAniInfo.Instance.LoadTXT(strRootPath, "ndt/charaniinfo");
			TableCharRootAni.Instance.LoadTXT(strRootPath, "ndt/char_root_ani");
			TableCharAniHitTime.Instance.LoadTXT(strRootPath, "ndt/char_hittime");
			TableBattle_Skill_Info.Instance.LoadTXT(strRootPath, "ndt/battle_skill_info");
			TableBattle_Skill_Detail.Instance.LoadTXT(strRootPath, "ndt/battle_skill_detail");
			TableBattle_Skill_Code.Instance.LoadTXT(strRootPath, "ndt/battle_skill_code");
			TableBattle_Skill_Position.Instance.LoadTXT(strRootPath, "ndt/battle_skill_position");
			TableBattle_SkillCamera_Info.Instance.LoadTXT(strRootPath, "ndt/battle_skillcamera_info");
			TableMonster_Detail.Instance.LoadTXT(strRootPath, "ndt/monster_detail");
			TableLevel_Exp.Instance.LoadTXT(strRootPath, "ndt/level_exp");
			TableHero_Default_Shape.Instance.LoadTXT(strRootPath, "ndt/char/hero_default_shape");
			TablePassive_Info.Instance.LoadTXT(strRootPath, "ndt/passive/passive_info");
			TablePassive_Detail.Instance.LoadTXT(strRootPath, "ndt/passive/passive_detail");
			TablePassive_Code.Instance.LoadTXT(strRootPath, "ndt/passive/passive_code");
			
			InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
			TableHero_Detail.Instance.LoadTXT(strRootPath, "ndt/hero_detail");
			TableBattle_Map_Area.Instance.LoadTXT(strRootPath, "ndt/map/battle_map_area");
			TableBattle_Map_Info.Instance.LoadTXT(strRootPath, "ndt/map/battle_map_info");
			TableCutSceneInfo.Instance.LoadTXT(strRootPath, "ndt/cutscene/cutsceneinfo");
			TableEpisode_Explain.Instance.LoadTXT(strRootPath, "ndt/episode_explain");
			TableEpisode_Item.Instance.LoadTXT(strRootPath, "ndt/episode_item");
			TableBattleRoom_EndTime.Instance.LoadTXT(strRootPath, "ndt/PvEBattleRoomEndTime");
			TableRaidBoss_SoundInfo.Instance.LoadTXT(strRootPath, "ndt/raid_boss_soundkey");
			
			TableHeroStatus.Instance.LoadTXT(strRootPath, "ndt/char/hero_status");
			TableSkillTree_Exp.Instance.LoadTXT(strRootPath, "ndt/skilltree/skill_tree_exp");
			TableSkillTree_Info.Instance.LoadTXT(strRootPath, "ndt/skilltree/skill_tree_info");
			TableSkillTree_ButtonPos.Instance.LoadTXT(strRootPath, "ndt/skilltree/skill_tree_button_pos");
			TableSkillTree_TierDetail.Instance.LoadTXT(strRootPath, "ndt/skilltree/skill_tree_tier_detail");
			
            InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
            TableBattleInfo.Instance.LoadTXT(strRootPath, "ndt/battle/battle_info");
            TableGuildBattleInfo.Instance.LoadTXT(strRootPath, "ndt/battle/guild_battle_info");
            TableMazeBattle_Info.Instance.LoadTXT(strRootPath, "ndt/battle/maze_battle/maze_battle_info");
            TableDefense_StageInfo.Instance.LoadTXT(strRootPath, "ndt/battle/defense_battle/defense_battle");
            TableButton_PointPosInfo.Instance.LoadTXT(strRootPath, "ndt/map/battle_point_button_pos");
            TableButton_PosInfo.Instance.LoadTXT(strRootPath, "ndt/map/battle_button_pos");
            TableHeroList.Instance.LoadTXT(strRootPath, "ndt/char/hero_list");
            TableEventInfo.Instance.LoadTXT(strRootPath, "ndt/eventinfo");
            TableEventMapInfo.Instance.LoadTXT(strRootPath, "ndt/event/eventmapinfo");
            TableItem_Option_Type.Instance.LoadTXT(strRootPath, "ndt/item/item_option_type");
            TableResultText.Instance.LoadTXT(strRootPath, "ndt/resultText");
            TableUserLevelExp.Instance.LoadTXT(strRootPath, "ndt/user_level_exp");
            TableNpc_Talk.Instance.LoadTXT(strRootPath, "ndt/npc_talk");
            TableNPC_Talk_Audio.Instance.LoadTXT(strRootPath, "ndt/npc_talk_audio");

            InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
            TableItem_Good.Instance.LoadTXT(strRootPath, "ndt/item/item_goods");
            TableLeader_GradeByLv_Limit.Instance.LoadTXT(strRootPath, "ndt/char/LeaderHeroGrade");
            TableHero_Level_Limit.Instance.LoadTXT(strRootPath, "ndt/char/hero_level_limit");
            TableHero_Unlock_Condition.Instance.LoadTXT(strRootPath, "ndt/char/hero_unlock_condition");
            TableHero_Unlock_Info.Instance.LoadTXT(strRootPath, "ndt/char/hero_unlock_info");
            TableItem_SoulStone.Instance.LoadTXT(strRootPath, "ndt/item/item_soulstone");
            TableAchievement_Info.Instance.LoadTXT(strRootPath, "ndt/achievement_info");
            TableWallPosInfo.Instance.LoadTXT(strRootPath, "ndt/map/wall_pos_info");
            TableUIPopupList.Instance.LoadTXT(strRootPath, "ndt/uipopuplist");
            TableBoss_Speech.Instance.LoadTXT(strRootPath, "ndt/event/boss_speech");
            TableContent_Notice.Instance.LoadTXT(strRootPath, "ndt/content_notice");
            TablePackItemInfo.Instance.LoadTXT(strRootPath, "ndt/item/packiteminfo");
            TablePack_Compose_Group.Instance.LoadTXT(strRootPath, "ndt/item/pack_compose_group_info");
            TableItem_Pack.Instance.LoadTXT(strRootPath, "ndt/item/item_pack");
            TableNpcGuide.Instance.LoadTXT(strRootPath, "ndt/npc_guide");
            TableItem_RankUp.Instance.LoadTXT(strRootPath, "ndt/item/item_rankup");
            TableItem_Material.Instance.LoadTXT(strRootPath, "ndt/item/item_material");
            TableAIPattern_List.Instance.LoadTXT(strRootPath, "ndt/aipattern_list");
            TableLevel_Placement.Instance.LoadTXT(strRootPath, "ndt/levelup_placement");
            TableItem_StoreBanner.Instance.LoadTXT(strRootPath, "ndt/item/item_store_banner");
            TableStore_Purchasing_Bonus.Instance.LoadTXT(strRootPath, "ndt/item/store_purchasing_bonus");

            InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
            TableElementInfo.Instance.LoadTXT(strRootPath, "ndt/element_info");
            TableGuide_Quest.Instance.LoadTXT(strRootPath, "ndt/guide_quest");
            TableGuide_Guild_Quest.Instance.LoadTXT(strRootPath, "ndt/guild_quest");
          	TableFiltering_Word.Instance.LoadTXT(strRootPath, "ndt/filtering_word");
          	TableReservedID.Instance.LoadTXT(strRootPath, "ndt/reserved_id");
            TableGMCommand.Instance.LoadTXT(strRootPath, "ndt/gmcommand");
            TableItem_OptionGroup.Instance.LoadTXT(strRootPath, "ndt/item/item_option_group");
            TableItem_Set_Option.Instance.LoadTXT(strRootPath, "ndt/item/item_set_option");
            TableItem_Production.Instance.LoadTXT(strRootPath, "ndt/item/item_production");
            TableCombination_Skill.Instance.LoadTXT(strRootPath, "ndt/combination_skill");
            TableBattle_Repeat_Reward_Info.Instance.LoadTXT(strRootPath, "ndt/item/battle_repeat_reward_info");
            TableScenario_Rank_Reward_Info.Instance.LoadTXT(strRootPath, "ndt/item/scenario_rank_reward_info");
            TablePvPRewardInfo.Instance.LoadTXT(strRootPath, "ndt/battle/pvp/pvprewardinfo");
            TablePvPRankInfo.Instance.LoadTXT(strRootPath, "ndt/battle/pvp/PvPRankInfo");
            TablePVPWeekly_RewardInfo.Instance.LoadTXT(strRootPath, "ndt/battle/pvp/PvPweekly_Reward");            
            TableGuildContentsReward.Instance.LoadTXT(strRootPath, "ndt/battle/guild_contents_reward");
            TablePhaseInfo.Instance.LoadTXT(strRootPath, "ndt/battle/Phase_info");
            TableRaidRankInfo.Instance.LoadTXT(strRootPath, "ndt/battle/raid/raidrankinfo");
            TableRaidWeekly_RewardInfo.Instance.LoadTXT(strRootPath, "ndt/battle/raid/raidweekly_reward");
            TableChallenge_Reward.Instance.LoadTXT(strRootPath, "ndt/battle/raid/challenge_reward");
            TableMazeBattle_Info.Instance.LoadTXT(strRootPath, "ndt/battle/maze_battle/maze_battle_info");
            TableItem_Evolution_Info.Instance.LoadTXT(strRootPath, "ndt/item/item_evolution_info");
            TableItem_Evolution_Group_Link.Instance.LoadTXT(strRootPath, "ndt/item/item_evolution_group_link");
            TableStore_Schedule_Info.Instance.LoadTXT(strRootPath, "ndt/item/store_schedule_info");
            TableItem_Store.Instance.LoadTXT(strRootPath, "ndt/item/item_store");
			TableItem_Store_Tap_Info.Instance.LoadTXT(strRootPath, "ndt/item/item_store_tap_info");
            TableEvent_Schedule_Info.Instance.LoadTXT(strRootPath, "ndt/event_schedule_info");
          	TableCamp_Data_Table.Instance.LoadTXT(strRootPath, "ndt/camp_data_table");
            TableSkill_Upgrade.Instance.LoadTXT(strRootPath, "ndt/skill_upgrade");
            
            TableDetatilStat_Info.Instance.LoadTXT(strRootPath, "ndt/char/detailstat_info");
            
            // 업적
            TableAchieve_Info.Instance.LoadTXT(strRootPath, "ndt/achieve_info");
            TableAchieve_Detail.Instance.LoadTXT(strRootPath, "ndt/achieve_detail");
			TableMission_Detail.Instance.LoadTXT(strRootPath, "ndt/mission_detail");
            TableAchieve_Event_Info.Instance.LoadTXT(strRootPath, "ndt/achieve_event_info");
            TableAchieve_Event_Detail.Instance.LoadTXT(strRootPath, "ndt/achieve_event_detail");
            TablePvPMatchinfo.Instance.LoadTXT(strRootPath, "ndt/battle/pvp/pvprematchinfo");
            TableItem_Make_Group.Instance.LoadTXT(strRootPath, "ndt/item/Item_Make_Group");
            
            // 룰렛
            TableRoulette_Rate.Instance.LoadTXT(strRootPath, "ndt/roulette_rate");
            
            TableBattle_Skill_Unlock.Instance.LoadTXT(strRootPath, "ndt/battle_skill_unlock");
    
    		TableItem_Design.Instance.LoadTXT(strRootPath, "ndt/item/item_design");
            
            TableGuild_Level_Exp.Instance.LoadTXT(strRootPath, "ndt/guild/guild_level_exp");
            TableGuild_Class_Info.Instance.LoadTXT(strRootPath, "ndt/guild/guild_class_info");
            TableMail_Title.Instance.LoadTXT(strRootPath, "ndt/mail_text");
            TableMail_Message.Instance.LoadTXT(strRootPath, "ndt/mail_message");   
            TableGuildRankInfo.Instance.LoadTXT(strRootPath, "ndt/guild/guild_ranking_info");     
            TableHelp_Info.Instance.LoadTXT(strRootPath, "ndt/help_info");
            TableItem_Awake.Instance.LoadTXT(strRootPath, "ndt/item/item_awake");
            TableItem_Awake_Limit.Instance.LoadTXT(strRootPath, "ndt/item/item_awake_limit");
            TableItem_Transcendence.Instance.LoadTXT(strRootPath, "ndt/item/item_transcendence_info");
            TableGuildSymbol.Instance.LoadTXT(strRootPath, "ndt/guild/guild_pattern");
            TableDepravity_Temple_Info.Instance.LoadTXT(strRootPath, "ndt/battle/depravity_temple/depravity_temple_info");
            TableDepravity_Temple_Reward.Instance.LoadTXT(strRootPath, "ndt/battle/depravity_temple/depravity_temple_reward");
            TableItem_Option_Change.Instance.LoadTXT(strRootPath, "ndt/item/item_option_change");
            TableItem_Option.Instance.LoadTXT(strRootPath, "ndt/item/item_option");
            TablePopup_Info.Instance.LoadTXT(strRootPath, "ndt/popup_info");            
            TableMaterial_Composition.Instance.LoadTXT(strRootPath, "ndt/item/Material_Composition");
            TableEquip_Decomposition.Instance.LoadTXT(strRootPath, "ndt/item/equip_decomposition");
            TableItem_Set_Change.Instance.LoadTXT(strRootPath, "ndt/item/item_set_change");            
            TablePoint_List.Instance.LoadTXT(strRootPath, "ndt/will_pointlist");
        	TableItem_Store_Progressive.Instance.LoadTXT(strRootPath, "ndt/item/item_store_progressive");
        	TableItem_SecretStore.Instance.LoadTXT(strRootPath, "ndt/item/item_secret_store");
        	
        	TableSecretStore_Reset.Instance.LoadTXT(strRootPath, "ndt/secret_store_reset");
        	TableSecretStore_Discount.Instance.LoadTXT(strRootPath, "ndt/secret_store_discount");
        	TableSecretStore_Slot.Instance.LoadTXT(strRootPath, "ndt/secret_store_slot");
        	TableWeaponChange.Instance.LoadTXT(strRootPath, "ndt/item/weapon_change");
        	TableRune_Info.Instance.LoadTXT(strRootPath, "ndt/rune/rune_info");
        	TableRuneCompose_Info.Instance.LoadTXT(strRootPath, "ndt/rune/rune_compose_info");
        	TableCommon_Constant.Instance.LoadTXT(strRootPath, "ndt/common_constant");
        	TableGuildWar_Grade_Info.Instance.LoadTXT(strRootPath, "ndt/guild/guildwar_grade_info");
        	TableAgit_Building_Info.Instance.LoadTXT(strRootPath, "ndt/agit/agit_building_info");
        	TableAgit_Building_Upgrade.Instance.LoadTXT(strRootPath, "ndt/agit/agit_building_upgrade");
        	TableAgit_Building_Wood.Instance.LoadTXT(strRootPath, "ndt/agit/agit_building_wood");
        	TableAgit_Building_Iron.Instance.LoadTXT(strRootPath, "ndt/agit/agit_building_iron");
        	TableAgit_Building_Crystal.Instance.LoadTXT(strRootPath, "ndt/agit/agit_building_crystal");
        	TableAgit_MakingSkill_Info.Instance.LoadTXT(strRootPath, "ndt/agit/agit_makingskill_info");
        	TableAgit_Research_Info.Instance.LoadTXT(strRootPath, "ndt/agit/agit_research_info");
        	TableAgit_Strategy_Info.Instance.LoadTXT(strRootPath, "ndt/agit/agit_strategy_info");
        	
        	// Audio setup runs after the tables are loaded. Its current listener is marked
        	// DontDestroyOnLoad, so Unity keeps it when later stages load new scenes.
        	TsAudioManager.Instance.FirstInit();
            GameObject.DontDestroyOnLoad( TsAudioManager.Instance.CurrentAudioListener );

            // Sixth and last tick, which brings progress to the full quota of six before the
            // post-load setup below.
            InHouse.Framework.StageAid.Progress.IncreaseProgress(1f);
           
            // These passes run only after all the LoadTXT calls above. TableCharInfo and
            // TableAchieve_Event_Detail are therefore already filled when their conversion methods
            // run.
            TableCharInfo.Instance.LoadAniInfo();
            TableAchieve_Event_Detail.Instance.ConvertAchievementType();
            
            // _InitEvent, queued right after this task, checks User.Instance.IsTableLoadComplete
            // before it touches event data.
            User.Instance.TableLoadComplete();
            
			// load color curve data
			QualityManager.Instance.LoadColorCurveData(strRootPath);

            PackagePopupManager.Instance.Init();
		}

		
		/// <summary>
		/// Final task: it routes the user only when no event is active. When an event is active it
		/// does nothing further.
		/// </summary>
		IEnumerator _Finish()
		{
			// The first yield gives the tasks before this one a step to settle before the checks
			// below.
			yield return true;
			// This is a single if, not a loop. At most one extra step is given for
			// ReceiveHeroInfo, and execution continues whether or not it became true.
			if(false == User.Instance.HerosInvetory.ReceiveHeroInfo)
				yield return true;
			
			if(false == EventManager.Instance.IsEventActive)
			{
				Debug.Log("StgInit  User.Instance.eRoomType=" + User.Instance.eRoomType);
				 
                // The new-name check comes first. A user who still needs a character name goes to
                // StgNewCharacter even if a battle room type is also set.
                if ( User.Instance.IsNewGameName ) {
                    StageSystem.MoveStage<StgNewCharacter>();
                }
                else if ( User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.GUILD ||
                          User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVE )
				{
					// Guild and PvE room types connect to the battle server using the IP and port
					// stored on User.
					BaseNet_Battle.GetInstance().ConnectBattleServer( User.Instance.BattleServerIP, User.Instance.BattleServerPort );
			    }
			    else
			    {
			        // Any other room type sends the lobby room request with false.
			        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                }
			}
		}
		
		
		/// <summary>
		/// Sets up event data once tables are loaded and applies the user's event trigger. It then
		/// verifies either the tutorial event or the initialize event.
		/// </summary>
		IEnumerator _InitEvent()
		{
			yield return true;
			// Same one-step pattern as in _Finish: at most one extra step is given for table
			// loading, and the setup then proceeds regardless.
			if(false == User.Instance.IsTableLoadComplete)
				yield return true;
			
			EventManager.Instance.InitEventData();
			EventManager.Instance.LoadEventInfo();
			EventManager.Instance.InitEventCamera();
			EventManager.Instance.SetTutorialEvent();
			EventManager.Instance.SetExpeditionEvent();
			
			// New users get no stored trigger applied here, but the trigger is still read below to
			// choose which event to verify.
			if( false == User.Instance.IsNewGameName ) {
				EventManager.Instance.SetEventKIND( User.Instance.m_EventTrigger );
			}
			
			// Set true here and cleared again in OnExit.
			User.Instance.Attendance = true;
			
			// Only Episode 1 together with EventIdx 1 selects the tutorial. For example, a trigger
			// of (1, 1) verifies Event_Tutorial, while (1, 2) or (2, 1) falls through to
			// Event_Initialize.
			if( User.Instance.m_EventTrigger.Episode == 1
			 && User.Instance.m_EventTrigger.EventIdx == 1 )
			{
				EventManager.Instance.EventVerify( typeof(Event_Tutorial) );
			}
			else
			{
				EventManager.Instance.EventVerify( typeof(Event_Initialize) );			
			}
		}
	}
}
