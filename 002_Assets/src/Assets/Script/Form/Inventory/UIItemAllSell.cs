/*
 * Confirmation box for selling the listed items. SetInfo fills the count and gold labels, and the
 * sell button passes the sale to the inventory form registered as "Lobby_Inventory_Full" by
 * calling its SendSellItem.
 */
using MelreLix;
using foundation;
using UnityEngine;

public class UIItemAllSell : UIForm
{
	private UILabel m_lbText;

	private UILabel m_lbSellGold;

	private UIButton m_btClose;

	private UIButton m_btCancel;

	private UIButton m_btSell;

	private string m_strText = string.Empty;

	public override void BindUIControls()
	{
		base.BindControl<UILabel>(ref this.m_lbText, "Label_ItemAttribute");
		base.BindControl<UILabel>(ref this.m_lbSellGold, "Label_GoldNum");
		base.BindControl<UIButton>(ref this.m_btClose, "Btn_Close");
		base.BindControl<UIButton>(ref this.m_btCancel, "Equip_Button");
		base.BindControl<UIButton>(ref this.m_btSell, "Button");
	}

	public override void BindUIEvents()
	{
		// The close and cancel buttons both just close the box; no request is sent.
		this.BindEvent(this.m_btClose, new EventDelegate.Callback(this.Click_Cancel));
		this.BindEvent(this.m_btCancel, new EventDelegate.Callback(this.Click_Cancel));
		this.BindEvent(this.m_btSell, new EventDelegate.Callback(this.Click_Sell));
	}

	public override void Init()
	{
	}

	public override void Open()
	{
		base.Open();
	}

	private void Click_Cancel()
	{
		base.Close();
	}

	private void Click_Sell()
	{
		UIInventoryBox uIInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		// If that form is not found, nothing is sent, but the box still closes.
		if (uIInventoryBox != null)
		{
			uIInventoryBox.SendSellItem();
		}
		base.Close();
	}

	public void SetInfo(int i32Count, long i64SellGold)
	{
		// Builds the label from interface text "464", with the NUMBER parameter set to the item
		// count.
		NrTSingleton<TextParser>.Instance.ReplaceParam(ref this.m_strText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("464"),
			"NUMBER",
			i32Count
		});
		this.m_lbText.text = this.m_strText;
		this.m_lbSellGold.text = StringUtility.ConvertStringToMoney(i64SellGold);
	}
}
