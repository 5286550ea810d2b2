/// <summary>The forge's item make popup (Agit_Menu_Forge_Make); the make start answer closes it. The forge opens it
/// for the make slot that was tapped (SetSlotIndex).</summary>
public class UIAgit_ItemMake : UIForm
{
	byte _bySlotIndex = 0;

	public byte SlotIndex { get { return _bySlotIndex; } }

	public void SetSlotIndex(byte bySlotIndex)
	{
		_bySlotIndex = bySlotIndex;
	}
}
