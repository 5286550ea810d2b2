/*
 * Drives the lobby's hero hire detail form. For one hero unlock entry it shows the element and
 * weapon icons, name, history text, base stats, skill icons with grade locks, unlock conditions
 * with progress, and a 3D model loaded from an asset bundle. SetHeroUnlockUnique stores the base
 * unlock entry and forces SetHeroInfo, which fills each section and starts Load3DModel; the six
 * grade tabs redisplay the entries after the base one, and only the base entry can be hired.
 * Load3DModel records the displayed unique and character kind and requests the bundle, whose
 * completion callback instantiates, poses and scales the model. Open resets the displayed state so
 * the following SetHeroInfo is not skipped, and Close destroys the model and the hire button
 * effect.
 */
using System;
using MelreLix;
using static MelreLix.TimesUtility;
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UIHeroManagement_HeroEmployInfo_Renew : UIForm
{
    /// <summary>
    /// Number of condition label rows. SetNeedItemInfo writes the item requirement into the first
    /// free row, so when both rows hold conditions the item line is neither shown nor checked.
    /// </summary>
    private const int MAX_CONDITION = 2;

    #region UIController property
    private Transform m_tfHeroDetail;

    /// <summary>
    /// One tab per grade; tab i shows the unlock entry whose unique is the base entry's plus i.
    /// </summary>
    private UIButton[] m_btHeroGrade = new UIButton[6];
    private UISprite[] m_spHeroGrade = new UISprite[6];

    private UISprite m_spWeaponType;
    private UISprite m_spElementType;
    private UILabel m_lbHeroName;

    private Transform m_tfBtnTap;

    private Transform m_tfCondition;
    private UILabel m_lbConditionTitle;
    private UILabel[] m_lbCondition = new UILabel[MAX_CONDITION];
    private UILabel[] m_lbConditionValue = new UILabel[MAX_CONDITION];


    private Transform m_tfSkillInfo;
    /// <summary>
    /// Seven slots are allocated but BindUIControls binds only slots 0 to 4; slots 5 and 6 stay
    /// null, and SetHeroSkillInfo skips them.
    /// </summary>
    private UIButton[] m_btSkill = new UIButton[7];

    private UISprite[] m_spSkill = new UISprite[7];
    private Transform[] m_tfSkillLock = new Transform[7];
    private UISprite[] m_spSkillLock = new UISprite[7];



    private UIButton m_btSkillToolTip;
    private UILabel m_lbSkillToolTip;
    private UILabel m_lbSkillToolTipExplain;

    private Transform m_tfButton_Set;
    private UIButton m_btHire;
    private UIButton m_btCannotHire;

    private UISprite m_spUnlockHero;

    private UILabel m_lbAttack;
    private UILabel m_lbAttack_Value;

    private UILabel m_lbHP;
    private UILabel m_lbHP_Value;

    private UILabel m_lbPDeffense;
    private UILabel m_lbPDeffense_Value;

    private UILabel m_lbMDeffense;
    private UILabel m_lbMDeffense_Value;

    private UILabel m_lbHeroInfo;
    #endregion

    /// <summary>
    /// Base unlock entry set by SetHeroUnlockUnique. The grade tabs, hire request, hire
    /// eligibility, animation and head look-at all read it, so it must be set before any tab is
    /// clicked.
    /// </summary>
    private NrTableHero_Unlock_Info m_HeroUnlockInfo = null;
    /// <summary>
    /// Model for the displayed hero; replaced in _CompleteDownloadCallback and destroyed in Open
    /// and Close.
    /// </summary>
    private GameObject m_goCharacter3DModel = null;

    [SerializeField]
    private Transform _trViewportTopLeft = null;
    [SerializeField]
    private Transform _trViewportBottomRight = null;

    /// <summary>
    /// Pose chosen for the next finished download: Victory1 when true, Stay1 otherwise.
    /// </summary>
    private bool _isVictoryMotion = false;
    private Char_Define.eCharAnimationType _charAnimationType = global::Char_Define.eCharAnimationType.Stay1;
    /// <summary>
    /// Timer set to the current animation length plus 1.25 seconds in _setCharacterAnimation.
    /// </summary>
    private CDelayTime _tAniTime = new CDelayTime();

    private EventDelegate.Callback[] m_EventDelegate = new EventDelegate.Callback[6];

    /// <summary>
    /// Picks the camera position in SetShowHideHeroDetail; SetEmploy switches it back to true
    /// before hiding the form.
    /// </summary>
    private bool m_bShowHeroDetail = true;

    /// <summary>
    /// Scratch string reused for control names during binding and for the item requirement text.
    /// </summary>
    private string m_strText = string.Empty;


    /// <summary>
    /// Model path of the last requested bundle. Load3DModel skips the download when the path
    /// matches, and Open clears it so a reopened form downloads again.
    /// </summary>
    private string _modelPath = string.Empty;

    /// <summary>
    /// Unlock unique currently displayed. SetHeroInfo returns early when asked for it again unless
    /// forced, and ShowSkillTooltip reads skills from it.
    /// </summary>
    private short m_i16CurConditionUnique = 0;
    private int m_i32CharKind = 0;


    SFXEffect m_EffectReciveButton = null;

    /// <summary>
    /// Displayed grade number (tab index plus one), passed to the skill tooltip text.
    /// </summary>
    byte _byteHeroGrade = 0;

	public bool ShowHeroDetail
	{
		get
		{
			return m_bShowHeroDetail;
		}
	}

	/// <summary>
	/// Looks up each control under DLG_HeroDetail by name. Tab, condition and skill names are built
	/// from a one-based index, so index 0 binds Button_Tab01.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl< Transform >( ref m_tfHeroDetail, "DLG_HeroDetail" );

		BindControl< UISprite >( m_tfHeroDetail, ref m_spElementType, "Sprite_Elemental" );
		BindControl< UISprite >( m_tfHeroDetail, ref m_spWeaponType, "Sprite_Weapon" );
		BindControl< UILabel >( m_tfHeroDetail, ref m_lbHeroName, "Label_HeroName" );

		BindControl< Transform >( m_tfHeroDetail, ref m_tfBtnTap, "Btn_Tabs" );

		for( int i= 0; i < 6; ++i )
		{
			BindControl< UIButton >( m_tfBtnTap, ref m_btHeroGrade[i], StringBuilder.StringFormat("Button_Tab0{0}", i+1));
			BindControl< UISprite >( m_btHeroGrade[i].transform, ref m_spHeroGrade[i], "Background_Active" );
		}

		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbConditionTitle, "Label_HireConditions_Title" );

		BindControl< Transform >( m_tfHeroDetail, ref m_tfCondition, "HireConditions_Info" );

		for( int i= 0; i < 2; ++i )
		{
			BindControl< UILabel  >( m_tfCondition, ref m_lbCondition[i], StringBuilder.StringFormat("Label_HireConditions0{0}", i + 1));
			BindControl< UILabel  >( m_tfCondition, ref m_lbConditionValue[i], StringBuilder.StringFormat("Value_HireConditions0{0}", i + 1));
		}

		BindControl< Transform >( m_tfHeroDetail, ref m_tfSkillInfo, "Skill_Info" );

		// Three active slots followed by two passive slots; each lock transform is nested under
		// its skill sprite, and the Need_Grade sprite sits under the lock.
		for( int i = 0; i <= 4; ++i)
		{
			m_strText = StringBuilder.StringFormat("Sprite_Skill0{0}", i+1);
			BindControl< UISprite >( m_tfSkillInfo, ref m_spSkill[i], m_strText );

			m_strText = StringBuilder.StringFormat("Btn_Skill0{0}", i+1);
			BindControl< UIButton >( m_spSkill[i].transform, ref m_btSkill[i], m_strText );

			m_strText = StringBuilder.StringFormat("Sprite_Lock0{0}", i+1);
			BindControl< Transform >( m_spSkill[i].transform, ref m_tfSkillLock[i], m_strText );
			BindControl<UISprite>( m_tfSkillLock[i], ref m_spSkillLock[i], "Need_Grade" );
		}

		BindControl< UIButton >( m_tfSkillInfo, ref m_btSkillToolTip, "Sprite_Tooltip" );
		BindControl< UILabel  >( m_tfSkillInfo, ref m_lbSkillToolTip, "Label_Skill_Title" );
		BindControl< UILabel  >( m_tfSkillInfo, ref m_lbSkillToolTipExplain, "Label_ToolTip" );

		BindControl<Transform>( m_tfHeroDetail, ref m_tfButton_Set, "Button_Set" );
		BindControl<UIButton>( m_tfButton_Set, ref m_btHire, "Btn_Hire" );
		BindControl<UIButton>( m_tfButton_Set, ref m_btCannotHire, "Btn_CannotHire" );

		BindControl< UISprite >( m_tfHeroDetail, ref m_spUnlockHero, "Sprite_UnlockResult" );

		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbHeroInfo, "Label_Hero_HistoryText" );

		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbAttack, "Label_Stat_Attack" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbAttack_Value, "Label_Stat_Attack_num" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbHP, "Label_Stat_HP" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbHP_Value, "Label_Stat_HP_num" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbPDeffense, "Label_Stat_Pdefense" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbPDeffense_Value, "Label_Stat_Pdefense_num" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbMDeffense, "Label_Stat_Mdefense" );
		BindControl< UILabel  >( m_tfHeroDetail, ref m_lbMDeffense_Value, "Label_Stat_Mdefense_num" );
	}

	/// <summary>
	/// The callbacks take no arguments, so each tab and skill slot gets its own handler that passes
	/// a fixed index.
	/// </summary>
	public override void BindUIEvents()
	{
		m_EventDelegate[0] = BtnClick_Grade_1;
		m_EventDelegate[1] = BtnClick_Grade_2;
		m_EventDelegate[2] = BtnClick_Grade_3;
		m_EventDelegate[3] = BtnClick_Grade_4;
		m_EventDelegate[4] = BtnClick_Grade_5;
		m_EventDelegate[5] = BtnClick_Grade_6;

		for( int i = 0; i < 6; ++i )
		{
			BindEvent( m_btHeroGrade[i], m_EventDelegate[i]);
		}

		BindEvent( m_btSkill[0], _onClickSkillActive01 );
		BindEvent( m_btSkill[1], _onClickSkillActive02 );
		BindEvent( m_btSkill[2], _onClickSkillActive03 );
		BindEvent( m_btSkill[3], _onClickSkillPassive01 );
		BindEvent( m_btSkill[4], _onClickSkillPassive02 );
		BindEvent( m_btSkillToolTip, _onClickCloseTooltip );
		BindEvent( m_btHire, Btn_Hire );
		BindEvent( m_btCannotHire, Btn_CannotHire );
	}

	public override void Init()
	{

	}

	#region Button Binding Function
	/// <summary>
	/// Shows the active background only on the chosen tab and records grade iIndex + 1, so index 0
	/// gives grade 1.
	/// </summary>
	public void SetBtnHeroGradeActive(int iIndex)
	{
		for( int i = 0; i < 6; ++i )
		{
			if( iIndex == i )
			{
				m_spHeroGrade[i].gameObject.SetActive(true);
			}
			else
			{
				m_spHeroGrade[i].gameObject.SetActive(false);
			}
		}

		_byteHeroGrade = (byte) (iIndex + 1);
	}	
	
	/// <summary>
	/// Tabs do not force the refresh: clicking the tab already displayed leaves the content
	/// unchanged, though the highlight is still set.
	/// </summary>
	public void BtnClick_Grade_1()
	{
		SetHeroInfo(m_HeroUnlockInfo.i16UnlockUnique, false);
		SetBtnHeroGradeActive(0);
	}
	public void BtnClick_Grade_2()
	{
		// Example: with a base unique of 100 the second tab shows entry 101. The sum is cast back
		// to short.
		short i16UnlockUnique = (short)( m_HeroUnlockInfo.i16UnlockUnique + 1 );
		SetHeroInfo(i16UnlockUnique, false);
		SetBtnHeroGradeActive(1);
	}
	public void BtnClick_Grade_3()
	{
		short i16UnlockUnique = (short)( m_HeroUnlockInfo.i16UnlockUnique + 2 );
		SetHeroInfo(i16UnlockUnique, false);
		SetBtnHeroGradeActive(2);
	}
	public void BtnClick_Grade_4()
	{
		short i16UnlockUnique = (short)( m_HeroUnlockInfo.i16UnlockUnique + 3 );
		SetHeroInfo(i16UnlockUnique, false);
		SetBtnHeroGradeActive(3);
	}
	public void BtnClick_Grade_5()
	{
		short i16UnlockUnique = (short)( m_HeroUnlockInfo.i16UnlockUnique + 4 );
		SetHeroInfo(i16UnlockUnique, false);
		SetBtnHeroGradeActive(4);
	}
	public void BtnClick_Grade_6()
	{
		short i16UnlockUnique = (short)( m_HeroUnlockInfo.i16UnlockUnique + 5 );
		SetHeroInfo(i16UnlockUnique, false);
		SetBtnHeroGradeActive(5);
	}

	public void Btn_CannotHire()
	{
	}
	/// <summary>
	/// Always requests the base entry, never a grade tab's entry; SetHeroInfo shows this button
	/// only while the base entry is displayed.
	/// </summary>
	public void Btn_Hire()
	{
		User.Instance.Send_GS_HERO_UNLOCK_SET_REQ(m_HeroUnlockInfo.i16UnlockUnique, 0, 0);
	}

	#region Callback Skill Function
	private void _onClickSkillActive01()
	{
		ShowSkillTooltip(0);
	}

	private void _onClickSkillActive02()
	{
		ShowSkillTooltip(1);
	}

	private void _onClickSkillActive03()
	{
		ShowSkillTooltip(2);
	}

	private void _onClickSkillPassive01()
	{
		ShowSkillTooltip(3);
	}

	private void _onClickSkillPassive02()
	{
		ShowSkillTooltip(4);
	}

	private void _onClickCloseTooltip()
	{
		m_btSkillToolTip.gameObject.SetActive(false);
	}
	#endregion
	#endregion

	/// <summary>
	/// Indices 0 to 2 read an active battle skill and 3 to 4 a passive one from the displayed
	/// character's skill list. A missing table row or a dash skill leaves the tooltip as it was.
	/// </summary>
	private void ShowSkillTooltip(int _index)
	{
		NrTableHero_Unlock_Info hero_Unlock_Info = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(m_i16CurConditionUnique);

		if( hero_Unlock_Info == null )
		{
			return;
		}

		NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(hero_Unlock_Info.i32CharKind);

		if( charInfo == null )
		{
			return;
		}

		if( charInfo.i16SkillUnique.Length <= 0 )
		{
			return;
		}

		int			iSkillUnique			= charInfo.i16SkillUnique[_index];
		string		strTextKey_Explain		= string.Empty;
		string		strName					= string.Empty;

		if( _index == 0 || _index == 1 || _index == 2 )
		{
			NrTableBattle_Skill_Info battle_Skill_Info = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(iSkillUnique);
			if( battle_Skill_Info == null )
			{
				return;
			}

			if( battle_Skill_Info.IsDashSkill() == true )
			{
				return;
			}

			strTextKey_Explain = battle_Skill_Info.siTextKey_Explain;
			strName = battle_Skill_Info.siTextKey;
		}
		else if( _index == 3 || _index == 4 )
		{
			NrTablePassive_Info passive_Info = NrTSingleton<TablePassive_Info>.Instance.Get((short)iSkillUnique);
			if( passive_Info == null )
			{
				return;
			}

			strTextKey_Explain = passive_Info.siTextKey_Explain;
			strName = passive_Info.strTextKey;
		}

		m_btSkillToolTip.gameObject.SetActive(true);
		// The explanation is built with the selected tab's grade from _byteHeroGrade.
		m_lbSkillToolTipExplain.text = NrTSingleton<TableText>.Instance._GetSkillTooltipText(strTextKey_Explain, _index, 1, iSkillUnique, _byteHeroGrade);
		m_lbSkillToolTip.text = NrTSingleton<TableText>.Instance.GetSkillTitle(strName, 1);
	}

	#region UIControll Event Function
	/// <summary>
	/// Clears the displayed unique, character kind and model path so the next SetHeroInfo is never
	/// skipped and the model downloads again. Also hides the tooltip and the unlocked mark and
	/// selects the first tab, which sets grade 1.
	/// </summary>
	public override void Open()
	{
		base.Open();

		if( m_goCharacter3DModel != null )
		{
			UnityEngine.Object.Destroy(m_goCharacter3DModel);
		}
		m_goCharacter3DModel = null;

		m_i16CurConditionUnique = 0;
		m_i32CharKind = 0;

		_modelPath = string.Empty;

		_onClickCloseTooltip();
		m_spUnlockHero.gameObject.SetActive(false);
		SetBtnHeroGradeActive(0);
	}

	/// <summary>
	/// Destroys the model and removes the hire button effect; the displayed state is left for Open
	/// to reset.
	/// </summary>
	public override void Close()
	{
		base.Close();

		if( m_goCharacter3DModel != null )
		{
			UnityEngine.Object.Destroy(m_goCharacter3DModel);
		}

		RemoveEffectReciveButton();
	}
	#endregion

	/// <summary>
	/// Sets the base entry for the grade tabs and forces a full refresh, even when the same entry
	/// is already displayed. An unknown unique changes nothing.
	/// </summary>
	public void SetHeroUnlockUnique(int i32UnlockUnique, bool _IsVictoryMotion)
	{
		NrTableHero_Unlock_Info hero_Unlock_Info = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo((short)i32UnlockUnique);

		if( hero_Unlock_Info == null )
		{
			return;
		}

		m_HeroUnlockInfo = hero_Unlock_Info;
		SetHeroInfo(hero_Unlock_Info.i16UnlockUnique, _IsVictoryMotion, true);
	}

	/// <summary>
	/// Fills icons, name and history text, loads the model, evaluates the unlock conditions, picks
	/// the hire or cannot-hire button, then shows stats, skills and the unlocked mark. Without
	/// bForceSetting, a repeat of the displayed unique returns at once.
	/// </summary>
	public void SetHeroInfo(short i16UnlockUnique, bool _IsVictoryMotion, bool bForceSetting = false)
	{
		if( !bForceSetting )
		{
			if( i16UnlockUnique == m_i16CurConditionUnique )
			{
				return;
			}
		}

		NrTableHero_Unlock_Info		hero_Unlock_Info	= NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(i16UnlockUnique);

		if( hero_Unlock_Info == null )
		{
			return;
		}

		NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(hero_Unlock_Info.i32CharKind);

		if( charInfo == null )
		{
			return;
		}

		m_spElementType.spriteName		= ItemManager.GetElementIconName( charInfo.ElementType );

		m_spWeaponType.spriteName	= NrTSingleton<ItemManager>.Instance.GetWeaponTypeByIconName( charInfo.eWeaponType );

		m_lbHeroName.text			= charInfo.strName;
		m_lbHeroInfo.text			= NrTSingleton<TableText>.Instance.GetTextByCharInfo( charInfo.szKeyName );

		Load3DModel( hero_Unlock_Info, _IsVictoryMotion );

		bool bUnlockRequirement = false;

		clHeroInfo LeaderHeroInfo = User.Instance.GetLeaderHeroInfo();
		short leaderLevel = 0;

		bUnlockRequirement = SetConditionInfo( LeaderHeroInfo, leaderLevel, hero_Unlock_Info, charInfo);

		// An entry that is already unlocked, or whose hero is already owned, cannot be hired
		// again.
		if( User.Instance.IsHeroUnlockComplete(hero_Unlock_Info.i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(hero_Unlock_Info.i16UnlockUnique) )
		{
			bUnlockRequirement = false;
		}

		// Only the base entry can be hired; a higher grade tab always shows the cannot-hire
		// button.
		if( m_HeroUnlockInfo.i16UnlockUnique != i16UnlockUnique )
		{
			bUnlockRequirement = false;
		}

		// The previous effect is removed before a new one may be created, and creation happens
		// only while m_EffectReciveButton is null.
		RemoveEffectReciveButton();
		if( bUnlockRequirement )
		{
			m_btHire.gameObject.SetActive(true);
			m_btCannotHire.gameObject.SetActive(false);
		
			if( m_EffectReciveButton == null )
			{
				m_EffectReciveButton = EffectManager.Instance.CreateEffect(m_btHire.gameObject, "FX_UI_RECIVEBUTTON_WIDE", _callbackEffectCreate );
			}
		}
		else
		{
			m_btHire.gameObject.SetActive(false);
			m_btCannotHire.gameObject.SetActive(true);
		}

		SetHeroDetailInfo(charInfo);
		SetHeroSkillInfo(charInfo);

		// The unlocked mark reflects the displayed grade entry, independently of which button is
		// shown.
		if( User.Instance.IsHeroUnlockComplete(i16UnlockUnique) || User.Instance.IsHeroUnlockHaveHero(i16UnlockUnique) )
		{
			m_spUnlockHero.gameObject.SetActive(true);
		}
		else
		{
			m_spUnlockHero.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// If the effect's parent is gone, the effect is dropped from the manager. Otherwise it is
	/// parented to the hire button, shrunk to 0.95 by 0.9, centred, moved to the UI layer and given
	/// render queue 4010, past Unity's overlay queue of 4000.
	/// </summary>
	void _callbackEffectCreate( SFXEffect sfxEffect)
	{
		if( sfxEffect.baseData.ParentGameObject == null || sfxEffect.baseData.ParentGameObject.transform == null)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
			return;
		}

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;

		sfxEffect.transform.localScale = new Vector3 (0.95f,0.9f,1.0f);
		sfxEffect.transform.localPosition = Vector3.zero;

		ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.VIEW_UI);
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4010);

		if( m_EffectReciveButton != null )
		{
			m_EffectReciveButton.gameObject.SetActive(true);
		}
	}

	public void RemoveEffectReciveButton()
	{
		if( m_EffectReciveButton != null )
		{
			m_EffectReciveButton = EffectManager.Instance.RemoveEffect(m_EffectReciveButton.ID);
		}
	}

	/// <summary>
	/// Records the displayed unique and character kind before the model check, so the SetHeroInfo
	/// skip also works when no new download starts.
	/// </summary>
	void Load3DModel(NrTableHero_Unlock_Info _HeroUnlockInfo, bool _IsVictoryMotion)
	{
		if( _HeroUnlockInfo == null )
		{
			return;
		}

		m_i16CurConditionUnique			= _HeroUnlockInfo.i16UnlockUnique;
		m_i32CharKind					= _HeroUnlockInfo.i32CharKind;

		NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get( m_i32CharKind );

		if( charInfo == null )
		{
			Debug.LogError("character info is null!!");
			return;
		}

		string			strCharModelPath		= charInfo.szModelpath;

		// Grades that share a model path keep the current model and pose; _isVictoryMotion is not
		// updated in that case either.
		if( _modelPath.Equals(strCharModelPath) )
		{
			return ;
		}

		_modelPath					= strCharModelPath;
		_isVictoryMotion			= _IsVictoryMotion;

		// The bundle name is the model path, then _mobile, then the platform suffix from
		// TsPlatform, then .assetbundle.
		string strBundleName		
			= string.Format(
			"{0}_mobile{1}.assetbundle",
			strCharModelPath,
			TsPlatform.GetPlatformfixByLeader() );

		TsBundle.WWWItem wItem
			= TsBundle.Holder.TryGetOrCreateBundle(
			strBundleName,
			TsBundle.Option.defaultStackName);

		// Completion goes to _CompleteDownloadCallback with no user data, and the request is
		// queued in the high download group.
		wItem.SetCallback(
			_CompleteDownloadCallback,
			null);
		wItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);

		TsImmortal.bundleService.RequestDownloadCoroutine(
			wItem,
			TsBundle.DownGroup.High,
			true);
	}

	/// <summary>
	/// Does nothing when the bundle cannot be accessed, so any current model stays.
	/// </summary>
	private void _CompleteDownloadCallback(
		TsBundle.IDownloadedItem wItem,
		object obj)
	{
		if (wItem.canAccessAssetBundle)
		{
			if (m_goCharacter3DModel != null)
			{
				UnityEngine.Object.Destroy(m_goCharacter3DModel);
			}
			
			// If the form was hidden meanwhile, the old model is destroyed but no new one is made.
			// _modelPath already holds the new path, so asking for the same path again is skipped
			// until Open clears it.
			if (UIObject.activeSelf == false)
			{
				return;
			}
			
			m_goCharacter3DModel
				= UnityEngine.Object.Instantiate(
				wItem.mainAsset) as GameObject;
			
			if (m_goCharacter3DModel != null)
			{
				if (_isVictoryMotion)
				{
					_setCharacterAnimation(Char_Define.eCharAnimationType.Victory1);
				}
				else
				{
					_setCharacterAnimation(Char_Define.eCharAnimationType.Stay1);
				}
				
				// The model is turned 180 degrees around Y and placed at a fixed world position.
				// Its scale is then multiplied by the character table's fScale for the displayed
				// kind.
				m_goCharacter3DModel.transform.Rotate(0f, 180f, 0f);

				m_goCharacter3DModel.transform.position
					= new Vector3(
						48.691f,
						36.37f,
						-122.6f);

				m_goCharacter3DModel.transform.localScale = m_goCharacter3DModel.transform.localScale * NrTSingleton<TableCharInfo>.Instance.Get(m_i32CharKind).fScale;
				
				// Shader settings are applied only when running in the editor; the hero management
				// shader properties apply everywhere.
				if (TsPlatform.IsEditor)
				{
					ShaderUtility.SetShaderSetting<Renderer>(m_goCharacter3DModel);
				}

				ShaderUtility.SetShaderProperty_InHeroManagement( m_goCharacter3DModel );

				FakeShadowMesh fakeShadowComponent
					= m_goCharacter3DModel.GetComponentInChildren<FakeShadowMesh>();
				
				if (fakeShadowComponent != null)
				{
					fakeShadowComponent.SetShadowHeightOffset(0.01f);
				}

				// The view size for the head look-at comes from the base entry's character kind,
				// while the scale above uses the displayed one.
				COMMON_Type.eHERO_VIEW_SIZE			viewSizeType	= NrTSingleton<TableCharInfo>.Instance.Get ( m_HeroUnlockInfo.i32CharKind ).eHeroViewSize;
				NrTSingleton<UIHeroManagement_Manager>.Instance.AddHeadLookAt ( m_goCharacter3DModel, viewSizeType, false );
			}
			else
			{
				Debug.LogError("_root3DGameObject is null");
			}
		}
	}

	public void SetHeroRevirthDownMotion()
	{
		_setCharacterAnimation(global::Char_Define.eCharAnimationType.revivedown1);
	}

	public void SetHeroVictoryMotion()
	{
		_setCharacterAnimation(Char_Define.eCharAnimationType.Victory1);
	}
	
	/// <summary>
	/// Reads the character row of the base entry, not of the displayed grade. Without a base entry
	/// or row, the model is destroyed instead of animated.
	/// </summary>
	private void _setCharacterAnimation(Char_Define.eCharAnimationType charAnimationType)
	{
		_charAnimationType = charAnimationType;
		
		NrTableCharInfo charInfo = null;
		
		if( m_HeroUnlockInfo != null)
		{
			charInfo = NrTSingleton<TableCharInfo>.Instance.Get( m_HeroUnlockInfo.i32CharKind );
		}

		if( charInfo == null)
		{
			GameObject.Destroy( m_goCharacter3DModel.gameObject );
			return;
		}
		
		if (charInfo._CharAniInfo != null)
		{
			// Stay1 falls back to BStay1 when the character has no Stay1 clip.
			if (charAnimationType == Char_Define.eCharAnimationType.Stay1 &&
			    charInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(_charAnimationType)) == false)
			{
				_charAnimationType = Char_Define.eCharAnimationType.BStay1;
			}
			
			float animationTime = charInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_charAnimationType));
			
			// Example: a 2 second clip sets the timer to 3.25 seconds.
			_tAniTime.Set(animationTime + 1.25f);
			_tAniTime.Play();
		}
		
		string aniName = ActorManager.Instance.GetCharAniType(_charAnimationType);
		
		Animator animator = m_goCharacter3DModel.GetComponent<Animator>();
		
		if (animator != null)
		{
			// Starts the state on layer 0 at normalized time 0.2, skipping the first fifth of the
			// clip.
			animator.Play(aniName, 0, 0.2f);
		}
	}
	
	/// <summary>
	/// If the detail view was toggled off, it is switched back on, the base entry is dropped when
	/// it differs from i16UnlockUnique, and the view turns a full 360 degrees over 0.5 seconds.
	/// </summary>
	public void SetEmploy(int i32BeforeCharKind, short i16UnlockUnique, byte byHeroGrade, int i32CharKind, bool heroGet)
	{
		if( m_bShowHeroDetail == false)
		{
			if( m_HeroUnlockInfo.i16UnlockUnique != i16UnlockUnique )
			{
				m_HeroUnlockInfo = null;
			}
			
			m_bShowHeroDetail = !m_bShowHeroDetail;
			NrTSingleton<ViewUIManager>.Instance.SetTweenRotation( Quaternion.Euler( new Vector3 ( 0, 360, 0 ) ), 0.5f, null );
		}
		
		Hide();

		// A positive previous character kind with grade 1 opens the rebirth cut scene; any other
		// grade goes to EndMoveHide, which does nothing. No previous kind goes to EndMoveHideHire.
		// If the base entry was dropped above, both follow-ups log an error and stop.
		if( i32BeforeCharKind > 0 )
		{
			if( byHeroGrade == 1 )
			{
				EndMoveHideRebirth();
			}
			else
			{
				EndMoveHide();
			}
		}
		else
		{
			EndMoveHideHire();
		}
	}

	public void SetOpenCloseMove(bool isOpen)
	{
	}

	/// <summary>
	/// Flips the detail flag and moves the camera: to the detail position when shown, to the
	/// detail-view position when hidden.
	/// </summary>
	public void SetShowHideHeroDetail()
	{
		m_bShowHeroDetail = !m_bShowHeroDetail;
		if( m_bShowHeroDetail == true )
		{
			NrTSingleton<UIHeroManagement_Manager>.Instance.SetCameraMove(UIHeroManagement_Manager.eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROEMPLOY_DETAIL);
		}
		else
		{
			NrTSingleton<UIHeroManagement_Manager>.Instance.SetCameraMove(UIHeroManagement_Manager.eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROEMPLOY_DETAIL_DETAILVIEW);
		}
	}

	/// <summary>
	/// Fills the condition rows in order and returns true only when each listed condition and the
	/// needed item are satisfied. Row 0 is always shown, i counts the rows written, and the title
	/// text key differs for grade 1 or lower.
	/// </summary>
	public bool SetConditionInfo(clHeroInfo _HeroInfo, short i16NeedLevel, NrTableHero_Unlock_Info _HeroUnlockInfo, NrTableCharInfo _CharInfo)
	{
		if( _CharInfo.iGrade <= 1 )
		{
			m_lbConditionTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "1495" );
		}
		else
		{
			m_lbConditionTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "819" );
		}

		int i = 0;
		bool bUnlockRequirement = true;

		m_lbCondition[i].gameObject.SetActive(true);
		m_lbConditionValue[i].gameObject.SetActive(true);

		short i16ConditionUnique = 0;
		long i64ConditionValue = 0;

		NrTableHero_Unlock_Condition Hero_Unlock_Condition = null;
		
		string strTextKey = string.Empty;
		string strValue = string.Empty;

		// Walks the five condition slots; empty slots (unique 0 or less) and uniques missing from
		// the condition table are skipped. Example with uniques 5, 0, 7, 0, 0: slot 0 fills row 0
		// and i becomes 1; slot 1 hides row 1; slot 2 fills row 1 again and i becomes 2, leaving
		// no row for the item.
		for( int t = 0; t < 5; ++t )
		{
			// Row 1 is hidden when reached before a second condition was written; a later
			// condition shows it again.
			if( t < 2 && t >= i && t > 0 )
			{
				m_lbCondition[t].gameObject.SetActive(false);
				m_lbConditionValue[t].gameObject.SetActive(false);
			}

			if( _HeroUnlockInfo.i16ConditionUnique[t] <= 0 )
			{
				continue;
			}

			i16ConditionUnique = _HeroUnlockInfo.i16ConditionUnique[t];
			i64ConditionValue = _HeroUnlockInfo.i64ConditionValue[t];

			Hero_Unlock_Condition = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetHeroUnlockConditionInfo( i16ConditionUnique );

			if( Hero_Unlock_Condition == null )
			{
				continue;
			}

			bool bConditionComplete = false;

			// A result of 0 means the condition is met. Any other result makes the entry not
			// hireable, but the row is still shown with its progress text.
			if( User.Instance.IsHeroUnlockConditionComplete(i16ConditionUnique, i64ConditionValue) == 0 )
			{
				bConditionComplete = true;
			}
			else
			{
				bUnlockRequirement = false;
			}
			
			NrTSingleton<TableHero_Unlock_Condition>.Instance.GetHeroUnlockConditionInfoText( i16ConditionUnique, i64ConditionValue, Hero_Unlock_Condition, bConditionComplete, ref strTextKey, ref strValue );
			
			m_lbCondition[i].gameObject.SetActive(true);
			m_lbConditionValue[i].gameObject.SetActive(true);
			
			m_lbCondition[i].text = strTextKey;
			m_lbConditionValue[i].text = strValue;
			
			++i;
		}

		// The item requirement goes into the next free row, i.
		if( SetNeedItemInfo( _HeroUnlockInfo, i ) == false )
		{
			bUnlockRequirement = false;
		}

		return bUnlockRequirement;
	}

	/// <summary>
	/// Returns true without checking when both rows are taken or the item is unknown; otherwise it
	/// compares the owned count with i64NeddItemNum. Example: owning 3 of 5 writes 3 in colour
	/// ff381d followed by a white /5 and returns false, while owning 5 of 5 writes it all in white
	/// and returns true.
	/// </summary>
	public bool SetNeedItemInfo(NrTableHero_Unlock_Info _HeroUnlockInfo, int i32Count)
	{
		bool bUnlockRequirement = true;

		if( i32Count >= 2 )
		{
			return bUnlockRequirement;
		}

		ITEM_INFO item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo(_HeroUnlockInfo.i32NeedItemUnique);

		if( item_Info == null )
		{
			return bUnlockRequirement;
		}

		m_lbCondition[i32Count].gameObject.SetActive(true);
		m_lbConditionValue[i32Count].gameObject.SetActive(true);

		long lHaveItemNum = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(item_Info.eItemType, _HeroUnlockInfo.i32NeedItemUnique);

		if( lHaveItemNum >= _HeroUnlockInfo.i64NeddItemNum )
		{
			bUnlockRequirement = true;
		}
		else
		{
			bUnlockRequirement = false;
		}

		m_strText = string.Empty;
		NrTSingleton<TextParser>.Instance.ReplaceParam (ref m_strText,
		                                  NrTSingleton<TableText>.Instance.GetTextByUnlockCondition ("21"),	// 같은 키를 사용하면 or 일 때와 구분할 수가 없음
		                                  "item",
		                                  item_Info.strName,
		                                  "num",
		                                  _HeroUnlockInfo.i64NeddItemNum);

		m_lbCondition[i32Count].text = StringBuilder.StringFormat("[ffffff]{0}",m_strText);

		if( bUnlockRequirement == true )
		{
			m_lbConditionValue[i32Count].text = StringBuilder.StringFormat("[ffffff]{0}/{1}", lHaveItemNum, _HeroUnlockInfo.i64NeddItemNum);
		}
		else
		{
			m_lbConditionValue[i32Count].text = StringBuilder.StringFormat("[ff381d]{0}[ffffff]/{1}", lHaveItemNum, _HeroUnlockInfo.i64NeddItemNum);
		}

		return bUnlockRequirement;
	}

	# region Display Hero
	/// <summary>
	/// Shows level 1 stats for the character's grade and rarity. GetHero_Ability fills the pooled
	/// HeroDetailInfo, which is released after the four labels are written. A missing detail row
	/// leaves the old values shown.
	/// </summary>
	public void SetHeroDetailInfo( NrTableCharInfo _CharInfo )
	{
		NrTableHero_Detail m_pkHeroDetail = NrTSingleton<TableHero_Detail>.Instance.Get( _CharInfo.siUnique, _CharInfo.iGrade );
		if(m_pkHeroDetail == null)
		{
			return;
		}
		
		HeroDetailInfo HeroDetailInfo = Core.Memory.ObjectPools.Acquire<global::HeroDetailInfo>();
		User.Instance.HerosInvetory.GetHero_Ability(	ref HeroDetailInfo.ItemAbility,
		                                                ref HeroDetailInfo.CharAbility,
		                                                1,
		                                                _CharInfo.iGrade,
		                                                m_pkHeroDetail.i32CharKind,
		                                                (byte)_CharInfo.i32HeroRarity );
		
		m_lbAttack_Value.text = HeroDetailInfo.CharAbility.GetAttackValue().ToString();
		m_lbHP_Value.text = HeroDetailInfo.CharAbility.MaxHP.ToString();
		m_lbPDeffense_Value.text = HeroDetailInfo.CharAbility.DEFENSE.ToString();
		m_lbMDeffense_Value.text = HeroDetailInfo.CharAbility.MAG_DEFENSE.ToString();
		
		Core.Memory.ObjectPools.Release(HeroDetailInfo);
	}
	
	/// <summary>
	/// Updates lock overlays and icons for slots 0 to 4. Without an unlock row, every slot counts
	/// as unlocked; otherwise a slot locked at this grade shows the star sprite for the grade that
	/// unlocks it. A skill missing from its table keeps the previous icon.
	/// </summary>
	public void SetHeroSkillInfo( NrTableCharInfo charinfo )
	{
		NrTableBattle_Skill_Info m_pkActiveSkill = null;
		NrTablePassive_Info m_pkPassive = null;
		
		NrTableBattle_Skill_Unlock m_pkSkillUnlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock( charinfo.siUnique );
		
		sbyte MAX_NEED_GRADE = 1;
		bool UnlockSkillIndex = false;
		
		for( int i = 0; i < 7; ++i)
		{
			if( i == 5 || i == 6 )
			{
				continue;
			}


			UnlockSkillIndex = true;
			
			
			if( m_pkSkillUnlock != null)
			{
				UnlockSkillIndex = m_pkSkillUnlock.IsUseSkillIndexByGrade((sbyte)charinfo.iGrade, (sbyte)i);
			}
			
			if( UnlockSkillIndex == true)
			{
				m_tfSkillLock[i].gameObject.SetActive(false);
			}
			else
			{
				m_tfSkillLock[i].gameObject.SetActive(true);
				
				MAX_NEED_GRADE = m_pkSkillUnlock.GetNeedGradeBySkillIndex((sbyte)i);
				
				m_spSkillLock[i].spriteName = NrTSingleton<ItemManager>.Instance.GetGradeStarName(MAX_NEED_GRADE);
			}
			
			if( i == 0 || i == 1 || i == 2 )
			{
				m_pkActiveSkill = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(charinfo.i16SkillUnique[i]);
				
				if( m_pkActiveSkill == null )
				{
					continue;
				}
				
				m_spSkill[i].spriteName = m_pkActiveSkill.strSkillIconName;
			}
			else if( i == 3 || i == 4 )
			{
				m_pkPassive = NrTSingleton<TablePassive_Info>.Instance.Get(charinfo.i16SkillUnique[i]);
				
				if( m_pkPassive == null )
				{
					continue;
				}
				
				m_spSkill[i].spriteName = m_pkPassive.strSkillIconName;
			}
		}
		
	}
	#endregion

	/// <summary>
	/// While the hire cut scene form is visible, the close is cancelled by clearing Closing.
	/// Otherwise it logs, then runs the manager's close callback.
	/// </summary>
	public override void CallbackClose()
	{
		UICutScene_HeroHire heroHire = UIFormManager.Instance.FindUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire");
		if( heroHire != null && heroHire.Visible == true)
		{
			Closing = false;
			return;
		}
		
		TsLog.LogError("UIHeroManagement_HeroEmployInfo_Renew - CallbackClose");
		NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
	}

	public void EndMoveHide()
	{
	}

	/// <summary>
	/// Only checks that a base entry exists and logs when it is missing.
	/// </summary>
	public void EndMoveHideHire()
	{
		if( m_HeroUnlockInfo == null )
		{
			Debug.LogError("EndMoveHideHire() m_HeroUnlockInfo == null");
			return;
		}
	}

	/// <summary>
	/// Opens the rebirth cut scene form under the 2D UI root and starts it with the base entry's
	/// unique.
	/// </summary>
	public void EndMoveHideRebirth()
	{
		if( m_HeroUnlockInfo == null )
		{
			Debug.LogError("EndMoveHideRebirth() m_HeroUnlockInfo == null");
			return;
		}
		
		UICutScene_HeroRebirth scene_HeroRebirth= UIFormManager.Instance.OpenUIForm<UICutScene_HeroRebirth>("Lobby_Direct_HeroRebirth", TsLoadRequest.LoadType.None, "UI Root (2D)");
		
		if( scene_HeroRebirth != null )
		{
			scene_HeroRebirth.StartDirectHeroRebirth(m_HeroUnlockInfo.i16UnlockUnique);
		}
	}


}
