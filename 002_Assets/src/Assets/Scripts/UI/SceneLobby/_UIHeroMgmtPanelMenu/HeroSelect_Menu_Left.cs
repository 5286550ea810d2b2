/*
 * Runs the left-hand weapon picker of the hero select menu: each of five weapon buttons picks a
 * hero kind from the hero status table by body style, then rebuilds the preview model. Initialize
 * binds the buttons and the slide positions. SettingDefault stores the animator and part loader
 * and fires one initial click. Each click highlights its button and calls _SetAnimationInfo, which
 * swaps the model; that load chains into _FinishSwitchAnimation, then SwitchWeapon, then
 * _FinishSwitchWeapon, which plays the victory clip and arms a timer. Update then blends back to
 * the stay pose.
 */
using static MelreLix.TimesUtility;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class HeroSelect_Menu_Left : CMovePanel
{
    /// <summary>
    /// The integer values index _btnWeaponType and are passed to the click callback, and eMax sizes
    /// the array, so the order matters. For example, eBow is sent as 3.
    /// </summary>
    private enum WeaponType
    {
        eSword = 0,
        eSpear,
        eAxe,
        eBow,
        eStaff,
        eMax
    }

    /// <summary>
    /// Called from _SetAnimationInfo with the hero kind and the WeaponType index; when it is null,
    /// no one is notified.
    /// </summary>
    private UIHeroSelect_Menu.WeaponButtonClick _buttonClickEvent;

    UIButton _btnWoman = null;
    UIButton _btnMan = null;

    /// <summary>
    /// Filled by _BindUIControls, one slot per WeaponType value.
    /// </summary>
    UIButton[] _btnWeaponType = new UIButton[(int)WeaponType.eMax];

    UnityEngine.Animator _heroAnimator;
    ActorPartLoad _heroPartLoad;

    private eBodyStyle _eBodyStyle;
    private WeaponType _eSelectWeaponType;
    /// <summary>
    /// Set by DefaultWeaponType and read only by SettingDefault when the enter type is
    /// eChangeWeapon.
    /// </summary>
    private eWEAPON_TYPE _eCurrentWeaponType;
    private int _i32HeroKind;
    private UIHeroSelect_Menu.eEnterType _eEnterType;

    // 애니메이션 후 자연스러운 전환
    private CDelayTime _cAniTime = new CDelayTime();

    /// <summary>
    /// Kept so that _FinishSwitchAnimation can cast it back to UIHeroSelect_Menu.
    /// </summary>
    private UIForm _uiForm = null;

    public HeroSelect_Menu_Left() { }

    public void SetClickEvent(UIHeroSelect_Menu.WeaponButtonClick callback) { _buttonClickEvent = callback; }

    public int GetHeroKind() { return _i32HeroKind; }



    /// <summary>
    /// Every button is looked up under the "GameObj" transform. The woman and man buttons are bound
    /// here but get no events in _BindUIEvents.
    /// </summary>
    private void _BindUIControls(UIForm form)
    {
        _uiForm = form;

        form.BindControl(ref _trMovePanel, "GameObj");

        if (_trMovePanel != null)
        {
            form.BindControl(_trMovePanel, ref this._btnWoman, "Btn_Type_Woman");
            form.BindControl(_trMovePanel, ref this._btnMan, "Btn_Type_Man");

            form.BindControl(_trMovePanel, ref _btnWeaponType[(int)WeaponType.eSword], "Btn_WeaponType_Sword");
            form.BindControl(_trMovePanel, ref _btnWeaponType[(int)WeaponType.eSpear], "Btn_WeaponType_Spear");
            form.BindControl(_trMovePanel, ref _btnWeaponType[(int)WeaponType.eAxe], "Btn_WeaponType_Axe");
            form.BindControl(_trMovePanel, ref _btnWeaponType[(int)WeaponType.eBow], "Btn_WeaponType_Bow");
            form.BindControl(_trMovePanel, ref _btnWeaponType[(int)WeaponType.eStaff], "Btn_WeaponType_Staff");
        }
    }

    void _BindUIEvents(UIForm form)
    {
        form.BindEvent(_btnWeaponType[(int)WeaponType.eSword], new EventDelegate.Callback(this.BtnClick_WeaponSword));
        form.BindEvent(_btnWeaponType[(int)WeaponType.eSpear], new EventDelegate.Callback(this.BtnClick_WeaponSpear));
        form.BindEvent(_btnWeaponType[(int)WeaponType.eAxe], new EventDelegate.Callback(this.BtnClick_WeaponAxe));
        form.BindEvent(_btnWeaponType[(int)WeaponType.eBow], new EventDelegate.Callback(this.BtnClick_WeaponBow));
        form.BindEvent(_btnWeaponType[(int)WeaponType.eStaff], new EventDelegate.Callback(this.BtnClick_WeaponStaff));

    }

    /// <summary>
    /// Controls must be bound before events and before _trMovePanel.localPosition is read. The base
    /// position sits 425 units left of the current one: for example, a localPosition x of 0 gives a
    /// base x of -425 and a target x of 0.
    /// </summary>
    public void Initialize(UIForm form)
    {
        _BindUIControls(form);
        _BindUIEvents(form);

        _vBasePos = _trMovePanel.localPosition;
        _vBasePos.x -= 425f;
        _vTargerPos = _trMovePanel.localPosition;
        _fMoveSpeed = 0.2f;
    }

    /// <summary>
    /// Must come before SettingDefault for the eChangeWeapon path to restore this weapon.
    /// </summary>
    public void DefaultWeaponType(eWEAPON_TYPE weaponType) { _eCurrentWeaponType = weaponType; }

    public void SettingDefault(GameObject go3Dmodel, Animator ani, ActorPartLoad partLoad, eBodyStyle body, UIHeroSelect_Menu.eEnterType enterType)
    {
        _heroAnimator = ani;
        _heroPartLoad = partLoad;
        _eBodyStyle = body;
        _eEnterType = enterType;

        // eChangeWeapon replays the stored weapon; every other enter type resets to the sword. If
        // the stored type matches no case, no click runs and the hero kind keeps its previous
        // value.
        if (enterType == UIHeroSelect_Menu.eEnterType.eChangeWeapon)
        {
            switch (_eCurrentWeaponType)
            {
                case eWEAPON_TYPE.WEAPON_AXE:
                    BtnClick_WeaponAxe();
                    break;
                case eWEAPON_TYPE.WEAPON_BOW:
                    BtnClick_WeaponBow();
                    break;
                case eWEAPON_TYPE.WEAPON_SPEAR:
                    BtnClick_WeaponSpear();
                    break;
                case eWEAPON_TYPE.WEAPON_STAFF:
                    BtnClick_WeaponStaff();
                    break;
                case eWEAPON_TYPE.WEAPON_SWORD:
                    BtnClick_WeaponSword();
                    break;
            }
        }

        else
        {
            BtnClick_WeaponSword();
        }
    }

    /// <summary>
    /// The table row for the weapon gives both kinds. Only eHumanFemale takes the female kind; any
    /// other body style takes the male kind. This handler calls _SetAnimationInfo before
    /// _ChangeBtnSprites, while the other four call them in the reverse order.
    /// </summary>
    public void BtnClick_WeaponSword()
    {
        _eSelectWeaponType = WeaponType.eSword;

        int i32FemaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_SWORD).FemaleCharKind;
        int i32MaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_SWORD).MaleCharKind;

        _i32HeroKind = (_eBodyStyle == eBodyStyle.eHumanFemale) ? i32FemaleHeroKind : i32MaleHeroKind;

        _SetAnimationInfo();

        _ChangeBtnSprites();
    }
    public void BtnClick_WeaponSpear()
    {
        _eSelectWeaponType = WeaponType.eSpear;

        int i32FemaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_SPEAR).FemaleCharKind;
        int i32MaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_SPEAR).MaleCharKind;

        _i32HeroKind = (_eBodyStyle == eBodyStyle.eHumanFemale) ? i32FemaleHeroKind : i32MaleHeroKind;

        _ChangeBtnSprites();

        _SetAnimationInfo();
    }

    public void BtnClick_WeaponAxe()
    {
        _eSelectWeaponType = WeaponType.eAxe;

        int i32FemaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_AXE).FemaleCharKind;
        int i32MaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_AXE).MaleCharKind;

        _i32HeroKind = (_eBodyStyle == eBodyStyle.eHumanFemale) ? i32FemaleHeroKind : i32MaleHeroKind;

        _ChangeBtnSprites();

        _SetAnimationInfo();
    }

    public void BtnClick_WeaponBow()
    {
        _eSelectWeaponType = WeaponType.eBow;

        int i32FemaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_BOW).FemaleCharKind;
        int i32MaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_BOW).MaleCharKind;

        _i32HeroKind = (_eBodyStyle == eBodyStyle.eHumanFemale) ? i32FemaleHeroKind : i32MaleHeroKind;

        _ChangeBtnSprites();

        _SetAnimationInfo();
    }

    public void BtnClick_WeaponStaff()
    {
        _eSelectWeaponType = WeaponType.eStaff;

        int i32FemaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_STAFF).FemaleCharKind;
        int i32MaleHeroKind = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.WEAPON_STAFF).MaleCharKind;

        _i32HeroKind = (_eBodyStyle == eBodyStyle.eHumanFemale) ? i32FemaleHeroKind : i32MaleHeroKind;

        _ChangeBtnSprites();

        _SetAnimationInfo();
    }

    /// <summary>
    /// Needs a per-frame call. The timer is armed by _FinishSwitchWeapon and stopped on expiry, so
    /// the crossfade fires once. It only returns to the stay pose if layer 0 is still in victory1.
    /// </summary>
    public void Update()
    {
        // 애니메이션 후 자연스러운 전환 조건
        if (_cAniTime.CheckTime())
        {
            _cAniTime.Stop();

            if (_heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("victory1"))
            {
                Char_Define.eCharAnimationType eAniType = Char_Define.eCharAnimationType.Stay1;
                string strStayType = ActorManager.Instance.GetCharAniType(eAniType);

                _heroAnimator.CrossFade(strStayType, 0.04f);
            }
        }
    }

    //애니메이션 캐릭터 교체
    void _SetAnimationInfo()
    {
        // The progress dialog is shown outside the editor and dismissed only in
        // _FinishSwitchWeapon, so it stays up through the whole model-then-weapon chain.
        if (!TsPlatform.IsEditor)
            TsPlatform.Operator.ShowCircleProgreesDlg(true);

        //장착하고 있던 무기 빼기
        _heroPartLoad.RemoveWeapon();
        // When changing weapons, the leader weapon-change flag is cleared to false on every
        // switch.
        if (_eEnterType == UIHeroSelect_Menu.eEnterType.eChangeWeapon)
            foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.SetChangeLeaderWeapon(false);

        //장착하지 않은 무기 바꾸기
        string strModelPath = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32HeroKind).szModelpath;
        // Loads the model for the hero kind and passes _FinishSwitchAnimation as the completion
        // callback.
        _heroPartLoad.SwitchAnimation(strModelPath, _i32HeroKind, true, _FinishSwitchAnimation);

        // Fires right after the switch is requested, not after it completes.
        if (_buttonClickEvent != null)
            _buttonClickEvent((int)_i32HeroKind, (int)_eSelectWeaponType);
    }

    private void _ChangeBtnSprites()
    {
        // Exactly one button gets the highlighted sprite: the one matching _eSelectWeaponType.
        for (int i = 0; i < (int)WeaponType.eMax; ++i)
        {
            if (i == (int)_eSelectWeaponType)
            {
                _btnWeaponType[i].normalSprite = "icon_bg_weapontype_hl";
            }
            else
            {
                _btnWeaponType[i].normalSprite = "icon_bg_weapontype";
            }
        }
    }

    void _FinishSwitchAnimation()
    {
        UIHeroSelect_Menu uiMenu = _uiForm as UIHeroSelect_Menu;
        uiMenu._AddHeadLookAt();

        // Maps the panel's WeaponType back to eWEAPON_TYPE, with the sword as the fallback.
        eWEAPON_TYPE weaponType = eWEAPON_TYPE.WEAPON_SWORD;
        switch (_eSelectWeaponType)
        {
            case WeaponType.eSword: weaponType = eWEAPON_TYPE.WEAPON_SWORD; break;
            case WeaponType.eAxe: weaponType = eWEAPON_TYPE.WEAPON_AXE; break;
            case WeaponType.eBow: weaponType = eWEAPON_TYPE.WEAPON_BOW; break;
            case WeaponType.eSpear: weaponType = eWEAPON_TYPE.WEAPON_SPEAR; break;
            case WeaponType.eStaff: weaponType = eWEAPON_TYPE.WEAPON_STAFF; break;
        }

        //메인 메뉴
        if (_eEnterType == UIHeroSelect_Menu.eEnterType.eSelectChar)
        {
            string strWeaponPath = foundation.NrTSingleton<TableHeroStatus>.Instance.Get(weaponType).WeaponPath;
            _heroPartLoad.SwitchWeapon(strWeaponPath, true, _FinishSwitchWeapon);
        }
        //무기 선택
        else
        {
            _FindGradeWeapon(weaponType);
        }
    }

    /// <summary>
    /// Starts from the default shape path for the hero's character attribute, indexed by the
    /// eWEAPON_TYPE integer value. That path is replaced by the first entry for the grade of the
    /// leader's equipped slot-0 item only when equip data exists, the item unique is above 0 and
    /// the list is non-empty. Otherwise the default path is kept.
    /// </summary>
    private void _FindGradeWeapon(eWEAPON_TYPE weaponType)
    {
        string strWeaponPath = string.Empty;

        long charatb = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32HeroKind).i64CharAtb;
        NrTableHero_Default_Shape tableShape = foundation.NrTSingleton<TableHero_Default_Shape>.Instance.Get(charatb);
        strWeaponPath = tableShape.WeaponPath[(int)weaponType];

        long id = User.Instance.HerosInvetory.GetLeaderHeroID();
        var equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(id);

        if (equipData != null)
        {
            // Slot 0 of EQUIPITEM is the one read as the weapon.
            short weaponIdx = 0;

            int itemUnique = equipData.EQUIPITEM[weaponIdx].i32ItemUnique;
            if (itemUnique > 0)
            {
                var list = foundation.NrTSingleton<ItemManager>.Instance.GetWeaponInfo(weaponType, equipData.EQUIPITEM[weaponIdx].byItemGrade);

                if (list != null && list.Count > 0)
                {
                    strWeaponPath = list[0].strHF_BundlePath;
                }
            }
        }

        // Both branches finish through _FinishSwitchWeapon.
        _heroPartLoad.SwitchWeapon(strWeaponPath, true, _FinishSwitchWeapon);
    }

    void _FinishSwitchWeapon()
    {
        // The victory clip starts only if layer 0 is not already in victory1. A repeated switch
        // while it plays neither restarts the clip nor re-arms the timer. The timer length is the
        // clip's time from the character info table.
        if (!_heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("victory1"))
        {
            Char_Define.eCharAnimationType eAniType = Char_Define.eCharAnimationType.Victory1;
            string strVictoryType = ActorManager.Instance.GetCharAniType(eAniType);
            _heroAnimator.CrossFade(strVictoryType, 0.2f);
            float fTime = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32HeroKind)._CharAniInfo.AniTime(strVictoryType);
            _cAniTime.Set(fTime);
            _cAniTime.Play();
        }

        // Dismissed whether or not the victory clip was started.
        if (!TsPlatform.IsEditor)
            TsPlatform.Operator.DismissCircleProgreesDlg();
    }
}
