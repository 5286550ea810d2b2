using System.Collections.Generic;

/// <summary>
/// The popup after a lost battle ("Battle_Fail_Result_Dlg"): buttons that leave the battle for the smithy,
/// the heroes or the shop to grow stronger; the battle form sets what each move does (OnMoveMenu).
/// </summary>
public class UIBattleFinish_FailPopup : UIForm
{
	public enum eMoveMenu
	{
		eMoveSmithy = 0,
		eMoveHero,
		eMoveShop,
		eMax,
	}

	public delegate void OnMove();

	private UIButton[] _btnMove = new UIButton[(int)eMoveMenu.eMax];
	private UIButton _btnClose;
	private Dictionary<eMoveMenu, OnMove> _dicMove = new Dictionary<eMoveMenu, OnMove>();

	public override void BindUIControls()
	{
		BindControl(ref _btnMove[(int)eMoveMenu.eMoveSmithy], "Btn_Smithy");
		BindControl(ref _btnMove[(int)eMoveMenu.eMoveHero], "Btn_Hero");
		BindControl(ref _btnMove[(int)eMoveMenu.eMoveShop], "Btn_Shop");
		BindControl(ref _btnClose, "Btn_Close");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnMove[(int)eMoveMenu.eMoveSmithy], BtnClick_MoveSmithy);
		BindEvent(_btnMove[(int)eMoveMenu.eMoveHero], BtnClick_MoveHero);
		BindEvent(_btnMove[(int)eMoveMenu.eMoveShop], BtnClick_MoveShop);
		BindEvent(_btnClose, Close);
	}

	public void OnMoveMenu(eMoveMenu menu, OnMove onMove)
	{
		_dicMove[menu] = onMove;
	}

	public void BtnClick_MoveSmithy() { _Move(eMoveMenu.eMoveSmithy); }
	public void BtnClick_MoveHero() { _Move(eMoveMenu.eMoveHero); }
	public void BtnClick_MoveShop() { _Move(eMoveMenu.eMoveShop); }

	private void _Move(eMoveMenu menu)
	{
		OnMove onMove;
		if (_dicMove.TryGetValue(menu, out onMove) && onMove != null)
			onMove();
	}
}
