// Sizes of the inventories: by default the hero inventory holds 100 heroes (CHerosInventory's slots).
public enum eINVEN_COUNT : short
{
	INVEN_COUNT_DEFAULT = 100,
}
