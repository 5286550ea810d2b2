/*
 * Handles the chat button and its short-lived preview window. SetControls binds the panel, text
 * window, button and label from the owning form and hooks the button to the ClickChatting
 * delegate. SetChattingMessage shows a one-line colored preview and restarts a 5-second timer that
 * hides the window and clears it.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIChattingNotice : MonoBehaviour 
{
	Transform _trPanel;
	Transform _trTextWindow;

	UIButton _btnChatting;
	UILabel _labelChattingMessage;

	public delegate void DelegateClick();
	DelegateClick _clickChatting;
	public DelegateClick ClickChatting { set { _clickChatting = value; } }

	public void SetControls(UIForm uiForm)
	{
		uiForm.BindControl(ref _trPanel, "Lobby-Chatting");
		uiForm.BindControl(_trPanel, ref _trTextWindow, "Chatting_TextWindow");
		uiForm.BindControl(_trPanel, ref _btnChatting, "Button_Chatting");
		uiForm.BindControl(_trPanel, ref _labelChattingMessage, "Label_ChatText");

		SetEvents(uiForm);
	}

	void SetEvents(UIForm uiForm)
	{
		uiForm.BindEvent(_btnChatting, new EventDelegate.Callback(BtnClick_Chatting));
	}

	/// <summary>
	/// The panel is always activated; only the button follows bValue.
	/// </summary>
	public void SetActive(bool bValue)
	{
		NGUITools.SetActive(_trPanel.gameObject, true);
		NGUITools.SetActive(_btnChatting.gameObject, bValue);
	}

	public void SetPosition(Vector3 vecPos)
	{
		_btnChatting.transform.localPosition = vecPos;
	}

	void BtnClick_Chatting()
	{
		if( _clickChatting != null )
			_clickChatting();
	}
			
	public void SetChattingMessage(Define.eChattingTabType eType, string strMessage)
	{
		string fontColor = "[FFFFFF]"; // Initialize white

		// Setting Font Color
		fontColor = NrTSingleton<NrChattingManager>.Instance.GetMessageFontColor(eType);

		NGUITools.SetActive(_trTextWindow.gameObject, true);

		// Format: color tag, bracketed tab name, a space, then the message.
		_labelChattingMessage.text = MelreLix.StringBuilder.StringFormat("{0}[{1}] {2}", fontColor, NrTSingleton<NrChattingManager>.Instance.GetChattingType(eType), strMessage);

		// Cancelling before Invoke makes each new message restart the timer, so an earlier timer
		// cannot hide it early.
		CancelInvoke("TurnOffTextWindow");
		
		Invoke("TurnOffTextWindow", 5.0f);
	}

	void TurnOffTextWindow()
	{
		NGUITools.SetActive(_trTextWindow.gameObject, false);
		_labelChattingMessage.text = string.Empty;
	}
}
