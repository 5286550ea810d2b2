/*
 * Runs the character-name form in two steps tracked by _isCheckName. In the first step,
 * BtnClick_OK checks the typed name for emptiness, filtered characters, and the table's minimum
 * and maximum length, then sends a name-check request. Calling CheckGameName switches to the
 * second step: it hides the input area and shows a confirm text containing the name. In the second
 * step, OK sends a name-set request with the name and the hero kind taken from the hero-select
 * form. If the game socket is down, either step starts auto-login, and _AutoLoginCallback sends
 * the request for the current step.
 */
using UnityEngine;
using MelreLix;
using foundation;
using IgaworksUnityAOS;

public class UIGameNameCreation : UIForm 
{
	private UIInput 	_input_GameName;
	
	private UILabel		_label_ErrorGN;
	
	private UILabel		_labelTitle;
	private UILabel		_labelPanelInfo;
	private UILabel		_labelBtnCancel;
	private UILabel		_labelBtnOk;
	private UILabel		_labelCheck;
	
	private Transform	_makeName;
	
	private UIButton 	_btnOk;
	private UIButton 	_btnClose;
	
	/// <summary>
	/// False while the name is being typed and true after CheckGameName. It picks which request OK
	/// and _AutoLoginCallback send, and what Cancel does.
	/// </summary>
	private bool 		_isCheckName;
	

	public override void BindUIControls()
	{
		BindControl(ref _input_GameName,	"Input_AC_Name");
		
		BindControl(ref _label_ErrorGN,		"Label_Info02");
		BindControl(ref _labelTitle,		"Label_Title");
		BindControl(ref _labelPanelInfo,	"Label_Info01");
		BindControl(ref _labelBtnCancel,	"LabelCancel");
		BindControl(ref _labelBtnOk,		"LabelOk");
		BindControl(ref _btnOk,				"Btn_OK");
		BindControl(ref _btnClose, 			"Btn_Cancel");
		BindControl(ref _labelCheck, 		"Label_Check");
		BindControl(ref _makeName, 			"MakeName");
	}
	
	public override void BindUIEvents()
	{
		BindEvent(_btnOk, 	BtnClick_OK);
		BindEvent(_btnClose, 	BtnClick_Close);
	}

	public override void Init()
	{
		base.Init();
		
		_labelTitle.text		= TableTextBeforePatch.Instance.GetText("14");
		_labelPanelInfo.text	= TableTextBeforePatch.Instance.GetText("15");
		_labelBtnCancel.text	= TableTextBeforePatch.Instance.GetText("16");
		_labelBtnOk.text		= TableTextBeforePatch.Instance.GetText("17");
	}

	public override void Close()
	{
		base.Close();
			
		// Close resets the error label, the input and the check text, and restores the input area,
		// so the next open starts with the first step's layout.
		NGUITools.SetActive(_label_ErrorGN.gameObject, false);
		_label_ErrorGN.text = string.Empty;
		
		_input_GameName.value = string.Empty;
		
		_labelCheck.text = string.Empty;
		
		_makeName.gameObject.SetActive(true);
		_labelCheck.gameObject.SetActive(false);
	}
	
	private void BtnClick_OK()
	{
		if (_isCheckName == false)
		{
			string strName = _input_GameName.value;
			if(strName.Length == 0)
			{
				ShowErrorLabel_NoName();				
			}		
			else if ( InputUtility.IsFilterSpecialCharacters( strName ) ) 
			{
				ShowErrorLabel_Fail();
			}
			else if(strName.Length < NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.NAME_LENGTH_MIN)
				|| strName.Length > NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.NAME_LENGTH_MAX))
			{
				ShowErrorLabel_NameLengthFail();
			}
			else
			{
                if (PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected())
                {

                    // CheckPacketManager gates each request. A disabled request returns without
                    // sending, and the request is disabled right after it is sent, so repeated
                    // taps do not resend it while it stays disabled.
                    if (CheckPacketManager.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ) == false)
                        return;

					PROTOCOL.GAME.GS_USER_NAME_CHECK_REQ pakcet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_USER_NAME_CHECK_REQ>();
					TKMarshal.StringChar(_input_GameName.value, ref pakcet.name);
                    PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ, pakcet);
					Core.Memory.ObjectPools.Release(pakcet);

                    CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ, false);
                }
                else
                {
                    // With the socket down, nothing is sent here. Auto-login is started, and its
                    // callback sends the request for whichever step is current when it runs.
                    NrAttemptLogin.Instance.StartAutoLogin(_AutoLoginCallback);
                }
				
			}
		}
		else
		{
            if (PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected())
            {

                if (CheckPacketManager.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ) == false)
                    return;

				// On Android devices outside the editor, a first-time-experience event is reported
				// through the plugin before the name-set request is sent.
				if(!TsPlatform.IsEditor && TsPlatform.IsAndroid)
					IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Game Name Set");
				
				// The leader kind sent with the name is read from the hero-select form at the
				// moment of sending.
				int heroKind =  UIFormManager.Instance.GetUIForm<UIHeroSelect_Menu>("Hero_Select_Menu", "UI Root (2D)").GetHeroKind();

				PROTOCOL.GAME.GS_USER_NAME_SET_REQ pakcet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_USER_NAME_SET_REQ>();
				TKMarshal.StringChar(_input_GameName.value, ref pakcet.Name);
				pakcet.LeaderKind = heroKind;
                 PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ, pakcet);
				Core.Memory.ObjectPools.Release(pakcet);

                CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ, false);
            }
            else
            {
                NrAttemptLogin.Instance.StartAutoLogin(_AutoLoginCallback);
            }

        }
	}

    private void _AutoLoginCallback()
    {
        // Repeats BtnClick_OK's sending for the current step, without the local name checks or the
        // Android event. The same packet gate applies.
        if (_isCheckName == false)
        {
            if (CheckPacketManager.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ) == false)
                return;

            PROTOCOL.GAME.GS_USER_NAME_CHECK_REQ pakcet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_USER_NAME_CHECK_REQ>();
            TKMarshal.StringChar(_input_GameName.value, ref pakcet.name);
            PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ, pakcet);
            Core.Memory.ObjectPools.Release(pakcet);

            CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_CHECK_REQ, false);

        }
        else
        {
            if (CheckPacketManager.Instance.CheckPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ) == false)
                return;

            int heroKind = UIFormManager.Instance.GetUIForm<UIHeroSelect_Menu>("Hero_Select_Menu", "UI Root (2D)").GetHeroKind();

            PROTOCOL.GAME.GS_USER_NAME_SET_REQ pakcet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_USER_NAME_SET_REQ>();
            TKMarshal.StringChar(_input_GameName.value, ref pakcet.Name);
            pakcet.LeaderKind = heroKind;
            PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ, pakcet);
            Core.Memory.ObjectPools.Release(pakcet);

            CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_NAME_SET_REQ, false);
        }
    }
	private void BtnClick_Close()
	{
		// In the first step, Cancel closes the form. In the second step it returns to name entry
		// and clears the typed name. In both cases the step flag is reset to name entry.
		if (_isCheckName == false)
		{
			Close();
		}
		else
		{
			_labelCheck.gameObject.SetActive(false);
			_makeName.gameObject.SetActive(true);	
			_input_GameName.value = string.Empty;
			_labelCheck.text = string.Empty;
		}
		
		_isCheckName = false;
	} 

	public void ShowErrorLabel_NoName()
	{
		_label_ErrorGN.text = TableTextBeforePatch.Instance.GetText("18");
		NGUITools.SetActive(_label_ErrorGN.gameObject, true);
	}
	public void ShowErrorLabel_AlreadyName()
	{
		_label_ErrorGN.text = TableTextBeforePatch.Instance.GetText("19");
		NGUITools.SetActive(_label_ErrorGN.gameObject, true);	
	}
	public void ShowErrorLabel_Fail()
	{
		_label_ErrorGN.text = TableTextBeforePatch.Instance.GetText("20");
		NGUITools.SetActive(_label_ErrorGN.gameObject, true);	
	}
	public void ShowErrorLabel_NameLengthFail()
	{
		// The length error fills the min and max parameters of text 140 with the same constants
		// that BtnClick_OK checks against.
		string text = string.Empty;
		TextParser.Instance.ReplaceParam(ref text, TableTextBeforePatch.Instance.GetText("140"), "min", NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.NAME_LENGTH_MIN), "max", NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.NAME_LENGTH_MAX) );
		_label_ErrorGN.text = text;
		NGUITools.SetActive(_label_ErrorGN.gameObject, true);	
	}
	public void ShowErrorLabel_ReservedName()
	{
		_label_ErrorGN.text = TableTextBeforePatch.Instance.GetText("87");
		NGUITools.SetActive(_label_ErrorGN.gameObject, true);	
	}
	
	public void CheckGameName()
	{
		_isCheckName = true;
		_labelCheck.gameObject.SetActive(true);
		_makeName.gameObject.SetActive(false);	
		
		_label_ErrorGN.text = string.Empty;
		_label_ErrorGN.gameObject.SetActive(false);
		string answer = TableText.Instance.GetTextByInterface("839");
		_labelCheck.text = answer.Replace("@UserName@", _input_GameName.value);
	}
}
