using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>The coupon box of the options: the player types a coupon number and sends it (GS_COUPON_USE_REQ);
/// the game server's answer (GS_COUPON_USE_ACK) comes back through Process_CouponUse, which tells the result
/// and closes the box when the coupon was taken.</summary>
public class UICouponBox : UIForm
{
	UIInput _inputCoupon = null;
	UIButton _btnOK = null;
	UIButton _btnClose = null;

	public override void BindUIControls()
	{
		BindControl(ref _inputCoupon, "Input_Coupon");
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
		string strCoupon = (_inputCoupon != null) ? _inputCoupon.value.Trim() : string.Empty;
		if (strCoupon.Length == 0)
			return;
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_COUPON_USE_REQ))
			return;

		GS_COUPON_USE_REQ req = Core.Memory.ObjectPools.Acquire<GS_COUPON_USE_REQ>();
		TKMarshal.StringChar(strCoupon, ref req.Coupon_Number);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_COUPON_USE_REQ, req);
		Core.Memory.ObjectPools.Release(req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_COUPON_USE_REQ);
	}

	public void Process_CouponUse(GS_COUPON_USE_ACK ack)
	{
		if (ack == null)
			return;
		User.Instance.SetSendPacket(ePACKET_ID.GS_COUPON_USE_REQ, 0f);
		if (ack.i32Result == 0)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("coupon_success"));
			if (_inputCoupon != null)
				_inputCoupon.value = string.Empty;
			Close();
		}
		else
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("coupon_fail"));
		}
	}
}
