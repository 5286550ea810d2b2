/// <summary>The forge's item make popup (Agit_Menu_Forge_Make); the make start answer closes it. The forge opens it
/// for the make slot that was tapped (SetSlotIndex). Its panel holds the make list, its sorts and the make buttons.</summary>
public class UIAgit_ItemMake : UIForm
{
	byte _bySlotIndex = 0;
	UIAgit_ItemMake_MovePanel _makePanel;

	public byte SlotIndex { get { return _bySlotIndex; } }

	public override void Init()
	{
		base.Init();

		if (_makePanel == null)
			_makePanel = new UIAgit_ItemMake_MovePanel();
		_makePanel.Init(this);
	}

	public override void Open()
	{
		base.Open();

		_makePanel.ShowDirect();
		_makePanel.Initialize();
	}

	public void SetSlotIndex(byte bySlotIndex)
	{
		_bySlotIndex = bySlotIndex;
		_makePanel.SetSlotIndex(bySlotIndex);
	}
}
