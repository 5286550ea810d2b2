/*
 * Drives the battle screen's HUD: it binds the prefab's child controls and their button events,
 * then shows or hides them for the current battle room type. It turns player input (attack press,
 * auto-battle, auto-skill, repeat, radio chat, combination skill) into changes on local actors in
 * single battles, or into requests to the battle server in PVP and multi battles. UpdateForm runs
 * each tick and moves the shared running state forward: combo counter, combination gauge, delayed
 * boss HP bar, skill gauge, camera effects and raid countdown. BindUIControls must run before Init
 * and Open, since both use the bound widgets directly. Open resets per-battle state, and Close
 * releases the effects that Open and _SetSFXButton create.
 */
using Teldetec;
using Teldetec.COMMON;
using Teldetec.Memory;
using System;
using System.Collections;
using System.Collections.Generic;
using MelreLix;
using Core.Memory;
using foundation;
using InHouse.Framework;
using UnityEngine;

public class UIBattle_Main : UIForm
{
	/// <summary>
	/// Display cap for the combo number; _SetComboNum clamps with the same value written as a
	/// literal.
	/// </summary>
	private const short m_i16MaxCombo = 999;

	/// <summary>
	/// Seconds a combo chain survives without a new hit; _SetComboNum passes the same value as a
	/// literal to m_ComboLimitTime.
	/// </summary>
	private const float m_fComboLimitTime = 3f;

	/// <summary>
	/// Tick spacing at which the displayed combo catches up with the input count; AddComboNum uses
	/// the same value as a literal.
	/// </summary>
	private const float m_fComboInterval = 0.1f;

	public float fDuration = 0.2f;

	/// <summary>
	/// Fade duration in seconds for the alarm overlay started by BeginWarningAlarmForInvokeRepeat.
	/// </summary>
	public float fInvokeRepeatDuration = 2f;

	private UIButton _uiBtnAutoBattle;

	private UILabel _labelAutoBattle;

	private SFXEffect _sfxAutoBattle;

	private SFXEffect _sfxAutoSkill;

	private UILabel _labelCameraChange;

	private UIButton _uiBtnAutoSkill;

	private UISprite _uiSpAutoSkillActive;

	private UIButton _uiBtnRepeatBattle;

	private SFXEffect _sfxRepeatBattle;

	private UIButton _uiBtn_Consecutively;

	private SFXEffect _sfxConsecutively;

	private UIButton _uiRadioChat_OnOff;

	/// <summary>
	/// Radio chat panel open state; it starts false and BtnClick_RadioChatOnOff flips it and
	/// applies it to every radio button.
	/// </summary>
	private bool _bIsOpenRadioChat;

	private UIButton _btnStopBattle;

	/// <summary>
	/// Maps the current stage to its option-button handler; built in _InitStopBattleTypeFunc, and
	/// stages without an entry make BtnClick_GoToTown do nothing.
	/// </summary>
	private Dictionary<global::Stage.eSTAGELIST, StopBattleTypeDelegate> DyStopBattleTypeFuns;

	private UIButton _uiBtn_NormalAttack;

	private UISprite m_spNormalAttackSilence;

	private Transform _tfAddRewardInfo;

	private Transform _tfSuppliesSkillInfo;

	private Transform m_tfTimer;

	private UILabel m_lbTimer;

	private Transform m_tfPVPTimer;

	private UILabel m_lbPVPTimer;

	private UILabel m_lbPVPTimerTitle;

	private UIJoyStick _uiJoyStick;

	private SFXEffect _Fx_Attack;

	/// <summary>
	/// True while the normal attack button is held; Btn_press writes it only when the focused actor
	/// exists, is alive and the tutorial allows battle input.
	/// </summary>
	private bool _IsPress_BtnAttack;

	private UIButton _uiBtn_CameraChage;

	private Transform m_tfMazeTimer;

	private UILabel m_lbMazeTimer;

	private UISprite m_spMazeTimer;

	private Transform m_tfCombinationParent;

	private UIButton m_btnCombinationSkill;

	private UISprite m_spCombinationIcon;

	private UISprite m_spCombinationDisable;

	private UISprite m_spCombinationGauge;

	private UISprite m_spCombinationSilence;

	private SFXEffect m_fxShowCombinationBtn;

	private SFXEffect m_fxActiveCombinationBtn;

	/// <summary>
	/// Set when the combination skill could not fire but could be reserved; SetCombinationCooltime
	/// fires it through BtnClick_CombinationSkill once tagging becomes usable.
	/// </summary>
	private bool _bCombinationSkillReserve;

	/// <summary>
	/// Raw combination charge from 0 up to the COMBINATION_SKILL_MAX_GAUGE constant; the gauge
	/// sprite shows it as 0.3 plus 0.7 times the ratio.
	/// </summary>
	private float fCombinationGauge;

	private SFXEffect m_FXComboNum;

	private Animator m_ComboAnimator;

	private UILabel m_lbAniNum;

	/// <summary>
	/// Hits reported through AddComboNum; the displayed count in m_i16CurCombo trails it by one
	/// step per interval tick.
	/// </summary>
	private short m_i16InputCombo;

	/// <summary>
	/// Combo number currently shown; _SetComboNum raises it by one only while it is below
	/// m_i16InputCombo.
	/// </summary>
	private short m_i16CurCombo;

	/// <summary>
	/// Instance material of the fx_number04 child of the combo effect; its texture is picked from
	/// the digit textures by the combo's critical value.
	/// </summary>
	private Material _matHitBuff;

	/// <summary>
	/// Minutes and seconds scratch shared by every timer-text method; each call overwrites both
	/// before formatting.
	/// </summary>
	private long m_i64Min;

	private long m_i64Sec;

	private NrTableBattleInfo m_BattleInfo;

	private SFXEffect _fxBGEffect;

	private SFXEffect _fxButtonActiveEffect;

	private Transform _Anchor_Bottom;

	private Transform _Anchor_BottomRight;

	private Transform _Anchor_BottomLeft;

	/// <summary>
	/// Raid start time in the same tick units as COMMON_Type.GetCorrectTimeTicks; StartRaidTime
	/// sets it and _UpdtaeRaidTime subtracts it from the current ticks.
	/// </summary>
	private long m_i64StartTimeSec;

	/// <summary>
	/// Last second seen by UpdatePVPTime, so the countdown drops at most once per distinct second.
	/// </summary>
	private long m_i64CheckTimeSec;

	/// <summary>
	/// Raid length; StartRaidTime fills it in seconds, shows it, then scales it by 10,000,000 so
	/// _UpdtaeRaidTime can compare it with tick values.
	/// </summary>
	private long m_i64PlayTimeSec;

	private UISprite _uiSpriteHP;

	private UISprite _uiSpriteHP_Hard;

	private UISprite _uiSpriteHP_BG;

	private UISprite _uiSpriteBossIcon;

	private UILabel _uiLabelHP;

	private UILabel _uiLabelGrade_Hard;

	/// <summary>
	/// Amount the delayed HP background shrinks per _cHpBG_Time step: a tenth of the gap between
	/// background and front bar when CheckHP last ran.
	/// </summary>
	private float _reduction_interval;

	/// <summary>
	/// Paces the delayed HP background; created in BindUIControls so it exists before Init or
	/// CheckHP can touch it.
	/// </summary>
	private TimesUtility.CDelayTime _cHpBG_Time;

	private UISprite _uiParentSkillGauge;

	private UISprite _uiSpriteSkillGauge;

	/// <summary>
	/// Skill gauge length in seconds and its start in Time.realtimeSinceStartup, both set by
	/// SetSkillGague and read by _SetBossHP.
	/// </summary>
	private float _totalTime;

	private float _StartTime;

	/// <summary>
	/// Last boss HP passed to SetHP, clamped to zero by CheckHP.
	/// </summary>
	private double _fHp;

	/// <summary>
	/// Boss whose HP the bar shows; _SetBossActorID picks it and Close clears it so the next battle
	/// searches again.
	/// </summary>
	private Actor _bossActor;

	private UIAnchor _bossAnchor;

	/// <summary>
	/// Radio chat buttons keyed by chat type; the button named Btn_RadioChatN is stored under type
	/// N+1, and names not found in the prefab are left out.
	/// </summary>
	private Dictionary<Define.eRADIO_CHAT_TYPE, UIButton> _dicRadioChat_Button = new Dictionary<Define.eRADIO_CHAT_TYPE, UIButton>();

	/// <summary>
	/// Weapon type markers Atk_1 to Atk_5; slot i stands for weapon type value i+1.
	/// </summary>
	private UISprite[] _uiSp_AttackType = new UISprite[5];

	/// <summary>
	/// Left and right supplies slot frames; SetSuppliesSkillIconFrame matches them by object name,
	/// not by array position.
	/// </summary>
	private UISprite[] _spListSuppliesSkillIconFrame = new UISprite[2];

	/// <summary>
	/// Three rank stars on the scenario timer; SetTimeText hides the star at the index of a newly
	/// lower rank.
	/// </summary>
	private UISprite[] m_spRankReward = new UISprite[3];

	/// <summary>
	/// Drives the raid countdown refresh every 0.2 seconds once StartRaidTime plays it.
	/// </summary>
	private TimesUtility.CDelayTime _updateRaidTime = new TimesUtility.CDelayTime();

	private TimesUtility.CDelayTime _cAttackDelayTime = new TimesUtility.CDelayTime();

	private List<UISkillIcon> _listSkillIconInfo = new List<UISkillIcon>();

	private List<UIUserSkillIcon> _listUserSkillIconInfo = new List<UIUserSkillIcon>();

	private TimesUtility.CDelayTime m_cTimeShowCombinationBtn = new TimesUtility.CDelayTime();

	private TimesUtility.CDelayTime m_cTimeCombinationChargeCheck = new TimesUtility.CDelayTime();

	private TimesUtility.CDelayTime m_ComboLimitTime = new TimesUtility.CDelayTime();

	private TimesUtility.CDelayTime m_ComboCountInterval = new TimesUtility.CDelayTime();

	/// <summary>
	/// Digit textures combo_0 to combo_9, so a digit value is used directly as the index.
	/// </summary>
	private Texture[] m_TexComboNum = new Texture[10];

	/// <summary>
	/// Digit materials from fx_number01 to fx_number03: index 0 shows ones, 1 tens, 2 hundreds.
	/// </summary>
	private Material[] m_MatComboNum = new Material[3];

	/// <summary>
	/// Scratch string reused for control names during binding and for timer and wave texts.
	/// </summary>
	private string m_strText = string.Empty;

	/// <summary>
	/// Current star rank; 3 means all three stars are shown, and each drop hides the star at the
	/// new rank's index.
	/// </summary>
	private int m_i32RankPoint = 3;

	private string m_strMazeBattleTime_Min = string.Empty;

	private string m_strMazeBattleTime_Sec = string.Empty;

	/// <summary>
	/// Boss buff slots BossSkill_Icon1 to BossSkill_Icon8, cleared in InitBattleMain and filled by
	/// SetBossBuffIcon.
	/// </summary>
	private UISprite[] _spBossBuff = new UISprite[8];

	/// <summary>
	/// Lets only one auto-skill request be sent at a time: BtnClick_SetAutoSkill clears it when it
	/// sends and SetAutoSkill sets it back.
	/// </summary>
	private bool _bCompleteAutoSkill = true;

	private Camera _mainCam;

	private GameObject _objCam;

	private TeldeTec_Blur _Blur;

	private UITexture _alamTexture;

	private UITexture _alamTextureCri;

	/// <summary>
	/// Requests the one-time camera setup in _CameraFunctionCheck; it is raised whenever _objCam
	/// has to be looked up again.
	/// </summary>
	private bool _CameraSetOnce;

	public UIButton Button_AutoBattle => _uiBtnAutoBattle;

	public UIButton NormalAttack => _uiBtn_NormalAttack;

	public UIJoyStick JoyStick => _uiJoyStick;

	public bool IsPress_BtnAttack
	{
		get
		{
			return _IsPress_BtnAttack;
		}
		set
		{
			_IsPress_BtnAttack = value;
		}
	}

	public List<UISkillIcon> SkillIcons => _listSkillIconInfo;

	public List<UIUserSkillIcon> UserSkillIcons => _listUserSkillIconInfo;

	public short GetCurCombo()
	{
		return m_i16CurCombo;
	}

	/// <summary>
	/// Needs BindUIControls to have run, since it writes the bound HP labels and sprites; it
	/// empties the HP texts and fills every bar.
	/// </summary>
	public override void Init()
	{
		_InitStopBattleTypeFunc();
		m_strMazeBattleTime_Min = NrTSingleton<TableText>.Instance.GetTextByInterface("977");
		m_strMazeBattleTime_Sec = NrTSingleton<TableText>.Instance.GetTextByInterface("981");
		_LoadBGImage();
		_uiLabelHP.text = string.Empty;
		_uiLabelGrade_Hard.text = string.Empty;
		_uiSpriteHP.fillAmount = 1f;
		_uiSpriteHP_Hard.fillAmount = 1f;
		_uiSpriteHP_BG.fillAmount = 1f;
		_uiSpriteSkillGauge.fillAmount = 1f;
	}

	/// <summary>
	/// Several stage types share a handler; the dictionary is rebuilt on each call, so calling it
	/// again does not hit a duplicate key.
	/// </summary>
	private void _InitStopBattleTypeFunc()
	{
		DyStopBattleTypeFuns = new Dictionary<global::Stage.eSTAGELIST, StopBattleTypeDelegate>();
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.Battle, StopBattle_PVE);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.BattleMaze, StopBattle_PVE);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.BattleDT, StopBattle_PVE);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.Raid, StopBattle_PVE);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP, StopBattle_PVP);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP_3VS3, StopBattle_PVP);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.BattlePVP_Guild, StopBattle_PVP);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.Tutorial, StopBattle_PVE);
		DyStopBattleTypeFuns.Add(global::Stage.eSTAGELIST.Defense, StopBattle_PVE);
	}

	/// <summary>
	/// Each string names a child object in the form's prefab; the indexed loops build names such as
	/// Btn_RadioChat0, Atk_1, Star01 and BossSkill_Icon1.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl(ref _btnStopBattle, "OptionButton");
		BindControl(ref _tfAddRewardInfo, "Item_Info");
		BindControl(ref _tfSuppliesSkillInfo, "SuppliesSkill");
		BindControl(ref _uiBtnAutoSkill, "Btn_AutoSkill");
		BindControl(ref _uiSpAutoSkillActive, "Checkmark_AutoSkill");
		BindControl(ref _labelCameraChange, "Label_CameraChange");
		BindControl(ref _uiBtnAutoBattle, "Btn_AutoBattle");
		BindControl(ref _labelAutoBattle, "Label_AutoBattle");
		BindControl(ref _uiBtnRepeatBattle, "Btn_AgainBattle");
		BindControl(ref _uiBtn_Consecutively, "Btn_Consecutively");
		BindControl(ref _uiBtn_NormalAttack, "Btn_NormalAttack");
		BindControl(_uiBtn_NormalAttack.transform, ref m_spNormalAttackSilence, "Sprite_Silence", 0);
		BindControl(ref _uiRadioChat_OnOff, "Btn_RadioChat");
		// Five radio chat slots; a slot whose button is not found is skipped, so the dictionary
		// may hold fewer than five entries.
		for (int i = 0; i < 5; i++)
		{
			m_strText = StringBuilder.StringFormat("Btn_RadioChat{0}", i);
			UIButton uiRadioChat = null;
			BindControl(ref uiRadioChat, m_strText);
			if (uiRadioChat != null)
			{
				_dicRadioChat_Button.Add((Define.eRADIO_CHAT_TYPE)(i + 1), uiRadioChat);
			}
		}
		BindControl(ref _uiJoyStick, "JoyStick");
		BindControl(ref _uiBtn_CameraChage, "Btn_CameraChange");
		BindControl(ref m_lbAniNum, "Label_HitCount");
		for (int j = 0; j < 5; j++)
		{
			BindControl(ref _uiSp_AttackType[j], StringBuilder.StringFormat("Atk_{0}", j + 1));
		}
		// Loads one digit texture per array slot from Resources, so combo_0 lands at index 0 and
		// so on.
		for (int i2 = 0; i2 < m_TexComboNum.Length; i2++)
		{
			string path2 = StringBuilder.StringFormat("Mobile/UI/Image/Texture_Combo/combo_{0}", i2);
			m_TexComboNum[i2] = ResourceCache.LoadFromResources(path2) as Texture;
		}
		BindControl(ref m_tfTimer, "Battle_Timer");
		Transform uiRankBg = null;
		// uiRankBg is reused: each Star0N holder under the timer is bound first, then its Star_On
		// sprite is bound inside it.
		for (int k = 0; k < 3; k++)
		{
			m_strText = StringBuilder.StringFormat("Star0{0}", k + 1);
			BindControl(m_tfTimer, ref uiRankBg, m_strText);
			BindControl(uiRankBg, ref m_spRankReward[k], "Star_On");
		}
		BindControl(m_tfTimer, ref m_lbTimer, "Timer");
		BindControl(ref m_tfPVPTimer, "PVP_Timer");
		BindControl(m_tfPVPTimer, ref m_lbPVPTimer, "Timer");
		BindControl(m_tfPVPTimer, ref m_lbPVPTimerTitle, "Label_Time");
		BindControl(ref m_btnCombinationSkill, "CombinationSkillIcon");
		BindControl(ref m_tfCombinationParent, "tag");
		BindControl(ref m_spCombinationDisable, "sp_combination_disable");
		BindControl(ref m_spCombinationIcon, "sp_combination_icon");
		BindControl(ref m_spCombinationGauge, "Sprite_Gauge");
		BindControl(m_tfCombinationParent, ref m_spCombinationSilence, "Sprite_Silence");
		BindControl(ref m_tfMazeTimer, "MazeTimer");
		BindControl(m_tfMazeTimer, ref m_lbMazeTimer, "label_Condition");
		BindControl(m_tfMazeTimer, ref m_spMazeTimer, "Title_Image");
		BindControl(ref _spListSuppliesSkillIconFrame[0], "sp_LeftFrame");
		BindControl(ref _spListSuppliesSkillIconFrame[1], "sp_RightFrame");
		BindControl(ref _Anchor_Bottom, "Anchor-Bottom");
		BindControl(ref _Anchor_BottomRight, "Anchor-BottomRight");
		BindControl(ref _Anchor_BottomLeft, "Anchor-BottomLeft");
		BindControl(ref _alamTexture, "Texture");
		BindControl(ref _alamTextureCri, "TextureCri");
		BindControl(ref _uiSpriteHP, "Sprite_HpYL");
		BindControl(ref _uiSpriteHP_Hard, "Sprite_HpHard");
		BindControl(ref _uiSpriteHP_BG, "Sprite_HpBG_delay");
		BindControl(ref _uiSpriteBossIcon, "Sprite_BossIcn");
		BindControl(ref _uiLabelHP, "Label_BOSS_HP");
		BindControl(ref _uiLabelGrade_Hard, "Label_Hard_Grade");
		BindControl(ref _uiParentSkillGauge, "Skill_Bg");
		BindControl(ref _uiSpriteSkillGauge, "Skill_Gauge");
		for (int l = 0; l < 8; l++)
		{
			BindControl(ref _spBossBuff[l], StringBuilder.StringFormat("BossSkill_Icon{0}", l + 1));
		}
		_cHpBG_Time = new TimesUtility.CDelayTime();
		BindControl(ref _bossAnchor, "Anchor_TopRight");
		// The boss HP panel starts hidden; ShowBossHP turns it on once a boss is found.
		if ((bool)_bossAnchor)
		{
			_bossAnchor.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hooks the bound buttons to their handlers; BindUIControls must have run first so the button
	/// fields are set.
	/// </summary>
	public override void BindUIEvents()
	{
		BindEvent(_btnStopBattle, BtnClick_GoToTown);
		BindEvent(_uiBtnAutoSkill, BtnClick_SetAutoSkill);
		BindEvent(_uiBtnAutoBattle, BtnClick_SetAutoBattle);
		BindEvent(_uiRadioChat_OnOff, BtnClick_RadioChatOnOff);
		BindEvent(_uiBtnRepeatBattle, BtnClick_RepeatBattle);
		BindEvent(_uiBtn_Consecutively, BtnClick_Consecutively);
		// The normal attack uses onPress instead of a click so Btn_press gets both the press and
		// the release.
		UIEventListener listener = UIEventListener.Get(_uiBtn_NormalAttack.gameObject);
		if (listener != null)
		{
			listener.onPress += Btn_press;
		}
		// All radio chat buttons share one handler, which finds the pressed one through
		// UIButton.current.
		foreach (UIButton button in _dicRadioChat_Button.Values)
		{
			BindEvent(button, BtnClick_RadioChat);
		}
		BindEvent(_uiBtn_CameraChage, BtnClick_CameraChage);
		BindEvent(m_btnCombinationSkill, BtnClick_CombinationSkill);
	}

	/// <summary>
	/// Tears down per-battle state: hides the timers, removes the combo, attack and background
	/// effects, and releases the attack button.
	/// </summary>
	public override void Close()
	{
		base.Close();
		m_tfTimer.gameObject.SetActive(false);
		m_tfPVPTimer.gameObject.SetActive(false);
		if (m_FXComboNum != null)
		{
			// The combo effect is deleted and then dropped from EffectManager; the return of
			// RemoveEffect is written back to the field.
			m_FXComboNum.Delete();
			m_FXComboNum = EffectManager.Instance.RemoveEffect(m_FXComboNum.ID);
		}
		if (m_ComboAnimator != null)
		{
			// Destroys the Animator component, which _SetComboNum and InitComo check against null.
			UnityEngine.Object.Destroy(m_ComboAnimator);
		}
		if (_Fx_Attack != null)
		{
			_Fx_Attack = EffectManager.Instance.RemoveEffect(_Fx_Attack.ID);
		}
		if (_fxBGEffect != null)
		{
			_fxBGEffect = EffectManager.Instance.RemoveEffect(_fxBGEffect.ID);
		}
		// A release through Btn_press clears IsPress_BtnAttack and sends or applies an attack
		// release, so no attack stays reserved.
		Btn_press(null, isPress: false);
		UIBattleFinishNormal_Renew finishForm = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		// While the normal finish form is visible Close stops here: the joystick stays as it is,
		// and the four ring effects and the boss reference are kept.
		if ((bool)finishForm && finishForm.gameObject.activeInHierarchy)
		{
			return;
		}
		ReleaseJoyStick();
		if (_sfxAutoBattle != null)
		{
			_sfxAutoBattle = EffectManager.Instance.RemoveEffect(_sfxAutoBattle.ID);
		}
		if (_sfxAutoSkill != null)
		{
			_sfxAutoSkill = EffectManager.Instance.RemoveEffect(_sfxAutoSkill.ID);
		}
		if (_sfxRepeatBattle != null)
		{
			_sfxRepeatBattle = EffectManager.Instance.RemoveEffect(_sfxRepeatBattle.ID);
		}
		if (_sfxConsecutively != null)
		{
			_sfxConsecutively = EffectManager.Instance.RemoveEffect(_sfxConsecutively.ID);
		}
		_bossActor = null;
	}

	/// <summary>
	/// Sets up the HUD for a new battle: creates the button effects, picks the anchor layout for
	/// the room type, resets the combo, timers, alarms and boss target.
	/// </summary>
	public override void Open()
	{
		base.Open();
		IsPress_BtnAttack = false;
		_SetSFXButton();
		// All three anchors start hidden; PVP keeps them hidden, Consecutively shows only its own
		// button, and other rooms show all three.
		_Anchor_Bottom.gameObject.SetActive(false);
		_Anchor_BottomRight.gameObject.SetActive(false);
		_Anchor_BottomLeft.gameObject.SetActive(false);
		_uiBtn_Consecutively.gameObject.SetActive(false);
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattleGuildPVP() || User.Instance.IsBattlePVP_Practice())
		{
			HideBossHP();
		}
		else if (User.Instance.eRoomType == eBattleRoomType.Consecutively)
		{
			_uiBtn_Consecutively.gameObject.SetActive(true);
		}
		else
		{
			_Anchor_Bottom.gameObject.SetActive(true);
			_Anchor_BottomRight.gameObject.SetActive(true);
			_Anchor_BottomLeft.gameObject.SetActive(true);
		}
		// Sends a release before the battle starts, so a press left over from the last battle does
		// not carry over.
		Btn_press(null, isPress: false);
		m_lbAniNum.text = string.Empty;
		m_ComboLimitTime.Stop();
		m_ComboCountInterval.Stop();
		m_i16CurCombo = 0;
		m_i16InputCombo = 0;
		LoadEffectAniCount();
		_CreateEffectForEpisode();
		_SetActiveTimer();
		_alamTexture.gameObject.SetActive(false);
		_alamTextureCri.gameObject.SetActive(false);
		_SetBossActorID();
		// Clearing both camera references makes _CameraFunctionCheck look up the main camera again
		// and rerun its one-time setup on the next update.
		_mainCam = null;
		_objCam = null;
	}

	/// <summary>
	/// Resets the controls for the current room type; destroySkillIcon also destroys and forgets
	/// every skill and supplies icon before new ones are created.
	/// </summary>
	public void InitBattleMain(bool destroySkillIcon)
	{
		// Both supplies frames start dimmed; CreateSuppliesSkillIcon lifts a frame back to full
		// alpha when it fills that slot.
		SetSuppliesSkillIconFrame(Skill.eItemSkill.Left, isUsed: true);
		SetSuppliesSkillIconFrame(Skill.eItemSkill.Right, isUsed: true);
		_bCombinationSkillReserve = false;
		if (destroySkillIcon)
		{
			for (int j = 0; j < _listSkillIconInfo.Count; j++)
			{
				UISkillIcon skillIcon = _listSkillIconInfo[j];
				if (!(skillIcon == null))
				{
					UnityEngine.Object.Destroy(skillIcon.gameObject);
				}
			}
			_listSkillIconInfo.Clear();
			for (int k = 0; k < _listUserSkillIconInfo.Count; k++)
			{
				UIUserSkillIcon userSkillIcon = _listUserSkillIconInfo[k];
				if (!(userSkillIcon == null))
				{
					UnityEngine.Object.Destroy(userSkillIcon.gameObject);
				}
			}
			_listUserSkillIconInfo.Clear();
		}
		_cAttackDelayTime.Set(0.2f);
		_cAttackDelayTime.Play();
		// Maze battles show a title for their clear condition; any other condition hides the maze
		// timer.
		if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
		{
			m_tfMazeTimer.gameObject.SetActive(true);
			switch (Battle.Instance.MazeBattleInfo.eClearCondition)
			{
			case eCLEARCONDITION.BOSSKILL:
				m_spMazeTimer.spriteName = "bat_T_BossKill";
				break;
			case eCLEARCONDITION.WAVECOUNT:
				m_spMazeTimer.spriteName = "Bat_T_ClearWave";
				break;
			case eCLEARCONDITION.TIMEATTACK:
				m_spMazeTimer.spriteName = "Bat_T_TimeAttack";
				break;
			default:
				m_tfMazeTimer.gameObject.SetActive(false);
				break;
			}
		}
		else
		{
			m_tfMazeTimer.gameObject.SetActive(false);
		}
		// Defaults set here are changed per room type below, so the branch order decides the final
		// visibility.
		_uiBtn_CameraChage.gameObject.SetActive(true);
		_uiRadioChat_OnOff.gameObject.SetActive(false);
		_tfSuppliesSkillInfo.gameObject.SetActive(true);
		_uiBtn_NormalAttack.gameObject.SetActive(true);
		_uiJoyStick.gameObject.SetActive(true);
		_uiJoyStick.InitJoyStickPosition();
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID)
		{
			// In a raid the camera button is hidden for an INDOOR area, but an OUTDOOR entry in
			// the map info turns it back on, so that second lookup wins.
			eMapType mapType = NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Map_Type;
			if (_uiBtn_CameraChage.gameObject.activeSelf && mapType == eMapType.INDOOR)
			{
				_uiBtn_CameraChage.gameObject.SetActive(value: false);
			}
			_uiRadioChat_OnOff.gameObject.SetActive(true);
			_tfSuppliesSkillInfo.gameObject.SetActive(true);
			eBATTLE_MAPTYPE battleMapType = NrTSingleton<TableBattle_Map_Info>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID).eMapType;
			if (battleMapType == eBATTLE_MAPTYPE.OUTDOOR)
			{
				_uiBtn_CameraChage.gameObject.SetActive(true);
			}
		}
		else if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
		{
			_uiRadioChat_OnOff.gameObject.SetActive(true);
			_tfSuppliesSkillInfo.gameObject.SetActive(true);
			// A PVP replay hides every input control; live PVP only hides the radio chat toggle.
			if (User.Instance.eRoomType == eBattleRoomType.PVP_REPLAY)
			{
				_uiRadioChat_OnOff.gameObject.SetActive(false);
				_tfSuppliesSkillInfo.gameObject.SetActive(false);
				_uiBtn_NormalAttack.gameObject.SetActive(false);
				_uiJoyStick.gameObject.SetActive(false);
			}
			else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
			{
				_uiRadioChat_OnOff.gameObject.SetActive(false);
			}
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEFENSE)
		{
			_uiRadioChat_OnOff.gameObject.SetActive(false);
			_tfSuppliesSkillInfo.gameObject.SetActive(false);
			_uiBtn_NormalAttack.gameObject.SetActive(false);
			_uiJoyStick.gameObject.SetActive(false);
		}
		else if (User.Instance.eRoomType == eBattleRoomType.Consecutively)
		{
			_tfSuppliesSkillInfo.gameObject.SetActive(false);
		}
		_tfAddRewardInfo.gameObject.SetActive(false);
		_uiBtnRepeatBattle.gameObject.SetActive(false);
		// The repeat button appears for a scenario stage already cleared with rank 3 or more, or
		// for a maze floor whose leader level limit is met and whose data exists.
		if (User.Instance.IsBattleSingle())
		{
			if (User.Instance.IsBattletypeScenario())
			{
				m_BattleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
				clCOMPLETEDUNGEON_DATA completeDungeon = User.Instance.GetCompleteDungeon(m_BattleInfo.i16Index);
				if (completeDungeon != null && completeDungeon.byRankPoint >= 3)
				{
					_uiBtnRepeatBattle.gameObject.SetActive(true);
				}
			}
			else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
			{
				int nextFloorMazeBattle = User.Instance.GetNextFloorMazeBattle();
				MAZE_BATTLE_DATA mazeBattleData = User.Instance.GetMazeBattleData(User.Instance.GetMazeBattleInfo().i32FloorID);
				NrTableMazeBattle_Info mazeBattle_Info = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(User.Instance.GetMazeBattleInfo().i32FloorID);
				if (mazeBattle_Info != null && User.Instance.GetLeaderLevel() >= mazeBattle_Info.i16LeaderLevelLimit && mazeBattleData != null)
				{
					_uiBtnRepeatBattle.gameObject.SetActive(true);
				}
			}
			else if (User.Instance.IsBattleType(eBattleRoomType.Consecutively))
			{
				_uiBtn_Consecutively.gameObject.SetActive(true);
			}
			// The combination skill panel is only used in single battles; SetUseCombinationSkill
			// also empties the gauge.
			SetUseCombinationSkill(bUse: true);
			_labelCameraChange.text = NrTSingleton<TableText>.Instance.GetTextByInterface("925");
		}
		else
		{
			SetUseCombinationSkill(bUse: false);
			_labelCameraChange.text = NrTSingleton<TableText>.Instance.GetTextByInterface("924");
		}
		// Clears the silence overlays on dash, skills, combination and normal attack.
		SetProblemUI_Dash(IsActive: false);
		SetProblemUI(IsActive: false, btnAttack: true);
		for (int l = 0; l < 8; l++)
		{
			_spBossBuff[l].spriteName = string.Empty;
		}
	}

	/// <summary>
	/// Scenario battles use the star-rank timer; PVP, multi and consecutive battles use the
	/// countdown label with a localized title; other rooms show neither.
	/// </summary>
	private void _SetActiveTimer()
	{
		if (User.Instance.IsBattletypeScenario())
		{
			m_tfTimer.gameObject.SetActive(true);
			m_tfPVPTimer.gameObject.SetActive(false);
		}
		else if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice() || User.Instance.IsBattleMulti() || User.Instance.IsBattleType(eBattleRoomType.Consecutively))
		{
			m_tfTimer.gameObject.SetActive(false);
			m_tfPVPTimer.gameObject.SetActive(true);
			m_lbPVPTimerTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1792");
		}
		else
		{
			m_tfTimer.gameObject.SetActive(false);
			m_tfPVPTimer.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Empties the combination gauge and stops its charging before showing or hiding the panel.
	/// </summary>
	public void SetUseCombinationSkill(bool bUse)
	{
		InitCombinationGauge();
		m_tfCombinationParent.gameObject.SetActive(bUse);
	}

	/// <summary>
	/// Shows only the marker whose slot equals the weapon type minus one; for example type 3 lights
	/// Atk_3 at index 2, and a value outside 1 to 5 leaves all five hidden.
	/// </summary>
	public void SetAttackType(eWEAPON_TYPE type)
	{
		for (int i = 0; i < 5; i++)
		{
			_uiSp_AttackType[i].gameObject.SetActive(value: false);
			int weaponIndex = i + 1;
			if (weaponIndex == (int)type)
			{
				_uiSp_AttackType[i].gameObject.SetActive(value: true);
			}
		}
	}

	/// <summary>
	/// Creates each button effect only if it is missing, so calling it on every Open reuses effects
	/// that Close kept.
	/// </summary>
	private void _SetSFXButton()
	{
		if (_sfxAutoBattle == null)
		{
			SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(_uiBtnAutoBattle.gameObject, "FX_UI_RING_AUTO_BLUE");
			_sfxAutoBattle = EffectManager.Instance.CreateEffect(data, _AutoButtonEffectCallback);
		}
		if (_sfxAutoSkill == null)
		{
			// The auto-skill ring sits on the auto-battle button as well; SetAutoBattle shows at
			// most one of the two rings.
			SFXEffect.BaseData data2 = EffectUtility.MakeEffectBaseData(_uiBtnAutoBattle.gameObject, "FX_UI_RING_AUTO");
			_sfxAutoSkill = EffectManager.Instance.CreateEffect(data2, _AutoSkillButtonEffectCallback);
		}
		if (_sfxRepeatBattle == null)
		{
			SFXEffect.BaseData data3 = EffectUtility.MakeEffectBaseData(_uiBtnRepeatBattle.gameObject, "FX_UI_RING_AUTO");
			_sfxRepeatBattle = EffectManager.Instance.CreateEffect(data3, _RepeatButtonEffectCallback);
		}
		if (_sfxConsecutively == null)
		{
			SFXEffect.BaseData data4 = EffectUtility.MakeEffectBaseData(_uiBtn_Consecutively.gameObject, "FX_UI_RING_AUTO");
			_sfxConsecutively = EffectManager.Instance.CreateEffect(data4, _RepeatButtonEffectCallback);
		}
		if (_Fx_Attack == null)
		{
			SFXEffect.BaseData data5 = EffectUtility.MakeEffectBaseData(_uiBtn_NormalAttack.gameObject, Vector3.zero, "FX_UI_ATTACKBUTTON_ACTIVE");
			_Fx_Attack = EffectManager.Instance.CreateEffect(data5, _EffectCallback);
		}
		if (m_fxShowCombinationBtn == null)
		{
			SFXEffect.BaseData data6 = EffectUtility.MakeEffectBaseData(m_tfCombinationParent.gameObject, m_btnCombinationSkill.transform.position, "FX_UI_FURYBUTTON");
			m_fxShowCombinationBtn = EffectManager.Instance.CreateEffect(data6, _callback_ShowCombinationEffect);
			// The show effect is reparented under the combination parent once CreateEffect
			// returns.
			m_fxShowCombinationBtn.transform.parent = m_tfCombinationParent;
		}
		if (m_fxActiveCombinationBtn == null)
		{
			SFXEffect.BaseData data7 = EffectUtility.MakeEffectBaseData(m_btnCombinationSkill.gameObject, Vector3.zero, "FX_UI_TAGSKILLBUTTON");
			m_fxActiveCombinationBtn = EffectManager.Instance.CreateEffect(data7, _callback_ActiveCombinationEffect);
			m_fxActiveCombinationBtn.transform.parent = m_btnCombinationSkill.transform;
		}
		// The return value is not stored; _UseSkillEffectCallback writes _fxButtonActiveEffect
		// when the effect is ready.
		if (_fxButtonActiveEffect == null)
		{
			SFXEffect.BaseData data8 = EffectUtility.MakeEffectBaseData(_labelCameraChange.gameObject, Vector3.zero, "FX_UI_SKILLBUTTON_ACTIVE");
			EffectManager.Instance.CreateEffect(data8, _UseSkillEffectCallback);
		}
	}

	public void SetUseAutoSkill(bool bUse)
	{
		if (_uiBtnAutoSkill != null)
		{
			_uiBtnAutoSkill.gameObject.SetActive(bUse);
		}
	}

	/// <summary>
	/// Called with the server's auto-skill state; it re-allows the next BtnClick_SetAutoSkill
	/// request and updates the check mark.
	/// </summary>
	public void SetAutoSkill(bool isAutoSkill)
	{
		_bCompleteAutoSkill = true;
		_uiSpAutoSkillActive.gameObject.SetActive(isAutoSkill);
	}

	public void SetUseAutoBattle(bool bUse)
	{
		if (_uiBtnAutoBattle != null)
		{
			_uiBtnAutoBattle.gameObject.SetActive(bUse);
		}
	}

	/// <summary>
	/// Records the mode per room type and in User.Instance.IsAutoBattle, then updates the rings and
	/// label; a maze room also falls into the final else and writes the general field.
	/// </summary>
	public void SetAutoBattle(BATTLE_AUTOTYPE autoType)
	{
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
		{
			User.Instance.LogbIsAutoBattle_Maze = autoType;
		}
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
		{
			User.Instance.LogbIsAutoBattle_PvP = autoType;
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID)
		{
			User.Instance.LogbIsAutoBattle_Raid = autoType;
		}
		else
		{
			User.Instance.LogbIsAutoBattle = autoType;
		}
		User.Instance.IsAutoBattle = autoType;
		// Rings and label change only once both ring effects exist; otherwise only the stored mode
		// changes.
		if (_sfxAutoBattle != null && _sfxAutoSkill != null)
		{
			if (User.Instance.IsAutoBattle == BATTLE_AUTOTYPE.AUTO_BATTLE)
			{
				_sfxAutoBattle.gameObject.SetActive(value: true);
				_sfxAutoSkill.gameObject.SetActive(value: false);
				_labelAutoBattle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2391");
			}
			else if (User.Instance.IsAutoBattle == BATTLE_AUTOTYPE.AUTO_SKILL)
			{
				_sfxAutoBattle.gameObject.SetActive(value: false);
				_sfxAutoSkill.gameObject.SetActive(value: true);
				_labelAutoBattle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2394");
			}
			else
			{
				_sfxAutoBattle.gameObject.SetActive(value: false);
				_sfxAutoSkill.gameObject.SetActive(value: false);
				_labelAutoBattle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2393");
			}
		}
	}

	/// <summary>
	/// Places a skill icon under Anchor-BottomRight/skill{index}, or under skill_dash for dash
	/// skills; for example index 1 gives skill1, and index 3 or more is refused unless it is a
	/// dash.
	/// </summary>
	public UISkillIcon CreateSkillIcon(short index, long unique, SkillType eSkillType, DashType eDashType)
	{
		if (index >= 3 && eSkillType != SkillType.DASH)
		{
			return null;
		}
		string skillParentName = StringBuilder.StringFormat("Anchor-BottomRight/skill{0}", index);
		if (eSkillType == SkillType.DASH || eDashType == DashType.DASH)
		{
			skillParentName = "Anchor-BottomRight/skill_dash";
		}
		// Returns null when the slot object is missing, so callers must handle a null icon.
		Transform skillParent = UIObject.transform.FindChild(skillParentName);
		if (skillParent == null)
		{
			return null;
		}
		GameObject clone = NGUITools.AddChild(skillParent.gameObject, "Mobile/UI/Controls/LeaderSkillIcon");
		clone.name = StringBuilder.StringFormat("LeaderSkillIcon {0}_{1}", unique, index);
		UISkillIcon script = clone.GetComponent<UISkillIcon>();
		_listSkillIconInfo.Add(script);
		return script;
	}

	/// <summary>
	/// Adds a supplies icon under the child named sp_ plus the slot name (for example sp_Left),
	/// marks its frame as unused and records the icon for later lookups.
	/// </summary>
	public UIUserSkillIcon CreateSuppliesSkillIcon(Skill.eItemSkill itemSkill)
	{
		if (itemSkill < Skill.eItemSkill.Left)
		{
			return null;
		}
		string skillParentName = StringBuilder.StringFormat("sp_{0}", itemSkill);
		GameObject clone = NGUITools.AddChild(_tfSuppliesSkillInfo.FindChild(skillParentName).gameObject, "Mobile/UI/Controls/SuppliesIcon");
		clone.name = StringBuilder.StringFormat("SuppliesIcon {0}", itemSkill);
		clone.transform.localPosition = Vector3.zero;
		UIUserSkillIcon component = clone.GetComponent<UIUserSkillIcon>();
		SetSuppliesSkillIconFrame(itemSkill, isUsed: false);
		_listUserSkillIconInfo.Add(component);
		return component;
	}

	/// <summary>
	/// Matches the frame named sp_ plus the slot name plus Frame, for example sp_LeftFrame; a used
	/// slot drops to alpha 0.47 and an unused one returns to 1.
	/// </summary>
	public void SetSuppliesSkillIconFrame(Skill.eItemSkill itemSkill, bool isUsed)
	{
		if (itemSkill <= Skill.eItemSkill.None)
		{
			return;
		}
		float alpha = 1f;
		if (isUsed)
		{
			alpha = 0.47f;
		}
		string spName = StringBuilder.StringFormat("sp_{0}Frame", itemSkill);
		for (int i = 0; i < _spListSuppliesSkillIconFrame.Length; i++)
		{
			UISprite frame = _spListSuppliesSkillIconFrame[i];
			if (!(frame == null) && !(frame.name != spName))
			{
				Color color = frame.color;
				color.a = alpha;
				frame.color = color;
			}
		}
	}

	/// <summary>
	/// Shows or hides every icon owned by the given character; the loop stops at the first null
	/// entry, so icons after it are not touched.
	/// </summary>
	public void SetVisibleSkillIcon(long unique, bool isVisible)
	{
		for (int i = 0; i < _listSkillIconInfo.Count; i++)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[i];
			if (skillIcon == null)
			{
				break;
			}
			if (skillIcon.GetSkillOwnerUnique() == unique)
			{
				skillIcon.gameObject.SetActive(isVisible);
				skillIcon.SetActiveLine(isVisible);
			}
		}
	}

	public void SetVisibleSkillIconByIndex(int index, bool isVisible)
	{
		if (index >= 0 && index < _listSkillIconInfo.Count)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[index];
			if (!(skillIcon == null))
			{
				skillIcon.gameObject.SetActive(isVisible);
				skillIcon.SetActiveLine(isVisible);
			}
		}
	}

	/// <summary>
	/// Returns the first active icon with the given owner and slot index, or null; inactive icons
	/// are never returned.
	/// </summary>
	public UISkillIcon GetVisibleSkillIcon(long unique, short index)
	{
		for (int i = 0; i < _listSkillIconInfo.Count; i++)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[i];
			if (!(skillIcon == null) && skillIcon.gameObject.activeInHierarchy && skillIcon.GetSkillOwnerUnique() == unique && skillIcon.SkillIdx == index)
			{
				return skillIcon;
			}
		}
		return null;
	}

	/// <summary>
	/// Like GetVisibleSkillIcon but matches on skill type; _EditControl uses it to find the dash
	/// icon.
	/// </summary>
	public UISkillIcon GetVisibleSkillIconBySKillType(long unique, SkillType skillType)
	{
		for (int i = 0; i < _listSkillIconInfo.Count; i++)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[i];
			if (!(skillIcon == null))
			{
				if (!skillIcon.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (skillIcon.GetSkillOwnerUnique() == unique && skillIcon.GetSkillType() == skillType)
				{
					return skillIcon;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Applies or clears a silence state: skill icons get an overlay and are disabled, supplies
	/// icons only get the overlay, and the attack overlay follows only when btnAttack is true.
	/// </summary>
	public void SetProblemUI(bool IsActive, bool btnAttack)
	{
		for (int i = 0; i < _listSkillIconInfo.Count; i++)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[i];
			if (skillIcon == null)
			{
				continue;
			}
			if (skillIcon.SpriteSilence == null)
			{
				continue;
			}
			skillIcon.SpriteSilence.gameObject.SetActive(IsActive);
			skillIcon.SetSkillEnable(!IsActive);
		}
		for (int j = 0; j < _listUserSkillIconInfo.Count; j++)
		{
			UIUserSkillIcon userSkillIcon = _listUserSkillIconInfo[j];
			if (!(userSkillIcon == null) && !(userSkillIcon.SpriteSilence == null))
			{
				userSkillIcon.SpriteSilence.gameObject.SetActive(IsActive);
			}
		}
		m_spCombinationSilence.gameObject.SetActive(IsActive);
		if (btnAttack)
		{
			m_spNormalAttackSilence.gameObject.SetActive(IsActive);
		}
	}

	/// <summary>
	/// Same as SetProblemUI but only for dash icons, and it toggles the skill effect rather than
	/// the skill itself.
	/// </summary>
	public void SetProblemUI_Dash(bool IsActive)
	{
		for (int i = 0; i < _listSkillIconInfo.Count; i++)
		{
			UISkillIcon skillIcon = _listSkillIconInfo[i];
			if (skillIcon == null)
			{
				continue;
			}
			if (skillIcon.SpriteSilence == null)
			{
				continue;
			}
			if (skillIcon.MySkill.GetSkillType() != SkillType.DASH)
			{
				continue;
			}
			skillIcon.SpriteSilence.gameObject.SetActive(IsActive);
			skillIcon.SetSkillEffectEnable(!IsActive);
		}
	}

	public void SetGoToTownButton(bool state)
	{
		if (_btnStopBattle == null)
		{
			return;
		}
		_btnStopBattle.gameObject.SetActive(state);
	}

	/// <summary>
	/// Looks up the handler for the current stage; a stage not registered in
	/// _InitStopBattleTypeFunc does nothing.
	/// </summary>
	public void BtnClick_GoToTown()
	{
		global::Stage.eSTAGELIST currentStageID = (global::Stage.eSTAGELIST)global::InHouse.Framework.StageSystem.GetCurrentStageID();
		if (DyStopBattleTypeFuns.ContainsKey(currentStageID))
		{
			StopBattleTypeDelegate stopBattleTypeDelegate = DyStopBattleTypeFuns[currentStageID];
			stopBattleTypeDelegate();
		}
	}

	/// <summary>
	/// PVE and PVP handlers open the same pause popup under the 2D UI root.
	/// </summary>
	private void StopBattle_PVE()
	{
		UIFormManager.Instance.OpenUIForm<UIBattle_Pause>("Pause_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
	}

	private void StopBattle_PVP()
	{
		UIFormManager.Instance.OpenUIForm<UIBattle_Pause>("Pause_Popup", TsLoadRequest.LoadType.None, "UI Root (2D)");
	}

	/// <summary>
	/// Leaves the battle with the exit request that fits the room type, then resumes input and the
	/// battle timer in every case.
	/// </summary>
	public void BtnClick_GoToLobby(GameObject obj)
	{
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
		{
			User.Instance.Send_BS_PVP_BATTLE_ROOM_DESTORY_REQ();
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEFENSE)
		{
			// Defense battles report the stage and collected gold, then show a notification.
			PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_REQ req = ObjectPools.Acquire<PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_REQ>();
			req.i32DefenseStageUnique = Battle.Instance.DefenseStageUnique;
			req.i64AddMoney = Battle.Instance.GetDefenseGold();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEFENSE_BATTLE_FINISH_REQ, req);
			ObjectPools.Release(req);
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("74"), 2.5f);
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVE)
		{
			Battle.Instance.FinishBattle();
			UIBattle.Instance.IsBattleFinish = true;
			UIBattle.Instance.FinishResult = false;
			// With the game socket disconnected, a PVE exit starts auto login instead of sending
			// the finish request.
			if (!PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected())
			{
				NrAttemptLogin.Instance.StartAutoLogin();
			}
			else
			{
				PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ req = ObjectPools.Acquire<PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ>();
				req.iResult = 32;
				req.TouchCount = 0;
				req.i64TotalKillCount = Battle.Instance.i64TotalKillCount;
				req.LogbIsAutoBattle = (byte)User.Instance.LogbIsAutoBattle;
				// Copies the three used item slots into the finish request.
				for (int i = 0; i < 3; i++)
				{
					req.UseItemUnique[i] = User.Instance.UserUseItem[i].Item.i32ItemUnique;
					req.i64UseItemNum[i] = User.Instance.UserUseItem[i].i64ItemUseCount;
				}
				req.i64CompleteTime = Battle.Instance.PlayTimeSec;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_REQ, req);
				ObjectPools.Release(req);
			}
		}
		else if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			User.Instance.Send_GS_BATTLE_ROOM_OUT_REQ(false, false);
		}
		else
		{
			PROTOCOL.BATTLE.BS_BATTLE_ROOM_OUT_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_ROOM_OUT_REQ>();
			req.Battleunique = User.Instance.BattleRoomUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435557, req);
			ObjectPools.Release(req);
		}
		User.Instance.IsOptionBtn = true;
		InputUtility.GameStart();
		BattleTimer.Instance.Play();
	}

	/// <summary>
	/// Resumes play after a cancel; PVP rooms return early and resume nothing here.
	/// </summary>
	private void BtnClick_Cancel(GameObject obj)
	{
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
		{
			return;
		}
		InputUtility.GameStart();
		BattleTimer.Instance.Play();
		// Scenario battles restart the cooldowns of every ally actor through
		// AllCoolTimeStop(false).
		if (User.Instance.IsBattletypeScenario())
		{
			List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			for (int i = 0; i < actorList.Count; i++)
			{
				Actor actor = actorList[i];
				actor.SkillMgr.AllCoolTimeStop(false);
			}
		}
	}

	/// <summary>
	/// Asks the battle server to flip auto-skill; outside auto-type battles it only shows a
	/// notification, and while a request is pending further clicks are ignored.
	/// </summary>
	public void BtnClick_SetAutoSkill()
	{
		if (!User.Instance.IsAutoTypeBattle())
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 30.ToString()), 2.5f);
			return;
		}
		if (_bCompleteAutoSkill)
		{
			_bCompleteAutoSkill = false;
			PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_SKILL_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_SKILL_REQ>();
			req.bIsAutoSkill = !User.Instance.IsAutoSkill();
			req.Battleunique = User.Instance.BattleRoomUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435573, req);
			ObjectPools.Release(req);
		}
	}

	/// <summary>
	/// Cycles the auto mode 0 to 1 to 2 and back to 0; for example a current mode of 2 becomes 3
	/// and wraps to 0. Content limits stop it with a message first.
	/// </summary>
	public void BtnClick_SetAutoBattle()
	{
		bool isContentLimited = TableSystem.Instance.GetLHCContentLimitState(Define.LHC.AUTOPLAY);
		if (isContentLimited)
		{
			string limitMessage = TableSystem.Instance.GetLHCContentLimitMessage(Define.LHC.AUTOPLAY);
			UIFormManager.Instance.OpenNotify(limitMessage, 2.5f);
			return;
		}
		byte nextAutoType = (byte)(User.Instance.IsAutoBattle + 1);
		if (nextAutoType >= 3)
		{
			nextAutoType = 0;
		}
		// Single battles apply the new mode at once to each living character of this user and
		// update the HUD through SetAutoBattle.
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			int count = actorList.Count;
			for (int i = 0; i < count; i++)
			{
				Actor actor = actorList[i];
				if (actor.PlayData.isDie() || !COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot))
				{
					continue;
				}
				// Mode 0 gives control back: the action type is cleared and any move state is
				// replaced by the stay state, so the character stops.
				if (nextAutoType == 0)
				{
					actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
					if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW || actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO || actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK || actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
					{
						actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
					}
				}
				else if (nextAutoType == 1)
				{
					actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACK;
				}
				else if (nextAutoType == 2)
				{
					actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACKnSKILL;
				}
			}
			SetAutoBattle((BATTLE_AUTOTYPE)nextAutoType);
		}
		else if (COMMON_Type.IsBattlePVP(User.Instance.eRoomType))
		{
			PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_REQ>();
			req.bIsAutoBattle = nextAutoType;
			req.Battleunique = User.Instance.BattleRoomUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435713, req);
			ObjectPools.Release(req);
		}
		else
		{
			PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_REQ>();
			req.bIsAutoBattle = nextAutoType;
			req.Battleunique = User.Instance.BattleRoomUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435660, req);
			ObjectPools.Release(req);
		}
	}

	/// <summary>
	/// Toggles repeat battle, refreshes the repeat info form if it is loaded and shows the ring
	/// only while repeating.
	/// </summary>
	public void BtnClick_Consecutively()
	{
		bool bEnable = !User.Instance.IsRepeatBattle();
		User.Instance.EnableRepeatBattle(bEnable);
		UIBattle_Repeat_Info repeatInfo = UIFormManager.Instance.GetUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
		if (repeatInfo != null)
		{
			repeatInfo.ResetDepravityInfo(SpawnManager.Instance.BattleInfoIndex);
		}
		if (_sfxConsecutively != null)
		{
			_sfxConsecutively.gameObject.SetActive(bEnable);
		}
	}

	/// <summary>
	/// Same toggle as BtnClick_Consecutively, but refreshes the action power text, using the MAZE
	/// type in maze rooms and ROUND otherwise.
	/// </summary>
	public void BtnClick_RepeatBattle()
	{
		bool bEnable = !User.Instance.IsRepeatBattle();
		User.Instance.EnableRepeatBattle(bEnable);
		UIBattle_Repeat_Info repeatInfo = UIFormManager.Instance.GetUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
		if (repeatInfo != null)
		{
			eACTIONPOWER_TYPE ePowerType = eACTIONPOWER_TYPE.ROUND;
			if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
			{
				ePowerType = eACTIONPOWER_TYPE.MAZE;
			}
			repeatInfo.UpdateActionPowerText(ePowerType);
		}
		if (_sfxRepeatBattle != null)
		{
			_sfxRepeatBattle.gameObject.SetActive(bEnable);
		}
	}

	/// <summary>
	/// Flips the radio chat panel and shows or hides every radio button to match.
	/// </summary>
	public void BtnClick_RadioChatOnOff()
	{
		_bIsOpenRadioChat = !_bIsOpenRadioChat;
		foreach (UIButton value in _dicRadioChat_Button.Values)
		{
			value.gameObject.SetActive(_bIsOpenRadioChat);
		}
	}

	public void ShowBtnCameraChage()
	{
		_uiBtn_CameraChage.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Switches the camera view, restarts the button effect by deactivating and reactivating it,
	/// then labels the button for the new view.
	/// </summary>
	public void BtnClick_CameraChage()
	{
		CameraBattle.Instance.ChageCameraView();
		if (_fxButtonActiveEffect != null)
		{
			_fxButtonActiveEffect.gameObject.SetActive(value: false);
			_fxButtonActiveEffect.gameObject.SetActive(value: true);
		}
		if (CameraBattle.Instance.CameraViewType == CameraBattle.CameraView.QuarterView)
		{
			_labelCameraChange.text = NrTSingleton<TableText>.Instance.GetTextByInterface("924");
		}
		else if (CameraBattle.Instance.CameraViewType == CameraBattle.CameraView.BackView)
		{
			_labelCameraChange.text = NrTSingleton<TableText>.Instance.GetTextByInterface("926");
		}
		else if (CameraBattle.Instance.CameraViewType == CameraBattle.CameraView.LongView)
		{
			_labelCameraChange.text = NrTSingleton<TableText>.Instance.GetTextByInterface("925");
		}
	}

	/// <summary>
	/// Sends the pressed radio message; only room type value 0 and raid rooms pass, and the panel
	/// is closed first by toggling it.
	/// </summary>
	public void BtnClick_RadioChat()
	{
		if (User.Instance.eRoomType != 0 && User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_RAID)
		{
			return;
		}
		BtnClick_RadioChatOnOff();
		// Finds which button was pressed by comparing with UIButton.current; only the first match
		// is sent and shown in the local chat.
		foreach (Define.eRADIO_CHAT_TYPE key in _dicRadioChat_Button.Keys)
		{
			if (!(_dicRadioChat_Button[key] == UIButton.current))
			{
				continue;
			}
			PROTOCOL.BATTLE.BS_RADIO_CHAT_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_RADIO_CHAT_REQ>();
			req.BattleRoomType = (byte)User.Instance.eRoomType;
			req.RoomUnique = User.Instance.BattleRoomUnique;
			req.RadioType = (byte)key;
			long charUnique = 0L;
			charUnique = User.Instance.FocusUnique;
			req.i64CharUnique = charUnique;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435867, req);
			ObjectPools.Release(req);
			NrTSingleton<NrChattingManager>.Instance.RADIOCHAT(key, User.Instance.Name, charUnique);
			break;
		}
	}

	/// <summary>
	/// Sends an unpress to the joystick so no held direction stays applied.
	/// </summary>
	public void ReleaseJoyStick()
	{
		if (_uiJoyStick != null)
		{
			_uiJoyStick.OnPressJoyStick(_uiJoyStick.gameObject, false);
		}
	}

	public bool IsPressJoyStick()
	{
		if (_uiJoyStick != null)
		{
			return _uiJoyStick.IsPressJoyStick();
		}
		return false;
	}

	public Vector3 GetDirectionByJoyStick()
	{
		if (_uiJoyStick != null)
		{
			return _uiJoyStick.GetDirectionByJoyStick();
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Handles attack button press and release for the focused character; nothing happens if that
	/// actor is missing or dead or the tutorial blocks battle input.
	/// </summary>
	public void Btn_press(GameObject go, bool isPress)
	{
		Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if (actor == null || actor.PlayData.isDie() || !TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE))
		{
			return;
		}
		IsPress_BtnAttack = isPress;
		// On press the attack effect is switched off and on so it replays from the start.
		if (isPress && _Fx_Attack != null)
		{
			_Fx_Attack.SetActive(active: false);
			_Fx_Attack.SetActive(active: true);
		}
		// The facing is flattened onto the ground plane; for example (0, 0.6, 0.8) becomes (0, 0,
		// 0.8) and then (0, 0, 1) after Normalize.
		Vector3 forward = actor.transform.forward;
		forward.y = 0f;
		forward.Normalize();
		if (User.Instance.IsBattleSingle())
		{
			_SingleAttack(actor, isPress, forward);
		}
		else if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
		{
			PROTOCOL.BATTLE.BS_PVP_ATTACK_RESERVATION_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_ATTACK_RESERVATION_REQ>();
			req.Unique = actor.CharUnique;
			req.IsReserveAttack = isPress;
			req.Battleunique = User.Instance.BattleRoomUnique;
			req.x = forward.x;
			req.z = forward.z;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435679, req);
			ObjectPools.Release(req);
		}
		else
		{
			PROTOCOL.BATTLE.BS_ATTACK_RESERVATION_REQ req = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_ATTACK_RESERVATION_REQ>();
			req.Unique = actor.CharUnique;
			req.IsReserveAttack = isPress;
			req.Battleunique = User.Instance.BattleRoomUnique;
			req.x = forward.x;
			req.z = forward.z;
			PROTOCOL.SendBattlePacket.GetInstance().SendObject(268435583, req);
			ObjectPools.Release(req);
		}
	}

	/// <summary>
	/// Starts a local attack on press while the battle is running: it looks for a target in the
	/// facing direction and starts a targeted or non-targeted attack.
	/// </summary>
	private void _SingleAttack(Actor actor, bool isPress, Vector3 dir)
	{
		if (isPress && !UIBattle.Instance.IsBattleFinish)
		{
			long nonTargetActor = ActorManager.Instance.GetNonTargetActor(actor.CharUnique, dir.x, dir.z, IsPressJoyStick());
			Actor targetActor = ActorManager.Instance.GetActor(nonTargetActor);
			// States that are already attacking, using a skill, dashing or under a problem are
			// left alone, so a press during them is dropped.
			if (actor.MonoSpuSingle != null && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.ATTACK && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.NONTARGET_ATTACK && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.PROBLEM && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.USERSKILL && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.SKILL && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.DASH)
			{
				if (targetActor != null)
				{
					actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuAttack, targetActor.CharUnique);
				}
				else
				{
					actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuNonTargetAttack);
				}
			}
		}
	}

	/// <summary>
	/// Runs every form update in a fixed order: editor keys, combo count, combination charge,
	/// effect upkeep, HP bars, camera checks and raid time.
	/// </summary>
	public override void UpdateForm()
	{
		_EditControl();
		_CheckCombo();
		_UpdateCombinationCoolTime();
		_CheckFxShowCombinationBtn();
		_CheckEffect();
		_SetBossHP();
		_CameraFunctionCheck();
		_UpdtaeRaidTime();
	}

	/// <summary>
	/// Forces skybox clearing on the main camera each update and runs a one-time effect setup after
	/// each new camera lookup.
	/// </summary>
	private void _CameraFunctionCheck()
	{
		_mainCam = Camera.main;
		if ((bool)_mainCam)
		{
			_mainCam.clearFlags = CameraClearFlags.Skybox;
		}
		// When no camera object is held the setup flag is raised; if no main camera exists yet,
		// the setup waits for a later update.
		if (_objCam == null)
		{
			_CameraSetOnce = true;
			if ((bool)_mainCam)
			{
				_objCam = _mainCam.gameObject;
			}
		}
		if ((bool)_objCam && _CameraSetOnce)
		{
			_Blur = _objCam.GetComponent<TeldeTec_Blur>();
			if ((bool)_Blur)
			{
				_Blur.enabled = false;
			}
			// Turns image effect slot 4 off and toggles the component off and on so the change
			// takes effect.
			ImageEffect imageEffect = _objCam.GetComponent<ImageEffect>();
			if ((bool)imageEffect)
			{
				imageEffect.isOn[4] = false;
				imageEffect.enabled = false;
				imageEffect.enabled = true;
			}
			// Desaturation is on only in raids when ActorManager reports all own actors dead.
			bool isDesaturate = false;
			if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID && ActorManager.Instance.IsDieMyActors())
			{
				isDesaturate = true;
			}
			DesaturateEffect desaturateEffect = _objCam.GetComponent<DesaturateEffect>();
			if ((bool)desaturateEffect)
			{
				desaturateEffect.enabled = isDesaturate;
			}
			_CameraSetOnce = false;
		}
		// While a main camera exists the view UI camera is switched off.
		if ((bool)NrTSingleton<ViewUIManager>.Instance.ViewCamera && (bool)_mainCam)
		{
			NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Moves the delayed HP bar and the skill gauge forward: the background shrinks toward the
	/// front bar, and the skill gauge counts down in real time.
	/// </summary>
	private void _SetBossHP()
	{
		if (_cHpBG_Time.CheckTime())
		{
			// Each time the timer reports, the background drops by _reduction_interval; with
			// background 1.0 and front 0.6 the step is 0.04, so ten steps close the gap.
			if (_uiSpriteHP.fillAmount < _uiSpriteHP_BG.fillAmount)
			{
				_uiSpriteHP_BG.fillAmount -= _reduction_interval;
			}
			else
			{
				// Once the background reaches or passes the front bar it is snapped onto it and
				// the timer stops.
				_uiSpriteHP_BG.fillAmount = _uiSpriteHP.fillAmount;
				_cHpBG_Time.Stop();
			}
		}
		if (_uiSpriteSkillGauge.fillAmount > 0f)
		{
			// Fill is 1 minus elapsed over total; with a 5 second gauge and 2 seconds gone it is
			// 0.6.
			_uiSpriteSkillGauge.fillAmount = 1f - (Time.realtimeSinceStartup - _StartTime) / _totalTime;
			return;
		}
		// At zero the gauge's parent fades to alpha 0 over 0.5 seconds; this is begun again on
		// every update while the gauge stays empty.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(_uiParentSkillGauge.gameObject, 0.5f, 0f);
		tweenAlpha.ignoreTimeScale = false;
	}

	/// <summary>
	/// Sets the sprite for buff slot count; values of 8 or more are ignored.
	/// </summary>
	public void SetBossBuffIcon(int count, string spriteName)
	{
		if (count < 8)
		{
			_spBossBuff[count].spriteName = spriteName;
		}
	}

	/// <summary>
	/// Recreates any of the four ring effects that are missing, for example after Close removed
	/// them.
	/// </summary>
	private void _CheckEffect()
	{
		if (_sfxAutoBattle == null)
		{
			SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(_uiBtnAutoBattle.gameObject, "FX_UI_RING_AUTO_BLUE");
			_sfxAutoBattle = EffectManager.Instance.CreateEffect(data, _AutoButtonEffectCallback);
		}
		if (_sfxAutoSkill == null)
		{
			SFXEffect.BaseData data2 = EffectUtility.MakeEffectBaseData(_uiBtnAutoBattle.gameObject, "FX_UI_RING_AUTO");
			_sfxAutoSkill = EffectManager.Instance.CreateEffect(data2, _AutoSkillButtonEffectCallback);
		}
		if (_sfxRepeatBattle == null)
		{
			SFXEffect.BaseData data3 = EffectUtility.MakeEffectBaseData(_uiBtnRepeatBattle.gameObject, "FX_UI_RING_AUTO");
			_sfxRepeatBattle = EffectManager.Instance.CreateEffect(data3, _RepeatButtonEffectCallback);
		}
		if (_sfxConsecutively == null)
		{
			SFXEffect.BaseData data4 = EffectUtility.MakeEffectBaseData(_uiBtn_Consecutively.gameObject, "FX_UI_RING_AUTO");
			_sfxConsecutively = EffectManager.Instance.CreateEffect(data4, _RepeatButtonEffectCallback);
		}
	}

	/// <summary>
	/// Keeps the active combination effect under the button, and hides the show effect once its
	/// lifetime timer from ShowCombinationButton ends.
	/// </summary>
	private void _CheckFxShowCombinationBtn()
	{
		if (m_fxActiveCombinationBtn != null)
		{
			m_fxActiveCombinationBtn.transform.parent = m_btnCombinationSkill.gameObject.transform;
		}
		if (m_cTimeShowCombinationBtn.CheckTime())
		{
			m_cTimeShowCombinationBtn.Stop();
			m_fxShowCombinationBtn.SetActive(active: false);
		}
	}

	/// <summary>
	/// On every 0.1 second tick in single battles, while the tutorial allows input, adds a tenth of
	/// the charge rate; for example a rate of 5 adds 0.5 per tick, or 5 per second.
	/// </summary>
	private void _UpdateCombinationCoolTime()
	{
		if (m_cTimeCombinationChargeCheck.CheckDotInterval() && TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) && User.Instance.IsBattleSingle())
		{
			if (fCombinationGauge < NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.COMBINATION_SKILL_MAX_GAUGE).Value)
			{
				_AddComboSkillGauge(NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.COMBINATION_SKILL_CHARGE_RATE).Value / 10f);
			}
			else
			{
				FullComboSkillGauge();
			}
		}
	}

	/// <summary>
	/// Adds charge only in single battles with battle input allowed, clamps it at the maximum and
	/// updates button state and fill.
	/// </summary>
	private void _AddComboSkillGauge(float addValue)
	{
		if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) && User.Instance.IsBattleSingle())
		{
			float maxGauge = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.COMBINATION_SKILL_MAX_GAUGE).Value;
			fCombinationGauge += addValue;
			if (fCombinationGauge > maxGauge)
			{
				fCombinationGauge = maxGauge;
			}
			// SetCombinationCooltime runs before the fill changes, so on the tick the gauge fills
			// the fill is still below 1 and ShowCombinationButton plays once.
			float gaugeRate = fCombinationGauge / maxGauge;
			SetCombinationCooltime(gaugeRate);
			// The fill never shows less than 30 percent once charging: with a maximum of 100 and a
			// gauge of 50 the ratio 0.5 gives 0.65, and a full gauge gives 1.
			m_spCombinationGauge.fillAmount = gaugeRate * 0.7f + 0.3f;
		}
	}

	/// <summary>
	/// Fills the gauge to the maximum, restarts the charge timer and sets the fill to 1 after
	/// updating the button state.
	/// </summary>
	public void FullComboSkillGauge()
	{
		fCombinationGauge = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.COMBINATION_SKILL_MAX_GAUGE).Value;
		_PlayCombinationChargeCheck();
		SetCombinationCooltime(1f);
		m_spCombinationGauge.fillAmount = 1f;
	}

	/// <summary>
	/// Sets the button state from the charge ratio: below 1 the icon and active effect hide; at 1
	/// the icon shows and tagging decides whether the button is usable.
	/// </summary>
	public void SetCombinationCooltime(float amount)
	{
		if (m_fxActiveCombinationBtn != null)
		{
			if (amount < 1f)
			{
				m_fxActiveCombinationBtn.SetActive(active: false);
				m_spCombinationIcon.gameObject.SetActive(value: false);
			}
			else
			{
				m_spCombinationIcon.gameObject.SetActive(value: true);
				// When tagging is possible a reserved use fires at once; BtnClick_CombinationSkill
				// only goes through once the fill is already 1.
				bool isUsable = ActorManager.Instance.GetUICharacters.IsUseTag(false);
				if (isUsable)
				{
					if (_bCombinationSkillReserve)
					{
						BtnClick_CombinationSkill();
					}
				}
				else
				{
					// When tagging is not possible the button still counts as usable if a
					// reservation can be made, but not if one is already made.
					if (ActorManager.Instance.GetUICharacters.IsReserveCombination())
					{
						isUsable = true;
					}
					if (_bCombinationSkillReserve)
					{
						isUsable = false;
					}
				}
				// Icon and active effect are changed only when they differ from the usable state,
				// so they are not toggled on every tick.
				if (isUsable != m_spCombinationIcon.isActiveAndEnabled)
				{
					m_spCombinationIcon.gameObject.SetActive(isUsable);
				}
				if (isUsable != m_fxActiveCombinationBtn.isActiveAndEnabled)
				{
					m_fxActiveCombinationBtn.SetActive(isUsable);
				}
				if (isUsable && m_spCombinationGauge.fillAmount < 1f)
				{
					ShowCombinationButton();
				}
			}
		}
	}

	/// <summary>
	/// Advances the displayed combo on each interval tick and resets everything when the limit
	/// timer expires.
	/// </summary>
	private void _CheckCombo()
	{
		if (m_ComboCountInterval.CheckDotInterval())
		{
			_SetComboNum();
		}
		if (m_ComboLimitTime.CheckTime())
		{
			InitComo();
		}
	}

	/// <summary>
	/// Stops both combo timers, zeroes both counts and hides the combo animation.
	/// </summary>
	public void InitComo()
	{
		m_ComboLimitTime.Stop();
		m_ComboCountInterval.Stop();
		m_i16CurCombo = 0;
		m_i16InputCombo = 0;
		if (m_ComboAnimator != null)
		{
			m_ComboAnimator.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Editor-only keys: Space presses and releases attack, A uses the dash, S, D and F use skill
	/// slots 0 to 2, Q and W change the time scale.
	/// </summary>
	private void _EditControl()
	{
		if (!TsPlatform.IsEditor)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Btn_press(null, isPress: true);
		}
		if (Input.GetKeyUp(KeyCode.Space))
		{
			Btn_press(null, isPress: false);
		}
		UISkillIcon skillIcon = null;
		if (Input.GetKeyDown(KeyCode.A))
		{
			skillIcon = GetVisibleSkillIconBySKillType(User.Instance.FocusUnique, SkillType.DASH);
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			skillIcon = GetVisibleSkillIcon(User.Instance.FocusUnique, 0);
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			skillIcon = GetVisibleSkillIcon(User.Instance.FocusUnique, 1);
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			skillIcon = GetVisibleSkillIcon(User.Instance.FocusUnique, 2);
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			Time.timeScale = 0.3333f;
			Time.fixedDeltaTime = 10f / 3f;
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 1f / 3f;
		}
		// The found skill gets a press and a release in the same update, like a tap.
		if (skillIcon != null)
		{
			skillIcon.SkillPress(null);
			skillIcon.SkillRelease(null);
		}
	}

	/// <summary>
	/// Enabling sets the default colour to white; disabling greys default, hover and pressed
	/// colours. The button object is activated either way.
	/// </summary>
	public void SetEnable_NormalAttack(bool bEnable)
	{
		UIWidget widget = _uiBtn_NormalAttack.GetComponent<UIWidget>();
		if (widget == null)
		{
			Debug.LogError("SetEnable_NormalAttack - widget is null");
		}
		else
		{
			if (bEnable)
			{
				_uiBtn_NormalAttack.defaultColor = new Color(1f, 1f, 1f);
			}
			else
			{
				_uiBtn_NormalAttack.defaultColor = Color.gray;
				_uiBtn_NormalAttack.hover = Color.gray;
				_uiBtn_NormalAttack.pressed = Color.gray;
			}
			_uiBtn_NormalAttack.gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// Sets up the attack effect when it is created: puts it under the attack button at its base
	/// position, hides it and takes it out of EffectManager's list by ID.
	/// </summary>
	private void _EffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
		sfxEffect.transform.localScale = Vector3.one;
		_Fx_Attack = sfxEffect;
		sfxEffect.SetActive(active: false);
		EffectManager.Instance.RemoveFromList(sfxEffect.ID);
	}

	/// <summary>
	/// The auto-battle ring is visible only while the mode is AUTO_BATTLE at the time it is
	/// created; SetAutoBattle updates it later.
	/// </summary>
	private void _AutoButtonEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		if (User.Instance.IsAutoBattle == BATTLE_AUTOTYPE.AUTO_BATTLE)
		{
			sfxEffect.gameObject.SetActive(value: true);
		}
		else
		{
			sfxEffect.gameObject.SetActive(value: false);
		}
	}

	private void _AutoSkillButtonEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		if (User.Instance.IsAutoBattle == BATTLE_AUTOTYPE.AUTO_SKILL)
		{
			sfxEffect.gameObject.SetActive(value: true);
		}
		else
		{
			sfxEffect.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Shared by the repeat and consecutive rings: offset slightly from the button and visible only
	/// while repeat battle is on.
	/// </summary>
	private void _RepeatButtonEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = new Vector3(-3f, 4f);
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		sfxEffect.gameObject.SetActive(User.Instance.IsRepeatBattle());
	}

	/// <summary>
	/// Counts a hit; the interval starts if idle, and when no chain is running the first number
	/// shows at once instead of waiting a tick.
	/// </summary>
	public void AddComboNum()
	{
		if (!m_ComboCountInterval.isPlay())
		{
			m_ComboCountInterval.SetDotInterval(0.1f);
			m_ComboCountInterval.Play();
		}
		m_i16InputCombo++;
		// For example three hits in one update give an input of 3: the first shows at once and the
		// next two follow on later 0.1 second ticks.
		if (!m_ComboLimitTime.isPlay())
		{
			_SetComboNum();
		}
	}

	public bool IsPlayCombo()
	{
		return m_ComboLimitTime.isPlay();
	}

	/// <summary>
	/// Shows the next combo number, one step per call, restarts the 3 second chain timer and adds
	/// 10 to the combination gauge.
	/// </summary>
	private void _SetComboNum()
	{
		if (m_i16InputCombo <= m_i16CurCombo)
		{
			return;
		}
		CameraBattle.Instance.EnableEngageZoom(0.2f);
		m_i16CurCombo++;
		m_ComboLimitTime.Set(3f);
		m_ComboLimitTime.Play();
		short combo = m_i16CurCombo;
		if (combo >= 999)
		{
			combo = 999;
		}
		if (m_ComboAnimator != null)
		{
			m_ComboAnimator.gameObject.SetActive(value: true);
			string aniName = "fx_ui_hit_01";
			// From 100 the three-digit animation is used; 247 gives ones 7 and tens 4 from 47, and
			// hundreds 2.
			if (combo >= 100)
			{
				aniName = "fx_ui_hit_rates03";
				if (_matHitBuff != null)
				{
					float comboPhyCritical = COMMON_Type.GetComboPhyCritical(combo);
					// The critical value from GetComboPhyCritical is truncated and used as a digit
					// texture index, so it must fall in 0 to 9.
					_matHitBuff.SetTexture("_MainTex", m_TexComboNum[(int)comboPhyCritical]);
				}
				int lastTwoDigits = combo % 100;
				if (m_MatComboNum[0] != null)
				{
					m_MatComboNum[0].SetTexture("_MainTex", m_TexComboNum[lastTwoDigits % 10]);
				}
				if (m_MatComboNum[1] != null)
				{
					m_MatComboNum[1].SetTexture("_MainTex", m_TexComboNum[lastTwoDigits / 10]);
				}
				if (m_MatComboNum[2] != null)
				{
					m_MatComboNum[2].SetTexture("_MainTex", m_TexComboNum[combo / 100]);
				}
			}
			else if (combo >= 10)
			{
				aniName = "fx_ui_hit_rates02";
				if (_matHitBuff != null)
				{
					float comboPhyCritical2 = COMMON_Type.GetComboPhyCritical(combo);
					_matHitBuff.SetTexture("_MainTex", m_TexComboNum[(int)comboPhyCritical2]);
				}
				if (m_MatComboNum[0] != null)
				{
					m_MatComboNum[0].SetTexture("_MainTex", m_TexComboNum[combo % 10]);
				}
				if (m_MatComboNum[1] != null)
				{
					m_MatComboNum[1].SetTexture("_MainTex", m_TexComboNum[combo / 10]);
				}
			}
			else if (m_MatComboNum[0] != null)
			{
				// Below 10 the combo number indexes the digit texture directly, for example 7 uses
				// combo_7.
				m_MatComboNum[0].SetTexture("_MainTex", m_TexComboNum[combo]);
			}
			m_ComboAnimator.Play(aniName, 0, 0f);
		}
		_AddComboSkillGauge(10f);
	}

	/// <summary>
	/// Creates the combo number effect once under the hit count label; _EffectAniCount finds its
	/// Animator and digit materials.
	/// </summary>
	private void LoadEffectAniCount()
	{
		if (m_FXComboNum == null)
		{
			SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(m_lbAniNum.gameObject, "FX_UI_ANICOUNT");
			m_FXComboNum = EffectManager.Instance.CreateEffect(data, _EffectAniCount);
			if (m_FXComboNum != null)
			{
				m_FXComboNum.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Wires the combo effect: render queue 3050, hidden Animator until the first combo, and
	/// materials from fx_number04 and fx_number01 to fx_number03.
	/// </summary>
	private void _EffectAniCount(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = new Vector3(1f, 1f, 1f);
		sfxEffect.transform.localPosition = Vector3.zero;
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3050);
		m_ComboAnimator = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
		if (m_ComboAnimator != null)
		{
			m_ComboAnimator.gameObject.SetActive(value: false);
		}
		Transform child = ScreenUtility.GetChild(sfxEffect.transform, "fx_number04");
		MeshRenderer meshRenderer = child.gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer != null)
		{
			_matHitBuff = meshRenderer.material;
		}
		// Builds fx_number01 to fx_number03 for slots 0 to 2; a missing child leaves its slot
		// null, which _SetComboNum checks.
		for (int i = 0; i < m_MatComboNum.Length; i++)
		{
			string path = StringBuilder.StringFormat("fx_number0{0}", (i + 1).ToString());
			child = ScreenUtility.GetChild(sfxEffect.transform, path);
			if (!(child != null))
			{
				continue;
			}
			meshRenderer = child.gameObject.GetComponent<MeshRenderer>();
			if (meshRenderer != null)
			{
				m_MatComboNum[i] = meshRenderer.material;
			}
		}
	}

	public void SetFirstEnable_AutoBattle()
	{
		_uiBtnAutoBattle.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Shows or hides the timer that fits the room: the countdown for PVP and multi, the rank timer
	/// for scenarios, the maze timer only in time-attack mazes.
	/// </summary>
	public void ShowTimer(bool bShow)
	{
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattleMulti() || User.Instance.IsBattlePVP_Practice())
		{
			m_tfPVPTimer.gameObject.SetActive(bShow);
		}
		else if (User.Instance.IsBattletypeScenario())
		{
			m_tfTimer.gameObject.SetActive(bShow);
		}
		else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE) && Battle.Instance.MazeBattleInfo.eClearCondition == eCLEARCONDITION.TIMEATTACK)
		{
			m_tfMazeTimer.gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// Resets the minutes, seconds and rank; scenario battles show all three stars and 00:00,
	/// time-attack mazes show the limit from the first clear parameter, other rooms clear the maze
	/// label.
	/// </summary>
	public void SetTimeInfo()
	{
		m_i64Min = 0L;
		m_i64Sec = 0L;
		m_i32RankPoint = 3;
		if (User.Instance.IsBattletypeScenario())
		{
			for (int i = 0; i < 3; i++)
			{
				m_spRankReward[i].gameObject.SetActive(value: true);
			}
			SetTimeText(0L);
		}
		if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE) && Battle.Instance.MazeBattleInfo.eClearCondition == eCLEARCONDITION.TIMEATTACK)
		{
			SetMazeTimer(Battle.Instance.MazeBattleInfo.i64Param[0]);
		}
		else
		{
			m_lbMazeTimer.text = string.Empty;
		}
	}

	/// <summary>
	/// Loads the table row for the current stage for rank lookup and starts combination charging.
	/// </summary>
	public void SetStartTime()
	{
		m_BattleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
		_PlayCombinationChargeCheck();
	}

	/// <summary>
	/// Charging starts only in single battles and only while the combination panel is active in the
	/// hierarchy.
	/// </summary>
	private void _PlayCombinationChargeCheck()
	{
		if (!User.Instance.IsBattleSingle())
		{
			return;
		}
		if (!m_tfCombinationParent.gameObject.activeInHierarchy)
		{
			return;
		}
		m_cTimeCombinationChargeCheck.SetDotInterval(0.1f);
		m_cTimeCombinationChargeCheck.Play();
	}

	/// <summary>
	/// Formats elapsed seconds as mm:ss, so 125 becomes 02:05, and hides a star when the rank from
	/// the battle table changes.
	/// </summary>
	public void SetTimeText(long i64TimeSec)
	{
		m_i64Min = i64TimeSec / 60;
		m_i64Sec = i64TimeSec % 60;
		m_lbTimer.text = StringBuilder.StringFormat("{0}:{1}", m_i64Min.ToString("00"), m_i64Sec.ToString("00"));
		if (m_BattleInfo != null)
		{
			int rankPoint = m_BattleInfo.GetRankPoint(i64TimeSec);
			if (rankPoint != m_i32RankPoint)
			{
				m_i32RankPoint = rankPoint;
				// The new rank is the index of the star to hide; going from 3 to 2 hides the third
				// star.
				m_spRankReward[m_i32RankPoint].gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Formats remaining seconds as mm:ss with a colour tag; negative values are ignored.
	/// </summary>
	public void SetPVPTimeText(long i64TimeSec)
	{
		if (i64TimeSec < 0)
		{
			return;
		}
		m_i64Min = i64TimeSec / 60;
		m_i64Sec = i64TimeSec % 60;
		string text = string.Empty;
		// Under 30 seconds (no minutes and fewer than 30 seconds) the LIMT colour is used; for
		// example 29 uses it and 90 shows 01:30 in the BASIC colour.
		text = ((m_i64Min != 0 || m_i64Sec >= 30) ? COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.BASIC) : COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.LIMT));
		m_lbPVPTimer.text = StringBuilder.StringFormat("{0}{1}:{2}", text, m_i64Min.ToString("00"), m_i64Sec.ToString("00"));
	}

	/// <summary>
	/// Same mm:ss format on the PVP label but without a colour tag; negative values are ignored.
	/// </summary>
	public void SetDT_TimeText(long i64TimeSec)
	{
		if (i64TimeSec >= 0)
		{
			m_i64Min = i64TimeSec / 60;
			m_i64Sec = i64TimeSec % 60;
			m_lbPVPTimer.text = StringBuilder.StringFormat("{0}:{1}", m_i64Min.ToString("00"), m_i64Sec.ToString("00"));
		}
	}

	/// <summary>
	/// Starts the raid countdown from the end-time table; only raid rooms use it.
	/// </summary>
	public void StartRaidTime(long startBattleTime)
	{
		if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_RAID)
		{
			return;
		}
		NrTableBattleRoom_EndTime endTimeInfo = NrTSingleton<TableBattleRoom_EndTime>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
		if (endTimeInfo != null)
		{
			// End time is stored in minutes, so 15 becomes 900 seconds; without a table row the
			// previous value is kept.
			m_i64PlayTimeSec = endTimeInfo.i32EndTime * 60;
		}
		m_i64StartTimeSec = startBattleTime;
		m_i64CheckTimeSec = 0L;
		// The starting time is shown in seconds before the value is scaled; 900 seconds shows
		// 15:00 and becomes 9,000,000,000.
		SetPVPTimeText(m_i64PlayTimeSec);
		m_i64PlayTimeSec *= 10000000L;
		_updateRaidTime.SetDotInterval(0.2f);
		_updateRaidTime.Play();
	}

	/// <summary>
	/// On each 0.2 second tick computes remaining = length minus (now minus start) and shows it in
	/// whole seconds.
	/// </summary>
	private void _UpdtaeRaidTime()
	{
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID && _updateRaidTime.CheckDotInterval())
		{
			long correctTimeTicks = COMMON_Type.GetCorrectTimeTicks();
			long remainTicks = correctTimeTicks - m_i64StartTimeSec;
			remainTicks = m_i64PlayTimeSec - remainTicks;
			long i64TimeSec = 0L;
			// Once the remainder goes negative the label is no longer updated and keeps its last
			// value.
			if (remainTicks >= 0)
			{
				i64TimeSec = remainTicks / 10000000;
				SetPVPTimeText(i64TimeSec);
			}
		}
	}

	/// <summary>
	/// After the delay, counts the play time down by one second only if the corrected clock has
	/// moved to a new second since the last run.
	/// </summary>
	private IEnumerator UpdatePVPTime(float fDelayTime)
	{
		yield return new WaitForSeconds(fDelayTime);
		if (m_i64StartTimeSec > 0)
		{
			long correctTimeSec = COMMON_Type.GetCorrectTimeSec();
			if (m_i64CheckTimeSec != correctTimeSec)
			{
				m_i64CheckTimeSec = correctTimeSec;
				m_i64PlayTimeSec--;
				SetPVPTimeText(m_i64PlayTimeSec);
			}
		}
	}

	/// <summary>
	/// Uses the combination skill when the gauge is full; while silenced it shows a notice and
	/// stops, provided the skill message form is loaded.
	/// </summary>
	public void BtnClick_CombinationSkill()
	{
		if (m_spCombinationSilence.gameObject.activeInHierarchy)
		{
			UIBattle_Skill_Message skillMessage = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");
			if (skillMessage != null)
			{
				string textByNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("301");
				Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
				skillMessage.InputMessageToUnique(actor.CharUnique, textByNotify);
				return;
			}
		}
		if (!(m_spCombinationGauge.fillAmount < 1f))
		{
			// A successful use empties and restarts the charge, hides the active effect and
			// disables the button; if it cannot fire but can be reserved, the reservation is
			// stored.
			if (ActorManager.Instance.GetUICharacters.UseCombination())
			{
				_bCombinationSkillReserve = false;
				InitCombinationGauge();
				_PlayCombinationChargeCheck();
				m_fxActiveCombinationBtn.SetActive(active: false);
				SetEnableCombinationButton(bUse: false);
			}
			else if (ActorManager.Instance.GetUICharacters.IsReserveCombination())
			{
				_bCombinationSkillReserve = true;
			}
		}
	}

	/// <summary>
	/// Empties the gauge and stops its charge timer; _PlayCombinationChargeCheck has to be called
	/// to charge again.
	/// </summary>
	private void InitCombinationGauge()
	{
		fCombinationGauge = 0f;
		m_spCombinationGauge.fillAmount = 0f;
		m_cTimeCombinationChargeCheck.Stop();
	}

	/// <summary>
	/// Replays the show effect, shakes the camera and plays the tag sound; the timer gets the
	/// effect's lifetime so _CheckFxShowCombinationBtn hides it afterwards.
	/// </summary>
	public void ShowCombinationButton()
	{
		if (base.gameObject.activeInHierarchy && !(m_fxShowCombinationBtn == null))
		{
			m_fxShowCombinationBtn.SetActive(active: false);
			m_fxShowCombinationBtn.SetActive(active: true);
			CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.HIGH, isForce: false, CameraShake.eShakeRot.Rot_X, 1);
			float lifeTime = m_fxShowCombinationBtn.baseData.LifeTime;
			m_cTimeShowCombinationBtn.Set(lifeTime);
			m_cTimeShowCombinationBtn.Play();
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "TAG", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}

	/// <summary>
	/// The icon can only be shown when the gauge fill is 1; the active effect follows bUse unless
	/// the gauge is not yet full.
	/// </summary>
	public void SetEnableCombinationButton(bool bUse)
	{
		if (m_spCombinationGauge.fillAmount < 1f)
		{
			m_spCombinationIcon.gameObject.SetActive(value: false);
		}
		else
		{
			m_spCombinationIcon.gameObject.SetActive(bUse);
		}
		if (m_fxActiveCombinationBtn != null)
		{
			if (bUse && m_spCombinationGauge.fillAmount < 1f)
			{
				m_fxActiveCombinationBtn.SetActive(active: false);
			}
			else
			{
				m_fxActiveCombinationBtn.SetActive(bUse);
			}
		}
	}

	/// <summary>
	/// Puts the show effect under the combination parent, hides it and keeps it in the field after
	/// taking it out of EffectManager's list.
	/// </summary>
	private void _callback_ShowCombinationEffect(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.SetActive(value: false);
		m_fxShowCombinationBtn = sfxEffect;
		if (sfxEffect != null)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
		}
	}

	/// <summary>
	/// Puts the active effect under the combination button, shows it and keeps it in the field
	/// after taking it out of EffectManager's list.
	/// </summary>
	private void _callback_ActiveCombinationEffect(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = m_btnCombinationSkill.gameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.SetActive(value: true);
		m_fxActiveCombinationBtn = sfxEffect;
		if (sfxEffect != null)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
		}
	}

	public void SetCombinationSkillIcon(string spName)
	{
		m_spCombinationIcon.spriteName = spName;
		m_spCombinationDisable.spriteName = spName;
	}

	/// <summary>
	/// Writes remaining maze time with the localized template: 125 gives 2 minutes 5 seconds, 45
	/// uses the seconds-only template.
	/// </summary>
	public void SetMazeTimer(long i64RemainTimeSec)
	{
		m_i64Min = 0L;
		if (i64RemainTimeSec >= 60)
		{
			m_i64Min = i64RemainTimeSec / 60;
		}
		m_i64Sec = i64RemainTimeSec % 60;
		if (m_i64Min > 0)
		{
			m_strText = m_strMazeBattleTime_Min.Replace("@count1@", m_i64Min.ToString());
			m_strText = m_strText.Replace("@count2@", m_i64Sec.ToString());
		}
		else
		{
			// A negative time under a minute keeps its sign through the remainder, for example -5,
			// so the label is left unchanged.
			if (m_i64Sec < 0)
			{
				return;
			}
			m_strText = m_strMazeBattleTime_Sec.Replace("@count2@", m_i64Sec.ToString());
		}
		m_lbMazeTimer.text = m_strText;
	}

	public void SetWaveCount(int i32CurCount, int i32MaxCount)
	{
		m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("978");
		m_strText = m_strText.Replace("@count1@", i32CurCount.ToString());
		m_strText = m_strText.Replace("@count2@", i32MaxCount.ToString());
		m_lbMazeTimer.text = m_strText;
	}

	/// <summary>
	/// Creates the map's background effect once per battle; a missing map row, or a bundle key that
	/// is null, empty or "0", means no effect.
	/// </summary>
	private void _CreateEffectForEpisode()
	{
		if (_fxBGEffect == null)
		{
			NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID);
			if (mapInfo == null)
			{
				return;
			}
			string bundleKey = mapInfo.Efffect_Bundle_Key;
			if (bundleKey != null && bundleKey != string.Empty && !bundleKey.Equals("0"))
			{
				NrTableEffect_Unit effectUnit = NrTSingleton<TableEffect_Unit>.Instance.Get(bundleKey);
				if (effectUnit != null)
				{
					string effectCode = NrTSingleton<TableEffect_Unit>.Instance.Get(bundleKey).EffectCode;
					SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(base.gameObject, effectCode);
					_fxBGEffect = EffectManager.Instance.CreateEffect(data, _BGEffectCallback);
				}
			}
		}
	}

	/// <summary>
	/// Stores the camera button effect and starts it hidden; BtnClick_CameraChage restarts it on
	/// each view change.
	/// </summary>
	private void _UseSkillEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
		sfxEffect.transform.localScale = Vector3.one;
		_fxButtonActiveEffect = sfxEffect;
		sfxEffect.SetActive(active: false);
	}

	/// <summary>
	/// Render queue 2900 draws the background effect before the combo effect, which uses 3050.
	/// </summary>
	private void _BGEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 2900);
	}

	/// <summary>
	/// Shows or hides every child of the form; unless auto battle is on, the bottom-right anchor
	/// stays active and dash icons stay reachable.
	/// </summary>
	public void OnOffWithoutDash(bool bIsOn = true, bool bIsAutoBattle = false)
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(bIsOn);
		}
		if (bIsAutoBattle || _Anchor_BottomRight == null)
		{
			return;
		}
		_Anchor_BottomRight.gameObject.SetActive(value: true);
		int childCount = _Anchor_BottomRight.transform.childCount;
		for (int j = 0; j < childCount; j++)
		{
			_Anchor_BottomRight.GetChild(j).gameObject.SetActive(bIsOn);
		}
		int count = SkillIcons.Count;
		for (int k = 0; k < count; k++)
		{
			// When the HUD is hidden the dash slot moves to (-340, 330) at 1.65 scale; when shown
			// it returns to (-70, 70) at normal scale.
			if (SkillIcons[k].MySkill.GetSkillType() == SkillType.DASH)
			{
				SkillIcons[k].transform.parent.gameObject.SetActive(value: true);
				if (!bIsOn)
				{
					SkillIcons[k].transform.parent.localPosition = new Vector3(-340f, 330f);
					SkillIcons[k].transform.parent.localScale = new Vector3(1.65f, 1.65f);
				}
				else
				{
					SkillIcons[k].transform.parent.localPosition = new Vector3(-70f, 70f);
					SkillIcons[k].transform.parent.localScale = Vector3.one;
				}
			}
		}
	}

	/// <summary>
	/// Deletes the combination and camera button effects, which Close does not release.
	/// </summary>
	private void OnDestroy()
	{
		if (m_fxShowCombinationBtn != null)
		{
			m_fxShowCombinationBtn.Delete();
			m_fxShowCombinationBtn = null;
		}
		if (m_fxActiveCombinationBtn != null)
		{
			m_fxActiveCombinationBtn.Delete();
			m_fxActiveCombinationBtn = null;
		}
		if (_fxButtonActiveEffect != null)
		{
			_fxButtonActiveEffect.Delete();
			_fxButtonActiveEffect = null;
		}
	}

	/// <summary>
	/// Loads both alarm textures from asset bundle paths with the platform postfix; if a load fails
	/// the texture keeps what it had. Both start hidden.
	/// </summary>
	private void _LoadBGImage()
	{
		string path = StringBuilder.StringFormat("{0}bat_t_criticalalram{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
		Texture2D textureAtFile = ScreenUtility.GetTextureAtFile(path, _alamTexture);
		if (textureAtFile != null)
		{
			_alamTexture.mainTexture = textureAtFile;
		}
		path = StringBuilder.StringFormat("{0}bat_t_blood 2{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
		textureAtFile = ScreenUtility.GetTextureAtFile(path, _alamTextureCri);
		if (textureAtFile != null)
		{
			_alamTextureCri.mainTexture = textureAtFile;
		}
		_alamTexture.gameObject.SetActive(value: false);
		_alamTextureCri.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Shows the critical alarm and fades it from 1 to 0 over one second, once, with DestroyMe as
	/// the finish call.
	/// </summary>
	public void BeginCriticalAlram()
	{
		if (_alamTexture != null)
		{
			if (!_alamTexture.gameObject.activeInHierarchy)
			{
				_alamTexture.gameObject.SetActive(value: true);
			}
			TweenAlpha tweenAlpha = TweenAlpha.Begin(_alamTexture.gameObject, 1f, 0f);
			tweenAlpha.from = 1f;
			tweenAlpha.style = UITweener.Style.Once;
			tweenAlpha.callWhenFinished = "DestroyMe";
		}
	}

	/// <summary>
	/// Shows the second alarm and fades it once from 0.8 to 0 over fInvokeRepeatDuration seconds.
	/// </summary>
	public void BeginWarningAlarmForInvokeRepeat()
	{
		if (!_alamTextureCri.gameObject.activeInHierarchy)
		{
			_alamTextureCri.gameObject.SetActive(value: true);
		}
		TweenAlpha tweenAlpha = TweenAlpha.Begin(_alamTextureCri.gameObject, fInvokeRepeatDuration, 0f);
		tweenAlpha.from = 0.8f;
		tweenAlpha.style = UITweener.Style.Once;
		tweenAlpha.callWhenFinished = "DestroyMe";
	}

	/// <summary>
	/// Prepares the boss bar for a new fight: hard mode uses the phase bar and grade label instead
	/// of the percent text, and every bar is then reset to full.
	/// </summary>
	public void SetMaxHP(double hp)
	{
		// SetHP runs first so _fHp is set; the resets after it overwrite any fills or colours that
		// CheckHP set.
		SetHP(hp);
		if (COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
		{
			_uiSpriteHP.gameObject.SetActive(value: false);
			_uiSpriteHP_Hard.gameObject.SetActive(value: true);
			_uiLabelGrade_Hard.gameObject.SetActive(value: true);
			ShowBossHPText(show: false);
		}
		else
		{
			_uiSpriteHP.gameObject.SetActive(value: true);
			_uiSpriteHP_Hard.gameObject.SetActive(value: false);
			_uiLabelGrade_Hard.gameObject.SetActive(value: false);
			ShowBossHPText(show: true);
		}
		_uiSpriteHP.fillAmount = 1f;
		_uiSpriteHP_Hard.fillAmount = 1f;
		_uiSpriteHP_BG.fillAmount = 1f;
		_uiSpriteHP_BG.color = new Color(127f / 255f, 127f / 255f, 127f / 255f);
		_uiSpriteSkillGauge.fillAmount = 1f;
		_uiLabelHP.text = StringBuilder.StringFormat("{0}%", COMMON_Type.GetHpPercent(1f));
	}

	public void SetHP(double hp)
	{
		_fHp = hp;
		CheckHP();
	}

	/// <summary>
	/// Refreshes the boss bar from _fHp; without a boss it only clamps the value to zero.
	/// </summary>
	private void CheckHP()
	{
		if (_fHp < 0.0)
		{
			_fHp = 0.0;
		}
		if (_bossActor == null)
		{
			return;
		}
		// In hard mode the phase comes from the current HP and boss MAX_HP; the phase sets the
		// fill, grade text and the colours of this bar and the next.
		if (COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
		{
			m_BattleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
			if (m_BattleInfo != null)
			{
				NrTablePhaseInfo phaseInfo = NrTSingleton<TablePhaseInfo>.Instance.GetbyHP(m_BattleInfo.i16Index, _fHp, _bossActor.PlayData.MAX_HP);
				if (phaseInfo != null)
				{
					float stageHpAmount = NrTSingleton<TablePhaseInfo>.Instance.GetStageHpAmount(m_BattleInfo.i16Index, phaseInfo.i16Phase, _fHp, _bossActor.PlayData.MAX_HP);
					if (_fHp == 0.0)
					{
						_uiSpriteHP_Hard.fillAmount = 0f;
					}
					else
					{
						_uiSpriteHP_Hard.fillAmount = stageHpAmount;
					}
					_uiLabelGrade_Hard.text = StringBuilder.StringFormat("{0}{1}", phaseInfo.i16Phase, NrTSingleton<TableText>.Instance.GetTextByInterface("2505"));
					ShowBossHPText(show: false);
					_uiSpriteHP_Hard.color = phaseInfo.cHpBarColor;
					_uiSpriteHP_BG.color = phaseInfo.cNext_HpBarColor;
				}
			}
		}
		else
		{
			// Normal mode uses HP over MAX_HP; for example 600 of 1000 gives 0.6 and 60 percent.
			float hpRate = (float)(_fHp / _bossActor.PlayData.MAX_HP);
			if (_fHp == 0.0)
			{
				_uiSpriteHP.fillAmount = 0f;
			}
			else
			{
				_uiSpriteHP.fillAmount = hpRate;
			}
			ShowBossHPText(show: true);
			_uiLabelHP.text = StringBuilder.StringFormat("{0}%", COMMON_Type.GetHpPercent(hpRate));
			// With the background at 1.0 and the new fill 0.6 the step is 0.04; the 0.5 second
			// timer then drives _SetBossHP.
			_reduction_interval = (_uiSpriteHP_BG.fillAmount - _uiSpriteHP.fillAmount) / 10f;
			_cHpBG_Time.Set(0.5f);
			_cHpBG_Time.Play();
		}
	}

	private void ShowBossHPText(bool show)
	{
		_uiLabelHP.gameObject.SetActive(show);
	}

	/// <summary>
	/// Keeps a living boss; otherwise searches all actors for a living enemy of Boss kind or higher
	/// and refreshes the bar.
	/// </summary>
	private void _SetBossActorID()
	{
		if (_bossActor != null && !_bossActor.PlayData.isDie())
		{
			return;
		}
		List<Actor> allActorList = ActorManager.Instance.GetAllActorList();
		int count = allActorList.Count;
		for (int i = 0; i < count; i++)
		{
			// The loop does not stop at a match, so the last qualifying actor in the list becomes
			// the boss and sets the portrait.
			if (!(allActorList[i] == null) && allActorList[i].PlayData.Kind != 0 && !allActorList[i].PlayData.isDie() && allActorList[i].PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
			{
				_bossActor = allActorList[i];
				_uiSpriteBossIcon.spriteName = allActorList[i].PlayData.CharInfo.szPortraitpath;
			}
		}
		CheckHP();
	}

	/// <summary>
	/// Fades the skill gauge in over 0.3 seconds and starts a countdown of totalTime real seconds
	/// that _SetBossHP draws.
	/// </summary>
	public void SetSkillGague(float totalTime)
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(_uiParentSkillGauge.gameObject, 0.3f, 1f);
		tweenAlpha.ignoreTimeScale = false;
		_uiSpriteSkillGauge.fillAmount = 1f;
		_totalTime = totalTime;
		_StartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Picks a boss first so the bar has a target, then shows the panel if it is hidden.
	/// </summary>
	public void ShowBossHP()
	{
		_SetBossActorID();
		if (_bossAnchor != null && !_bossAnchor.gameObject.activeInHierarchy)
		{
			_bossAnchor.gameObject.SetActive(value: true);
		}
	}

	public void HideBossHP()
	{
		if (_bossAnchor != null && _bossAnchor.gameObject.activeInHierarchy)
		{
			_bossAnchor.gameObject.SetActive(value: false);
		}
	}

	private delegate void StopBattleTypeDelegate();
}
