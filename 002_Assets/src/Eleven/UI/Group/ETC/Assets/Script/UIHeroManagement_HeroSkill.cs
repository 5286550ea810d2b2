/*
 * Drives the hero skill panel. BindUIControls and BindUIEvents wire the slot widgets. SetHero
 * loads a hero's table row, unlock state and packed skill levels into per-slot caches, and
 * selecting a slot fills the before/after descriptions, next-level gold cost and upgrade button
 * through _Info_Renew. Battle slots are indexed by eSkillTreeGroup, with ATK_FINAL and HP_FINAL
 * skipped in every loop; combination slots are indexed by eCOMBINATION_SKILL_INDEX and are filled
 * only for the leader hero. Pressing upgrade sends a level-up packet chosen by which panel is
 * visible; UpgradeSuccess or UpgradeSuccess_Combination then re-read the levels, play an effect
 * that UpdateForm hides after its lifetime, and re-render the slot.
 */
using UnityEngine;
using System;
using MelreLix;
using static MelreLix.TimesUtility;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using foundation;

using PROTOCOL;
using PROTOCOL.GAME;

public class UIHeroManagement_HeroSkill : UIForm
{
    /// <summary>
    /// Hero whose skills are shown. Zero makes SetHeroInfo load the leader; SetHero then replaces
    /// it with the ID read from the loaded record.
    /// </summary>
    private long m_i64HeroID;
    /// <summary>
    /// Currently selected battle slot (an eSkillTreeGroup index). BtnClick_Upgrade sends it, and
    /// SetSkillPointReset reselects it.
    /// </summary>
    private short m_i16ClickedIndex;
    /// <summary>
    /// Character table row for the hero's Kind. It supplies the per-slot skill uniques and the
    /// combination skill uniques.
    /// </summary>
    private NrTableCharInfo m_CharInfo;
    /// <summary>
    /// Created once and refilled through Set, never reassigned, so the null check in SetHero never
    /// sees null from this field.
    /// </summary>
    private clHeroInfo m_HeroInfo = new clHeroInfo();

    /// <summary>
    /// Upgrade flash, created lazily by SetHero through EffectManager and reused for every later
    /// upgrade.
    /// </summary>
    private SFXEffect m_fxUpgradeSuccess;

    //==========================================
    // 고유스킬
    //==========================================
    NrTableBattle_Skill_Info[] m_SkillInfo = new NrTableBattle_Skill_Info[(int)eSkillTreeGroup.MAX_SKILL];
    /// <summary>
    /// Passive table rows for the HP slots; m_SkillInfo holds the ATK slots. A slot whose row is
    /// null counts as having no skill in SetSelete and _Info_Renew.
    /// </summary>
    NrTablePassive_Info[] m_PassiveInfo = new NrTablePassive_Info[(int)eSkillTreeGroup.MAX_SKILL];
    /// <summary>
    /// Cached current levels per battle slot, unpacked from m_HeroInfo.i64SkillLevel. _Info_Renew
    /// and IsSkillUpgrade read these without refreshing them.
    /// </summary>
    int[] m_i32Levels = new int[(int)eSkillTreeGroup.MAX_SKILL];
    /// <summary>
    /// Cached max level per battle slot; every slot gets the same value, taken from the hero's
    /// grade.
    /// </summary>
    int[] m_i32MaxLevels = new int[(int)eSkillTreeGroup.MAX_SKILL];
    
    /// <summary>
    /// Timer for how long the upgrade effect stays visible; UpdateForm polls it.
    /// </summary>
    CDelayTime m_cUpgradeEffectTime = new CDelayTime();

	//==========================================
	// Background
	//==========================================
	UnityEngine.Transform m_trDLG_HeroSkill;
	UILabel m_lbHeroName;

    //==========================================
	// Main _ Left
	//==========================================
	UnityEngine.Transform m_trSkill_Battle;
	UnityEngine.Transform m_trSkill_Combination;

	// tap
	UnityEngine.Transform m_trSkillTap;
	UnityEngine.Transform m_trHaveSkill;
	
	UIButton m_btBattleTap;
	UIButton m_btCombinationTap;

	UISprite m_spBattleTap;
	UISprite m_spCombinationTap;

	// battle skill
	UnityEngine.Transform[] m_trSkill = new UnityEngine.Transform[(int)eSkillTreeGroup.MAX_SKILL];
	UISprite[] m_spSkill_Selected = new UISprite[(int)eSkillTreeGroup.MAX_SKILL];
	UISprite[] m_spSkill_Unlock = new UISprite[(int)eSkillTreeGroup.MAX_SKILL];
	UISprite[] m_spSkill_Unlock_Need_Grade = new UISprite[(int)eSkillTreeGroup.MAX_SKILL];
	UISprite[] m_spSkill_Empty = new UISprite[(int)eSkillTreeGroup.MAX_SKILL];
	UISprite[] m_spSkill_Icon = new UISprite[(int)eSkillTreeGroup.MAX_SKILL];
	UILabel[] m_lbSkill_Level = new UILabel[(int)eSkillTreeGroup.MAX_SKILL];
	UIButton[] m_btSkill = new UIButton[(int)eSkillTreeGroup.MAX_SKILL];

	//==========================================
	// Main_Right
    //==========================================
	// info before
	UnityEngine.Transform m_trInfo_Before;
	UILabel m_lbBefore_Title;
	UILabel m_lbBefore_Description;

	// info after
	UILabel m_lbAfter_Title;
	UILabel m_lbAfter_Description;

    // upgrade
	UIButton m_btUpgrade;
    UISprite m_spUpgrade_IconBg;
	UILabel m_lbUpgrade_Go;
    UILabel m_lbUpgrade_Gold;
    UILabel m_lbUpgrade_Complete;

	// reset
	UIButton m_btSkill_Reset;
    UnityEngine.Transform m_tfSkillComplete;


    //==========================================
    // Skill_Group
    //==========================================
    NrTableBattle_Skill_Info[] m_CombinationInfo = new NrTableBattle_Skill_Info[(int)eCOMBINATION_SKILL_INDEX.MAX];
    int[] m_i32CombinationLevels = new int[(int)eCOMBINATION_SKILL_INDEX.MAX];
    int[] m_i32CombinationMaxLevels = new int[(int)eCOMBINATION_SKILL_INDEX.MAX];
    /// <summary>
    /// Tab captions indexed by eSKILL_TAP_LEADER, passed as a group to SetToggleLabel so only the
    /// active tab's label is highlighted.
    /// </summary>
    UILabel[] m_lbTap = new UILabel[(int)eSKILL_TAP_LEADER.MAX];

    UnityEngine.Transform[] m_trCombination = new UnityEngine.Transform[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UISprite[] m_spCombination_Selected = new UISprite[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UISprite[] m_spCombination_Unlock = new UISprite[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UISprite[] m_spCombination_Unlock_Need_Grade = new UISprite[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UISprite[] m_spCombination_Empty = new UISprite[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UISprite[] m_spCombination_Icon = new UISprite[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UILabel[] m_lbCombination_Level = new UILabel[(int)eCOMBINATION_SKILL_INDEX.MAX];
    UIButton[] m_btCombination = new UIButton[(int)eCOMBINATION_SKILL_INDEX.MAX];

    //==========================================
    // 점검 말풍선
    //==========================================
    private UIButton _btnHelpInfo;//!< 도움말 정보

    /// <summary>
    /// Tab indices for the leader-only tab bar, also used to index m_lbTap.
    /// </summary>
    public enum eSKILL_TAP_LEADER { BATTLE = 0, COMBINATION, MAX };
    /// <summary>
    /// Selected combination slot. SetHero resets it to SWORD for the leader, and BtnClick_Upgrade
    /// sends it in the combination packet.
    /// </summary>
    short m_i16ClickedIndex_Combination;

    /// <summary>
    /// Looks up every widget by child name under the dialog. Fields bound under another widget's
    /// transform must be bound after that widget, e.g. Need_Grade under Unlock.
    /// </summary>
    public override void BindUIControls()
    {
		BindControl(ref m_trDLG_HeroSkill	, "DLG_HeroSkill");
		BindControl(m_trDLG_HeroSkill		, ref m_lbHeroName		, "Label_HeroName"				, 0);

        for (int i = 0; i < (int)eSkillTreeGroup.MAX_SKILL; ++i)
        {
			// The two FINAL slots get no widgets, so their array entries stay null; every loop
			// that touches slot widgets must skip them the same way.
			if (	   i == (int)eSkillTreeGroup.ATK_FINAL
					|| i == (int)eSkillTreeGroup.HP_FINAL)
				continue;

			// Names are built from the 1-based slot number, e.g. i = 0 gives "Sprite_Skill01". The
			// "0{0}" pattern only yields two-digit names up to slot 9.
			BindControl(ref m_trSkill[i]				, StringBuilder.StringFormat("Sprite_Skill0{0}", i + 1));
			BindControl(m_trSkill[i], ref m_spSkill_Selected[i]			, "Selected"                    , 0);
			BindControl(m_trSkill[i], ref m_spSkill_Unlock[i]			, "Unlock"                      , 0);
            // Bound under the Unlock sprite, so the Unlock binding on the line above has to come
            // first.
            BindControl(m_spSkill_Unlock[i].transform, ref m_spSkill_Unlock_Need_Grade[i], "Need_Grade", 0);
            BindControl(m_trSkill[i], ref m_spSkill_Empty[i]			, "Empty"                       , 0);
			BindControl(m_trSkill[i], ref m_spSkill_Icon[i]				, StringBuilder.StringFormat("Btn_Skill0{0}", i + 1)    , 0);
			BindControl(m_trSkill[i], ref m_lbSkill_Level[i]			, "Label_SubTitle_UseSkill (2)" , 0);
            BindControl(m_trSkill[i], ref m_btSkill[i]					, "Btn_BG"                      , 0);
        }

		BindControl(ref m_trInfo_Before							, "SkillInfo_Before");
		BindControl(m_trInfo_Before, ref m_lbBefore_Description	, "Label_Skill_DESC"		, 0);
		BindControl(m_trInfo_Before, ref m_lbBefore_Title		, "Label_Skill_Title_Before", 0);

        BindControl(m_trDLG_HeroSkill, ref m_tfSkillComplete	, "SkillComplete"			, 0);
		BindControl(m_tfSkillComplete, ref m_lbAfter_Description     , "Label_Skill_DESC"        , 0);
		BindControl(m_tfSkillComplete, ref m_lbAfter_Title           , "Label_Skill_Title_After" , 0);
		BindControl(m_tfSkillComplete, ref m_btUpgrade				 , "Btn_Go"                  , 0);
		BindControl(m_tfSkillComplete, ref m_lbUpgrade_Gold          , "Label_ReqGold"           , 0);

        BindControl(m_trDLG_HeroSkill, ref m_spUpgrade_IconBg		, "Sprite_IconBg"           , 0);
        BindControl(m_trDLG_HeroSkill, ref m_lbUpgrade_Go			, "Label_Go"                , 0);
        BindControl(m_trDLG_HeroSkill, ref m_lbUpgrade_Complete		, "Label_Complete"          , 0);
        BindControl(m_trDLG_HeroSkill, ref m_btSkill_Reset			, "Btn_Skill_Reset"         , 0);

        // make battle skill
        BindControl(m_trDLG_HeroSkill, ref m_trSkill_Battle, "Skill_Info", 0);
        BindControl(m_trDLG_HeroSkill, ref m_trSkill_Combination, "Skill_Combination", 0);

        // tap
        BindControl(m_trDLG_HeroSkill, ref m_trSkillTap, "Hero_SkillTap", 0);
        BindControl(m_trDLG_HeroSkill, ref m_trHaveSkill, "Label_HaveSkill", 0);
        BindControl(m_trDLG_HeroSkill, ref m_btBattleTap, "Btn_Battle_Skill", 0);
        // Both tab buttons use a child named "Sprite_Tap_Battle"; they are told apart only by the
        // parent button they are looked up under.
        BindControl(m_btBattleTap.transform, ref m_spBattleTap, "Sprite_Tap_Battle", 0);
        BindControl(m_trDLG_HeroSkill, ref m_btCombinationTap, "Btn_Combo_Skill", 0);
        BindControl(m_btCombinationTap.transform, ref m_spCombinationTap, "Sprite_Tap_Battle", 0);

        // make combination skill
        BindControl(m_btBattleTap.transform, ref m_lbTap[(int)eSKILL_TAP_LEADER.BATTLE], "Label_Battle", 0);
        // As with the tab sprites, both captions are named "Label_Battle" and are found under
        // different buttons.
        BindControl(m_btCombinationTap.transform, ref m_lbTap[(int)eSKILL_TAP_LEADER.COMBINATION], "Label_Battle", 0);

        for (int i = 0; i < (int)eCOMBINATION_SKILL_INDEX.MAX; ++i)
        {
            BindControl(ref m_trCombination[i], StringBuilder.StringFormat("Combination_Skill0{0}", i + 1));
            BindControl(m_trCombination[i], ref m_spCombination_Selected[i], "Selected", 0);
            BindControl(m_trCombination[i], ref m_spCombination_Unlock[i], "Unlock", 0);
            BindControl(m_spCombination_Unlock[i].transform, ref m_spCombination_Unlock_Need_Grade[i], "Need_Grade", 0);
            BindControl(m_trCombination[i], ref m_spCombination_Empty[i], "Empty", 0);
            BindControl(m_trCombination[i], ref m_spCombination_Icon[i], StringBuilder.StringFormat("Btn_Skill0{0}", i + 1), 0);
            BindControl(m_trCombination[i], ref m_lbCombination_Level[i], "Label_SubTitle_UseSkill (2)", 0);
            BindControl(m_trCombination[i], ref m_btCombination[i], "Btn_BG", 0);
        }
        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    /// <summary>
    /// Each battle and combination slot gets its own parameterless handler that forwards a fixed
    /// index, so adding a slot needs a new handler here as well.
    /// </summary>
    public override void BindUIEvents()
    {
        // Skill
        BindEvent(m_btSkill[(int)eSkillTreeGroup.ATK_BAS]	, BtnClick_Skill1);
        BindEvent(m_btSkill[(int)eSkillTreeGroup.ATK_UP]	, BtnClick_Skill2);
		BindEvent(m_btSkill[(int)eSkillTreeGroup.ATK_DOWN]	, BtnClick_Skill3);
		BindEvent(m_btSkill[(int)eSkillTreeGroup.HP_HIGH]	, BtnClick_Skill4);
		BindEvent(m_btSkill[(int)eSkillTreeGroup.HP_LOW]	, BtnClick_Skill5);
        
        // Upgrade
        BindEvent(m_btUpgrade, BtnClick_Upgrade);
        BindEvent(m_btSkill_Reset, BtnClick_Skill_Reset);
        
        // skill tap
        BindEvent(m_btBattleTap, BtnClick_BattleTap);
        BindEvent(m_btCombinationTap, BtnClick_CombinationTap);

        // combination
        BindEvent(m_btCombination[(int)eCOMBINATION_SKILL_INDEX.SWORD], BtnClick_Combination_SWORD);
        BindEvent(m_btCombination[(int)eCOMBINATION_SKILL_INDEX.SPEAR], BtnClick_Combination_SPEAR);
        BindEvent(m_btCombination[(int)eCOMBINATION_SKILL_INDEX.AXE], BtnClick_Combination_AXE);
        BindEvent(m_btCombination[(int)eCOMBINATION_SKILL_INDEX.BOW], BtnClick_Combination_BOW);
        BindEvent(m_btCombination[(int)eCOMBINATION_SKILL_INDEX.STAFF], BtnClick_Combination_STAFF);

        BindEvent(_btnHelpInfo          , BtnClick_HelpInfo);
    }

    /// <summary>
    /// The reset button is hidden again on every open, not only when a hero is set.
    /// </summary>
    public override void Open()
    {
        base.Open();

        ShowSkillResetButton();
    }

    /// <summary>
    /// Hides the upgrade effect once the lifetime set in UpgradeSuccess has elapsed. It does
    /// nothing while the timer is not playing.
    /// </summary>
    public override void UpdateForm()
    {
        // 효과 딜레이 지속 시간이 있다면
        if (m_cUpgradeEffectTime.isPlay())
        {
            // 이펙트 시간이 지났다면 종료
            if (m_cUpgradeEffectTime.CheckTime())
            {
                // Stopping the timer first keeps later calls from re-checking an elapsed timer
                // until the next upgrade restarts it.
                m_cUpgradeEffectTime.Stop();
                m_fxUpgradeSuccess.SetActive(false);
            }
        }
    }

    void BtnClick_Skill1()				{	SetSelete((int)eSkillTreeGroup.ATK_BAS		);			}
    void BtnClick_Skill2()				{	SetSelete((int)eSkillTreeGroup.ATK_UP		);			}
    void BtnClick_Skill3()				{	SetSelete((int)eSkillTreeGroup.ATK_DOWN		);			}
    void BtnClick_Skill4()				{	SetSelete((int)eSkillTreeGroup.HP_HIGH		);			}
    void BtnClick_Skill5()				{	SetSelete((int)eSkillTreeGroup.HP_LOW		);			}


	void BtnClick_Upgrade()
	{
        // Disabling the button for one second limits repeated level-up requests from quick clicks.
        m_btUpgrade.isEnabled = false;

        // Unity calls the method by its string name, so renaming _InitUpgradeBtn stops the button
        // from ever being re-enabled, with no compile error.
        Invoke("_InitUpgradeBtn", 1.0f);

        // 리더인가? 배틀 계열인가?
        if (!User.Instance.HerosInvetory.IsLeader(m_i64HeroID) || m_trSkill_Battle.gameObject.activeInHierarchy)
        {
            // Non-leader heroes have no tab bar and always take this branch. The leader takes it
            // only while the battle panel is shown. The request carries the hero ID and the
            // selected battle slot.
            GS_SKILL_LEVEL_UP_REQ pakSkillLevelUpReq = Core.Memory.ObjectPools.Acquire<GS_SKILL_LEVEL_UP_REQ>();
            pakSkillLevelUpReq.i64HeroID = m_i64HeroID;
            pakSkillLevelUpReq.i16SkillIndex = m_i16ClickedIndex;
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SKILL_LEVEL_UP_REQ, pakSkillLevelUpReq);
            // The pooled packet goes back to the pool straight after the send call, so no
            // reference to it is kept here.
            Core.Memory.ObjectPools.Release(pakSkillLevelUpReq);
        }
        else if (m_trSkill_Combination.gameObject.activeInHierarchy)
        {
            // The combination request carries only the slot index and no hero ID. It is reached
            // only for the leader with the combination panel active.
            GS_COMBINATION_SKILL_LEVEL_UP_REQ pakSkillLevelUpReq = Core.Memory.ObjectPools.Acquire<GS_COMBINATION_SKILL_LEVEL_UP_REQ>();
            pakSkillLevelUpReq.i16CombinationSkillIndex = m_i16ClickedIndex_Combination;
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COMBINATION_SKILL_LEVEL_UP_REQ, pakSkillLevelUpReq);
            Core.Memory.ObjectPools.Release(pakSkillLevelUpReq);
        }
    }

    void _InitUpgradeBtn()
    {
        m_btUpgrade.isEnabled = true;
    }

    void BtnClick_Skill_Reset()
    {
        // Opens the reset popup and hands it the current hero ID. If the popup cannot be opened,
        // nothing else happens.
        UIHeroManagement_HeroSkill_Reset ptrHeroManagement_HeroSkill_Reset = UIFormManager.Instance.OpenUIForm<UIHeroManagement_HeroSkill_Reset>("Popup_Skill_Reset", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (ptrHeroManagement_HeroSkill_Reset != null)
        {
            ptrHeroManagement_HeroSkill_Reset.SetHeroID(m_i64HeroID);
        }
    }

    /// <summary>
    /// Switches to the battle panel. The visible panel is what BtnClick_Upgrade checks to choose
    /// which packet to send.
    /// </summary>
    void BtnClick_BattleTap()
    {
        m_trSkill_Battle.gameObject.SetActive(true);
        m_trSkill_Combination.gameObject.SetActive(false);

        SetSelete_SkillTap(true);
        // Re-renders the right-hand info from the cached battle slot data. Any cache not yet
        // filled leaves empty titles and texts.
        _Info_Renew(m_i16ClickedIndex);
        
        User.Instance.SetToggleLabel(null, m_lbTap, (int)eSKILL_TAP_LEADER.BATTLE);
    }

    void BtnClick_CombinationTap()
    {
        m_trSkill_Battle.gameObject.SetActive(false);
        m_trSkill_Combination.gameObject.SetActive(true);

        SetSelete_SkillTap(false);
        // The info panel is rendered here and again by SetSelete_Combination below, which also
        // moves the selected highlight.
        _Info_Renew(m_i16ClickedIndex_Combination, false);

        SetSelete_Combination(m_i16ClickedIndex_Combination);

        User.Instance.SetToggleLabel(null, m_lbTap, (int)eSKILL_TAP_LEADER.COMBINATION);
    }

    void BtnClick_Combination_SWORD()
    {
        SetSelete_Combination((int)eCOMBINATION_SKILL_INDEX.SWORD);
    }

    void BtnClick_Combination_SPEAR()
    {
        SetSelete_Combination((int)eCOMBINATION_SKILL_INDEX.SPEAR);
    }

    void BtnClick_Combination_AXE()
    {
        SetSelete_Combination((int)eCOMBINATION_SKILL_INDEX.AXE);
    }

    void BtnClick_Combination_BOW()
    {
        SetSelete_Combination((int)eCOMBINATION_SKILL_INDEX.BOW);
    }

    void BtnClick_Combination_STAFF()
    {
        SetSelete_Combination((int)eCOMBINATION_SKILL_INDEX.STAFF);
    }
    
    /// <summary>
    /// Entry point for showing a hero; it must be called before any selection. It loads the hero
    /// record and table row, sets up the tabs, fills both skill caches, selects the first attack
    /// slot, and prepares the upgrade effect.
    /// </summary>
    public void SetHero(long i64HeroID)
	{
        SetHeroInfo(i64HeroID);

        if (m_HeroInfo == null)
        {
            UnityEngine.Debug.LogError("SetHero " + i64HeroID);
            return;
        }

        // For a call with ID 0 this swaps in the leader's real ID, so later leader checks and
        // packets use that ID.
        m_i64HeroID = m_HeroInfo.i64HeroID;

		m_CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_HeroInfo.Kind);
		if (m_CharInfo == null)
		{
			UnityEngine.Debug.LogError("SetHero m_CharInfo is null, CharKind :" + m_HeroInfo.Kind);
			return;
		}

        if (User.Instance.HerosInvetory.IsLeader(m_i64HeroID))
		{
			m_lbHeroName.text = User.Instance.Name;
		}
        else
		{
			m_lbHeroName.text = m_CharInfo.strName;
		}

        // Only the leader gets the Battle/Combination tab bar. Other heroes show a label instead
        // and can only reach the battle panel.
        if (User.Instance.HerosInvetory.IsLeader(m_i64HeroID))
        {
            m_trSkillTap.gameObject.SetActive(true);
            m_trHaveSkill.gameObject.SetActive(false);

            SetSelete_SkillTap(true);
            m_i16ClickedIndex_Combination = (int)eCOMBINATION_SKILL_INDEX.SWORD;
        }
        else
        {
            m_trSkillTap.gameObject.SetActive(false);
            m_trHaveSkill.gameObject.SetActive(true);
        }

        // This renders with whatever the caches held before SetSkillInfo refills them. SetSelete
        // further down renders the same panel again from the fresh data.
        BtnClick_BattleTap();
        SetSkillInfo();
        SetCombinationInfo();

        // Clears every highlight first. SetSelete only toggles slots that have data, so an empty
        // slot could otherwise keep a highlight from a previous hero.
        for (short i = 0; i < (int)eSkillTreeGroup.MAX_SKILL; ++i)
        {
			if (	   i == (int)eSkillTreeGroup.ATK_FINAL
					|| i == (int)eSkillTreeGroup.HP_FINAL)
				continue;

			m_spSkill_Selected[i].gameObject.SetActive(false);
		}

		// If ATK_BAS has no skill row, SetSelete returns early and no slot is highlighted or
		// rendered.
		SetSelete((int)eSkillTreeGroup.ATK_BAS);

        // 강화 이펙트
        if (m_fxUpgradeSuccess == null)
        {
            // Created only once per form. Until the callback runs, the returned object is hidden
            // and has its parent, scale and render queue set by _callback_EnableEffect.
            SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(m_trDLG_HeroSkill.gameObject, Vector3.zero, "FX_UI_BUTTONON");
            m_fxUpgradeSuccess = EffectManager.Instance.CreateEffect(data, _callback_EnableEffect);
        }
        else
        {
            m_fxUpgradeSuccess.SetActive(false);
        }
	}

    /// <summary>
    /// Refreshes m_HeroInfo from the inventory. An ID of 0 selects the leader; any other ID is
    /// looked up directly.
    /// </summary>
    public void SetHeroInfo(long i64HeroID)
    {
        m_i64HeroID       = i64HeroID;

        if (m_i64HeroID == 0)
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetLeaderHeroInfo());
        }
        else
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID));
        }
    }

    /// <summary>
    /// For each used battle slot, this sets the lock overlay, resolves the slot's skill unique,
    /// fills m_SkillInfo for ATK slots or m_PassiveInfo for HP slots, and writes the "level/max"
    /// label. A slot with no table row is shown empty and keeps its old cached level.
    /// </summary>
    public void SetSkillInfo()
    {
        // Per-Kind unlock rules. When this is null every slot is treated as unlocked below.
        NrTableBattle_Skill_Unlock TableangUnlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(m_HeroInfo.Kind);

        sbyte sNeedGrade = (int)eGrade.GRADE_1;
        bool bUnlock = false;

        for (int i = 0; i < (int)eSkillTreeGroup.MAX_SKILL; ++i)
        {
			if (	   i == (int)eSkillTreeGroup.ATK_FINAL
					|| i == (int)eSkillTreeGroup.HP_FINAL)
				continue;

			// skill unlock check
			bUnlock = true;
			// bUnlock can only become false through the table, so the locked branch below runs
			// only when TableangUnlock is non-null.
			if (TableangUnlock != null)
			{
				bUnlock = TableangUnlock.IsUseSkillIndexByGrade((sbyte)m_HeroInfo.iGrade, (sbyte)i);
			}

			if (bUnlock)
			{
				m_spSkill_Unlock[i].gameObject.SetActive(false);
			}
			else
			{
				m_spSkill_Unlock[i].gameObject.SetActive(true);

				sNeedGrade = TableangUnlock.GetNeedGradeBySkillIndex((sbyte)i);
				// Shows the star sprite for the grade that unlocks the slot.
				m_spSkill_Unlock_Need_Grade[i].spriteName = NrTSingleton<ItemManager>.Instance.GetGradeStarName(sNeedGrade);
			}

            // 공용 스킬 번호 읽기
            short i16SkillUnique = m_CharInfo.i16SkillUnique[i];
            // Unless the tree group is "none", the slot's default skill may be replaced by ref.
            // The tier type is offset by the slot index, e.g. slot 2 asks for ACTIVE1_SKILL_CHANGE
            // + 2.
            if ((false == m_CharInfo.szSkillTreeGroup.Equals("none")))
            {
                User.Instance.IsChangeSkillUnique(m_i64HeroID, m_CharInfo.siUnique, m_CharInfo.szSkillTreeGroup, (eSkillTreeTierType)((int)eSkillTreeTierType.ACTIVE1_SKILL_CHANGE + i), ref i16SkillUnique);
            }

            // ATK slots take their rows from the battle skill table and HP slots from the passive
            // table. The same unique number means different rows in each.
            if (i == (int)eSkillTreeGroup.ATK_BAS || i == (int)eSkillTreeGroup.ATK_UP || i == (int)eSkillTreeGroup.ATK_DOWN)
            {
                // layout main
                m_SkillInfo[i] = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(i16SkillUnique);
                
                // skill 없을 때 처리
                if (m_SkillInfo[i] == null)
                {
                    SetSkillActive(i, false);
                    continue;
                }

                SetSkillActive(i, true);

                m_spSkill_Icon[i].spriteName = m_SkillInfo[i].strSkillIconName;
            }
            else if (i == (int)eSkillTreeGroup.HP_HIGH || i == (int)eSkillTreeGroup.HP_LOW)
            {
                // layout main
                m_PassiveInfo[i] = NrTSingleton<TablePassive_Info>.Instance.Get(i16SkillUnique);
                
                // skill 없을 때 처리
                if (m_PassiveInfo[i] == null)
                {
                    SetSkillActive(i, false);
                    continue;
                }

                SetSkillActive(i, true);

                m_spSkill_Icon[i].spriteName = m_PassiveInfo[i].strSkillIconName;
            }
            
            // Levels of all slots are packed into one 64-bit value; the slot index picks the field
            // to unpack.
            m_i32Levels[i] = COMMON_Type.GetSkillLevelByUnion(m_HeroInfo.i64SkillLevel, (short)i);
            // The max level depends only on the hero's grade, so every slot shares it.
            m_i32MaxLevels[i] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
            // Written as "level/max", e.g. a level 3 skill on a grade whose max is 10 shows
            // "3/10".
            m_lbSkill_Level[i].text = StringBuilder.StringFormat("{0}/{1}", m_i32Levels[i], m_i32MaxLevels[i]);


        }
    }

    /// <summary>
    /// Shows the Empty sprite when a slot has no skill, and the level label when it does. The lock
    /// overlay is hidden only for empty slots; for filled slots it keeps what SetSkillInfo set just
    /// before.
    /// </summary>
    void SetSkillActive(int index, bool bActive)
    {
        m_spSkill_Empty[index].gameObject.SetActive(!bActive);
        m_lbSkill_Level[index].gameObject.SetActive(bActive);

        if (!bActive)
        {
            m_spSkill_Unlock[index].gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Leader only: for each configured combination skill, this fills m_CombinationInfo and shows
    /// its icon and "level/max". Entries with unique 0 are skipped and their widgets are left as
    /// they were.
    /// </summary>
    void SetCombinationInfo()
    {
        if(!User.Instance.HerosInvetory.IsLeader(m_i64HeroID))
            return;

        for(int i=0; i<(int)eCOMBINATION_SKILL_INDEX.MAX; ++i)
        {
            if(m_CharInfo.i16Combination_SkillUnique[i] == 0)
                continue;

            // skill index 만큼만
            m_CombinationInfo[i] = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(m_CharInfo.i16Combination_SkillUnique[i]);
            
            // skill 없을 때 처리
            if(m_CombinationInfo[i] == null)
            {
                m_spCombination_Empty[i].gameObject.SetActive(true);
                m_lbCombination_Level[i].gameObject.SetActive(false);
            }
            else
            {
                m_spCombination_Empty[i].gameObject.SetActive(false);
                m_lbCombination_Level[i].gameObject.SetActive(true);
                
                m_spCombination_Icon[i].spriteName = m_CombinationInfo[i].strSkillIconName;
                
                // Combination levels come from the user rather than from the hero record, while
                // the max still comes from this hero's grade.
                m_i32CombinationLevels[i] = User.Instance.GetCombinationSkillLevel((eCOMBINATION_SKILL_INDEX)i);
             	m_i32CombinationMaxLevels[i] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
                m_lbCombination_Level[i].text = StringBuilder.StringFormat("{0}/{1}", m_i32CombinationLevels[i], m_i32CombinationMaxLevels[i]);
            }
        }
    }

    /// <summary>
    /// Runs when the effect is ready. It parents the effect to the dialog, scales it to 1.1, places
    /// it at the stored position, raises its render queue so it draws over the NGUI widgets, and
    /// hides it until an upgrade plays it.
    /// </summary>
    void _callback_EnableEffect(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one * 1.1f;
        sfxEffect.transform.position = sfxEffect.baseData.Position;

        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, (int)UIDepth.NGUI_TOP_MIDDLE);

        sfxEffect.gameObject.SetActive(false);
        m_fxUpgradeSuccess = sfxEffect;
    }

    /// <summary>
    /// Called with a battle slot index after a level-up. It reloads the hero record so the packed
    /// level is current, plays the effect over that slot's button, refreshes the slot's level
    /// label, and re-renders the info panel for that slot.
    /// </summary>
    public void UpgradeSuccess(int _index)
    {
        if (m_i64HeroID == 0)
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetLeaderHeroInfo());
        }
        else
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID));
        }

        // 강화 이펙트
        m_fxUpgradeSuccess.Position = m_btSkill[_index].transform.position;
        m_fxUpgradeSuccess.SetActive(true);

        // 지속 시간을 갖은 이펙트?
        m_cUpgradeEffectTime.Set(m_fxUpgradeSuccess.baseData.EffectInfo.fLifeTime);
        m_cUpgradeEffectTime.Play();

        m_i32Levels[_index] = COMMON_Type.GetSkillLevelByUnion(m_HeroInfo.i64SkillLevel, (short)_index);
        m_i32MaxLevels[_index] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
        m_lbSkill_Level[_index].text = StringBuilder.StringFormat("{0}/{1}", m_i32Levels[_index], m_i32MaxLevels[_index]);
        ShowSkillResetButton();

        _Info_Renew((short)_index);
    }

    /// <summary>
    /// Combination counterpart of UpgradeSuccess. The level is read from the user, and the info
    /// panel is rendered in combination mode.
    /// </summary>
    public void UpgradeSuccess_Combination(int _index)
    {
        if (m_i64HeroID == 0)
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetLeaderHeroInfo());
        }
        else
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID));
        }

        // 강화 이펙트
        m_fxUpgradeSuccess.Position = m_btCombination[_index].transform.position;
        m_fxUpgradeSuccess.SetActive(true);

        // 지속 시간을 갖은 이펙트?
        m_cUpgradeEffectTime.Set(m_fxUpgradeSuccess.baseData.EffectInfo.fLifeTime);
        m_cUpgradeEffectTime.Play();

        m_i32CombinationLevels[_index] = User.Instance.GetCombinationSkillLevel((eCOMBINATION_SKILL_INDEX)_index);
        m_i32CombinationMaxLevels[_index] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
        m_lbCombination_Level[_index].text = StringBuilder.StringFormat("{0}/{1}", m_i32CombinationLevels[_index], m_i32CombinationMaxLevels[_index]);

        ShowSkillResetButton();

        _Info_Renew((short)_index, false);
    }

    /// <summary>
    /// Refreshes the cached level and label for the slot, then returns true when the skill is at
    /// max level or locked. In that case the upgrade controls are hidden and the "complete" label
    /// is shown. Example: level 10 with max 10 returns true; level 9 returns false and shows the
    /// cost.
    /// </summary>
    bool _FullUpgradeCheck(int _index, bool isBattleSkill)
    {
        bool bFull = false;
        bool bUnlock = false;
        if (isBattleSkill)
        {
            m_i32Levels[_index] = COMMON_Type.GetSkillLevelByUnion(m_HeroInfo.i64SkillLevel, (short)_index);
            m_i32MaxLevels[_index] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
            m_lbSkill_Level[_index].text = StringBuilder.StringFormat("{0}/{1}", m_i32Levels[_index], m_i32MaxLevels[_index]);

            bFull = m_i32Levels[_index] >= m_i32MaxLevels[_index] ? true : false;

            // skill unlock check
            NrTableBattle_Skill_Unlock TableangUnlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(m_HeroInfo.Kind);
            if (TableangUnlock != null)
            {
                bUnlock = TableangUnlock.IsUseSkillIndexByGrade((sbyte)m_HeroInfo.iGrade, (sbyte)_index);
            }
        }
        else
        {
            m_i32CombinationLevels[_index] = User.Instance.GetCombinationSkillLevel((eCOMBINATION_SKILL_INDEX)_index);
            m_i32CombinationMaxLevels[_index] = NrTSingleton<TableSkill_Upgrade>.Instance.GetMaxSkillLevel(m_HeroInfo.iGrade);
            m_lbCombination_Level[_index].text = StringBuilder.StringFormat("{0}/{1}", m_i32CombinationLevels[_index], m_i32CombinationMaxLevels[_index]);

            bFull = m_i32CombinationLevels[_index] >= m_i32CombinationMaxLevels[_index] ? true : false;

            // Combination skills have no grade lock; only the max level stops them.
            bUnlock = true;
        }

        if (bFull || !bUnlock)
        {
            SetUpgradeInfo(false);
            return true;
        }

        SetUpgradeInfo(true);

        return false;
    }

    /// <summary>
    /// Swaps between the upgrade controls (icon, "go" label, cost and button block) and the
    /// "complete" label.
    /// </summary>
    void SetUpgradeInfo(bool bUpgrade)
    {
        if (!bUpgrade)
        {
            m_spUpgrade_IconBg.gameObject.SetActive(false);
            m_lbUpgrade_Go.gameObject.SetActive(false);

            m_lbUpgrade_Complete.gameObject.SetActive(true);

            m_tfSkillComplete.gameObject.SetActive(false);
        }
        else
        {
            m_spUpgrade_IconBg.gameObject.SetActive(true);
            m_lbUpgrade_Go.gameObject.SetActive(true);

            m_lbUpgrade_Complete.gameObject.SetActive(false);

            m_tfSkillComplete.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Renders the selected slot's title and description at the current level and at the next
    /// level, then the gold cost of the next level. If the slot is maxed or locked, it stops before
    /// the cost line. A slot with no table row renders from empty text keys.
    /// </summary>
    void _Info_Renew(short _index, bool isBattleSkill = true)
    {
        string szExplain = string.Empty;
        string szTitle = string.Empty;
        long llSkillUnique = 0;
        long llNeedGold = 0;

        if (isBattleSkill)
        {
            if (_index == (int)eSkillTreeGroup.ATK_BAS || _index == (int)eSkillTreeGroup.ATK_UP || _index == (int)eSkillTreeGroup.ATK_DOWN)
            {
                if(m_SkillInfo[_index] != null)
                {
                    szExplain = m_SkillInfo[_index].siTextKey_Explain;
                    szTitle = m_SkillInfo[_index].siTextKey;
                    llSkillUnique = m_SkillInfo[_index].siSkillUnique;
                }
            }
            else if (_index == (int)eSkillTreeGroup.HP_HIGH || _index == (int)eSkillTreeGroup.HP_LOW)
            {
                if(m_PassiveInfo[_index] != null)
                {
                    szExplain = m_PassiveInfo[_index].siTextKey_Explain;
                    szTitle = m_PassiveInfo[_index].strTextKey;
                    llSkillUnique = m_PassiveInfo[_index].siSkillUnique;
                }
            }

            // Uses the cached level from m_i32Levels. _FullUpgradeCheck below refreshes that cache
            // afterwards, so callers are expected to have updated it first, as UpgradeSuccess
            // does.
            m_lbBefore_Description.text = NrTSingleton<TableText>.Instance._GetSkillTooltipText(szExplain, _index, m_i32Levels[_index], llSkillUnique, m_HeroInfo.iGrade);
            m_lbBefore_Title.text = NrTSingleton<TableText>.Instance.GetSkillTitle(szTitle, m_i32Levels[_index]);
            m_lbAfter_Description.text = NrTSingleton<TableText>.Instance._GetSkillTooltipText(szExplain, _index, m_i32Levels[_index] + 1, llSkillUnique, m_HeroInfo.iGrade);
            m_lbAfter_Title.text = NrTSingleton<TableText>.Instance.GetSkillTitle(szTitle, m_i32Levels[_index] + 1);

            // The target level is cast to byte, so a value of 256 or more would wrap, e.g. 256
            // becomes 0.
            llNeedGold = NrTSingleton<TableSkill_Upgrade>.Instance.GetNeedGold((byte)(m_i32Levels[_index] + 1), _index);
        }
        else
        {
            if (m_CombinationInfo[_index] != null)
            {
                szExplain = m_CombinationInfo[_index].siTextKey_Explain;
                szTitle = m_CombinationInfo[_index].siTextKey;
                llSkillUnique = m_CombinationInfo[_index].siSkillUnique;
            }

            m_lbBefore_Description.text = NrTSingleton<TableText>.Instance._GetCombinationSkillTooltipText(szExplain, m_i32CombinationLevels[_index], llSkillUnique, m_HeroInfo.iGrade);
            m_lbBefore_Title.text = NrTSingleton<TableText>.Instance.GetSkillTitle(szTitle, m_i32CombinationLevels[_index]);
            m_lbAfter_Description.text = NrTSingleton<TableText>.Instance._GetCombinationSkillTooltipText(szExplain, m_i32CombinationLevels[_index] + 1, llSkillUnique, m_HeroInfo.iGrade);
            m_lbAfter_Title.text = NrTSingleton<TableText>.Instance.GetSkillTitle(szTitle, m_i32CombinationLevels[_index] + 1);

            // Looked up with the combination slot index in the same upgrade table the battle
            // branch uses.
            llNeedGold = NrTSingleton<TableSkill_Upgrade>.Instance.GetNeedGold((byte)(m_i32CombinationLevels[_index] + 1), _index);
        }

        // 스킬이 가득차거나, 잠금이 되어있다면 종료
        if (_FullUpgradeCheck(_index, isBattleSkill))
            return;

        // From here on the slot is upgradable, so the cost line is built.
        long llcurrMoney = User.Instance.Money();

        string strReqGold = StringUtility.ConvertStringToMoney(llNeedGold);
        string strTotalGold = StringUtility.ConvertStringToMoney(llcurrMoney);

        // 보유 골드 - 요구 골드
        string szMoneyColor = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.CM);

        // The owned amount is drawn in CM when it is short and in BW when it covers the cost.
        // Example: need 1,000 with 500 owned stays CM; 1,000 owned switches to BW.
        if (llNeedGold <= llcurrMoney)
            szMoneyColor = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.BW);

        string szSlashColor = COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.AP);
        // Shows "owned/required" with the slash and required amount in the AP color, e.g. owned
        // 1,500 against required 1,000.
        m_lbUpgrade_Gold.text = StringBuilder.StringFormat("{0}{1}{2}/{3}", szMoneyColor, strTotalGold, szSlashColor, strReqGold);
    }
    

    

    /// <summary>
    /// Selects a battle slot and renders its info. A slot with no skill row is ignored entirely.
    /// While looping, empty slots are also skipped, so their highlight is not changed.
    /// </summary>
    void SetSelete(int index)
    {
        // 스킬 이름 없는 건 패스
		if (index == (int)eSkillTreeGroup.ATK_BAS || index == (int)eSkillTreeGroup.ATK_UP || index == (int)eSkillTreeGroup.ATK_DOWN)
		{
            if (m_SkillInfo[index] == null)
                return;
		}
		else if (index == (int)eSkillTreeGroup.HP_HIGH || index == (int)eSkillTreeGroup.HP_LOW)
		{
            if (m_PassiveInfo[index] == null)
                return;
		}

        for (int i = 0; i < (int)eSkillTreeGroup.MAX_SKILL; ++i)
        {
			if (	   i == (int)eSkillTreeGroup.ATK_FINAL
					|| i == (int)eSkillTreeGroup.HP_FINAL)
				continue;

			if (i == (int)eSkillTreeGroup.ATK_BAS || i == (int)eSkillTreeGroup.ATK_UP || i == (int)eSkillTreeGroup.ATK_DOWN)
			{
                if (m_SkillInfo[i] == null)
                    continue;
			}
			else if (i == (int)eSkillTreeGroup.HP_HIGH || i == (int)eSkillTreeGroup.HP_LOW)
			{
                if (m_PassiveInfo[i] == null)
                    continue;
			}

			if (i == index)
			{
				// The index is stored before rendering, so a later upgrade press sends this slot.
				m_i16ClickedIndex = (short)index;
				m_spSkill_Selected[i].gameObject.SetActive(true);
                _Info_Renew((short)i);
            }
			else
			{
				m_spSkill_Selected[i].gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Only the active tab's sprite is shown.
    /// </summary>
    void SetSelete_SkillTap(bool bBattleTap)
    {
        m_spBattleTap.gameObject.SetActive(bBattleTap);
        m_spCombinationTap.gameObject.SetActive(!bBattleTap);
    }

    /// <summary>
    /// Unlike SetSelete, this does not check for missing rows. An empty combination slot can still
    /// be selected and rendered with empty text.
    /// </summary>
    void SetSelete_Combination(int index)
    {
        for (int i = 0; i < (int)eCOMBINATION_SKILL_INDEX.MAX; ++i)
        {
            if (i == index)
            {
                m_i16ClickedIndex_Combination = (short)index;
                m_spCombination_Selected[i].gameObject.SetActive(true);
                _Info_Renew((short)i, false);
            }
            else
            {
                m_spCombination_Selected[i].gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Closing is handed to the shared hero management manager.
    /// </summary>
    public override void CallbackClose()
    {
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
    }

	//스킬포인트 리셋
	// 정보만 갱신
	public void SetSkillPointReset(long i64HeroID)
	{
        SetHeroInfo(i64HeroID);
        SetSkillInfo();
        SetCombinationInfo();
        SetSelete(m_i16ClickedIndex);
        ShowSkillResetButton();
    }

	// 스킬 레벨이 1 초과인게 있는가? 
	bool IsSkillPointReset()
	{
		for (int i = 0; i < (int)eSkillTreeGroup.MAX_SKILL; ++i)
		{
			if (	   i == (int)eSkillTreeGroup.ATK_FINAL
					|| i == (int)eSkillTreeGroup.HP_FINAL)
				continue;

			if (1 < COMMON_Type.GetSkillLevelByUnion(m_HeroInfo.i64SkillLevel, (short)i))
			{
				return true;
			}
		}

		return false;
	}

	// 스킬의 레밸이 다 찾는지?
	// 잠금이 걸려 있는지?
	public bool IsSkillUpgrade(short i16SkillIndex)
	{
		// skill unlock check
		NrTableBattle_Skill_Unlock TableangUnlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(m_HeroInfo.Kind);
		bool bUnlock = false;
		if (TableangUnlock != null)
		{
			bUnlock = TableangUnlock.IsUseSkillIndexByGrade((sbyte)m_HeroInfo.iGrade, (sbyte)i16SkillIndex);
		}

		// 스킬이 가득차거나, 잠금이 되어있다면 종료
		if (m_i32Levels[i16SkillIndex] >= m_i32MaxLevels[i16SkillIndex] || !bUnlock)
		{
			return false;
		}

		return true;
	}

    // 점검 말풍선 버튼 클릭
    private void BtnClick_HelpInfo()
    {
        UIHelpInfo pkInfoPopup = UIFormManager.Instance.OpenUIForm<UIHelpInfo>(
            "Help_Info",
            TsLoadRequest.LoadType.None,
            "UI Root (2D)");
        if (null != pkInfoPopup)
        {
            pkInfoPopup.OpenHelpInfo(stInfo.eInfoconst.PCTEMPLETE, false);
        }
    }

    /// <summary>
    /// Always hides the reset button. It is called on open, after upgrades and after a reset.
    /// </summary>
    public void ShowSkillResetButton()
    {
        m_btSkill_Reset.gameObject.SetActive(false);
    }
}
