/*
 * Runs the battle HUD for the player's own party: main and sub character portraits with HP gauges,
 * two teammate slots, three rows of eight buff icons, the tag (swap) button with its ten-second
 * cooldown, and the combination skill sequence. Set records which character sits in each battle
 * slot, and later HP updates find their portrait by looking the slot up in that map and comparing
 * the result with the stored main and sub uniques. UpdateForm runs the per-frame timers: the
 * cooldown display, the hit-flash revert, the combination cleanup, out-of-combat healing of the
 * sub character and the tag-ready effect. A swap goes through TagMyHero, which moves both actors,
 * transfers enemy aggro, refreshes the portraits and restarts the cooldown. UseCombination tags,
 * turns the new main toward the nearest enemy and casts its combination skill.
 * ExitCombinationSkill then restores the camera, light, names and animation, called either by
 * StartCombinationScene's Invoke or by the cleanup timer.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using System.Collections.Generic;
using static MelreLix.TimesUtility;
using foundation;

public class UICharacters : UIForm
{
	/// <summary>
	/// Indexes for the main character and two supporters; MAX equals the count of the three entries
	/// before it.
	/// </summary>
	public enum CHAR_POS : int
	{
		MAINCAHR,
		SUPPORTER_1,
		SUPPORTER_2,
		MAX
	}

	/// <summary>
	/// Maps battle slot to character unique. Set fills it, keeping only the first actor seen for
	/// each slot. Initialize clears it. GetCharUniqueBySlot and IsTeamMember read it.
	/// </summary>
	private Dictionary<short, long> _dicBattleSlotInfo		= new Dictionary<short, long>();
	private Transform _tfTeammate;
	/// <summary>
	/// Uniques of the actors in the main and sub portraits, 0 until assigned. The death checks,
	/// recovery, tag-ready effect and combination skill all look actors up through these two
	/// values.
	/// </summary>
	private long _i64CharUnique_main						= 0;
	private long _i64CharUnique_sub							= 0;
	private UISprite _spPort_main;
	private UISprite _spPort_sub;
	private UISprite _spDie_main;
	private UISprite _spDie_sub;
	private UISprite _spHpGage_main;
	private UISprite _spHpGage_sub;
	private UILabel _lbHpValue_main;
	private UILabel _lbHpValue_sub;
	private UISprite _spTagCooltime_sub;
	private UILabel _labelTagCooltime_sub;
	private UILabel _labelRecovery;
	private TweenPosition m_twPosition;

	/// <summary>
	/// Teammate widgets for battle slots 3 and 4, created in BindUIControls. SetTeammateInfo maps
	/// slot 3 to index 0 and slot 4 to index 1.
	/// </summary>
	private clUiTeammate[] _Teammate						= new clUiTeammate[2];
	private CDelayTime _cTagCoolTime						= new CDelayTime();
	/// <summary>
	/// Hit-flash timers: index 0 for the main portrait, indexes 1 and 2 for teammates 0 and 1. They
	/// are created only when Initialize first builds the face-hit effect and stay null before that,
	/// which _revertHitPortrait skips.
	/// </summary>
	private CDelayTime[] _cDamageTime						= new CDelayTime[3];
	/// <summary>
	/// Fallback timer for the combination skill, set to the scene lifetime plus 3 seconds. If
	/// StartCombinationScene does not stop it first, _combinationCleanUp calls ExitCombinationSkill
	/// when it expires.
	/// </summary>
	private CDelayTime _cCleanUpTime						= new CDelayTime();
	/// <summary>
	/// Interval timer that paces the sub character's out-of-combat HP recovery in _waitRecovery.
	/// </summary>
	private CDelayTime _cRecorveryTime				= new CDelayTime();
	private UIButton _btnTag_sub;

	/// <summary>
	/// Main camera, captured by StartBattle only in single battles. The combination scene hides it,
	/// and IsUseingCombinationSkill reads its active state.
	/// </summary>
	private GameObject _goMainCam;
	private UINames _uiNames;
	private Transform _trMainBuff_Grid;
	private Transform _trSubBuff_Grid;
	private Transform _trSubBuff_Grid2;
	/// <summary>
	/// Lifetime of the combination skill's hit effect. It is used as the delay before
	/// ExitCombinationSkill and reset to 0 on exit.
	/// </summary>
	private float _fSceneCamLifeTime;

	/// <summary>
	/// Eight icons per row. The main row serves battle slots 1 and 2, and the two sub rows serve
	/// slots 3 and 4.
	/// </summary>
	private UISprite[] _spMainBuff = new UISprite[8];
	private UISprite[] _spSubBuff = new UISprite[8];
	private UISprite[] _spSubBuff2 = new UISprite[8];

	public UISprite PortMain { get { return _spPort_main; } }

	public UISprite PortSub { get { return _spPort_sub; } }

	public UISprite TagCoolTime { get { return _spTagCooltime_sub; } }

	//교체버튼
	public GameObject SubCharacter
	{
		get
		{
			// The SubCharacter getter returns null until the tag button has been bound.
			if (_btnTag_sub == null)
				return null;

			return _btnTag_sub.gameObject;
		}
	}

	/// <summary>
	/// When SetActive_Tag sets this flag, the next IsUseTag call succeeds whatever the state.
	/// IsUseTag clears the flag, so it covers one tag only.
	/// </summary>
	bool _UnConditional_Tag;
	/// <summary>
	/// When false, GetUseTagState reports a failure in single battles, which blocks the tag button
	/// and combination.
	/// </summary>
	public bool UseTag { get; set; }
	public float fSceneCamLifeTime { get { return _fSceneCamLifeTime; } }
	private SFXEffect m_fxUseTag;
	private SFXEffect m_fxFaceHit;
	/// <summary>
	/// Last cooldown second written to the label, so the text is rewritten only when the shown
	/// number changes.
	/// </summary>
	private long _coolTimeDelay;

	public override void BindUIControls()
	{
		// Controls are found by child object name, so renaming a child in the prefab breaks the
		// binding.
		BindControl< UISprite >( ref _spPort_main, "sp_port_main" );
		BindControl< UISprite >( ref _spPort_sub , "sp_port_sub" );
		BindControl< UISprite >( ref _spHpGage_main, "sp_hp" );
		BindControl< UISprite >( ref _spHpGage_sub, "sp_hp_sub" );
		BindControl< UILabel >( ref _lbHpValue_main, "label_hp_main" );
		BindControl< UILabel >( ref _lbHpValue_sub, "label_hp_sub" );

		//교체버튼리소스
		BindControl< UIButton >( ref _btnTag_sub, "SubCharInfo" );
		BindControl< UISprite >( ref _spTagCooltime_sub, "sp_cooltime_tag" );
		BindControl< UILabel >( ref _labelTagCooltime_sub, "label_cooltime_Tag" );
		BindControl< UISprite >( ref _spDie_main, "sp_die_main" );
		BindControl< UISprite >( ref _spDie_sub, "sp_die_sub" );

		BindControl<UILabel>( ref _labelRecovery, "label_recovery" );

		// 팀원
		BindControl<Transform>(ref _tfTeammate, "Teammates");
		// Teammate widgets are built here, so Initialize, which toggles them, must run after
		// BindUIControls.
		for(int i=0; i<_Teammate.Length; ++i)
		{
			_Teammate[i] = new clUiTeammate();
			_Teammate[i].Init(this, i);
		}

		// 버프
		BindControl<Transform>(ref _trMainBuff_Grid, "MainBuff_Grid");
		for (int i = 0; i < _spMainBuff.Length; ++i)
		{
			// Each buff icon is looked up under its own grid as Skill_Icon1 to Skill_Icon8, so the
			// same names repeat in all three grids.
			BindControl<UISprite>(_trMainBuff_Grid, ref _spMainBuff[i], MelreLix.StringBuilder.StringFormat("Skill_Icon{0}", i+1));
		}

		BindControl<Transform>(ref _trSubBuff_Grid, "SubBuff_Grid");
		for (int i = 0; i < _spSubBuff.Length; ++i)
		{
			BindControl<UISprite>(_trSubBuff_Grid, ref _spSubBuff[i], MelreLix.StringBuilder.StringFormat("Skill_Icon{0}", i+1));
		}

		BindControl<Transform>(ref _trSubBuff_Grid2, "SubBuff_Grid2");
		for (int i = 0; i < _spSubBuff2.Length; ++i)
		{
			BindControl<UISprite>(_trSubBuff_Grid2, ref _spSubBuff2[i], MelreLix.StringBuilder.StringFormat("Skill_Icon{0}", i+1));
		}
	}
	
	public override void BindUIEvents()
	{
		//교체버튼 이벤트 등록
		BindEvent( _btnTag_sub, BtnClick_Tag );
	}

	public override void Close()
	{
		// Stops the sub character's recovery interval before the base close.
		_cRecorveryTime.Stop();

		base.Close();
	}

	public void Initialize()
	{
		// Per-battle reset. The slot map and both uniques are cleared before InitTagCoolTime runs,
		// so the cooldown starts only if an actor lookup for unique 0 finds a living actor.
		_dicBattleSlotInfo.Clear();
		

		_i64CharUnique_main	= 0;
		_i64CharUnique_sub	= 0;

		_spDie_main.gameObject.SetActive( false );
		_spDie_sub.gameObject.SetActive( false );
		_labelRecovery.gameObject.SetActive( false );

		UseTag				= true;

		InitTagCoolTime();

		// The names form is fetched once and cached for hiding during the combination scene.
		if( _uiNames == null ) 
			_uiNames = UIFormManager.Instance.GetUIForm<UINames>( "NAMES", "UI Root (2D)", TsLoadRequest.LoadType.None );
		
		for( int i = 0; i < _Teammate.Length; ++i )
			_Teammate[i].SetActive( false );

		// Both portrait effects are created once and then reused. Their callbacks store the
		// instance the manager hands back.
		if (m_fxUseTag == null)
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( _spPort_sub.gameObject, Vector3.zero, "FX_UI_TAGBUTTONON_ACTIVE" );
			m_fxUseTag = EffectManager.Instance.CreateEffect( baseData, _callback_UseTagEffect );
		}
		if (m_fxFaceHit == null)
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( _spPort_main.gameObject, Vector3.zero, "FX_UI_FACEHIT" );
			m_fxFaceHit = EffectManager.Instance.CreateEffect( baseData, _callback_FaceHitEffect );

			// Damage timers last as long as the face-hit effect, so the red tint and the effect
			// end together.
			for (int i = 0; i < _cDamageTime.Length; ++i)
			{
				_cDamageTime[i] = new CDelayTime();
				_cDamageTime[i].Set(m_fxFaceHit.baseData.LifeTime);
			}
		}

		_trMainBuff_Grid.gameObject.SetActive(true);

		// Default buff-grid position. Depravity Temple and guild PVP move it to (-27, 0) and also
		// hide the tag button and teammates below.
		Vector3 localPos = new Vector3(29.2f, -17.7f, 0);
		if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType)
			|| COMMON_Type.IsBattleGuildPVP(User.Instance.eRoomType))
		{
			localPos.x = -27.0f;
			localPos.y = 0;
		}
		_trMainBuff_Grid.localPosition = localPos;

		// Clears all 24 icons; the bound of 8 matches the length of each of the three arrays.
		for (int i = 0; i < 8; ++i)
		{
			_spMainBuff[i].spriteName = string.Empty;
			_spSubBuff[i].spriteName = string.Empty;
			_spSubBuff2[i].spriteName = string.Empty;
		}

		if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType)
			|| COMMON_Type.IsBattleGuildPVP(User.Instance.eRoomType))
		{
			_btnTag_sub.gameObject.SetActive(false);
			_tfTeammate.gameObject.SetActive(false);
		}
		else
		{
			_btnTag_sub.gameObject.SetActive(true);
			_tfTeammate.gameObject.SetActive(true);
		}
	}

	public void SetBuffIcon(byte slot, int count, string spriteName)
	{
		// count is the icon's position within its row; positions 8 and above are dropped. Slots 1
		// and 2 share the main row, and any slot other than 1 to 4 is ignored.
		if (count >= 8)
			return;

		if (slot == 1 || slot == 2)
		{
			_spMainBuff[count].spriteName = spriteName;
		}
		else if (slot == 3)
		{
			_spSubBuff[count].spriteName = spriteName;
		}
		else if (slot == 4)
		{
			_spSubBuff2[count].spriteName = spriteName;
		}
	}

	/// <summary>
	/// 팀원 UI에 캐릭터 정보를 세팅 한다.
	/// </summary>
	public void SetTeammateInfo( long charUnique, byte slot )
	{
		// Slot 3 gives index 0 and slot 4 gives index 1. Any other slot falls outside the array
		// and is ignored, and the matching buff grid is shown only for 3 or 4.
		int idx = (int)(slot) - 3;

		if(idx < 0 || idx >= _Teammate.Length)
			return;

		_Teammate[idx].SetCharInfo( charUnique );
		if (3 == slot)
		{
			_trSubBuff_Grid.gameObject.SetActive(true);
		}
		else if (4 == slot)
		{
			_trSubBuff_Grid2.gameObject.SetActive(true);
		}
	}

	void _callback_UseTagEffect( SFXEffect sfxEffect )
	{
		// Parents the tag-ready effect under the sub portrait at local zero and scale one, and
		// keeps it active. The face-hit callback below does the same but leaves its effect hidden
		// until a hit.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.SetActive( true );
		m_fxUseTag = sfxEffect;
	}

	void _callback_FaceHitEffect( SFXEffect sfxEffect )
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.gameObject.SetActive( false );
		m_fxFaceHit = sfxEffect;
	}

	public void StartBattle()
	{
		// In battles that are not single, _goMainCam stays null, so the combination scene cannot
		// hide the camera and IsUseingCombinationSkill returns false.
		if( !User.Instance.IsBattleSingle() )
			return;

		_goMainCam = Camera.main.gameObject;
	}

	public void StopTagCoolTime()
	{
		// Ends the cooldown, clears its fill and label, and re-enables both the tag button and the
		// combination button that InitTagCoolTime disabled.
		_cTagCoolTime.Stop();

		_spTagCooltime_sub.fillAmount = 0;
		_labelTagCooltime_sub.gameObject.SetActive( false );
		_EnableTagButton();

		ActorManager.Instance.GetUIBattle_Main.SetEnableCombinationButton( true );
	}

	public void PauseTagCoolTime( bool isPause )
	{
		// Pausing calls Stop on a running timer. Resuming calls UnPause only when the timer
		// reports that it is paused.
		if( isPause )
		{
			if( _cTagCoolTime.isPlay() )
				_cTagCoolTime.Stop();
		}
		else
		{
			if( _cTagCoolTime.IsPause() )
				_cTagCoolTime.UnPause();
		}
	}

	public void SetActive_Tag( bool bActive, bool unConditionalTag = false )
	{
		// The unconditional flag is stored whether the tag is being enabled or disabled. Disabling
		// also forbids the combination skill and ends any running cooldown.
		_UnConditional_Tag	= unConditionalTag;
		UseTag				= bActive;

		if( bActive )
		{
			_btnTag_sub.gameObject.SetActive( true );
		}
		else
		{
			ActorManager.Instance.GetUIBattle_Main.SetUseCombinationSkill( false );
			_btnTag_sub.gameObject.SetActive( false );
			StopTagCoolTime();
		}
	}

	#region - 유니티 함수 -
	public override void UpdateForm()
	{
		// While the time scale is 0, none of the per-frame checks below run.
		if( Time.timeScale == 0 )
			return;

		_showTagCoolTime();
		_revertHitPortrait();
		_combinationCleanUp();
		_waitRecovery();
		_checkShowTagEffect();
	}

	void _showTagCoolTime()
	{
		if( _cTagCoolTime.isPlay() )
		{
			// The fill starts at 1 in InitTagCoolTime and is read from ProgressRateRvrs. The label
			// shows ceil(10 × fill), matching the 10-second cooldown; for example, a fill of 0.43
			// gives ceil(4.3) = 5.
			float fillAmount = _cTagCoolTime.ProgressRateRvrs();
			_spTagCooltime_sub.fillAmount = fillAmount;

			long currentCoolTime = (long)Math.Ceiling( 10f * fillAmount );

			if( _coolTimeDelay != currentCoolTime )
			{
				_labelTagCooltime_sub.text = currentCoolTime.ToString();
				_coolTimeDelay = currentCoolTime;
			}

			// Once the cooldown expires, StopTagCoolTime resets the display and re-enables the
			// buttons.
			if( _cTagCoolTime.CheckTime() )
				StopTagCoolTime();
		}
	}

	void _revertHitPortrait()
	{
		// For each running timer that has expired: stop it, turn its portrait back to white only
		// if it is still red, and hide the face-hit effect. Index 0 is the main portrait, and
		// index i is teammate i-1.
		for( int i = 0; i < _cDamageTime.Length; ++i )
		{
			if( _cDamageTime[i] == null )
				continue;

			if( false == _cDamageTime[i].isPlay() )
				continue;

			if( false == _cDamageTime[i].CheckTime() )
				continue;

			_cDamageTime[i].Stop();

			if( i == 0 )
			{
				if( _spPort_main.color == Color.red )
					_spPort_main.color = Color.white;

				m_fxFaceHit.SetActive( false );
			}
			else
			{
				if( _Teammate[i-1].m_spPort.color == Color.red )
					_Teammate[i-1].m_spPort.color = Color.white;

				_Teammate[i-1].m_fxFaceHit.SetActive( false );
			}
		}
	}

	void _combinationCleanUp()
	{
		// Fires only if StartCombinationScene did not stop the timer, so the combination always
		// ends even without the scene callback.
		if( _cCleanUpTime.CheckTime() )
		{
			_cCleanUpTime.Stop();
			ExitCombinationSkill();
		}
	}

	void _waitRecovery()
	{
		// Heals the sub character while it is alive and not fighting. ChangeCharInfo clears
		// IsFighting on the outgoing actor, so this runs for the character that was just tagged
		// out.
		Actor subSlotActor = ActorManager.Instance.GetActor(_i64CharUnique_sub);
		if (subSlotActor == null)
			return;

		if (subSlotActor.PlayData.isDie())
			return;

		if (subSlotActor.PlayData.IsFighting)
			return;

		if (User.Instance.IsBattleSingle())
			subSlotActor.ItemLastTime = Battle.Instance.PlayTimeSec;

		// The interval starts only when HP is below max. It comes from the PVE or PVP constant,
		// chosen by battle type.
		if (false == _cRecorveryTime.isPlay() && subSlotActor.PlayData.HP < subSlotActor.PlayData.MAX_HP )
		{
			eBattleConstantType eType = eBattleConstantType.PVE_RECOVERY_INTERVAL;
			if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
			eType = eBattleConstantType.PVP_RECOVERY_INTERVAL;

			float value = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eType).Value;
				
			_cRecorveryTime.SetDotInterval( value );
			_cRecorveryTime.Play();
		}

		// Each tick heals MAX_HP × rate; for example, 1000 × 0.02 = 20 shows "+20" and adds 20.
		// The timer stops once HP reaches max, and the next frame below max starts it again.
		if (_cRecorveryTime.CheckDotInterval() && Time.timeScale != 0)
		{
			eBattleConstantType eType = eBattleConstantType.PVE_RECOVERY_RATE;
			if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
			eType = eBattleConstantType.PVP_RECOVERY_RATE;

			float percent = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eType).Value;
			
			double recoveryValue = subSlotActor.PlayData.MAX_HP * percent;
			SetHP_Recovery(subSlotActor.PlayData.BattleSlot, recoveryValue);
			subSlotActor.PlayData.SetRecovery( recoveryValue );

			if (subSlotActor.PlayData.HP >= subSlotActor.PlayData.MAX_HP)
			{
				_cRecorveryTime.Stop();
			}
		}
	}

	void _checkShowTagEffect()
	{
		// The tag-ready effect shows only when no cooldown runs, the sub is alive, the main's HP
		// is at most MAX_HP × MANUAL_SWAP_HP_MIN_RATE (for example, 300 of 1000 at 0.3), and the
		// battle is not PVP.
		bool isValid = true;
		if ( _cTagCoolTime.isPlay() )
			isValid = false;

		if( IsDieSubActor() )
			isValid = false;

		if( m_fxUseTag == null )
			return;

		// With no main actor, the effect keeps its current state. SetActive is called only when
		// the wanted state differs from the current one.
		Actor mainActor = ActorManager.Instance.GetActor(_i64CharUnique_main);
		if( mainActor != null )
		{
			double above_min_hp = mainActor.PlayData.MAX_HP * NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( eBattleConstantType.MANUAL_SWAP_HP_MIN_RATE ).Value;
			if( mainActor.PlayData.HP > above_min_hp )
				isValid = false;

			if( User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice() )
				isValid = false;

			if(isValid != m_fxUseTag.isActiveAndEnabled)
				m_fxUseTag.SetActive( isValid );
		}
	}

	public void BtnClick_Tag()
	{
		// Tagging by button is blocked in PVP and PVP practice without any notification.
		if( User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice() )
			return;

		// Single battles swap locally from the focused unique; other battles change the portrait
		// actor through GroupCenter with the sub unique.
		if( IsUseTag( true ) )
		{
			if( User.Instance.IsBattleSingle() )
				TagMyHero( User.Instance.FocusUnique, false );
			else
				GroupCenter.Instance.ChangePortraitActor( _i64CharUnique_sub );

			_btnTag_sub.isEnabled = false;
			// The button is locked for 1 second. Invoke finds _EnableTagButton by its string name,
			// so renaming that method breaks the unlock.
			Invoke( "_EnableTagButton", 1f );
		}
	}

	void _EnableTagButton()
	{
		_btnTag_sub.isEnabled = true;
	}
	#endregion

	#region - 캐릭터 정보 -
	/// <summary>
	/// kind is the character table key used for the portrait. Slot 1 becomes the main and the
	/// focused unique, slot 2 the sub with its cooldown fill cleared, and any other slot goes to
	/// the teammates.
	/// </summary>
	public void Set( Actor actor, int kind )
	{
		if( null == actor ) return;

		short tBattleSlot = actor.PlayData.BattleSlot;

		if( !_dicBattleSlotInfo.ContainsKey( tBattleSlot ) )
			_dicBattleSlotInfo.Add( tBattleSlot, actor.CharUnique );

		if( 1 == tBattleSlot )
		{
			SetCharInfo_main( actor.CharUnique, kind, 1f );
			User.Instance.FocusUnique = actor.CharUnique;
		}
		else if( 2 == tBattleSlot  )
		{
			SetCharInfo_sub( actor.CharUnique, kind, 1f );
			_spTagCooltime_sub.fillAmount = 0f;
		}
		else
		{
			SetTeammateInfo( actor.CharUnique, (byte)tBattleSlot );
		}
	}

	//메인에 캐릭터 세팅
	public void SetCharInfo_main( long unique, int kind, float hpFillAmount  )
	{
		// The table entry is used without a null check, so kind must exist in the character table.
		NrTableCharInfo characterInfo = NrTSingleton<TableCharInfo>.Instance.Get( kind );

		_i64CharUnique_main				= unique;
		_spPort_main.spriteName			= characterInfo.szPortraitpath;
		_spPort_main.color				= Color.white;
		_spHpGage_main.fillAmount		= hpFillAmount;
		// The label shows the fill converted by GetHpPercent with a % suffix; the weapon type also
		// updates the attack type on the main battle UI.
		_lbHpValue_main.text			= MelreLix.StringBuilder.StringFormat("{0}%", Teldetec.COMMON.COMMON_Type.GetHpPercent(hpFillAmount));

		ActorManager.Instance.GetUIBattle_Main.SetAttackType(characterInfo.eWeaponType);
	}

	//서브(화살표 왼쪽캐릭터)세팅
	public void SetCharInfo_sub( long unique, int kind, float hpFillAmount )
	{
		NrTableCharInfo characterInfo	= NrTSingleton<TableCharInfo>.Instance.Get( kind );

		_i64CharUnique_sub				= unique;
		_spPort_sub.spriteName			= characterInfo.szPortraitpath;
		_spHpGage_sub.fillAmount		= hpFillAmount;
		_lbHpValue_sub.text				= MelreLix.StringBuilder.StringFormat("{0}%", Teldetec.COMMON.COMMON_Type.GetHpPercent(hpFillAmount));
	}

	public void SetRevival()
	{
		_spDie_main.gameObject.SetActive( false );
		_spDie_sub.gameObject.SetActive( false );

		StopTagCoolTime();

		for( int i = 0; i < _Teammate.Length; ++i )
			if( 0 != _Teammate[i].m_i64CharUnique )
				_Teammate[i].SetRevival();
	}

	public void SetHP_MyChar( short slot, float hpAmount, HitType hitType )
	{
		// An unmapped slot yields 0, which also matches any portrait whose unique is still 0.
		if( _i64CharUnique_main == GetCharUniqueBySlot( slot ) ) //메인캐릭터가 변경되서 다른값이 나오는 문제로.. 내부에서 비교해줌
		{
			// A flash needs an attack hit, HP below the current gauge, the effect present and the
			// damage timer idle. Turning the effect off then on restarts it.
			if( HitType.ATTACK == hitType && _spHpGage_main.fillAmount > hpAmount && null != m_fxFaceHit
				&& false == _cDamageTime[0].isPlay())
			{
				_cDamageTime[0].Play();
				m_fxFaceHit.SetActive( false );
				m_fxFaceHit.SetActive( true );
				_spPort_main.color = Color.red;
			}

			// The gauge gets the raw value before clamping, while the label uses the value clamped
			// at 0. The death mark is shown exactly when the amount is 0 or less.
			_spHpGage_main.fillAmount = hpAmount;
			if( hpAmount < 0 ) hpAmount = 0;
			_lbHpValue_main.text = MelreLix.StringBuilder.StringFormat("{0}%", Teldetec.COMMON.COMMON_Type.GetHpPercent(hpAmount));

			if( 0 >= hpAmount )
				_spDie_main.gameObject.SetActive( true );
			else
				_spDie_main.gameObject.SetActive( false );
		}
		else if( _i64CharUnique_sub == GetCharUniqueBySlot( slot ) )
		{
			// The sub portrait gets no hit flash and no death mark here; ChangeUIMyCharInfo sets
			// its death mark on swaps.
			_spHpGage_sub.fillAmount  = hpAmount;
			_lbHpValue_sub.text = MelreLix.StringBuilder.StringFormat("{0}%", Teldetec.COMMON.COMMON_Type.GetHpPercent(hpAmount));
		}
		else
		{
			for( int i = 0; i < _Teammate.Length; ++i )
			{
				if( _Teammate[i].m_i64CharUnique == GetCharUniqueBySlot( slot ) )
				{
					// A teammate at index i uses damage timer i+1, matching the index layout that
					// _revertHitPortrait reverts.
					if( HitType.ATTACK == hitType && _spHpGage_main.fillAmount > hpAmount && false == _cDamageTime[(i+1)].isPlay())
					{
						_cDamageTime[(i+1)].Play();

						if( null != _Teammate[i].m_fxFaceHit )
						{
							_Teammate[i].m_fxFaceHit.SetActive( false );
							_Teammate[i].m_fxFaceHit.SetActive( true );
						}
						
						_Teammate[i].m_spPort.color = Color.red;
					}	

					_Teammate[i].SetHP( hpAmount );
				}
			}
		}
	}

	public void SetHP_Recovery( short slot, double hp)
	{
		// Only the sub portrait shows recovery: the amount is rounded and shown with a colour tag
		// as a rising popup.
		if( _i64CharUnique_sub == GetCharUniqueBySlot( slot ) )
		{
			string strRecovery = MelreLix.StringBuilder.StringFormat("[48FF00]+{0}", Math.Round(hp));
			_labelRecovery.text = strRecovery;
			_labelRecovery.gameObject.SetActive( true );

			if( m_twPosition == null )
			{
				// The tween is added once and reused. Each call restarts it from (50, 15) to (50,
				// 35) over 1 second, and _FinishShowRecovery hides the label at the end.
				m_twPosition = _labelRecovery.gameObject.AddComponent<TweenPosition>();
			}

			if( m_twPosition != null )
			{
				Vector3 pos = new Vector3( 50f, 15f, 0 );

				m_twPosition.from = pos;
				pos.y += 20f;
				m_twPosition.to = pos;

				m_twPosition.duration = 1f;
				m_twPosition.SetOnFinished( _FinishShowRecovery );
				m_twPosition.ResetToBeginning();
				m_twPosition.PlayForward();
			}
		}
	}

	void _FinishShowRecovery()
	{
		_labelRecovery.gameObject.SetActive( false );
	}

	public long GetCharUniqueBySlot( short slot )
	{
		// Returns 0 for a slot that Set never recorded.
		if( _dicBattleSlotInfo.ContainsKey( slot ) )
			return _dicBattleSlotInfo[slot];

		return 0;
	}

	public void ChangeUIMyCharInfo( Actor actor_sub, Actor actor_main )
	{
		// Acts only when the incoming main belongs to the player and the focus is still on the
		// outgoing actor; otherwise nothing changes.
		if( null == actor_sub || null == actor_main ) return;

		if( COMMON_Type.IsMyChar( User.Instance.UserID, actor_main.UserID, User.Instance.eRoomType, actor_main.PlayData.BattleSlot )
			&& User.Instance.FocusUnique == actor_sub.CharUnique )
		{
			User.Instance.FocusUnique = actor_main.CharUnique;
			GroupCenter.Instance.SelectOneCharacter( actor_main.CharUnique );

			actor_sub.EnableFadeTarget( false );
			actor_main.EnableFadeTarget( true );

			if( User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice() )
			{
			}
			else
			{
				// In PVE and single practice, the outgoing actor's HP alarm is turned off, and the
				// incoming one's too when WarningAlramHP returns false or the battle has finished.
				if( eBattleRoomType.eBattleRoomType_PVE == User.Instance.eRoomType
					||
					eBattleRoomType.SINGLE_PRACTICE == User.Instance.eRoomType )
				{
					actor_sub.MonoSpuSingle.WarningAlramOff();
					if( false == actor_main.MonoSpuSingle.WarningAlramHP() 
						|| Battle.Instance.IsFinishBattle)
					{
						actor_main.MonoSpuSingle.WarningAlramOff();
					}

				}
				else	// 올매치는 메인체인지가 아니어도 적용이 유지돼야함
				{
					if( null != actor_main.MonoSPU )
						actor_main.MonoSPU.WarningAlramHP();
				}

			}

			if( !User.Instance.IsBattlePVP() && !User.Instance.IsBattlePVP_Practice() )
			{
				UIBattle.Instance.ChangeDropItemTarget( actor_main.transform );
			}

			// Death marks follow the actors' real state after the swap, and a dead sub also hides
			// the tag-ready effect.
			_spDie_main.gameObject.SetActive( actor_main.PlayData.isDie() );
			_spDie_sub.gameObject.SetActive( actor_sub.PlayData.isDie() );

			if( _spDie_sub.gameObject.activeInHierarchy )
				if( m_fxUseTag != null ) 
					m_fxUseTag.gameObject.SetActive( false );

			// Portraits and gauges are refreshed from the actors' current HP, which also updates
			// the stored main and sub uniques that the rest of the class reads.
			SetCharInfo_main( actor_main.CharUnique, actor_main.PlayData.Kind, actor_main.PlayData.GetUIHpAmount() );
			SetCharInfo_sub( actor_sub.CharUnique, actor_sub.PlayData.Kind, actor_sub.PlayData.GetUIHpAmount() );

			actor_main.PlayData.SetAllActiveDirectionGrid_Ally( true );
			actor_sub.PlayData.SetAllActiveDirectionGrid_Ally( false );

			SetCombinationIcon();

			UIBattle_Main battleMain = UIFormManager.Instance.GetUIForm<UIBattle_Main>( "Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None );
			if(battleMain != null)
			{
				battleMain.SetVisibleSkillIcon(actor_main.CharUnique, true);
				battleMain.SetVisibleSkillIcon(actor_sub.CharUnique, false);
			}
		}
	}
	#endregion

	#region - 태그스킬 -
	public void InitTagCoolTime() 
	{
		// Resets the display, then starts a fresh 10-second cooldown only when the sub is alive.
		// With a dead sub, the cooldown stays stopped and the tag button enabled, while the
		// combination button stays disabled until StopTagCoolTime.
		_cTagCoolTime.Stop();
		_spTagCooltime_sub.fillAmount = 0f;
		_labelTagCooltime_sub.gameObject.SetActive( false );
		_EnableTagButton();

		ActorManager.Instance.GetUIBattle_Main.SetEnableCombinationButton( false );

		if (m_fxUseTag != null)
			m_fxUseTag.gameObject.SetActive( false ) ;

		if( false == IsDieSubActor() )
		{
			_labelTagCooltime_sub.gameObject.SetActive( true );
			_labelTagCooltime_sub.text = 10.ToString();
			_spTagCooltime_sub.fillAmount = 1f;
			_cTagCoolTime.Set( 10f );
			_cTagCoolTime.Play();
		}
	}

	public bool UseCombination()
	{
		// Passing isCombination suppresses notifications when the main's state blocks the tag.
		// Combination is single-battle only and restarts the cooldown before tagging.
		if( false == IsUseTag( true, true ) )
			return false;

		if( false == User.Instance.IsBattleSingle() )
			return false;

		InitTagCoolTime();
		EnterCombinationSkill();

		return true;
	}

	public bool IsReserveCombination()
	{
		// True only when the main's skill, dash or problem state blocks the tag while no cooldown
		// runs and the sub is alive, so the combination can be reserved until that state ends.
		if( eRESULT.R_OK == GetUseTagState() )
			return false;

		if( eRESULT.ERR_CHARACTER_GROWTH_LACK_NUM == GetUseTagState() )
			return false;

		if( _cTagCoolTime.isPlay() )
			return false;

		if( IsDieSubActor() )
			return false;

		return true;
	}

	public eRESULT GetUseTagState()
	{
		// A missing main actor fails in every battle type. Only single battles check UseTag and
		// the main's state. A skill blocks the tag unless it is the last attack skill.
		Actor mainActor = ActorManager.Instance.GetActor( _i64CharUnique_main );

		if( null == mainActor )
			return eRESULT.ERR_CHARACTER_GROWTH_LACK_NUM;

		if( User.Instance.IsBattleSingle() )
		{
			if( false == UseTag )
				return eRESULT.ERR_CHARACTER_GROWTH_LACK_NUM;

			if( MonoSPU_Single.eStateID.SKILL == mainActor.MonoSpuSingle.StateID 
				&& mainActor.MonoSpuSingle.UseSkillIndex != mainActor.SkillMgr.GetLastAttakSkill() )
				return eRESULT.ERR_CHARACTER_SLOT_NOT_ASSIGN;
			if( MonoSPU_Single.eStateID.USERSKILL == mainActor.MonoSpuSingle.StateID )
				return eRESULT.ERR_CHARACTER_SLOT_NOT_ASSIGN;

			if( MonoSPU_Single.eStateID.DASH == mainActor.MonoSpuSingle.StateID )
				return eRESULT.ERR_CHARACTER_SLOT_ALREADY_FILLED;

			if( MonoSPU_Single.eStateID.PROBLEM == mainActor.MonoSpuSingle.StateID )
				return eRESULT.BATTLE_TAG_USE_CONDITION_STATE;
		}
		return eRESULT.R_OK;
	}

	public bool IsUseTag( bool isShowNotify, bool isCombination = false )
	{
		// Precedence: the unconditional flag is consumed first. Then the state result applies,
		// then the cooldown replaces it, then a dead sub replaces that.
		if( _UnConditional_Tag )
		{
			_UnConditional_Tag = false;
			return true;
		}

		eRESULT eType = GetUseTagState();
		if( isCombination && eType != eRESULT.R_OK )
			isShowNotify = false;

		if( _cTagCoolTime.isPlay() )
			eType = eRESULT.BATTLE_TAG_USE_CONDITION_COOLTIME;

		if( IsDieSubActor() )
			eType = eRESULT.BATTLE_TAG_USE_CONDITION_ALLIANCE;

		if( eRESULT.R_OK != eType )
		{
			string strNotify = string.Empty;

			// Notifications can appear only for the skill-in-use and unusual-state cases, which
			// come from GetUseTagState. They never appear for combination calls or when
			// isShowNotify is false.
			switch( eType )
			{
			case eRESULT.ERR_CHARACTER_SLOT_ALREADY_FILLED:	// 대쉬중
				strNotify = NrTSingleton<TableText>.Instance.GetText("notify", "133");
				isShowNotify = false;
				break;
			case eRESULT.ERR_CHARACTER_SLOT_NOT_ASSIGN:	// 스킬사용중
				strNotify = NrTSingleton<TableText>.Instance.GetText("notify", "133" );
				break;
			case eRESULT.BATTLE_TAG_USE_CONDITION_STATE:
				strNotify = eType.ToString();
				isShowNotify = false;
				break;
			case eRESULT.BATTLE_TAG_USE_CONDITION_COOLTIME: // 쿨타임중
				strNotify = eType.ToString();
				isShowNotify = false;
				break;
			case eRESULT.BATTLE_TAG_USE_CONDITION_ALLIANCE:
				strNotify = eType.ToString();
				isShowNotify = false;
				break;
			case eRESULT.ERR_CHARACTER_GROWTH_LACK_NUM:
				strNotify = NrTSingleton<Hero_Contentlimit>.Instance.GetString( eHEROCONTENTLIMIT.UNUSUAL_STATE );
				break;
			default: 
				strNotify = eType.ToString();
				isShowNotify = false;
				break;
			}

			if( isShowNotify )
				UIFormManager.Instance.OpenNotify( strNotify, 2.5f );
			return false;
		}
		return true;
	}
	#endregion

	#region - 캐릭터 교체 -
	void _ShowTagEffect( Vector3 position )
	{
		// Plays the appearance effect at a world position, marking where the incoming character
		// arrives.
		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(position, "FX_APPEARNACE");
		EffectManager.Instance.CreateEffect( baseData, EffectUtility.OnCallbak);
	}

	public void ChangeTagPosition( Actor changeActor, Actor currentActor, bool isCombination )
	{
		// The incoming actor takes the outgoing actor's place, with a tag animation only for a
		// normal tag. The outgoing actor is parked at (500, 500, 500) without navigation, and the
		// incoming one copies its facing.
		if( User.Instance.IsBattleSingle() )
		{
			if( false == isCombination )
				_ShowTagEffect( currentActor.Position );

			ChangePosition( changeActor, currentActor.Position, !isCombination, true );
			ChangePosition( currentActor, Vector3.one * 500f, false, false );
			changeActor.transform.forward = currentActor.transform.forward;
		}
	}

	public void ChangePosition( Actor actor, Vector3 position, bool isTagAni, bool isFightingActor )
	{
		if( User.Instance.IsBattleSingle() )
		{
			if( false == actor.PlayData.isDie() )
			{
				// 태그 시작
				Char_Define.eCharAnimationType eTagAniType	= Char_Define.eCharAnimationType.tag1;
				// Uses the tag1 animation length. If it is 0 or less, falls back to BStay1 for 0.5
				// seconds. Without a tag animation request, the actor just enters the stay state.
				float fTagAniTime					= actor.PlayData.CharInfo._CharAniInfo.AniTime( ActorManager.Instance.GetCharAniType( eTagAniType ) );

				if ( 0 >= fTagAniTime )
				{
					eTagAniType = Char_Define.eCharAnimationType.BStay1;
					fTagAniTime	= 0.5f;
				}
				
				if(0 == fTagAniTime || isTagAni == false)
				{
					// 나왔다가 들어가는 캐릭터가 태그 시작하기 전까지는 Stay모션을 해야함 
					actor.MonoSpuSingle.ChangeState( actor.MonoSpuSingle.spuStay );
				}
				else
				{
					actor.MonoSpuSingle.ChangeState( actor.MonoSpuSingle.spuPlayAni, eTagAniType, fTagAniTime );
				}
			}

			actor.Position = position;
			// The fighting actor gets its nav mesh agent enabled and is warped on the grid; the
			// parked actor's agent is disabled.
			if (actor.navGridAgent != null && actor.navMeshAgent != null)
			{
				if (isFightingActor)
				{
					actor.navMeshAgent.enabled = true;
					actor.navGridAgent.Warp( position );
				}
				else
				{
					actor.navMeshAgent.enabled = false;
				}
			}
		}
	}

	public void ChangeAggressive( Actor changeActor, Actor currentActor )
	{
		// Each living enemy moves its aggro for the outgoing actor to the incoming one with the
		// same value, so targeting carries over the swap.
		List< Actor > enemyList = ActorManager.Instance.GetEnemyActorList( currentActor.AllyType );
		if( null == enemyList )
			return;

		for( int i = 0; i < enemyList.Count; ++i )
		{
			Actor actor = enemyList[i];

			if( null == actor )
				continue;

			if( actor.PlayData.isDie() )
				continue;

			float fAggroValue = actor.PlayData.CharAggressive.GetAggroValue( currentActor.CharUnique );
			actor.PlayData.CharAggressive.ClearUnique( currentActor.CharUnique );
			actor.PlayData.CharAggressive.Set( changeActor.CharUnique, fAggroValue );
		}
	}

	public void ChangeCharInfo( Actor changeActor, Actor currentActor )
	{
		if( null == changeActor || null == currentActor  )
			return;

		// The outgoing actor stops fighting, which lets _waitRecovery heal it; the incoming actor
		// starts fighting.
		ChangeAggressive( changeActor, currentActor );
		currentActor.PlayData.IsFighting = false;
		currentActor.PlayData.SetActiveDirectionGrid( false );

		currentActor.PlayData.NextHpLimit_Tag( );

		changeActor.PlayData.IsFighting = true;
	}

	public void TagMyHero( long CurCharacterUnique, bool isCombination )
	{
		// A normal tag gives the incoming actor 1 second of invulnerability. The HUD and selection
		// update only for a main tag, where the incoming actor is the player's and the focus is on
		// the outgoing one.
		Actor actor = ActorManager.Instance.GetActor( CurCharacterUnique );
		if( null == actor )
			return;

		Actor changeActor = GetChangeActor( actor );
		if( null == changeActor )
			return;

		if( false == isCombination)
			changeActor.PlayData.SetUnbeatable( 1f );

		bool bMainTag			= false;
		if( COMMON_Type.IsMyChar( User.Instance.UserID, changeActor.UserID, User.Instance.eRoomType, changeActor.PlayData.BattleSlot ) && User.Instance.FocusUnique == actor.CharUnique )
			bMainTag = true;

		// Auto camera movement is disabled for the move and restored after it, only for a main
		// tag.
		if( null != CameraBattle.Instance && bMainTag )
			CameraBattle.Instance.SetAutoCameraMoveUse( false );

		ChangeTagPosition( changeActor, actor, isCombination );
		ChangeCharInfo( changeActor, actor );

		// The outgoing actor loses its problem state, buffs, debuffs and buff icons before
		// passives are applied to the incoming one.
		actor.InitProblemState();
		actor.PlayData.DisableAll_BnD();
		actor.PlayData.DisableAll_PassiveBnD();
		actor.PlayData.InitAllBuffIcon();

		NrTSingleton< PassiveManager >.Instance.PassiveTagApply( changeActor );

		if( bMainTag )
		{
			ChangeUIMyCharInfo(  actor, changeActor);
			GroupCenter.Instance.SelectOneCharacter( changeActor.CharUnique );
		}

		if( null != CameraBattle.Instance && bMainTag )
			CameraBattle.Instance.SetAutoCameraMoveUse( true );

		// Every swap ends by restarting the cooldown through InitTagCoolTime.
		InitTagCoolTime();
	}

	public Actor GetChangeActor( Actor currentActor )
	{
		// Returns the partner only if it exists and is alive, so TagMyHero never swaps in a dead
		// character.
		Actor changeActor = ActorManager.Instance.GetChangeActor( currentActor );

		if( null != changeActor && false == changeActor.PlayData.isDie() )
			return changeActor;

		return null;
	}
	#endregion

	#region - 합주 -
	public void EnterCombinationSkill()
	{
		// TagMyHero gets the current main unique, and with a main tag ChangeUIMyCharInfo replaces
		// it, so _DoCombinationSkill casts from the incoming character.
		TagMyHero( _i64CharUnique_main, true );
		_DoCombinationSkill();
	}

	public void StartCombinationScene()
	{
		// Hides names, map light and the main camera for the skill's scene. Stopping the cleanup
		// timer leaves the Invoke below as the exit path.
		if( null != _uiNames )
			_uiNames.Close();

		if( UIBattle.Instance != null )
			UIBattle.Instance.SetBattleMapLight( false );

		if( null != _goMainCam )
			_goMainCam.SetActive( false );

		UIFormManager.Instance.CloseUIForm<UINames>( "NAMES" );

		_cCleanUpTime.Stop();

		// Uses the main unique. AlwaysAnimate keeps the animator running while the main camera is
		// off, and ExitCombinationSkill sets it back.
		Actor subSlotActor = ActorManager.Instance.GetActor( _i64CharUnique_main );
		if( null != subSlotActor )
			subSlotActor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		Invoke( "ExitCombinationSkill", _fSceneCamLifeTime );
	}

	void CombinationSkillShake()
	{
		CameraBattle.Instance.GetCameraShake.Shaking( CameraShake.eShakingPower.TAG, false );
	}

	void CastCombinationSkill()
	{
		Actor mainTagActor = ActorManager.Instance.GetActor( _i64CharUnique_main );
		if( null == mainTagActor )
			return;

		string strFXKey = string.Empty;

		// Chooses the cast effect by the main's weapon; any other weapon leaves the key empty.
		switch( mainTagActor.PlayData.CharInfo.eWeaponType )
		{
		case eWEAPON_TYPE.WEAPON_AXE:	strFXKey = "FX_CAST_TAG_AXE"; break;
		case eWEAPON_TYPE.WEAPON_SWORD : strFXKey = "FX_CAST_TAG_SWORD"; break;
		case eWEAPON_TYPE.WEAPON_SPEAR: strFXKey= "FX_CAST_TAG_SPEAR"; break;
		case eWEAPON_TYPE.WEAPON_BOW : strFXKey = "FX_CAST_TAG_STAFF"; break;
		case eWEAPON_TYPE.WEAPON_STAFF : strFXKey = "FX_CAST_TAG_ARROW";break;
		}
		// Reuses a pooled effect moved to the actor if one is available; otherwise creates a new
		// one at the actor's position.
		SFXEffect fx = EffectManager.Instance.GetEffectPool(strFXKey,0);
		if( fx != null)
		{
			fx.baseData.Position = mainTagActor.Position;
			EffectUtility.OnCallbak( fx );
		}
		else
		{
			SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( this.UIObject, new Vector3( mainTagActor.Position.x, mainTagActor.Position.y, mainTagActor.Position.z ), strFXKey );
			EffectManager.Instance.CreateEffect( baseData, EffectUtility.OnCallbak ); 
		}
	}

	void _DoCombinationSkill()
	{
		// The battle timer stays stopped until ExitCombinationSkill. Every early return below
		// calls it, so the timer is always resumed.
		if( null != Battle.Instance )
			Battle.Instance.StopTimer = true;

		Actor mainTagActor = ActorManager.Instance.GetActor( _i64CharUnique_main );
		if( null == mainTagActor )
		{
			ExitCombinationSkill();
			return;
		}

		List< Actor > enemyList = ActorManager.Instance.GetEnemyActorList( mainTagActor.AllyType );
		if( null != enemyList )
		{
			// Faces the nearest living, loaded enemy whose zone is not past the current one. The
			// default point is one unit ahead, so with no such enemy the facing stays the same.
			float closeEnemyDist = float.MaxValue;
			Vector3 closeEnemyPos;
			closeEnemyPos = mainTagActor.Position + mainTagActor.transform.forward;

			for( int i = 0; i < enemyList.Count; ++i )
			{
				Actor actor = enemyList[i];

				if( null == actor )
					continue;

				if( false == actor.FinishLoad )
					continue;

				if( actor.PlayData.isDie() )
					continue;

				if( null != Battle.Instance && actor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex() )
					continue;

				float dist = Vector3.Distance( mainTagActor.Position, actor.Position );

				if( closeEnemyDist > dist )
				{
					closeEnemyDist = dist;
					closeEnemyPos = actor.Position;
				}
			}

			Vector3 rot = closeEnemyPos;
			// The target's height is flattened to the actor's, so LookAt turns only around the
			// vertical axis.
			rot.y = mainTagActor.Position.y;
			mainTagActor.transform.LookAt( rot, Vector3.up );
		}

		short combinationSkillIndex = mainTagActor.SkillMgr.GetCombinationSkill();
		if( combinationSkillIndex < 0 )
		{
			ExitCombinationSkill();
			return;
		}

		Skill skill			= mainTagActor.SkillMgr.GetSkillByIndex( combinationSkillIndex );
		if ( null == skill )
		{	
			ExitCombinationSkill();
			return;
		}
		string szKey = skill.Skill_Code.HitPointContinueEffect;
		// The scene lasts for the hit effect's lifetime, and cleanup waits 3 seconds longer; for
		// example, a 4-second effect gives a 7-second cleanup.
		_fSceneCamLifeTime = NrTSingleton<TableEffect_Unit>.Instance.Get( szKey ).fLifeTime;

		Vector3 tPos = mainTagActor.Position;
		// Ally skills target the actor's own position; others target a point ahead at the skill's
		// range.
		if( false == skill.IsSkillType_UseAlly() )
			tPos = mainTagActor.Position + mainTagActor.transform.forward * skill.Skill_Detail.fRange;

		_cCleanUpTime.Set( _fSceneCamLifeTime + 3f );
		_cCleanUpTime.Play();

		mainTagActor.MonoSpuSingle.ChangeState( mainTagActor.MonoSpuSingle.spuSkill, combinationSkillIndex, tPos.x, tPos.y, tPos.z);

		ActorManager.Instance.ActorAniStop( true );
	}

	public bool IsUseingCombinationSkill()
	{
		// An inactive camera means the combination scene is running; with no captured camera, this
		// returns false.
		if( null != _goMainCam )
			return !_goMainCam.activeInHierarchy;

		return false;
	}

	public void ExitCombinationSkill()
	{
		if( UIBattle.Instance != null )
			UIBattle.Instance.SetBattleMapLight( true );

		UIFormManager.Instance.OpenUIForm<UINames>( "NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		if( null != _goMainCam )
			_goMainCam.SetActive( true );

		Actor mainTagActor = ActorManager.Instance.GetActor( _i64CharUnique_main );

		if( null != mainTagActor )
			mainTagActor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;

		// A finished battle adds the result camera action; otherwise a boss-appear event adds its
		// camera action, re-enabling input only if adding the component fails.
		if( UIBattle.Instance.FinishResult )
		{
			ActionCameraController zaction = Camera.main.gameObject.AddComponent<ActionCameraController>();
			zaction.BattleResult = UIBattle.Instance.FinishResult;
		}
		else if( User.Instance.EventScene == eBattleRoomEventScene.APPEAR )
		{
			NormalBoss_AppearAction action = Camera.main.gameObject.AddComponent<NormalBoss_AppearAction>();
			if( null == action )
			{
				InputTouch.Instance.SetEnable( true );
				UIFormManager.Instance.EnableUITouch( true );
			}
		}

		ActorManager.Instance.ActorAniStop( false );

		_fSceneCamLifeTime = 0;

		//합주종료시 서포터가 죽어있을 경우 TAG COOLTIME 설정으로 체크함
		if( IsDieSubActor() )
			InitTagCoolTime();

		if( null != Battle.Instance )
			Battle.Instance.StopTimer = false;

		// The cast effect plays after exit, and the camera shake comes through a zero-delay Invoke
		// found by method name.
		CastCombinationSkill();
		Invoke( "CombinationSkillShake", 0f );
	}
	#endregion

	#region - 어빌리티 스킬 인터페이스 -
	public void SetLeaderInfo()
	{
		Actor mainActor = ActorManager.Instance.GetActor( _i64CharUnique_main );
		Actor subActor	= ActorManager.Instance.GetActor( _i64CharUnique_sub );

		if( null == mainActor || null == subActor )
			return;

		// The main takes the sub's element. Each actor builds its combination skill from its own
		// grade and unique plus both weapon types, then the icon is refreshed.
		mainActor.PlayData.ElementType = subActor.PlayData.ElementType;

		mainActor.SkillMgr.CreateCombinationSkill( mainActor.CharUnique, mainActor.PlayData.CharInfo.iGrade, subActor.PlayData.CharInfo.eWeaponType, mainActor.PlayData.CharInfo.eWeaponType );
		subActor.SkillMgr.CreateCombinationSkill( subActor.CharUnique, subActor.PlayData.CharInfo.iGrade, mainActor.PlayData.CharInfo.eWeaponType, subActor.PlayData.CharInfo.eWeaponType );
		
		SetCombinationIcon();
	}

	public void SetCombinationIcon()
	{
		// The icon shows the sub's combination skill; nothing changes when the sub or its skill is
		// missing.
		Actor subActor = ActorManager.Instance.GetActor( _i64CharUnique_sub );
		if( null != subActor )
		{
			short combinationSkillIndex		= subActor.SkillMgr.GetCombinationSkill();
			Skill combinationSkill			= subActor.SkillMgr.GetSkillByIndex( combinationSkillIndex );
			
			if( null != combinationSkill )
				ActorManager.Instance.GetUIBattle_Main.SetCombinationSkillIcon( combinationSkill.Skill_Info.strSkillIconName );
		}
	}

	public bool IsDieMyActors()
	{
		// True only when both are dead, and a missing actor counts as dead.
		if( _IsDieActor( _i64CharUnique_main ) && _IsDieActor( _i64CharUnique_sub ) )
			return true;

		return false;
	}

	public bool IsDieSubActor()
	{
		return _IsDieActor( _i64CharUnique_sub );
	}

	bool _IsDieActor( long charUnique )
	{
		// A unique with no actor, including 0 before any Set, counts as dead, which blocks tagging
		// and cooldowns.
		Actor tActor = ActorManager.Instance.GetActor( charUnique );
		if( null == tActor )
			return true;

		return tActor.PlayData.isDie();
	}

	public void SetAllyDirection()
	{
		Actor mainActor = ActorManager.Instance.GetActor( _i64CharUnique_main );
		Actor subActor = ActorManager.Instance.GetActor( _i64CharUnique_sub );
		// For every ally owned by this user other than the main and sub, both actors get a
		// direction grid toward it with the value 0.8.
		List<Actor> allyActor = ActorManager.Instance.GetActorList( User.Instance.MyAllyType );

		if( null == allyActor) return;

		for( int i = 0; i < allyActor.Count; ++i )
		{
			Actor actor = allyActor[i];

			if( null == actor )
				continue;

			if( actor.CharUnique == _i64CharUnique_main )
				continue;

			if( actor.CharUnique == _i64CharUnique_sub )
				continue;

			if( actor.UserID == User.Instance.UserID )
			{
				if( null != mainActor )
					mainActor.PlayData.CreateDirectionGrid_Ally( actor.CharUnique, 0.8f );

				if( null != subActor )
					subActor.PlayData.CreateDirectionGrid_Ally( actor.CharUnique, 0.8f );
			}
		}
	}

	public bool IsTeamMember( long unique, bool leader )
	{
		// Checks only the slot map's values; the leader argument does not change the result.
		return _dicBattleSlotInfo.ContainsValue( unique );
	}
	#endregion
}
