using UnityEngine;

// The "RECONNECTION" popup: shown while the client logs in again after losing the server
// (UILogin.ReLogin, NrAttemptLogin) and counting down the automatic retry (AutoLogin with the
// seconds left). The one who opened it closes it when the login answers or gives up.
public class UIReconnection : UIForm
{
	private UILabel _labelMessage;
	private UILabel _labelTime;

	public override void BindUIControls()
	{
		BindControl(ref _labelMessage, "Label_Message");
		BindControl(ref _labelTime, "Label_Time");
	}

	// Logging in again now: the message without a countdown.
	public void ReLogin()
	{
		Open();
		if (_labelMessage != null)
			_labelMessage.text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("28");
		if (_labelTime != null)
			_labelTime.text = string.Empty;
	}

	// Connecting again: the automatic login tries again after restTime seconds.
	public void AutoLogin(float restTime)
	{
		if (!Visible)
			Open();
		if (_labelMessage != null)
			_labelMessage.text = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("40");
		if (_labelTime != null)
			_labelTime.text = Mathf.CeilToInt(restTime).ToString();
	}
}
