/*
 * Runs the account-creation form, where the user enters an ID and a password. BtnClick_OK first
 * drops the auth connection, then checks the ID locally and reconnects only if the ID passes.
 * Send_CREATE_USER builds the create-user request from the current inputs plus device and platform
 * data, sends it on the login channel, and then clears the inputs. The sent values stay readable
 * through SaveID and SavePW. ShowErrorLabel reveals the ID and password error labels, which Open
 * and _Init_TextValue hide again. A tutorial button, kept visible only on dev builds, flips the
 * tutorial manager's on/off flag.
 */
using UnityEngine;
using MelreLix;
using foundation;


public class UIAccountCreation : UIForm
{
	public const string NAME = "UIAccountCreation" ;
	
	private UIInput _input_AccountCreationID;
	private UIInput _input_AccountCreationPW;
	
	private UILabel _labal_ErrorID;
	private UILabel _labal_ErrorPW;
	
	private UIButton _btnOk;
	private UIButton _btnCancel;
	private UIButton _btnTutorial;
	
	private UILabel _labelOk;
	private UILabel _labelCancel;
	private UILabel _labelTitle;
	
	private string _strTutorialButtonImage_normal;
	private string _strTutorialButtonImage_disable;
	
	private string _szSaveID;
	private string _szSavePW;
	
	/// <summary>
	/// Holds the ID that _Init_TextValue captured just before clearing the inputs, so it stays
	/// readable after a send or a close.
	/// </summary>
	public string SaveID
	{
		get { return _szSaveID; }
	}
	
	public string SavePW
	{
		get { return _szSavePW; }
	}
	
	void Start() 
	{
	}
	
	public override void Open()
	{
		base.Open();
		
		NGUITools.SetActive(_labal_ErrorID.gameObject, false);
		NGUITools.SetActive(_labal_ErrorPW.gameObject, false);
	}
	
	public override void Close()
	{
		base.Close();
	}

	public override void BindUIControls()
	{
		BindControl(ref _input_AccountCreationID,		"Input_AC_ID");
		BindControl(ref _input_AccountCreationPW,		"Input_AC_PW");
		BindControl(ref _labal_ErrorID,		"Label_ID_Info");
		BindControl(ref _labal_ErrorPW,		"Label_PW_Info");
		BindControl(ref _btnOk,				"Btn_OK");
		BindControl(ref _btnCancel, 		"Btn_Cancel");
		BindControl(ref _btnTutorial, 		"Btn_Tutorial");
		BindControl(ref _labelTitle,		"Title");
		BindControl(ref _labelOk,			"LabelOk");
		BindControl(ref _labelCancel,		"LabelCancel");
		

		// Cache both sprite names so BtnClick_Tutorial can swap the button's normal sprite between
		// them.
		_strTutorialButtonImage_normal = _btnTutorial.normalSprite;
		_strTutorialButtonImage_disable = _btnTutorial.disabledSprite;
	}
	
	public override void BindUIEvents()
	{
		BindEvent(_btnOk, 			BtnClick_OK);
		BindEvent(_btnCancel, 		BtnClick_Back);
		BindEvent(_btnTutorial,		BtnClick_Tutorial );
	}
	
	public override void Init()
	{
		if(TsPlatform.IsDev()==false)
		{
			_btnTutorial.gameObject.SetActive(false);	
		}
		
		_labelTitle.text = TableTextBeforePatch.Instance.GetText("5");
		_input_AccountCreationID.defaultText = TableTextBeforePatch.Instance.GetText("8");
		_input_AccountCreationPW.defaultText = TableTextBeforePatch.Instance.GetText("9");
		_labelOk.text = TableTextBeforePatch.Instance.GetText("7");
		_labelCancel.text = TableTextBeforePatch.Instance.GetText("6");
		
		// Let the input labels parse inline colour tags.
		_input_AccountCreationID.label.supportEncoding = true;
		_input_AccountCreationPW.label.supportEncoding = true;

		// Clearing first keeps a repeated Init from adding each submit handler twice.
		_input_AccountCreationID.onSubmit.Clear();
		_input_AccountCreationPW.onSubmit.Clear();

		_input_AccountCreationID.onSubmit.Add(new EventDelegate(OnSubmitID));
		_input_AccountCreationPW.onSubmit.Add(new EventDelegate(OnSubmitPW));
	}
	
	public override void SetControl()
	{
	}

	void OnSubmitID()
	{
		// The input counts as filled only when it is non-empty and differs from the placeholder
		// text for key 8. A filled input is drawn white; otherwise it gets the other colour.
		if(_input_AccountCreationID.value != string.Empty && _input_AccountCreationID.value != TableTextBeforePatch.Instance.GetText("8"))
		{
			_input_AccountCreationID.activeTextColor = Color.white;
		}
		else
		{
			_input_AccountCreationID.activeTextColor = new Color(232, 198, 185);
		}
	}
	void OnSubmitPW()
	{
		if(_input_AccountCreationPW.value != string.Empty && _input_AccountCreationPW.value != TableTextBeforePatch.Instance.GetText("9"))
		{
			_input_AccountCreationPW.activeTextColor = Color.white;
		}
		else
		{
			_input_AccountCreationPW.activeTextColor = new Color(232, 198, 185);
		}
	}
	
	private void Input_AccountCreation_ID(string obj)
	{
	}
	
	private void Input_AccountCreation_PW(string obj)
	{
	}
	
	private void _Init_TextValue()
	{
		// The values are copied into the saved fields before the inputs are cleared; reversing
		// these steps would save empty strings.
		_szSaveID = _input_AccountCreationID.value;
		_szSavePW = _input_AccountCreationPW.value;
		
		_input_AccountCreationID.value = string.Empty;
		_input_AccountCreationPW.value = string.Empty;
	
		_labal_ErrorID.gameObject.SetActive(false);
		_labal_ErrorPW.gameObject.SetActive(false);
	}
	
	public void Send_CREATE_USER()
	{
		// The request comes from an object pool and is released right after sending, so it must
		// not be kept or used after Release.
		PROTOCOL.GAME.LS_CREATE_USER_REQ pakcet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.LS_CREATE_USER_REQ>();
        TKMarshal.StringChar(_input_AccountCreationID.value, ref pakcet.ID);
        TKMarshal.StringChar(_input_AccountCreationPW.value, ref pakcet.PWD);
		pakcet.AuthType = (int)ePACKET_TYPE.PACKET_TYPE_ACCOUNT;

        // In the editor the device id is sent empty and no platform type is set. On a device, the
        // platform type is chosen by the OS.
        if (TsPlatform.IsEditor)
        {
            TKMarshal.StringChar(string.Empty, ref pakcet.DeviceID);
        }
        else
        {
            string sDeviceId = TsPlatform.Operator.GetMobileDeviceId();
            TKMarshal.StringChar(sDeviceId, ref pakcet.DeviceID);
			if(TsPlatform.IsAndroid == true)
			{
				pakcet.PlatformType = (int)ePACKET_TYPE.PACKET_TYPE_ANDROID;
				
				// On non-dev Android builds, the first APK key slot gets type 0, the app signature
				// and version 1.0. The second slot gets only type 1.
				if( TsPlatform.IsDev() == false)
				{
					pakcet.APK_KEY[0].Type = (int)0;
					string signature = TsPlatform.Operator.GetAppSignature();
					TKMarshal.StringChar(signature, ref pakcet.APK_KEY[0].APK_KEY);
					pakcet.APK_KEY[0].fVersion = 1.0f;
					pakcet.APK_KEY[1].Type = (int)1;
				}
			}
			else
			if(TsPlatform.IsIPhone == true)
			{
				pakcet.PlatformType = (int)ePACKET_TYPE.PACKET_TYPE_IOS;
			}
        }


		
		
		PROTOCOL.SendLoginPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.eLOGIN_PACKET_ID.LS_CREATE_USER_REQ, pakcet);

		Core.Memory.ObjectPools.Release(pakcet);
        
        // The inputs are cleared only after the packet has been filled from them.
        _Init_TextValue();

	}
	
	private void BtnClick_OK()
	{
        // The auth connection is dropped before the ID is checked, even when the check then fails.
        PROTOCOL.BaseNet_Auth.GetInstance().Quit();

		string inputText = _input_AccountCreationID.value;

		if(inputText.Length == 0)
		{
			UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("10"), TableTextBeforePatch.Instance.GetText("11"));
		}
		else
		{
            // An ID with filtered special characters gets an error box instead of a new
            // connection.
            if (MelreLix.InputUtility.IsFilterSpecialID(inputText))
            {
                UIFormManager.Instance.OpenSystemMsgBox(TableTextBeforePatch.Instance.GetText("12"), TableTextBeforePatch.Instance.GetText("13"));
            }
            else
            {
                PROTOCOL.BaseNet_Auth.GetInstance().ConnectAuth();
            }
        }
	}

	private void BtnClick_Close(GameObject obj)
	{
		_Init_TextValue();
		
		UIFormManager.Instance.CloseUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION");	
	}
	
	public void BtnClick_Back()
	{
		_Init_TextValue();
		
		UIFormManager.Instance.CloseUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION");	
	}
	
	public void ShowErrorLabel()
	{
		_labal_ErrorID.gameObject.SetActive(true);
		_labal_ErrorPW.gameObject.SetActive(true);
	}

	public void BtnClick_Tutorial()
	{
		// Turning the tutorial off sets the normal sprite to the disabled sprite, so the button
		// shows the current state.
		if( TutorialManager.Instance.UsingTutorial == true )
		{
			TutorialManager.Instance.UsingTutorial = false;
			_btnTutorial.normalSprite = _strTutorialButtonImage_disable;
		}
		else
		{
			TutorialManager.Instance.UsingTutorial = true;
			_btnTutorial.normalSprite = _strTutorialButtonImage_normal;
		}
	}
}
