/// <summary>The bundle kinds of a character's part meshes. PartSystem loads a part mesh under its TsBundle.ItemType
/// and gives back the part index as the item type less PART_HELMET, so each value is the item type of its part slot.</summary>
public enum eBundleItem
{
	BundleCharacterCommon_Head = (int)TsBundle.ItemType.PART_HELMET,
	BundleCharacterCommon_Arm_Right = (int)TsBundle.ItemType.PART_AMOR,
	BundleCharacterCommon_Arm_Left = (int)TsBundle.ItemType.PART_GLOVE,
	BundleCharacterCommon_Body = (int)TsBundle.ItemType.PART_BOOTS,
	BundleCharacterCostume_Head = (int)TsBundle.ItemType.PART_COSTUME_CAP,
	BundleCharacterCostume_Body = (int)TsBundle.ItemType.PART_COSTUME_DRESS,
}
