/// <summary>
/// The item explanation popup ("Item_Explain") that reward icons, drop lists and smithy slots open when tapped:
/// it shows one item by its unique and count, or an item group (the drops of a stage or raid) by its group.
/// </summary>
public class UIItemExplain : UIForm
{
	private UILabel _lbItemUnique;
	private UILabel _lbItemNum;
	private UIButton _btnClose;

	public int ItemUnique { get; private set; }
	public long ItemNum { get; private set; }
	public long ItemGroup { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _lbItemUnique, "Label_ItemUnique");
		BindControl(ref _lbItemNum, "Label_ItemNum");
		BindControl(ref _btnClose, "Btn_Close");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, Close);
	}

	public void SetItemInfoByItemUnique(int i32ItemUnique, long i64ItemNum)
	{
		ItemUnique = i32ItemUnique;
		ItemNum = i64ItemNum;
		ItemGroup = 0;
		_SetLabels();
	}

	public void SetItemInfoByItemGroup(long i64ItemGroup)
	{
		ItemUnique = 0;
		ItemNum = 0;
		ItemGroup = i64ItemGroup;
		_SetLabels();
	}

	private void _SetLabels()
	{
		if (_lbItemUnique != null)
			_lbItemUnique.text = ItemGroup > 0 ? ItemGroup.ToString() : ItemUnique.ToString();
		if (_lbItemNum != null)
			_lbItemNum.text = ItemNum > 0 ? ItemNum.ToString() : string.Empty;
	}
}
