/// <summary>
/// The popup after a lost single battle that offers to retry it ("Battle_Fail_Result_Retry"): the battle screen
/// sets what giving up and retrying do (OnClickGiveUp, OnClickRetry) and opens it.
/// </summary>
public class UIBattleFinish_FailRetryPopup : UIForm
{
	public delegate void OnClick();

	public OnClick OnClickGiveUp;
	public OnClick OnClickRetry;

	private UIButton _btnGiveUp;
	private UIButton _btnRetry;

	public override void BindUIControls()
	{
		BindControl(ref _btnGiveUp, "Btn_GiveUp");
		BindControl(ref _btnRetry, "Btn_Retry");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnGiveUp, BtnClick_GiveUp);
		BindEvent(_btnRetry, BtnClick_Retry);
	}

	public void BtnClick_GiveUp()
	{
		if (OnClickGiveUp != null)
			OnClickGiveUp();
	}

	public void BtnClick_Retry()
	{
		if (OnClickRetry != null)
			OnClickRetry();
	}
}
