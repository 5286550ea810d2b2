/*
 * Shows a system-message strip for 5 seconds. A new message cancels the pending hide and restarts
 * it.
 */
using UnityEngine;

public class UIChattingNoticeSystem : MonoBehaviour 
{
	Transform _trPanel;
	UILabel _labelSystemMessage;

	public void SetControls(UIForm uiForm)
	{
		uiForm.BindControl(ref _trPanel, "System_Message");
		uiForm.BindControl(_trPanel, ref _labelSystemMessage, "Label_SystemMessage");
	}
	
	public void SetActive(bool bValue)
	{
		NGUITools.SetActive(_trPanel.gameObject, bValue);	
	}

	public void SetSystemMessage(string strMessage)
	{
		NGUITools.SetActive(_trPanel.gameObject, true);
		
		_labelSystemMessage.text = strMessage;
		
		// Invoke looks up the method by this string, so it must match the method name exactly.
		CancelInvoke("TurnOfSystemMessage");
		Invoke("TurnOfSystemMessage", 5.0f);
	}

	void TurnOfSystemMessage()
	{
		NGUITools.SetActive(_trPanel.gameObject, false);
		_labelSystemMessage.text = string.Empty;
	}
}
