/*
 * Shows the terms consent panel in one of two modes set by Init. In account-creation mode, both
 * consent toggles must be ticked before the confirm button is enabled. In lobby mode, the toggles
 * are hidden and confirm is enabled from the start. Open reads the mode stored by Init, which
 * defaults to eCreateAccount, and clears both toggles. Confirming stores the FIRST_LOGIN player
 * pref and closes the form. The two read buttons each open a web view form and then load a terms
 * page in it.
 */
using UnityEngine;
using MelreLix;
using foundation;

public class UIAccessTerms : UIForm
{
	/// <summary>
	/// 이용 약관
	/// </summary>
	private const string _strRead1 = "http://terms.example/common/center/useterms_mobile.html";
	/// <summary>
	/// 통합 개인정보 처리방침
	/// </summary>
	private const string _strRead2 = "http://terms.example/common/center/unitedprivacy_mobile.html";

	/// <summary>
	/// 통합 개인정보 처리방침
	/// </summary>
	private const string _strRead3 = "http://terms.example/common/center/unitedprivacy_mobile.html";
	
	/// <summary>
	/// Mode passed to Init; the field's default value 0 is eCreateAccount.
	/// </summary>
	public enum eAccessTermsType
	{
		eCreateAccount = 0,
		eLobby = 1,
	}
	
	private UIToggle 	_toggleOk1;
	private UIToggle 	_toggleOk2;
	private UIButton 	_btnOk_confirm;
	private UIButton 	_btnRead1;
	private UIButton 	_btnRead2;
	private UILabel 	_labelTitle_main;
	private UILabel 	_labelTitle1;
	private UILabel 	_labelTitle2;
	private UILabel 	_labelRead1;
	private UILabel 	_labelRead2;
	private UILabel 	_labelConfirm;
	
	private eAccessTermsType _eATtype;
	
	

	public override void BindUIControls()
	{
		BindControl(ref _toggleOk1,			"Btn_OK_01");
		BindControl(ref _toggleOk2,			"Btn_OK_02");
		BindControl(ref _btnOk_confirm,			"Btn_Confirm");
		BindControl(ref _btnRead1,	"Btn_Detail_01");
		BindControl(ref _btnRead2,	"Btn_Detail_02");
		BindControl(ref _labelTitle_main,		"Label_Title");
		BindControl(ref _labelTitle1,			"Title_Label_01");
		BindControl(ref _labelTitle2,			"Title_Label_02");
		BindControl(ref _labelRead1,			"Label_Detail_01");
		BindControl(ref _labelRead2,			"Label_Detail_02");
		BindControl(ref _labelConfirm,			"Label_confirm");
	}
	
	public override void BindUIEvents()
	{
		BindEvent( _toggleOk1, 		Click_CheckTerms );
		BindEvent( _toggleOk2, 		Click_CheckTerms );
		BindEvent( _btnOk_confirm, 	BtnClick_Confirm );
		BindEvent( _btnRead1, 	BtnClick_Read1 );
		BindEvent( _btnRead2, 	BtnClick_Read2 );
	}
	
	public override void Open()
	{
		base.Open();
		
		// The confirm label and its enabled state are rebuilt on every open, because the toggles
		// are reset to unticked just below.
		_SetComformButton(_eATtype == eAccessTermsType.eLobby);
		_toggleOk1.value = false;
		_toggleOk2.value = false;
		
		_labelTitle_main.text	= TableTextBeforePatch.Instance.GetText("66");
		_labelTitle1.text		= TableTextBeforePatch.Instance.GetText("67");
		_labelTitle2.text		= TableTextBeforePatch.Instance.GetText("68");
		_labelRead1.text		= TableTextBeforePatch.Instance.GetText("70");
		_labelRead2.text		= TableTextBeforePatch.Instance.GetText("70");
	}
	
	public override void Close()
	{
		base.Close();
		Closing = true;
	}
	
	public void Init(eAccessTermsType eType)
	{
		_eATtype = eType;
		
		if( eType == eAccessTermsType.eCreateAccount )
		{
			_SettingUIControls(true);
		}
		else if(eType == eAccessTermsType.eLobby)
		{
			_SettingUIControls(false);
		}
	}
	
	private void _SettingUIControls(bool isShow)
	{
		_toggleOk1.gameObject.SetActive(isShow);
		_toggleOk2.gameObject.SetActive(isShow);
		// Shown toggles start with confirm disabled until both are ticked. Hidden toggles mean
		// lobby mode, where confirm starts enabled.
		_SetComformButton(!isShow);
	}
	
	// 동의함 버튼
	private void ConfirmAccess()
	{
		// Both toggles are checked again here, although confirm stays disabled until both are
		// ticked. In lobby mode both checks are skipped. A failed check shows a notice from the
		// pre-patch text table and leaves the form open without saving the pref.
		if( _eATtype == eAccessTermsType.eCreateAccount && _toggleOk1.value == false )
		{
			string strText = TableTextBeforePatch.Instance.GetText("83");
			UIFormManager.Instance.OpenNotify(strText, 2.5f, 0f);
			return;
		}
		
		if( _eATtype == eAccessTermsType.eCreateAccount && _toggleOk2.value == false )
		{
			string strText = TableTextBeforePatch.Instance.GetText("84");
			UIFormManager.Instance.OpenNotify(strText, 2.5f, 0f);
			return;
		}
		
		PlayerPrefs.SetInt("FIRST_LOGIN", 1);
		
		UIFormManager.Instance.CloseUIForm<UIAccessTerms>("LOGIN_ACCESSTERMS");
	}
	
	// 확인 버튼/텍스트 조작
	private void _SetComformButton(bool isEnable)
	{
		// The colour goes in as an inline label colour tag in front of the text for key 89, so the
		// label turns grey along with the disabled button.
		string strColor = "[D2D2D2]";
		
		if(isEnable == true)
			strColor = "[FFC09A]";
		
		_labelConfirm.text = StringBuilder.StringFormat("{0}{1}", strColor, TableTextBeforePatch.Instance.GetText("89"));
		
		_btnOk_confirm.isEnabled = isEnable;
	}
	
	// 체크박스 클릭
	private void Click_CheckTerms()
	{
		// Either toggle click re-checks both, and confirm is enabled only when both are ticked.
		if(_toggleOk1.value == true && _toggleOk2.value == true)
		{
			_SetComformButton(true);
		}
		else
		{
			_SetComformButton(false);
		}
	}
	
	// 확인 버튼 클릭
	private void BtnClick_Confirm()
	{
		ConfirmAccess();
	}
	
	// 약관 읽기 버튼 클릭1
	private void BtnClick_Read1()
	{
		UIFormManager.Instance.OpenUIForm<UI_WebView>( "UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		TsPlatform.Operator.OpenURL( _strRead1, null, true, true, false, false);
	}
	
	// 약관 읽기 버튼 클릭2
	private void BtnClick_Read2()
	{
		UIFormManager.Instance.OpenUIForm<UI_WebView>( "UI_WebView", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		
		// The page opened by the second read button depends on the current mode.
		if(_eATtype == eAccessTermsType.eCreateAccount)
		{
			TsPlatform.Operator.OpenURL( _strRead2, null, true, true, false, false);
		}
		else if(_eATtype == eAccessTermsType.eLobby)
		{
			TsPlatform.Operator.OpenURL( _strRead3, null, true, true, false, false);
		}
	}
}
