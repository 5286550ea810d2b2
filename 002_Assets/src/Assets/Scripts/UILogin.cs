/*
 * Runs the login screen: it binds named child controls, fills their texts from
 * TableTextBeforePatch, and reconnects from its button and callback handlers by quitting the auth,
 * game and battle connections before calling BaseNet_Auth.ConnectAuth. The Google, Facebook and
 * Teldetec buttons share one click lock (_bIsClickButton with _fClickTimer): a click hides all
 * three, and UpdateForm shows them again after three seconds of real time. Server choice and the
 * last login live in PlayerPrefs: the server-button handler writes SERVER_IP, SERVER_NAME and
 * CURRENT_SELECTED_SERVER, and SettingServerInfo reads them back, while the saved id and AuthType
 * shape Init and Open. Send_LoginPakcet builds the id/password login request from the input fields
 * plus device data.
 */
using UnityEngine;
using PROTOCOL;
using foundation;
using PROTOCOL.GAME;
using System;

/// <summary>
/// Login form driven by UIForm's lifecycle: BindUIControls fills the control fields, Init and
/// BindUIEvents use them, and UpdateForm runs the click-lock timeout.
/// </summary>
public class UILogin : UIForm
{
    public const string NAME = "UILogin";

    #region UI Variables

    private UIInput _inputID;
    private UIInput _inputPW;
    private UILabel _labelVersion;
    #endregion

    #region ServerInfo Variables

    [SerializeField]
    private string    _ServerIP;					// 기본서버목록 중에 Get/Set하는 Key로 쓰인다.
    /// <summary>
    /// Holds the server name decoded from the Base64 SERVER_NAME preference.
    /// </summary>
    private string    _ServerName;					// 현재 연결된 서버 명.

    private GameObject        _currentSelectedServerButton;
    /// <summary>
    /// Index into the children of ServerButtons. It is persisted as CURRENT_SELECTED_SERVER and
    /// used to colour the selected server's IP label.
    /// </summary>
    private int         _currentSelectedServerNumber;
    #endregion
    /// <summary>
    /// The member order fixes the array slots: FACEBOOK is 0, GOOGLE is 1 and GUEST is 2, and MAX
    /// (3) is only the array length.
    /// </summary>
    private enum eLoginType
    {
        FACEBOOK,
        GOOGLE,
        GUEST,
        MAX,
    }

    private GameObject _Inputs;
    
    private UIButton _uiOkButton;
    private UILabel _labelLogin;

    private UIButton _uiGoogleButton;
    private UIButton _uiFacebookButton;
    private UIButton _uiTeldetecButton;
    
    private UIButton _uiCreateAccount;
    private UILabel _labelAccountCreation;

    /// <summary>
    /// Real-time stamp of the last social or guest button click. UpdateForm compares it with
    /// Time.realtimeSinceStartup to release the click lock.
    /// </summary>
    private float _fClickTimer;
    /// <summary>
    /// While true, the three login buttons ignore clicks and stay hidden, until UpdateForm clears
    /// it after three seconds.
    /// </summary>
    private bool _bIsClickButton;

    /// <summary>
    /// Labels on the login buttons, indexed by eLoginType, so the array holds three slots.
    /// </summary>
    private UILabel[] _uiLabels = new UILabel[(int)eLoginType.MAX];
    /// <summary>
    /// Labels shown on the per-type login markers. BindUIControls gives all three the same text id,
    /// "141".
    /// </summary>
    private UILabel[] _uiLabels_logined = new UILabel[(int)eLoginType.MAX];

    /// <summary>
    /// Markers for each login type, indexed by eLoginType. Open shows only the one matching the
    /// saved AuthType.
    /// </summary>
    private Transform[] trLoginInfo = new Transform[(int)eLoginType.MAX];


    //버튼 Parent Transform
    private Transform _uiServerButtons;
    private Transform _uiToyLoginButtons;
    private Transform _uiInputButtons;
    private Transform _uiServerList;

    public string ServerIP
    {
        get 
        {
            return _ServerIP;
        }
    }

    public string ServerName
    {
        get
        {
            return _ServerName;
        }
    }

    /// <summary>
    /// Loads the saved server selection once. The selected-button colouring inside it looks up
    /// ServerButtons under UIObject, so UIObject must already exist here.
    /// </summary>
    void Start()
    {
        SettingServerInfo();
	}

    public override void Open()
    {
        base.Open();

        // Outside dev builds the server list and the id/password panel are hidden and only the
        // ToyLogin buttons are offered.
        if ( TsPlatform.IsDev() == false )
        {
            if (null != _uiServerList)
            {
                _uiServerList.gameObject.SetActive(false);
            }

            _uiToyLoginButtons.gameObject.SetActive(true);
            _uiInputButtons.gameObject.SetActive(false);
        }

        if( UIFormManager.Instance.GetUIForm<UIMessageBox>("MESSAGEBOX", "UI Root (2D)", TsLoadRequest.LoadType.None) != null )
        {
            UIFormManager.Instance.CloseUIForm<UIMessageBox>("MESSAGEBOX");
        }

        // The access terms form opens whenever the FIRST_LOGIN key is absent; this form never sets
        // that key.
        if( !PlayerPrefs.HasKey("FIRST_LOGIN") )
        {
            UIAccessTerms accessterms = UIFormManager.Instance.OpenUIForm<UIAccessTerms>("LOGIN_ACCESSTERMS", TsLoadRequest.LoadType.None, "UI Root (2D)");
            accessterms.Init(UIAccessTerms.eAccessTermsType.eCreateAccount);
        }

        // AuthType defaults to 0 when nothing is saved, and 0 matches none of the branches below,
        // so every marker and button keeps its current state.
        int lastauthtype = PlayerPrefs.GetInt("AuthType", 0);

        // The value is cast to byte before comparing. Value 2 shows marker slot 0 (FACEBOOK) and
        // enlarges the Facebook button to 1.2 scale. In this branch the button scaling runs only
        // when all three markers are bound.
        if ( (byte)lastauthtype == 2 )
        {
            if( null != trLoginInfo[0] && null != trLoginInfo[1] && null != trLoginInfo[2] )
            {
                trLoginInfo[0].gameObject.SetActive(true);
                trLoginInfo[1].gameObject.SetActive(false);
                trLoginInfo[2].gameObject.SetActive(false);

                if ( _uiFacebookButton )
                {
                    _uiFacebookButton.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
                }

                if ( _uiGoogleButton )
                {
                    _uiGoogleButton.transform.localScale = Vector3.one;
                }

                if ( _uiTeldetecButton )
                {
                    _uiTeldetecButton.transform.localScale = Vector3.one;
                }
            }
        }
        else if ( (byte)lastauthtype == 6 )
        {
            if( null != trLoginInfo[0] && null != trLoginInfo[1] && null != trLoginInfo[2] )
            {
                trLoginInfo[0].gameObject.SetActive(false);
                trLoginInfo[1].gameObject.SetActive(true);
                trLoginInfo[2].gameObject.SetActive(false);
            }

            if ( _uiFacebookButton )
            {
                _uiFacebookButton.transform.localScale = Vector3.one;
            }

            if ( _uiGoogleButton )
            {
                _uiGoogleButton.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
            }

            if ( _uiTeldetecButton )
            {
                _uiTeldetecButton.transform.localScale = Vector3.one;
            }
        }
        else if ( (byte)lastauthtype == 10 )
        {
            if( null != trLoginInfo[0] && null != trLoginInfo[1] && null != trLoginInfo[2] )
            {
                trLoginInfo[0].gameObject.SetActive(false);
                trLoginInfo[1].gameObject.SetActive(false);
                trLoginInfo[2].gameObject.SetActive(true);
            }

            if ( _uiFacebookButton )
            {
                _uiFacebookButton.transform.localScale = Vector3.one;
            }

            if ( _uiGoogleButton )
            {
                _uiGoogleButton.transform.localScale = Vector3.one;
            }

            if ( _uiTeldetecButton )
            {
                _uiTeldetecButton.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
            }
        }
    }    
    #region Base Func
    /// <summary>
    /// UIControl 데이타 바인드.
    /// </summary>
    public override void BindUIControls()
    {
        // Each BindControl fills a field by child name, so renaming an object in the prefab needs
        // the same change here. The label and marker arrays below are filled slot by slot with the
        // eLoginType index.
        BindControl<UIButton>(ref _uiCreateAccount, "Btn_AccountCreation");
        BindControl<UIButton>(ref _uiOkButton, "Btn_Login");

        BindControl<UIButton>(ref _uiGoogleButton, "Btn_Google");
        BindControl<UIButton>(ref _uiFacebookButton, "Btn_Facebook");
        BindControl<UIButton>(ref _uiTeldetecButton, "Btn_Teldetec");

        BindControl<UILabel>(ref _labelAccountCreation, "Label_AccountCreation");
        BindControl<UILabel>(ref _labelLogin, "Label_Login");

        BindControl<UIInput>(ref _inputID, "Input_ID");
        BindControl<UIInput>(ref _inputPW, "Input_PW");
        BindControl<UILabel>(ref _labelVersion, "Version Label");

        BindControl<Transform>(ref _uiServerButtons, "ServerButtons");
        BindControl<Transform>(ref _uiToyLoginButtons, "ToyLogin");
        BindControl<Transform>(ref _uiInputButtons, "Input");
        BindControl<Transform>(ref _uiServerList, "ServerList");

        BindControl<UILabel>(ref _uiLabels[(int)eLoginType.FACEBOOK], "Label_Facebook");
        BindControl<UILabel>(ref _uiLabels[(int)eLoginType.GOOGLE], "Label_Google");
        BindControl<UILabel>(ref _uiLabels[(int)eLoginType.GUEST], "Label_Guest");

        // Texts are set only for labels that were found, so a prefab missing one of them still
        // binds without error.
        if( _uiLabels[(int)eLoginType.FACEBOOK] )
        {
            _uiLabels[(int)eLoginType.FACEBOOK].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("143");
        }

        if( _uiLabels[(int)eLoginType.GOOGLE] )
        {
            _uiLabels[(int)eLoginType.GOOGLE].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("142");
        }

        if( _uiLabels[(int)eLoginType.GUEST] )
        {
            _uiLabels[(int)eLoginType.GUEST].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("144");
        }

        BindControl<Transform>(ref trLoginInfo[(int)eLoginType.FACEBOOK], "Facebook_Login_Info");
        BindControl<Transform>(ref trLoginInfo[(int)eLoginType.GOOGLE], "Google_Login_Info");
        BindControl<Transform>(ref trLoginInfo[(int)eLoginType.GUEST], "Guest_Login_Info");

        BindControl<UILabel>(ref _uiLabels_logined[(int)eLoginType.FACEBOOK], "Label_Facebook_LoginInfo");
        BindControl<UILabel>(ref _uiLabels_logined[(int)eLoginType.GOOGLE], "Label_Google_LoginInfo");
        BindControl<UILabel>(ref _uiLabels_logined[(int)eLoginType.GUEST], "Label_Guest_LoginInfo");

        if( _uiLabels_logined[(int)eLoginType.FACEBOOK] )
        {
            _uiLabels_logined[(int)eLoginType.FACEBOOK].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("141");
        }

        if( _uiLabels_logined[(int)eLoginType.GOOGLE] )
        {
            _uiLabels_logined[(int)eLoginType.GOOGLE].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("141");
        }

        if( _uiLabels_logined[(int)eLoginType.GUEST] )
        {
            _uiLabels_logined[(int)eLoginType.GUEST].text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("141");
        }
    }

    /// <summary>
    /// Control 초기화.
    /// </summary>
    public override void Init()
    {
        // Cleared on every Init. Only DoAfterAccountCreation sets it back to true.
        User.Instance.IsNewUser = false;
        _inputID.defaultText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3");
        _inputPW.defaultText = NrTSingleton<TableTextBeforePatch>.Instance.GetText("4");

        if (null != UIObject)
        {
            var savedID = PlayerPrefs.GetString("id");

            // Prefills the id saved by the last Send_LoginPakcet. White text marks it as real
            // input rather than the placeholder.
            if ( string.IsNullOrEmpty( savedID ) == false )
            {
                _inputID.activeTextColor = Color.white;
                _inputID.value = PlayerPrefs.GetString("id");
            }
        }
        
        _labelAccountCreation.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("1");
        _labelLogin.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("2");

        _inputID.label.supportEncoding = true;
        _inputPW.label.supportEncoding = true;

        // Both fields share OnSubmit, which only validates and recolours; it sends nothing.
        _inputID.onSubmit.Add(new EventDelegate(OnSubmit));
        _inputPW.onSubmit.Add(new EventDelegate(OnSubmit));
        
        // Version
        _labelVersion.text = MelreLix.StringBuilder.StringFormat("{0}", TsPlatform.VersionInfo);

        // Drops any auth connection left from an earlier session before the screen is used.
        BaseNet_Auth.GetInstance().Quit();

        // On Android this may block once while the start movie is copied out of the package.
        _LoadStartMovie();
    }

    /// <summary>
    /// UIControl 이벤트 연결.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_uiOkButton, new EventDelegate.Callback(BtnClick_Login));
        BindEvent(_uiCreateAccount, new EventDelegate.Callback(BtnClick_AccountCreation));

        BindEvent(_uiGoogleButton, new EventDelegate.Callback(BtnClick_Login_Google));
        BindEvent(_uiFacebookButton, new EventDelegate.Callback(BtnClick_Login_Facebook));
        BindEvent(_uiTeldetecButton, new EventDelegate.Callback(BtnClick_Login_Teldetec));

        // Dev builds keep only the Teldetec button among the social and guest buttons.
        if (true == TsPlatform.IsDev() )
        {
            _uiGoogleButton.gameObject.SetActive( false );
            _uiFacebookButton.gameObject.SetActive( false );
        }
    }

    public override void SetControl()
    {
        
    }
    #endregion
    #region Event Fcuntion

    /// <summary>
    /// Id/password login path. It has no click lock, unlike the three buttons below, and it only
    /// checks connectivity before reconnecting.
    /// </summary>
    public void BtnClick_Login()
    {
        var IsOnline = TsPlatform.Operator.IsConnetInternet();

        if( false == IsOnline )
        {
        	UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"));
            return;
        }

        // All three connections are quit before ConnectAuth so that no game or battle session
        // stays open across the new auth connection.
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();
    }

    /// <summary>
    /// Shows the reconnection form at once, then schedules _ReLogin five seconds later. The
    /// argument is unused.
    /// </summary>
    public void ReLogin( object obj )
    {
        var reconnection = UIFormManager.Instance.OpenUIForm<UIReconnection>("RECONNECTION", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if( null != reconnection )
        {
            reconnection.ReLogin();
        }

        // Invoke looks up the method by name, so renaming _ReLogin breaks the delayed call without
        // a compile error.
        Invoke("_ReLogin", 5.0f);
    }

    private void _ReLogin()
    {
        // Closes the reconnection form only if it is still active, then runs the same reconnect
        // sequence as BtnClick_Login.
        UIReconnection reconnection = UIFormManager.Instance.FindUIForm<UIReconnection>("RECONNECTION");
        if( null != reconnection && reconnection.gameObject.activeInHierarchy )
        {
            reconnection.Close();
        }

        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();
    }

    /// <summary>
    /// Example: a click at 10.0 s keeps the lock until the first UpdateForm after 13.0 s, for
    /// instance at 13.1 s, which re-shows all three buttons. The lock is also released this way
    /// when a click stopped early because the device was offline.
    /// </summary>
    public override void UpdateForm()
    {
        if ( _bIsClickButton && ( Time.realtimeSinceStartup - _fClickTimer ) > 3.0f )
        {
            _bIsClickButton = false;
            _fClickTimer = Time.realtimeSinceStartup;

            _uiGoogleButton.gameObject.SetActive( true );
            _uiFacebookButton.gameObject.SetActive( true );
            _uiTeldetecButton.gameObject.SetActive( true );
        }
    }
    
    /// <summary>
    /// Registered as the success callback by BtnClick_Login_Google. The param is ignored, and it
    /// reconnects with the auth connection quit last, right before ConnectAuth.
    /// </summary>
    void GoogleAuthSuccess( int param )
    {
        UnityEngine.Debug.LogError("GoogleID : " + YUI.Instance.Google.GetUserID());
        
        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();
    }

    void FacebookAuthSuccess( int param )
    {
        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();
    }

    /// <summary>
    /// Shared failure callback for Google and Facebook. It only logs and leaves the buttons to come
    /// back through UpdateForm's timeout.
    /// </summary>
    void YUIAuthFailed( int param )
    {
        UnityEngine.Debug.LogError("YUIAuthFailed="+param);
    }

    /// <summary>
    /// The lock and the hiding come before the connectivity check, so an offline click still hides
    /// the buttons for three seconds.
    /// </summary>
    public void BtnClick_Login_Google()
    {
        if ( _bIsClickButton )
        {
            return;
        }

        _bIsClickButton = true;
        _fClickTimer = Time.realtimeSinceStartup;
        _uiGoogleButton.gameObject.SetActive( false );
        _uiFacebookButton.gameObject.SetActive( false );
        _uiTeldetecButton.gameObject.SetActive( false );

        var IsOnline = TsPlatform.Operator.IsConnetInternet();
        if( false == IsOnline )
        {
        	UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"));
            return;
        }
        
        if( false == TsPlatform.IsEditor && TsPlatform.IsAndroid )
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience( "Click Google Login" );
        }

        // Callbacks are registered before Login so the result reaches GoogleAuthSuccess.
        YUI.Instance.RegistAuthSuccessCallback( GoogleAuthSuccess, 0 );
        YUI.Instance.RegistAuthFailedCallback( YUIAuthFailed, 0 );
        YUI.Instance.Google.Login();

        PlayerPrefs.SetInt( "ToyLogin", 1 );
    }

    public void BtnClick_Login_Facebook()
    {
        if ( _bIsClickButton )
        {
            return;
        }

        _bIsClickButton = true;
        _fClickTimer = Time.realtimeSinceStartup;
        _uiGoogleButton.gameObject.SetActive( false );
        _uiFacebookButton.gameObject.SetActive( false );
        _uiTeldetecButton.gameObject.SetActive( false );

        var IsOnline = TsPlatform.Operator.IsConnetInternet();
        if( false == IsOnline )
        {
        	UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"));
            return;
        }
        
        if( false == TsPlatform.IsEditor && TsPlatform.IsAndroid )
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience( "Click Facebook Login" );
        }

        YUI.Instance.RegistAuthSuccessCallback( FacebookAuthSuccess, 0 );
        YUI.Instance.RegistAuthFailedCallback( YUIAuthFailed, 0 );
        YUI.Instance.Facebook.Login();

        // (int)FACEBOOK + 1 is 0 + 1 = 1, so both Google and Facebook store ToyLogin as 1.
        PlayerPrefs.SetInt( "ToyLogin", (int)UILogin.eLoginType.FACEBOOK + 1 );
    }

    public void BtnClick_Login_Email()
    {
    }

    public void BtnClick_Login_Teldetec()
    {
        if ( _bIsClickButton )
        {
            return;
        }

        _bIsClickButton = true;
        _fClickTimer = Time.realtimeSinceStartup;
        _uiGoogleButton.gameObject.SetActive( false );
        _uiFacebookButton.gameObject.SetActive( false );
        _uiTeldetecButton.gameObject.SetActive( false );

        var IsOnline = TsPlatform.Operator.IsConnetInternet();
        if( false == IsOnline )
        {
        	UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"));
            return;
        }

        // PELLADEX builds confirm guest login through a message box whose callback does the
        // connect. Other builds switch from the ToyLogin buttons to the id/password panel and
        // store ToyLogin as 0.
        if ( TsPlatform.BuildType == TsPlatform.eBuildType.PELLADEX
          || TsPlatform.BuildType == TsPlatform.eBuildType.PELLADEXDEV )
        {
            if( false == TsPlatform.IsEditor && TsPlatform.IsAndroid )
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience( "Click Guest Login" );
            }

            UIFormManager.Instance.OpenMsgBox( NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("145"), GuestLoginCallback, null );

            PlayerPrefs.SetInt( "ToyLogin", 1 );
        }
        else
        {
            _uiToyLoginButtons.gameObject.SetActive(false);
            _uiInputButtons.gameObject.SetActive(true);
            PlayerPrefs.SetInt("ToyLogin",0);
        }
    }
    /// <summary>
    /// Runs from the guest confirmation box. It reconnects first and records the last auth type as
    /// guest afterwards.
    /// </summary>
    void GuestLoginCallback( GameObject obj )
    {
        UnityEngine.Debug.LogError( "DeviceID=" + TsPlatform.Operator.GetMobileDeviceId() );

        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();

        YUI.Instance.SetLastAuthType_Guest();
    }
        
    public void BtnClick_AccountCreation()
    {
        UIFormManager.Instance.OpenUIForm<UIAccountCreation>( "LOGIN_ACCOUNTCREATION", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    /// <summary>
    /// Fills the fields with the new account and marks the user as new. Init clears that flag
    /// again.
    /// </summary>
    public void DoAfterAccountCreation(string id,string pw)
    {
        _inputID.value = id;
        _inputPW.value = pw;
        User.Instance.IsNewUser = true;
    }

    private void Input_ID(string obj)
    {
    }

    /// <summary>
    /// Reconnects only the auth connection; game and battle connections are left as they are.
    /// </summary>
    private void Input_PW(string obj)
    {
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Auth.GetInstance().ConnectAuth();
    }

    /// <summary>
    /// Validates the label text, not the input value. An empty label, or one still equal to the
    /// placeholder text set in Init ("3" for id, "4" for password), counts as missing.
    /// </summary>
    public void OnSubmit()
    {
        bool bError_1 = false;
        bool bError_2 = false;

        string szInputID = NrTSingleton<TableTextBeforePatch>.Instance.GetText("3");
        string szID = _inputID.label.text;

        if ( string.IsNullOrEmpty(szID) || szID.Equals(szInputID) )
        {
            _inputID.activeTextColor = new Color(255, 123, 0);
            bError_1 = true;
        }
        else
        {
            _inputID.activeTextColor = Color.white;
            bError_1 = false;
        }

        string szInputPW = NrTSingleton<TableTextBeforePatch>.Instance.GetText("4");
        string szPW = _inputPW.label.text;

        if ( string.IsNullOrEmpty(szPW) || szPW.Equals(szInputPW) )
        {
            _inputPW.activeTextColor = new Color(255, 123, 0);
            bError_2 = true;
        }
        else
        {
            _inputPW.activeTextColor = Color.white;
            bError_2 = false;
        }

        // Either field missing switches the OK button to the "_n" sprite; both present switch it
        // to "_h". No login is started here.
        if ( bError_1 || bError_2 )
        {
            _uiOkButton.normalSprite = "Win_B_BasicBtn02_n";
            return;
        }
        else
        {
            _uiOkButton.normalSprite = "Win_B_BasicBtn02_h";
        }
    }

    /// <summary>
    /// Login User State Send Pakcet
    /// </summary>
    public void Send_LoginPakcet()
    {
        // Unity's object-to-bool test returns early when the id input is unassigned or destroyed.
        if( false == _inputID )
        {
            return;
        }
        
        // The request comes from an object pool, and every Acquire here is matched by one Release
        // after sending.
        var sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.LS_USER_LOGIN_REQ>();
        TKMarshal.StringChar( _inputID.value, ref sendPacket.ID );
        TKMarshal.StringChar( _inputPW.value, ref sendPacket.PWD );

        // Editor runs send "0" for push token, device id, model, OS version and country code
        // instead of querying the device.
        if (true == TsPlatform.IsEditor )
        {
            TKMarshal.StringChar( "0", ref sendPacket.PUSHTOKEN );
            TKMarshal.StringChar( "0", ref sendPacket.DeviceID );
            TKMarshal.StringChar( "0", ref sendPacket.DeviceModel );
            TKMarshal.StringChar( "0", ref sendPacket.OSVersion );
            TKMarshal.StringChar( "0", ref sendPacket.CountryCode );
        }
        else
        {
            if ( TsPlatform.IsEditor == false )
            {
                // The mobile device id fills both DeviceID and NP_Token.
                string szMobileDeviceId = TsPlatform.Operator.GetMobileDeviceId();

                TKMarshal.StringChar( szMobileDeviceId, ref sendPacket.DeviceID );
                TKMarshal.StringChar( szMobileDeviceId, ref sendPacket.NP_Token );

                // Only iPhone builds whose BuildType is not DEFAULT send the real device token;
                // every other device sends "0".
                if ( TsPlatform.IsIPhone && TsPlatform.BuildType != TsPlatform.eBuildType.DEFAULT )
                {
                    string szDeviceToken = TsPlatform.Operator.GetDeviceToken();
                    TKMarshal.StringChar( szDeviceToken, ref sendPacket.PUSHTOKEN );
                }
                else
                {
                    TKMarshal.StringChar("0", ref sendPacket.PUSHTOKEN);
                    Debug.Log("PUSHTOKEN = 0");
                }

                TKMarshal.StringChar( YUI.Instance.GetCountryCode(), ref sendPacket.CountryCode );
            }
            else
            {
                TKMarshal.StringChar( "0", ref sendPacket.PUSHTOKEN );
                TKMarshal.StringChar( "0", ref sendPacket.DeviceID );
            }

            TKMarshal.StringChar( SystemInfo.deviceModel, ref sendPacket.DeviceModel );
            TKMarshal.StringChar( SystemInfo.operatingSystem, ref sendPacket.OSVersion );

            // PlatformType is 2 on Android and 3 on iPhone; on other platforms it keeps whatever
            // value the pooled packet holds. Android also sends two signature entries, types 0 and
            // 1, each with fVersion 1.0.
            if ( true == TsPlatform.IsAndroid )
            {
                sendPacket.PlatformType = 2;
                
                sendPacket.APK_KEY[0].Type = 0;
                sendPacket.APK_KEY[1].Type = 1;
                
                string szAppSignature = TsPlatform.Operator.GetAppSignature();
                TKMarshal.StringChar( szAppSignature, ref sendPacket.APK_KEY[0].APK_KEY );
                sendPacket.APK_KEY[0].fVersion = 1.0f;

                string szSecondAppSignature = TsPlatform.Operator.GetSecondAppSignature();
                TKMarshal.StringChar( szSecondAppSignature, ref sendPacket.APK_KEY[1].APK_KEY );
                sendPacket.APK_KEY[1].fVersion = 1.0f;
            }
            else if( true == TsPlatform.IsIPhone )
            {
                sendPacket.PlatformType = 3;
            }
        }

        sendPacket.AuthType = Auth_Packet.AUTH_TYPE.GEMUSERS;

        // The id is saved only after sending, and Init reads it back to prefill the id field on
        // the next open.
        SendLoginPacket.GetInstance().SendObject( 2097253, sendPacket ); //The First Login
        Core.Memory.ObjectPools.Release( sendPacket );
        PlayerPrefs.SetString("id", _inputID.value);
        _inputPW.label.supportEncoding = true;
    }

    


    /// <summary>
    /// Server List Button Click Event
    /// </summary>
    public void BtnClick_SettingServerInfo( GameObject obj )
    {
        // Order matters: preferences are written first, the old selection's label is reset to
        // white, the matching index is found by IP text, and SettingServerInfo then reloads
        // everything and paints the new selection red.
        _currentSelectedServerButton = obj;
        SettingServerInfoPlayerPrefs();

        if (null != _uiServerButtons)
        {
            _uiServerButtons.GetChild(_currentSelectedServerNumber).Find("Label_IP").GetComponent<UILabel>().color = Color.white;
            // Every button whose IP label matches is checked, so if two share an IP the last one
            // wins.
            for (int i = 0; i < _uiServerButtons.childCount; i++)
            {
                if (_uiServerButtons.GetChild(i).Find("Label_IP").GetComponent<UILabel>().text == PlayerPrefs.GetString("SERVER_IP"))
                {
                    _currentSelectedServerNumber = i;
                    PlayerPrefs.SetInt("CURRENT_SELECTED_SERVER", _currentSelectedServerNumber);
                }
            }
        }
        SettingServerInfo();
    }

    /// <summary>
    /// The name is stored as Base64 of its UTF-8 bytes, and SettingServerInfo decodes it the same
    /// way, so the two must change together.
    /// </summary>
    private void SettingServerInfoPlayerPrefs()
    {
        //서버.
        Transform serverIP = _currentSelectedServerButton.transform.FindChild("Label_IP");
        PlayerPrefs.SetString("SERVER_IP", serverIP.GetComponent<UILabel>().text);
        
        Transform serverName = _currentSelectedServerButton.transform.FindChild("Label_Name");
        var encodedServerName = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(serverName.GetComponent<UILabel>().text));
        PlayerPrefs.SetString("SERVER_NAME", encodedServerName);
    }

    /// <summary>
    /// Reads the three server preferences written by SettingServerInfoPlayerPrefs and
    /// BtnClick_SettingServerInfo, then recolours the selected button.
    /// </summary>
    private void SettingServerInfo()
    {
        //서버.
        _ServerIP = PlayerPrefs.GetString("SERVER_IP");
        _ServerName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(PlayerPrefs.GetString("SERVER_NAME")));
        _currentSelectedServerNumber = PlayerPrefs.GetInt("CURRENT_SELECTED_SERVER");

        SetSelectedButtonTextColor();
    }

    private void SetSelectedButtonTextColor()
    {
        // Returns quietly when the prefab has no ServerButtons child.
        Transform serverButtons = MelreLix.ScreenUtility.GetChild(UIObject.transform, "ServerButtons");
        if (serverButtons == null)
            return;

        Transform selectedServerButton = serverButtons.GetChild(_currentSelectedServerNumber);
        if (selectedServerButton == null)
        {
            Debug.LogWarning("Wrong SelectedServerNumber!!!");
            return;
        }

        Transform ip = selectedServerButton.Find("Label_IP");
        if (ip != null)
        {
            ip.GetComponent<UILabel>().color = Color.red;
        }
    }

    #endregion

    /// <summary>
    /// 인풋부분만 숨김
    /// </summary>
    /// <param name="IsHide"></param>
    public void HideInput(bool IsHide)
    {
        // The argument goes straight to SetActive, so true makes _Inputs active and false hides
        // it; nothing happens while _Inputs is null.
        if (_Inputs != null)
        {
            _Inputs.SetActive(IsHide);
        }
    }

    /// <summary>
    /// 로딩 최초 캐릭생성 연출 시작
    /// </summary>
    public void CreateCharacter()
    {
        // Starts the intro that begins with _PlayStartMovie; in the editor that completes at once
        // through _callbackStartMovie.
        _PlayStartMovie();
        Debug.LogError("GS_USER_NAME_SET_ACK");
    }

    private void _LoadStartMovie()
    {
        // The editor skips preparing the movie, matching _PlayStartMovie's editor shortcut.
        if ( TsPlatform.IsEditor )
        {
            return;
        }

        string szUri = string.Empty;
        string szFilename = "login_160620.mp4";

        // Chooses the movie location per platform: the app's Raw folder on iPhone, a cache copy on
        // Android, and StreamingAssets elsewhere.
        if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            szUri = Application.dataPath + "/Raw/";
        }
        else if ( Application.platform == RuntimePlatform.Android )
        {
            szUri = Application.temporaryCachePath + "/";

            // Android only use WWW to read file from StreamingAssets.
            if ( System.IO.File.Exists( szUri + szFilename ) == false )
            {
                WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + szFilename);
                while ( !www.isDone ) {}; // 게임 시작시 한번이니 블럭.

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.Log( "Error unpacking 'jar:file://" + Application.dataPath + "!/assets/" + szFilename + "'" );
                    szUri = string.Empty;
                }
                System.IO.File.WriteAllBytes(szUri + szFilename, www.bytes);
            }
        }
        else
        {
            szUri = Application.dataPath + "/StreamingAssets/";
        }
    }

    public void _PlayStartMovie()
    {
        Debug.LogError( "_PlayStartMovie" );

        // The editor skips audio muting and calls the finish callback directly, so PatchPage is
        // told the movie has finished.
        if ( TsPlatform.IsEditor )
        {
            _callbackStartMovie();
            return;
        }

        // Mutes all audio and refreshes the mute state, then fades out the login music object if
        // one named _LoginOST exists.
        TsAudio.SetMuteAllAudio( true );
        TsAudio.RefreshAllMuteAudio();

        GameObject go = GameObject.Find("_LoginOST");
        if( go != null )
        {
            LoginOST ost = go.GetComponent<LoginOST>();
            if( ost != null )
            {
                ost.FadeOut();
            }
        }
    }

    /// <summary>
    /// Tells PatchPage that the start movie has finished.
    /// </summary>
    private void _callbackStartMovie()
    {
        Debug.LogError( "_callbackStartMovie" );

        NrTSingleton<PatchPage>.Instance.SetFinishStartMovie();
    }
    private void _callbackStartMovie_Login()
    {
    }
}
