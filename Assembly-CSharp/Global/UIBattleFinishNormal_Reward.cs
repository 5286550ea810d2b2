using System.Collections.Generic;

/// <summary>The reward shown when the player leaves a battle room with money earned (Battle.BattleRoomOut): the money
/// and the items got, and an OK button that closes the form and hands on to the battle (ClickOkButton).</summary>
public class UIBattleFinishNormal_Reward : UIForm
{
	public System.Action ClickOkButton = null;

	UILabel _lbMoney = null;
	UIButton _btnOk = null;

	long _i64AddMoney = 0;
	List<CDropItemInfo> _listDropItem = new List<CDropItemInfo>();

	public long AddMoney { get { return _i64AddMoney; } }
	public List<CDropItemInfo> DropItems { get { return _listDropItem; } }

	public override void BindUIControls()
	{
		BindControl(ref _lbMoney, "Label_Money");
		BindControl(ref _btnOk, "Button_Ok");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOk, OnClickOk);
	}

	public void SetAquireItem(long i64AddMoney, List<CDropItemInfo> listDropItem)
	{
		_i64AddMoney = i64AddMoney;
		_listDropItem.Clear();
		if (listDropItem != null)
			_listDropItem.AddRange(listDropItem);
		if (_lbMoney != null)
			_lbMoney.text = i64AddMoney.ToString("N0");
	}

	public void OnClickOk()
	{
		Close();
		if (ClickOkButton != null)
			ClickOkButton();
	}
}
