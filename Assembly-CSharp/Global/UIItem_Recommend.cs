using Teldetec.COMMON;

/// <summary>
/// The popup that recommends equipping a newly got item on a hero it makes stronger ("Item_Recommend"): it shows
/// the item, the hero and the battle power it adds; the battle and lobby screens close it when they change.
/// </summary>
public class UIItem_Recommend : UIForm
{
	private UILabel _lbItemName;
	private UILabel _lbAddFightPower;

	public ITEM Item { get; private set; }
	public clHeroInfo Hero { get; private set; }
	public int AddFightPower { get; private set; }
	public short EquipPos { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _lbItemName, "Label_ItemName");
		BindControl(ref _lbAddFightPower, "Label_AddFightPower");
	}

	/// <summary>Shows the recommendation; false when there is no item or hero to recommend.</summary>
	public bool SetItem_Recommend(ITEM_INFO itemInfo, ITEM item, clHeroInfo hero, int i32AddFightPower, short i16EquipPos)
	{
		if (itemInfo == null || item == null || hero == null)
			return false;

		Item = item;
		Hero = hero;
		AddFightPower = i32AddFightPower;
		EquipPos = i16EquipPos;
		if (_lbItemName != null)
			_lbItemName.text = itemInfo.strName;
		if (_lbAddFightPower != null)
			_lbAddFightPower.text = "+" + i32AddFightPower;
		return true;
	}
}
