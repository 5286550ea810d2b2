/*
 * Runs the lobby's challenge menu, a form whose buttons lead to PVP, world and weekly raids, maze,
 * temple, expedition, camp and scenario content. BindUIControls and BindUIEvents wire named child
 * objects and click handlers. Init clears the shared world-raid table and loads the background.
 * Open then decides for each content whether its button is hidden, shown locked or live, and
 * refreshes the badge labels through UpdateNotifyAlarm. The expedition, duel, maze, raid and
 * temple click handlers check the lock overlay that Open left active, so Open must run before
 * those clicks act. Raid map state arrives through SetOpenRaidStage and SetOpenGuildConquerStage,
 * and UpdateForm replays the scenario icon effect and re-checks day-raid data.
 */
using System.Collections.Generic;
using Core;
using foundation;
using InHouse.Framework;
using UnityEngine;

public class UILobbyChallenge : UIForm
{
	/// <summary>
	/// Each value is also an index into m_lbNotifyCount, and MAX sizes that array at 7 slots. Team
	/// PVP has no entry, so it never gets a badge label.
	/// </summary>
	public enum eCHALLENGE_MENU : int
	{
		PVP = 0,
		RAID_WORLD = 1,
		RAID_DAY = 2,
		MAZE = 3,
		TEMPLE = 4,
		EXPEDITION = 5,
		CAMP = 6,

		MAX = 7,
	};

	/// <summary>
	/// Filled in Init from an asset bundle; it keeps whatever texture it had if loading returns
	/// null.
	/// </summary>
	private UITexture m_texBG;								// 배경 텍스쳐

	private UIButton m_btnExpedition;
	private UIButton m_btnPVP_HeroDuel;
	private UIButton m_btnPVP_TeamPVP;
	private UIButton m_btnMaze;
	private UIButton m_btnRaid_Weekly;
	private UIButton m_btnRaid_World;
	private UIButton m_btnDepravityTemple;
	/// <summary>
	/// Full-screen blocker object; Open turns it off, and other code can raise it through
	/// SetNonClickCollider to stop touches reaching the menu.
	/// </summary>
	private Transform _trNonClickCollider;	//터치래이어

	private UIButton m_btScenario;
	private UIButton m_btCamp;
	private UIButton _btnHelpInfo;

	/// <summary>
	/// Background effect made once in Open and removed in Close; the null check in Open keeps
	/// reopening from stacking copies.
	/// </summary>
	private SFXEffect _Effect;
	/// <summary>
	/// Scenario icon effect, created lazily and replayed on a random delay from UpdateForm.
	/// </summary>
	private SFXEffect m_EffectScenario;

	/// <summary>
	/// One badge label per eCHALLENGE_MENU slot, bound under each button's transform in
	/// BindUIControls.
	/// </summary>
	private UILabel[] m_lbNotifyCount = new UILabel[(int)eCHALLENGE_MENU.MAX];

	/// <summary>
	/// Set only by SetOpenGuildConquerStage and read back through ConquerRaidMapID.
	/// </summary>
	private int m_i32ConquerRaidMapID = 0;  // 길드 점령전

	/// <summary>
	/// Weekly raid map IDs for days 1 to 5, held in slots 0 to 4; filled by SetOpenRaidStage and
	/// handed to the raid entry form together with m_bRaidOpen.
	/// </summary>
	private int[] m_i32RaidWeeklyMapID = new int[5];
	/// <summary>
	/// Parallel to m_i32RaidWeeklyMapID: slot i is true only when that day's map was reported as
	/// open.
	/// </summary>
	private bool[] m_bRaidOpen = new bool[5];

	/// <summary>
	/// Static, so every instance of this form and any outside reader see the same map-ID to state
	/// table; Init clears it before new raid data is added.
	/// </summary>
	static Dictionary<int, short> m_dicWorldRaid_Normal = new Dictionary<int, short>();  // 레이드 월드 - 스테이지
	/// <summary>
	/// Also static; SetOpenRaidStage overwrites it with a fixed value each time a world-raid map is
	/// reported.
	/// </summary>
	static int m_WorldRaidMapID_Hard = 0;			// 레이드 월드 - 하드 스테이지
	public int ConquerRaidMapID	{	get {return m_i32ConquerRaidMapID; }	}	// 길드 점령전
	public static Dictionary<int, short> dicWorldRaid_Normal { get { return m_dicWorldRaid_Normal; } }
	public static int WorldRaidMapID_Hard { get { return m_WorldRaidMapID_Hard; } }			// 레이드 월드 - 하드 스테이지

	private UISprite Expedition_Sprite;
	private UISprite PVP_Sprite;
	private UISprite TeamPVP_Sprite;
	private UISprite Maze_Sprite;
	private UISprite Weekly_Raid_Sprite;
	private UISprite World_Raid_Sprite;
	private UISprite DepravityTemple_Sprite;
	private UISprite Camp_Sprite;

    /// <summary>
    /// Lock overlays found by SetLockedChildObject; when one is active, the matching click handler
    /// returns at once.
    /// </summary>
    private GameObject Expedition_Sprite_Locked;
    private GameObject PVP_HeroDuel_Sprite_Locked;
    private GameObject PVP_Team_Sprite_Locked;
    private GameObject Maze_Sprite_Locked;
    private GameObject WorldRaidSprite_Locked;
    private GameObject WeeklyRaidSprite_Locked;
    private GameObject DepravityTemple_Sprite_Locked;
    private GameObject Camp_Sprite_Locked;

	/// <summary>
	/// Tick value of the last day-raid data check, compared in UpdateForm to decide when to check
	/// again.
	/// </summary>
	private long _i64LastDayRaidUpdateTick = 0;

	/// <summary>
	/// Timer that spaces out replays of the scenario icon effect in UpdateForm.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cDelayTime = new MelreLix.TimesUtility.CDelayTime();

	/// <summary>
	/// Order matters here: the buttons must be bound before SetLockedChildObject searches their
	/// children, and the lock objects must be found before SetLockedLabelTexts writes into them.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl<UITexture>(ref m_texBG, "Texture_BGImg");
		BindControl<UIButton>(ref m_btnExpedition, "Btn_Expedition");
		BindControl<UIButton>(ref m_btnPVP_HeroDuel, "Btn_HeroDuel");
		BindControl<UIButton>(ref m_btnPVP_TeamPVP, "Btn_TeamPVP");
		BindControl<UIButton>(ref m_btnMaze, "Btn_Maze");
		BindControl<UIButton>(ref m_btnRaid_Weekly, "Btn_WeeklyRAID");
		BindControl<UIButton>(ref m_btnRaid_World, "Btn_WorldRAID");
		BindControl<UIButton>(ref m_btnDepravityTemple, "Btn_DepravityTemple");

		BindControl<Transform>(ref _trNonClickCollider, "Sprite_Bg");

		BindControl<UIButton>(ref m_btScenario, "Btn_Start_Story");
		BindControl<UIButton>(ref m_btCamp, "Btn_Barracks");
		BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");

		// Each call fills both the lock overlay and the button's normal icon sprite from the
		// button's direct children.
		SetLockedChildObject(m_btnExpedition, ref Expedition_Sprite_Locked, ref Expedition_Sprite);
		SetLockedChildObject(m_btnPVP_HeroDuel, ref PVP_HeroDuel_Sprite_Locked, ref PVP_Sprite);
		SetLockedChildObject(m_btnPVP_TeamPVP, ref PVP_Team_Sprite_Locked, ref TeamPVP_Sprite);
		SetLockedChildObject(m_btnMaze, ref Maze_Sprite_Locked, ref Maze_Sprite);
		SetLockedChildObject(m_btnRaid_Weekly, ref WeeklyRaidSprite_Locked, ref Weekly_Raid_Sprite);
		SetLockedChildObject(m_btnRaid_World, ref WorldRaidSprite_Locked, ref World_Raid_Sprite);
		SetLockedChildObject(m_btnDepravityTemple, ref DepravityTemple_Sprite_Locked, ref DepravityTemple_Sprite);
		SetLockedChildObject(m_btCamp,ref Camp_Sprite_Locked,ref Camp_Sprite);

		// Writes each content's limit text into the labels under its lock overlay; the camp and
		// team PVP overlays get no text here.
		SetLockedLabelTexts(ref WorldRaidSprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.WORLDRAID);
        SetLockedLabelTexts(ref WeeklyRaidSprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.DAYRAID);
		SetLockedLabelTexts(ref Maze_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.MAZEBATTLE);
        SetLockedLabelTexts(ref PVP_HeroDuel_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.PVP);
        SetLockedLabelTexts(ref Expedition_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.EXPEDITION);
        SetLockedLabelTexts(ref DepravityTemple_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.S_TEMPLE);

		// Badge labels are searched under each button's transform, so a label that is moved out of
		// its button would not be found.
		BindControl<UILabel>(m_btnPVP_HeroDuel.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP], "Label_HeroDue");
		BindControl<UILabel>(m_btnRaid_World.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD], "Label_WorldRAID");
		BindControl<UILabel>(m_btnRaid_Weekly.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY], "Label_WeeklyRAID");
		BindControl<UILabel>(m_btnMaze.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.MAZE], "Label_Maze");
		BindControl<UILabel>(m_btnDepravityTemple.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.TEMPLE], "Label_DepravityTemple");
		BindControl<UILabel>(m_btnExpedition.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION], "Label_Expedition");
		BindControl<UILabel>(m_btCamp.transform, ref m_lbNotifyCount[(int)eCHALLENGE_MENU.CAMP], "Label_Barracks");
	}

	/// <summary>
	/// Links each button to its handler; Team PVP only shows a notice, and Camp opens its form
	/// without checking a lock.
	/// </summary>
	public override void BindUIEvents()
	{
		BindEvent(m_btnExpedition, BtnClick_Expedition);
		BindEvent(m_btnPVP_HeroDuel, BtnClick_HeroDuel);
		BindEvent(m_btnPVP_TeamPVP, BtnClick_TeamPVP);
		BindEvent(m_btnMaze, BtnClick_Maze);
		BindEvent(m_btnRaid_Weekly, BtnClick_RaidWeekly);
		BindEvent(m_btnRaid_World, BtnClick_RaidWorld);
		BindEvent(m_btnDepravityTemple, BtnClick_DepravityTemple);

		BindEvent(m_btScenario, BtnClick_Scenario);
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
		BindEvent(m_btCamp, BtnClick_Camp);
	}

	/// <summary>
	/// Scans only direct children: the child named "Sprite_Locked" becomes childObj, and any other
	/// child carrying a UISprite becomes sprite, so with two such children the later one wins. The
	/// else-if keeps the lock object from being taken as the icon even if it has a UISprite. When
	/// nothing matches, the ref arguments keep their earlier values.
	/// </summary>
	public void SetLockedChildObject(UIButton _control, ref GameObject childObj, ref UISprite sprite)
	{
		for (int i = 0; i < _control.gameObject.transform.childCount; ++i)
		{
			Transform childObjTransform = _control.gameObject.transform.GetChild(i);
			UISprite childSprite = childObjTransform.gameObject.GetComponent<UISprite>();
			if (childObjTransform.gameObject.name == "Sprite_Locked")		// 자물쇠 오브젝트 찾기
			{
				childObj = childObjTransform.gameObject;
			}
			else if ( childSprite != null )
			{
				sprite = childSprite;
			}
		}
	}

    /// <summary>
    /// Every UILabel among the overlay's direct children gets the same limit text for eLimit;
    /// children without a label are skipped.
    /// </summary>
    private void SetLockedLabelTexts(ref GameObject obj, Teldetec.COMMON.eHEROCONTENTLIMIT eLimit)
    {
        for (int i = 0; i < obj.transform.transform.childCount; ++i)
        {
            Transform childObjTransform = obj.transform.GetChild(i);
            UILabel childLabel = childObjTransform.gameObject.GetComponent<UILabel>();
            if ( childLabel != null )
            {
                childLabel.text = foundation.NrTSingleton<Hero_Contentlimit>.Instance.GetString(eLimit);
            }
        }
    }

    /// <summary>
    /// Toggles each direct child of the button but leaves the button object itself as it is.
    /// </summary>
    public void SetActiveChildObjects(UIButton _control, bool IsActive)
    {
        for (int i = 0; i < _control.gameObject.transform.childCount; ++i)
        {
            Transform childObjTransform = _control.gameObject.transform.GetChild(i);
            childObjTransform.gameObject.SetActive(IsActive);
        }
    }

	/// <summary>
	/// Runs base.Init first so the framework's setup is done before these controls are used.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Expedition and team PVP buttons are forced visible here; Open later only changes their
		// inner sprites or lock overlays.
		m_btnExpedition.gameObject.SetActive(true);
		m_btnPVP_TeamPVP.gameObject.SetActive(true);

		m_dicWorldRaid_Normal.Clear();
		// Builds the bundle path from a fixed folder, a fixed name and the platform postfix; with
		// postfix P it becomes "bundle/ui_image/bg/texture_challenge_bgP.assetbundle".
		string pngFilePath = string.Format("{0}texture_challenge_bg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(pngFilePath, m_texBG, null);
        if (texture != null)
        {
            m_texBG.mainTexture = texture;
        }
	}

	/// <summary>
	/// Sets up the form each time it is shown: records the day-raid check time, prepares effects,
	/// then sets each content's visibility and lock state before badges are refreshed at the end.
	/// </summary>
	public override void Open()
	{
		base.Open();

		// Starts the day-raid timer from the time of opening, so UpdateForm's first re-check comes
		// one full interval later.
		_i64LastDayRaidUpdateTick = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();

		_initButtonIconEffect();

		SetNonClickCollider(false);

		// The effect is only created while the form's object is active in the hierarchy, and only
		// once, because _Effect stays set until Close removes it.
		if (_Effect == null && gameObject.activeInHierarchy)
        {
			SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(gameObject, "FX_BG_CHALLENGEMODE");
			_Effect = EffectManager.Instance.CreateEffect(effectBaseData, EffectCallBack);

			if (_Effect)
			{
				_Effect.transform.localScale = Vector3.one;
			}
		}

		// Marks the user as inside a building with challenge content type, which other handlers
		// refine when a sub-content is entered.
		User.Instance.IsEnterBuilding = true;
        User.Instance.ContentsType = Define.eContentsType.Challenge;

		// World raid has three states: if the content limit applies, the whole button is hidden;
		// if the hero limit applies, the lock overlay replaces the icon; otherwise the button and
		// icon are shown and the overlay is turned off.
		if (NrTSingleton<ContentLimit>.Instance.IsLimitWorldRaid())
		{
			m_btnRaid_World.gameObject.SetActive(false);
		}
		else
		{
            if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.WORLDRAID) == true)
            {
                // If no lock overlay was found, the locked case changes nothing and the icon keeps
                // its last state.
                if (WorldRaidSprite_Locked != null)
                {
                    WorldRaidSprite_Locked.SetActive(true);
                    World_Raid_Sprite.gameObject.SetActive(false);
                }
            }
            else
            {
                m_btnRaid_World.gameObject.SetActive(true);
                World_Raid_Sprite.gameObject.SetActive(true);
                if (WorldRaidSprite_Locked != null)
                    WorldRaidSprite_Locked.SetActive(false);
            }
		}

		// Weekly raid follows the same three-state rule as world raid, but its unlocked branch
		// shows only the icon and does not re-activate the button.
		if( NrTSingleton<ContentLimit>.Instance.IsLimitDayRaid() )
		{
            m_btnRaid_Weekly.gameObject.SetActive(false);
		}
		else
		{
            if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.DAYRAID) == true)
            {
                if (WeeklyRaidSprite_Locked != null)
                {
                    WeeklyRaidSprite_Locked.SetActive(true);
                    Weekly_Raid_Sprite.gameObject.SetActive(false);
                }
            }
            else
            {
                Weekly_Raid_Sprite.gameObject.SetActive(true);
                if (WeeklyRaidSprite_Locked != null)
                    WeeklyRaidSprite_Locked.SetActive(false);
            }
		}

		// Hero duel uses the same pattern with the PVP content and hero limits.
		if( NrTSingleton<ContentLimit>.Instance.IsLimitPVP() )
		{
			m_btnPVP_HeroDuel.gameObject.SetActive(false);
		}
		else
		{		
            if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.PVP) == true)
            {
                if (PVP_HeroDuel_Sprite_Locked != null)
                {
                    PVP_HeroDuel_Sprite_Locked.SetActive(true);
                    PVP_Sprite.gameObject.SetActive(false);
                }
            }
            else
            {
                PVP_Sprite.gameObject.SetActive(true);
                if (PVP_HeroDuel_Sprite_Locked != null)
                    PVP_HeroDuel_Sprite_Locked.SetActive(false);
            }
		}

        // Maze, expedition, temple and camp have no content-limit check, so their buttons are
        // never hidden here, only shown locked or unlocked.
        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.MAZEBATTLE) == true)
        {
            if (Maze_Sprite_Locked != null)
            {
                Maze_Sprite_Locked.SetActive(true);
                Maze_Sprite.gameObject.SetActive(false);
            }
        }
        else
        {
            Maze_Sprite.gameObject.SetActive(true);
            if (Maze_Sprite_Locked != null)
                Maze_Sprite_Locked.SetActive(false);
        }

        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.EXPEDITION) == true)
        {
            if (Expedition_Sprite_Locked != null)
            {
                Expedition_Sprite_Locked.SetActive(true);
                Expedition_Sprite.gameObject.SetActive(false);
            }
        }
        else
        {
            Expedition_Sprite.gameObject.SetActive(true);
            if (Expedition_Sprite_Locked != null)
                Expedition_Sprite_Locked.SetActive(false);
        }

        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.DEPRAVITYTEMPLE) == true)
        {
            if (DepravityTemple_Sprite_Locked != null)
            {
                DepravityTemple_Sprite_Locked.SetActive(true);
                DepravityTemple_Sprite.gameObject.SetActive(false);
            }
        }
        else
        {
            DepravityTemple_Sprite.gameObject.SetActive(true);
            if (DepravityTemple_Sprite_Locked != null)
                DepravityTemple_Sprite_Locked.SetActive(false);
        }

        // The camp overlay follows the S_TEMPLE hero limit, the same limit type whose text was
        // written into the temple overlay.
        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.S_TEMPLE) == true)
        {
            if (Camp_Sprite_Locked != null)
            {
                Camp_Sprite_Locked.SetActive(true);
                Camp_Sprite.gameObject.SetActive(false);
            }
        }
        else
        {
            Camp_Sprite.gameObject.SetActive(true);
            if (Camp_Sprite_Locked != null)
                Camp_Sprite_Locked.SetActive(false);
        }

		// Opens or reuses the achievement side form, hides its guide bubble and shows its left
		// menu; Close turns the bubble back on.
		UILobbyContent_Achievement achievement = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (achievement != null)
        {
            achievement.ShowGuideQuest_AlramBubble(false);
			achievement.SetLeftMenu(true);
        }

        UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");

        User.Instance.ShowQuestComplete();

		NrTSingleton<FiveRocksEventManager>.Instance.Placement("challenge");

        // The day-raid data check runs before the badge update so the weekly raid count it reads
        // is current.
        User.Instance.m_UserDayRaidManager.DayRaidDataCheck();
		UpdateNotifyAlarm();
    }

    /// <summary>
    /// Reparents the background effect under the object named in its base data and resets scale and
    /// position, then sets its renderers to a fixed render queue.
    /// </summary>
    private void EffectCallBack(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3002);

    }

	/// <summary>
	/// For world raids the state is stored in the shared dictionary; adding and overwriting are
	/// split because Add throws on a duplicate key. For day raids only days 1 to 5 are kept, and
	/// days 0 and 6 return early. Example: i32DayOfWeek 3 with eRaidMap_Open writes raidMapID to
	/// slot 2 and true to m_bRaidOpen[2]; any other state writes false. Other map types are
	/// ignored.
	/// </summary>
	public void SetOpenRaidStage(Teldetec.COMMON.RaidMapOpenType raidmapType,
								int raidMapID,
								Teldetec.COMMON.RaidMapState mapState = Teldetec.COMMON.RaidMapState.eRaidMap_Open,
								int i32DayOfWeek = 0)
	{
		// 월드 레이드
		if(raidmapType == Teldetec.COMMON.RaidMapOpenType.eRaidWorldType )
		{
			if (m_dicWorldRaid_Normal.ContainsKey(raidMapID) == false)
			{
				m_dicWorldRaid_Normal.Add(raidMapID, (short)mapState);
			}
			else
			{
				m_dicWorldRaid_Normal[raidMapID] = (short)mapState;
			}
			m_WorldRaidMapID_Hard = 900;
		}
		else if(raidmapType == Teldetec.COMMON.RaidMapOpenType.eRaidDayType )
		{
			if(i32DayOfWeek == 0 || i32DayOfWeek == 6)
			{
				return;
			}
			m_i32RaidWeeklyMapID[i32DayOfWeek - 1] = raidMapID;

			bool bOpen = false;
			if( mapState == Teldetec.COMMON.RaidMapState.eRaidMap_Open )
			{
				bOpen = true;
			}

			m_bRaidOpen[i32DayOfWeek - 1] = bOpen;
		}
	}

	/// <summary>
	/// Only a GUILD_RAID type updates the conquer map ID; other types leave it unchanged.
	/// </summary>
	public void SetOpenGuildConquerStage( Teldetec.COMMON.RaidMapOpenType raidmapType, int ConquerRaidMapID )
	{
		if( raidmapType == Teldetec.COMMON.RaidMapOpenType.GUILD_RAID )
		{
			m_i32ConquerRaidMapID = ConquerRaidMapID;
		}
	}

	/// <summary>
	/// With isNewOpen set, a panel title is opened only if none is registered yet for this form's
	/// object name, and its back action is wired to BtnClick_ClosePanel.
	/// </summary>
	public void SendReqOpenStage( bool isNewOpen = false)
	{
		if (isNewOpen == true && UIFormManager.Instance.IsTitleGameObjectData(base.gameObject.name) == false)
		{
			string sTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("821");
			UIFormManager.Instance.OpenNewTitle(sTitle, new UIPanelTitle.ClickDelegateBack(this.BtnClick_ClosePanel), this.gameObject.name, string.Empty,UIPanelTitle.eNotifyTransformePosition.eLeft);
		}

		// Hides chat and the lobby player location while the menu is up; BtnClick_ClosePanel
		// restores both.
		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        UILobbyMain lobby = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
        if (lobby != null)
            lobby.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_None);

        // Asks the server for guild raid map state, whose result comes in through
        // SetOpenGuildConquerStage.
        User.Instance.Send_GS_RAIDMAPOPEN_REQ(Teldetec.COMMON.RaidMapOpenType.GUILD_RAID);

		// 입장시 연출
		if (User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.Maze)
		{
			BtnClick_Maze();

		}
		else if (User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.PVP)
		{
			BtnClick_HeroDuel();
		}
		else if(User.Instance.ShortCutInfo.eEnterBuildingType == Define.eBuildingType.DepravityTemple)
		{
			BtnClick_DepravityTemple();
		}

		// Clears the shortcut so it is used once and not replayed the next time this method runs.
		User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.none;
	}

	public void SetNonClickCollider(bool isActive)
	{
		_trNonClickCollider.gameObject.SetActive(isActive);
	}

    /// <summary>
    /// Returns early while the lock overlay is active; this overlay must exist, because its
    /// activeSelf is read without a null check.
    /// </summary>
    private void BtnClick_Expedition()
    {
        if (Expedition_Sprite_Locked.activeSelf == true)
            return;

        User.Instance.ContentsType = Define.eContentsType.Challenge_Expedition;
        UIFormManager.Instance.OpenUIForm<UIExpedition_Info>("Expedition_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    /// <summary>
    /// Reuses the PVP lobby form and opens it only if it is not already active and enabled, so a
    /// second click does not reopen it.
    /// </summary>
    private void BtnClick_HeroDuel()
    {
		if (PVP_HeroDuel_Sprite_Locked.activeSelf == true)
			return;

        User.Instance.ContentsType = Define.eContentsType.Challenge_PVP;

		UIPVP_LobbyMain Obj = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if ( Obj != null && Obj.isActiveAndEnabled == false )
		{
			Obj.Open();
			Obj.SetPanelTitle();
		}
    }

	/// <summary>
	/// Only shows a timed notice built from table text; no team PVP screen is opened.
	/// </summary>
	private void BtnClick_TeamPVP()
    {
		UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("267"), 2.5f, 0.0f);
    }

	private void BtnClick_DepravityTemple()
	{
        if (DepravityTemple_Sprite_Locked.activeSelf == true)
            return;

		// Sets the content type, then sends a dungeon element data request every time; each packet
		// object is taken from the pool and released right after sending.
		User.Instance.ContentsType = Define.eContentsType.Challenge_DepravityTemple;
		{
			PROTOCOL.GAME.GS_DUNGEON_ELEMENT_DATA_REQ packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DUNGEON_ELEMENT_DATA_REQ>();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DUNGEON_ELEMENT_DATA_REQ, packet);
			Core.Memory.ObjectPools.Release(packet);
		}

		// 이전 타임 체크
		if( User.Instance.m_NewDepravityTempleManager.IsTimeCheck() == false )
		{
			PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_TIME_CHECK_REQ packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_TIME_CHECK_REQ>();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_TIME_CHECK_REQ, packet);
			Core.Memory.ObjectPools.Release(packet);
		}

        UIFormManager.Instance.OpenUIForm<UIDepravityTemple> ("Depravity_Temple", TsLoadRequest.LoadType.None, "UI Root (2D)");
	}

	/// <summary>
	/// Opens the maze stage select only when it is not already active, then initializes it after
	/// Open.
	/// </summary>
	private void BtnClick_Maze()
	{
        if (Maze_Sprite_Locked.activeSelf == true)
            return;

		UIMazeBattle_StageSelect mazeStageSelect = UIFormManager.Instance.GetUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);

        if ( mazeStageSelect != null && mazeStageSelect.isActiveAndEnabled == false)
        {
            mazeStageSelect.Open();

			mazeStageSelect.Initialize();
        }
	}

	/// <summary>
	/// After opening and initializing the raid entry form, passes it the weekly map IDs and open
	/// flags that SetOpenRaidStage filled in.
	/// </summary>
	public void BtnClick_RaidWeekly()
	{
        if (WeeklyRaidSprite_Locked.activeSelf == true)
            return;

		User.Instance.ContentsType = Define.eContentsType.Challenge_Raid_Day;
		UIEnterBattle_Raid Raid_WeekEnter = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE", "UI Root (2D)", TsLoadRequest.LoadType.None);

		if ( Raid_WeekEnter != null && Raid_WeekEnter.isActiveAndEnabled == false)
		{
			Raid_WeekEnter.Open();
			Raid_WeekEnter.Initialize();
			Raid_WeekEnter.AddWeekRaidList(m_i32RaidWeeklyMapID, m_bRaidOpen);
		}
	}

	private void BtnClick_RaidWorld()
	{
		if (WorldRaidSprite_Locked.activeSelf == true)
			return;

		User.Instance.ContentsType = Define.eContentsType.Challenge_Raid_World;

		// OpenUIForm may return a form that is already open, so Show runs only when it is not
		// visible; the achievement side menu is then hidden.
		UIRaid_WorldSelect Raid_WorldSelect = UIFormManager.Instance.OpenUIForm<UIRaid_WorldSelect>("WorldRaid_Select", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (Raid_WorldSelect != null)
        {
			//월드레이드가 열려있을경우 방어코드
			if (!Raid_WorldSelect.Visible)
			{
				Raid_WorldSelect.Show();
			}

			UILobbyContent_Achievement pkLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if (pkLobbyContent_Achievement != null)
				pkLobbyContent_Achievement.SetLeftMenu(false);
		}
    }

	/// <summary>
	/// Creates a lobby object if none exists, and seeds the spawn manager's scenario ID from the
	/// user only when it is not yet set above zero.
	/// </summary>
	private void BtnClick_Scenario()
	{
		if (UILobby.Instance == null)
			new GameObject("UILobby", typeof(UILobby));
		if(SpawnManager.Instance.CurrentScenarioID <= 0)
            SpawnManager.Instance.CurrentScenarioID = User.Instance.i32NowScenarioID;
        User.Instance.OpenScenario(0);
	}

	/// <summary>
	/// Reverses what opening the menu changed: restores the lobby location and user info, moves the
	/// title back, clears the content type and re-inits chat. Stage ID 8 decides between sending
	/// the lobby room request and clearing IsEnterBuilding with a quest-complete check; the two
	/// checks cover opposite cases, so exactly one runs. Close comes last.
	/// </summary>
	public void BtnClick_ClosePanel()
	{
		UILobbyMain lobby = UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (lobby != null)
            lobby.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.TOP);
        UILobbyUserInfo uIlobby = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uIlobby != null)
            uIlobby.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.CONTENT, false);

        UIFormManager.Instance.MoveBackTitle();
		User.Instance.ContentsType = Define.eContentsType.None;

        NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

        if (StageSystem.GetCurrentStageID() != 8)
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);

        if (StageSystem.GetCurrentStageID() == 8)
        {
            User.Instance.IsEnterBuilding = false;
            User.Instance.ShowQuestComplete();
        }
		Close();
	}

    /// <summary>
    /// Opens the help form on a fixed help entry for this menu.
    /// </summary>
    private void BtnClick_HelpInfo()
    {
        UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiHelpInfo != null)
        {
			uiHelpInfo.OpenHelpInfo(201,false);        
        }
    }

	// 뒤로가기
	public override void CallbackClose()
	{
		// When the hero management manager refuses the back action, the title panel's BackClick
		// flag and Closing are reset so the back press is dropped and the form stays open.
		if (!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
		{
			// IPHONE AppStore Review >> BACK BUTTON
			UIPanelTitle _Panel = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if (_Panel != null)
			{
				_Panel.BackClick = false;
			}
			Closing = false;
			return;
		}

		BtnClick_ClosePanel();
	}

	/// <summary>
	/// Refreshes every badge from current user data. Each content is hidden when limited; otherwise
	/// it shows a count, or a marker such as "?" or "!", and hides when there is nothing to show.
	/// </summary>
	public void UpdateNotifyAlarm()
	{
		//PVP
		if( NrTSingleton<ContentLimit>.Instance.IsLimitPVP() )
		{
			m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].gameObject.SetActive(false);
		}
		else
		{
			// PVP shows "?" if any reward row from 1 to RewardCount has its battle count reached
			// but is still unclaimed. Example: RewardCount 3 with required counts 1, 3, 5 and 4
			// battles today lets rows 1 and 2 qualify; if row 2 is unclaimed, "?" shows and the
			// loop stops. If the PVP lobby form is not found, this falls through to the
			// action-power count.
			bool isTodayReward = false;

			UIPVP_LobbyMain pvpLobby = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", "UI Root (2D)", TsLoadRequest.LoadType.None);

			if( pvpLobby != null )
			{
				byte rewardCnt = pvpLobby.RewardCount;

				for (int i = 0; i < rewardCnt; ++i)
				{
					NrTablePvPRewardInfo pvpInfo = NrTSingleton<TablePvPRewardInfo>.Instance.Get(i + 1);

					if( pvpInfo == null )
						continue;

					// 보상 받는 카운트를 채우지 못한 경우
					if( pvpInfo.i32BattleCount > User.Instance.OneDay_BattleRewardInfo[(int)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.ePVP].BattleCnt )
						continue;

					// Turns the reward row index into the reward value that the claimed-reward
					// check takes.
					long reward = (int)Teldetec.COMMON.COMMON_Type.GetOneDayRewardByIndex((byte)(i + 1));

					// 보상 받기 전에는 알람아이콘 표시
					if (User.Instance.IsOnedayRewardCheckATB(reward, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.ePVP) == false)
					{
						isTodayReward = true;
						break;
					}
				}
			}

			if( isTodayReward == true )
			{
				m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].text = "?";
				m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].gameObject.SetActive(true);
			}
			else
			{
				int pvpAP = User.Instance.GetActionPowerData(Teldetec.COMMON.eACTIONPOWER_TYPE.PVP).i32ActionPower;
				
				if (pvpAP > 0)
				{
					m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].text = pvpAP.ToString();
					m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].gameObject.SetActive(true);
				}
				else
				{
					m_lbNotifyCount[(int)eCHALLENGE_MENU.PVP].gameObject.SetActive(false);
				}
			}
		}

		//RAID_WORLD
		if( NrTSingleton<ContentLimit>.Instance.IsLimitWorldRaid() )
		{
			m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD].gameObject.SetActive(false);
		}

        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.WORLDRAID) == true)
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD].gameObject.SetActive(false);
        }
        else
        {
            int raidWorldAP = User.Instance.GetActionPowerData(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID).i32ActionPower;

            if (raidWorldAP > 0)
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD].text = raidWorldAP.ToString();
                m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD].gameObject.SetActive(true);
            }
            else
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_WORLD].gameObject.SetActive(false);
            }
        }
		//RAID_DAY
		if( NrTSingleton<ContentLimit>.Instance.IsLimitDayRaid() )
		{
			m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY].gameObject.SetActive(false);
		}

        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.DAYRAID) == true)
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY].gameObject.SetActive(false);
        }
        else
        {
          	Teldetec.COMMON.UserDayRaidData dayRaidData = User.Instance.m_UserDayRaidManager.GetData();
		   	int raidDayAP = dayRaidData.DayRaidNum;
		   	// An update time of 0 means the count has not been set, so the table's maximum
		   	// day-raid number is shown in its place.
		   	if (dayRaidData.DayRaidUpdateTime == 0) {
			   raidDayAP = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DAYRAIDWILL_MAX_NUM);
		   	}
		   
		   if (raidDayAP > 0)
		   {
		   		m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY].text = raidDayAP.ToString();
		   		m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY].gameObject.SetActive(true);
		   }
		   else
		   {
		   		m_lbNotifyCount[(int)eCHALLENGE_MENU.RAID_DAY].gameObject.SetActive(false);
		   }
        }
		
        //MAZE
		if( User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.MAZEBATTLE) == true )
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.MAZE].gameObject.SetActive(false);
        }
		else
		{
			int MazeAP = User.Instance.GetActionPowerData(Teldetec.COMMON.eACTIONPOWER_TYPE.MAZE).i32ActionPower;

			if (MazeAP > 0)
			{
				m_lbNotifyCount[(int)eCHALLENGE_MENU.MAZE].text = MazeAP.ToString();
				m_lbNotifyCount[(int)eCHALLENGE_MENU.MAZE].gameObject.SetActive(true);
			}
				else
				{
					m_lbNotifyCount[(int)eCHALLENGE_MENU.MAZE].gameObject.SetActive(false);
				}
        }

        // The temple badge has no count: its existing text is shown whenever the temple manager
        // reports a play state.
        if ( User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.DEPRAVITYTEMPLE) == true )
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.TEMPLE].gameObject.SetActive(false);
        }
        else
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.TEMPLE].gameObject.SetActive(User.Instance.m_NewDepravityTempleManager.IsPlayState());
        }

        // The expedition hero limit also hides the camp badge, so camp counts appear only when
        // expedition is unlocked.
        if (User.Instance.HeroContentLimitByType(Teldetec.COMMON.eHEROCONTENTLIMIT.EXPEDITION) == true)
        {
            m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].gameObject.SetActive(false);
			m_lbNotifyCount[(int)eCHALLENGE_MENU.CAMP].gameObject.SetActive(false);
        }
        else
        {
            // "?" wins over "!": a completed expedition is shown first, and "!" only when one can
            // start and no expedition index is set.
            if (User.Instance.IsCompletedExpedition() == true)
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].text = "?";
                m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].gameObject.SetActive(true);
            }
            else if (User.Instance.IsAbleExpedition() == true && User.Instance.m_ExpeditionInfo.i16ExpeditionIndex <= 0)
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].text = "!";
                m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].gameObject.SetActive(true);
            }
            else
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.EXPEDITION].gameObject.SetActive(false);
            }

            int iCampCnt = User.Instance.GetCampCompleteHeroCount();
            if (iCampCnt > 0)
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.CAMP].text = iCampCnt.ToString();
                m_lbNotifyCount[(int)eCHALLENGE_MENU.CAMP].gameObject.SetActive(true);
            }
            else
            {
                m_lbNotifyCount[(int)eCHALLENGE_MENU.CAMP].gameObject.SetActive(false);
            }
        }
    }

	// 챌린지에 진입(영웅 듀얼)
	public void EnterHeroDual()
	{
		if(m_btnPVP_HeroDuel.gameObject.activeInHierarchy)
		{
			BtnClick_HeroDuel();
		}
	}

	/// <summary>
	/// Removes only the background effect; the scenario icon effect is left to the effect manager's
	/// own handling.
	/// </summary>
	public override void Close()
    {
		if (_Effect)
			_Effect = EffectManager.Instance.RemoveEffect(_Effect.ID);
		base.Close();
        
		UILobbyContent_Achievement achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if (achievement != null)
			achievement.ShowGuideQuest_AlramBubble(true);
	}
	
	/// <summary>
	/// Creates the scenario icon effect only while its button is active itself and no effect exists
	/// yet, so calling it from UpdateForm each time costs nothing once the effect is made.
	/// </summary>
	public void CreateButtonEffect()
	{
		if (m_EffectScenario == null && m_btScenario.gameObject.activeSelf)
		{
			SFXEffect.BaseData effectData = EffectUtility.MakeEffectBaseData(m_btScenario.gameObject, "FX_UI_LOBBY_ICON_ADVENTURE");
			m_EffectScenario = EffectManager.Instance.CreateEffect(effectData, _buttonEffectCallback);
		}
	}

	/// <summary>
	/// Places the icon effect under the scenario button, moves it to the UI layer and sets a fixed
	/// render queue, then turns off the first Animator found in this form's children and drops the
	/// effect from the manager's list by ID.
	/// </summary>
	private void _buttonEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;

        sfxEffect.transform.position = Vector3.zero;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.localScale = Vector3.one;

        MelreLix.ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.UI);
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3020);

		Animator anim = gameObject.GetComponentInChildren<Animator>();

		if (anim != null)
		{
			anim.enabled = false;
		}

		if (sfxEffect != null)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
		}
	}

	/// <summary>
	/// UpdateForm depends on m_EffectScenario being set, since the replay calls it directly.
	/// </summary>
	public override void UpdateForm()
	{
		
		CreateButtonEffect();
		
		if (_cDelayTime.CheckTime())
		{

			// Next(5, 10) excludes its upper bound, so the next delay is 5 to 9 in the timer's
			// units, and each replay sets a fresh one.
			System.Random random = new System.Random();
			int _Random = random.Next(5, 10);
			
			   m_EffectScenario.PlayAnimation("");
			
			_cDelayTime.Set(_Random);
			_cDelayTime.Play();
		}

		// Re-checks day-raid data once the stored tick plus 600,000,000 is below the current tick,
		// then resets the stored tick so the check repeats at that interval.
		if( _i64LastDayRaidUpdateTick + (10000000 * 60) < Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks() )
		{
			User.Instance.m_UserDayRaidManager.DayRaidDataCheck();
			_i64LastDayRaidUpdateTick = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
		}
	}

	/// <summary>
	/// Called from Open; unlike CreateButtonEffect it does not require the scenario button to be
	/// active.
	/// </summary>
	public void _initButtonIconEffect()
	{
		if (m_EffectScenario == null)
		{
			SFXEffect.BaseData effectData = EffectUtility.MakeEffectBaseData(m_btScenario.gameObject, "FX_UI_LOBBY_ICON_ADVENTURE");
			m_EffectScenario = EffectManager.Instance.CreateEffect(effectData, _buttonEffectCallback);
		}
	}

    /// <summary>
    /// Opens the camp form directly.
    /// </summary>
    private void BtnClick_Camp()
    {
		UIFormManager.Instance.OpenUIForm<UILobby_Camp_Main>( "Lobby_Camp_Main", TsLoadRequest.LoadType.None, "UI Root (2D)" );
	}
}
