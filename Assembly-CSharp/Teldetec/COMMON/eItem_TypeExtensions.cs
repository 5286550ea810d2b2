namespace Teldetec.COMMON
{
	/// <summary>The rank kind of an item type (weapon, defense, accessory, costume), as ITEM_INFO.GetItemRankType gives it for an item.</summary>
	public static class eItem_TypeExtensions
	{
		public static eITEM_RANK_TYPE GetItemRankType(this eItem_Type eItemType)
		{
			switch (eItemType)
			{
			case eItem_Type.SWORD:
			case eItem_Type.SPEAR:
			case eItem_Type.AXE:
			case eItem_Type.BOW:
			case eItem_Type.STAFF:
				return eITEM_RANK_TYPE.WEAPON;
			case eItem_Type.HELMET:
			case eItem_Type.ARMOR:
			case eItem_Type.GLOVE:
			case eItem_Type.BOOTS:
				return eITEM_RANK_TYPE.DEFENSE;
			case eItem_Type.RING:
			case eItem_Type.BRACELET:
				return eITEM_RANK_TYPE.ACCESSORY;
			case eItem_Type.CAP:
			case eItem_Type.DRESS:
				return eITEM_RANK_TYPE.COSTUME;
			}
			return eITEM_RANK_TYPE.NONE;
		}
	}
}
