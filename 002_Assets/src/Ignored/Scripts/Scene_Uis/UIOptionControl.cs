/*
 * Drives an options popup with four tabbed panels: game settings, alarm settings, customer support
 * and account linking. BindUIControls and BindUIEvents look up child controls by name and wire
 * each one to a touch handler. Init then copies saved PlayerPrefs values onto the on/off toggles.
 * Each handler applies its setting to the audio, quality, push or network layer and writes the new
 * value back to PlayerPrefs. Close reopens whatever Open or the OpenIn* calls hid, or reopens the
 * lobby forms. Customer-support buttons request an OTP and record which page is pending;
 * ConnectToCostumerCenter later builds the page URL from that OTP.
 */
using UnityEngine;
using foundation;
using PROTOCOL;
using MelreLix;
using Core.Memory;
using InHouse.Framework;

public class UIOptionControl : UIForm
{
    
    /// <summary>
    /// Fixed pages opened after a UI_WebView form is shown: the terms handler uses _strTermsURL,
    /// the personal-info handler uses _strPersonalInfoPolicyURL, and the game-policy handler uses
    /// _strGameManagementPolicy.
    /// </summary>
    const string _strCafeURL = "http://cafe.example/community";
    const string _strTermsURL = "http://member.portal.example/common/center/useterms_mobile.html";
    const string _strPersonalInfoPolicyURL = "http://member.portal.example/common/center/unitedprivacy_mobile.html";
    const string _strGameManagementPolicy = "http://member.portal.example/common/center/useterms_mobile.html";
    const string _strPersonalInfoPolicyGuideURL = "http://member.portal.example/common/center/unitedprivacy_mobile.htm";

    /// <summary>
    /// Customer-center host for each build type, chosen in ConnectToCostumerCenter. A build type
    /// not listed there leaves the host empty.
    /// </summary>
    const string _strInner = "dev.gameweb.example";       //사내
    const string _strQA = "dev.gameweb.example";          //QA
    const string _strCBT = "dev.gameweb.example";         //CBT
    const string _strCheck = "dev.gameweb.example";       //Check
    const string _strLive = "gameweb.example";            //Live
    
    /// <summary>
    /// Format strings filled by ConnectToCostumerCenter: {0} host, {1} escaped OTP, {2} escaped
    /// character name, {3} version info, {4} device model, {5} operating system. The three strings
    /// differ only in their Image and category query values.
    /// </summary>
    const string _str1on1 = "http://{0}/customer/auth.aspx?OTP={1}&CharacterName={2}& GameVer={3}&HpType={4}&HpOS={5}OS&Image=N&category=N";
    const string _strCotomer = "http://{0}/customer/auth.aspx?OTP={1}&CharacterName={2}& GameVer={3}&HpType={4}&HpOS={5}&Image=N&category=pay";
    const string _strReport = "http://{0}/customer/auth.aspx?OTP={1}&CharacterName={2}& GameVer={3}&HpType={4}&HpOS={5}&Image=Y&category=N";
    public enum eOnOff
    {
        On = 0,
        Off = 1,

        MAX
    }
    /// <summary>
    /// Records which customer-support page is waiting for an OTP reply. eNone means no request is
    /// pending, so a new one may be sent.
    /// </summary>
    enum eCustomerCenter
    {
        eNone = 0,
        e1On1,
        eCostomer,
        eReport,
        MAX,
    }

    /// <summary>
    /// True between Open and Close.
    /// </summary>
    public bool _isOpen = false;

    /// <summary>
    /// Enum order is the index into _btnOptionMenu and _lbOptionMenu, so it must match the order of
    /// the Btn_* lookups in BindUIControls. MAX gives the array length.
    /// </summary>
    public enum eOPTION_MENU
    {
        GAME_SETTING = 0,
        ALARM_SETTING,
        CUSTOMER_SUPPORT,
        ACCOUNT_LINK,       //2015.07.20 - 페이스북/구글계정 연동 메뉴 추가

        MAX,
    }
    /// <summary>
    /// The last selected tab. Open reapplies it to the tab labels. Before any tab is touched it
    /// holds GAME_SETTING, the enum's zero value.
    /// </summary>
    eOPTION_MENU    _eOptionMenu;

    UIButton _uiExitButton;

    UIButton _uiBgmON;
    UIButton _uiBgmOff;

    UIButton _uiSoundEffectOn;
    UIButton _uiSoundEffectOff;

    UIButton _uiGraphicHigh;
    UIButton _uiGraphicMedium;
    UIButton _uiGraphicLow;

    UIButton _uiSkillDirectionOn;
    UIButton _uiSkillDirectionOff;

    UIButton _uiPushOn;
    UIButton _uiPushOff;

    UIButton _uiServerPushOn;
    UIButton _uiServerPushOff;

    UIButton _uiNightPushOn;
    UIButton _uiNightPushOff;

    UIButton _uiShakeOn;
    UIButton _uiShakeOff;

    UIButton _uiAutoEquipOn;
    UIButton _uiAutoEquipOff;

    UIButton _uiLogout;

    UISprite _uiBack;

    /// <summary>
    /// One tab button and one tab label per menu entry, four of each.
    /// </summary>
    UIButton[] _btnOptionMenu = new UIButton[(int)eOPTION_MENU.MAX];
    UILabel[] _lbOptionMenu = new UILabel[(int)eOPTION_MENU.MAX];

    /// <summary>
    /// Element 0 is the On state and element 1 is Off. For graphics, elements 0, 1 and 2 are High,
    /// Medium and Low. LoadSettingValues writes these and SetByOptionValues reads them.
    /// </summary>
    UIToggle[] _uiBgmToggle = new UIToggle[2];
    UIToggle[] _uiSoundEffectToggle = new UIToggle[2];
    UIToggle[] _uiGraphicsToggle = new UIToggle[3];
    UIToggle[] _uiSkillDirectionToggle = new UIToggle[2];

    UIToggle[] _uiPushToggle = new UIToggle[2];
    UIToggle[] _uiShakeToggle = new UIToggle[2];
    UIToggle[] _uiAutoEquipToggle = new UIToggle[2];

    UIToggle[] _uiServerPushToggle = new UIToggle[2];
    UIToggle[] _uiNightPushToggle = new UIToggle[2];

    UIButton _uiGuestLogin;
    UIButton _uiFacebookLogin;
    UIButton _uiGoogleLogin;

    UIButton _uiBtn_GooglePlayGame;
    Transform _Account_Link;

    UIButton _uiDropOut;
    UIButton _uiCredit;
    UIButton _uiClause;//약관 
    UIButton _uiUserInfoPolicy;//이용자 개인정보 보유 및 이용기간 
    UIButton _uiCoupon;
    UIButton _ui1On1;
    UIButton _uiPayment;
    UIButton _uiReport;
    UIButton _uiBtnNotice;
    UIButton _uiWithdraw;   // 탈퇴하기 버튼 -> 게임 정책
    UIButton _uiGamePolicy; // 운영 정책
    UIButton _uiHelp;       // 도움말

    UILabel  _lb_NPA_Code;

    /// <summary>
    /// Culling masks copied from the quality cameras the first time GetLayerSetting runs. The
    /// graphics handlers then reassign them.
    /// </summary>
    int _iHighLayerMask;
    int _iLowLayerMask;
    
    /// <summary>
    /// Makes GetLayerSetting capture the masks only once for the life of this form.
    /// </summary>
    bool _isGetLayerSetting = false;
    /// <summary>
    /// Set when Open hides a visible raid invitation, so that Close reopens it.
    /// </summary>
    bool _isOpenRaidInvitation = false;

    Transform trSetting;
    Transform trAlarmSetting;
    Transform trUserSupport;
    Transform trAccount_Link;
    UIButton _btnGrade;
    /// <summary>
    /// Context flags set by OpenInBattle and OpenInStageSelect and read by Close to decide what to
    /// restore.
    /// </summary>
    bool _isOpenBattle = false;
    bool _isOpenStageSelect = false;
    bool _isOpenBattlePause = false;

    /// <summary>
    /// Markers showing which account type is linked. UpdateForm switches them.
    /// </summary>
    UISprite _GuestOn;
    UISprite _FacebookOn;
    UISprite _GooglePlusOn;
    UISprite _GoogleGameServiceOn;

    /// <summary>
    /// Pending customer-support request. The support handlers set it and ConnectToCostumerCenter
    /// consumes it.
    /// </summary>
    eCustomerCenter eCostumreType = eCustomerCenter.eNone;
    /// <summary>
    /// Finds each child by name. The toggle arrays are bound to the same object names as the on/off
    /// buttons, so each object supplies both the clickable button and the toggle state that
    /// LoadSettingValues sets.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref _btnOptionMenu[0], "Btn_GameSetting");
        BindControl(ref _btnOptionMenu[1], "Btn_UserAlam");
        BindControl(ref _btnOptionMenu[2], "Btn_UserSetting");
        BindControl(ref _btnOptionMenu[3], "Btn_Account_Link");

        // The label inside each tab button is looked up under that button's own transform, which
        // requires the four tab buttons above to be found first.
        BindControl(_btnOptionMenu[0].transform, ref _lbOptionMenu[0], "Label_Btn", 0);
        BindControl(_btnOptionMenu[1].transform, ref _lbOptionMenu[1], "Label_Btn", 0);
        BindControl(_btnOptionMenu[2].transform, ref _lbOptionMenu[2], "Label_Btn", 0);
        BindControl(_btnOptionMenu[3].transform, ref _lbOptionMenu[3], "Label_Btn", 0);

        BindControl(ref _uiExitButton, "Button_Close");

        BindControl(ref _uiBgmON, "Bgm_On_Btn");
        BindControl(ref _uiBgmOff, "Bgm_Off_Btn");

        BindControl(ref _uiSoundEffectOn, "Sound_On_Btn");
        BindControl(ref _uiSoundEffectOff, "Sound_Off_Btn");

        BindControl(ref _uiGraphicHigh, "Btn_High");
        BindControl(ref _uiGraphicMedium, "Btn_Middle");
        BindControl(ref _uiGraphicLow, "Btn_Low");

        BindControl(ref _uiSkillDirectionOn, "Skill_On_Btn");
        BindControl(ref _uiSkillDirectionOff, "Skill_Off_Btn");

        BindControl(ref _uiPushOn, "Push_On_Btn");
        BindControl(ref _uiPushOff, "Push_Off_Btn");

        BindControl(ref _uiServerPushOn, "Advertise_Push_On_Btn");
        BindControl(ref _uiServerPushOff, "Advertise_Push_Off_Btn");

        BindControl(ref _uiNightPushOn, "Night_Push_On_Btn");
        BindControl(ref _uiNightPushOff, "Night_Push_Off_Btn");

        BindControl(ref _uiShakeOn, "Shake_On_Btn");
        BindControl(ref _uiShakeOff, "Shake_Off_Btn");

        BindControl(ref _uiAutoEquipOn, "Auto_Equip_On_Btn");
        BindControl(ref _uiAutoEquipOff, "Auto_Equip_Off_Btn");

        BindControl(ref _uiLogout, "Btn_LogOut");

        // These reuse the button names above to get the toggle component of the same objects.
        BindControl(ref _uiBgmToggle[0], "Bgm_On_Btn");
        BindControl(ref _uiBgmToggle[1], "Bgm_Off_Btn");

        BindControl(ref _uiSoundEffectToggle[0], "Sound_On_Btn");
        BindControl(ref _uiSoundEffectToggle[1], "Sound_Off_Btn");

        BindControl(ref _uiGraphicsToggle[0], "Btn_High");
        BindControl(ref _uiGraphicsToggle[1], "Btn_Middle");
        BindControl(ref _uiGraphicsToggle[2], "Btn_Low");

        BindControl(ref _uiSkillDirectionToggle[0], "Skill_On_Btn");
        BindControl(ref _uiSkillDirectionToggle[1], "Skill_Off_Btn");

        BindControl(ref _uiPushToggle[0], "Push_On_Btn");
        BindControl(ref _uiPushToggle[1], "Push_Off_Btn");

        BindControl(ref _uiShakeToggle[0], "Shake_On_Btn");
        BindControl(ref _uiShakeToggle[1], "Shake_Off_Btn");

        BindControl(ref _uiServerPushToggle[0], "Advertise_Push_On_Btn");
        BindControl(ref _uiServerPushToggle[1], "Advertise_Push_Off_Btn");

        BindControl(ref _uiNightPushToggle[0], "Night_Push_On_Btn");
        BindControl(ref _uiNightPushToggle[1], "Night_Push_Off_Btn");

        BindControl(ref _uiAutoEquipToggle[0], "Auto_Equip_On_Btn");
        BindControl(ref _uiAutoEquipToggle[1], "Auto_Equip_Off_Btn");

        BindControl(ref _uiBack, "Sprite_Back");

        //약관
        BindControl(ref _uiClause, "Btn_Clause");
        BindControl(ref _uiUserInfoPolicy, "Btn_User");
        BindControl(ref _uiCoupon, "Btn_Coupon");

        BindControl(ref _ui1On1, "Btn_FAQ");
        BindControl(ref _uiPayment, "Btn_Payment");
        BindControl(ref _uiReport, "Btn_Report");
        BindControl(ref _uiBtnNotice, "Btn_Notice");
        BindControl(ref _uiWithdraw, "Btn_Withdraw");
        BindControl(ref _uiGamePolicy, "Btn_Policy");
        BindControl(ref _uiHelp, "Btn_Help");

        BindControl(ref _uiGuestLogin, "Btn_Email");
        BindControl(ref _uiFacebookLogin, "Btn_Facebook");
        BindControl(ref _uiGoogleLogin, "Btn_Google");

        BindControl(ref _Account_Link, "Account_Link");

        BindControl(ref _uiBtn_GooglePlayGame, "Btn_GooglePlayGame");

        BindControl(ref _GuestOn, "Sprite_GuestOn");
        BindControl(ref _FacebookOn, "Sprite_FacebookOn");
        BindControl(ref _GooglePlusOn, "Sprite_GoogleOn");
        BindControl(ref _GoogleGameServiceOn, "Sprite_GooglePlayOn");
        //임시
        BindControl(ref _uiDropOut, "Btn_DropOut");
        BindControl(ref _uiCredit, "Btn_Credit");
        BindControl(ref _btnGrade, "Btn_Grade");
        // The NPA code container is hidden as soon as it is found. SetNPACode can still write text
        // into its label.
        Transform trNPA_Code = null;
        BindControl(ref trNPA_Code, "NPA_Code");
        trNPA_Code.gameObject.SetActive(false);
        BindControl(ref _lb_NPA_Code, "Label_NPA_Code");
    }
    /// <summary>
    /// Connects each bound control to its touch handler. Any control used here must have been found
    /// by BindUIControls.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btnOptionMenu[0], SingleTouch_GameSetting);
        BindEvent(_btnOptionMenu[1], SingleTouch_AlarmSetting);
        BindEvent(_btnOptionMenu[2], SingleTouch_CustomerSupport);
        BindEvent(_btnOptionMenu[3], SingleTouch_AccountLink);

        BindEvent(_uiExitButton, SingleTouch_Close);

        BindEvent(_uiBgmON, SingleTouch_OnBGM);
        BindEvent(_uiBgmOff, SingleTouch_OffBGM);

        BindEvent(_uiSoundEffectOn, SingleTouch_OnEffectSound);
        BindEvent(_uiSoundEffectOff, SingleTouch_OffEffectSound);

        BindEvent(_uiGraphicHigh, SingleTouch_GraphicOption_High);
        BindEvent(_uiGraphicMedium, SingleTouch_GraphicOption_Medium);
        BindEvent(_uiGraphicLow, SingleTouch_GraphicOption_Low);

        BindEvent(_uiSkillDirectionOn, SingleTouch_SkillProductionOn);
        BindEvent(_uiSkillDirectionOff, SingleTouch_SkillProductionOff);

        BindEvent(_uiPushOn, SingleTouch_PushOn);
        BindEvent(_uiPushOff, SingleTouch_PushOff);

        BindEvent(_uiNightPushOn, SingleTouch_NightPushOn);
        BindEvent(_uiNightPushOff, SingleTouch_NightPushOff);

        BindEvent(_uiServerPushOn, SingleTouch_ServerPushOn);
        BindEvent(_uiServerPushOff, SingleTouch_ServerPushOff);

        BindEvent(_uiShakeOn, SingleTouch_ShakeOn);
        BindEvent(_uiShakeOff, SingleTouch_ShakeOff);

        BindEvent(_uiAutoEquipOn, SingleTouch_AutoEquipOn);
        BindEvent(_uiAutoEquipOff, SingleTouch_AutoEquipOff);

        //약관
        BindEvent(_uiBtnNotice, SingleTouch_Notice);
        BindEvent(_uiClause, SingleTouch_Clause);
        BindEvent(_uiUserInfoPolicy, SingleTouch_UserInfoPolicy);

        //임시
        BindEvent(_uiLogout, SingleTouch_LogOut);
        BindEvent(_uiGamePolicy, SingleTouch_GameManagementPolicy);
        BindEvent(_uiHelp, SingleTouch_Help);

        // 1대 1 문의 / 결제 문의 / 불량 유저 신고
        BindEvent(_ui1On1, SingleTouch_1on1);
        BindEvent(_uiPayment, SingleTouch_Costomer);
        BindEvent(_uiReport, SingleTouch_Report);

        //2015.09.08 - 구글/페이스북 계정 연동 추가
        BindEvent(_uiFacebookLogin, SingleTouch_FacebookLogin);
        BindEvent(_uiGoogleLogin, SingleTouch_Google);
        BindEvent(_uiBtn_GooglePlayGame, SingleTouch_GameService);

        //임시
        BindEvent(_uiDropOut, SingleTouch_DropOut);
        BindEvent(_uiCredit, SingleTouch_Credit);
        // The coupon button is shown and wired only when its object exists. The help button is
        // forced visible and the withdraw button hidden.
        if (_uiCoupon != null)
        {
            _uiCoupon.gameObject.SetActive(true);
            BindEvent(_uiCoupon, SingleTouch_Coupon);
        }
        if (_uiHelp != null)
        {
            _uiHelp.gameObject.SetActive(true);
        }
        if (_uiWithdraw != null)
        {
            _uiWithdraw.gameObject.SetActive(false);
        }

        BindEvent(_btnGrade, SingleTouch_Grade);
    }

    /// <summary>
    /// Runs the base setup, then loads saved settings into the toggles, then caches the four tab
    /// panels that the tab handlers switch between. The Google Play games button is hidden after
    /// that.
    /// </summary>
    public override void Init()
    {
        base.Init();

        LoadSettingValues();

        trSetting = ScreenUtility.GetChild(gameObject.transform, "Settings");
        trAlarmSetting = ScreenUtility.GetChild(gameObject.transform, "Alarm_Settings");
        trUserSupport = ScreenUtility.GetChild(gameObject.transform, "User_Support");
        trAccount_Link = ScreenUtility.GetChild(gameObject.transform, "Account_Link");

        //임시
        _uiBtn_GooglePlayGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies each saved value onto its toggle pair. A value of 0 means On for every pair except
    /// graphics, and a missing key defaults to 0, so most settings start On. Only toggles change
    /// here, except for the calls noted below.
    /// </summary>
    void LoadSettingValues()
    {
        if (PlayerPrefs.GetInt("BgmSetting", 0) == 0)
        {
            _uiBgmToggle[0].value = true;
            _uiBgmToggle[1].value = false;
        }
        else
        {
            _uiBgmToggle[0].value = false;
            _uiBgmToggle[1].value = true;
        }

        if (PlayerPrefs.GetInt("EffectSoundSetting", 0) == 0)
        {
            _uiSoundEffectToggle[0].value = true;
            _uiSoundEffectToggle[1].value = false;
        }
        else
        {
            _uiSoundEffectToggle[0].value = false;
            _uiSoundEffectToggle[1].value = true;
        }

        // Graphics uses 1 for High, 2 for Medium and anything else for Low. The default 0
        // therefore shows Low; for example, a fresh install with no key lands in the else branch.
        if (PlayerPrefs.GetInt("GraphicsSetting", 0) == 1)
        {
            _uiGraphicsToggle[0].value = true;
            _uiGraphicsToggle[1].value = false;
            _uiGraphicsToggle[2].value = false;
        }
        else if (PlayerPrefs.GetInt("GraphicsSetting", 0) == 2)
        {
            _uiGraphicsToggle[0].value = false;
            _uiGraphicsToggle[1].value = true;
            _uiGraphicsToggle[2].value = false;
        }
        else
        {
            _uiGraphicsToggle[0].value = false;
            _uiGraphicsToggle[1].value = false;
            _uiGraphicsToggle[2].value = true;
            // Selecting Low also switches skill direction off, which writes SkillProductuibSetting
            // as 1 just before that key is read below. As a result, Low always loads with skill
            // direction shown as Off.
            SingleTouch_SkillProductionOff();
        }

        if (PlayerPrefs.GetInt("SkillProductuibSetting", 0) == 0)
        {
            _uiSkillDirectionToggle[0].value = true;
            _uiSkillDirectionToggle[1].value = false;
        }
        else
        {
            _uiSkillDirectionToggle[0].value = false;
            _uiSkillDirectionToggle[1].value = true;
        }

        if (PlayerPrefs.GetInt("PushSetting", 0) == 0)
        {
            _uiPushToggle[0].value = true;
            _uiPushToggle[1].value = false;
        }
        else
        {
            _uiPushToggle[0].value = false;
            _uiPushToggle[1].value = true;
        }

        // Night push defaults to 1 (Off), unlike the other settings. Its handler runs on every
        // load, so each Init sends a push packet and sets local push on the platform.
        int iNightPushIndex = PlayerPrefs.GetInt("NightPushSetting", 1);
        if (iNightPushIndex == 0)
        {
            SingleTouch_NightPushOn();
            _uiNightPushToggle[0].value = true;
            _uiNightPushToggle[1].value = false;
        }
        else
        {
            SingleTouch_NightPushOff();
            _uiNightPushToggle[0].value = false;
            _uiNightPushToggle[1].value = true;
        }

        if (PlayerPrefs.GetInt("ShakeSetting", 0) == 0)
        {
            _uiShakeToggle[0].value = true;
            _uiShakeToggle[1].value = false;
        }
        else
        {
            _uiShakeToggle[0].value = false;
            _uiShakeToggle[1].value = true;
        }

        if (PlayerPrefs.GetInt("ItemRecomand", 0) == 0)
        {
            _uiAutoEquipToggle[0].value = true;
            _uiAutoEquipToggle[1].value = false;
        }
        else
        {
            _uiAutoEquipToggle[0].value = false;
            _uiAutoEquipToggle[1].value = true;
        }

        if (PlayerPrefs.GetInt("ServerPushSetting", 0) == 0)
        {
            _uiServerPushToggle[0].value = true;
            _uiServerPushToggle[1].value = false;
        }
        else
        {
            _uiServerPushToggle[0].value = false;
            _uiServerPushToggle[1].value = true;
        }
    }

    /// <summary>
    /// Applies each toggle state through its touch handler: On when element 0 is set, otherwise
    /// Off. Graphics checks High first, then Medium, and falls back to Low. Every handler called
    /// also rewrites its PlayerPrefs key.
    /// </summary>
    void SetByOptionValues()
    {
        if (_uiBgmToggle[0].value == true)
        {
            SingleTouch_OnBGM();
        }
        else
        {
            SingleTouch_OffBGM();
        }

        if (_uiSoundEffectToggle[0].value == true)
        {
            SingleTouch_OnEffectSound();
        }
        else
        {
            SingleTouch_OffEffectSound();
        }

        if (_uiGraphicsToggle[0].value == true)
        {
            SingleTouch_GraphicOption_High();
        }
        else if (_uiGraphicsToggle[1].value == true)
        {
            SingleTouch_GraphicOption_Medium();
        }
        else
        {
            SingleTouch_GraphicOption_Low();
        }
        if (_uiSkillDirectionToggle[0].value == true)
        {
            SingleTouch_SkillProductionOn();
        }
        else
        {
            SingleTouch_SkillProductionOff();
        }

        if (_uiPushToggle[0].value == true)
        {
            SingleTouch_PushOn();
        }
        else
        {
            SingleTouch_PushOff();
        }

        if (_uiShakeToggle[0].value == true)
        {
            SingleTouch_ShakeOn();
        }
        else
        {
            SingleTouch_ShakeOff();
        }
    }

    /// <summary>
    /// Marks the form open, blurs the scene and hides a visible raid invitation, remembering that
    /// for Close. It reselects the label of the last tab; panel visibility is not changed here.
    /// </summary>
    public override void Open()
    {
        _isOpen = true;

        base.Open();

        ShaderUtility.EnabledBlur( true );

        UIRaid_Invitation ui = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
        if (ui != null && ui.gameObject.activeInHierarchy)
        {
            _isOpenRaidInvitation = true;
            ui.Close();
        }
        _setOptionButton(_eOptionMenu);
    }

    /// <summary>
    /// Chooses what to restore based on how the form was opened. In battle, the pause popup is
    /// shown again only if OpenInBattle hid it. From stage select, only the back sprite is hidden.
    /// Otherwise the lobby forms are reopened unless the current battle has finished.
    /// </summary>
    public override void Close()
    {
        base.Close();
        _isOpen = false;

        if (_isOpenBattle)
        {
            if (_isOpenBattlePause)
            {
                UIBattle_Pause ui = UIFormManager.Instance.ShowUIForm<UIBattle_Pause>("Pause_Popup");
                if (ui != null)
                {
                    ui.ButtonOnOff(true);
                }
            }
        }
        else if (_isOpenStageSelect && _uiBack != null)
        {
            _uiBack.gameObject.SetActive(false);
        }
        else
        {
            // The battle-finished check is skipped when the current stage ID is 8, so lobbyNotUse
            // stays false and the lobby forms open.
            bool lobbyNotUse = false;
            if (StageSystem.GetCurrentStageID() != 8)
            {
                // PVP and PVP practice read the finish flag from the PVP battle UI; other battles
                // read it from the normal battle UI. A missing instance leaves lobbyNotUse false.
                if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
                {
                    if (UIBattlePVP.Instance != null)
                    {
                        lobbyNotUse = UIBattlePVP.Instance.IsFinish;
                    }
                }
                else
                {
                    if (UIBattle.Instance != null)
                    {
                        lobbyNotUse = UIBattle.Instance.IsBattleFinish;
                    }
                }
            }

            if (lobbyNotUse == false)
            {
                UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UIContentsNotification>("ContentsNotification", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
                
                User.Instance.ShowGuildProduceInfo();
            }
        }

        // Reopens the raid invitation that Open closed, if the form can still be found.
        if (_isOpenRaidInvitation)
        {
            UIRaid_Invitation ui = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
            if (ui != null)
            {
                ui.Open();
            }
        }

        // Clears the context flags so that a later Close, after an open from elsewhere, takes the
        // lobby path.
        _isOpenBattle = false;
        _isOpenStageSelect = false;
    }
    /// <summary>
    /// Each tab handler shows its own panel and hides the other three, null-checking each panel
    /// cached in Init, then records the tab.
    /// </summary>
    void SingleTouch_GameSetting()
    {
        if(trSetting !=null)
            trSetting.gameObject.SetActive(true);
        if (trAlarmSetting != null)
            trAlarmSetting.gameObject.SetActive(false);
        if (trUserSupport != null)
            trUserSupport.gameObject.SetActive(false);
        if (trAccount_Link != null)
            trAccount_Link.gameObject.SetActive(false);

        _setOptionButton( eOPTION_MENU.GAME_SETTING );
    }
    void SingleTouch_AlarmSetting()
    {
        if (trSetting != null)
            trSetting.gameObject.SetActive(false);
        if (trAlarmSetting != null)
            trAlarmSetting.gameObject.SetActive(true);
        if (trUserSupport != null)
            trUserSupport.gameObject.SetActive(false);
        if (trAccount_Link != null)
            trAccount_Link.gameObject.SetActive(false);

        _setOptionButton( eOPTION_MENU.ALARM_SETTING );
    }
    void SingleTouch_CustomerSupport()
    {
        if (trSetting != null)
            trSetting.gameObject.SetActive(false);
        if (trAlarmSetting != null)
            trAlarmSetting.gameObject.SetActive(false);
        if (trUserSupport != null)
            trUserSupport.gameObject.SetActive(true);
        if (trAccount_Link != null)
            trAccount_Link.gameObject.SetActive(false);

        _setOptionButton( eOPTION_MENU.CUSTOMER_SUPPORT );
    }
    void SingleTouch_AccountLink()
    {
        if (trSetting != null)
            trSetting.gameObject.SetActive(false);
        if (trAlarmSetting != null)
            trAlarmSetting.gameObject.SetActive(false);
        if (trUserSupport != null)
            trUserSupport.gameObject.SetActive(false);
        if (trAccount_Link != null)
            trAccount_Link.gameObject.SetActive(true);

        _setOptionButton( eOPTION_MENU.ACCOUNT_LINK );
    }
    /// <summary>
    /// Stores the tab for the next Open and passes the label array with the selected index to
    /// User.SetToggleLabel, so the tab highlight follows the enum index.
    /// </summary>
    void _setOptionButton(eOPTION_MENU eOptionMenu)
    {
        _eOptionMenu = eOptionMenu;
        User.Instance.SetToggleLabel(null, _lbOptionMenu, (int)eOptionMenu);
    }

    /// <summary>
    /// Turns the blur off before closing. Close itself does not touch the blur, so closing through
    /// this method keeps the two in step.
    /// </summary>
    void SingleTouch_Close()
    {
        ShaderUtility.EnabledBlur( false );
        Close();
    }
    /// <summary>
    /// Account linking starts only from a guest login. The success and failure callbacks are
    /// registered before Login, so the result reaches this form. With any other last auth type the
    /// tap does nothing.
    /// </summary>
    void SingleTouch_FacebookLogin()
    {
        if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            YUI.Instance.RegistAuthSuccessCallback(FacebookAuthSuccess);
            YUI.Instance.RegistAuthFailedCallback(YUIAuthFailed);
            YUI.Instance.Facebook.Login();
        }
    }

    void SingleTouch_Google()
    {
        if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            YUI.Instance.RegistAuthSuccessCallback(GoogleAuthSuccess);
            YUI.Instance.RegistAuthFailedCallback(YUIAuthFailed);
            YUI.Instance.Google.Login();
        }
    }

    void SingleTouch_GameService()
    {
    }

    /// <summary>
    /// After a successful Google login, sends an auth-platform change request carrying the Google
    /// user ID and the Google type. The pooled packet is released right after SendObject.
    /// </summary>
    void GoogleAuthSuccess(int param)
    {
        PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_REQ>();
        TKMarshal.StringChar(YUI.Instance.Google.GetUserID(), ref send.ID);
        send.byAuthPlatformType_Target = (int)YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_AUTHPLATFORM_CHANGE_REQ, send);
        ObjectPools.Release(send);
    }

    /// <summary>
    /// Same as GoogleAuthSuccess, but with the Facebook user ID and the Facebook type.
    /// </summary>
    void FacebookAuthSuccess(int param)
    {
        PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_REQ>();
        TKMarshal.StringChar(YUI.Instance.Facebook.GetUserID(), ref send.ID);
        send.byAuthPlatformType_Target = (int)YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_AUTHPLATFORM_CHANGE_REQ, send);
        ObjectPools.Release(send);
    }

    void YUIAuthFailed(int param)
    {
        Debug.LogError("YUIAuthFailed=" + param);
    }
    /// <summary>
    /// Asks for confirmation with text table entries 93 and 94. LogOutArt runs when the user
    /// accepts.
    /// </summary>
    void SingleTouch_LogOut()
    {
        UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("93"),
            NrTSingleton<TableTextBeforePatch>.Instance.GetText("94"), LogOutArt, null);
    }

    //임시
    void SingleTouch_Help()
    {
        UIHelpInfo ui = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (ui != null)
        {
            ui.OpenHelpInfo(0, true);
        }
    }

    void SingleTouch_Coupon()
    {
        UIFormManager.Instance.OpenUIForm<UICouponBox>("CouponBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    ///BGM
    void SingleTouch_OnBGM()
    {
        TsAudio.SetDisableDownloadAudio(EAudioType.BGM, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.ENVIRONMENT, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.AMBIENT, false);

        TsAudio.SetMuteAudioType(EAudioType.BGM, false);
        TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, false);
        TsAudio.SetMuteAudioType(EAudioType.AMBIENT, false);
        
        TsAudio.RefreshMuteAudio(EAudioType.BGM);
        TsAudio.RefreshMuteAudio(EAudioType.ENVIRONMENT);
        TsAudio.RefreshMuteAudio(EAudioType.AMBIENT);

        PlayerPrefs.SetInt("BgmSetting", 0);
    }

    /// <summary>
    /// Mirror of SingleTouch_OnBGM: the same three types are disabled and muted, and 1 (Off) is
    /// saved.
    /// </summary>
    void SingleTouch_OffBGM()
    {
        TsAudio.SetDisableDownloadAudio(EAudioType.BGM, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.ENVIRONMENT, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.AMBIENT, true);

        TsAudio.SetMuteAudioType(EAudioType.BGM, true);
        TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, true);
        TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);

        TsAudio.RefreshMuteAudio(EAudioType.BGM);
        TsAudio.RefreshMuteAudio(EAudioType.ENVIRONMENT);
        TsAudio.RefreshMuteAudio(EAudioType.AMBIENT);

        PlayerPrefs.SetInt("BgmSetting", 1);
    }

    //Sound
    void SingleTouch_OnEffectSound()
    {
        TsAudio.SetDisableDownloadAudio(EAudioType.SFX, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.UI, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.VOICE, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.SYSTEM, false);
        TsAudio.SetDisableDownloadAudio(EAudioType.GAME_DRAMA, false);

        TsAudio.SetMuteAudioType(EAudioType.SFX, false);
        TsAudio.SetMuteAudioType(EAudioType.UI, false);
        TsAudio.SetMuteAudioType(EAudioType.VOICE, false);
        TsAudio.SetMuteAudioType(EAudioType.SYSTEM, false);
        TsAudio.SetMuteAudioType(EAudioType.GAME_DRAMA, false);

        TsAudio.RefreshMuteAudio(EAudioType.SFX);
        TsAudio.RefreshMuteAudio(EAudioType.UI);
        TsAudio.RefreshMuteAudio(EAudioType.VOICE);
        TsAudio.RefreshMuteAudio(EAudioType.SYSTEM);
        TsAudio.RefreshMuteAudio(EAudioType.GAME_DRAMA);
        

        PlayerPrefs.SetInt("EffectSoundSetting", 0);
    }

    /// <summary>
    /// Disables and mutes the five effect types, then also sets each of their volumes to 1 and
    /// refreshes all volumes before saving 1.
    /// </summary>
    void SingleTouch_OffEffectSound()
    {
        TsAudio.SetDisableDownloadAudio(EAudioType.SFX, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.UI, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.VOICE, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.SYSTEM, true);
        TsAudio.SetDisableDownloadAudio(EAudioType.GAME_DRAMA, true);

        TsAudio.SetMuteAudioType(EAudioType.SFX, true);
        TsAudio.SetMuteAudioType(EAudioType.UI, true);
        TsAudio.SetMuteAudioType(EAudioType.VOICE, true);
        TsAudio.SetMuteAudioType(EAudioType.SYSTEM, true);
        TsAudio.SetMuteAudioType(EAudioType.GAME_DRAMA, true);

        TsAudio.RefreshMuteAudio(EAudioType.SFX);
        TsAudio.RefreshMuteAudio(EAudioType.UI);
        TsAudio.RefreshMuteAudio(EAudioType.VOICE);
        TsAudio.RefreshMuteAudio(EAudioType.SYSTEM);
        TsAudio.RefreshMuteAudio(EAudioType.GAME_DRAMA);

        TsAudio.SetVolumeOfAudioType(EAudioType.SFX, 1f);
        TsAudio.SetVolumeOfAudioType(EAudioType.UI, 1f);
        TsAudio.SetVolumeOfAudioType(EAudioType.VOICE, 1f);
        TsAudio.SetVolumeOfAudioType(EAudioType.SYSTEM, 1f);
        TsAudio.SetVolumeOfAudioType(EAudioType.GAME_DRAMA, 1f);

        TsAudio.RefreshAllAudioVolumes();

        PlayerPrefs.SetInt("EffectSoundSetting", 1);
    }

    // 화질 조절
    void SingleTouch_GraphicOption_High()
    {
        NrTSingleton<QualityManager>.Instance.ChangeGraphicQuality(QualityManager.eQuality.HIGH);
        PlayerPrefs.SetInt("GraphicsSetting", 1);

        GetLayerSetting();
        if (NrTSingleton<QualityManager>.Instance._HighQualityCamObj != null && NrTSingleton<QualityManager>.Instance._HighQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._HighQualityCamObj.GetComponent<Camera>();
            if ((bool)cam) { cam.cullingMask = _iHighLayerMask; }
        }

        if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null && NrTSingleton<QualityManager>.Instance._LowQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.GetComponent<Camera>();
            if ((bool)cam){ cam.cullingMask = _iHighLayerMask; }
        }
    }
    /// <summary>
    /// Same as High but saves 2. Medium also assigns the high culling mask to the cameras.
    /// </summary>
    void SingleTouch_GraphicOption_Medium()
    {
        NrTSingleton<QualityManager>.Instance.ChangeGraphicQuality(QualityManager.eQuality.MEDIUM);
        PlayerPrefs.SetInt("GraphicsSetting", 2);

        GetLayerSetting();
        if (NrTSingleton<QualityManager>.Instance._HighQualityCamObj != null && NrTSingleton<QualityManager>.Instance._HighQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._HighQualityCamObj.GetComponent<Camera>();
            if ((bool)cam) { cam.cullingMask = _iHighLayerMask; }
        }

        if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null && NrTSingleton<QualityManager>.Instance._LowQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.GetComponent<Camera>();
            if ((bool)cam) { cam.cullingMask = _iHighLayerMask; }
        }
    }
    /// <summary>
    /// Changes quality to Low and gives each active quality camera the captured low mask. The value
    /// 3 saved at the end falls into LoadSettingValues' Low branch.
    /// </summary>
    void SingleTouch_GraphicOption_Low()
    {   
        NrTSingleton<QualityManager>.Instance.ChangeGraphicQuality(QualityManager.eQuality.LOW);
        
        GetLayerSetting();
        if (NrTSingleton<QualityManager>.Instance._HighQualityCamObj != null && NrTSingleton<QualityManager>.Instance._HighQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._HighQualityCamObj.GetComponent<Camera>();
            if ((bool)cam) { cam.cullingMask = _iLowLayerMask; }
        }

        if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null && NrTSingleton<QualityManager>.Instance._LowQualityCamObj.activeInHierarchy)
        {
            Camera cam = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.GetComponent<Camera>();
            if ((bool)cam) { cam.cullingMask = _iLowLayerMask; }
        }
        PlayerPrefs.SetInt("GraphicsSetting", 3);
    }

    /// <summary>
    /// Saves 0 for On and passes false to Check_Local_Push_All. Off saves 1 and passes true.
    /// </summary>
    void SingleTouch_PushOn()
    {
        PlayerPrefs.SetInt("PushSetting", 0);
        NrTSingleton<LocalPushManager>.Instance.Check_Local_Push_All(false);
    }
    void SingleTouch_PushOff()
    {
        PlayerPrefs.SetInt("PushSetting", 1);
        NrTSingleton<LocalPushManager>.Instance.Check_Local_Push_All(true);
    }
    /// <summary>
    /// Saves night push as on (0) and sends it to the server together with the general push flag
    /// currently held by User, then enables local push on the platform.
    /// </summary>
    void SingleTouch_NightPushOn()
    {
        PlayerPrefs.SetInt("NightPushSetting", 0);

        PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ>();
        send.byIsPushOff = User.Instance.byIsPushOff;
        send.byNightPushOff = 0;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PUSH_OFF_SET_REQ, send);
        ObjectPools.Release(send);

        TsPlatform.Operator.EnableLocalPush(true);
    }
    /// <summary>
    /// Saves night push as off (1), sends that with User's current general push flag, and disables
    /// local push on the platform.
    /// </summary>
    void SingleTouch_NightPushOff()
    {
        PlayerPrefs.SetInt("NightPushSetting", 1);

        PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ>();
        send.byIsPushOff = User.Instance.byIsPushOff;
        send.byNightPushOff = 1;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PUSH_OFF_SET_REQ, send);
        ObjectPools.Release(send);

        TsPlatform.Operator.EnableLocalPush(false);
    }
    /// <summary>
    /// Sends general push on (0) while keeping User's current night push flag. These handlers do
    /// not update User's own flags.
    /// </summary>
    void SingleTouch_ServerPushOn()
    {
        PlayerPrefs.SetInt("ServerPushSetting", 0);

        // 서버 푸시 설정 패킷 전송
        PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ>();
        send.byIsPushOff = 0;
        send.byNightPushOff = User.Instance.byNightPushOff;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PUSH_OFF_SET_REQ, send);
        ObjectPools.Release(send);
    }
    /// <summary>
    /// Sends general push off (1) with User's current night push flag.
    /// </summary>
    void SingleTouch_ServerPushOff()
    {
        PlayerPrefs.SetInt("ServerPushSetting", 1);

        // 서버 푸시 설정 패킷 전송
        PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_PUSH_OFF_SET_REQ>();
        send.byIsPushOff = 1;
        send.byNightPushOff = User.Instance.byNightPushOff;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PUSH_OFF_SET_REQ, send);
        ObjectPools.Release(send);
    }
    /// <summary>
    /// These two only store the preference: 0 is On, 1 is Off. Other code reads the key.
    /// </summary>
    void SingleTouch_ShakeOn()
    {
        PlayerPrefs.SetInt("ShakeSetting", 0);
    }
    void SingleTouch_ShakeOff()
    {
        PlayerPrefs.SetInt("ShakeSetting", 1);
    }

    /// <summary>
    /// Stores the auto-equip preference under the ItemRecomand key: 0 is On, 1 is Off.
    /// </summary>
    void SingleTouch_AutoEquipOn()
    {
        PlayerPrefs.SetInt("ItemRecomand", 0);
    }

    void SingleTouch_AutoEquipOff()
    {
        PlayerPrefs.SetInt("ItemRecomand", 1);
    }

    /// <summary>
    /// Sets the quality manager's skill-production flag and saves 0. The Off handler clears it and
    /// saves 1.
    /// </summary>
    void SingleTouch_SkillProductionOn()
    {
        NrTSingleton<QualityManager>.Instance.IsSkillProduction = true;
        PlayerPrefs.SetInt("SkillProductuibSetting", 0);
    }

    void SingleTouch_SkillProductionOff()
    {
        NrTSingleton<QualityManager>.Instance.IsSkillProduction = false;
        PlayerPrefs.SetInt("SkillProductuibSetting", 1);
    }

    void SingleTouch_Notice()
    {
        User.Instance.OpenNaverCafe();
    }

    /// <summary>
    /// Each policy handler opens the web view form first and then asks the platform to open its
    /// fixed page.
    /// </summary>
    void SingleTouch_Clause()
    {
        UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)");
        TsPlatform.Operator.OpenURL(_strTermsURL, null);
    }

    void SingleTouch_UserInfoPolicy()
    {
        UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)");
        TsPlatform.Operator.OpenURL(_strPersonalInfoPolicyURL, null);
    }

    void SingleTouch_GameManagementPolicy()
    {
        UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)");
        TsPlatform.Operator.OpenURL(_strGameManagementPolicy, null);
    }

    /// <summary>
    /// Handles confirmed logout. It sends a logout packet built with new rather than from the pool,
    /// turns off network notify messages and goes to the login stage. It then deletes the
    /// stage-select, achievement and message-box forms if present, and deactivates the main camera.
    /// </summary>
    public void LogOutArt(GameObject obj)
    {
        PROTOCOL.GAME.GS_LOGOUT_REQ repPacket = new PROTOCOL.GAME.GS_LOGOUT_REQ();
        repPacket.param = 0;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_LOGOUT_REQ, repPacket);
        
        PROTOCOL.BaseNet_Game.GetInstance().SetNotifyMsg(false);
        NrTSingleton<Net_GameCheck>.Instance.GoToStgLogin(obj);

        {
            UIBattleStageSelect ui = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            if (ui != null)
                UIFormManager.Instance.__uiForm_Delete(ui);
        }

        {
            UIAchievementList ui = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
            if (ui != null)
                UIFormManager.Instance.__uiForm_Delete(ui);
        }

        {
            UIMessageBox ui = UIFormManager.Instance.FindUIForm<UIMessageBox>("MESSAGEBOX");
            if (ui != null)
                UIFormManager.Instance.__uiForm_Delete(ui);
        }
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            mainCamera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads the current culling masks of the high and low quality cameras on the first call only;
    /// later calls return at once. A missing camera leaves its mask at 0, the field default.
    /// </summary>
    void GetLayerSetting()
    {
        if (_isGetLayerSetting)
            return;

        _isGetLayerSetting = true;

        Camera highCam = null;
        Camera lowCam = null;

        if(NrTSingleton<QualityManager>.Instance._HighQualityCamObj != null)
            highCam = NrTSingleton<QualityManager>.Instance._HighQualityCamObj.GetComponent<Camera>();
        if( NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null )
            lowCam = NrTSingleton<QualityManager>.Instance._LowQualityCamObj.GetComponent<Camera>();

        if(highCam != null)
            _iHighLayerMask = highCam.cullingMask;
        if (lowCam != null)
            _iLowLayerMask = lowCam.cullingMask;
    }

    /// <summary>
    /// Marks this open as coming from battle. If the pause popup is visible it is hidden and
    /// remembered, so Close shows it again.
    /// </summary>
    public void OpenInBattle()
    {
        _isOpenBattle = true;
        _isOpenBattlePause = false;

        UIBattle_Pause ui = UIFormManager.Instance.FindUIForm<UIBattle_Pause>("Pause_Popup");
        if (ui != null && ui.gameObject.activeInHierarchy)
        {
            _isOpenBattlePause = true;
            UIFormManager.Instance.HideUIForm<UIBattle_Pause>("Pause_Popup");
        }
    }

    /// <summary>
    /// Marks this open as coming from stage select and shows the back sprite, which Close hides.
    /// </summary>
    public void OpenInStageSelect()
    {
        _isOpenStageSelect = true;
        if(_uiBack != null)
            _uiBack.gameObject.SetActive(true);
    }

    /// <summary>
    /// Routes the framework's close request through SingleTouch_Close so the blur is also removed.
    /// </summary>
    public override void CallbackClose()
    {
        SingleTouch_Close();
    }

    // 사운드 설정
    public static void RefreshSoundSetting()
    {
        if (PlayerPrefs.GetInt("BgmSetting", 0) == 1)
        {
            TsAudio.SetDisableDownloadAudio(EAudioType.BGM, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.ENVIRONMENT, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.AMBIENT, true);

            TsAudio.SetMuteAudioType(EAudioType.BGM, true);
            TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, true);
            TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);

            TsAudio.RefreshMuteAudio(EAudioType.BGM);
            TsAudio.RefreshMuteAudio(EAudioType.ENVIRONMENT);
            TsAudio.RefreshMuteAudio(EAudioType.AMBIENT);
        }
        else if (PlayerPrefs.GetInt("BgmSetting", 0) == 0)
        {
            TsAudio.SetDisableDownloadAudio(EAudioType.BGM, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.ENVIRONMENT, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.AMBIENT, false);

            TsAudio.SetMuteAudioType(EAudioType.BGM, false);
            TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, false);
            TsAudio.SetMuteAudioType(EAudioType.AMBIENT, false);

            TsAudio.RefreshMuteAudio(EAudioType.BGM);
            TsAudio.RefreshMuteAudio(EAudioType.ENVIRONMENT);
            TsAudio.RefreshMuteAudio(EAudioType.AMBIENT);
        }

        if (PlayerPrefs.GetInt("EffectSoundSetting", 0) == 1)
        {
            TsAudio.SetDisableDownloadAudio(EAudioType.SFX, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.UI, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.VOICE, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.SYSTEM, true);
            TsAudio.SetDisableDownloadAudio(EAudioType.GAME_DRAMA, true);

            TsAudio.SetMuteAudioType(EAudioType.SFX, true);
            TsAudio.SetMuteAudioType(EAudioType.UI, true);
            TsAudio.SetMuteAudioType(EAudioType.VOICE, true);
            TsAudio.SetMuteAudioType(EAudioType.SYSTEM, true);
            TsAudio.SetMuteAudioType(EAudioType.GAME_DRAMA, true);

            TsAudio.RefreshMuteAudio(EAudioType.SFX);
            TsAudio.RefreshMuteAudio(EAudioType.UI);
            TsAudio.RefreshMuteAudio(EAudioType.VOICE);
            TsAudio.RefreshMuteAudio(EAudioType.SYSTEM);
            TsAudio.RefreshMuteAudio(EAudioType.GAME_DRAMA);
        }
        else if (PlayerPrefs.GetInt("EffectSoundSetting", 0) == 0)
        {
            TsAudio.SetDisableDownloadAudio(EAudioType.SFX, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.UI, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.VOICE, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.SYSTEM, false);
            TsAudio.SetDisableDownloadAudio(EAudioType.GAME_DRAMA, false);

            TsAudio.SetMuteAudioType(EAudioType.SFX, false);
            TsAudio.SetMuteAudioType(EAudioType.UI, false);
            TsAudio.SetMuteAudioType(EAudioType.VOICE, false);
            TsAudio.SetMuteAudioType(EAudioType.SYSTEM, false);
            TsAudio.SetMuteAudioType(EAudioType.GAME_DRAMA, false);

            TsAudio.RefreshMuteAudio(EAudioType.SFX);
            TsAudio.RefreshMuteAudio(EAudioType.UI);
            TsAudio.RefreshMuteAudio(EAudioType.VOICE);
            TsAudio.RefreshMuteAudio(EAudioType.SYSTEM);
            TsAudio.RefreshMuteAudio(EAudioType.GAME_DRAMA);

            TsAudio.SetVolumeOfAudioType(EAudioType.SFX, 1f);
            TsAudio.SetVolumeOfAudioType(EAudioType.UI, 1f);
            TsAudio.SetVolumeOfAudioType(EAudioType.VOICE, 1f);
            TsAudio.SetVolumeOfAudioType(EAudioType.SYSTEM, 1f);
            TsAudio.SetVolumeOfAudioType(EAudioType.GAME_DRAMA, 1f);

            TsAudio.RefreshAllAudioVolumes();
        }
    }

    /// <summary>
    /// Marks which account type is linked. The two Android Google build types return before any
    /// marker changes. An AuthType matching none of guest, Facebook or Google leaves the markers as
    /// they were.
    /// </summary>
    public override void UpdateForm()
    {
        //	스토어 버전에서 게임내 페이스북 연동을 막습니다.
        if (TsPlatform.BuildType == TsPlatform.eBuildType.ANDROID_GOOGLE ||
            TsPlatform.BuildType == TsPlatform.eBuildType.ANDROID_GOOGLE_ONESTORE)
        {
            return;
        }

        // Reads the saved auth type with 0 as the default and compares it with the numeric enum
        // values.
        int authType = PlayerPrefs.GetInt("AuthType", 0);

        if (authType == (int)YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            _GuestOn.gameObject.SetActive(true);
            _FacebookOn.gameObject.SetActive(false);
            _GooglePlusOn.gameObject.SetActive(false);
        }
        else if (authType == (int)YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK)
        {
            _GuestOn.gameObject.SetActive(false);
            _FacebookOn.gameObject.SetActive(true);
            _GooglePlusOn.gameObject.SetActive(false);
        }
        else if (authType == (int)YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE)
        {
            _GuestOn.gameObject.SetActive(false);
            _FacebookOn.gameObject.SetActive(false);
            _GooglePlusOn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Requests an OTP for the one-to-one inquiry page. While another support request is pending
    /// the tap is ignored. The reply is expected to reach ConnectToCostumerCenter, which clears the
    /// pending state.
    /// </summary>
    void SingleTouch_1on1()
    { 
        //임시차단
     	if (eCostumreType != eCustomerCenter.eNone)
            return;

        PROTOCOL.GAME.GS_OTP_KEY_GET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_OTP_KEY_GET_REQ>();
        // ONESTORE and ANDROID_GOOGLE builds always send the ONESTORE type. Other builds send the
        // last login type; if it matches none of the three checked, AuthPlatformType is not
        // assigned here.
        if (TsPlatform.BuildType == TsPlatform.eBuildType.ONESTORE ||
            TsPlatform.BuildType == TsPlatform.eBuildType.ANDROID_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_ONESTORE;
        }
        else
        if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GUEST;
        }

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTP_KEY_GET_REQ, send);
        ObjectPools.Release(send);

        // Records the page to build once the OTP arrives, then logs an event placement tagged
        // "PERQ".
        eCostumreType = eCustomerCenter.e1On1;

        NrTSingleton<FiveRocksEventManager>.Instance.Placement("PERQ");
    }

    /// <summary>
    /// Same flow as SingleTouch_1on1 for the payment inquiry page. It records eCostomer and logs
    /// the "PAYQ" placement.
    /// </summary>
    void SingleTouch_Costomer()
    {
        //임시차단
        if (eCostumreType != eCustomerCenter.eNone)
            return;

        PROTOCOL.GAME.GS_OTP_KEY_GET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_OTP_KEY_GET_REQ>();
        if (TsPlatform.BuildType == TsPlatform.eBuildType.ONESTORE ||
            TsPlatform.BuildType == TsPlatform.eBuildType.ANDROID_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_ONESTORE;
        }
        else
        if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GUEST;
        }

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTP_KEY_GET_REQ, send);
        ObjectPools.Release(send);

        eCostumreType = eCustomerCenter.eCostomer;

        NrTSingleton<FiveRocksEventManager>.Instance.Placement("PAYQ");
    }

    /// <summary>
    /// Same OTP request for the report page. It records eReport and logs no event placement.
    /// </summary>
    void SingleTouch_Report()
    {
        // [FRAMEWORK] 일시차단
        if (eCostumreType != eCustomerCenter.eNone)
            return;

        PROTOCOL.GAME.GS_OTP_KEY_GET_REQ send = ObjectPools.Acquire<PROTOCOL.GAME.GS_OTP_KEY_GET_REQ>();
        if (TsPlatform.BuildType == TsPlatform.eBuildType.ONESTORE ||
            TsPlatform.BuildType == TsPlatform.eBuildType.ANDROID_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_ONESTORE;
        }
        else
        if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GOOGLE;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_FACEBOOK;
        }
        else if (YUI.Instance.GetLastAuthType() == YUI.eAUTHTYPE.eAUTHTYPE_GUEST)
        {
            send.AuthPlatformType = (int)YUI.eAUTHTYPE.eAUTHTYPE_GUEST;
        }

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTP_KEY_GET_REQ, send);
        ObjectPools.Release(send);

        eCostumreType = eCustomerCenter.eReport;
    }

    /// <summary>
    /// Builds the support URL from the OTP and the pending type. The host comes from the build
    /// type. OTP and character name are escaped; version, device model and OS are inserted as they
    /// are. Inquiry and payment open inside the web view form, while report goes through
    /// Application.OpenURL. The pending type is always reset, even when nothing was pending.
    /// </summary>
    public void ConnectToCostumerCenter(string strOTP)
    {
        string strCostumerCenter = string.Empty;

        if (TsPlatform.BuildType == TsPlatform.eBuildType.INNER)
        {
            strCostumerCenter = _strInner;
        }
        else if (TsPlatform.BuildType == TsPlatform.eBuildType.QA)
        {
            strCostumerCenter = _strQA;
        }
        else if (TsPlatform.BuildType == TsPlatform.eBuildType.CBT)
        {
            strCostumerCenter = _strCBT;
        }
        else if (TsPlatform.BuildType == TsPlatform.eBuildType.CHECK)
        {
            strCostumerCenter = _strCheck;
        }
        else if (TsPlatform.BuildType == TsPlatform.eBuildType.LIVE)
        {
            strCostumerCenter = _strLive;
        }

        string strFenreToURL = string.Empty;

        if (eCostumreType == eCustomerCenter.e1On1)
        {
            UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)");
            strFenreToURL = string.Format(_str1on1, strCostumerCenter, EscapeQueryValue(strOTP),
                                                                            EscapeQueryValue(User.Instance.Name),
                                                                            TsPlatform.VersionInfo,
                                                                            SystemInfo.deviceModel,
                                                                            SystemInfo.operatingSystem);
            TsPlatform.Operator.OpenURL(strFenreToURL, null);
        }
        else if (eCostumreType == eCustomerCenter.eCostomer)
        {
            UIFormManager.Instance.OpenUIForm<UI_WebView>("UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)");
            strFenreToURL = string.Format(_strCotomer, strCostumerCenter, EscapeQueryValue(strOTP),
                                                                            EscapeQueryValue(User.Instance.Name),
                                                                            TsPlatform.VersionInfo,
                                                                            SystemInfo.deviceModel,
                                                                            SystemInfo.operatingSystem);
            TsPlatform.Operator.OpenURL(strFenreToURL, null);
        }
        else if (eCostumreType == eCustomerCenter.eReport)
        {
            strFenreToURL = string.Format(_strReport, strCostumerCenter, EscapeQueryValue(strOTP),
                                                                                EscapeQueryValue(User.Instance.Name),
                                                                                TsPlatform.VersionInfo,
                                                                                SystemInfo.deviceModel,
                                                                                SystemInfo.operatingSystem);
            Application.OpenURL(strFenreToURL);
        }

        eCostumreType = eCustomerCenter.eNone;
    }

    /// <summary>
    /// Percent-encodes one query value. Null or empty gives an empty string. For example, "a
    /// b&amp;c" becomes "a%20b%26c", so the value cannot break the query string.
    /// </summary>
    static string EscapeQueryValue(string value)
    {
        if (string.IsNullOrEmpty(value))
            return string.Empty;
        return System.Uri.EscapeDataString(value);
    }

    void SingleTouch_Credit()
    {

    }

    void SingleTouch_DropOut()
    {
        UIFormManager.Instance.OpenUIForm<UIDropOut>("Game_DropOut", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    void SingleTouch_Grade()
    {
        UIFormManager.Instance.OpenUIForm<UIGradeBox>("Game_GradeBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    /// <summary>
    /// Writes the given text into the NPA code label. The label's container was hidden in
    /// BindUIControls, and nothing in this class shows it again.
    /// </summary>
    public void SetNPACode(string strNpaCode)
    {
        _lb_NPA_Code.text = strNpaCode;
    }
}
