/*
 * Builds and tears down the raid battle stage. OnPrepareSceneChange records whether the previous
 * stage was the lobby, and OnEnter reads that flag to decide whether to add an initializing step
 * and the loading page. OnEnter copies the scenario, map and floor ids from SpawnManager into
 * fields, queues the scene, bundle and light-probe loads, and then queues the private coroutines
 * in a fixed order. Those coroutines build the battle UI, item skills, camera, actors and effect
 * pools, then start the event system and battle timer. Most coroutines branch on
 * User.Instance.BattleReLaod.IsReLoad: one branch starts a fresh battle, the other rebuilds it
 * from reload data. OnExit stops the timer, pauses the event system, and destroys or clears what
 * the coroutines created.
 */
using InHouse.Framework;
using System.Collections;
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using System.Collections.Generic;
using Core.NavMeshPlus;
using Progress = InHouse.Framework.StageAid.Progress;

namespace GameStage
{
	/// <summary>
	/// Raid
	/// </summary>
	public class StgRaid : StageBase
	{
		// local variable
		bool	_bStgInit = false;
		/// <summary>
		/// Holds -1 until OnEnter copies it from SpawnManager. Together with _siBattleMapID it keys
		/// every TableBattle_Map_Info lookup in OnEnter, _InitSetting and PostLoadProc.
		/// </summary>
		int		_siScenarioID = -1;
		/// <summary>
		/// Also serves, with the floor id and a leading 0, as the key for TableBattle_Map_Area
		/// lookups in PostLoadProc and _WaitCharLoad.
		/// </summary>
		int		_siBattleMapID = -1;
		/// <summary>
		/// PostLoadProc overwrites this from User.Instance.RandomMapIndex. OnEnter set that value
		/// from this field, so the two agree unless RandomMapIndex changes between the calls.
		/// </summary>
		int		_siFloorID = -1;

		//-------------------------------------------------------------------------------------------------------
		// StageBase methods
		//-------------------------------------------------------------------------------------------------------
		public StgRaid() { }

		//
		public override int GetStageID(){ return (int)global::Stage.eSTAGELIST.Raid; }

		//
		public override void OnPrepareSceneChange()
		{
			// _bStgInit is written only here and read only in OnEnter. Arriving from the lobby
			// sets it true, so OnEnter skips CommonTasks.Initializing and the loading page.
			// Arriving from any other stage leaves it false, so both run.
			if (StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Lobby)
			{
				_bStgInit = true;
			}
			else
			{
				_bStgInit = false;
			}
			Progress.StepUpMain(1);
			
			Debug.Log( string.Format("{0}.OnPrepareSceneChange", GetType().Name) );
		}

		//
		public override void OnEnter()
		{
			Debug.Log( string.Format("{0}.OnEnter", GetType().Name) );

			if (_bStgInit == false)
			{
				// Queued only when the previous stage was not the lobby. It goes in before the
				// empty-scene load.
				StartTaskSerial( CommonTasks.Initializing(3F) );
			}
			
			// The empty scene and the memory cleanup are queued ahead of every map bundle, so they
			// come first in the queue.
			StartTaskSerial( CommonTasks.LoadEmptyScene() );
			StartTaskSerial( CommonTasks.MemoryCleaning(true, true) );

			if (_bStgInit == false)
			{
				CommonTasks.LoadLoadingPage();
			}

			NrAudioClipDownloaded.InitMainBGM();

			// Client Data Load [ Map ]

			_siScenarioID			= SpawnManager.Instance.CurrentScenarioID;
			// These three ids are read once per entry. All later table lookups in this class use
			// the copies in the fields.
			_siBattleMapID			= SpawnManager.Instance.CurrentBattleMapID;
			_siFloorID				= SpawnManager.Instance.CurrentFloorUnique;
			
			// PostLoadProc reads this value back into _siFloorID.
			User.Instance.RandomMapIndex = _siFloorID;//For Boss battle

			NrTableBattle_Map_Info tableInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(_siScenarioID, _siBattleMapID);

			// The path is the table's Map_Bundle_Path plus the platform suffix plus
			// ".assetbundle". For example, a path "bundle/map/raid01" with suffix S gives
			// "bundle/map/raid01S.assetbundle". The same string is reused as the key source for
			// the battle light probe below.
			string map_full_path = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", tableInfo.Map_Bundle_Path, TsPlatform.GetPlatformfix());
			StartTaskSerial( CommonTasks.LoadLevelSubScene(map_full_path, TsBundle.Option.IndependentFromStageStackName, false) );

			string allow_load_path = MelreLix.StringBuilder.StringFormat("bundle/map/bg_charactar_view{0}.assetbundle", TsPlatform.GetPlatformfix());
			StartTaskSerial( CommonTasks.LoadLevelSubScene(allow_load_path, TsBundle.Option.IndependentFromStageStackName, true) );

			// The guild camp bundle and its light probe load only for guild battles, meaning any
			// GuildBattleType other than NONE.
			if (User.Instance.GuildBattleType != eGuildBattleType.NONE)
			{
				allow_load_path = MelreLix.StringBuilder.StringFormat("bundle/map/guild_camp{0}.assetbundle", TsPlatform.GetPlatformfix());
				StartTaskSerial( CommonTasks.LoadLevelSubScene(allow_load_path, TsBundle.Option.IndependentFromStageStackName, true) );

				StartTaskSerial( LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_GuildCamp) );
			}

			// close ui
			UIFormManager.Instance.CloseUIForm<UIRaid_Matching>("Battle_Raid_Matching");
			// Closes the raid matching form and the start-vote form left open from the waiting
			// room.
			UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");

			// The battle probe is loaded from the map bundle path. _InitSetting later switches to
			// it, and OnExit removes it.
			StartTaskSerial( LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle, map_full_path) );
			StartTaskSerial( LightProbeSwitcher.Instance.Load(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View) );

			// The coroutines are queued in this order, and later ones use state that earlier ones
			// create. PostLoadProc calls UIBattle.Instance, which _CreateUIScript waits for.
			// _WaitCharLoad reads the actors created by _CreatePlayer. _CheckAllReady resets the
			// character flags only after FinishLoading has been queued.
			StartTaskSerial( _InitSetting() );
			StartTaskSerial( _CreateUIScript() );
			StartTaskSerial( _StartEPU() );
			StartTaskSerial( this.PostLoadProc() );
			StartTaskSerial( _CreatePlayer() );
			StartTaskSerial( _CreateEffect() );
			StartTaskSerial( _WaitMonster() );
			StartTaskSerial( _WaitEffect() );
			StartTaskSerial( _WaitCharLoad() );

			StartTaskSerial( _EventTriggerStart() );

			StartTaskSerial( CommonTasks.FinishLoading(null) );
			StartTaskSerial( this._CheckAllReady() );
		}

		//
		public override void OnExit()
		{
			Debug.Log( string.Format("{0}.OnExit", GetType().Name) );

			// Teardown mirrors the setup done in _EventTriggerStart and _CreateUIScript: the timer
			// stops, and the event processor is saved, paused and set back to Manual mode.
			BattleTimer.Instance.Stop();

			MonoEPU.Instance.Save();
			MonoEPU.Instance.Pause();
			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Manual);

			// These are the UIBattle and GroupCenter objects created in _CreateUIScript.
			GameObject.Destroy(UIBattle.Instance.gameObject);
			GameObject.Destroy(GroupCenter.Instance.gameObject);
			GridGroup.Instance.DeleteChildren();

			// remove touch input event
			InputTouch.Instance.SetInput(null);

			EffectManager.Instance.InitEffectPool();

			NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init, null, null);

			TutorialManager.Instance.CloseTutorialPanel();

			// Turned back on in _EventTriggerStart the next time the stage starts.
			EventManager.Instance.ActiveUpdate = false;			

			ActorCreateAgent.PreLoadEnemy =false;

			ActorManager.Instance.RemoveAll();
			BulletManager.Instance.RemoveAll();
			EffectManager.Instance.RemoveAll();
			// The NAMES form is fetched through OpenUIForm only so its entries can be deactivated.
			// If the form is null, this step is skipped.
			UINames names = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
			if (names != null)
			{
				names.DeActiveAll();
			}

			UIFormManager.Instance.CloseUIForm <UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

			// Removes the battle probe that OnEnter loaded from the map bundle.
			LightProbeSwitcher.Instance.RemoveProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

			// Ends the measurement that _InitSetting started for day and world raids. It runs only
			// when a checker instance exists.
			if (null != PerformanceChecker._check)
			{
				PerformanceChecker._check.PerformanceCheckEnd();
			}
		}

		//
		protected override void OnUpdateAfterStagePrework()
		{			
		}
		
		//-------------------------------------------------------------------------------------------------------
		// Loading tasks
		//-------------------------------------------------------------------------------------------------------
		IEnumerator _InitSetting()
		{
			// Stays false until _CreateEffect has requested all hit-effect pools.
			EffectManager.Instance.isLodingEnd = false;

			yield return true;

			// prepare battle
            NrTSingleton<QualityManager>.Instance.SceneQuality();
            ActorManager.Instance.GetUIBattleScenarioSelect.LoadEffect();

            // Only the ImageEffect component on the low-quality camera object is removed. A
            // missing camera object or component is skipped.
            if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
			{
				ImageEffect lowQualityImageEffect = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.gameObject.GetComponent<ImageEffect>();
				if (lowQualityImageEffect != null)
				{
					GameObject.Destroy(lowQualityImageEffect);
				}
			}			
			
			// Editor-only step. Shaders are reapplied to renderers under the four map roots.
			// Shader.Find with the skybox shader's own name rebinds the skybox to the shader of
			// that name found at runtime.
			if (TsPlatform.IsEditor == true)
			{
				MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map");
				MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_edit");
				MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_char");
				MelreLix.ShaderUtility.SetShaderSettingAtRenderer("@map_guild_camp");
				if (RenderSettings.skybox != null && RenderSettings.skybox.shader != null)
				{
					RenderSettings.skybox.shader = Shader.Find(RenderSettings.skybox.shader.name.ToString());
				}							
			}

			// Stays true through loading. _CheckAllReady sets it back to false.
			User.Instance.IsCreateBattleChar = true;
            
			// Client Data Load [ Map ]

			NrTableBattle_Map_Info	mapInfo		= NrTSingleton<TableBattle_Map_Info>.Instance.Get(_siScenarioID, _siBattleMapID);

			// Without a map row, both the performance check and the sound refresh are skipped. A
			// dayraid row starts the WeekRaid check, a worldraid row starts the WorldRaid check,
			// and other map types start none.
			if (mapInfo != null)
			{
				if (null != PerformanceChecker._check)
				{
					if (mapInfo.eMapType == eBATTLE_MAPTYPE.dayraid)
					{
						PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.WeekRaid);
					}
					else if (mapInfo.eMapType == eBATTLE_MAPTYPE.worldraid)
					{
						PerformanceChecker._check.PerformanceCheckStart(PerformanceChecker.eContentType.WorldRaid);
					}
				}

				UIOptionControl.RefreshSoundSetting(); //맵 타입에 따른 사운드 세팅을 적용 시킨다.
			}
			// The lobby environment shadow is hidden before the battle shadow is refreshed.
			NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, false );
			NrTSingleton<QualityManager>.Instance.RefreshEnvironmentShadow( QualityManager.eShadow.BATTLE );

			// Activates the battle probe that OnEnter queued with the map path.
			LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Battle);

			UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		}

		//
		IEnumerator _CreateUIScript()
		{
			// Each loading coroutine adds one quota at its start and adds 1 to progress at its
			// end. Eight coroutines do this, so a full load adds 8 quotas. _InitSetting, _StartEPU
			// and _CheckAllReady do not count.
			Progress.AddLoadingQuotas(1);
			yield return true;

			// create battle ui
			new GameObject("_Battle", typeof(Battle));
			new GameObject("UIBattle", typeof(UIBattle));
			new GameObject("GroupCenter", typeof(GroupCenter));

			// The battle input object is parented under the InputTouch object.
			GameObject goInputBattle = new GameObject("InputBattle", typeof(InputBattle));
			goInputBattle.transform.parent = InputTouch.Instance.transform;
			User.Instance.LogbIsAutoBattle_Raid = BATTLE_AUTOTYPE.AUTO_OFF;

			// Yields one frame at a time until UIBattle.Instance is available, because the lines
			// below dereference it.
			while (UIBattle.Instance == false)
				yield return true;

			UIBattle.Instance.IsBattleFinish = false;

			UINames names = UIFormManager.Instance.OpenUIForm<UINames>("NAMES");
			if (names != null)
			{
				names.Initialize();
			}

			// On a fresh battle, the battle forms are opened and hidden, the raid timer starts at
			// 0, and UI touch is disabled. On a reload, UI touch is enabled instead, and the
			// contribute form is opened only if the finish form is missing or inactive.
			if (User.Instance.BattleReLaod.IsReLoad == false)
			{
				UICharacters _UICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS");
				if (_UICharacters != null)
				{
					_UICharacters.Hide();
				}
			
				UIBattle_Main _BattleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
				if (_BattleMain != null)
				{
					_BattleMain.StartRaidTime(0);
					_BattleMain.Hide();
					_BattleMain.HideBossHP();
				}

				UIBattle_Raid_Main_Contribute _Battle_Raid_Main_Contribute = UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
				if(_Battle_Raid_Main_Contribute != null)
				{
					_Battle_Raid_Main_Contribute.Hide();
				}				
			
				UIBattle_Skill_Message _Battle_Skill_Message = UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message");
				if( _Battle_Skill_Message != null )
				{
					_Battle_Skill_Message.Hide();
				}
				
				UIPlayCount uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
				if( uiPlayCount != null )
				{
					uiPlayCount.Hide();
				}

				//UserInfo Close
				UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");

				UIFormManager.Instance.EnableUITouch(false);
			}
			else
			{
				UIBattleFinishNormal_Renew battleFinishRenew = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");

				if (battleFinishRenew == null || battleFinishRenew.gameObject.activeInHierarchy == false)
				{
					UIBattle_Raid_Main_Contribute _Battle_Raid_Main_Contribute = UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
				}

				UIFormManager.Instance.EnableUITouch(true);
			}

			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _StartEPU()
		{
			yield return true;

			// One request object is created and reinitialized with Init for each qualifying item
			// before it is added.
			clBATTLEROOM_USER_USE_ITEM		clUseItem;
			clUseItem = new clBATTLEROOM_USER_USE_ITEM();

			{
				User.Instance.m_UserSkillManager.Init();
				ITEM[]		_Item_Normal	=	User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_NORMAL);
				ITEM_INFO	_ItemInfo		=	null;

				int			i32Count	=	0;
				
				// Fills at most three item-skill slots in inventory order. Entries with no item
				// unique, no item info, or no bound battle skill are skipped. For example, the
				// items [empty, A with a skill, B without, C with a skill] put A in slot 0 and C
				// in slot 1. After three slots are filled, the loop still runs to the end but adds
				// nothing.
				for( int i = 0; i < _Item_Normal.Length; ++i )
				{
					if( i32Count >= 3 )
						continue;

					//장착한 아이템이 없으면 다음꺼 보기
					if( _Item_Normal[i].i32ItemUnique <= 0 )
						continue;

					_ItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item_Normal[i].i32ItemUnique);

					if( _ItemInfo == null )
						continue;
									
					//아이템 info의 binding skill이 0보다 커야만 사용하는 아이템 
					if( _ItemInfo.i32BattleSkillUnique <= 0 )
						continue;
					
					clUseItem.Init();
					// The slot index i32Count is passed to the skill manager and also used as the
					// index into UserUseItem.
					User.Instance.m_UserSkillManager.CreateItemSkill(1, _Item_Normal[i], i32Count);

					clUseItem.Item.AddItem(_Item_Normal[i]);

					clUseItem.skillIndex = User.Instance.m_UserSkillManager.GetSkillIndexByUnique( _Item_Normal[i].i32ItemUnique );				
					
					clUseItem.i64ItemUseCount = 0;
					clUseItem.bSendDB = false;

					// UserUseItem is indexed by slot, so it must hold at least three lists.
					User.Instance.UserUseItem[i32Count].Add(clUseItem);				

					i32Count = i32Count + 1;
				}    
			}
		}

		//
		IEnumerator PostLoadProc()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// Depends on UIBattle.Instance, which _CreateUIScript waited for earlier in the queue.
			UIBattle.Instance.SetUseAutoBattle(true);
			UIBattle.Instance.SetUseAutoSkill(false);

			// set camera
			if( null != Camera.main )
			{
				_siFloorID = User.Instance.RandomMapIndex;				
				// The battle camera components are added only once, when no CameraBattle exists
				// yet. At that point any CameraLobby component on the main camera is destroyed.
				if( CameraBattle.Instance == null )
				{
					Camera.main.gameObject.AddComponent<CameraBattle>();
					Camera.main.gameObject.AddComponent<TsFadeRayCaster>();
					MelreLix.HighlightingSystem.AddHighlightingMobile(true, 4, 2);
					CameraLobby camLobby = Camera.main.gameObject.GetComponent<CameraLobby>();
					if ( camLobby != null )
					{
						GameObject.Destroy(camLobby);
					}
				}
				//20160317 맵전체를 할때는 index가 0이다
				NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(0, _siBattleMapID, _siFloorID);
				// If the map area row is missing, an error is logged and both the nav grid context
				// and the camera orientation stay as they were.
				if( mapArea == null )
				{
					Debug.LogError("mapArea == null  _siBattleMapID=" + _siBattleMapID + "  _siFloorID=" + _siFloorID);
				}
				else
				{
					NavGridMain.SwitchContext( mapArea.cid );

					// The camera forward is Vector3.forward rotated by the table's Euler angles.
					// For example, (30,0,0) gives roughly (0,-0.5,0.866), which tilts the view 30
					// degrees downward. Field of view also comes from the row.
					Vector3 v3Forward = Vector3.Normalize( Quaternion.Euler( mapArea.Camera_Rotation[0] ) * Vector3.forward );
					Camera.main.transform.forward = v3Forward;
					Camera.main.fieldOfView = mapArea.CameraFov;
				}
				CameraBattle.Instance.GetCameraShake.ShakeInit();
			}
			
			// 자동 카메라 움직임 시작!
			CameraBattle.Instance.SetAutoCameraMoveUse( true );

			// Progress is reported before the world-raid cutscenes are requested.
			Progress.IncreaseProgress(1f);

			NrTableBattle_Map_Info	mapInfo		= NrTSingleton<TableBattle_Map_Info>.Instance.Get(_siScenarioID, _siBattleMapID);
			// For world raids only, the start, appear, finish and phase cutscenes are resolved
			// against the current map id and loaded.
			if (null != mapInfo && mapInfo.eMapType == eBATTLE_MAPTYPE.worldraid)
			{
				int CurrentMapID = SpawnManager.Instance.CurrentBattleMapID;
				Define.eCutScene cutscene = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Start, CurrentMapID);
				CutSceneManager.Instance.LoadCutScene(cutscene);
				cutscene = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Appear, CurrentMapID);
				CutSceneManager.Instance.LoadCutScene(cutscene);
				cutscene = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Finish, CurrentMapID);
				CutSceneManager.Instance.LoadCutScene(cutscene);
				cutscene = CutSceneManager.Instance.GetCutSceneType(Define.eCutScene.CutScene_WorldRaid_Phase, CurrentMapID);
				CutSceneManager.Instance.LoadCutScene(cutscene);
			}
		}

		//
		IEnumerator _CreatePlayer()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// A fresh battle waits for the character pack flag and then creates the raid
			// characters. A reload waits for both the hero and enemy arrays, then creates heroes
			// first and enemies second, using each record's slot, stats and x, y, z position.
			if (User.Instance.BattleReLaod.IsReLoad == false)
			{
				while (User.Instance.IsBattleCharPack == false)	yield return true;

				User.Instance.CreateRaidBattleChar();
			}
			else
			{
				while (null == User.Instance.BattleReLaod.HeroActor)	yield return true;
				while (null == User.Instance.BattleReLaod.EnemyActor)	yield return true;
				
				int			Count			= User.Instance.BattleReLaod.HeroActor.Length;
				for (int i = 0; i < Count; ++i)
				{
					PROTOCOL.BATTLE.BS_SUB_RELOAD_CHAR	ReloadChar	= User.Instance.BattleReLaod.HeroActor[i];
					ActorCreateAgent.CreatePlayer(ReloadChar.Slot, ReloadChar.CharUnique, ReloadChar.Kind ,ReloadChar.i64uid , TKString.NEWString(ReloadChar.UserName), ReloadChar.MaxHP
						, ReloadChar.HP, false, (short)ReloadChar.Level, new Vector3(ReloadChar.x, ReloadChar.y, ReloadChar.z), ReloadChar.DummyTeamID
						, (byte)ReloadChar.Grade, ReloadChar.Rarity, ReloadChar.IsFighting, ReloadChar.EquipItem, ReloadChar.AddSpeed, ReloadChar.i64ConditionAtb, 0, User.Instance.MyAllyType
						, ReloadChar.HeroConstellation, ReloadChar.IsShowCap, ReloadChar.IsShowDress);
				}

				// HeroActor is cleared once the heroes have been created.
				User.Instance.BattleReLaod.HeroActor = null;
				
				Count			= User.Instance.BattleReLaod.EnemyActor.Length;
				for (int i = 0; i < Count; ++i)
				{
					PROTOCOL.BATTLE.BS_SUB_RELOAD_CHAR	ReloadChar	= User.Instance.BattleReLaod.EnemyActor[i];
					ActorCreateAgent.CreateEnemy(ReloadChar.CharUnique, ReloadChar.Kind, (short)ReloadChar.Level, ReloadChar.x, ReloadChar.y, ReloadChar.z
						, (byte)ReloadChar.Grade, ReloadChar.Rarity, ReloadChar.ZoneIndex, ReloadChar.HP);
				}
			}

			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _WaitCharLoad()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// 캐릭터 로드를 기다린다.

			//아군 액터 초기화 될때까지 기다린다.
			while (false == ActorManager.Instance.IsFinishLoad(User.Instance.MyAllyType) )
			{
				// Yields until every actor on the user's own ally side reports that it has
				// finished loading.
				yield return true;
			}

			NrTableBattle_Map_Area mapArea = NrTSingleton<TableBattle_Map_Area>.Instance.Get(0, _siBattleMapID, _siFloorID);
			if( mapArea != null )
			{
				// Turns the ally characters toward the map area's Camera_View.
				ActorManager.Instance.SetCharRotate(User.Instance.MyAllyType, mapArea.Camera_View);
			}
			else
			{
				Debug.LogError("mapArea == null MapID:" + _siBattleMapID + " RandomMapIndex : " + _siFloorID);
			}

			//캐릭터 정보 Reload 요청
			if( User.Instance.BattleReLaod.IsReLoad )
			{
				// Asks the server for the previous battle-room state. The pooled request is
				// released right after it is sent.
				PROTOCOL.BATTLE.BS_BATTLEROOM_PREVIOUSSTATE_REQ		req	= Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLEROOM_PREVIOUSSTATE_REQ>();
				req.BattleRoomUniq = User.Instance.BattleRoomUnique;
				PROTOCOL.SendBattlePacket.GetInstance().SendObject(PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLEROOM_PREVIOUSSTATE_REQ, req);
				Core.Memory.ObjectPools.Release(req);

				Actor subActor = null;
				Actor mainActor = null;

				long tempTargetUnique = 0;

				// Scans the user's own side. The user's slot-1 actor becomes mainActor and sets
				// FocusUnique, and the slot-2 actor becomes subActor. Any fighting actor's unique
				// is stored as a fallback, so the last fighting actor in the list wins. If neither
				// own actor is alive, FocusUnique becomes that fallback, or 0 if no actor is
				// fighting, and grayscale is enabled. For example, the list [ally X fighting, own
				// slot 1 dead, own slot 2 dead] focuses X.
				List<Actor> actorLists = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				if(actorLists != null && actorLists.Count > 0)
				{
					int cnt = actorLists.Count;

					bool findFocus = false;
					for(int i=0; i<cnt; ++i)
					{
						Actor actor = actorLists[i];
						if(actor.PlayData.IsFighting == true)
							tempTargetUnique = actor.CharUnique;

						if(User.Instance.UserID == actor.UserID && actor.PlayData.BattleSlot == 1)// 본인이면
						{
							mainActor = actor;
							User.Instance.FocusUnique = actor.CharUnique;
							
							if(false == actor.PlayData.isDie())
								findFocus = true;
						}
						else if(User.Instance.UserID == actor.UserID && actor.PlayData.BattleSlot == 2)// 본인이 보조면
						{
							subActor = actor;
							if (false == actor.PlayData.isDie())
								findFocus = true;
						}
					}

					if(findFocus == false)
					{
						User.Instance.FocusUnique = tempTargetUnique;
						//리로드 후 캐릭터가 살아있는 캐릭이 없으면 회색으로 표시
						MelreLix.ShaderUtility.EnabledGrayScale(true);
					}
				}

				// The character panel is swapped only when the main actor is out of the fight and
				// the sub actor is fighting.
				if(mainActor != null && subActor != null
					&& mainActor.PlayData.IsFighting == false && subActor.PlayData.IsFighting == true)
				{
					UICharacters pchar = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS");
					if(pchar != null)
					{
						pchar.ChangeUIMyCharInfo(mainActor,subActor);
					}
				}

				UIBattle_Main battle_main = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");
				if(battle_main != null)
				{
					// The raid clock resumes from the reload start time, and the boss HP bar is
					// shown.
					battle_main.StartRaidTime(User.Instance.BattleReLaod.StartBattleTime);
					battle_main.ShowBossHP();
				}
					
			}

			//기본적으로 타게팅 된 캐릭터 페이드 효과를 켜준다
			Actor focusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
				
			// The focused actor gets the fade-target effect, and GroupCenter then selects the same
			// unique.
			if(focusActor != null)
			{
				focusActor.EnableFadeTarget(true);
			}

			GroupCenter.Instance.SelectOneCharacter(User.Instance.FocusUnique);


			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _WaitMonster()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// 몬스터 로딩을 기다린다.
			if (User.Instance.BattleReLaod.IsReLoad == false)
			{
				// Only a fresh battle waits here, until LoadEnemyCount reaches EnemyMAX. A reload
				// skips the wait because _CreatePlayer created the enemies directly from reload
				// data.
				while ( ActorCreateAgent.LoadEnemyCount < ActorCreateAgent.EnemyMAX )
					yield return true;
			}
			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _CreateEffect()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;
			
			// 타격 이펙트를 만들어둔다.
			SFXEffect.BaseData	baseData;

			// 기본 타격 이펙트
			baseData = EffectUtility.MakeEffectBaseData( new Vector3( 10000, 10000, 10000 ), "FX_HIT_DEFAULT_RED" );
			// Each pool is built at (10000, 10000, 10000). The default hit and monster-emerge
			// pools hold 5 entries each, and the critical pool holds 3.
			EffectManager.Instance.CreateEffectPool( baseData, EffectUtility.OnCallbak, "FX_HIT_DEFAULT_RED", 5, true );

			// 등장 이펙트
			baseData = EffectUtility.MakeEffectBaseData( new Vector3( 10000, 10000, 10000 ), "ETC_FX_MONSTER_EMERGE" );
			EffectManager.Instance.CreateEffectPool( baseData, EffectUtility.OnCallbak, "ETC_FX_MONSTER_EMERGE", 5, true );

			// 크리티컬 이펙트
			baseData = EffectUtility.MakeEffectBaseData( new Vector3( 10000, 10000, 10000 ), "FX_HIT_BLOOD_CRITICAL" );
			EffectManager.Instance.CreateEffectPool( baseData, EffectUtility.OnCallbak, "FX_HIT_BLOOD_CRITICAL", 3, true );

			// Set right after the pools are requested. _WaitEffect then polls
			// IsEffectPoolWorkingEnd until the pool work is done.
			EffectManager.Instance.isLodingEnd = true;
			
			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _WaitEffect()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// 이펙트 로딩을 기다린다.
			while (EffectManager.Instance.IsEffectPoolWorkingEnd() == false)
				yield return true;

			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _EventTriggerStart()
		{
			Progress.AddLoadingQuotas(1);
			yield return true;

			// 1. 이벤트 시스템
			MonoEPU.Instance.ChangeMode(EPU.Plugins.Mode.Manual);
			MonoEPU.Instance.Clear();
			MonoEPU.Instance.Resume();

			// 2. 전투 타이머
			BattleTimer.Instance.Clear();
			// The timer is cleared before playing, so each entry starts from a reset timer. OnExit
			// stops it.
			BattleTimer.Instance.Play();


			// User State Start Req
			PROTOCOL.BATTLE.BS_BATTLE_BATTLEUSER_STATE_START_REQ	req	= Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_BATTLEUSER_STATE_START_REQ>();
			// Reports user state 1 for this battle room through a pooled request that is released
			// after sending.
			req.i16userstate = 1;
			req.BattleUnique = User.Instance.BattleRoomUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject( PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_BATTLEUSER_STATE_START_REQ, req );
			Core.Memory.ObjectPools.Release(req);

			// Updates are enabled before Event_StageIn is verified.
			EventManager.Instance.ActiveUpdate = true;
			EventManager.Instance.EventVerify(typeof(Event_StageIn));
			// A fresh battle takes the saved auto-battle setting, using the raid setting or the
			// guild-raid setting depending on GuildBattleType. A reload keeps the current
			// IsAutoBattle value.
			if(User.Instance.BattleReLaod.IsReLoad == false)
			{
				if (User.Instance.GuildBattleType == eGuildBattleType.NONE)
					ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.GetAutoBattle_Raid());
				else
					ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.GetAutoBattle_GuildRaid());
			}
			else
			{
				ActorManager.Instance.GetUIBattle_Main.SetAutoBattle(User.Instance.IsAutoBattle);

				//VIP 관전 처리
				if(User.Instance.EventScene != eBattleRoomEventScene.NONE)
				{
					// A pending event scene is cleared locally, and NONE is sent to the server for
					// this battle room.
					User.Instance.EventScene = eBattleRoomEventScene.NONE;

					PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ	event_req	= Core.Memory.ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();
					event_req.BattleRoomUnique = User.Instance.BattleRoomUnique;
					event_req.byEventScene = (byte)eBattleRoomEventScene.NONE;
					PROTOCOL.SendBattlePacket.GetInstance().SendObject( PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ, event_req);
					Core.Memory.ObjectPools.Release(event_req);
				}
			}
			
			StgFogControll fogController	= StgFogControll.m_Object.GetComponent<StgFogControll>();
			// The stage fog distance is applied only when a fog controller component is found.
			if (fogController)
				fogController.FogDistanceControll( StgFogControll.eFOG_TYPE.FOG_STAGE );

			Progress.IncreaseProgress(1f);
		}

		//
		IEnumerator _CheckAllReady()
		{
			yield return true;

			// Resets both character-creation flags now that loading has been queued through to
			// completion.
			User.Instance.IsBattleCharPack = false;
			User.Instance.IsCreateBattleChar = false;

			Camera mainCame = Camera.main;
			if( mainCame != null )
			{
				// The main camera is set to clear with the skybox. Blur, ImageEffect slot 4 and
				// desaturation are switched off. The ImageEffect is then disabled and re-enabled.
				mainCame.clearFlags = CameraClearFlags.Skybox;
				GameObject objCam = mainCame.gameObject;
				TeldeTec_Blur tempBlur = objCam.GetComponent<TeldeTec_Blur>();
				if (null != tempBlur)
				{
					tempBlur.enabled=false;
				}

				ImageEffect tempImageEffect = objCam.GetComponent<ImageEffect>();
				if (null != tempImageEffect)
				{
					tempImageEffect.isOn[4] = false;
				}
				
				DesaturateEffect tempGray = objCam.GetComponent<DesaturateEffect>();
				if (null != tempGray)
				{
					tempGray.enabled = false;
				}
				//부모자식 관계가 있으면 Update 필요
				if (null != tempImageEffect)
				{
					tempImageEffect.enabled = false;
					tempImageEffect.enabled = true;
				}
			}

			// The view-UI camera is hidden only when both it and the main camera exist.
			if (NrTSingleton<ViewUIManager>.Instance.ViewCamera != null
				&& mainCame != null )
			{
				NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.SetActive(false);
			}

			ActorManager.Instance.ShowBattleRoomOutUser();
		}

		//
		void _After_CloseLoadingPage()
		{
			// Only shows quest completion.
			User.Instance.ShowQuestComplete();
		}
	}
}
