/*
 * Drives the right-hand hero panel of the hero select menu, where the player picks a weapon type
 * and previews its skills and stats. WeaponButtonClickEvent stores the hero kind and weapon index,
 * then refills the five skill slots, the description and the stat bars from the tables. Selecting
 * a slot updates its highlight and tooltip. For an active skill, the skill-action button plays the
 * casting animation, effect and camera, and hides the surrounding UI. Update later restores all of
 * this once the timer set during playback runs out. _isCloseUIForm blocks the slide-out callback
 * from closing the menu while an action is playing.
 */
using UnityEngine;
using Teldetec.COMMON;

public class HeroSelect_Menu_Right : CMovePanel
{
    /// <summary>
    /// Slot count shared by every per-skill array. Slots 0–2 hold battle skills and slots 3–4 hold
    /// passives, as _SetSkillIcon reads them.
    /// </summary>
    private const int SKILL_MAX = 5;
    private UIButton _btnHeroSelect;
    private UIButton _btnShowSkillAction;
    private UIButton[] _btnHeroSkill = new UIButton[SKILL_MAX];
    private Transform[] _selectSkill = new Transform[SKILL_MAX];
    private UIProgressBar _prgAttack;
    private UIProgressBar _prgMagic;
    private UIProgressBar _prgPhy_Def;
    private UIProgressBar _prgMag_Def;
    private UIProgressBar _prgHP;
    private UILabel _uiHeroInfo;
    private UILabel _uiSkillTitle;
    private UILabel _uiSkillInfo;
    private UIScrollViewEx _SkilInfoSV;
    /// <summary>
    /// Character table key of the previewed hero, set by WeaponButtonClickEvent and used for skill,
    /// stat and animation lookups.
    /// </summary>
    private int _i32HeroKind;
    /// <summary>
    /// Zero-based weapon index. It becomes an eWEAPON_TYPE by adding 1, so index 0 maps to enum
    /// value 1.
    /// </summary>
    private int _i32SelectWeapon;
    /// <summary>
    /// Skill uniques actually shown per slot, which may differ from the table defaults in
    /// weapon-change mode. They are filled by _SetSkillIcon before any tooltip or action reads
    /// them.
    /// </summary>
    private short[] _i16SkillUnique = new short[SKILL_MAX];
    private byte _selectSkillIcon;
    private UILabel[] _lbSkillLevel = new UILabel[SKILL_MAX];
    /// <summary>
    /// Packed skill levels for all slots, unpacked per slot with COMMON_Type.GetSkillLevelByUnion.
    /// </summary>
    private long _i64UserSkillLevel;
    private Animator _heroAnimator;
    /// <summary>
    /// Counts down the length of the playing skill action; Update restores the normal view once it
    /// reports done.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cAniTime = new MelreLix.TimesUtility.CDelayTime();
    private UIHeroSelect_Menu.eEnterType _eEnterType;
    private eWEAPON_TYPE _eCurrentWeaponType;
    private GameObject _goSkillActionCamera;
    /// <summary>
    /// False only while a skill action is playing, so _Callback_MoveHide leaves the menu open
    /// during the preview.
    /// </summary>
    private bool _isCloseUIForm = true;

    public bool GetCloseUIForm()
    {
        return _isCloseUIForm;
    }

    public void DefaultWeaponType(eWEAPON_TYPE weaponType)
    {
        _eCurrentWeaponType = weaponType;
    }

    /// <summary>
    /// Must run before a skill action can use the camera. It caches a "dmaction1" child of the hero
    /// model as the skill-action camera rig and keeps that rig inactive until a skill plays.
    /// </summary>
    public void SetInfo(Animator ani, UIHeroSelect_Menu.eEnterType enterType)
    {
        _heroAnimator = ani;
        _eEnterType = enterType;

        Transform tr = _heroAnimator.transform.FindChild("dmaction1");
        if (tr != null && tr.childCount > 0)
        {
            Camera cameraClone = tr.GetChild(0).GetComponent<Camera>();
            // The depth check makes the scissor setup and depth assignment happen only once per
            // camera, even if SetInfo is called again for the same model.
            if (cameraClone != null && cameraClone.depth != 3f)
            {
                QualityManager.Instance.CameraScissor(cameraClone);
                cameraClone.depth = 3f;
            }
            _goSkillActionCamera = tr.gameObject;
            _goSkillActionCamera.SetActive(false);
        }
    }

    /// <summary>
    /// Binding must happen first, because the move positions below read _trMovePanel, which is
    /// assigned during binding.
    /// </summary>
    public void Initialize(UIForm form)
    {
        _BindUIControls(form);
        _BindUIEvents(form);

        // These fields come from CMovePanel. The base position is the panel's layout position
        // shifted 425 units along x, and the target is the layout position itself.
        _vBasePos = _trMovePanel.localPosition;
        _vBasePos.x += 425f;
        _vTargerPos = _trMovePanel.localPosition;
        _fMoveSpeed = 0.2f;

        _isCloseUIForm = true;
    }

    private void _BindUIControls(UIForm form)
    {
        form.BindControl<Transform>(ref _trMovePanel, "Char_Info");
        if (_trMovePanel != null)
        {
            form.BindControl<UIButton>(_trMovePanel, ref _btnHeroSelect, "Btn_Select");
            form.BindControl<UIButton>(_trMovePanel, ref _btnShowSkillAction, "Btn_SkillDirection");

            for (int i = 0; i < SKILL_MAX; ++i)
            {
                form.BindControl<UIButton>(_trMovePanel, ref _btnHeroSkill[i], MelreLix.StringBuilder.StringFormat("Btn_Hero_Skill_{0}", i));
                // The highlight and level label are found under each skill button, so this relies
                // on the button bound just above existing.
                form.BindControl<Transform>(_btnHeroSkill[i].transform, ref _selectSkill[i], "Selected_0");
                form.BindControl<UILabel>(_btnHeroSkill[i].transform, ref _lbSkillLevel[i], "Label_Skill_LV");
            }
     
            form.BindControl<UILabel>(_trMovePanel, ref _uiHeroInfo, "Label_HeroInfo");
            form.BindControl<UIScrollViewEx>(_trMovePanel, ref _SkilInfoSV, "Label_Scroll_View");
            form.BindControl<UILabel>(_trMovePanel, ref _uiSkillInfo, "Label_Desc");
            form.BindControl<UILabel>(_trMovePanel, ref _uiSkillTitle, "Label_Desc_Title");

            form.BindControl<UIProgressBar>(_trMovePanel, ref _prgAttack, "Prg_FG_0");
            form.BindControl<UIProgressBar>(_trMovePanel, ref _prgMagic, "Prg_FG_1");
            form.BindControl<UIProgressBar>(_trMovePanel, ref _prgPhy_Def, "Prg_FG_2");
            form.BindControl<UIProgressBar>(_trMovePanel, ref _prgMag_Def, "Prg_FG_3");
            form.BindControl<UIProgressBar>(_trMovePanel, ref _prgHP, "Prg_FG_4");
        }
    }

    private void _BindUIEvents(UIForm form)
    {
        form.BindEvent(_btnHeroSelect, BtnClick_HeroSelect);
        form.BindEvent(_btnShowSkillAction, BtnClick_ShowSkillAction);
        form.BindEvent(_btnHeroSkill[0], BtnClick_HeroSkill_0);
        form.BindEvent(_btnHeroSkill[1], BtnClick_HeroSkill_1);
        form.BindEvent(_btnHeroSkill[2], BtnClick_HeroSkill_2);
        form.BindEvent(_btnHeroSkill[3], BtnClick_HeroSkill_3);
        form.BindEvent(_btnHeroSkill[4], BtnClick_HeroSkill_4);
    }

    public bool CheckAniTime()
    {
        return _cAniTime.isPlay();
    }

    /// <summary>
    /// Restores the menu view when the skill-action timer completes. It re-enables the main camera,
    /// hides the action camera, blends back to the Stay1 idle and reopens the menu and title. It
    /// also resets the camera and model facing, and re-allows zoom and drag in weapon-change mode.
    /// This undoes each change made by _PlaySkillAnimation and _CameraAction.
    /// </summary>
    public void Update()
    {
        if (_cAniTime.CheckTime())
        {
            // Stopping first keeps the restore from running again on the next frame.
            _cAniTime.Stop();
            if (_goSkillActionCamera != null)
            {
                ViewUIManager.Instance.SetEnable_Camera(true);
                _goSkillActionCamera.SetActive(false);
            }
            _isCloseUIForm = true;
            Char_Define.eCharAnimationType type = Char_Define.eCharAnimationType.Stay1;
            string sAniType = ActorManager.Instance.GetCharAniType(type);
            _heroAnimator.CrossFade(sAniType, 0.1f);
            UIHeroSelect_Menu ui_HeroSelect_Menu = UIFormManager.Instance.GetUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
            if (ui_HeroSelect_Menu != null)
                ui_HeroSelect_Menu.Open();

            ViewUIManager.Instance.SetCamera(new Vector3(48.74722f, 37.425f, -129.139f), Vector3.zero);

            // Turns the model's parent back to 180° about Y, the same facing the effect branch of
            // _PlaySkillAnimation sets.
            _heroAnimator.transform.parent.rotation = Quaternion.AngleAxis(180.0f, Vector3.up);

            UIPanelTitle ui_PanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (ui_PanelTitle != null)
            {
                ui_PanelTitle.Show();
            }
            _btnHeroSelect.gameObject.SetActive(true);

            UIHeroSelect_Menu ui_HeroManagement_HeroSelect = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
            if (ui_HeroManagement_HeroSelect != null) ui_HeroManagement_HeroSelect.SetUpdate(true);

            if (_eEnterType == UIHeroSelect_Menu.eEnterType.eChangeWeapon)
            {
                UIHeroManagement_Manager.Instance.SetUseZoomState(true);
                UIHeroManagement_Manager.Instance.SetUseDragState(true);
            }
        }
    }

    //무기 타입 선택
    public void BtnClick_HeroSelect()
    {
        // On first character creation the choice leads to name entry. In any other entry type it
        // starts a leader weapon change.
        if (_eEnterType == UIHeroSelect_Menu.eEnterType.eSelectChar) // 리더 생성
        {
            UIFormManager.Instance.OpenUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
        }
        else // 리더 교체
        {
            // Example: if index 2 is selected and the leader already uses eWEAPON_TYPE value 3, a
            // notice is shown and no popup opens.
            eWEAPON_TYPE changeWeaponType = (eWEAPON_TYPE)(_i32SelectWeapon + 1);
            if (_eCurrentWeaponType == changeWeaponType)
            {
                string strText = TableText.Instance.GetTextByInterface("1862");
                UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
                return;
            }
            SetLeaderWeaponTypeChange();
        }
    }

    public void SetLeaderWeaponTypeChange()
    {
        UILeaderWeaponTypeChange ui_Change = UIFormManager.Instance.OpenUIForm<UILeaderWeaponTypeChange>("Popup_HeroChangeWeapon");
        if (ui_Change != null)
            ui_Change.SelectWeapon((eWEAPON_TYPE)(_i32SelectWeapon + 1));
    }

    /// <summary>
    /// Disables this panel's buttons and passes the delay on to the menu form.
    /// SetButtonsDelay(true) is what turns these buttons back on.
    /// </summary>
    public void SelectButtonDelay(float fDelayTime)
    {
        SetButtonsDelay(false);
        UIHeroSelect_Menu ui_HeroManagement_HeroSelect = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
        if (ui_HeroManagement_HeroSelect != null)
            ui_HeroManagement_HeroSelect.SelectButtonDelay(fDelayTime);
    }

    public void SetButtonsDelay(bool bEnabled)
    {
        _btnHeroSelect.isEnabled = bEnabled;

        for (int i = 0; i < SKILL_MAX; ++i)
        {
            _btnHeroSkill[i].isEnabled = bEnabled;
        }
    }

    /// <summary>
    /// Passive slots cannot play an action, so the action button is disabled for them. The loop
    /// then shows the highlight only on the chosen slot, calling SetActive only when the state
    /// actually changes. Last, it refreshes the tooltip for that slot.
    /// </summary>
    private void _ShowSelectSkillIcon()
    {
        bool b = true;
        if (_selectSkillIcon == (byte)Game.Ability.Passive.Index.ePassiveIndex1 || _selectSkillIcon == (byte)Game.Ability.Passive.Index.ePassiveIndex2)
            b = false;

        _btnShowSkillAction.isEnabled = b;

        bool isSelect = false;
        for (int i = 0; i < SKILL_MAX; i++)
        {
            isSelect = false;

            if (i == _selectSkillIcon)
                isSelect = true;

            if (_selectSkill[i].gameObject.activeInHierarchy != isSelect)
                _selectSkill[i].gameObject.SetActive(isSelect);
        }
        _ShowSkillTooltip(_selectSkillIcon);
    }

    //스킬 아이콘 선택
    public void BtnClick_HeroSkill_0() { _selectSkillIcon = 0; _ShowSelectSkillIcon(); }
    public void BtnClick_HeroSkill_1() { _selectSkillIcon = 1; _ShowSelectSkillIcon(); }
    public void BtnClick_HeroSkill_2() { _selectSkillIcon = 2; _ShowSelectSkillIcon(); }
    public void BtnClick_HeroSkill_3() { _selectSkillIcon = 3; _ShowSelectSkillIcon(); }
    public void BtnClick_HeroSkill_4() { _selectSkillIcon = 4; _ShowSelectSkillIcon(); }
    public void BtnClick_ShowSkillAction()
    {
        // Passive slots are ignored here as well, matching the disabled button state set in
        // _ShowSelectSkillIcon.
        if (_selectSkillIcon != (byte)Game.Ability.Passive.Index.ePassiveIndex1 && _selectSkillIcon != (byte)Game.Ability.Passive.Index.ePassiveIndex2)
            _PlaySkillAnimation(_selectSkillIcon, _i16SkillUnique[_selectSkillIcon]);
    }

    /// <summary>
    /// 스킬 액션 연출
    /// </summary>
    private void _PlaySkillAnimation(int _index, int skillUnique)
    {
        // Menu updates are paused for the length of the action; Update turns them back on.
        UIHeroSelect_Menu ui_HeroManagement_HeroSelect = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
        if (ui_HeroManagement_HeroSelect != null) ui_HeroManagement_HeroSelect.SetUpdate(false);

        Char_Define.eCharAnimationType eAnitype = TableBattle_Skill_Code.Instance.Get(skillUnique).CastingAnimation;

        string sAniType = ActorManager.Instance.GetCharAniType(eAnitype);
        // Playing on layer 0 from normalized time 0 restarts the clip even if it is already
        // playing.
        _heroAnimator.Play(sAniType, 0, 0.0f);
        float fTime = TableCharInfo.Instance.Get(_i32HeroKind)._CharAniInfo.AniTime(sAniType);
        // The timer runs 0.5 s past the clip length. For example, a 1.2 s casting clip keeps the
        // action view up for 1.7 s before Update restores the menu.
        _cAniTime.Set(fTime + 0.5f);
        _cAniTime.Play();

        _CameraAction();

        var szEffectID = TableBattle_Skill_Code.Instance.Get(skillUnique).CastingEffect;
        // The string "0" in the table means the skill has no casting effect, so no effect is
        // spawned.
        if (!szEffectID.Equals("0"))
        {
            SFXEffect.BaseData kEffectData = EffectUtility.MakeEffectBaseData(_heroAnimator.transform.position, szEffectID);
            kEffectData.Rotation = new Vector3(0, 180, 0);
            EffectManager.Instance.CreateEffect(kEffectData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

            _heroAnimator.transform.parent.rotation = Quaternion.AngleAxis(180.0f, Vector3.up);
        }

        _isCloseUIForm = false;
        //하이드 처리
        UIHeroSelect_Menu ui_HeroSelect_Menu = UIFormManager.Instance.GetUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
        if (ui_HeroSelect_Menu != null)
        {
            ui_HeroSelect_Menu.Hide();
        }

        UIPanelTitle ui_PanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
        if (ui_PanelTitle != null)
        {
            ui_PanelTitle.Hide();
        }

        _btnHeroSelect.gameObject.SetActive(false);
        if (_eEnterType == UIHeroSelect_Menu.eEnterType.eChangeWeapon)
        {
            UIHeroManagement_Manager.Instance.SetUseZoomState(false);
            UIHeroManagement_Manager.Instance.SetUseDragState(false);
        }
    }

    private void _CameraAction()
    {
        if (_goSkillActionCamera != null)
        {
            ViewUIManager.Instance.SetEnable_Camera(false);
            _goSkillActionCamera.SetActive(true);
            _goSkillActionCamera.transform.GetChild(0).localPosition = Vector3.zero;
            _goSkillActionCamera.transform.GetChild(0).localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);
        }
    }

    /// <summary>
    /// 스킬 셋팅
    /// </summary>
    private void _SetSkillIcon()
    {
        int iSkillLevel = 1;
        // Skill levels come from the user's leader, not from the previewed hero kind. If no leader
        // hero info is found, every slot shows Lv.1.
        clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(User.Instance.GetLeaderHeroID());

        if (heroInfo != null)
        {
            _i64UserSkillLevel = User.Instance.GetLeaderSkill((eLEADER_SKILL_INDEX)_i32SelectWeapon);
        }

        var kChar = TableCharInfo.Instance.Get(_i32HeroKind);
        string strIconName = string.Empty;

        
        // Each slot starts from the table's default skill unique. In weapon-change mode, when the
        // character has a skill tree group other than "none", IsChangeSkillUnique may replace it
        // through the ref argument. The tier passed is ATTACK offset by the slot index.
        for (int i = 0; i < SKILL_MAX; ++i)
        {
            short i16SkillUnique = kChar.i16SkillUnique[i];

            if (_eEnterType == UIHeroSelect_Menu.eEnterType.eChangeWeapon)
            {
                if (kChar.szSkillTreeGroup.Equals("none") == false)
                {
                    User.Instance.IsChangeSkillUnique(heroInfo.i64HeroID, _i32HeroKind, kChar.szSkillTreeGroup, (eSkillTreeTierType)((int)eSkillTreeTierType.ATTACK + i), ref i16SkillUnique);
                }
            }

            _i16SkillUnique[i] = i16SkillUnique;

            // Slots 0–2 take their icon from the battle skill table and slots 3–4 from the passive
            // table.
            if (i == 0 || i == 1 || i == 2)
            {
                strIconName = TableBattle_Skill_Info.Instance.Get(_i16SkillUnique[i]).strSkillIconName;
            }
            else
            {
                strIconName = TablePassive_Info.Instance.Get(_i16SkillUnique[i]).strSkillIconName;
            }

            // The same sprite is used for normal, hover and pressed, so a skill button looks the
            // same in every state.
            _btnHeroSkill[i].normalSprite = strIconName;
            _btnHeroSkill[i].hoverSprite = strIconName;
            _btnHeroSkill[i].pressedSprite = strIconName;

            if (heroInfo != null)
            {
                iSkillLevel = COMMON_Type.GetSkillLevelByUnion(_i64UserSkillLevel, (short)i);
            }
            // The level is prefixed with an NGUI color tag so it renders in that color.
            _lbSkillLevel[i].text = MelreLix.StringBuilder.StringFormat("[FF7C00]Lv.{0}", iSkillLevel);
        }

        // A refresh always resets the selection to slot 0, with its highlight on and the action
        // button enabled, since slot 0 is a battle skill.
        _selectSkillIcon = 0;
        _btnShowSkillAction.isEnabled = true;
        if (!_selectSkill[0].gameObject.activeSelf)
        {
            _selectSkill[0].gameObject.SetActive(true);
        }
        _ShowSkillTooltip(0);
    }

    /// <summary>
    /// Builds the tooltip title and description for one slot from the slot's skill unique, its
    /// level and the leader's grade. Level and grade are raised to at least 1, so a level of 0 is
    /// shown as Lv.1. For a dash skill or a missing table row, the method returns before setting
    /// any text, so the previous tooltip text stays.
    /// </summary>
    private void _ShowSkillTooltip(int _index)
    {
        int iSkillUnique = _i16SkillUnique[_index];

        int iSkillLevel = COMMON_Type.GetSkillLevelByUnion(_i64UserSkillLevel, (short)_index);

        if (iSkillLevel <= 0)
            iSkillLevel = 1;

        string szTextKey_Explain = string.Empty;
        string strTooltip = string.Empty;
        if (_index == (byte)Game.Ability.Passive.Index.eSkillIndex1 || _index == (byte)Game.Ability.Passive.Index.eSkillIndex2 || _index == (byte)Game.Ability.Passive.Index.eSkillIndex3)
        {
            NrTableBattle_Skill_Info battle_skillInfo = TableBattle_Skill_Info.Instance.Get(iSkillUnique);
            if (battle_skillInfo == null)
                return;

            if (battle_skillInfo.IsDashSkill()) return;

            szTextKey_Explain = battle_skillInfo.siTextKey_Explain;
            strTooltip = battle_skillInfo.siTextKey;
        }
        else if (_index == (byte)Game.Ability.Passive.Index.ePassiveIndex1 || _index == (byte)Game.Ability.Passive.Index.ePassiveIndex2)
        {
            NrTablePassive_Info passive_skillInfo = TablePassive_Info.Instance.Get((short)iSkillUnique);
            if (passive_skillInfo == null)
                return;

            szTextKey_Explain = passive_skillInfo.siTextKey_Explain;
            strTooltip = passive_skillInfo.strTextKey;

        }

        // Grade comes from the leader hero info; a grade of 0 is treated as 1.
        byte grade = User.Instance.GetLeaderHeroInfo().GetGrade();
        if (grade <= 0)
            grade = 1;

        _uiSkillInfo.text = TableText.Instance._GetSkillTooltipText(szTextKey_Explain, (int)_index, (int)iSkillLevel, iSkillUnique, grade);
        _uiSkillTitle.text = TableText.Instance.GetSkillTitle(strTooltip, iSkillLevel);
        // Scrolls the description back to the top for the new text.
        _SkilInfoSV.ResetPosition();
    }

    /// <summary>
    /// 캐릭 정보
    /// </summary>
    private void _SetHeroInfo()
    {
        string strText = string.Empty;
        NrTableCharInfo charinfo = TableCharInfo.Instance.Get(_i32HeroKind);

        if (charinfo != null)
        {
            // Each weapon type maps to its own interface text key. A weapon type not listed leaves
            // the key empty.
            switch (charinfo.eWeaponType)
            {
                case eWEAPON_TYPE.GREAT_SWORD: strText = "2050"; break;
                case eWEAPON_TYPE.WEAPON_SWORD: strText = "2051"; break;
                case eWEAPON_TYPE.SIDE_BLADE: strText = "2052"; break;
                case eWEAPON_TYPE.MAGIC: strText = "2053"; break;
                case eWEAPON_TYPE.GUN: strText = "2054"; break;
            }
            _uiHeroInfo.text = TableText.Instance.GetTextByInterface(strText);
        }
    }

    /// <summary>
    /// 스탯 정보 셋팅
    /// </summary>
    private void _SetProgressBar()
    {
        // Stat values are treated as percentages, so a table Attack of 75 fills the bar to 0.75.
        eWEAPON_TYPE eWeaponType = TableCharInfo.Instance.Get(_i32HeroKind).eWeaponType;

        NrTableHeroStatus heroStatus = TableHeroStatus.Instance.Get(eWeaponType);
        if (heroStatus != null)
        {
            _prgAttack.value = heroStatus.Attack / 100.0f;
            _prgMagic.value = heroStatus.Magic / 100.0f;
            _prgPhy_Def.value = heroStatus.Phy_Def / 100.0f;
            _prgMag_Def.value = heroStatus.Mag_Def / 100.0f;
            _prgHP.value = heroStatus.HP / 100.0f;
        }
    }

    /// <summary>
    /// 무기 셀렉트 버튼
    /// </summary>
    public void WeaponButtonClickEvent(int charKind, int selectWeapons)
    {
        // Entry point when the player picks a weapon. The order matters: _InitSkillInfo clears
        // every highlight before _SetSkillIcon re-enables slot 0. _SetSkillIcon also fills
        // _i16SkillUnique, which the tooltip it triggers reads.
        _i32HeroKind = charKind;
        _i32SelectWeapon = selectWeapons;

        _InitSkillInfo();
        _SetSkillIcon();
        _SetHeroInfo();
        _SetProgressBar();
    }

    /// <summary>
    /// 스킬 정보 초기화
    /// </summary>
    private void _InitSkillInfo()
    {
        for (int i = 0; i < SKILL_MAX; ++i)
        {
            if (_selectSkill[i].gameObject.activeSelf)
            {
                _selectSkill[i].gameObject.SetActive(false);
            }
        }
        _uiSkillInfo.text = string.Empty;
        
        // Turns the scroll view object off and back on within the same call.
        _SkilInfoSV.gameObject.SetActive(false);
        _SkilInfoSV.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs after the panel finishes sliding out. It closes the whole menu only when no skill
    /// action is in progress.
    /// </summary>
    protected override void _Callback_MoveHide()
    {
        if (_isCloseUIForm)
            UIFormManager.Instance.CloseUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
    }

}
