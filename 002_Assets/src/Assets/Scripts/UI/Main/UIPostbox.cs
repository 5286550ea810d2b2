/// <summary>
/// Binds "Btn_Close" and wires it so that a click closes this form through UIFormManager under the
/// key "Lobby_Community_Mail".
/// </summary>
public class UIPostbox : UIForm
{
    private UIButton _btnClose;

    public override void BindUIControls()
    {
        BindControl(ref _btnClose, "Btn_Close");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, BtnClick_Close);
    }

    public void BtnClick_Close()
    {
        UIFormManager.Instance.CloseUIForm<UIPostbox>("Lobby_Community_Mail");
    }
}
