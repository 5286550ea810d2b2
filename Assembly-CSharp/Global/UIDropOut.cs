using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>The leave-the-game (account delete) box of the options: the player must type the confirm word,
/// then the request goes to the game server (GS_ACCOUNT_DELETE_SET_REQ).</summary>
public class UIDropOut : UIForm
{
	UIInput _inputWord = null;
	UIButton _btnOK = null;
	UIButton _btnClose = null;

	public override void BindUIControls()
	{
		BindControl(ref _inputWord, "Input_Word");
		BindControl(ref _btnOK, "Button_OK");
		BindControl(ref _btnClose, "Button_Close");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOK, _onClickOK);
		BindEvent(_btnClose, Close);
	}

	void _onClickOK()
	{
		string strWord = (_inputWord != null) ? _inputWord.value.Trim() : string.Empty;
		if (strWord.Length == 0)
			return;

		GS_ACCOUNT_DELETE_SET_REQ req = Core.Memory.ObjectPools.Acquire<GS_ACCOUNT_DELETE_SET_REQ>();
		TKMarshal.StringChar(strWord, ref req.WORD);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ACCOUNT_DELETE_SET_REQ, req);
		Core.Memory.ObjectPools.Release(req);
		Close();
	}
}
