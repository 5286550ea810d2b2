/*
 * A PvP lobby matching screen that shows the local player on the left and a matched opponent on
 * the right. Each side gets a name, grade mark, rank text, summed battle power, up to four
 * sub-hero portraits and a 3D leader model. Open resets the screen and fills the left side through
 * SetMyData, and one of the SetEnemyData overloads then fills the right side and sets the room
 * type. Models load asynchronously; once both sides report loaded, a timed state machine driven by
 * UpdateForm plays the VS effect, idle animations and panel slide-in, then sends a room-create
 * request. Close destroys the models and restores the camera vignette flag that Open saved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL;

using Core;
using Core.Memory;
using foundation;
using MelreLix;

public class UIPVP_LobbyBattleMatch : UIForm
{
	#region Define

	/// <summary>
	/// Signature of each step handler stored in DyCheckMatchingStateFuns; a handler takes nothing
	/// and moves m_eCurMatchingState forward itself.
	/// </summary>
	private delegate void UpdateMatchingStateDelegate();
	/// <summary>
	/// Set only by the SetEnemyData overloads. _CheckMatchingStateFunc_StartDelay reads it to
	/// choose between the ranked and practice room requests; until an overload runs it holds the
	/// enum's default value.
	/// </summary>
	private eBattleRoomType _eBattleRoomType;

	/// <summary>
	/// Indexes the four sub-hero portrait slots inside one side's panel; eSubHeroIdx_MAX (4) sizes
	/// every array in clSubHeroInfo.
	/// </summary>
	enum eSubHeroIdx
	{
		eSubHeroIdx_SUB1 = 0,
		eSubHeroIdx_SUB2,
		eSubHeroIdx_SUB3,
		eSubHeroIdx_SUB4,
		eSubHeroIdx_MAX,
	}

	/// <summary>
	/// Holds the portrait controls for one side of the screen and fills them from hero data; it
	/// also carries the leader kind that _SetWaitAnimation uses to pick an idle animation.
	/// </summary>
	public class clSubHeroInfo
	{
		/// <summary>
		/// Side this instance belongs to. Control names use it plus one, so slot 0 binds names such
		/// as "Sol_1_0".
		/// </summary>
		private eMATCHING_SLOT m_eSlot;

		/// <summary>
		/// Leader hero kind for this side, reset to -1 by InitHeroInfoData; _SetWaitAnimation skips
		/// the side when TableCharInfo has no row for it.
		/// </summary>
		public int i32LeaderKind;

		private Transform[] m_tfParent = new Transform[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UILabel[] m_lbLevel = new UILabel[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UISprite[] m_spRank = new UISprite[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UISprite[] m_spSolIcon = new UISprite[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UISprite[] m_spSolIconSlot = new UISprite[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UISprite[] m_spClassMark = new UISprite[(int)eSubHeroIdx.eSubHeroIdx_MAX];
		private UISprite[] m_spMemberMark = new UISprite[(int)eSubHeroIdx.eSubHeroIdx_MAX];

		/// <summary>
		/// Must be called once before any other member, because InitHeroInfoData and both
		/// SetSubHeroData overloads dereference the bound arrays.
		/// </summary>
		public void BindUIControls(UIForm form, int selectSlot)
		{
			m_eSlot = (eMATCHING_SLOT)selectSlot;

			_bindUIControls(form);

			InitHeroInfoData();
		}

		void _bindUIControls(UIForm form)
		{
			// The side part of the name is 1-based and the portrait part 0-based, e.g. slot 1 and
			// portrait 2 bind "Sol_2_2", "Label_SolLv_2_2" and so on.
			int idx = (int)m_eSlot + 1;

			for (int i = 0; i < (int)eSubHeroIdx.eSubHeroIdx_MAX; ++i)
			{
				form.BindControl(ref m_tfParent[i], StringBuilder.StringFormat("Sol_{0}_{1}", idx, i));
				form.BindControl(ref m_lbLevel[i], StringBuilder.StringFormat("Label_SolLv_{0}_{1}", idx, i));
				form.BindControl(ref m_spRank[i], StringBuilder.StringFormat("Sprite_Rank_{0}_{1}", idx, i));
				form.BindControl(ref m_spSolIcon[i], StringBuilder.StringFormat("Sprite_SolIcn_{0}_{1}", idx, i));
				form.BindControl(ref m_spSolIconSlot[i], StringBuilder.StringFormat("Sprite_SolIcnSlot_{0}_{1}", idx, i));
				form.BindControl(ref m_spClassMark[i], StringBuilder.StringFormat("Sprite_Class_Mark_{0}_{1}", idx, i));
				form.BindControl(ref m_spMemberMark[i], StringBuilder.StringFormat("Sprite_Member_{0}_{1}", idx, i));
			}
		}

		/// <summary>
		/// Hides class mark, level and member mark and blanks the three sprites on all four
		/// portraits; called before refilling a side so portraits from an earlier match do not
		/// remain.
		/// </summary>
		public void InitHeroInfoData()
		{
			i32LeaderKind = -1;

			for (int i = 0; i < (int)eSubHeroIdx.eSubHeroIdx_MAX; ++i)
			{
				m_spClassMark[i].gameObject.SetActive(false);
				m_lbLevel[i].gameObject.SetActive(false);
				m_spMemberMark[i].gameObject.SetActive(false);

				m_spRank[i].spriteName = "Win_T_Empty";
				m_spSolIcon[i].spriteName = "Win_T_Empty";
				m_spSolIconSlot[i].spriteName = "Win_T_Empty";
			}
		}

		/// <summary>
		/// Fills one portrait from a single hero. A slot outside 0..3 or a null hero returns with
		/// no change, and a kind missing from TableCharInfo leaves the portrait as InitHeroInfoData
		/// blanked it.
		/// </summary>
		public void SetSubHeroData(clHeroInfo heroInfo, int slot)
		{
			int idx = slot;

			if (idx < 0 || idx >= (int)eSubHeroIdx.eSubHeroIdx_MAX)
				return;

			if (heroInfo == null)
				return;

			NrTableCharInfo tableCharInfo = TableCharInfo.Instance.Get(heroInfo.Kind);

			if (tableCharInfo != null)
			{
				m_spClassMark[idx].gameObject.SetActive(true);
				m_lbLevel[idx].gameObject.SetActive(true);
				m_spMemberMark[idx].gameObject.SetActive(true);

				m_lbLevel[idx].text = StringBuilder.StringFormat("Lv.{0}", heroInfo.GetLevel());
				// The grade is appended to the sprite base name, so grade 3 selects
				// "Win_I_WorrGradeS3".
				m_spRank[idx].spriteName = StringBuilder.StringFormat("Win_I_WorrGradeS{0}", heroInfo.GetGrade());
				m_spSolIcon[idx].spriteName = tableCharInfo.szPortraitpath;
				m_spSolIconSlot[idx].spriteName = Define_Item.GetPortraitBGNameByHeroRarity(heroInfo.byRarity);
				m_spClassMark[idx].spriteName = ItemManager.Instance.GetWeaponTypeByIconName(tableCharInfo.eWeaponType);
			}
		}

		/// <summary>
		/// Fills all four portraits by position, entry i of _Hero going to portrait i. Null entries
		/// and kinds missing from the table are skipped and keep their blank state.
		/// </summary>
		public void SetSubHeroData(AI_HERO_DATA heroData)
		{
			for (int i = 0; i < (int)eSubHeroIdx.eSubHeroIdx_MAX; ++i)
			{
				// Only entries 0 to 3 of _Hero are shown here; the power totals in SetEnemyData
				// are summed separately.
				clHeroInfo heroInfo = heroData._Hero[i];

				if (heroInfo == null)
					continue;

				NrTableCharInfo tableCharInfo = TableCharInfo.Instance.Get(heroInfo.Kind);

				if (tableCharInfo != null)
				{
					m_spClassMark[i].gameObject.SetActive(true);
					m_lbLevel[i].gameObject.SetActive(true);
					m_spMemberMark[i].gameObject.SetActive(true);

					m_lbLevel[i].text = StringBuilder.StringFormat("Lv.{0}", heroInfo.GetLevel());
					m_spRank[i].spriteName = StringBuilder.StringFormat("Win_I_WorrGradeS{0}", heroInfo.GetGrade());
					m_spSolIcon[i].spriteName = tableCharInfo.szPortraitpath;
					m_spSolIconSlot[i].spriteName = Define_Item.GetPortraitBGNameByHeroRarity(heroInfo.byRarity);
					m_spClassMark[i].spriteName = ItemManager.Instance.GetWeaponTypeByIconName(tableCharInfo.eWeaponType);
				}
			}
		}
	}

	/// <summary>
	/// Steps of the post-match presentation, run in the order None, SocialState, MoveUI,
	/// StartDelay; each handler sets the next state and arms m_cMatchingStateWaitTime.
	/// </summary>
	enum eMatchingState
	{
		eNone = 0,
		eSocialState,
		eMoveUI,
		eStartDelay,
	}

#endregion

	#region Contants

	/// <summary>
	/// Maps each eMatchingState to its handler. It is built in Init, so _CheckMatchingState needs
	/// Init to have run first.
	/// </summary>
	private Dictionary<eMatchingState, UpdateMatchingStateDelegate> DyCheckMatchingStateFuns;

	#endregion

	#region Variables

	private UIButton m_btnStartBattle;

	private UILabel m_lbLoading;

	private Transform m_goMatchingInfo;
	private Transform m_goStartMessage;

	/// <summary>
	/// One entry per side, indexed by eBATTLE_PVP_USER_POSITION: left is the local player, right
	/// the opponent. The per-side arrays below share this indexing.
	/// </summary>
	private Transform[] m_tfUserInfoDlg = new Transform[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UIButton[] m_btnSelectEnemy = new UIButton[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];

	private UISprite[] m_spSelectMark = new UISprite[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UISprite[] m_spSelectWindow = new UISprite[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UISprite[] m_spEnemyGradeMark = new UISprite[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];

	private UILabel[] m_lbEnemyUserName = new UILabel[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UILabel[] m_lbEnemyUserLevel = new UILabel[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UILabel[] m_lbEnemyRank = new UILabel[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private UILabel[] m_lbEnemyPower = new UILabel[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private clSubHeroInfo[] m_clSubHeroInfo = new clSubHeroInfo[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];

	// UI Tween Position
	private Vector3[] m_v3HideUserInfoPosition = new Vector3[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	/// <summary>
	/// _SetCompleteMatching snaps the panels to the hidden positions and
	/// _CheckMatchingStateFunc_MoveUI tweens them to these shown positions.
	/// </summary>
	private Vector3[] m_v3ShowUserInfoPosition = new Vector3[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];

	/// <summary>
	/// Sent as SelectIndex in the ranked room request; Open resets it to the first enemy hero, and
	/// nothing else in this class changes it.
	/// </summary>
	private Teldetec.COMMON.ePvP_AI_SELECT_ENEMY_HERO m_SelectEnemy;

	/// <summary>
	/// The model arrays are sized 2 directly rather than by the user count, but they are indexed by
	/// side in the same way.
	/// </summary>
	private Vector3[] m_v3ModelPosition = new Vector3[2];
	private float[] m_f3ModelRotY = new float[(int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT];
	private GameObject[] m_go3DModel = new GameObject[2];
	private ActorPartLoad[] m_partLoad = new ActorPartLoad[2];
	/// <summary>
	/// Per-side flag set in _SetFinishLoadChar; matching completes when both are true. Open clears
	/// them, and _CompleteDownloadCallback uses them to find a side still waiting for a model.
	/// </summary>
	private bool[] m_isCharLoad = new bool[2];

	/// <summary>
	/// User ID for each side, the local player's on the left and the opponent's on the right; Open
	/// clears both to 0.
	/// </summary>
	private long[] m_i64EnemyUserID = new long[2];

	private SFXEffect m_fxVS;
	private SFXEffect m_fxVS_Back;

	private eMatchingState m_eCurMatchingState;
	/// <summary>
	/// Gates the matching state machine. _CheckMatchingState does nothing until this reports its
	/// time reached, then stops it before running a handler, so each handler fires once per wait.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime m_cMatchingStateWaitTime = new MelreLix.TimesUtility.CDelayTime();

	/// <summary>
	/// Armed for 10 seconds when a room request is sent. When it elapses, UpdateForm dismisses the
	/// progress dialog on device, or re-enables UI touch in the editor.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _circleProgressWaitTime = new MelreLix.TimesUtility.CDelayTime();

	/// <summary>
	/// Vignette state of the view camera's image effect (index 3 of isOn), saved in Open and
	/// written back in Close.
	/// </summary>
	private bool _isVignetted;
	#endregion

	#region Properties

	public eBattleRoomType BattleRoomType { get { return _eBattleRoomType; } }

	/// <summary>
	/// Opponent name from the practice match ack; empty until that overload of SetEnemyData runs.
	/// </summary>
	private string _strUserName_PracticeMatching = string.Empty;
	public string UserName_PracticeMatching { get { return _strUserName_PracticeMatching; } }

	#endregion

	/// <summary>
	/// Binds the shared controls, then each side's labels, sprites and a clSubHeroInfo, which
	/// blanks its portraits as it binds. Finally it fills the fixed per-side panel and model
	/// placements.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl(ref m_btnStartBattle, "Btn_BattleStart");

		BindControl(ref m_lbLoading, "Label_Loading");

		BindControl(ref m_goMatchingInfo, "MatchingInfo");
		BindControl(ref m_goStartMessage, "Sprite_MainInfo_BG");

		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			BindControl(ref m_tfUserInfoDlg[i], StringBuilder.StringFormat("DLG_UserInfo_{0}", i + 1));
			BindControl(ref m_btnSelectEnemy[i], StringBuilder.StringFormat("Btn_Select_{0}", i + 1));

			BindControl(ref m_spSelectMark[i], StringBuilder.StringFormat("Sprite_SelectMark_{0}", i + 1));
			BindControl(ref m_spSelectWindow[i], StringBuilder.StringFormat("Sprite_SelectWindow_{0}", i + 1));
			BindControl(ref m_spEnemyGradeMark[i], StringBuilder.StringFormat("Sprite_GradeMark_{0}", i + 1));

			BindControl(ref m_lbEnemyUserName[i], StringBuilder.StringFormat("Label_UserName_{0}", i + 1));
			BindControl(ref m_lbEnemyUserLevel[i], StringBuilder.StringFormat("Label_UserLevel_{0}", i + 1));
			BindControl(ref m_lbEnemyRank[i], StringBuilder.StringFormat("Label_Rank_Pont_{0}", i + 1));
			BindControl(ref m_lbEnemyPower[i], StringBuilder.StringFormat("Label_BattlePoint_Sum_{0}", i + 1));

			m_clSubHeroInfo[i] = new clSubHeroInfo();
			m_clSubHeroInfo[i].BindUIControls(this, i);
		}

		// UI Tween Position
		m_v3HideUserInfoPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT] = new Vector3(-750f, -193.8f, 0f);
		m_v3HideUserInfoPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT] = new Vector3(970f, -193.8f, 0f);

		m_v3ShowUserInfoPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT] = new Vector3(-347.5f, -193.8f, 0f);
		m_v3ShowUserInfoPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT] = new Vector3(568.69f, -193.8f, 0f);

		m_v3ModelPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT] = new Vector3(48.068f, 36.36f, -128.66f);
		m_v3ModelPosition[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT] = new Vector3(49.36f, 36.36f, -128.66f);

		// The left model turns +130 degrees around Y and the right one -130, so the two leaders
		// face each other.
		m_f3ModelRotY[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT] = 130f;
		m_f3ModelRotY[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT] = -130f;
	}

	public override void BindUIEvents ()
	{
		BindEvent(m_btnStartBattle, BtnClick_StartBattle);
	}

	/// <summary>
	/// Only builds the state handler table, which must exist before the first UpdateForm.
	/// </summary>
	public override void Init()
	{
		_InitCheckMatchingStateFunc();
	}

	/// <summary>
	/// Resets the screen for a new match. It stops the state timer, shows the loading view,
	/// re-enables the start button and clears load flags and user IDs. It also closes overlapping
	/// lobby forms, fills the local player's side and prepares the VS effects on a solid black
	/// camera background.
	/// </summary>
	public override void Open()
	{
		base.Open();

		// Stopping the timer here keeps a timer from an earlier opening from firing a stale state
		// handler.
		m_cMatchingStateWaitTime.Stop();

		m_eCurMatchingState = eMatchingState.eNone;

		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);

		if (User.Instance.Map_Char != null)
		{
			User.Instance.Map_Char.SetActive(true);
		}

		// With isComplete false this shows the loading label, hides the match info and moves any
		// existing models far out of view; it does not start the state machine.
		_SetCompleteMatching(false);

		m_btnStartBattle.isEnabled = true;

		m_goStartMessage.gameObject.SetActive(false);

		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			// Cleared here, before SetMyData below starts loading the left model.
			m_isCharLoad[i] = false;
			m_i64EnemyUserID[i] = 0;
		}

		UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");

		UIPanelTitle _form;

		_form = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

		if (_form != null)
		{
			_form.Close();
		}

		UIHeroManagement_Manager.Instance.InitManager();

		SetMyData();

		m_SelectEnemy = ePvP_AI_SELECT_ENEMY_HERO.eSELECT_ENEMY_HERO_1;

		_SetEffect();

		if (ViewUIManager.Instance.ViewCamera != null)
		{
			ViewUIManager.Instance.ViewCamera.clearFlags = CameraClearFlags.SolidColor;
			ViewUIManager.Instance.ViewCamera.backgroundColor = new Color(0f, 0f, 0f, 1f);
		}

		Camera viewCamera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera;
		if (null != viewCamera)
		{
			ImageEffect imageEffcet = viewCamera.GetComponent<ImageEffect>();
			if (null != imageEffcet)
			{
				// Index 3 of isOn is saved and switched off while this screen is open, and
				// SetFirstAndLast is called after the change; Close writes the saved value back.
				_isVignetted = imageEffcet.isOn[3];
				imageEffcet.isOn[3] = false;
				imageEffcet.SetFirstAndLast();
			}
		}

	}

	/// <summary>
	/// Stops the progress timer, hides the selection marks, destroys both models, hides the VS
	/// background and scene shadows, and restores the saved vignette flag after base.Close.
	/// </summary>
	public override void Close()
	{
		_circleProgressWaitTime.Stop();

		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			m_spSelectMark[i].gameObject.SetActive(false);
			m_spSelectWindow[i].gameObject.SetActive(false);

			if (m_go3DModel[i] != null)
			{
				GameObject.Destroy(m_go3DModel[i]);
				m_go3DModel[i] = null;
			}
		}

		if (m_fxVS_Back != null)
		{
			m_fxVS_Back.SetActive(false);
		}

		QualityManager.Instance.ShowEnvironmentShadow(QualityManager.eShadow.SCENE, false);

		base.Close();

		Camera viewCamera = ViewUIManager.Instance.ViewCamera;
		if (null != viewCamera)
		{
			ImageEffect imageEffcet = viewCamera.GetComponent<ImageEffect>();
			if (null != imageEffcet)
			{
				imageEffcet.isOn[3] = _isVignetted;
			}
		}
	}

	/// <summary>
	/// Called each frame while the form is open: it handles the room-request progress timeout
	/// first, then advances the matching state machine.
	/// </summary>
	public override void UpdateForm()
	{
		if (_circleProgressWaitTime.CheckTime())
		{
			_circleProgressWaitTime.Stop();

			if (TsPlatform.IsEditor == false)
				TsPlatform.Operator.DismissCircleProgreesDlg();
			else
				UIFormManager.Instance.EnableUITouch(true);
		}

		_CheckMatchingState();
	}

	public override void CallbackClose ()
	{
	}

#region Privates

	/// <summary>
	/// Creates each VS effect once per form instance; on later openings the existing ones are only
	/// hidden. The create callbacks assign the fields and hide the effects as well.
	/// </summary>
	private void _SetEffect()
	{
		if (m_fxVS == null)
		{
			SFXEffect.BaseData _fxVSBase = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_VERSUS");
			m_fxVS = EffectManager.Instance.CreateEffect(_fxVSBase, _EffectVSCallback);
		}
		else
		{
			m_fxVS.SetActive(false);
		}

		if (m_fxVS_Back == null)
		{
			SFXEffect.BaseData _fxVSBackBase = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_VERSUSBACK");
			m_fxVS_Back = EffectManager.Instance.CreateEffect(_fxVSBackBase, _EffectBackPlaneCallback);
		}
		else
		{
			m_fxVS_Back.SetActive(false);
		}
	}

	private void _InitCheckMatchingStateFunc()
	{
		DyCheckMatchingStateFuns = new Dictionary<eMatchingState, UpdateMatchingStateDelegate>();

		DyCheckMatchingStateFuns.Add(eMatchingState.eNone, _CheckMatchingStateFunc_None);
		DyCheckMatchingStateFuns.Add(eMatchingState.eSocialState, _CheckMatchingStateFunc_SocialState);
		DyCheckMatchingStateFuns.Add(eMatchingState.eMoveUI, _CheckMatchingStateFunc_MoveUI);
		DyCheckMatchingStateFuns.Add(eMatchingState.eStartDelay, _CheckMatchingStateFunc_StartDelay);
	}

	/// <summary>
	/// Runs at most one state handler per elapsed wait. Open leaves the timer stopped, so the eNone
	/// step first runs through _SetCompleteMatching, not through here.
	/// </summary>
	private void _CheckMatchingState()
	{
		if (m_cMatchingStateWaitTime.CheckTime() == false)
			return;

		m_cMatchingStateWaitTime.Stop();

		if (DyCheckMatchingStateFuns.ContainsKey(m_eCurMatchingState) == true)
		{
			UpdateMatchingStateDelegate delegateFunc = DyCheckMatchingStateFuns[m_eCurMatchingState];
			delegateFunc();
		}
	}

	/// <summary>
	/// Switches between the loading view and the match view. Each call snaps both info panels to
	/// their hidden positions. Loaded models go to their show positions when complete, or to
	/// (10000, 10000, 10000) otherwise. Completing also shows the VS background and runs the first
	/// state step at once.
	/// </summary>
	private void _SetCompleteMatching(bool isComplete)
	{
		m_lbLoading.gameObject.SetActive(!isComplete);
		m_goMatchingInfo.gameObject.SetActive(isComplete);

		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			// UI Position
			m_tfUserInfoDlg[i].localPosition = m_v3HideUserInfoPosition[i];

			if (m_go3DModel[i] == null)
				continue;

			// Model Position
			if (isComplete == true)
			{
				m_go3DModel[i].transform.position = m_v3ModelPosition[i];
				m_go3DModel[i].transform.rotation = Quaternion.AngleAxis(m_f3ModelRotY[i], Vector3.up);
			}
			else
			{
				m_go3DModel[i].transform.position = Vector3.one * 10000f;
			}
		}

		if (isComplete == true)
		{
			if (m_fxVS_Back != null)
			{
				m_fxVS_Back.SetActive(true);
			}

			_CheckMatchingStateFunc_None();
		}
	}

	/// <summary>
	/// Cross-fades one side's model into an idle animation chosen from its leader kind. It does
	/// nothing for an out-of-range slot, a missing model or an unknown leader kind.
	/// </summary>
	private void _SetWaitAnimation(int slot)
	{
		if (slot < 0 || slot >= (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT)
			return;

		if (m_go3DModel[slot] == null)
			return;

		NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(m_clSubHeroInfo[slot].i32LeaderKind);

		if (tableCharInfo == null)
			return;

		string aniName = "change_helmet1";
		// Integer Random.Range excludes the upper bound, so rand is -1 or 0. About half the time
		// the helmet animation stays; otherwise an armor animation is chosen.
		int rand = UnityEngine.Random.Range(-1, 1);

		// Which armor animation plays depends on this character attribute flag.
		bool dress = tableCharInfo.IsCharAtb(4398046511104L);

		if (rand < 0)
		{
			if (dress == true)
				aniName = "change_armor1";
			else
				aniName = "change_armor2";
		}

		Animator ani = m_go3DModel[slot].GetComponentInChildren<Animator>();

		if (ani != null)
		{
			ani.CrossFade(aniName, 0.2f);
		}
	}

	/// <summary>
	/// Fills the left side from the local user: name, ID, grade mark, rank text, leader level and
	/// leader model. It also shows the four PvP battle-slot heroes and sums their fight power for
	/// the power label.
	/// </summary>
	public void SetMyData()
	{
		eBATTLE_PVP_USER_POSITION pvp_user_position = eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT;

		m_lbEnemyUserName[(int)pvp_user_position].text = User.Instance.Name;

		m_i64EnemyUserID[(int)pvp_user_position] = User.Instance.UserID;

		m_spEnemyGradeMark[(int)pvp_user_position].spriteName = "Win_T_Empty";

		// Entry 0 of Rank_BattleInfo is used as the PvP rank record. If it is null the method logs
		// and returns, leaving the grade mark blank and the rest of the side unfilled.
		RANK_SCORES_DATA_INFO rankDataInfo = User.Instance.Rank_BattleInfo[0];

		if (null == rankDataInfo)
		{
			Debug.LogError(StringBuilder.StringFormat("RANK_SCORES_DATA_INFO Type:{0} is Null!!!", eBattleRANK_Type.eRANK_Type_PVP));

			return;
		}

		NrTablePvPRankInfo rankInfo = TablePvPRankInfo.Instance.Get(rankDataInfo.Grade);

		if (rankInfo != null)
			m_spEnemyGradeMark[(int)pvp_user_position].spriteName = rankInfo.strGradeMarkSpriteName;

		string strText = string.Empty;

		// With a positive battle point, interface text "800" gets its "Ranking" and "Point"
		// parameters replaced; otherwise interface text "920" is shown.
		if (rankDataInfo.BattlePoint > 0)
			TextParser.Instance.ReplaceParam(ref strText, TableText.Instance.GetTextByInterface("800"), "Ranking", User.Instance.i32AIPVP_Rank.ToString(), "Point", rankDataInfo.BattlePoint.ToString());
		else
			strText = TableText.Instance.GetTextByInterface("920");

		m_lbEnemyRank[(int)pvp_user_position].text = strText; 

		strText = string.Empty;

		int battlePower = 0;

		m_clSubHeroInfo[(int)pvp_user_position].InitHeroInfoData();

		NrTableCharInfo charInfo = null;

		// Acquire From Pool
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();

		m_lbEnemyUserLevel[(int)pvp_user_position].text = StringBuilder.StringFormat("Lv.{0}", User.Instance.GetLeaderLevel());

		m_clSubHeroInfo[(int)pvp_user_position].i32LeaderKind = User.Instance.GetLeaderKind();

		clCHAR_EQUIPITEM_DATA equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());

		// Cap and dress are always shown for the local leader. If the load fails the form is
		// closed via _onClose(true), and execution then continues with the hero loop.
		if (_LoadModel(User.Instance.GetLeaderKind(), equipData, (int)pvp_user_position, true, true) == false)
		{
			_onClose(true);
		}

		// Battle slots are 1-based, so heroIdx 0..3 reads slots 1..4 into portrait heroIdx. The
		// pooled heroInfo is reset with Init before each read, and slots whose kind is not in the
		// table are skipped and add no power.
		for (byte heroIdx = 0; heroIdx < 4; ++heroIdx)
		{
			heroInfo.Init();

			User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, (byte)(heroIdx + 1), ref heroInfo);

			charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);

			if (charInfo == null)
				continue;

			m_clSubHeroInfo[(int)pvp_user_position].SetSubHeroData(heroInfo, heroIdx);

			battlePower = battlePower + heroInfo.i32FightPower;
		}

		// Release To Pool
		ObjectPools.Release(heroInfo);

		// Interface text "801" gets its "BattlePower" parameter set to the sum, e.g. heroes with
		// 1200, 900 and 1500 give 3600.
		TextParser.Instance.ReplaceParam(ref strText, TableText.Instance.GetTextByInterface("801"), "BattlePower", battlePower.ToString());
		m_lbEnemyPower[(int)pvp_user_position].text = strText;

	}

	/// <summary>
	/// Fills the right side for a ranked AI PvP match from the server ack and marks the room as
	/// ranked. It reads the first entries of PVP_RANK_DATA and PvP_AI_ENEMY_HERO_DATA. The model
	/// comes from the ack's leader fields; if loading fails the form is closed and the method
	/// returns.
	/// </summary>
	public void SetEnemyData(GS_AI_PVP_BATTLE_MATCHING_ACK enemyData)
	{
		Debug.LogError("SetEnemyData");
		_eBattleRoomType = eBattleRoomType.eBattleRoomType_PVP;
		RANK_USER_BATTLEDATA_INFO _enemyUserBattleData = enemyData.PVP_RANK_DATA[0];
		AI_HERO_DATA _enemyHeroData = enemyData.PvP_AI_ENEMY_HERO_DATA[0];

		eBATTLE_PVP_USER_POSITION pvp_user_position = eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT;

		m_lbEnemyUserName[(int)pvp_user_position].text = TKMarshal.NEWString(_enemyUserBattleData.name);
		
		m_i64EnemyUserID[(int)pvp_user_position] = _enemyUserBattleData.UserID;
		
		m_spEnemyGradeMark[(int)pvp_user_position].spriteName = "Win_T_Empty";
		
		NrTablePvPRankInfo rankInfo = TablePvPRankInfo.Instance.Get(_enemyUserBattleData.BATTLEDATA.Grade);
		
		if (rankInfo != null)
			m_spEnemyGradeMark[(int)pvp_user_position].spriteName = rankInfo.strGradeMarkSpriteName;
		else
			Debug.LogError(string.Format("### UIPVP_LobbyBattleMatch.SetEnemyData Slot : {0} // rankinfo is null", 0));

		string strText = string.Empty;
		
		if (_enemyUserBattleData.BATTLEDATA.BattlePoint > 0)
			TextParser.Instance.ReplaceParam(
				ref strText, 
				TableText.Instance.GetTextByInterface("800"), 
				"Ranking", _enemyUserBattleData.Rank.ToString(), 
				"Point", _enemyUserBattleData.BATTLEDATA.BattlePoint.ToString());
		else
			strText = TableText.Instance.GetTextByInterface("920");
		
		m_lbEnemyRank[(int)pvp_user_position].text = strText;
		strText = string.Empty;

		int battlePower = 0;

		m_clSubHeroInfo[(int)pvp_user_position].InitHeroInfoData();

		// The leader kind used for idle animations comes from hero entry 0, while the model uses
		// _Hero_Leader.
		m_clSubHeroInfo[(int)pvp_user_position].i32LeaderKind = _enemyHeroData._Hero[0].Kind;

		if (_LoadModel(enemyData._Hero_Leader.Kind, enemyData._HeroEquipItem_Leader, (int)pvp_user_position, enemyData.IsShowCostumCap, enemyData.IsShowCostumDress) == false)
		{
			_onClose(true);
			return;
		}

		m_lbEnemyUserLevel[(int)pvp_user_position].text = StringBuilder.StringFormat("Lv.{0}", enemyData.PVP_RANK_DATA[0].BATTLEDATA.HeroLv);
		
		// Power totals the first seven _Hero entries; the portraits show only four of them.
		for (int i = 0; i < 7; ++i)
		{
			battlePower = battlePower + _enemyHeroData._Hero[i].i32FightPower;
		}

		TextParser.Instance.ReplaceParam(ref strText, TableText.Instance.GetTextByInterface("801"), "BattlePower", battlePower.ToString());
		m_lbEnemyPower[(int)pvp_user_position].text = strText;
		m_clSubHeroInfo[(int)pvp_user_position].SetSubHeroData(_enemyHeroData);
	}

	/// <summary>
	/// Practice variant: marks the room as practice and keeps the opponent's name for
	/// UserName_PracticeMatching. The model comes from hero entry 0 and its equipment entry 0, and
	/// the animation leader kind from enemyData.Kind.
	/// </summary>
	public void SetEnemyData(GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK enemyData)
	{
		_eBattleRoomType = eBattleRoomType.eBattleRoomType_PVP_PRACTICE;
		RANK_USER_BATTLEDATA_INFO _enemyUserBattleData = new RANK_USER_BATTLEDATA_INFO();
		AI_HERO_DATA _enemyHeroData = enemyData.AI_ENEMY_HERO_DATA; ;

		eBATTLE_PVP_USER_POSITION pvp_user_position = eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT;

		_strUserName_PracticeMatching = TKMarshal.NEWString(enemyData.MatchUserName);
		m_lbEnemyUserName[(int)pvp_user_position].text = _strUserName_PracticeMatching;

		m_i64EnemyUserID[(int)pvp_user_position] = enemyData.UserID;

		m_spEnemyGradeMark[(int)pvp_user_position].spriteName = "Win_T_Empty";

		NrTablePvPRankInfo rankInfo = TablePvPRankInfo.Instance.Get(_enemyUserBattleData.BATTLEDATA.Grade);

		if (rankInfo != null)
			m_spEnemyGradeMark[(int)pvp_user_position].spriteName = rankInfo.strGradeMarkSpriteName;
		else
			Debug.LogError(string.Format("### UIPVP_LobbyBattleMatch.SetEnemyData Slot : {0} // rankinfo is null", 0));

		string strText = string.Empty;

		// In practice mode the rank labels on both sides are emptied, including the local player's
		// text from SetMyData.
		m_lbEnemyRank[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_LEFT].text = string.Empty;
		m_lbEnemyRank[(int)eBATTLE_PVP_USER_POSITION.eBATTLE_PVP_USER_POSITION_RIGHT].text = string.Empty;
		strText = string.Empty;

		int battlePower = 0;

		m_clSubHeroInfo[(int)pvp_user_position].InitHeroInfoData();

		m_clSubHeroInfo[(int)pvp_user_position].i32LeaderKind = enemyData.Kind;

		if (_LoadModel(_enemyHeroData._Hero[0].Kind, _enemyHeroData._HeroEquipItemData[0], (int)pvp_user_position, enemyData.IsShowCostumCap, enemyData.IsShowCostumDress) == false)
		{
			_onClose(true);
			return;
		}

		m_lbEnemyUserLevel[(int)pvp_user_position].text = StringBuilder.StringFormat("Lv.{0}", enemyData.Level);

		for (int i = 0; i < 7; ++i)
		{
			battlePower = battlePower + _enemyHeroData._Hero[i].i32FightPower;
		}

		TextParser.Instance.ReplaceParam(ref strText, TableText.Instance.GetTextByInterface("801"), "BattlePower", battlePower.ToString());
		m_lbEnemyPower[(int)pvp_user_position].text = strText;
		m_clSubHeroInfo[(int)pvp_user_position].SetSubHeroData(_enemyHeroData);
	}

	/// <summary>
	/// Replaces the model for one side. Leader kinds load part by part with the given equipment and
	/// cap/dress options and finish through _PartLoadCallBack; other kinds load an asset bundle
	/// whose callback picks the side. It returns false only when the kind is not in TableCharInfo.
	/// </summary>
	private bool _LoadModel(int kind, clCHAR_EQUIPITEM_DATA equipData, int selectEnemy, bool isShowCap, bool isShowDress)
	{
		if (m_go3DModel[selectEnemy] != null)
		{
			GameObject.Destroy(m_go3DModel[selectEnemy]);
			m_go3DModel[selectEnemy] = null;
		}

		NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(kind);

		if (charInfo == null)
		{
			Debug.LogError(string.Format("### UIPVP_LobbyBattleMatch._LoadModel charinfo(kind : {0}) for is null!!", kind));
			return false;
		}

		bool success = true;

		bool isUsingPartLoad = charInfo.IsLeader();

		if (isUsingPartLoad == true)
		{
			m_go3DModel[selectEnemy] = new GameObject();
			m_partLoad[selectEnemy] = m_go3DModel[selectEnemy].AddComponent<ActorPartLoad>();
			// The lambda captures selectEnemy, so the callback finishes the correct side whichever
			// load completes first.
			m_partLoad[selectEnemy].OnCallback += (root, obj) =>
			{
				_PartLoadCallBack(root, selectEnemy);
			};

			// Acquire From Pool
			clCHAR_EQUIPITEM_DATA newItemData = ObjectPools.Acquire<clCHAR_EQUIPITEM_DATA>();
			// Equipment is copied into a pooled object; with a null equipData the object is passed
			// on as acquired from the pool.
			if (null != equipData)
			{
				newItemData.Set(equipData);
			}

			bool isUIAnimation = false;

			if (selectEnemy == 0)
				isUIAnimation = true;

			m_partLoad[selectEnemy].LoadLobbyChar(kind, true, isUIAnimation, isShowCap, isShowDress, newItemData);

			// Release To Pool
			ObjectPools.Release(newItemData);
		}
		else
			success = _LoadMeshModel(kind);

		return success;
	}

	private void _PartLoadCallBack(GameObject rootPart, int selectEnemy)
	{
		_SetFinishLoadChar(m_go3DModel[selectEnemy], selectEnemy);
	}

	/// <summary>
	/// Builds the bundle path from the model path plus "_mobile", the platform suffix and
	/// ".assetbundle", then queues it as a critical download. Once the kind is found it returns
	/// true, and loading finishes in _CompleteDownloadCallback.
	/// </summary>
	private bool _LoadMeshModel(int kind)
	{
		NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(kind);

		if (charInfo == null)
		{
			Debug.LogError(string.Format("### UIPVP_LobbyBattleMatch._LoadMeshModel charinfo(kind : {0}) for is null!!", kind));
			return false;
		}

		string path = charInfo.szModelpath;
		path = StringBuilder.StringFormat("{0}_mobile{1}.assetbundle", path, TsPlatform.GetPlatformfixByLeader());

		TsBundle.WWWItem Target0 = TsBundle.Holder.TryGetOrCreateBundle(path, TsBundle.Option.defaultStackName);
		Target0.SetCallback(new TsBundle.PostProcPerItem(_CompleteDownloadCallback), null);
		Target0.SetItemType(TsBundle.ItemType.USER_ASSETB);

		TsImmortal.bundleService.RequestDownloadCoroutine(
			Target0,
			TsBundle.DownGroup.Critical,
			true);

		return true;
	}

	/// <summary>
	/// The download carries no side index, so the instantiated model goes to the first side that is
	/// neither loaded nor holding a model. If the bundle cannot be accessed or the asset is not a
	/// GameObject, nothing is assigned.
	/// </summary>
	private void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		if (wItem.canAccessAssetBundle)
		{
			GameObject model = Instantiate(wItem.mainAsset) as GameObject;

			if (null != model)
			{
				for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
				{
					if (m_isCharLoad[i] == false && m_go3DModel[i] == null)
					{
						m_go3DModel[i] = model;
						_SetFinishLoadChar(model, i);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Parks the model far away until matching completes, lowers fake shadows, applies shader
	/// settings and marks the side loaded. Once every side is loaded it switches to the match view.
	/// </summary>
	private void _SetFinishLoadChar(GameObject model, int selectEnemy)
	{
		model.transform.position = Vector3.one * 10000f;

		FakeShadowMesh[] fakeShadowList = model.GetComponentsInChildren<FakeShadowMesh>();

		for (int i = 0; i < fakeShadowList.Length; ++i)
		{
			fakeShadowList[i].SetShadowHeightOffset(0.010f);
		}

		if (TsPlatform.IsEditor == true)
		{
			MelreLix.ShaderUtility.SetShaderSetting<Renderer>(model);
		}

		MelreLix.ShaderUtility.SetShaderProperty_InHeroManagement(model);

		m_isCharLoad[selectEnemy] = true;

		bool isAllFinish = true;

		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			if (m_isCharLoad[i] == false)
			{
				isAllFinish = false;
				break;
			}
		}

		if (isAllFinish == true)
		{
			_SetCompleteMatching(true);
		}
	}

	/// <summary>
	/// Runs when the VS effect is created: it parents the effect under the form, resets its scale
	/// and position, stores it and hides it until _CheckMatchingStateFunc_None shows it.
	/// </summary>
	private void _EffectVSCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;

		m_fxVS = sfxEffect;
		m_fxVS.SetActive(false);
	}

	/// <summary>
	/// Works like the VS callback for the background effect but uses a fixed local offset;
	/// _SetCompleteMatching shows it.
	/// </summary>
	private void _EffectBackPlaneCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = new Vector3(17531f, 13763f, - 45778f);

		m_fxVS_Back = sfxEffect;
		m_fxVS_Back.SetActive(false);
	}

	/// <summary>
	/// First step: shows the VS effect with its sound when the effect exists, then waits 0.5 s
	/// before the social step.
	/// </summary>
	private void _CheckMatchingStateFunc_None()
	{
		if (m_fxVS != null)
		{
			m_fxVS.gameObject.SetActive(true);
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "VERSUS", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}

		m_eCurMatchingState = eMatchingState.eSocialState;
		m_cMatchingStateWaitTime.Set(0.5f);
		m_cMatchingStateWaitTime.Play();
	}

	/// <summary>
	/// Plays an idle animation on both models, then waits 1 s before the panels slide in.
	/// </summary>
	private void _CheckMatchingStateFunc_SocialState()
	{
		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			_SetWaitAnimation(i);
		}

		m_eCurMatchingState = eMatchingState.eMoveUI;		
		m_cMatchingStateWaitTime.Set(1f);
		m_cMatchingStateWaitTime.Play();
	}

	/// <summary>
	/// Tweens both info panels from hidden to shown over 0.2 s with ease-out, then waits 1 s before
	/// the start step.
	/// </summary>
	private void _CheckMatchingStateFunc_MoveUI()
	{
		for (int i = 0; i < (int)eBATTLE_PVP_USER_COUNT.eBATTLE_PVP_USER_COUNT; ++i)
		{
			TweenPosition tween = TweenPosition.Begin(m_tfUserInfoDlg[i].gameObject, 0.2f, m_v3ShowUserInfoPosition[i]);
			tween.method = UITweener.Method.EaseOut;
		}

		m_eCurMatchingState = eMatchingState.eStartDelay;
		m_cMatchingStateWaitTime.Set(1f);
		m_cMatchingStateWaitTime.Play();
	}

	/// <summary>
	/// Last step. It sets no next state or timer, so the machine stops here, and a room type other
	/// than the two PvP types sends nothing.
	/// </summary>
	private void _CheckMatchingStateFunc_StartDelay()
	{
		if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_PVP)
		{
			BtnClick_StartBattle();
		}
		else if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_PVP_PRACTICE)
		{
			BtnClick_StartPractice();
		}
	}

#endregion

#region Events

	/// <summary>
	/// Sends the ranked room-creation request. With no PvP action power left it shows notify text
	/// "76" and returns to the lobby instead. Otherwise it disables the button and all UI touch and
	/// arms the 10 s progress timeout before sending.
	/// </summary>
	public void BtnClick_StartBattle()
	{
		if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.PVP) <= 0)
		{
			UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("76"));
			_onClose();
			return;
		}

		m_btnStartBattle.isEnabled = false;
		m_goStartMessage.gameObject.SetActive(true);

		UIFormManager.Instance.EnableUITouch(false);
		_circleProgressWaitTime.Set(10f);
		_circleProgressWaitTime.Play();

		// Acquire From Pool
		GS_AI_PVP_BATTLE_ROOM_CREATE_REQ sendPacket = ObjectPools.Acquire<GS_AI_PVP_BATTLE_ROOM_CREATE_REQ>();
		sendPacket.SelectIndex = (int)m_SelectEnemy;
		// Client time in ticks travels with the request.
		sendPacket.ClientNowTimeTick = System.DateTime.Now.Ticks;

		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AI_PVP_BATTLE_ROOM_CREATE_REQ, sendPacket);

		// Release To Pool
		ObjectPools.Release(sendPacket);
	}

	/// <summary>
	/// Practice counterpart of BtnClick_StartBattle, with no action power check and no enemy index.
	/// </summary>
	private void BtnClick_StartPractice()
	{
		m_btnStartBattle.isEnabled = false;
		m_goStartMessage.gameObject.SetActive(true);
		UIFormManager.Instance.EnableUITouch(false);
		_circleProgressWaitTime.Set(10f);
		_circleProgressWaitTime.Play();

		// Acquire From Pool
		GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_REQ sendPacket = ObjectPools.Acquire<GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_REQ>();
		sendPacket.ClientNowTimeTick = System.DateTime.Now.Ticks;

		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_REQ, sendPacket);

		// Release To Pool
		ObjectPools.Release(sendPacket);
	}

	/// <summary>
	/// Restores the default light probe, turns off the view camera, re-enables the lobby main
	/// camera, resets FOV and turns fog back on. With backToMain it also reopens the lobby user
	/// info form and shows the title panel that Open closed, then closes this form.
	/// </summary>
	public void _onClose(bool backToMain = true)
	{
		LightProbeSwitcher.Instance.SwitchDefaultProbe();

		ViewUIManager.Instance.SetEnable_Camera(false);
		
		if (UILobby.Instance != null)
		{
			UILobby.Instance.SetMainCamera(true);
		}

		ViewUIManager.Instance.InitFOV();

		RenderSettings.fog = true;

		if (backToMain == true)
		{
			UILobbyUserInfo userInfoForm = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");

			if (userInfoForm != null)
				userInfoForm.SetActionPower(eACTIONPOWER_TYPE.PVP, false);

			UIPanelTitle _form;
			_form = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");

			if (_form != null)
			{
				_form.Show();
			}
		}

		Close();
	}

#endregion
}
